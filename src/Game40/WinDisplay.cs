/*
 * Plays win-time overlays on a grid of 5 columns by 3 rows: a payline marker per cell, a sprite
 * animation per cell, and one light object per column. Each public method sets a state and resets
 * Timer. Update then advances that state one frame at a time, opening WildGrid cells with one of
 * five WildData presets and reaching into GameRoot's m_SlotBar entries to hide, reveal or swap the
 * icons underneath. Cell i is column i%5 and row i/5, and column c covers cells c, c+5 and c+10,
 * which match list positions 0, 1 and 2 of m_SlotBar[c]. Timelines count frames, so their length
 * depends on frame rate.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game40
{
    public class WinDisplay : MonoBehaviour
    {
        [SerializeField]
        GameObject WildGridPrefab;
        [SerializeField]
        GameObject LinePrefab;
        /// <summary>
        /// One light object per column, indexed 0 to 4.
        /// </summary>
        [SerializeField]
        GameObject[] WildLight;

        /// <summary>
        /// Payline markers, one per grid cell, indexed like the grid.
        /// </summary>
        GameObject[] Line = new GameObject[15];
        List<WildGrid> m_WildGridList = new List<WildGrid>();
        /// <summary>
        /// Five presets built in Awake, where list index equals WildData type.
        /// </summary>
        List<WildData> m_WildDataList = new List<WildData>();

        /// <summary>
        /// Frame-name prefix for each preset; types 1 and 2 share a prefix, as do 3 and 4, and each
        /// pair differs only in frame order.
        /// </summary>
        string[] tempName = { "wildB2_000", "wildB1_000", "wildB1_000", "wildA_000", "wildA_000" };

        /// <summary>
        /// Sub-phase of SHOW_WILDLIGHT: -1 idle, 0 reveal sequence, 1 switch to looping cells.
        /// </summary>
        int m_iWildLightState = -1;
        /// <summary>
        /// Per-column done flags for STOP_WILDLOOP; columns without a light start as done.
        /// </summary>
        bool[] m_bIsStopWildLight = new bool[5];
        /// <summary>
        /// Lit columns in ascending order; filled by ShowWildLight and cleared at the end of
        /// END_WILDLIGHT.
        /// </summary>
        List<int> m_WildLightList = new List<int>();

        [HideInInspector]
        public enuWinDisplayStatus m_enuWinDisplayStatus;

        /// <summary>
        /// Loop counters and the frame counter are shared by every method and state, which is why
        /// each entry method resets Timer before Update reads it.
        /// </summary>
        int i, Timer, ii;

        /// <summary>
        /// Per-cell flags from the last ChangeWild, reused by CahngeWildBack and WILDE_BACK. The
        /// caller's array is stored, not copied.
        /// </summary>
        bool[] m_WildData = new bool[15];

        void Awake()
        {
            for (i = 0; i < 5; i++)
            {
                WildData minwilddata = new WildData(i, tempName[i]);
                m_WildDataList.Add(minwilddata);
            }
            for (i = 0; i < 15; i++)
            {
                Line[i] = (GameObject)Instantiate(LinePrefab);
                Line[i].transform.parent = transform.Find("WinDisplayPanel");
                Line[i].transform.localScale = Vector3.one;
                // Cells are 150 apart. For example, i=7 is column 2, row 1, placed at (0, 0); row
                // 0 is the top at y 150.
                Line[i].transform.localPosition = new Vector3(-300 + 150 * (i % 5), 150 - 150 * (i / 5), 0);
                Line[i].SetActive(false);

                GameObject go = (GameObject)Instantiate(WildGridPrefab);
                go.transform.parent = transform.Find("WinDisplayPanel");
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(-300 + 150 * (i % 5), 150 - 150 * (i / 5), 0);
                // The WildGrid wraps the child named WildGridItem rather than the instantiated
                // root; list index matches the Line index.
                m_WildGridList.Add(new WildGrid(go.transform.Find("WildGridItem").gameObject));
            }
        }

        /// <summary>
        /// Hides all lights and cells and stops any timeline; m_WildLightList is left as it is.
        /// </summary>
        public void Init()
        {
            for (i = 0; i < 5; i++)
            {
                WildLight[i].SetActive(false);
            }
            for (i = 0; i < 15; i++)
            {
                m_WildGridList[i].Close();
            }
            m_enuWinDisplayStatus = enuWinDisplayStatus.NO_ACTION;
        }

        void Update()
        {
            if (m_enuWinDisplayStatus == enuWinDisplayStatus.NO_ACTION)
            {
                return;
            }
            else if (m_enuWinDisplayStatus == enuWinDisplayStatus.SHOW_WILDLIGHT)
            {
                if (m_iWildLightState == 0)
                {
                    Timer++;
                    // Despite the branch order, the frame schedule is: cells open bottom, middle,
                    // top at frames 1, 5, 10; icons are hidden bottom, middle, top at 9, 14, 19;
                    // and each icon returns with its final icon at 16, 20, 25, because
                    // SetWildLight also sets alpha to 1.
                    if (Timer == 1)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                            m_WildGridList[m_WildLightList[ii] + 10].Open(m_WildDataList[1]);
                    }
                    else if (Timer == 5)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                            m_WildGridList[m_WildLightList[ii] + 5].Open(m_WildDataList[1]);
                    }
                    else if (Timer == 10)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                            m_WildGridList[m_WildLightList[ii]].Open(m_WildDataList[1]);
                    }
                    else if (Timer == 9)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(2, 0);
                    }
                    else if (Timer == 14)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(1, 0);
                    }
                    else if (Timer == 19)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(0, 0);
                    }
                    else if (Timer == 16)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetWildLight(2);
                    }
                    else if (Timer == 20)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetWildLight(1);
                    }
                    else if (Timer == 25)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetWildLight(0);

                        // The second phase begins next frame, with Timer counting from 1 again.
                        Timer = 0;
                        m_iWildLightState = 1;
                    }
                }
                else if (m_iWildLightState == 1)
                {
                    Timer++;
                    // Frame 1 lights each column and replaces its one-shot cells with the looping
                    // preset. Frame 2 hides all three icons under the loops and ends the state,
                    // leaving the loops running.
                    if (Timer == 1)
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                        {
                            WildLight[m_WildLightList[ii]].SetActive(true);
                            m_WildGridList[m_WildLightList[ii] + 10].Open(m_WildDataList[0]);
                            m_WildGridList[m_WildLightList[ii] + 5].Open(m_WildDataList[0]);
                            m_WildGridList[m_WildLightList[ii]].Open(m_WildDataList[0]);
                        }
                    }
                    else
                    {
                        for (ii = 0; ii < m_WildLightList.Count; ii++)
                        {
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(2, 0);
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(1, 0);
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(0, 0);

                            m_WildGridList[m_WildLightList[ii] + 10].Open(m_WildDataList[0]);
                            m_WildGridList[m_WildLightList[ii] + 5].Open(m_WildDataList[0]);
                            m_WildGridList[m_WildLightList[ii]].Open(m_WildDataList[0]);
                        }
                        m_iWildLightState = -1;
                        Timer = 0;
                        m_enuWinDisplayStatus = enuWinDisplayStatus.NO_ACTION;
                    }
                }
            }
            else if (m_enuWinDisplayStatus == enuWinDisplayStatus.END_WILDLIGHT)
            {
                Timer++;
                // Reverse of the reveal, top to bottom. Closing animations start on rows 0, 1, 2
                // at frames 1, 5, 10, and each row's icon gets a random 0-9 icon five frames after
                // its cell starts. Lights go off at frame 15, and the column list is emptied at
                // frame 20.
                if (Timer == 1)
                {
                    for (ii = 0; ii < m_WildLightList.Count; ii++)
                    {
                        m_WildGridList[m_WildLightList[ii]].Open(m_WildDataList[2]);
                    }
                }
                else if (Timer == 5)
                {
                    for (ii = 0; ii < m_WildLightList.Count; ii++)
                    {
                        GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].BackWildLight(0);
                        m_WildGridList[m_WildLightList[ii] + 5].Open(m_WildDataList[2]);
                    }
                }
                else if (Timer == 10)
                {
                    for (ii = 0; ii < m_WildLightList.Count; ii++)
                    {
                        GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].BackWildLight(1);
                        m_WildGridList[m_WildLightList[ii] + 10].Open(m_WildDataList[2]);
                    }
                }
                else if (Timer == 15)
                {
                    for (ii = 0; ii < m_WildLightList.Count; ii++)
                    {
                        GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].BackWildLight(2);
                        WildLight[m_WildLightList[ii]].SetActive(false);
                    }
                }
                else if (Timer == 20)
                {
                    m_enuWinDisplayStatus = enuWinDisplayStatus.NO_ACTION;
                    m_WildLightList.Clear();
                }
            }
            else if (m_enuWinDisplayStatus == enuWinDisplayStatus.STOP_WILDLOOP)
            {
                Timer++;
                // Hard limit: on frame 60 every lit column gets its icons visible and its cells
                // closed, whether or not its animation finished.
                if (Timer == 60)
                {
                    for (ii = 0; ii < m_WildLightList.Count; ii++)
                    {
                        GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(0, 1);
                        GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(1, 1);
                        GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(2, 1);

                        m_WildGridList[m_WildLightList[ii]].Close();
                        m_WildGridList[m_WildLightList[ii] + 5].Close();
                        m_WildGridList[m_WildLightList[ii] + 10].Close();
                        m_bIsStopWildLight[m_WildLightList[ii]] = true;
                    }
                    m_enuWinDisplayStatus = enuWinDisplayStatus.NO_ACTION;
                }
                else if (Timer < 60)
                {
                    for (ii = 0; ii < m_WildLightList.Count; ii++)
                    {
                        // A column is released once its bottom cell shows frame index 9, the last
                        // of ten frames, and then all three of its cells close together.
                        if (m_WildGridList[m_WildLightList[ii] + 10].FrameIndex == 9)
                        {
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(0, 1);
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(1, 1);
                            GameRoot.m_Instance.m_SlotBar[m_WildLightList[ii]].SetAlpha(2, 1);

                            m_WildGridList[m_WildLightList[ii]].Close();
                            m_WildGridList[m_WildLightList[ii] + 5].Close();
                            m_WildGridList[m_WildLightList[ii] + 10].Close();
                            m_bIsStopWildLight[m_WildLightList[ii]] = true;
                        }
                    }
                    // StopWildLoop marks unlit columns as done, so an empty list ends the state on
                    // the first frame.
                    if (m_bIsStopWildLight[0] && m_bIsStopWildLight[1] && m_bIsStopWildLight[2] && m_bIsStopWildLight[3] && m_bIsStopWildLight[4])
                    {
                        m_enuWinDisplayStatus = enuWinDisplayStatus.NO_ACTION;
                    }
                }
            }
            else if (m_enuWinDisplayStatus == enuWinDisplayStatus.WILD_CHANGE)
            {
                Timer++;
                // Only waits ten frames while the cells' change animations play, then goes idle.
                if (Timer == 10)
                {
                    m_enuWinDisplayStatus = enuWinDisplayStatus.NO_ACTION;
                }
            }
            else if (m_enuWinDisplayStatus == enuWinDisplayStatus.WILDE_BACK)
            {
                Timer++;
                // At frame 8, the slot unit of each flagged cell starts its shrink; the state goes
                // idle at frame 20.
                if (Timer == 8)
                {
                    for (i = 0; i < m_WildData.Length; i++)
                    {
                        if (m_WildData[i])
                        {
                            // (i - i%5)/5 equals i/5, the row: i=12 gives column 2, row 2.
                            GameRoot.m_Instance.m_SlotBar[i % 5].SetBack((i - i % 5) / 5);
                        }
                    }
                }
                else if (Timer == 20)
                {
                    m_enuWinDisplayStatus = enuWinDisplayStatus.NO_ACTION;
                }
            }
        }


        /// <summary>
        /// data needs one entry for each of columns 0 to 4. With change set, the SHOW_WILDLIGHT
        /// timeline builds the lights up; without it, the column lights switch on at once and no
        /// cells are opened.
        /// </summary>
        public void ShowWildLight(bool change, bool[] data)
        {
            Timer = 0;
            m_WildLightList.Clear();
            for (i = 0; i < 5; i++)
            {
                if (data[i])
                {
                    m_WildLightList.Add(i);
                }
            }
            m_WildLightList.Sort();
            if (change)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.wildStart);
                m_iWildLightState = 0;
                m_enuWinDisplayStatus = enuWinDisplayStatus.SHOW_WILDLIGHT;
            }
            else
            {
                for (ii = 0; ii < m_WildLightList.Count; ii++)
                {
                    WildLight[m_WildLightList[ii]].SetActive(true);
                }
                m_enuWinDisplayStatus = enuWinDisplayStatus.NO_ACTION;
            }

        }

        /// <summary>
        /// Starts the closing timeline only when some column is lit; Timer is reset either way.
        /// </summary>
        public void EndWildLight()
        {
            Timer = 0;
            if (m_WildLightList.Count > 0)
            {
                m_enuWinDisplayStatus = enuWinDisplayStatus.END_WILDLIGHT;
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.wildEnd);
            }
        }

        /// <summary>
        /// Marks lit columns as pending and all others as done before STOP_WILDLOOP polls them.
        /// </summary>
        public void StopWildLoop()
        {
            m_enuWinDisplayStatus = enuWinDisplayStatus.STOP_WILDLOOP;
            Timer = 0;
            for (i = 0; i < m_bIsStopWildLight.Length; i++)
            {
                if (m_WildLightList.Contains(i))
                {
                    m_bIsStopWildLight[i] = false;
                }
                else
                {
                    m_bIsStopWildLight[i] = true;
                }
            }
        }

        /// <summary>
        /// WildData holds one flag per grid cell. Each flagged cell plays the change preset, and
        /// its slot unit swaps to ItemIndex at half size and grows back.
        /// </summary>
        public void ChangeWild(bool[] WildData, int ItemIndex)
        {
            Timer = 0;
            m_WildData = WildData;
            for (i = 0; i < m_WildData.Length; i++)
            {
                if (m_WildData[i])
                {
                    m_WildGridList[i].Open(m_WildDataList[3]);
                    GameRoot.m_Instance.m_SlotBar[i % 5].SetChange((i - i % 5) / 5, ItemIndex);
                }
            }
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.wild);
            m_enuWinDisplayStatus = enuWinDisplayStatus.WILD_CHANGE;
        }

        /// <summary>
        /// Plays the reversed change preset on the cells flagged by the last ChangeWild; their slot
        /// units shrink later, at frame 8 of WILDE_BACK.
        /// </summary>
        public void CahngeWildBack()
        {
            Timer = 0;
            for (i = 0; i < m_WildData.Length; i++)
            {
                if (m_WildData[i])
                {
                    m_WildGridList[i].Open(m_WildDataList[4]);
                }
            }
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.wild_2);
            m_enuWinDisplayStatus = enuWinDisplayStatus.WILDE_BACK;
        }

        /// <summary>
        /// Turns on the marker of each flagged cell and leaves others unchanged; the sound plays
        /// even if no flag is set.
        /// </summary>
        public void OpenLine(bool[] LineData)
        {
            for (i = 0; i < LineData.Length; i++)
            {
                if (LineData[i])
                {
                    Line[i].SetActive(true);
                }
            }
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.line);
        }

        /// <summary>
        /// Hides only the flagged markers. It also sets NO_ACTION, which ends any timeline in
        /// progress.
        /// </summary>
        public void CloseLine(bool[] LineData)
        {
            for (i = 0; i < LineData.Length; i++)
            {
                if (LineData[i])
                {
                    Line[i].SetActive(false);
                }
            }
            m_enuWinDisplayStatus = enuWinDisplayStatus.NO_ACTION;
        }

        /// <summary>
        /// index -1 re-lights every column in the current list; any other index turns that column's
        /// light off if it is on.
        /// </summary>
        public void BonusCheckWildLight(int index)
        {
            if (index == -1)
            {
                for (ii = 0; ii < m_WildLightList.Count; ii++)
                {
                    WildLight[m_WildLightList[ii]].SetActive(true);
                }
            }
            else if (WildLight[index].activeSelf == true)
            {
                WildLight[index].SetActive(false);
            }
        }

        /// <summary>
        /// Wraps one cell's animated sprite: Open reconfigures it from a preset and restarts the
        /// animation, and Close hides it. The constructor starts the cell hidden.
        /// </summary>
        public class WildGrid
        {
            GameObject m_WildGridItem;
            Transform m_Transform;
            SpriteAnimation m_SpriteAnimation;

            public WildGrid(GameObject obj)
            {
                m_WildGridItem = obj;
                m_Transform = obj.transform;
                m_SpriteAnimation = obj.GetComponent<SpriteAnimation>();
                m_WildGridItem.SetActive(false);
                m_SpriteAnimation.frames = new string[10];
            }

            public void Open(WinDisplay.WildData e_WildData)
            {
                m_Transform.localPosition = e_WildData.m_Pos;
                m_WildGridItem.GetComponent<UISprite>().SetDimensions((int)e_WildData.m_Size.x, (int)e_WildData.m_Size.y);
                m_WildGridItem.GetComponent<UISprite>().spriteName = e_WildData.SpriteName[0];
                m_SpriteAnimation.IsLoop = e_WildData.IsLoop;
                m_SpriteAnimation.IsOverDisable = e_WildData.IsOverDisable;
                // Assigns the preset's own frame array, so every cell opened with one preset
                // shares that array.
                m_SpriteAnimation.frames = e_WildData.SpriteName;
                m_SpriteAnimation.Init();
                m_WildGridItem.SetActive(true);
            }

            public void Close()
            {
                m_WildGridItem.SetActive(false);
            }

            /// <summary>
            /// Reports whether the cell is shown, not whether its animation is still running.
            /// </summary>
            public bool IsPlay()
            {
                return m_WildGridItem.activeSelf;
            }

            public int FrameIndex
            {
                get { return m_SpriteAnimation.FrameIndex; }
                set { m_SpriteAnimation.FrameIndex = value; }
            }

        }

        /// <summary>
        /// Animation preset: ten frame names built from a prefix plus an index, with cell offset,
        /// size and loop flags. Type 0 loops at 150x150; types 1 and 2 play once at 210x290,
        /// shifted down by 35; types 3 and 4 play once at 230x230.
        /// </summary>
        public class WildData
        {
            public int type;

            public bool IsLoop;
            public bool IsOverDisable;
            public Vector2 m_Pos = new Vector2();
            public Vector2 m_Size = new Vector2();
            public string[] SpriteName = new string[10];

            public WildData(int e_type, string name)
            {
                type = e_type;

                if (type == 0)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        SpriteName[i] = name + i.ToString();
                    }

                    IsOverDisable = false;
                    IsLoop = true;
                    m_Pos.x = -3;
                    m_Pos.y = 0;
                    m_Size.x = 150;
                    m_Size.y = 150;
                }
                else if (type == 1)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        SpriteName[i] = name + i.ToString();
                    }
                    IsOverDisable = true;
                    IsLoop = false;
                    m_Pos.x = -8;
                    m_Pos.y = -35;
                    m_Size.x = 210;
                    m_Size.y = 290;
                }
                else if (type == 2)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        // 9 - i reverses the order, so the first frame is the prefix followed by
                        // 9.
                        SpriteName[i] = name + (9 - i).ToString();
                    }
                    IsOverDisable = true;
                    IsLoop = false;
                    m_Pos.x = -8;
                    m_Pos.y = -35;
                    m_Size.x = 210;
                    m_Size.y = 290;
                }
                else if (type == 3)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        SpriteName[i] = name + i.ToString();
                    }
                    IsOverDisable = true;
                    IsLoop = false;
                    m_Pos.x = -3;
                    m_Pos.y = 0;
                    m_Size.x = 230;
                    m_Size.y = 230;
                }
                else if (type == 4)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        SpriteName[i] = name + (9 - i).ToString();
                    }
                    IsOverDisable = true;
                    IsLoop = false;
                    m_Pos.x = -3;
                    m_Pos.y = 0;
                    m_Size.x = 230;
                    m_Size.y = 230;
                }
            }
        }

        /// <summary>
        /// Set in turn by ShowWildLight, EndWildLight, StopWildLoop, ChangeWild and CahngeWildBack;
        /// Init, CloseLine and the end of each timeline return it to NO_ACTION.
        /// </summary>
        public enum enuWinDisplayStatus
        {
            NO_ACTION,
            SHOW_WILDLIGHT,
            END_WILDLIGHT,
            STOP_WILDLOOP,
            WILD_CHANGE,
            WILDE_BACK,
        }
    }
}
