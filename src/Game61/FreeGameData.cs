/*
 * Replaces stacked wilds in a free round's grids with random icons after the round's win has been
 * computed, so IWinMoney and ListLines stay the same. Each replaced cell is also removed from
 * PlayIcons. Every column's first vertical run of two or more wilds is recorded by its grid and
 * column, in one of two dictionaries depending on whether a single wild was kept or the whole
 * column was cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game61
{
    public class FreeGameData : NormalGameData
    {
        public struct SFreeIcon
        {
            public int Height;
            public int Pos;
        }
        /// <summary>
        /// Keyed by grid * 5 + column; holds runs where one random cell stayed wild. m_Free1x4s
        /// uses the same key for full columns that were cleared entirely.
        /// </summary>
        public Dictionary<int, SFreeIcon> m_FreeIcons = new Dictionary<int, SFreeIcon>();
        public Dictionary<int, SFreeIcon> m_Free1x4s = new Dictionary<int, SFreeIcon>();
        public FreeGameData()
            : base()
        {
        }
        public void SetFreeData()
        {
            List<int> list;
            int j;
            int iCount;
            int iRand;
            int iIcon;
            // One grid chosen at random may keep a single wild in a column that is wild from top
            // to bottom; in the other grids such columns are cleared entirely.
            int iIndex = UnityEngine.Random.Range(0, 3);
            for (int i = 0; i < 3; ++i)
            {
                list = GameSlotSets[i].ListIcons;
                for (int a = 0; a < 5; ++a)
                {
                    j = a * 4;
                    iCount = 0;
                    // Counts only the first run of wilds in the column: a non-wild after the run
                    // stops the scan. For rows [3,10,10,5] in column 1, j stops at 7 with a count
                    // of 2, so Pos = 7 - 4 - 2 = 1.
                    for (; j < (a + 1) * 4; ++j)
                    {
                        if (list[j] == CGameData.WILD_ICON)
                        {
                            iCount++;
                        }
                        else if (iCount != 0)
                        {
                            break;
                        }
                    }
                    if (iCount > 1)//K列，超過一1
                    {
                        SFreeIcon freeicon = new SFreeIcon();
                        freeicon.Height = iCount;
                        freeicon.Pos = j - a * 4 - iCount;
                        if (iCount == 4 && iIndex != i)//4列，且不是帶此列
                        {
                            iRand = -1;// 全換掉
                        }
                        else
                        {
                            iRand = UnityEngine.Random.Range(0, iCount);
                        }
                        j = a * 4 + freeicon.Pos;
                        for (int k = 0; k < iCount; ++k)
                        {
                            if (k != iRand)
                            {
                                // The new icon is 2 to 9; a K is swapped for the grid number i,
                                // giving 0, 1 or 2.
                                iIcon = UnityEngine.Random.Range(0, CGameData.Slot_Count - 2) + 2;
                                if (iIcon == (int)Slot.Icon.K)
                                {
                                    iIcon = i;
                                }
                                GameSlotSets[i].ListIcons[j] = iIcon;
                                // PlayIcons holds absolute cells, so the grid offset i * 20 is
                                // added before removal.
                                if (PlayIcons.Contains(j + i*20))
                                {
                                    PlayIcons.Remove(j + i * 20);
                                }
                            }
                            j++;
                        }
                        if(iRand == -1)
                        {
                            m_Free1x4s.Add(i * 5 + a, freeicon);
                        }
                        else
                        {
                            m_FreeIcons.Add(i * 5 + a, freeicon);
                        }
                    }
                }
            }
        }
    }
}
