/*
 * Recomputes a spin's total win on the client from the grid bytes the server sends. setGrid splits
 * each of the 18 cell bytes into a frame value (byte / 9) and a symbol (byte % 9), and cuts the
 * follow-up stream into 21-byte cascade records. It then calls getLine, which pays 20 fixed
 * five-cell lines, five-long frame matches and the symbol-0 count, and hands over to bomp. bomp
 * overlays the next record on the grid, raises the multiplier and calls getLine again until no
 * records are left. GetTotalWinMoney returns the running sum.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game20
{
    public class CMissionList : MonoBehaviour
	{
        /// <summary>
        /// Sum of every payout found on the first grid and on all cascades; only setGrid resets it.
        /// </summary>
        long iTotalMoney = 0;
        /// <summary>
        /// Per-line bet that every table entry below is multiplied by.
        /// </summary>
        long betMoney;
        /// <summary>
        /// Symbol per cell, 0 to 8; index 0 to 17 matches the byte order of firstStep.
        /// </summary>
        List<int> m_listGrid = new List<int>();
        /// <summary>
        /// Frame value per cell, the quotient of the same byte by 9.
        /// </summary>
        List<int> m_listGridFrame = new List<int>();
        /// <summary>
        /// Pending cascade records, consumed front first by bomp; each starts with its 0xFE marker
        /// byte.
        /// </summary>
        List<ByteArray> m_listDD = new List<ByteArray>();
        /// <summary>
        /// Cascade multiplier for line and symbol-0 pays but not the frame bonus: 1 on the first
        /// grid, then 2, 3, 4, capped at 5.
        /// </summary>
        int rate = 1;
        /// <summary>
        /// Clears everything left from the previous spin, so GetTotalWinMoney is valid only after
        /// this returns; firstStep must hold at least 18 bytes.
        /// </summary>
        public void setGrid(ByteArray firstStep, long bet, ByteArray secondStep, int finalWin)
        {
            iTotalMoney = 0;
            betMoney = bet;
            m_listGrid.Clear();
            m_listGridFrame.Clear();
            m_listDD.Clear();
            rate = 1;
            for (int i = 0; i < 18; i++)
            {
                // Example: a byte of 22 gives frame 22 / 9 = 2 and symbol 22 % 9 = 4.
                int tempValue = int.Parse(firstStep[i].ToString());
                m_listGridFrame.Add(tempValue / 9);
                m_listGrid.Add(tempValue % 9);
            }

            // Each 0xFE byte starts a record of the 21 bytes from the marker on, so byte 0 of a
            // record is the marker and bytes 3 to 20 are the replacement cells for grid indices 0
            // to 17.
            for (int i = 0; i < secondStep.Count; i++)
            {
                if (secondStep[i] == 0xFE)
                {
                    ByteArray temp = new ByteArray();
                    // Moving the read position to the marker lets readUnsignedByte walk the record
                    // in order.
                    secondStep.position = i;
                    for (int j = i; j < 21 + i; j++)
                    {
                        temp.writeByte(secondStep.readUnsignedByte());
                    }
                    m_listDD.Add(temp);

                }
            }

            // Starts the scoring chain; all payouts are added synchronously before setGrid
            // returns.
            getLine();
        }

        /// <summary>
        /// Scores the current grid, adding to iTotalMoney without resetting it, then passes control
        /// to bomp for the next cascade.
        /// </summary>
        void getLine()
        {
            int iCon = -1;
            int iLength = 0;
            for (int j = 0; j < 20; j++)
            {
                iLength = 0;
                // setLine takes 1-based line numbers, hence j + 1.
                List<int> aryLine = setLine(j + 1);
                iCon = m_listGrid[aryLine[0]];
                // Symbol 0 never starts a paying line; it pays only through the whole-grid count
                // below.
                if (iCon != 0)
                {
                    // Counts matching symbols from the line's first cell and stops at the first
                    // mismatch. Example: symbols 3,3,3,5,3 give a run of 3, paying 45 × bet ×
                    // rate.
                    for (int i = 0; i < aryLine.Count; i++)
                    {

                        int iValue = m_listGrid[aryLine[i]];
                        if (iCon == iValue)
                            iLength++;
                        else
                            break;
                    }
                    if (iLength >= 3)
                    {
                        iTotalMoney += getLineMoney(iLength, iCon);
                    }
                }
                // Frame runs are checked on every line, frame 0 included; a full run of 5 pays a
                // flat 2 × bet with no rate, once per qualifying line.
                int iLengthFrame = 0;
                int iConFrame = m_listGridFrame[aryLine[0]];
                for (int i = 0; i < aryLine.Count; i++)
                {

                    int iValue = m_listGridFrame[aryLine[i]];
                    if (iConFrame == iValue)
                        iLengthFrame++;
                    else
                        break;
                }
                if (iLengthFrame >= 5)
                {
                    iTotalMoney += 2 * betMoney;
                }
            }
            // Symbol-0 cells are counted over all 18 cells, not along lines.
            int iStar = 0;
            for (int j = 0; j < m_listGrid.Count; j++)
            {
                if (m_listGrid[j] == 0)
                    iStar++;
            }
            if (iStar >= 3)
            {
                iTotalMoney += getStarMoney(iStar);
            }
            // Continues with the next cascade; the recursion depth equals the number of records.
            bomp();
        }
        /// <summary>
        /// Applies the oldest cascade record: byte 255 leaves a cell unchanged, any other byte
        /// replaces both its frame and symbol. Removing the record before recursing is what ends
        /// the chain.
        /// </summary>
        void bomp()
        {
            if (m_listDD.Count > 0)
            {
                ByteArray temp = m_listDD[0];
                for (int i = 3; i < 21; i++)
                {
                    if (temp[i] != 255)
                    {
                        m_listGridFrame[i - 3] = temp[i] / 9;
                        m_listGrid[i - 3] = temp[i] % 9;
                    }
                }
                m_listDD.RemoveAt(0);
                // The first cascade scores at rate 2, the second at 3, and so on up to 5.
                rate++;

                if (rate > 5)
                    rate = 5;
                getLine();
            }
        }

        public long GetTotalWinMoney()
        {
            return iTotalMoney;
        }

        /// <summary>
        /// Fewer than 3 returns 0. Example: bet 10, rate 2 and 4 symbol-0 cells give 10 × 400 × 2 =
        /// 8000.
        /// </summary>
        long getStarMoney(int iStar)
        {
            long lMoney = 0;
            if (iStar == 3)
                lMoney = betMoney * 10 * rate;
            else if (iStar == 4)
                lMoney = betMoney * 400 * rate;
            else if (iStar >= 5)
                lMoney = betMoney * 1200 * rate;
            return lMoney;
        }

        /// <summary>
        /// Pay for a run of Value cells of symbol iCon; symbol 1 pays most and 8 least. Runs other
        /// than 3 to 5 or symbols outside 1 to 8 return 0. Example: symbol 1, run 4, bet 10, rate 1
        /// gives 1000.
        /// </summary>
        long getLineMoney(int Value, int iCon)
        {
            long iMoney = 0;
            switch (iCon)
            {
                case 1:
                    if (Value == 3)
                        iMoney = betMoney * 60 * rate;
                    else if (Value == 4)
                        iMoney = betMoney * 100 * rate;
                    else if (Value == 5)
                        iMoney = betMoney * 1000 * rate;

                    break;
                case 2:
                    if (Value == 3)
                        iMoney = betMoney * 50 * rate;
                    else if (Value == 4)
                        iMoney = betMoney * 90 * rate;
                    else if (Value == 5)
                        iMoney = betMoney * 800 * rate;

                    break;
                case 3:
                    if (Value == 3)
                        iMoney = betMoney * 45 * rate;
                    else if (Value == 4)
                        iMoney = betMoney * 80 * rate;
                    else if (Value == 5)
                        iMoney = betMoney * 700 * rate;


                    break;
                case 4:
                    if (Value == 3)
                        iMoney = betMoney * 40 * rate;
                    else if (Value == 4)
                        iMoney = betMoney * 70 * rate;
                    else if (Value == 5)
                        iMoney = betMoney * 500 * rate;

                    break;
                case 5:
                    if (Value == 3)
                        iMoney = betMoney * 35 * rate;
                    else if (Value == 4)
                        iMoney = betMoney * 60 * rate;
                    else if (Value == 5)
                        iMoney = betMoney * 200 * rate;

                    break;
                case 6:
                    if (Value == 3)
                        iMoney = betMoney * 30 * rate;
                    else if (Value == 4)
                        iMoney = betMoney * 50 * rate;
                    else if (Value == 5)
                        iMoney = betMoney * 150 * rate;
                    break;
                case 7:
                    if (Value == 3)
                        iMoney = betMoney * 20 * rate;
                    else if (Value == 4)
                        iMoney = betMoney * 35 * rate;
                    else if (Value == 5)
                        iMoney = betMoney * 100 * rate;
                    break;
                case 8:
                    if (Value == 3)
                        iMoney = betMoney * 16 * rate;
                    else if (Value == 4)
                        iMoney = betMoney * 30 * rate;
                    else if (Value == 5)
                        iMoney = betMoney * 50 * rate;
                    break;
            }
            return iMoney;
        }

        List<int> setLine(int iLine)
        {
            List<int> result = null;
            switch (iLine)
            {
                case 1:
                    result = new List<int>() { 0, 4, 7, 11, 14 };
                    break;
                case 2:
                    result = new List<int>() { 1, 4, 8, 11, 15 };
                    break;
                case 3:
                    result = new List<int>() { 1, 5, 8, 12, 15 };
                    break;
                case 4:
                    result = new List<int>() { 2, 5, 9, 12, 16 };
                    break;
                case 5:
                    result = new List<int>() { 2, 6, 9, 13, 16 };
                    break;
                case 6:
                    result = new List<int>() { 3, 6, 10, 13, 17 };
                    break;
                case 7:
                    result = new List<int>() { 0, 4, 8, 11, 14 };
                    break;
                case 8:
                    result = new List<int>() { 1, 4, 7, 11, 15 };
                    break;
                case 9:
                    result = new List<int>() { 1, 5, 9, 12, 15 };
                    break;
                case 10:
                    result = new List<int>() { 2, 5, 8, 12, 16 };
                    break;
                case 11:
                    result = new List<int>() { 2, 6, 10, 13, 16 };
                    break;
                case 12:
                    result = new List<int>() { 3, 6, 9, 13, 17 };
                    break;
                case 13:
                    result = new List<int>() { 0, 4, 8, 12, 16 };
                    break;
                case 14:
                    result = new List<int>() { 2, 5, 8, 11, 14 };
                    break;
                case 15:
                    result = new List<int>() { 1, 5, 9, 13, 17 };
                    break;
                case 16:
                    result = new List<int>() { 3, 6, 9, 12, 15 };
                    break;
                case 17:
                    result = new List<int>() { 0, 4, 8, 12, 15 };
                    break;
                case 18:
                    result = new List<int>() { 1, 5, 9, 13, 16 };
                    break;
                case 19:
                    result = new List<int>() { 2, 5, 9, 13, 17 };
                    break;
                case 20:
                    result = new List<int>() { 1, 4, 8, 12, 16 };
                    break;
                default:
                    result = new List<int>() { 0, 4, 7, 11, 14 };
                    break;
            }
            return result;
        }

    }

}
