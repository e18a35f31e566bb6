/*
 * Animates one vertical reel of SlotUnit children. The caller sets data, calls setRun and then
 * setStop, and drives every frame through tick, which dispatches on m_eStep. Run accelerates and
 * scrolls with random icons, ReadyToStop writes the m_BarData values into units as they wrap in,
 * Stop slides to the rest line, and Shock plays a damped bounce before Idle. StartFillGrids is a
 * separate path that grows replacement icons from zero scale. m_fCurrentHead is the scroll offset
 * every step feeds into fixPositioning, and m_BarEnd reports "BarSlotEnd" and "BarFillEnd".
 */
using System.Collections.Generic;
using UnityEngine;

namespace Peldetix
{
    public class SlotBar : MonoBehaviour
    {
        public enum enuStep
        {
            Idle,
            Run,
            ReadyToStop,
            Stop,
            Shock,
            FillGrids
        }

        public delegate void m_delegate(string _state);
         
        public m_delegate m_BarEnd;

        public enuStep m_eStep;

        public List<SlotUnit> m_listSlotUnit = new List<SlotUnit>();

        public GameObject m_prefabsSlotUnit;

        /// <summary>
        /// Upper bound on the scroll distance per tick. updateRun multiplies the speed by
        /// m_fSpeedUp starting from 1, so with 90 and 1.5 the cap is hit on the twelfth Run tick
        /// (1.5^11 ≈ 86.5, 1.5^12 ≈ 129.7).
        /// </summary>
        public float m_fRunSpeed = 90f;

        public float m_fSpeedUp = 1.5f;

        /// <summary>
        /// Factor applied to the speed on each Shock tick; Shock ends once the speed drops below 1.
        /// </summary>
        public float m_fShockStopSpeed = 0.5f;

        /// <summary>
        /// Radians added to the phase of the cosine bounce on each Shock tick.
        /// </summary>
        public float m_fShcokPower = 0.8f;

        //unit 大小
        private int m_iHeight;

        //當前deg
        private float m_fCurrentSpeed = 1f;

        private float m_fStopDegree;

        private Vector3 m_v3FixPos = Vector3.zero;

        public List<int> m_BoomData;

        /// <summary>
        /// Final icons for the visible rows, read from the last index downward while the reel
        /// stops.
        /// </summary>
        private List<int> m_BarData;

        private Vector3 m_setScale = Vector3.zero;

        private bool m_isEnd;

        /// <summary>
        /// Number of final icons already written during ReadyToStop; setStop resets it, and it also
        /// offsets the read position into m_BarData.
        /// </summary>
        private int m_iEndCount;

        //當前位置
        private float m_fCurrentHead;

        private bool m_isPlayStopSound;

        /// <summary>
        /// Creates _unitCount + 2 units: index 0 sits one height above the first visible row and
        /// the last sits below the visible rows, so wrapping units enter and leave off screen. With
        /// _height 100 and 3 units, y = 100, 0, -100, -200, -300.
        /// </summary>
        public void Init(int _unitCount, int _height)
        {
            m_iHeight = _height;
            for (int i = 0; i < _unitCount + 2; i++)
            {
                SlotUnit component = NGUITools.AddChild(gameObject, m_prefabsSlotUnit).GetComponent<SlotUnit>();
                component.Init(new Vector3(0f, m_iHeight + m_iHeight * -i, 0f), 0);
                component.name = i.ToString();
                m_listSlotUnit.Add(component);
            }
        }

        /// <summary>
        /// List order equals screen order because fixPositioning places each unit by its index, so
        /// _UnitIndex + 1 is whichever unit is currently in visible row _UnitIndex, skipping the
        /// buffer unit above.
        /// </summary>
        public void SetUnitIcon(int _UnitIndex, int _UnitIcons)
        {
            m_listSlotUnit[_UnitIndex + 1].SetIcon(_UnitIcons);
        }

        public void SetUnitAlpha(int _UnitIndex, float _Alpha)
        {
            m_listSlotUnit[_UnitIndex + 1].Alpha = _Alpha;
        }

