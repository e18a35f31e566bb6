/*
 * Checks a server spin result against a client-side recount, then starts the next spin. StartData
 * parses the packet into a fresh CMissionList, reads the server's gold and win, and rebuilds the
 * win as base-grid score plus lucky-wheel value plus the score of every free game. For each free
 * game it replays the grid and its shark passes. CheckMoney logs any mismatch, sets the local
 * balance to the server's gold, sends a one-byte message and calls SendStart, which deducts the
 * bet locally and sends the next spin request. m_bSend blocks a second request until CheckMoney
 * runs again.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using NorleZo;

namespace Selmenex
{
    public class CTestServerMoney : MonoBehaviour
    {
        /// <summary>
        /// Parts of the rebuilt win: base grid, lucky wheel and free games. StartData resets all
        /// three.
        /// </summary>
        private int norMoney;
        private int LwMonay;
        private int FreeMoney;


        private int iClientMoney; //#client得分
        private long lServerMoney; //#Server分數
        private int ServerGameWin;//#Server得分

        /// <summary>
        /// Set when a spin request goes out. Only CheckMoney clears it.
        /// </summary>
        private bool m_bSend;
        /// <summary>
        /// Number of requests sent so far. SendStart stops sending once it reaches 100000.
        /// </summary>
        private int m_iSendTime;


        private CMissionList m_MissionList = new CMissionList();

        public List<CFreeGame.FreeItem> m_FreeItem = new List<CFreeGame.FreeItem>();


        // Use this for initialization
        void Start()
        {

        }

        public void StartData(byte[] data, long bet)
        {
            iClientMoney = 0;
            norMoney = 0;
            LwMonay = 0;
            FreeMoney = 0;
            m_FreeItem = new List<CFreeGame.FreeItem>();
            m_MissionList = new CMissionList();


            List<List<int>> allFreeDate = new List<List<int>>();


            m_MissionList.setGameData(data, bet);


            lServerMoney = m_MissionList.m_lPlayerGold;
            ServerGameWin = (int)m_MissionList.m_lGameWinScore;
         

            // Scores the base grid. m_iTotalGetScore then holds its win.
            m_MissionList.setGrid(m_MissionList.norDate, m_MissionList.boomDate, bet, true);
            norMoney = m_MissionList.m_iTotalGetScore;

            List<int> listLW = m_MissionList.getAryLuckyWheel();

            // Free games are replayed only when the lucky-wheel list is not empty.
            if (listLW.Count > 0)
            {
                for (int i = 0; i < listLW.Count; i++)
                {
                    // Entries equal to 254 add nothing, and the rest are multiplied by bet. For
                    // example, {3, 254, 5} at bet 10 gives 80.
                    if (listLW[i] != 254)
                    {
                        LwMonay += listLW[i] * (int)bet;
                    }
                }

                allFreeDate = m_MissionList.freeDate;
                // This is the same list object as m_MissionList.m_FreeItem, so the RemoveAt below
                // also shortens the list m_MissionList holds.
                m_FreeItem = m_MissionList.m_FreeItem;

                int iCount = 0;

                int iSharkCount = 0;

                for (int i = 0; i < allFreeDate.Count; i++)
                {
                    iSharkCount = 0;

                    // For each free game: build its grid, apply the free items, run FreeGameFort,
                    // then set the cells listed in m_aryItemAniIndex to 7.
                    m_MissionList.setFreeGrid(allFreeDate[iCount], m_MissionList.boomDate, bet, true);
                    m_MissionList.setFreeItem(m_FreeItem);
                    m_MissionList.FreeGameFort(allFreeDate[iCount]);

                    for (int cf = 0; cf < m_MissionList.m_aryItemAniIndex.Count; cf++)
                    {
                        m_MissionList.setGridIndex(m_MissionList.m_aryItemAniIndex[cf], 7);
                    }

                    // Both branches loop, removing sharks and rebuilding the grid until
                    // getSharkCount is 0, and set shark-attack cells to 7 whenever getBShark is
                    // true. The else branch also runs one attack pass before the loop. Cells
                    // holding 11 or 9 are never overwritten. Rebuilding here uses GameRoot's
                    // totalBetValue rather than bet.
                    if (!m_MissionList.getBShark())
                    {
                        m_MissionList.setFreeGrid(m_MissionList.getAryGrid(), GameRoot.instance.m_GameControl.totalBetValue);
                        while (m_MissionList.getSharkCount() > 0)
                        {
                            m_MissionList.RemovebShark();
                            m_MissionList.RemoveGrid();

                            if (m_MissionList.getSharkCount() == 0)
                                break;

                            if (m_MissionList.getBShark())
                            {
                                iSharkCount++;


                                List<int> sharkAry2 = m_MissionList.getSharkAttack(m_MissionList.getSharkIndex());
                                for (int i2 = 0; i2 < sharkAry2.Count; i2++)
                                {
                                    if (m_MissionList.getAryGrid()[sharkAry2[i2]] != 11)
                                    {
                                        if (m_MissionList.getAryGrid()[sharkAry2[i2]] != 9)
                                        {
                                            m_MissionList.setGridIndex(sharkAry2[i2], 7);
                                        }
                                    }
                                }
                                m_MissionList.setFreeGrid(m_MissionList.getAryGrid(), GameRoot.instance.m_GameControl.totalBetValue);
                            }
                        }


                    }
                    else
                    {

                        List<int> sharkAry = m_MissionList.getSharkAttack(m_MissionList.getSharkIndex());
                        for (int i2 = 0; i2 < sharkAry.Count; i2++)
                        {
                            if (m_MissionList.getAryGrid()[sharkAry[i2]] != 11)
                            {
                                if (m_MissionList.getAryGrid()[sharkAry[i2]] != 9)
                                {
                                    m_MissionList.setGridIndex(sharkAry[i2], 7);
                                }
                            }
                        }
                        m_MissionList.setFreeGrid(m_MissionList.getAryGrid(), GameRoot.instance.m_GameControl.totalBetValue);
                        while (m_MissionList.getSharkCount() > 0)
                        {
                            m_MissionList.RemovebShark();          
                            m_MissionList.RemoveGrid();
                          
                            if (m_MissionList.getSharkCount() == 0)
                                break;

                            if (m_MissionList.getBShark())
                            {
                                iSharkCount++;


                                List<int> sharkAry2 = m_MissionList.getSharkAttack(m_MissionList.getSharkIndex());
                                for (int i2 = 0; i2 < sharkAry2.Count; i2++)
                                {
                                    if (m_MissionList.getAryGrid()[sharkAry2[i2]] != 11)
                                    {
                                        if (m_MissionList.getAryGrid()[sharkAry2[i2]] != 9)
                                        {
                                            m_MissionList.setGridIndex(sharkAry2[i2], 7);
                                        }
                                    }
                                }

                                m_MissionList.setFreeGrid(m_MissionList.getAryGrid(), GameRoot.instance.m_GameControl.totalBetValue);

                            }
                        }

                    }
                    iCount += 1;
                    // Drops the head entry after each free game, so the next pass starts from the
                    // following one.
                    m_FreeItem.RemoveAt(0);
                  

                    // The free game's win is the sum of every value getMoney returns.
                    List<int> aryFreeMoney = m_MissionList.getMoney();
                    int iTmpValue = 0;
                    for (int i2 = 0; i2 < aryFreeMoney.Count; i2++)
                    {
                        iTmpValue += aryFreeMoney[i2];
                    }
                 
                    FreeMoney += iTmpValue;

 
                }

            }

            iClientMoney = norMoney + LwMonay + FreeMoney;


            CheckMoney();
        }

        void CheckMoney()
        {
            // This balance is read only for the log message.
            long lNowMoney = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;

            // A mismatch is reported whenever the rebuilt win disagrees with the server's win.
            if (iClientMoney != ServerGameWin)
            {

                Debug.Log("金額有誤");
                Debug.LogError("金額錯誤了唷!! Client: " + iClientMoney + " Server Money: " + ServerGameWin + " 我加總後所有的錢: " + lNowMoney);
                // On a mismatch, both totals and the raw packet text from GameRoot.sData are
                // appended as two lines to a local log file.
                using (StreamWriter sw = File.AppendText("d:/Game80Log.txt"))
                {
                    sw.WriteLine("得分有誤----------------Client: " + iClientMoney + " server: " + ServerGameWin);
                }
                using (StreamWriter sw = File.AppendText("d:/Game80Log.txt"))
                {
                    sw.WriteLine("錯誤封包----------------: " + GameRoot.instance.sData);
                }
            }


            // The server's gold replaces the local balance whether or not the totals matched.
            if (MachineSelector.isSilverMode)
            {
                Lobby.BasicInfo.Silver = lServerMoney;
            }
            else
            {
                Lobby.BasicInfo.Money = lServerMoney;
            }


            bool bsend = GameNetworkMgr.Current.Send(new byte[] { 23 });
            // Cleared so that SendStart below may send again.
            m_bSend = false;

            SendStart();
        }

        public void SendStart()
        {
            long lMoney = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;


            // Stops before sending when the balance cannot cover the total bet.
            if (lMoney < GameRoot.instance.m_GameControl.totalBetValue)
            {
                Debug.Log("餘額不足");
                return;
            }


            if (m_bSend)
            {
                return;
            }

            if (m_iSendTime < 100000)
            {

                m_bSend = true;
                // The request starts with byte 20 followed by the result of A.NetUtil.I2B on the
                // total bet. UseDockCard receives it by ref and may replace it before it is sent.
                byte[] aryS = A.NetUtil.Add(new byte[][]
                    {
            new byte[] {20},
            A.NetUtil.I2B((int)GameRoot.instance.m_GameControl.totalBetValue)
                    });


                Lobby.ItemPanel.UseDockCard(ref aryS);
                bool bsend = GameNetworkMgr.Current.Send(aryS);

                // The bet leaves the local balance as soon as the request is sent, before the
                // server answers. CheckMoney later overwrites the balance with the server's
                // figure.
                if (MachineSelector.isSilverMode)
                {
                    Lobby.BasicInfo.Silver -= GameRoot.instance.m_GameControl.totalBetValue;
                }
                else
                {
                    Lobby.BasicInfo.Money -= GameRoot.instance.m_GameControl.totalBetValue;
                }

                m_iSendTime += 1;
            }

        }
    }
}
