/*
 * Turns one game-result packet into local money figures and then starts the next round request.
 * StartGame reads two 4-byte ints from offset 1 (server balance and game win). It then reads a
 * 28-byte grid at offsets 9–36, scores the grid through CMissionList and parses the free-game
 * grids or bonus rows that follow from offset 37. Free grids are scored by setFreeData and bonus
 * rows by setBonusData, and both add to m_iClientMoney. CheckMoney then replaces the lobby balance
 * with the server's value, sends a command and calls SendStart. SendStart sends a bet request and
 * deducts the bet from the local balance.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game49
{
    public class CTestServerMoney : MonoBehaviour
    {
        /// <summary>
        /// Running total of locally computed winnings from the base grid, free grids and bonus
        /// rows. StartGame zeroes it.
        /// </summary>
        private long m_iClientMoney;
        /// <summary>
        /// Sum of the bonus row payouts before the percentage bonus is applied.
        /// </summary>
        private long m_iTotalMoney;
        private CMissionList m_MissionList = new CMissionList();
        private List<List<int>> m_aryFreeData = new List<List<int>>();
        private List<List<int>> m_aryBonusData = new List<List<int>>();
        /// <summary>
        /// Scratch buffers that setBonusData overwrites for each bonus row: group numbers for four
        /// cells, and scores with a fifth slot for a row's extra value.
        /// </summary>
        private int[] tempIndex = new int[]
		{
			1,
			2,
			1,
			4
		};
        private int[] tempScore = new int[]
        {
            2,
            4,
            3,
            10,
            0
        };
        /// <summary>
        /// Counts bet requests sent by SendStart, which stops sending once the count reaches 10000.
        /// </summary>
        private int m_iSendTime;
        /// <summary>
        /// Set when a bet request goes out and cleared by CheckMoney, so only one request is
        /// outstanding at a time.
        /// </summary>
        private bool m_bSend = false;
        private long m_ibet;
        public GameRoot m_root;
        private int m_iGameWinMoney;
        private long m_iServerMoney;
        private string a1;
        private string a2;
        private string a3;
        private string a4;
        private string b1;
        private string b2;
        private string b3;
        private string b4;
        private void Start()
        {
        }
        public void StartGame(ByteArray bt, long bet)
        {
            this.m_iClientMoney = 0L;
            this.m_iTotalMoney = 0L;
            this.m_MissionList = new CMissionList();
            this.m_ibet = bet;
            // Offset 0 is skipped. The two readInt(4) calls consume offsets 1–8, so the grid
            // starts at 9 and ends at 36, leaving the position at 37.
            bt.position = 1;
            this.m_iServerMoney = bt.readInt(4);
            this.m_iGameWinMoney = bt.readInt(4);
            List<int> outerCells = new List<int>();
            List<int> board = new List<int>();
            List<int> grid = new List<int>();
            for (int i = 0; i < 28; i++)
            {
                grid.Add(bt.readUnsignedByte());
            }
            for (int j = 0; j < 28; j++)
            {
				// Indices 0-5 and 22-27 (12 cells) go to outerCells; 6-21 (16 cells) go to board.
				// Only board is passed on.
				if (j < 6 || j > 21)
				{
					outerCells.Add(grid[j]);
				}
				else
				{
					board.Add(grid[j]);
				}
            }
            // Passes the full 28-cell grid plus the 16-cell board. The resulting m_bFree and
            // m_bBonus flags decide which trailing data is parsed next.
            this.m_MissionList.setGridIndex(grid, this.m_ibet, false, board);
            this.m_iClientMoney += this.m_MissionList.m_NormalWinMoney;
            if (this.m_MissionList.m_bFree)
            {
                this.m_aryFreeData = new List<List<int>>();
                // Any bytes past offset 36 are trailing data for the free or bonus stage.
                if (bt.Count > 37)
                {
                    bt.position = 37;
                    // Integer division drops a partial grid. For example, Count 93 gives
                    // (93-37)/28 = 2 grids, and any leftover bytes are ignored.
                    int freeGridCount = (bt.Count - 37) / 28;
                    for (int k = 0; k < freeGridCount; k++)
                    {
                        List<int> freeGrid = new List<int>();
                        for (int j = 0; j < 28; j++)
                        {
                            freeGrid.Add(bt.readUnsignedByte());
                        }
                        this.m_aryFreeData.Add(freeGrid);
                    }
                }
                this.setFreeData(this.m_aryFreeData);
            }
            if (this.m_MissionList.m_bBonus)
            {
                this.m_aryBonusData = new List<List<int>>();
                if (bt.Count > 37)
                {
                    List<int> row = new List<int>();
                    int rowLength = 0;
                    // Reads one byte per pass from the current position to the end. If free grids
                    // were parsed first, this continues after them; otherwise it starts at 37. A
                    // trailing group shorter than 4 bytes is never added.
                    for (int l = bt.position; l < bt.Count; l = bt.position)
                    {
                        row.Add(bt.readUnsignedByte());
                        rowLength++;
                        if (rowLength == 4)
                        {
                            // When all four cells share a leading digit, one extra byte follows
                            // and becomes the row's fifth value, which setBonusData treats as a
                            // percentage.
                            if (this.CheckBonusSame(row))
                            {
                                row.Add(bt.readUnsignedByte());
                            }
                            rowLength = 0;
                            this.m_aryBonusData.Add(row);
                            row = new List<int>();
                        }
                    }
                }
                this.setBonusData(this.m_aryBonusData);
            }
            this.CheckMoney();
        }
        /// <summary>
        /// Scores each free grid independently and adds its win to m_iClientMoney. Afterwards
        /// m_MissionList holds the last free grid's result.
        /// </summary>
        private void setFreeData(List<List<int>> Data)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                // A fresh CMissionList per grid keeps one grid's win from carrying into the next.
                this.m_MissionList = new CMissionList();
                List<int> row = Data[i];
                // A row shorter than 28 leaves its trailing bytes as zero.
                byte[] gridBytes = new byte[28];
                for (int j = 0; j < row.Count; j++)
                {
                    gridBytes[j] = (byte)row[j];
                }
                ByteArray byteArray = new ByteArray(gridBytes);
                List<int> outerCells = new List<int>();
                List<int> board = new List<int>();
                List<int> grid = new List<int>();

                for (int j = 0; j < 28; j++)
                {
                    grid.Add(byteArray.readUnsignedByte());
                }
                for (int j = 0; j < 28; j++)
                {
                    if (j < 6 || j > 21)
                    {
                        outerCells.Add(grid[j]);
                    }
                    else
                    {
                        board.Add(grid[j]);
                    }
                }
                // Unlike the base grid, free grids are scored with the true flag and no board
                // list.
                this.m_MissionList.setGridIndex(grid, this.m_ibet, true, null);
                this.m_iClientMoney += this.m_MissionList.m_NormalWinMoney;
            }
        }
        /// <summary>
        /// For each row, multiplies the bet by the sum of the non-index-6 scores, times the sum of
        /// the index-6 scores if that sum is positive. Rows are added into m_iTotalMoney, and the
        /// percentage bonus is applied once at the end.
        /// </summary>
        private void setBonusData(List<List<int>> Data)
        {
            long bonusPercent = 0L;
            for (int i = 0; i < Data.Count; i++)
            {
                List<int> row = Data[i];
                for (int j = 0; j < row.Count; j++)
                {
                    // The first four values are cell codes converted to a group and a score; a
                    // fifth value is a raw percentage.
                    if (j < 4)
                    {
                        this.tempIndex[j] = this.getIndexNo(row[j]);
                        this.tempScore[j] = this.getScoreNo(row[j]);
                    }
                    else
                    {
                        if (j == 4)
                        {
                            this.tempScore[4] = row[4];
                            bonusPercent += this.tempScore[4];
                        }
                    }
                }
                long normalSum = 0L;
                long rainbowSum = 0L;
                for (int j = 0; j < 4; j++)
                {
                    if (this.tempIndex[j] == 6)
                    {
                        rainbowSum += this.tempScore[j];
                    }
                    else
                    {
                        normalSum += this.tempScore[j];
                    }
                }
                // Example with bet 100 and row 21,22,61,23: groups are 2,2,6,2 and scores are
                // 5,6,3,7. normalSum = 18 and rainbowSum = 3, so 100*18*3 = 5400. Without a
                // group-6 cell, the multiplier is 1.
                this.m_iTotalMoney += this.m_ibet * normalSum * ((rainbowSum <= 0L) ? 1L : rainbowSum);
            }
            // bonusPercent sums the fifth values as a percentage bonus. Example: total 3600 with
            // bonusPercent 20 gives 3600*20/100+3600=4320. When bonusPercent is 0 or less, the
            // total is added unchanged.
            this.m_iClientMoney += ((bonusPercent <= 0L) ? this.m_iTotalMoney : (this.m_iTotalMoney * bonusPercent / 100L + this.m_iTotalMoney));
        }
        /// <summary>
        /// Maps a cell code to its group: 10–14 give 1, 20–24 give 2, 30–34 give 3, 40–44 give 4,
        /// 50 gives 5 and 60–63 give 6. Any other value gives 0.
        /// </summary>
        private int getIndexNo(int no)
        {
            int result;
            if (no == 50)
            {
                result = 5;
            }
            else
            {
                if (no >= 10 && no <= 14)
                {
                    result = 1;
                }
                else
                {
                    if (no >= 20 && no <= 24)
                    {
                        result = 2;
                    }
                    else
                    {
                        if (no >= 30 && no <= 34)
                        {
                            result = 3;
                        }
                        else
                        {
                            if (no >= 40 && no <= 44)
                            {
                                result = 4;
                            }
                            else
                            {
                                if (no >= 60 && no <= 63)
                                {
                                    result = 6;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Within each group the score rises by one per code step. For example, 30 gives 7 and 33
        /// gives 10, while 50 and any unlisted code give 0.
        /// </summary>
        private int getScoreNo(int no)
        {
            int result = 0;
            switch (no)
            {
                case 0:
                    result = 0;
                    break;

                case 10:
                    result = 1;
                    break;

                case 11:
                    result = 2;
                    break;

                case 12:
                    result = 3;
                    break;

                case 13:
                    result = 4;
                    break;

                case 14:
                    result = 5;
                    break;

                case 20:
                    result = 4;
                    break;

                case 21:
                    result = 5;
                    break;

                case 22:
                    result = 6;
                    break;

                case 23:
                    result = 7;
                    break;

                case 24:
                    result = 8;
                    break;

                case 30:
                    result = 7;
                    break;

                case 31:
                    result = 8;
                    break;

                case 32:
                    result = 9;
                    break;

                case 33:
                    result = 10;
                    break;

                case 34:
                    result = 11;
                    break;

                case 40:
                    result = 10;
                    break;

                case 41:
                    result = 11;
                    break;

                case 42:
                    result = 12;
                    break;

                case 43:
                    result = 13;
                    break;

                case 44:
                    result = 14;
                    break;

                case 60:
                    result = 2;
                    break;

                case 61:
                    result = 3;
                    break;

                case 62:
                    result = 4;
                    break;

                case 63:
                    result = 5;
                    break;

                case 50:
                    result = 0;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Compares only the first character of each value's decimal text. For example, 21, 23, 20
        /// and 24 all start with "2" and return true. The strings are stored in fields but are only
        /// read inside this method.
        /// </summary>
        private bool CheckBonusSame(List<int> temp)
        {
            bool result = false;
            this.a1 = temp[0].ToString();
            this.a2 = temp[1].ToString();
            this.a3 = temp[2].ToString();
            this.a4 = temp[3].ToString();
            this.b1 = this.a1.Substring(0, 1);
            this.b2 = this.a2.Substring(0, 1);
            this.b3 = this.a3.Substring(0, 1);
            this.b4 = this.a4.Substring(0, 1);
            if (this.b1 != this.b2)
            {
                result = false;
            }
            else
            {
                if (this.b2 != this.b3)
                {
                    result = false;
                }
                else
                {
                    if (this.b3 != this.b4)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Runs after all parsing, once the local totals are computed.
        /// </summary>
        private void CheckMoney()
        {
            // oldBalance is read before the overwrite but not used afterwards.
            long oldBalance = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;

            // The server's balance replaces the local one, undoing the deduction that SendStart
            // made for the previous bet.
            if (MachineSelector.isSilverMode)
                Lobby.BasicInfo.Silver = this.m_iServerMoney;
            else
                Lobby.BasicInfo.Money = this.m_iServerMoney;

            GameNetworkMgr.Current.SendCmd_ReqGamePlaying(new byte[]
			{
				23
			});
            // Clearing the flag lets the following SendStart call pass its duplicate-send guard.
            this.m_bSend = false;
            this.SendStart();
        }
        /// <summary>
        /// Can also be called from outside. The balance check comes first, so an unaffordable bet
        /// logs a message and sends nothing.
        /// </summary>
        public void SendStart()
        {
            long balance = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
            if (balance < this.m_root.m_GameControl.totalBetValue)
            {
                UnityEngine.Debug.Log("餘額不足");
                return;
            }
            // Blocks a second request until CheckMoney clears the flag after a result arrives.
            if (this.m_bSend)
            {
                return;
            }
            if (this.m_iSendTime < 10000)
            {
                this.m_bSend = true;
                // The second byte is the total bet divided by 100. For example, a total bet of 500
                // sends 5.
                byte[] request = new byte[]
                {
                    20,
                    (byte)(this.m_root.m_GameControl.totalBetValue / 100L)
                };

                // request is passed by ref, so it may be replaced before sending.
                Lobby.ItemPanel.UseDockCard(ref request);
                
                GameNetworkMgr.Current.SendCmd_ReqGamePlaying(request);
                this.m_iSendTime++;
                // The bet is deducted locally right after sending, and CheckMoney later overwrites
                // the balance with the server's figure.
                if (MachineSelector.isSilverMode)
                    Lobby.BasicInfo.Silver -= this.m_root.m_GameControl.totalBetValue;
                else
                    Lobby.BasicInfo.Money -= this.m_root.m_GameControl.totalBetValue;
            }
        }
    }
}
