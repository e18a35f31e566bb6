using System.Collections.Generic;
using UnityEngine;

namespace Galnevik
{
    /// <summary>
    /// Prize frames: one 1x1 frame per screen cell, lit as the line or icon show reaches it, and
    /// big frames around merged icons, which take over once every icon has shown (changeBigFrame).
    /// </summary>
    public class FrameEffectMgr : MonoBehaviour
    {
        public FrameEffect[] m_Frames1x1 = new FrameEffect[20];
        public FrameEffect[] m_FramesBig = new FrameEffect[4];

        private List<int> m_list1x1 = new List<int>();
        private List<IconData> m_listBig = new List<IconData>();

        public void onStartInit()
        {
            for (int i = 0; i < m_Frames1x1.Length; i++)
            {
                m_Frames1x1[i].onStartInit(i, GameData.IconSize.e1x1, i % 5, i / 5, 0, 0);
                m_Frames1x1[i].reset();
            }
            for (int i = 0; i < m_FramesBig.Length; i++)
            {
                m_FramesBig[i].onStartInit(i, GameData.IconSize.e2x2, 0, 0, 0, 0);
                m_FramesBig[i].reset();
            }
        }

        public void resetScreen(bool isEnterBonusOrFree)
        {
            m_list1x1.Clear();
            m_listBig.Clear();
            for (int i = 0; i < m_Frames1x1.Length; i++) m_Frames1x1[i].reset();
            for (int i = 0; i < m_FramesBig.Length; i++) m_FramesBig[i].reset();
        }

        public void setShowFrameEffectPos(List<int> list1x1, List<IconData> listBig)
        {
            m_list1x1 = new List<int>(list1x1);
            m_listBig = new List<IconData>(listBig);
            for (int i = 0; i < m_listBig.Count && i < m_FramesBig.Length; i++)
            {
                IconData icon = m_listBig[i];
                m_FramesBig[i].onStartInit(i, icon.IconSize, icon.PosX, icon.PosY, 0, 0);
                m_FramesBig[i].reset();
            }
        }

        /// <summary>Lights the cell's 1x1 frame, or counts the cell on the big icon that holds it.</summary>
        public void showEffect1x1(int pos, int iconType)
        {
            if (m_list1x1.Contains(pos))
            {
                if (!m_Frames1x1[pos].IsActive) m_Frames1x1[pos].fadeIn();
                return;
            }
            int x = pos % 5, y = pos / 5;
            for (int i = 0; i < m_listBig.Count && i < m_FramesBig.Length; i++)
            {
                IconData icon = m_listBig[i];
                if (x >= icon.PosX && x < icon.PosX + icon.Width && y >= icon.PosY && y < icon.PosY + icon.Height && y >= 0)
                    m_FramesBig[i].setSingleShow(x, y);
            }
        }

        public void changeBigFrame()
        {
            for (int i = 0; i < m_listBig.Count && i < m_FramesBig.Length; i++)
                m_FramesBig[i].fadeIn();
        }
    }
}
