/*
 * Keeps the betting state for 50 bet areas and pushes it to the BetUnit stacks, the MyBetArea
 * panel and the Game27Main totals. Server packets fill m_nTotalBets and m_nSelfBets, and each area
 * redraw from a packet shows their sum. Local actions (repeat, cancel, confirm, fail) rewrite
 * m_nSelfBets and the display. After the dice are known, calculateWinItem marks winning areas,
 * showWinItem highlights them and playWinFlyChip clears the stacks and flies chips from own
 * winning areas to m_transPlayerWin. init must run first, because it wires the child components
 * and the click listeners.
 */
using UnityEngine;

namespace Game27
{
    public class BetArea : MonoBehaviour
    {
        public Game27Main m_Mother;
        public MyBetArea m_MyBetArea;
        public BalanceResult m_BalanceResult;
        public ChipAnimationMag m_ChipAnimationMag;
        public Transform m_transPlayerWin;

        /// <summary>
        /// Sum of m_nSelfBets; rebuilt by recvConfirmSelfBet and onContinueClick, and zeroed by
        /// cancel, fail and reset.
        /// </summary>
        private int m_nSelfTotalBet = 0;
        /// <summary>
        /// Once onConfirmClick sets this, area clicks are ignored until reset.
        /// </summary>
        private bool m_bConfirmBet = false;
        /// <summary>
        /// Set by betFail so chip-landing callbacks stop redrawing own bets; cleared only by reset.
        /// </summary>
        private bool m_bBetFail = false;

        //投注信息
        public BetUnit[] m_BetUnits = new BetUnit[50];
        //投注面额
        public int[] m_nSelfBets = new int[50];
        /// <summary>
        /// Per-area bets from server updates; a unit redrawn from a packet shows m_nSelfBets plus
        /// this value, and UpdateOtherMoney sums it into the table total.
        /// </summary>
        public int[] m_nTotalBets = new int[50];
        //保留投注
        public int[] m_nRecordBets = new int[50];
        //中奖区域(1-中奖 2-自己投注中奖)
        public int[] m_nWinItems = new int[50];
        //获得金额
        public int[] m_nWinScores = new int[50];
        /// <summary>
        /// Per-area values stored by setAddWin and handed unchanged to BalanceResult.setWinList;
        /// cleared by reset.
        /// </summary>
        public int[] m_nAddWin = new int[50];
        //按钮筹码
        public Transform[] m_transBtnChips = new Transform[6];
        //view/border/area1_1 ~ 4
        public GameObject[] m_goBetAreaCollider = new GameObject[10];

        public int getSelfTotalBet()
        {
            return m_nSelfTotalBet;
        }
        /// <summary>
        /// Negative values clamp to 0 before being stored and pushed to Game27Main, e.g. -200
        /// becomes 0.
        /// </summary>
        public void setSelfTotalBet(int value)
        {
            if (value < 0)
                value = 0;
            m_nSelfTotalBet = value;
            m_Mother.setSelfTotalBet(m_nSelfTotalBet);
        }

        public bool isConfirmBet()
        {
            return m_bConfirmBet;
        }

        /// <summary>
        /// Shared loop counter for most methods here, so a method looping on it must not call
        /// another BetArea method that also loops on it. flyChip declares its own local i, which is
        /// why playWinFlyChip can call it inside its loop.
        /// </summary>
        private int i;
        //初始化
        public void init(Game27Main mother)
        {
            m_Mother = mother;
            m_ChipAnimationMag.init(this);
            // Each BetUnit gets its array index as ID; Chip reads that ID to lay out areas 0–5 in
            // columns.
            for (i = 0; i < m_BetUnits.Length; ++i)
            {
                m_BetUnits[i].init(this, i);
            }
            m_MyBetArea.init(this);
            m_BalanceResult.init(this);
            for (i = 0; i < m_goBetAreaCollider.Length; ++i)
            {
                // Every collider routes to the same handler, which tells areas apart by GameObject
                // name.
                UIEventListener UIdefaultItemEventListener = UIEventListener.Get(m_goBetAreaCollider[i]);
                UIdefaultItemEventListener.onClick = onClickAreaCollider;
            }
        }

