/*
 * Works out, for the five reels of one spin, which reels stop together, at what timing step each
 * reel stops, and which stop sound each reel uses. doSetStopRoll is the only public entry point
 * and runs its steps in a fixed order: clear the previous results, flag reels that show or touch a
 * non-e1x1 icon, group the reels, turn the groups into per-reel timing steps, then choose sounds
 * group by group. The groups are kept in m_listStopOrders. The results go to the public arrays
 * m_nOrders and m_nStopSoundType, both indexed by reel 0-4 and rewritten on every call.
 */
using System.Collections.Generic;

namespace Galnevik
{
    public class BarStopMgr
    {
        #region CONST_PROPERTY

        public static int ROLL_NUM;
        public static int ROW_NUM;

        #endregion

        #region PUBLIC_VAR

        public SlotBarMgr   m_Mother;
        /// <summary>
        /// Per-reel timing step written by setStopRollTime; resetOrders replaces these starting
        /// values with -1 before they are ever used.
        /// </summary>
        public int[]        m_nOrders = {0, 1, 2, 3, 4};
        /// <summary>
        /// Per-reel stop sound: 0 by default, 1 when the reel's group shows a bonus icon, 2 when it
        /// shows a free-game icon.
        /// </summary>
        public int[]        m_nStopSoundType = new int[5];

        #endregion

        #region PRIVATE_VAR

        //每個 Roll 是否有要變大 icon
        private bool[] m_bIsMegaInRoll = new bool[5];

        /// <summary>
        /// Number of adjacent flagged reels waiting to be closed as one group; zero means the next
        /// flagged reel starts a new run.
        /// </summary>
        private int m_nContinuousCount;
        /// <summary>
        /// Index of the next group in m_listStopOrders to be filled.
        /// </summary>
        private int m_nOrderCount;
        /// <summary>
        /// First reel of the group currently being built.
        /// </summary>
        private int m_nStartStopRoll;
        private int m_nStopTiming;

        /// <summary>
        /// Loop counters shared as fields; addListStopOrders uses k so it can run inside
        /// setStopRollOrder's loop over i without disturbing it.
        /// </summary>
        private int i, j, k;

        //儲存所有停輪順序的 List
        private List<List<int>> m_listStopOrders = new List<List<int>>();

        private bool m_bIsTurbo;
        private bool m_bIsFreeGameMode;
        private int count;
        private bool hasBonusIcon;
        private bool hasFreeIcon;
        private int rollCount;

        #endregion

        #region PUBLIC_FUNCTION

        public BarStopMgr(SlotBarMgr mother)
        {
            m_Mother = mother;

            m_listStopOrders.Add(new List<int>());
            m_listStopOrders.Add(new List<int>());
            m_listStopOrders.Add(new List<int>());
            m_listStopOrders.Add(new List<int>());
            m_listStopOrders.Add(new List<int>());
        }

        /// <summary>
        /// finalTarget[r] holds every icon reel r stops on, while only preTarget[r][0] and the last
        /// entry of nextTarget[r] are read. The order of the calls matters: grouping needs the
        /// flags, and both timing and sound read the groups.
        /// </summary>
        public void doSetStopRoll(bool isTurbo, bool isFreeGameMode, int[][] finalTarget, int[][] preTarget, int[][] nextTarget)
        {
            m_bIsTurbo = isTurbo;
            m_bIsFreeGameMode = isFreeGameMode;

            resetOrders();
            checkAllTargetsMegaIcon(finalTarget, preTarget, nextTarget);
            setStopRollOrder();
            setStopRollTime();
            setStopSoundType(finalTarget);
        }

        #endregion

        #region PRIVATE_FUNCTION

        /// <summary>
        /// Clears the previous spin's output; groups that setStopRollOrder leaves empty hold no
        /// reels, so the later loops pass over them without effect.
        /// </summary>
        private void resetOrders()
        {
            for (i = 0; i < m_nOrders.Length; i++)
            {
                m_nOrders[i] = -1;
            }

            for (i = 0; i < m_nStopSoundType.Length; i++)
            {
                m_nStopSoundType[i] = 0;
            }

            for (i = 0; i < 5; i++)
            {
                m_listStopOrders[i].Clear();
            }
        }

        private bool isRollHasMagaIcon(int index)
        {
            return m_bIsMegaInRoll[index];
        }

