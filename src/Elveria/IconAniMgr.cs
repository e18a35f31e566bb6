/*
 * Builds per-cell lookups of wild, bonus-start and bonus-in SpriteAnimation components from the
 * child hierarchy. It then shows and plays, or stops and hides, each one by roll and row.
 * OnStartInit must run first: it fills the jagged arrays from ROLL_NUM and each roll's ROW_NUM,
 * and leaves every animation stopped and hidden. Only rolls from index 2 up get arrays. Rolls 0
 * and 1 stay null, so the single-cell methods return early for them and the StopAll loops start at
 * 2.
 */
using UnityEngine;

namespace Elveria {
    public class IconAniMgr : MonoBehaviour {

        public SpriteAnimation[][]    m_aniWild;       // 沙地动画
        public SpriteAnimation[][]    m_aniBonusStart; // bonus开始动画
        public SpriteAnimation[][]    m_aniBonusIn;    // bonus游戏中动画

        private int m_nRollNum;
        private int m_nRowNum;

        /// <summary>
        /// These loop counters are fields shared by OnStartInit and the three StopAll methods, so
        /// none of them may be called from inside another one's loop.
        /// </summary>
        private int i;
        private int j;

        public void OnStartInit() {

            m_nRollNum = GameRoot.instance.m_GameBasicData.ROLL_NUM;

            m_aniWild           = new SpriteAnimation[m_nRollNum][];
            m_aniBonusStart     = new SpriteAnimation[m_nRollNum][];
            m_aniBonusIn        = new SpriteAnimation[m_nRollNum][];

            m_nRowNum               = 0;

            Transform tTarget = null;

            // Starting at 2 leaves the first two entries of all three arrays null.
            for (i = 2; i < m_nRollNum; ++i) {

                // Left at the last roll's row count after the loop. The StopAll methods use
                // each roll's own array length instead.
                m_nRowNum   = GameRoot.instance.m_GameBasicData.ROW_NUM[i];

                m_aniWild[i]           = new SpriteAnimation[m_nRowNum];
                m_aniBonusStart[i]     = new SpriteAnimation[m_nRowNum];
                m_aniBonusIn[i]        = new SpriteAnimation[m_nRowNum];

                for (j = 0; j < m_nRowNum; ++j) {
                    // Row j of roll i is the j-th child of "Wild/Roll" + i, so child order in the
                    // scene must match row order.
                    m_aniWild[i][j] = this.transform.Find("Wild/Roll" + i).GetChild(j).GetComponent<SpriteAnimation>();
                    m_aniWild[i][j].OnStartInit();
                    m_aniWild[i][j].Stop();
                    m_aniWild[i][j].Hide();

                    // Each bonus cell holds two named children, "Bonus_Start" and "Bonus_In",
                    // under the j-th child of "Bonus/Roll" + i.
                    tTarget = this.transform.Find("Bonus/Roll" + i).GetChild(j);

                    m_aniBonusStart[i][j] = tTarget.Find("Bonus_Start").GetComponent<SpriteAnimation>();
                    m_aniBonusStart[i][j].OnStartInit();
                    m_aniBonusStart[i][j].Stop();
                    m_aniBonusStart[i][j].Hide();

                    m_aniBonusIn[i][j] = tTarget.Find("Bonus_In").GetComponent<SpriteAnimation>();
                    m_aniBonusIn[i][j].OnStartInit();
                    m_aniBonusIn[i][j].Stop();
                    m_aniBonusIn[i][j].Hide();
                }
            }
        }

        #region Wild
        public void PlayWild(int roll, int row) {
            // The null check only covers rolls that have no array. A row past the roll's length,
            // or a roll at or past ROLL_NUM, throws IndexOutOfRangeException.
            if(m_aniWild[roll] == null) {
                return;
            }

            // Show sets the sprite's alpha to 1, and Play restarts from the animation's first
            // frame, so each call replays from the beginning.
            m_aniWild[roll][row].Show();
            m_aniWild[roll][row].Play();
        }

        public void StopWild(int roll, int row) {
            if(m_aniWild[roll] == null) {
                return;
            }
            // Stop freezes the current frame and Hide sets the alpha to 0, so the cell stays
            // invisible until the next Show.
            m_aniWild[roll][row].Stop();
            m_aniWild[roll][row].Hide();
        }
        #endregion

#region Bonus Start
        public void PlayBonusStart(int roll, int row) {
            if(m_aniBonusStart[roll] == null) {
                return;
            }

            m_aniBonusStart[roll][row].Show();
            m_aniBonusStart[roll][row].Play();
        }

        public void StopBonusStart(int roll, int row) {
            if(m_aniBonusStart[roll] == null) {
                return;
            }
            m_aniBonusStart[roll][row].Stop();
            m_aniBonusStart[roll][row].Hide();
        }
#endregion

#region Bonus In
        public void PlayBonusIn(int roll, int row) {
            if(m_aniBonusIn[roll] == null) {
                return;
            }

            m_aniBonusIn[roll][row].Show();
            m_aniBonusIn[roll][row].Play();
        }

        public void StopBonusIn(int roll, int row) {
            if(m_aniBonusIn[roll] == null) {
                return;
            }
            m_aniBonusIn[roll][row].Stop();
            m_aniBonusIn[roll][row].Hide();
        }
#endregion

        #region Stop all Ani
        public void StopAllBounsStart() {
                for (i = 2; i < m_nRollNum; ++i) {
                    for (j = 0; j < m_aniBonusStart[i].Length; ++j) {
                        m_aniBonusStart[i][j].Stop();
                        m_aniBonusStart[i][j].Hide();
                    }
                }
        }

        public void StopAllBounsIn() {
                for (i = 2; i < m_nRollNum; ++i) {
                    for (j = 0; j < m_aniBonusIn[i].Length; ++j) {
                        m_aniBonusIn[i][j].Stop();
                        m_aniBonusIn[i][j].Hide();
                    }
                }
        }

        public void StopAllWild() {
                for (i = 2; i < m_nRollNum; ++i) {
                    for (j = 0; j < m_aniWild[i].Length; ++j) {
                        m_aniWild[i][j].Stop();
                        m_aniWild[i][j].Hide();
                    }
                }
        }
        #endregion
    }
}
