/*
 * Drives the 25-cube board animation through several phases: a top-panel spin and raise, a
 * staggered slot rotation, explosions of explored cubes, row-by-row cover moves, a move of the
 * inner ring, and bonus icon stages. Public Start* and Set* methods begin a phase or load per-slot
 * data. Each CubeUnit reports back through AnimStateOver, which counts the reports against the
 * animations started. When the two counts match, it starts the next phase or calls m_CallBack.
 * Update only runs frame-counted waits between phases. m_Cubes is indexed by board slot and is
 * reordered after explosions and inner moves, while m_InitPos keeps each slot's rest position.
 */
using System.Collections.Generic;
using UnityEngine;
using static Game22.CubeUnit;

namespace Game22
{
    public class CubesMgr : MonoBehaviour
    {
        /// <summary>
        /// Signature of the outward notification; the strings sent in this class are
        /// "NG_ReadyToBoom", "ShowCombo" and "ReadyPlayBonusLOGOAnim".
        /// </summary>
        public delegate void m_delegate(string _State);
        /// <summary>
        /// IDLE makes Update return at once; the three *OverDelay states wait on m_iTimer, then go
        /// back to IDLE and send "NG_ReadyToBoom".
        /// </summary>
        public enum eAnimState
        {
            IDLE,
            WaitStartSlotDelay,
            StartSlot,
            SlotOverDelay,
            CoverOverDelay,
            InSideRotOverDelay,
        }
        public eAnimState m_eAnimState;

        /// <summary>
        /// Element 0 parents Cube-1 to Cube-16 (slots 0-15). Element 1 parents Cube-17 to Cube-24
        /// (slots 16-23) and is animated as a whole during the inner-ring move.
        /// </summary>
        public CubeSideAnim[] m_CubeSide = new CubeSideAnim[2];

        public CubeIntoBonusMgr IntoBonusMgr;
        public CubeEffectMgr EffectMgr;
        public MatChange MatChanger;
        public SoundMgr m_SoundMgr;

        /// <summary>
        /// Frame gap between the four waves of the slot rotation; with 1, the waves fire at timer
        /// values 1, 2, 3 and 4.
        /// </summary>
        private int m_iRotateSpaceTime = 1;
        private int SlotTime = 7;
        private int WaitForBoomTime = 25;
        private int CoverMoveTime = 5;
        private int InSideTurn90Time;

        private int InSideFlyUpTime = 8;
        private int InSideFlyDownTime = 5;

        private float m_fCubeInterval = 0.03f;
        private float m_fCubeHeight = 0.103f;

        /// <summary>
        /// Set by StartRotateOutside and read at NG_CubeInwardOver, where it chooses between
        /// waiting in InSideRotOverDelay and reporting "NG_ReadyToBoom" at once.
        /// </summary>
        private bool m_isNextBoom;

        private List<int> m_lBoomLineList = new List<int>();

        /// <summary>
        /// Frame counter shared by all Update states; the delay states leave it at 0 when they
        /// finish, and the slot completion resets it before SlotOverDelay.
        /// </summary>
        private int m_iTimer;

        /// <summary>
        /// Scratch indices and accumulators shared by many methods instead of locals, so a value
        /// lasts only until another method writes the same field; the four outer cover helpers each
        /// loop with a different one.
        /// </summary>
        private int m_iSetI;
        private int m_iSetJ;
        private int m_iSetK;
        private int m_iSetM;
        private int m_iSetN;
        private int m_iSetIndex;
        private int m_iTemp;

        /// <summary>
        /// Next-round icon per slot, filled by SetUnitNext and handed to whichever cube holds the
        /// slot after CheckNormalGameWin reorders them.
        /// </summary>
        private int[] m_iCubeGridNext = new int[25];
        /// <summary>
        /// One flag per slot; true makes that slot's cube explode in CheckNormalGameWin.
        /// SetExploredMap swaps in the caller's array, which must have at least 25 entries.
        /// </summary>
        private bool[] m_bIsExplored = new bool[25];

        /// <summary>
        /// Each started cube animation raises the total, each callback raises the count, and a
        /// phase ends when the two are equal.
        /// </summary>
        private int m_iCubeAnimCount;
        private int m_iCubeAnimTotalCount;

        private int m_iInPanelRotateCount;

        /// <summary>
        /// Holds cube references by slot, not a fixed cube per index: CheckNormalGameWin and
        /// ResetInSideList move references between slots.
        /// </summary>
        private CubeUnit[] m_Cubes = new CubeUnit[25];

        private Vector3 m_vSetPosOut = Vector3.zero;

        /// <summary>
        /// Rest position per slot, recorded in Start; a cube moved into a slot is given that slot's
        /// entry.
        /// </summary>
        List<Vector3> m_InitPos = new List<Vector3>();
        /// <summary>
        /// Rows 0-3 hold, for each outer group of four slots, the explored bit mask and the cover
        /// rounds still to run; row 4 uses only column 1, the number of exploded inner cubes.
        /// </summary>
        private int[,] m_CoverList_Move = new int[5, 2];