        /// <summary>
        /// A reel is flagged when any of its final icons, the first icon of its preTarget entry or
        /// the last icon of its nextTarget entry has a size other than e1x1. Each flag is reset
        /// before its reel is checked, so nothing carries over from an earlier call.
        /// </summary>
        private void checkAllTargetsMegaIcon(int[][] finalTarget, int[][] preTarget, int[][] nextTarget)
        {
            GameData.IconSize iconSize = GameData.IconSize.e1x1;

            for (i = 0; i < 5; i++)
            {
                m_bIsMegaInRoll[i] = false;

                for (j = 0; j < finalTarget[i].Length; j++)
                {
                    iconSize = getIconSize(finalTarget[i][j]);

                    if (iconSize != GameData.IconSize.e1x1)
                    {
                        m_bIsMegaInRoll[i] = true;
                    }
                }

                iconSize = getIconSize(preTarget[i][0]);
                if (iconSize != GameData.IconSize.e1x1)
                {
                    m_bIsMegaInRoll[i] = true;
                }

                iconSize = getIconSize(nextTarget[i][nextTarget[i].Length - 1]);
                if (iconSize != GameData.IconSize.e1x1)
                {
                    m_bIsMegaInRoll[i] = true;
                }
            }
        }

        private int getTheOrderCount(int index)
        {
            return m_listStopOrders[index].Count;
        }

        /// <summary>
        /// Appends addCounts consecutive reel numbers, starting at startStopRoll, to group order;
        /// for example (2, 1, 1) puts reels 1 and 2 in group 1.
        /// </summary>
        private void addListStopOrders(int addCounts, int order, int startStopRoll)
        {
            for (k = 0; k < addCounts; k++)
            {
                m_listStopOrders[order].Add(startStopRoll + k);
            }
        }

        private void setContinuousCount(int count) 
        {
            m_nContinuousCount = count;
        }

        private void addContinuousMegaCount()
        {
            m_nContinuousCount++;
        }

        private void setOrderCount(int count)
        {
            m_nOrderCount = count;
        }

        private void addOrderCount()
        {
            m_nOrderCount++;
        }

        private void setStartStopRoll(int index)
        {
            m_nStartStopRoll = index;
        }

        /// <summary>
        /// Closing a group moves on to the next group index and clears the run count, which lets
        /// the next flagged reel start a fresh run through isRestartSetStartStop.
        /// </summary>
        private void doAddListStopOrderAndCount(int addCounts, int order, int startStopRoll)
        {
            addListStopOrders(addCounts, order, startStopRoll);
            addOrderCount();
            m_nContinuousCount = 0;
        }

