using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game34
{
    /// <summary>
    /// One spin result: the rest of the 0x15 packet after money, score and jackpot, turned into
    /// rounds and their lines. The packet holds one 14-byte block per round until it ends: the 27
    /// cells as nibbles, high nibble first, the 27th in the low nibble of the last byte; a nibble
    /// is the icon + 1 (icon 0 the snake wild, 9 the sky horse, 10 the bonus icon; bonus rounds
    /// never hold 9 or 10). Block 0 is the base game, every further block a bonus round.
    /// The server sends only the spin's total win, so the lines are found here:
    /// - a line starts in the first column (cells 0-1; in bonus rounds the mirrored last column,
    ///   cells 20-26) and follows the links the scene's CLineNode draws (m_listSufNode, in bonus
    ///   rounds m_listPreNode) while the cells hold its icon or the wild; every path that can go no
    ///   further is one line, and the first icon that is not wild is its icon;
    /// - a line pays line bet * CLineManager.m_aryLineOdds[icon * MAX_LINE + length - 1]; a path
    ///   whose odds are 0 or unset is no win line. Lines are sorted by icon, as CLineManager
    ///   plays the lines of one icon together;
    /// - the sky horses pay line bet * CLineManager.m_aryHorseOdds[number of horses];
    /// - jackpot lines are the paths of the jackpot icon (given 1-based, as the nibble) at least
    ///   the jackpot count long; they carry no score, the jackpot is credited by CSmallBarMgr;
    /// - when bonus rounds follow, the base game's bonus line holds every cell of the bonus icon.
    /// </summary>
    public class CGameData
    {
        public const int WILD_ICON = 0;
        public const int HORSE_ICON = 9;
        public const int BONUS_ICON = 10;
        /// <summary>The longest line: one cell in each of the six columns.</summary>
        public const int MAX_LINE = 6;

        public List<GameData> m_listGameData = new List<GameData>();

        int m_iGameIndex;

        public CGameData(ByteArray bt, long iLineBet, int iJPIcon, int iJPCount)
        {
            CLineManager lineMgr = Object.FindObjectOfType<CLineManager>();
            while (bt.available >= 14)
            {
                GameData data = new GameData();
                data.listIcons = ReadIcons(bt);
                data.bBonus = m_listGameData.Count > 0;
                data.listLineData = new List<LineData>();
                data.listJPLineData = new List<LineData>();
                data.listBonusLineData = new List<LineData>();

                List<LineData> listPath = new List<LineData>();
                for (int i = data.bBonus ? 20 : 0; i < (data.bBonus ? 27 : 2); ++i)
                {
                    FindPath(lineMgr.m_listNodes, data, new List<int> { i }, data.listIcons[i], listPath);
                }
                foreach (LineData path in listPath.OrderBy(a => a.iconType))
                {
                    LineData line = path;
                    line.iScore = iLineBet * GetOdds(lineMgr.m_aryLineOdds, line.iconType * MAX_LINE + line.iconCount - 1);
                    if (line.iScore > 0)
                    {
                        data.listLineData.Add(line);
                    }
                    if (path.iconType == iJPIcon - 1 && path.iconCount >= iJPCount)
                    {
                        data.listJPLineData.Add(path);
                    }
                }

                int iHorse = data.listIcons.Count(a => a == HORSE_ICON);
                data.bSkyHorse = iHorse > 0;
                data.iHorseScore = iLineBet * GetOdds(lineMgr.m_aryHorseOdds, iHorse);
                m_listGameData.Add(data);
            }

            if (m_listGameData.Count > 1)
            {
                LineData bonus = new LineData();
                bonus.iconType = BONUS_ICON;
                bonus.listSlotLoc = new List<int>();
                for (int i = 0; i < m_listGameData[0].listIcons.Count; ++i)
                {
                    if (m_listGameData[0].listIcons[i] == BONUS_ICON)
                    {
                        bonus.listSlotLoc.Add(i);
                    }
                }
                bonus.iconCount = bonus.listSlotLoc.Count;
                m_listGameData[0].listBonusLineData.Add(bonus);
            }
        }

        public GameData GetNowGameData()
        {
            return m_listGameData[m_iGameIndex];
        }

        /// <summary>The round now played, 0 the base game; after the last round the count of rounds.</summary>
        public int GetGameIndex()
        {
            return m_iGameIndex;
        }

        /// <summary>Moves on to the next round; false when there is none.</summary>
        public bool IsNextGame()
        {
            ++m_iGameIndex;
            return m_iGameIndex < m_listGameData.Count;
        }

        static List<int> ReadIcons(ByteArray bt)
        {
            List<int> listIcons = new List<int>();
            for (int i = 0; i < 13; ++i)
            {
                int iByte = bt.readUnsignedByte();
                listIcons.Add((iByte >> 4) - 1);
                listIcons.Add((iByte & 0x0F) - 1);
            }
            listIcons.Add((bt.readUnsignedByte() & 0x0F) - 1);
            return listIcons;
        }

        static void FindPath(List<CLineNode> listNodes, GameData data, List<int> listPath, int iIcon, List<LineData> listOut)
        {
            CLineNode node = listNodes[listPath[listPath.Count - 1]];
            List<int> listNext = data.bBonus ? node.m_listPreNode : node.m_listSufNode;
            bool bEnd = true;
            for (int i = 0; i < listNext.Count; ++i)
            {
                int iNext = data.listIcons[listNext[i]];
                if (iNext == WILD_ICON || iIcon == WILD_ICON || iNext == iIcon)
                {
                    bEnd = false;
                    listPath.Add(listNext[i]);
                    FindPath(listNodes, data, listPath, (iIcon == WILD_ICON) ? iNext : iIcon, listOut);
                    listPath.RemoveAt(listPath.Count - 1);
                }
            }
            if (bEnd)
            {
                LineData line = new LineData();
                line.iconType = iIcon;
                line.iconCount = listPath.Count;
                line.listSlotLoc = new List<int>(listPath);
                listOut.Add(line);
            }
        }

        static int GetOdds(int[] aryOdds, int index)
        {
            return (aryOdds != null && index >= 0 && index < aryOdds.Length) ? aryOdds[index] : 0;
        }
    }
}
