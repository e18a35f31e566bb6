/*
 * A bet button that raises the number in its label and keeps the game's total bet in step with it.
 * A click adds 1, and holding the button adds more from Update. addBetNumber caps the new number
 * by the player's money, level and a hard limit of 100, then writes the label and calls
 * setTotalBet. Each bet unit counts as 10 in the total.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game04
{
    public class CBtnBetManage : MonoBehaviour
    {
        public UILabel m_txtBetNumber;
        public UIButton m_btnBet;
        [HideInInspector]
        public bool m_bPress;
        [HideInInspector]
        public bool m_bReBet;
        private static int MAX_BET_NUMBER;
        private int m_iTick;

        public void Awake()
        {
            m_btnBet = GetComponent<UIButton>();
            UIEventListener.Get(gameObject).onPress = onBtnPress;
            UIEventListener.Get(gameObject).onClick = onBtnClick;
        }

        public void Update()
        {
            // While the button is held, every third frame adds 1 after 15 frames and 5 after 45
            // frames, because both branches run.
            if (m_bPress)
            {
                if (m_iTick % 3 == 0)
                {
                    if (m_iTick > 45)
                    {
                        addBetNumber(4);
                    }
                    if (m_iTick > 15)
                    {
                        addBetNumber(1);
                    }
                }
                m_iTick++;
            }
        }

        void onBtnPress(GameObject go, bool state)
        {
            m_bPress = state;
            m_iTick = 0;
        }

        void addBetNumber(int iBet)
        {
            CSoundPlayer.instance.play(12);
            long lNum;
            if (long.TryParse(m_txtBetNumber.text, out lNum))
            {
                int iMaxBet = 20;
                long lTotalBetValue = Game04Main.instance.m_GameControler.totalBetValue;

                if (!Game04Main.m_bTestMode)
                {
                    if (Lobby.BasicInfo.Level == 0)
                    {
                        iMaxBet = 1;
                    }
                    else
                    {
                        iMaxBet = Lobby.BasicInfo.Level;
                    }
                    
                    // Shrinks the step until the total plus the new units, at 10 each, fits the
                    // player's money. For example, a total of 300 with money 320 and a step of 4
                    // ends at 2.
                    while (lTotalBetValue + iBet * 10 > Lobby.BasicInfo.Money)
                    {
                        iBet--;
                    }
                    if(iBet <= 0)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                        m_bPress = false;
                        return;
                    }
                }

                // The total now holds only the other bets, and this button's share is added back
                // from the new number. For example, a total of 300 with label 10 leaves 200, and
                // 11 units give a new total of 310.
                lTotalBetValue -= lNum * 10;
                if (m_bReBet)
                {
                    lNum = 0;
                    m_bReBet = false;
                    Game04Main.instance.m_bReBetAll = false;
                }

                lNum += iBet;
                
                // Below level 20 the number is limited to level times 5, for example 15 at level
                // 3. Test mode keeps iMaxBet at 20 and so skips this cap.
                if (iMaxBet < 20 && lNum > iMaxBet * 5)
                {
                    lNum = iMaxBet * 5;
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + lNum.ToString(), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                    m_bPress = false;
                    m_txtBetNumber.text = lNum.ToString();
                    Game04Main.instance.setTotalBet(lTotalBetValue + lNum * 10);
                    return;
                }
                if (lNum > 100)
                {
                    lNum = 100;
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                    m_bPress = false;
                }
                m_txtBetNumber.text = lNum.ToString();
                Game04Main.instance.setTotalBet(lTotalBetValue + lNum * 10);
            }
            else
            {
                m_txtBetNumber.text = "0";
            }
        }

        public void onBtnClick(GameObject go)
        {
            addBetNumber(1);
        }
    }
}
