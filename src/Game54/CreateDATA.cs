/*
 * Builds one complete spin result on the client and delivers it to GameMain as a single byte
 * packet. Create resets the shared fields and builds a reel list for the chosen mode. PacketTrans
 * packs that list into nibbles, and CheckGameData scores lines across six reels of one to seven
 * icons, multiplying together the match counts of each reel. Icon 11 awards free rounds:
 * CreateFreeGame builds those rounds and calls CheckGameData again. Exactly three icon 12 entries
 * in the first round start a recursive bonus-board loop (CheckBonusGrid, CheckBonusGameOver,
 * GetSkillAttack, GotoReverseBonusGame) that appends ints to m_BonusGameData. All results build up
 * in fields such as iTotalMoney and the byte lists, and CreateAllGameOver sends the packet once
 * the last round ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game54
{
    /// <summary>
    /// The methods pass results mainly through fields rather than return values, and each spin runs
    /// start to finish inside one Create call. Calling a private method on its own would read lists
    /// left over from an earlier spin, or null lists if Create has never run.
    /// </summary>
    public class CreateDATA : MonoBehaviour
    {
        /// <summary>
        /// Receives the finished byte array through RcvGameDataStart in CreateAllGameOver. That is
        /// the only outgoing call, so the reference must be set before any spin reaches its last
        /// round.
        /// </summary>
        public GameMain m_GameMain; // Inspector拖

        /// <summary>
        /// Selects how Create fills the reel list. Mode 1 draws random reels, while 2, 3, 4 and 44
        /// push fixed sequences. The value persists between calls, but Create overwrites it every
        /// time.
        /// </summary>
        private int iMode = 1;

        /// <summary> 基本下注額 </summary>
        private int betMoney;      //  紀錄下注金額
        
        /// <summary>
        /// Running total of every win in this spin: line wins from each round, bonus cluster wins,
        /// lion sweeps and skill-attack picks. Only Create resets it, and CreateAllGameOver writes
        /// it twice as four big-endian bytes.
        /// </summary>
        private int iTotalMoney;

        /// <summary>
        /// Icon of the cell that starts the cluster being flood-filled in CheckBonusGrid.
        /// GridCheck, reached through CheckNowNeighbor, compares against it when the cell being
        /// expanded holds 999, so it must not change until the queue is empty.
        /// </summary>
        private int MainIcon = -1;      // 用於 bonus Check, 主角圖標

        /// <summary> 回合數 </summary>
        private int m_GameRound;

        /// <summary> Free Game 次數 </summary>
        private int m_FreeGame;

        /// <summary> 數據 byte 暫存用 </summary>
        private int ByteTemp;

        /// <summary> 假資料組合 </summary>
        private List<byte> m_FakeDataTemp;

        /// <summary> Slot Game 數據 </summary>
        private List<byte> m_SlotGameRoundData;

        /// <summary> Bonus Game 數據 </summary>
        private List<byte> m_BonusGameRoundData;

        /// <summary> Bonus Game 狀態管理 </summary>
        private int BonusGameState;

        /// <summary> MagicValue </summary>
        private int BonusGameMagicValue;

        /// <summary> 送回前台的數據 List </summary>
        private List<int> m_BonusGameData;

        /// <summary> 爆炸 ICON 數量 </summary>
        private int BoomCount_Bonus;

        /// <summary> Bonus 分數 </summary>
        private int BonusScore;

        /// <summary> Bonus Game 盤面資訊 </summary>
        private List<int> m_BonusGame_Grid;  // 放圖(主盤面)

        /// <summary> 爆炸連鎖 </summary>
        private List<int> m_BonusGame_Boom;

        /// <summary>  獅子 特殊Icon 分數計算 </summary>
        private List<int> m_BonusGame_BoomIcon_Lion;

        /// <summary> 水晶球記錄 </summary>
        private List<int> m_BonusGame_CrystalBall;

        /// <summary> 獅子 Attack 位置 </summary>
        private List<int> m_BonusGame_Sword_Lion;

        /// <summary> 老鼠 Attack 位置 </summary>
        private List<int> m_BonusGame_Sword_Mouse;

        /// <summary> 連鎖爆炸 </summary>
        private List<int> IconBoomList;

        /// <summary> 連鎖爆炸等待確認 </summary>
        private List<int> WaitForCheckList;

        /// <summary> 轉骰子 </summary>
        private List<int> m_tempBonusGame_Grid;

        /// <summary> 可轉骰子次數 </summary>
        public int GetReverseTime;


        /// <summary>
        /// 產生總數據包
        /// </summary>
        private void CreateAllGameOver()
        {
            // 計算中獎的金額總和 (不管是免費遊戲還是一般遊戲)
            m_FakeDataTemp.Add((byte)(iTotalMoney / (256 * 256 * 256)));
            // Together with the line above, this writes iTotalMoney as four big-endian bytes, most
            // significant first. For a total of 300 the bytes are 0, 0, 1, 44, since 300 = 1×256 +
            // 44.
            m_FakeDataTemp.Add((byte)((iTotalMoney / (256 * 256)) % 256));
            m_FakeDataTemp.Add((byte)((iTotalMoney / 256) % 256));
            m_FakeDataTemp.Add((byte)(iTotalMoney % 256));

            /** Client端要按下按鈕才切換場景 用假包裹去判斷是否重骰 */
            m_FakeDataTemp.Add((byte)(iTotalMoney / (256 * 256 * 256)));
            // The same four bytes are written a second time, so the packet holds the total twice
            // in a row right after its leading 20 and before any reel data.
            m_FakeDataTemp.Add((byte)((iTotalMoney / (256 * 256)) % 256));
            m_FakeDataTemp.Add((byte)((iTotalMoney / 256) % 256));
            m_FakeDataTemp.Add((byte)(iTotalMoney % 256));

            // Slot Game 數據
            for (int i = 0; i < m_SlotGameRoundData.Count; i++)
            {
                // The slot section holds the first round's packed nibbles, then a single 255 if
                // free rounds were awarded, then the packed icons of each free round back to back,
                // with no separator between free rounds.
                m_FakeDataTemp.Add(m_SlotGameRoundData[i]);
            }

            // BonusGame 數據
            if (m_BonusGameRoundData.Count > 0)
            {
                // A 254 byte opens the bonus section. m_BonusGameRoundData is filled only in
                // CheckBonusGameOver's final branch, so a packet without 254 carries no bonus.
                m_FakeDataTemp.Add(254);
                for (int i = 0; i < m_BonusGameRoundData.Count; i++)
                {
                    m_FakeDataTemp.Add(m_BonusGameRoundData[i]);
                }
            }

            // 送 回前台
            byte[] readByteList = m_FakeDataTemp.ToArray();
            // Final layout: 20, total (4 bytes), total again (4 bytes), slot bytes, then
            // optionally 254 and bonus bytes. This runs from the last CheckGameData round, which
            // is still inside the original Create call.
            m_GameMain.RcvGameDataStart(readByteList);
        }

        /// <summary>
        /// 將 INT 數字陣列轉換 BYTE ＊
        /// </summary>
        private void PacketTrans(List<int> _PacketData, string _TransState)
        {
            // For "SlotGame", every two values share one byte: the even-indexed value goes in the
            // high nibble and the next value in the low nibble. This needs every value to be
            // 0..15, which holds for the sizes 1..7 and icons 0..12 built here. Example: [3,1,2]
            // gives 0x31 = 49, then 0x2F = 47 because the odd tail is padded.
            if (_TransState == "SlotGame")
            {
                for (int i = 0; i < _PacketData.Count; i++)
                {
                    if (i % 2 == 0)
                    {
                        // Assigning rather than adding starts each byte fresh; ByteTemp is a field
                        // shared by every call, and it is reset to 0 after each completed byte.
                        ByteTemp = _PacketData[i] << 4;
                    }
                    else
                    {
                        ByteTemp += _PacketData[i];
                        m_SlotGameRoundData.Add((byte)ByteTemp);
                        ByteTemp = 0;
                    }
                } 

                // With an odd count, the last value is still sitting alone in ByteTemp. Adding 15
                // fills its low nibble, so the byte is emitted instead of lost.
                if (_PacketData.Count % 2 == 1)
                {
                    ByteTemp += 15;
                    m_SlotGameRoundData.Add((byte)ByteTemp);
                    ByteTemp = 0;
                }

            }
            else if (_TransState == "BonusGame")
            {
                for (int i = 0; i < _PacketData.Count; i++)
                {
                    // For "BonusGame", each int becomes one byte holding its low 8 bits. Every
                    // value this class appends to m_BonusGameData lies between 0 and 55 (states,
                    // icons, counts and bar*10+cell codes), so none of them change.
                    m_BonusGameRoundData.Add((byte)_PacketData[i]);
                }
            }
        }

        /// <summary>
        /// _mode 生圖模式（正確程式不需要傳）
        /// 生成主要圖標數據
        /// </summary>
        public void Create(int _mode, long _totalBet)
        {
            // Entry point for one spin. After this reset, the whole chain (bonus, free rounds and
            // the packet send) runs to completion before this method returns. betMoney comes from
            // integer division, so 2500 gives 25, 199 gives 1, and anything under 100 gives 0,
            // which makes every win zero.
            iMode = _mode;
            betMoney = (int)(_totalBet / 100);

            // The total must start at zero here, because every later scoring step only adds to it.
            iTotalMoney = 0;

            // 假資料區 byte List
            m_FakeDataTemp = new List<byte>();
            // Common
            m_FakeDataTemp.Add(20);     // BYTE 20 送前台換頁

            // Slot Game 區
            m_SlotGameRoundData = new List<byte>(); // Icon 數據 ::暫存::

            // Bonus Game 區
            m_BonusGameRoundData = new List<byte>();      //   數據 ::暫存::

            // m_GameRound 1 marks the base round: CheckGameData checks for a bonus only then, and
            // CheckFreeGame applies its three-icon threshold only then. m_FreeGame counts the free
            // rounds awarded so far.
            m_GameRound = 1;
            m_FreeGame = 0;

            // 中獎列陣
            List<int> slotGame = new List<int>();

            // In mode 1, each reel is written as its size followed by that many values. The loop
            // below draws six such reels.
            if (iMode == 1)
            {
                // 抽數值
                // 數量
                int RandomNum = UnityEngine.Random.Range(0, 20);

                // Range(0,20) yields 0..19, which splits into tiers: 0–15 becomes tier 0 (16 in
                // 20), 16–17 tier 1, and 18–19 tier 2. Tier 0 draws only icons 0..9, so no
                // free-round or bonus icon can appear in that base round.
                if (RandomNum <= 15) { RandomNum = 0;}
                else if (RandomNum > 15 && RandomNum <= 17) { RandomNum = 1; }
                else if (RandomNum > 17 && RandomNum <= 19) { RandomNum = 2; }

                int IconLimit = -1;
                int byteData = -1;

                int iconData = 1;
                // oneNum counts icon-12 entries placed across all reels in tier 2. iconData holds
                // the random value written for a single-icon reel.
                int oneNum = 0;
                for (int j = 0; j < 6; j++)           // 條
                {
                    List<int> haveData = new List<int>();
                    int tempCompareNum = 0;
                    // Range(1,8) gives a reel size of 1..7. The size is pushed before the reel's
                    // values, so every reel in slotGame begins with its own length.
                    IconLimit = UnityEngine.Random.Range(1, 8);
                    slotGame.Add(IconLimit);

                    for (int k = 0; k < IconLimit; k++)       // 圖標
                    {
                        if (IconLimit == 1)
                        {
                            // For a one-icon reel, 10 here only feeds the grouping step. The value
                            // actually written comes from the draw in the output loop below.
                            byteData = 10;
                        }
                        else if (RandomNum == 0)
                        {
                            byteData = UnityEngine.Random.Range(0, 10);
                        }
                        else if (RandomNum == 1)
                        {
                            // Range(0,21) gives 0..20. Draws of 10..19 are redrawn as 0..9, so
                            // only a draw of 20 (1 in 21) becomes icon 11, and any number of them
                            // can appear.
                            byteData = UnityEngine.Random.Range(0, 21);

                            // 10~19 代表極少數爲 Wild
                            if (byteData >= 10 && byteData <= 19)
                            {
                                byteData = UnityEngine.Random.Range(0, 10);
                            }
                            //20 代表 Wild 一個
                            else if (byteData == 20)
                            {
                                byteData = 11;
                            }

                        }
                        else if (RandomNum == 2)
                        {
                            // In tier 2 a reel may hold at most one icon 12. Until one is placed,
                            // draws work as in tier 1 but 20 maps to 12; once tempCompareNum is
                            // set, the rest of the reel draws plain 0..9.
                            if (tempCompareNum == 0)
                            {
                                byteData = UnityEngine.Random.Range(0, 21);

                                // 10~19 代表極少數爲 Wild
                                if (byteData >= 10 && byteData <= 19)
                                {
                                    byteData = UnityEngine.Random.Range(0, 10);
                                }
                                //20 代表 Wild 一個
                                else if (byteData == 20)
                                {
                                    byteData = 12;
                                }

                                if (byteData == 12)
                                {
                                    // This caps tier 2 at three icon-12 entries for the whole
                                    // spin; a fourth draw of 12 is replaced by 0..9.
                                    // CheckBonusGame requires exactly three.
                                    if (oneNum < 3)
                                    {
                                        ++tempCompareNum;
                                        ++oneNum;
                                    }
                                    else
                                    {
                                        byteData = UnityEngine.Random.Range(0, 10);
                                    }
                                }
                            }
                            else
                            {
                                byteData = UnityEngine.Random.Range(0, 10);
                            }
                        }

                        // 判斷下一個值的排列
                        if (haveData.Contains(byteData) == false)
                        {
                            haveData.Add(byteData);
                        }
                        else
                        {
                            // A repeated value is inserted in front of its first copy, so equal
                            // values end up next to each other. Example: draws 3,5,3,7,5 build
                            // [3], [3,5], [3,3,5], [3,3,5,7], [3,3,5,5,7].
                            int insertAt = 0;
                            for (insertAt = 0; insertAt < haveData.Count; insertAt++)
                            {
                                if (haveData[insertAt] == byteData)
                                {
                                    break;
                                }
                            }
                            // The scan always finds a match, because this branch runs only when
                            // haveData already contains the value.
                            haveData.Insert(insertAt, byteData);
                        }

                    }
                    for (int m = 0; m < haveData.Count; m++)
                    {
                        if (IconLimit == 1)
                        {
                            // A one-icon reel writes a random 0..6 instead of the 10. After
                            // packing, Create inserts a 10 in front of it, and CheckGameData reads
                            // this value plus one (1..7) as that reel's multiplier.
                            iconData = UnityEngine.Random.Range(0, 7);
                            slotGame.Add(iconData);
                        }
                        else
                        {
                            slotGame.Add(haveData[m]);
                        }
                    }
                } // 產生組合值
            }
            else if (iMode == 2)
            {
                // Mode 2 gives six reels: [1: 5], [7: 3,3,3,4,3,3,3], [1: 5], [7: 1,1,1,4,1,1,1],
                // [7: 3,3,3,4,3,3,3], [7: 1,1,1,11,11,11,1]. The three 11s award three free rounds
                // in CheckFreeGame.
                slotGame.Add(1);
                slotGame.Add(5);
                slotGame.Add(7);

                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(4);
                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(3);

                slotGame.Add(1);
                slotGame.Add(5);
                slotGame.Add(7);

                slotGame.Add(1);
                slotGame.Add(1);
                slotGame.Add(1);
                slotGame.Add(4);
                slotGame.Add(1);
                slotGame.Add(1);
                slotGame.Add(1);

                slotGame.Add(7);
                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(4);
                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(3);

                slotGame.Add(7);
                slotGame.Add(1);
                slotGame.Add(1);
                slotGame.Add(1);

                slotGame.Add(11);
                slotGame.Add(11);
                slotGame.Add(11);

                slotGame.Add(1);
            }
            else if (iMode == 3)
            {
                // Mode 3 has the same shape as mode 2, but reels four, five and six each carry one
                // 12 instead of the 11s. Exactly three 12s meet CheckBonusGame's test, so this
                // sequence always enters the bonus.
                slotGame.Add(1);
                slotGame.Add(5);
                slotGame.Add(7);

                slotGame.Add(3); 
                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(4);
                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(3);
                

                slotGame.Add(1);
                slotGame.Add(5);
                slotGame.Add(7);

                slotGame.Add(1);
                slotGame.Add(1);
                slotGame.Add(1);
                slotGame.Add(4);
                slotGame.Add(1);
                slotGame.Add(12);
                slotGame.Add(1);
                
                slotGame.Add(7);
                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(3);
                slotGame.Add(4);
                slotGame.Add(12);
                slotGame.Add(3);
                slotGame.Add(3);


                slotGame.Add(7);
                slotGame.Add(1);
                slotGame.Add(1);
                slotGame.Add(1);
                slotGame.Add(12);  
                slotGame.Add(1);   
                slotGame.Add(1);  
                slotGame.Add(1);
            }
            else if (iMode == 4)
            {
                // Mode 4's first reel holds 8,6,3,9,0,9,9 and the other five reels are all icon 7.
                // No first-reel icon reappears on reel two, so every line stops after one reel and
                // nothing pays.
                slotGame.Add(7);
                slotGame.Add(8);
                slotGame.Add(6);
                slotGame.Add(3);
                slotGame.Add(9);
                slotGame.Add(0);
                slotGame.Add(9);
                slotGame.Add(9);

                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);

                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);

                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);

                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);

                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
                slotGame.Add(7);
            }
            else if (iMode == 44)
            {
                // Mode 44 starts with a one-icon reel (multiplier value 0), so scoring takes the
                // 10 path. It holds far more than three 12s, so CheckBonusGame does not start a
                // bonus. Traced, the p=1 line on icon 5 spans four reels with multiplier 1×5×1×3 =
                // 15 and pays 15 × 4 × betMoney.
                slotGame.Add(1);
                slotGame.Add(0);
                slotGame.Add(7);
                slotGame.Add(10);
                slotGame.Add(10);

                slotGame.Add(5);
                slotGame.Add(5);
                slotGame.Add(5);
                slotGame.Add(5);
                slotGame.Add(5);

                slotGame.Add(7);
                slotGame.Add(10);

                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);

                slotGame.Add(7);
                slotGame.Add(5);
                slotGame.Add(5);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);

                slotGame.Add(10);
                slotGame.Add(7);

                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);

                slotGame.Add(7);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
                slotGame.Add(12);
            }

            // Packing happens before the 10s are inserted, so the packet carries only reel sizes
            // and drawn values. From here on, slotGame is changed in place.
            PacketTrans(slotGame, "SlotGame"); // SlotGame 數組 轉換 BYTE ＊

            // 資料轉換遊戲 Byte 位元組資料 , 空戶1 , 線型
            for (int key = 0; key < slotGame.Count; key++)
            {
                // The loop jumps key past each reel using its size. Example: [1,4,3,a,b,c] becomes
                // [1,10,4,3,a,b,c]: the inserted 10 sits at offset 1 and the drawn value moves to
                // offset 2, and the extra key += 1 skips that value.
                int lineNumber = slotGame[key];
                key += lineNumber;

                if (lineNumber==1)
                {
                    slotGame.Insert(key, 10);
                    key += 1;
                }
            }

            // 檢查是否連線
            CheckGameData(slotGame);
        }

        /// <summary>
        /// 判斷中獎基本功能方法
        /// </summary>
        /// <param name="_slotGame"></param>
        private void CheckGameData(List<int> _slotGame)
        {
            // 檢查有沒有 FreeGame 加成數
            if (m_GameRound == 1)
            {
                // Bonus Game
                CheckBonusGame(_slotGame); 
            }

            // CheckBonusGame, run just above only in round 1, plays the whole bonus recursively
            // and adds its winnings before the free-round count or any line is evaluated.
            // CheckFreeGame runs every round, and in later rounds it can extend the chain.
            CheckFreeGame(_slotGame);

            
            // 將每條線檢查的 byte 數字記錄
            List<int> slotOfByte = new List<int>();

            // slotOfByte collects the start index of each reel. A one-icon reel takes three
            // entries (size, 10, multiplier), hence the extra step. Example: [1,10,4,3,a,b,c]
            // gives starts 0 and 3.
            int slotOfByteLocation = 0;
            while (slotOfByteLocation < _slotGame.Count)
            {
                slotOfByte.Add(slotOfByteLocation);
                int record = _slotGame[slotOfByte[slotOfByte.Count - 1]];
                slotOfByteLocation += record;
                if (record == 1)
                {
                    slotOfByteLocation += 1;
                }
                slotOfByteLocation += 1;
            } // 找不重複的圖標


            // 遊戲最終結果
            List<List<int>> gameResult = new List<List<int>>();
            // 第一次找的不重複圖標
            List<int> firstLineIcon = new List<int>();
            // A first reel of one icon contains only the inserted 10, so the candidate list is
            // just 10 and scoring takes the 10 path.
            if (_slotGame[0] == 1)
            {
                firstLineIcon.Add(10);
            }
            else
            {
                // Otherwise the candidates are the distinct values below 11 on reel one. That can
                // include 10, since free rounds draw 0..10 for every slot; 11 and 12 never start a
                // line.
                int slotOfIcon = _slotGame[slotOfByte[0]];
                // 這行看到第幾個是 Icon
                for (int j = 1; j < 1 + slotOfIcon; j++)
                {
                    // 這行裡面的圖標 chk
                    if (firstLineIcon.Contains(_slotGame[slotOfByte[0] + j]) == false)
                    {
                        // 除了 WILD
                        if (_slotGame[slotOfByte[0] + j] < 11)
                        {
                            firstLineIcon.Add(_slotGame[slotOfByte[0] + j]);
                        }
                    };
                }
            }
             
            // 產生一條線
            for (int iconChk = 0; iconChk < firstLineIcon.Count; iconChk++)
            {
                // scoreMultiple is the product of per-reel match counts along the line, and it
                // multiplies the table amount from GetLineMoney.
                int scoreMultiple = 1;

                // WILD 的中獎，直接抓前五
                if (firstLineIcon[iconChk] == 10)
                {
                    int sameIconCountTemp = 0;
                    int pairNum = 0;

                    // This counts how many leading reels contain a 10, stopping at the first reel
                    // without one, so the prefix length can be read back with GetLineCount.
                    for (int i = 0; i < slotOfByte.Count; i++)
                    {
                        // 下條線的數量
                        int slotOfIcon = _slotGame[slotOfByte[i]];

                        // j 是這行的圖標數量
                        for (int j = 1; j < slotOfIcon + 1; j++)
                        {
                            // 這行裡面的圖標 chk
                            if (_slotGame[slotOfByte[i] + j] == 10 && pairNum % 2 == 0)
                            {
                                // The even test sets the low bit only once per reel, so several
                                // 10s on one reel still count as a single matching reel.
                                ++pairNum;
                            }
                        }

                        if (pairNum % 2 == 0)
                        {
                            break;
                        }
                        // Shifting after each matching reel makes pairNum 2^(k+1)−2 after k reels:
                        // 2, 6, 14, 30, 62, 126. A reel with no match leaves the value even, which
                        // ends the loop.
                        pairNum <<= 1;
                    }

                    sameIconCountTemp = GetLineCount(pairNum);
                    // p below indexes slotOfByte[p], which has six entries (0..5). If all six
                    // reels contain 10, capping at 5 keeps p in range.
                    if (sameIconCountTemp >= 6) { sameIconCountTemp = 5; }

                    // For each p, reels 0..p−1 serve as a prefix of 10s and reel p supplies the
                    // real icon that the line is scored on.
                    for (int p = 1; p < sameIconCountTemp + 1; p++)
                    {
                        List<int> sameIconTemp = new List<int>();

                        // 一條線產生的結合可能
                        for (int j = 1; j < _slotGame[slotOfByte[p]] + 1; j++)
                        {
                            // Only values below 10 can anchor a line, so 10, 11 and 12 on reel p
                            // are skipped.
                            if (_slotGame[slotOfByte[p] + j] < 10)
                            {
                                // 這行裡面的圖標 chk
                                if (sameIconTemp.Contains(_slotGame[slotOfByte[p] + j]) == false)
                                {
                                    // 不在裡面將存入
                                    sameIconTemp.Add(_slotGame[slotOfByte[p] + j]);
                                }
                            }
                        }

                        for (int icon = 0; icon < sameIconTemp.Count; icon++)
                        {
                            // 計算倍率
                            scoreMultiple = 1;

                            // 清空
                            pairNum = 0;

                            // 暫時記錄
                            List<int> lineTemp = new List<int>();
                            lineTemp.Add(sameIconTemp[icon]);

                            // 前面的 WILD
                            for (int i = 0; i < p; i++)
                            {
                                int scoreTempChk = 0;

                                // 下條線的數量
                                int slotOfIcon = _slotGame[slotOfByte[i]];

                                lineTemp.Add(_slotGame[slotOfByte[i]]);

                                // Each reel's entry in lineTemp is its size, then a match count
                                // inserted at recordIndex once the reel is scanned, then the
                                // 1-based positions that matched. Example: size 7 with matches at
                                // 2 and 5 adds 7, 2, 2, 5.
                                int recordIndex = lineTemp.Count;
                                int recordNum = 0; // 爲了紀錄數量

                                // j 是這行的圖標數量
                                for (int j = 1; j < slotOfIcon + 1; j++)
                                {
                                    // 這行裡面的圖標 chk
                                    if (_slotGame[slotOfByte[i] + j] == 10)
                                    {
                                        recordNum++;
                                        lineTemp.Add(j);
                                        if (pairNum % 2 == 0) { ++pairNum; }

                                        if (_slotGame[slotOfByte[i]] == 1)
                                        {
                                            // On a one-icon reel, j is 1, so this reads offset 2,
                                            // the stored 0..6 value, and makes it a multiplier of
                                            // 1..7 instead of a match count of 1.
                                            scoreTempChk = _slotGame[slotOfByte[i] + j + 1] + 1;
                                        }
                                        else
                                        {
                                            ++scoreTempChk;
                                        }
                                    }
                                }

                                if (pairNum % 2 == 0)
                                {
                                    break;
                                }
                                else
                                {
                                    lineTemp.Insert(recordIndex, recordNum);
                                    pairNum <<= 1;
                                    scoreMultiple *= scoreTempChk;
                                }
                            }

                            // 接續的圖標
                            for (int i = p; i < slotOfByte.Count; i++)
                            {
                                int scoreTempChk = 0;

                                // 下條線的數量
                                int slotOfIcon = _slotGame[slotOfByte[i]];

                                lineTemp.Add(_slotGame[slotOfByte[i]]);

                                int recordIndex = lineTemp.Count;
                                int recordNum = 0; // 爲了紀錄數量

                                // j 是這行的圖標數量
                                for (int j = 1; j < slotOfIcon + 1; j++)
                                {
                                    // 這行裡面的圖標 chk
                                    if (_slotGame[slotOfByte[i] + j] == sameIconTemp[icon] ||
                                          ((i != p) && _slotGame[slotOfByte[i] + j] == 10))
                                    {
                                        recordNum++;
                                        lineTemp.Add(j);
                                        if (pairNum % 2 == 0) { ++pairNum; }

                                        if (_slotGame[slotOfByte[i]] == 1)
                                        {
                                            scoreTempChk = _slotGame[slotOfByte[i] + j + 1] + 1;
                                        }
                                        else
                                        {
                                            ++scoreTempChk;
                                        }
                                    }
                                }

                                if (pairNum % 2 == 0)
                                {
                                    // A reel that ends the line matched nothing, so its size entry
                                    // is removed and lineTemp lists only matched reels.
                                    if (scoreTempChk == 0) { lineTemp.RemoveAt(lineTemp.Count - 1); }

                                    break;
                                }
                                else
                                {
                                    lineTemp.Insert(recordIndex, recordNum);
                                    pairNum <<= 1;
                                    scoreMultiple *= scoreTempChk;
                                }
                            }

                            // 有效組合呈現
                            if (pairNum >= 6)
                            {
                                // Icon 0 pays from two reels (pairNum 6); every other icon needs
                                // three (pairNum 14). This matches GetLineMoney, which gives icon
                                // 0 a two-reel amount and nothing for other icons at two.
                                if (sameIconTemp[icon] == 0 || pairNum >= 14)
                                {
                                    // 最後存
                                    int moneyTemp = scoreMultiple * GetLineMoney(sameIconTemp[icon], GetLineCount(pairNum));
                                    // The inserts move the header to the front, giving [icon,
                                    // reels matched, money, multiplier, then the per-reel
                                    // entries].
                                    lineTemp.Insert(1, GetLineCount(pairNum));
                                    lineTemp.Insert(2, moneyTemp);
                                    lineTemp.Insert(3, scoreMultiple);

                                    // 加總總共中獎金額
                                    iTotalMoney += moneyTemp;

                                    // 加入中獎行列
                                    gameResult.Add(lineTemp);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // 清空
                    int pairNum = 0;

                    // 計算倍率
                    scoreMultiple = 1;

                    // 暫時記錄
                    List<int> lineTemp = new List<int>();
                    // In this path reel one must hold the icon itself, since 10 only substitutes
                    // when i is not 0. The pairNum and lineTemp rules are the same as in the 10
                    // path.
                    lineTemp.Add(firstLineIcon[iconChk]);

                    for (int i = 0; i < slotOfByte.Count; i++)
                    {
                        // 紀錄
                        int scoreTempChk = 0;

                        // 下條線的數量
                        int slotOfIcon = _slotGame[slotOfByte[i]];

                        lineTemp.Add(_slotGame[slotOfByte[i]]);

                        int recordIndex = lineTemp.Count;
                        int recordNum = 0; // 爲了紀錄數量

                        // 詳情
                        // j 是這行的圖標數量
                        for (int j = 1; j < slotOfIcon + 1; j++)
                        {
                            // 這行裡面的圖標 chk
                            if (_slotGame[slotOfByte[i] + j] == firstLineIcon[iconChk] ||
                                  ((i != 0) && _slotGame[slotOfByte[i] + j] == 10))
                            {
                                recordNum++;
                                lineTemp.Add(j);
                                if (pairNum % 2 == 0) { ++pairNum; }

                                if (_slotGame[slotOfByte[i]] == 1)
                                {
                                    // One-icon reels hold only 10, so from reel two on they always
                                    // match and multiply by their stored value plus one. Example:
                                    // reel one has icon 3 twice, reel two is single with value 4,
                                    // reel three has one 3, reel four has none. That gives pairNum
                                    // 14 (three reels), multiplier 2×5×1 = 10, and pays 10 × 2 ×
                                    // betMoney.
                                    scoreTempChk = _slotGame[slotOfByte[i] + j + 1] + 1;
                                }
                                else
                                {
                                    ++scoreTempChk;
                                }
                            }
                        }

                        if (pairNum % 2 == 0)
                        {
                            if (scoreTempChk == 0) { lineTemp.RemoveAt(lineTemp.Count - 1); }

                            break;
                        }
                        else
                        {
                            lineTemp.Insert(recordIndex, recordNum);
                            pairNum <<= 1;
                            scoreMultiple *= scoreTempChk;
                        }
                    }

                    // 條數 (一個線至少6)  有效組合呈現
                    if (pairNum >= 6)
                    {

                        // Same payout rule as the 10 path: icon 0 needs at least two reels, other
                        // icons at least three.
                        if (firstLineIcon[iconChk] == 0 || pairNum >= 14)
                        {
                            // 最後存
                            int moneyTemp = scoreMultiple * GetLineMoney(firstLineIcon[iconChk], GetLineCount(pairNum));
                            lineTemp.Insert(1, GetLineCount(pairNum));
                            lineTemp.Insert(2, moneyTemp);
                            lineTemp.Insert(3, scoreMultiple);


                            // 加總總共中獎金額
                            iTotalMoney += moneyTemp;

                            // 加入中獎行列
                            gameResult.Add(lineTemp);
                        }
                    }
                }
            }
            
            // 放結局
            if (m_GameRound - 1 < m_FreeGame)
            {
                // A 255 is written after the first round's data only when free rounds follow.
                // Example: m_FreeGame 3 after round 1 runs rounds 2, 3 and 4, and 3 < 3 then
                // fails, so the packet is sent.
                if (m_GameRound == 1)
                {
                    m_SlotGameRoundData.Add(255);
                }
                ++m_GameRound;

                CreateFreeGame();
            }
            else
            {
                // The last round, base or free, sends the packet, so this runs exactly once per
                // Create call.
                CreateAllGameOver();
            }


        }

        /// <summary>
        /// 公式計算
        /// </summary>
        private int GetLineMoney(int IconIndex, int Value)
        {
            // Value is the number of reels matched. Icon 0 pays for 2..6 reels, icons 1..9 for
            // 3..6, and any other icon or count returns 0. Example: betMoney 25, icon 0 on two
            // reels gives 75.
            int moneyTemp = 0;

            // 公式: 下面階段數值 * _betMoney
            switch (IconIndex)
            {
                case 0:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 100;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 50; ;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 16;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 6;
                        }
                        else if (Value == 2)
                        {
                            moneyTemp = betMoney * 3;
                        }
                    }
                    break;
                case 1:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 50;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 25;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 8;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 3;
                        }
                    }
                    break;
                case 2:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 40;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 20;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 6;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 2;
                        }
                    }
                    break;
                case 3:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 30;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 15;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 5;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 2;
                        }
                    }
                    break;
                case 4:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 25;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 10;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 4;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 2;
                        }
                    }
                    break;
                case 5:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 20;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 10;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 4;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 2;
                        }
                    }
                    break;
                case 6:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 15;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 8;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 3;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 1;
                        }
                    }
                    break;
                case 7:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 13;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 6;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 3;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 1;
                        }
                    }
                    break;
                case 8:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 10;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 5;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 2;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 1;
                        }
                    }
                    break;
                case 9:
                    {
                        if (Value == 6)
                        {
                            moneyTemp = betMoney * 8;
                        }
                        else if (Value == 5)
                        {
                            moneyTemp = betMoney * 4;
                        }
                        else if (Value == 4)
                        {
                            moneyTemp = betMoney * 2;
                        }
                        else if (Value == 3)
                        {
                            moneyTemp = betMoney * 1;
                        }
                    }
                    break;
                default: { } break;
            }
            return moneyTemp;
        }
        /// <summary>
        /// Inverse of the pairNum encoding used in CheckGameData: 2, 6, 14, 30, 62 and 126 map to
        /// 1..6 reels; any other input returns 0.
        /// </summary>
        private int GetLineCount(int _LineCount)
        {
            if (_LineCount == 2) { return 1; }
            else if (_LineCount == 6) { return 2; }
            else if (_LineCount == 14) { return 3; }
            else if (_LineCount == 30) { return 4; }
            else if (_LineCount == 62) { return 5; }
            else if (_LineCount == 126) { return 6; }

            return 0;
        }

        /// <summary>
        /// 檢查 FreeGame
        /// </summary>
        /// <param name="_slotGame"></param>
        private void CheckFreeGame(List<int> _slotGame)
        {
            // 指的是 FreeGame Icon
            int iconLimit = 0;
            // The scan covers the whole list, including sizes and stored multipliers. Those are
            // 0..7 in every list built here, so only real icons count as 11.
            for (int j = 0; j < _slotGame.Count; j++)
            {
                if (_slotGame[j] == 11)
                {
                    ++iconLimit;
                }
            }

            // 檢查有沒有加成數, 進入一般遊戲開始追加
            if (m_GameRound == 1)
            {
                // In round 1, fewer than three 11s award nothing, three to five award that many
                // rounds, and six or more award six. In later rounds every 11 adds one round with
                // no threshold, which can lengthen the chain.
                if (iconLimit >= 3)
                {
                    if (iconLimit == 3)
                    {
                        m_FreeGame += 3;
                    }
                    else if (iconLimit == 4)
                    {
                        m_FreeGame += 4;
                    }
                    else if (iconLimit == 5)
                    {
                        m_FreeGame += 5;
                    }
                    else if (iconLimit >= 6)
                    {
                        m_FreeGame += 6;
                    }
                }
            }
            else
            {
                m_FreeGame += iconLimit;
            }
        }

        /// <summary>
        /// 產生 FreeGame
        /// </summary>
        private void CreateFreeGame()
        {
            // 假資料區
            List<int> slotGame = new List<int>();
            //          line set 
            int lineNums = 6, oneLineIconLimit = 7;

            // Every free round has six reels of exactly seven values, so none of them has the
            // one-icon multiplier layout.
            int randomChk = -1, byteChk = -1;

            for (int i = 0; i < lineNums; i++)       // 條
            {
                oneLineIconLimit = 7;

                List<int> haveData = new List<int>();

                for (int j = 0; j < oneLineIconLimit; j++)       // 圖標
                {
                    // Range(0,151) gives 0..150. Values 0..148 (149 in 151) draw an icon 0..10,
                    // which includes 10, and 149..150 give icon 11. Icon 12 is never drawn, which
                    // matches the bonus check running only in round 1.
                    randomChk = UnityEngine.Random.Range(0, 151);
                    if (randomChk < 149)
                    {
                        byteChk = UnityEngine.Random.Range(0, 11);
                    }
                    else
                    {
                        byteChk = 11;
                    }

                    // 判斷下一個值的排列，並且插入正確位置
                    if (haveData.Contains(byteChk) == false)
                    {
                        haveData.Add(byteChk);
                    }
                    else
                    {
                        int insertAt = 0;
                        for (insertAt = 0; insertAt < haveData.Count; insertAt++)
                        {
                            if (haveData[insertAt] == byteChk)
                            {
                                break;
                            }
                        }
                        haveData.Insert(insertAt, byteChk);
                    }
                }

                for (int j = 0; j < haveData.Count; j++)
                {
                    // 6 條 各 7 個圖標排序
                    slotGame.Add(haveData[j]);
                }
            }

            // Unlike the base round, only the 42 icons are packed here, without reel sizes: 21
            // bytes with no padding.
            PacketTrans(slotGame, "SlotGame"); // SlotGame 數組 轉換 BYTE ＊

            // 加入每條的數量
            for (int k = 0; k < 6; k++)
            {
                // After k insertions the earlier reels occupy 8k entries, so index 8k is the start
                // of reel k. The result has the [size, icons] layout that CheckGameData expects.
                slotGame.Insert(8 * k, 7);
            }

            CheckGameData(slotGame);
        }
        /// <summary>
        /// Only exactly three icon 12s start the bonus; four or more do nothing. The reset gives
        /// one dice bonus (GetReverseTime), state 1, zero magic, and a fresh m_BonusGameData for
        /// this spin, then opens a six-bar board with forced icon-5 cells.
        /// </summary>
        private void CheckBonusGame(List<int> _slotGame)
        {
            int iconLimit = 0;
            for (int j = 0; j < _slotGame.Count; j++)
            {
                if (_slotGame[j] == 12)
                {
                    ++iconLimit;
                }
            }

            // 檢查有沒有 BonusGame
            if (iconLimit == 3)
            {
                GetReverseTime = 1;
                BonusGameState = 1;
                BonusGameMagicValue = 0;

                m_BonusGameData = new List<int>();

                // 確認狀態
                CreateNewRoundBonus(BonusGameState, GetBonusGridBarCount(BonusGameState), true);

            }
        }
        /// <summary>
        /// Builds a fresh board of _barCount bars with six cells each, -1 marking an empty cell.
        /// The state number is appended first, then only the non-empty icons in bar order. The full
        /// list, empties included, goes to CheckBonusGrid.
        /// </summary>
        private void CreateNewRoundBonus(int _bonusState, int _barCount, bool _CrystalBall = false)
        {
            if (_bonusState == 1)
            {
                // The icon-5 position list is cleared only when a state-1 board is created. States
                // 0 and 2 leave it alone so the return path can still use it.
                m_BonusGame_CrystalBall = new List<int>();
            }

            List<int> bonusGameData = new List<int>();

            for (int i = 0; i < _barCount; i++)
            {
                int randomChk = GetBonusBarIconCount(_bonusState, i);

                if (randomChk == 6)
                {
                    // On the opening board the first four cells of every six-icon bar are 5. In
                    // state 1 those are bars 0 and 5, giving eight 5s, enough for the four-ball
                    // rule in CheckBonusGrid.
                    if (_CrystalBall)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            bonusGameData.Add(5);
                        }
                        for (int j = 0; j < 2; j++)
                        {
                            bonusGameData.Add(GetBonusGameRandomIcon(_bonusState));
                        }
                    }
                    else
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            bonusGameData.Add(GetBonusGameRandomIcon(_bonusState));
                        }
                    }
                }
                else if (randomChk == 4)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        bonusGameData.Add(GetBonusGameRandomIcon(_bonusState));
                    }
                    // A four-icon bar is laid out as two icons, two empties, two icons, which
                    // fills cells 0, 1, 4 and 5.
                    for (int j = 0; j < GetBonusBarNoCount(_bonusState, i); j++)
                    {
                        bonusGameData.Add(-1);
                    }
                    for (int j = 0; j < 2; j++)
                    {
                        bonusGameData.Add(GetBonusGameRandomIcon(_bonusState));
                    }
                }
                else if (randomChk == 2)
                {
                    // A two-icon bar fills only cells 0 and 5, with four empties between.
                    bonusGameData.Add(GetBonusGameRandomIcon(_bonusState));
                    for (int j = 0; j < GetBonusBarNoCount(_bonusState, i); j++)
                    {
                        bonusGameData.Add(-1);
                    }
                    bonusGameData.Add(GetBonusGameRandomIcon(_bonusState));
                }
            }

            m_BonusGameData.Add(_bonusState);

            for (int j = 0; j < bonusGameData.Count; j++)
            {
                if (bonusGameData[j] != -1)
                {
                    m_BonusGameData.Add(bonusGameData[j]);
                }
            }

            // 開始檢查盤面
            CheckBonusGrid(_bonusState, _barCount, bonusGameData);
        }
        private void CheckBonusGrid(int _bonusState, int _barCount, List<int> _nowRoundGrid)
        {
            // Both lists are new objects before _nowRoundGrid is read. When the caller passes
            // m_BonusGame_Grid itself, the parameter still points at the old list, so the copy
            // does not read its own output. Boom codes: -1 empty, 0 idle, 1 exploding, 2 kept
            // ball, 3 sword.
            m_BonusGame_Grid = new List<int>();
            m_BonusGame_Boom = new List<int>();

            // 圖標圖
            for (int i = 0; i < _barCount; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (_nowRoundGrid[i * 6 + j] == -1)
                    {
                        m_BonusGame_Grid.Add(-1);
                        m_BonusGame_Boom.Add(-1);
                    }
                    else
                    {
                        m_BonusGame_Grid.Add(_nowRoundGrid[i * 6 + j]);
                        m_BonusGame_Boom.Add(0);
                    }
                }
            }


            // 宙斯大絕技，盤面裡面的所有Icon可以大變身
            List<int> listZEUSIcon = new List<int>();
            for (int i = 0; i < _barCount; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Every icon 4 on the board becomes the same random 0..3. The chosen value is
                    // appended only when at least one 4 was present. Afterwards no 4 remains, so
                    // getBonusMoney's cases 0..3 cover every scoring icon.
                    if (m_BonusGame_Grid[i * 6 + j] == 4)
                    {
                        listZEUSIcon.Add(i * 6 + j);
                    }
                }
            }

            if (listZEUSIcon.Count>=1)
            {
                int changeIcon = UnityEngine.Random.Range(0, 4);

                m_BonusGameData.Add(changeIcon);
                for (int i = 0; i < listZEUSIcon.Count; i++)
                {
                    m_BonusGame_Grid[listZEUSIcon[i]] = changeIcon;
                }
            }
            else
            {
                listZEUSIcon.Clear();
            }

            // 檢查中獎火焰
            BonusScore = 0;
            // The queue is shared by GridCheck and CheckNowNeighbor. It is empty again after each
            // cluster search, so one list serves the whole scan.
            WaitForCheckList = new List<int>();

            // MagicValue 三種 Bonus Game 處理
            if (_bonusState == 0)
            {
                // Mouse
                m_BonusGame_Sword_Mouse = new List<int>();
            }
            else if (_bonusState == 2)
            {
                // Lion
                m_BonusGame_Sword_Lion = new List<int>();
                m_BonusGame_BoomIcon_Lion = new List<int>(); 
            }

            for (int i = 0; i < _barCount; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // 有圖標
                    if (m_BonusGame_Grid[i * 6 + j] != -1)
                    {
                        // A search starts from every icon cell still marked 0. Cells already
                        // marked 1 by an earlier cluster are skipped, so a large group is scored
                        // once, from its first cell in bar order.
                        IconBoomList = new List<int>();

                        // 主角圖標
                        MainIcon = m_BonusGame_Grid[i * 6 + j];

                        // 主角未爆炸
                        if (m_BonusGame_Boom[i * 6 + j] == 0)
                        {
                            BoomCount_Bonus = 1;
                            IconBoomList.Add(i * 6 + j);

                            // 檢查盤面單個圖標  j.上一個    j下一個     i上一個    i下一個
                            GridCheck(_barCount, MainIcon, i, j);

                            // If GridCheck added no neighbour, the start cell is dropped. This
                            // leaves IconBoomList empty and the queue unused.
                            if (IconBoomList.Count == 1)
                            {
                                IconBoomList.RemoveAt(0);
                            }

                            // 入口
                            if (WaitForCheckList.Count > 0)
                            {
                                // CheckNowNeighbor drains the queue breadth-first. It marks the
                                // cluster's Boom as 1 only when it has three or more cells.
                                CheckNowNeighbor(_barCount, i, j);
                            }

                            // 如果有超過三個一定會來這裡下處理
                            if (BoomCount_Bonus >= 3)
                            {
                                // Clusters of icon 5 are set back to 0, so they neither score nor
                                // explode. Their positions are handled by the icon-5 loop below.
                                if (MainIcon == 5)
                                {
                                    for (int k = 0; k < IconBoomList.Count; k++)
                                    {
                                        m_BonusGame_Boom[IconBoomList[k]] = 0;
                                    }
                                }
                                else
                                {
                                    if (_bonusState == 2)
                                    {
                                        // The lion record is a flat list of pairs [icon+1000,
                                        // cells]. The 1000 offset keeps markers apart from counts,
                                        // so IndexOf finds a marker and not a count. Example: icon
                                        // 2 clusters of 3 and then 4 give [1002, 7].
                                        if (m_BonusGame_BoomIcon_Lion.Contains(MainIcon + 1000) == false)
                                        {
                                            m_BonusGame_BoomIcon_Lion.Add(MainIcon + 1000);   // 爆炸的圖標做記號
                                            m_BonusGame_BoomIcon_Lion.Add(BoomCount_Bonus);    // 圖標爆炸數量
                                        }
                                        else
                                        {
                                            int iconBoomIndex = m_BonusGame_BoomIcon_Lion.IndexOf(MainIcon + 1000);
                                            m_BonusGame_BoomIcon_Lion[iconBoomIndex + 1] = m_BonusGame_BoomIcon_Lion[iconBoomIndex + 1] + BoomCount_Bonus;  // 圖標爆炸數量
                                        }
                                    }

                                    // Score is per cell. Example: betMoney 10 and a three-cell
                                    // icon 0 cluster in state 1 give 10×3×80 = 2400. In state 2
                                    // the result doubles.
                                    BonusScore += getBonusMoney(_bonusState, MainIcon, BoomCount_Bonus);
                                    iTotalMoney += getBonusMoney(_bonusState, MainIcon, BoomCount_Bonus);
                                }
                            }
                        }
                    }
                }
            }

            // 取得水晶球和召喚術士的位置
            for (int i = 0; i < _barCount; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Icon 5 means something different in each state. In state 1 it is a
                    // crystal-ball position. In states 0 and 2 it becomes Boom 3 (a sword), which
                    // CheckBonusGameOver later replaces and counts against magic.
                    if (m_BonusGame_Grid[i * 6 + j] == 5)
                    {
                        if (_bonusState == 1)
                        {
                            m_BonusGame_CrystalBall.Add(i * 6 + j);
                        }
                        else if (_bonusState == 0)
                        {
                            m_BonusGame_Boom[i * 6 + j] = 3;
                            m_BonusGame_Sword_Mouse.Add(i * 6 + j);
                        }
                        else if (_bonusState == 2)
                        {
                            m_BonusGame_Boom[i * 6 + j] = 3;
                            m_BonusGame_Sword_Lion.Add(i * 6 + j);
                        }
                    }
                }
            }

            // 確認水晶球是否大於 4，並且可以將水晶球的位置Boom設為2
            if (_bonusState == 1)
            {
                // 大於 0 小於最低值 4
                if (m_BonusGame_CrystalBall.Count > 0 && m_BonusGame_CrystalBall.Count < 4)
                {
                    // Fewer than four balls are discarded. Four or more are marked Boom 2, which
                    // keeps them on the board through the cascade and out of GetSkillAttack's
                    // candidates, and makes the no-win branch move to state 0 or 2.
                    m_BonusGame_CrystalBall.Clear();
                }
                else if (m_BonusGame_CrystalBall.Count >= 4)
                {
                    for (int i = 0; i < m_BonusGame_CrystalBall.Count; i++)
                    {
                        m_BonusGame_Boom[m_BonusGame_CrystalBall[i]] = 2;
                    }
                }
            }

            // CheckBonusGameOver always calls back into CheckBonusGrid or CreateNewRoundBonus
            // unless the bonus ends, so each cascade step adds one more level to the call stack.
            CheckBonusGameOver(_bonusState, _barCount);

        }
        /// <summary>
        /// Picks the next step from BonusGameMagicValue and BonusScore. At 100 or more, it rolls
        /// dice to continue or end. Otherwise a scoring board explodes and refills, and a
        /// non-scoring board changes state or starts over.
        /// </summary>
        private void CheckBonusGameOver(int _bonusState, int _barCount)
        {
            // 確認 Game Over
            if (BonusGameMagicValue >= 100)
            {
                // The dice path is the only exit from the bonus loop. On success a fresh state-1
                // board starts with magic at 50 and no forced balls. On failure, every collected
                // int is copied into the bonus byte list.
                if (GotoReverseBonusGame())
                {
                    BonusGameState = 1;
                    BonusGameMagicValue = 50;
                    CreateNewRoundBonus(BonusGameState, GetBonusGridBarCount(BonusGameState));
                }
                else
                {
                    PacketTrans(m_BonusGameData, "BonusGame"); // BonusGame 數組 轉換 BYTE ＊
                }
            }
            else
            {
                if (BonusScore > 0)
                {
                    if (_bonusState == 2)
                    {
                        if (m_BonusGame_Sword_Lion.Count > 0)
                        {
                            // Each sword costs 5 magic, floored at 0. Example: 3 swords at magic
                            // 40 leave 25.
                            BonusGameMagicValue -= m_BonusGame_Sword_Lion.Count * 5;
                            if (BonusGameMagicValue <= 0)
                            {
                                BonusGameMagicValue = 0;
                            }
                        }
                    }
                    else if (_bonusState == 0)
                    {
                        if (m_BonusGame_Sword_Mouse.Count > 0)
                        {
                            BonusGameMagicValue -= m_BonusGame_Sword_Mouse.Count * 5;
                            if (BonusGameMagicValue <= 0)
                            {
                                BonusGameMagicValue = 0;
                            }
                        }
                    }
 
                    // 爆炸(999) 與 劍(997) 標記
                    for (int i = 0; i < _barCount; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            // Exploded cells become 999 and sword cells 997. Both are replaced
                            // with new icons below, while Boom 2 balls keep their 5.
                            if (m_BonusGame_Boom[i * 6 + j] == 1)
                            {
                                m_BonusGame_Grid[i * 6 + j] = 999;
                            }
                            else if (m_BonusGame_Boom[i * 6 + j] == 3)
                            {
                                m_BonusGame_Grid[i * 6 + j] = 997;
                            }
                        }
                    }

                    // 計算爆炸幅度
                    int tempBoomCount = 0;
                    for (int i = 0; i < _barCount; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            if (m_BonusGame_Grid[i * 6 + j] == 999)
                            {
                                ++tempBoomCount;
                            }
                        }
                    }

                    // 特殊客製化
                    if (_bonusState == 2)
                    {
                        // 客製化獅子特殊Icon，按照 Icon 盤面來算，不是按照爆炸類型來算
                        GetLionSpecialAttack(ref tempBoomCount);
                    }

                    // 檢查 Magic 火焰
                    if (tempBoomCount >= 3 && tempBoomCount <= 10)
                    {
                        // Magic tiers by exploded cells: 3–10 gives +10 in state 1 and +20 in
                        // state 2, 11–20 gives +20/+40, and 21 or more gives +50/+100. State 0
                        // leaves magic as it is. Example: 12 cells in state 2 add 40.
                        if (_bonusState == 0)
                        {
                            BonusGameMagicValue = BonusGameMagicValue;
                        }
                        else if (_bonusState == 1)
                        {
                            BonusGameMagicValue += 10;
                        }
                        else if (_bonusState == 2)
                        {
                            BonusGameMagicValue += 20;
                        }
                    }
                    else if (tempBoomCount >= 11 && tempBoomCount <= 20)
                    {
                        if (_bonusState == 0)
                        {
                            BonusGameMagicValue = BonusGameMagicValue;
                        }
                        else if (_bonusState == 1)
                        {
                            BonusGameMagicValue += 20;
                        }
                        else if (_bonusState == 2)
                        {
                            BonusGameMagicValue += 40;
                        }
                    }
                    else if (tempBoomCount >= 21)
                    {

                        if (_bonusState == 0)
                        {
                            BonusGameMagicValue = BonusGameMagicValue;
                        }
                        else if (_bonusState == 1)
                        {
                            BonusGameMagicValue += 50;
                        }
                        else if (_bonusState == 2)
                        {
                            BonusGameMagicValue += 100;
                        }
                    }

                    // The skill attack runs after the magic update. In state 1 it can mark more
                    // cells 999, and those are refilled in the loop below along with the rest.
                    GetSkillAttack(_bonusState, tempBoomCount);

                    // Magic 有可能有到100+
                    if (BonusGameMagicValue >= 100) { BonusGameMagicValue = 100;  CheckBonusGameOver(_bonusState, _barCount); return; }

                    // Reverse 骰子回來封包
                    m_BonusGameData.Add(_bonusState);

                    int nextRoundIcon = -1;
                    for (int i = 0; i < _barCount; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            if ((m_BonusGame_Grid[i * 6 + j] == 999) ||
                                (m_BonusGame_Grid[i * 6 + j] == 997))
                            {
                                nextRoundIcon = GetBonusGameRandomIcon(_bonusState);
                                m_BonusGameData.Add(nextRoundIcon);
                                m_BonusGame_Grid[i * 6 + j] = nextRoundIcon;
                            }
                        }
                    }

                    // 進入下回合
                    CheckBonusGrid(_bonusState, _barCount, m_BonusGame_Grid);

                }
                else
                {
                    // With no win, GetSkillAttack appends a single 0, so every round still carries
                    // one skill entry.
                    GetSkillAttack(_bonusState, 0);

                    if (_bonusState == 1)
                    {
                        if (m_BonusGame_CrystalBall.Count > 0)
                        {
                            // A 50/50 draw sends the bonus to state 2 (seven bars) or state 0
                            // (five bars). The saved reference keeps the current state-1 board,
                            // because CheckBonusGrid always assigns a new list to
                            // m_BonusGame_Grid.
                            int changeChoice = UnityEngine.Random.Range(0, 2);
                            if (changeChoice == 0)
                            {
                                BonusGameState = 2;
                            }
                            else if (changeChoice == 1)
                            {
                                BonusGameState = 0;
                            }

                            m_tempBonusGame_Grid = m_BonusGame_Grid;
                            CreateNewRoundBonus(BonusGameState, GetBonusGridBarCount(BonusGameState));
                        }
                        else
                        {
                            // Without four or more balls, a new state-1 board is drawn, and it has
                            // no forced balls because the flag defaults to false.
                            BonusGameState = 1;
                            CreateNewRoundBonus(BonusGameState, GetBonusGridBarCount(BonusGameState));
                        }
                    }
                    else if (_bonusState == 2)
                    {
                        if (m_BonusGame_Sword_Lion.Count > 0)
                        {
                            BonusGameMagicValue -= m_BonusGame_Sword_Lion.Count * 5;
                            if (BonusGameMagicValue <= 0)
                            {
                                BonusGameMagicValue = 0;
                            }
                        }
                        // 返回原先盤面
                        BonusGameState = 1;
                        // Back from the side board, the balls that sent the bonus there are marked
                        // 999 on the saved board so they are replaced. The list is emptied and
                        // state 1 is written before the refill.
                        for (int i = 0; i < m_BonusGame_CrystalBall.Count; i++)
                        {
                            m_tempBonusGame_Grid[m_BonusGame_CrystalBall[i]] = 999;
                        }
                        m_BonusGame_CrystalBall = new List<int>();
                        m_BonusGameData.Add(BonusGameState);
                        int nextRoundIcon = -1;
                        // The saved board always has state 1's shape, six bars of six cells, so
                        // these loops are fixed at 6×6, and its new icons follow state 1's odds.
                        for (int i = 0; i < 6; i++)
                        {
                            for (int j = 0; j < 6; j++)
                            {                                            
                                if (m_tempBonusGame_Grid[i * 6 + j] == 999)
                                {
                                    nextRoundIcon = GetBonusGameRandomIcon(BonusGameState);
                                    m_BonusGameData.Add(nextRoundIcon);
                                    m_tempBonusGame_Grid[i * 6 + j] = nextRoundIcon;
                                }
                            }
                        }
                        CheckBonusGrid(BonusGameState, GetBonusGridBarCount(BonusGameState), m_tempBonusGame_Grid);
                    }
                    else if (_bonusState == 0)
                    {
                        // The mouse board returns exactly as the lion board does; the only
                        // difference is which sword list reduces magic.
                        if (m_BonusGame_Sword_Mouse.Count > 0)
                        {
                            BonusGameMagicValue -= m_BonusGame_Sword_Mouse.Count * 5;
                            if (BonusGameMagicValue <= 0)
                            {
                                BonusGameMagicValue = 0;
                            }
                        }

                        // 返回原先盤面
                        BonusGameState = 1;
                        for (int i = 0; i < m_BonusGame_CrystalBall.Count; i++)
                        {
                            m_tempBonusGame_Grid[m_BonusGame_CrystalBall[i]] = 999;
                        }
                        m_BonusGame_CrystalBall = new List<int>();
                        m_BonusGameData.Add(BonusGameState);
                        int nextRoundIcon = -1;
                        for (int i = 0; i < 6; i++)
                        {
                            for (int j = 0; j < 6; j++)
                            {
                                if (m_tempBonusGame_Grid[i * 6 + j] == 999)
                                {
                                    nextRoundIcon = GetBonusGameRandomIcon(BonusGameState);
                                    m_BonusGameData.Add(nextRoundIcon);
                                    m_tempBonusGame_Grid[i * 6 + j] = nextRoundIcon;
                                }
                            }
                        }
                        CheckBonusGrid(BonusGameState, GetBonusGridBarCount(BonusGameState), m_tempBonusGame_Grid);
                    }
                }
            }
        }
        /// <summary>
        /// For each icon type the lion board exploded, every remaining cell of that type in all
        /// seven bars becomes 999 and pays again at the doubled state-2 rate. Cluster cells already
        /// hold 999, so only the other copies count. Example: two more 1s pay betMoney×2×40×2.
        /// </summary>
        private void GetLionSpecialAttack(ref int _tempBoomCount)
        {
            int iconIndex = -1;
            int tempBoomCount = 0;
            for (int i = 0; i < (m_BonusGame_BoomIcon_Lion.Count / 2); i++)
            {
                iconIndex = m_BonusGame_BoomIcon_Lion[i * 2] - 1000;

                tempBoomCount = 0;
                for (int j = 0; j < 7; j++)
                {
                    for (int k = 0; k < 6; k++)
                    {
                        if (m_BonusGame_Grid[j * 6 + k]== iconIndex)
                        {
                            m_BonusGame_Grid[j * 6 + k] = 999;
                            ++tempBoomCount;
                        }
                    }
                }
                _tempBoomCount += tempBoomCount;

                int scorePoint = getBonusMoney(2, iconIndex, tempBoomCount);
                BonusScore += scorePoint;
                iTotalMoney += scorePoint;
            }
        }
        /// <summary>
        /// Only state 1 with at least one exploded cell gets a skill attack. It blows up a random
        /// number of extra cells, appends that number and their codes, and pays state-1 rates for
        /// them. Codes are bar*10+cell, so 23 means bar 2, cell 3, which is index 15.
        /// </summary>
        private void GetSkillAttack(int _bonusState, int _tempBoomCount)
        {
            if (_bonusState==1)
            {
                if (_tempBoomCount!=0)
                {
                    List<int> haveChange = new List<int>();

                    // 紀錄
                    for (int j = 0; j < 6; j++)
                    {
                        for (int k = 0; k < 6; k++)
                        {
                            if (m_BonusGame_Grid[j * 6 + k] != 999 && m_BonusGame_Grid[j * 6 + k] != 5 && m_BonusGame_Grid[j * 6 + k] != -1)
                            {
                                haveChange.Add(j * 10 + k);
                            }
                        }
                    }

                    int MagicValue = 0;
                    // With 12 or more candidates the count is 0..12, otherwise 0..candidates. It
                    // never exceeds the candidate total, which lets the distinct-pick loop below
                    // finish.
                    if (haveChange.Count >= 12)
                    {
                        MagicValue = UnityEngine.Random.Range(0, (13));
                    }
                    else
                    {
                        MagicValue = UnityEngine.Random.Range(0, haveChange.Count + 1);
                    }

                    m_BonusGameData.Add(MagicValue);

                    // 有改變
                    if (MagicValue > 0)
                    {
                        int iconCount0 = 0;
                        int iconCount1 = 0;
                        int iconCount2 = 0;
                        int iconCount3 = 0;
                        List<int> intListChk = new List<int>();
                        int tempChkNum = 0;

                        while (intListChk.Count<MagicValue)
                        {
                            // Picks random candidates and ignores repeats until enough distinct
                            // cells are chosen. The switch sees only icons 0..3, because 5, -1 and
                            // 999 were filtered out and 4 no longer exists.
                            tempChkNum = haveChange[UnityEngine.Random.Range(0, haveChange.Count)];
                            if (intListChk.Contains(tempChkNum) == false)
                            {
                                intListChk.Add(tempChkNum);
                                switch (m_BonusGame_Grid[tempChkNum / 10 * 6 + tempChkNum % 10])
                                {
                                    case 0:
                                        iconCount0++;
                                        break;
                                    case 1:
                                        iconCount1++;
                                        break;
                                    case 2:
                                        iconCount2++;
                                        break;
                                    case 3:
                                        iconCount3++;
                                        break;
                                }
                            }
                        }

                        // 標記為爆炸
                        for (int i = 0; i < intListChk.Count; i++)
                        {
                            m_BonusGame_Grid[intListChk[i] / 10 * 6 + intListChk[i] % 10] = 999;
                            m_BonusGameData.Add(intListChk[i]);
                        }

                        int moneyTemp0 = 0;
                        moneyTemp0 += getBonusMoney(1, 0, iconCount0);
                        moneyTemp0 += getBonusMoney(1, 1, iconCount1);
                        moneyTemp0 += getBonusMoney(1, 2, iconCount2);
                        moneyTemp0 += getBonusMoney(1, 3, iconCount3);

                        BonusScore += moneyTemp0;
                        iTotalMoney += moneyTemp0;
                    }
                }
                else {
                    // A single 0 keeps the skill entry present when nothing exploded in state 1.
                    m_BonusGameData.Add(0);
                }
            }
            else {
                // States 0 and 2 never use the skill attack; they also record a single 0.
                m_BonusGameData.Add(0);
            }
        }

        // 丟骰子最多 3 次
        private bool GotoReverseBonusGame()
        {
            // 演示數量 & 演出骰子
            List<int> tempArr = new List<int>();

            // Rolls six dice rows. Each row yields distinct cell positions that are encoded as
            // row*10+position in tempArr.
            int reverseNum = 0, diceIndex = 0;
            for (int i = 0; i < 6; i++)
            {
                if (GetReverseTime > 0)
                {
                    // With a reversal available, each row draws 1..3 positions. The counter drops
                    // once, at row 5, so the whole call uses the same setting.
                    reverseNum = UnityEngine.Random.Range(1, 4);
                    if (i == 5)
                    {
                        GetReverseTime -= 1;
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        // Without a reversal, only row 0 gets positions (two), so the call yields
                        // two entries and returns false.
                        reverseNum = 2;
                    }
                    else
                    {
                        reverseNum = 0;
                    }
                }

                if (reverseNum <= 0)
                {
                    reverseNum = 0;
                }
                else if (i == 2|| i==3)
                {
                    // Rows 2 and 3 have only two possible positions (0 and 5), so they are capped
                    // at 2. A third pick would never find an unused position and the loop would
                    // not end.
                    if (reverseNum > 2)
                    {
                        reverseNum = 2;
                    }
                }

                for (int j = 0; j < reverseNum; j++)
                {
                    if (i == 0 || i == 5)
                    {
                        // Positions per row are 0..5 for rows 0 and 5, {0,1,4,5} for rows 1 and 4,
                        // and {0,5} for rows 2 and 3. These match the filled cells of the six-bar
                        // state-1 board.
                        diceIndex = UnityEngine.Random.Range(0, 6);
                        while (tempArr.Contains(i * 10 + diceIndex))
                        {
                            diceIndex = UnityEngine.Random.Range(0, 6);
                        }
                    }
                    else if (i == 1 || i == 4)
                    {
                        diceIndex = UnityEngine.Random.Range(0, 4);
                        if (diceIndex == 2 || diceIndex == 3)
                        {
                            diceIndex += 2;
                        }

                        while (tempArr.Contains(i * 10 + diceIndex))
                        {
                            diceIndex = UnityEngine.Random.Range(0, 4);
                            if (diceIndex == 2 || diceIndex == 3)
                            {
                                diceIndex += 2;
                            }
                        }
                    }
                    else if (i == 2 || i == 3)
                    {
                        diceIndex = UnityEngine.Random.Range(0, 2);
                        if (diceIndex == 1)
                        {
                            diceIndex += 4;
                        }

                        while (tempArr.Contains(i * 10 + diceIndex))
                        {
                            diceIndex = UnityEngine.Random.Range(0, 2);
                            if (diceIndex == 1)
                            {
                                diceIndex += 4;
                            }
                        }
                    }
                    tempArr.Add(i * 10 + diceIndex);
                }
            }
            
            if (tempArr.Count == 0)
            {
                // If no entry was produced, three fixed codes are used so the record is never
                // empty.
                tempArr.Add(00);
                tempArr.Add(11);
                tempArr.Add(20);
            }


            int tempArrNum = tempArr.Count;
            // The count comes first so the reader knows how many codes follow.
            m_BonusGameData.Add(tempArrNum);
            for (int i = 0; i < tempArrNum; i++)
            {
                m_BonusGameData.Add(tempArr[i]);
            }

            // Five or more entries continue the bonus. With GetReverseTime positive, every row
            // yields at least one entry, so there are at least six and the result is true. At zero
            // there are exactly two, so it is false.
            if (tempArr.Count >= 5)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Reports whether a cell index is already in the current cluster. This stops GridCheck
        /// from adding a cell twice and keeps the flood fill from looping.
        /// </summary>
        public bool CheckRepeat_BoomList(int _barNum, int _unitNum)
        {
            bool isRepeat = false;
            for (int i = 0; i < IconBoomList.Count; i++)
            {
                if (IconBoomList[i] == (_barNum * 6 + _unitNum))
                {
                    isRepeat = true;
                }
            }

            return isRepeat;
        }
        /// <summary>
        /// Looks at the four neighbours of one cell: bar−1 and bar+1 in the same cell slot, and
        /// cell−1 and cell+1 in the same bar, using index bar*6+cell. The explicit bounds keep cell
        /// ±1 inside its bar. A non-empty, unvisited neighbour joins when it matches this cell,
        /// holds 999, or this cell holds 999 and the neighbour equals MainIcon.
        /// </summary>
        private void GridCheck(int _barCount, int _mainIcon, int _barNum, int _unitNum)
        {
            //   ↑
            // ← 1 →
            //   ↓

            // 北 ↑
            if (_barNum-1>=0)
            {
                if (m_BonusGame_Grid[(_barNum - 1 )* 6 + _unitNum ] != -1)
                {
                    if (CheckRepeat_BoomList(_barNum-1, _unitNum) == false)
                    {
                        if (m_BonusGame_Grid[_barNum * 6 + _unitNum ] == m_BonusGame_Grid[(_barNum - 1) * 6 + _unitNum ] || m_BonusGame_Grid[(_barNum - 1) * 6 + _unitNum ] == 999)
                        {
                            IconBoomList.Add((_barNum - 1) * 6 + _unitNum);
                            WaitForCheckList.Add((_barNum - 1) * 6 + _unitNum);
                            BoomCount_Bonus++;
                        }
                        else if (m_BonusGame_Grid[_barNum * 6 + _unitNum ] == 999)
                        {
                            // This cell is 999, so it does not hold the cluster's icon. The
                            // neighbour is compared with MainIcon instead, which lets a 999 link
                            // cells of the original icon.
                            if (m_BonusGame_Grid[(_barNum - 1) * 6 + _unitNum] == _mainIcon)
                            {
                                IconBoomList.Add((_barNum - 1)  * 6 + _unitNum);
                                WaitForCheckList.Add((_barNum - 1)  * 6 + _unitNum);
                                BoomCount_Bonus++;
                            }
                        }
                    }
                }
            }
            // 西 ←
            if (_unitNum-1>=0)
            {
                if (m_BonusGame_Grid[_barNum * 6 + _unitNum - 1] != -1)
                {
                    if (CheckRepeat_BoomList(_barNum, _unitNum-1) == false)
                    {
                        if (m_BonusGame_Grid[_barNum * 6 + _unitNum ] == m_BonusGame_Grid[_barNum * 6 + _unitNum - 1] || m_BonusGame_Grid[_barNum * 6 + _unitNum - 1] == 999)
                        {
                            IconBoomList.Add(_barNum * 6 + (_unitNum - 1));
                            WaitForCheckList.Add(_barNum * 6 + (_unitNum - 1));
                            BoomCount_Bonus++;
                        }
                        else if (m_BonusGame_Grid[_barNum * 6 + _unitNum ] == 999)
                        {
                            if (m_BonusGame_Grid[_barNum * 6 + _unitNum - 1] == _mainIcon)
                            {
                                IconBoomList.Add(_barNum * 6 + (_unitNum - 1));
                                WaitForCheckList.Add(_barNum * 6 + (_unitNum - 1));
                                BoomCount_Bonus++;
                            }
                        }
                    }
                }
            }
            // 南 ↓
            if (_unitNum + 1 <= 5)
            {
                if (m_BonusGame_Grid[_barNum * 6 + _unitNum + 1] != -1)
                {
                    if (CheckRepeat_BoomList(_barNum, _unitNum + 1) == false)
                    {
                        if (m_BonusGame_Grid[_barNum * 6 + _unitNum] == m_BonusGame_Grid[_barNum * 6 + _unitNum + 1] || m_BonusGame_Grid[_barNum * 6 + _unitNum + 1] == 999)
                        {
                            IconBoomList.Add(_barNum * 6 + _unitNum + 1);
                            WaitForCheckList.Add(_barNum * 6 + _unitNum + 1);
                            BoomCount_Bonus++;
                        }
                        else if (m_BonusGame_Grid[_barNum * 6 + _unitNum] == 999)
                        {
                            if (m_BonusGame_Grid[_barNum * 6 + _unitNum + 1] == _mainIcon)
                            {
                                IconBoomList.Add(_barNum * 6 + _unitNum + 1);
                                WaitForCheckList.Add(_barNum * 6 + _unitNum + 1);
                                BoomCount_Bonus++;
                            }
                        }
                    }
                }
            }
            // 東 →
            if (_barNum + 1 < _barCount)
            {
                if (m_BonusGame_Grid[(_barNum + 1)  * 6 + _unitNum ] != -1)
                {
                    if (CheckRepeat_BoomList(_barNum +1, _unitNum) == false)
                    {
                        if (m_BonusGame_Grid[_barNum * 6 + _unitNum ] == m_BonusGame_Grid[(_barNum + 1) * 6 + _unitNum ] || m_BonusGame_Grid[(_barNum + 1) * 6 + _unitNum ] == 999)
                        {
                            IconBoomList.Add((_barNum + 1) * 6+ _unitNum) ;
                            WaitForCheckList.Add((_barNum + 1) * 6 + _unitNum);
                            BoomCount_Bonus++;
                        }
                        else if (m_BonusGame_Grid[_barNum * 6 + _unitNum ] == 999)
                        {
                            if (m_BonusGame_Grid[(_barNum + 1) * 6 + _unitNum] == _mainIcon)
                            {
                                IconBoomList.Add((_barNum + 1) * 6 + _unitNum);
                                WaitForCheckList.Add((_barNum + 1)  * 6 + _unitNum);
                                BoomCount_Bonus++;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Expands the oldest queued cell, removes it, and recurses until the queue is empty, one
        /// call level per queued cell. A two-cell group is cleared so that only clusters of three
        /// or more get Boom 1.
        /// </summary>
        private void CheckNowNeighbor(int _barCount, int _barNum, int _unitNum)
        {
            GridCheck(_barCount, MainIcon, WaitForCheckList[0] / 6, WaitForCheckList[0] % 6);


            WaitForCheckList.RemoveAt(0);
            if (WaitForCheckList.Count > 0)
            {
                CheckNowNeighbor(_barCount, _barNum, _unitNum);
            }
            else
            {

                if (IconBoomList.Count == 2)
                {
                    IconBoomList.Clear();
                }


                for (int i = 0; i < IconBoomList.Count; i++)
                {
                    if (m_BonusGame_Boom[IconBoomList[i]] != -1)
                    {
                        m_BonusGame_Boom[IconBoomList[i]] = 1;
                    }

                }
            }


        }
        /// <summary>
        /// Icon odds by state: Range(0,1001) gives 0..1000. State 0 draws 0..4 on 951 of 1001 and
        /// otherwise icon 5; state 1 on 801; state 2 on 851. Any other state gets 0..3.
        /// </summary>
        private int GetBonusGameRandomIcon(int _BonusState)
        {
            if (_BonusState == 0)
            {
                int rChk = UnityEngine.Random.Range(0, 1001);
                if (rChk>=0 && rChk<=950)
                {
                    return UnityEngine.Random.Range(0, 5);
                }
                else
                {
                    return 5;
                }
            }
            else if (_BonusState == 1)
            {
                int rChk = UnityEngine.Random.Range(0, 1001);
                if (rChk >= 0 && rChk <= 800)
                {
                    return UnityEngine.Random.Range(0, 5);
                }
                else
                {
                    return 5;
                }

            }
            else if (_BonusState == 2)
            {
                int rChk = UnityEngine.Random.Range(0, 1001);
                if (rChk >= 0 && rChk <= 850)
                {
                    return UnityEngine.Random.Range(0, 5);
                }
                else
                {
                    return 5;
                }

            }
            return UnityEngine.Random.Range(0, 4);
        }
        /// <summary>
        /// Bars per board: 5 for state 0, 7 for state 2, and 6 for any other value.
        /// </summary>
        private int GetBonusGridBarCount(int _bonusStateNum)
        {
            if (_bonusStateNum == 0)
            {
                return 5;
            }
            else if (_bonusStateNum == 2)
            {
                return 7;
            }
            else
            {
                return 6;
            }
        }
        /// <summary>
        /// Filled cells per bar are symmetric: 6 at both ends, 4 next in, 2 in the middle. Example:
        /// state 2 is 6,4,2,2,2,4,6, which fills 26 of 42 cells.
        /// </summary>
        private int GetBonusBarIconCount(int _bonusStateNum, int _BarNum)
        {
            if (_bonusStateNum == 0)
            {
                if (_BarNum == 0 || _BarNum == 4)
                {
                    return 6;
                }
                else if (_BarNum == 1 || _BarNum == 3)
                {
                    return 4;
                }
                else if (_BarNum == 2)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            else if (_bonusStateNum == 1)
            {
                if (_BarNum == 0 || _BarNum == 5)
                {
                    return 6;
                }
                else if (_BarNum == 1 || _BarNum == 4)
                {
                    return 4;
                }
                else if (_BarNum == 2 || _BarNum == 3)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            else if (_bonusStateNum == 2)
            {
                if (_BarNum == 0 || _BarNum == 6)
                {
                    return 6;
                }
                else if (_BarNum == 1 || _BarNum == 5)
                {
                    return 4;
                }
                else if (_BarNum == 2 || _BarNum == 3 || _BarNum == 4)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }

        }
        /// <summary>
        /// Empty cells per bar are six minus the filled count for every listed bar. That keeps
        /// every bar exactly six entries long, as the bar*6+cell indexing requires.
        /// </summary>
        private int GetBonusBarNoCount(int _bonusStateNum, int _BarNum)
        {
            if (_bonusStateNum == 0)
            {
                if (_BarNum == 0 || _BarNum == 4)
                {
                    return 0;
                }
                else if (_BarNum == 1 || _BarNum == 3)
                {
                    return 2;
                }
                else if (_BarNum == 2)
                {
                    return 4;
                }
                else
                {
                    return 6;
                }
            }
            else if (_bonusStateNum == 1)
            {
                if (_BarNum == 0 || _BarNum == 5)
                {
                    return 0;
                }
                else if (_BarNum == 1 || _BarNum == 4)
                {
                    return 2;
                }
                else if (_BarNum == 2 || _BarNum == 3)
                {
                    return 4;
                }
                else
                {
                    return 6;
                }
            }
            else if (_bonusStateNum == 2)
            {
                if (_BarNum == 0 || _BarNum == 6)
                {
                    return 0;
                }
                else if (_BarNum == 1 || _BarNum == 5)
                {
                    return  2;
                }
                else if (_BarNum == 2 || _BarNum == 3 || _BarNum == 4)
                {
                    return 4;
                }
                else
                {
                    return 6;
                }
            }
            else
            {
                return 6;
            }

        }
        /// <summary>
        /// Pays per cell at 80, 40, 10 and 6 times betMoney for icons 0..3; any other icon returns
        /// 0, and state 2 doubles the result. Example: betMoney 10, four cells of icon 1 in state 2
        /// give 10×4×40×2 = 3200.
        /// </summary>
        private int getBonusMoney(int _bonusState, int Icon, int IconCount)
        {
            int _moneyTemp = 0;

            switch (Icon)
            {
                case 0:
                    {
                        _moneyTemp = betMoney * IconCount * 80;
                    }
                    break;
                case 1:
                    {
                        _moneyTemp = betMoney * IconCount * 40;
                    }
                    break;
                case 2:
                    {
                        _moneyTemp = betMoney * IconCount * 10;
                    }
                    break;
                case 3:
                    {
                        _moneyTemp = betMoney * IconCount * 6;
                    }
                    break;
            }


            if (_bonusState == 2)
            {
                _moneyTemp = _moneyTemp * 2;
            }

            return _moneyTemp;
        }
    }
}
