/*
 * Drives one vertical reel of slot units through a per-tick state machine: setRun starts a
 * wind-up, Run scrolls and gives recycled units random icons, setStop lets the next wraps write
 * the target icons, and Stop, Shock and Idle land the reel with a damped bounce. The owner calls
 * init once and then tick every frame. All motion comes from m_fCurrentHead, which fixPositioning
 * applies to every unit through the rotating slot-to-unit map m_aryIndex. Three callbacks report
 * reaching full speed, reaching the slot and the end of the bounce.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitix
{
    public class SlotBar : MonoBehaviour
    {
        public delegate void VoidDelegate();

        /// <summary>
        /// Steps advance in declaration order and Shock returns to Idle, except that setStrongStop
        /// can jump from Run or ReadyToStop straight to Stop; only Idle lets setRun start a spin.
        /// </summary>
        public enum enuStep
        {
            Idle,
            ReadyToRun,
            Run,
            ReadyToStop,
            Stop,
            Shock
        };

        public GameObject m_prefabsSlotUnit = null;
        public int m_iAutoStopTick = 50;
        /// <summary>
        /// init builds m_iUnitConut + 1 units, and the values in the slot map run from 0 to
        /// m_iUnitConut.
        /// </summary>
        public int m_iUnitConut;
        public int m_iWidth;
        public int m_iHeight;

        /// <summary>
        /// Per-tick factors: m_fSpeedUp multiplies speed during wind-up and Run up to the
        /// m_fRunSpeed cap, m_fSlowDown damps it in Shock, and m_fPowerDown is the angle in radians
        /// added to the bounce each Shock tick.
        /// </summary>
        public float m_fRunSpeed = 50.0f;
        public float m_fSpeedUp = 3.0f;
        public float m_fSlowDown = 0.7f;
        public float m_fPowerDown = 0.8f;

        public int m_iBarNo = 0;                      //Bar順序   0    1    2   3   4

        protected enuStep m_eStep = enuStep.Idle;

        /// <summary>
        /// Maps a slot position, 0 being the highest, to an index in m_listSlotUnit; fixListIndex
        /// rotates the map on each wrap, so units never move within the list.
        /// </summary>
        protected int[] m_aryIndex = null;
        /// <summary>
        /// Icons written by a landing. Its count must equal m_iUnitConut; otherwise changeIcon
        /// reports an error and falls back to index 0.
        /// </summary>
        protected List<int> m_aryiTarget = null;
        protected List<SlotUnit> m_listSlotUnit = new List<SlotUnit> { };
        protected float m_fCurrentSpeed = 1.0f;

        Vector3 m_v3FixPos = Vector3.zero;
        /// <summary>
        /// Vertical offset of slot 0; slot i sits at m_fCurrentHead - i * m_iHeight. During
        /// scrolling it runs from m_iHeight down to 0 between wraps.
        /// </summary>
        float m_fCurrentHead = 0f;
        bool m_isPlayStopSound = false;
        
        /// <summary>
        /// Number of targets written since the last reset; it picks the next target and ends
        /// ReadyToStop.
        /// </summary>
        protected int m_iEndCount = 0;
        protected int m_iTickTime = 0;

        float m_fStopDegree = 0f;
        public VoidDelegate m_funOnFinish = null;
        public VoidDelegate m_funOnReadyFinish = null;

        public VoidDelegate m_funOnRunFinish = null;
        /// <summary>
        /// Speed hits the cap on every Run tick, so this flag keeps m_funOnRunFinish to one call
        /// per setRun.
        /// </summary>
        bool m_isCallRunFinish = false;
        /// <summary>
        /// Stacks the units m_iHeight apart going downward, starts the slot map as identity and
        /// gives every unit a random icon.
        /// </summary>
        public void init(int _iBarNo)
        {
            m_iBarNo = _iBarNo;
            m_aryIndex = new int[m_iUnitConut + 1];
            for (int i = 0; i < (m_iUnitConut + 1); i++)
            {
                SlotUnit l_cSlotUnit = NGUITools.AddChild(this.gameObject, this.m_prefabsSlotUnit).GetComponent<SlotUnit>();

                l_cSlotUnit.Init(new Vector3(0, m_iHeight * -i, 0), 0);
                l_cSlotUnit._Trans.parent=this.transform;
                l_cSlotUnit.name = i.ToString();

                m_listSlotUnit.Add(l_cSlotUnit);
                m_aryIndex[i] = i;
            }

            setRandom();
        }

        /// <summary>
        /// NG/FG 執行設定
        /// </summary>
        /// <param name="aryITarget">盤面資料</param>
        /// <param name="_isPlayStopSound">是否撥放停止音效預設撥</param>
        public void setRun(List<int> aryITarget, bool _isPlayStopSound = true)
        {
            // A null list keeps the previous targets. When the reel is not Idle, the call only
            // swaps targets and re-arms the run-finish callback; it neither restarts the spin nor
            // changes the stop-sound flag.
            if (aryITarget != null)
            {
                m_aryiTarget = aryITarget;
            }

            if (m_eStep == enuStep.Idle)
            { 
                m_isPlayStopSound = _isPlayStopSound;
                setStep(enuStep.ReadyToRun);
            }
            m_isCallRunFinish = false;
        }
        /// <summary>
        /// _UnitIndex is a slot position, mapped through getIndex to the unit shown there now;
        /// SetUnitAlpha, setDisable and SetIconColorStep index the same way.
        /// </summary>
        public void SetUnitIcon(int _UnitIndex, int _UnitIcons)
        {
            m_listSlotUnit[getIndex(_UnitIndex)].SetIcon(_UnitIcons);
        }

        public void SetUnitAlpha(int _UnitIndex, float _Alpha)
        {
            m_listSlotUnit[getIndex(_UnitIndex)].Alpha = _Alpha;
        }

        public void SetBarData(List<int> _BarData)
        {
            m_aryiTarget = _BarData;

        }

        /// <summary>
        /// Only acts in Run, so a stop asked for during the wind-up is ignored and must be asked
        /// for again once Run is reached.
        /// </summary>
        public void setStop()
        {
            if (m_eStep == enuStep.Run)
            {
                setStep(enuStep.ReadyToStop);
            }
        }
        /// <summary>
        /// Stop does no further wraps, so targets that ReadyToStop had not yet written stay
        /// unwritten; the reel only slides to the next slot boundary and bounces.
        /// </summary>
        public void setStrongStop()
        {
            if (m_eStep == enuStep.Run || m_eStep == enuStep.ReadyToStop)
            {
                setStep(enuStep.Stop);
            }
        }

        /// <summary>
        /// True from setRun until the bounce ends, including ReadyToRun and Shock.
        /// </summary>
        public bool isRun()
        {
            return m_eStep != enuStep.Idle;
        }
        public void setRandom()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                m_listSlotUnit[i].SetIcon(getRandomPic());
            }
        }
        public void setDisable(int index)
        {
            m_listSlotUnit[getIndex(index)].SetEnable(false);
        }
        /// <summary>
        /// Writes the targets at once without spinning. changeIcon counts down, so slot i gets
        /// target m_iUnitConut - 1 - i: with three units, slots 0, 1 and 2 get targets 2, 1 and 0.
        /// </summary>
        public void ResetAssign(List<int> aryITarget)
        {
            m_iEndCount = 0;
            m_aryiTarget = aryITarget;
            for (int i = 0; i < m_iUnitConut; i++)
            {
                changeIcon(i, true);
            }
        }

        /// <summary>
        /// Covers the extra unit too; _isNowReset chooses between resetting colour outright and
        /// stepping it back.
        /// </summary>
        public void ResetSlot(bool _isNowReset)
        {
            for(int i = 0 ; i < m_listSlotUnit.Count ; ++i)
            {
                m_listSlotUnit[i].Alpha = 1.0f;
                if(_isNowReset)
                {
                    m_listSlotUnit[i].InitColor();
                }
                else
                {
                    m_listSlotUnit[i].RecoveryColorStep();
                }
            }
        }
        /// <summary>
        /// 高亮顯示
        /// </summary>
        public void SetIconColorStep(List<int> _listSetColorData)
        {
            for (int i = 0; i < _listSetColorData.Count; ++i)
            {
                m_listSlotUnit[getIndex(_listSetColorData[i])].SetColorStep();
            }
        }

        /// <summary>
        /// Returns the unit shown at a slot position; fixListIndex keeps every map value within
        /// 0..m_iUnitConut, the same range the clamp enforces.
        /// </summary>
        public int getIndex(int index)
        {
            return Mathf.Clamp(m_aryIndex[index], 0, m_iUnitConut);
        }
        /// <summary>
        /// Applies four icon ids to slots 0 to 3, or to fewer when m_iUnitConut is smaller; the
        /// fourth id is random from 0 to 8 when _isWildB is true. Only slot 0 gets a vertical
        /// offset, -120 or -180, and 1 as the last argument.
        /// </summary>
        public void SetWildIcon(bool _isWildB)
        {
            List<int> l_listPic = new List<int> { }; ;
            if(_isWildB)
            {
                l_listPic.Add(11);
                l_listPic.Add(8);
                l_listPic.Add(8);
                l_listPic.Add(Random.Range(0, 9));

            }
            else
            {
                l_listPic.Add(12);
                l_listPic.Add(8);
                l_listPic.Add(8);
                l_listPic.Add(8);
            }

            for (int i = 0; i < m_iUnitConut; ++i)
            {
                if (i<l_listPic.Count)
                {
                    if (i == 0)
                    {
                        m_listSlotUnit[getIndex(i)].SetWildIcon(l_listPic[i], new Vector3(0, _isWildB?-120:-180, 0),1);
                    }
                    else
                    {
                        m_listSlotUnit[getIndex(i)].SetWildIcon(l_listPic[i],Vector3.zero,0);
                    }
                    
                }
                
            }

        }
        /// <summary>
        /// 轉輪動作
        /// </summary>
        public void tick()
        {
            // Units get their own tick only while Idle; in every other step the reel moves them
            // itself.
            switch (m_eStep)
            {
                case enuStep.Idle:
                for (int i = 0; i < m_listSlotUnit.Count; i++)
                    {
                        m_listSlotUnit[i].tick();
                    }
                    break;
                case enuStep.ReadyToRun:
                    updateReadyToRun();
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
            }
        }
        /// <summary>
        /// Entering Run resets speed to 1, so Run accelerates again after the wind-up; entering
        /// ReadyToStop restarts the target count.
        /// </summary>
        protected void setStep(enuStep eStep)
        {
            m_eStep = eStep;
            m_iTickTime = 0;
            
            switch (m_eStep)
            {
                case enuStep.Idle:
                    break;
                case enuStep.ReadyToRun:
                    break;
                case enuStep.Run:
                    m_fCurrentSpeed = 1.0f;
                    break;
                case enuStep.ReadyToStop:
                    m_iEndCount = 0;
                    break;
                case enuStep.Stop:
                    if (m_isPlayStopSound)
                    {
                        GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGStop, 0.0f, 0.7f);
                    }
                    break;
                case enuStep.Shock:
                    m_fStopDegree = 0f;
                    break;
            }
        }
        /// <summary>
        /// Winds up by moving the strip upward until the head reaches a quarter of m_iHeight, using
        /// integer division. With speed 1, m_fSpeedUp 3 and m_iHeight 100, the head goes 3, 12, 39,
        /// and the third tick passes 25 and enters Run. Speed starts from whatever the last bounce
        /// left, which is below 1, or from the initial 1.
        /// </summary>
        void updateReadyToRun()
        {
            m_fCurrentSpeed    *= m_fSpeedUp;
            m_fCurrentHead         += m_fCurrentSpeed;
            
            if (m_fCurrentHead >= (m_iHeight/4))
            {
                setStep(enuStep.Run);
            }
            
            fixPositioning();
        }
        /// <summary>
        /// With the defaults, speed goes 3, 9, 27, then 81 is clamped to 50 and onRunFinsh fires.
        /// Each time the head passes 0 it gains m_iHeight, the map moves every unit down one slot,
        /// and the unit wrapped into slot 0 gets a random icon.
        /// </summary>
        void updateRun()
        {
            m_fCurrentSpeed *= m_fSpeedUp;
            if (m_fCurrentSpeed > m_fRunSpeed)
            {
                m_fCurrentSpeed = m_fRunSpeed;

                onRunFinsh();
            }
            m_fCurrentHead -= m_fCurrentSpeed;

            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;
                fixListIndex();
                changeIcon(0, false);
            }
            
            fixPositioning();
        }
        /// <summary>
        /// Keeps the current speed and writes one target into slot 0 on each wrap. The first write
        /// is target m_iUnitConut - 1, and each later wrap pushes earlier writes down a slot, so
        /// after the last wrap slot i holds target i. Stop then begins with the head back at
        /// m_iHeight.
        /// </summary>
        void updateReadyToStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;
            
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;
                fixListIndex();
                changeIcon(0, true);

                if (m_iEndCount >= m_aryiTarget.Count)
                {
                    setStep(enuStep.Stop);
                }
            }

            fixPositioning();
        }
        
        /// <summary>
        /// Slides the last slot's distance without wrapping; the head may end slightly below 0 when
        /// the bounce starts.
        /// </summary>
        void updateStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;

            if (m_fCurrentHead <= 0)
            {
                onStopToShock();
            }

            fixPositioning();
        }

        /// <summary>
        /// Speed shrinks by m_fSlowDown each tick, and the head swings to -speed times the cosine
        /// of a growing angle. Entering at 50 with the defaults, the first heads are -35 and about
        /// -17.1; after 11 ticks speed is about 0.99, so the head snaps to 0 and onFinish runs.
        /// </summary>
        void updateShock()
        {
            m_fCurrentSpeed *= m_fSlowDown;

            if ((int)m_fCurrentSpeed < 1)
            {
                m_fCurrentHead = 0;
                fixPositioning();
                onFinish();
                return;
            }

            m_fCurrentHead = (-m_fCurrentSpeed * Mathf.Cos(m_fStopDegree));
            m_fStopDegree += m_fPowerDown;

            fixPositioning();
        }

        /// <summary>
        /// Places every unit, the extra one included, at its slot height below the head; only y is
        /// set, and x and z of m_v3FixPos stay 0.
        /// </summary>
        protected void fixPositioning()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                m_v3FixPos.y = m_fCurrentHead - i * m_iHeight;
                m_listSlotUnit[getIndex(i)]._Trans.localPosition = m_v3FixPos;
            }
        }

        /// <summary>
        /// Decrements every map entry and wraps 0 to m_iUnitConut: with three units, [0,1,2,3]
        /// becomes [3,0,1,2], so the bottom unit reappears at slot 0 and the others move down.
        /// </summary>
        void fixListIndex()
        {
            for (int i = 0; i < m_aryIndex.Length; i++)
            {
                if (m_aryIndex[i] <= 0)
                {
                    m_aryIndex[i] = m_iUnitConut;
                }
                else
                {
                    m_aryIndex[i]--;
                }
            }
        }

        protected int  getRandomPic()
        {
            return Random.Range(0, 9);
        }
        /// <summary>
        /// With bEnd false the unit gets a random icon. Otherwise it takes target m_iUnitConut -
        /// m_iEndCount - 1 and counts the write; an index outside the list is reported through
        /// ErrorReport and XMain.instance.onErrorPacket, and 0 is used instead.
        /// </summary>
        protected void changeIcon(int iUnitIndex, bool bEnd)
        {
            if (!bEnd)
            {
                m_listSlotUnit[getIndex(iUnitIndex)].SetIcon(getRandomPic());
                return;
            }

            int iTotal = m_iUnitConut - m_iEndCount - 1;
            if ((iTotal < 0) || (iTotal >= m_aryiTarget.Count))
            {
                ErrorReport.SendDebugLog("[CBarUnit] changeIcon Error!", "Player Name:" + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName) + "\nGame" + XMain.instance.getCurrentGameIndex(), "iUnitIndex=" + iUnitIndex + ", m_iUnitConut=" + m_iUnitConut + ", m_iEndCount=" + m_iEndCount +", m_aryiTarget.Count" + m_aryiTarget.Count + ", m_eStep=" + m_eStep.ToString(), null);
                XMain.instance.onErrorPacket();
                iTotal = 0;
            }
            m_listSlotUnit[getIndex(iUnitIndex)].SetIcon(m_aryiTarget[iTotal]);
            m_iEndCount++;
        }
        /// <summary>
        /// m_funOnReadyFinish fires when the reel reaches its slot, before the bounce;
        /// m_funOnFinish fires only once the bounce has ended.
        /// </summary>
        protected void onStopToShock()
        {
            setStep(enuStep.Shock);
            if (m_funOnReadyFinish != null)
            {
                m_funOnReadyFinish();
            }
        }
        protected void onFinish()
        {
            setStep(enuStep.Idle);

            if (m_funOnFinish != null)
            {
                m_funOnFinish();
            }
        }

        protected void onRunFinsh()
        {
            if (!m_isCallRunFinish)
            {
                m_isCallRunFinish = true;
                if (m_funOnRunFinish != null)
                {
                    m_funOnRunFinish();
                }
            }
        }

        /// <summary>
        /// Writes zeros into the held target list itself, so any caller sharing that list sees it
        /// zeroed, and then shows icon 0 in each slot before going Idle.
        /// </summary>
        public void ResetIdle()
        {
            m_fCurrentHead = 0f;
            fixPositioning();
            m_iEndCount = 0;
            for(int i = 0; i < m_aryiTarget.Count; ++i)
            {
                m_aryiTarget[i] = 0;
            }
            // This loop runs m_iUnitConut times, once for each visible unit, so iTotal stays
            // within the target range in changeIcon.
            for (int i = 0; i < m_iUnitConut; i++)
            {
                changeIcon(i , true);
            }
            setStep(enuStep.Idle);
        }
    }
}
