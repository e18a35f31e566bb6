/*
 * Works out a spin's total win and sends play requests while keeping the local balance in step.
 * TestMoneyPlay adds the main game win, plus the free game total and the bonus money when those
 * games were triggered. SendStart checks the balance against the total bet and blocks a second
 * send while one is pending. It then sends a CHECKDOCK request and deducts the bet locally.
 * CheckMoney overwrites the local balance with the final money reported by the server, asks the
 * lobby for extra info, clears the pending flag and, while m_bStartPlay is set, sends the next
 * request.
 */
using UnityEngine;

namespace Dalnetro
{
    public class TestServerMoney : MonoBehaviour
    {
        bool m_bStartPlay = false;

        private long m_lWinMoney = 0;

        private GameData m_currentGameData = null;

        private bool m_bSend;

        public Game59Main m_gameMain;

        private int m_iSendTime = 0;

        public void TestMoneyPlay(GameData currentGameData, FreeGameData currentFreeGameData, long bgMoney)
        {
            m_currentGameData = currentGameData;

            m_lWinMoney = 0;

            // The total starts from the main game win each call, so earlier spins do not carry
            // over.
            m_lWinMoney += m_currentGameData.m_iMainGameWinMoney;

            if (m_currentGameData.m_bFG)
            {
                m_lWinMoney += currentFreeGameData.GetFreeGameTotalMoney();
            }

            if (m_currentGameData.m_bBG)
            {
                m_lWinMoney += bgMoney;
            }
        }

        /// <summary>
        /// Silver mode selects which balance is read and overwritten.
        /// </summary>
        private void CheckMoney()
        {
            //屏蔽Money
            long currentMoney = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;

            if (currentMoney != m_currentGameData.m_ifinalPlayerMoney)
            {

            }

            if (MachineSelector.isSilverMode)
                Lobby.BasicInfo.Silver = m_currentGameData.m_ifinalPlayerMoney;
            else
                Lobby.BasicInfo.Money = m_currentGameData.m_ifinalPlayerMoney;

            GameNetworkMgr.Current.SendMessage(new byte[] { (byte)EventGetLobbyInfo.eGetLobbyInfo.EXTRA_INFO });

            // Clearing the pending flag is what lets SendStart send again.
            m_bSend = false;

            if (m_bStartPlay)
            {
                SendStart();
            }
        }

        public void SendStart()
        {
            //屏蔽Money
            long currentMoney = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;

            // A balance below the total bet clears m_bStartPlay, which stops the chained sends
            // from CheckMoney.
            if (currentMoney < m_gameMain.m_gameControlMgr.totalBetValue)
            {
                m_bStartPlay = false;
                return;
            }
            if (m_bSend)
            {
               return;
            }
            // Sends stop once 10000 requests have been made.
            if (m_iSendTime < 10000)
            {
                m_bSend = true;

                // The bet is sent as one byte, after dividing by GameMgr.base100.
                byte[] sendByte = new byte[] { (byte)EventPlayMachine.ePlayMachine.CHECKDOCK, (byte)(m_gameMain.m_gameControlMgr.totalBetValue / GameMgr.base100) };


				Lobby.ItemPanel.UseDockCard(ref sendByte);
                GameNetworkMgr.Current.SendMessage(sendByte);

                // The bet is taken off the local balance straight away. CheckMoney later replaces
                // the balance with the server's final figure.
                if (MachineSelector.isSilverMode)
                    Lobby.BasicInfo.Silver -= m_gameMain.m_gameControlMgr.totalBetValue;
                else
                    Lobby.BasicInfo.Money -= m_gameMain.m_gameControlMgr.totalBetValue;
                m_iSendTime++;
            }
        }
    }
}
