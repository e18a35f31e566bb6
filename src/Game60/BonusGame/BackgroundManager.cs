/*
 * Switches the bonus game's backdrop: Init sets up the dark background, ShowBackground darkens it
 * and turns on the background and overlay objects, LightBackground and HideOverlay each undo one
 * part of that, and ResetView hides both objects without touching the dark background.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class BackgroundManager : MonoBehaviour
    {
        [SerializeField] DarkBackground m_darkBackground;
        [SerializeField] GameObject m_background;
        [SerializeField] GameObject m_bgOverlay;

        public void Init()
        {
            m_darkBackground.Init();
        }

        public void ResetView()
        {
            m_background.SetActive(false);
            m_bgOverlay.SetActive(false);
        }

        public void ShowBackground()
        {
            m_darkBackground.ShowDrakBackground();
            m_background.SetActive(true);
            m_bgOverlay.SetActive(true);
        }

        public void LightBackground()
        {
            m_darkBackground.ShowLightBackground();
        }

        /// <summary>
        /// Leaves the background object and the dark or light state as they are.
        /// </summary>
        public void HideOverlay()
        {
            m_bgOverlay.SetActive(false);
        }
    }
}
