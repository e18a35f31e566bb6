using System.Collections.Generic;
using UnityEngine;

namespace Galnevik
{
    /// <summary>
    /// Lights prize icons cell by cell: setData names the cells of the round's prizes, showSingleIcon
    /// lights one (all lit → onAllShow), and setSingleIconsShowInSequence lights every cell of one
    /// icon type m_nIntervalTick frames apart, then reports the sequence finished.
    /// </summary>
    public class SingleIconMgr : MonoBehaviour
    {
        public delegate void onShowIconFunc(int pos, int iconType);
        public delegate void onFinished();

        public int m_nIntervalTick = 10;
        public GameObject[] m_goIcons = new GameObject[20];

        private onShowIconFunc m_onShowIcon;
        private onFinished m_onSequenceFinish;
        private onFinished m_onAllShow;
        private List<int> m_ShowPos = new List<int>();
        private List<int> m_Shown = new List<int>();
        private List<int> m_Sequence = new List<int>();
        private int m_nSequenceType;
        private int m_nTick;
        private bool m_bSequence;

        public void onStartInit(onShowIconFunc onShowIcon, onFinished onSequenceFinish, onFinished onAllShow)
        {
            m_onShowIcon = onShowIcon;
            m_onSequenceFinish = onSequenceFinish;
            m_onAllShow = onAllShow;
        }

        public void resetScreen(bool isEnterBonusOrFree)
        {
            m_ShowPos.Clear();
            m_Shown.Clear();
            m_Sequence.Clear();
            m_bSequence = false;
            for (int i = 0; i < m_goIcons.Length; i++)
                if (m_goIcons[i] != null) m_goIcons[i].SetActive(false);
        }

        public void setData(List<int> showPos)
        {
            m_ShowPos = new List<int>(showPos);
            m_Shown.Clear();
        }

        public void showSingleIcon(int pos, int iconType)
        {
            if (m_goIcons[pos] != null) m_goIcons[pos].SetActive(true);
            if (m_Shown.Contains(pos)) return;
            m_Shown.Add(pos);
            if (m_ShowPos.Count > 0 && m_ShowPos.TrueForAll(m_Shown.Contains) && m_onAllShow != null)
                m_onAllShow();
        }

        public void setSingleIconsShowInSequence(int[] targets, int iconType)
        {
            m_Sequence.Clear();
            for (int i = 0; i < targets.Length; i++)
                if (targets[i] == iconType) m_Sequence.Add(i);
            m_nSequenceType = iconType;
            m_nTick = 0;
            m_bSequence = true;
        }

        void Update()
        {
            if (!m_bSequence) return;
            if (m_nTick++ % m_nIntervalTick != 0) return;
            if (m_Sequence.Count > 0)
            {
                int pos = m_Sequence[0];
                m_Sequence.RemoveAt(0);
                if (m_onShowIcon != null) m_onShowIcon(pos, m_nSequenceType);
                return;
            }
            m_bSequence = false;
            if (m_onSequenceFinish != null) m_onSequenceFinish();
        }
    }
}
