/*
 * Fades a UIWidget in or out in steps and turns its object on and off. PlayFadeIn and PlayFadeOut
 * only start a fade from the widget's current alpha. The alpha changes only when OnUpdate is
 * called, which FreeGameMgr.OnUpdate does once on each of its own calls. Stop sets alpha back to
 * zero and hides the object.
 */
using UnityEngine;

namespace Game60
{
    namespace FreeGame
    {
        public class FGGameOver : MonoBehaviour
        {
            enum FadeType
            {
                FadeIn,
                FadeOut
            }
            FadeType m_FadeType;
            [SerializeField]
            UIWidget m_UIWidget;
            bool m_bPlayFade;
            float m_fAlpha;

            public void OnStart()
            {
                Stop();
            }
            public void Stop()
            {
                m_bPlayFade = false;
                m_fAlpha = 0.0f;
                m_UIWidget.alpha = m_fAlpha;
                gameObject.SetActive(false);
            }
            public void PlayFadeIn()
            {
                m_FadeType = FadeType.FadeIn;
                m_bPlayFade = true;
                // Starting from the current alpha lets a fade turn around partway: a fade-out
                // stopped at 0.6 and switched to a fade-in climbs from 0.6.
                m_fAlpha = m_UIWidget.alpha;
                gameObject.SetActive(true);
            }
            public void PlayFadeOut()
            {
                m_FadeType = FadeType.FadeOut;
                m_bPlayFade = true;
                m_fAlpha = m_UIWidget.alpha;
                gameObject.SetActive(true);
            }
            public void OnUpdate()
            {
                if (m_bPlayFade)
                {
                    if (m_FadeType == FadeType.FadeIn)
                    {
                        // Each call adds 0.1, so a fade from 0 reaches 1 in about ten calls, and
                        // the last step can land slightly past 1 before the fade stops.
                        m_fAlpha += 0.1f;
                        m_UIWidget.alpha = m_fAlpha;
                        if (m_fAlpha >= 1.0f)
                        {
                            m_bPlayFade = false;
                        }
                    }
                    else if (m_FadeType == FadeType.FadeOut)
                    {
                        m_fAlpha -= 0.1f;
                        m_UIWidget.alpha = m_fAlpha;
                        if (m_fAlpha <= 0.0f)
                        {
                            // Reaching zero only stops the stepping; the object stays active until
                            // Stop is called.
                            m_bPlayFade = false;
                        }
                    }
                }
            }
        }
    }
}