        //開始
        public void setRun(bool _isFreeGame, bool _isPlayStopSound)
        {
            // Only starts from Idle, so calls made while spinning are ignored; speed restarts at 1
            // for the ramp in updateRun.
            if (m_eStep == enuStep.Idle)
            {
                m_isPlayStopSound = _isPlayStopSound;
                m_eStep = enuStep.Run;
                m_fCurrentSpeed = 1f;
            }
        }

        public void SetBarData(List<int> _BarData)
        {
            m_BarData = _BarData;
        }

        /// <summary>
        /// Acts only during Run; ReadyToStop keeps the reached speed and does not accelerate
        /// further.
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
        /// BoomData entries equal to 1 mark rows whose unit is set to zero scale, made opaque and
        /// given the FillData icon at the same index, and m_AnimIndex counts them. FillData needs
        /// an entry for every marked index. With no marked rows the bar ends at once with
        /// "BarFillEnd" instead of entering FillGrids.
        /// </summary>
        public void StartFillGrids(List<int> _BoomData, List<int> _FillData)
        {
            m_BoomData = _BoomData;

            m_AnimIndex = 0;

            m_setScale.x = 0;
            m_setScale.y = 0;
            m_setScale.z = 0;

            for (int i = 0; i < m_BoomData.Count; i++)
            {
                if (m_BoomData[i] == 1)
                {
                    m_listSlotUnit[i + 1].Scale = m_setScale;
                    m_listSlotUnit[i + 1].Alpha = 1f;
                    m_listSlotUnit[i + 1].SetIcon(_FillData[i]);
                    m_AnimIndex++;
                }
            }

            if (m_AnimIndex > 0)
            {
                m_Tick = 0;
                m_eStep = enuStep.FillGrids;
            }
            else
            {
                onBarEnd("BarFillEnd");
            }
        }

        /// <summary>
        /// Called once per frame by the owner; does nothing in Idle.
        /// </summary>
        public void tick()
        {
            switch (m_eStep)
            {
                case enuStep.Idle:
                    break;
                case enuStep.Run:
                    updateRun();
                    break;
                case enuStep.ReadyToStop:
                    updateReadyToStop();
                    break;
                case enuStep.Stop:
                    updateStop();
                    break;
                case enuStep.Shock:
                    updateShock();
                    break;
                case enuStep.FillGrids:
                    BarFillGrids();
                    break;
            }
        }

        //更新  開始轉動
        private void updateRun()
        {
            // Exponential ramp from the 1 set in setRun, clamped to m_fRunSpeed.
            m_fCurrentSpeed *= m_fSpeedUp;

            if (m_fCurrentSpeed > m_fRunSpeed)
            {
                m_fCurrentSpeed = m_fRunSpeed;
            }

            //處理位置和表面
            m_fCurrentHead -= m_fCurrentSpeed;

            //goto change head/ unit data
            if (m_fCurrentHead <= 0f)
            {
                // Moving the bottom unit to the front while raising the head by one height keeps
                // every unit at its screen position after fixPositioning, because unit i at
                // head+h−i·h becomes unit i+1 at (head+h)+h−(i+1)·h. Only one unit wraps per tick.
                m_fCurrentHead += m_iHeight;
                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);
                changeIcon(0, false);
            }

            //時時更新位置
            fixPositioning();
        }

