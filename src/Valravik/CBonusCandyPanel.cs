using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Valravik
{
    /// <summary>
    /// The bonus board: five CBonusCandySlot columns. fillAll drops the old candies away and the
    /// new board in; fillEmpty drops new candies into the gaps; both raise m_FUNFinish(1) when
    /// every column is done. eliminate clears the given rows of each column and lets the rest fall,
    /// then sets m_bEliminateDone. Boards are given as columns, top first.
    /// </summary>
    public class CBonusCandyPanel : MonoBehaviour
    {
        public delegate void FUNDEF_Finish(int index);

        public event FUNDEF_Finish m_FUNFinish;

        public CBonusCandySlot[] m_arySlot = new CBonusCandySlot[5];
        public int m_iSlotWidth = 96;

        [HideInInspector]
        public bool m_bEliminateDone = false;
        /// <summary>
        /// Set while a full-board refill is pending; the next fillAll clears it.
        /// </summary>
        [HideInInspector]
        public bool m_bAll = false;

        private List<List<int>> m_Result;
        private List<List<int>> m_Rows;
        private int m_iPending;

        void Awake()
        {
            for (int i = 0; i < m_arySlot.Length; i++)
            {
                m_arySlot[i].Construct((i - m_arySlot.Length / 2) * m_iSlotWidth);
                m_arySlot[i].m_FUNFallAwayDone += onFallAwayDone;
                m_arySlot[i].m_FUNFillUpDone += onFillUpDone;
                m_arySlot[i].m_FUNEliminateDone += onEliminateDone;
                m_arySlot[i].m_FUNFallDownDone += onFallDownDone;
            }
        }

        public void reset(List<List<int>> result)
        {
            for (int i = 0; i < m_arySlot.Length; i++)
                m_arySlot[i].reset(new List<int>(result[i]));
        }

        /// <summary>
        /// Shows a new board at once and has it scored.
        /// </summary>
        public void setAllStart(List<List<int>> result)
        {
            reset(result);
            if (m_FUNFinish != null)
                m_FUNFinish(1);
        }

        public void fillAll(List<List<int>> result)
        {
            m_Result = result;
            m_iPending = m_arySlot.Length;
            for (int i = 0; i < m_arySlot.Length; i++)
                m_arySlot[i].fallAway();
        }

        public void fillEmpty(List<List<int>> result)
        {
            m_iPending = m_arySlot.Length;
            for (int i = 0; i < m_arySlot.Length; i++)
                m_arySlot[i].fillUp(result[i]);
        }

        public void eliminate(List<List<int>> rows)
        {
            m_bEliminateDone = false;
            m_iPending = m_arySlot.Length;
            for (int i = 0; i < m_arySlot.Length; i++)
            {
                m_arySlot[i].eliminateItem(rows[i], i, rows[i].Count);
                // The burst has already played, so the marked candies are done at once.
                CBonusCandyItem[] items = m_arySlot[i].getCandyItem();
                for (int k = 0; k < items.Length; k++)
                    if (items[k].getDepth())
                        items[k].onElimiateDone();
            }
        }

        public void darkenColor(List<List<int>> rows)
        {
            m_Rows = rows;
            for (int i = 0; i < m_arySlot.Length; i++)
                m_arySlot[i].darkenColor(rows[i]);
        }

        /// <summary>
        /// Lights the cells of the current bubble's candy.
        /// </summary>
        public void ComboBoom(List<int> cells)
        {
            for (int i = 0; i < cells.Count; i++)
                m_arySlot[cells[i] / GameData.ROWS].openLight(cells[i] % GameData.ROWS);
        }

        /// <summary>
        /// Lights the cells about to burst: those the last darkenColor left bright.
        /// </summary>
        public void setBoomList()
        {
            for (int i = 0; i < m_arySlot.Length; i++)
                m_arySlot[i].showPayLineItem(m_Rows[i]);
        }

        /// <summary>
        /// Hides the candy of a cell that has burst (found by its row's height in the column).
        /// </summary>
        public void setIconAlpha(int index)
        {
            float y = 192 - 96 * (index % GameData.ROWS);
            CBonusCandyItem[] items = m_arySlot[index / GameData.ROWS].getCandyItem();
            for (int k = 0; k < items.Length; k++)
                if (items[k].transform.localPosition.y == y)
                    items[k].setIconAlpha(0);
        }

        /// <summary>
        /// Next frame, hides the cleared candies of every column.
        /// </summary>
        public IEnumerator setIconAlpha()
        {
            yield return null;
            for (int i = 0; i < m_arySlot.Length; i++)
                m_arySlot[i].setIconAlpha();
        }

        public void stopShowPayline()
        {
            for (int i = 0; i < m_arySlot.Length; i++)
                m_arySlot[i].stopShowPayLine();
        }

        public void tick()
        {
            for (int i = 0; i < m_arySlot.Length; i++)
            {
                m_arySlot[i].tick();
                CBonusCandyItem[] items = m_arySlot[i].getCandyItem();
                for (int k = 0; k < items.Length; k++)
                    items[k].tick();
            }
        }

        private void onFallAwayDone()
        {
            if (--m_iPending > 0)
                return;
            m_iPending = m_arySlot.Length;
            for (int i = 0; i < m_arySlot.Length; i++)
                m_arySlot[i].fillUp(m_Result[i]);
        }

        private void onFillUpDone()
        {
            if (--m_iPending > 0)
                return;
            m_bAll = false;
            if (m_FUNFinish != null)
                m_FUNFinish(1);
        }

        private void onEliminateDone()
        {
            if (--m_iPending > 0)
                return;
            m_iPending = m_arySlot.Length;
            for (int i = 0; i < m_arySlot.Length; i++)
                m_arySlot[i].fallDown();
        }

        private void onFallDownDone()
        {
            if (--m_iPending > 0)
                return;
            m_bEliminateDone = true;
        }
    }
}
