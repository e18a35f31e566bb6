using System;
using System.Collections.Generic;
using UnityEngine;

namespace Elmetra
{
    /// <summary>
    /// A message list with a cursor that wraps around; callers must check GetMarqueeCount before
    /// GetMarqueeMsg, because an empty list throws.
    /// </summary>
    public class ParseMarqueeData
    {
        public List<string> m_MarqueeMsg = new List<string>();
        [HideInInspector]
        public Queue<string> m_LotteryMsg = new Queue<string>();
        private int m_iCurrentIndx;
        public DateTime m_SystemTime = DateTime.MaxValue;

        public ParseMarqueeData()
        {
        }

        public void ClearMarqueeMsg()
        {
            m_MarqueeMsg.Clear();
            m_iCurrentIndx = 0;
        }

        public int GetMarqueeCount()
        {
            return m_MarqueeMsg.Count;
        }

        public string GetMarqueeMsg()
        {
            return m_MarqueeMsg[this.m_iCurrentIndx];
        }

        public void SetMarqueeMsgIndex()
        {
            // With one message the cursor stays at 0. The wrap triggers at Count-1
            // or past it, so the cursor never stays beyond the end of the list.
            if (this.m_iCurrentIndx < this.m_MarqueeMsg.Count - 1)
            {
                this.m_iCurrentIndx++;
            }
            else
            {
                this.m_iCurrentIndx = 0;
            }
        }

        public void AddMarqueeMsg(string Msg)
        {
            m_MarqueeMsg.Add(Msg);
        }
    }
}
