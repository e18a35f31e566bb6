/*
 * Builds a byte packet for a requested mode and passes it to m_GameMain.RcvGameDataStart in the
 * same call. Create writes a fixed nine-byte header and fills a 15-cell symbol grid with random
 * values. PacketTrans packs the grid two cells per byte, then Create appends bytes for the chosen
 * mode and inserts a two-byte round count at positions 9–10. Mode 5 also appends free-game grids
 * through FreeGameMaker. FreeGameMaker calls itself once per spin and adds spins when
 * CheckFreeGameGetBonus finds enough cells holding 10.
 */
using Game48;
using System.Collections.Generic;
using UnityEngine;

namespace Game48
{
    public class CreateDATA : MonoBehaviour
    {
        public GameMain m_GameMain;

        /// <summary>
        /// Bytes of the packet being built. Create replaces it on each call.
        /// </summary>
        private List<byte> m_FakeDataTemp;
        private byte[] m_FakeData;
        private int[] m_first = new int[15];
        private List<int> FreeGame;

        /// <summary>
        /// Order in which PacketTrans reads grid cells: each set of three indices spaced five apart
        /// in turn (0,5,10, then 1,6,11, and so on).
        /// </summary>
        private int[] m_PacketTransPos = new int[] { 0, 5, 10, 1, 6, 11, 2, 7, 12, 3, 8, 13, 4, 9, 14 };
        private int iMode;
        /// <summary>
        /// Holds the high nibble between loop steps in PacketTrans.
        /// </summary>
        private int ByteTemp;
        private bool m_bBonus;
        /// <summary>
        /// Round count. It starts at 1, gains 10 in mode 5 and gains 5 more for each free-game
        /// retrigger.
        /// </summary>
        private int m_GameRound;

        /// <summary>
        /// Three triples of grid indices. CheckFreeGameGetBonus counts each triple at most once.
        /// </summary>
        private int[,] m_FreeGamePos = new int[,] { { 0, 5, 10 }, { 2, 7, 12 }, { 4, 9, 14 } };
        private int iFreeTime;
        private int iTime;
        private int FreeGameIconCount;

        public void Create(int _mode, long _totalBet)
        {
            iMode = _mode;
            m_FakeDataTemp = new List<byte>();
            m_first = new int[15];
            FreeGame = new List<int>();

            int randomSize = 0;
            m_bBonus = false;
            ByteTemp = 0;
            m_GameRound = 1;

            // The header must stay exactly nine bytes, because the round count is inserted at
            // index 9 after everything else has been appended.
            m_FakeDataTemp.Add(20);
            m_FakeDataTemp.Add(0);
            m_FakeDataTemp.Add(0);
            m_FakeDataTemp.Add(76);
            m_FakeDataTemp.Add(162);
            m_FakeDataTemp.Add(0);
            m_FakeDataTemp.Add(0);
            m_FakeDataTemp.Add(0);
            m_FakeDataTemp.Add(18);

            // Mode 1 draws values from 0–9. Cells with i % 5 equal to 0 or 4 are redrawn from 0–8
            // until they are below 9.
            if (iMode == 1)
            {
                for (int i = 0; i < 15; i++)
                {
                    randomSize = Random.Range(0, 10);

                    while ((i % 5 == 0 || i % 5 == 4)
                        && (randomSize >= 9))//防止左右有boss
                    {
                        randomSize = Random.Range(0, 9);
                    }
                    m_first[i] = randomSize;
                }

                PacketTrans(m_first);
            }
            else if (iMode == 2 || iMode == 3 || iMode == 4 || iMode == 5)
            {
                // The int overload of Random.Range excludes its maximum, so this yields 1 or 2.
                int TripleWild = Random.Range(1, 3);//決定哪行的wild中獎

                for (int i = 0; i < 15; i++)
                {
                    randomSize = Random.Range(0, 12);

                    while ((i % 5 == 0 || i % 5 == 4)
                        && (randomSize >= 9))//防止左右有boss
                    {
                        randomSize = Random.Range(0, 9);
                    }

                    // Value 10 is redrawn until it changes.
                    while (randomSize == 10)
                    {
                        randomSize = Random.Range(0, 12);
                    }

                    // Forces value 11 into three fixed cells. Pattern 1 uses 6, 7 and 8, and
                    // pattern 2 uses 2, 7 and 8.
                    if (TripleWild == 1)
                    {
                        if (i == 6 || i == 7 || i == 8)
                        {
                            randomSize = 11;
                        }
                    }
                    else if (TripleWild == 2)
                    {
                        if (i == 7 || i == 2 || i == 8)
                        {
                            randomSize = 11;
                        }
                    }
                    else
                    {
                        if (i == 6 || i == 1 || i == 8)
                        {
                            randomSize = 11;
                        }
                    }

                    m_first[i] = randomSize;
                }
                // Every mode from 2 to 5 marks the packet as a bonus, so the mode-specific bytes
                // below get appended.
                m_bBonus = true;
                PacketTrans(m_first);
            }

            int FreeCount = 0;
            if (m_bBonus == true)
            {
                if (iMode == 2)
                {
                    // Mode 2 appends one random byte from 1–120.
                    FreeCount = Random.Range(1, 121);

                    m_FakeDataTemp.Add((byte)FreeCount);
                }
                else if (iMode == 3)
                {
                    FreeCount = 251;//轉輪
                    m_FakeDataTemp.Add((byte)FreeCount);
                    m_FakeDataTemp.Add(4);//輪到那個數字
                    m_FakeDataTemp.Add(9);//最終獎金 低位
                    m_FakeDataTemp.Add(0x14);//最終獎金 中間
                    m_FakeDataTemp.Add(0x0);//最終獎金 高位
                    m_FakeDataTemp.Add(5);//右邊Boss去的位置
                    m_FakeDataTemp.Add(0xc);//左邊Boss去的位置
                    m_FakeDataTemp.Add(0x12);//波楞Mini去的位置
                    m_FakeDataTemp.Add(0);//下一種模式
                    m_FakeDataTemp.Add(17);//下一個玩法的獎金 Ｗheel
                    m_FakeDataTemp.Add(20);//下一個玩法的獎金 freeGame
                }
                else if (iMode == 4)
                {
                    FreeCount = 251;//轉輪
                    m_FakeDataTemp.Add((byte)FreeCount);
                    m_FakeDataTemp.Add(5);//輪到那個數字
                    m_FakeDataTemp.Add(0x12);//下一種模式
                    m_FakeDataTemp.Add(0);//最終獎金 低位
                    m_FakeDataTemp.Add(0x14);//最終獎金 中間
                }
                else if (iMode == 5)
                {
                    FreeCount = 250;//免費遊戲
                    m_FakeDataTemp.Add((byte)FreeCount);

                    // Mode 5 starts with ten free spins. The round count grows by ten before the
                    // grids are generated.
                    int tempFree = 10;
                    m_GameRound += tempFree;
                    FreeGameCreate(tempFree);
                }
            }

            // Round count in big-endian order. For example, 16 gives bytes 0 and 16, and 300 gives
            // 1 and 44.
            m_FakeDataTemp.Insert(9, (byte)(m_GameRound / 256));//局號
            m_FakeDataTemp.Insert(10, (byte)(m_GameRound % 256));//局號

            m_FakeData = m_FakeDataTemp.ToArray();

            m_GameMain.RcvGameDataStart(m_FakeData);
        }