        //初始化筹码面板上各区域的筹码
        public void initBetChip(int index, int bet)
        {
            // Overwrites, rather than adds to, the stored table bet, and draws the stack from that
            // value alone, without own bets.
            m_nTotalBets[index] = bet;
            if (m_BetUnits[index] != null)
                m_BetUnits[index].setTotalChip(bet);
            m_MyBetArea.refreshOtherMoney();
        }

        //在牌桌上显示其他玩家的投注
        public void recvShowBetChip(ByteArray bt, int btPos)
        {
            bt.position = btPos;
            // With fewer than 2 bytes left, nothing is read or changed.
            if (bt.available < 2)
                return;

            // Layout from btPos: one unsigned count byte, then for each record an area byte and an
            // amount read with readInt(2).
            int recordCnt = bt.readUnsignedByte();
            int betName = 0;
            int betMoney = 0;
            for (i = 0; i < recordCnt; ++i)
            {
                betName = bt.readUnsignedByte();
                betMoney = bt.readInt(2);
                // Out-of-range areas are still read so the position stays aligned with the next
                // record, then skipped.
                if (betName >= 50)
                    continue;
                m_nTotalBets[betName] += betMoney;
                m_BetUnits[betName].setTotalChip(m_nSelfBets[betName] + m_nTotalBets[betName]);
            }
            // Runs once after all records, so the panel and the table total refresh a single time
            // per packet.
            UpdateOtherMoney();
        }

        /// <summary>
        /// Adds one area's bet and redraws its stack. Unlike the packet overload, it does not call
        /// UpdateOtherMoney, so callers refresh the totals themselves.
        /// </summary>
        public void recvShowBetChip(int index, int bet)
        {
            if (index >= 50)
                return;
            m_nTotalBets[index] += bet;
            m_BetUnits[index].setTotalChip(m_nSelfBets[index] + m_nTotalBets[index]);
        }

        public void UpdateOtherMoney()
        {
            m_MyBetArea.refreshOtherMoney();

            // Summed as long across all 50 areas before being passed to Game27Main.
            long total = 0;
            for (i = 0; i < 50; ++i)
                total += m_nTotalBets[i];
            m_Mother.setTotalBet(total);
        }

        //自己选择投注区域
        public void recvConfirmSelfBet(ByteArray bt, int btPos)
        {
            // Own bets are rebuilt from scratch from the packet, so amounts from earlier local
            // edits are dropped first.
            bt.position = btPos;
            for (i = 0; i < 50; ++i)
            {
                m_nSelfBets[i] = 0;
            }

            m_nSelfTotalBet = 0;
            int recordCnt = bt.readUnsignedByte();
            int betName = 0;
            int betMoney = 0;
            for (i = 0; i < recordCnt; ++i)
            {
                betName = bt.readUnsignedByte();
                betMoney = bt.readInt(2);
                // As in recvShowBetChip, records for areas 50 and above are read and then skipped.
                if (betName >= 50)
                    continue;
                m_nSelfBets[betName] += betMoney;
                m_BetUnits[betName].setTotalChip(m_nSelfBets[betName] + m_nTotalBets[betName]);
                m_nSelfTotalBet += betMoney;
            }

            // Areas holding own money get colour state 1; areas without it keep whatever colour
            // they had.
            int total = 0;
            for (i = 0; i < 50; ++i)
            {
                total += m_nTotalBets[i];
                if (m_nSelfBets[i] > 0)
                    m_BetUnits[i].setMoneyColor(1);
            }
            m_Mother.setSelfTotalBet(m_nSelfTotalBet);
            m_Mother.setTotalBet(total);
            // The confirmed own total is deducted from the lobby balance each time this runs.
            Lobby.BasicInfo.Money -= m_nSelfTotalBet;
        }

