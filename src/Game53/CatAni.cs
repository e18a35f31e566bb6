/*
 * Animates a cat sprite with frame counters: it alternates between an idle phase showing one still
 * image and an active phase that flips between two images while a position tween jitters. Awake
 * builds two two-image sets ("cat_00"/"cat_01" and "cat_02"/"cat_03"), Set picks which set is
 * used, and OnEnable resets the state machine to idle on set 0.
 */
using UnityEngine;

namespace Game53
{
    public class CatAni : MonoBehaviour
    {
        /// <summary>
        /// Frames between image flips in the active phase; it must be positive because the timer
        /// restarts at 1 and is compared with ==.
        /// </summary>
        public int m_iTick;
        public UISprite m_Cat;//貓

        public string[][] m_Ani = new string[2][];//動畫
        int m_iTimer;               //計時器
        int m_iIndex;               //第幾組動作(抬頭、低頭)
        int m_iFrame;               //第幾張動畫
        int m_iStep;                //步驟(idle、動畫)
        int m_iCount;               //計算數量
        /// <summary>
        /// Frames spent idle before the active phase starts; compared with == as well, so it must
        /// be positive.
        /// </summary>
        public int m_iIdleTick;     //停止Tick
        public TweenPosition m_TP;  //effect

        void Awake()
        {
            int i = 0, j = 0;
            for (i = 0; i < m_Ani.Length; i++)
            {
                m_Ani[i] = new string[2];
                for (j = 0; j < m_Ani[i].Length; j++)
                {
                    m_Ani[i][j] = "cat_" + (i * 2 + j).ToString("00");
                }
            }
            m_iTimer = 0;
            m_iIndex = 0;
            m_iFrame = 0;
            m_iStep = 0;
            m_iCount = 0;

            m_TP.enabled = false;
        }

        void Update()
        {
            if (m_iStep == 0)
            {
                //IDLE step中
                m_iTimer++;
                //更改sprite
                if (m_iFrame < m_Ani[m_iIndex].Length)
                {
                    // Assigns only on change, so holding the idle image does not rewrite the
                    // sprite name every frame.
                    if (m_Cat.spriteName != m_Ani[m_iIndex][m_iFrame])
                    {
                        m_Cat.spriteName = m_Ani[m_iIndex][m_iFrame];
                    }
                }

                // Leaving idle restarts the tween from its beginning and resets the cycle count.
                if (m_iTimer == m_iIdleTick)
                {
                    m_iTimer = 0;
                    m_iStep = 1;
                    m_iCount = 0;
                    m_TP.enabled = true;
                    m_TP.ResetToBeginning();
                    m_TP.PlayForward();
                }
            }
            else if (m_iStep == 1)
            {
                m_iTimer++;

                //換動畫頻率
                if (m_iTimer == m_iTick)
                {
                    //非停止換動畫狀態
                    if (m_iFrame == m_Ani[m_iIndex].Length - 1)
                    {
                        m_iTick = Random.Range(3, 30);
                        m_TP.enabled = true;
                        m_TP.ResetToBeginning();
                        m_TP.PlayForward();
                        m_TP.duration = Random.Range(0.1f, 0.3f);
                    }
                    else if (m_iFrame >= m_Ani[m_iIndex].Length)
                    {
                        m_iFrame = 0;
                        m_iCount++;
                        if (m_iCount == 2)
                        {
                            m_iStep = 0;
                        }
                        m_TP.enabled = false;
                    }
                    m_Cat.spriteName = m_Ani[m_iIndex][m_iFrame];


                    m_iFrame++;
                    m_iTimer = 0;
                }
            }
        }

        public void Set(int e_iIndex)
        {
            // The index must select one of the two sets built in Awake (0 or 1).
            m_iIndex = e_iIndex;
        }

        void OnEnable()
        {
            m_iTimer = 0;
            m_iIndex = 0;
            m_iFrame = 0;
            m_iStep = 0;
            m_iCount = 0;

            m_TP.enabled = false;
        }
    }
}
