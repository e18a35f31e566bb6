/*
 * Shows a history of up to m_nMaxCount results. init builds a fixed pool of row units in two
 * columns under the scroll view's "Grid" child. add appends each result, dropping the oldest when
 * full, and refresh writes the newest result into the first row. Data and rows are separate:
 * clearing the data leaves the rows' text in place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game27
{
    public class ResultList : MonoBehaviour
    {
        private int i;
        public GameObject m_goResultList;
        public GameObject m_prefabResultUnit;
        public UIScrollView m_ScrollViewl;
        public UIScrollBar m_SpeUIScrollBar;
        /// <summary>
        /// Both the pool size and the history limit; refresh assumes the data never has more
        /// entries than there are rows.
        /// </summary>
        public int m_nMaxCount = 50;
        public int m_nHeightGap = 46;
        public int m_nWidthGap = 410;

        private List<ResultUnit> m_listUIResult = new List<ResultUnit>();
        private List<ResultList.HistoryResult> m_listDataResult = new List<ResultList.HistoryResult>();

        /// <summary>
        /// Must run once before add. Row positions alternate columns: index 0 goes to (0,0), 1 to
        /// (410,0), 2 to (0,-46) and 3 to (410,-46). Each row's round label is set here to index+1
        /// and never changed later; result -1 leaves the row blank.
        /// </summary>
        public void init()
        {
            for (int index = 0; index < this.m_nMaxCount; ++index)
            {
                GameObject unitObject = Object.Instantiate<GameObject>(this.m_prefabResultUnit);
                ResultUnit unit = unitObject.GetComponent<ResultUnit>();
                unit.transform.parent = this.m_ScrollViewl.transform.Find("Grid");
                unit.transform.localScale = new Vector3(1f, 1f, 1f);
                int x = index % 2 == 0 ? 0 : this.m_nWidthGap;
                int y = index / 2 * -this.m_nHeightGap;
                unit.transform.localPosition = new Vector2(x, y);
                unit.setUI(index + 1, 0, 0, 0, 0, -1);
                this.m_listUIResult.Add(unit);
            }
        }

        public void show()
        {
            this.m_goResultList.SetActive(true);
            this.m_SpeUIScrollBar.value = 0.0f;
            this.m_ScrollViewl.ResetPosition();
        }

        public void hide() => this.m_goResultList.SetActive(false);

        /// <summary>
        /// When full, the oldest entry at index 0 is removed first, so the list keeps the latest
        /// m_nMaxCount results in arrival order.
        /// </summary>
        public void add(int si1, int si2, int si3, int totalPoint, int result)
        {
            ResultList.HistoryResult historyResult = new ResultList.HistoryResult(si1, si2, si3, totalPoint, result);
            if (this.m_listDataResult.Count < this.m_nMaxCount)
            {
                this.m_listDataResult.Add(historyResult);
            }
            else
            {
                this.m_listDataResult.RemoveAt(0);
                this.m_listDataResult.Add(historyResult);
            }
            this.refresh();
        }

        /// <summary>
        /// Reverses the list onto the rows so that newest is first. Example: with 3 entries, entry
        /// 2 goes to row 0 and entry 0 to row 2. It uses the overload without a round, so round
        /// labels stay. Rows past the data count are not touched.
        /// </summary>
        public void refresh()
        {
            for (this.i = this.m_listDataResult.Count - 1; this.i >= 0; --this.i)
            {
                ResultList.HistoryResult historyResult = this.m_listDataResult[this.i];
                this.m_listUIResult[this.m_listDataResult.Count - 1 - this.i].setUI(historyResult.si1, historyResult.si2, historyResult.si3, historyResult.totalPoint, historyResult.result);
            }
        }

        /// <summary>
        /// Only clears the data; rows keep their old text until later results overwrite them.
        /// </summary>
        public void removeAll() => this.m_listDataResult.Clear();

        public class HistoryResult
        {
            public int si1;
            public int si2;
            public int si3;
            public int totalPoint;
            public int result;

            public HistoryResult(int si1, int si2, int si3, int totalPoint, int result)
            {
                this.si1 = si1;
                this.si2 = si2;
                this.si3 = si3;
                this.totalPoint = totalPoint;
                this.result = result;
            }
        }
    }
}