        /// <summary>
        /// Landing callback for the first chip of a type-0 flyChip flight, called with the area
        /// index and chip value. It redraws that area's own and total amounts unless the bet has
        /// already failed.
        /// </summary>
        public void clickContuineAniFinish(int index, int selectChipValue)
        {
            if (m_bBetFail)
                return;

            m_BetUnits[index].setMyMoney(m_nSelfBets[index]);
            m_BetUnits[index].setTotalChip(m_nSelfBets[index] + m_nTotalBets[index]);
            m_BetUnits[index].setMoneyColor(0);
        }


        #region 当玩家点击区域时

        public void onClickAreaCollider(GameObject go)
        {
            // Clicks count only during the Bet state and before confirmation.
            if (m_Mother.m_nState != (byte)(Game27Main.State.Bet))
                return;
            if (m_bConfirmBet)
                return;

            // Names area1_1 to area3_3 map to openBetArea(group, slot) with slot 0–2, and area4
            // uses the single-argument form. An unmatched name opens nothing, but the sound below
            // still plays.
            if (go.name == "area1_1")
            {
                m_MyBetArea.openBetArea(1, 0);
            }
            else if (go.name == "area1_2")
            {
                m_MyBetArea.openBetArea(1, 1);
            }
            else if (go.name == "area1_3")
            {
                m_MyBetArea.openBetArea(1, 2);
            }
            else if (go.name == "area2_1")
            {
                m_MyBetArea.openBetArea(2, 0);
            }
            else if (go.name == "area2_2")
            {
                m_MyBetArea.openBetArea(2, 1);
            }
            else if (go.name == "area2_3")
            {
                m_MyBetArea.openBetArea(2, 2);
            }
            else if (go.name == "area3_1")
            {
                m_MyBetArea.openBetArea(3, 0);
            }
            else if (go.name == "area3_2")
            {
                m_MyBetArea.openBetArea(3, 1);
            }
            else if (go.name == "area3_3")
            {
                m_MyBetArea.openBetArea(3, 2);
            }
            else if (go.name == "area4")
            {
                m_MyBetArea.openBetArea(4);
            }
            m_Mother.m_Root.playSound("btnOpenInfo", false);
        }

        #endregion

        //重复投注
        public void onContinueClick()
        {
            // Replaces own bets with the repeat record and draws each area with colour state 0.
            // For example, a record of 500 on area 3 and 1000 on area 10 gives m_nSelfTotalBet
            // 1500.
            m_nSelfTotalBet = 0;
            for (i = 0; i < 50; ++i)
            {
                m_nSelfBets[i] = m_nRecordBets[i];
                m_BetUnits[i].setMyMoney(m_nSelfBets[i]);
                m_BetUnits[i].setTotalChip(m_nSelfBets[i] + m_nTotalBets[i]);
                m_BetUnits[i].setMoneyColor(0);
                m_nSelfTotalBet += m_nRecordBets[i];
            }
            m_MyBetArea.onContinueClick();
            m_Mother.setSelfTotalBet(m_nSelfTotalBet);
        }

        public void onConfirmClick()
        {
            // Blocks further area clicks (see onClickAreaCollider) until reset.
            m_bConfirmBet = true;
            m_Mother.setButtonState();
        }

        public void onCancelClick()
        {
            // Drops own bets and redraws the stacks from table bets only; the repeat record is
            // kept.
            for (i = 0; i < 50; ++i)
            {
                m_nSelfBets[i] = 0;
                m_BetUnits[i].setTotalChip(m_nTotalBets[i]);
                m_BetUnits[i].setMyMoney(0);
            }
            m_MyBetArea.onCancelClick();
            m_nSelfTotalBet = 0;
            m_Mother.setSelfTotalBet(m_nSelfTotalBet);
        }

