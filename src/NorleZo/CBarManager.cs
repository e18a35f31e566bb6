/*
 * Drives a group of scrolling icon strips as one unit. Awake initialises each CBarUnit and gives
 * it a target array sized to its visible cell count. When m_bAutoAdjust is on, it also lays the
 * strips side by side and fits the panel's clip region around them. Each frame, Update ticks every
 * strip; in staggered mode it also starts one more strip every m_iDelayPlay frames. play loads
 * targets and starts the strips, each strip reports back through onBarStop, and m_funFinish fires
 * once all of them have reported.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NorleZo {
    public class CBarManager : MonoBehaviour {
        public delegate void FUNDEF_FinishEvent();
        public event FUNDEF_FinishEvent m_funFinish;

        public UIAtlas m_atlas;
        public string[] m_arySName;
        public int m_iDelayPlay;
        public bool m_bAutoAdjust;

        public List<CBarUnit> m_listBarUnit = new List<CBarUnit>();
        /// <summary>
        /// 0 means no staggered start is pending; 1 means Update is still starting strips one at a
        /// time.
        /// </summary>
        int m_iAnimateType;
        int m_iTargetIndex;
        int m_iTickTime;
        protected bool m_bTargetFlag;
        protected int m_iDoneCount;
        int iTick;

        /// <summary>
        /// Holds one target array per strip, in list order. setRun stores the array reference, so
        /// play's later writes here reach the strips directly.
        /// </summary>
        protected List<int[]> m_listLineTarget = new List<int[]>();

        protected virtual void Awake() {
            Vector3 v3 = Vector3.zero;
            for (int i = 0; i < m_listBarUnit.Count; i++) {
                m_listBarUnit[i].init(this, m_atlas, m_arySName);
                int[] aryiTarget = new int[m_listBarUnit[i].m_iUnitConut];
                m_listLineTarget.Add(aryiTarget);
                if (m_bAutoAdjust) {
                    // Example: with a width of 100, strip 2 is placed at x = 200.
                    v3.x = m_listBarUnit[i].m_iWidth * i;
                    m_listBarUnit[i].transform.localPosition = v3;
                }
            }
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null) {
                if (m_bAutoAdjust) {
                    // Example: three strips of width 100, with 3 cells of height 80, give a 300 x
                    // 240 region and an offset of (100, -120), which centres the clip on strips at
                    // x = 0, 100 and 200.
                    panel.baseClipRegion = new Vector4(0, 0, m_listBarUnit[0].m_iWidth * m_listBarUnit.Count, m_listBarUnit[0].m_iHeight * m_listBarUnit[0].m_iUnitConut);
                    panel.clipOffset = new Vector2((panel.baseClipRegion.z - m_listBarUnit[0].m_iWidth) / 2, panel.baseClipRegion.w / -2);
                }
            }
        }

        public virtual void Update() {
            for (iTick = 0; iTick < m_listBarUnit.Count; iTick++) {
                m_listBarUnit[iTick].tick();
            }

            if (m_iAnimateType == 0)
                return;

            if (m_iAnimateType == 1) {
                // m_iTickTime starts at 0, so the first strip starts on the first frame; with
                // m_iDelayPlay at 5, strips start on frames 0, 5 and 10. m_iDelayPlay must be
                // nonzero because it is a modulo divisor.
                if ((m_iTickTime % m_iDelayPlay) == 0) {
                    if (m_bTargetFlag) {
                        m_listBarUnit[m_iTargetIndex].setRun(m_listLineTarget[m_iTargetIndex]);
                    } else {
                        // setRun ignores null, so the strip keeps whatever targets it had before.
                        m_listBarUnit[m_iTargetIndex].setRun(null);
                    }
                    m_iTargetIndex++;
                    if (m_iTargetIndex >= m_listBarUnit.Count) {
                        m_iAnimateType = 0;
                    }
                }
                m_iTickTime++;
            }
        }

        /// <summary>
        /// aryITarget is read flat, each strip's cells in turn, so it needs as many entries as all
        /// the cell counts added together. For two strips of 3, entries 0-2 go to strip 0 and 3-5
        /// to strip 1. An iType of 0 staggers the starts; any other value starts every strip now.
        /// </summary>
        public void play(int iType, int[] aryITarget) {
            if (aryITarget != null) {
                m_iTargetIndex = 0;
                for (int i = 0; i < m_listLineTarget.Count; i++) {
                    for (int j = 0; j < m_listLineTarget[i].Length; j++) {
                        m_listLineTarget[i][j] = aryITarget[m_iTargetIndex++];
                    }
                }
                m_bTargetFlag = true;
            } else {
                m_bTargetFlag = false;
            }
            // m_iTargetIndex served as the copy cursor above; from here on it means the next strip
            // to start.
            m_iTargetIndex = 0;
            m_iTickTime = 0;
            m_iDoneCount = 0;
            if (iType == 0) {
                m_iAnimateType = 1;
            } else {
                if (m_bTargetFlag) {
                    for (int i = 0; i < m_listBarUnit.Count; i++) {
                        m_listBarUnit[i].setRun(m_listLineTarget[i]);
                    }
                } else {
                    for (int i = 0; i < m_listBarUnit.Count; i++) {
                        m_listBarUnit[i].setRun(null);
                    }
                }
            }
        }

        /// <summary>
        /// Only a strip that is in its Run step reacts; any other step ignores the call.
        /// </summary>
        public void stopLine(int index) {
            m_listBarUnit[index].setStop();
        }

        public void allStop() {
            for (int i = 0; i < m_listBarUnit.Count; i++) {
                m_listBarUnit[i].setStop();
            }
        }

        /// <summary>
        /// The count resets when it reaches the strip count, so each full round fires m_funFinish
        /// once.
        /// </summary>
        public virtual void onBarStop() {
            m_iDoneCount++;
            if (m_iDoneCount == m_listBarUnit.Count) {
                m_iDoneCount = 0;
                if (m_funFinish != null) {
                    m_funFinish();
                }
            }
        }

        public void setRandom() {
            for (int i = 0; i < m_listBarUnit.Count; i++) {
                m_listBarUnit[i].setRandom();
            }
        }
    }
}
