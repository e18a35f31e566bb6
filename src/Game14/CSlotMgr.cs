/*
 * Runs a 7×7 slot board. It builds the cells, spins them and stops them column by column, then
 * steps through the follow-up animations (fade, line highlight, explosion sweep, bonus) as a
 * frame-counted state machine driven from Update. A cell's index is column*7 + row, and every grid
 * lookup here depends on that layout. Cells report back through OnStopEnd, OnReadyToBoom and
 * OnBoomEnd, and each of these counts down the shared m_iBoomCount; the call that brings it to
 * zero moves the sequence to its next stage or back to Game14Main. All timed stages share
 * m_iTickTime and m_iAniType, so starting one stage resets the clock and replaces any stage that
 * was running.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game14
{
    public class CSlotMgr : MonoBehaviour
    {
        public GameObject m_PrefabSlot;
        public GameObject m_PrefabRunSlot;
        public GameObject p_goBonus;
        public GameObject m_goBonusRoot;

        [HideInInspector]
        public Game14Main m_Main;

        private List<CSlotUnit> m_listSlot = new List<CSlotUnit>();

        /// <summary>
        /// One panel per row: Awake puts row j's run cells under m_listPanels[j], so the list needs
        /// at least seven entries. AdjustPanels changes the clipping of every panel except index 0.
        /// </summary>
        public System.Collections.Generic.List<UIPanel> m_listPanels = new System.Collections.Generic.List<UIPanel>();

        public delegate void VoidDelegate();
        public event VoidDelegate OnFinish;

        public string m_sPreName;

        private bool m_bBonus = false;
        /// <summary>
        /// Setting the mode also sets the matching name prefix, so assign through _bBonus rather
        /// than m_bBonus to keep the two in step.
        /// </summary>
        public bool _bBonus
        {
            get { return m_bBonus; }
            set
            {
                m_bBonus = value;
                m_sPreName = m_bBonus ? "iconBonus_" : "icon_";
            }
        }

        /// <summary>
        /// Frame gate for the explosion sweep in UpdatePlayBoom. With 1 the sweep advances every
        /// frame; larger values skip frames between steps.
        /// </summary>
        public int m_iDelayTime = 2;

        void Awake()
        {
            GameObject t_Go;
            // Builds the 49 cells column by column, so cell index = i*7 + j, with column i at x =
            // 116*i and row j at y = -75*j. For example, column 2, row 3 is index 17 at (232,
            // -225).
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    t_Go = NGUITools.AddChild(gameObject, m_PrefabSlot);
                    t_Go.transform.localPosition = new Vector2(i * 116, j * -75);
                    m_listSlot.Add(t_Go.GetComponent<CSlotUnit>());
                    m_listSlot[m_listSlot.Count - 1].m_Mother = this;

                    // The moving copy of the cell goes under the panel for its row. It is linked
                    // back to its cell and given the cell's index.
                    t_Go = NGUITools.AddChild(m_listPanels[j].gameObject, m_PrefabRunSlot);
                    t_Go.transform.localPosition = new Vector2(i * 116, j * -75);
                    m_listSlot[m_listSlot.Count - 1].m_RunSlot = t_Go.GetComponent<CRunSlotUnit>();
                    m_listSlot[m_listSlot.Count - 1].m_RunSlot.m_Mother = m_listSlot[m_listSlot.Count - 1];
                    m_listSlot[m_listSlot.Count - 1].m_RunSlot.m_iSlotIndex = m_listSlot.Count - 1;
                }
            }
        }

        /// <summary>
        /// Runs once per frame. The wild counter always ticks, then at most one timed stage
        /// advances, chosen by m_iAniType; 0 and any other value run none.
        /// </summary>
        private void Update()
        {
            UpdateWildTick();

            if(m_iAniType==1)
            {
                UpdateFadeIn();
            }
            else if (m_iAniType == 2)
            {
                UpdateFadeOut();
            }
            else if (m_iAniType == 3)
            {
                UpdatePlayBoom();
            }
            else if (m_iAniType == 4)
            {
                UpdateStop();
            }
            else if (m_iAniType == 5)
            {
                UpdateDelayFinish();
            }
        }

        public void ResetAllSlot()
        {
            for (int i = 0; i < m_listSlot.Count; i++)
            {
                m_listSlot[i].Reset();
            }
        }

        private List<GameObject> m_listGoBonus = new List<GameObject>();
        public void ResetBonus()
        {
            for (int i = 0; i < m_listGoBonus.Count; i++)
            {
                m_listGoBonus[i].SetActive(false);
            }
        }

        private int m_iTickTime = 0;
        /// <summary>
        /// Current timed stage: 1 fade-in, 2 fade-out, 3 explosion sweep, 4 stop, 5 delay before
        /// OnFinish, 0 idle.
        /// </summary>
        private int m_iAniType = 0;

        public void FadeIn()
        {
            m_iTickTime = 0;
            m_iAniType = 1;
            m_Main.PlaySound(Game14Main.SoundFx.Stop);
        }

        /// <summary>
        /// Starts the fade-out stage, which chains into FadeIn when it ends. One call therefore
        /// gives fade-out, refill and finally OnFinish.
        /// </summary>
        public void FadeOut()
        {
            m_iTickTime = 0;
            m_iAniType = 2;
        }

        int i;
        private void UpdateFadeIn()
        {
            // On the first frame only idle cells take their new point from the current data and
            // are levelled up. The stage then waits until tick 25 before raising OnFinish.
            if (m_iTickTime == 0)
            {
                for (i = 0; i < m_listSlot.Count; i++)
                {
                    if (m_listSlot[i].IsIdle())
                    {
                        m_listSlot[i].SetPoint(m_Main._CurrentData.m_listPoint[i]);
                        m_listSlot[i].AddLevel(m_bBonus);
                    }
                }
            }
            else if (m_iTickTime >= 25)
            {
                m_iAniType = 0;
                if (OnFinish != null)
                    OnFinish();
                return;
            }
            m_iTickTime++;
        }

        private void UpdateFadeOut()
        {
            if (m_iTickTime == 0)
            {
                for (i = 0; i < m_listSlot.Count; i++)
                {
                    m_listSlot[i].FadeOut();
                }
            }
            else if (m_iTickTime >= 20)
            {
                // After 20 frames the fade-out hands over to FadeIn, which resets the tick counter
                // and plays the stop sound.
                m_iAniType = 0;
                FadeIn();
                return;
            }
            m_iTickTime++;
        }

        /// <summary>
        /// Outstanding cell callbacks for the current stage. Spin, PlayColRun, ReSpin, PlayLine and
        /// OnReadyToBoom set it; OnStopEnd, OnReadyToBoom and OnBoomEnd count it down.
        /// </summary>
        private int m_iBoomCount = 0;

        public void FadeInBoom()
        {
            // Resets the frame gate, the step counter and the sound cooldown before starting the
            // sweep.
            iDelay = 0;
            m_iTickTime = 0;
            iPlaySound = 0;
            m_iAniType = 3;
        }

        int iTempIndex;
        int iDelay;
        int iPlaySound;

        private void UpdatePlayBoom()
        {
            // The step below runs only when iDelay, read before the increment, is a multiple of
            // m_iDelayTime. Once iDelay reaches m_iDelayTime it is wrapped back to 0.
            if (iDelay++ % m_iDelayTime != 0)
                return;

            if (iDelay >= m_iDelayTime)
                iDelay = 0;

            // Phase one, ticks 0–12, sweeps a diagonal across the grid. At tick t, column i shows
            // row t-i, because t + 6i = 7i + (t-i); for t = 3 that gives indices 3, 9, 15 and 21.
            // Only cells in a winning line explode.
            if (m_iTickTime <= 12)
            {
                for (i = 0; i < 7; i++)
                {
                    if (m_iTickTime >= i && m_iTickTime < 7 + i)
                    {
                        iTempIndex = m_iTickTime + i * 6;
                        if (m_Main._CurrentData.m_listAllLineIndex.Contains(iTempIndex))
                        {
                            // Only the first explosion in a step can carry sound, and iPlaySound
                            // then blocks sound on the next steps.
                            m_listSlot[iTempIndex].PlayBoom(iPlaySound == 0);
                            if (iPlaySound == 0)
                                iPlaySound++;
                        }
                    }
                }

            }
            else if (!_bBonus && m_iTickTime <= 25)
            {
                // Phase two, ticks 13–25, runs only outside bonus mode. It repeats the same
                // diagonal with t-13 in place of t, this time for cells whose level has reached 4
                // or more. In bonus mode the sweep ends after tick 12.
                for (i = 13; i < 20; i++)
                {
                    if (m_iTickTime >= i && m_iTickTime < 7 + i)
                    {
                        iTempIndex = m_iTickTime + 6 * (i - 13) - 13;
                        if (m_Main._CurrentData.m_listPoint[iTempIndex].m_iLevel >= 4)
                        {
                            m_listSlot[iTempIndex].PlayBoom(iPlaySound == 0);
                            if (iPlaySound == 0)
                                iPlaySound++;
                        }
                    }
                }
            }
            else
            {
                m_iAniType = 0;
            }

            // Sound cooldown: a sound on step s leaves iPlaySound at 2, then 3 and 4 on the next
            // two steps, and 0 after step s+3. The next sound can therefore come on step s+4 at
            // the earliest.
            if (iPlaySound > 0)
            {
                if (iPlaySound >= 4)
                    iPlaySound = 0;
                else
                    iPlaySound++;
            }

            m_iTickTime++;
        }

        /// <summary>
        /// Sets the countdown to the number of distinct winning cells, then starts the line
        /// animation on each cell of each winning line in the current data. A cell shared by two
        /// lines is started once per line.
        /// </summary>
        public void PlayLine(List<SLineData> listLineData)
        {
            m_iBoomCount = m_Main._CurrentData.m_listAllLineIndex.Count;

            for (int i = 0; i < m_Main._CurrentData.m_listLineData.Count; i++)
            {
                for (int j = 0; j < m_Main._CurrentData.m_listLineData[i].listIndex.Count; j++)
                {
                    m_listSlot[m_Main._CurrentData.m_listLineData[i].listIndex[j]].PlayLine();
                }
            }
        }

        /// <summary>
        /// Raises the level of every non-idle cell. Each cell whose AddLevel returns true is added
        /// once to the winning index list, and the result tells the caller whether any cell was
        /// added.
        /// </summary>
        public bool AddLevel()
        {
            bool bResult = false;

            for (int i = 0; i < m_listSlot.Count; i++)
            {
                if (!m_listSlot[i].IsIdle())
                {
                    if (m_listSlot[i].AddLevel(false))
                    {
                        bResult = true;

                        if (!m_Main._CurrentData.m_listAllLineIndex.Contains (i))
                        {
                            m_Main._CurrentData.m_listAllLineIndex.Add(i);
                        }
                    }
                }
            }

            return bResult;
        }

        private List<int> m_listBoom = new List<int>();
        /// <summary>
        /// Cells call this as their line animation ends. When the last call arrives, a pending
        /// bonus comes first, then a jackpot, and either one returns without exploding. Otherwise
        /// the explosion count is rebuilt and the sweep starts.
        /// </summary>
        public void OnReadyToBoom()
        {
            m_iBoomCount--;
            if (m_iBoomCount == 0)
            {
                if (m_bPlayBonus)
                {
                    PlayBonus();
                    return;
                }
                else if (m_Main._CurrentData.m_iJPType > 0)
                {
                    m_Main.OnTurnJP();
                    return;
                }
                else if (!_bBonus)
                {
                    // Outside bonus mode, each winning cell also tries to level up its four
                    // orthogonal neighbours, with guards that keep each neighbour on the board
                    // (index%7 is the row, index/7 the column). For index 8 (column 1, row 1) the
                    // neighbours are 7, 9, 1 and 15. Each neighbour that levels up adds one to the
                    // expected explosions.
                    m_listBoom.Clear();

                    int index;
                    for (int i = 0; i < m_Main._CurrentData.m_listAllLineIndex.Count; i++)
                    {
                        index = m_Main._CurrentData.m_listAllLineIndex[i];

                        if (index % 7 != 0)
                        {
                            if (m_listSlot[index - 1].AddLevel(false))
                            {
                                m_listBoom.Add(index - 1);
                            }
                        }
                        if (index % 7 != 6)
                        {
                            if (m_listSlot[index + 1].AddLevel(false))
                            {
                                m_listBoom.Add(index + 1);
                            }
                        }
                        if (index - 7 >= 0)
                        {
                            if (m_listSlot[index - 7].AddLevel(false))
                            {
                                m_listBoom.Add(index - 7);
                            }
                        }
                        if (index / 7 != 6)
                        {
                            if (m_listSlot[index + 7].AddLevel(false))
                            {
                                m_listBoom.Add(index + 7);
                            }
                        }
                    }

                    m_iBoomCount += m_listBoom.Count;
                }

                // Winning cells explode too, so the countdown becomes winners plus levelled
                // neighbours. m_iBoomCount had just reached 0, so this is the full count that
                // OnBoomEnd counts down.
                m_iBoomCount += m_Main._CurrentData.m_listAllLineIndex.Count;

                FadeInBoom();
            }
        }

        /// <summary>
        /// When the last exploding cell reports back, control returns to Game14Main.
        /// </summary>
        public void OnBoomEnd()
        {
            m_iBoomCount--;
            if (m_iBoomCount == 0)
            {
                m_Main.OnBoomEnd();
            }
        }


        /// <summary>
        /// Only sets a flag. The bonus plays when the line countdown in OnReadyToBoom reaches zero.
        /// </summary>
        public void OnReadyToBonus()
        {
            m_bPlayBonus = true;
        }
        bool m_bPlayBonus = false;

        public void ResetNormal()
        {
            for (int i = 0; i < m_listSlot.Count; i++)
            {
                m_listSlot[i].SetPoint(m_Main._CurrentData.m_listPoint[i], true);
            }
        }

        /// <summary>
        /// Clears the pending flag so the bonus starts once, then plays the bonus animation on each
        /// winning cell whose bonus type is 1. Only the first such cell gets the marker object,
        /// which is created on demand under m_goBonusRoot and placed at (column*0.72, -row*0.46);
        /// index 16 (column 2, row 2) gives (1.44, -0.92).
        /// </summary>
        private void PlayBonus()
        {
            if (!m_bPlayBonus)
                return;
            m_bPlayBonus = false;

            int iCount = 0;
            Vector2 pos = Vector2.zero;
            for (int i = 0; i < m_Main._CurrentData.m_listAllLineIndex.Count; i++)
            {
                if (m_Main._CurrentData.m_listPoint[m_Main._CurrentData.m_listAllLineIndex[i]].m_iBonusType == 1)
                {
                    iCount++;
                    if (iCount == 1)
                    {
                        while (m_listGoBonus.Count < iCount)
                        {
                            m_listGoBonus.Add(NGUITools.AddChild(m_goBonusRoot, p_goBonus));
                        }

                        pos.x = Mathf.Floor(m_Main._CurrentData.m_listAllLineIndex[i] / 7.0f) * 0.72f;
                        pos.y = -(m_Main._CurrentData.m_listAllLineIndex[i] % 7) * 0.46f;
                        m_listGoBonus[iCount - 1].transform.localPosition = pos;
                        m_listGoBonus[iCount - 1].SetActive(true);
                    }
                    m_listSlot[m_Main._CurrentData.m_listAllLineIndex[i]].PlayBonus();
                }
            }

            // Hands over to Game14Main even when no winning cell had a bonus.
            m_Main.OnTurnBonus();
        }

        /// <summary>
        /// Seeds the board at level 3 from icons indexed like the cells. Each icon is stored as its
        /// run cell's final icon and in the strip that GetRunIcon reads. PlayColRun and GetRunIcon
        /// index m_listRunindex up to cell 48, so this must run first with icons for all 49 cells.
        /// </summary>
        public void InitEnterRoom(List<int> icons)
        {
            m_listRunindex.Clear();
            CPointData pointData;
            for (int i = 0; i < icons.Count; i++)
            {
                pointData = new CPointData(icons[i], icons[i] / 8);
                pointData.m_iLevel = 3;
                m_listSlot[i].SetPoint(pointData, true);
                m_listSlot[i].m_RunSlot.iFinalIcon = icons[i];
                m_listRunindex.Add(icons[i]);
            }
        }

        /// <summary>
        /// Counts 0 to 29 and then wraps, a 30-frame cycle. _sWildTick halves it into a two-digit
        /// string from "00" to "14"; tick 17 gives "08".
        /// </summary>
        private int m_iWildTick = 0;
        public string _sWildTick
        {
            get { return (m_iWildTick / 2).ToString("D2"); }
        }
        private void UpdateWildTick()
        {
            if (m_iWildTick >= 29)
            {
                m_iWildTick = 0; return;
            }
            m_iWildTick++;
        }

        AudioSource m_soundLoop;
        /// <summary>
        /// Starts the looping run sound, which UpdateStop later silences, spins every cell and sets
        /// the countdown to one entry per cell.
        /// </summary>
        public void Spin()
        {
            m_soundLoop = SoundPlayer.PlaySound(m_Main.m_arySound[(int)Game14Main.SoundFx.Run], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
            
            for (i = 0; i < m_listSlot.Count; i++)
            {
                m_listSlot[i].Spin();
            }

            m_iBoomCount = m_listSlot.Count;
        }

        /// <summary>
        /// Restores the narrow panel clipping and respins only idle cells with their new points.
        /// The countdown covers just those cells and stays 0 if none is idle.
        /// </summary>
        public void ReSpin()
        {
            AdjustPanels(false);
                
            m_iBoomCount = 0;
            for (i = 0; i < m_listSlot.Count; i++)
            {
                if (m_listSlot[i].IsIdle())
                {
                    m_iBoomCount++;
                    m_listSlot[i].ReSpin(m_Main._CurrentData.m_listPoint[i]);
                }
            }
        }

        /// <summary>
        /// Forces every point in the current data to level 3, shows it, marks it final and then
        /// starts the stop stage.
        /// </summary>
        public void SetStop()
        {
            for (i = 0; i < m_listSlot.Count; i++)
            {
                m_Main._CurrentData.m_listPoint[i].m_iLevel = 3;
                m_listSlot[i].SetPoint(m_Main._CurrentData.m_listPoint[i], true);
                m_listSlot[i].SetFinal();
            }

            m_iTickTime = 0;
            m_iAniType = 4;
        }

        /// <summary>
        /// When the last cell stops, a delay stage replaces the running stage and raises OnFinish
        /// after 6 frames.
        /// </summary>
        public void OnStopEnd()
        {
            m_iBoomCount--;
            if (m_iBoomCount == 0)
            {
                m_iTickTime = 0;
                m_iAniType = 5;
            }
        }
        /// <summary>
        /// On its first frame it switches GetRunIcon into stopping mode. At frame 31 it plays the
        /// stop sound, ends the run loop and returns to idle.
        /// </summary>
        void UpdateStop()
        {
            m_iTickTime++;

            if (m_iTickTime == 1)
            {
                StopColRun();
            }
            else if(m_iTickTime == 31)
            {
                m_Main.PlaySound(Game14Main.SoundFx.Stop);
                if (m_soundLoop != null)
                {
                    m_soundLoop.Stop();
                    m_soundLoop = null;
                }
                m_iAniType = 0;
            }
        }

        void UpdateDelayFinish()
        {
            m_iTickTime++;

            if (m_iTickTime >= 6)
            {
                m_iTickTime = 0;
                m_iAniType = 0;
                if (OnFinish != null)
                    OnFinish();
            }
        }

        List<int> m_listRunindex = new List<int>();

        /// <summary>
        /// Per-column counters: calls to GetRunIcon in the current 7-call cycle, and how many final
        /// icons have been fed in while stopping.
        /// </summary>
        int[] iRunCounts = new int[7];
        int[] iFinishCouts = new int[7];
        public void PlayColRun()
        {
            m_soundLoop = SoundPlayer.PlaySound(m_Main.m_arySound[(int)Game14Main.SoundFx.Run], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);

            AdjustPanels(true);
            bReadyToStop = false;
            for (int i = 0; i < m_listRunindex.Count; i++)
            {
                // m_listRunindex has one entry per cell but the counters have one per column, so
                // only the first seven passes reset counters. Every pass reloads the strip from
                // the cell's final icon.
                if(i<iFinishCouts.Length)
                {
                    iFinishCouts[i] = 0;
                    iRunCounts[i] = 0;
                }
                m_listRunindex[i] = m_listSlot[i].m_RunSlot.iFinalIcon;
            }
            for (int i = 0; i < m_listSlot.Count; i++)
            {
                m_listSlot[i].Spin();
            }

            m_iBoomCount = m_listSlot.Count;
        }

        bool bReadyToStop = false;
        public void StopColRun()
        {
            bReadyToStop = true;
        }

        int iCol;
        /// <summary>
        /// Returns the icon for a moving cell and scrolls each column's strip. The first call of
        /// each 7-call cycle shifts the column down one row and fills row 0; the loop runs from row
        /// 6 upward so each row copies its neighbour before that neighbour is overwritten. Cycles
        /// are counted in calls, not frames, so they line up with rows only when each of the
        /// column's cells asks once per cycle.
        /// </summary>
        public int GetRunIcon(int index)
        {
            iCol = index / 7;
            iRunCounts[iCol]++;

            if (bReadyToStop == false)
            {
                if (iRunCounts[iCol] == 1)
                {
                    for (int i = 6; i >= 0; i--)
                    {
                        if (i != 0)
                        {
                            m_listRunindex[iCol * 7 + i] = m_listRunindex[iCol * 7 + i - 1];
                        }
                        else
                        {
                            // While running, row 0 gets a random icon from 0 to 6, since Range's
                            // int maximum is exclusive. Icons 0–5 also have a 1-in-31 chance of
                            // being raised by 8.
                            int iIconIndex = Random.Range(0, 7);
                            if (iIconIndex < 6)
                            {
                                iIconIndex += Random.Range(0, 31) == 0 ? 8 : 0;
                            }

                            m_listRunindex[iCol * 7] = iIconIndex;
                        }
                    }
                }
                else if (iRunCounts[iCol] == 7)
                {
                    iRunCounts[iCol] = 0;
                }
            }
            else
            {
                if (iRunCounts[iCol] == 1)
                {
                    for (int i = 6; i >= 0; i--)
                    {
                        if (i != 0)
                        {
                            m_listRunindex[iCol * 7 + i] = m_listRunindex[iCol * 7 + i - 1];
                        }
                        else
                        {
                            // While stopping, the new top icon comes from the column's own final
                            // icons, bottom row first: the first stopping cycle feeds row 6, the
                            // next row 5, and so on. After six feeds, strip rows 0–5 hold the
                            // finals of rows 1–6.
                            int iFinalIndex = 6 - iFinishCouts[iCol];
                            m_listRunindex[iCol * 7] = m_listSlot[iCol * 7 + iFinalIndex].m_RunSlot.iFinalIcon;
                            iFinishCouts[iCol]++;
                        }
                    }
                }
                else if (iRunCounts[iCol] == 7)
                {
                    iRunCounts[iCol] = 0;
                    // Once six finals have been fed, the end of that cycle stops all seven cells
                    // in the column.
                    if(iFinishCouts[iCol]== 6)
                    {
                        for (int i = 0; i < 7; i++)
                        {
                            m_listSlot[iCol * 7 + i].Stop();
                        }
                    }
                }
            }

            return m_listRunindex[index];
        }

        /// <summary>
        /// While columns run, every panel after the first is clipped taller (height 90, y offset 7,
        /// or 8 on panel 6). Otherwise it goes back to height 76 with offset 0 (1 on panel 6).
        /// Panel 0 keeps its clipping.
        /// </summary>
        private void AdjustPanels(bool bStart)
        {
            if(bStart)
            {
                for (int i = 1; i < m_listPanels.Count; i++)
                {
                    Vector4 vecClipCount = m_listPanels[i].baseClipRegion;
                    Vector2 vecOffset = m_listPanels[i].clipOffset;

                    vecClipCount.w = 90;
                    vecOffset.y = i == 6 ? 8 : 7;

                    m_listPanels[i].baseClipRegion = vecClipCount;
                    m_listPanels[i].clipOffset = vecOffset;
                }
            }
            else
            {
                for (int i = 1; i < m_listPanels.Count; i++)
                {
                    Vector4 vecClipCount = m_listPanels[i].baseClipRegion;
                    Vector2 vecOffset = m_listPanels[i].clipOffset;

                    vecClipCount.w = 76;
                    vecOffset.y = i == 6 ? 1 : 0;

                    m_listPanels[i].baseClipRegion = vecClipCount;
                    m_listPanels[i].clipOffset = vecOffset;
                }
            }
        }
    }
}
