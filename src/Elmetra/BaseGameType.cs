/*
 * Base for the mini-games on a card: subclasses receive their data in Init, lay it out on named
 * child widgets in SetData, and report winnings and highlight animations to the card. The shared
 * helpers shuffle prizes and give each one a display sign, either an image index from 0 to 5 or a
 * number from 1 to 99, so that equal prizes or winning records show the same sign. m_bSingIsUse
 * and m_singPrize are never reset here, while m_listUseNum is cleared at the start of each
 * SetRandomList. For record lists the helpers also choose the target sign read through
 * Type2WinSign.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Elmetra
{
    public abstract class BaseGameType : MonoBehaviour
    {
        [HideInInspector]
        public enum eGameType { Num, Sign };
        public eGameType m_gameType;
        /// <summary>
        /// The prefix is joined with a sign index to form a sprite name, so index 3 gives "sign3".
        /// </summary>
        public string m_strSignNameFront = "sign";
        protected static int m_iSignCount;
        [HideInInspector]
        public int m_iWinMoney;
        [HideInInspector]
        public bool m_bSpecialGame;
        [HideInInspector]
        public int m_iSpecialRate;
        [HideInInspector]
        public Dictionary<int, int> m_singPrize = new Dictionary<int, int>();

        /// <summary>
        /// Holds one flag per image sign 0 to 5, set once that sign is handed out. Nothing here
        /// clears them, and each retry loop only ends once it finds an unset flag.
        /// </summary>
        bool[] m_bSingIsUse = new bool[6] { false, false, false, false, false, false };
        /// <summary>
        /// Numbers from 1 to 99 already handed out as number signs.
        /// </summary>
        List<int> m_listUseNum = new List<int>();

        /// <summary>
        /// Target sign chosen by the record-list helpers; it stays -1 until one of them has run.
        /// </summary>
        int m_type2WinSign = -1;
        int singIndex;


        public virtual void SetData(eGameType gameType, bool isWinPrize, int prize) { }
        public virtual void SetData(eGameType gameType, List<int> allPrize) { }
        public virtual void SetData(eGameType gameType, List<BaseDataType.RecordAllItemMoney> listItemMoney) { }

        public virtual void ClickFrameAniIsPlay() { }

        public virtual void SingleFrameAniPlay(int index) { }

        /// <summary>
        /// Gives the number of items SingleFrameAniPlay can be called for, with index 0 up to this
        /// count minus 1; the base has none.
        /// </summary>
        public virtual int FrameAniCount()
        {
            return 0;
        }

        public virtual void Init(Elmetra.BaseDataType data) { }

        /// <summary>
        /// The type argument is ignored here; the result is m_iWinMoney as SetData left it.
        /// </summary>
        public virtual int GetMoney(string type)
        {
            return m_iWinMoney;
        }
        /// <summary>
        /// Tally of how often one money value occurs, used when looking for matching prizes.
        /// </summary>
        public class MoneyData
        {
            public int m_iMoney;
            public int m_iSameCount;
        }
        #region Type0 Type1 Type2
        /// <summary>
        /// Sorts the copy so equal prizes sit together, then gives the first value of each run a
        /// sign from 0 to 5 and skips its duplicates, so they share one sign. For example, [20, 10,
        /// 20] sorts to [10, 20, 20] and yields two entries, such as 10→4 and 20→1.
        /// </summary>
        private void SetRandomSign(List<int> tempPrize)
        {
            int index = 0;
            tempPrize.Sort();

            for (int i = 0; i < tempPrize.Count; i++)
            {
                if (i == 0)
                {
                    index = UnityEngine.Random.Range(0, 6);
                    m_bSingIsUse[index] = true;
                    m_singPrize.Add(tempPrize[i], index);
                }
                else if (tempPrize[i - 1] != tempPrize[i])
                {
                    do
                    {
                        index = UnityEngine.Random.Range(0, 6);
                    }
                    while (m_bSingIsUse[index]);

                    m_bSingIsUse[index] = true;
                    m_singPrize.Add(tempPrize[i], index);
                }
            }
        }
        /// <summary>
        /// Uses the same scheme with number signs: each distinct prize gets a number from 1 to 99
        /// that is not in m_listUseNum, and equal prizes share it.
        /// </summary>
        private void SetRandomNunSign(List<int> prize)
        {
            int index = 0;
            prize.Sort();

            for (int i = 0; i < prize.Count; i++)
            {
                if (i == 0)
                {
                    index = UnityEngine.Random.Range(1, 100);
                    m_listUseNum.Add(index);
                    m_singPrize.Add(prize[i], index);
                }
                else if (prize[i - 1] != prize[i])
                {
                    do
                    {
                        index = UnityEngine.Random.Range(1, 100);
                    }
                    while (m_listUseNum.Contains(index));

                    m_listUseNum.Add(index);
                    m_singPrize.Add(prize[i], index);
                }
            }
        }
        /// <summary>
        /// Returns a random permutation of prize without changing the input. The copy is optionally
        /// given signs first, then items are drawn from random positions and removed until none
        /// remain. For example, [10, 20, 30] could draw index 2 (30), then 0 (10), then 20, giving
        /// [30, 10, 20]. If both flags are true, image signs are used.
        /// </summary>
        protected List<int> SetRandomList(List<int> prize, bool isSetRandomSign, bool isSetRandomNunSign = false)
        {
            int index = 0;
            List<int> tempPrize = new List<int>();
            List<int> newPrize = new List<int>();

            // Number signs are unique only within one call; the image flags in m_bSingIsUse are
            // not reset here.
            m_listUseNum.Clear();
            tempPrize.AddRange(prize);

            if (isSetRandomSign)
            {
                SetRandomSign(tempPrize);
            }
            else if (isSetRandomNunSign)
            {
                SetRandomNunSign(tempPrize);
            }

            for (int i = 0; i < prize.Count; i++)
            {
                // The integer Range excludes its upper bound, so index always falls inside the
                // shrinking copy.
                index = UnityEngine.Random.Range(0, tempPrize.Count);
                newPrize.Add(tempPrize[index]);
                tempPrize.RemoveAt(index);
            }

            return newPrize;
        }
        /// <summary>
        /// 從SetSing中取得符號
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        protected int SetSign(int money, int signType = -1)
        {
            // A prize mapped by the List<int> helpers returns its stored sign. An unmapped value
            // gets a fresh sign: signType 0 picks and marks an unused image sign, and 1 picks an
            // unused number from 1 to 99. Any other signType returns singIndex from the previous
            // call, which is 0 before any call.
            if (m_singPrize.ContainsKey(money))
            {
                singIndex = m_singPrize[money];
                return singIndex;
            }
            else
            {
                if (signType == 0)
                {
                    do
                    {
                        singIndex = UnityEngine.Random.Range(0, 6);
                    }
                    while (m_bSingIsUse[singIndex]);

                    m_bSingIsUse[singIndex] = true;
                    return singIndex;

                }
                else if (signType == 1)
                {
                    do
                    {
                        singIndex = UnityEngine.Random.Range(1, 100);
                    }
                    while (m_listUseNum.Contains(singIndex));
                    m_listUseNum.Add(singIndex);
                    return singIndex;
                }
            }

            return singIndex;
        }
        #endregion

        #region Type2
        /// <summary>
        /// 2填寫中獎號碼 跟 3填倍率
        /// </summary>
        /// <returns></returns>
        public int Type2WinSign()
        {
            // Returns -1 until a record-list helper has picked the target; records that carry this
            // sign are the winners.
            return m_type2WinSign;
        }
        /// <summary>
        /// Works out how many items may repeat one sign. Starting one below sameItemCountValue, it
        /// lowers the count until the money of the first count items is at most item 0's firstPrize
        /// times 1000; each item's money is multiplied by its rate when the rate is above 0. It
        /// then returns a random number from 0 up to, but not including, that count. For example,
        /// value 5, money 100, 200, 300, 400, rate 0 and firstPrize 1: a count of 4 sums to 1000,
        /// which is not above 1000, so the result is 0 to 3.
        /// </summary>
        int GetSameItemCount(int sameItemCountValue, List<BaseDataType.RecordAllItemMoney> listType2ItemMoney)
        {
            int index = 0;
            int tempCount = sameItemCountValue;

            do
            {
                index = 0;
                tempCount -= 1;
                for (int i = 0; i < tempCount; i++)
                {
                    if (listType2ItemMoney[i].rate > 0)
                    {
                        index += (listType2ItemMoney[i].itemMoney * listType2ItemMoney[i].rate);
                    }
                    else
                    {
                        index += listType2ItemMoney[i].itemMoney;
                    }
                }
            }
            while (listType2ItemMoney[0].firstPrize * 1000 < index);

            tempCount = UnityEngine.Random.Range(0, tempCount);
            return tempCount;
        }
        /// <summary>
        /// Lays out the signs when no record wins. Item 0 gets a fresh sign, items 1 to
        /// sameItemCount repeat it, and each later item gets its own unused sign. Every sign is
        /// recorded as used, so a target drawn afterwards from unused signs matches no item.
        /// </summary>
        void NoWinMoney(ref List<BaseDataType.RecordAllItemMoney> listType2ItemMoney, bool isNumSign)
        {
            int signIndex = 0;
            // Passing 5 caps the count at 4, so the random result is 0 to 3: at most three items
            // after item 0 share its sign.
            int sameItemCount = GetSameItemCount(5, listType2ItemMoney);//不含頭獎的數量

            for (int i = 0; i < listType2ItemMoney.Count; i++)
            {
                if (i == 0)
                {
                    if (!isNumSign)
                    {
                        signIndex = UnityEngine.Random.Range(0, 6);
                        m_bSingIsUse[signIndex] = true;
                    }
                    else
                    {
                        signIndex = UnityEngine.Random.Range(1, 100);
                        m_listUseNum.Add(signIndex);
                    }
                    listType2ItemMoney[i].useSignIndex = signIndex;
                }
                else if (i <= sameItemCount)//不含頭獎的數量
                {
                    listType2ItemMoney[i].useSignIndex = signIndex;
                }
                else
                {
                    if (!isNumSign)//false 為前面圖片
                    {
                        do
                        {
                            signIndex = UnityEngine.Random.Range(0, 6);
                        }
                        while (m_bSingIsUse[signIndex]);

                        m_bSingIsUse[signIndex] = true;
                        listType2ItemMoney[i].useSignIndex = signIndex;
                    }
                    else
                    {
                        do
                        {
                            signIndex = UnityEngine.Random.Range(1, 100);
                        }
                        while (m_listUseNum.Contains(signIndex));

                        m_listUseNum.Add(signIndex);
                    }

                    listType2ItemMoney[i].useSignIndex = signIndex;
                }
            }
        }
        /// <summary>
        /// Losers early in the list leave their sign unmarked, so the winning pick has to scan them
        /// directly to avoid showing the target on a loser.
        /// </summary>
        private bool IsSignHeldByEarlierLoser(List<BaseDataType.RecordAllItemMoney> listType2ItemMoney, int count, int sign)
        {
            for (int i = 0; i < count; i++)
            {
                if (!listType2ItemMoney[i].isWin && listType2ItemMoney[i].useSignIndex == sign)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Image-sign layout for a record list. When anything wins, all winners share one sign,
        /// which becomes the target. Losers up to position sameItemCount take an unused sign
        /// without marking it, so several may show the same one, while later losers each take and
        /// mark their own. With no winner, NoWinMoney lays out the items and the target comes from
        /// signs still unused.
        /// </summary>
        void SetRandomSign(List<BaseDataType.RecordAllItemMoney> listType2ItemMoney)
        {
            int index = 0;
            int winPrizeSign = -1;
            m_type2WinSign = -1;

            int winMoneyCount = 0;
            for (int i = 0; i < listType2ItemMoney.Count; i++)
            {
                if (listType2ItemMoney[i].isWin)
                {
                    winMoneyCount++;
                }
            }

            if (winMoneyCount > 0)
            {
                // The count is derived from the number of losers, but it is compared with each
                // item's position i, winners included.
                int sameItemCount = GetSameItemCount(listType2ItemMoney.Count - winMoneyCount, listType2ItemMoney);
                for (int i = 0; i < listType2ItemMoney.Count; i++)
                {
                    if (listType2ItemMoney[i].isWin)
                    {
                        if (winPrizeSign == -1)
                        {
                            do
                            {
                                index = UnityEngine.Random.Range(0, 6);
                            }
                            while (m_bSingIsUse[index] || IsSignHeldByEarlierLoser(listType2ItemMoney, i, index));

                            m_bSingIsUse[index] = true;
                            listType2ItemMoney[i].useSignIndex = index;
                            winPrizeSign = index;
                        }
                        else
                        {
                            listType2ItemMoney[i].useSignIndex = winPrizeSign;
                            index = winPrizeSign;
                        }
                    }
                    else
                    {
                        do
                        {
                            index = UnityEngine.Random.Range(0, 6);
                        }
                        while (m_bSingIsUse[index]);

                        // For i up to sameItemCount the picked index is not marked used, so a
                        // later losing pick may land on the same sign; the target skips it.
                        if (i <= sameItemCount)
                        {
                            listType2ItemMoney[i].useSignIndex = index;
                        }
                        else
                        {
                            do
                            {
                                index = UnityEngine.Random.Range(0, 6);
                            }
                            while (m_bSingIsUse[index]);

                            m_bSingIsUse[index] = true;
                            listType2ItemMoney[i].useSignIndex = index;
                        }

                    }
                }
            }
            else
            {
                NoWinMoney(ref listType2ItemMoney, false);
            }

            if (winPrizeSign == -1)
            {
                do
                {
                    winPrizeSign = UnityEngine.Random.Range(0, 6);
                }
                while (m_bSingIsUse[winPrizeSign]);
            }

            m_type2WinSign = winPrizeSign;
        }
        /// <summary>
        /// Number-sign version of the layout above, with the same rules but numbers from 1 to 99
        /// tracked in m_listUseNum instead of the image flags.
        /// </summary>
        void SetRandomNunSign(List<BaseDataType.RecordAllItemMoney> listType2ItemMoney)
        {
            int index = 1;
            int winPrizeSign = -1;
            m_type2WinSign = -1;

            int winMoneyCount = 0;
            for (int i = 0; i < listType2ItemMoney.Count; i++)
            {
                if (listType2ItemMoney[i].isWin)
                {
                    winMoneyCount++;
                }
            }

            if (winMoneyCount > 0)
            {
                int sameItemCount = GetSameItemCount(listType2ItemMoney.Count - winMoneyCount, listType2ItemMoney);
                for (int i = 0; i < listType2ItemMoney.Count; i++)
                {
                    if (listType2ItemMoney[i].isWin)
                    {
                        if (winPrizeSign == -1)
                        {
                            do
                            {
                                index = UnityEngine.Random.Range(1, 100);
                            }
                            while (m_listUseNum.Contains(index) || IsSignHeldByEarlierLoser(listType2ItemMoney, i, index));

                            m_listUseNum.Add(index);
                            listType2ItemMoney[i].useSignIndex = index;
                            winPrizeSign = index;


                        }
                        else
                        {
                            listType2ItemMoney[i].useSignIndex = winPrizeSign;
                            index = winPrizeSign;
                        }
                    }
                    else
                    {
                        do
                        {
                            index = UnityEngine.Random.Range(1, 100);
                        }
                        while (m_listUseNum.Contains(index));

                        if (i <= sameItemCount)
                        {
                            listType2ItemMoney[i].useSignIndex = index;
                        }
                        else
                        {
                            do
                            {
                                index = UnityEngine.Random.Range(1, 100);
                            }
                            while (m_listUseNum.Contains(index));

                            m_listUseNum.Add(index);
                            listType2ItemMoney[i].useSignIndex = index;
                        }
                    }
                }
            }
            else
            {
                NoWinMoney(ref listType2ItemMoney, true);
            }

            if (winPrizeSign == -1)
            {
                do
                {
                    winPrizeSign = UnityEngine.Random.Range(1, 100);
                }
                while (m_listUseNum.Contains(winPrizeSign));
            }
            m_type2WinSign = winPrizeSign;
        }
        /// <summary>
        /// Record-list counterpart of the other SetRandomList. Signs are written into the records,
        /// and the target is left for Type2WinSign; the result holds the input records in random
        /// order.
        /// </summary>
        protected List<BaseDataType.RecordAllItemMoney> SetRandomList(List<BaseDataType.RecordAllItemMoney> listItemMoney, bool isSetRandomSign, bool isSetRandomNunSign = false)
        {
            int index = 0;
            m_listUseNum.Clear();
            List<BaseDataType.RecordAllItemMoney> tempList = new List<BaseDataType.RecordAllItemMoney>();
            List<BaseDataType.RecordAllItemMoney> newList = new List<BaseDataType.RecordAllItemMoney>();
            tempList.AddRange(listItemMoney);

            if (isSetRandomSign)
            {
                SetRandomSign(tempList);
            }
            else if (isSetRandomNunSign)
            {
                SetRandomNunSign(tempList);
            }

            for (int i = 0; i < listItemMoney.Count; i++)
            {
                index = UnityEngine.Random.Range(0, tempList.Count);
                newList.Add(tempList[index]);
                tempList.RemoveAt(index);
            }
            tempList.Clear();
            return newList;
        }
        #endregion

        /// <summary>
        /// The decision follows m_bSpecialGame. A rate above 1 shows that rate on the number
        /// display and hides the GG sprite, while a rate of 0 or 1 shows the GG sprite. Nothing
        /// changes when the game is not special.
        /// </summary>
        protected void CheckSpecialGame(NumberDisplayer specialGameNum, UISprite ggSign, bool isSpecialGame, int specialRate = 0)
        {
            if (m_bSpecialGame)
            {
                if (specialRate > 1)
                {
                    specialGameNum.SetRate(specialRate);
                    ggSign.alpha = 0f;
                }
                else
                {
                    ggSign.alpha = 1f;
                }
            }
        }
    }
}
