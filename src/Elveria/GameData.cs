/*
 * Decodes one server result packet into a list of SlotRoundData: a base round, then, when the
 * bonus byte is 1, bonus rounds until the packet ends. After the money and score, each round's 17
 * field icons and 17 flag bits are unpacked into one scratch array of SingleRoller.IconData, and
 * that same array object is refilled and passed to the SlotRoundData constructor for every round.
 * Afterwards, the sum of every round's m_lTotalWin is compared with the server score, and a
 * mismatch is sent as a debug log that includes the raw bytes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


namespace Elveria
{

    public class GameData
    {
        /// <summary>
        /// Decimal value of every received byte, each followed by a comma; rebuilt on each call and
        /// used only in the mismatch log.
        /// </summary>
        public string m_RcvData = string.Empty;
        public int m_nServerMoney;
        public int m_nServerScore;

        public List<SlotRoundData> m_RoundDataList = new List<SlotRoundData>();
        /// <summary>
        /// Filled only for bonus rounds and capped at 8 entries; a ninth or later round still
        /// advances past its byte, but the value is dropped.
        /// </summary>
        public List<int> m_BonusDeleteIcon = new List<int>();

        public long m_lTotalGameMoney;

        public bool m_bHasBonus;

        private SingleRoller.IconData[] tempIconDatas = new SingleRoller.IconData[17];
        int i;
        /// <summary>
        /// Read cursor, reset to 1 on each call, so byte 0 of the packet is never decoded.
        /// </summary>
        private int Index = 1;

        public GameData()
        {
            for (i = 0; i < tempIconDatas.Length; ++i)
            {
                tempIconDatas[i] = new SingleRoller.IconData();
            }
        }
        /// <summary>
        /// Layout:
        /// index 1-4 server money(int 4 byte)
        /// index 5-8 server game score(int 4 byte)
        /// index 9-17 icons of the 17 fields (4 bit each, the last one a whole byte)
        /// index 18-20 20% flags of the 17 fields (1 bit each, the last one a whole byte)
        /// index 21 Has Bonus(1 or 0 , 1byte)
        ///   If has Bonus, each bonus round:
        ///     9 bytes icons, 3 bytes 20% flags, 1 byte deleted bonus icon
        /// </summary>
        /// <param name="data"></param>

        public void RecvGameData(byte[] data , long totalBet)
        {
            // Clearing all per-packet state first makes each call replace the previous result
            // instead of appending to it.
            m_bHasBonus = false;
            m_RoundDataList.Clear();
            m_BonusDeleteIcon.Clear();
            Index = 1;
            // Money and score take 4 bytes each, moving the cursor from 1 to 5 to 9.
            m_nServerMoney = BitManager.ByteReader.ReadInt32(data, Index);
            Index += 4;
            m_nServerScore = BitManager.ByteReader.ReadInt32(data, Index);
            Index += 4;
            m_RcvData = string.Empty;

            for (i = 0; i < data.Length; i++)
                m_RcvData += data[i] + ",";
            //index9~17 代表會轉到的17個圖案
            int j = 0;
            // Each of the eight bytes holds two fields, low nibble first: byte 0x5A gives the
            // earlier field 10 and the next field 5. This fills fields 0-15, leaving j at 16 for
            // the whole ninth byte.
            for (i = 0; i < 8; ++i)
            {
                tempIconDatas[j].m_Icon = data[Index + i] & 0x0f;
                ++j;
                tempIconDatas[j].m_Icon = (data[Index + i] & 0xf0) >> 4;
                ++j;
            }
            tempIconDatas[j].m_Icon = data[Index + 8];
            Index += 9;
            //20%結果
            j = 0;
            // Two bytes give fields 0-15, least significant bit first; byte 0x05 sets fields 0 and
            // 2. Field 16's flag is set only when the third byte equals exactly 1.
            for (i = 0; i < 2; ++i)
            {
                tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x01) == 1;
                ++j;
                tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x02) >> 1 == 1;
                ++j;
                tempIconDatas[j].m_Show20Percent = ((data[Index + i] & 0x04) >> 2) == 1;
                ++j;
                tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x08) >> 3 == 1;
                ++j;
                tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x10) >> 4 == 1;
                ++j;
                tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x20) >> 5 == 1;
                ++j;
                tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x40) >> 6 == 1;
                ++j;
                tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x80) >> 7 == 1;
                ++j;
            }
            tempIconDatas[j].m_Show20Percent = data[Index + 2] == 1;

            Index += 3;

            SlotRoundData tempData = new SlotRoundData(totalBet, tempIconDatas);           
            m_RoundDataList.Add(tempData);

            // Only the exact value 1 enables bonus decoding; any other value ends decoding after
            // the base round.
            m_bHasBonus = data[Index] == 1;
            ++Index;

            if (m_bHasBonus)
            {
                // The length is checked only at the start of each 13-byte round. Bytes left after
                // the bonus flag must therefore be a multiple of 13, or the reads run past the
                // array and throw IndexOutOfRangeException.
                while (Index < data.Length)
                {
                    j = 0;
                    for (i = 0; i < 8; ++i)
                    {
                        tempIconDatas[j].m_Icon = data[Index + i] & 0x0f;
                        ++j;
                        tempIconDatas[j].m_Icon = (data[Index + i] & 0xf0) >> 4;
                        ++j;
                    }
                    tempIconDatas[j].m_Icon = data[Index + 8];
                    Index += 9;

                    //20%結果
                    j = 0;
                    for (i = 0; i < 2; ++i)
                    {
                        tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x01) == 1;
                        ++j;
                        tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x02) >> 1 == 1;
                        ++j;
                        tempIconDatas[j].m_Show20Percent = ((data[Index + i] & 0x04) >> 2) == 1;
                        ++j;
                        tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x08) >> 3 == 1;
                        ++j;
                        tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x10) >> 4 == 1;
                        ++j;
                        tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x20) >> 5 == 1;
                        ++j;
                        tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x40) >> 6 == 1;
                        ++j;
                        tempIconDatas[j].m_Show20Percent = (data[Index + i] & 0x80) >> 7 == 1;
                        ++j;
                    }
                    tempIconDatas[j].m_Show20Percent = data[Index + 2] == 1;
                    Index += 3;

                    tempData = new SlotRoundData(totalBet , tempIconDatas);
                    m_RoundDataList.Add(tempData);
                    if ( m_BonusDeleteIcon.Count < 8)
                        m_BonusDeleteIcon.Add(data[Index]);
                    ++Index;
                }
            }
            m_lTotalGameMoney = 0;
            for (i = 0; i < m_RoundDataList.Count; ++i)
            {
                m_lTotalGameMoney += m_RoundDataList[i].m_lTotalWin;
            }
            // The long sum is cast to int before comparing, and a mismatch only sends a report:
            // decoded rounds and flags stay as they are.
            if ((int)m_lTotalGameMoney != m_nServerScore)
            {
                string sReport = "ScoreError! ";
                string sLog = "GameData : " + m_RcvData + ", \n" + sReport + " : Server Score:" +
                    m_nServerScore + " , Client Score:" + m_lTotalGameMoney + ", \nBet : " + totalBet;

                // The first argument becomes the game number in the log title, giving "Game66 :
                // Game Data ".
                CloudDocPostToGoogleDoc
                    (66, "Game Data ", ",log: " + sLog);
            }
        }

        /// <summary>
        /// Sends nothing in offline mode; otherwise the player name is URL-escaped with
        /// Uri.EscapeDataString before it is placed in the first argument.
        /// </summary>
        void CloudDocPostToGoogleDoc(int iGameID, string sFuncName, string sMsg)
        {
            if (GameRoot.instance.m_bOffline)
                return;

            ErrorReport.SendDebugLog("Error, Player Name: " +
            Uri.EscapeDataString(Lobby.BasicInfo.playerName),
            "Game" + iGameID + " : " + sFuncName,
             sMsg, null);
        }
    }
}