        /// <summary>
        /// flyType:0-按钮->对战区 1-对战区->按钮 2-对战区->获胜
        /// </summary>
        private void flyChip(int money, int betAreaIndex, int flyType)
        {
            // Money is split into chips greedily from 50000 down to 100. For example, 16600 gives
            // one each of 10000, 5000, 1000, 500 and 100; a remainder under 100 is dropped.
            int chipValue = 0;
            int[] chipCount = new int[6];
            chipCount[(int)(Game27Main.ChipStyle.Chip50000)] = money / 50000;
            money -= chipCount[(int)(Game27Main.ChipStyle.Chip50000)] * 50000;
            chipCount[(int)(Game27Main.ChipStyle.Chip10000)] = money / 10000;
            money -= chipCount[(int)(Game27Main.ChipStyle.Chip10000)] * 10000;
            chipCount[(int)(Game27Main.ChipStyle.Chip5000)] = money / 5000;
            money -= chipCount[(int)(Game27Main.ChipStyle.Chip5000)] * 5000;
            chipCount[(int)(Game27Main.ChipStyle.Chip1000)] = money / 1000;
            money -= chipCount[(int)(Game27Main.ChipStyle.Chip1000)] * 1000;
            chipCount[(int)(Game27Main.ChipStyle.Chip500)] = money / 500;
            money -= chipCount[(int)(Game27Main.ChipStyle.Chip500)] * 500;
            chipCount[(int)(Game27Main.ChipStyle.Chip100)] = money / 100;
            money -= chipCount[(int)(Game27Main.ChipStyle.Chip100)] * 100;

            // Type 0 flies one chip per denomination present, not one per count, from the chip
            // buttons to the area. Only the first, largest one carries clickContuineAniFinish, so
            // the area redraws once.
            if (flyType == 0)
            {
                bool bReceiveCallback = false;
                //飞筹码
                for (int i = (int)(Game27Main.ChipStyle.ChipCnt - 1); i >= 0; --i)
                {
                    if (chipCount[i] > 0)
                    {
                        chipValue = m_Mother.m_nChipValue[i];
                        if (bReceiveCallback)
                            m_ChipAnimationMag.showAndFly(betAreaIndex, chipValue, m_transBtnChips[i].position,
                                m_BetUnits[betAreaIndex].m_TotalChip.transform.position, false);
                        else
                        {
                            m_ChipAnimationMag.showAndFly(betAreaIndex, chipValue, m_transBtnChips[i].position,
                                m_BetUnits[betAreaIndex].m_TotalChip.transform.position, false, clickContuineAniFinish);
                            bReceiveCallback = true;
                        }
                    }
                }
            }
            else if (flyType == 1)
            {
                //飞筹码
                for (int i = (int)(Game27Main.ChipStyle.ChipCnt - 1); i >= 0; --i)
                {
                    // Same one-per-denomination rule in reverse, from the area back to the
                    // buttons, with no callback.
                    if (chipCount[i] > 0)
                    {
                        chipValue = m_Mother.m_nChipValue[i];
                        m_ChipAnimationMag.showAndFly(betAreaIndex, chipValue, m_BetUnits[betAreaIndex].m_TotalChip.transform.position,
                            m_transBtnChips[i].position, false);
                    }
                }
            }
            else if (flyType == 2)
            {
                //飞筹码
                for (int i = (int)(Game27Main.ChipStyle.ChipCnt - 1); i >= 0; --i)
                {
                    // Type 2 flies every counted chip, each from a randomly offset point around
                    // the area stack.
                    for (int j = 0; j < chipCount[i]; ++j)
                    {
                        Vector3 initPos = m_BetUnits[betAreaIndex].m_TotalChip.transform.position;
                        // Areas 48 and 49 get a wider ±0.25 spread than the ±0.15 used elsewhere.
                        if (betAreaIndex == 48 || betAreaIndex == 49)
                        {
                            initPos.x += Random.Range(-0.25f, 0.25f);
                            initPos.y += Random.Range(-0.25f, 0.25f);
                        }
                        else
                        {
                            initPos.x += Random.Range(-0.15f, 0.15f);
                            initPos.y += Random.Range(-0.15f, 0.15f);
                        }

                        chipValue = m_Mother.m_nChipValue[i];
                        m_ChipAnimationMag.showAndFly(betAreaIndex, chipValue, initPos, m_transPlayerWin.position, true);
                    }
                }
            }
        }

