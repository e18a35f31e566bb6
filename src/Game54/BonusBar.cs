/*
 * Drives one vertical bar of bonus-game icons through scrolling moves and frame-by-frame sprite
 * effects, as a state machine that its owner steps with one call to tick at a time. AwakeInit must
 * run first to wire the units, cache transforms and hook the unit callbacks. SetBarPos then fixes
 * the base position that every move is offset from. Most effects are armed through a setter called
 * with "Init", then one "SetIndex" per unit, then "SetDone", which fills the shared m_AnimSetList
 * and switches m_eBonusBarStep. tick then advances the chosen animation, counting time in calls
 * through m_Timer and frames through m_AnimIndex. Finished moves report through m_BarEnd and
 * effects through m_EffectEnd, while sword and lion effects advance through callbacks from the
 * units rather than through tick.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game54
{
    public class BonusBar : MonoBehaviour {
        /// <summary>
        /// Selects which handler tick runs. Idle does nothing, and Sword_LionMouse is entered only
        /// from onSwordAnimEnd, once every listed unit has reported SilverSwordEnd.
        /// </summary>
        public enum enuBonusBarStep
        {
            Idle, RunOut, RunIn, Stop, Shock, Medal, Sword_LionMouse, Boom_Normal, Boom_CrystalBall, Fill, CrystalBall, ChangeFadeOut, ChangeFadeIn, RunOut_Reverse,
        };


        /// <summary>
        /// Parameterless callback type, used by both completion hooks below.
        /// </summary>
        public delegate void m_delegate();	//연출이 다끝났을때.
        /// <summary>
        /// Invoked from onBarEnd after the step is already Idle, so a handler can start the next
        /// move straight away.
        /// </summary>
        public m_delegate m_BarEnd;			//런닝이 끝나고 피버타임 보상 들어가는 
        /// <summary>
        /// Invoked from onEffectEnd, sometimes mid-animation with the step left running, and
        /// directly from CrystalBallAnim between passes; it may be null.
        /// </summary>
        public m_delegate m_EffectEnd;		//이펙트 끝나고 뭔가 효과 주려할때

        /// <summary>
        /// Current state read by tick. setRunOut and setRunIn take effect only when it is Idle,
        /// while the other setters overwrite it at once.
        /// </summary>
        public enuBonusBarStep m_eBonusBarStep;

        /// <summary>
        /// Travel distance of a move: run-in starts this far above the base, and run-out ends this
        /// far below it.
        /// </summary>
        public int m_iHeight;
        /// <summary>
        /// Vertical offset added to BarInitPos.y by fixPositioning; 0 means the bar sits at its
        /// base position.
        /// </summary>
        public float m_fCurrentHead;
        /// <summary>
        /// Distance moved per tick. setRunOut and setRunIn reset it to 1, it is multiplied by
        /// m_fSpeedUp each tick, and in Shock it doubles as the shake amplitude.
        /// </summary>
        public float m_fCurrentSpeed = 1f;
        /// <summary>
        /// Upper limit on m_fCurrentSpeed during run-out and run-in.
        /// </summary>
        public float m_fRunSpeed;
        /// <summary>
        /// Per-tick speed multiplier. With 1.2 the speed goes 1.2, 1.44, 1.728 and so on until
        /// capped; a value of 1 keeps it at 1.
        /// </summary>
        public float m_fSpeedUp;
        /// <summary>
        /// Per-tick decay factor for the shake. Shock ends only once the speed falls below 1, so
        /// this must be under 1 unless the speed already is.
        /// </summary>
        public float m_fShockStopSpeed;
        /// <summary>
        /// Phase step, in radians, added to m_fStopDegree on each Shock tick; a larger value makes
        /// the bar swing back and forth faster.
        /// </summary>
        public float m_fShcokPower;
        /// <summary>
        /// Phase of the shake. It is reset to 0 when Shock begins, so the first offset is the full
        /// negative speed.
        /// </summary>
        private float m_fStopDegree;

        /// <summary>
        /// Working list for the armed effect, and its meaning depends on the setter. For most
        /// effects it holds unit indices. For SetMedalAnim it holds the target icon followed by
        /// unit indices. For SetGridFill it holds one icon value per unit, with skipped units
        /// overwritten by -1.
        /// </summary>
        public List<int> m_AnimSetList = new List<int>();
        /// <summary>
        /// Base local position of the bar, set by SetBarPos; every move is an offset from it.
        /// </summary>
        public Vector3 BarInitPos = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Pass counter for multi-pass effects: grid booms count down 3, 2, 1, 0 and CrystalBall
        /// counts 2, 1, 0.
        /// </summary>
        public int m_AnimLoopCount;
        /// <summary>
        /// Frame number for tick-driven effects; for callback-driven effects, the number of units
        /// that have reported their end state.
        /// </summary>
        private int m_AnimIndex;
        /// <summary>
        /// Number of units that have reported their attack state, kept apart from m_AnimIndex so
        /// attack and end reports are tallied independently.
        /// </summary>
        private int m_AnimIndex_2;
        /// <summary>
        /// Frame stagger between neighbouring units in RunOut_Reverse, set to 2 on each step.
        /// </summary>
        private int m_TimeInterval;
        /// <summary>
        /// True while frames play. Once it is cleared, most effects wait 10 more ticks on m_Timer
        /// before reporting the end.
        /// </summary>
        private bool m_isEffecting;
        /// <summary>
        /// Set by setRunIn and read when the bar settles, to decide whether the sound in updateStop
        /// may play.
        /// </summary>
        private bool m_isReverse;

        /// <summary>
        /// Owner, read only for NowBonusState, which picks icon sprites, sword angle slots and
        /// whether grid booms report early.
        /// </summary>
        private BonusMgr m_BonusMgr;
        /// <summary>
        /// Cached transform of the bar, assigned in AwakeInit; the positioning methods must not run
        /// before that.
        /// </summary>
        private Transform m_Trans;

        /// <summary>
        /// Scratch vectors filled field by field before being assigned to a transform or passed to
        /// a unit.
        /// </summary>
        private Vector3 setBarPos = new Vector3(0f, 0f, 0f);
        private Vector3 setUnitPos = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Icon units of the bar, top to bottom, where list order is each unit's index everywhere.
        /// RunOut_Reverse addresses indices 0 to 5 directly, so it expects at least six units.
        /// </summary>
        public List<BonusUnit> m_BonusBarUnit;
        /// <summary>
        /// Transforms of m_BonusBarUnit in the same order, filled by AwakeInit.
        /// </summary>
        private List<Transform> m_BonusBarUnit_Trans;
        /// <summary>
        /// Sprite name table, indexed by the results of GetIconNum.
        /// </summary>
        private string[] m_arySName;
        /// <summary>
        /// Tick counter. Most effects advance one frame each time it reaches 2, and the closing
        /// wait runs until it reaches 10.
        /// </summary>
        public int m_Timer;
        /// <summary>
        /// Loop counter shared as a field by every method, so no loop here may call anything that
        /// loops over it again before the loop finishes.
        /// </summary>
        private int index_i;
        /// <summary>
        /// Counter used only by HasGoldSword.
        /// </summary>
        private int index_r;

        /// <summary>
        /// Must be called by the owner once per frame, and every duration below is counted in these
        /// calls, not in seconds. Each step calls its handler, and the handler itself moves the
        /// step on.
        /// </summary>
        public void tick()
        {
            switch (m_eBonusBarStep)
            {
                case enuBonusBarStep.Idle:
                    break;
                case enuBonusBarStep.RunOut: updateRunOut();
                    break;
                case enuBonusBarStep.RunIn: updateRunIn();
                    break;
                case enuBonusBarStep.Stop: updateStop();
                    break;
                case enuBonusBarStep.Shock: updateShock();
                    break;

                case enuBonusBarStep.Medal: MedalAnim();
                    break;
                case enuBonusBarStep.Boom_Normal: GridBoomAnim_Normal();
                    break;
                case enuBonusBarStep.Boom_CrystalBall: GridBoomAnim_CrystalBall();
                    break;
                case enuBonusBarStep.Fill: GridFillAnim();
                    break;
                case enuBonusBarStep.CrystalBall: CrystalBallAnim();
                    break;
                // Both fade steps share ChangeAnim and m_Timer; the string picks the direction.
                case enuBonusBarStep.ChangeFadeOut: ChangeAnim("FadeOut");
                    break;
                case enuBonusBarStep.ChangeFadeIn: ChangeAnim("FadeIn");
                    break;
                case enuBonusBarStep.Sword_LionMouse: Sword_LionMouse();
                    break;
                case enuBonusBarStep.RunOut_Reverse: RunOut_Reverse();
                    break;
            }
        }
        /// <summary>
        /// Wires the units. Icon and effect depths rise by one per unit from the given bases, so
        /// with _iconDepth 10, unit 3 draws its icon at 13. Effect layers start hidden, and sword
        /// and lion callbacks are routed back into this bar.
        /// </summary>
        public void AwakeInit(BonusMgr _BonusMgr, int _barHeight, ref string[] _arySName, int _iconDepth, int _iconEffectDepth)
        {
            m_BonusMgr = _BonusMgr;
            m_Trans = transform;
            m_iHeight = _barHeight;
            // Only the array reference is kept, so later changes to its elements by the caller are
            // seen here.
            m_arySName = _arySName;
            m_BonusBarUnit_Trans = new List<Transform>();
            for (index_i = 0; index_i < m_BonusBarUnit.Count; index_i++)
            {
                m_BonusBarUnit[index_i].AwakeInit(index_i);
                m_BonusBarUnit[index_i].Depth(0, index_i + _iconDepth);
                m_BonusBarUnit[index_i].Depth(1, index_i + _iconEffectDepth);
                m_BonusBarUnit[index_i].Alpha(1, 0f);
                // The lambdas point back at this bar, so a unit's reports update this bar's shared
                // counters.
                m_BonusBarUnit[index_i].m_SwordEnd = (_s, _st) => onSwordAnimEnd(_s, _st);
                m_BonusBarUnit[index_i].m_LionSpecialAttackEnd = (_s, _st) => onLionSpecialAttackAnimEnd(_s, _st);

                m_BonusBarUnit_Trans.Add(m_BonusBarUnit[index_i].GetComponent<Transform>());
            }
        }

        /// <summary>
        /// Sets the current position and BarInitPos together, so any head offset is dropped until
        /// the next fixPositioning.
        /// </summary>
        public void SetBarPos(float _posX, float _posY, float _posZ)
        {
            setBarPos.x = _posX;
            setBarPos.y = _posY;
            setBarPos.z = _posZ;
            m_Trans.localPosition = setBarPos;
            BarInitPos = setBarPos;
        }
        /// <summary>
        /// Changes only layer 0, the icon; effect layers keep their alpha.
        /// </summary>
        public void SetBarAlpha(float _alpha)
        {
            for (index_i = 0; index_i < m_BonusBarUnit.Count; index_i++)
            {
                m_BonusBarUnit[index_i].Alpha(0, _alpha);
            }
        }
        /// <summary>
        /// Shows one icon per entry of _bonusBarIcon, which must not be longer than the unit list.
        /// An entry of -1 clears the slot with the sprite "Non", which RunOut_Reverse later skips.
        /// Units are stacked 84 apart from y 210, so six units span 210 down to -210, and each
        /// unit's silver sword angle comes from a table with six entries per bar.
        /// </summary>
        public void SetBarIcon(List<int> _bonusBarIcon, bool _isShow, ref float[] _silverSwordAngle, ref int _barIndex)
        {
            for (index_i = 0; index_i < _bonusBarIcon.Count; index_i++)
            {
                if (_bonusBarIcon[index_i] == -1)
                {
                    m_BonusBarUnit[index_i].SpriteName(0, "Non");
                    m_BonusBarUnit[index_i].Alpha(0, 0f);
                }
                else
                {
                    // Icon value 5 is remapped per bonus state by GetIconNum before it indexes the
                    // name table.
                    m_BonusBarUnit[index_i].SpriteName(0, m_arySName[GetIconNum(m_BonusMgr.NowBonusState, _bonusBarIcon[index_i])]);
                    m_BonusBarUnit[index_i].MakePixelPerfect(0);

                    // A hidden icon still gets its sprite, so a later SetBarAlpha can reveal it.
                    if (_isShow) m_BonusBarUnit[index_i].Alpha(0, 1f);
                    else m_BonusBarUnit[index_i].Alpha(0, 0f);

                    m_BonusBarUnit[index_i].Alpha(1, 0f);
                }
                // For example, unit 2 lands at y 210 - 168 = 42.
                setUnitPos.x = 0f; setUnitPos.y = 210 - 84 * index_i; setUnitPos.z = 0f;
                m_BonusBarUnit_Trans[index_i].localPosition = setUnitPos;

                // z keeps the 0 set just above for states other than 0 and 2, so those units get a
                // zero angle.
                setUnitPos.x = 0f; setUnitPos.y = 0f;
                if (m_BonusMgr.NowBonusState == 0)
                {
                    // State 0 reads the next bar's row. For _barIndex 1 and unit 2 the slot is (1
                    // + 1) * 6 + 2 = 14, while state 2 below reads 1 * 6 + 2 = 8.
                    setUnitPos.z = _silverSwordAngle[(_barIndex + 1) * 6 + index_i];
                }
                else if (m_BonusMgr.NowBonusState == 2)
                {
                    setUnitPos.z = _silverSwordAngle[_barIndex * 6 + index_i];
                }
                m_BonusBarUnit[index_i].SetSilverSwordAngle(setUnitPos);
               
            }
        }

        /// <summary>
        /// Parks the bar at +m_iHeight, the start point of run-in, without changing the step.
        /// </summary>
        public void SetInitPos()
        {
            m_fCurrentHead = m_iHeight;
            fixPositioning();
        }
        /// <summary>
        /// Hides every sword on every unit, both gold variants included, whatever effect is in
        /// progress.
        /// </summary>
        public void ResetSword()
        {
            for (index_i = 0; index_i < m_BonusBarUnit.Count; index_i++)
            {
                m_BonusBarUnit[index_i].ActiveSilverSword(false);
                m_BonusBarUnit[index_i].ActiveGoldSword(false, true);
                m_BonusBarUnit[index_i].ActiveGoldSword(false, false);
            }
        }

        //----------------------------------------------------------------------
        //연출 로직
        public void setRunOut()
        {
            // Ignored unless Idle, so a running move is never restarted. Run-out starts from the
            // base position and drops to -m_iHeight.
            if (m_eBonusBarStep == enuBonusBarStep.Idle)
            {
                m_eBonusBarStep = enuBonusBarStep.RunOut;
                m_fCurrentHead = 0;
                m_fCurrentSpeed = 1f;
            }
        }
        public void setRunIn(bool _isReverse)
        {
            // Also ignored unless Idle. The bar starts m_iHeight above the base, falls to it, then
            // stops and shakes.
            if (m_eBonusBarStep == enuBonusBarStep.Idle)
            {
                m_isReverse = _isReverse;
                m_eBonusBarStep = enuBonusBarStep.RunIn;
                m_fCurrentHead = m_iHeight;
                m_fCurrentSpeed = 1f;
            }
        }

        /// <summary>
        /// The first list entry must be the target icon, added with "SetTarget" right after "Init",
        /// followed by unit indices added with "SetIndex". "SetTarget" skips a value already in the
        /// list.
        /// </summary>
        public void SetMedalAnim(string _setState, int _iconData = -1)
        {
            if (_setState == "Init") { m_AnimSetList.Clear(); }
            else if (_setState == "SetTarget")
            {
                if (!m_AnimSetList.Contains(_iconData)) m_AnimSetList.Add(_iconData);
            }
            else if (_setState == "SetIndex") { m_AnimSetList.Add(_iconData); }
            else if (_setState == "SetDone")
            {
                // Starts at 1 to skip the target icon, preloading frame 0 on each target unit's
                // effect layer before the first tick.
                for (index_i = 1; index_i < m_AnimSetList.Count; index_i++)
                {
                    m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Cat_medal_0000");
                    m_BonusBarUnit[m_AnimSetList[index_i]].MakePixelPerfect(1);
                }

                m_AnimIndex = 0;
                m_isEffecting = true;
                m_Timer = 0;
                // Starting m_Timer at 0, together with the check for 1 in MedalAnim, gives one
                // frame per tick.
                m_eBonusBarStep = enuBonusBarStep.Medal;
            }
        }
        /// <summary>
        /// "SetDone" only activates silver swords and resets both counters. The step is not changed
        /// here; progress comes from onSwordAnimEnd as the units report back.
        /// </summary>
        public void SetSword_LionMouseAnim(string _setState, int _iconData = -1, bool _isLion = false)
        {
            if (_setState == "Init") { m_AnimSetList.Clear(); }
            else if (_setState == "SetIndex") { m_AnimSetList.Add(_iconData); }
            else if (_setState == "SetDone")
            {
                for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                {
                    m_BonusBarUnit[m_AnimSetList[index_i]].ActiveSilverSword(true);
                }

                m_AnimIndex = 0;
                m_AnimIndex_2 = 0;
            }
        }
        /// <summary>
        /// Both variants start the same way, with three passes and m_Timer at 1, so the first tick
        /// already reaches 2 and shows frame 0.
        /// </summary>
        public void SetGridBoom(string _setState, int _iconData = -1, bool _isCrystalBall=false)
        {
            if (_setState == "Init") { m_AnimSetList.Clear(); }
            else if (_setState == "SetIndex") { m_AnimSetList.Add(_iconData); }
            else if (_setState == "SetDone")
            {
                if (_isCrystalBall)
                {
                    m_AnimLoopCount = 3;
                    m_AnimIndex = 0;
                    m_isEffecting = true;
                    m_Timer = 1;
                    m_eBonusBarStep = enuBonusBarStep.Boom_CrystalBall;
                }
                else
                {
                    m_AnimLoopCount = 3;
                    m_AnimIndex = 0;
                    m_isEffecting = true;
                    m_Timer = 1;
                    m_eBonusBarStep = enuBonusBarStep.Boom_Normal;
                }
            }
        }
        /// <summary>
        /// Here m_AnimSetList is read by position: entry i is the icon value for unit i, not a unit
        /// index.
        /// </summary>
        public void SetGridFill(string _setState, int _iconData = -1)
        {
            if (_setState == "Init") { m_AnimSetList.Clear(); }
            else if (_setState == "SetIndex") { m_AnimSetList.Add(_iconData); }
            else if (_setState == "SetDone")
            {
                m_Timer = 0;

                // Only units whose icon was emptied by an effect (sprite "Boom", "SilverSword" or
                // "CrystalBallIcon") are refilled. Any other entry becomes -1, so GridFillAnim
                // skips that unit.
                for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                {
                    if (m_BonusBarUnit[index_i].SpriteName(0) == "Boom")
                    {
                        m_BonusBarUnit[index_i].SpriteName(0, m_arySName[GetIconNum(m_BonusMgr.NowBonusState, m_AnimSetList[index_i])]);
                    }
                    else if (m_BonusBarUnit[index_i].SpriteName(0) == "SilverSword")
                    {
                        m_BonusBarUnit[index_i].SpriteName(0, m_arySName[GetIconNum(m_BonusMgr.NowBonusState, m_AnimSetList[index_i])]);
                    }
                    else if (m_BonusBarUnit[index_i].SpriteName(0) == "CrystalBallIcon")
                    {
                        m_BonusBarUnit[index_i].SpriteName(0, m_arySName[GetIconNum(m_BonusMgr.NowBonusState, m_AnimSetList[index_i])]);
                    }
                    else
                    {
                        m_AnimSetList[index_i] = -1;
                    }
                    
                    if (m_AnimSetList[index_i] != -1)
                        m_BonusBarUnit[index_i].MakePixelPerfect(0);
                }
                m_AnimIndex = 0;
                m_isEffecting = true;
                m_Timer = 1;
                m_eBonusBarStep = enuBonusBarStep.Fill;
            }
        }
        /// <summary>
        /// Two passes of the crystal ball frames, starting at frame 1, with two ticks per frame.
        /// </summary>
        public void SetCrystalBall(string _setState, int _iconData = -1)
        {
            if (_setState == "Init") { m_AnimSetList.Clear(); }
            else if (_setState == "SetIndex") { m_AnimSetList.Add(_iconData); }
            else if (_setState == "SetDone")
            {
                m_AnimLoopCount = 2;
                m_AnimIndex = 1;
                m_isEffecting = true;
                m_Timer = 1;
                m_eBonusBarStep = enuBonusBarStep.CrystalBall;
            }
        }
        /// <summary>
        /// Any other string is ignored and leaves the step unchanged.
        /// </summary>
        public void SetChange(string _setState)
        {
            if (_setState == "FadeOut")
            {
                m_Timer = 0;
                m_eBonusBarStep = enuBonusBarStep.ChangeFadeOut;
            }
            else if (_setState == "FadeIn")
            {
                m_Timer = 0;
                m_eBonusBarStep = enuBonusBarStep.ChangeFadeIn;
            }
        }

        /// <summary>
        /// Mirrors SetSword_LionMouseAnim: "SetDone" starts the lion attack on the listed units,
        /// and progress comes through onLionSpecialAttackAnimEnd.
        /// </summary>
        public void SetSpecialAttack(string _setState, int _iconData = -1)
        {
            if (_setState == "Init") { m_AnimSetList.Clear(); }
            else if (_setState == "SetIndex") { m_AnimSetList.Add(_iconData); }
            else if (_setState == "SetDone")
            {
                for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                {
                    m_BonusBarUnit[m_AnimSetList[index_i]].ActiveLionSpecialAttack(true);
                }

                m_AnimIndex = 0;
                m_AnimIndex_2 = 0;
            }
        }
        /// <summary>
        /// Only "SetIndex" acts. It marks one unit's icon as "Boom" and hides it at once, so a
        /// later SetGridFill refills it.
        /// </summary>
        public void SetSkillAttack(string _setState, int _iconData = -1)
        {
            if (_setState == "SetIndex") 
            {
                m_BonusBarUnit[_iconData].SpriteName(0, "Boom");
                m_BonusBarUnit[_iconData].Alpha(0, 0f); 
            }
        }

        /// <summary>
        /// "SetDone" turns on gold swords for the listed units. The _iconData value -666 or -987
        /// chooses the second argument of ActiveGoldSword, and any other value turns nothing on.
        /// m_AnimIndex is reset on every call, whatever the state string.
        /// </summary>
        public void SetGoldSword(string _setState, int _iconData = -1)
        {
            if (_setState == "Init") { m_AnimSetList.Clear(); }
            else if (_setState == "SetIndex") { m_AnimSetList.Add(_iconData); }
            else if (_setState == "SetDone") 
            {
                if (_iconData==-666)
                {
                    for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                    {
                        m_BonusBarUnit[m_AnimSetList[index_i]].ActiveGoldSword(true, true);
                    }
                }
                else if (_iconData==-987)
                {
                    for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                    {
                        m_BonusBarUnit[m_AnimSetList[index_i]].ActiveGoldSword(true, false);
                    }
                }
            }
            m_AnimIndex = 0;
        }
        /// <summary>
        /// Unlike setRunOut, this does not check for Idle, so it replaces any running step.
        /// </summary>
        public void setRunOut_Reverse()
        {
                m_eBonusBarStep = enuBonusBarStep.RunOut_Reverse;
                m_AnimIndex = 0;
                m_isEffecting = true;
                m_Timer = 1;
        }
        //----------------------------------------------------------------------
        // Update
        private void updateRunOut()
        {
                // Accelerates, then moves down. With m_fSpeedUp 1.2 and m_fRunSpeed 3 the steps
                // are 1.2, 1.44, 1.728, 2.07, 2.49, 2.99, then 3 on every later tick.
                m_fCurrentSpeed *= m_fSpeedUp;

            if (m_fCurrentSpeed > m_fRunSpeed) m_fCurrentSpeed = m_fRunSpeed;
            m_fCurrentHead -= m_fCurrentSpeed;


            // Once the head passes -m_iHeight, icons and effects are hidden and the head moves to
            // +m_iHeight, so the fixPositioning below parks the bar at the run-in start. onBarEnd
            // sets Idle before m_BarEnd runs.
            if (m_fCurrentHead <= -m_iHeight)
            {
                m_eBonusBarStep = enuBonusBarStep.Idle;

                for (index_i = 0; index_i < m_BonusBarUnit.Count; index_i++)
                {
                    m_BonusBarUnit[index_i].Alpha(0, 0f);
                    m_BonusBarUnit[index_i].Alpha(1, 0f);
                }
                m_fCurrentHead = m_iHeight;
                onBarEnd();
            }

            fixPositioning();
        }
        private void updateRunIn()
        {
                // Speed carries over at whatever value m_fSpeedUp has reached. The descent from
                // +m_iHeight ends at or just below 0.
                m_fCurrentSpeed *= m_fSpeedUp;

            if (m_fCurrentSpeed > m_fRunSpeed) m_fCurrentSpeed = m_fRunSpeed;
            m_fCurrentHead -= m_fCurrentSpeed;

            if (m_fCurrentHead <= 0)
            {
                // Stop lasts one tick: the head is already at or below 0, so the next subtraction
                // in updateStop keeps it there and switches to Shock at once.
                m_eBonusBarStep = enuBonusBarStep.Stop;
            }
            fixPositioning();
        }
        private void updateStop()
        {
            // No acceleration here; this extra step only deepens the overshoot the shake starts
            // from.
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                m_eBonusBarStep = enuBonusBarStep.Shock;
                m_fStopDegree = 0;
                // On a reversed run-in, the sound plays only when HasGoldSword finds a unit whose
                // icon is visible.
                if (m_isReverse)
                {
                    if (HasGoldSword()) GameMain.GetInstance.m_SoundMgr.PlaySound(44);
                }
            }
            fixPositioning();
        }
        private void updateShock()
        {
            // Damped shake: the amplitude decays by m_fShockStopSpeed and the offset swings as
            // -speed * cos(phase). With speed 3, factor 0.5 and power 1, the offset is -1.5 first;
            // the next tick's 0.75 is below 1, so the bar snaps to 0 and onBarEnd fires.
            m_fCurrentSpeed *= m_fShockStopSpeed;

            if (m_fCurrentSpeed < 1)
            {
                m_fCurrentHead = 0;
                fixPositioning();
                onBarEnd();
                return;
            }

            m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);

            m_fStopDegree += m_fShcokPower;
            fixPositioning();
        }
        private void fixPositioning()
        {
            // Applies the head as a y offset from BarInitPos; x and z always return to the base
            // values.
            setBarPos.x = BarInitPos.x;
            setBarPos.y = BarInitPos.y + m_fCurrentHead;
            setBarPos.z = BarInitPos.z;

            m_Trans.localPosition = setBarPos;
        }
        //----------------------------------------------------------------------
        //연출 로직
        private void MedalAnim()
        {
            // Plays 30 frames, one per tick, on the effect layer of the target units (list entries
            // from index 1). Frame 0 hides their icons. Frame 24 swaps each icon to the target
            // icon taken from entry 0 and shows it. After frame 29 the icons stay shown and the
            // effect is hidden.
            if (m_isEffecting)
            {
                m_Timer++;

                if (m_Timer == 1)
                {
                    m_Timer = 0;
                    if (m_AnimIndex < 30)
                    {

                        for (index_i = 1; index_i < m_AnimSetList.Count; index_i++)
                        {
                            m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Cat_medal_00" + m_AnimIndex.ToString("00"));
                        }

                        if (m_AnimIndex == 0)
                        {
                            for (index_i = 1; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(0, 0f);
                                m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(1, 1f);
                            }
                        }
                        else if (m_AnimIndex == 24)
                        {
                            for (index_i = 1; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(0, m_arySName[GetIconNum(m_BonusMgr.NowBonusState, m_AnimSetList[0])]);
                                m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(0, 1f);
                            }
                        }
                        m_AnimIndex++;
                    }
                    else
                    {
                        for (index_i = 1; index_i < m_AnimSetList.Count; index_i++)
                        {
                            m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(0, 1f);
                            m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(1, 0f);
                        }
                        m_isEffecting = false;
                    }
                }
            }
            else
            {
                // Closing wait: ten ticks after the frames end, onEffectEnd reports and goes Idle.
                m_Timer++;
                if (m_Timer == 10)
                {
                    onEffectEnd();
                }
            }

        }
        /// <summary>
        /// Reached only through onSwordAnimEnd once every sword has ended; it waits ten ticks, then
        /// reports and goes Idle.
        /// </summary>
        private void Sword_LionMouse()
        {
            if (m_isEffecting)
            {
                m_Timer++;
                if (m_Timer == 10)
                {
                    m_isEffecting = false;
                    onEffectEnd();
                }
            }
        }
        /// <summary>
        /// One frame every two ticks. Pass 3 plays border frames 0-15, pass 2 replays 8-15 and pass
        /// 1 plays explosion frames 0-15. That is 40 frames, or 80 ticks, before the ten-tick wait.
        /// </summary>
        private void GridBoomAnim_Normal()
        {
            if (m_isEffecting)
            {
                m_Timer++;
                if (m_Timer == 2)
                {
                    m_Timer = 0;
                    if (m_AnimLoopCount == 3 || m_AnimLoopCount == 2)
                    {
                        // The effect layer is shown and sized only on the very first frame.
                        if (m_AnimLoopCount == 3 && m_AnimIndex==0)
                        {
                            for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(1, 1f);
                                m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Border_Treasure_00" + m_AnimIndex.ToString("00"));
                                m_BonusBarUnit[m_AnimSetList[index_i]].MakePixelPerfect(1);
                            }
                        }
                        else
                        {
                            for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Border_Treasure_00" + m_AnimIndex.ToString("00"));
                            }
                        }
                            
                        m_AnimIndex++;
                        // After frame 15, pass 3 drops to 2 and restarts at frame 8; pass 2 drops
                        // to 1 and restarts at 0 for the explosion.
                        if (m_AnimIndex == 16)
                        {
                            m_AnimLoopCount--;
                            if (m_AnimLoopCount == 2)
                            {
                                m_AnimIndex = 8;
                            }
                            else if (m_AnimLoopCount == 1)
                            {
                                m_AnimIndex = 0;
                            }
                        }
                        else if (m_AnimIndex == 15)
                        {
                            // After frame 14 of the replay pass, bonus states 1 and 2 report early
                            // with onEffectEnd(false) and leave the step running; state 0 makes no
                            // report here.
                            if (m_BonusMgr.NowBonusState == 1 && m_AnimLoopCount == 2)
                            {
                                onEffectEnd(false);
                            }
                            else if (m_BonusMgr.NowBonusState == 2 && m_AnimLoopCount == 2)
                            {
                                onEffectEnd(false);
                            }
                        }
                    }
                    else if (m_AnimLoopCount == 1)
                    {
                        if (m_AnimIndex == 0)
                        {
                            for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(1, 1f);
                                m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Explosion_Treasure_00" + m_AnimIndex.ToString("00"));
                                m_BonusBarUnit[m_AnimSetList[index_i]].MakePixelPerfect(1);
                            }
                            // Every state reports once more as the explosion starts, again without
                            // going Idle.
                            onEffectEnd(false);
                        }
                        else
                        {
                            // From explosion frame 3 the icons are replaced by hidden "Boom"
                            // sprites, which SetGridFill later refills.
                            if (m_AnimIndex == 3)
                            {
                                for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                                {
                                    m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(0, "Boom");
                                    m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(0, 0f);
                                    
                                }

                            }
                            for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Explosion_Treasure_00" + m_AnimIndex.ToString("00"));
                            }
                        }
                        m_AnimIndex++;
                        // After explosion frame 15 the effect layer is hidden and m_isEffecting is
                        // cleared. m_Timer was just reset, so the wait lasts a full ten ticks.
                        if (m_AnimIndex == 16)
                        {
                            m_AnimLoopCount = 0;
                            m_isEffecting = false;

                            for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(1, 0f);

                            }
                        }
                    }
                }
            }
            else
            {
                m_Timer++;
                if (m_Timer == 10)
                {
                    onEffectEnd();
                }
            }


        }
        /// <summary>
        /// Same three passes as GridBoomAnim_Normal, with three differences. The early report comes
        /// after frame 11 of the replay pass and only in bonus state 1. No report is made as the
        /// explosion starts. The explosion stops after frame 14.
        /// </summary>
        private void GridBoomAnim_CrystalBall()
        {
            if (m_isEffecting)
            {
                m_Timer++;
                if (m_Timer == 2)
                {
                m_Timer = 0;
                if (m_AnimLoopCount == 3 || m_AnimLoopCount == 2)
                {
                    if (m_AnimLoopCount == 3 && m_AnimIndex==0)
                    {
                        for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                        {
                            m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(1, 1f);
                            m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Border_Treasure_00" + m_AnimIndex.ToString("00"));
                            m_BonusBarUnit[m_AnimSetList[index_i]].MakePixelPerfect(1);
                        }
                    }
                    else
                    {
                        for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                        {
                            m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Border_Treasure_00" + m_AnimIndex.ToString("00"));
                        }
                    }
                    

                    m_AnimIndex++;
                    if (m_AnimIndex == 16)
                    {
                        m_AnimLoopCount--;
                        if (m_AnimLoopCount == 2) { m_AnimIndex = 8; }
                        else if (m_AnimLoopCount == 1) { m_AnimIndex = 0; }
                    }
                    else if (m_AnimIndex == 12)
                    {
                        if (m_BonusMgr.NowBonusState == 1 && m_AnimLoopCount == 2) onEffectEnd(false);
                    }
                }
                else if (m_AnimLoopCount == 1)
                {
                    if (m_AnimIndex == 0)
                    {
                        for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                        {
                            m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(1, 1f);
                            m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Explosion_Treasure_00" + m_AnimIndex.ToString("00"));
                            m_BonusBarUnit[m_AnimSetList[index_i]].MakePixelPerfect(1);
                        }
                    }
                    else
                    {
                        if (m_AnimIndex == 3)
                        {
                            for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(0, "Boom");
                                m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(0, 0f);
                            }
                        }
                        for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                        {
                            m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(1, "Explosion_Treasure_00" + m_AnimIndex.ToString("00"));
                        }
                    }
                    m_AnimIndex++;
                    if (m_AnimIndex == 15)
                    {
                        m_AnimLoopCount = 0;
                        m_isEffecting = false;
                        for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                        {
                            m_BonusBarUnit[m_AnimSetList[index_i]].Alpha(1, 0f);
                        }
                    }
                }

                }
            }
            else
            {
                m_Timer++;
                if (m_Timer == 10)
                {
                    onEffectEnd();
                }
            }

        }
        /// <summary>
        /// One frame every two ticks over frames 0-12, only on units whose list entry is not -1.
        /// Frame 0 shows the effect layer, frame 2 reveals the refilled icon, and after frame 12
        /// the effect is hidden before the ten-tick wait.
        /// </summary>
        private void GridFillAnim()
        {
            if (m_isEffecting)
            {
                m_Timer++;
                if (m_Timer == 2)
                {
                    m_Timer = 0;
                    if (m_AnimIndex == 0)
                    {
                        for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                        {
                            if (m_AnimSetList[index_i] != -1)
                            {
                                m_BonusBarUnit[index_i].Alpha(1, 1f);
                                m_BonusBarUnit[index_i].SpriteName(1, "Reload_00" + m_AnimIndex.ToString("00"));
                                m_BonusBarUnit[index_i].MakePixelPerfect(1);
                            }
                        }
                    }
                    else
                    {
                        if (m_AnimIndex == 2)
                        {
                            for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                            {
                                if (m_AnimSetList[index_i] != -1)
                                    m_BonusBarUnit[index_i].Alpha(0, 1f);
                            }
                        }
                        for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                        {
                            if (m_AnimSetList[index_i] != -1)
                                m_BonusBarUnit[index_i].SpriteName(1, "Reload_00" + m_AnimIndex.ToString("00"));
                        }
                    }
                    m_AnimIndex++;
                    if (m_AnimIndex == 13)
                    {
                        m_isEffecting = false;
                        for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                        {
                            if (m_AnimSetList[index_i] != -1)
                                m_BonusBarUnit[index_i].Alpha(1, 0f);
                        }
                    }
                }
            }
            else
            {
                m_Timer++;
                if (m_Timer == 10)
                {
                    onEffectEnd();
                }
            }


        }
        /// <summary>
        /// Animates the icon layer itself through frames 1-15, two ticks each. After the first
        /// pass, m_EffectEnd is called directly while the step keeps running, and the frames
        /// restart at 1.
        /// </summary>
        private void CrystalBallAnim()
        {
            if (m_isEffecting)
            {
                m_Timer++;
                if (m_Timer == 2)
                {
                    m_Timer = 0;
                    if (m_AnimIndex < 16)
                    {
                        for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                        {
                            m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(0, "CrystalBall_" + m_AnimIndex.ToString("00"));
                        }
                        // Sizes the sprites once, on the first frame of the first pass.
                        if (m_AnimLoopCount == 2 && m_AnimIndex == 1)
                        {
                            for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].MakePixelPerfect(0);
                            }
                        }
                        m_AnimIndex++;
                    }
                    else
                    {
                        m_AnimLoopCount--;
                        if (m_AnimLoopCount > 0)
                        {
                            if (m_EffectEnd != null)
                                m_EffectEnd();

                            m_AnimIndex = 1;
                        }
                        else
                        {
                            // The last pass goes Idle and restores the static sprite without
                            // calling m_EffectEnd, so two passes produce only one end report.
                            m_isEffecting = false;
                            m_Timer = 0;
                            m_eBonusBarStep = enuBonusBarStep.Idle;

                            for (index_i = 0; index_i < m_AnimSetList.Count; index_i++)
                            {
                                m_BonusBarUnit[m_AnimSetList[index_i]].SpriteName(0, "CrystalBall");
                                m_BonusBarUnit[m_AnimSetList[index_i]].MakePixelPerfect(0);
                            }
                        }
                    }
                }
            }

        }
        private void ChangeAnim(string _state)
        {
            // Lasts ten ticks. Fade-out sets icon alpha to 0.9, 0.8 and so on down to 0, fade-in
            // sets it to 0.1 up to 1, and onEffectEnd fires on the tenth tick and goes Idle.
            if (_state == "FadeOut")
            {
                m_Timer++;
                if (m_Timer <= 10)
                {
                    for (index_i = 0; index_i < m_BonusBarUnit.Count; index_i++)
                    {
                        m_BonusBarUnit[index_i].Alpha(0, 1 - m_Timer * 0.1f);
                    }

                    if (m_Timer == 10) onEffectEnd();
                }
            }
            else if (_state == "FadeIn")
            {
                m_Timer++;
                if (m_Timer <= 10)
                {
                    for (index_i = 0; index_i < m_BonusBarUnit.Count; index_i++)
                    {
                        m_BonusBarUnit[index_i].Alpha(0, m_Timer * 0.1f);
                    }
                    if (m_Timer == 10) onEffectEnd();
                }
            }
        }
        private void GoldSwordAnim()
        {
            // Counts ten ticks while m_isEffecting is set, then clears it and reports through
            // onEffectEnd.
            if (m_isEffecting)
            {
                m_Timer++;
                if (m_Timer == 10)
                {
                    m_isEffecting = false;
                    onEffectEnd();
                }
            }
        }
        private void RunOut_Reverse()
        {
            // Sets fire on units from the bottom (unit 5) up to unit 0, each starting two frames
            // after the one below and playing fire frames 0-12. A unit whose icon is "Non" is
            // skipped. Frames come every two ticks.
            if (m_isEffecting)
            {
                m_Timer++;
                if (m_Timer == 2)
                {
                    m_Timer = 0;
                    m_TimeInterval = 2;

                    //6 -> 5 -> 4 -> 3 -> 2 -> 1
                    if (m_AnimIndex >= m_TimeInterval * 0 && m_AnimIndex <= m_TimeInterval * 0 + 12)
                    {
                        if (m_BonusBarUnit[5].SpriteName(0) != "Non")
                        {
                            m_BonusBarUnit[5].SpriteName(1, "Fire_00" + (m_AnimIndex - m_TimeInterval * 0).ToString("00"));
                            // On a unit's first fire frame its effect layer is shown; five frames
                            // later its icon is hidden.
                            if (m_AnimIndex==m_TimeInterval * 0)
                            {
                                m_BonusBarUnit[5].Alpha(1, 1f);
                                m_BonusBarUnit[5].MakePixelPerfect(1);
                            }
                            else if (m_AnimIndex == m_TimeInterval * 0 + 5)
                            {
                                m_BonusBarUnit[5].Alpha(0, 0f);
                            }
                        }
                    }
                    if (m_AnimIndex >= m_TimeInterval * 1 && m_AnimIndex <= m_TimeInterval * 1 + 12)
                    {
                        if (m_BonusBarUnit[4].SpriteName(0) != "Non")
                        {
                            m_BonusBarUnit[4].SpriteName(1, "Fire_00" + (m_AnimIndex - m_TimeInterval * 1).ToString("00"));
                            if (m_AnimIndex == m_TimeInterval * 1)
                            {
                                m_BonusBarUnit[4].Alpha(1, 1f);
                                m_BonusBarUnit[4].MakePixelPerfect(1);
                            }
                            else if (m_AnimIndex == m_TimeInterval * 1 + 5)
                            {
                                m_BonusBarUnit[4].Alpha(0, 0f);
                            }
                        }
                    }
                    if (m_AnimIndex >= m_TimeInterval * 2 && m_AnimIndex <= m_TimeInterval * 2 + 12)
                    {
                        if (m_BonusBarUnit[3].SpriteName(0) != "Non")
                        {
                            m_BonusBarUnit[3].SpriteName(1, "Fire_00" + (m_AnimIndex - m_TimeInterval * 2).ToString("00"));
                            if (m_AnimIndex == m_TimeInterval * 2)
                            {
                                m_BonusBarUnit[3].Alpha(1, 1f);
                                m_BonusBarUnit[3].MakePixelPerfect(1);
                            }
                            else if (m_AnimIndex == m_TimeInterval * 2 + 5)
                            {
                                m_BonusBarUnit[3].Alpha(0, 0f);
                            }
                        }
                    }
                    if (m_AnimIndex >= m_TimeInterval * 3 && m_AnimIndex <= m_TimeInterval * 3 + 12)
                    {
                        if (m_BonusBarUnit[2].SpriteName(0) != "Non")
                        {
                            m_BonusBarUnit[2].SpriteName(1, "Fire_00" + (m_AnimIndex - m_TimeInterval * 3).ToString("00"));
                            if (m_AnimIndex == m_TimeInterval * 3)
                            {
                                m_BonusBarUnit[2].Alpha(1, 1f);
                                m_BonusBarUnit[2].MakePixelPerfect(1);
                            }
                            else if (m_AnimIndex == m_TimeInterval * 3 + 5)
                            {
                                m_BonusBarUnit[2].Alpha(0, 0f);
                            }
                        }
                    }
                    if (m_AnimIndex >= m_TimeInterval * 4 && m_AnimIndex <= m_TimeInterval * 4 + 12)
                    {
                        if (m_BonusBarUnit[1].SpriteName(0) != "Non")
                        {
                            m_BonusBarUnit[1].SpriteName(1, "Fire_00" + (m_AnimIndex - m_TimeInterval * 4).ToString("00"));
                            if (m_AnimIndex == m_TimeInterval * 4)
                            {
                                m_BonusBarUnit[1].Alpha(1, 1f);
                                m_BonusBarUnit[1].MakePixelPerfect(1);
                            }
                            else if (m_AnimIndex == m_TimeInterval * 4 + 5)
                            {
                                m_BonusBarUnit[1].Alpha(0, 0f);
                            }
                        }
                    }
                    if (m_AnimIndex >= m_TimeInterval * 5 && m_AnimIndex <= m_TimeInterval * 5 + 12)
                    {
                        if (m_BonusBarUnit[0].SpriteName(0) != "Non")
                        {
                            m_BonusBarUnit[0].SpriteName(1, "Fire_00" + (m_AnimIndex - m_TimeInterval * 5).ToString("00"));
                            if (m_AnimIndex == m_TimeInterval * 5)
                            {
                                m_BonusBarUnit[0].Alpha(1, 1f);
                                m_BonusBarUnit[0].MakePixelPerfect(1);
                            }
                            else if (m_AnimIndex == m_TimeInterval * 5 + 5)
                            {
                                m_BonusBarUnit[0].Alpha(0, 0f);

                            }
                        }
                    }


                    // From frame 13 the effect layers are hidden bottom-up every two frames: frame
                    // 13 hides unit 5, 15 hides unit 4, and so on up to 21 for unit 1.
                    if (m_AnimIndex > 12 && m_AnimIndex <= m_TimeInterval * 5 + 12)
                    {
                        if ((m_AnimIndex - 13) % m_TimeInterval == 0)
                        {
                            m_BonusBarUnit[5 - ((m_AnimIndex - 13) / m_TimeInterval)].Alpha(1, 0f);
                        }
                    }
                    else if (m_AnimIndex == m_TimeInterval * 5 + 13)
                    {
                        // At frame 23, unit 0 (whose fire ran over frames 10-22) is hidden and the
                        // bar moves to +m_iHeight, ready for run-in. The ten-tick wait then ends
                        // with onBarEnd, not onEffectEnd.
                        m_BonusBarUnit[0].Alpha(1, 0f);
                        m_AnimIndex = 0;
                        m_fCurrentHead = m_iHeight;
                        fixPositioning();
                        m_isEffecting = false;
                    }
                    m_AnimIndex++;

                }
            }
            else
            {
                m_Timer++;
                if (m_Timer == 10)
                {
                    onBarEnd();
                }
            }
        }
        
        //---------------------------함수----------------------------------
        private void onBarEnd()
        {

            // Idle is set before the callback so the handler can start a new move with setRunOut
            // or setRunIn.
            m_eBonusBarStep = enuBonusBarStep.Idle;
            if (m_BarEnd != null)
            {
                m_BarEnd();
            }
        }
        private void onEffectEnd(bool _init = true)
        {
            // With _init false, the callback fires but m_Timer and the step are left alone, so the
            // running animation keeps playing; this is how effects report midway.
            if (_init)
            {
                m_Timer = 0;
                m_eBonusBarStep = enuBonusBarStep.Idle;
            }
            if (m_EffectEnd != null)
            {
                m_EffectEnd();
            }
        }
        private void onSwordAnimEnd(int _unitNum, string _state)
        {
            // Handles unit reports. CloseIcon hides the icon and marks it "Boom" for a later
            // refill. Attack reports are tallied in m_AnimIndex_2 and end reports in m_AnimIndex,
            // and each action fires when its tally equals the number of listed units, so every
            // listed unit must report each state exactly once.
            if (_state == "SilverSwordCloseIcon")
            {
                m_BonusBarUnit[_unitNum].Alpha(0, 0f);
                m_BonusBarUnit[_unitNum].SpriteName(0, "Boom");
            }
            else if (_state == "SilverSwordAttack")
            {
                // When the last listed unit attacks, listeners are told without going Idle.
                m_AnimIndex_2++;
                if (m_AnimIndex_2 == m_AnimSetList.Count)
                {
                    m_AnimIndex_2 = 0;
                    onEffectEnd(false);
                }
            }
            else if (_state == "SilverSwordEnd")
            {
                m_BonusBarUnit[_unitNum].ActiveSilverSword(false);
                m_AnimIndex++;
                // After every sword has ended, the step switches to Sword_LionMouse for a ten-tick
                // wait before the final report.
                if (m_AnimIndex == m_AnimSetList.Count)
                {
                    m_AnimIndex = 0;
                    m_Timer = 0;
                    m_eBonusBarStep = enuBonusBarStep.Sword_LionMouse;
                    m_isEffecting = true;
                }
            }
            else if (_state == "GoldSwordCloseIcon")
            {
                // Gold sword closing only hides the icon; the sprite name is kept.
                m_BonusBarUnit[_unitNum].Alpha(0, 0f);
            }
            else if (_state == "GoldSword_Success")
            {
                // Success and fail share m_AnimIndex, so any mix of the two completes once every
                // listed unit has reported.
                m_AnimIndex++;
                if (m_AnimIndex == m_AnimSetList.Count)
                {
                    m_AnimIndex = 0;
                    onEffectEnd();
                }
            }
            else if (_state == "GoldSword_Fail")
            {
                m_AnimIndex++;
                if (m_AnimIndex == m_AnimSetList.Count)
                {
                    m_AnimIndex = 0;
                    onEffectEnd();
                }
            }
            else if (_state == "GoldSwordEnd")
            {
                // Turns off both gold sword variants without touching any count.
                m_BonusBarUnit[_unitNum].ActiveGoldSword(false, true);
                m_BonusBarUnit[_unitNum].ActiveGoldSword(false, false);
            }
        }
        private void onLionSpecialAttackAnimEnd(int _unitNum, string _state)
        {
            // Same pattern as the silver sword handler, but the last end report calls onEffectEnd
            // directly and goes Idle with no wait.
            if (_state == "LionSpecialAttackCloseIcon")
            {
                m_BonusBarUnit[_unitNum].Alpha(0, 0f);
                m_BonusBarUnit[_unitNum].SpriteName(0, "Boom");
            }
            else if (_state == "LionSpecialAttack")
            {
                m_AnimIndex_2++;
                if (m_AnimIndex_2 == m_AnimSetList.Count)
                {
                    m_AnimIndex_2 = 0;
                    onEffectEnd(false);
                }
            }
            else if (_state == "LionSpecialAttackEnd")
            {

                m_BonusBarUnit[_unitNum].ActiveLionSpecialAttack(false);

                m_AnimIndex++;
                if (m_AnimIndex == m_AnimSetList.Count)
                {
                    m_AnimIndex = 0;
                    onEffectEnd();
                }
            }
        }
        private bool HasGoldSword()
        {
            // Returns true when at least one unit's icon layer alpha is not 0, whatever its
            // sprite.
            index_r = 0;
            for (index_i = 0; index_i < m_BonusBarUnit.Count; index_i++)
            {
                if (m_BonusBarUnit[index_i].GetAlph(0) != 0f) index_r++;
            }
            if(index_r>0)return true;
            else return false;
        }
        //---------------------------int리턴함수----------------------
        private int GetIconNum(int _bonusGameState, int _iconNum)
        {
            // Icon 5 maps to sprite slot 7 in state 0, 6 in state 2 and 5 otherwise; every other
            // icon keeps its own value.
            if (_iconNum == 5)
            {
                if (_bonusGameState == 0) return 7;
                else if (_bonusGameState == 2) return 6; 
                else return 5;
            }
            else
                return _iconNum;
        }
        private int GetBarUnitState(int _bonusGameState, int _barNum)
        {
            // Returns 6 for the outer bars, 4 for the next ones in and 2 for the middle, over 5
            // bars in state 0, 6 in state 1 and 7 in state 2. For example, state 1 with bar 3
            // gives 2, and anything out of range gives 0.
            if (_bonusGameState == 0)
            {
                if (_barNum == 0 || _barNum == 4) return 6;
                else if (_barNum == 1 || _barNum == 3) return 4;
                else if (_barNum == 2) return 2;
                else return 0;
            }
            else if (_bonusGameState == 1)
            {
                if (_barNum == 0 || _barNum == 5) return 6;
                else if (_barNum == 1 || _barNum == 4) return 4;
                else if (_barNum == 2 || _barNum == 3) return 2;
                else return 0; 
            }
            else if (_bonusGameState == 2)
            {
                if (_barNum == 0 || _barNum == 6) return 6;
                else if (_barNum == 1 || _barNum == 5) return 4;
                else if (_barNum == 2 || _barNum == 3 || _barNum == 4) return 2;
                else return 0; 
            }
            return 0;
        }
        //---------------------float리턴 함수-------------------------
        private float GetAngle(Vector3 _myPos, Vector3 _TargetPos)
        {
            // Returns signed degrees measured from straight down towards the target, positive to
            // the right. A target directly below gives 0, directly right 90, directly left -90 and
            // directly above 180. Equal x and y return 0 before the division by the length, and
            // the factor converts radians to degrees.
            if (_myPos.x == _TargetPos.x && _myPos.y == _TargetPos.y) return 0f;
            _TargetPos -= _myPos;
            float _angle = (Mathf.Acos(-_TargetPos.y / _TargetPos.magnitude)) * 57.295776f;
            if (_TargetPos.x < 0) return -_angle;
            else return _angle;
        }
        public float GetBarPosX()
        {
            // Reads the live position; the head offset only ever changes y.
            return m_Trans.localPosition.x;
        }
        public float GetBarUnitPosY(int _unitNum)
        {
            // Unit y as placed by SetBarIcon, for example 42 for unit 2.
            return m_BonusBarUnit_Trans[_unitNum].localPosition.y;
        }
    }
}
