/*
 * Flip-book animation that steps a sprite through a list of numbered image names, one image every
 * two Update calls. When the list runs out, it loops from a chosen index, stops on the last image,
 * or deactivates its GameObject, depending on m_eType. The last two raise onAniEnd, and OnDisable
 * rewinds to image 0 so the next activation replays from the start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game53
{
    public class FrameAni : MonoBehaviour
    {
        public enum enuType
        {
            Idle,       //播完一次就停
            Loop,       //Loop
            Disable     //結束disable
        }

        public UISprite m_Sprite;       //更換的sprite
        public int Count;               //圖片數量
        public string Prefix;           //圖片前綴詞
        public int m_iIndexOffset;      //index起始值(前綴詞完接數字)
        public enuType m_eType;         //類型
        public int m_iLoopStartIndex;   //type = loop，重複播放起始點
        List<string> frames = new List<string>();

        /// <summary>
        /// Counted in Update calls, not seconds.
        /// </summary>
        readonly int Speed = 2;         //換圖速度

        int mIndex;                     //第幾張圖index
        int m_iTimer;                   //計數器
        /// <summary>
        /// Only the Idle type clears this; OnDisable sets it back.
        /// </summary>
        bool m_bIsPlay = true;          //是否播放中

        public VoidDelegate onAniEnd;
        public delegate void VoidDelegate();

        void Awake()
        {
            for (int i = 0; i < Count; i++)
            {
                // Names are the prefix plus a two-digit number offset by m_iIndexOffset, e.g.
                // offset 1 and Count 3 give prefix + "01", "02", "03".
                frames.Add(Prefix + (i + m_iIndexOffset).ToString("00"));
            }
        }

        void Update()
        {
            if (m_bIsPlay)
            {
                m_iTimer++;
                if (m_iTimer == Speed)
                {
                    // The index is incremented before showing, so the first change after a rewind
                    // shows image 1; image 0 is set only by OnDisable.
                    mIndex++;
                    if (mIndex > Count - 1)
                    {
                        if (m_eType == enuType.Loop)
                        {
                            // Looping skips back to m_iLoopStartIndex, e.g. Count 5 with start 2
                            // plays 0–4 once, then repeats 2, 3, 4.
                            mIndex = m_iLoopStartIndex;
                        }
                        else if (m_eType == enuType.Disable)
                        {
                            if (onAniEnd != null)
                            {
                                onAniEnd();
                            }
                            // Deactivating calls OnDisable immediately, which resets mIndex to 0,
                            // so the assignment below shows image 0 rather than indexing past the
                            // list.
                            gameObject.SetActive(false);
                        }
                        else if (m_eType == enuType.Idle)
                        {
                            if (onAniEnd != null)
                            {
                                onAniEnd();
                            }
                            m_bIsPlay = false;
                            // Returning skips the sprite update, so the last image stays on
                            // screen.
                            return;
                        }
                    }
                    m_Sprite.spriteName = frames[mIndex];
                    m_iTimer = 0;
                }
            }
        }

        void OnDisable()
        {
            m_iTimer = 0;
            mIndex = 0;
            m_Sprite.spriteName = frames[mIndex];
            m_bIsPlay = true;
        }
    }
}