        public m_delegate m_CallBack;
        private List<int> m_BonusList = new List<int>();


        /// <summary>
        /// Four-entry scratch buffer, used to rebuild one group's order in CheckNormalGameWin and
        /// to park two cubes in ResetInSideList.
        /// </summary>
        CubeUnit[] tempUnit = new CubeUnit[4];

        /// <summary>
        /// Slot i holds the child named Cube-(i+1): slots 0-15 come from m_CubeSide[0] and 16-23
        /// from m_CubeSide[1] (for example, slot 20 is Cube-21), and slot 24 is Cube-25 under this
        /// object. Every cube's completion callback is routed to AnimStateOver.
        /// </summary>
        private void Awake()
        {
            m_iSetI = 0;
            while (m_iSetI < 24)
            {
                if (m_iSetI < 16)
                    m_Cubes[m_iSetI] = m_CubeSide[0].transform.Find(string.Format("Cube-{0}", m_iSetI + 1)).GetComponent<CubeUnit>();
                else
                    m_Cubes[m_iSetI] = m_CubeSide[1].transform.Find(string.Format("Cube-{0}", m_iSetI + 1)).GetComponent<CubeUnit>();

                m_Cubes[m_iSetI].m_CallBack = AnimStateOver;
                ++m_iSetI;
            }
            m_Cubes[24] = transform.Find("Cube-25").GetComponent<CubeUnit>();
            m_Cubes[24].m_CallBack = AnimStateOver;
        }

        /// <summary>
        /// Needs m_Cubes filled by Awake. SetGroupHeadPos must come after this loop, because it
        /// reads rest positions of slots 3, 7, 11 and 15.
        /// </summary>
        private void Start()
        {
            m_iSetI = 0;
            while (m_iSetI < 25)
            {
                m_InitPos.Add(m_Cubes[m_iSetI].GetInitPos());
                ++m_iSetI;
            }

            SetGroupHeadPos();
        }

        private void Update()
        {
            if (m_eAnimState == eAnimState.IDLE)
                return;

            if (m_eAnimState == eAnimState.WaitStartSlotDelay)
            {
                // The timer is tested before it is raised, so starting from 0 the wait takes six
                // Update calls: five increments, then the switch.
                if (m_iTimer == 5)
                {
                    m_iTimer = 0;
                    m_SoundMgr.PlaySound(28);
                    m_eAnimState = eAnimState.StartSlot;
                }
                else
                    ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.StartSlot)
            {
                // Both rings compare m_iTimer before it is raised, so each wave fires on exactly
                // one frame; the timer keeps climbing until NG_CubeSlotOver resets it.
                OutSideCircle();
                InSideCircle();
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.SlotOverDelay)
            {
                // Starting from 0, this takes eleven Update calls before going IDLE and calling
                // back; the two delays below follow the same pattern.
                if (m_iTimer == 10)
                {
                    m_iTimer = 0;

                    m_eAnimState = eAnimState.IDLE;
                    if (m_CallBack != null)
                        m_CallBack("NG_ReadyToBoom");
                }
                else
                    ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.CoverOverDelay)
            {
                // Entered from NG_CubeThisMoveOver once no outer row has cover rounds left.
                if (m_iTimer == 10)
                {
                    m_iTimer = 0;

                    m_eAnimState = eAnimState.IDLE;
                    if (m_CallBack != null)
                        m_CallBack("NG_ReadyToBoom");

                }
                else
                    ++m_iTimer;

            }
            else if (m_eAnimState == eAnimState.InSideRotOverDelay)
            {
                // Entered after the inner ring settles, and only when m_isNextBoom was true.
                if (m_iTimer == 10)
                {
                    m_iTimer = 0;

                    m_eAnimState = eAnimState.IDLE;
                    if (m_CallBack != null)
                        m_CallBack("NG_ReadyToBoom");
                }
                else
                    ++m_iTimer;

            }
        }

        /// <summary>
        /// Needs at least 25 entries; entry i goes to whichever cube holds slot i at the time of
        /// the call.
        /// </summary>
        public void SetInitGridIcon(int[] _GridIcon)
        {
            m_iSetI = 0;
            while (m_iSetI < 25)
            {
                m_Cubes[m_iSetI].SetShowIcon(_GridIcon[m_iSetI]);
                ++m_iSetI;
            }
        }

        /// <summary>
        /// Keeps the caller's array itself, so changes the caller makes later are seen by
        /// CheckNormalGameWin.
        /// </summary>
        public void SetExploredMap( bool[] _boolmap)
        {
            m_bIsExplored = _boolmap;
        }

        public void SetBoomLine(List<int> _boomList)
        {
            m_lBoomLineList.Clear();
            m_lBoomLineList = _boomList;
        }