        /// <summary>
        /// Packs 15 values into 8 bytes. Even steps shift a value into the high nibble, and odd
        /// steps add the low nibble and emit the byte. Step 14 has no partner, so it is emitted
        /// alone. For example, cells 3 and 7 become 0x37. The grid values here are at most 11, so
        /// each fits in four bits.
        /// </summary>
        private void PacketTrans(int[] _PacketData)
        {
            for (int i = 0; i < 15; i++)
            {
                if (i % 2 == 0)
                {
                    ByteTemp = (_PacketData[m_PacketTransPos[i]]) << 4;
                    if (i == 14)
                    {
                        m_FakeDataTemp.Add((byte)ByteTemp);
                        ByteTemp = 0;
                    }
                }
                else
                {
                    ByteTemp += (_PacketData[m_PacketTransPos[i]]);
                    m_FakeDataTemp.Add((byte)ByteTemp);
                    ByteTemp = 0;
                }
            }
        }

        /// <summary>
        /// Sets the target spin count and resets the spin index before generating the first spin.
        /// </summary>
        private void FreeGameCreate(int _iCount)
        {
            iFreeTime = _iCount;
            iTime = 0;
            FreeGameMaker();
        }

        private void FreeGameMaker()
        {
            int[] m_FreeGameSymbol = new int[15];
            int RandomIndex = 0;
            for (int i = 0; i < 15; i++)
            {
                // Draws from 0–10 and redraws 9 in the edge columns (i % 5 equal to 0 or 4).
                RandomIndex = Random.Range(0, 11);

                while ((i % 5 == 0 || i % 5 == 4)
                    && (RandomIndex == 9 || RandomIndex == 11))
                {
                    RandomIndex = Random.Range(0, 11);
                }

                // Columns with i % 5 equal to 1 or 3 are always set to 9.
                if (i % 5 == 1 || i % 5 == 3)
                {
                    RandomIndex = 9;
                }

                // During the first four spins, cell 0 is forced to 10. That puts a 10 in the first
                // triple of m_FreeGamePos.
                if (iTime >= 0 && iTime < 4)
                {
                    if (i == 0)
                    {
                        RandomIndex = 10;
                    }
                }

                FreeGame.Add(RandomIndex);
                m_FreeGameSymbol[i] = RandomIndex;
            }

            PacketTrans(m_FreeGameSymbol);

            // When all three triples contain a 10, the spin total and the round count each grow by
            // 5, which extends the recursion.
            if (CheckFreeGameGetBonus(m_FreeGameSymbol) == true)
            {
                iFreeTime += 5;
                m_GameRound += 5;
            }

            iTime++;

            // Calls itself until the spin index reaches the target, so the recursion depth equals
            // the total number of spins.
            if (iTime != iFreeTime)
            {
                FreeGameMaker();
            }
        }

        /// <summary>
        /// Counts the triples that contain at least one 10. The break stops a second 10 in the same
        /// triple from counting again; for example, 10s at cells 0 and 5 count once.
        /// </summary>
        private bool CheckFreeGameGetBonus(int[] _DataAry)
        {
            FreeGameIconCount = 0;
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (_DataAry[m_FreeGamePos[i, j]] == 10)
                    {
                        FreeGameIconCount++;
                        break;
                    }
                }
            }

            if (FreeGameIconCount >= 3)
            {
                return true;
            }
            return false;
        }
    }
}
