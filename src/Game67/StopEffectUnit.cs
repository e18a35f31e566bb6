/*
 * Shows an effect by fading a TweenAlpha in, holds it for m_AnimTime frames, then fades it out and
 * deactivates the object. StartAnim activates the object and plays the tween forward; Update
 * counts frames and then calls StopAnim, which plays the tween in reverse. The finish callback
 * registered in Start hides the object only when not playing, so the end of the fade-in leaves it
 * visible.
 */
using UnityEngine;

namespace Game67
{
    public class StopEffectUnit : MonoBehaviour
    {
        public TweenAlpha m_StopEffectUnit;
        private bool m_isPlaying = false;
        public int m_AnimTime;
        private int m_Tick;
        public void Start()
        {
            m_StopEffectUnit.SetOnFinished(new EventDelegate.Callback(PlayOnFinished));
        }

        void Update()
        {
            if (!m_isPlaying) return;
            m_Tick++;
            if (m_Tick >= m_AnimTime)
            {
                m_Tick = 0;
                m_isPlaying = false;
                StopAnim();
            }
        }

        public void StartAnim()
        {

            m_isPlaying = true;
            m_Tick = 0;
            m_StopEffectUnit.PlayForward();
            m_StopEffectUnit.ResetToBeginning();
            m_StopEffectUnit.enabled = true;
            this.gameObject.SetActive(true);
        }

        public void StopAnim()
        {
            m_isPlaying = false;
            m_Tick = 0;
            m_StopEffectUnit.PlayReverse();
        }

        void PlayOnFinished()
        {
            if (!m_isPlaying)
            {
                this.gameObject.SetActive(false);
            }
        }


    }
}
