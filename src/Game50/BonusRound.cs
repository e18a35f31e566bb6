/*
 * Shows a round number as up to three digit sprites beside a message sprite, played by the
 * Animator on m_RoundAni. Play lays out the digits and starts the animation; AniCallBack events
 * later reposition the group and can freeze the Animator. Stop fades everything out over 15
 * frames, then Reset hides it and re-enables the Animator for the next Play.
 */
using UnityEngine;
using Utility;

namespace Game50
{
    public class BonusRound : MonoBehaviour
    {
        public GameObject m_RoundAni;
        public UISprite m_Msg;
        public UISprite[] m_NumUnit;
        public string m_sNumPrefix;

        string m_sNum = string.Empty;

        /// <summary>
        /// Digit count of the current number, used by both layouts and by the fade loop.
        /// </summary>
        int m_iLength;

        public GameObject m_Num;

        public AniCallBack m_Ani;

        Vector2 m_Pos = Vector2.zero;

        bool m_bFadeOut = false;

        int m_iTimer = 0;

        float m_fAlpha = 0;

        /// <summary>
        /// When set, the Animator stops at its idle event instead of running to the end.
        /// </summary>
        bool m_bIsForceStop = false;

        int i;

        void Start()
        {
            m_Ani.onAniResetPos = ResetPos;
            m_Ani.onAniIdle = SetIdle;
            m_Ani.onAniEnd = SetEnd;
        }

        void Update()
        {
            if (m_bFadeOut)
            {
                m_iTimer++;
                if (m_iTimer < 15)
                {
                    m_fAlpha = Mathf.Lerp(1, 0, m_iTimer / 15.0f);
                    m_Msg.alpha = m_fAlpha;
                    for (i = 0; i < m_iLength; i++)
                    {
                        m_NumUnit[i].alpha = m_fAlpha;
                    }
                }
                else if (m_iTimer == 15)
                {
                    Reset();
                }
            }
        }

        void ResetPos()
        {
            m_Pos.y = 0;

            // Lengths 1 to 3 have fixed root offsets; with 2 digits the number sits at (160, 0)
            // and the root at (28, -40).
            m_Pos.x = ((m_iLength - 1) * 160);
            m_Num.transform.localPosition = m_Pos;

            m_Pos.y = -40;
            if (m_iLength == 1) {
                m_Pos.x = 63;
			}
            else if (m_iLength == 2) {
                m_Pos.x = 28;
			}
            else if (m_iLength == 3) {
                m_Pos.x = -13;
			}
            
            transform.localPosition = m_Pos;
        }

        void SetIdle()
        {
            if (m_bIsForceStop)
            {
                m_RoundAni.GetComponent<Animator>().enabled = false;
            }
        }

        void SetEnd()
        {
            m_RoundAni.GetComponent<Animator>().enabled = false;
        }

        public void Play(int round, bool forceStop = false)
        {
            m_bIsForceStop = forceStop;

            m_sNum = round.ToString();
            m_iLength = m_sNum.Length;

            // m_NumUnit[0] shows the last digit. For round 12, unit 0 gets the prefix plus "2",
            // unit 1 the prefix plus "1", and unit 2 stays at alpha 0.
            for (i = 0; i < 3; i++)
            {
                m_NumUnit[i].alpha = 0;

                if (i < m_iLength)
                {
                    m_NumUnit[i].spriteName = m_sNumPrefix + m_sNum.Substring(m_iLength - i - 1, 1);
                    m_NumUnit[i].alpha = 1;
                }
            }

            m_Pos.y = 80;

            // With 2 digits the number goes to (360, 80) and the root to (-65, -45).
            m_Pos.x = (200 + ((m_iLength - 1) * 160));
            m_Num.transform.localPosition = m_Pos;

            m_Pos.y = -45;
            if (m_iLength == 1) {
                m_Pos.x = 10;
			}
            else if (m_iLength == 2) {
                m_Pos.x = -65;
			}
            else if (m_iLength == 3) {
                m_Pos.x = -130;
			}
            
            transform.localPosition = m_Pos;

            m_RoundAni.SetActive(true);

            SoundMgr.m_Instance.PlaySound(17);
        }

        public void Stop()
        {
            // Update then lerps alpha from 1 toward 0 over frames 1-14 and calls Reset at frame
            // 15.
            m_fAlpha = 1;
            m_bFadeOut = true;
            m_iTimer = 0;
        }

        public void Reset()
        {
            m_RoundAni.GetComponent<Animator>().enabled = true;
            m_RoundAni.SetActive(false);
            for (i = 0; i < 3; i++)
            {
                m_NumUnit[i].alpha = 0;
            }

            m_Msg.alpha = 1;
            m_bFadeOut = false;
        }
    }
}
