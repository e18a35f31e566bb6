/*
 * Holds one spin's setup: SetRunType and SetBonusType turn a one-letter code into an enum value,
 * and unknown codes, including null, fall back to the common or no-bonus value. The two enums
 * share letters, so X, W and L pick the ghost, banner and logo variant in each.
 */
using UnityEngine;

namespace Game16
{
    /// <summary>
    /// 單轉型設定
    /// </summary>
    public class MissionControl
    {
        public enum RUN_TYPE
        {
            N_COMMON = 0,                      //0 一般轉 聲音,產生彈球等...
            X_RandomGhost,                     //1 幽靈船 震動,抖畫面,產生彈球等...等
            W_RandomBanner,                    //2 吊掛機櫃 震動,抖畫面,產生彈球等...等
            L_LOGO_COMMON                      //3 長鬼的火球 抖畫面,產生彈球等...等
        }

        public enum BONUS_SHOW_TYPE
        {
            NONE = 0,           //一般轉
            X_Ghost_BONUS,      //幽靈船
            W_Banner_BONUS,     //吊掛機櫃
            LOGO_BONUS          //長鬼的火球
        }

        public RUN_TYPE m_RunType;

        /// <summary>
        /// Set by SetBonusType and independent of m_RunType, so the two can hold different
        /// variants.
        /// </summary>
        public BONUS_SHOW_TYPE m_BonusType;

        public string runResult = "0";            //執行結果
        public string getWinBall = "0";           //取得得分/個數
        public int getBonusWinBall = 0;           //BONUS總得分小於10次時補足

        /// <summary>
        /// 設定執行狀態
        /// </summary>
        /// <param name="code"></param>
        public void SetRunType(string code)
        {
            // A C# switch on a null string matches no case and goes to default, so a missing code
            // yields N_COMMON.
            switch (code)
            {
                case "X":
                    m_RunType = RUN_TYPE.X_RandomGhost;
                    break;
                case "W":
                    m_RunType = RUN_TYPE.W_RandomBanner;
                    break;                     
                case "L":
                    m_RunType = RUN_TYPE.L_LOGO_COMMON;
                    break;
                default:
                    m_RunType = RUN_TYPE.N_COMMON;
                    break;
            }
        }

        public void SetBonusType(string code)
        {
            // Uses the same letter mapping as SetRunType, applied to the bonus-show enum.
            switch (code)
            {
                case "X":
                    m_BonusType = BONUS_SHOW_TYPE.X_Ghost_BONUS;
                    break;
                case "W":
                    m_BonusType = BONUS_SHOW_TYPE.W_Banner_BONUS;
                    break;
                case "L":
                    m_BonusType = BONUS_SHOW_TYPE.LOGO_BONUS;
                    break;
                default:
                    m_BonusType = BONUS_SHOW_TYPE.NONE;
                    break;
            }
        }
    }
}
