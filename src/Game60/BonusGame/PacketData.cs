/*
 * Serializable containers for a parsed bonus packet: the wheel byte, one drama per animal as
 * (speed, food) pairs, the index of the player's drama and test-only fields, plus a text log that
 * prints them with Chinese labels.
 */
using System;

namespace Game60.BonusGame
{
    public class PacketData
    {
        [Serializable]
        public struct PacketInfo
        {
            public byte wheelID;
            public DramaInfo[] dramaInfo;
            public int playerIndex;
            /// <summary>
            /// The Test-prefixed fields are read here only by GetTestLog.
            /// </summary>
            public int Test轉輪獎項索引;
            public int TestBG盤得分;
        }

        [Serializable]
        public struct DramaInfo
        {
            public DramaUnit[] drama;
            public int Test大胃王得分;
        }

        [Serializable]
        public struct DramaUnit
        {
            public byte speed;
            public byte food;
        }

        /// <summary>
        /// PacketSolver writes the literals 4 and 39 instead of reading these fields.
        /// </summary>
        public static int ANIMAL_COUNT = 4;
        public static int BG_PACKET_POS = 39;

        /// <summary>
        /// Prints the round total, the wheel prize and its index, and the player's drama index. It
        /// then prints each drama's length and total, and can print its (speed, food) pairs ten per
        /// line; dramaInfo must not be null.
        /// </summary>
        public static string GetTestLog(PacketInfo data, bool _bPrintDramaDetail)
        {
            var log = string.Empty;

            log += "總分: " + data.TestBG盤得分 + "\n";
            log += "轉盤:\n";
            log += "  獎項: " + data.wheelID + " 索引: " + data.Test轉輪獎項索引 + "\n";

            log += "大胃王:\n";
            log += "  玩家索引: " + data.playerIndex + "\n";
            for(var i = 0; i < data.dramaInfo.Length; i ++)
            {
                log += "  索引: " + i + " 長度: " + data.dramaInfo[i].drama.Length + " 總分: " + data.dramaInfo[i].Test大胃王得分 + "\n";

                if (_bPrintDramaDetail)
                {
                    log += "  演出細節:";

                    for (var j = 0; j < data.dramaInfo[i].drama.Length; j++)
                    {
                        if (j % 10 == 0)
                        {
                            log += "\n   ";
                        }
                        else
                        {
                            log += ", ";
                        }

                        log += "(" + data.dramaInfo[i].drama[j].speed + ", " + data.dramaInfo[i].drama[j].food + ")";
                    }

                    log += "\n";
                }
            }

            return log;
        }
    }
}
