using System.Collections.Generic;

namespace Game39
{
    /// <summary> 結果資料 </summary>
    public class ResultsData
    {

        /// <summary>
        /// Server資料
        /// </summary>
        public string serverData = string.Empty;

        /// <summary>
        /// 有沒有BUG請伺服器繼續遊戲
        /// </summary>
        public bool isUnfinishedGame = true;

        /// <summary>
        /// 主遊戲陣列
        /// </summary>
        public long[] mainResult = new long[20];
        /// <summary>
        /// 主遊戲陣列
        /// </summary>
        public long[] mainResultNew = new long[20];
        /// <summary>
        /// 滿版wild
        /// </summary>
        public int[] mainSpecialSlotRateWild = new int[4];
        /// <summary>
        /// 主遊戲額外遊戲
        /// </summary>
        public bool[] mainGameExtra = new bool[8];

        /// <summary>
        /// 骨頭魔術師倍率圖種類
        /// </summary>
        public int[] selectboneRateIconIndex = new int[3];
        /// <summary>
        /// 骨頭魔術師滿版倍率
        /// </summary>
        public long[] allBoneRate = new long[20];

        /// <summary> 天才特技師 </summary>
        public List<int> changeSlotRow = new List<int>();

        /// <summary>
        /// 需要變換的IconIndex
        /// </summary>
        public bool[] changeSlotIndex = new bool[20];

        /// <summary> 骨頭魔術師 </summary>
        public bool isBone;

        /// <summary> 天才特技師 </summary>
        public bool isGenius;

        /// <summary> 印地安婆婆 </summary>
        public bool isIndiana;

        /// <summary> 印地安婆婆 WILD化index </summary>
        public int targetIconIndex;

        /// <summary> 樹屋遊戲 </summary>
        public bool isTreeHouse;

        /// <summary>
        /// 贏的金額
        /// </summary>
        public int finalWinMoney;

        /// <summary>
        /// 玩家最終金額
        /// </summary>
        public int finalPlayerMoney;
    }
}
