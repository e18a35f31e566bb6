using System.Collections.Generic;

namespace Galnevik
{
    /// <summary>
    /// One spin's result (packet 20) split into rounds, plus the icon tables the reels read.
    /// Icons are 1 byte each, type numbers as the server sends them (ICON_FG free game, ICON_BONUS
    /// the wheel bonus); the 5x4 screen is 20 cells, cell (reel i, row j) at i + j * 5. A sprite
    /// index is type * GROUP_ICON_NUM + the offset of the icon's size in the group (1x1 at 0, 2x2
    /// from 1, 3x3 from 5, 4x4 from 14) + the cell inside the block.
    /// Nothing in src fixes the packet beyond its first byte, so this simple layout is used
    /// (big-endian): [20, flags (bit0 not enough credit, bit1 leave game), money(8), score(8),
    /// rounds(1), then per round: type (0 normal, 1 free, 2 bonus), win(4), and for a normal or
    /// free round the 20 icons and the winning lines as [count, then per line: icon type, cells,
    /// cell positions...]; for a bonus round [n, n targets] (wheel gem and multiplier pairs)].
    /// </summary>
    public class GameData
    {
        public enum IconSize { e1x1, e2x2, e3x3, e4x4 }
        public enum RoundType { eNormal, eFreeGame, eBonusGame }

        public const int ICON_FG = 8;
        public const int ICON_BONUS = 10;
        public const int ICON_TYPE_NUM = 13;
        public const int GROUP_ICON_NUM = 30;

        public static string[] m_IconSpriteName = createSpriteNames();

        // Session statistics GameRoot shows in recordMode: per spin, the free-game icons and bonus
        // icons of the first normal round (by count) and the free rounds that won free games again.
        public static long testOriMoney;
        public static long testBetMoney;
        public static int testTotalGameRound;
        public static int testFreeGameGetFreeGame;
        public static int[] testLogCount = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        public static int[] testLogFreeGameCount = new int[10];
        public static int[] testLogBonusGameCount = new int[10];

        private static readonly int[] BonusGemPays = { 5, 10, 15, 20, 30, 50, 80, 100 };
        private static readonly int[] BonusMultiplePays = { 1, 2, 3, 4, 5, 6, 8, 10 };

        public bool m_bNotEnoughCredit;
        public bool m_bLeaveGame;
        public long m_nServerMoney;
        public long m_nServerScore;
        public long m_nTotalGameMoney;
        public bool m_hasBonus;
        public List<RoundData> m_RoundDataList = new List<RoundData>();

        public class RoundData
        {
            private RoundType m_Type;
            private int[] m_Targets;
            private List<int[]> m_Lines = new List<int[]>();
            private List<int> m_PrizePos = new List<int>();
            public long m_nTotalWin;

            public RoundData(RoundType type, long win, int[] targets)
            {
                m_Type = type;
                m_nTotalWin = win;
                m_Targets = targets;
            }

            /// <summary>A winning line: [icon type, cells, positions...]; its cells join the prize positions.</summary>
            public void addLine(int[] line)
            {
                m_Lines.Add(line);
                for (int i = 2; i < line.Length; i++)
                    if (!m_PrizePos.Contains(line[i])) m_PrizePos.Add(line[i]);
            }

            public RoundType getRoundType() { return m_Type; }
            public int[] getTargets() { return m_Targets; }
            public List<int[]> getShowLine() { return m_Lines; }
            public List<int[]> getLineData() { return m_Lines; }
            public List<int> getShowPrizeEffectPos() { return m_PrizePos; }
            public int getFreeGameIconCount() { return m_Type == RoundType.eBonusGame ? 0 : countIcon(ICON_FG); }
            public int getBonusGameIconCount() { return m_Type == RoundType.eBonusGame ? 0 : countIcon(ICON_BONUS); }
            /// <summary>Wheel prizes of a bonus round: one per gem/multiplier pair.</summary>
            public int getBonusRoundPrizeCount() { return m_Type == RoundType.eBonusGame ? m_Targets.Length / 2 : 0; }

