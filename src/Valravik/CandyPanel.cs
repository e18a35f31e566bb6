using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Valravik
{
    /// <summary>
    /// The main board: five columns of five CandyItem, made from m_ItemPrefab. fillAll drops the
    /// old candies away and the new board in; fillEmpty drops new candies into the gaps; both raise
    /// m_FUNFinish(1) when done. eliminate clears the given rows of each column and lets the rest
    /// fall, then sets m_bEliminateDone. Boards are given as columns, top first. Items animate
    /// while m_bTick is set (from the first fill until the game ends the round).
    /// </summary>
    public class CandyPanel : MonoBehaviour
    {
        public delegate void FUNDEF_Finish(int index);

        public event FUNDEF_Finish m_FUNFinish;

        public GameObject m_ItemPrefab;
        public int m_iSlotWidth = 96;

        [HideInInspector]
        public bool m_bEliminateDone = false;
        [HideInInspector]
        public bool m_bTick = false;

        /// <summary>
        /// One column: inner holds the candies on the board, top first; outer the cleared ones.
        /// </summary>
        private class Column
        {
            public List<CandyItem> inner = new List<CandyItem>();
            public List<CandyItem> outer = new List<CandyItem>();
        }

        private Column[] m_Columns;
        private List<List<int>> m_Result;
        private List<List<int>> m_Rows;
        private int m_iPending;

        void Awake()
        {
            m_Columns = new Column[GameData.COLS];
            for (int c = 0; c < GameData.COLS; c++)
            {
                Column column = new Column();
                m_Columns[c] = column;
                int posX = (c - GameData.COLS / 2) * m_iSlotWidth;
                for (int r = 0; r < GameData.ROWS; r++)
                {
                    GameObject obj = Instantiate(m_ItemPrefab);
                    obj.transform.parent = transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = new Vector3(posX, RowY(r), 0f);
                    CandyItem item = obj.GetComponent<CandyItem>();
                    item.construct(obj, posX);
                    item.m_FUNFallAwayNext += () => OnFallAway(column, item);
                    item.m_FUNOnFillDone += OnDone;
                    item.m_FUNOnEliminateDone += OnEliminated;
                    item.m_FUNOnFallDownDone += OnFallen;
                    column.inner.Add(item);
                }
            }
        }

        public void reset(List<List<int>> result)
        {
            for (int c = 0; c < GameData.COLS; c++)
            {
                Column column = m_Columns[c];
                column.inner.AddRange(column.outer);
                column.outer.Clear();
                for (int r = 0; r < column.inner.Count; r++)
                    column.inner[r].reset(RowY(r), result[c][r], true);
            }
        }

        public void fillAll(List<List<int>> result)
        {
            m_bTick = true;
            m_Result = result;
            m_iPending = GameData.CELLS;
            for (int c = 0; c < GameData.COLS; c++)
                for (int r = m_Columns[c].inner.Count - 1; r >= 0; r--)
                    m_Columns[c].inner[r].fallAway();
        }

        public void fillEmpty(List<List<int>> result)
        {
            m_iPending = 0;
            for (int c = 0; c < GameData.COLS; c++)
                m_iPending += GameData.ROWS - m_Columns[c].inner.Count;
            if (m_iPending == 0)
            {
                Finish();
                return;
            }
            for (int c = 0; c < GameData.COLS; c++)
            {
                Column column = m_Columns[c];
                int empty = GameData.ROWS - column.inner.Count;
                int start = 0;
                // The lowest gap fills first; each next candy starts 1 or 2 ticks later.
                for (int r = empty - 1; r >= 0; r--)
                {
                    CandyItem item = column.outer[column.outer.Count - 1];
                    column.outer.RemoveAt(column.outer.Count - 1);
                    column.inner.Insert(0, item);
                    start += 1 + Random.Range(0, 2);
                    item.setIconAlpha(1);
                    item.dropIn(result[c][r], RowY(r), false, start);
                }
            }
        }

        public void eliminate(List<List<int>> rows)
        {
            m_bEliminateDone = false;
            List<CandyItem> cleared = new List<CandyItem>();
            for (int c = 0; c < GameData.COLS; c++)
                for (int i = 0; i < rows[c].Count; i++)
                    cleared.Add(m_Columns[c].inner[rows[c][i]]);
            m_iPending = cleared.Count;
            if (m_iPending == 0)
            {
                FallDown();
                return;
            }
            for (int i = 0; i < cleared.Count; i++)
                cleared[i].eliminate(i);
            // The burst has already played, so the marked candies are done at once.
            for (int c = 0; c < GameData.COLS; c++)
            {
                for (int i = 0; i < rows[c].Count; i++)
                    m_Columns[c].outer.Add(m_Columns[c].inner[rows[c][i]]);
                for (int i = 0; i < m_Columns[c].outer.Count; i++)
                    m_Columns[c].inner.Remove(m_Columns[c].outer[i]);
            }
            for (int i = 0; i < cleared.Count; i++)
                cleared[i].onElimiateDone();
        }

        public void darkenColor(List<List<int>> rows)
        {
            m_Rows = rows;
            for (int c = 0; c < GameData.COLS; c++)
                for (int r = 0; r < m_Columns[c].inner.Count; r++)
                    if (!rows[c].Contains(r))
                        m_Columns[c].inner[r].darkenColor();
        }

        /// <summary>
        /// Lights the cells about to burst: those the last darkenColor left bright.
        /// </summary>
        public void setBoomList()
        {
            for (int c = 0; c < GameData.COLS; c++)
                for (int i = 0; i < m_Rows[c].Count; i++)
                    m_Columns[c].inner[m_Rows[c][i]].ActivePayLineEffect();
        }

        /// <summary>
        /// Hides the candy of a cell that has burst.
        /// </summary>
        public void setIconAlpha(int index)
        {
            Column column = m_Columns[index / GameData.ROWS];
            int row = index % GameData.ROWS;
            if (row < column.inner.Count)
                column.inner[row].setIconAlpha(0);
        }

        /// <summary>
        /// Next frame, hides every cell that is bursting.
        /// </summary>
        public IEnumerator setIconAlpha()
        {
            yield return null;
            for (int c = 0; c < GameData.COLS; c++)
                for (int i = 0; i < m_Rows[c].Count; i++)
                    m_Columns[c].inner[m_Rows[c][i]].setIconAlpha(0);
        }

        public void stopShowPayline()
        {
            for (int c = 0; c < GameData.COLS; c++)
                for (int r = 0; r < m_Columns[c].inner.Count; r++)
                    m_Columns[c].inner[r].inactivePayLineEffect();
        }

        public void activeBonusEffect()
        {
            for (int c = 0; c < GameData.COLS; c++)
                for (int r = 0; r < m_Columns[c].inner.Count; r++)
                    m_Columns[c].inner[r].activeBonusItemEffect();
        }

        public void inactiveBonusEffect()
        {
            for (int c = 0; c < GameData.COLS; c++)
                for (int r = 0; r < m_Columns[c].inner.Count; r++)
                    m_Columns[c].inner[r].inactiveBonusItemEffect();
        }

        public void tick()
        {
            if (!m_bTick)
                return;
            for (int c = 0; c < GameData.COLS; c++)
            {
                for (int i = 0; i < m_Columns[c].inner.Count; i++)
                    m_Columns[c].inner[i].tick();
                for (int i = 0; i < m_Columns[c].outer.Count; i++)
                    m_Columns[c].outer[i].tick();
            }
        }

        private void OnFallAway(Column column, CandyItem item)
        {
            column.inner.Remove(item);
            column.outer.Add(item);
            if (--m_iPending > 0)
                return;
            fillEmpty(m_Result);
        }

        private void OnEliminated()
        {
            if (--m_iPending > 0)
                return;
            FallDown();
        }

        private void FallDown()
        {
            m_iPending = 0;
            for (int c = 0; c < GameData.COLS; c++)
                m_iPending += m_Columns[c].inner.Count;
            if (m_iPending == 0)
            {
                m_bEliminateDone = true;
                return;
            }
            for (int c = 0; c < GameData.COLS; c++)
            {
                Column column = m_Columns[c];
                int offset = GameData.ROWS - column.inner.Count;
                // Dropping to the current place answers at once, so the list is copied first.
                List<CandyItem> survivors = new List<CandyItem>(column.inner);
                for (int i = 0; i < survivors.Count; i++)
                    survivors[i].dropTo(RowY(i + offset));
            }
        }

        private void OnFallen()
        {
            if (--m_iPending > 0)
                return;
            m_bEliminateDone = true;
        }

        private void OnDone()
        {
            if (--m_iPending > 0)
                return;
            Finish();
        }

        private void Finish()
        {
            if (m_FUNFinish != null)
                m_FUNFinish(1);
        }

        private static int RowY(int row)
        {
            return 192 - 96 * row;
        }
    }
}