        #region 重新投注

        //清除重复记录
        public void clearRecordBet()
        {
            // Empties the repeat record here and in MyBetArea, so a later onContinueClick places
            // nothing.
            for (i = 0; i < 50; ++i)
            {
                m_nRecordBets[i] = 0;
            }
            m_MyBetArea.clearAreaRecordBet();
        }

        //设置重复记录
        public void setRecordBet()
        {
            // Snapshots the current own bets as the record that onContinueClick restores.
            for (i = 0; i < 50; ++i)
            {
                m_nRecordBets[i] = m_nSelfBets[i];
            }
            m_MyBetArea.setAreaRecordBet();
        }

        //投注失败
        public void betFail()
        {
            // Clears own bets as onCancelClick does, and also sets m_bBetFail so pending
            // chip-landing callbacks leave the cleared display alone.
            m_bBetFail = true;
            for (i = 0; i < 50; ++i)
            {
                m_nSelfBets[i] = 0;
                m_BetUnits[i].setTotalChip(m_nTotalBets[i]);
                m_BetUnits[i].setMyMoney(0);
            }
            m_nSelfTotalBet = 0;
            m_MyBetArea.betFail();
        }

        #endregion


        #region 计算赢的区域

        public void calculateWinItem(int si1, int si2, int si3, int winScore)
        {
            // A zero die means no result, so nothing is computed. Area layout as set below: 0–5
            // triple of one face, 6 any triple, 7–12 pair of faces 1–6, 13–26 sums 4–17, 27–41 two
            // different faces, 42–47 single face, 48 small and 49 big.
            if (si1 == 0 || si2 == 0 || si3 == 0)
                return;
            int sum = 0;

            bool[] bPrizeItem = new bool[50];
            for (i = 0; i < 50; ++i)
            {
                bPrizeItem[i] = false;
                m_nWinItems[i] = 0;
                m_nWinScores[i] = 0;
            }

            //豹子
            if (si1 == si2 && si1 == si3)
            {
                // A triple marks its own face area (si1-1) and the any-triple area 6.
                bPrizeItem[si1 - 1] = true;
                bPrizeItem[6] = true;
            }
            //对对
            if (si1 == si2)//AA
                bPrizeItem[si1 + 6] = true;
            // A pair of face f sets area f+6; a triple sets the same area three times.
            if (si1 == si3)//BB
                bPrizeItem[si1 + 6] = true;
            if (si2 == si3)//CC
                bPrizeItem[si2 + 6] = true;

            // Sums 3 and 18 occur only as triples and get no sum area. For example, sum 9 sets
            // area 18.
            sum = si1 + si2 + si3;
            if (sum > 3 && sum < 18)
            {
                bPrizeItem[sum + 9] = true;
            }

            //两个不同点数的组合
            for (i = 1; i <= 5; ++i)
            {
                // Each unordered pair of distinct faces i<j that is present gets one area. The
                // bases 27, 32, 36, 39 and 41 pack the 15 pairs; for example, faces 2 and 5 give
                // 32+5-3 = 34.
                if (si1 == i || si2 == i || si3 == i)
                {
                    for (int j = i + 1; j <= 6; ++j)
                    {
                        if (si1 == j || si2 == j || si3 == j)
                        {
                            if (i == 1)
                            {
                                bPrizeItem[27 + j - 2] = true;
                            }
                            else if (i == 2)
                            {
                                bPrizeItem[32 + j - 3] = true;
                            }
                            else if (i == 3)
                            {
                                bPrizeItem[36 + j - 4] = true;
                            }
                            else if (i == 4)
                            {
                                bPrizeItem[39 + j - 5] = true;
                            }
                            else if (i == 5)
                            {
                                bPrizeItem[41 + j - 6] = true;
                            }
                        }
                    }
                }
            }

            // Each face shown sets its single-face area, e.g. face 2 sets 43; repeated faces set
            // the same area again.
            bPrizeItem[si1 + 41] = true;
            bPrizeItem[si2 + 41] = true;
            bPrizeItem[si3 + 41] = true;

            // Big/small is skipped on a triple; otherwise a sum of 11 or more is big (49), and
            // anything lower is small (48).
            if (!bPrizeItem[6])
            {
                if (sum >= 11)
                    bPrizeItem[49] = true;
                else
                    bPrizeItem[48] = true;
            }


            // Worked case 2,2,5: areas 8, 18, 34, 43, 46 and 48 win. Winning areas with an own bet
            // become 2, and the others become 1.
            for (i = 0; i < 50; ++i)
            {
                if (bPrizeItem[i])
                {
                    if (m_nSelfBets[i] > 0)
                        m_nWinItems[i] = 2;
                    else
                        m_nWinItems[i] = 1;
                }
            }

            // The result panel receives the data and is hidden; showing it happens elsewhere.
            m_BalanceResult.setWinList(m_nSelfBets, m_nWinItems, m_nAddWin, new int[3] { si1, si2, si3 }, winScore);
            m_BalanceResult.hide();
        }

