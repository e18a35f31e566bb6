using UnityEngine;
using System.Collections.Generic;
using UniRx.Triggers;
using UniRx;

namespace Valravik
{
    /// <summary>
    /// 測試金錢流動
    /// </summary>
    public class CTestMoney : MonoBehaviour
    {
        /// <summary>
        /// Built in Start for a 5-by-5 board. The set*List methods use it to turn a board (a list
        /// of columns or rows of candy indices) into m_PayLineList.
        /// </summary>
        private PayLineCalculator m_PayLineCalculator;
        private List<PayLine> m_PayLineList;
        private PayTable m_objPayLineTable;
        private PayTable m_BonusPayLineTable;
        public GameData m_TestGameData;
        //第幾種糖果
        private int iNowTypeCount = 3;
        /// <summary>
        /// Set from getBonusAllStaus after each bonus payline. When it is true, the next loop pass
        /// pays a full-board line and rebuilds the bonus board.
        /// </summary>
        private bool m_bAllState;
        /// <summary>
        /// Set after a bonus payline is processed. If the bonus line list is then empty, the board
        /// is rebuilt once more instead of settling.
        /// </summary>
        private bool m_bFirst;
        private bool bClean;
        private int m_iCount;
        /// <summary>
        /// Multiplier in percent, shared by StartGame (steps of 50, snapped to 100/200/300/500) and
        /// setListFill (steps of 20, capped at 200).
        /// </summary>
        private int m_iPercent;
        /// <summary>
        /// Running sum of every normal and bonus score this round. It is compared with GameData's
        /// m_iCurrentWin before settling.
        /// </summary>
        private int m_iTotalWin;
        //紀錄清除的陣列
        List<int> m_aryClear = new List<int>() { 4, 5, 6, 7, 8, 9 };
        /// <summary>
        /// Counts bonus lines whose first cell type is above 0. It indexes m_aryClear and is reset
        /// to 0 on each board rebuild.
        /// </summary>
        private int m_iClear;
        /// <summary>
        /// Counts StartTest requests across rounds and is never reset here. Because the check comes
        /// before the increment, at most 10001 requests are sent.
        /// </summary>
        private int iRunCount;
        /// <summary>
        /// True while a round request is outstanding. Only Reset clears it, so StartTest does
        /// nothing until the round has settled.
        /// </summary>
        private bool bPlay;
        // Start is called before the first frame update
        private void Start()
        {
            //橫	直	場景上糖果種類數 場景上最長的連線
            m_PayLineCalculator = new PayLineCalculator(5, 5, 6, 7);
            m_PayLineList = new List<PayLine>();
            initPayLineTable();
            initBonusPayLineTable();
            m_iPercent = 0;

            if (GameRoot.instance.GetbRxMoney() == true)
            {
                GameRoot.instance.m_MainGame.iTest = 100;
            }

            // m_TestGameData is not created in this class, so it must already be assigned (for
            // example in the Inspector) before Start runs.
            m_TestGameData.Init();
            bClean = false;
        }

