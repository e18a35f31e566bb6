/*
 * Plays a frame-by-frame animation on a UISprite by changing its sprite name every Speed Update
 * calls, using names built from Prefix plus a two-digit index. Playback that does not loop
 * deactivates the GameObject at the end. OnDisable rewinds to the first frame, so the next
 * activation starts again from frame 0.
 */
using UnityEngine;

namespace Game50
{
    public class SpriteAni : MonoBehaviour
    {
        //是否為循環撥放
        public bool IsLoop;
        //圖片數量
        public int Count;
        //部分重複的字串
        public string Prefix;
        //圖片播放速度
        public int Speed = 1;

        //圖片
        private string[] frames;
        //動畫圖片
        private UISprite m_Sprite;
        //圖片索引
        private int mIndex;
        //時間控制
        private int m_iTimer;

        void Awake()
        {
            if (m_Sprite == null)
            {
                m_Sprite = gameObject.GetComponent<UISprite>();
            }
            //初始化圖片數量
            frames = new string[Count];
            //字串組合成圖片檔名
            for (int i = 0; i < frames.Length; i++)
            {
                // With Count 3 and Prefix "fx_" the names are "fx_00", "fx_01" and "fx_02".
                frames[i] = Prefix + i.ToString("00");
            }
        }

        void OnDisable()
        {
            m_iTimer = 0;
            mIndex = 0;
            m_Sprite.spriteName = frames[mIndex];
        }

        void Update()
        {
            m_iTimer++;
            if (m_iTimer == Speed)
            {
                mIndex++;
                if (mIndex > frames.Length - 1)
                {
                    if (!IsLoop)
                    {
                        // Deactivating runs OnDisable at once, and that already resets the index
                        // and shows frame 0.
                        gameObject.SetActive(false);
                    }
                    mIndex = 0;
                }
                m_Sprite.spriteName = frames[mIndex];
                m_iTimer = 0;
            }
        }
    }
}
