/*
 * Shows a round-number banner, ends it on its own after 60 frames, and exposes whether it has
 * ended. SetBonusRound restarts the count and shows the number and background. SetBonusRoundOver
 * hides them, whether it is called by the timer or from outside.
 */
using UnityEngine;

namespace Game41
{
    public class BonusRoundMgr :MonoBehaviour
    {
        private int m_iNumber = 0;
        private bool IsRoundOver = false;
        public NumberShow m_RoundNumber = null;
        public GameObject RoundBG;
        /// <summary>
        /// Counts frames, not seconds, so the banner's duration depends on frame rate. IsRoundOver
        /// starts false, so the count also runs from the component's first frame.
        /// </summary>
        void Update()
        {
            if (!IsRoundOver)
            {                
                Timer++;
                if (Timer == 60)
                    SetBonusRoundOver();
            }
        }
        private int Timer = 0;
        /// <summary>
        /// Resets Timer so the 60-frame countdown starts again from this call.
        /// </summary>
        public void SetBonusRound(int e_iNumber)
        {
            m_iNumber = e_iNumber;
            m_RoundNumber.SetNumber(m_iNumber);
            m_RoundNumber.SetAlpha(1);
            IsRoundOver = false;
            RoundBG.SetActive(true);
            Timer = 0;
            SoundMgr.m_Instance.PlaySound(14);
        }

        public void SetBonusRoundOver()
        {
            IsRoundOver = true;
            RoundBG.SetActive(false);
            m_RoundNumber.DestroyNumber();
        }

        public bool IsBonusRoundOver()
        {
            return IsRoundOver;
        }
    }
}