        //計算分數
        public void StartGame(byte[] data)
        {
            // Builds the round from the server bytes. Every later GameData call in this method
            // reads the state built here.
            m_TestGameData.produceGameData(data, GameRoot.instance.m_GameControlMgr.totalBetValue);

            while (m_TestGameData.HasMorePayline())
            {
                int iScore = m_TestGameData.getCurrentPaylineScore();
                // The first payline of a round is paid unscaled. Each later one adds 50 to the
                // percent and snaps it: 50 stays 50 (x1.5), 100 gives 100 (x2), 150 becomes 200
                // (x3), 250 becomes 300 (x4), and 350 or more becomes 500 (x6).
                if (m_iCount >= 1)
                {
                    m_iPercent += 50;

                    if (m_iPercent > 50 && m_iPercent < 110)
                        m_iPercent = 100;
                    else if (m_iPercent > 120 && m_iPercent < 200)
                        m_iPercent = 200;
                    else if (m_iPercent > 200 && m_iPercent < 300)
                        m_iPercent = 300;
                    else if (m_iPercent > 300)
                        m_iPercent = 500;

                    int iNow = iScore;
                    // Decimal is used so the half-point rounds predictably. For example, a score
                    // of 7 at 50% gives 10.5, which rounds away from zero to 11.
                    decimal scaled = iNow * ( (decimal)(m_iPercent/100f) + 1);
                    decimal rounded = decimal.Round(scaled, 0, System.MidpointRounding.AwayFromZero);
                    iScore = System.Convert.ToInt32(rounded);
                }
                
                m_iTotalWin += iScore;
                m_TestGameData.setNextPayline();
                // Each payline is followed by a refilled panel, which may create further paylines
                // for the while loop to consume.
                m_TestGameData.produceNewSlotPanel(GameRoot.instance.m_GameControlMgr.totalBetValue);
                m_iCount++;
            }


            

            // Bonus or settle only happens once GameData reports no paylines left. Otherwise the
            // method returns with the round still open.
            if (m_TestGameData.PayLineList().Count < 1)
            {
                if (m_TestGameData.IsBonusCondition())
                {
                    m_TestGameData.rxBonus(GameRoot.instance.m_GameControlMgr.totalBetValue);
                    m_TestGameData.initBonusCandy();

                    // The loop exits only through a break: after settling, or when lines remain
                    // but neither branch below applies.
                    while (true)
                    {
                        // An empty bonus line list means the current board is exhausted. It is
                        // rebuilt once if a payline was just processed, otherwise the round
                        // settles.
                        if (m_TestGameData.BonusLineList().Count < 1)
                        {
                            if (m_bFirst == true)
                            {
                                m_bFirst = false;
                                //紀錄贏幾次
                                m_iClear = 0;

                                m_TestGameData.initBonusCandy();
                                m_TestGameData.SetAllTypeCount();
                                m_TestGameData.rxBonus(GameRoot.instance.m_GameControlMgr.totalBetValue);
                                m_TestGameData.SetAllSeatData();
                                continue;
                            }

                            m_TestGameData.ClearListData();
                            // A mismatch is only logged. Settling still goes ahead with GameData's
                            // own figures.
                            if (m_TestGameData.m_iCurrentWin != m_iTotalWin)
                            {
                                UnityEngine.Debug.LogError("金額有誤");
                            }

                            //第一個是指令（要告訴server結算了，剩下的是帶參數）
                            byte[] objCmd = new byte[1] { 23 };
                            GameNetworkMgr.Current.SendCmd(objCmd);

                            GameRoot.instance.m_MainGame.m_BonusRounds.UpdateBonusData(true, GameRoot.instance.m_GameControlMgr.totalBetValue, m_TestGameData.m_iCurrentWin);

                            Lobby.BasicInfo.Money = m_TestGameData.m_iFinalScore;

                            // Reset must come before StartTest, because it clears bPlay, which
                            // StartTest requires to be false.
                            Reset();
                            StartTest();
                            break;
                        }

                        if (m_TestGameData.BonusHasMorePayline() == true
                            && m_bAllState == false)
                        {
                            //判斷有沒有消除計數
                            int iType = m_TestGameData.getBonuslineTypeList(m_TestGameData.getBonusIndexFirst());
                            // A positive type on the first cell of the line counts as a clear.
                            // That raises m_iClear and, below, the candy type count for later
                            // bonus results.
                            if (iType > 0)
                            {
                                bClean = true;
                                m_iClear++;
                            }

                            int iBonuslineScore = m_TestGameData.getCurrentBonuslineScore();

                            m_iTotalWin += iBonuslineScore;


                            m_TestGameData.setBonusNextPayline();




                            if (bClean == true)
                            {
                                bClean = false;
                                m_TestGameData.m_bClean = true;
                                // The index is clamped to the last entry. For example, m_iClear 1
                                // gives m_aryClear[1] = 5, so the count is 4, and m_iClear 9 gives
                                // index 5, so the count is 8.
                                iNowTypeCount = m_aryClear[Mathf.Min(m_iClear, m_aryClear.Count - 1)] - 1;
                            }

                            m_TestGameData.produceBonusNewSlotPanel(GameRoot.instance.m_GameControlMgr.totalBetValue);
                                                        
                            m_bAllState = m_TestGameData.getBonusAllStaus();
                            m_bFirst = true;
                            continue;
                        }
                        else if (m_bAllState == true)
                        {
                            m_bFirst = false;
                            //滿版
                            int iBonuslineScore = m_TestGameData.getCurrentBonuslineScore();

                            m_TestGameData.initBonusCandy();

                            m_iTotalWin += iBonuslineScore;
                            //重置次數
                            m_iClear = 0;
                            m_bAllState = false;

                            m_TestGameData.initBonusCandy();
                            m_TestGameData.SetAllTypeCount();
                            m_TestGameData.rxBonus(GameRoot.instance.m_GameControlMgr.totalBetValue);
                            m_TestGameData.SetAllSeatData();
                            continue;
                        }

                        break;
                    }
                }
                else
                {
                    m_TestGameData.ClearListData();
                    if (m_TestGameData.m_iCurrentWin != m_iTotalWin)
                    {
                        UnityEngine.Debug.LogError("金額有誤");
                    }

                    //第一個是指令（要告訴server結算了，剩下的是帶參數）
                    byte[] objCmd = new byte[1] { 23 };
                    GameNetworkMgr.Current.SendCmd(objCmd);

                    GameRoot.instance.m_MainGame.m_BonusRounds.UpdateBonusData(false, GameRoot.instance.m_GameControlMgr.totalBetValue, m_TestGameData.m_iCurrentWin);
                    Lobby.BasicInfo.Money = m_TestGameData.m_iFinalScore;

                    Reset();
                    StartTest();
                }
            }
        }

        //傳第一次的
        public void setListFirst(List<List<int>> data)
        {
            // Starting a fresh board clears all round counters and bPlay before computing its
            // paylines.
            Reset();
            m_PayLineList = m_PayLineCalculator.getResult(data);
        }

        //bonus清除之後的
        public void setListFill(List<List<int>> data)
        {
            m_iCount++;

            // Each refill adds 20 percent, up to 200. For example, ten refills from 0 reach the
            // cap.
            m_iPercent += 20;

            if (m_iPercent >= 200)
                m_iPercent = 200;

            m_PayLineList = m_PayLineCalculator.getResult(data);
        }

