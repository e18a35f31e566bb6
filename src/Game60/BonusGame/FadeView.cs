/*
 * Fades one UIWidget's alpha between two serialized values through a single reusable
 * AniUIWidgetAlpha, which AnimationManager plays in UPDATE mode. Init must create the animation
 * before FadeIn or FadeOut. Each of those stops the running fade first and then sets fresh time
 * and end values, so a new call replaces any fade in progress.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class FadeView : MonoBehaviour
    {
        [SerializeField]
        UIWidget m_view;
        [SerializeField]
        float m_fFadeOutValue;
        [SerializeField]
        float m_fFadeInValue;
        [SerializeField]
        float m_fFadeInTime;
        [SerializeField]
        float m_fFadeOutTime;

        AniUIWidgetAlpha m_aniFadeAction;

        public void Init ()
        {
            m_aniFadeAction = new AniUIWidgetAlpha(m_view, 0, 0, 0);
        }

        public void FadeIn ()
        {
            AnimationManager._instance.Stop(m_aniFadeAction, AnimationManager.EMode.UPDATE);
            // Fading in runs from the faded-out value to the faded-in value over the fade-in time.
            // FadeOut uses the same pair reversed, with its own duration.
            m_aniFadeAction.Set(m_fFadeInTime, m_fFadeOutValue, m_fFadeInValue);
            AnimationManager._instance.Play(m_aniFadeAction, AnimationManager.EMode.UPDATE);
        }

        public void FadeOut ()
        {
            AnimationManager._instance.Stop(m_aniFadeAction, AnimationManager.EMode.UPDATE);
            m_aniFadeAction.Set(m_fFadeOutTime, m_fFadeInValue, m_fFadeOutValue);
            AnimationManager._instance.Play(m_aniFadeAction, AnimationManager.EMode.UPDATE);
        }
    }
}
