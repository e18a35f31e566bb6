/*
 * Moves the FuGod figure around a 44-cell board one cell at a time toward a target, and sets up
 * each cell's display. Awake builds one MapUnit per m_GridMap entry under Map/Number_NN and
 * records that cell's position in m_TragetPos. SetTarget converts the incoming target to a cell
 * index, picks the first step and starts Update. Update lerps the figure over 7 frames per cell
 * and uses CheckNext to follow the loop and its two branches. On arrival the target cell is hidden
 * and FuGod shows the win; ItemReload restores the cell at the first step of the next walk.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game61
{
    public class MapMgr : MonoBehaviour
    {
        /// <summary>
        /// Cell codes: values from 1 to 99 on the board are multipliers shown as numbers, and 100
        /// and above are item cells.
        /// </summary>
        public enum enuItem
        {
            bet = 1 ,
            change = 100,
            life = 103,
            money = 105,
            year = 110,
            month = 115,
            day = 120
        }
        /// <summary>
        /// noRoad and roadStop are the codes of cells 12 and 27, which CheckNext treats as branch
        /// points.
        /// </summary>
        public enum enuWalk
        {
            noRoad = -1,
            roadStop = -2,
            left = 0,
            right = 180
        }

        /// <summary>
        /// Display for one cell: a MapBase number for multiplier cells or a sprite for every other
        /// cell, plus the parent widget used to hide the whole cell.
        /// </summary>
        public class MapUnit
        {
            MapBase m_Base;
            UISprite m_Item;
            UIWidget m_Root;

            int m_iBase = 1;

            public MapUnit(GameObject obj, int type)
            {
                m_Root = obj.GetComponentInParent<UIWidget>() ;

                // Multiplier cells keep their multiplier in m_iBase. Sprite cells set it to -1, so
                // SetBase does nothing for them.
                if (type > 0 && type < (int)MapMgr.enuItem.change)
                {
                    m_Base = obj.GetComponent<MapBase>();
                    m_iBase = type;
                    SetBase(m_iBase);
                }
                else
                {
                    m_Item = obj.GetComponent<UISprite>();
                    if (type == (int)MapMgr.enuWalk.noRoad)
                    {
                        m_Item.spriteName = "roadsign_02";
                    }
                    else if (type == (int)MapMgr.enuWalk.roadStop)
                    {
                        m_Item.spriteName = "roadsign_01";
                    }

                    else if (type == (int)enuItem.change)
                    {
                        m_Item.spriteName = "icon_S6";
                    }
                    else if (type == (int)enuItem.life)
                    {
                        m_Item.spriteName = "icon_S5";
                    }
                    else if (type == (int)enuItem.money)
                    {
                        m_Item.spriteName = "icon_S4";
                    }
                    else if (type == (int)enuItem.year)
                    {
                        m_Item.spriteName = "icon_S3";
                    }
                    else if (type == (int)enuItem.month)
                    {
                        m_Item.spriteName = "icon_S2";
                    }
                    else if (type == (int)enuItem.day)
                    {
                        m_Item.spriteName = "icon_S1";
                    }

                    else if (type == 0)
                    {
                        m_Item.spriteName = "99999999";
                    }

                    m_Item.MakePixelPerfect();
                    // A 0 cell is the start cell, and its sprite stays transparent.
                    m_Item.alpha = (type == 0 ? 0 : 1);

                    m_iBase = (int)(MapMgr.enuWalk.noRoad);
                }
            }

            /// <summary>
            /// Shows bet times the cell multiplier; for example, 3 with bet 10 shows 30.
            /// </summary>
            public void SetBase(int bet)
            {
                if (m_iBase > 0)
                {
                    m_Base.SetNum(bet * m_iBase);
                }
            }

            public void SetAlpha(float a)
            {
                m_Root.alpha = a;
            }
        }

        public GameObject m_BasePfb;
        public GameObject m_ItemPfb;
        public FuGod m_FuGod;

        public ItemReload m_ItemReload;

        private List<MapUnit> m_MapUnitList = new List<MapUnit>();

        /// <summary>
        /// Frames per cell step; Update compares it with the integer timer.
        /// </summary>
        readonly float m_fTick = 7;

        /// <summary>
        /// Board layout by cell index: 0 to 35 form the main loop, 36 to 39 a branch from 12 that
        /// rejoins at 25, and 40 to 43 a branch from 27 that rejoins at 4, matching CheckNext.
        /// </summary>
        static public int[] m_GridMap =
            {
                0, 5, 103, 1, 100, 2, 105, 2, 100, 10, 105, 3, -1, 100, 3, 1, 110, 1, 5,
                1, 103, 100, 1, 10, 3, 6, 100, (int)enuWalk.roadStop, 10, 2, 1, 3, 105, 1, 100, 8, 30,
                25, 20, 115, 110, 20, 15, 120
            };

        /// <summary>
        /// Static and filled in Awake; index-aligned with m_GridMap and m_MapUnitList.
        /// </summary>
        static public List<Vector3> m_TragetPos = new List<Vector3>();

        [HideInInspector]
        public bool m_bIsPlay = false;
        int m_iTimer = 0;

        Vector3 m_NowPos = Vector3.zero;

        int m_iNow;
        int m_iTarget = -1;
        int m_iNext = -1;
        int m_iBet;

        int m_iStepCount = 0;

        /// <summary>
        /// Cell reached by the previous walk. The first step of the next walk hands it to
        /// ItemReload, which calls ItemReloadEnd to show it again.
        /// </summary>
        int m_iReloadTarget = -1;

        private void Awake()
        {
            for (int i = 0; i < m_GridMap.Length; i++)
            {
                GameObject t_Number;

                if (m_GridMap[i] > 0 && m_GridMap[i] < (int)MapMgr.enuItem.change)
                {
                    t_Number = NGUITools.AddChild(transform.Find("Map/Number_" + i.ToString("00")).gameObject, m_BasePfb);
                }
                else
                {
                    t_Number = NGUITools.AddChild(transform.Find("Map/Number_" + i.ToString("00")).gameObject, m_ItemPfb);
                }

                m_TragetPos.Add(transform.Find("Map/Number_" + i.ToString("00")).localPosition);

                m_MapUnitList.Add(new MapUnit(t_Number, m_GridMap[i]));
            }

            m_ItemReload.onReloadEnd = ItemReloadEnd;
        }

        Vector3[] m_Direction = { new Vector3(0, 0, 0), new Vector3(0, 180, 0) };

        void Update()
        {
            if (m_bIsPlay)
            {
                m_iTimer++;

                // Interpolates from the last cell to the next one; at m_iTimer 7 the factor
                // reaches 1.
                m_FuGod.SetPos(Vector3.Lerp(m_NowPos , m_TragetPos[m_iNext] , (float)m_iTimer / m_fTick));

                if (m_iTimer == m_fTick)
                {
                    m_iStepCount++;

                    // Runs once per walk, on the first completed step, and only for a cell index
                    // above 0.
                    if(m_iStepCount == 1 && m_iReloadTarget > 0)
                    {
                        m_ItemReload.Play(m_iReloadTarget, m_iBet);
                    }

                    m_NowPos = m_TragetPos[m_iNext];
                    m_FuGod.SetPos(m_NowPos);

                    // The current index is recovered as the first cell whose stored position
                    // equals the one just reached.
                    m_iNow = m_TragetPos.FindIndex(a => a.Equals(m_NowPos));

                    // Called without a dice value, so at 12 and 27 only the target index decides
                    // the branch.
                    CheckNext();

                    m_iTimer = 0;

                    if (m_iNow == m_iTarget)
                    {
                        m_iReloadTarget = m_iTarget;
                        m_FuGod.ShowWin();

                        // Cells 12 and 27 stay visible.
                        if (m_iTarget != 12 && m_iTarget != 27)
                        {
                            m_MapUnitList[m_iTarget].SetAlpha(0);
                        }

                        m_bIsPlay = false;
                    }
                }
            }
        }

        private void CheckNext(int dice = -1)
        {
            // At 12 the walk continues to 13 when the target is below 36 and either the dice value
            // is under 5 (the default -1 counts) or the target is exactly dice cells ahead;
            // otherwise it turns into 36. For example, a target of 38 from cell 12 goes to 36.
            // Cell 27 works the same way with 28 and 40.
            if(m_iNow == 12)
            {
                if(m_iTarget < 36 && (dice < 5 || m_iTarget == m_iNow + dice))
                {
                    m_iNext = m_iNow + 1;
                }
                else
                {
                    m_iNext = 36;
                }
            }
            else if (m_iNow == 27)
            {
                if (m_iTarget < 40 && (dice < 5 || m_iTarget == m_iNow + dice))
                {
                    m_iNext = m_iNow + 1;
                }
                else
                {
                    m_iNext = 40;
                }
            }
            else if (m_iNow == 35)
            {
                // The ends of the loop and branches wrap: 35 goes to 0, 39 back to 25, and 43 back
                // to 4.
                m_iNext = 0;
            }
            else if (m_iNow == 39)
            {
                m_iNext = 25;
            }
            else if (m_iNow == 43)
            {
                m_iNext = 4;
            }
            else
            {
                m_iNext = m_iNow + 1;
            }

            // The figure turns only when the next cell is 1 or 5 (rotation 0) or 17 or 36
            // (rotation 180); otherwise it keeps its last facing.
            if (m_iNext == 1 || m_iNext == 5)
            {
                m_FuGod.SetDirection(m_Direction[0]);
            }
            else if(m_iNext == 17 || m_iNext == 36)
            {
                m_FuGod.SetDirection(m_Direction[1]);
            }
        }

        private void ItemReloadEnd(int index)
        {
            m_MapUnitList[index].SetAlpha(1);
        }

        public void SetTarget(int target, int dice)
        {
            // Ignored while a cell is still reloading.
            if (m_ItemReload.m_bIsPlay)
                return;

            // Incoming values above 100 are shifted into branch indices: 101 to 104 map to 36 to
            // 39, and 201 to 204 map to 40 to 43. All other values are used as they are.
            if (target > 100 && target <= 200)
            {
                m_iTarget = target - 65;
            }
            else if (target > 200)
            {
                m_iTarget = target - 161;
            }
            else
            {
                m_iTarget = target;
            }

            // The first step is picked with the dice value; later steps in Update pass none.
            CheckNext(dice);

            m_bIsPlay = true;

            m_iTimer = 0;

            // FuGod gets the raw cell code of the target and the bet before the walk begins.
            m_FuGod.SetWin(m_GridMap[m_iTarget] , m_iBet);

            m_iStepCount = 0;
        }
        
        public void ResetWin()
        {
            m_FuGod.ResetWin();
        }

        /// <summary>
        /// Puts the figure back on cell 0 facing rotation 0 and clears any pending reload.
        /// </summary>
        public void Reset()
        {
            m_iNow = 0;
            m_iTarget = -1;
            m_bIsPlay = false;
            m_iTimer = 0;
            m_NowPos = m_TragetPos[m_iNow];
            m_FuGod.SetPos(m_NowPos);
            m_iReloadTarget = -1;
            m_FuGod.SetDirection(m_Direction[0]);
            m_FuGod.Reset();
            m_ItemReload.Reset();
        }

        /// <summary>
        /// Shows every cell again and redraws multiplier cells for the new bet, then resets the
        /// walk; Reset reads m_TragetPos, so this needs Awake to have run.
        /// </summary>
        public void Init(int bet)
        {
            m_iBet = bet;
            for (int i = 0; i < m_GridMap.Length; i++)
            {
                m_MapUnitList[i].SetAlpha(1);
                if (m_GridMap[i] > 0 && m_GridMap[i] < (int)MapMgr.enuItem.change)
                {
                    m_MapUnitList[i].SetBase(bet);
                }
            }
            Reset();
        }

        public bool IsItemWinPlay()
        {
            return m_FuGod.m_ItemWin.m_bIsPlayAni;
        }
    }
}