        /// <summary>
        /// Covers as many slots as the array has entries; with more than 25 entries, the index runs
        /// past m_Cubes and throws.
        /// </summary>
        public void SetUnitTarget(int[] _CubeGrid)
        {
            m_iSetI = 0;
            while (m_iSetI < _CubeGrid.Length)
            {
                m_Cubes[m_iSetI].TargetIcon = _CubeGrid[m_iSetI];
                ++m_iSetI;
            }
        }

        /// <summary>
        /// Copied value by value, so the caller may reuse its array; as above, at most 25 entries
        /// fit.
        /// </summary>
        public void SetUnitNext(int[] _CubeGridNext)
        {
            m_iSetI = 0;
            while (m_iSetI < _CubeGridNext.Length)
            {
                m_iCubeGridNext[m_iSetI] = _CubeGridNext[m_iSetI];
                ++m_iSetI;
            }
        }

        /// <summary>
        /// Starts the chain boom, raise, slot rotation; each stage begins only after AnimStateOver
        /// has counted every cube of the stage before.
        /// </summary>
        public void StartTopPanelBoom(int[] _CubeGrid)
        {
            m_SoundMgr.PlaySound(1);
            BoomTopPannel(_CubeGrid);
        }

        /// <summary>
        /// Only arms the wait; the sound and the rotation waves start from Update.
        /// </summary>
        public void StartSlot()
        {
            m_eAnimState = eAnimState.WaitStartSlotDelay;
        }

        /// <summary>
        /// Uses entries from the second one onward as slot indices, and only when the list has
        /// three or more entries. For example, {a, 3, 9} shows bonus icons on slots 3 and 9, while
        /// {a, 3} shows none. The total is added to without a reset, so the completion check
        /// compares against any total left over.
        /// </summary>
        public void StartBonus(List<int> _BonusList)
        {
            m_BonusList.Clear();

            if (_BonusList.Count >= 3)
            {
                for (int j = 1; j < _BonusList.Count; j++)
                {
                    m_BonusList.Add(_BonusList[j]);
                }
            }

            m_iSetI = 0;
            while (m_iSetI < m_BonusList.Count)
            {
                m_Cubes[m_BonusList[m_iSetI]].ShowBonusIcon();
                ++m_iCubeAnimTotalCount;
                ++m_iSetI;
            }

            IntoBonusMgr.SetBonusIntoLight();
        }

        /// <summary>
        /// Reuses the slots kept by StartBonus, so it shows nothing if StartBonus kept no entries.
        /// </summary>
        public void StartBonusState02()
        {
            m_iSetI = 0;
            while (m_iSetI < m_BonusList.Count)
            {
                m_Cubes[m_BonusList[m_iSetI]].ShowBonusIconState02();
                ++m_iCubeAnimTotalCount;
                ++m_iSetI;
            }
        }

        public void StartExplore()
        {
            CheckNormalGameWin();
        }

        /// <summary>
        /// Begins the three inner-ring stages (State01, State02, State03); each stage starts once
        /// the cubes of the previous one have all reported back.
        /// </summary>
        public void StartRotateOutside(bool isNextBoom)
        {


            m_isNextBoom = isNextBoom;

            m_SoundMgr.PlaySound(6);
            StartInSideRotatingState01();
        }


        /// <summary>
        /// Called from NG_CubeBoomRoundOver with the counts set by CheckNormalGameWin. The sound is
        /// chosen before any count is lowered, and all five helpers run their first round together.
        /// </summary>
        public void StartCoverCube()
        {

            if (isCoverLastTime())
            {
                m_SoundMgr.PlaySound(5);
            }
            else
            {
                m_SoundMgr.PlaySound(4);
            }

            StartCoverCube01();
            StartCoverCube02();
            StartCoverCube03();
            StartCoverCube04();
            StartCoverCube05();
        }

        /// <summary>
        /// _CubeGrid must have 25 entries; each slot's cube gets its own effect from EffectMgr and
        /// its grid value.
        /// </summary>
        private void BoomTopPannel( int[] _CubeGrid)
        {
            m_iSetI = 0;
            while (m_iSetI < m_Cubes.Length)
            {
                m_Cubes[m_iSetI].SpinToBoom(m_fCubeHeight, 5, EffectMgr.GetIndexEffect(m_iSetI), _CubeGrid[m_iSetI]);
                ++m_iCubeAnimTotalCount;
                ++m_iSetI;
            }
        }


        /// <summary>
        /// Runs after every boom reported and the counters were reset, so the total here ends at
        /// 25.
        /// </summary>
        private void TopPannelRaise()
        {
            m_iSetI = 0;
            while (m_iSetI < m_Cubes.Length)
            {
                m_Cubes[m_iSetI].TopPanelRaise(CoverMoveTime,0);
                ++m_iCubeAnimTotalCount;
                ++m_iSetI;
            }
        }