        private bool isRestartSetStartStop()
        {
            if (m_nContinuousCount == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Splits reels 0-4 into groups in stop order, and every reel ends up in exactly one group.
        /// Turbo puts all five in group 0, and free-game mode gives reel 0 a group of its own and
        /// reels 1-4 a shared group. Otherwise a run of adjacent flagged reels forms one group and
        /// each unflagged reel forms its own. Example: flags off, on, on, off, off give {0}, {1,2},
        /// {3}, {4}. Reel 0 closes group 0, reels 1 and 2 build a run of two, and reel 3 flushes
        /// that run as group 1 and then forms group 2.
        /// </summary>
        private void setStopRollOrder()
        {
            setContinuousCount(0);
            setOrderCount(0);
            setStartStopRoll(0);

            if (m_bIsTurbo)
            {
                doAddListStopOrderAndCount(5, 0, 0);
            }
            else if (m_bIsFreeGameMode)
            {
                //第一輪 Normal，剩下 Free
                doAddListStopOrderAndCount(1, 0, 0);
                doAddListStopOrderAndCount(4, 1, 1);
            }
            else
            {
                for (i = 0; i < 5; i++)
                {
                    if (isRollHasMagaIcon(i))
                    {
                        if (isRestartSetStartStop())
                        {
                            setStartStopRoll(i);
                        }
                        addContinuousMegaCount();
                    }
                    else
                    {
                        // A run in progress is closed before this unflagged reel gets its own
                        // group, so the groups stay in reel order.
                        if (m_nContinuousCount > 0)
                        {
                            doAddListStopOrderAndCount(m_nContinuousCount, m_nOrderCount, m_nStartStopRoll);
                        }

                        setStartStopRoll(i);
                        doAddListStopOrderAndCount(1, m_nOrderCount, m_nStartStopRoll);
                    }
                }
                // Flushes a run that reaches reel 4; when all five reels are flagged this yields
                // one group of five.
                if (m_nContinuousCount > 0)
                {
                    doAddListStopOrderAndCount(m_nContinuousCount, m_nOrderCount, m_nStartStopRoll);
                }
            }
        }

        /// <summary>
        /// True when group 0 holds all five reels, which happens in turbo mode or when every reel
        /// is flagged.
        /// </summary>
        private bool isAllStopTogether()
        {
            if (getTheOrderCount(0) == 5)
                return true;
            else 
                return false;
        }

        /// <summary>
        /// Gives each reel a timing step: a group's step is the place of its last reel in the stop
        /// order, counting from 0, and the first group's is 0. Example: groups {0}, {1,2}, {3}, {4}
        /// give steps 0, 2, 2, 3, 4.
        /// </summary>
        private void setStopRollTime()
        {
            count = 0;
            m_nStopTiming = 0;

            for (i = 0; i < 5; i++)
            {
                //確認是否五個一起停止，要是五個一起停止，則全部使用同一個停止時間
                if (isAllStopTogether())
                {
                    // When all five reels stop together they share one step, 0 in turbo and 2
                    // otherwise, and the break ends the loop after its first pass.
                    count = getTheOrderCount(0);

                    if (m_bIsTurbo)
                        m_nStopTiming = 0;
                    else 
                        m_nStopTiming = 2;

                    for (j = 0; j < count; j++)
                    {
                        m_nOrders[m_listStopOrders[0][j]] = m_nStopTiming;
                    }
                    break;
                }

                if (i == 0)
                {
                    count = getTheOrderCount(0);
                    for (j = 0; j < count; j++)
                    {
                        m_nOrders[m_listStopOrders[0][j]] = 0;
                    }

                    // Group 0 always gets step 0. Adding count - 1 here makes the later additions
                    // land each group on the place of its last reel; free-game groups {0},
                    // {1,2,3,4} give 0, 4, 4, 4, 4.
                    m_nStopTiming += count - 1;
                }
                else
                {
                    count = getTheOrderCount(i);
                    for (j = 0; j < count; j++)
                    {
                        m_nOrders[m_listStopOrders[i][j]] = m_nStopTiming;
                    }
                }

                if (i < 4)
                {
                    // Advances by the size of the next group; empty groups add 0, so trailing
                    // empty groups change nothing.
                    m_nStopTiming += m_listStopOrders[i + 1].Count;
                }
            }
        }

        /// <summary>
        /// Sound is chosen per group. If any reel in a group shows a bonus icon, every reel in that
        /// group gets 1. A free-game icon anywhere in the group then sets 2 for all of them,
        /// overriding 1 when both kinds appear.
        /// </summary>
        private void setStopSoundType(int[][] finalTarget)
        {
            rollCount = 0;

            for (i = 0; i < m_listStopOrders.Count; i++)
            {
                rollCount = m_listStopOrders[i].Count;
                hasBonusIcon = false;

                for (j = 0; j < rollCount; j++)
                {
                    if (checkRollHasBonusIcon(finalTarget[m_listStopOrders[i][j]]))
                    {
                        hasBonusIcon = true;
                    }                    
                }

                if (hasBonusIcon)
                {
                    for (j = 0; j < rollCount; j++)
                    {
                        m_nStopSoundType[m_listStopOrders[i][j]] = 1;
                    }
                }

                hasFreeIcon = false;

                for (j = 0; j < rollCount; j++)
                {
                    if (checkRollHasFreeIcon(finalTarget[m_listStopOrders[i][j]]))
                    {
                        hasFreeIcon = true;
                    }                    
                }
                if (hasFreeIcon)
                {
                    for (j = 0; j < rollCount; j++)
                    {
                        m_nStopSoundType[m_listStopOrders[i][j]] = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Stops at the first icon whose type is GameData.ICON_BONUS; an empty reel returns false.
        /// </summary>
        private bool checkRollHasBonusIcon(int[] roll)
        {
            for (int i = 0; i < roll.Length; ++i)
            {
                if (getIconType(roll[i]) == GameData.ICON_BONUS)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same scan as checkRollHasBonusIcon, but for GameData.ICON_FG.
        /// </summary>
        private bool checkRollHasFreeIcon(int[] roll)
        {
            for (int i = 0; i < roll.Length; ++i)
            {
                if (getIconType(roll[i]) == GameData.ICON_FG)
                    return true;
            }
            return false;
        }

        private GameData.IconSize getIconSize(int icon)
        {
            return GameData.getIconSize(icon);
        }

        private int getIconType(int icon)
        {
            return GameData.getIconType(icon);
        }

        #endregion
    }
}
