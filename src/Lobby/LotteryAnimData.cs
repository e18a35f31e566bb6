/*
 * Lazily created shared store that keeps lottery results and win texts in arrival order for later
 * display. Dispose drops the instance, so the next Instance access starts with empty queues.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lobby
{
    public class LotteryAnimData
    {
        private static LotteryAnimData m_LotteryAnimData = null;
        public class Lottery
        {
            public int issueNumber;
            public string date = string.Empty;
            public int[] number;
        }

        private Queue<Lottery> m_QueueTempLottery = new Queue<Lottery>();
        private Queue<string> m_QueueTempWinText = new Queue<string>();

        public static LotteryAnimData Instance
        {
            get
            {
                if (m_LotteryAnimData == null)
                    m_LotteryAnimData = new LotteryAnimData();
                return m_LotteryAnimData;
            }
        }

        public static void Dispose()
        {
            m_LotteryAnimData = null;
        }

        public void AddData(int issue , string date , int[] nums)
        {
            Lottery data = new Lottery();
            data.issueNumber = issue;
            data.date = date;
            // The array is stored by reference, so later changes to nums show in the queued entry.
            data.number = nums;
            m_QueueTempLottery.Enqueue(data);
        }

        public Lottery DequeueData()
        {
            // An empty queue yields null rather than throwing.
            if (m_QueueTempLottery.Count <= 0)
                return null ;
            return m_QueueTempLottery.Dequeue();
        }

        public void AddWinText(string text)
        {
            m_QueueTempWinText.Enqueue(text);
        }

        public string DequeueWinText()
        {
            // An empty queue yields an empty string rather than throwing.
            if (m_QueueTempWinText.Count <= 0)
                return string.Empty;
            return m_QueueTempWinText.Dequeue();
        }
    }
}
