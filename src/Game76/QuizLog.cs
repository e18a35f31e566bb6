/*
 * Keeps a scrolling log of quiz text in an NGUI slider list, where each stored string is one
 * wrapped display line. setQuizLog clears the list, sets the time label and queues a message.
 * addMessage stores the text, and SetMsg wraps it with the label's font settings, appends the
 * lines and scrolls to the bottom. The list fills each visible item from m_Data through
 * repaintAsk. The first message is delayed 0.1 seconds through Invoke; after that m_bInit is set
 * and later messages are handled at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game76
{
    /// <summary>
    /// 賽事LOG顯示
    /// </summary>
    public class QuizLog : MonoBehaviour, ScrolledPanelDataCenter
    {
        public UILabel m_Label;
        public SliderPanel m_List;
        public UILabel m_Time;

        /// <summary>
        /// Wrapped lines in display order, capped at 100 entries by SetMsg; item indices from the
        /// list map directly onto this list.
        /// </summary>
        List<string> m_Data = new List<string>();
        string m_sMsg = string.Empty;
        /// <summary>
        /// Stays false until the first SetMsg finishes; while it is false, addMessage defers
        /// through Invoke.
        /// </summary>
        bool m_bInit = false;

        private void Awake()
        {
            // Registers this component as the list's data center, the role the class takes through
            // ScrolledPanelDataCenter.
            m_List.m_DataCenter = this;
            m_List.m_SliderBar.value = 0f;            
        }

        public void init()
        {
            addMessage("....");
        }

        public void setQuizLog(DateTime datetime, string log)
        {
            Clear();
            m_Time.text = datetime.ToString("yyyy/MM/dd HH:mm");
            m_List.m_SliderBar.value = 0f;
            addMessage(log);
        }

        public void repaintAsk(int Index, GameObject Item)
        {
            // Indices outside m_Data are ignored, and the item keeps whatever text it had.
            if (Index >= 0 && Index < m_Data.Count)
            {
                UILabel[] _Lbl = Item.GetComponentsInChildren<UILabel>(true);
                Item.GetComponent<UILabel>().text = m_Data[Index];            
            }
        }

        public void Clear()
        {
            m_Data.Clear();
            m_List.ClearItem();
            m_List.ResizeContainer();
            m_List.m_SliderBar.value = 0f;        
        }

        public void addMessage(string Msg)
        {
            // Only the latest message is kept. If addMessage is called twice before a deferred
            // SetMsg runs, only the second message is added, because SetMsg cancels the other
            // pending invoke.
            m_sMsg = Msg;

            if (!m_bInit)
            {
                Invoke("SetMsg", 0.1f);
            }
            else
            {
                SetMsg();
            }
        }

        private void SetMsg()
        {            
            if (string.IsNullOrEmpty(m_sMsg))
            {
                return;
            }

            // Loads this label's font settings into NGUIText and sets a huge region height, so
            // WrapText breaks lines by width rather than by the label's height.
            m_Label.UpdateNGUIText();
            NGUIText.rectHeight = 1000000;
            NGUIText.regionHeight = 1000000;
            string s1;
            bool s2 = NGUIText.WrapText(m_sMsg, out s1, false);
            // Each wrapped line becomes one list entry, and empty lines are skipped.
            string[] s3 = s1.Split('\n');

            for (int i = 0; i < s3.Length; ++i)
            {
                if (!string.IsNullOrEmpty(s3[i]))
                {
                    m_Data.Add(s3[i]);

                    if (m_Data.Count > 100)
                    {
                        m_Data.RemoveAt(0);
                    }
                    else
                    {
                        m_List.AddItem(false);
                    }                    
                }
            }
            
            MoveToBotPos();

            // Cancels any other pending deferred call. m_sMsg is not cleared, so a queued SetMsg
            // would add the same text again.
            if (!m_bInit)
            {
                CancelInvoke("SetMsg");                
                m_bInit = true;
            }
            
        }

        public void MoveToBotPos()
        {
            m_List.ResizeContainer();
            // Jumps to the bottom only when there are more lines than fit on one page and IsScroll
            // reports false.
            if (m_Data.Count > m_List.m_ItemPerPage && !m_List.IsScroll())
            {                
                m_List.MoveToBottomPos(true);
            }
            m_List.m_SliderBar.value = 0f;
        }
    }
}