        //更新 停止前 最後誤差修正
        private void updateReadyToStop()
        {
            //unit揚升
            m_fCurrentHead -= m_fCurrentSpeed;

            if (m_fCurrentHead <= 0f)
            {
                m_fCurrentHead += m_iHeight;
                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);
                // Same wrap as updateRun, but the unit now at index 1 receives the next final icon
                // instead of a random one.
                changeIcon(1, true);
                // With four visible rows the list holds 6 units, so icons come from m_BarData[3],
                // [2], [1] and then [0]. Once m_iEndCount reaches m_BarData.Count the step becomes
                // Stop.
                if (m_iEndCount >= m_BarData.Count)
                {
                    m_eStep = enuStep.Stop;
                }
            }
            fixPositioning();
        }

        //Stop下滑
        private void updateStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;

            //時時更新位置
            if (m_fCurrentHead <= 0f)
            {
                // onBarEnd sets Idle and invokes m_BarEnd before the step is set to Shock here, so
                // any step the callback sets is replaced.
                onBarEnd("BarSlotEnd");
                if (m_isPlayStopSound)
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(4);
                }
                m_eStep = enuStep.Shock;
                // The bounce phase restarts at zero, so the first Shock tick offsets the head by
                // the full halved speed.
                m_fStopDegree = 0f;
            }
            fixPositioning();
        }


        ///卡卡聲
        private void updateShock()
        {
            //processing rolling speed
            m_fCurrentSpeed *= m_fShockStopSpeed;

            // Starting from a speed of 90 with factor 0.5, the speed goes 45, 22.5, 11.25, 5.625,
            // 2.8125, 1.40625. The seventh tick gives 0.703, which snaps the head to 0 and returns
            // to Idle without calling m_BarEnd.
            if (m_fCurrentSpeed < 1f)
            {
                m_fCurrentHead = 0f;
                fixPositioning();
                m_eStep = enuStep.Idle;
                return;
            }

            // The first offsets are -45, then -22.5·cos(0.8) ≈ -15.7, with shrinking swings after
            // that.
            m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
            m_fStopDegree += m_fShcokPower;

            fixPositioning();
        }

        //更新位置
        private void fixPositioning()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                // With head 0, unit i lands at height − i·height, which matches Init's layout; a
                // positive head moves every unit up by that amount. Only y changes, and x and z
                // stay 0.
                m_v3FixPos.y = (m_fCurrentHead + m_iHeight) - i * m_iHeight;
                m_listSlotUnit[i]._Trans.localPosition = m_v3FixPos;
            }
        }

        //更換表面
        private void changeIcon(int iUnitIndex, bool bEnd)
        {
            // bEnd chooses between a random icon (Run) and the next stored final icon
            // (ReadyToStop), which also advances m_iEndCount.
            m_isEnd = bEnd;
            if (!m_isEnd)
            {
                // Integer Random.Range excludes the upper bound, giving icons 0 to 8.
                m_RanNum = Random.Range(0, 9);
                m_listSlotUnit[iUnitIndex].SetIcon(m_RanNum);
            }
            else
            {
                // The list count minus 3 equals the visible row count minus 1, so m_BarData must
                // hold at least one entry per visible row.
                m_listSlotUnit[iUnitIndex].SetIcon(m_BarData[m_listSlotUnit.Count - 2 - m_iEndCount - 1]);
                m_iEndCount++;
            }
        }


        private int m_RanNum;

        private int index_x;

        private int m_AnimIndex;

        private int m_Tick;

        private void BarFillGrids()
        {
            // Ticks 1–9 raise the shared scale by 0.1 (up to 0.9) on every marked unit, tick 10
            // sets exactly 1, ticks 11–29 hold, and tick 30 ends with "BarFillEnd".
            m_Tick++;
            if (m_Tick < 10)
            {
                m_setScale.x += 0.1f;
                m_setScale.y += 0.1f;
                m_setScale.z += 0.1f;

                for (int i = 0; i < m_BoomData.Count; i++)
                {
                    if (m_BoomData[i] == 1)
                    {
                        m_listSlotUnit[i + 1].Scale = m_setScale;
                    }
                }
            }
            else if (m_Tick == 10)
            {
                m_setScale.x = 1f;
                m_setScale.y = 1f;
                m_setScale.z = 1f;

                for (int i = 0; i < m_BoomData.Count; i++)
                {
                    if (m_BoomData[i] == 1)
                    {
                        m_listSlotUnit[i + 1].Scale = m_setScale;
                    }
                }
            }
            else if (m_Tick >= 30)
            {
                m_Tick = 0;
                onBarEnd("BarFillEnd");
            }
        }

        /// <summary>
        /// Idle is set before the callback runs, so the callback can start a new run or fill.
        /// </summary>
        private void onBarEnd(string _state)
        {
            m_eStep = enuStep.Idle;

            if (m_BarEnd != null)
            {
                m_BarEnd(_state);
            }
        }
    }
}
