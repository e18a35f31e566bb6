/*
 * Drives one clickable bet area on the table. It reports clicks by its area index and plays that
 * area's select flash, win highlights and chip particle effects. Awake caches the child effects by
 * hierarchy path. Init must then assign the index and hide everything. The owner subscribes to
 * m_onClickBetArea and calls the Play, Stop and Close methods.
 */
using UnityEngine;
using UniRx;

namespace Game64
{
    public class BetAreaUnit : MonoBehaviour
    {
        public delegate void onClickBetArea(int index);

        /// <summary>
        /// Set by the owner and called with m_nBetAreaIndex on each click; a click with no
        /// subscriber does nothing.
        /// </summary>
        public onClickBetArea m_onClickBetArea;

        private FadeEffect m_fadeSelect;

        private FadeEffect m_fadeWinOther;

        private FadeEffect m_fadeWinOwn;

        private GameObject m_goTableLight;

        private GameObject m_goWinChipsLess;

        private ParticleSystem m_psWinChipsLess;

        private GameObject m_goWinChipsMany;

        private ParticleSystem m_psWinChipsMany;

        /// <summary>
        /// Stays -1 until Init runs, so a click before Init reports index -1.
        /// </summary>
        private int m_nBetAreaIndex = -1;

        /// <summary>
        /// Every path below must exist under this object, or the lookup throws. Both win fades sit
        /// under TableLight, so switching TableLight off hides either of them.
        /// </summary>
        void Awake()
        {
            UIEventListener.Get(gameObject).onClick = onClick;
            m_goTableLight = transform.Find("TableLight").gameObject;
            m_fadeSelect = transform.Find("Select").GetComponent<FadeEffect>();
            m_fadeWinOther = transform.Find("TableLight/Win_Other").GetComponent<FadeEffect>();
            m_fadeWinOwn = transform.Find("TableLight/Win_Own").GetComponent<FadeEffect>();
            m_goWinChipsLess = transform.Find("WinChips/Less/PS_WinChips").gameObject;
            m_psWinChipsLess = transform.Find("WinChips/Less/PS_WinChips/Chip_All").GetComponent<ParticleSystem>();
            m_goWinChipsMany = transform.Find("WinChips/Many/PS_WinChips").gameObject;
            m_psWinChipsMany = transform.Find("WinChips/Many/PS_WinChips/Chip_All").GetComponent<ParticleSystem>();
        }

        public void Init(int betAreaIndex)
        {
            m_nBetAreaIndex = betAreaIndex;
            m_goTableLight.SetActive(false);
            // setAlpha rather than a fade, so the area starts hidden with no visible transition.
            m_fadeSelect.setAlpha(0f);
            m_fadeWinOther.setAlpha(0f);
            m_fadeWinOwn.setAlpha(0f);
            m_goWinChipsLess.SetActive(false);
            m_goWinChipsMany.SetActive(false);
        }

        void onClick(GameObject sender)
        {
            if (m_onClickBetArea != null)
                m_onClickBetArea(m_nBetAreaIndex);
        }

        /// <summary>
        /// One-shot flash: ping-pong is cleared so the fade-in runs once, and its completion
        /// callback onFadeSelectFinished starts the fade-out.
        /// </summary>
        public void PlaySelect()
        {
            m_fadeSelect.m_bPingPong = false;
            m_fadeSelect.fadeIn(5, onFadeSelectFinished);
        }

        private void onFadeSelectFinished()
        {
            m_fadeSelect.fadeOut(10);
        }
       
        public void PlayWinOther()
        {
            m_goTableLight.SetActive(true);
            // Ping-pong is switched on before the fade from 0.5 to 1 alpha; StopWinOther switches
            // it off again.
            m_fadeWinOther.m_bPingPong = true;
            m_fadeWinOther.fadeIn(6, 0.5f, 1f);
        }

        public void StopWinOther()
        {
            m_goTableLight.SetActive(false);
            m_fadeWinOther.m_bPingPong = false;
            // Fades from whatever alpha the highlight has reached down to 0, so it does not jump.
            m_fadeWinOther.fadeOut(6, m_fadeWinOther.getAlpha(), 0f);
        }

        public void PlayWinOwn()
        {
            m_goTableLight.SetActive(true);
            m_fadeWinOwn.m_bPingPong = true;
            m_fadeWinOwn.fadeIn(6, 0.5f, 1f);
        }

        public void StopWinOwn()
        {
            m_goTableLight.SetActive(false);
            m_fadeWinOwn.m_bPingPong = false;
            m_fadeWinOwn.fadeOut(6, m_fadeWinOwn.getAlpha(), 0f);
        }

        /// <summary>
        /// Less and Many are two chip-burst variants with the same structure; each Play shows its
        /// root and starts the Chip_All particle system under it.
        /// </summary>
        public void PlayWinChipLess()
        {
            m_goWinChipsLess.SetActive(true);
            m_psWinChipsLess.Play();
        }

        public void CloseWinChipLess()
        {
            m_goWinChipsLess.SetActive(false);
        }

        /// <summary>
        /// Stops the particle system but leaves the object shown; CloseWinChipLess hides it
        /// outright.
        /// </summary>
        public void StopWinChipLessParticle()
        {
            m_psWinChipsLess.Stop();
        }

        public void PlayWinChipMany()
        {
            m_goWinChipsMany.SetActive(true);
            m_psWinChipsMany.Play();
        }

        public void CloseWinChipMany()
        {
            m_goWinChipsMany.SetActive(false);
        }

        public void StopWinChipManyParticle()
        {
            m_psWinChipsMany.Stop();
        }

        /// <summary>
        /// Returns the area to the state Init leaves it in, but through reset on each fade instead
        /// of setAlpha, and keeps the index.
        /// </summary>
        public void StopAll()
        {
            m_goTableLight.SetActive(false);
            m_fadeSelect.reset(0f);
            m_fadeWinOther.reset(0f);
            m_fadeWinOwn.reset(0f);
            m_goWinChipsLess.SetActive(false);
            m_goWinChipsMany.SetActive(false);
        }
    }
}
