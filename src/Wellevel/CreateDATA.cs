using System.Collections.Generic;
using UnityEngine;


namespace Wellevel
{
    public class CreateDATA : MonoBehaviour
    {
        public enum Icon : byte
        {
            黃金嘎嘎 = 0,
            憤怒嘎嘎 = 1,
            歡樂嘎嘎 = 2,
            害羞嘎嘎 = 3,
            冷酷嘎嘎 = 4,
            愛睏嘎嘎 = 5,
            閃電嘎嘎X1 = 6,
            閃電嘎嘎X2 = 7,
            閃電嘎嘎X3 = 8,
            閃電嘎嘎X5 = 9,
            閃電嘎嘎X8 = 10,
            貓頭鷹 = 11,
            空 = 14,
        };

        public class OneGame
        {
            public int FGRoundCount;//免費局數
            public List<Round> AllRound;    //一包資料
            public long AllRoundScore;

            public OneGame()
            {

            }

            public void Release()
            {
                AllRound.Clear();
                AllRound = null;
            }


            /// <summary>
            /// 最多顯示3X3
            /// </summary>
            public class Round
            {
                public int RoundScore;   //此次盤面得分
                public Icon[] RoundGrids = new Icon[9]; //每一個盤面9個icon
                public bool HasFreeGame; //此輪是否有免費遊戲
            }
        }


        public GameMain m_GameMain;

        int betMoney;

        int[,] LineData = new int[,]
        {
            {1,4,7},
            {0,3,6},
            {2,5,8},
            {0,4,8},
            {2,4,6},
            {0,3,7},
            {1,3,6},
            {2,5,7},
            {1,5,8},
            {1,4,6},
            {1,4,8},
            {0,4,7},
            {2,4,7},
            {0,4,6},
            {2,4,8},
        };

        List<byte> m_FakeDataTemp;

        List<byte> m_SlotGameRoundData;

        int iMode = 1;
        private void CreateAllGameOver(ref OneGame _game)
        {
            m_FakeDataTemp.Add(0x14);//指令
            m_FakeDataTemp.Add(0x00);//遊戲局號 long
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);

            m_FakeDataTemp.Add(0x00);//餘額 long
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);
            m_FakeDataTemp.Add(0x00);

            m_FakeDataTemp.Add(0x00);//押注金額

            Debug.Log("總金額: " + _game.AllRoundScore);
            m_FakeDataTemp.Add((byte)(_game.AllRoundScore >> 0));//總額 long
            m_FakeDataTemp.Add((byte)(_game.AllRoundScore >> 8));
            m_FakeDataTemp.Add((byte)(_game.AllRoundScore >> 16));
            m_FakeDataTemp.Add((byte)(_game.AllRoundScore >> 24));
            m_FakeDataTemp.Add((byte)(_game.AllRoundScore >> 32));
            m_FakeDataTemp.Add((byte)(_game.AllRoundScore >> 40));
            m_FakeDataTemp.Add((byte)(_game.AllRoundScore >> 48));
            m_FakeDataTemp.Add((byte)(_game.AllRoundScore >> 56));

            m_FakeDataTemp.Add((byte)(m_SlotGameRoundData.Count >> 8));
            m_FakeDataTemp.Add((byte)(m_SlotGameRoundData.Count & 0x00ff));

            string slotCount = string.Empty;
            for (int i = 0; i < m_SlotGameRoundData.Count; i++)
            {
                m_FakeDataTemp.Add(m_SlotGameRoundData[i]);
                if (i != 0)
                {
                    if (i % 5 == 0)
                    {
                        slotCount += m_SlotGameRoundData[i] + " ; ";
                    }
                    else
                    {
                        slotCount += m_SlotGameRoundData[i] + ",";
                    }
                }
                else
                {
                    slotCount += m_SlotGameRoundData[i] + ",";
                }   
            }
            Debug.Log("m_SlotGameRoundData數量: " + m_SlotGameRoundData.Count);

            Debug.Log("所有Slot盤面的DATA: " + slotCount);
            byte[] m_FakeData = m_FakeDataTemp.ToArray();

