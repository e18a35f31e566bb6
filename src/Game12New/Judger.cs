/*
 * Analyses and scores mahjong hands given as MGObject lists, using tile kinds 0–33: 0–26 are the
 * three number suits of nine kinds each, and 27–33 are honors. Each public method except the Get…
 * ones first calls 轉換舊牌形到新的判斷物件需要的形式, which rebuilds the private fields from the list. Those
 * fields are the concealed kinds, the meld lists split into number and honor kinds, and a per-kind
 * total that includes melds, so each call replaces the last call's state. Wait detection adds each
 * kind in turn and asks 判斷一般規則有沒有胡牌, which tries greedy pair, triplet and run decompositions;
 * whole-hand patterns are checked separately. Scoring runs every decomposition through 計算已胡牌番數 and
 * the whole-hand patterns through 計算國士無雙七對子大車輪番數, then keeps the highest value with its chain of
 * four-character codes. GetEat, GetBump, GetGun and GetGunSelf work on the objects' two-digit 編號
 * instead of the 0–33 kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game12New
{
    /// <summary>
    /// Every analysis call rewrites the shared fields from the lists passed in, so a result depends
    /// only on those lists, except m_特殊番號, which carries over between calls. Two calls interleaved
    /// on one instance would overwrite each other's fields.
    /// </summary>
    public class Judger
    {
        //這個類別是讓你輸入一個牌型或者牌型+牌，然後輸出判斷結果的類別
        //比如說你要判斷是否可以胡牌，就是以牌型+胡牌牌支來判斷
        //比如說你要知道自己聽什麼牌才會胡，就在判斷是否有胡牌的前提，分別打1到34一次看看有沒有新的牌型
        //也可以用來判斷是否可以吃、碰、槓
        //這個類別也會分析台數並且回傳
        private bool m_門前清;//是否還沒有破壞門清狀態
        /// <summary>
        /// Concealed kinds (0–33), one entry per tile, rebuilt by the converter from objects whose
        /// status is MAHJONG, in the order of the object list.
        /// </summary>
        private List<byte> m_手上的牌 = new List<byte>();
        /// <summary>
        /// Kinds of the indicator objects from the last 轉換舊寶牌陣列到新寶牌陣列 call. Duplicates are kept
        /// here, though 計算寶牌 counts each kind once.
        /// </summary>
        private List<byte> m_場上標示的寶牌 = new List<byte>();
        /// <summary>
        /// Tile count per kind over the whole hand. Concealed tiles count one each, a pon adds 3, a
        /// kong sets its kind to 4, and each claimed run adds one to each of its three kinds.
        /// Scoring copies this array before adding the winning tile, so the field keeps the
        /// converted counts.
        /// </summary>
        private byte[] m_玩家自身全部擁有的牌種類 = new byte[34];
        /// <summary>
        /// Each meld list holds one kind per meld. The 數字 lists take kinds 0–26 and the 文字 lists
        /// take 27–33, following the converter's &gt; 26 test.
        /// </summary>
        private List<byte> m_手裏暗槓數字 = new List<byte>();
        private List<byte> m_手裏暗槓文字 = new List<byte>();
        private List<byte> m_手裏明槓數字 = new List<byte>();
        private List<byte> m_手裏明槓文字 = new List<byte>();
        private List<byte> m_手裏碰數字 = new List<byte>();
        private List<byte> m_手裏碰文字 = new List<byte>();
        /// <summary>
        /// Starting kind of each claimed run, so 3 stands for kinds 3, 4 and 5. The converter
        /// replaces this list object on every call with the list built by 取出全部順子.
        /// </summary>
        private List<byte> m_手裏吃 = new List<byte>();
        /// <summary>
        /// 99 lies outside 0–33. While these fields stay at 99, no kind matches them in 判斷_平和 or
        /// 計算役牌. Nothing in this class assigns them.
        /// </summary>
        private byte m_自風 = 99;
        private byte m_場風 = 99;
        /// <summary>
        /// Codes from the last whole-hand scoring. 計算國士無雙七對子大車輪番數 writes it and 判斷胡牌 reads it back.
        /// It is not reset between calls.
        /// </summary>
        private string m_特殊番號 = string.Empty;
        public Judger()
        {

        }
        /// <summary>
        /// One chi option from GetEat: the two 編號 values that would join the claimed tile.
        /// </summary>
        public struct SEatData
        {
            public int iEatA;
            public int iEatB;
        }
        /// <summary>
        /// 只能判斷聽牌,無法判斷胡牌
        /// 輸出的是聽到的牌的舊牌字串串接
        /// </summary>
        public string 判斷聽牌(List<MGObject> m牌型, int 判斷目標, bool 是否須門清 = false)
        {
            // Works on a copy, so removing the cut tile leaves the caller's list unchanged. When
            // 判斷目標 is inside the list, the object there must be a hand tile (MAHJONG), otherwise
            // the result is empty. An index at or past the end removes nothing and the whole list
            // is judged. A negative index throws on the indexer.
            List<MGObject> m手牌 = new List<MGObject>(m牌型.ToArray());
            if (m手牌.Count > 判斷目標)
            {
                if (m手牌[判斷目標].m_狀態 == MGObject.STATUS.MAHJONG)
                {
                    m手牌.RemoveAt(判斷目標);
                }
                else
                {
                    return string.Empty;
                }
            }//要將切牌移走再判斷聽牌
            // Rebuilds every field from the copy. The wait search below reads m_手上的牌 and the meld
            // lists rather than the object list.
            轉換舊牌形到新的判斷物件需要的形式(m手牌);
            // Only claimed melds count against 是否須門清; concealed kongs do not.
            if (是否須門清 && (m_手裏明槓數字.Count + m_手裏明槓文字.Count + m_手裏碰數字.Count + m_手裏碰文字.Count + m_手裏吃.Count) != 0)
            {
                return string.Empty;
            }//若須門清,但手裏已經有破壞門清的牌型直接return空
            // Normal waits are kinds that complete a pair plus sets among the concealed tiles.
            // Melds are already whole sets and are left out of the counts.
            List<byte> m一般牌型聽牌 = 判斷一般規則有聽哪些牌(m_手上的牌);
            List<byte> m特殊牌型聽牌 = new List<byte>();
            // Here concealed kongs also block the check, so the whole-hand patterns are sought
            // only when every tile is still loose in the hand.
            if ((m_手裏暗槓數字.Count + m_手裏暗槓文字.Count + m_手裏明槓數字.Count + m_手裏明槓文字.Count + m_手裏碰數字.Count + m_手裏碰文字.Count + m_手裏吃.Count) == 0)
            {
                m特殊牌型聽牌 = 判斷國士無雙大車輪七對子可聽哪些牌(m_手上的牌);
            }//門清才去判斷特殊牌型聽牌
            if (m特殊牌型聽牌.Count > 0)
            {
                for (int i = 0; i <= m特殊牌型聽牌.Count - 1; i++)
                {
                    m一般牌型聽牌.Add(m特殊牌型聽牌[i]);
                }
            }//將特殊牌型聽牌併入聽牌陣列
            // Both lists can name the same kind (for example a 判斷_七對子 wait that also finishes a
            // normal hand), and the special list can repeat a kind, so each kind is emitted once
            // by checking its string. Waits on kinds 4 and 7 give "05" + "08" = "0508", the format
            // 搓牌最多台數 reads back.
            List<string> m聽到的牌 = new List<string>();
            if (m一般牌型聽牌.Count > 0)
            {
                string m聽牌字元 = string.Empty;
                for (int i = 0; i <= m一般牌型聽牌.Count - 1; i++)
                {
                    string m聽牌一張 = 轉換新牌數字到舊牌字串(m一般牌型聽牌[i]);
                    if (!m聽到的牌.Contains(m聽牌一張))
                    {
                        m聽牌字元 += m聽牌一張;
                        m聽到的牌.Add(m聽牌一張);
                    }
                }
                return m聽牌字元;//回傳的是舊牌型字串
            }
            return string.Empty;
        }
        /// <summary>
        /// 電腦碰或吃,若有決定打出來的牌型有機會幫玩家胡牌時使用
        /// </summary>
        /// <returns>1是吃,2是碰,0是沒有</returns>
        public byte 電腦吃碰若有for玩家胡牌進行扣除(List<MGObject> m牌型, MGObject 胡牌, List<MGObject> 電腦手牌for玩家不胡)
        {//傳入List<MGObject>讓原本的牌型也跟著改變
            // The conversion here only counts concealed tiles. The discard 胡牌 is not in the list
            // yet, so a pon needs two matching concealed tiles.
            轉換舊牌形到新的判斷物件需要的形式(m牌型);
            List<byte> m手牌with牌支 = new List<byte>();
            for (int i = 0; i <= m_手上的牌.Count - 1; i++)
            {
                m手牌with牌支.Add(m_手上的牌[i]);
            }//做一個新的有牌支的牌型(舊牌型是沒有牌支的,因為吃碰時還不知道牌支是啥)
            byte[] m種類 = new byte[34];
            byte[] m種類備份 = new byte[34];
            換算牌成為種類(m手牌with牌支, m種類, m種類備份);
            //碰
            byte 新形式牌型物件 = 轉換舊MGObject到新數字(胡牌);
            // m種類 holds concealed counts only, so adding the discard and testing >= 3 means at
            // least two copies in hand. Pon is tested first and returns, so a tile that allows
            // both pon and chi is always ponned.
            if ((m種類[新形式牌型物件] + 1) >= 3)
            {
                // Objects are matched by 名稱 against this two-digit string, so 名稱 has to use the
                // same format as 轉換新牌數字到舊牌字串.
                string m碰牌 = 轉換新牌數字到舊牌字串(新形式牌型物件);
                //因為電腦先判斷完畢才輪到玩家,所以在這邊時明牌都都還沒打上台面上,所以在這邊直接new一個新的手牌,之前全明的牌放到碰或槓段
                m牌型.Add(胡牌);
                List<MGObject> m新手牌狀態非0 = new List<MGObject>();
                List<MGObject> m新手牌狀態0 = new List<MGObject>();
                List<MGObject> m新手牌狀態0當中剩餘的備用 = new List<MGObject>();

                // Hand objects are marked in list order, and the first three whose name matches
                // become 碰. When three copies were already in hand, those three are taken and the
                // appended discard does not join the pon.
                byte m碰了幾次 = 0;
                for (int i = 0; i <= m牌型.Count - 1; i++)
                {
                    if (m牌型[i].m_狀態 != MGObject.STATUS.MAHJONG)
                    {
                        m新手牌狀態非0.Add(m牌型[i]);
                    }
                    else
                    {
                        if (m碰了幾次 < 3 && m牌型[i].名稱 == m碰牌 && m牌型[i].m_狀態 == MGObject.STATUS.MAHJONG)//m碰了幾次 < 3是在確認是否碰過了因為有4張牌可以碰,所以要用跳過的方式判斷
                        {
                            m牌型[i].m_狀態 = MGObject.STATUS.碰;
                            m新手牌狀態0.Add(m牌型[i]);
                            m碰了幾次++;
                        }
                        else if (m牌型[i].m_狀態 == MGObject.STATUS.MAHJONG)//把沒中第一時間的剩餘狀態0牌型暫時寄存到m新手牌狀態0當中剩餘的備用
                        {
                            m新手牌狀態0當中剩餘的備用.Add(m牌型[i]);
                        }
                    }

                }
                m牌型.Clear();//將m牌型清空,之前在判斷碰吃槓會使用到,不會影響到,因為在電腦判斷完會復原
                for (int i = 0; i <= m新手牌狀態0.Count - 1; i++)//將碰槓改的陣列放到前方,再將有中到的狀態0,最後將之前讓狀態0放到最後的緩衝塞回狀態0
                {
                    m牌型.Add(m新手牌狀態0[i]);
                }
                // The rebuilt order puts the three new 碰 objects first, then every object that was
                // already outside the hand, then the remaining hand tiles.
                for (int i = 0; i <= m新手牌狀態非0.Count - 1; i++)
                {
                    m牌型.Add(m新手牌狀態非0[i]);
                }
                for (int i = 0; i <= m新手牌狀態0當中剩餘的備用.Count - 1; i++)
                {
                    m牌型.Add(m新手牌狀態0當中剩餘的備用[i]);
                }//都塞完
                // Removes up to three objects with the ponned name from the second list. The scan
                // runs from the end so RemoveAt does not shift objects that have not been visited
                // yet.
                m碰了幾次 = 0;
                for (int i = 電腦手牌for玩家不胡.Count - 1; i >= 0; i--)//將玩家牌list裡面的碰掉
                {
                    if (m碰了幾次 < 3 && 電腦手牌for玩家不胡[i].名稱 == m碰牌)//m碰了幾次 < 3是在確認是否碰過了因為有4張牌可以碰,所以要用跳過的方式判斷
                    {
                        電腦手牌for玩家不胡.RemoveAt(i);
                        m碰了幾次++;
                    }
                }
                if (m牌型.Count != 14)
                {
                }
                // 2 reports a pon. The list passed in now also holds the discard and carries the
                // new statuses and order.
                return 2;
            }

            // Chi is tried only on number kinds 0–26, and only when no pon was made above.
            if (新形式牌型物件 < 27)//0~26為數字牌,碰有了無法吃
            {
                //吃
                bool m有被吃 = false;
                string m低的吃牌 = string.Empty;
                string m中間的吃牌 = string.Empty;
                string m高的吃牌 = string.Empty;
                // Position within the suit runs from 0 (lowest) to 8 (highest). For positions 1–7
                // only the run with the tile in the middle is tried; position 8 tries the two
                // kinds below and position 0 the two above. Example: kind 13 has position 4, so it
                // needs kinds 12 and 14 in hand, giving the run 12, 13, 14.
                if ((新形式牌型物件 % 9) >= 1 && (新形式牌型物件 % 9) <= 7)//當這張牌位置比最小大但比最大小時
                {
                    if (m種類[新形式牌型物件 - 1] > 0 && m種類[新形式牌型物件 + 1] > 0)//往兩邊找,有塊就吃
                    {
                        m有被吃 = true;
                        m低的吃牌 = 轉換新牌數字到舊牌字串(((byte)(新形式牌型物件 - 1)));
                        m中間的吃牌 = 轉換新牌數字到舊牌字串(((byte)新形式牌型物件));
                        m高的吃牌 = 轉換新牌數字到舊牌字串(((byte)(新形式牌型物件 + 1)));
                    }
                }
                else if ((新形式牌型物件 % 9) >= 2)//假設點到的牌最大,所以只往低處找有無連牌
                {
                    // Reached only at position 8, because positions 1–7 took the branch above;
                    // kinds k-2 and k-1 stay inside the same suit.
                    if (m種類[新形式牌型物件 - 2] > 0 && m種類[新形式牌型物件 - 1] > 0)
                    {
                        m有被吃 = true;
                        m低的吃牌 = 轉換新牌數字到舊牌字串(((byte)(新形式牌型物件 - 2)));
                        m中間的吃牌 = 轉換新牌數字到舊牌字串(((byte)(新形式牌型物件 - 1)));
                        m高的吃牌 = 轉換新牌數字到舊牌字串(((byte)新形式牌型物件));
                    }
                }
                else if ((新形式牌型物件 % 9) <= 6)//假設點到的牌最小,所以只往高處找有無連牌
                {
                    // Reached only at position 0, so k+1 and k+2 stay inside the same suit.
                    if (m種類[新形式牌型物件 + 1] > 0 && m種類[新形式牌型物件 + 2] > 0)
                    {
                        m有被吃 = true;
                        m低的吃牌 = 轉換新牌數字到舊牌字串(((byte)新形式牌型物件));
                        m中間的吃牌 = 轉換新牌數字到舊牌字串(((byte)(新形式牌型物件 + 1)));
                        m高的吃牌 = 轉換新牌數字到舊牌字串(((byte)(新形式牌型物件 + 2)));
                    }
                }
                // The three names describe the run, and one of them equals the discarded kind.
                if (m有被吃)
                {
                    //因為電腦先判斷完畢才輪到玩家,所以在這邊時明牌都都還沒打上台面上,所以在這邊直接new一個新的手牌,之前全明的牌放到碰或槓段
                    m牌型.Add(胡牌);
                    List<MGObject> m新手牌狀態非0 = new List<MGObject>();
                    List<MGObject> m新手牌狀態0 = new List<MGObject>();
                    List<MGObject> m新手牌狀態0當中剩餘的備用 = new List<MGObject>();
                    // Each flag lets only the first matching hand object of its name be marked 吃,
                    // so extra copies of a run tile stay in the hand.
                    bool m有中低 = false;
                    bool m有中中 = false;
                    bool m有中高 = false;
                    // The object named like the discarded kind is held back and appended after the
                    // other two, so the group lists two hand tiles and then the claimed kind. It
                    // is the first object of that name in list order; when the hand already held
                    // that kind, this is a hand copy rather than the appended discard.
                    string m本來該牌的牌型 = 轉換新牌數字到舊牌字串(新形式牌型物件);
                    MGObject m本來該牌的牌型物件 = null;
                    for (int i = 0; i <= m牌型.Count - 1; i++)
                    {
                        if (m牌型[i].m_狀態 != MGObject.STATUS.MAHJONG)
                        {
                            m新手牌狀態非0.Add(m牌型[i]);
                        }
                        else
                        {
                            if ((m牌型[i].名稱 == m低的吃牌 || m牌型[i].名稱 == m中間的吃牌 || m牌型[i].名稱 == m高的吃牌) && m牌型[i].m_狀態 == MGObject.STATUS.MAHJONG)
                            {
                                if (m牌型[i].名稱 == m低的吃牌 && !m有中低)//吃過就沒有了,所以會只跳過第一張牌型的部分
                                {
                                    m牌型[i].m_狀態 = MGObject.STATUS.吃;
                                    m有中低 = true;
                                    if (m牌型[i].名稱 == m本來該牌的牌型)
                                    {
                                        m本來該牌的牌型物件 = m牌型[i];
                                    }
                                    else
                                    {
                                        m新手牌狀態0.Add(m牌型[i]);
                                    }
                                }
                                else if (m牌型[i].名稱 == m中間的吃牌 && !m有中中)
                                {
                                    m牌型[i].m_狀態 = MGObject.STATUS.吃;
                                    m有中中 = true;
                                    if (m牌型[i].名稱 == m本來該牌的牌型)
                                    {
                                        m本來該牌的牌型物件 = m牌型[i];
                                    }
                                    else
                                    {
                                        m新手牌狀態0.Add(m牌型[i]);
                                    }
                                }
                                else if (m牌型[i].名稱 == m高的吃牌 && !m有中高)
                                {
                                    m牌型[i].m_狀態 = MGObject.STATUS.吃;
                                    m有中高 = true;
                                    if (m牌型[i].名稱 == m本來該牌的牌型)
                                    {
                                        m本來該牌的牌型物件 = m牌型[i];
                                    }
                                    else
                                    {
                                        m新手牌狀態0.Add(m牌型[i]);
                                    }
                                }
                                else//吃過三種牌都沒中到的會被當緩衝
                                {
                                    m新手牌狀態0當中剩餘的備用.Add(m牌型[i]);
                                }

                            }
                            else if (m牌型[i].m_狀態 == MGObject.STATUS.MAHJONG)
                            {
                                m新手牌狀態0當中剩餘的備用.Add(m牌型[i]);
                            }

                        }
                    }
                    // Added last so the held-back object closes the three-tile group at the front
                    // of the list.
                    m新手牌狀態0.Add(m本來該牌的牌型物件);
                    m牌型.Clear();//將m牌型清空,之前在判斷碰吃槓會使用到,不會影響到,因為在電腦判斷完會復原
                    for (int i = 0; i <= m新手牌狀態0.Count - 1; i++)
                    {
                        m牌型.Add(m新手牌狀態0[i]);
                    }
                    for (int i = 0; i <= m新手牌狀態非0.Count - 1; i++)
                    {
                        m牌型.Add(m新手牌狀態非0[i]);
                    }
                    for (int i = 0; i <= m新手牌狀態0當中剩餘的備用.Count - 1; i++)
                    {
                        m牌型.Add(m新手牌狀態0當中剩餘的備用[i]);
                    }
                    // The flags are reset so each of the three names is removed once from the
                    // second list, again scanning from the end.
                    m有中低 = false;
                    m有中中 = false;
                    m有中高 = false;
                    for (int i = 電腦手牌for玩家不胡.Count - 1; i >= 0; i--)
                    {
                        if (電腦手牌for玩家不胡[i].名稱 == m低的吃牌 && !m有中低)
                        {
                            m有中低 = true;
                            電腦手牌for玩家不胡.RemoveAt(i);
                        }
                        else if (電腦手牌for玩家不胡[i].名稱 == m中間的吃牌 && !m有中中)
                        {
                            m有中中 = true;
                            電腦手牌for玩家不胡.RemoveAt(i);
                        }
                        else if (電腦手牌for玩家不胡[i].名稱 == m高的吃牌 && !m有中高)
                        {
                            m有中高 = true;
                            電腦手牌for玩家不胡.RemoveAt(i);
                        }
                    }
                    if (m牌型.Count != 14)
                    {
                    }

                    // 1 reports a chi.
                    return 1;
                }
            }
            // Returns 0 when the tile allows neither pon nor chi. In that case neither list was
            // changed.
            return 0;//都沒吃碰就輸出0
        }

        /// <summary>
        /// 計算手牌中每張牌的使用率,預設0起跳,每符合一種組合+1
        /// </summary>
        public void 幫忙決定手牌使用率(List<MGObject> m牌型, List<MGObject> 狀態0col)
        {
            // The counts below come from concealed tiles only, so claimed melds add nothing to any
            // tile's score.
            轉換舊牌形到新的判斷物件需要的形式(m牌型);
            List<byte> m手牌 = new List<byte>();
            for (int i = 0; i <= m_手上的牌.Count - 1; i++)
            {
                m手牌.Add(m_手上的牌[i]);
            }//做一個新的有牌支的牌型(舊牌型是沒有牌支的,因為吃碰時還不知道牌支是啥)
            byte[] m種類 = new byte[34];
            byte[] m種類備份 = new byte[34];
            換算牌成為種類(m手牌, m種類, m種類備份);//牌的狀態集合
            // Each hand object gets a score of 0–3 and is appended to 狀態0col, which is not cleared
            // first. Example: with three of kind 4 and one each of kinds 3 and 5, a kind-4 tile
            // scores 1 (pair) + 1 (triplet) + 1 (run) = 3, while a lone honor scores 0.
            for (int i = 0; i <= m牌型.Count - 1; i++)
            {
                if (m牌型[i].m_狀態 != MGObject.STATUS.MAHJONG)
                {
                    continue;
                }//只判斷手牌
                m牌型[i].使用率 = 0;//設定為零,因為電腦是回圈往當前電腦牌組集合裡找利用率最低
                // The count includes the object itself, so one other copy is enough for this
                // point.
                if (m種類[(int)轉換舊MGObject到新數字(m牌型[i])] >= 2)//任兩張+1
                {
                    m牌型[i].使用率 += 1;
                }
                if (m種類[(int)轉換舊MGObject到新數字(m牌型[i])] >= 3)//任三張也+1
                {
                    m牌型[i].使用率 += 1;
                }
                byte m新式牌型物件 = 轉換舊MGObject到新數字(m牌型[i]);
                // The run test follows the same shapes as the chi test in 電腦吃碰若有for玩家胡牌進行扣除:
                // middle positions look at both neighbours, position 8 looks down and position 0
                // looks up.
                if (m新式牌型物件 < 27)
                {
                    if ((m新式牌型物件 % 9) >= 1 && (m新式牌型物件 % 9) <= 7)//判斷是否在1到7的範圍(最大最小範圍),是的話1+
                    {
                        if (m種類[m新式牌型物件 - 1] > 0 && m種類[m新式牌型物件 + 1] > 0)
                        {
                            m牌型[i].使用率 += 1;
                        }
                    }
                    else if ((m新式牌型物件 % 9) >= 2)
                    {
                        if (m種類[m新式牌型物件 - 2] > 0 && m種類[m新式牌型物件 - 1] > 0)
                        {
                            m牌型[i].使用率 += 1;
                        }
                    }
                    else if ((m新式牌型物件 % 9) <= 6)
                    {
                        if (m種類[m新式牌型物件 + 1] > 0 && m種類[m新式牌型物件 + 2] > 0)
                        {
                            m牌型[i].使用率 += 1;
                        }
                    }
                }
                狀態0col.Add(m牌型[i]);
            }

        }
        /// <summary>
        /// 判斷是否胡牌並回傳最高番數,番號為對應的番種代碼
        /// 胡法胡的這張牌是自摸還是放槍,會決定有一些番法適用或是不適用
        /// </summary>
        public int 判斷胡牌(List<MGObject> m牌型, List<MGObject> 寶牌, MGObject 胡牌牌支, ref string 番號, bool 是否自摸 = false, int 是否立直 = 0, bool 是否一發 = false, bool 是否海底 = false, bool 是否槓上 = false, bool 是否搶胡 = false)
        {
            // Rebuilds the fields from m牌型 and the indicator list before anything else, because
            // every check below reads them.
            轉換舊牌形到新的判斷物件需要的形式(m牌型);
            轉換舊寶牌陣列到新寶牌陣列(寶牌);
            // Computed here because 計算已胡牌番數 and 計算國士無雙七對子大車輪番數 both read it.
            m_門前清 = (m_手裏明槓數字.Count + m_手裏明槓文字.Count + m_手裏碰數字.Count + m_手裏碰文字.Count + m_手裏吃.Count) == 0;
            int m番數 = 0;
            List<byte> m手牌with牌支 = new List<byte>();
            for (int i = 0; i <= m_手上的牌.Count - 1; i++)
            {
                m手牌with牌支.Add(m_手上的牌[i]);
            }
            // A copy of the totals, so adding the winning tile does not change the field.
            byte[] m玩家全部擁有的牌種類 = new byte[34];
            m_玩家自身全部擁有的牌種類.CopyTo(m玩家全部擁有的牌種類, 0);
            byte m最後一張牌;
            // With no explicit tile, the last object in m牌型 is taken as the winning tile and is
            // not added again, since it was already converted with the list. An empty list throws
            // here.
            if (胡牌牌支 == null)//這個判斷是為了要可以自己做傳入的胡牌牌支來判斷
            {
                m最後一張牌 = 轉換舊MGObject到新數字(m牌型[m牌型.Count - 1]);
            }
            else
            {
                // An explicit winning tile joins both the concealed counts and the totals.
                m最後一張牌 = 轉換舊MGObject到新數字(胡牌牌支);
                m手牌with牌支.Add(m最後一張牌);
                m玩家全部擁有的牌種類[m最後一張牌]++;
            }
            byte[] m種類 = new byte[34];
            byte[] m種類備份 = new byte[34];
            換算牌成為種類(m手牌with牌支, m種類, m種類備份);
            // Null when no pair-plus-sets decomposition exists. Otherwise it holds every
            // decomposition found, possibly with repeats.
            List<胡法> m普通胡法 = 判斷一般規則有沒有胡牌(m種類, m種類備份);
            if (m普通胡法 != null)//普通類型種類胡牌判斷
            {
                // Each decomposition is scored on its own with a fresh code string. Only a
                // strictly higher score replaces 番數 and 番號, so if nothing scores above 0 the
                // caller's 番號 is left unchanged.
                for (int i = 0; i <= m普通胡法.Count - 1; i++)//比較每個利用率跟分數
                {
                    string m台數判斷 = string.Empty;
                    int m該利用率所得分數 = 計算已胡牌番數(m最後一張牌, m玩家全部擁有的牌種類, m普通胡法[i], m_場上標示的寶牌, ref m台數判斷, 是否自摸, 是否立直, 是否一發, 是否海底, 是否槓上, 是否搶胡);
                    if (m該利用率所得分數 > m番數)
                    {
                        m番數 = m該利用率所得分數;
                        番號 = m台數判斷;
                    }

                }
            }
            // These tests use concealed counts only. The scorer re-checks the pattern on the
            // totals and returns 0 unless the hand is 門前清.
            if (判斷_國士無雙(m種類) || 判斷_大車輪(m種類) || 判斷_七對子(m種類))//特殊類型種類胡牌判斷
            {
                string m台數判斷 = string.Empty;
                // 番號 is passed by value, so the codes built inside are read back from m_特殊番號.
                int m該利用率所得分數 = 計算國士無雙七對子大車輪番數(m玩家全部擁有的牌種類, m_場上標示的寶牌, m台數判斷, 是否自摸, 是否立直, 是否一發, 是否海底, 是否槓上, 是否搶胡);
                // Whenever this score beats the current best, m_特殊番號 was written during this call,
                // because the scorer writes it before every non-zero return.
                if (m該利用率所得分數 > m番數)
                {
                    m番數 = m該利用率所得分數;
                    番號 = m_特殊番號;
                }
            }

            // Highest value over all decompositions and the special patterns; 0 means the hand is
            // not complete.
            return m番數;
        }
        /// <summary>
        /// 遊戲2開局後呼叫,在遊戲中利用輸入聽牌字串聽牌判斷是否可以胡
        /// </summary>
        public int 搓牌最多台數(List<MGObject> m牌型, List<MGObject> m寶牌, string 聽牌st, int m是否立直 = 0, bool m是否自摸 = false, bool m是否一發 = false, bool m是否槓上 = false, bool m是否搶胡 = false, bool m是否海底 = false)
        {
            // Same flow as 判斷胡牌, repeated for each candidate tile, but only the best value is
            // returned and the codes are discarded.
            轉換舊牌形到新的判斷物件需要的形式(m牌型);
            轉換舊寶牌陣列到新寶牌陣列(m寶牌);
            m_門前清 = (m_手裏明槓數字.Count + m_手裏明槓文字.Count + m_手裏碰數字.Count + m_手裏碰文字.Count + m_手裏吃.Count) == 0;
            int m番數 = 0;
            // 聽牌st is read two characters at a time, in the format 判斷聽牌 returns, and a trailing
            // odd character is skipped by the i + 2 bound. Example: "0508" tests kinds 4 and 7.
            for (int i = 0; i + 2 <= 聽牌st.Length; i += 2)
            {
                byte m手牌by舊牌字串判斷 = 轉換舊牌字串到新牌數字(聽牌st.Substring(i, 2));
                // Hand and totals are rebuilt for each candidate, so one candidate's tile never
                // carries into the next.
                List<byte> m手牌with牌支 = new List<byte>();
                for (int k = 0; k <= m_手上的牌.Count - 1; k++)
                {
                    m手牌with牌支.Add(m_手上的牌[k]);
                }
                m手牌with牌支.Add(m手牌by舊牌字串判斷);
                byte[] m玩家全部擁有的牌種類 = new byte[34];
                m_玩家自身全部擁有的牌種類.CopyTo(m玩家全部擁有的牌種類, 0);
                m玩家全部擁有的牌種類[m手牌by舊牌字串判斷]++;
                byte[] m種類 = new byte[34];
                byte[] m種類備份 = new byte[34];
                換算牌成為種類(m手牌with牌支, m種類, m種類備份);
                List<胡法> m普通胡法 = 判斷一般規則有沒有胡牌(m種類, m種類備份);
                if (m普通胡法 != null)//普通類型種類胡牌判斷
                {
                    for (int j = 0; j <= m普通胡法.Count - 1; j++)
                    {
                        string m台數判斷 = string.Empty;
                        int m該利用率所得分數 = 計算已胡牌番數(m手牌by舊牌字串判斷, m玩家全部擁有的牌種類, m普通胡法[j], m_場上標示的寶牌, ref m台數判斷, m是否自摸, m是否立直, m是否一發, m是否海底, m是否槓上, m是否搶胡);
                        if (m該利用率所得分數 > m番數)
                        {
                            m番數 = m該利用率所得分數;
                        }
                    }
                }
                if (判斷_國士無雙(m種類) || 判斷_大車輪(m種類) || 判斷_七對子(m種類))//特殊類型種類胡牌判斷
                {
                    // Passes an empty code string. The codes still end up in m_特殊番號 but are not
                    // read here.
                    int m該利用率所得分數 = 計算國士無雙七對子大車輪番數(m玩家全部擁有的牌種類, m_場上標示的寶牌, string.Empty, m是否自摸, m是否立直, m是否一發, m是否海底, m是否槓上, m是否搶胡);
                    if (m該利用率所得分數 > m番數)
                    {
                        m番數 = m該利用率所得分數;
                    }
                }
            }

            return m番數;
        }
        /// <summary>
        /// 計算一般胡法的番數,並將番種代碼接到番號
        /// </summary>
        private int 計算已胡牌番數(byte 最後一張牌, byte[] 玩家身上全部牌子種類, 胡法 已經分析過的胡法, List<byte> 寶牌, ref string 番號, bool 是否自摸 = false, int 是否立直 = 0, bool 是否一發 = false, bool 是否海底 = false, bool 是否槓上 = false, bool 是否搶胡 = false)
        {
            // The limit checks run in a fixed order, and the first match returns 13 with its
            // single code and drops everything else. Reordering them changes which code a hand
            // reports when two limits apply at once.
            if (判斷_東北新幹線(已經分析過的胡法))//但原規則是不能加其他番，也不能叫轉役滿
            {
                番號 = "1315";
                return (13);
            }
            if (判斷_孔雀東南飛(已經分析過的胡法)) { 番號 = "1316"; return (13); }
            if (判斷_紅孔雀(已經分析過的胡法)) { 番號 = "1309"; return (13); }
            if (判斷_百萬石(玩家身上全部牌子種類)) { 番號 = "1310"; return (13); }
            if (判斷_大四喜(已經分析過的胡法)) { 番號 = "1305"; return (13); }
            if (判斷_小四喜(已經分析過的胡法)) { 番號 = "1306"; return (13); }
            if (判斷_字一色(已經分析過的胡法)) { 番號 = "1307"; return (13); }
            if (判斷_綠一色(玩家身上全部牌子種類)) { 番號 = "1308"; return (13); }
            if (判斷_清老頭(已經分析過的胡法)) { 番號 = "1311"; return (13); }
            //以上為特殊役滿
            if (判斷_四連刻(已經分析過的胡法)) { 番號 = "1303"; return (13); }
            if (判斷_四暗刻(已經分析過的胡法, 最後一張牌, 是否自摸)) { 番號 = "1302"; return (13); }
            if (判斷_大三元(已經分析過的胡法)) { 番號 = "1304"; return (13); }
            // Allowed only while 門前清, because 判斷_九蓮寶燈 itself looks only at the decomposition's
            // concealed sets.
            if (m_門前清 && 判斷_九蓮寶燈(已經分析過的胡法)) { 番號 = "1313"; return (13); }
            //以上為特殊解釋與複合解釋
            int m普通胡法 = 0;
            if (m_門前清)
            {
                // Only one branch of each else-if chain can add. Example closed hand: 判斷_清一色 true
                // (+6, "0601") and 判斷_平和 true (+1, "0104") give 7 and "06010104".
                if (判斷_清一色(玩家身上全部牌子種類)) { m普通胡法 += 6; 番號 += "0601"; }
                else if (判斷_混一色(玩家身上全部牌子種類)) { m普通胡法 += 3; 番號 += "0302"; }
                if (判斷_純全帶么九(已經分析過的胡法)) { m普通胡法 += 3; 番號 += "0303"; }
                else if (判斷_混老頭(玩家身上全部牌子種類)) { m普通胡法 += 2; 番號 += "0206"; }
                else if (判斷_混全帶么九(已經分析過的胡法)) { m普通胡法 += 2; 番號 += "0205"; }
                if (判斷_三色同順(已經分析過的胡法)) { m普通胡法 += 2; 番號 += "0204"; }
                if (判斷_一氣貫通(已經分析過的胡法)) { m普通胡法 += 2; 番號 += "0203"; }
                // The count is 0, 1 or 2, so at most one of the next two lines adds.
                int m盃口數 = 判斷_盃口數(已經分析過的胡法);
                if (m盃口數 == 2) { m普通胡法 += 3; 番號 += "0214"; }
                if (m盃口數 == 1) { m普通胡法 += 1; 番號 += "0106"; }
                if (判斷_平和(已經分析過的胡法, 最後一張牌)) { m普通胡法 += 1; 番號 += "0104"; }
                // 是否立直 of 1 adds 1 and 2 adds 2; any other positive value adds nothing.
                if (是否立直 > (byte)0)
                {
                    if (是否立直 == 1) { m普通胡法 += 1; 番號 += "0102"; }
                    if (是否立直 == 2) { m普通胡法 += 2; 番號 += "0201"; }
                }
                if (是否自摸) { m普通胡法 += 1; 番號 += "0105"; }
                if (是否一發) { m普通胡法 += 1; 番號 += "0103"; }
            }
            else
            {
                if (判斷_清一色(玩家身上全部牌子種類)) { m普通胡法 += 5; 番號 += "0501"; }
                else if (判斷_混一色(玩家身上全部牌子種類)) { m普通胡法 += 2; 番號 += "0212"; }
                if (判斷_純全帶么九(已經分析過的胡法)) { m普通胡法 += 2; 番號 += "0213"; }
                else if (判斷_混老頭(玩家身上全部牌子種類)) { m普通胡法 += 2; 番號 += "0206"; }
                else if (判斷_混全帶么九(已經分析過的胡法)) { m普通胡法 += 1; 番號 += "0113"; }
                if (判斷_三色同順(已經分析過的胡法)) { m普通胡法 += 1; 番號 += "0112"; }
                if (判斷_一氣貫通(已經分析過的胡法)) { m普通胡法 += 1; 番號 += "0111"; }
            }
            if (判斷_小三元(已經分析過的胡法)) { m普通胡法 += 2; 番號 += "0211"; }
            if (判斷_對對胡(已經分析過的胡法)) { m普通胡法 += 2; 番號 += "0210"; }
            if (判斷_三色同刻(已經分析過的胡法)) { m普通胡法 += 2; 番號 += "0209"; }
            if (判斷_三連刻(已經分析過的胡法)) { m普通胡法 += 2; 番號 += "0208"; }
            if (判斷_三暗刻(已經分析過的胡法, 最後一張牌, 是否自摸)) { m普通胡法 += 2; 番號 += "0207"; }
            if (判斷_斷么九(玩家身上全部牌子種類)) { m普通胡法 += 1; 番號 += "0107"; }
            if (是否搶胡) { m普通胡法 += 1; 番號 += "0117"; }
            if (是否槓上) { m普通胡法 += 1; 番號 += "0110"; }
            // 海底 scores only together with 自摸.
            if (是否海底)
            {
                if (是否自摸) { m普通胡法 += 1; 番號 += "0109"; }
            }
            //以上為普通可以做複合解釋的胡法,國士無雙以及特殊複合解釋則是在另一個副局部方法呼叫

            //下面的為寶牌,不做複合解釋
            int m寶牌台數 = 計算寶牌(玩家身上全部牌子種類, 寶牌);
            // The two ifs are exclusive and keep the code at four characters: 3 points give
            // "1503", 12 give "1512".
            if (m寶牌台數 > 0)
            {
                if (m寶牌台數 > 9)
                {
                    m普通胡法 += m寶牌台數;
                    番號 += "15" + m寶牌台數;
                }
                if (m寶牌台數 < 10)
                {
                    m普通胡法 += m寶牌台數;
                    番號 += "150" + m寶牌台數;
                }
            }
            //下面為特殊解釋
            int m役牌判斷 = 計算役牌(已經分析過的胡法);
            if (m役牌判斷 == 1) { m普通胡法 += 1; 番號 += "1401"; }
            if (m役牌判斷 > 1) { m普通胡法 += 2; 番號 += "1402"; }
            // This runs after the indicator points, so a hand whose only points are indicators
            // keeps that count. Only a total of 0 becomes 1 with "0101".
            if (m普通胡法 == 0) { m普通胡法++; 番號 += "0101"; }
            return m普通胡法;
        }
        /// <summary>
        /// Scores the three whole-hand patterns from the totals array and returns 0 for any hand
        /// with claimed melds. 番號 is a plain parameter, so assignments to it stay local.
        /// </summary>
        private int 計算國士無雙七對子大車輪番數(byte[] 玩家身上全部牌子種類, List<byte> 寶牌, string 番號, bool 是否自摸 = false, int 是否立直 = 0, bool 是否一發 = false, bool 是否海底 = false, bool 是否槓上 = false, bool 是否搶胡 = false)
        {
            if (!m_門前清) { return 0; }
            // The two 13-point patterns replace the code outright instead of appending to it.
            if (判斷_國士無雙(玩家身上全部牌子種類)) { 番號 = "1314"; m_特殊番號 = 番號; return (13); }
            if (判斷_大車輪(玩家身上全部牌子種類)) { 番號 = "1312"; m_特殊番號 = 番號; return (13); }
            // Seven pairs starts at 2 and then adds the tile-mix, 立直, 搶胡, 自摸, 一發, 海底 and indicator
            // items. It needs no "0101" fallback because the total is already above zero.
            if (判斷_七對子(玩家身上全部牌子種類))
            {
                int m番數 = 0;
                m番數 += 2;
                番號 += "0202";
                if (判斷_清一色(玩家身上全部牌子種類)) { m番數 += 6; 番號 += "0601"; }
                else if (判斷_混一色(玩家身上全部牌子種類)) { m番數 += 3; 番號 += "0302"; }
                if (判斷_混老頭(玩家身上全部牌子種類)) { m番數 += 2; 番號 += "0206"; }
                if (判斷_斷么九(玩家身上全部牌子種類)) { m番數 += 1; 番號 += "0107"; }
                if (是否立直 > (byte)0)
                {
                    if (是否立直 == 1) { m番數 += 1; 番號 += "0102"; }
                    if (是否立直 == 2) { m番數 += 2; 番號 += "0201"; }
                }
                if (是否搶胡) { m番數 += 1; 番號 += "0117"; }
                if (是否自摸) { m番數 += 1; 番號 += "0105"; }
                if (是否一發) { m番數 += 1; 番號 += "0103"; }
                if (是否海底)
                {
                    if (是否自摸) { m番數 += 1; 番號 += "0109"; }
                }
                // Same indicator count and code width as in 計算已胡牌番數.
                int m寶牌台數 = 計算寶牌(玩家身上全部牌子種類, 寶牌);
                if (m寶牌台數 > 0)
                {
                    if (m寶牌台數 > 9)
                    {
                        m番數 += m寶牌台數;
                        番號 += "15" + m寶牌台數;
                    }
                    if (m寶牌台數 < 10)
                    {
                        m番數 += m寶牌台數;
                        番號 += "150" + m寶牌台數;
                    }
                }
                m_特殊番號 = 番號;
                return m番數;
            }
            return 0;
        }
        /// <summary>
        /// Builds a kind table from the indicator kinds and sums the player's totals for each kind
        /// present. The indicator kinds themselves are counted, and a kind listed twice counts
        /// once. Example: indicators [4, 4, 10] with two tiles of kind 4 and one of kind 10 give 3.
        /// </summary>
        private int 計算寶牌(byte[] 玩家身上全部牌子種類, List<byte> m寶牌)
        {
            byte[] m種類 = new byte[34];
            byte[] m種類備份 = new byte[34];
            換算牌成為種類(m寶牌, m種類, m種類備份);
            int m寶牌台 = 0;
            for (int i = 0; i <= 33; i++)
            {
                if (m種類[i] > 0)
                {
                    m寶牌台 += 玩家身上全部牌子種類[i];
                }
            }
            return m寶牌台;
        }
        /// <summary>
        /// Needs exactly four triplets or kongs across melds and the decomposition, and a triplet
        /// or kong of kind 18. Kinds 27 and 28 must each appear as a set or the pair, and exactly
        /// two of kinds 22, 24 and 26 must appear as a set or the pair. Kinds 27 and 28 are looked
        /// up in the 文字 lists and the others in the 數字 lists, matching the converter's split.
        /// </summary>
        private bool 判斷_孔雀東南飛(胡法 已分析過胡法)
        {
            if ((m_手裏暗槓數字.Count + m_手裏暗槓文字.Count + m_手裏明槓數字.Count + m_手裏明槓文字.Count + m_手裏碰數字.Count + m_手裏碰文字.Count + 已分析過胡法.文字刻子.Count + 已分析過胡法.數字刻子.Count) == 4)
            {
                bool 有一索或中或北或4筒或8筒 = m_手裏暗槓數字.Contains(18) || m_手裏明槓數字.Contains(18) || m_手裏碰數字.Contains(18) || 已分析過胡法.數字刻子.Contains(18);
                bool 有東 = m_手裏暗槓文字.Contains(27) || m_手裏明槓文字.Contains(27) || m_手裏碰文字.Contains(27) || 已分析過胡法.文字刻子.Contains(27) || 已分析過胡法.雀頭 == 27;
                bool 有南 = m_手裏暗槓文字.Contains(28) || m_手裏明槓文字.Contains(28) || m_手裏碰文字.Contains(28) || 已分析過胡法.文字刻子.Contains(28) || 已分析過胡法.雀頭 == 28;
                if (有一索或中或北或4筒或8筒 && 有東 && 有南)
                {
                    // Counts how many of the three kinds are present; exactly 2 passes, so having
                    // all three fails.
                    byte 資料數判斷 = 0;
                    if (m_手裏暗槓數字.Contains(22) || m_手裏明槓數字.Contains(22) || m_手裏碰數字.Contains(22) || 已分析過胡法.數字刻子.Contains(22) || 已分析過胡法.雀頭 == 22) { 資料數判斷++; }
                    if (m_手裏暗槓數字.Contains(24) || m_手裏明槓數字.Contains(24) || m_手裏碰數字.Contains(24) || 已分析過胡法.數字刻子.Contains(24) || 已分析過胡法.雀頭 == 24) { 資料數判斷++; }
                    if (m_手裏暗槓數字.Contains(26) || m_手裏明槓數字.Contains(26) || m_手裏碰數字.Contains(26) || 已分析過胡法.數字刻子.Contains(26) || 已分析過胡法.雀頭 == 26) { 資料數判斷++; }
                    return (資料數判斷 == 2);
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Needs four triplets or kongs, a triplet or kong of kind 18, kind 31 as a set or the
        /// pair, and all three of kinds 22, 24 and 26 as a set or the pair.
        /// </summary>
        private bool 判斷_紅孔雀(胡法 已分析過胡法)
        {
            if ((m_手裏暗槓數字.Count + m_手裏暗槓文字.Count + m_手裏明槓數字.Count + m_手裏明槓文字.Count + m_手裏碰數字.Count + m_手裏碰文字.Count + 已分析過胡法.文字刻子.Count + 已分析過胡法.數字刻子.Count) == 4)
            {
                bool 一索或中或北或4筒或8筒 = m_手裏暗槓數字.Contains(18) || m_手裏明槓數字.Contains(18) || m_手裏碰數字.Contains(18) || 已分析過胡法.數字刻子.Contains(18);
                bool 白 = m_手裏暗槓文字.Contains(31) || m_手裏明槓文字.Contains(31) || m_手裏碰文字.Contains(31) || 已分析過胡法.文字刻子.Contains(31) || 已分析過胡法.雀頭 == 31;
                if (一索或中或北或4筒或8筒 && 白)
                {
                    byte 資料數判斷 = 0;
                    if (m_手裏暗槓數字.Contains(22) || m_手裏明槓數字.Contains(22) || m_手裏碰數字.Contains(22) || 已分析過胡法.數字刻子.Contains(22) || 已分析過胡法.雀頭 == 22) { 資料數判斷++; }
                    if (m_手裏暗槓數字.Contains(24) || m_手裏明槓數字.Contains(24) || m_手裏碰數字.Contains(24) || 已分析過胡法.數字刻子.Contains(24) || 已分析過胡法.雀頭 == 24) { 資料數判斷++; }
                    if (m_手裏暗槓數字.Contains(26) || m_手裏明槓數字.Contains(26) || m_手裏碰數字.Contains(26) || 已分析過胡法.數字刻子.Contains(26) || 已分析過胡法.雀頭 == 26) { 資料數判斷++; }
                    return (資料數判斷 == 3);
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Takes the highest and lowest kind among four number-suit triplets and kongs. A spread of
        /// exactly 3 within one suit counts; m最左 holds the maximum and m最右 the minimum.
        /// </summary>
        private bool 判斷_四連刻(胡法 已分析過胡法)
        {
            // Needs exactly four number triplets or kongs. Example: kinds 3, 4, 5, 6 give 6 − 3 =
            // 3 in one suit (3 / 9 = 6 / 9 = 0), so the result is true. Kinds 7, 8, 9, 10 also
            // differ by 3, but 7 / 9 = 0 and 10 / 9 = 1, so the result is false.
            if ((m_手裏暗槓數字.Count + m_手裏明槓數字.Count + m_手裏碰數字.Count + 已分析過胡法.數字刻子.Count) == 4)
            {
                // The starting values sit at the opposite ends, 0 and 33, so the first kind seen
                // replaces both.
                int m最左 = 0;
                int m最右 = 33;
                int m純資料數 = 0;
                for (m純資料數 = 0; m純資料數 <= m_手裏暗槓數字.Count - 1; m純資料數++)
                {
                    if (m_手裏暗槓數字[m純資料數] > m最左) { m最左 = m_手裏暗槓數字[m純資料數]; }
                    if (m_手裏暗槓數字[m純資料數] < m最右) { m最右 = m_手裏暗槓數字[m純資料數]; }
                }
                for (m純資料數 = 0; m純資料數 <= m_手裏明槓數字.Count - 1; m純資料數++)
                {
                    if (m_手裏明槓數字[m純資料數] > m最左) { m最左 = m_手裏明槓數字[m純資料數]; }
                    if (m_手裏明槓數字[m純資料數] < m最右) { m最右 = m_手裏明槓數字[m純資料數]; }
                }
                for (m純資料數 = 0; m純資料數 <= m_手裏碰數字.Count - 1; m純資料數++)
                {
                    if (m_手裏碰數字[m純資料數] > m最左) { m最左 = m_手裏碰數字[m純資料數]; }
                    if (m_手裏碰數字[m純資料數] < m最右) { m最右 = m_手裏碰數字[m純資料數]; }
                }
                for (m純資料數 = 0; m純資料數 <= 已分析過胡法.數字刻子.Count - 1; m純資料數++)
                {
                    if (已分析過胡法.數字刻子[m純資料數] > m最左) { m最左 = 已分析過胡法.數字刻子[m純資料數]; }
                    if (已分析過胡法.數字刻子[m純資料數] < m最右) { m最右 = 已分析過胡法.數字刻子[m純資料數]; }
                }
                if (m最左 - m最右 == 3 && m最左 / 9 == m最右 / 9)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Concealed sets are the decomposition's triplets plus concealed kongs; claimed pons and
        /// open kongs are not counted.
        /// </summary>
        private bool 判斷_四暗刻(胡法 已分析過胡法, byte 最後一張牌, bool 是否自摸)
        {
            if ((已分析過胡法.數字刻子.Count + 已分析過胡法.文字刻子.Count + m_手裏暗槓數字.Count + m_手裏暗槓文字.Count) == 4)
            {
                // On 自摸 every concealed triplet counts. On a discard the winning kind must not be
                // in any of those sets, so the win must have completed the pair. Example: triplets
                // 2, 5, 11, 30 and a pair of 20 give true when won on 20 and false when won on 5.
                if (是否自摸) { return true; }
                return !已分析過胡法.數字刻子.Contains(最後一張牌) && !已分析過胡法.文字刻子.Contains(最後一張牌) && !m_手裏暗槓數字.Contains(最後一張牌) && !m_手裏暗槓文字.Contains(最後一張牌);
            }
            return false;
        }
        /// <summary>
        /// Only kinds 0–8 may be present, and each tile counts as its position plus one, summed
        /// over the totals so melds count too. Example: four each of kinds 8, 7 and 6 plus two of
        /// kind 5 give 36 + 32 + 28 + 12 = 108, which passes the bound of 100.
        /// </summary>
        private bool 判斷_百萬石(byte[] 種類)
        {
            if (種類[27] > 0 || 種類[28] > 0 || 種類[29] > 0 || 種類[30] > 0 || 種類[31] > 0 || 種類[32] > 0 || 種類[33] > 0)
            {
                return false;
            }
            for (int i = 0; i <= 8; i++)
            {
                if (種類[i + 9] > 0) { return false; }
                if (種類[i + 18] > 0) { return false; }
            }
            int m純牌加總 = 0;
            for (int i = 0; i <= 8; i++)
            {
                m純牌加總 += (種類[i] * (i + 1));
            }
            return (m純牌加總 >= 100);
        }
        /// <summary>
        /// Needs four number triplets or kongs, with the pair and every set on kind 0, 8, 9, 17, 18
        /// or 26, the first and last kind of each suit.
        /// </summary>
        private bool 判斷_清老頭(胡法 已分析過胡法)
        {
            if ((m_手裏暗槓數字.Count + m_手裏明槓數字.Count + m_手裏碰數字.Count + 已分析過胡法.數字刻子.Count) == 4)
            {
                if (已分析過胡法.雀頭 != 0 && 已分析過胡法.雀頭 != 8 && 已分析過胡法.雀頭 != 9 && 已分析過胡法.雀頭 != 17 && 已分析過胡法.雀頭 != 18 && 已分析過胡法.雀頭 != 26)
                {
                    return false;
                }
                for (int 資料推移 = 0; 資料推移 <= m_手裏暗槓數字.Count - 1; 資料推移++)
                {
                    if (m_手裏暗槓數字[資料推移] != 0 && m_手裏暗槓數字[資料推移] != 8 && m_手裏暗槓數字[資料推移] != 9 && m_手裏暗槓數字[資料推移] != 17 && m_手裏暗槓數字[資料推移] != 18 && m_手裏暗槓數字[資料推移] != 26)
                    {
                        return false;
                    }
                }
                for (int 資料推移 = 0; 資料推移 <= m_手裏明槓數字.Count - 1; 資料推移++)
                {
                    if (m_手裏明槓數字[資料推移] != 0 && m_手裏明槓數字[資料推移] != 8 && m_手裏明槓數字[資料推移] != 9 && m_手裏明槓數字[資料推移] != 17 && m_手裏明槓數字[資料推移] != 18 && m_手裏明槓數字[資料推移] != 26)
                    {
                        return false;
                    }
                }
                for (int 資料推移 = 0; 資料推移 <= m_手裏碰數字.Count - 1; 資料推移++)
                {
                    if (m_手裏碰數字[資料推移] != 0 && m_手裏碰數字[資料推移] != 8 && m_手裏碰數字[資料推移] != 9 && m_手裏碰數字[資料推移] != 17 && m_手裏碰數字[資料推移] != 18 && m_手裏碰數字[資料推移] != 26)
                    {
                        return false;
                    }
                }
                for (int 資料推移 = 0; 資料推移 <= 已分析過胡法.數字刻子.Count - 1; 資料推移++)
                {
                    if (已分析過胡法.數字刻子[資料推移] != 0 && 已分析過胡法.數字刻子[資料推移] != 8 && 已分析過胡法.數字刻子[資料推移] != 9 && 已分析過胡法.數字刻子[資料推移] != 17 && 已分析過胡法.數字刻子[資料推移] != 18 && 已分析過胡法.數字刻子[資料推移] != 26)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Needs four honor sets, none above 30, so each one is a kind from 27 to 30.
        /// </summary>
        private bool 判斷_大四喜(胡法 已分析過胡法)
        {
            if ((m_手裏暗槓文字.Count + m_手裏明槓文字.Count + m_手裏碰文字.Count + 已分析過胡法.文字刻子.Count) == 4)
            {
                for (int i = 0; i <= m_手裏暗槓文字.Count - 1; i++)
                {
                    if (m_手裏暗槓文字[i] > 30) { return false; }
                }
                for (int i = 0; i <= m_手裏明槓文字.Count - 1; i++)
                {
                    if (m_手裏明槓文字[i] > 30) { return false; }
                }
                for (int i = 0; i <= m_手裏碰文字.Count - 1; i++)
                {
                    if (m_手裏碰文字[i] > 30) { return false; }
                }
                for (int i = 0; i <= 已分析過胡法.文字刻子.Count - 1; i++)
                {
                    if (已分析過胡法.文字刻子[i] > 30) { return false; }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// True when kinds 27, 28, 29 and 30 each appear as a set or as the pair. The scorer checks
        /// 判斷_大四喜 first, so a hand with four such sets reports that code instead.
        /// </summary>
        private bool 判斷_小四喜(胡法 已分析過胡法)
        {
            bool 東 = 已分析過胡法.雀頭 == 27;
            bool 南 = 已分析過胡法.雀頭 == 28;
            bool 西 = 已分析過胡法.雀頭 == 29;
            bool 北 = 已分析過胡法.雀頭 == 30;
            for (int i = 0; i <= m_手裏暗槓文字.Count - 1; i++)
            {
                if (m_手裏暗槓文字[i] == 27) { 東 = true; }
                if (m_手裏暗槓文字[i] == 28) { 南 = true; }
                if (m_手裏暗槓文字[i] == 29) { 西 = true; }
                if (m_手裏暗槓文字[i] == 30) { 北 = true; }
            }
            for (int i = 0; i <= m_手裏明槓文字.Count - 1; i++)
            {
                if (m_手裏明槓文字[i] == 27) { 東 = true; }
                if (m_手裏明槓文字[i] == 28) { 南 = true; }
                if (m_手裏明槓文字[i] == 29) { 西 = true; }
                if (m_手裏明槓文字[i] == 30) { 北 = true; }
            }
            for (int i = 0; i <= m_手裏碰文字.Count - 1; i++)
            {
                if (m_手裏碰文字[i] == 27) { 東 = true; }
                if (m_手裏碰文字[i] == 28) { 南 = true; }
                if (m_手裏碰文字[i] == 29) { 西 = true; }
                if (m_手裏碰文字[i] == 30) { 北 = true; }
            }
            for (int i = 0; i <= 已分析過胡法.文字刻子.Count - 1; i++)
            {
                if (已分析過胡法.文字刻子[i] == 27) { 東 = true; }
                if (已分析過胡法.文字刻子[i] == 28) { 南 = true; }
                if (已分析過胡法.文字刻子[i] == 29) { 西 = true; }
                if (已分析過胡法.文字刻子[i] == 30) { 北 = true; }
            }
            return (東 && 南 && 西 && 北);
        }
        /// <summary>
        /// Needs four honor sets and an honor pair, meaning kind 27 or above.
        /// </summary>
        private bool 判斷_字一色(胡法 已分析過胡法)
        {
            if ((m_手裏暗槓文字.Count + m_手裏明槓文字.Count + m_手裏碰文字.Count + 已分析過胡法.文字刻子.Count) == 4)
            {
                if (已分析過胡法.雀頭 < 27) { return false; }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only kinds 19, 20, 21, 23, 25 and 32 may be present in the totals; any other non-zero
        /// kind fails the check.
        /// </summary>
        private bool 判斷_綠一色(byte[] 種類)
        {
            for (int i = 0; i <= 18; i++)
            {
                if (種類[i] > 0)
                {
                    return false;
                }
            }
            if (種類[22] > 0 || 種類[24] > 0 || 種類[26] > 0 || 種類[27] > 0 || 種類[28] > 0 || 種類[29] > 0 || 種類[30] > 0 || 種類[31] > 0 || 種類[33] > 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses the decomposition only: four sets from runs and number triplets plus a number pair,
        /// all in the pair's suit. Each of the nine positions must be covered, and the first and
        /// last positions need at least three tiles. Example: triplets at offsets 0 and 8, runs at
        /// 1 and 5, and a pair at 4 cover all nine positions with three tiles at each end.
        /// </summary>
        private bool 判斷_九蓮寶燈(胡法 已分析過胡法)
        {
            if (已分析過胡法.順子.Count + 已分析過胡法.數字刻子.Count == 4 && 已分析過胡法.雀頭 < 27)
            {
                // Base kind of the pair's suit: 0, 9 or 18.
                int m要分析的最小長度 = 0;
                if (已分析過胡法.雀頭 > 8) { m要分析的最小長度 = 9; }
                if (已分析過胡法.雀頭 > 17) { m要分析的最小長度 = 18; }
                bool[] m種類存在判斷 = new bool[9];
                byte[] m要的種類量判斷 = new byte[9];
                m種類存在判斷[已分析過胡法.雀頭 - m要分析的最小長度] = true;
                m要的種類量判斷[已分析過胡法.雀頭 - m要分析的最小長度] += 2;
                for (int i = 0; i <= 已分析過胡法.順子.Count - 1; i++)
                {
                    // A set outside the pair's suit fails the pattern at once.
                    if (已分析過胡法.順子[i] - m要分析的最小長度 >= 0 && 已分析過胡法.順子[i] - m要分析的最小長度 <= 8)
                    {
                        m種類存在判斷[已分析過胡法.順子[i] - m要分析的最小長度] = true;
                        m種類存在判斷[已分析過胡法.順子[i] - m要分析的最小長度 + 1] = true;
                        m種類存在判斷[已分析過胡法.順子[i] - m要分析的最小長度 + 2] = true;
                        m要的種類量判斷[已分析過胡法.順子[i] - m要分析的最小長度] += 1;
                        m要的種類量判斷[已分析過胡法.順子[i] - m要分析的最小長度 + 1] += 1;
                        m要的種類量判斷[已分析過胡法.順子[i] - m要分析的最小長度 + 2] += 1;
                    }
                    else
                    {
                        return false;
                    }
                }
                for (int i = 0; i <= 已分析過胡法.數字刻子.Count - 1; i++)
                {
                    if (已分析過胡法.數字刻子[i] - m要分析的最小長度 >= 0 && 已分析過胡法.數字刻子[i] - m要分析的最小長度 <= 8)
                    {
                        m種類存在判斷[已分析過胡法.數字刻子[i] - m要分析的最小長度] = true;
                        m要的種類量判斷[已分析過胡法.數字刻子[i] - m要分析的最小長度] += 3;
                    }
                    else
                    {
                        return false;
                    }
                }
                if (m要的種類量判斷[0] < 3 || m要的種類量判斷[8] < 3)
                {
                    return false;
                }
                return (m種類存在判斷[0] && m種類存在判斷[1] && m種類存在判斷[2] && m種類存在判斷[3] && m種類存在判斷[4] && m種類存在判斷[5] && m種類存在判斷[6] && m種類存在判斷[7] && m種類存在判斷[8]);

            }
            return false;
        }
        /// <summary>
        /// Needs three runs (concealed or claimed), all inside kinds 0–8 and together covering
        /// every position, plus one honor set and an honor pair of 27 or 30. The honor set must be
        /// the other one of those two kinds. Example: a pair of 27, a pon of 30 and runs 0, 3, 6
        /// give true.
        /// </summary>
        private bool 判斷_東北新幹線(胡法 已分析過胡法)
        {
            if (已分析過胡法.順子.Count + m_手裏吃.Count == 3 && m_手裏明槓文字.Count + m_手裏暗槓文字.Count + m_手裏碰文字.Count + 已分析過胡法.文字刻子.Count == 1 && (已分析過胡法.雀頭 == 27 || 已分析過胡法.雀頭 == 30))
            {
                int m不應有的值 = 27;
                if (已分析過胡法.雀頭 == 27)
                {
                    m不應有的值 = 30;
                }
                for (int i = 0; i <= m_手裏暗槓文字.Count - 1; i++)
                {
                    if (m_手裏暗槓文字[i] != m不應有的值) { return false; }
                }
                for (int i = 0; i <= m_手裏明槓文字.Count - 1; i++)
                {
                    if (m_手裏明槓文字[i] != m不應有的值) { return false; }
                }
                for (int i = 0; i <= m_手裏碰文字.Count - 1; i++)
                {
                    if (m_手裏碰文字[i] != m不應有的值) { return false; }
                }
                for (int i = 0; i <= 已分析過胡法.文字刻子.Count - 1; i++)
                {
                    if (已分析過胡法.文字刻子[i] != m不應有的值) { return false; }
                }
                bool[] m一到九存在判斷 = new bool[9];
                for (int i = 0; i <= 已分析過胡法.順子.Count - 1; i++)
                {
                    if (已分析過胡法.順子[i] <= 8)
                    {
                        m一到九存在判斷[已分析過胡法.順子[i]] = true;
                        m一到九存在判斷[已分析過胡法.順子[i] + 1] = true;
                        m一到九存在判斷[已分析過胡法.順子[i] + 2] = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                for (int i = 0; i <= m_手裏吃.Count - 1; i++)
                {
                    if (m_手裏吃[i] <= 8)
                    {
                        m一到九存在判斷[m_手裏吃[i]] = true;
                        m一到九存在判斷[m_手裏吃[i] + 1] = true;
                        m一到九存在判斷[m_手裏吃[i] + 2] = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return (m一到九存在判斷[0] && m一到九存在判斷[1] && m一到九存在判斷[2] && m一到九存在判斷[3] && m一到九存在判斷[4] && m一到九存在判斷[5] && m一到九存在判斷[6] && m一到九存在判斷[7] && m一到九存在判斷[8]);
            }
            return false;
        }
        /// <summary>
        /// Kinds 31, 32 and 33 must all be sets; a pair does not count here.
        /// </summary>
        private bool 判斷_大三元(胡法 已分析過胡法)
        {
            bool 中 = m_手裏明槓文字.Contains(31) || m_手裏暗槓文字.Contains(31) || m_手裏碰文字.Contains(31) || 已分析過胡法.文字刻子.Contains(31);
            bool 發 = m_手裏明槓文字.Contains(32) || m_手裏暗槓文字.Contains(32) || m_手裏碰文字.Contains(32) || 已分析過胡法.文字刻子.Contains(32);
            bool 白 = m_手裏明槓文字.Contains(33) || m_手裏暗槓文字.Contains(33) || m_手裏碰文字.Contains(33) || 已分析過胡法.文字刻子.Contains(33);
            return (中 && 發 && 白);
        }
        /// <summary>
        /// Needs four number sets, each touching a first or last kind. The pair and triplets must
        /// be on 0, 8, 9, 17, 18 or 26, and runs must start at 0, 6, 9, 15, 18 or 24, so each run
        /// starts or ends on a suit edge.
        /// </summary>
        private bool 判斷_純全帶么九(胡法 已分析過胡法)
        {
            if ((m_手裏明槓數字.Count + m_手裏暗槓數字.Count + m_手裏碰數字.Count + m_手裏吃.Count + 已分析過胡法.順子.Count + 已分析過胡法.數字刻子.Count) == 4)
            {
                if (已分析過胡法.雀頭 != 0 && 已分析過胡法.雀頭 != 8 && 已分析過胡法.雀頭 != 9 && 已分析過胡法.雀頭 != 17 && 已分析過胡法.雀頭 != 18 && 已分析過胡法.雀頭 != 26)
                {
                    return false;
                }
                for (int 資料推移 = 0; 資料推移 <= m_手裏明槓數字.Count - 1; 資料推移++)
                {
                    if (m_手裏明槓數字[資料推移] != 0 && m_手裏明槓數字[資料推移] != 8 && m_手裏明槓數字[資料推移] != 9 && m_手裏明槓數字[資料推移] != 17 && m_手裏明槓數字[資料推移] != 18 && m_手裏明槓數字[資料推移] != 26)
                    {
                        return false;
                    }
                }
                for (int 資料推移 = 0; 資料推移 <= m_手裏暗槓數字.Count - 1; 資料推移++)
                {
                    if (m_手裏暗槓數字[資料推移] != 0 && m_手裏暗槓數字[資料推移] != 8 && m_手裏暗槓數字[資料推移] != 9 && m_手裏暗槓數字[資料推移] != 17 && m_手裏暗槓數字[資料推移] != 18 && m_手裏暗槓數字[資料推移] != 26)
                    {
                        return false;
                    }
                }
                for (int 資料推移 = 0; 資料推移 <= m_手裏碰數字.Count - 1; 資料推移++)
                {
                    if (m_手裏碰數字[資料推移] != 0 && m_手裏碰數字[資料推移] != 8 && m_手裏碰數字[資料推移] != 9 && m_手裏碰數字[資料推移] != 17 && m_手裏碰數字[資料推移] != 18 && m_手裏碰數字[資料推移] != 26)
                    {
                        return false;
                    }
                }
                for (int 資料推移 = 0; 資料推移 <= 已分析過胡法.數字刻子.Count - 1; 資料推移++)
                {
                    if (已分析過胡法.數字刻子[資料推移] != 0 && 已分析過胡法.數字刻子[資料推移] != 8 && 已分析過胡法.數字刻子[資料推移] != 9 && 已分析過胡法.數字刻子[資料推移] != 17 && 已分析過胡法.數字刻子[資料推移] != 18 && 已分析過胡法.數字刻子[資料推移] != 26)
                    {
                        return false;
                    }
                }
                for (int 資料推移 = 0; 資料推移 <= m_手裏吃.Count - 1; 資料推移++)
                {
                    if (m_手裏吃[資料推移] != 0 && m_手裏吃[資料推移] != 6 && m_手裏吃[資料推移] != 9 && m_手裏吃[資料推移] != 15 && m_手裏吃[資料推移] != 18 && m_手裏吃[資料推移] != 24)
                    {
                        return false;
                    }
                }
                for (int 資料推移 = 0; 資料推移 <= 已分析過胡法.順子.Count - 1; 資料推移++)
                {
                    if (已分析過胡法.順子[資料推移] != 0 && 已分析過胡法.順子[資料推移] != 6 && 已分析過胡法.順子[資料推移] != 9 && 已分析過胡法.順子[資料推移] != 15 && 已分析過胡法.順子[資料推移] != 18 && 已分析過胡法.順子[資料推移] != 24)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same edge rule as 判斷_純全帶么九, except honors are allowed: an honor pair passes and honor
        /// sets are not checked. There is no set count here; the scorer reaches this check only
        /// after the stricter ones before it have failed.
        /// </summary>
        private bool 判斷_混全帶么九(胡法 已分析過胡法)
        {
            if (已分析過胡法.雀頭 < 27 && 已分析過胡法.雀頭 != 0 && 已分析過胡法.雀頭 != 8 && 已分析過胡法.雀頭 != 9 && 已分析過胡法.雀頭 != 17 && 已分析過胡法.雀頭 != 18 && 已分析過胡法.雀頭 != 26)
            {
                return false;
            }
            for (int i = 0; i <= m_手裏明槓數字.Count - 1; i++)
            {
                if (m_手裏明槓數字[i] != 0 && m_手裏明槓數字[i] != 8 && m_手裏明槓數字[i] != 9 && m_手裏明槓數字[i] != 17 && m_手裏明槓數字[i] != 18 && m_手裏明槓數字[i] != 26)
                {
                    return false;
                }
            }
            for (int i = 0; i <= m_手裏暗槓數字.Count - 1; i++)
            {
                if (m_手裏暗槓數字[i] != 0 && m_手裏暗槓數字[i] != 8 && m_手裏暗槓數字[i] != 9 && m_手裏暗槓數字[i] != 17 && m_手裏暗槓數字[i] != 18 && m_手裏暗槓數字[i] != 26)
                {
                    return false;
                }
            }
            for (int i = 0; i <= m_手裏碰數字.Count - 1; i++)
            {
                if (m_手裏碰數字[i] != 0 && m_手裏碰數字[i] != 8 && m_手裏碰數字[i] != 9 && m_手裏碰數字[i] != 17 && m_手裏碰數字[i] != 18 && m_手裏碰數字[i] != 26)
                {
                    return false;
                }
            }
            for (int i = 0; i <= 已分析過胡法.數字刻子.Count - 1; i++)
            {
                if (已分析過胡法.數字刻子[i] != 0 && 已分析過胡法.數字刻子[i] != 8 && 已分析過胡法.數字刻子[i] != 9 && 已分析過胡法.數字刻子[i] != 17 && 已分析過胡法.數字刻子[i] != 18 && 已分析過胡法.數字刻子[i] != 26)
                {
                    return false;
                }
            }
            for (int i = 0; i <= m_手裏吃.Count - 1; i++)
            {
                if (m_手裏吃[i] != 0 && m_手裏吃[i] != 6 && m_手裏吃[i] != 9 && m_手裏吃[i] != 15 && m_手裏吃[i] != 18 && m_手裏吃[i] != 24)
                {
                    return false;
                }
            }
            for (int i = 0; i <= 已分析過胡法.順子.Count - 1; i++)
            {
                if (已分析過胡法.順子[i] != 0 && 已分析過胡法.順子[i] != 6 && 已分析過胡法.順子[i] != 9 && 已分析過胡法.順子[i] != 15 && 已分析過胡法.順子[i] != 18 && 已分析過胡法.順子[i] != 24)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Fewer than three runs cannot match. A flag is set for each run start; a start i whose i
        /// + 9 and i + 18 are also set is the same run in all three suits, for example starts 2, 11
        /// and 20.
        /// </summary>
        private bool 判斷_三色同順(胡法 已分析過胡法)
        {
            if (m_手裏吃.Count + 已分析過胡法.順子.Count < 3)
            {
                return false;
            }
            bool[] 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索 = new bool[28];
            for (int i = 0; i <= m_手裏吃.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[m_手裏吃[i]] = true;
            }
            for (int i = 0; i <= 已分析過胡法.順子.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[已分析過胡法.順子[i]] = true;
            }
            for (int i = 0; i <= 6; i++)
            {
                if (一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[i] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[i + 9] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[i + 18]) { return true; }
            }
            return false;
        }
        /// <summary>
        /// True when one suit has runs starting at offsets 0, 3 and 6, for example starts 9, 12 and
        /// 15.
        /// </summary>
        private bool 判斷_一氣貫通(胡法 已分析過胡法)
        {
            if (m_手裏吃.Count + 已分析過胡法.順子.Count < 3)
            {
                return false;
            }
            bool[] 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索 = new bool[28];
            for (int i = 0; i <= m_手裏吃.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[m_手裏吃[i]] = true;
            }
            for (int i = 0; i <= 已分析過胡法.順子.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[已分析過胡法.順子[i]] = true;
            }
            return (一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[0] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[3] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[6]) || (一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[9] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[12] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[15]) || (一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[18] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[21] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[24]);
        }
        /// <summary>
        /// Counts repeated concealed runs only; claimed runs are ignored. A start seen twice counts
        /// 1, a start seen four times counts 2, and the result stops at 2. Example: starts [0, 0,
        /// 9, 9] give 2 and [3, 3, 3] give 1.
        /// </summary>
        private int 判斷_盃口數(胡法 已分析過胡法)
        {
            if (已分析過胡法.順子.Count < 2)
            {
                return 0;
            }

            byte[] 所有順子總共種類量 = new byte[28];
            for (int i = 0; i <= 已分析過胡法.順子.Count - 1; i++)
            {
                所有順子總共種類量[已分析過胡法.順子[i]]++;
            }
            int m盃口數量 = 0;

            for (int i = 0; i <= 24; i++)
            {
                if (所有順子總共種類量[i] >= 2)
                {
                    m盃口數量++;
                    所有順子總共種類量[i] -= 2;
                    if (所有順子總共種類量[i] == 2)
                    {
                        m盃口數量++;
                        所有順子總共種類量[i] -= 2;
                    }
                }
                if (m盃口數量 == 2) { return 2; }
            }
            return m盃口數量;
        }
        /// <summary>
        /// Needs four concealed runs, and a pair that is neither a kind from 31 to 33 nor the wind
        /// held in m_場風 or m_自風. The winning kind must also sit at an end of a run whose other side
        /// is open.
        /// </summary>
        private bool 判斷_平和(胡法 已分析過胡法, byte 最後一顆牌是)
        {
            if (已分析過胡法.順子.Count != 4)
            {
                return false;
            }
            if (已分析過胡法.雀頭 > 30 || 已分析過胡法.雀頭 == m_場風 || 已分析過胡法.雀頭 == m_自風)
            {
                return false;
            }
            for (int i = 0; i <= 已分析過胡法.順子.Count - 1; i++)
            {
                // A win on a run's start passes unless the run is the top one of its suit (start
                // 6, 15 or 24), and a win on start + 2 passes unless the run is the bottom one
                // (start 0, 9 or 18). Example: run 3 won on 3 or on 5 gives true; run 6 won on 6
                // gives false.
                if (已分析過胡法.順子[i] == 最後一顆牌是)
                {
                    if (已分析過胡法.順子[i] != 6 && 已分析過胡法.順子[i] != 15 && 已分析過胡法.順子[i] != 24)
                    {
                        return true;
                    }
                }
                else if ((已分析過胡法.順子[i] + 2) == 最後一顆牌是)
                {
                    if (已分析過胡法.順子[i] != 0 && 已分析過胡法.順子[i] != 9 && 已分析過胡法.順子[i] != 18)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// The pair must be kind 31, 32 or 33, and each of those three kinds must appear either as
        /// a set or as the pair.
        /// </summary>
        private bool 判斷_小三元(胡法 已分析過胡法)
        {
            if (已分析過胡法.雀頭 != 31 && 已分析過胡法.雀頭 != 32 && 已分析過胡法.雀頭 != 33)
            {
                return false;
            }
            bool 判斷中 = m_手裏明槓文字.Contains(31) || m_手裏暗槓文字.Contains(31) || m_手裏碰文字.Contains(31) || 已分析過胡法.文字刻子.Contains(31) || 已分析過胡法.雀頭 == 31;
            bool 判斷發 = m_手裏明槓文字.Contains(32) || m_手裏暗槓文字.Contains(32) || m_手裏碰文字.Contains(32) || 已分析過胡法.文字刻子.Contains(32) || 已分析過胡法.雀頭 == 32;
            bool 判斷白 = m_手裏明槓文字.Contains(33) || m_手裏暗槓文字.Contains(33) || m_手裏碰文字.Contains(33) || 已分析過胡法.文字刻子.Contains(33) || 已分析過胡法.雀頭 == 33;
            return (判斷中 && 判斷發 && 判斷白);
        }
        /// <summary>
        /// True when there are no runs at all, claimed or concealed; pairs and honors are not
        /// restricted.
        /// </summary>
        private bool 判斷_對對胡(胡法 已分析過胡法)
        {
            return (m_手裏吃.Count + 已分析過胡法.順子.Count == 0);
        }
        /// <summary>
        /// Same test as 判斷_三色同順, applied to number triplets and kongs, with all nine offsets
        /// allowed.
        /// </summary>
        private bool 判斷_三色同刻(胡法 已分析過胡法)
        {
            if (m_手裏明槓數字.Count + m_手裏暗槓數字.Count + m_手裏碰數字.Count + 已分析過胡法.數字刻子.Count < 3)
            {
                return false;
            }
            bool[] 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索 = new bool[28];
            for (int i = 0; i <= m_手裏明槓數字.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[m_手裏明槓數字[i]] = true;
            }
            for (int i = 0; i <= m_手裏暗槓數字.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[m_手裏暗槓數字[i]] = true;
            }
            for (int i = 0; i <= m_手裏碰數字.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[m_手裏碰數字[i]] = true;
            }
            for (int i = 0; i <= 已分析過胡法.數字刻子.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[已分析過胡法.數字刻子[i]] = true;
            }
            for (int i = 0; i <= 8; i++)
            {
                if (一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[i] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[i + 9] && 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[i + 18]) { return true; }
            }
            return false;
        }
        /// <summary>
        /// Scans each suit separately, counting consecutive offsets that hold a triplet or kong and
        /// resetting at each gap; three in a row passes. Example: triplets 2, 3, 4 pass, while 7,
        /// 8, 9 fail because kind 9 starts the next suit's scan.
        /// </summary>
        private bool 判斷_三連刻(胡法 已分析過胡法)
        {
            if (m_手裏明槓數字.Count + m_手裏暗槓數字.Count + m_手裏碰數字.Count + 已分析過胡法.數字刻子.Count < 3)
            {
                return false;
            }
            bool[] 一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索 = new bool[28];
            for (int i = 0; i <= m_手裏明槓數字.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[m_手裏明槓數字[i]] = true;
            }
            for (int i = 0; i <= m_手裏暗槓數字.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[m_手裏暗槓數字[i]] = true;
            }
            for (int i = 0; i <= m_手裏碰數字.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[m_手裏碰數字[i]] = true;
            }
            for (int i = 0; i <= 已分析過胡法.數字刻子.Count - 1; i++)
            {
                一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[已分析過胡法.數字刻子[i]] = true;
            }
            int 連刻數量 = 0;
            for (int i = 0; i <= 8; i++)
            {
                if (一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[i])
                {
                    連刻數量++;
                }
                else
                {
                    連刻數量 = 0;
                }
                if (連刻數量 == 3) { return true; }
            }
            連刻數量 = 0;
            for (int i = 0; i <= 8; i++)
            {
                if (一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[i + 9])
                {
                    連刻數量++;
                }
                else
                {
                    連刻數量 = 0;
                }
                if (連刻數量 == 3) { return true; }
            }
            連刻數量 = 0;
            for (int i = 0; i <= 8; i++)
            {
                if (一筒二筒三筒四筒五筒六筒七筒八筒九筒一索二索三索四索五索六索七索八索九索[i + 18])
                {
                    連刻數量++;
                }
                else
                {
                    連刻數量 = 0;
                }
                if (連刻數量 == 3) { return true; }
            }
            return false;
        }
        /// <summary>
        /// Four concealed triplets and kongs always count here. With exactly three, the same 自摸 and
        /// winning-kind rule as in 判斷_四暗刻 decides.
        /// </summary>
        private bool 判斷_三暗刻(胡法 已分析過胡法, byte 最後一張牌, bool 是否自摸)
        {
            if ((m_手裏暗槓數字.Count + m_手裏暗槓文字.Count + 已分析過胡法.數字刻子.Count + 已分析過胡法.文字刻子.Count) == 4)
            {
                return true;
            }
            if (m_手裏暗槓數字.Count + m_手裏暗槓文字.Count + 已分析過胡法.數字刻子.Count + 已分析過胡法.文字刻子.Count == 3)
            {
                if (是否自摸) { return true; }
                return !已分析過胡法.數字刻子.Contains(最後一張牌) && !已分析過胡法.文字刻子.Contains(最後一張牌) && !m_手裏暗槓數字.Contains(最後一張牌) && !m_手裏暗槓文字.Contains(最後一張牌);
            }
            return false;
        }
        /// <summary>
        /// Counts list memberships, not tiles: kinds 31, 32, 33 and the two wind fields each add
        /// one for every meld list that contains them. A wind equal to both m_場風 and m_自風 adds
        /// twice.
        /// </summary>
        private int 計算役牌(胡法 已分析過胡法)
        {
            if (m_手裏明槓文字.Count + m_手裏暗槓文字.Count + m_手裏碰文字.Count + 已分析過胡法.文字刻子.Count == 0)
            {
                return 0;
            }
            int m役牌香数 = 0;
            if (m_手裏明槓文字.Contains(31)) { m役牌香数++; }
            if (m_手裏暗槓文字.Contains(31)) { m役牌香数++; }
            if (m_手裏碰文字.Contains(31)) { m役牌香数++; }
            if (已分析過胡法.文字刻子.Contains(31)) { m役牌香数++; }
            if (m_手裏明槓文字.Contains(32)) { m役牌香数++; }
            if (m_手裏暗槓文字.Contains(32)) { m役牌香数++; }
            if (m_手裏碰文字.Contains(32)) { m役牌香数++; }
            if (已分析過胡法.文字刻子.Contains(32)) { m役牌香数++; }
            if (m_手裏明槓文字.Contains(33)) { m役牌香数++; }
            if (m_手裏暗槓文字.Contains(33)) { m役牌香数++; }
            if (m_手裏碰文字.Contains(33)) { m役牌香数++; }
            if (已分析過胡法.文字刻子.Contains(33)) { m役牌香数++; }
            if (m_手裏明槓文字.Contains(m_自風)) { m役牌香数++; }
            if (m_手裏暗槓文字.Contains(m_自風)) { m役牌香数++; }
            if (m_手裏碰文字.Contains(m_自風)) { m役牌香数++; }
            if (已分析過胡法.文字刻子.Contains(m_自風)) { m役牌香数++; }
            if (m_手裏明槓文字.Contains(m_場風)) { m役牌香数++; }
            if (m_手裏暗槓文字.Contains(m_場風)) { m役牌香数++; }
            if (m_手裏碰文字.Contains(m_場風)) { m役牌香数++; }
            if (已分析過胡法.文字刻子.Contains(m_場風)) { m役牌香数++; }
            return m役牌香数;
        }
        /// <summary>
        /// All thirteen listed kinds must be present and their counts must sum to 14, so exactly
        /// one of them holds two tiles.
        /// </summary>
        private bool 判斷_國士無雙(byte[] 種類)
        {
            bool m有1筒 = 種類[0] > 0;
            bool m有9筒 = 種類[8] > 0;
            bool m有1索 = 種類[9] > 0;
            bool m有9索 = 種類[17] > 0;
            bool m有1萬 = 種類[18] > 0;
            bool m有9萬 = 種類[26] > 0;
            bool m有東 = 種類[27] > 0;
            bool m有南 = 種類[28] > 0;
            bool m有西 = 種類[29] > 0;
            bool m有北 = 種類[30] > 0;
            bool m有中 = 種類[31] > 0;
            bool m有發 = 種類[32] > 0;
            bool m有白 = 種類[33] > 0;
            if (m有1筒 & m有9筒 & m有1索 & m有9索 & m有1萬 & m有9萬 & m有東 & m有南 & m有西 & m有北 & m有中 & m有發 & m有白)
            {
                if (種類[0] + 種類[8] + 種類[9] + 種類[17] + 種類[18] + 種類[26] + 種類[27] + 種類[28] + 種類[29] + 種類[30] + 種類[31] + 種類[32] + 種類[33] == 14)
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Only kinds 10–16 are checked, each for exactly two tiles.
        /// </summary>
        private bool 判斷_大車輪(byte[] 種類)
        {
            return 種類[10] == 2 && 種類[11] == 2 && 種類[12] == 2 && 種類[13] == 2 && 種類[14] == 2 && 種類[15] == 2 && 種類[16] == 2;
        }
        /// <summary>
        /// Every non-empty kind must hold exactly two tiles and there must be seven of them, so
        /// four of one kind fails instead of counting as two pairs.
        /// </summary>
        private bool 判斷_七對子(byte[] 種類)
        {
            int m符合七對子條件種類量 = 0;
            for (int i = 0; i <= 種類.Length - 1; i++)
            {
                if (種類[i] == 0) { continue; }
                else if (種類[i] == 2) { m符合七對子條件種類量++; }
                else { return false; }
            }
            return (m符合七對子條件種類量 == 7);
        }
        /// <summary>
        /// No honors, and exactly one suit non-empty.
        /// </summary>
        private bool 判斷_清一色(byte[] 種類)
        {
            if (種類[27] > 0 || 種類[28] > 0 || 種類[29] > 0 || 種類[30] > 0 || 種類[31] > 0 || 種類[32] > 0 || 種類[33] > 0)
            {
                return false;
            }
            int m一筒九筒種類量 = 0;
            int m一索九索種類量 = 0;
            int m一萬九萬種類量 = 0;
            for (int i = 0; i <= 8; i++)
            {
                m一筒九筒種類量 += 種類[i];
                m一索九索種類量 += 種類[i + 9];
                m一萬九萬種類量 += 種類[i + 18];
            }
            return (m一筒九筒種類量 > 0 && m一索九索種類量 == 0 && m一萬九萬種類量 == 0) || (m一筒九筒種類量 == 0 && m一索九索種類量 > 0 && m一萬九萬種類量 == 0) || (m一筒九筒種類量 == 0 && m一索九索種類量 == 0 && m一萬九萬種類量 > 0);
        }
        /// <summary>
        /// At least one honor and exactly one suit non-empty, so a hand of honors only fails here.
        /// </summary>
        private bool 判斷_混一色(byte[] 種類)
        {
            if (種類[27] == 0 && 種類[28] == 0 && 種類[29] == 0 && 種類[30] == 0 && 種類[31] == 0 && 種類[32] == 0 && 種類[33] == 0)
            {
                return false;
            }
            int m一筒九筒種類量 = 0;
            int m一索九索種類量 = 0;
            int m一萬九萬種類量 = 0;
            for (int i = 0; i <= 8; i++)
            {
                m一筒九筒種類量 += 種類[i];
                m一索九索種類量 += 種類[i + 9];
                m一萬九萬種類量 += 種類[i + 18];
            }
            return (m一筒九筒種類量 > 0 && m一索九索種類量 == 0 && m一萬九萬種類量 == 0) || (m一筒九筒種類量 == 0 && m一索九索種類量 > 0 && m一萬九萬種類量 == 0) || (m一筒九筒種類量 == 0 && m一索九索種類量 == 0 && m一萬九萬種類量 > 0);
        }
        /// <summary>
        /// At least one honor, no tile at offsets 1–7 of any suit, and at least one tile at offset
        /// 0 or 8.
        /// </summary>
        private bool 判斷_混老頭(byte[] 種類)
        {
            if (種類[27] == 0 && 種類[28] == 0 && 種類[29] == 0 && 種類[30] == 0 && 種類[31] == 0 && 種類[32] == 0 && 種類[33] == 0)
            {
                return false;
            }
            int m一筒九筒一索九索一萬九萬共同種類量 = 0;

            for (int i = 0; i <= 8; i++)
            {
                if (i == 0 || i == 8)
                {
                    m一筒九筒一索九索一萬九萬共同種類量 += 種類[i];
                    m一筒九筒一索九索一萬九萬共同種類量 += 種類[i + 9];
                    m一筒九筒一索九索一萬九萬共同種類量 += 種類[i + 18];
                }
                else
                {
                    if (種類[i] > 0) { return false; }
                    if (種類[i + 9] > 0) { return false; }
                    if (種類[i + 18] > 0) { return false; }
                }
            }
            return (m一筒九筒一索九索一萬九萬共同種類量 > 0);
        }
        /// <summary>
        /// No honors, no tile at offset 0 or 8, and at least one tile at offsets 1–7.
        /// </summary>
        private bool 判斷_斷么九(byte[] 種類)
        {
            if (種類[27] > 0 || 種類[28] > 0 || 種類[29] > 0 || 種類[30] > 0 || 種類[31] > 0 || 種類[32] > 0 || 種類[33] > 0)
            {
                return false;
            }
            int m一筒九筒一索九索一萬九萬共同種類量 = 0;
            int m一筒九筒一索九索一萬九萬共同種類量BACKUP = 0;
            for (int i = 0; i <= 8; i++)
            {
                if (i == 0 || i == 8)
                {
                    m一筒九筒一索九索一萬九萬共同種類量BACKUP += 種類[i];
                    m一筒九筒一索九索一萬九萬共同種類量BACKUP += 種類[i + 9];
                    m一筒九筒一索九索一萬九萬共同種類量BACKUP += 種類[i + 18];
                }
                else
                {
                    m一筒九筒一索九索一萬九萬共同種類量 += 種類[i];
                    m一筒九筒一索九索一萬九萬共同種類量 += 種類[i + 9];
                    m一筒九筒一索九索一萬九萬共同種類量 += 種類[i + 18];
                }
            }
            return (m一筒九筒一索九索一萬九萬共同種類量 > 0 && m一筒九筒一索九索一萬九萬共同種類量BACKUP == 0);
        }
        /// <summary>
        /// 判斷聽牌核心程式
        /// </summary>
        private List<byte> 判斷一般規則有聽哪些牌(List<byte> 判斷來源)
        {
            // Both arrays start zeroed because 換算牌成為種類 only adds to them.
            byte[] m種類 = new byte[34];
            byte[] m種類備份 = new byte[34];
            換算牌成為種類(判斷來源, m種類, m種類備份);  //一萬:0~8 一筒:9~17 一索:18~26 東~白:27~33
            List<byte> m可以聽到的牌 = new List<byte>();
            // Tries each kind as the extra tile. A kind already holding four concealed copies is
            // skipped; melded copies are not looked at.
            for (int i = 0; i <= 33; i++)//將判斷來源每個元素試一輪
            {
                if (m種類[i] >= 4) { continue; }
                // The extra tile goes into both the counts and the backup, because 判斷一般規則有沒有胡牌
                // resets the counts from the backup before each attempt.
                m種類[i]++;
                m種類備份[i]++;
                if (判斷一般規則有沒有胡牌(m種類, m種類備份) != null) { m可以聽到的牌.Add((byte)i); }
                // Removes the extra tile from both arrays, then copies the backup over the counts
                // so leftovers from the decomposition do not carry into the next kind.
                m種類[i]--;
                m種類備份[i]--;
                還原種類數量(m種類, m種類備份);
            }
            return m可以聽到的牌;
        }
        /// <summary>
        /// 判斷國士無雙大車輪七對子核心程式
        /// </summary>
        private List<byte> 判斷國士無雙大車輪七對子可聽哪些牌(List<byte> 判斷來源)//因為這三種只有門清才會發生,所以不需要傳入暗槓牌
        {
            byte[] m種類 = new byte[34];
            byte[] m種類備份 = new byte[34];
            換算牌成為種類(判斷來源, m種類, m種類備份);  //一萬:0~8 一筒:9~17 一索:18~26 東~白:27~33
            List<byte> m可以聽到的牌 = new List<byte>();
            // Same trial loop. A kind is added once for each pattern it completes, so it can
            // appear more than once; 判斷聽牌 removes such repeats by string.
            for (int i = 0; i <= 33; i++)
            {
                if (m種類[i] >= 4) { continue; }
                m種類[i]++;
                m種類備份[i]++;
                if (判斷_國士無雙(m種類)) { m可以聽到的牌.Add((byte)i); }
                if (判斷_大車輪(m種類)) { m可以聽到的牌.Add((byte)i); }
                if (判斷_七對子(m種類)) { m可以聽到的牌.Add((byte)i); }
                m種類[i]--;
                m種類備份[i]--;
                還原種類數量(m種類, m種類備份);
            }
            return m可以聽到的牌;
        }
        /// <summary>
        /// 將舊的牌型轉換至最新的判用物件
        /// </summary>
        private void 轉換舊牌形到新的判斷物件需要的形式(List<MGObject> m牌型)
        {
            // Clears every derived field first, so no meld or tile from an earlier call survives
            // into this one.
            m_手上的牌.Clear();
            m_手裏暗槓數字.Clear(); m_手裏暗槓文字.Clear();
            m_手裏明槓數字.Clear(); m_手裏明槓文字.Clear();
            m_手裏碰數字.Clear(); m_手裏碰文字.Clear(); m_手裏吃.Clear();
            int ikkk = 0;
            for (ikkk = 0; ikkk <= 33; ikkk++)
            {
                m_玩家自身全部擁有的牌種類[ikkk] = 0;
            }
            // Claimed run tiles are only counted here and split into runs after the loop, because
            // the objects of a run carry no grouping.
            byte[] m吃的順子集合TEST = new byte[34];
            // A pon or kong spans several objects with the same status, and these flags record
            // each kind once. A second claimed set of the same kind and status would therefore be
            // merged into one entry.
            bool[] 碰的牌有用過 = new bool[34];
            bool[] 槓的明牌有用過 = new bool[34];
            bool[] 槓的暗牌有用過 = new bool[34];
            byte m轉換完畢的資料數判斷輸出 = 0;
            for (int i = 0; i <= m牌型.Count - 1; i++)
            {
                m轉換完畢的資料數判斷輸出 = 轉換舊MGObject到新數字(m牌型[i]);
                if (m牌型[i].m_狀態 == MGObject.STATUS.MAHJONG)
                {
                    m_手上的牌.Add(m轉換完畢的資料數判斷輸出);
                    m_玩家自身全部擁有的牌種類[m轉換完畢的資料數判斷輸出]++;
                }
                else if (m牌型[i].m_狀態 == MGObject.STATUS.吃)
                {
                    m吃的順子集合TEST[m轉換完畢的資料數判斷輸出]++;
                }
                else if (m牌型[i].m_狀態 == MGObject.STATUS.碰)
                {
                    if (!碰的牌有用過[m轉換完畢的資料數判斷輸出])
                    {
                        if (m轉換完畢的資料數判斷輸出 > 26)
                        {
                            m_手裏碰文字.Add(m轉換完畢的資料數判斷輸出);
                        }
                        else
                        {
                            m_手裏碰數字.Add(m轉換完畢的資料數判斷輸出);
                        }
                        // A pon adds 3 to the total, while the kong branches below set the total
                        // to 4 directly.
                        m_玩家自身全部擁有的牌種類[m轉換完畢的資料數判斷輸出] += 3;
                        碰的牌有用過[m轉換完畢的資料數判斷輸出] = true;
                    }
                }
                else if (m牌型[i].m_狀態 == MGObject.STATUS.明槓)
                {
                    if (!槓的明牌有用過[m轉換完畢的資料數判斷輸出])
                    {
                        if (m轉換完畢的資料數判斷輸出 > 26)
                        {
                            m_手裏明槓文字.Add(m轉換完畢的資料數判斷輸出);
                        }
                        else
                        {
                            m_手裏明槓數字.Add(m轉換完畢的資料數判斷輸出);
                        }
                        // Assigned rather than added, so the four kong objects give 4 no matter
                        // how many of them are listed.
                        m_玩家自身全部擁有的牌種類[m轉換完畢的資料數判斷輸出] = 4;
                        槓的明牌有用過[m轉換完畢的資料數判斷輸出] = true;
                    }
                }
                else if (m牌型[i].m_狀態 == MGObject.STATUS.暗槓)
                {
                    if (!槓的暗牌有用過[m轉換完畢的資料數判斷輸出])
                    {
                        if (m轉換完畢的資料數判斷輸出 > 26)
                        {
                            m_手裏暗槓文字.Add(m轉換完畢的資料數判斷輸出);
                        }
                        else
                        {
                            m_手裏暗槓數字.Add(m轉換完畢的資料數判斷輸出);
                        }
                        m_玩家自身全部擁有的牌種類[m轉換完畢的資料數判斷輸出] = 4;
                        槓的暗牌有用過[m轉換完畢的資料數判斷輸出] = true;
                    }
                }
            }
            胡法 m吃
                = new 胡法();
            // Greedy runs from low to high in each suit. Example: claimed tiles 2, 3, 4, 3, 4, 5
            // give runs starting at 2 and 3. The list becomes m_手裏吃, and its tiles are added to
            // the totals.
            取出全部順子(m吃的順子集合TEST, m吃);
            if (m吃.順子 != null)
            {
                m_手裏吃 = m吃.順子;
                for (int i = 0; i <= m_手裏吃.Count - 1; i++)
                {
                    m_玩家自身全部擁有的牌種類[m_手裏吃[i]]++;
                    m_玩家自身全部擁有的牌種類[m_手裏吃[i] + 1]++;
                    m_玩家自身全部擁有的牌種類[m_手裏吃[i] + 2]++;
                }
            }
        }
        /// <summary>
        /// Two-character string form: the first suit is "0" + position, the second "1" + position,
        /// the third "2" + position, and honors are (offset + 3) followed by "0". Examples: 4 →
        /// "05", 13 → "15", 27 → "30", 33 → "90".
        /// </summary>
        private string 轉換新牌數字到舊牌字串(byte input)
        {
            if (input < 9)
            {
                return "0" + (input + 1);
            }
            else if (input < 18) { return "1" + ((input - 9) + 1); }
            else if (input < 27) { return "2" + ((input - 18) + 1); }
            return (input - 27 + 3) + "0";
        }
        /// <summary>
        /// Inverse of 轉換新牌數字到舊牌字串: values of 30 and up map by tens to 27–33, below 10 subtract 1,
        /// below 20 subtract 2, otherwise subtract 3. Examples: "05" → 4, "15" → 13, "25" → 22,
        /// "90" → 33. int.Parse throws on non-digit input.
        /// </summary>
        private byte 轉換舊牌字串到新牌數字(string input)
        {
            int m純資料數判斷 = int.Parse(input);
            if (m純資料數判斷 >= 30)
            {
                return (byte)(27 + (m純資料數判斷 - 30) / 10);
            }
            if (m純資料數判斷 < 10)
            {
                return (byte)(m純資料數判斷 - 1);
            }
            else if (m純資料數判斷 < 20) { return (byte)(m純資料數判斷 - 2); }
            return (byte)(m純資料數判斷 - 3);
        }
        /// <summary>
        /// Types D1, D2 and D3 map m_數字 1–9 to 0–8, 9–17 and 18–26. Any other type maps to 24 plus
        /// its enum value.
        /// </summary>
        private byte 轉換舊MGObject到新數字(MGObject 物件)
        {
            if (物件.m_種類 == MGObject.TYPE.D1)
            {
                return (byte)(物件.m_數字 - 1);
            }
            else if (物件.m_種類 == MGObject.TYPE.D2) { return (byte)(9 + (物件.m_數字 - 1)); }
            else if (物件.m_種類 == MGObject.TYPE.D3) { return (byte)(18 + (物件.m_數字 - 1)); }
            return (byte)(24 + (int)物件.m_種類);
        }
        /// <summary>
        /// Replaces the stored indicator kinds on each call.
        /// </summary>
        private void 轉換舊寶牌陣列到新寶牌陣列(List<MGObject> m寶牌)
        {
            m_場上標示的寶牌.Clear();
            for (int i = 0; i <= m寶牌.Count - 1; i++)
            {
                m_場上標示的寶牌.Add(轉換舊MGObject到新數字(m寶牌[i]));
            }
        }
        /// <summary>
        /// 以每個對子當雀頭拆解出所有可行的結構,沒有胡牌則回傳null
        /// </summary>
        private List<胡法> 判斷一般規則有沒有胡牌(byte[] 種類, byte[] 種類備份)
        {
            // Every kind with two or more tiles is a pair candidate; with none, no normal
            // decomposition can exist.
            List<byte> m有存在的對子 = new List<byte>();
            for (int 從零開始的元素位址 = 0; 從零開始的元素位址 <= 33; 從零開始的元素位址++)
            {
                if (種類[從零開始的元素位址] >= 2)
                {
                    m有存在的對子.Add((byte)從零開始的元素位址);
                }
            }
            if (m有存在的對子.Count == 0) { return null; }
            List<胡法> 要傳出去的所有結構 = new List<胡法>();
            // For each candidate pair three greedy orders are tried: triplets then runs, runs then
            // triplets, and runs from the top of each suit then triplets. Example: kinds 0, 1 and
            // 2 three times each plus a pair of 30 give three triplets in the first order and
            // three runs starting at 0 in the second. Both are kept so scoring can choose the
            // better one.
            for (int USINGfor_雀頭 = 0; USINGfor_雀頭 <= m有存在的對子.Count - 1; USINGfor_雀頭++)
            {
                byte USING_雀頭 = m有存在的對子[USINGfor_雀頭];
                // Counts are restored from the backup before each attempt, because every attempt
                // consumes them.
                還原種類數量(種類, 種類備份);
                胡法 拆解為_雀頭_刻子_順子 = new 胡法();
                拆解為_雀頭_刻子_順子.雀頭 = USING_雀頭;
                種類[USING_雀頭] -= 2;
                取出全部刻子(種類, 拆解為_雀頭_刻子_順子);
                取出全部順子(種類, 拆解為_雀頭_刻子_順子);
                if (是否種類全被取完(種類))
                {
                    要傳出去的所有結構.Add(拆解為_雀頭_刻子_順子);
                }
                還原種類數量(種類, 種類備份);
                胡法 拆解為_雀頭_順子_刻子 = new 胡法();
                拆解為_雀頭_順子_刻子.雀頭 = USING_雀頭;
                種類[USING_雀頭] -= 2;
                取出全部順子(種類, 拆解為_雀頭_順子_刻子);
                取出全部刻子(種類, 拆解為_雀頭_順子_刻子);
                if (是否種類全被取完(種類))
                {
                    要傳出去的所有結構.Add(拆解為_雀頭_順子_刻子);
                }
                還原種類數量(種類, 種類備份);
                胡法 拆解為_雀頭_逆向順子_刻子 = new 胡法();
                拆解為_雀頭_逆向順子_刻子.雀頭 = USING_雀頭;
                種類[USING_雀頭] -= 2;
                逆向取出全部順子(種類, 拆解為_雀頭_逆向順子_刻子);
                取出全部刻子(種類, 拆解為_雀頭_逆向順子_刻子);
                if (是否種類全被取完(種類))
                {
                    要傳出去的所有結構.Add(拆解為_雀頭_逆向順子_刻子);
                }
            }
            // Leaves the counts equal to the backup for the caller.
            還原種類數量(種類, 種類備份);
            if (要傳出去的所有結構.Count == 0) { return null; }
            return 要傳出去的所有結構;
        }
        /// <summary>
        /// 將牌的集合做成牌的種類陣列
        /// </summary>
        private void 換算牌成為種類(List<byte> 判斷來源, byte[] 種類, byte[] 種類備份)
        {
            // Adds to the arrays instead of overwriting them, so callers pass freshly zeroed
            // arrays; the backup ends with the same counts.
            for (int i = 0; i <= 判斷來源.Count - 1; i++)
            {
                種類[判斷來源[i]]++;
                種類備份[判斷來源[i]] = 種類[判斷來源[i]];
            }
        }
        /// <summary>
        /// 在判斷一般規則有沒有胡牌當中會呼叫還原
        /// </summary>
        private void 還原種類數量(byte[] 種類, byte[] 種類備份)
        {
            for (int i = 0; i <= 33; i++)
            {
                種類[i] = 種類備份[i];
            }
        }
        /// <summary>
        /// 在判斷一般規則有沒有胡牌當中會呼叫判斷
        /// </summary>
        private bool 是否種類全被取完(byte[] 種類)
        {
            int m種類量判斷 = 0;
            for (int i = 0; i <= 33; i++)
            {
                m種類量判斷 += 種類[i];
            }
            return (m種類量判斷 == 0);
        }
        /// <summary>
        /// 在判斷一般規則有沒有胡牌當中會呼叫取出刻子
        /// </summary>
        private void 取出全部刻子(byte[] 種類, 胡法 結果)
        {
            // Takes at most one triplet per kind, so four copies leave one tile for the run pass,
            // or else make the attempt fail.
            for (int i = 0; i <= 33; i++)
            {
                if (種類[i] >= 3)
                {
                    if (i < 27)
                    {
                        結果.數字刻子.Add((byte)i);
                    }
                    else
                    {
                        結果.文字刻子.Add((byte)i);
                    }
                    種類[i] -= 3;
                }
            }
        }

        /// <summary>
        /// 在判斷一般規則有沒有胡牌當中會呼叫取出順子
        /// </summary>
        private void 取出全部順子(byte[] 種類, 胡法 結果)
        {
            // Runs never cross a suit boundary, because starts stop at offset 6 in each suit, and
            // honors are never used. The while loop takes a run as often as all three kinds
            // remain.
            for (int i = 0; i <= 6; i++)
            {
                while (種類[i] > 0 && 種類[i + 1] > 0 && 種類[i + 2] > 0)
                {
                    結果.順子.Add((byte)i);
                    種類[i]--;
                    種類[i + 1]--;
                    種類[i + 2]--;
                }
            }
            for (int i = 9; i <= 15; i++)
            {
                while (種類[i] > 0 && 種類[i + 1] > 0 && 種類[i + 2] > 0)
                {
                    結果.順子.Add((byte)i);
                    種類[i]--;
                    種類[i + 1]--;
                    種類[i + 2]--;
                }
            }
            for (int i = 18; i <= 24; i++)
            {
                while (種類[i] > 0 && 種類[i + 1] > 0 && 種類[i + 2] > 0)
                {
                    結果.順子.Add((byte)i);
                    種類[i]--;
                    種類[i + 1]--;
                    種類[i + 2]--;
                }
            }
        }
        /// <summary>
        /// 在判斷一般規則有沒有胡牌當中會呼叫逆向取出順子
        /// </summary>
        private void 逆向取出全部順子(byte[] 種類, 胡法 結果)
        {
            // Mirrors 取出全部順子, working down from each suit's top kind and recording each run by its
            // lowest kind, i - 2.
            for (int i = 8; i >= 2; i--)
            {
                while (種類[i] > 0 && 種類[i - 1] > 0 && 種類[i - 2] > 0)
                {
                    結果.順子.Add((byte)(i - 2));
                    種類[i]--;
                    種類[i - 1]--;
                    種類[i - 2]--;
                }
            }
            for (int i = 17; i >= 11; i--)
            {
                while (種類[i] > 0 && 種類[i - 1] > 0 && 種類[i - 2] > 0)
                {
                    結果.順子.Add((byte)(i - 2));
                    種類[i]--;
                    種類[i - 1]--;
                    種類[i - 2]--;
                }
            }
            for (int i = 26; i >= 20; i--)
            {
                while (種類[i] > 0 && 種類[i - 1] > 0 && 種類[i - 2] > 0)
                {
                    結果.順子.Add((byte)(i - 2));
                    種類[i]--;
                    種類[i - 1]--;
                    種類[i - 2]--;
                }
            }
        }
        /// <summary>
        /// 回傳玩家可以做出的吃的情形
        /// </summary>
        public List<SEatData> GetEat(List<MGObject> listObj, int iTarget)
        {
            List<SEatData> listEatData = new List<SEatData>();
            // 編號 uses a two-digit form here: the tens digit is compared with 種類, the units digit
            // is the position 1–9, and values from 30 up never get a chi.
            if (iTarget >= 30) return listEatData;          //字牌判斷
            List<int> listNum = new List<int>();
            int iType = iTarget / 10;
            for (int i = 0, iMax = listObj.Count; i < iMax; i++)
            {
                if (listObj[i].狀態 == MGObject.STATUS.MAHJONG)                    //牌堆裏面
                {
                    // Only concealed objects of the same 種類 with a different number are collected.
                    // Duplicates are kept, which Contains ignores.
                    if (listObj[i].編號 != iTarget && listObj[i].種類 == iType)
                    {
                        listNum.Add(listObj[i].編號);
                    }
                }
            }
            if (listNum.Count < 2) return listEatData;              //小於2就不用判斷了
            // Up to three options, with the tile at the top, middle or bottom of the run. Example:
            // iTarget 15 checks 13 + 14, 14 + 16 and 16 + 17, while iTarget 11 checks only 12 +
            // 13.
            int iN = iTarget % 10;
            SEatData sEatData;
            if (iN > 2)             //大於2 的時候可以判斷兩個
            {
                if (listNum.Contains(iTarget - 2))
                {
                    if (listNum.Contains(iTarget - 1))
                    {
                        sEatData = new SEatData();
                        sEatData.iEatA = iTarget - 2;
                        sEatData.iEatB = iTarget - 1;
                        listEatData.Add(sEatData);
                    }
                }
            }
            if (iN > 1 && iN < 9)         //大於1 小於9 的時候可以判斷兩個
            {
                if (listNum.Contains(iTarget - 1))
                {
                    if (listNum.Contains(iTarget + 1))
                    {
                        sEatData = new SEatData();
                        sEatData.iEatA = iTarget - 1;
                        sEatData.iEatB = iTarget + 1;
                        listEatData.Add(sEatData);
                    }
                }
            }
            if (iN < 8)               //小於8 的時候可以判斷兩個
            {
                if (listNum.Contains(iTarget + 1))
                {
                    if (listNum.Contains(iTarget + 2))
                    {
                        sEatData = new SEatData();
                        sEatData.iEatA = iTarget + 1;
                        sEatData.iEatB = iTarget + 2;
                        listEatData.Add(sEatData);
                    }
                }
            }
            return listEatData;
        }
        /// <summary>
        /// 回傳可以碰牌數字，0表示不能碰
        /// </summary>
        public int GetBump(List<MGObject> listObj, int iTarget)
        {
            // Two concealed objects with the same 編號 allow a pon of the discard. The return is the
            // 編號 itself, so callers read any non-zero value as yes.
            int iNum = 0;
            for (int i = 0, iMax = listObj.Count; i < iMax; i++)
            {
                if (listObj[i].狀態 == MGObject.STATUS.MAHJONG)           //牌堆裏面
                {
                    if (listObj[i].編號 == iTarget)
                    {
                        iNum++;
                    }
                }
            }
            if (iNum >= 2)
                return iTarget;
            return 0;
        }
        /// <summary>
        /// 回傳可以槓牌數字，0表示不能槓
        /// </summary>
        public int GetGun(List<MGObject> listObj, int iTarget)
        {
            // Three concealed copies allow a kong of the discard.
            int iNum = 0;
            for (int i = 0, iMax = listObj.Count; i < iMax; i++)
            {
                if (listObj[i].狀態 == MGObject.STATUS.MAHJONG)       //牌堆裏面
                {
                    if (listObj[i].編號 == iTarget)
                    {
                        iNum++;
                    }
                }
            }
            if (iNum >= 3)
                return iTarget;
            return 0;
        }
        public struct SGunData
        {
            public int iNum;        //牌的數字
            public int iType;       //槓牌的類型 (0:為暗槓 1:為明槓)
        }
        /// <summary>
        /// Lists the kongs a player can make on their own turn, reading fixed positions. Pons are
        /// looked for at indexes 0, 3, 6 and 9, and concealed tiles among the first 14 objects, so
        /// listObj needs at least 14 entries.
        /// </summary>
        public List<SGunData> GetGunSelf(List<MGObject> listObj)
        {
            List<SGunData> listGunData = new List<SGunData>();
            List<int> listNum = new List<int>();
            for (int i = 0; i < 10; i += 3)             //判斷自己碰的牌
            {
                if (listObj[i].狀態 == MGObject.STATUS.碰)
                    listNum.Add(listObj[i].編號);
            }
            int iGun;
            int j;
            int iMax = listNum.Count;
            if (iMax > 0)
            {
                SGunData sGunData;
                // Added kong (iType 1): one entry per concealed object whose 編號 matches a pon, so
                // two such objects give two entries.
                for (int i = 0; i < iMax; i++)
                {
                    for (j = 0; j < 14; j++)
                    {
                        if (listObj[j].狀態 == MGObject.STATUS.MAHJONG)       //牌堆裏面
                        {
                            if (listObj[j].編號 == listNum[i])
                            {
                                sGunData = new SGunData();
                                sGunData.iNum = listNum[i];
                                sGunData.iType = 1;
                                listGunData.Add(sGunData);
                            }
                        }
                    }
                }
            }
            // Concealed kong (iType 0): a concealed object at index 0–10 with three equal 編號 later
            // among the first 14, where later objects count whatever their status. Only the first
            // of four copies can see the other three, so each 編號 gives at most one entry.
            for (int i = 0; i < 11; i++)
            {
                if (listObj[i].狀態 == MGObject.STATUS.MAHJONG)       //牌堆裏面
                {
                    iMax = 1;
                    for (j = i + 1; j < 14; j++)
                    {
                        if (listObj[i].編號 == listObj[j].編號)
                        {
                            iMax++;
                        }
                    }
                    if (iMax == 4)
                    {
                        SGunData sGunData = new SGunData();
                        sGunData.iNum = listObj[i].編號;
                        sGunData.iType = 0;
                        listGunData.Add(sGunData);
                    }
                }
            }
            return listGunData;
        }
    }
}
