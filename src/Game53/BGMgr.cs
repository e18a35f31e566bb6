/*
 * Drives the switch between the main and bonus backgrounds and the round-multiplier display,
 * timing transitions by counting Update calls rather than seconds. ChangeBG(true) lays out the
 * bonus background and then waits. BonusBGAni's onChange triggers OnBonusBGChange, which starts a
 * 45-frame wipe that empties main frames 0 and 1 and reveals the bonus art. ChangeBG(false)
 * instead starts a 15-frame fade of the bonus layers. Both animations share m_iTimer, and the wipe
 * takes priority in Update if both flags are set.
 */
using UnityEngine;
namespace Game53
{
    public class BGMgr : MonoBehaviour
    {
        public UIWidget m_MainBG;
        public UIWidget m_MainBGShow;
        public UIWidget m_BonusBG;
        public UIWidget m_BonusBGShow;
        public GameObject m_BonusBGFrame;
        public UISprite[] m_MainBGFrames;
        public GameObject[] m_BonusObj;
        public GameObject[] m_MainObj;
        public ScoreXBase m_Round;
        public GameObject m_RoundExplosion;

        /// <summary>
        /// Shared loop counter for SetBG.
        /// </summary>
        int i = 0;
        int m_iTimer = 0;
        float m_fAlpha = 1.0f;

        bool m_bChange = false;
        float m_fFill = 1.0f;

        bool m_bFadeOut = false;
        #region 加倍动画

        public GameObject m_RoundEffect;
        public GameObject m_PNumX10;

        #endregion

        void Start()
        {
            m_BonusBG.GetComponent<BonusBGAni>().onChange = OnBonusBGChange;
            m_Round.Init();
        }

        void Update()
        {
            if (m_bChange)
            {
                m_iTimer++;

                // Example: at frame 15 the fill is 0.5. Lerp clamps, so from frame 30 to 45 it
                // stays at 0 while the main background is already hidden.
                m_fFill = Mathf.Lerp(1.0f, 0.0f, m_iTimer / 30.0f);
                m_MainBGFrames[0].fillAmount = m_fFill;
                m_MainBGFrames[1].fillAmount = m_fFill;

                if (m_iTimer == 30)
                {
                    m_MainBG.gameObject.SetActive(false);
                }
                else if (m_iTimer == 45)
                {
                    // Frame 45 ends the wipe: the bonus art becomes fully visible and the timer is
                    // reset for the next animation.
                    m_BonusBGShow.alpha = 1.0f;
                    m_BonusBGFrame.SetActive(false);
                    m_bChange = false;
                    m_iTimer = 0;
                }
            }
            else if (m_bFadeOut)
            {
                m_iTimer++;
                // Example: frame 5 gives an alpha of about 0.67. At frame 15 both bonus layers and
                // the round explosion are switched off.
                m_fAlpha = Mathf.Lerp(1.0f, 0.0f, m_iTimer / 15.0f);
                m_BonusBG.alpha = m_fAlpha;
                m_BonusBGShow.alpha = m_fAlpha;

                if (m_iTimer == 15)
                {
                    m_bFadeOut = false;
                    m_iTimer = 0;
                    m_BonusBGShow.gameObject.SetActive(false);
                    m_BonusBG.gameObject.SetActive(false);
                    m_RoundExplosion.SetActive(false);
                }
            }
        }

        public void SetBG(bool e_bBonus)
        {
            for (i = 0; i < m_MainObj.Length; i++)
            {
                m_MainObj[i].SetActive(!e_bBonus);
            }
            for (i = 0; i < m_BonusObj.Length; i++)
            {
                m_BonusObj[i].SetActive(e_bBonus);
            }

            // Frame 2 is the one that OnBonusBGChange empties; refilling it here restores it for
            // the next bonus.
            m_MainBGFrames[2].fillAmount = 1;
            m_Round.Reset();
        }

        public void ChangeBG(bool e_bBonus)
        {
            if (e_bBonus)
            {
                // The bonus art starts invisible and is only revealed at frame 45 of the wipe.
                m_BonusBGShow.alpha = 0;
                m_BonusBG.alpha = 1;
                m_fFill = 1;

                m_MainBGFrames[0].fillAmount = m_fFill;
                m_MainBGFrames[1].fillAmount = m_fFill;

                m_MainBGShow.gameObject.SetActive(false);
                m_BonusBGShow.gameObject.SetActive(true);
                m_BonusBGFrame.SetActive(true);
                m_BonusBG.gameObject.SetActive(true);
                // The wipe is not started here; it waits for the BonusBGAni callback.
                m_bChange = false;
                SetRound(5,false);
            }
            else
            {
                m_bFadeOut = true;
                m_MainBG.gameObject.SetActive(true);
                m_MainBGShow.gameObject.SetActive(true);
            }
            m_iTimer = 0;
        }

        void OnBonusBGChange()
        {
            m_bChange = true;
            m_iTimer = 0;
            m_fFill = 1;
            m_MainBGFrames[2].fillAmount = 0;
        }

        public void SetRound(int round, bool e_bExplosion = true)
        {
            // Two-digit rounds move right, to x 259 instead of 229, and show m_PNumX10.
            if (round >= 10)
            {   
                m_Round.transform.localPosition = new Vector2(259, -2);
                m_PNumX10.SetActive(true);
            }
            else
            {
                m_Round.transform.localPosition = new Vector2(229, -2);
                m_PNumX10.SetActive(false);
            }
            m_Round.Reset();
            m_Round.Show(round,0.0f);
            if (e_bExplosion)
            {
                // Turning an active explosion off first means SetActive(true) re-enables it even
                // if it was still showing.
                if (m_RoundExplosion.activeSelf)
                    m_RoundExplosion.SetActive(false);
                m_RoundExplosion.SetActive(true);
            }
        }

        #region 加倍动画
        public void SetRoundEffect(bool e_bPlay)
        {
            m_RoundEffect.SetActive(e_bPlay);
        }
        #endregion
    }
}
