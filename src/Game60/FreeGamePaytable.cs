/*
 * Looks up free-game payouts: a multiplier from a symbol and a match count, and a multiple for an
 * animal WILD symbol. Icons are passed as plain ints. GetPay matches Cow through K by the client
 * numbering and the scarecrow WILD by the server numbering, and GetWildMultiple uses the server
 * numbering. Both methods return 0 for any icon or count they do not match.
 */
namespace Game60
{
    namespace FreeGame
    {
        public class FreeGamePaytable
        {
            /// <summary>
            /// The client numbering skips 6 and 7, so every value from ScarecrowWILD onward is 2
            /// higher than the server value for the same symbol.
            /// </summary>
            public enum enumFGIconClient
            {
                Cow = 0,
                Pig = 1,
                Sheep = 2,
                Chicken = 3,
                A = 4,
                K = 5,
                ScarecrowWILD = 8,
                CowWILD = 9,
                PigWILD = 10,
                SheepWILD = 11,
                ChickenWILD = 12,
                Female = 13,
                Male = 14
            };

            public enum enumFGIconServer
            {
                Cow = 0,
                Pig = 1,
                Sheep = 2,
                Chicken = 3,
                A = 4,
                K = 5,
                ScarecrowWILD = 6,
                CowWILD = 7,
                PigWILD = 8,
                SheepWILD = 9,
                ChickenWILD = 10,
                Female = 11,
                Male = 12
            }

            // 押注倍率表
            public float[][] m_Pays = new float[7][]
            {
                new float[3]{1.0f, 2.0f, 5.0f},
                new float[3]{0.9f, 1.8f, 4.5f},
                new float[3]{0.8f, 1.6f, 4.0f},
                new float[3]{0.7f, 1.4f, 3.5f},
                new float[3]{0.4f, 0.8f, 2.0f},
                new float[3]{0.3f, 0.6f, 1.5f},
                new float[3]{0.0f, 0.0f, 5.0f}
            };
            /// <summary>
            /// A scratch value that GetPay resets at the start of each call, so the instance holds
            /// only the last result.
            /// </summary>
            float pay = 0.0f;

            // 押注倍率乘上WILD倍數
            public float[] m_WildMultiplePay = new float[4]
            {
                3.0f,
                2.5f,
                2.0f,
                1.5f
            };
            /// <summary>
            /// A scratch value that GetWildMultiple resets to 0 on each call.
            /// </summary>
            float wildMultiplePay = 0.0f;

            // 取得押注倍率表 
            public float GetPay(int prizeIcon, int count)
            {
                // The row is the icon number and the column is the count minus 3. So Pig (1) with
                // 4 matches returns m_Pays[1][1] = 1.8, and a count below 3 or above 5 leaves 0.
                pay = 0.0f;
                if (prizeIcon == (int)enumFGIconClient.Cow)
                {
                    if (count >= 3 && count <= 5)
                    {
                        pay = m_Pays[prizeIcon][count - 3];
                    }
                }
                else if (prizeIcon == (int)enumFGIconClient.Pig)
                {
                    if (count >= 3 && count <= 5)
                    {
                        pay = m_Pays[prizeIcon][count - 3];
                    }
                }
                else if (prizeIcon == (int)enumFGIconClient.Sheep)
                {
                    if (count >= 3 && count <= 5)
                    {
                        pay = m_Pays[prizeIcon][count - 3];
                    }
                }
                else if (prizeIcon == (int)enumFGIconClient.Chicken)
                {
                    if (count >= 3 && count <= 5)
                    {
                        pay = m_Pays[prizeIcon][count - 3];
                    }
                }
                else if (prizeIcon == (int)enumFGIconClient.A)
                {
                    if (count >= 3 && count <= 5)
                    {
                        pay = m_Pays[prizeIcon][count - 3];
                    }
                }
                else if (prizeIcon == (int)enumFGIconClient.K)
                {
                    if (count >= 3 && count <= 5)
                    {
                        pay = m_Pays[prizeIcon][count - 3];
                    }
                }
                else if (prizeIcon == (int)enumFGIconServer.ScarecrowWILD)
                {
                    // This branch matches server value 6, which is also the last table row. Only
                    // five of a kind pays here, m_Pays[6][2] = 5.0; three or four of a kind return
                    // 0.
                    if (count == 5)
                    {
                        pay = m_Pays[prizeIcon][count - 3];
                    }
                }

                return pay;
            }

            // 取得WILD倍數
            public float GetWildMultiple(int wildIcon)
            {
                // Server WILD numbers 7 to 10 map in order to 3.0, 2.5, 2.0 and 1.5. For example,
                // SheepWILD (9) returns 2.0, and an icon that is not a WILD returns 0.
                wildMultiplePay = 0.0f;
                if (wildIcon == (int)enumFGIconServer.CowWILD)
                {
                    wildMultiplePay = m_WildMultiplePay[0];
                }
                else if (wildIcon == (int)enumFGIconServer.PigWILD)
                {
                    wildMultiplePay = m_WildMultiplePay[1];
                }
                else if (wildIcon == (int)enumFGIconServer.SheepWILD)
                {
                    wildMultiplePay = m_WildMultiplePay[2];
                }
                else if (wildIcon == (int)enumFGIconServer.ChickenWILD)
                {
                    wildMultiplePay = m_WildMultiplePay[3];
                }

                return wildMultiplePay;
            }
        }
    }
}