        /// <summary>
        /// Fires four waves, one position of each outer group per wave. The waves run from each
        /// group's last slot (3, 7, 11, 15) down to its first (0, 4, 8, 12).
        /// </summary>
        private void OutSideCircle()
        {

            if (m_iTimer == m_iRotateSpaceTime)
            {
                m_Cubes[15].StartRotate(SlotTime);
                m_Cubes[3].StartRotate(SlotTime);
                m_Cubes[7].StartRotate(SlotTime);
                m_Cubes[11].StartRotate(SlotTime);
            }
            else if (m_iTimer == m_iRotateSpaceTime * 2)
            {
                m_Cubes[2].StartRotate(SlotTime);
                m_Cubes[6].StartRotate(SlotTime);
                m_Cubes[10].StartRotate(SlotTime);
                m_Cubes[14].StartRotate(SlotTime);

            }
            else if (m_iTimer == m_iRotateSpaceTime * 3)
            {
                m_Cubes[1].StartRotate(SlotTime);
                m_Cubes[5].StartRotate(SlotTime);
                m_Cubes[9].StartRotate(SlotTime);
                m_Cubes[13].StartRotate(SlotTime);
            }
            else if (m_iTimer == m_iRotateSpaceTime * 4)
            {
                m_Cubes[0].StartRotate(SlotTime);
                m_Cubes[4].StartRotate(SlotTime);
                m_Cubes[8].StartRotate(SlotTime);
                m_Cubes[12].StartRotate(SlotTime);
            }
        }

        /// <summary>
        /// Starts the nine inner slots in waves of two, two, two and three. With the 16 outer
        /// cubes, all 25 rotate, which is why NG_CubeSlotOver ends at a count of 25.
        /// </summary>
        private void InSideCircle()
        {

            if (m_iTimer == m_iRotateSpaceTime)
            {
                m_Cubes[16].StartRotate(SlotTime);
                m_Cubes[17].StartRotate(SlotTime);
            }
            else if (m_iTimer == m_iRotateSpaceTime * 2)
            {
                m_Cubes[18].StartRotate(SlotTime);
                m_Cubes[23].StartRotate(SlotTime);
            }
            else if (m_iTimer == m_iRotateSpaceTime * 3)
            {
                m_Cubes[24].StartRotate(SlotTime);
                m_Cubes[19].StartRotate(SlotTime);
            }
            else if (m_iTimer == m_iRotateSpaceTime * 4)
            {
                m_Cubes[22].StartRotate(SlotTime);
                m_Cubes[21].StartRotate(SlotTime);
                m_Cubes[20].StartRotate(SlotTime);
            }
        }

