/*
 * Plays the win-line animations and reports once all of them have ended. ShowWinLine dims every
 * line number and restarts the animation and number light of each listed line. LineAnimEnd counts
 * end events and calls m_LineAnimtEnd when the count equals the number of listed entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wellevel
{
    public class LineAnimMgr : MonoBehaviour
    {
        public delegate void m_delegate();

        public m_delegate m_LineAnimtEnd;

        public Animation[] m_LineAnims;
        public LineNumAnim[] m_LineNumAnim;
        private List<int> m_LineData;
        private int m_LineAnimCount;
        
        private int index_x;

        public void ShowWinLine(List<int> _LineData)
        {
            // Kept by reference and read again in LineAnimEnd, so changing the list afterwards
            // changes how many ends are awaited; duplicate entries each count.
            this.m_LineData = _LineData;
            index_x = 0;
            while (index_x < this.m_LineNumAnim.Length)
            {
                this.m_LineNumAnim[index_x].OpenBlack();
                index_x++;
            }
            index_x = 0;
            while (index_x < _LineData.Count)
            {
                // Deactivating and then reactivating makes a line that is already showing restart
                // its clip.
                this.m_LineAnims[_LineData[index_x]].gameObject.SetActive(false);
                this.m_LineAnims[_LineData[index_x]].gameObject.SetActive(true);
                this.m_LineAnims[_LineData[index_x]].Play();
                this.m_LineNumAnim[_LineData[index_x]].StartLight();
                index_x++;
            }
            GameMain.GetInstance.m_SoundMgr.PlaySound(12);
            this.m_LineAnimCount = 0;
        }

        public void LineAnimEnd(int _LineNum)
        {
            this.m_LineAnimCount++;
            // Equality fires the callback once; calls past the count do nothing until ShowWinLine
            // resets it.
            if (this.m_LineAnimCount == this.m_LineData.Count)
            {
                if (this.m_LineAnimtEnd != null)
                {
                    this.m_LineAnimtEnd();
                }
            }
        }
        
        public void ResetLine()
        {
            index_x = 0;
            while (index_x < this.m_LineAnims.Length)
            {
                this.m_LineAnims[index_x].gameObject.SetActive(false);
                this.m_LineNumAnim[index_x].LineNumReset();
                index_x++;
            }
        }
    }
}