        //傳第一次的
        public void setBonusListFirst(List<List<int>> data)
        {
            Reset();
            // Bonus results depend on iNowTypeCount, which StartGame raises as bonus clears
            // accumulate.
            m_PayLineList = m_PayLineCalculator.getBonusResult(data , iNowTypeCount);
        }

        public void setListBonusFill(List<List<int>> data)
        {
            m_iCount++;
            m_PayLineList = m_PayLineCalculator.getBonusResult(data, iNowTypeCount);
        }

        private List<int> getPaylineScoreList(int betScore)
        {
            List<int> scoreList = new List<int>();
            // Produces one pay per line in m_PayLineList, in the same order, looked up by candy
            // type and number of matched cells.
            for (int i = 0, iCou = m_PayLineList.Count; i < iCou; i++)
            {
                scoreList.Add(m_objPayLineTable.getPay(
                    betScore, m_PayLineList[i].Type, m_PayLineList[i].TotalNumber));
            }
            return scoreList;
        }


        private List<int> getBonuslineScoreList(int betScore)
        {
            List<int> scoreList = new List<int>();
            for (int i = 0, iCou = m_PayLineList.Count; i < iCou; i++)
            {
                scoreList.Add(m_BonusPayLineTable.getPay(
                    betScore, m_PayLineList[i].Type, m_PayLineList[i].TotalNumber));
            }
            return scoreList;
        }


        /// <summary>
        /// 初始化佈林線
        /// </summary>
        private void initPayLineTable()
        {
            m_objPayLineTable = new PayTable();
            // Covers matches of 4 to 25 cells. Pay is the cell count times the candy's factor; for
            // example, RED with 5 cells is 100.
            for (int i = 4; i <= 25; i++)
            {
                m_objPayLineTable.setPay(CandyIndex.MELON, i, i * 6);
                m_objPayLineTable.setPay(CandyIndex.MINT, i, i * 10);
                m_objPayLineTable.setPay(CandyIndex.RED, i, i * 20);
                m_objPayLineTable.setPay(CandyIndex.ORANGE, i, i * 40);
                m_objPayLineTable.setPay(CandyIndex.WISTLE, i, i * 80);
                m_objPayLineTable.setPay(CandyIndex.CHOCO, i, i * 160);
            }
        }

        /// <summary>
        /// 初始化Bonus賠率分數表
        /// </summary>
        private void initBonusPayLineTable()
        {
            m_BonusPayLineTable = new PayTable();
            // Same range as the normal table but with higher factors; for example, MELON with 4
            // cells is 80.
            for (int i = 4; i <= 25; i++)
            {
                m_BonusPayLineTable.setPay(CandyIndex.MELON, i, i * 20);
                m_BonusPayLineTable.setPay(CandyIndex.MINT, i, i * 30);
                m_BonusPayLineTable.setPay(CandyIndex.RED, i, i * 50);
                m_BonusPayLineTable.setPay(CandyIndex.ORANGE, i, i * 80);
                m_BonusPayLineTable.setPay(CandyIndex.WISTLE, i, i * 120);
                m_BonusPayLineTable.setPay(CandyIndex.CHOCO, i, i * 200);
            }
        }


        // 讀一個bytearray指定位置一個byte的上下半部十六進位值
        public static uint readUintByHelfByte(ByteArray source, int offset, bool upperHelf)
        {
            // Out-of-range reads return 0 instead of throwing. A real nibble value of 0 therefore
            // looks the same.
            if (source == null) return 0;

            if (offset >= source.Count)
            {
                return 0;
            }

            // Moves the ByteArray's read position as a side effect, so callers reading
            // sequentially must reposition afterwards.
            source.position = offset;
            uint result = source.readUnsignedByte();
            // For a byte 0xA7, the upper half gives 10 and the lower half gives 7.
            if (upperHelf)
                result = result >> 4;
            else
                result = result & 0xf;

            return result;

        }

        public void StartTest()
        {
            if (bPlay == false)
            { }
            else
                return;

            if (iRunCount > 10000)
                return;
            


            bPlay = true;
            iRunCount++;

            // The second byte is the total bet divided by 100. For example, a bet of 500 sends 5.
            byte[] myCmd = new byte[2] { 20, (byte)(GameRoot.instance.m_GameControlMgr.totalBetValue/100) };
            GameRoot.instance.m_GameControlMgr.m_HistoricalInfo._bPlaying = true;

            // The array is passed by ref, so the command actually sent is whatever UseDockCard
            // leaves in myCmd.
            Lobby.ItemPanel.UseDockCard(ref myCmd);
            GameNetworkMgr.Current.SendCmd(myCmd);

        }

        private void Reset()
        {
            m_iClear = 0;
            m_iPercent = 0;
            m_iCount = 0;
            m_iTotalWin = 0;
            m_bFirst = false;
            bClean = false;
            m_bAllState = false;

            // Clearing bPlay here is what permits the next StartTest call.
            bPlay = false;
        }
    }
}
