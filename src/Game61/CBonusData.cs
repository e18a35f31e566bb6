using System.Collections.Generic;

namespace Game61
{
    /// <summary>
    /// One round of the treasure-map bonus.
    /// </summary>
    public struct SBonusGameData
    {
        public List<int> SlotIcons;
        public List<int> MatchIndexs;
        public int IDiceNum;
        public int IPosIndex;
        public int ISlotScore;
        public int IBonusScore;
        public bool IsMult;
    }

    /// <summary>
    /// The bonus block of a spin result: a round count, then per round the six treasure icons, a
    /// byte whose bit i marks treasure i as matched, the dice, the map position, the multiplier
    /// flag, and the slot and bonus scores (2 bytes each). The win, in bet units, adds each round:
    /// slot score times bonus score when multiplied, slot plus bonus score otherwise.
    /// </summary>
    public class CBonusData
    {
        public List<SBonusGameData> m_listData = new List<SBonusGameData>();
        public int m_iWinMoney;

        public CBonusData(ByteArray bt)
        {
            int count = bt.readUnsignedByte();
            for (int i = 0; i < count; ++i)
            {
                SBonusGameData data = new SBonusGameData();
                data.SlotIcons = new List<int>();
                data.MatchIndexs = new List<int>();
                for (int j = 0; j < 6; ++j)
                    data.SlotIcons.Add(bt.readUnsignedByte());
                int match = bt.readUnsignedByte();
                for (int j = 0; j < 6; ++j)
                {
                    if ((match & (1 << j)) != 0)
                        data.MatchIndexs.Add(j);
                }
                data.IDiceNum = bt.readUnsignedByte();
                data.IPosIndex = bt.readUnsignedByte();
                data.IsMult = bt.readUnsignedByte() == 1;
                data.ISlotScore = bt.readInt(2);
                data.IBonusScore = bt.readInt(2);
                m_iWinMoney += data.IsMult ? data.ISlotScore * data.IBonusScore : data.ISlotScore + data.IBonusScore;
                m_listData.Add(data);
            }
        }
    }
}
