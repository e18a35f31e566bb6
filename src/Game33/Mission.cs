/*
 * Holds one round's state: the scene phase, the bonus entry mode, the run type, the multiplier
 * score and 19 result slots. setEnterBonusType turns a numeric code into a bonus entry mode.
 */
using UnityEngine;

namespace Game33
{
    public class Mission
    {
        public enum eScene { eRun = 0, eShow, eShowEnd, eEndBonus, eTakeMoney, eComplete }
        public eScene m_Scene;

        //進入免費或Bonus遊戲方式
        public enum eEnterBonusType { eNone = 0, eRed, eGold }; //進入遊戲的模式
        public eEnterBonusType m_EnterBonusType;

        public enum eRunType { eCommon, eBonusRed, eBonusGold }; //進入遊戲的模式
        public eRunType m_RunType;

        public int m_nTotalScore;  //倍率分數
        public int[] m_nScrollIconResult = new int[19]; //結果

        /// <summary>
        /// Only codes 10 and 11 choose a bonus entry. For example, 11 sets eGold, while 0, 12 or
        /// any other value resets the mode to eNone.
        /// </summary>
        public void setEnterBonusType(int index)
        {
            switch (index)
            {
                case 10:
                    {
                        m_EnterBonusType = eEnterBonusType.eRed;
                    }
                    break;
                case 11:
                    {
                        m_EnterBonusType = eEnterBonusType.eGold;
                    }
                    break;
                default:
                    {
                        m_EnterBonusType = eEnterBonusType.eNone;
                    }
                    break;
            }
        }
    }
}
