/*
 * Fixed tables for a grid of 17 fields laid out as five rolls of 2, 3, 4, 4 and 4 rows. They give
 * a two-way mapping between a flat field index and its (roll, row) position, a pay table, and name
 * strings indexed by icon type and icon size. The constructor derives the flat-to-position table
 * from ROW_NUM, while the reverse table is written by hand and must agree with it.
 */
using UnityEngine;
namespace Elveria
{
    public class GameBasicData
    {
        /// <summary>
        /// Values 0-10 index m_sIconTypeNames in the same order, so eWater (6) maps to "water"; a
        /// new member needs a matching name entry.
        /// </summary>
        public enum IconType
        {
            eJ = 0,
            eQ,
            eK,
            eA,
            eStone,
            eWood,
            eWater,
            eFire,
            eDark,
            eWild,
            eBonus
        }

        public struct FieldData
        {
            public int m_nRoll;
            public int m_nRow;
        }


        public Color m_ColorWhite = new Color(1.0f, 1.0f, 1.0f);
        public Color m_ColorGray = new Color(0.4f, 0.4f, 0.4f);
        public int ROLL_NUM = 5;

        /// <summary>
        /// Entries sum to 17, matching both field tables here and the 17-entry icon array in
        /// GameData.
        /// </summary>
        public int[] ROW_NUM = new int[] { 2, 3, 4, 4, 4 };
        public int[] SIZE_TYPE = new int[] { 3, 2, 1, 1, 1 };

        public FieldData[] m_DataPosChangeFieldData =
        {
        new FieldData(), new FieldData(),
        new FieldData(), new FieldData(), new FieldData(),
        new FieldData(), new FieldData(), new FieldData(), new FieldData(),
        new FieldData(), new FieldData(), new FieldData(), new FieldData(),
        new FieldData(), new FieldData(), new FieldData(), new FieldData()
    };

        /// <summary>
        /// [roll][row] gives the flat index, numbered roll after roll: roll 2 row 1 is 2 + 3 + 1 =
        /// 6, so m_DataPosChangeFieldData[6] must hold (2, 1).
        /// </summary>
        public int[][] m_FieldDataChangeDataPos = {
        new[]{ 0, 1 },
        new[]{ 2, 3, 4 },
        new[]{ 5, 6, 7, 8 },
        new[]{ 9, 10, 11, 12 },
        new[]{ 13, 14, 15, 16 }
    };

        public int[][] m_Pays =
        {
        new[]{ 0, 20, 100, 200 },
        new[]{ 0, 30, 150, 300 },
        new[]{ 0, 40, 200, 400 },
        new[]{ 0, 50, 250, 500 },
        new[]{ 10, 60, 300, 600 },
        new[]{ 20, 70, 350, 700 },
        new[]{ 30, 80, 400, 800 },
        new[]{ 40, 90, 450, 900 },
        new[]{ 50, 100, 500, 1000 }
    };

        public string[] m_sIconTypeNames = new string[]{   
                                                            "04j",
                                                            "03q",
                                                            "02k",
                                                            "01a",
                                                            "stone",
                                                            "wood",
                                                            "water",
                                                            "fire",
                                                            "dark",
                                                            "wild",
                                                            "bonus",
        };
        public string[] m_sIconSizeNames = new string[]{   
                                                            "icon1",
                                                            "icon2",
                                                            "icon3",
                                                            "icon4",
        };

        public GameBasicData()
        {
            // Row counts up and wraps to the next roll when it reaches that roll's ROW_NUM: index
            // 1 is (0,1), index 2 is (1,0), index 16 is (4,3). After index 16 nRoll becomes 5, but
            // the loop ends first, so ROW_NUM[5] is never read; a longer array would read past
            // ROW_NUM.
            int nRoll = 0;
            int nRow = 0;
            for (int i = 0; i < m_DataPosChangeFieldData.Length; ++i)
            {
                m_DataPosChangeFieldData[i] = new FieldData();
                m_DataPosChangeFieldData[i].m_nRoll = nRoll;
                m_DataPosChangeFieldData[i].m_nRow = nRow;
                ++nRow;
                if (nRow == ROW_NUM[nRoll])
                {
                    nRow = 0;
                    ++nRoll;
                }
            }
        }
    }
}
