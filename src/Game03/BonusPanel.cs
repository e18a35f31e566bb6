/*
 * Shows a bonus with one of three icons and a number. show picks the icon, sets the number, makes
 * the bonus fully visible and keeps the number invisible. ShowNumber, reached from the animation
 * event, later fades the number in. hide fades the bonus out, and onTweenAlphaFinish then
 * deactivates the panel and resets icons and number alpha for the next show.
 */
using UnityEngine;

namespace Game03
{
    public class BonusPanel : MonoBehaviour
    {
        public enum BonusType
        {
            eLitchi,
            eBell,
            eLogo,
        }
        public ImageNumber m_imgNumber;
        //bonus type litchi
        //bonus type bell
        //bonus type logo
        public GameObject m_goLitchi;
        public GameObject m_goBell;
        public GameObject m_goLogo;
        public FadeEffect m_fadeBonus;
        public FadeEffect m_fadeNumber;

        public void init()
        {
            // Starts hidden until show is called.
            gameObject.SetActive(false);
        }

        public void show(BonusType bonusType, int num)
        {
            setStyle(bonusType, num);
            gameObject.SetActive(true);
            m_fadeBonus.setAlpha(1);
            // The number stays transparent here and appears only when ShowNumber fades it in.
            m_fadeNumber.setAlpha(0);
        }

        public void hide()
        {
            // The panel stays active during the fade and is deactivated in onTweenAlphaFinish.
            m_fadeBonus.fadeOut(10, onTweenAlphaFinish);
        }

        public void onTweenAlphaFinish()
        {
            gameObject.SetActive(false);
            m_goLitchi.SetActive(false);
            m_goBell.SetActive(false);
            m_goLogo.SetActive(false);
            m_fadeNumber.setAlpha(0);
        }

        void setStyle(BonusType bonusType, int num)
        {
            // Exactly one icon is active for each of the three enum values. Any other value leaves
            // the icons as they were but still sets the number.
            if (bonusType == BonusType.eLitchi)
            {
                m_goLitchi.SetActive(true);
                m_goBell.SetActive(false);
                m_goLogo.SetActive(false);
            }
            else if (bonusType == BonusType.eBell)
            {
                m_goBell.SetActive(true);
                m_goLitchi.SetActive(false);
                m_goLogo.SetActive(false);
            }
            else if (bonusType == BonusType.eLogo)
            {
                m_goLogo.SetActive(true);
                m_goLitchi.SetActive(false);
                m_goBell.SetActive(false);
            }
            m_imgNumber.setNumber(num);
        }

        public void ShowNumber()
        {
            m_fadeNumber.fadeIn(10, null);
        }
        /// <summary>
        /// Same as ShowNumber, under the name the animation event calls.
        /// </summary>
        public void onShowNumber()
        {
            ShowNumber();
        }
    }
}