        /// <summary>
        /// Explodes explored cubes, reorders each outer group so unexploded cubes come first, and
        /// fills m_CoverList_Move for the cover phase that follows.
        /// </summary>
        private void CheckNormalGameWin()
        {
            m_iSetI = 0;
            while (m_iSetI < 5)
            {
                m_iSetJ = 0;
                while (m_iSetJ < 2)
                {
                    m_CoverList_Move[m_iSetI, m_iSetJ] = 0;
                    ++m_iSetJ;
                }

                ++m_iSetI;
            }

            m_iSetI = 0;
            m_iSetJ = 0;
            m_iSetK = 0;
            while (m_iSetK < 16)
            {
                m_iSetI = 0;
                m_iSetJ = 0;

                m_iSetM = m_iSetK;
                while (m_iSetM < m_iSetK + 4)
                {
                    // Clears tempUnit[m - k] just before slot m is examined. The packing index j
                    // never exceeds m - k, so no entry is cleared after it has been filled in this
                    // group.
                    if (m_iSetK == 0)
                    {
                        tempUnit[m_iSetM] = null;
                    }
                    else if (m_iSetK == 4)
                    {
                        tempUnit[m_iSetM - 4] = null;
                    }
                    else if (m_iSetK == 8)
                    {
                        tempUnit[m_iSetM - 8] = null;
                    }
                    else if (m_iSetK == 12)
                    {
                        tempUnit[m_iSetM - 12] = null;
                    }

                    // Builds a 4-bit mask with the group's first slot as the highest bit; for
                    // example, explored slots k and k+2 give 1010, which is 10.
                    m_iSetI = m_iSetI << 1;
                    if (m_bIsExplored[m_iSetM])
                    {
                        ++m_iSetI;
                        // The height rises by 0.001 per position in the group; for example, slot 6
                        // gets 0.103 + 2 * 0.001 = 0.105.
                        m_Cubes[m_iSetM].StartBoom(m_fCubeHeight + (float)(m_iSetM % 4) * 0.001f, WaitForBoomTime
                                ,EffectMgr.GetIndexEffect(m_iSetM),EffectMgr.GetIndexFrame(m_iSetM) );
                        ++m_iCubeAnimTotalCount;
                    }
                    else
                    {
                        // Unexploded cubes are packed to the front of the group in their existing
                        // order.
                        m_Cubes[m_iSetM].SetPosState(2);
                        tempUnit[m_iSetJ] = m_Cubes[m_iSetM];
                        ++m_iSetJ;

                    }

                    ++m_iSetM;
                }

                m_CoverList_Move[m_iSetK / 4, 0] = m_iSetI;
                // Converts the mask into the number of cover rounds for this group; mask 10 gives
                // 4.
                m_CoverList_Move[m_iSetK / 4, 1] = GetMoveCount(m_iSetI);

                // Exploded cubes are appended after the unexploded ones. For example, mask 0101 on
                // slots 0-3 gives the order 0, 2, 1, 3; with mask 0, tempUnit already holds all
                // four in order.
                if (m_iSetI > 0)
                {
                    m_iSetI = m_iSetK;
                    while (m_iSetI < m_iSetK + 4)
                    {
                        if (m_bIsExplored[m_iSetI])
                        {
                            tempUnit[m_iSetJ] = m_Cubes[m_iSetI];
                            ++m_iSetJ;
                        }

                        ++m_iSetI;
                    }
                }

                // Writes the new order back and gives each cube the rest position and next icon of
                // the slot it now occupies.
                m_iSetI = m_iSetK;
                while (m_iSetI < m_iSetK + 4)
                {
                    m_Cubes[m_iSetI] = tempUnit[m_iSetI - m_iSetK];
                    m_vSetPosOut = m_InitPos[m_iSetI];
                    m_Cubes[m_iSetI].SetInitPos(m_vSetPosOut);
                    m_Cubes[m_iSetI].SetNextIcon(m_iCubeGridNext[m_iSetI]);
                    ++m_iSetI;

                }

                m_iSetK += 4;

            }
            // Inner slots 16-24 keep their order; exploded ones boom at the base height, and only
            // they get their next icon here.
            m_iSetI = 0;
            m_iSetJ = 16;
            while (m_iSetJ < 25)
            {
                if (m_bIsExplored[m_iSetJ])
                {
                    m_Cubes[m_iSetJ].StartBoom(m_fCubeHeight, WaitForBoomTime
                            , EffectMgr.GetIndexEffect(m_iSetJ), EffectMgr.GetIndexFrame(m_iSetJ));
                    m_Cubes[m_iSetJ].SetNextIcon(m_iCubeGridNext[m_iSetJ]);
                    ++m_iCubeAnimTotalCount;
                    ++m_iSetI;
                }

                // Rewritten on every pass, so after the loop it holds the count of exploded inner
                // cubes; StartCoverCube05 only checks whether it is above zero.
                m_CoverList_Move[4, 1] = m_iSetI;
                ++m_iSetJ;
            }
            MatChanger.StartDark_mat1();
        }

        /// <summary>
        /// Lookup from a 4-bit mask to a round count; inputs outside 0-15 return 0. For example, 15
        /// gives 7, 8 gives 2 and 1 gives 1.
        /// </summary>
        private int GetMoveCount(int _Num)
        {
            m_iSetN = 0;
            if (_Num == 15)
            {
                m_iSetN = 7;
            }
            else if (_Num == 14)
            {
                m_iSetN = 6;
            }
            else if (_Num == 13)
            {
                m_iSetN = 5;
            }
            else if (_Num == 12)
            {
                m_iSetN = 4;
            }
            else if (_Num == 11)
            {
                m_iSetN = 5;
            }
            else if (_Num == 10)
            {
                m_iSetN = 4;
            }
            else if (_Num == 9)
            {
                m_iSetN = 3;
            }
            else if (_Num == 8)
            {
                m_iSetN = 2;
            }
            else if (_Num == 7)
            {
                m_iSetN = 5;
            }
            else if (_Num == 6)
            {
                m_iSetN = 4;
            }
            else if (_Num == 5)
            {
                m_iSetN = 3;
            }
            else if (_Num == 4)
            {
                m_iSetN = 2;
            }
            else if (_Num == 3)
            {
                m_iSetN = 3;
            }
            else if (_Num == 2)
            {
                m_iSetN = 2;
            }
            else if (_Num == 1)
            {
                m_iSetN = 1;
            }
            else if (_Num == 0)
            {
                m_iSetN = 0;
            }


            return m_iSetN;
        }

