/*
 * Decodes a packed byte packet from the server that describes one or more game rounds on a 24-cell
 * board, then replays each round's cascades locally to build boards, explode maps and win scores.
 * ReceiveAllGameData splits the packet into initial boards, a refill queue, wild-change positions
 * and bonus award and multiplier lists. StartAnalyzeData then starts GetLine, which calls itself
 * once per cascade and once per new round, reading those queues through shared cursor fields. When
 * the last round ends it invokes m_CallBack, and the public getters read the lists filled along
 * the way, taking 1-based round numbers and 0-based combo numbers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Lanririo
{
    public class GameData : MonoBehaviour
    {
        #region 数据定义
        /*------------------数据处理结构定义------------------*/
        private int PlayerMoney_Server;  				    //玩家在服务器上最终的余额

        private int GameScore_Server;					    //玩家在服务器上最终赢得的分数

        private int m_GameCount;					        //玩家游戏总次数 因为byte中的0xff为游戏数据的结束标志所以总次数需要分析出来

        /// <summary>
        /// The outer index is the round (0-based). Entry 0 of each inner list is the board decoded
        /// from the packet, and each later entry is the board after one more refill, so a round
        /// with n winning cascades holds n+1 boards.
        /// </summary>
        private List<List<int[]>> m_GameData = new List<List<int[]>>();     //游戏需要展示的全部数据 按局顺序排列

        /// <summary>
        /// Holds one map per winning cascade, at the same combo index as the board it was computed
        /// from, so each round has one fewer map than boards. A true cell is replaced at refill.
        /// </summary>
        private List<List<bool[]>> m_GameExplodeMap = new List<List<bool[]>>();  //每一场连消中所有的元素是否需要消除---消除动画用

        private List<List<long>> m_ComboWinScore = new List<List<long>>();  //每一场的连消赢得的分数

        private long iTotalMoney;				            //玩家所有连消赢的总分

        private long betMoney;                              //每局的下注基数

        private int AnalyzeRoundCount;                      //当前分析的场次
        /// <summary>
        /// Index of the board being analyzed within the current round. It also indexes
        /// m_tempRainBowWild and, in round 0, m_BonusData, because both gain exactly one entry per
        /// GetLine call.
        /// </summary>
        private int ComboCount;                             //至少一连

        private bool isBonus;                               //该场需不需要处理对应的Bonus数据
        //***下面是所有场次的Bonus的数据
        private List<List<int>> m_BonusData = new List<List<int>>();        //Bonus元素个数，位置，对应地图块的倍率和索引信息

        private List<List<List<int>>> m_RainBowWild = new List<List<List<int>>>();   //每场每个连消 挑出的彩虹ICON位置+换成wild的位置

        /// <summary>
        /// Gets one entry per board of the round being analyzed, and the whole list moves into
        /// m_RainBowWild when that round ends.
        /// </summary>
        private List<List<int>> m_tempRainBowWild;          //做临时的3子数组组合，如连消组的改变地图处理
        //***下面是分析数据的临时使用数据
        private List<int> m_FillGrids = new List<int>();    //填充的元素块大小和类型（两两组合）
        private List<int> m_WildChangePos = new List<int>();//可以变化彩虹wild的位置所有数据
        /// <summary>
        /// m_BonusAward[i] and m_BonusBeilu[i] form a pair: CheckBonusScore and CheckBonus both
        /// read the two lists at the same index.
        /// </summary>
        private List<int> m_BonusAward = new List<int>();   //Bonus块赢得的倍数对应的中奖的倍数（两两组合）
        private List<int> m_BonusBeilu = new List<int>();   //Bonus块的倍率

        private long m_CheckScore;                          //该回合赢得的分

        private List<List<long>> m_WinIconData = new List<List<long>>();    //单次赢得分的统计[icon,倍数,赢得的总数  线的位置]

        private List<int> m_CheckIcon = new List<int>();    //本回合完成的线已有的元素

        /// <summary>
        /// Reused in sequence within CheckRainBowWild: first as the rainbow icon count, then as the
        /// number of appended target positions, then as the number of random picks.
        /// </summary>
        private int m_RainbowWildCount;                     //本回合彩虹WILD块大小
        private long m_RoundScore;                          //每轮的基础分

        private int[] m_FillIcons = new int[24];            //连消填充过的图块数据
        /// <summary>
        /// m_GoalNum tracks consecutive matching columns as a bit pattern, m_ScoreTimes is the
        /// product of per-column match counts, and m_TempTimes is the count for a single column.
        /// </summary>
        private int m_GoalNum;
        private long m_ScoreTimes;
        private int m_TempTimes;

        /// <summary>
        /// Byte cursor into the packet. The 9-byte header leaves it at 9 before the board blocks.
        /// </summary>
        private int DataIndex;                              //初始化数据的索引
        /// <summary>
        /// These three cursors are reset only in StartAnalyzeData, so each one runs across every
        /// round and cascade of a packet.
        /// </summary>
        private int m_FillIndex;                            //填充图块的UNITY服务器中存储数据的索引1
        private int m_BonusIndex;                           //Bouns的索引2
        private int ChangeWildIndex;                        //Wild图块的索引3
        //for循环
        private int index_i;
        private int index_k;
        private int index_w;

        /// <summary>
        /// Scratch results for getLineMoney and GetBonusBeilu.
        /// </summary>
        private long money;
        private long Beilu;
        /*------------------------分割线------------------------------*/

        /*------------------回调函数定义------------------*/
        public delegate void m_delegate();
        /// <summary>
        /// Invoked from EndAnalyzeData before ReceiveAllGameData returns. If it is null, the end of
        /// analysis goes unreported.
        /// </summary>
        public m_delegate m_CallBack;//表示分析数据结束的回调函数
        /*------------------------分割线------------------------------*/
        #endregion

        /// <summary>
        /// 接收服务器端传来的数据 并把数据部分进行处理 通过字节流的存储
        /// </summary>
        /// <param name="_AllData"></param>
        /// <param name="_TotalBetMobey"></param>
        public void ReceiveAllGameData(byte[] _AllData, long _TotalBetMobey)
        {
            // Clears every per-packet list, so a new packet replaces earlier results instead of
            // appending to them.
            m_GameData.Clear();
            m_FillGrids.Clear();
            m_WildChangePos.Clear();
            m_BonusAward.Clear();
            m_BonusBeilu.Clear();
            m_GameExplodeMap.Clear();
            m_ComboWinScore.Clear();
            m_BonusData.Clear();
            m_RainBowWild.Clear();

            m_GameCount = 0;
            // Byte 0 is skipped, and the two 4-byte values after it are read through A.NetUtil.ReadInt.
            DataIndex = 1;
            // This is integer division: 250 gives 2, and CheckBonusScore multiplies by 100 again,
            // giving 200.
            betMoney = _TotalBetMobey / 100;

            PlayerMoney_Server = A.NetUtil.ReadInt(_AllData, DataIndex);
            DataIndex += 4;
            
            GameScore_Server = A.NetUtil.ReadInt(_AllData, DataIndex);
            DataIndex += 4;

            // Checks only the byte at each 12-byte boundary, so a 0xff inside a board block does
            // not end the count. A packet without the terminator throws once the index passes the
            // array end.
            while (_AllData[DataIndex] != 0xff)//1 24个ICON编码
            {
                m_GameCount++;
                DataIndex += 12;
            }
            // Rewinds to the first board block (offset 9) after counting.
            DataIndex -= m_GameCount * 12;

            //生成原始地图的数据
            for (index_i = 0; index_i < m_GameCount; index_i++)
            {
                List<int[]> data = new List<int[]>();

                int[] iconData = new int[24];

                for (index_k = DataIndex; index_k < DataIndex + 12; index_k++)
                {
                    // DataIndex is 9 + index_i*12 at the start of each pass, so index_k - 9 -
                    // index_i*12 runs from 0 to 11. Each byte fills two cells; for example, 0x3A
                    // gives cell 2k the value 3 and cell 2k+1 the value 10.
                    iconData[2 * (index_k - 9 - index_i * 12)] = (_AllData[index_k] & 0xF0) >> 4;
                    iconData[2 * (index_k - 9 - index_i * 12) + 1] = (_AllData[index_k] & 0x0F);
                }

                DataIndex += 12;

                data.Add(iconData);
                m_GameData.Add(data);

                // Creates empty per-round lists here so that GetLine can add to them by round
                // index.
                m_GameExplodeMap.Add(new List<bool[]>());
                m_ComboWinScore.Add(new List<long>());
            }

            if (_AllData[DataIndex] == 0xff)
            {
                DataIndex++;
            }

            while (_AllData[DataIndex] != 0xff)//2 备选填充ICON编码，每2个填充块一组，全转为一维数组　
            {
                m_FillGrids.Add((_AllData[DataIndex] & 0xF0) >> 4);

                // A low nibble of 0xF is padding: 0x5F adds only 5, while 0x57 adds 5 and then 7.
                if ((_AllData[DataIndex] & 0x0F) != 0x0F)
                {
                    m_FillGrids.Add(_AllData[DataIndex] & 0x0F);
                }

                DataIndex++;
            }

            if (_AllData[DataIndex] == 0xff)
            {
                DataIndex++;
            }
            while (_AllData[DataIndex] != 0xff)//3 可变Wild位置编码　点变，每一个单元位置+
            {
                // Each whole byte is later used in GetLine as a cell index into the 24-cell board.
                m_WildChangePos.Add(_AllData[DataIndex]);
                DataIndex++;
            }

            if (_AllData[DataIndex] == 0xff)
            {
                DataIndex++;
            }
            // Sections 4 and 5 are optional, and a packet that ends after section 3 leaves both
            // lists empty.
            if (DataIndex < _AllData.Length)
            {
                while (_AllData[DataIndex] != 0xff)//4 Bonus货币块倍数编码　点值 若存在
                {
                    m_BonusAward.Add((_AllData[DataIndex] & 0xF0) >> 4);

                    if ((_AllData[DataIndex] & 0x0F) != 0x0F)
                    {
                        m_BonusAward.Add(_AllData[DataIndex] & 0x0F);
                    }

                    DataIndex++;
                }

                if (_AllData[DataIndex] == 0xff)
                {
                    DataIndex++;
                }

                if (DataIndex < _AllData.Length)
                {
                    // The last section has no terminator and takes every remaining byte.
                    while (DataIndex < _AllData.Length)//5 Bonus基础倍数编码　点值
                    {
                        m_BonusBeilu.Add(_AllData[DataIndex]);
                        DataIndex++;
                    }
                }
            }

            // Runs the entire analysis synchronously, callback included.
            StartAnalyzeData();
        }


        /// <summary>
        /// 初始赠送BONUS的计算
        /// </summary>
        private void CheckBonusScore()
        {
            // Example: betMoney 5, award 2 and multiplier 3 add 5*100*1*3 = 1500. m_BonusBeilu
            // must be at least as long as m_BonusAward.
            for (index_i = 0; index_i < m_BonusAward.Count; index_i++)
            {
                iTotalMoney += betMoney * 100 * GetBonusBeilu(m_BonusAward[index_i]) * m_BonusBeilu[index_i];
            }
        }

        /// <summary>
        /// 分析所有数据的程序入口程序
        /// </summary>
        private void StartAnalyzeData()
        {
            iTotalMoney = 0;

            AnalyzeRoundCount = 0;
            ComboCount = 0;
            ChangeWildIndex = 0;
            m_FillIndex = 0;

            // Bonus winnings enter the total before any line win. m_BonusIndex is reset because
            // CheckBonus reads the award list again from the start.
            CheckBonusScore();
            m_BonusIndex = 0;
            m_tempRainBowWild = new List<List<int>>();
            // Requires at least one decoded round; with none, m_GameData[0] throws.
            GetLine(m_GameData[AnalyzeRoundCount][0]);
        }


        /// <summary>
        /// 返回收到的玩家在服务器上的金钱余额 （计算最终余额用）
        /// </summary>
        /// <returns></returns>
        public int GetPlayerMoney_Server()
        {
            return PlayerMoney_Server;
        }

        /// <summary>
        /// 返回游戏在服务器上得到的最终分数 （玩家显示赢得的简分用）
        /// </summary>
        /// <returns></returns>
        public int GetGameScore_Server()
        {
            return GameScore_Server;
        }

        /// <summary>
        /// 返回游戏在UINTY上得到的最终分数 （玩家显示赢得的简分用）
        /// </summary>
        /// <returns></returns>
        public long GetGameScore_Client()
        {
            return iTotalMoney;
        }

        /// <summary>
        /// 返回指定轮数某一连消的所有ICON数据
        /// </summary>
        /// <param name="_Round"></param>
        /// <param name="_Combo"></param>
        /// <returns></returns>
        public int[] GetRoundIconData(int _Round, int _Combo)
        {
            // Combo 0 is the packet board, and combo n is the board after n refills.
            return m_GameData[_Round - 1][_Combo];
        }

        /// <summary>
        /// 返回当前已经收到数据信息的总轮数
        /// </summary>
        /// <returns></returns>
        public int GetRoundCount()
        {
            return m_GameData.Count;
        }

        /// <summary>
        /// 返回指定轮数下面一共有多少连消
        /// </summary>
        /// <param name="_Round"></param>
        /// <returns></returns>
        public int GetRoundComboCount(int _Round)
        {
            return m_GameData[_Round - 1].Count;
        }

        /// <summary>
        /// 返回指定轮数，指定连消的所有在核心图标数据中需要消除的图标索引数据
        /// </summary>
        /// <param name="_Round"></param>
        /// <param name="_Combo"></param>
        /// <returns></returns>
        public bool[] GetRoundExplodeMap(int _Round, int _Combo)
        {
            // Valid combos run from 0 to GetRoundComboCount(_Round) - 2, because the last board of
            // a round produced no cascade.
            return m_GameExplodeMap[_Round - 1][_Combo];
        }

        /// <summary>
        /// 返回指定轮数，指定连消中奖的总分
        /// </summary>
        /// <param name="_Round"></param>
        /// <param name="_Combo"></param>
        /// <returns></returns>
        public long GetRoundComboScore(int _Round, int _Combo)
        {
            return m_ComboWinScore[_Round - 1][_Combo];
        }

        /// <summary>
        /// 返回指定彩虹ICON数据
        /// </summary>
        /// <param name="_Round"></param>
        /// <param name="_Combo"></param>
        /// <returns></returns>
        public List<int> GetRoundRainbowWild(int _Round, int _Combo)
        {
            // Has one entry per board, including the last one, so combos run to
            // GetRoundComboCount(_Round) - 1. The entry is empty when that board had no rainbow
            // icon.
            return m_RainBowWild[_Round - 1][_Combo];//挑出的彩虹ICON位置+换成wild的位置信息
        }

        /// <summary>
        /// 返回bonus的相关数据
        /// </summary>
        /// <param name="_Combo"></param>
        /// <returns></returns>
        public List<int> GetBonusData(int _Combo)
        {
            // _Combo refers to boards of the first round only, since CheckBonus runs only there.
            return m_BonusData[_Combo];
        }

        /// <summary>
        /// 返回该轮Bonus一共出现的个数
        /// </summary>
        /// <param name="_Combo"></param>
        /// <returns></returns>
        public int GetBonusIconCount(int _Combo)
        {
            // Returns 0 when fewer than six bonus icons were present.
            return m_BonusData[_Combo][0];
        }


        /// <summary>
        /// 返回线赢得的分数
        /// </summary>
        /// <param name="IconIndex"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        private long getLineMoney(int IconIndex, int Value)
        {
            money = 0;

            // Example: icon 2 with betMoney 5 gives 80. Any icon outside 0–7, such as 8, gives 0.
            switch (IconIndex)
            {
                case 0:
                    money = betMoney * 30;
                    break;
                case 1:
                    money = betMoney * 20;
                    break;
                case 2:
                    money = betMoney * 16;
                    break;
                case 3:
                    money = betMoney * 12;
                    break;
                case 4:
                    money = betMoney * 10;
                    break;
                case 5:
                    money = betMoney * 8;
                    break;
                case 6:
                    money = betMoney * 6;
                    break;
                case 7:
                    money = betMoney * 4;
                    break;
            }
            return money;
        }

        private long GetBonusBeilu(int _Award)
        {
            Beilu = 0;

            // Awards 0–5 weigh 1, while 6 and every other value weigh 0, so a closing award adds
            // nothing in CheckBonusScore.
            switch (_Award)
            {
                case 0:
                    Beilu = 1;
                    break;
                case 1:
                    Beilu = 1;
                    break;
                case 2:
                    Beilu = 1;
                    break;
                case 3:
                    Beilu = 1;
                    break;
                case 4:
                    Beilu = 1;
                    break;
                case 5:
                    Beilu = 1;
                    break;
                case 6:
                    Beilu = 0;
                    break;
            }
            return Beilu;
        }



        //-----------------------------------------------
        //数据处理部分
        /// <summary>
        /// BONUS数据处理
        /// </summary>
        /// <param name="_NowGrids"></param>
        private void CheckBonus(int[] _NowGrids)
        {
            List<int> bonusdata = new List<int>();

            for (index_i = 0; index_i < _NowGrids.Length; index_i++)
            {
                if (_NowGrids[index_i] == 10)
                {
                    bonusdata.Add(index_i);
                }
            }
            // A bonus needs at least six cells holding icon 10.
            if (bonusdata.Count < 6)
            {
                bonusdata.Clear();
                bonusdata.Add(0);
            }
            else
            {
                isBonus = true;
                bonusdata.Insert(0, bonusdata.Count);

                // Packs each award below 6 together with its multiplier, and the first award of 6
                // or more closes the group and is stored unpacked. Example: awards 2, 4, 6 with
                // multipliers 3 and 1 give 50, 20, 6. Without a closing award, the loop indexes
                // past the end and throws.
                while (m_BonusAward[m_BonusIndex] < 6)
                {
                    bonusdata.Add(m_BonusAward[m_BonusIndex] + (m_BonusBeilu[m_BonusIndex] << 4));
                    m_BonusIndex++;//幸运池额外倍数
                }
                bonusdata.Add(m_BonusAward[m_BonusIndex]);

                m_BonusIndex++;
            }
            m_BonusData.Add(bonusdata);
        }

        /// <summary>
        /// WILD处理
        /// </summary>
        /// <param name="_NowGrids"></param>
        /// <returns></returns>
        private bool CheckRainBowWild(int[] _NowGrids)
        {
            m_RainbowWildCount = 0;

            List<int> tempWild = new List<int>();
            // Cell index is column*4 + row over six columns, so cells 4–19 are columns 1–4, and
            // the first and last columns are never scanned.
            for (index_i = 4; index_i < 20; index_i++)
            {
                if (_NowGrids[index_i] == 9)
                {
                    tempWild.Add(index_i);
                    m_RainbowWildCount++;
                }
            }

            if (m_RainbowWildCount > 0)
            {
                index_w = 0;
                for (index_i = 4; index_i < 20; index_i++)
                {
                    // Counts eligible target cells, meaning those that are not 8, 9 or 10.
                    if (_NowGrids[index_i] != 8 && _NowGrids[index_i] != 9 && _NowGrids[index_i] != 10)
                    {
                        index_w++;
                    }
                }
                // The entry layout is [round, rainbow count, eligible count, rainbow positions...,
                // target positions...].
                tempWild.Insert(0, AnalyzeRoundCount);
                tempWild.Insert(1, m_RainbowWildCount);
                tempWild.Insert(2, index_w);
                m_RainbowWildCount = 0;
                // With enough eligible cells, each rainbow takes two targets. Example: one rainbow
                // and 10 eligible cells give [round, 1, 10, r, t1, t2].
                if (index_w >= tempWild[1] * 2)
                {
                    while (m_RainbowWildCount < tempWild[1] * 2)//只需要获取2倍数大小的位置数据用
                    {
                        tempWild.Add(m_WildChangePos[ChangeWildIndex]);
                        ChangeWildIndex++;
                        m_RainbowWildCount++;
                    }
                }
                else
                {
                    // With a shortage, it takes one target per eligible cell and then appends
                    // ceil(eligible/2) distinct rainbow positions picked at random, with
                    // Random.Range excluding its upper bound. Because eligible < 2*count, the
                    // picks never exceed count, so the distinct-pick loop ends. Example: 2
                    // rainbows and 3 eligible cells give 3 targets and 2 picks.
                    while (m_RainbowWildCount < index_w)
                    {
                        tempWild.Add(m_WildChangePos[ChangeWildIndex]);
                        ChangeWildIndex++;
                        m_RainbowWildCount++;
                    }

                    if (index_w % 2 == 0)
                    {
                        m_RainbowWildCount = index_w / 2;
                    }
                    else
                    {
                        m_RainbowWildCount = index_w / 2 + 1;
                    }

                    List<int> tempRainWild = new List<int>();
                    for (index_i = 0; index_i < m_RainbowWildCount; index_i++)
                    {
                        index_w = tempWild[UnityEngine.Random.Range(3, 3 + tempWild[1])];
                        while (tempRainWild.Contains(index_w))
                        {
                            index_w = tempWild[UnityEngine.Random.Range(3, 3 + tempWild[1])];
                        }
                        tempRainWild.Add(index_w);
                        tempWild.Add(index_w);
                    }
                }
                // Adds the entry even when it is empty, so the list index stays equal to
                // ComboCount.
                m_tempRainBowWild.Add(tempWild);
                return true;
            }
            else
            {
                m_tempRainBowWild.Add(tempWild);
                return false;
            }
        }

        /// <summary>
        /// 数据处理核心部分
        /// </summary>
        /// <param name="_NowGrids"></param>
        private void GetLine(int[] _NowGrids)
        {
            m_WinIconData.Clear();//描述了获奖的所有线内容及消除的下标位置
            m_CheckIcon.Clear();

            m_RoundScore = 0;
            m_CheckScore = 0;
            isBonus = false;

            // Works on a copy, so turning rainbows into wilds leaves the board stored in
            // m_GameData unchanged.
            int[] tempNowGrids = new int[24];//临时存储当前回合对应的图标索引
            bool[] explodeMap = new bool[24];//临时存储当前回合的消除图标映射

            for (index_i = 0; index_i < 24; index_i++)
            {
                tempNowGrids[index_i] = _NowGrids[index_i];
            }

            if (AnalyzeRoundCount == 0)//只处理第一次获取的图块信息
            {
                CheckBonus(tempNowGrids);
            }

            if (CheckRainBowWild(tempNowGrids))
            {
                // Sets the rainbows and their targets to wild 8: 3*count entries in the first case
                // and count+eligible entries in the second. Randomly picked positions appended
                // after them are not read here.
                if (m_tempRainBowWild[ComboCount][2] >= m_tempRainBowWild[ComboCount][1] * 2)
                {
                    for (index_i = 0; index_i < (m_tempRainBowWild[ComboCount][1] + m_tempRainBowWild[ComboCount][1] * 2); index_i++)
                    {
                        tempNowGrids[m_tempRainBowWild[ComboCount][3 + index_i]] = 8; //改变指定的彩虹ICON为WILD图标
                    }
                }
                else
                {
                    for (index_i = 0; index_i < (m_tempRainBowWild[ComboCount][1] + m_tempRainBowWild[ComboCount][2]); index_i++)
                    {
                        tempNowGrids[m_tempRainBowWild[ComboCount][3 + index_i]] = 8;
                    }
                }
            }

            for (index_i = 0; index_i < 4; index_i++)
            {
                // Candidate icons come from the first column (cells 0–3), excluding bonus icon 10.
                // A wild 8 there becomes a candidate that scores 0.
                if (!m_CheckIcon.Contains(tempNowGrids[index_i]) && tempNowGrids[index_i] != 10)
                {
                    m_CheckIcon.Add(tempNowGrids[index_i]);
                }
            }

            //对每一种ICON 查看是否有对应的连线
            for (index_w = 0; index_w < m_CheckIcon.Count; index_w++)
            {
                m_ScoreTimes = 1;
                m_GoalNum = 0;//记录命中的倍数（有几列存在）
                List<long> tempWinIconData = new List<long>();
                tempWinIconData.Add(m_CheckIcon[index_w]);//icon 
                for (index_i = 0; index_i < 6; index_i++)
                {
                    m_TempTimes = 0;
                    for (index_k = 0; index_k < 4; index_k++)
                    {
                        if (tempNowGrids[index_i * 4 + index_k] == m_CheckIcon[index_w] || tempNowGrids[index_i * 4 + index_k] == 8)
                        {
                            tempWinIconData.Add(index_i * 4 + index_k);

                            // Increments only once per column, so the low bit means "this column
                            // matched".
                            if ((m_GoalNum & 1) == 0)
                            {
                                m_GoalNum++;
                            }
                            m_TempTimes++;
                        }
                    }

                    // A column with no match ends the line. index_i then equals the number of
                    // matched columns, or 6 if every column matched.
                    if ((m_GoalNum & 1) == 0)
                    {
                        break;
                    }

                    // Three matched columns trace as 1→2, 3→6, 7→14, and a fourth gives 30, so a
                    // value of 14 or more means at least three consecutive columns from the left.
                    m_GoalNum <<= 1;
                    m_ScoreTimes *= m_TempTimes;
                }

                if (m_GoalNum >= 14)
                {
                    // Example: icon 3 matching counts 1, 2 and 1 in columns 0–2 gives 2 * 12 *
                    // betMoney.
                    m_RoundScore = m_ScoreTimes * getLineMoney(m_CheckIcon[index_w], (int)(index_i));

                    // The win entry layout is [icon, column count, score, positions...], so
                    // positions start at index 3.
                    tempWinIconData.Insert(1, index_i);
                    tempWinIconData.Insert(2, m_RoundScore);

                    m_CheckScore += m_RoundScore;
                    iTotalMoney += m_RoundScore;

                    for (index_i = 3; index_i < tempWinIconData.Count; index_i++)
                    {
                        explodeMap[(int)(tempWinIconData[index_i])] = true;
                    }

                    m_WinIconData.Add(tempWinIconData);
                }
            }

            if (AnalyzeRoundCount == 0 && isBonus)//只处理第一次获取的图块信息
            {
                for (index_i = 0; index_i < m_BonusData[ComboCount][0]; index_i++)
                {
                    // In round 0 the bonus cells explode along with any line cells.
                    explodeMap[m_BonusData[ComboCount][1 + index_i]] = true;
                }
            }

            // A zero-score line marks cells but does not trigger a refill unless a bonus is also
            // present.
            if (m_CheckScore > 0 || isBonus)
            {
                for (index_i = 0; index_i < 6; index_i++)
                {
                    for (index_k = 0; index_k < 4; index_k++)
                    {
                        if (explodeMap[(int)(index_i * 4 + index_k)])
                        {
                            m_FillIcons[index_i * 4 + index_k] = -1;
                        }
                        else
                        {
                            m_FillIcons[index_i * 4 + index_k] = tempNowGrids[index_i * 4 + index_k];
                        }
                    }
                }

                int[] tempIcons = new int[24];
                for (index_i = 0; index_i < 24; index_i++)
                {
                    // Fills the cleared cells in index order, in place, with the next values from
                    // m_FillGrids; the remaining cells do not move.
                    if (m_FillIcons[index_i] == -1)
                    {
                        tempIcons[index_i] = m_FillGrids[m_FillIndex];
                        m_FillIndex++;
                    }
                    else
                    {
                        tempIcons[index_i] = m_FillIcons[index_i];
                    }
                }
                
                // Stores the new board, this cascade's map and its score, keeping the three lists
                // aligned.
                m_GameData[AnalyzeRoundCount].Add(tempIcons);

                m_GameExplodeMap[AnalyzeRoundCount].Add(explodeMap);

                m_ComboWinScore[AnalyzeRoundCount].Add(m_CheckScore);

                ComboCount++;
                // Recursion depth grows with the total number of cascades and rounds in the
                // packet.
                GetLine(tempIcons);
            }
            else
            {
                // A board with no win ends the round, and its rainbow entry is already part of the
                // list stored here.
                m_RainBowWild.Add(m_tempRainBowWild);

                AnalyzeRoundCount++;
                if (AnalyzeRoundCount < m_GameData.Count)
                {
                    m_tempRainBowWild = new List<List<int>>();
                    ComboCount = 0;
                    GetLine(m_GameData[AnalyzeRoundCount][0]);
                }
                else
                {
                    // Runs only after the last round has been analyzed.
                    EndAnalyzeData();
                }
            }
        }
        /// <summary>
        /// 回调函数部分
        /// </summary>
        private void EndAnalyzeData()
		{
			if (m_CallBack != null)
			{
				m_CallBack();
			}
		}
        /*------------------------分割线------------------------------*/
    }
    /*--------------------类定义结束--------------------*/
}
