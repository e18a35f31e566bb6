/*
 * Animates one vertical slot reel. Init builds a column of units, SetUnitIcon or SetBarData supply
 * the targets, and an owner calls tick every frame, which ticks each unit and then advances a step
 * machine: setRun moves Idle to Run, setStop moves Run to ReadyToStop, and the bar itself goes on
 * to Stop, Shock and back to Idle. Scrolling is one float head offset that fixPositioning turns
 * into unit positions, and units are recycled by moving the last list entry to the front. m_BarEnd
 * reports "BarSlotStop" when the reel reaches its rest line and "BarSlotEnd" once the shake has
 * died out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game67
{
    public class SlotBar : MonoBehaviour
    {
        /// <summary>
        /// Run is entered only from Idle by setRun, and ReadyToStop only from Run by setStop; the
        /// bar moves itself on to Stop, Shock and finally Idle inside tick.
        /// </summary>
        public enum enuStep
        {
            Idle,
            Run,
            ReadyToStop,
            Stop,
            Shock
        }

        /// <summary>
        /// Receives the tags "BarSlotStop" and "BarSlotEnd"; SlotMgr registers its onBarStop here.
        /// </summary>
        public delegate void m_delegate(string _state);
        public m_delegate m_BarEnd;			// 図柄停止完了処理
        public enuStep m_eStep;		// 状態遷移用

        public GameObject m_prefabsSlotUnit;
        /// <summary>
        /// Top scroll speed in local units per tick; m_fSpeedUp multiplies the speed on each Run
        /// tick until it passes this cap.
        /// </summary>
        public float m_fRunSpeed = 90;
        public float m_fSpeedUp = 1.5f; //何倍速くするか
        /// <summary>
        /// Damping factor applied to the speed on each Shock tick; the shake ends once the speed
        /// falls below 1.
        /// </summary>
        public float m_fShockStopSpeed = 0.7f;
        /// <summary>
        /// Phase step in radians added per Shock tick; the shake amplitude comes from the decaying
        /// speed, not from this value.
        /// </summary>
        public float m_fShcokPower = 0.8f;	// 停止時震えの大きさ
        /// <summary>
        /// Vertical pitch between neighbouring units, set by Init.
        /// </summary>
        int m_iHeight;
        public int m_UnitDepth;

        public List<SlotUnit> m_listSlotUnit = new List<SlotUnit>();
        /// <summary>
        /// Starts at 1 in setRun and grows geometrically in Run; the same value keeps driving
        /// ReadyToStop and Stop, then decays in Shock.
        /// </summary>
        float m_fCurrentSpeed = 1;
        /// <summary>
        /// Scroll offset of the column: 0 centres unit 1 on the bar's origin, while -(m_iHeight /
        /// 2) puts the gap between units 0 and 1 there.
        /// </summary>
        float m_fCurrentHead;
        float m_fStopDegree;
        Vector3 m_v3FixPos = Vector3.zero;
        public WiggleAnim m_WiggleAnim;
        int m_BarID;
        bool m_isRespin;
        /// <summary>
        /// Index 1 is the centre icon and index 0 the icon above it; a non-zero index 0 means the
        /// bar rests between two icons. SetUnitIcon may overwrite index 0 in the caller's array.
        /// </summary>
        public int[] m_BarData;
        public bool m_isStopToTwo;
        bool m_isEnd;
        /// <summary>
        /// Number of target icons already fed in during ReadyToStop; it also picks which m_BarData
        /// entry changeIcon uses next.
        /// </summary>
        int m_iEndCount;
        /// <summary>
        /// Loop counters kept as fields and shared by several methods.
        /// </summary>
        int unit;
        int index_x;

        /// <summary>
        /// Creates _unitCount + 2 child units one pitch apart from y = _height downward, giving one
        /// spare above and below the visible ones. Example: height 100 and 2 units give y = 100, 0,
        /// -100, -200.
        /// </summary>
        public void Init(int _BarID, int _unitCount, int _height)
        {
            m_BarID = _BarID;
            m_iHeight = _height;

            for (index_x = 0; index_x < _unitCount + 2; ++index_x)
            {
                SlotUnit unit = NGUITools.AddChild(this.gameObject, m_prefabsSlotUnit).GetComponent<SlotUnit>();
                unit.Init(new Vector3(0, m_iHeight + m_iHeight * -index_x, 0), m_UnitDepth);
                unit.name = index_x.ToString();
                m_listSlotUnit.Add(unit);
            }
        }

        /// <summary>
        /// Returns 0 for a bar resting between two icons, so win checks against real icon numbers
        /// never match it; otherwise returns the centre target.
        /// </summary>
        public int GetIcon
        {
            get
            {
                if (m_isStopToTwo)
                {
                    return 0;
                }
                return m_BarData[1];
            }
        }

        /// <summary>
        /// Places the targets at once without spinning. A non-zero entry 0 rests the bar between
        /// units 0 and 1; a zero entry 0 is replaced in the caller's array by a random icon from 1
        /// to 12 and unit 1 is centred.
        /// </summary>
        public void SetUnitIcon(int[] _BarData)
        {
            m_BarData = _BarData;
            if (_BarData[0] > 0)
            {
                m_isStopToTwo = true;
                // Integer division: with m_iHeight 100 this is -50, so fixPositioning puts unit 0
                // at y 50 and unit 1 at y -50.
                m_fCurrentHead = -(m_iHeight / 2);
            }
            else
            {
                m_isStopToTwo = false;
                _BarData[0] = Random.Range(1, 13);
                m_fCurrentHead = 0;
            }

            fixPositioning();
            m_listSlotUnit[0].SetIcon(true, _BarData[0]);
            m_listSlotUnit[1].SetIcon(true, _BarData[1]);
        }

        /// <summary>
        /// Ignored unless Idle, so a second call during a spin leaves the motion alone. The
        /// between-icons flag is cleared here and set again by SetBarData before the stop.
        /// </summary>
        public void setRun(bool _isRespin)
        {
            if (m_eStep == enuStep.Idle)
            {
                m_isRespin = _isRespin;
                m_isStopToTwo = false;
                m_eStep = enuStep.Run;
                m_fCurrentSpeed = 1;
            }
        }

        /// <summary>
        /// Stores targets for the next stop without moving any unit; the icons appear later through
        /// changeIcon as ReadyToStop recycles units.
        /// </summary>
        public void SetBarData(int[] _BarData)
        {
            m_BarData = _BarData;
            if (_BarData[0] > 0)
            {
                m_isStopToTwo = true;

            }
            else
            {
                m_isStopToTwo = false;

            }

        }

        /// <summary>
        /// Ignored unless Run; resetting m_iEndCount makes the next recycled units take the targets
        /// from the start.
        /// </summary>
        public void setStop()
        {
            if (m_eStep == enuStep.Run)
            {
                m_iEndCount = 0;
                m_eStep = enuStep.ReadyToStop;
            }
        }

        /// <summary>
        /// Only the centre unit shows the win; a bar resting between icons shows nothing.
        /// </summary>
        public void ShowIconWin(bool _isShow, bool _isNG = false, bool _isMulti = false)
        {
            if (m_isStopToTwo)
            {
                return;
            }
            m_listSlotUnit[1].ShowWinAnim(_isShow, _isNG, _isMulti);
        }

        public void SetWildIconAlpha(float _alpha)
        {
            m_listSlotUnit[1].IconAlpha = _alpha;
        }

        /// <summary>
        /// Speed grows by m_fSpeedUp per tick: from 1 at 1.5 it is about 86 after 11 ticks and
        /// about 130 on the 12th, so it is capped at 90 there. Once capped it passes the cap again
        /// on each tick, so StartWiggleMoveAnim is called on every later Run tick.
        /// </summary>
        void updateRun()
        {
            m_fCurrentSpeed *= m_fSpeedUp;
            if (m_fCurrentSpeed > m_fRunSpeed)
            {
                m_WiggleAnim.StartWiggleMoveAnim(WiggleAnim.enumAnimState.MoveAnim_X, transform.localPosition.x, transform.localPosition.y);
                m_fCurrentSpeed = m_fRunSpeed;
            }
            m_fCurrentHead -= m_fCurrentSpeed;
            // When the head passes 0, one pitch is added back and the bottom unit moves to the top
            // with a random icon, so a fixed set of units scrolls endlessly. At most one unit is
            // recycled per tick.
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;
                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);
                changeIcon(0, false);
            }
            fixPositioning();

        }

        /// <summary>
        /// Same scroll at the current speed, but recycled units now take target icons; after as
        /// many recycles as m_BarData has entries, the blur is closed and the bar moves to Stop.
        /// </summary>
        void updateReadyToStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;
                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);
                changeIcon(0, true);
                if(m_iEndCount >= m_BarData.Length)
                {
                    for(index_x = 0;index_x< m_listSlotUnit.Count; index_x++)
                    {
                        m_listSlotUnit[index_x].CloseIconBlur();
                    }
                    m_eStep = enuStep.Stop;
                }
            }
            fixPositioning();
        }

        /// <summary>
        /// Scrolls on without recycling until the head reaches the rest line for the current
        /// layout, then reports the stop, ends the wiggle move and starts the shake from phase 0.
        /// </summary>
        void updateStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_isStopToTwo)
            {
                if (m_fCurrentHead <= -(m_iHeight / 2))
                {
                    CheckWiggle();
                    m_WiggleAnim.StopWiggleMoveAnim(0);
                    m_eStep = enuStep.Shock;
                    m_fStopDegree = 0;
                }
            }
            else
            {
                if (m_fCurrentHead <= 0)
                {
                    CheckWiggle();
                    m_WiggleAnim.StopWiggleMoveAnim(0);
                    m_eStep = enuStep.Shock;
                    m_fStopDegree = 0;
                }

            }
            fixPositioning();
        }

        /// <summary>
        /// Damped settle: each tick the speed is multiplied by m_fShockStopSpeed and the head is
        /// set to rest minus speed times cos(phase). Example: 90 at 0.7 gives -63 on the first
        /// tick, then a shrinking swing; after 13 ticks the speed is below 1, so the head snaps to
        /// rest, the bar goes Idle and "BarSlotEnd" is sent.
        /// </summary>
        void updateShock()
        {
            m_fCurrentSpeed *= m_fShockStopSpeed;
            if (m_fCurrentSpeed < 1)
            {
                if (m_isStopToTwo)
                {
                    m_fCurrentHead = -(m_iHeight / 2);
                }
                else
                {
                    m_fCurrentHead = 0;
                }

                fixPositioning();
                m_eStep = enuStep.Idle;
                if (m_BarEnd != null)
                {
                    m_BarEnd("BarSlotEnd");	// 処理完了を知らせる
                }
            }
            else
            {
                if (m_isStopToTwo)
                {
                    m_fCurrentHead = -(m_iHeight / 2) + -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
                }
                else
                {
                    m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
                }

                m_fStopDegree += m_fShcokPower;
                fixPositioning();
            }
        }

        /// <summary>
        /// Places unit i at y = head + height - i * height, with x and z kept at 0. Example: head 0
        /// and height 100 give 100, 0, -100; head -50 gives 50, -50, -150.
        /// </summary>
        void fixPositioning()
        {
            for (index_x = 0; index_x < m_listSlotUnit.Count; ++index_x)
            {
                m_v3FixPos.y = m_fCurrentHead + m_iHeight - index_x * m_iHeight;
                m_listSlotUnit[index_x]._Trans.localPosition = m_v3FixPos;
            }
        }

        /// <summary>
        /// In Run a recycled unit gets a random icon. In ReadyToStop it takes m_BarData[Count - 3 -
        /// m_iEndCount]; with 4 units and 2 entries that is entry 1 and then entry 0, which leaves
        /// entry 1 at list index 1 and entry 0 at index 0, the slots SetUnitIcon fills. A 0 entry
        /// falls back to a random icon.
        /// </summary>
        void changeIcon(int iUnitIndex, bool bEnd)
        {
            m_isEnd = bEnd;
            if (!m_isEnd)
            {
                m_listSlotUnit[iUnitIndex].SetIcon(m_isEnd, GetRanNum());
            }
            else
            {

                if (m_BarData[m_listSlotUnit.Count- 2-m_iEndCount-1] == 0)
                {
                    m_listSlotUnit[iUnitIndex].SetIcon(m_isEnd, GetRanNum());
                }
                else
                {
                    m_listSlotUnit[iUnitIndex].SetIcon(m_isEnd, m_BarData[m_listSlotUnit.Count - 2 - m_iEndCount-1]);
                }
                m_iEndCount++;
            }

            // Renames the units after the list rotation so that each name matches its current list
            // index.
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                m_listSlotUnit[i].name = i.ToString();
            }
        }

        /// <summary>
        /// Every unit is ticked on every call, whatever the step.
        /// </summary>
        public void tick()
        {
            for (unit = 0; unit < m_listSlotUnit.Count; ++unit)
            {
                m_listSlotUnit[unit].tick();
            }
            switch (m_eStep)
            {
                case enuStep.Idle:		break;
                case enuStep.Run:		updateRun();		break;
                case enuStep.ReadyToStop: updateReadyToStop(); break;
                case enuStep.Stop:		updateStop();		break;
                case enuStep.Shock:		updateShock();		break;
            }
        }
        int RanNum;
        /// <summary>
        /// Random filler icon. On every bar it gives 8 to 12 with chance 1/8. Otherwise bars other
        /// than 1 give 1 to 7, while bar 1 redraws from 1 to 13 until the value is outside 8 to 12,
        /// giving 1 to 7 or 13 with equal chance. So only bar 1 can show 13 as filler.
        /// </summary>
        private int GetRanNum()
        {
            if (m_BarID != 1)
            {

                RanNum = Random.Range(0, 8);		//0~7

                if (RanNum == 7)
                {
                    RanNum = Random.Range(8, 13);	//8~12
                }
                else
                {
                    RanNum = Random.Range(1, 8);	//1~7
                }
            }
            else
            {
                RanNum = Random.Range(0, 8);		//0~7

                if (RanNum == 7)
                {
                    RanNum = Random.Range(8, 13);	//8~12
                }
                else
                {
                    RanNum = Random.Range(1, 14);	//1~13（8~12を除く）

                    while (RanNum >= 8 && RanNum <= 12)
                    {
                        RanNum = Random.Range(1, 14);
                    }
                }
            }
            return RanNum;
        }

        /// <summary>
        /// Runs once per stop, when the head first reaches the rest line: it starts this bar's stop
        /// effect and sends "BarSlotStop" before the shake begins.
        /// </summary>
        void CheckWiggle()
        {
            GameMain.GetInstance.m_EffectMgr.StartShowStopEffect(m_isRespin, m_BarID);

            if (m_BarEnd != null)
            {
                m_BarEnd("BarSlotStop");    // 任意の処理	
            }
        }
    }
}
