/*
 * Runs nine FruitUnit reels as one machine, grouped into three stop lines: units 0/3/6, 1/4/7 and
 * 2/5/8. Awake gives each unit its index and two callbacks, and Update steps each unit's UpdateRun
 * once per frame. A spin begins with SetBarCommonStart, whose targets arrive later through
 * SetBarCommonResult, or with SetBar7Start or SetBarBarStart, which pass targets at once. Each
 * start method calls Reset, so the two counters restart for the spin. When all nine units reach
 * ready-stop the rolling sound stops, and when all nine have stopped Game03Center is notified.
 */
using UnityEngine;

namespace Game03
{
    public class FruitMachine : MonoBehaviour
    {
        public int MAX_POS = 9;
        /// <summary>
        /// Stop counts are staggered: unit i gets m_nBasicRunCounts + m_nStopGap * i icon moves.
        /// With 60 and 5, unit 0 lands after 60 moves and unit 8 after 100.
        /// </summary>
        public int m_nBasicRunCounts = 60;
        public int m_nStopGap = 5;

        public FruitUnit[] m_FruitUnits = new FruitUnit[9];
        public Game03Center m_GameCenter;
        /// <summary>
        /// Count the units that entered ready-stop and those that fully stopped in this spin. Each
        /// must reach MAX_POS exactly once, so Reset has to clear them between spins.
        /// </summary>
        private int m_nReadyStopItem = 0;
        private int m_nStopedItem = 0;

        private int i;

        #region UNLIMITED

        void Awake()
        {
            for (i = 0; i < MAX_POS; i++)
            {
                // Units report back with this index, which FruitUnit also uses to choose its stop
                // line for the stop sound.
                m_FruitUnits[i].SetCallBack(onBarReadyStop, RunStop, i);
            }
        }

        void Update()
        {
            for (i = 0; i < MAX_POS; i++)
            {
                m_FruitUnits[i].UpdateRun();
            }
        }

        public void SetBarCommonStart()
        {
            // Plays the rolling sound, then Reset clears the counters and each unit's speed and
            // mode flags. StartCommonRun spins with no target until SetBarCommonResult supplies
            // one.
            playNGRunSound();

            Reset();

            m_FruitUnits[0].StartCommonRun();
            m_FruitUnits[1].StartCommonRun();
            m_FruitUnits[2].StartCommonRun();
            m_FruitUnits[3].StartCommonRun();
            m_FruitUnits[4].StartCommonRun();
            m_FruitUnits[5].StartCommonRun();
            m_FruitUnits[6].StartCommonRun();
            m_FruitUnits[7].StartCommonRun();
            m_FruitUnits[8].StartCommonRun();
        }

        /// <summary>
        /// result needs at least MAX_POS entries, one target icon index per unit.
        /// </summary>
        public void SetBarCommonResult(int[] result)
        {
            for (int i = 0; i < MAX_POS; i++)
            {
                m_FruitUnits[i].SetResult(result[i], m_nBasicRunCounts + (m_nStopGap * i));
            }
        }

        public void SetBar7Start(int[] result)
        {
            Reset();

            for (int i = 0; i < MAX_POS; i++)
            {
                m_FruitUnits[i].StartRandom7(result[i], m_nBasicRunCounts + (m_nStopGap * i));
            }

            playSGRunSound();
        }


        public void SetBarBarStart(int[] result)
        {
            Reset();

            for (int i = 0; i < MAX_POS; i++)
            {
                m_FruitUnits[i].StartRandomBar(result[i], m_nBasicRunCounts + (m_nStopGap * i));
            }

            playSGRunSound();
        }


        /// <summary>
        /// Maps "A" to 10 and "B" to 11. Any other text goes to int.Parse, which throws
        /// FormatException when it is not a whole number.
        /// </summary>
        int GetTranslate(string code)
        {
            if (code == "A")
            {
                return 10;
            }
            else if (code == "B")
            {
                return 11;
            }
            else
            {
                return int.Parse(code);
            }
        }

        public void StopAll()
        {
            StopLine1();
            StopLine2();
            StopLine3();
        }

        /// <summary>
        /// Tells each unit in the line that has not begun stopping to stop. FruitUnit.Stop only
        /// acts on a unit still in RUN, so repeated calls do nothing more.
        /// </summary>
        public void StopLine1()
        {
            if (!m_FruitUnits[0].IsStoped() || !m_FruitUnits[3].IsStoped() || !m_FruitUnits[6].IsStoped())
            {
                if (!m_FruitUnits[0].IsStoped())
                {
                    m_FruitUnits[0].Stop();
                }

                if (!m_FruitUnits[3].IsStoped())
                {
                    m_FruitUnits[3].Stop();
                }

                if (!m_FruitUnits[6].IsStoped())
                {
                    m_FruitUnits[6].Stop();
                }
            }
        }

