/*
 * Feeds a scrolling text log. Messages are stored in m_AllRecInfo, and the SliderPanel asks back
 * through repaintAsk to fill each row by index. AddMsg appends a message and grows the panel by
 * one row. OnInListInitialized rebuilds one row per stored message, and Clear empties both the
 * rows and the list. SplitInfo separately wraps a string using the text settings of m_RecLabel.
 */
using UnityEngine;

namespace Dralano
{
    public class UIBossRecordList : MonoBehaviour, ScrolledPanelDataCenter
    {
        public SliderPanel m_List;
        public UILabel m_RecLabel;

        /// <summary>
        /// Cap on stored messages. When AddMsg pushes the count to 101, the oldest entry and one
        /// panel row are removed, so the count stays at 100.
        /// </summary>
        private int m_nMaxListCount = 100;
        
        private System.Collections.Generic.List<string> m_AllRecInfo = new System.Collections.Generic.List<string>();
        private void Awake()
        {
            m_List.m_DataCenter = this;
            m_List.m_OnInitialized = OnInListInitialized;
        }

        private void OnEnable()
        {
            m_List.ResizeContainer();
        }

        void OnInListInitialized()
        {
            m_List.ClearItem();
            var List = m_AllRecInfo;
            int cnt = List.Count;
            for (int i = 0; i < cnt; ++i)
            {
                m_List.AddItem(false);
            }
            m_List.ResizeContainer();
        }

        public void Clear()
        {
            m_List.ClearItem();
            m_List.ResizeContainer();
            m_AllRecInfo.Clear();
        }
        /// <summary>
        /// Rows whose index is outside the list get an empty string and keep their previous text.
        /// </summary>
        public void repaintAsk(int Index, GameObject Item)
        {
            string RecInfo = GetRecInfoByIndex(Index);
            if (!string.IsNullOrEmpty(RecInfo))
            {
                Item.GetComponent<UILabel>().text = RecInfo;
            }
        }

        public string[] SplitInfo(string Info)
        {
            // Loads m_RecLabel's text settings into NGUIText so WrapText below breaks lines for
            // that label.
            m_RecLabel.UpdateNGUIText();
            Info = NGUIText.StripSymbols(Info);
            string sout;
            bool b = NGUIText.WrapText(Info, out sout, false);
            
            return sout.Split('\n');
        }

        public void AddMsg(string msg)
        {
            lock (m_AllRecInfo)
            {
                m_AllRecInfo.Add(msg);
                if (m_AllRecInfo.Count > m_nMaxListCount)
                {
                    m_AllRecInfo.RemoveAt(0);
                    m_List.RemoveItem(true);
                }
               
                m_List.AddItem(false);
                m_List.ResizeContainer();
            }
        }
        string GetRecInfoByIndex(int Index)
        {
            if (Index >= 0 && Index < m_AllRecInfo.Count)
            {
                return m_AllRecInfo[Index];
            }
            return string.Empty;
        }
    }
}
