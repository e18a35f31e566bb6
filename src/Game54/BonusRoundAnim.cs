/*
 * Displays a bonus round number with digit sprites and runs a fade-in, short hold, fade-out
 * sequence. ShowRound writes the digits into three sprite arrays and starts RoundEvent's fade-in.
 * RoundEvent reports its progress as strings through m_RoundEnd, which is wired in Start.
 * "BonusRoundEnd_FadeIn" starts a 15-frame hold counted in Update, after which m_RoundAnimEnd
 * fires and the fade-out starts. "BonusRoundEnd_FadeOut" hides the object again.
 */
using UnityEngine;

namespace Game54
{
    public class BonusRoundAnim : MonoBehaviour 
    {
        public delegate void m_delegate ();

        public m_delegate m_RoundAnimEnd;

        public enum enuStep
        {
            Idle = 0,
            FadeInDelay
        }
        public enuStep m_eStep = enuStep.Idle;

        public RoundEvent m_RoundAnim;
        public UISprite[] m_RoundNum_01;
        
        public UISprite[] m_RoundNum_02;

        public UISprite[] m_RoundNum_03;

        int m_Timer = 0;

        /// <summary>
        /// Decimal text of the last round number; its length is what both fades receive as the
        /// digit count.
        /// </summary>
        string m_RundStr = string.Empty;
        void Start()
        {
            m_RoundAnim.m_RoundEnd = onBonusRoundEnd;
        }
        void Update () 
        {
            switch(m_eStep)
            {
                case enuStep.FadeInDelay:
                    m_Timer++;

                    // Counts Update calls, so the hold depends on frame rate: 15 frames is 0.25 s
                    // at 60 fps.
                    if(m_Timer == 15)
                    {
                        m_Timer = 0;
                        m_eStep = enuStep.Idle;

                        // The listener is told first, and the fade-out starts only afterwards.
                        if(m_RoundAnimEnd !=null)
                            m_RoundAnimEnd();

                        m_RoundAnim.StartFadeOut(m_RundStr.Length);
                       
                    }
                    break;
            }
        }

        public void ShowRound(int _num)
        {
            m_RundStr = _num.ToString();
            m_RoundAnim.gameObject.SetActive(true);

            // For 12, "score_number_1" and "score_number_2" go to index 0 and 1 of every array.
            // Lengths other than 1 or 2, such as 100, leave the sprites unchanged but still start
            // the fade with that length.
            if(m_RundStr.Length == 2)
            {
                m_RoundNum_01[0].spriteName = "score_number_" + m_RundStr[0];
                m_RoundNum_01[1].spriteName = "score_number_" + m_RundStr[1];
                m_RoundNum_02[0].spriteName = "score_number_" + m_RundStr[0];
                m_RoundNum_02[1].spriteName = "score_number_" + m_RundStr[1];
                m_RoundNum_03[0].spriteName = "score_number_" + m_RundStr[0];
                m_RoundNum_03[1].spriteName = "score_number_" + m_RundStr[1];
            }
            else if(m_RundStr.Length == 1)
            {
                m_RoundNum_01[0].spriteName = "score_number_" + m_RundStr;
                m_RoundNum_02[0].spriteName = "score_number_" + m_RundStr;
                m_RoundNum_03[0].spriteName = "score_number_" + m_RundStr;
            }
            m_RoundAnim.StartFadeIn(m_RundStr.Length);
        }

        public void ResetRound()
        {
            m_eStep = enuStep.Idle;
            m_RoundAnim.gameObject.SetActive(false);
        }

        private void onBonusRoundEnd(string _state)
        {
            // States that match none of these branches are ignored.
            if(_state == "BonusRoundSound")
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound(21);
            }
            else if(_state == "BonusRoundEnd_FadeIn")
            {
                m_Timer = 0;
                m_eStep = enuStep.FadeInDelay;
            }
            else if (_state == "BonusRoundEnd_FadeOut")
            {
                ResetRound();
            }
        }
    }
}