        //在投注区显示赢的区域
        public void showWinItem()
        {
            for (i = 0; i < 50; ++i)
            {
                // Wins without an own bet use background state 3 (step 0.1), and own wins use
                // state 2 (step 0.3).
                if (m_nWinItems[i] == 1)
                {
                    m_BetUnits[i].setBgColor(3);
                }
                else if (m_nWinItems[i] == 2)
                {
                    m_BetUnits[i].setBgColor(2);
                }
            }
        }

        //自己赢的区域飞筹码
        public void playWinFlyChip()
        {
            // Every stack and own label is cleared first, then chips fly only for areas marked 2,
            // sized by m_nWinScores.
            for (i = 0; i < 50; ++i)
            {
                m_BetUnits[i].setMyMoney(0);
                m_BetUnits[i].setTotalChip(0);
                if (m_nWinItems[i] == 2)
                {
                    flyChip(m_nWinScores[i], i, 2);
                }
            }
        }

        #endregion

        public void reset()
        {
            // Clears round data but not m_nRecordBets, so the repeat bet survives into the next
            // round.
            for (i = 0; i < 50; ++i)
            {
                m_nSelfBets[i] = 0;
                m_nTotalBets[i] = 0;
                m_nWinItems[i] = 0;
                m_nAddWin[i] = 0;
                m_nWinScores[i] = 0;
                m_BetUnits[i].reset();
            }
            m_nSelfTotalBet = 0;
            m_bConfirmBet = false;
            m_bBetFail = false;
            m_BalanceResult.reset();
            m_MyBetArea.reset();
        }

        public void setAddWin(int index, int add)
        {
            // Stored per area and later passed to setWinList by calculateWinItem.
            m_nAddWin[index] = add;
        }

        public void refreshBet()
        {
            // Redraws every area from the stored own and table values, using colour state 0.
            for (i = 0; i < 50; i++)
            {
                m_BetUnits[i].setMyMoney(m_nSelfBets[i]);
                m_BetUnits[i].setTotalChip(m_nSelfBets[i] + m_nTotalBets[i]);
                m_BetUnits[i].setMoneyColor(0);
            }
        }
    }

}
