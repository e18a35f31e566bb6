/*
 * Drives the three reel columns of the slot board and their fire effects. On Awake it hands each
 * CBarUnit this manager, the atlas and the sprite names, makes one target array per column, and
 * builds one hidden CFire per effect object. A spin can start without targets and get them later
 * from playRun(string), which reads one hex digit per cell. m_bPlay stays true until
 * onCallBackBarEnd has been called as many times as m_iEndCount, which both playRun(string) and
 * playWinLine set to 3. Game08Main polls isRun to learn when the reels and the win animations have
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Game08
{
    /// <summary>
    /// 各BarUnit的管理
    /// </summary>
    public class CBarManager : MonoBehaviour
    {
        /// <summary>
        /// Zxc圖片名稱
        /// </summary>
        public string[] m_arySName;

        /// <summary>
        /// Zxc圖片
        /// </summary>
        public UIAtlas m_atlas;

        /// <summary>
        /// Zxc BarUnit
        /// </summary>
        public CBarUnit[] m_aryBarUnit;

        /// <summary>
        /// 各直排的目標（該轉到那一張圖停下來）
        /// </summary>
        private List<int[]> m_listLineTarget = new List<int[]>();

        /// <summary>
        /// 停止後潘斷中獎的全部播放完畢的計數
        /// </summary>
        private int m_iEndCount;

        /// <summary>
        /// 現在是否正在播放
        /// </summary>
        private bool m_bPlay;

        /// <summary>
        /// Read only for m_bBonus, which lengthens the auto-stop delay in playRun(string).
        /// </summary>
        public Game08Main p_mother;

        // 火焰
        public GameObject[] m_aryGoFireEffect;
        /// <summary>
        /// Built in Awake in the same order as m_aryGoFireEffect, so an index given to PlayFire
        /// refers to that effect object.
        /// </summary>
        private List<CFire> m_listFire = new List<CFire>();
        /// <summary>
        /// Lets closeFire act only after setFire has been called; closeFire clears it again.
        /// </summary>
        private bool m_bFire;

        private void Awake()
        {
            m_iEndCount = 0;
            m_bPlay = false;

            for (int i = 0; i < m_aryBarUnit.Length; i++)
            {
                // Each unit receives this manager along with the atlas and sprite names before its
                // unit count is read below.
                m_aryBarUnit[i].init(this, m_atlas, m_arySName);

                // 及時每一個Bar有幾個
                int[] temp = new int[m_aryBarUnit[i].m_iUnitConut];

                // One target array per column, in the same order as m_aryBarUnit, so entry i of
                // m_listLineTarget always pairs with bar unit i in playRun.
                m_listLineTarget.Add(temp);
            }

            for (int i = 0; i < m_aryGoFireEffect.Length; i++)
            {
                var ma = new CFire(m_aryGoFireEffect[i]);
                m_listFire.Add(ma);

                // Effects start hidden; Play and LoopPlay reactivate their object.
                ma.Close();
            }
        }

        #region

        public void init()
        {
            for (int i = 0; i < m_aryBarUnit.Length; i++)
            {
                m_aryBarUnit[i].reset();
            }
        }

        /// <summary>
        /// 直接下目標 轉動拉霸
        /// </summary>
        /// <param name="sTarget"></param>
        public void playRun(string sTarget)
        {
            // Three end callbacks must arrive before isRun reports false again.
            m_iEndCount = 3;

            // 設定各條直排的目標
            for (int i = 0; i < m_listLineTarget.Count; i++)
            {
                // barUnit中的一條
                for (int j = 0; j < m_listLineTarget[i].Length; j++)
                {
                    // Cell j of column i is one hex digit at offset i times the number of columns
                    // plus j, made zero-based. With three columns of three cells, "123456789"
                    // gives column 0 the targets 0,1,2 and column 2 the targets 6,7,8, and a digit
                    // 'A' becomes 9.
                    m_listLineTarget[i][j] = int.Parse(sTarget.Substring(i * m_listLineTarget.Count + j, 1), NumberStyles.HexNumber) - 1;
                }
            }

            int iTempAutoStopTick;

            // Bonus spins wait 180 ticks instead of 90 before auto-stop, plus 10 per column: the
            // third column stops at 200 or at 110.
            if (p_mother.m_bBonus)
            {
                iTempAutoStopTick = 180;
            }
            else
            {
                iTempAutoStopTick = 90;
            }

            // If a targetless spin is already running, started by playRun() when the bet was
            // placed, only the targets and stop times are applied. Otherwise the spin starts here
            // together with the loop sound.
            if (m_bPlay)
            {
                for (int i = 0; i < m_aryBarUnit.Length; i++)
                {
                    m_aryBarUnit[i].setTarget(m_listLineTarget[i]);
                    m_aryBarUnit[i].m_iAutoStopTick = iTempAutoStopTick + i * 10;
                }
            }
            else
            {
                m_bPlay = true;

                for (int i = 0; i < m_aryBarUnit.Length; i++)
                {
                    m_aryBarUnit[i].setRun(m_listLineTarget[i]);
                    m_aryBarUnit[i].m_iAutoStopTick = iTempAutoStopTick + i * 10;
                }

                //轉動音樂
                CSoundPlayer._instance.PlayLoop(1, 1);
            }
        }

        /// <summary>
        /// 無目標轉動
        /// </summary>
        public void playRun()
        {
            m_bPlay = true;
            for (int i = 0; i < m_aryBarUnit.Length; i++)
            {
                m_aryBarUnit[i].setRun();
            }

            //轉動音樂
            CSoundPlayer._instance.PlayLoop(1, 1);
        }

        public bool isRun()
        {
            return m_bPlay;
        }

        /// <summary>
        /// 停止指定直排
        /// </summary>
        /// <param name="iIndex"></param>
        public void stop(int iIndex)
        {
            m_aryBarUnit[iIndex].setStop();
        }

        /// <summary>
        /// 秀出中獎線
        /// </summary>
        /// <param name="iWinLine">1/2/3 橫 4/5 斜</param>
        public void playWinLine(int iWinLine)
        {
            // No line means no win animation, so m_bPlay and m_iEndCount keep their current
            // values.
            if (iWinLine == 0)
            {
                return;
            }
            m_bPlay = true;
            m_iEndCount = 3;
            // 音樂 中獎
            CSoundPlayer._instance.PlayOnce(3);
            // Each case gives one row index per column. Cases 1 to 3 are rows 0 to 2 straight
            // across, 4 runs rows 0,1,2 from left to right, and 5 runs rows 2,1,0.
            switch (iWinLine)
            {
                case 1:
                    m_aryBarUnit[0].playWin(0);
                    m_aryBarUnit[1].playWin(0);
                    m_aryBarUnit[2].playWin(0);
                    break;

                case 2:
                    m_aryBarUnit[0].playWin(1);
                    m_aryBarUnit[1].playWin(1);
                    m_aryBarUnit[2].playWin(1);
                    break;

                case 3:
                    m_aryBarUnit[0].playWin(2);
                    m_aryBarUnit[1].playWin(2);
                    m_aryBarUnit[2].playWin(2);
                    break;

                case 4:
                    m_aryBarUnit[0].playWin(0);
                    m_aryBarUnit[1].playWin(1);
                    m_aryBarUnit[2].playWin(2);
                    break;

                case 5:
                    m_aryBarUnit[0].playWin(2);
                    m_aryBarUnit[1].playWin(1);
                    m_aryBarUnit[2].playWin(0);
                    break;
            }
        }

        /// <summary>
        /// 打開各直排按鈕
        /// </summary>
        public void openBtnStop()
        {
            for (int i = 0; i < m_aryBarUnit.Length; i++)
            {
                m_aryBarUnit[i].m_goBtnStop.SetActive(true);
                m_aryBarUnit[i].m_spriteFinger.enabled = true;
            }
        }

        #endregion

        /// <summary>
        /// 允許 AllFire
        /// </summary>
        public void setFire()
        {
            m_bFire = true;
        }

        public void playRandomFire()
        {
            //演奏火焰
            int iFireIndex = UnityEngine.Random.Range(0, m_listFire.Count);
            // Random.Range with int bounds excludes the maximum, so any effect index from 0 to
            // Count-1 can be picked.
            float fSec = m_listFire[iFireIndex].Play();
        }

        public void playAllFire()
        {
            for (int i = 0; i < m_listFire.Count; i++)
            {
                float fSec = m_listFire[i].Play();
                // Each effect's random start delay is passed to playSoundFire, so one fire sound
                // plays as each effect begins.
                StartCoroutine("playSoundFire", fSec);
            }
        }

        public IEnumerator playSoundFire(float fSec)
        {
            yield return new WaitForSeconds(fSec);
            CSoundPlayer._instance.PlayOnce(11);
        }

        /// <summary>
        /// Loops one effect with no start delay; WuKong picks it by index.
        /// </summary>
        public void PlayFire(int index)
        {
            m_listFire[index].LoopPlay();
        }

        public void closeFire()
        {
            // Does nothing unless setFire was called first.
            if (!m_bFire)
            {
                return;
            }

            m_bFire = false;

            for (int i = 0; i < m_listFire.Count; i++)
            {
                m_listFire[i].Close();
            }
        }

        /// <summary>
        /// 中獎動畫播放結束後的CallBack
        /// </summary>
        public void onCallBackBarEnd()
        {
            m_iEndCount--;
            // Using <= also keeps m_bPlay false if more than the expected number of callbacks
            // arrive.
            if (m_iEndCount <= 0)
            {
                m_bPlay = false;
            }
        }
    }
}
