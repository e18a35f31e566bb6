/*
 * Blinks two sets of sprites together by switching their sprite names between "light1" and
 * "light0" on each Update while LightPlay is active. LightStop halts the blinking and leaves the
 * sprites as last set.
 */
using UnityEngine;

namespace Dalnetro
{
    public class LightEffect : MonoBehaviour
    {
        private bool m_bPlay = false;
        private int m_iAanimateType = 0;
        public UISprite[] m_lightL = new UISprite[3];
        public UISprite[] m_lightR = new UISprite[3];
        private string m_sLightOpen = "light1";
        private string m_sLightClose = "light0";
        private int m_iTimer = 0;
        void Update()
        {
            if (m_bPlay)
            {
                if (m_iAanimateType == 0)
                {

                }
                else if (m_iAanimateType == 1)
                {
                    // In each 20-frame cycle, timer values 0 to 10 show the lights on for 11
                    // frames and 11 to 19 show them off for 9 frames. m_iTimer is not reset, so a
                    // restart resumes mid-cycle.
                    if (m_iTimer % 20 > 10)
                    {
                        // m_lightR is indexed with m_lightL's length, so it needs at least as many
                        // entries.
                        for (int i = 0; i < m_lightL.Length; i++)
                        {
                            m_lightL[i].spriteName = m_sLightClose;
                            m_lightR[i].spriteName = m_sLightClose;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < m_lightL.Length; i++)
                        {
                            m_lightL[i].spriteName = m_sLightOpen;
                            m_lightR[i].spriteName = m_sLightOpen;
                        }
                    }
                    m_iTimer++;
                }

            }
        }

        public void LightPlay()
        {
            m_iAanimateType = 1;
            m_bPlay = true;
        }

        public void LightStop()
        {
            m_iAanimateType = 0;
            m_bPlay = false;
        }
    }
}
