/*
 * Parses one byte packet for a spin of a slot game with 5 reels of 4 cells, then replays the spin
 * on the client to rebuild every board, line win, explosion map and payout. ReceiveAllGameData
 * clears the previous results and walks the packet section by section with the DataIndex cursor:
 * money, score, round boards, fire records, refill icons, and then bonus or wild records, chosen
 * by m_MagicWheelData[2]. It then hands over to StartAnalyzeNormal. CheckSlotGame calls itself
 * once per board: it scores lines, explodes the winning cells, refills them and moves on to the
 * next refill board, the next free round, the CheckBonusGame chain, or EndAnalyzeData, which
 * invokes m_CallBack. The cursors _FireNum, _FreeWildNum, m_FillIndex and AnalyzeRoundCount_Bonus
 * take server records strictly in sequence, so the analysis must consume them in the same order
 * the server wrote them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UniRx;
using UnityEngine.UI;

//遊戲的主要資料(ex:遊戲畫面、分析伺服器回傳之格式...etc)
namespace Peldetix{
    /// <summary>
    /// All parsed and derived state lives in fields and is rebuilt by each ReceiveAllGameData call,
    /// so the getters below describe the most recent packet only.
    /// </summary>
    public class GameData : MonoBehaviour
    {

        public delegate void m_delegate();  //分析交給監聽者用的 伺服器解析完後 要告訴client端做什麼事

        /// <summary>
        /// EndAnalyzeData invokes this when the whole chain of boards, free rounds and bonus rounds
        /// is analysed. Because that chain runs synchronously inside ReceiveAllGameData, listeners
        /// can read the getters as soon as it fires. When no listener is set, the call is skipped.
        /// </summary>
        public m_delegate m_CallBack;       //分析交給監聽者用的 伺服器解析完後 要告訴client端做什麼事

        public int PlayerMoney_Server ;     //玩家信息 - 伺服器下傳金額
        /// <summary>
        /// Kept exactly as read so a caller can compare it with the client-side total from
        /// GetGameScore_Client.
        /// </summary>
        public int GameScore_Server;        //玩家分數 - 伺服器下傳本局贏的分數
        /// <summary>
        /// Set to the total bet divided by 100 with integer division, for example 2550 gives 25.
        /// Every line and bonus payout is a multiple of it, so a total bet below 100 makes every
        /// payout 0 and no board counts as a win.
        /// </summary>
        public int betMoney = 0;            //玩家下注
        /// <summary>
        /// Sum of every qualifying line score and every bonus record score. StartAnalyzeNormal
        /// resets it to 0 before the first board.
        /// </summary>
        public int iTotalMoney = 0;         //伺服器分析資料後、算出這局盤面各線、各種蓋電、水果盤...等算出的中獎金額
        /// <summary>
        /// Number of round boards counted from the packet header. It sets how many entries
        /// m_SlotGameData, m_SlotBoomMap and m_SlotWinData get.
        /// </summary>
        private int m_GameRoundCount = 0;   //0不是 Magic Wheel 盤 , n是n個 Magic Wheel盤
        /// <summary>
        /// Read cursor into the packet. After each section it rests on the first byte of the next
        /// section, so the sections must be parsed in their packet order.
        /// </summary>
        private int DataIndex;              //資料前4位 省去 此變數從第5位開始
        /// <summary>
        /// 1-based number of the round being analysed. Every list lookup uses AnalyzeRoundCount -
        /// 1.
        /// </summary>
        public int AnalyzeRoundCount = 0;   //分析多少輪
        /// <summary>
        /// Number of free rounds granted. It grows by 5 each time the fire count reaches 6 in wheel
        /// mode 1, and analysis moves to the next round while AnalyzeRoundCount - 1 is still below
        /// it.
        /// </summary>
        public int m_FreeGame = 0;         //Magic function Free遊戲次數
        /// <summary>
        /// Set when the fire count reaches 6 in wheel mode 0. It is read only when a board ends
        /// without a win and no free rounds remain, and it then starts CheckBonusGame.
        /// </summary>
        private bool m_isBonus;                    //當回合是否為BOdNUS
        /// <summary>
        /// 1-based index of the bonus record being analysed. It is incremented before each
        /// CheckBonusGame call, which reads m_BGRoundData[AnalyzeRoundCount_Bonus - 1].
        /// </summary>
        public int AnalyzeRoundCount_Bonus = 0;   //分析Bonus多少輪
        /// <summary>
        /// Loop counters shared by several methods, including the recursive ones. A call that uses
        /// one of these counters must never be made from inside a loop driven by the same counter,
        /// or the outer loop will be corrupted. The recursive calls in CheckSlotGame and
        /// CheckBonusGame come after their loops for this reason.
        /// </summary>
        private int index_i, index_k, index_w , index_x;
        /// <summary>
        /// Rebuilt on every TransInitSlotData call, so each returned grid is a fresh list and
        /// earlier boards are not overwritten.
        /// </summary>
        private List<List<int>> _TempSlot_Trans; //盤面轉換( 1D -> 2D)
        /// <summary>
        /// Score of the last line that qualified on the current board. It stays 0 when no line
        /// qualifies, and CheckSlotGame uses that to tell a winning board from a dead one.
        /// </summary>
        private int _RoundScore = 0;
        /// <summary>
        /// Number of combinations for the current line: the product of the matching cell counts of
        /// each connected reel. For example, 2, 2 and 1 matches give 4.
        /// </summary>
        private int _ScoreTimes = 0;
        /// <summary>
        /// Matching cells found in the reel currently being scanned.
        /// </summary>
        private int _tempScoreTimes = 0;
        /// <summary>
        /// Bit pattern of connected reels. Each connected reel sets the low bit and then shifts
        /// left, so 1 to 5 reels give 2, 6, 14, 30 and 62, which GetLineCount turns back into a
        /// reel count.
        /// </summary>
        private int _tempLineCount = 0;
        /// <summary>
        /// Number of cells with icon 9 inside the current line. Each one adds 2 to the line
        /// multiplier.
        /// </summary>
        private int _tempWildX2Count = 0;
        /// <summary>
        /// Index into m_SlotFireData. It starts at 0 for the first board and moves on by one after
        /// every winning board and every free round.
        /// </summary>
        private int _FireNum = 0;                                  //第幾列火焰群
        /// <summary>
        /// Fires that have been hit by exploding cells. It is capped at 6; reaching 6 triggers the
        /// mode in m_MagicWheelData[2].
        /// </summary>
        private int m_MagicWheelFireCount = 0;
        /// <summary>
        /// Set to 2 when the trigger fires in wheel modes 2 or 3. Each converted board uses up one.
        /// </summary>
        private int m_FreeWildRoundCount = 0;   //幾局FreeWild
        /// <summary>
        /// Index into m_SlotFreeWildData. It moves on by one for each board on which cells are
        /// turned into 8 or 9.
        /// </summary>
        private int _FreeWildNum = 0;                              //第幾列轉換WILD、WILDX2
        /// <summary>
        /// Next unused entry in m_SlotFillIcons. Refill icons are consumed in sequence across every
        /// board and round of the packet.
        /// </summary>
        private int m_FillIndex = 0;                                       //第幾個補盤

        /// <summary>
        /// Starts at 3 when the bonus chain begins. It drops by one for each bonus record without a
        /// winning cell and rises by one, capped at 3, when a record carries both cell flags.
        /// </summary>
        private int m_BonusLife;                                       //Bonus血量

        /// <summary>
        /// 整個遊戲盤面資料演算後 前端需要的資料 (5連輪   =>  一般局(壓押線 1次)、鬼靈Free局  ->  可能經過了 n次分析 ex:連線、轉換Wild、轉換WILDX2...等 計算出整局每局需要的資料  )
        /// Round:這次共九局  -  第m_SlotGameData[i]
        /// Nums:一整局數中的第幾次分析 ex:連線、轉換Wild、轉換WILDX2...等  - m_SlotGameData[i]
        /// List1:盤面的5輪  - m_SlotGameData[i][j][k]
        /// List2:這輪的滾軸編號 - m_SlotGameData[i][j][k][w]
        /// </summary>
        /// <typeparam name="List"></typeparam>
        /// <returns></returns>
        private List<List<List<List<int>>>> m_SlotGameData = new List<List<List<List<int>>>>();

        /// <summary>
        /// 整個遊戲盤面爆牌圖資料 對應 m_SlotGameData
        /// </summary>
        /// <typeparam name="List"></typeparam>
        /// <returns></returns>
        private List<List<List<List<int>>>> m_SlotBoomMap = new List<List<List<List<int>>>>();

        /// <summary>
        ///
        /// [外層]:幾次分析
        /// [ex]: 16張卡片  中+4卡片  -> 送火1個 -> 集滿6個火 -> 
        ///                                  瘋狂排盤 ->  WildX2 Free進行 (連續進行 本局Free次數 )-> 中爆牌送火
        ///                                  瘋狂排盤 ->  Wild Free進行
        /// 有 5次爆牌、3次蓋電-> 所以 0、1、3、5、6 ( 0：中線獎  1：蓋電  3：蓋電   5、6：Free時之爆牌中線獎 )
        /// 
        /// </summary>
        /// <typeparam name="List"></typeparam>
        /// <returns></returns>
        private List<List<List<List<int>>>> m_SlotWinData = new List<List<List<List<int>>>>();

        /// <summary>
        /// 新增火焰墜落圖
        /// m_SlotFireData[PlayerAwardData[1]][DownWallData[i, j] 為第幾陣列 , 有幾組火焰數量 , 火焰位置]
        /// 0   [0]割火  ->  (addNum = 1    NowOpenNum = 4)  -> 本局幾個火
        /// 1   [0]割火  ->  (addNum = 0    NowOpenNum = 4) 、[1](位置)送一個給割火
        /// 2   [0補火  ->  (addNum = 5 、 [1](位置)、[2](位置)、[3](位置)、[4](位置)、[5](位置)
        /// 3   [0補火  ->  (addNum = 4 、 [1](位置)、[2](位置)、[3](位置)、[4](位置)
        /// addNum = 1 把當然玩家放置的火焰撤回
        /// addNum = 2 或 3 補齊 4顆火焰  其中 2吃法術運 3 沒吃法術輪
        /// addNum = 0 玩家新增火焰
        /// addNum = 5 送兩個火  颶風模式
        /// addNum = 4 送一個火  原子魔臨
        /// </summary>
        private List<List<int>> m_SlotFireData = new List<List<int>>();

        /// <summary>
        /// 處理FreeWild
        /// 例如 本局總共送出WILD數量 , 那局 有幾個位置是WILD 、 [n](位置)、[n](位置)
        /// </summary>
        /// <typeparam name="int"></typeparam>
        /// <returns></returns>
        private List<List<int>> m_SlotFreeWildData = new List<List<int>>();

        /// <summary>
        /// 法術輪運用!  > 爆牌後檢查火焰位置 ->  若有送ICON -> 檢查火焰位置 -> 6顆火 -> 跑法術輪
        /// 長度 5 [0]幾次apnc次數 [1] Icon編號=10/11 [2] 產出法術圖Index值 ex:輪盤轉到BONUS:0  Free:1   例如:此值2以上 產出法術圖Index值 -1與12為安慰獎系列
        /// </summary>
        /// <typeparam name="int"></typeparam>
        /// <returns></returns>
        private List<int> m_MagicWheelData = new List<int>();

        /// <summary>
        /// 補盤資訊
        /// </summary>
        /// <typeparam name="int"></typeparam>
        /// <returns></returns>
        private List<int> m_SlotFillIcons = new List<int>();

        /// <summary>
        /// Distinct icons below 10 found in reel 0 of the board being scored. Each one is tried as
        /// the start of a line.
        /// </summary>
        private List<int> _CheckIcon = new List<int>();

        /// <summary>
        /// Positions are stored as reel * 4 + cell, so 13 means reel 3, cell 1. The list is kept
        /// sorted ascending.
        /// </summary>
        private List<int> m_TempSlotFirePosData = new List<int>(); //連線後先檢查盤面火焰位置，再等待補盤檢查哪些火焰是被kill的，再產生現在累積的盤面火焰位置

        /// <summary>
        /// Bonus局資料 0:BAR種類 + Bar是否被取代(int) + 3種本篇取代Bar類型 1:該Bar是第幾格被取代(int) + 1:數量(int) + Random幾個Bar中, n格中的Bar跑到金銀銅  ; 后 無
        /// </summary>
        /// <typeparam name="List"></typeparam>
        /// <returns></returns>
        private List<List<int>> m_BGRoundData = new List<List<int>>();
        


        #region 所有盤面收到的資料 一次拆完
        /// <summary>
        /// 收遊戲訊息
        /// </summary>
        /// <param name="_AllData"></param>
        public void ReceiveAllGameData(byte[] _AllData , long _TotalBetMobey)
        {

            #region 系統資料
            // Empty every list and counter that parsing appends to or compares against, so data
            // from a previous packet cannot mix with this one.
            m_SlotGameData.Clear();
            m_SlotBoomMap.Clear();
            m_SlotWinData.Clear();
            m_SlotFireData.Clear();
            m_MagicWheelData.Clear();
            m_TempSlotFirePosData.Clear();
            m_GameRoundCount = 0;
            m_MagicWheelFireCount = 0;
            m_SlotFillIcons.Clear();
            m_BGRoundData.Clear();
            m_SlotFreeWildData.Clear();
            m_FreeGame = 0;
            m_isBonus = false;

            // Integer division of a long, for example 2550 gives 25 and 99 gives 0.
            betMoney = (int)(_TotalBetMobey / 100);


            #endregion
            // Byte 0 is not read. The first integer starts at byte 1 and the second at byte 5,
            // which leaves the cursor at 9 when the round headers begin.
            DataIndex = 1;

            #region 玩家錢的資料解析
            // After each of the two integer reads the cursor moves past four bytes.
            PlayerMoney_Server = A.NetUtil.ReadInt(_AllData, DataIndex);
            Debug.Log("玩家的錢: "+PlayerMoney_Server);
            DataIndex+=4;
            #endregion

            #region 本局贏的分數
            GameScore_Server = A.NetUtil.ReadInt(_AllData, DataIndex);
            Debug.Log("本局贏得: "+GameScore_Server);
            DataIndex+=4;
            #endregion

            #region 這次遊戲有幾局
            // Count the rounds by skipping their fixed-size blocks until a 255 byte. Round one is
            // 13 bytes (3 wheel bytes plus 10 board bytes) and each later round is 10. For
            // example, with three rounds the cursor goes 9, 22, 32, 42, and byte 42 must be 255.
            while (_AllData[DataIndex] != 255)
            {
                m_GameRoundCount++;
                if (m_GameRoundCount == 1)
                {
                    DataIndex += 13;
                }
                else
                {
                    DataIndex += 10;
                }
            }
            Debug.Log("這次遊戲的局數: " + m_GameRoundCount);
            // Step back over the blocks that were just counted so the per-round loop can read
            // them. In the three-round example, 13 + 2 * 10 = 33 takes the cursor from 42 back to
            // 9.
            DataIndex -= 13 + (m_GameRoundCount - 1) * 10;
            #endregion

            #region 整場遊戲各局的資訊
            // Each round gets empty board, explosion and win lists, so the round index lines up
            // across all three collections.
            for (index_i = 0; index_i < m_GameRoundCount; index_i++)
            {
                //初始化每一回合的資料
                m_SlotGameData.Add(new List<List<List<int>>>());
                m_SlotBoomMap.Add(new List<List<List<int>>>());
                m_SlotWinData.Add(new List<List<List<int>>>());

                //回合一才有送的資料
                if (index_i == 0)
                {
                    // Only round one carries the three wheel bytes. The first two are split into
                    // high and low nibbles and the third is kept whole, giving five entries. For
                    // example, bytes 0x12, 0x30, 0x07 give 1, 2, 3, 0, 7, so m_MagicWheelData[2]
                    // is the high nibble of the second byte, here 3.
                    for (index_k = DataIndex; index_k < (DataIndex + 3); index_k ++)
                    {
                        if (index_k == (DataIndex + 2)){
                            m_MagicWheelData.Add(_AllData[index_k]);
                        }else{
                            m_MagicWheelData.Add((_AllData[index_k] & 240) >> 4);
                            m_MagicWheelData.Add((_AllData[index_k] & 15));
                        }
                    }
                    DataIndex += 3;
                }
                //初始盤面
                List<int> initData = new List<int>();
                // Ten bytes hold twenty cells, two per byte with the high nibble first. For
                // example, 0x4A gives the cells 4 and 10. They are added in the order
                // TransInitSlotData expects: reel 0 cells 0 to 3, then reel 1, and so on.
                for (index_k = DataIndex; index_k < (DataIndex + 10); index_k += 1)
                {
                    initData.Add((_AllData[index_k] & 240) >> 4);
                    initData.Add((_AllData[index_k] & 15));
                }
                DataIndex += 10;
                // The server board becomes board 0 of the round. Refill boards found during
                // analysis are appended after it.
                m_SlotGameData[index_i].Add(TransInitSlotData(initData , true));
            }
            // Consume the 255 that closed the round blocks.
            if (_AllData[DataIndex] == 255)
            {
                DataIndex++;
            }
            #endregion

            #region 整場遊戲各局的火焰資料
            if (DataIndex < _AllData.Length)
            {
                string Result;
                // Each fire record is a count byte followed by that many position bytes. For
                // example, 2, 5, 13 gives [2, 5, 13] and moves the cursor by 3. Records continue
                // until a byte of 254 or 255, or the end of the packet.
                while (DataIndex < _AllData.Length && _AllData[DataIndex] < 254)
                {
                    Result = string.Empty;
                    List<int> fireData = new List<int>();
                    fireData.Add(_AllData[DataIndex]);
                    Debug.Log("火焰個數: " + _AllData[DataIndex]);
                    ++DataIndex;
                    for (index_i = 0; index_i < _AllData[DataIndex-1]; ++index_i)
                    {
                        fireData.Add(_AllData[DataIndex + index_i]);
                        Result = Result + _AllData[DataIndex + index_i] + ", ";
                    }

                    Debug.Log("火焰位置: " + Result);
                    DataIndex += _AllData[DataIndex - 1];
                    m_SlotFireData.Add(fireData);
                }
            }
            #endregion

            #region 整場遊戲幾局的補盤資料
            //補盤資料
            if (DataIndex < _AllData.Length)
            {
                // After a 255 marker, refill icons are nibble pairs, except a byte directly
                // followed by 255, which is stored whole. For example, 0x35, 0x07, 0xFF gives 3,
                // 5, 7.
                if (_AllData[DataIndex] == 255)
                {
                    DataIndex++;

                    while (DataIndex < _AllData.Length && _AllData[DataIndex] != 255)
                    {
                        if (_AllData[DataIndex + 1] == 255)
                        {
                            m_SlotFillIcons.Add(_AllData[DataIndex]);
                        }
                        else
                        {
                            m_SlotFillIcons.Add((_AllData[DataIndex] & 240) >> 4);
                            m_SlotFillIcons.Add((_AllData[DataIndex] & 15));
                        }
                        DataIndex++;
                    }
                }
                else if(_AllData[DataIndex] == 254)
                {
                    // After a 254 marker every byte is split into two nibbles, so 0x35, 0x07 gives
                    // 3, 5, 0, 7. Neither loop consumes the closing 255; the check after this
                    // region does.
                    DataIndex++;

                    while (DataIndex < _AllData.Length && _AllData[DataIndex] != 255)
                    {
                        m_SlotFillIcons.Add((_AllData[DataIndex] & 240) >> 4);
                        m_SlotFillIcons.Add((_AllData[DataIndex] & 15));
                        DataIndex++;
                    }
                }
                Debug.Log("有無補盤資訊: " + m_SlotFillIcons.Count);
            }
            #endregion

            #region 整場遊戲Bonus回合/Magic Free回合資料
            // Skip the 255 that closes the refill section so the cursor sits on the first bonus or
            // wild byte.
            if (_AllData[DataIndex] == 255)
            {
                DataIndex++;
            }

            if (DataIndex < _AllData.Length)
            {
                // The high nibble of the second wheel byte decides what the trailing section
                // holds: 0 means bonus records and 2 or more means wild records. With 1 nothing
                // further is read.
                if (m_MagicWheelData[2] == 0)
                {
                    Debug.Log("這次有Bonus");

                    string Result;
                    List<int> bonusBytes = new List<int>();
                    // Copy every bonus byte up to the closing 255. The records are then cut from
                    // this copy seven bytes at a time.
                    while (DataIndex < _AllData.Length && _AllData[DataIndex] != 255)
                    {
                        bonusBytes.Add(_AllData[DataIndex]);
                        DataIndex++;
                    }

                    // Every bonus record is 7 bytes: one bar byte and then six cell bytes. The
                    // loop moves i on by hand; the i++ after the bar byte and the six in the inner
                    // loop make up one record's step, so i steps back once to offset the loop's own i++.
                    for (int i = 0 ; i < bonusBytes.Count ; i++){
                        Result = string.Empty;
                        bool isFrog = false;
                        int iOneBar = -1;
                        List<int> roundRecord = new List<int>();

                        // A bar byte of 10 or more marks the record type with the first flag;
                        // cells are tested separately below.
                        if (bonusBytes[i] >= 10){ //含有Frog
                            isFrog = true;
                        }
                        iOneBar = bonusBytes[i];
                        i++;

                        int FrogPosCount = 0; //這回合Frog總共幾格
                        for (index_i = 0 ; index_i < 6; index_i++){
                            // A cell counts as marked when its value modulo 100 is at least 10.
                            // For example, 14 and 113 qualify, while 3 and 105 do not. The
                            // recorded value is the cell's index within the record, from 0 to 5.
                            if ((bonusBytes[i + index_i] % 100) >= 10) //Frog位置
                            {
                                roundRecord.Add(index_i);
                                Result = Result + index_i + ", ";
                                FrogPosCount ++ ;
                            }
                        }

                        // The type code at index 0 combines the two tests: 0 means neither, 1
                        // means marked cells only, 2 means a bar of 10 or more only, and 3 means
                        // both. Only types 1 and 3 also get the marked-cell count at index 1,
                        // followed by the cell indexes.
                        if (!isFrog && FrogPosCount == 0){
                            roundRecord.Insert(0 , 0);
                            Result = "0,   ";
                        }else if(!isFrog && FrogPosCount > 0){
                            roundRecord.Insert(0 , 1);
                            roundRecord.Insert(1 , FrogPosCount);
                            Result = "1,   "+ FrogPosCount + ", " + Result + "    ";
                        }
                        else if (isFrog && FrogPosCount == 0){
                            roundRecord.Insert(0 , 2);
                            Result = "2,   ";
                        }else if (isFrog && FrogPosCount > 0){
                            roundRecord.Insert(0 , 3);
                            roundRecord.Insert(1 , FrogPosCount);
                            Result = "3,   "+ FrogPosCount + ", " + Result + "    ";
                        }
                        // Finished record layout: type code, then the optional count and cell
                        // indexes, then the bar byte and the six raw cell bytes. For example, bar
                        // 3 with cells 3, 14, 5, 113, 2, 7 becomes [1, 2, 1, 3, 3, 3, 14, 5, 113,
                        // 2, 7]. CheckBonusGame relies on this order to find the bar byte.
                        roundRecord.Add(iOneBar);
                        Result = Result + iOneBar + ", ";
                        for (index_i = 0 ; index_i < 6 ; index_i++){
                            roundRecord.Add(bonusBytes[i]);
                            Result = Result + bonusBytes[i] + ", ";
                            i++;
                        }
                        i--;
                        m_BGRoundData.Add(roundRecord);
                        Debug.Log("第 "+(m_BGRoundData.Count - 1) +" 回合，資訊: "+Result);
                    }
                    
                }else if (m_MagicWheelData[2] >= 2 ){ //wild系統
                    Debug.Log("這次有送WILD");
                    // Each wild record is a count byte followed by that many positions, read like
                    // a fire record, until a 255 byte. CheckSlotGame uses one record per converted
                    // board.
                    while (DataIndex < _AllData.Length && _AllData[DataIndex] != 255)
                    {
                        string ResultTemp = string.Empty;
                        List<int> tempFreeWild = new List<int>();

                        ResultTemp = ResultTemp + _AllData[DataIndex] + ", ";
                        tempFreeWild.Add(_AllData[DataIndex]);
                        DataIndex ++;
                        for(index_i = 0 ; index_i < _AllData[DataIndex-1] ; index_i++){
                            tempFreeWild.Add(_AllData[DataIndex + index_i]);
                            ResultTemp = ResultTemp + _AllData[DataIndex + index_i] + ", ";
                        }
                        DataIndex += _AllData[DataIndex - 1];
                        m_SlotFreeWildData.Add(tempFreeWild);
                        Debug.Log("第 "+(m_SlotFreeWildData.Count - 1)+ " 回合，資訊: "+ResultTemp);
                    }
                }
                
            }

            #endregion

            #region 盤面初始化後 ， 交給演算法分析
            //演算法
            StartAnalyzeNormal();
            #endregion

        }
        #endregion

        #region 開始分析資料 (Normal)

        /// <summary>
        /// 分析後已經將資料儲存在變數中  ->  二維長陣列 
        /// 接下來要幹嘛->  依照_Trans_array2D進行盤面顯示 -> 播動畫、CHINA文字跳出...etc
        /// 目前已經將整個盤面產製在m_Trans_array2D了
        /// </summary>
        private void StartAnalyzeNormal(){
            // The analysis counters are reset here rather than in ReceiveAllGameData, so the chain
            // always starts from round 1, fire record 0 and refill icon 0.
            AnalyzeRoundCount = 1;              //這局第1盤
            AnalyzeRoundCount_Bonus = 0;        //Bonus局第0盤 播放BonusGame時候 UI文字要顯示用
            iTotalMoney = 0;                    //算法中再計算出每局的贏分
            _FireNum = 0;                       //火焰資料群編號,直接從中抓數據 Ex:抓wild、轉WILD、轉WILDX2...etc
            _FreeWildNum = 0;                   //轉換幾局格子成WILD、WILDX2
            m_FillIndex = 0;                    //開始逐一填補盤面資訊
            _CheckIcon.Clear();

            // Load the fires of record 0 as the fires already on the first board. This needs at
            // least one fire record in the packet.
            for (index_i = 0; index_i < m_SlotFireData[_FireNum][0]; index_i ++){
                m_TempSlotFirePosData.Add(m_SlotFireData[_FireNum][index_i + 1]);
            }
            // Positions are sorted so the debug output and the later removal pass see them in
            // ascending order.
            m_TempSlotFirePosData.Sort();                       //將火焰位置做排序
            string strTest = string.Empty;
            for(index_i = 0; index_i < m_TempSlotFirePosData.Count ; index_i++){
                strTest = strTest + m_TempSlotFirePosData[index_i]+", ";
            }
            //這局進來當下的火焰位置
            Debug.Log("目前盤面火焰位置: "+strTest);

            // Start the recursive analysis on board 0 of round 1 with no wheel effect active.
            // Everything after this runs inside nested CheckSlotGame calls.
            CheckSlotGame(m_SlotGameData[AnalyzeRoundCount - 1][0] , false);
        }

        #endregion

        #region 分析完盤面

        /// <summary>
        /// 分析完成 -> 播放 Coin Fly
        /// </summary>
        private void EndAnalyzeData(){ //分析完這回合  Invoke Data
            
            #region 分析完，盤面情況
            Debug.Log("------------------------------------------------盤面---------------------------------------------------------------");
            string Result = string.Empty;
            
            // Debug dump of every board of every round. Each printed row is one cell index read
            // across all reels of that board.
            for (int i = 0; i < m_SlotGameData.Count; ++i)
            {
                Debug.Log("第 " + i + " 回合-------------");
                for (int j = 0; j < m_SlotGameData[i].Count; ++j)
                {
                    Debug.Log("第 " + j + " 盤的盤面~~!!!");
                        for (int k = 0; k < 4; ++k)
                        {
                            Result = string.Empty;
                            for (int w = 0; w < m_SlotGameData[i][j].Count; ++w)
                            {
                                Result = Result + m_SlotGameData[i][j][w][k] + ", ";
                            }
                            Debug.Log(Result);
                        }
                }
            }
            Debug.Log("----------------------------------------------------------------------------------------------------------------------");
            #endregion

            //通知BetManager client端遊戲分析完畢
            if(m_CallBack != null){
                // The end of the analysis chain: every path through CheckSlotGame and
                // CheckBonusGame finishes here once.
                m_CallBack();
            }
            
            //目前盤面  -> 讓監聽者取用
        }

        #endregion

        #region 哪裡有 連線餐種(主遊戲程式)
        /// <summary>
        /// 爆牌線檢查
        /// </summary>
        /// <param name="_NowGrids">當前盤面</param>
        private void CheckSlotGame(List<List<int>> _NowGrids , bool _isStartMagic){
            #region 當前盤面
            Debug.Log("------------------------------------------------這次盤面---------------------------------------------------------------");
            string Result = string.Empty;
            // Print the board as 4 rows across 5 reels. The grid itself is stored as 5 reels of 4
            // cells.
            for(int j = 0 ; j < 4 ; j++){
                Result = string.Empty;
                for(int i = 0 ; i < 5 ; i++){
                    Result = Result + _NowGrids[i][j] + ", ";
                }
                Debug.Log(Result);
            }
            Result = string.Empty;
            for(int i = 0 ; i < m_MagicWheelData.Count ; i++){
                Result = Result + m_MagicWheelData[i] + ", ";
            }
            Debug.Log("法術輪: "+Result);
            Debug.Log("----------------------------------------------------------------------------------------------------------------------");
            #endregion

            #region 連線處理(不在進入Free輪盤中)

            #region 查看這輪是否啟動法術輪機制
            //備用盤面
            List<List<int>> _NextRoundSlot = new List<List<int>>();
            // Work on a deep copy so wild conversions and scoring never change the board already
            // stored in m_SlotGameData. The refill board is built from this copy, so converted
            // wilds carry over into it.
            for (index_i = 0; index_i < _NowGrids.Count; index_i++)
            {
                List<int> column = new List<int>();
                for (index_x = 0; index_x < _NowGrids[index_i].Count; index_x ++)
                {
                    column.Add(_NowGrids[index_i][index_x]);
                }
                _NextRoundSlot.Add(column);
            }
            
            // This flag is a parameter. Clearing it below only changes the value passed to the
            // next recursive call and the fire logic of this board.
            if (_isStartMagic){
                if (m_MagicWheelData[2] == 0){
                    Debug.Log("法術輪啟動中，狀態: BONUS");
                } else if (m_MagicWheelData[2] == 1){
                    Debug.Log("法術輪啟動中，狀態: Free Game");
                } else if (m_MagicWheelData[2] == 2){
                    Debug.Log("法術輪啟動中，狀態: WildX2");
                    
                    Debug.Log("剩餘幾次機會: "+ m_FreeWildRoundCount +" 次");
                    
                    // On each of the two wild boards, the next wild record is applied to the copy.
                    // After the second one the wheel effect ends and the fire count goes back to
                    // 0.
                    if (m_FreeWildRoundCount > 0){ //FreeRoll
                        m_FreeWildRoundCount -- ;
                        if (m_FreeWildRoundCount == 0){
                            _isStartMagic = false;
                            m_MagicWheelFireCount = 0; //預設要>= 6 再下次盤面前要重置
                        }
                        
                        string strTest = string.Empty;
                        //將此輪盤面換成WILD
                        for (index_i = 0 ; index_i < m_SlotFreeWildData[_FreeWildNum][0] ; index_i++){
                            // A position p maps to reel p / 4, cell p % 4. For example, 13 turns
                            // reel 3, cell 1 into 9. Mode 3 below does the same with 8.
                            _NextRoundSlot[m_SlotFreeWildData[_FreeWildNum][1 + index_i] / 4][m_SlotFreeWildData[_FreeWildNum][1 + index_i] % 4] = 9;
                            strTest = strTest + m_SlotFreeWildData[_FreeWildNum][1 + index_i] + ", ";
                        }
                        _FreeWildNum ++;
                        Debug.Log("哪些位置被轉換WILDX2: "+strTest);
                    }else{
                        Debug.Log("犬神WILDX2 早已結束，不該進入這裡");
                    }
                } else if (m_MagicWheelData[2] == 3){
                    Debug.Log("法術輪啟動中，狀態: Wild");
                    
                    Debug.Log("剩餘幾次機會: "+ m_FreeWildRoundCount +" 次");
                    
                    if (m_FreeWildRoundCount > 0){ //FreeRoll
                        m_FreeWildRoundCount -- ;
                        if (m_FreeWildRoundCount == 0){
                            _isStartMagic = false;
                            m_MagicWheelFireCount = 0;
                        }
                        string strTest = string.Empty;
                        //將此輪盤面換成WILD
                        for (index_i = 0 ; index_i < m_SlotFreeWildData[_FreeWildNum][0] ; index_i++){
                            _NextRoundSlot[m_SlotFreeWildData[_FreeWildNum][1 + index_i] / 4][m_SlotFreeWildData[_FreeWildNum][1 + index_i] % 4] = 8;
                            strTest = strTest + m_SlotFreeWildData[_FreeWildNum][1 + index_i] + ", ";
                        }
                        _FreeWildNum ++;
                        Debug.Log("哪些位置被轉換WILD: "+ strTest);
                    }else{
                        Debug.Log("貓又WILD 早已結束，不該進入這裡");
                    }

                }
            }
            #endregion

            // Per-board scoring state is reset here. The iTotalMoney total keeps growing across
            // boards.
            _CheckIcon.Clear();
            _RoundScore = 0;
            List<List<int>> _LinesData = new List<List<int>>();
            List<List<int>> _LineBoom = new List<List<int>>(); // 爆牌圖
            // Explosion map in the same 5 by 4 shape as the board. A cell marked 1 is removed and
            // refilled.
            for (index_i = 0; index_i < 5; ++index_i)
            {
                _LineBoom.Add(new List<int> { 0, 0, 0, 0 }); //預設盤面規模與 _NowGrids.Count 跟 _NowGrids[每一個陣列].Count 一樣 = 5 X 4
            }

            //找出開頭ICON
            for (index_i = 0; index_i < 4; ++index_i)
            {
                // Icons of 10 or more are never line starts, while 8 and 9 are kept and handled by
                // the wild branch.
                if (!_NextRoundSlot.Count.Equals(0) && !_CheckIcon.Contains(_NextRoundSlot[0][index_i])){ //是為了找第一列出現了 哪些Icon OR Wild
                    if (_NextRoundSlot[0][index_i] < 10){ //扣除 Emp、Frog、Pic
                        _CheckIcon.Add(_NextRoundSlot[0][index_i]);
                    }
                }
            }

            //以開頭ICON , 開始檢查每個ICON的連線、組合數、連線資料...etc、產出後進來的狀態盤面
            for(index_i = 0 ; index_i < _CheckIcon.Count ; index_i ++){
                Debug.Log("開頭ICON : "+_CheckIcon[index_i]);
                // Combinations start at 1 and are multiplied by each connected reel's count.
                _ScoreTimes = 1;
                if (_CheckIcon[index_i] != 8 && _CheckIcon[index_i] != 9){ //非WIlD 、 WILDX2
                    Debug.Log("非 Wild開頭ICON -------------------");
                    _tempLineCount = 0;
                    _tempWildX2Count = 0;
                    List<int> _lineRecord = new List<int>();
                    _lineRecord.Add(_CheckIcon[index_i]); //加入ICON類型
                    //判斷這個開頭、於下一輪也任然是該ICON
                    for(index_k = 0 ; index_k < _NextRoundSlot.Count ; index_k++){
                        _tempScoreTimes = 0;
                        for(index_w = 0 ; index_w < 4 ; index_w++){
                            // In reel 0 only the start icon itself counts. From reel 1 onward, 8
                            // and 9 also substitute for it.
                            if (_NextRoundSlot[index_k][index_w] == _CheckIcon[index_i] || ( index_k != 0 && (_NextRoundSlot[index_k][index_w] == 8 || _NextRoundSlot[index_k][index_w] == 9))){ 
                                // 若是相連的就不包含開頭ICON , 其他Wild、WILDX2是包含的
                                _lineRecord.Add(index_k * 4 + index_w); //4格 * 換1輪 + 格子index
                                // The low bit is set at most once per reel, however many cells
                                // match. For example, reels 0, 1 and 2 matching and reel 3 not
                                // gives 1, 2, 3, 6, 7, 14, and the loop stops at 14.
                                if ((_tempLineCount & 1) == 0){
                                    _tempLineCount ++;                  //先讓1變成0，再 << 1
                                }
                                _tempScoreTimes ++; //等下乘出來的數值會影響開頭以後，所分數倍數，如果為0會等此輪直接沒東西可以爆
                                if (_NextRoundSlot[index_k][index_w] == 9){
                                    _tempWildX2Count ++;
                                }
                            }
                        }
                        // A reel without a match leaves the low bit clear, which ends the line.
                        // That reel adds no positions and does not touch _ScoreTimes.
                        if ((_tempLineCount & 1) == 0){
                            break;
                        }
                        _tempLineCount <<= 1;
                        _ScoreTimes *= _tempScoreTimes; //上方會讓_tempScoreTimes有機會是0，此輪如果是0就會直接不算分數
                    }
                    Debug.Log("幾連線 轉換前: "+_tempLineCount+", 轉換後: "+GetLineCount(_tempLineCount));

                    // A pattern of 14 or more means at least three connected reels. Shorter lines
                    // score nothing and mark no cells.
                    if (_tempLineCount >= 14)
                    {
                        if (_tempWildX2Count > 0)
                        {
                            // Worked example: icon 4 with 2, 2 and 1 matching cells over three
                            // reels, one of them a 9, gives 4 * (betMoney * 40) * 2 * 1. With
                            // betMoney 25 that is 8000. Two 9s would give a multiplier of 4 and
                            // three would give 6.
                            _RoundScore = _ScoreTimes * GetLineMoney(_CheckIcon[index_i], GetLineCount(_tempLineCount)) * 2 * _tempWildX2Count;
                        }
                        else
                        {
                            _RoundScore = _ScoreTimes * GetLineMoney(_CheckIcon[index_i], GetLineCount(_tempLineCount));
                        }
                        // Line record layout: icon, reel count, score, combinations, number of 9s,
                        // then from index 5 the cell positions. Consumers of GetSlotWinData and
                        // the explosion loop below read it by these indexes.
                        _lineRecord.Insert(1, GetLineCount(_tempLineCount));
                        _lineRecord.Insert(2, _RoundScore);
                        _lineRecord.Insert(3, _ScoreTimes);
                        _lineRecord.Insert(4, _tempWildX2Count);
                        Debug.Log("連線數: "+GetLineCount(_tempLineCount));
                        Debug.Log("分數: "+_RoundScore);
                        Debug.Log("組合數: "+_ScoreTimes);
                        Debug.Log("WILDX2個數: "+_tempWildX2Count);
                        iTotalMoney += _RoundScore;
                        _LinesData.Add(_lineRecord);

                        // Every matched cell of a qualifying line is marked. A cell shared by two
                        // lines is simply marked twice.
                        for (index_x = 5; index_x < _lineRecord.Count; index_x ++)
                        {
                            _LineBoom[_lineRecord[index_x] / 4][_lineRecord[index_x] % 4] = 1;
                        }
                    }
                }else{ //開頭Wild , WILDX2ICON
                    Debug.Log("Wild開頭ICON ------------------------");
                    // A wild start is scored against each real icon it can join. First, count how
                    // many reels from reel 0 hold an 8 or 9.
                    int BreakNum = 0;
                    _tempLineCount = 0;
                    for (index_k = 0 ; index_k < _NextRoundSlot.Count ; index_k ++){
                        for (index_w = 0 ; index_w < _NextRoundSlot[index_k].Count ; index_w++){
                            if (_NextRoundSlot[index_k][index_w] == 8 || _NextRoundSlot[index_k][index_w] == 9){
                                if ((_tempLineCount & 1) == 0){
                                    _tempLineCount ++;
                                }
                            }
                        }
                        if((_tempLineCount & 1) == 0){
                            break;
                        }
                        _tempLineCount <<= 1;
                    }
                    BreakNum = GetLineCount(_tempLineCount);
                    Debug.Log("WILD 總共幾連線 轉換前: "+_tempLineCount+", 轉換後: "+ BreakNum);
                    // BreakNum becomes the highest reel a real icon can be taken from, and it is
                    // capped at 4 because reels are indexed 0 to 4.
                    if (BreakNum >= 5){
                        BreakNum = 4; //起來當第一顆所以 i從1 開始 ， Ex : BreakNum = 4 表示三顆第一顆開頭 且 有連線ICON類型 所以最多取4
                    }
                    // For each reel i within the connected wild stretch, every distinct icon below
                    // 8 in that reel is tried as the line's icon. An icon found in more than one
                    // of these reels is evaluated separately for each.
                    for(int i = 1 ; i < BreakNum + 1 ; i++){
                        List<int> AppearICon = new List<int>();
                        for (index_k = 0 ; index_k < _NextRoundSlot[i].Count ; index_k++){
                            if (_NextRoundSlot[i][index_k] < 8){ //排除wild、wilddx2
                                if (!AppearICon.Contains(_NextRoundSlot[i][index_k])){
                                    AppearICon.Add(_NextRoundSlot[i][index_k]);
                                }
                            }
                        }
                        Debug.Log("Wild 開頭 第 "+ i +" 輪，有 "+ AppearICon.Count + " 個待確認連線ICON");
                        for (index_k = 0 ; index_k < AppearICon.Count ; index_k++){
                            _ScoreTimes = 1;
                            _tempLineCount = 0;
                            List<int> _lineRecord = new List<int>();
                            _lineRecord.Add(AppearICon[index_k]); //加入連線的ICON
                            Debug.Log("連線的ICON編號: "+AppearICon[index_k]);
                            _tempWildX2Count = 0;
                            // Reels before i contribute only their 8 and 9 cells. Because i never
                            // passes BreakNum, each of these reels holds at least one.
                            for (index_w = 0 ; index_w < i ; index_w ++){ //檢查第0輪到此iconIndex - 1輪
                                _tempScoreTimes = 0;
                                for (index_x = 0 ; index_x < _NextRoundSlot[index_w].Count ; index_x ++){
                                    if (_NextRoundSlot[index_w][index_x] == 8 || _NextRoundSlot[index_w][index_x] == 9){
                                        _lineRecord.Add(index_w * 4 + index_x);
                                        if ((_tempLineCount & 1) == 0){
                                            _tempLineCount ++;                  //先讓1變成0，再 << 1
                                        }
                                        _tempScoreTimes ++; //等下乘出來的數值會影響開頭以後，所分數倍數，如果為0會等此輪直接沒東西可以爆
                                        if (_NextRoundSlot[index_w][index_x] == 9){
                                            _tempWildX2Count ++;
                                        }
                                    }
                                }
                                if ((_tempLineCount & 1) == 0){
                                    break;
                                }
                                _tempLineCount <<= 1;
                                _ScoreTimes *= _tempScoreTimes;
                            }
                            for (index_w = i ; index_w < _NextRoundSlot.Count ; index_w ++){
                                _tempScoreTimes = 0;
                                for (index_x = 0 ; index_x < _NextRoundSlot[index_w].Count ; index_x ++){
                                    // In reel i only the icon itself counts; wilds in that reel
                                    // are not added. From the next reel on, the icon or 8 or 9
                                    // continue the line.
                                    if (index_w == i){
                                        if (_NextRoundSlot[index_w][index_x] == AppearICon[index_k]){
                                            _lineRecord.Add(index_w * 4 + index_x);
                                            Debug.Log("第 "+ index_w +" 輪，位置: "+ index_x);
                                            if ((_tempLineCount & 1) == 0){
                                                _tempLineCount ++;                  //先讓1變成0，再 << 1
                                            }
                                            _tempScoreTimes ++; 
                                        }
                                    }else{ //就要判斷下幾輪邊是Wild、WildX2
                                        if (_NextRoundSlot[index_w][index_x] == AppearICon[index_k] || _NextRoundSlot[index_w][index_x] == 8 || _NextRoundSlot[index_w][index_x] == 9){
                                            _lineRecord.Add(index_w * 4 + index_x);
                                            if ((_tempLineCount & 1) == 0){
                                                _tempLineCount ++;                  //先讓1變成0，再 << 1
                                            }
                                            _tempScoreTimes ++; //等下乘出來的數值會影響開頭以後，所分數倍數，如果為0會等此輪直接沒東西可以爆
                                            if (_NextRoundSlot[index_w][index_x] == 9){
                                                _tempWildX2Count ++;
                                            }
                                        }
                                    }
                                }
                                if ((_tempLineCount & 1) == 0){
                                    break;
                                }
                                _tempLineCount <<= 1;
                                _ScoreTimes *= _tempScoreTimes;
                            }
                            Debug.Log("幾連線 轉換前: "+_tempLineCount+", 轉換後: "+GetLineCount(_tempLineCount));
                            // A qualifying wild-start line is scored, laid out and marked exactly
                            // like a normal line, with the icon taken from reel i.
                            if (_tempLineCount >= 14){
                                if (_tempWildX2Count > 0){
                                    _RoundScore = _ScoreTimes * GetLineMoney(AppearICon[index_k], GetLineCount(_tempLineCount)) * 2 * _tempWildX2Count;
                                }else{
                                    _RoundScore = _ScoreTimes * GetLineMoney(AppearICon[index_k], GetLineCount(_tempLineCount));
                                }
                                _lineRecord.Insert(1, GetLineCount(_tempLineCount));
                                _lineRecord.Insert(2, _RoundScore);
                                _lineRecord.Insert(3, _ScoreTimes);
                                _lineRecord.Insert(4, _tempWildX2Count);
                                Debug.Log("連線數: "+GetLineCount(_tempLineCount));
                                Debug.Log("分數: "+_RoundScore);
                                Debug.Log("組合數: "+_ScoreTimes);
                                Debug.Log("WILDX2個數: "+_tempWildX2Count);
                                iTotalMoney += _RoundScore;
                                _LinesData.Add(_lineRecord);
                                for (index_x = 5; index_x < _lineRecord.Count; ++index_x)
                                {
                                    _LineBoom[_lineRecord[index_x] / 4][_lineRecord[index_x] % 4] = 1;
                                }
                            }
                        }
                    }
                }
            }
            
            #region 這局的連線資訊
            Debug.Log("-------------------這盤的連線資料----------------------------");
            // Debug total only. It sums index 2, the score, of each line found on this board.
            int totalTemp = 0;
            for (int i = 0; i < _LinesData.Count; ++i)
            {
                Result = string.Empty;
                totalTemp += _LinesData[i][2];
                for (int j = 0; j < _LinesData[i].Count; ++j)
                {
                    if (j == 4)
                    {
                        Result = Result + _LinesData[i][j] + ",     ";
                    }
                    else
                    {
                        Result = Result + _LinesData[i][j] + ", ";
                    }
                }
                Debug.Log("第 " + i + " 條: " + Result);
            }
            Debug.Log("這盤總得分: "+totalTemp);
            Debug.Log("----------------------------------------------------------------------");
            #endregion
            
            // One win list is stored per analysed board, even when it is empty, so
            // m_SlotWinData[r][c] matches board c in m_SlotGameData[r].
            m_SlotWinData[AnalyzeRoundCount-1].Add(_LinesData);

            Result = string.Empty;
            for(index_i = 0 ; index_i < m_TempSlotFirePosData.Count; index_i ++){
                Result = Result + m_TempSlotFirePosData[index_i] + ", ";
            }
            Debug.Log("連線前盤面的火位置: "+ Result +"------------------------------------");
            #endregion
            
            // A positive score from any qualifying line makes this a winning board.
            if (_RoundScore > 0) //這局有連線
            {
                // Every winning board uses up one fire record, whether or not the wheel effect is
                // active.
                _FireNum++; //爆牌新增火焰 、 法術輪運用
                if (!_isStartMagic)
                {
                    //累積法術輪(火焰)
                    for (index_i = m_TempSlotFirePosData.Count - 1; index_i >= 0; --index_i)
                    {
                        // Fires whose cell exploded are counted and removed. The loop runs from
                        // the end of the list so RemoveAt does not shift positions that are still
                        // unchecked.
                        if (_LineBoom[m_TempSlotFirePosData[index_i] / 4][m_TempSlotFirePosData[index_i] % 4] == 1)
                        {
                            //新增法術輪累積數量
                            ++m_MagicWheelFireCount;
                            //清除盤面當前火焰
                            m_TempSlotFirePosData.RemoveAt(index_i);
                        }
                    }
                    // Fires beyond six are not kept.
                    if (m_MagicWheelFireCount >= 6)
                    {
                        m_MagicWheelFireCount = 6;
                    }
                    Result = string.Empty;
                    for(index_i = 0 ; index_i < m_TempSlotFirePosData.Count ; index_i++){
                        Result = Result + m_TempSlotFirePosData[index_i] + ", ";
                    }
                    Debug.Log("連線後盤面的火位置: " + Result);
                    Debug.Log("法術輪火焰累積數量: " + m_MagicWheelFireCount);
                    // Six fires start the mode read from m_MagicWheelData[2] and clear every fire
                    // from the board.
                    if (m_MagicWheelFireCount >= 6)
                    {
                        Debug.Log("集滿6個火了! 準備處發法術輪機制，盤面火焰清空");
                        //開啟法術輪機制
                        _isStartMagic = true;
                        m_TempSlotFirePosData.Clear();

                        //設定 Wheel局數
                        if (m_MagicWheelData[2] == 2 || m_MagicWheelData[2] == 3)
                        {
                            // Modes 2 and 3 give two wild boards, mode 1 adds five free rounds and
                            // mode 0 arms the bonus chain. Any other value only sets the flag.
                            m_FreeWildRoundCount = 2;
                        }
                        else if(m_MagicWheelData[2] == 1){
                            m_FreeGame += 5;
                        }else if (m_MagicWheelData[2] == 0)
                        {
                            m_isBonus = true;
                        }
                    }else{ //補盤
                        // Without a trigger, the new fires of the next record join the fires left
                        // on the board and are sorted again.
                        Result = string.Empty;
                        Debug.Log("這次有送幾個火: " + m_SlotFireData[_FireNum][0]);
                        for (index_i = 0; index_i < m_SlotFireData[_FireNum][0]; index_i++)
                        {
                            m_TempSlotFirePosData.Add(m_SlotFireData[_FireNum][index_i + 1]);
                            Result = Result + m_SlotFireData[_FireNum][index_i + 1] + ", ";
                        }
                        m_TempSlotFirePosData.Sort();
                        Debug.Log("這次補盤給的火焰: " + Result);
                    }
                }
                
                //連線爆牌並且補盤(消除掉)
                List<List<int>> _NextGoRoundSlot = new List<List<int>>();
                // Build the refill board reel by reel, cell by cell. Each exploded cell takes the
                // next refill icon. For example, with m_FillIndex at 7, explosions at reel 0 cell
                // 1 and reel 2 cell 3 take icons 7 and 8, leaving m_FillIndex at 9.
                for (index_i = 0; index_i < _NextRoundSlot.Count; index_i ++){
                    List<int> column = new List<int>();
                    for (index_k = 0; index_k < _NextRoundSlot[index_i].Count; index_k ++){
                        if (_LineBoom[index_i][index_k] == 1){ //爆牌
                            column.Add(m_SlotFillIcons[m_FillIndex]);
                            m_FillIndex++;
                        }
                        else{
                            column.Add(_NextRoundSlot[index_i][index_k]);
                        }
                    }
                    _NextGoRoundSlot.Add(column);
                }
                

                #region 爆牌線狀狀態
                Debug.Log("------------------------------------------------爆牌地圖---------------------------------------------------------------");
                Result = string.Empty;
                for(int j = 0 ; j < 4 ; j++){
                    Result = string.Empty;
                    for(int i = 0 ; i < 5 ; i++){
                        Result = Result + _LineBoom[i][j] + ", ";
                    }
                    Debug.Log(Result);
                }
                Debug.Log("----------------------------------------------------------------------------------------------------------------------");
                #endregion

                // The refill board gets the next board index in the round, while the explosion map
                // is stored at the index of the board it came from. So m_SlotBoomMap[r][c]
                // explains how board c became board c + 1.
                m_SlotGameData[AnalyzeRoundCount-1].Add(_NextGoRoundSlot); //補盤後盤面
                m_SlotBoomMap[AnalyzeRoundCount-1].Add(_LineBoom);          //爆牌地圖要顯示輸贏分數需要AnalyzeRoundCount來判斷
                // Recurse on the refill board with the possibly new wheel state. The chain
                // continues until a board has no winning line.
                CheckSlotGame(_NextGoRoundSlot , _isStartMagic);

            }else{
                // Free rounds remain. For example, with m_FreeGame at 5, rounds 2 to 6 are
                // analysed in turn, so the packet must contain at least that many round boards.
                if (AnalyzeRoundCount -1 < m_FreeGame ){ //全盤沒連線，有進入FreeGame就不會清盤火焰
                    Debug.Log("分析完第"+ AnalyzeRoundCount +"局~! -----------------------------------------------------------------------------------------------------------------------");
                    if ((AnalyzeRoundCount - 1) % 5 == 0){  //前幾輪都是BONUS，Group編素0，所以第6輪才是Group變成編號1，在進來時就要清掉火焰
                        _isStartMagic = false;
                        m_MagicWheelFireCount = 0;
                    }
                    
                    //---------因為目前後端 第1局FG根本沒打火 也不進倒數計時，一定是backgound = 1才開始
                    m_TempSlotFirePosData.Clear();
                    Debug.Log("準備進行下一盤FG，現在是否集滿六個火: "+_isStartMagic);
                    // Each free round starts from its own fire record. When the wheel effect is
                    // still active, that record is skipped without being loaded.
                    _FireNum ++;
                    if (!_isStartMagic){
                        for (index_i = 0; index_i < m_SlotFireData[_FireNum][0]; index_i++)
                        {
                            m_TempSlotFirePosData.Add(m_SlotFireData[_FireNum][index_i + 1]);
                        }
                        m_TempSlotFirePosData.Sort();
                        string strTest = string.Empty;
                        for(index_i = 0; index_i < m_TempSlotFirePosData.Count ; index_i++){
                            strTest = strTest + m_TempSlotFirePosData[index_i]+", ";
                        }
                        Debug.Log("目前盤面火焰位置: "+strTest);
                    }
                    // Move to board 0 of the next round. The same dead-board rules apply when it
                    // ends.
                    AnalyzeRoundCount ++ ;
                    CheckSlotGame(m_SlotGameData[AnalyzeRoundCount-1][0], _isStartMagic);
                }else if(m_isBonus){
                    // The bonus chain starts with full life and the first bonus record.
                    m_BonusLife = 3;
                    Debug.Log("Bonus 第   "+ AnalyzeRoundCount_Bonus +" 盤---------");
                    AnalyzeRoundCount_Bonus++;
                    CheckBonusGame(m_BGRoundData[AnalyzeRoundCount_Bonus - 1]);
                }else{
                    // No win, no free rounds left and no bonus: analysis ends.
                    EndAnalyzeData();
                }
            }
        }
        #endregion

        #region Bonus Game 分析
        /// <summary>
        /// Scores one bonus record and calls itself for the next record until life reaches 0, then
        /// calls EndAnalyzeData. The packet must carry enough records for every call, since at
        /// least three records without a winning cell are needed to end the chain.
        /// </summary>
        private void CheckBonusGame(List<int> _BGRoundData){
            // Bonus局資料 0:BAR種類 + Bar是否被取代(int) + 3種本篇取代Bar類型 1:該Bar是第幾格被取代(int) + 1:數量(int) + Random幾個Bar中, n格中的Bar跑到金銀銅
            Debug.Log("Bonus 血量:   "+ m_BonusLife);
            _RoundScore = 0;
            bool isBigBar = false;
            int Count = 0;
            bool trunLT = false;
            bool trunLH = false;
            int index = 0;//解析到哪
            // Find the bar byte. For types 1 and 3 the count at index 1 and that many cell indexes
            // come first, so for [1, 2, 1, 3, 3, ...] the index becomes 2 + 2 = 4. Types 0 and 2
            // have it at index 1.
            index ++;
            if (_BGRoundData[0] == 1 || _BGRoundData[0] == 3){
                index ++;
                index += _BGRoundData[1];
            }
            
            
            int iOneBar = -1;
            // Bar byte classes: 30 or more is a big bar of type byte % 10 with doubled pay, 20 to
            // 29 becomes 9, and 10 to 19 becomes 8. Below 10 the byte is the type itself. For
            // example, 34 gives a big bar of type 4.
            if (_BGRoundData[index] >= 30){ //大bar
                isBigBar = true;
                iOneBar = _BGRoundData[index] % 10;
            }else if (_BGRoundData[index] >= 20){ //鑽石
                iOneBar = 9;
            }
            else if (_BGRoundData[index] >= 10){ //七
                iOneBar = 8;
            }
            else{                               //一般
                iOneBar = _BGRoundData[index];
            }
            index++;
            string Result = string.Empty;
            Count = 0;
            // For a single type, a cell wins when its value modulo 10 equals the type. For
            // example, type 3 with cells 3, 14, 5, 113, 2, 7 wins at cells 0 and 3, paying 2 *
            // betMoney * 80.
            if (iOneBar < 8){ //BAR單一類型bonus
                for (int i = 0; i < 6; i++)
                {
                    if (_BGRoundData[index] % 10 == iOneBar)
                    {
                        Result = Result + i + ", ";
                        //加分最後計算
                        if (isBigBar){
                            _RoundScore += GetBonusMoney(_BGRoundData[index] % 10, 2);
                        }else{
                            _RoundScore += GetBonusMoney(_BGRoundData[index] % 10, 1);
                        }
                        Count++;
                        
                        // The hundreds digit of a winning cell sets one of two flags. Having both
                        // flags in the same record restores a life below.
                        if (_BGRoundData[index] / 100 == 1)
                        {
                            trunLT = true;
                        }
                        else if (_BGRoundData[index] / 100 == 2)
                        {
                            trunLH = true;
                        }
                    }
                    index++;
                }
            }else if(iOneBar == 8){ //全螺絲
                // With 8 every cell wins, each paid by its own value modulo 10, at 1 times or at 2
                // times for a big bar.
                for (int i = 0 ; i < 6 ; i ++){
                    Result = Result + i + ", ";
                    //加分最後計算
                    if (isBigBar){
                        _RoundScore += GetBonusMoney(_BGRoundData[index] % 10, 2);
                    }else{
                        _RoundScore += GetBonusMoney(_BGRoundData[index] % 10, 1);
                    }
                    
                    Count++;
                    
                    if (_BGRoundData[index] / 100 == 1)
                    {
                        trunLT = true;
                    }
                    else if (_BGRoundData[index] / 100 == 2)
                    {
                        trunLH = true;
                    }
                    
                    index++;
                }
            }else if (iOneBar == 9){ //全鑽石
                for (int i = 0 ; i < 6 ; i++){
                    Result = Result + i + ", ";
                    if (isBigBar){
                        // With 9 every cell wins at double those rates: 2 times, or 4 times for a
                        // big bar.
                        _RoundScore += GetBonusMoney(_BGRoundData[index] % 10, 4);
                    }else{
                        _RoundScore += GetBonusMoney(_BGRoundData[index] % 10, 2);
                    }
                    Count++;
                        
                    if (_BGRoundData[index] / 100 == 1)
                    {
                        trunLT = true;
                    }
                    else if (_BGRoundData[index] / 100 == 2)
                    {
                        trunLH = true;
                    }
                    
                    index++;
                }
            }
            
            Debug.Log("BG Bar 贏的位置: "+Result);

            // The inserted score shifts the rest of the record by one. Because the list is the
            // same object held in m_BGRoundData, GetBonusRoundData afterwards returns type, score,
            // and then the parsed fields.
            _BGRoundData.Insert(1, _RoundScore);
            iTotalMoney += _RoundScore;
            Debug.Log("BG Round 得分: "+_RoundScore);

            // Both flags in one record add a life, but never above 3, so at full life the gain is
            // lost.
            if (trunLT && trunLH)
            {
                Debug.Log("太極合體成功");
                m_BonusLife++;
                if (m_BonusLife >= 3)
                {
                    m_BonusLife = 3;
                }
            }

            // A record with any winning cell continues without losing life. Otherwise one life is
            // lost, and the chain ends when it reaches 0.
            if (Count > 0){
                Debug.Log("Bonus 第   "+ AnalyzeRoundCount_Bonus +" 盤---------");
                AnalyzeRoundCount_Bonus++;
                CheckBonusGame(m_BGRoundData[AnalyzeRoundCount_Bonus - 1]);
            }else{
                m_BonusLife--;
                if (m_BonusLife == 0){
                    EndAnalyzeData();
                }else{
                    Debug.Log("Bonus 第   "+ AnalyzeRoundCount_Bonus +" 盤---------");
                    AnalyzeRoundCount_Bonus++;
                    CheckBonusGame(m_BGRoundData[AnalyzeRoundCount_Bonus - 1]);
                }
            }
        }

        /// <summary>
        /// 以Bonus局來說 個別有多少分數 依照Icon類型並且處理倍數
        /// </summary>
        /// <param name="_Icon"></param>
        /// <param name="_Times"></param>
        /// <returns></returns>
        private int GetBonusMoney(int _Icon , int _Times){
            // Pays betMoney times a per-icon factor times _Times. Icons outside 0 to 7 pay 0.
            int Money = 0;
            switch (_Icon)
            {
                case 0: // Seven
                    Money = betMoney * 650 * _Times;
                    break;
                case 1: // Bar1
                    Money = betMoney * 320 * _Times;
                    break;
                case 2: // Bar2
                    Money = betMoney * 160 * _Times;
                    break;
                case 3: // Bar3
                    Money = betMoney * 80 * _Times;
                    break;
                case 4: // Fruit1
                    Money = betMoney * 40 * _Times;
                    break;
                case 5:// Fruit2
                    Money = betMoney * 20 * _Times;
                    break;
                case 6:// Fruit3
                    Money = betMoney * 10 * _Times;
                    break;
                case 7:// Fruit4
                    Money = betMoney * 5 * _Times;
                    break;
            }
            return Money;
        }
        #endregion

        #region 輔助工具
        /// <summary>
        /// 初始化盤面資訊
        /// </summary>
        /// <param name="_SlotData">直接接收的陣列資料int</param>
        /// <returns></returns>
        public List<List<int>> TransInitSlotData(List<int> _SlotData, bool _isNormal = true){ //一般盤面與Free新產生出來的盤面呈現不同樣子
            // Turns 20 flat values into 5 reels of 4 cells, taking index reel * 4 + cell. For
            // example, value 6 lands at reel 1, cell 2.
            _TempSlot_Trans = new List<List<int>>();
            for(index_w = 0; index_w < 5; index_w ++){
                List<int> RowTemp = new List<int>();
                for(index_x = 0; index_x < 4 ; index_x++){
                    if (_isNormal){
                        RowTemp.Add(_SlotData[index_w * 4 + index_x]);
                    }else{ //BonusGame
                        RowTemp.Add(_SlotData[index_w * 4 + index_x]);
                    }                      
                } 
                _TempSlot_Trans.Add(RowTemp);
            }
            // Both branches fill the grid the same way; the flag only decides what is returned:
            // the grid when true, null when false.
            if (_isNormal){
                return _TempSlot_Trans;
            }else{
                return null;
            }
        }

        /// <summary>
        /// 取得遊戲後 玩家現在擁有的錢
        /// </summary>
        /// <returns>玩家Money</returns>
        public int GetPlayerMoney_Server(){
            return PlayerMoney_Server;
        }

        /// <summary>
        /// 取得遊戲後計算本局輸贏分數(伺服器計算分數)
        /// </summary>
        /// <returns>遊戲贏分</returns>
        public int GetGameScore_Server(){
            return GameScore_Server;
        }

        /// <summary>
        /// client演算收到的資料 計算出盤面贏分
        /// </summary>
        /// <returns></returns>
        public int GetGameScore_Client(){
            // The client-side total of line and bonus scores, set only after the analysis chain
            // has run.
            return iTotalMoney;
        }

        /// <summary>
        /// 取得遊戲局數
        /// </summary>
        /// <returns></returns>
        public int GetSlotGameRound(){
            // Number of rounds parsed from the packet.
            return m_SlotGameData.Count;
        }

        /// <summary>
        /// 取得盤面資料
        /// </summary>
        /// <param name="_Round">第幾局</param>
        /// <param name="_Combo">第幾次盤面</param>
        /// <returns></returns>
        public List<List<int>> GetSlotGameData(int _Round , int _Combo){
            // _Round is 1-based and _Combo is 0-based. Board 0 is the server board, and board c is
            // the board after the c-th refill. The stored list itself is returned, so changes to
            // it alter the stored data.
            return m_SlotGameData[_Round - 1][_Combo];
        }

        /// <summary>
        /// 取得法術輪資料
        /// </summary>
        /// <returns></returns>
        public List<int> GetMagicWheelData(){
            // Five entries taken from the three wheel bytes of round one. Entry 2 selects the
            // mode.
            return m_MagicWheelData;
        }
        /// <summary>
        /// 取得火焰資料
        /// </summary>
        /// <returns></returns>
        public List<int> GetFireData(int _Num){
            // 0-based index into the fire records, in the order they were read.
            return m_SlotFireData[_Num];
        }

        /// <summary>
        /// True when at least one line qualified on that board. _Round is 1-based and _Combo is
        /// 0-based, as in GetSlotGameData.
        /// </summary>
        public bool GetIsSlotWin(int _Round , int _Combo)
        {
            if (m_SlotWinData[_Round-1][_Combo].Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Line records use the layout built in CheckSlotGame: icon, reel count, score,
        /// combinations, number of 9s, then positions.
        /// </summary>
        public List<List<int>> GetSlotWinData(int _Round, int _Combo)
        {
            return m_SlotWinData[_Round - 1][_Combo];
        }

        /// <summary>
        /// Maps exist only for boards that had a win, so the last board of a round has none.
        /// </summary>
        public List<List<int>> GetSlotBoomMapData(int _Round, int _Combo)
        {
            return m_SlotBoomMap[_Round - 1][_Combo];
        }

        /// <summary>
        /// 0-based index, in the order CheckSlotGame applies the records.
        /// </summary>
        public List<int> GetFreeWildData(int _FreeWildIndex)
        {
            return m_SlotFreeWildData[_FreeWildIndex];
        }

        /// <summary>
        /// 1-based, matching AnalyzeRoundCount_Bonus.
        /// </summary>
        public List<int> GetBonusRoundData(int _BonusRound)
        {
            return m_BGRoundData[_BonusRound - 1];
        }


        /// <summary>
        /// 取得FreeGame幾局
        /// </summary>
        /// <param name="_gameRound">第幾局</param>
        /// <param name="_num">幾燈</param>
        /// <returns></returns>
        private int GetFreeGameCount(int _gameRound , int _num)
        {
            // In round 1 the result is _num / 3 capped at 6, with anything below 3 giving 0. For
            // example, 20 gives 6 and 10 gives 3. Any other round returns _num / 3 uncapped.
            if (_gameRound == 1)
            {
                if (_num / 3 == 3)
                {
                    return 3;
                }
                else if (_num / 3 == 4)
                {
                    return 4;
                }
                else if (_num / 3 == 5)
                {
                    return 5;
                }
                else if (_num / 3 >= 6)
                {
                    return 6;
                }
            }else{
                return (_num / 3);
            }
            
            return 0;
        }

        /// <summary>
        /// 取得幾連線
        /// </summary>
        /// <param name="_LineCount"></param>
        /// <returns></returns>
        private int GetLineCount(int _LineCount)
        {
            // Turns the reel bit pattern back into a count of connected reels. For example, 14
            // gives 3 and 62 gives 5. Any other value gives 0.
            if (_LineCount == 2)
            {
                return 1; //1 
            }
            else if (_LineCount == 6)
            {
                return 2; //2
            }
            else if (_LineCount == 14)
            {
                return 3; //3
            }
            else if (_LineCount == 30)
            {
                return 4; //4
            }
            else if (_LineCount == 62)
            {
                return 5; //5
            }
            else if (_LineCount == 126)
            {
                return 6; //6
            }
            return 0;
        }

        /// <summary>
        /// 取得遊戲中連線的不同籌碼
        /// </summary>
        /// <param name="IconIndex"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        private int GetLineMoney(int IconIndex, int Value)
        {
            // Per-icon factor times betMoney. The result is taken from IconIndex and betMoney
            // alone, and icons outside 0 to 7 give 0.
            int Money = 0;
            switch (IconIndex)
            {
                case 0: // Seven
                    Money = betMoney * 650;
                    break;
                case 1: // Bar1
                    Money = betMoney * 320;
                    break;
                case 2: // Bar2
                    Money = betMoney * 160;
                    break;
                case 3: // Bar3
                    Money = betMoney * 80;
                    break;
                case 4: // Fruit1
                    Money = betMoney * 40;
                    break;
                case 5:// Fruit2
                    Money = betMoney * 20;
                    break;
                case 6:// Fruit3
                    Money = betMoney * 10;
                    break;
                case 7:// Fruit4
                    Money = betMoney * 5;
                    break;
            }

            return Money;
        }
        #endregion
    }
}
