/*
 * Keeps one outline SpriteAnimation per roll and row, found as the j-th child of "Roll" + i, and
 * shows and plays or stops and hides each one by cell. It covers every roll from 0 and has no null
 * check, so OnStartInit must run before any other call.
 */
using UnityEngine;

namespace Elveria {
    /// <summary>
    /// 图标外框动画管理器
    /// </summary>
    public class IconFrameMgr : MonoBehaviour {

        public SpriteAnimation[][]    m_aniIconFrames;    // 外框动画

        private int m_nRollNum;
        private int m_nRowNum;

        private int i;
        private int j;

        public void OnStartInit() {

            m_nRollNum = GameRoot.instance.m_GameBasicData.ROLL_NUM;

            m_aniIconFrames     = new SpriteAnimation[m_nRollNum][];

            m_nRowNum               = 0;

            for (i = 0; i < m_nRollNum; ++i) {
                m_nRowNum   = GameRoot.instance.m_GameBasicData.ROW_NUM[i];

                m_aniIconFrames[i]     = new SpriteAnimation[m_nRowNum];

                for (j = 0; j < m_nRowNum; ++j) {
                    m_aniIconFrames[i][j] = this.transform.Find("Roll" + i).GetChild(j).GetComponent<SpriteAnimation>();
                    m_aniIconFrames[i][j].OnStartInit();
                    m_aniIconFrames[i][j].Stop();
                    m_aniIconFrames[i][j].Hide();
                }
            }
        }

        /// <summary>
        /// A roll or row outside the arrays built by OnStartInit throws IndexOutOfRangeException.
        /// </summary>
        public void Play(int roll, int row) {
            m_aniIconFrames[roll][row].Show();
            m_aniIconFrames[roll][row].Play();
        }

        public void Stop(int roll, int row) {
            m_aniIconFrames[roll][row].Stop();
            m_aniIconFrames[roll][row].Hide();
        }

        public void StopAll() {
                for (i = 0; i < m_nRollNum; ++i) {
                    // Re-reads ROW_NUM instead of using the array length, so the row counts must
                    // not change after OnStartInit.
                    m_nRowNum   = GameRoot.instance.m_GameBasicData.ROW_NUM[i];

                    for (j = 0; j < m_nRowNum; ++j) {
                        m_aniIconFrames[i][j].Stop();
                        m_aniIconFrames[i][j].Hide();
                    }
                }
        }
    }
}
