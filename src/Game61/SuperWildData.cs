/*
 * Turns each grid's first wild of a super-wild round into a square block of random icons and
 * records its grid, start cell and size. The size comes from how many more wilds follow in the
 * same row in later columns. It runs after the round's win is computed, so it changes only
 * ListIcons and PlayIcons, removing every replaced cell from PlayIcons.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game61
{
    public class SuperWildData : NormalGameData
    {
        public struct SSuperWild
        {
            public int God;
            public int Size;
            public int Index;
        }
        public List<SSuperWild> m_listSWs = new List<SSuperWild>();
        public SuperWildData()
            : base()
        {
        }

        public void SetSuperWildData()
        {
            List<int> list;
            for (int i = 0; i < 3; ++i)
            {
                list = GameSlotSets[i].ListIcons;
                int iIndex = list.FindIndex(a => a.Equals(CGameData.WILD_ICON));
                if (iIndex == -1)
                {
                    continue;
                }
                // A first wild past cell 14, that is in the last column, is logged and skipped.
                if (iIndex > 0xe)
                {
                    Debug.Log("SuperWild 位置異常:" + iIndex);
                    continue;
                }
                int iCount = 0;
                // Steps by 4 to the same row in the next column. For a wild at 5 with wilds at 9
                // and 13 and none at 17, the count is 2, so the size is 3.
                for (int j = iIndex + 4; j < 20; j += 4)
                {
                    if (list[j] == CGameData.WILD_ICON)
                    {
                        iCount++;
                    }
                    else
                    {
                        break;
                    }
                }
                iCount += 1;
                SSuperWild swild = new SSuperWild();
                swild.God = i;
                swild.Index = iIndex;
                swild.Size = iCount;
                m_listSWs.Add(swild);
                int iRand;
                int iPos;
                for (int j = 0; j < swild.Size; ++j)
                {
                    for (int k = 0; k < swild.Size; ++k)
                    {
                        iRand = UnityEngine.Random.Range(0, CGameData.Slot_Count - 2) + 2;
                        if (iRand == (int)Slot.Icon.K)
                        {
                            iRand = i;
                        }
                        // Row k and column j relative to the start cell. With start 5 and size 3,
                        // cells 5-7, 9-11 and 13-15 are replaced.
                        iPos = iIndex + k + j * 4;
                        GameSlotSets[i].ListIcons[iPos] = iRand;
                        iPos +=  i * 20;
                        if(PlayIcons.Contains(iPos))
                        {
                            PlayIcons.Remove(iPos);
                        }
                    }
                }
            }
        }
    }
}
