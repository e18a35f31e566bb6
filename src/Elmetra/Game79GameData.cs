/*
 * Holds the card-type table and two display orderings, and maps between server and client
 * card-type numbers. Init fills the table and the initial order side by side, SetNewCardSequence
 * later supplies the new order, and the getters read both. Getters keyed by a client number use it
 * as a list position, while GetCardName searches by server number.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Elmetra
{
    public class Game79GameData
    {
        // 最終的玩家的籌碼值
        public int m_ifinalPlayerMoney;
        // 最終的玩家贏得的籌碼值
        public int m_ifinalWinMoney;

        // 卡牌類型數據————順序為遊戲展示順序
        public List<CardTypeData> m_cardTypeData = new List<CardTypeData>();

        // 初始卡牌顯示順序
        private List<int> m_listCardSequence = new List<int>();
        // 新卡牌顯示順序
        private List<int> m_listNewCardSequence = new List<int>();

        public string m_sServerData = string.Empty; // 伺服器回傳資料

        /// <summary>
        /// e_CardShowSort needs at least e_Data.Length entries, or indexing it throws; both lists
        /// are appended to, so calling Init again duplicates every entry.
        /// </summary>
        public void Init(CardTypeData[] e_Data, int[] e_CardShowSort)
        {
            for (int i = 0; i < e_Data.Length; i++)
            {
                m_cardTypeData.Add(e_Data[i]);
                // Entry i of the initial display order pairs with card type i added just above.
                m_listCardSequence.Add(e_CardShowSort[i]);
            }
        }

        // 取得舊卡版型態順序
        public List<int> GetOldCardSequence() { return m_listCardSequence; }
        // 設定新卡版型態順序
        public void SetNewCardSequence(List<int> newCardSequence) { m_listNewCardSequence.AddRange(newCardSequence); }
        // 取得新卡版型態順序
        public int GetNewCardSequence(int sequenceIndex) { return m_listNewCardSequence[sequenceIndex]; }

        // 新卡版型態順序的數量
        public int GetCardTypeCount() { return m_listNewCardSequence.Count; }

        // 取得客端的卡片類型號碼(根據伺服器端的卡片類型號碼去找對應)
        private int GetClientTypeNum(int serverTypeNum)
        {
            // Linear scan where the first entry with a matching server number wins, so later
            // duplicates are never reached.
            for (int i = 0; i < m_cardTypeData.Count; i++)
            {
                if (m_cardTypeData[i].serverTypeNum == serverTypeNum)
                    return m_cardTypeData[i].clientTypeNum;
            }
            // GetCardName indexes the list with this result, so an unknown server number makes it
            // throw.
            return -1;
        }
        // 取得伺服器端的卡片類型號碼
        public int GetServerCardTypeNum(int clientTypeNum) { return m_cardTypeData[clientTypeNum].serverTypeNum; }
        // 取得小遊戲個數
        public int GetSmallGameCount(int clientTypeNum) { return m_cardTypeData[clientTypeNum].smallGame.Length; }
        // 取得第一個獎項
        public int GetFirstPrize(int clientTypeNum) { return m_cardTypeData[clientTypeNum].firstPrize; }
        // 取得卡片名稱
        public string GetCardName(int serverTypeNum) { return m_cardTypeData[GetClientTypeNum(serverTypeNum)].cardName; }
        // 取得小遊戲類型
        public int GetSmallGameType(int clientTypeNum, int smallGameIndex) { return m_cardTypeData[clientTypeNum].smallGame[smallGameIndex]; }
        // 取得卡片成本
        public int GetCardCost(int clientTypeNum) { return m_cardTypeData[clientTypeNum].cardCost; }
    }
}
