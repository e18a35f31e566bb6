/*
 * Runs free-spin message animations from Update, chosen by m_iType, where -1 means idle. Type 0 is
 * the logo sequence started by PlayFreeMsg and stepped by m_iStep. Step 0 drops the logo in and
 * waits for m_LogoShow to go inactive, step 1 slides it to x 1060 and holds, and step 2 slides it
 * to x 2120 and calls Reset. Types 1 and 2, started by PlayFreeSpin and ClearFreeSpin, fade the
 * free-spin widget in or out over 15 Updates, and type 2 then calls Reset.
 */
using UnityEngine;

namespace Galrimex
{
    public class FreeMsg : MonoBehaviour
    {
        public NumberMgr m_FreeSpinNum ;

        public UIWidget m_FreeSpin;

        public Transform m_Logo;

        public GameObject m_LogoShow;

        public UISprite m_LogoShowIdle;

        public UISprite m_LogoMsg;

        public NumberMgr m_LogoNum;

        public float m_fAlpha;

        /// <summary>
        /// -1 when idle; otherwise 0 to 2, selecting a phase of the type 0 logo sequence.
        /// </summary>
        public int m_iStep = -1;

        private int m_iTimer;

        private int m_iType = -1;

        private Vector2 m_Pos = Vector2.zero;

        private readonly Vector2 m_StartPos = new Vector2(0, 400);

        private readonly Vector2 m_TargetPos = new Vector2(1060, 0);

        private readonly Vector2 m_TargetPos2 = new Vector2(2120, 0);

        void Awake()
        {
        }

        void Update()
        {
            if (m_iType == 0)
            {
                m_iTimer++;

                if (m_iStep == 0)
                {
                    if (m_iTimer <= 30)
                    {
                        if (m_iTimer == 12)
                        {
                            m_LogoShow.SetActive(true);
                        }

                        // Lerp runs over 15 Updates inside a 30-Update phase. The drop therefore
                        // finishes at Update 15 and holds at the origin, and m_LogoShow has
                        // already been activated at Update 12.
                        m_Pos = Vector2.Lerp(m_StartPos, Vector2.zero, m_iTimer / 15f);
                    }
                    else if (m_iTimer > 30)
                    {
                        // No time limit: the logo waits here until m_LogoShow becomes inactive,
                        // and only then moves to step 1.
                        if (!m_LogoShow.activeSelf)
                        {
                            m_iStep = 1;
                            m_iTimer = 0;
                        }
                    }

                    m_Logo.transform.localPosition = m_Pos;
                }
                else if (m_iStep == 1)
                {
                    if (m_iTimer <= 30)
                    {
                        m_Pos = Vector2.Lerp(Vector2.zero, m_TargetPos, m_iTimer / 30f);
                    }
                    else if (m_iTimer == 45)
                    {
                        m_iStep = 2;
                        m_iTimer = 0;
                    }

                    m_Logo.transform.localPosition = m_Pos;
                }
                else if (m_iStep == 2)
                {
                    if (m_iTimer < 30)
                    {
                        m_Pos = Vector2.Lerp(m_TargetPos, m_TargetPos2, m_iTimer / 30f);
                    }
                    else if (m_iTimer == 30)
                    {
                        // Reset sets m_iType to -1, so this position is the last one written.
                        m_Pos = m_TargetPos2;
                        Reset();
                    }

                    m_Logo.transform.localPosition = m_Pos;
                }
            }
            else if (m_iType == 1)
            {
                m_iTimer++;
                if (m_iTimer < 15)
                {
                    m_FreeSpin.alpha = Mathf.Lerp(0f, 1f, m_iTimer/15f);
                }
                else if (m_iTimer == 15)
                {
                    m_FreeSpin.alpha = 1f;
                }
            }
            else if (m_iType == 2)
            {
                m_iTimer++;
                if (m_iTimer < 15)
                {
                    m_FreeSpin.alpha = Mathf.Lerp(1f, 0f, m_iTimer/15f);
                }
                else if (m_iTimer == 15)
                {
                    m_FreeSpin.alpha = 0f;
                    Reset();
                }
            }
        }

        public void PlayFreeMsg(bool logo, int freeSpins = 10)
        {
            m_LogoMsg.spriteName = logo ? "fg_you_have_won_free_spins" : "fg_free_spins_awarded";
            m_LogoMsg.MakePixelPerfect();

            m_Pos.y = 0;
            // The number's x offset matches the chosen message sprite. The logo path starts at
            // step 0 with the drop-in; the other path starts at step 1, with the idle logo hidden.
            m_Pos.x = logo ? -1026 : -1350;
            m_LogoNum.transform.localPosition = m_Pos;
            m_LogoNum.SetNum(freeSpins, string.Empty);
            m_iType = 0;
            m_iStep = logo ? 0 : 1;
            m_LogoShowIdle.alpha = logo ? 1f : 0f;
          
            m_iTimer = 0;
        }

        public void SetFreeSpin(int freeSpins)
        {
            m_FreeSpinNum.SetNum(freeSpins, string.Empty);
        }

        public void PlayFreeSpin()
        {
            m_iType = 1;
            m_iTimer = 0;
            m_FreeSpin.alpha = 0;
        }

        public void ClearFreeSpin()
        {
            m_iType = 2;
            m_iTimer = 0;
            m_FreeSpin.alpha = 1;
        }

        /// <summary>
        /// Returns to idle. It clears both number displays, hides m_LogoShow and sets both faded
        /// sprites to alpha 0.
        /// </summary>
        public void Reset()
        {
            m_FreeSpinNum.Clear();
            m_LogoNum.Clear();
            m_iType = -1;
            m_iStep = -1;
            m_iTimer = 0;
            m_LogoShow.SetActive(false);
            m_FreeSpin.alpha = 0;
            m_LogoShowIdle.alpha = 0;
        }
    }
}