        public void StopLine2()
        {
            if (!m_FruitUnits[1].IsStoped() || !m_FruitUnits[4].IsStoped() || !m_FruitUnits[7].IsStoped())
            {
                if (!m_FruitUnits[1].IsStoped())
                {
                    m_FruitUnits[1].Stop();
                }

                if (!m_FruitUnits[4].IsStoped())
                {
                    m_FruitUnits[4].Stop();
                }

                if (!m_FruitUnits[7].IsStoped())
                {
                    m_FruitUnits[7].Stop();
                }
            }
        }

        public void StopLine3()
        {
            if (!m_FruitUnits[2].IsStoped() || !m_FruitUnits[5].IsStoped() || !m_FruitUnits[8].IsStoped())
            {
                if (!m_FruitUnits[2].IsStoped())
                {
                    m_FruitUnits[2].Stop();
                }

                if (!m_FruitUnits[5].IsStoped())
                {
                    m_FruitUnits[5].Stop();
                }

                if (!m_FruitUnits[8].IsStoped())
                {
                    m_FruitUnits[8].Stop();
                }
            }
        }

        /// <summary>
        /// Sets each unit's visible sprite directly, without changing its state or its target.
        /// </summary>
        public void ForceArrange(int f0, int f1, int f2, int f3, int f4, int f5, int f6, int f7, int f8)
        {
            m_FruitUnits[0].SetCurrent(f0);
            m_FruitUnits[1].SetCurrent(f1);
            m_FruitUnits[2].SetCurrent(f2);
            m_FruitUnits[3].SetCurrent(f3);
            m_FruitUnits[4].SetCurrent(f4);
            m_FruitUnits[5].SetCurrent(f5);
            m_FruitUnits[6].SetCurrent(f6);
            m_FruitUnits[7].SetCurrent(f7);
            m_FruitUnits[8].SetCurrent(f8);
        }

        void SetStopSound()
        {
            // Chooses the stop sound by the current mission's run type: fgSingleStop for
            // W_RANDOMBAR and X_RANDOM7, ngSingleStop for any other type.
            if (m_GameCenter.m_NowMission.m_RunType == MissionObj.RUN_TYPE.W_RANDOMBAR || m_GameCenter.m_NowMission.m_RunType == MissionObj.RUN_TYPE.X_RANDOM7)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.fgSingleStop);
            }
            else
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngSingleStop);
            }
        }

        void onBarReadyStop(int index)
        {
            m_nReadyStopItem++;
            
            // The test is for equality, not at-least, so the rolling sound stops exactly when the
            // ninth unit enters ready-stop.
            if (m_nReadyStopItem == MAX_POS)
            {
                stopRunSound();
            }
        }

        void RunStop(int index)
        {
            m_nStopedItem++;

            if (m_nStopedItem == MAX_POS)
            {
                // Game03Center is notified first, then the three hold tip animations stop, so
                // m_HoldTipAnis needs at least three entries.
                m_GameCenter.onAllSltoBarStoped();

                m_GameCenter.m_HoldTipAnis[0].stop();
                m_GameCenter.m_HoldTipAnis[1].stop();
                m_GameCenter.m_HoldTipAnis[2].stop();
            }
        }
        #endregion

        public void Reset()
        {
            m_nReadyStopItem = 0;
            m_nStopedItem = 0;

            for (int i = 0; i < MAX_POS; i++)
            {
                m_FruitUnits[i].Reset();
            }
        }

        /// <summary>
        /// Hides the centre and the four corners, which are the cells on the two diagonals of the 3
        /// by 3 layout formed by the stop lines.
        /// </summary>
        public void HideBigXLogoIcon()
        {
            //位置0
            m_FruitUnits[0].HideIcon();

            //位置6
            m_FruitUnits[6].HideIcon();

            //位置4
            m_FruitUnits[4].HideIcon();

            //位置2
            m_FruitUnits[2].HideIcon();

            //位置8
            m_FruitUnits[8].HideIcon();
        }

        void playNGRunSound()
        {
            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngRolling, 2, false);
        }

        /// <summary>
        /// Makes the same call as playNGRunSound: ngRolling with argument 2.
        /// </summary>
        void playSGRunSound()
        {
            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngRolling, 2, false);
        }


        public void stopRunSound()
        {
            SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngRolling, 2, false);
        }


    }

}