            int countIcon(int type)
            {
                int n = 0;
                for (int i = 0; i < m_Targets.Length; i++)
                    if (m_Targets[i] == type) n++;
                return n;
            }
        }

        public GameData(byte[] data, long totalBet)
        {
            ByteArray ba = new ByteArray(data);
            ba.position = 1;
            int flags = ba.readUnsignedByte();
            m_bNotEnoughCredit = (flags & 1) != 0;
            m_bLeaveGame = (flags & 2) != 0;
            m_nServerMoney = ByteArray.readLong(ba, 8);
            m_nServerScore = ByteArray.readLong(ba, 8);
            int rounds = ba.readUnsignedByte();
            for (int r = 0; r < rounds; r++)
            {
                RoundType type = (RoundType)ba.readUnsignedByte();
                long win = ByteArray.readLong(ba, 4);
                RoundData round;
                if (type == RoundType.eBonusGame)
                {
                    int[] targets = new int[ba.readUnsignedByte()];
                    for (int i = 0; i < targets.Length; i++) targets[i] = ba.readUnsignedByte();
                    round = new RoundData(type, win, targets);
                }
                else
                {
                    int[] targets = new int[20];
                    for (int i = 0; i < 20; i++) targets[i] = ba.readUnsignedByte();
                    round = new RoundData(type, win, targets);
                    int lines = ba.readUnsignedByte();
                    for (int l = 0; l < lines; l++)
                    {
                        int iconType = ba.readUnsignedByte();
                        int cells = ba.readUnsignedByte();
                        int[] line = new int[cells + 2];
                        line[0] = iconType;
                        line[1] = cells;
                        for (int c = 0; c < cells; c++) line[2 + c] = ba.readUnsignedByte();
                        round.addLine(line);
                    }
                }
                if (type == RoundType.eNormal && r == 0)
                {
                    if (round.getFreeGameIconCount() > 0)
                        testLogFreeGameCount[System.Math.Min(round.getFreeGameIconCount(), 9)]++;
                    testLogBonusGameCount[System.Math.Min(round.getBonusGameIconCount(), 9)]++;
                }
                else if (type == RoundType.eFreeGame && round.getFreeGameIconCount() > 0)
                {
                    testFreeGameGetFreeGame++;
                }
                if (type != RoundType.eNormal) m_hasBonus = true;
                m_nTotalGameMoney += win;
                m_RoundDataList.Add(round);
            }
            testBetMoney = totalBet;
            testTotalGameRound++;
        }

        /// <summary>Server icon numbers are the display types; the copy keeps the caller's array.</summary>
        public static int[] changeIconType(int[] data)
        {
            return (int[])data.Clone();
        }

        public static int getIconWidth(IconSize size) { return (int)size + 1; }
        public static int getIconHeight(IconSize size) { return (int)size + 1; }

        public static int getIconInitIndexWithSize(IconSize size)
        {
            int index = 0;
            for (int s = 0; s < (int)size; s++) index += (s + 1) * (s + 1);
            return index;
        }

        public static IconSize getIconSize(int icon)
        {
            int offset = icon % GROUP_ICON_NUM;
            for (int s = (int)IconSize.e4x4; s > 0; s--)
                if (offset >= getIconInitIndexWithSize((IconSize)s)) return (IconSize)s;
            return IconSize.e1x1;
        }

        public static int getIconType(int icon) { return icon / GROUP_ICON_NUM; }

        public static int getBonusGemPays(int index) { return BonusGemPays[index % BonusGemPays.Length]; }
        public static int getBonusMultiplePays(int index) { return BonusMultiplePays[index % BonusMultiplePays.Length]; }

        static string[] createSpriteNames()
        {
            string[] names = new string[ICON_TYPE_NUM * GROUP_ICON_NUM];
            for (int i = 0; i < names.Length; i++)
            {
                IconSize size = getIconSize(i);
                names[i] = "icon_" + (i / GROUP_ICON_NUM).ToString("D2") + "_" + size.ToString().Substring(1) + "_" + (i % GROUP_ICON_NUM - getIconInitIndexWithSize(size));
            }
            return names;
        }
    }
}
