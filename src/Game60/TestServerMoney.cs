/*
 * Recomputes a round's win from the game data, compares it with the server's final win, and drives
 * repeated bet sends. TestMoneyPlay sums the main and free game wins and calls CheckMoney.
 * CheckMoney logs any mismatch and copies the server's final balance into BasicInfo, as silver or
 * gold by MachineSelector.isSilverMode. It then transmits a one-byte message and clears m_bSend.
 * SendStart places the next bet while m_bStartPlay is set, so the two alternate: SendStart sets
 * m_bSend and deducts the bet locally, and only CheckMoney clears it.
 */
using UnityEngine;

using UnityEngine.UI;
using Lobby;
using UniRx;


namespace Game60
{
    public class TestServerMoney : MonoBehaviour
    {
        /// <summary>
        /// While true, each CheckMoney chains straight into SendStart; SendStart sets it false when
        /// the balance cannot cover the bet.
        /// </summary>
        private bool m_bStartPlay = false;
        private long m_lWinMoneyNG = 0;
        private long m_lWinMoneyFG = 0;
        private long m_lTotalWinMoney = 0;
        private Game60Data m_currentGameData;
        private FreeGameData m_currentFreeGameData;
        /// <summary>
        /// Blocks a second bet until CheckMoney has handled the previous result.
        /// </summary>
        private bool m_bSend = false;

        public Game60Main m_game60Main;
        /// <summary>
        /// Counts bets sent; SendStart stops sending once it reaches 10000.
        /// </summary>
        private int m_iSendTime = 0;
        public Game60.FreeGame.TestFreeGameFast m_TestFreeGameFast;

        public void TestMoneyPlay(Game60Data currentGameData, FreeGameData currentFreeGameData)
        {
            m_currentGameData = currentGameData;
            m_currentFreeGameData = currentFreeGameData;

            //計算主遊戲金額可能有中獎，或者有
            m_lWinMoneyNG = 0;
            m_lWinMoneyFG = 0;
            // With a positive rate the addition money replaces the main win, e.g. rate 2, addition
            // 500 and win 250 give 500 for NG.
            if ( m_currentGameData.m_iRate > 0 )
            {
                m_lWinMoneyNG += m_currentGameData.m_iMainGameAdditionMoney;
            }
            else
            {
                m_lWinMoneyNG += m_currentGameData.m_iMainGameWinMoney;
            }

            //計算免費遊戲金額可能有中獎
            if(m_currentGameData.m_bFG == true)
            {           
                m_lWinMoneyFG = m_currentFreeGameData.GetFreeGameTotalMoney();
            }

            // Example: NG 500 plus FG 300 gives 800, which CheckMoney compares with
            // m_ifinalWinMoney.
            m_lTotalWinMoney = m_lWinMoneyNG + m_lWinMoneyFG;
            
            CheckMoney();
        }

        void CheckMoney()
        {
            if (MachineSelector.isSilverMode)
            {
                if(m_lTotalWinMoney != m_currentGameData.m_ifinalWinMoney)
                {
                    Game60Main.instance.PrintLog("銀幣金額錯誤了唷!!  " + ",CM(NG):" + m_lWinMoneyNG + " ,CM(FG):" + m_lWinMoneyFG + " ,CM:" + m_lTotalWinMoney + " ,SM:" + m_currentGameData.m_ifinalWinMoney + " ,totalBet = " + m_game60Main.m_gameControlMgr.totalBetValue + " ,playerMoney = " + m_currentGameData.m_ifinalPlayerSilver.ToString() + " ,\t" + m_currentGameData.m_sServerData);
                }
            
                // The server's balance overwrites the local one whether or not the sums matched,
                // replacing the value SendStart reduced locally.
                BasicInfo.Silver = m_currentGameData.m_ifinalPlayerSilver;
            }
            else
            {
                if(m_lTotalWinMoney != m_currentGameData.m_ifinalWinMoney)
                {
                    Game60Main.instance.PrintLog("星幣金額錯誤了唷!!  " + ",CM(NG):" + m_lWinMoneyNG + " ,CM(FG):" + m_lWinMoneyFG + " ,CM:" + m_lTotalWinMoney + " ,SM:" + m_currentGameData.m_ifinalWinMoney + " ,totalBet = " + m_game60Main.m_gameControlMgr.totalBetValue + " ,playerMoney = " + m_currentGameData.m_ifinalPlayerGold.ToString() + " ,\t" + m_currentGameData.m_sServerData);
                }
                
                BasicInfo.Money = m_currentGameData.m_ifinalPlayerGold;
            }
            
            GameNetworkMgr.Current.Transmit(new byte[] { 23 });
            m_bSend = false;
            
            if (m_bStartPlay == true)
            {
                SendStart();
            }
        }
        
        public void SendStart()
        {
            long money = 0;
            if(MachineSelector.isSilverMode == true)
            {
                money = Lobby.BasicInfo.Silver;
            }
            else
            {
                money = Lobby.BasicInfo.Money;
            }
            
            // A balance below the total bet ends the chain instead of sending.
            if(money < m_game60Main.m_gameControlMgr.totalBetValue)
            {
                m_bStartPlay = false;
                return;
            }
            
            if (m_bSend == true) return;
            if(m_iSendTime < 10000)
            {
                m_bSend = true;
                m_game60Main.SendBet();
            
                // Deducts the bet locally right away; CheckMoney later replaces the balance with
                // the server's figure.
                if(MachineSelector.isSilverMode)
                {
                    Lobby.BasicInfo.Silver -= m_game60Main.m_gameControlMgr.totalBetValue;
                }
                else
                {
                    Lobby.BasicInfo.Money -= m_game60Main.m_gameControlMgr.totalBetValue;
                }
                m_iSendTime++;
            }
        }
    }
}
