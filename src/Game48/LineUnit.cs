/*
 * Controls a pay line made of two objects: index 0, and index 1, whose UISprite Start caches.
 * SetLightLine chooses which objects are active. Its "LightLine_FadeInOut" mode starts a pulse on
 * sprite 1 that tick, called by its owner, advances once per call. Start must have run before
 * SetLightLine or tick, since both use the cached sprite.
 */
using Game48;
using UnityEngine;

namespace Game48
{
    public class LineUnit : MonoBehaviour
    {
        public GameObject[] m_LightLine = new GameObject[2];

        /// <summary>
        /// Sprite of m_LightLine[1], cached in Start. Its alpha is what pulses.
        /// </summary>
        private UISprite m_Line;

        private bool m_isPlay;
        private bool m_isShine;

        private int m_iTimer;

        private void Start()
        {
            m_Line = m_LightLine[1].GetComponent<UISprite>();
        }

        /// <summary>
        /// Each half of the pulse lasts 30 calls. The alpha changes by 0.033 per call for 29 calls,
        /// about 0.96 in total, and then snaps to 0 or 1, so a full cycle takes 60 calls. The pulse
        /// starts by fading out because SetLightLine clears m_isShine.
        /// </summary>
        public void tick()
        {
            if (m_isPlay == false) { return; }

            m_iTimer++;

            if (m_isShine == true)
            {
                if (m_iTimer < 30)
                {
                    m_Line.alpha += 0.033f;
                }
                else
                {
                    m_Line.alpha = 1.0f;
                    m_isShine = false;
                    m_iTimer = 0;
                }
            }
            else
            {
                if (m_iTimer < 30)
                {
                    m_Line.alpha -= 0.033f;
                }
                else
                {
                    m_Line.alpha = 0.0f;
                    m_isShine = true;
                    m_iTimer = 0;
                }
            }
        }

        /// <summary>
        /// An unrecognised state with true changes nothing. False hides both objects and stops the
        /// pulse without resetting the sprite alpha.
        /// </summary>
        public void SetLightLine(bool _isAcive, string _State = "")
        {
            if (_isAcive == true)
            {
                if (_State == "Line")
                {
                    m_LightLine[0].SetActive(false);
                    m_LightLine[1].SetActive(true);
                    m_Line.alpha = 1.0f;
                }
                else if (_State == "Light")
                {
                    m_LightLine[0].SetActive(true);
                    m_LightLine[1].SetActive(false);
                    m_Line.alpha = 1.0f;
                }
                else if (_State == "LightLine")
                {
                    m_LightLine[0].SetActive(true);
                    m_LightLine[1].SetActive(true);
                    m_Line.alpha = 1.0f;
                }
                else if (_State == "LightLine_FadeInOut")
                {
                    m_LightLine[0].SetActive(true);
                    m_LightLine[1].SetActive(true);
                    m_Line.alpha = 1.0f;
                    m_iTimer = 0;
                    m_isPlay = true;
                    m_isShine = false;
                }
            }
            else
            {
                m_LightLine[0].SetActive(false);
                m_LightLine[1].SetActive(false);
                m_isPlay = false;
            }
        }
    }
}
