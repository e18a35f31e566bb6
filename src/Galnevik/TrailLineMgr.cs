using System.Collections.Generic;
using UnityEngine;

namespace Galnevik
{
    /// <summary>
    /// Shows a round's winning lines one after another, m_nIntervalTick frames apart, lighting each
    /// line's cells through onShowIcon. It reports ready after the first line and finished one
    /// interval after the last.
    /// </summary>
    public class TrailLineMgr : MonoBehaviour
    {
        public delegate void onShowIconFunc(int pos, int iconType);
        public delegate void onFinished();

        public int m_nIntervalTick = 15;

        private onShowIconFunc m_onShowIcon;
        private onFinished m_onReadyFinish;
        private onFinished m_onFinish;
        private List<int[]> m_Lines = new List<int[]>();
        private int m_nTick;
        private int m_nLine;
        private bool m_bPlaying;

        public void onStartInit(onShowIconFunc onShowIcon, onFinished onReadyFinish, onFinished onFinish)
        {
            m_onShowIcon = onShowIcon;
            m_onReadyFinish = onReadyFinish;
            m_onFinish = onFinish;
        }

        public int getIntervalTick()
        {
            return m_nIntervalTick;
        }

        public void reset(bool isInit)
        {
            m_bPlaying = false;
            m_Lines.Clear();
            m_nTick = 0;
            m_nLine = 0;
        }

        /// <summary>lines: [icon type, cells, cell positions...] each.</summary>
        public void SetLine(List<int[]> lines, int[] targets)
        {
            m_Lines = new List<int[]>(lines);
            m_nTick = 0;
            m_nLine = 0;
            m_bPlaying = true;
        }

        void Update()
        {
            if (!m_bPlaying) return;
            if (m_nTick++ % m_nIntervalTick != 0) return;
            if (m_nLine < m_Lines.Count)
            {
                int[] line = m_Lines[m_nLine];
                for (int i = 2; i < line.Length; i++)
                    if (m_onShowIcon != null) m_onShowIcon(line[i], line[0]);
            }
            if (m_nLine == 0 && m_onReadyFinish != null) m_onReadyFinish();
            if (m_nLine >= m_Lines.Count)
            {
                m_bPlaying = false;
                if (m_onFinish != null) m_onFinish();
            }
            m_nLine++;
        }
    }
}