        /// <summary>
        /// Each outer row adds 1 when its round count is 0 and 10 otherwise, so the sum stays at or
        /// below 4 only when all four rows are 0. For example, {0,0,0,0} gives 4 and returns true,
        /// while {0,2,0,0} gives 13 and returns false; row 4 is not checked.
        /// </summary>
        private bool isCoverLastTime()
        {
            m_iTemp = 0;

            m_iSetIndex = 0;
            while (m_iSetIndex < 4)
            {
                if (m_CoverList_Move[m_iSetIndex, 1] == 0)
                {
                    m_iTemp++;
                }
                else
                {
                    m_iTemp += 10;
                }
                ++m_iSetIndex;
            }


            if (m_iTemp <= 4)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Runs one cover round on slots 0-3: moves the first 4 - n/2 slots, where n is the rounds
        /// left, then lowers n. With n = 4, successive calls move 2, 3, 3 and 4 cubes.
        /// </summary>
        private void StartCoverCube01()
        {
            if (m_CoverList_Move[0, 1] > 0)
            {
                m_iSetI = 0;
                while (m_iSetI < 4 - m_CoverList_Move[0, 1] / 2)
                {
                    m_Cubes[m_iSetI].StartCoverCube(CoverMoveTime);
                    ++m_iCubeAnimTotalCount;
                    ++m_iSetI;
                }

                m_CoverList_Move[0, 1]--;
            }
        }

        /// <summary>
        /// Same round logic as StartCoverCube01, for slots 4-7 and row 1.
        /// </summary>
        private void StartCoverCube02()
        {
            if (m_CoverList_Move[1, 1] > 0)
            {
                m_iSetJ = 0;
                while (m_iSetJ < 4 - m_CoverList_Move[1, 1] / 2)
                {
                    m_Cubes[m_iSetJ + 4].StartCoverCube(CoverMoveTime);
                    ++m_iCubeAnimTotalCount;
                    ++m_iSetJ;
                }

                m_CoverList_Move[1, 1]--;
            }
        }

        /// <summary>
        /// Same round logic, for slots 8-11 and row 2.
        /// </summary>
        private void StartCoverCube03()
        {
            if (m_CoverList_Move[2, 1] > 0)
            {
                m_iSetK = 0;
                while (m_iSetK < 4 - m_CoverList_Move[2, 1] / 2)
                {
                    m_Cubes[m_iSetK + 8].StartCoverCube(CoverMoveTime);
                    ++m_iCubeAnimTotalCount;
                    ++m_iSetK;
                }

                m_CoverList_Move[2, 1]--;
            }
        }

        /// <summary>
        /// Same round logic, for slots 12-15 and row 3.
        /// </summary>
        private void StartCoverCube04()
        {
            if (m_CoverList_Move[3, 1] > 0)
            {
                m_iSetM = 0;
                while (m_iSetM < 4 - m_CoverList_Move[3, 1] / 2)
                {
                    m_Cubes[m_iSetM + 12].StartCoverCube(CoverMoveTime);
                    ++m_iCubeAnimTotalCount;
                    ++m_iSetM;
                }

                m_CoverList_Move[3, 1]--;

            }
        }

        /// <summary>
        /// All inner slots 16-24 move in one round whenever any inner cube exploded, and the count
        /// is zeroed rather than lowered.
        /// </summary>
        private void StartCoverCube05()
        {
            if (m_CoverList_Move[4, 1] > 0)
            {
                m_iSetN = 16;
                while (m_iSetN < 25)
                {
                    m_Cubes[m_iSetN].StartCoverCube(CoverMoveTime);
                    ++m_iCubeAnimTotalCount;
                    ++m_iSetN;
                }

                m_CoverList_Move[4, 1] = 0;
            }
        }

        /// <summary>
        /// Outer slots get their group's last slot position (3, 7, 11 or 15) with codes 1-4. Inner
        /// pairs get Vector3.zero with codes 51-54, where 16 and 23 share 54. The last argument is
        /// the slot number counted from 1, and slot 24 receives no call.
        /// </summary>
        private void SetGroupHeadPos()
        {
            m_iSetI = 0;
            while (m_iSetI < 25)
            {
                if (m_iSetI < 4 && m_iSetI >= 0)
                    m_Cubes[m_iSetI].SetHeadPos(m_Cubes[3].GetInitPos(), 1, m_iSetI + 1);
                else if (m_iSetI < 8 && m_iSetI >= 4)
                    m_Cubes[m_iSetI].SetHeadPos(m_Cubes[7].GetInitPos(), 2, m_iSetI + 1);
                else if (m_iSetI < 12 && m_iSetI >= 8)
                    m_Cubes[m_iSetI].SetHeadPos(m_Cubes[11].GetInitPos(), 3, m_iSetI + 1);
                else if (m_iSetI < 16 && m_iSetI >= 12)
                    m_Cubes[m_iSetI].SetHeadPos(m_Cubes[15].GetInitPos(), 4, m_iSetI + 1);
                else if (m_iSetI < 19 && m_iSetI >= 17)
                    m_Cubes[m_iSetI].SetHeadPos(Vector3.zero, 51, m_iSetI + 1);
                else if (m_iSetI < 21 && m_iSetI >= 19)
                    m_Cubes[m_iSetI].SetHeadPos(Vector3.zero, 52, m_iSetI + 1);
                else if (m_iSetI < 23 && m_iSetI >= 21)
                    m_Cubes[m_iSetI].SetHeadPos(Vector3.zero, 53, m_iSetI + 1);
                else if (m_iSetI == 16 || m_iSetI == 23)
                    m_Cubes[m_iSetI].SetHeadPos(Vector3.zero, 54, m_iSetI + 1);
                ++m_iSetI;
            }
        }

        /// <summary>
        /// Reads TargetIcon slot by slot after any reordering; each value is narrowed to a byte.
        /// </summary>
        public byte[] GetGridMap()
        {
            byte[] b = new byte[25];
            m_iSetI = 0;
            while (m_iSetI < 25)
            {
                b[m_iSetI] = (byte)m_Cubes[m_iSetI].TargetIcon;
                ++m_iSetI;
            }

            return b;
        }

        private void StartInSideRotatingState01()
        {
            // Counts 1, 2, 3, then wraps to 0 on the fourth call.
            ++m_iInPanelRotateCount;
            if (m_iInPanelRotateCount == 4)
                m_iInPanelRotateCount -= 4;


            // The inner parent and its cubes start with the same duration.
            m_CubeSide[1].StartRotateState01(m_fCubeHeight + 0.017f, InSideFlyUpTime);

            m_iSetI = 16;
            while (m_iSetI < 24)
            {
                // The first argument alternates: even slots 16-22 get 2, odd slots 17-23 get 1,
                // and slot 24 is not moved.
                if (m_iSetI == 16)
                {
                    m_Cubes[m_iSetI].SetMove01(m_iSetI - 14, m_fCubeInterval, InSideFlyUpTime);
                }
                else if (m_iSetI < 19 && m_iSetI >= 17)
                {
                    m_Cubes[m_iSetI].SetMove01(m_iSetI - 16, m_fCubeInterval, InSideFlyUpTime);
                }
                else if (m_iSetI < 21 && m_iSetI >= 19)
                {
                    m_Cubes[m_iSetI].SetMove01(m_iSetI - 18, m_fCubeInterval, InSideFlyUpTime);
                }
                else if (m_iSetI < 23 && m_iSetI >= 21)
                {
                    m_Cubes[m_iSetI].SetMove01(m_iSetI - 20, m_fCubeInterval, InSideFlyUpTime);
                }
                else if (m_iSetI == 23)
                {
                    m_Cubes[m_iSetI].SetMove01(m_iSetI - 22, m_fCubeInterval, InSideFlyUpTime);
                }


                ++m_iCubeAnimTotalCount;
                ++m_iSetI;
            }
        }

        /// <summary>
        /// Started from NG_CubeOutwardOver once every counted move has reported.
        /// </summary>
        private void StartInSideRotatingState02()
        {
            m_iSetI = 16;
            while (m_iSetI < 24)
            {
                m_Cubes[m_iSetI].SetMove02(InSideTurn90Time);
                ++m_iCubeAnimTotalCount;
                ++m_iSetI;
            }
        }

        /// <summary>
        /// Started from NG_CubeCounterclockwiseOver; the parent and the eight cubes share
        /// InSideFlyDownTime.
        /// </summary>
        private void StartInSideRotatingState03()
        {
            m_CubeSide[1].StartRotateState03(m_fCubeHeight + 0.017f, InSideFlyDownTime);

            m_iSetI = 16;
            while (m_iSetI < 24)
            {
                m_Cubes[m_iSetI].SetMove03(InSideFlyDownTime);
                ++m_iCubeAnimTotalCount;
                ++m_iSetI;
            }
        }

        /// <summary>
        /// Shifts slot contents by two: new slots 16-21 take old 18-23, and new 22-23 take old
        /// 16-17, so the cube from slot 16 ends in slot 22. m_InitPos takes each moved cube's own
        /// position, and slot 24 is untouched.
        /// </summary>
        private void ResetInSideList()
        {
            m_iSetI = 16;
            while (m_iSetI < 18)
            {
                tempUnit[m_iSetI - 16] = m_Cubes[m_iSetI];
                ++m_iSetI;
            }

            m_iSetI = 16;
            while (m_iSetI < 24)
            {
                if (m_iSetI < 22)
                {
                    m_Cubes[m_iSetI] = m_Cubes[m_iSetI + 2];
                }
                else
                {
                    m_Cubes[m_iSetI] = tempUnit[m_iSetI - 22];
                }

                m_InitPos[m_iSetI] = m_Cubes[m_iSetI].GetInitPos();
                ++m_iSetI;

            }
        }

        // StateList

        private void AnimStateOver(string _state)
        {
            // Every report is counted first, whatever its state string.
            ++m_iCubeAnimCount;
            if (_state == "NG_TopPanelBoomOver")
            {
                // Both counters reset so that the raise phase counts from zero.
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_iCubeAnimTotalCount = 0;

                    TopPannelRaise();
                }
            }
            else if (_state == "NG_TopPanelRaiseOver")
            {
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_iCubeAnimTotalCount = 0;

                    StartSlot();
                }
            }
            else if (_state == "NG_CubeSlotOver")
            {
                // Compared with a fixed 25 rather than the total, one report per cube; reports 5,
                // 12 and 18 only add sounds.
                if (m_iCubeAnimCount == 25)
                {
                    m_SoundMgr.PlaySound(30);
                    m_iCubeAnimCount = 0;
                    m_iTimer = 0;
                    m_eAnimState = eAnimState.SlotOverDelay;
                }
                else if (m_iCubeAnimCount == 5)
                {
                    m_SoundMgr.PlaySound(29);
                }
                else if (m_iCubeAnimCount == 12)
                {
                    m_SoundMgr.PlaySound(29);
                }
                else if (m_iCubeAnimCount == 18)
                {
                    m_SoundMgr.PlaySound(29);
                }

            }
            else if (_state == "NG_CubeBoomEffectPlay")
            {
                // Only the count resets; the total stays, so a later phase compared against it,
                // such as NG_CubeBoomRoundOver, needs as many reports again.
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    MatChanger.StartDark_mat2();
                    if (m_CallBack != null)
                        m_CallBack("ShowCombo");

                }
            }
            else if (_state == "NG_CubeBoomRoundOver")
            {
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_iCubeAnimTotalCount = 0;

                    m_iTimer = 0;
                    StartCoverCube();
                }
            }
            else if (_state == "NG_CubePlayBumpSound")
            {
                // Also keeps the total, so the sound plays once per full set of reports.
                if(m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_SoundMgr.PlaySound(5);
                }
            }
            else if (_state == "NG_CubeThisMoveOver")
            {
                // After each cover round, rows with rounds left start the next one. Rows already
                // at 0 put their head slot (3, 7, 11, 15) back to state 0 and are counted in
                // m_iTemp.
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_iCubeAnimTotalCount = 0;

                    m_iTemp = 0;
                    if (m_CoverList_Move[0, 1] > 0)
                    {
                        StartCoverCube01();
                    }
                    else
                    {
                        m_Cubes[3].SetPosState(0);
                        ++m_iTemp;
                    }

                    if (m_CoverList_Move[1, 1] > 0)
                    {
                        StartCoverCube02();
                    }
                    else
                    {
                        m_Cubes[7].SetPosState(0);
                        ++m_iTemp;
                    }

                    if (m_CoverList_Move[2, 1] > 0)
                    {
                        StartCoverCube03();
                    }
                    else
                    {
                        m_Cubes[11].SetPosState(0);
                        ++m_iTemp;
                    }

                    if (m_CoverList_Move[3, 1] > 0)
                    {
                        StartCoverCube04();
                    }
                    else
                    {
                        m_Cubes[15].SetPosState(0);
                        ++m_iTemp;
                    }

                    // m_iTemp is 4 only when no outer row started a round, which ends covering.
                    // Otherwise isCoverLastTime, run after the counts were lowered, picks the
                    // sound for the round just begun.
                    if (m_iTemp == 4)
                    {
                        m_eAnimState = eAnimState.CoverOverDelay;
                    }
                    else if (isCoverLastTime())
                    {
                        m_SoundMgr.PlaySound(5);
                    }
                    else
                    {
                        m_SoundMgr.PlaySound(4);
                    }
                }
            }
            else if (_state == "NG_CubeOutwardOver")
            {
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_iCubeAnimTotalCount = 0;

                    StartInSideRotatingState02();
                }
            }
            else if (_state == "NG_CubeCounterclockwiseOver")
            {
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_iCubeAnimTotalCount = 0;

                    m_SoundMgr.PlaySound(27);
                    StartInSideRotatingState03();

                }
            }
            else if (_state == "NG_CubeInwardOver")
            {
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_iCubeAnimTotalCount = 0;

                    // Runs before the callback, so slots already match the new layout when the
                    // next phase reads them.
                    ResetInSideList();

                    if (m_isNextBoom)
                    {
                        m_eAnimState = eAnimState.InSideRotOverDelay;
                    }
                    else
                    {
                        if (m_CallBack != null)
                            m_CallBack("NG_ReadyToBoom");
                    }


                }
            }
            else if (_state == "NG_ReadyPlayBonusLOGOAnim")
            {
                // Both counters reset before the callback so that the following bonus stage counts
                // from zero.
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_iCubeAnimTotalCount = 0;
                    if (m_CallBack != null)
                        m_CallBack("ReadyPlayBonusLOGOAnim");
                }
            }
            else if (_state == "NG_ReadyPlayIntoBonusAnim")
            {
                if (m_iCubeAnimCount == m_iCubeAnimTotalCount)
                {
                    m_iCubeAnimCount = 0;
                    m_iCubeAnimTotalCount = 0;

                    IntoBonusMgr.StartIntoBonus_Anim();
                }
            }
        }


    }
}