            m_GameMain.RcvGameDataStart(m_FakeData);
            _game.Release();
        }

        private void PacketTrans(OneGame _game)
        {
            int outData = 0;
            for (int k = 0; k < _game.AllRound.Count; k++)
            {
                for (int m = 0; m < _game.AllRound[k].RoundGrids.Length; m++)
                {
                    if (m % 2 == 0)
                    {
                        outData = (byte)_game.AllRound[k].RoundGrids[m];
                        if (m == _game.AllRound[k].RoundGrids.Length - 1)
                        {
                            if (k == 0)
                            {
                                if (_game.AllRound.Count > 1)
                                {
                                    outData += 160;
                                }
                            }
                            m_SlotGameRoundData.Add((byte)outData);
                        }
                    }
                    else
                    {
                        outData += (byte)_game.AllRound[k].RoundGrids[m] << 4;
                        m_SlotGameRoundData.Add((byte)outData);
                    }
                }
            }
        }

        public void Create(int _mode,long _totalBet)
        {
            iMode = _mode;
            betMoney = (int)(_totalBet/100);
            while (true)
            {
                m_FakeDataTemp = new List<byte>();
                m_SlotGameRoundData = new List<byte>();

                OneGame mOneGame = new OneGame();
                mOneGame.AllRound = new List<OneGame.Round>();
                CreateSlotGame(ref mOneGame, true);
                if (mOneGame.AllRound[0].HasFreeGame)
                {
                    mOneGame.FGRoundCount = 10;
                    for (int i = 0; i < mOneGame.FGRoundCount; i++)
                    {
                        CreateSlotGame(ref mOneGame, false);
                    }
                }

                for (int i = 0; i < mOneGame.AllRound.Count; i++)
                {
                    mOneGame.AllRoundScore += mOneGame.AllRound[i].RoundScore;
                }

                if (iMode == 3)
                {
                    if (mOneGame.AllRound.Count == 1)
                        mOneGame = null;
                }

                if (mOneGame == null)
                    continue;
                else
                {
                    PacketTrans(mOneGame);
                    CreateAllGameOver(ref mOneGame);
                    break;
                }
            }
        }


        private void CreateSlotGame(ref OneGame _game, bool _isNG)
        {
            OneGame.Round mSlotGame = new OneGame.Round();

            if (iMode == 1)
            {
                Icon mIcon = Icon.空;
                for (int i = 0; i < 9; i++)
                {
                    mIcon = GetIcon(_isNG, true);
                    mSlotGame.RoundGrids[i] = mIcon;
                }
            }
            else if (iMode == 2)
            {
                Icon mIcon = Icon.空;
                int OwlCount = 0;
                for (int i = 0; i < 9; i++)
                {
                    mIcon = GetIcon(_isNG, true);
                    if (mIcon == Icon.貓頭鷹)
                    {
                        OwlCount++;
                    }
                    if (OwlCount >= 3)
                    {
                        mIcon = GetIcon(_isNG, false);
                    }
                    mSlotGame.RoundGrids[i] = mIcon;
                }
            }
            else
            {
                Icon mIcon = Icon.空;
                for (int i = 0; i < 9; i++)
                {
                    mIcon = GetIcon(_isNG, true);
                    mSlotGame.RoundGrids[i] = mIcon;
                }
            }

            CheckSlotGameData(ref mSlotGame);

            _game.AllRound.Add(mSlotGame);

        }


        private void CheckSlotGameData(ref OneGame.Round _thisRound)
        {
            //顯示此次盤面
            Debug.Log("------------------------------------------------這次盤面---------------------------------------------------------------");

            string owlCount = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                owlCount = string.Empty;
                for (int j = 0; j < 3; j++)
                {
                    owlCount += (int)(byte)_thisRound.RoundGrids[(j * 3) + i] + ", ";
                }
                Debug.Log(owlCount);
            }
            Debug.Log("----------------------------------------------------------------------------------------------------------------------");
            //顯示此次盤面

            Icon lineFirst = Icon.空;
            int owlCount2 = 0;
            Icon specialIcon = Icon.空;
            List<int> IconRoute = new List<int>();
            List<int> nonOwlRoute = new List<int>();
            int multi = 1;
            List<int> thisRoundFruitDataSingle = new List<int>();

            //
            //--檢查獎項--
            //1)計算貓頭鷹數量
            //2)計算每條連線得分
            //
            for (int i = 0; i < 9; i++)
            {
                if (_thisRound.RoundGrids[i] == Icon.貓頭鷹)
                {
                    owlCount2 += 1;
                }
            }
            if (owlCount2 >= 3)
            {
                _thisRound.HasFreeGame = true;
            }

            for (int i = 0; i < LineData.GetLength(0); i++)
            {
                IconRoute.Clear();
                nonOwlRoute.Clear();
                specialIcon = Icon.空;
                multi = 1;
                lineFirst = _thisRound.RoundGrids[LineData[i, 0]];
                if (lineFirst == Icon.貓頭鷹)
                    continue;

                if ((byte)lineFirst < (byte)6)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        if (_thisRound.RoundGrids[LineData[i, j]] == Icon.空)
                        {
                            break;
                        }
                        if (_thisRound.RoundGrids[LineData[i, j]] == lineFirst || ((byte)_thisRound.RoundGrids[LineData[i, j]] >= (byte)6 && (byte)_thisRound.RoundGrids[LineData[i, j]] <= (byte)10))
                        {
                            IconRoute.Add((byte)_thisRound.RoundGrids[LineData[i, j]]);
                            multi *= GetIconMulti((byte)_thisRound.RoundGrids[LineData[i, j]]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (IconRoute.Count == 3)
                    {
                        thisRoundFruitDataSingle.Add(i);
                        thisRoundFruitDataSingle.Add(GetLineMoney((byte)lineFirst) * multi);
                        _thisRound.RoundScore += GetLineMoney((byte)lineFirst) * multi;
                    }
                }
                else if ((byte)lineFirst >= (byte)6 && (byte)lineFirst <= (byte)10)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        if (_thisRound.RoundGrids[LineData[i, j]] == Icon.空)
                        {
                            break;
                        }
                        if (specialIcon == Icon.空)
                        {
                            if ((byte)_thisRound.RoundGrids[LineData[i, j]] >= 6 && (byte)_thisRound.RoundGrids[LineData[i, j]] <= 10)
                            {
                                IconRoute.Add((byte)_thisRound.RoundGrids[LineData[i, j]]);
                                nonOwlRoute.Add((byte)_thisRound.RoundGrids[LineData[i, j]]);
                                multi *= GetIconMulti((byte)_thisRound.RoundGrids[LineData[i, j]]);
                            }
                            else
                            {
                                if (_thisRound.RoundGrids[LineData[i, j]] == Icon.貓頭鷹)
                                {
                                    break;
                                }
                                specialIcon = _thisRound.RoundGrids[LineData[i, j]];
                                IconRoute.Add((byte)_thisRound.RoundGrids[LineData[i, j]]);
                                multi *= GetIconMulti((byte)_thisRound.RoundGrids[LineData[i, j]]);
                            }

                        }
                        else if (_thisRound.RoundGrids[LineData[i, j]] == specialIcon || ((byte)_thisRound.RoundGrids[LineData[i, j]] >= (byte)6 && (byte)_thisRound.RoundGrids[LineData[i, j]] <= (byte)10))
                        {
                            IconRoute.Add((byte)_thisRound.RoundGrids[LineData[i, j]]);
                            multi *= GetIconMulti((byte)_thisRound.RoundGrids[LineData[i, j]]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (IconRoute.Count == 3)
                    {
                        if (specialIcon == Icon.空)
                        {
                            thisRoundFruitDataSingle.Add(i);
                            thisRoundFruitDataSingle.Add(GetLineMoney((byte)lineFirst) * multi);
                            _thisRound.RoundScore += GetLineMoney((byte)lineFirst) * multi;
                        }
                        else
                        {
                            thisRoundFruitDataSingle.Add(i);
                            thisRoundFruitDataSingle.Add(GetLineMoney((byte)specialIcon) * multi);
                            _thisRound.RoundScore += GetLineMoney((byte)specialIcon) * multi;
                        }
                    }
                }
            }
            Debug.Log("-------------------這盤的連線資料----------------------------");
            int AllMoney = 0;
            string iiiii = string.Empty;
            for (int j = 0; j < thisRoundFruitDataSingle.Count; j += 2)
            {
                iiiii += thisRoundFruitDataSingle[j] + ", ";
                AllMoney += thisRoundFruitDataSingle[j + 1];
            }
            Debug.Log("這盤連線資訊: " + iiiii);
            Debug.Log("這盤總得分: " + AllMoney);
            Debug.Log("----------------------------------------------------------------------");
        }


        private Icon GetIcon(bool _isNG, bool _isGetOwl = true)
        {

            Icon iIcon = Icon.空;

            int iicon = 0;
            if (_isNG)
            {
                if (_isGetOwl)
                {
                    iicon = UnityEngine.Random.Range(0, 90);
                }
                else
                {
                    iicon = UnityEngine.Random.Range(0, 80);
                }

                if (iicon >= 0 && iicon < 10)
                {
                    iIcon = Icon.黃金嘎嘎;
                }
                else if (iicon >= 10 && iicon < 20)
                {
                    iIcon = Icon.憤怒嘎嘎;
                }
                else if (iicon >= 20 && iicon < 30)
                {
                    iIcon = Icon.歡樂嘎嘎;
                }
                else if (iicon >= 30 && iicon < 40)
                {
                    iIcon = Icon.害羞嘎嘎;
                }
                else if (iicon >= 40 && iicon < 50)
                {
                    iIcon = Icon.冷酷嘎嘎;
                }
                else if (iicon >= 50 && iicon < 60)
                {
                    iIcon = Icon.愛睏嘎嘎;
                }
                else if (iicon >= 60 && iicon < 70)
                {
                    iIcon = Icon.閃電嘎嘎X1;
                }
                else if (iicon >= 70 && iicon < 80)
                {
                    iIcon = Icon.閃電嘎嘎X2;
                }
                else if (iicon >= 80 && iicon < 90)
                {
                    iIcon = Icon.貓頭鷹;
                }
                else
                {
                    iIcon = Icon.愛睏嘎嘎;
                }
            }
            else
            {
                iicon = UnityEngine.Random.Range(0, 110);

                if (iicon >= 0 && iicon < 10)
                {
                    iIcon = Icon.黃金嘎嘎;
                }
                else if (iicon >= 10 && iicon < 20)
                {
                    iIcon = Icon.憤怒嘎嘎;
                }
                else if (iicon >= 20 && iicon < 30)
                {
                    iIcon = Icon.歡樂嘎嘎;
                }
                else if (iicon >= 30 && iicon < 40)
                {
                    iIcon = Icon.害羞嘎嘎;
                }
                else if (iicon >= 40 && iicon < 50)
                {
                    iIcon = Icon.冷酷嘎嘎;
                }
                else if (iicon >= 50 && iicon < 60)
                {
                    iIcon = Icon.愛睏嘎嘎;
                }
                else if (iicon >= 60 && iicon < 70)
                {
                    iIcon = Icon.閃電嘎嘎X1;
                }
                else if (iicon >= 70 && iicon < 80)
                {
                    iIcon = Icon.閃電嘎嘎X2;
                }
                else if (iicon >= 80 && iicon < 90)
                {
                    iIcon = Icon.閃電嘎嘎X3;
                }
                else if (iicon >= 90 && iicon < 100)
                {
                    iIcon = Icon.閃電嘎嘎X5;
                }
                else if (iicon >= 100 && iicon < 110)
                {
                    iIcon = Icon.閃電嘎嘎X8;
                }
                else
                {
                    iIcon = Icon.愛睏嘎嘎;
                }
            }
            return iIcon;
        }

        private int GetIconMulti(int _IconIndex)   //取倍率
        {
            int multi = 1;
            switch (_IconIndex)
            {
                case 6:
                    multi = 1;                    
                    break;
                case 7:
                    multi = 2;
                    break;
                case 8:
                    multi = 3;
                    break;
                case 9:
                    multi = 5;
                    break;
                case 10:
                    multi = 8;
                    break;
            }
            return multi;
        }
        private int GetLineMoney(int IconIndex)
        {
            int money = 0;
            switch (IconIndex)
            {
                case 0:
                    money = betMoney * 800;
                    break;
                case 1:
                    money = betMoney * 400;
                    break;
                case 2:
                    money = betMoney * 200;
                    break;
                case 3:
                    money = betMoney * 100;
                    break;
                case 4:
                    money = betMoney * 50;
                    break;
                case 5:
                    money = betMoney * 20;
                    break;
                case 6:
                    money = betMoney * 1000;
                    break;
                case 7:
                    money = betMoney * 1000;
                    break;
                case 8:
                    money = betMoney * 1000;
                    break;
                case 9:
                    money = betMoney * 1000;
                    break;
                case 10:
                    money = betMoney * 1000;
                    break;
            }
            return money;
        }

    }
}
