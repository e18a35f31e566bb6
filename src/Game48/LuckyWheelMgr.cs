/*
 * Runs an eight-segment prize wheel. ActiveLuckyWheel picks which segment (1 to 8) holds the
 * requested award and fills the other segments. StartLuckyWheel then begins a state machine in
 * tick that turns the wheel through the Ready, Rotating and Stopping steps, lands inside the
 * chosen segment, lights it and starts the character's action. LuckyManAnimOver either shows the
 * score, after which ScorePlayOver starts the closing delay, or starts that delay directly for
 * awards 250 and 251. The closing delay stops the music and fires m_CallBack. tick must be called
 * every frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game48
{
    public class LuckyWheelMgr : MonoBehaviour
    {
        /// <summary>
        /// Current step of the tick state machine; IDLE means the wheel is waiting on an outside
        /// call.
        /// </summary>
        public eAnimStep m_eAnimStep = eAnimStep.IDLE;

        public Lucky_unit[] m_LuckyUnit = new Lucky_unit[8];

        public Transform m_LuckyWheel;

        public UIPanel m_Self;

        public LuckyManAnim m_LuckyMan;

        public ShowScoreAnim m_ScoreAnim;

        /// <summary>
        /// Degrees turned in the positive direction during the Ready step; together with
        /// m_RotSpeed_Ready, it sets that step's length.
        /// </summary>
        public float m_RotReady_Angle;

        public float m_RotSpeed_Ready;
        public float m_RotSpeed_Rotating;
        float m_RotSpeed_Stopping;

        /// <summary>
        /// Degrees left for the Stopping step. It is chosen in 225–244, corrected at the end of
        /// Rotating, then counted down to 0.
        /// </summary>
        float m_Angle_ReadyStop;

        /// <summary>
        /// 1-based segment that holds m_TargetAward; its unit is m_LuckyUnit[index − 1].
        /// </summary>
        int m_TargetAward_Index;

        int m_TargetAward;

        /// <summary>
        /// Full turns added to the Rotating distance.
        /// </summary>
        public int m_RotCount;

        /// <summary>
        /// Length in ticks of the Ready or Rotating step; the Rotating value is truncated to a
        /// whole number of ticks.
        /// </summary>
        float m_AnimTime;

        /// <summary>
        /// End angle of the current step: first the Ready end point, then the final z angle inside
        /// the chosen segment.
        /// </summary>
        float m_TartgetAngle;
        float m_RandomAngle;

        int m_OverDelayTime;

        int m_Timer;

        float m_NowAngle;

        Vector3 m_setRot = Vector3.zero;

        bool m_isPlaying;

        int SetIndex_X;

        public SoundMgr m_SoundMgr;

        /// <summary>
        /// Degrees turned since the last click sound; it carries over between Rotating and
        /// Stopping.
        /// </summary>
        float m_TempAngle;
        public delegate void m_delegate();
        public m_delegate m_CallBack;

        /// <summary>
        /// Steps in the order tick runs them. DELAYTIME_WheelOver falls back to IDLE until
        /// LuckyManAnimOver or ScorePlayOver starts DELAYTIME_ManOver.
        /// </summary>
        public enum eAnimStep
        { 
            IDLE,
            StartCircle_Ready,
            StartCircle_Rotating,
            StartCircle_Stopping,
            DELAYTIME_WheelOver,
            DELAYTIME_ManOver,
        }

        /// <summary>
        /// m_LuckyMan keeps ticking even in IDLE, for as long as the wheel is active.
        /// </summary>
        public void tick()
        {

            if (!m_isPlaying)
                return;

            m_LuckyMan.tick();

            if (m_eAnimStep == eAnimStep.IDLE)
                return;

            if (m_eAnimStep == eAnimStep.StartCircle_Ready)
            {
                // The first 9 ticks are a pause. The wheel then turns m_RotSpeed_Ready degrees per
                // tick for m_AnimTime ticks.
                if (m_Timer < m_AnimTime + 9 && m_Timer >= 9)
                {
                    m_setRot.z += m_RotSpeed_Ready;

                    m_LuckyWheel.localEulerAngles = m_setRot;
                }
                else if(m_Timer >= m_AnimTime + 9)
                {
                    m_setRot.z = m_TartgetAngle;

                    m_LuckyWheel.localEulerAngles = m_setRot;

                    m_NowAngle = m_TartgetAngle;

                    m_Angle_ReadyStop = UnityEngine.Random.Range(225, 245);

                    m_RandomAngle = UnityEngine.Random.Range(5, 40);

                    // Places the final angle 5–39 degrees inside the chosen segment: segment 1
                    // gives 320–354 and segment 8 gives 5–39, the same 45-degree bands
                    // NowAwardStay uses.
                    m_TartgetAngle = (8 - m_TargetAward_Index) * 45f + m_RandomAngle;

                    if (m_NowAngle > m_TartgetAngle)
                    {
                        // Rotating distance is the full turns plus the downward gap from the
                        // current angle to the target, minus the part left for Stopping. Example:
                        // now 90, target 245, 3 turns, stop 230 and speed 10 give 1080 + (360 −
                        // 155) − 230 = 1055, which truncates to 105 ticks.
                        m_AnimTime = (int)((m_RotCount * 360f + (m_NowAngle - m_TartgetAngle) - m_Angle_ReadyStop) / m_RotSpeed_Rotating);
                    }
                    else
                    {
                        m_AnimTime = (int)((m_RotCount * 360f + (360f - (m_TartgetAngle - m_NowAngle)) - m_Angle_ReadyStop) / m_RotSpeed_Rotating);
                    }

                    m_eAnimStep = eAnimStep.StartCircle_Rotating;
                    m_Timer = 0;

                    return;
                }
                m_Timer++;
            }
            else if(m_eAnimStep == eAnimStep.StartCircle_Rotating)
            {
                if (m_Timer < m_AnimTime)
                {
                    m_setRot.z -= m_RotSpeed_Rotating;

                    m_LuckyWheel.localEulerAngles = m_setRot;
                    m_TempAngle += m_RotSpeed_Rotating;
                    // A click sound plays every 24 degrees turned.
                    if (m_TempAngle >= 24f)
                    {
                        m_TempAngle = 0f;

                        m_SoundMgr.PlaySound(6);
                    }

                }
                else
                {
                    float _TempDis = 0;
                    // Unity reports z in 0–360, and the whole-tick truncation leaves the wheel off
                    // the ideal point, target + stop − 360. The gap is added to the stopping
                    // distance, wrapped by 360 when above 350, so Stopping still ends on the
                    // target. Example: target 245 and stop 230 give a reference of 115; a reading
                    // of 120 makes the stop 235 and sets z to 120.
                    _TempDis = m_LuckyWheel.localEulerAngles.z - (m_TartgetAngle - (360 - m_Angle_ReadyStop));

                    if(_TempDis >350)
                    {
                        m_Angle_ReadyStop += _TempDis - 360;

                    }
                    else
                    {
                        m_Angle_ReadyStop += _TempDis;

                    }


                    m_setRot.z = m_TartgetAngle - (360 - m_Angle_ReadyStop);

                    m_LuckyWheel.localEulerAngles = m_setRot;

                    // Stopping starts at the Rotating speed and slows down from there.
                    m_RotSpeed_Stopping = m_RotSpeed_Rotating;

                    m_eAnimStep = eAnimStep.StartCircle_Stopping;
                    m_Timer = 0;

                    return;
                }

                m_Timer++;
            }
            else if(m_eAnimStep == eAnimStep.StartCircle_Stopping)
            {
                if (m_Angle_ReadyStop > 0)
                {
                    m_setRot.z -= m_RotSpeed_Stopping;

                    m_LuckyWheel.localEulerAngles = m_setRot;

                    m_Angle_ReadyStop -= m_RotSpeed_Stopping;

                    m_TempAngle += m_RotSpeed_Stopping;
                    // Click spacing shrinks with speed: 24 degrees above 2 per tick, 17 above 1,
                    // and 10 otherwise.
                    if(m_RotSpeed_Stopping >2)
                    {
                        if (m_TempAngle >= 24f)
                        {
                            m_TempAngle = 0f;

                            m_SoundMgr.PlaySound(6);
                        }
                    }
                    else if(m_RotSpeed_Stopping > 1)
                    {
                        if (m_TempAngle >= 17f)
                        {
                            m_TempAngle = 0f;

                            m_SoundMgr.PlaySound(6);
                        }
                    }
                    else
                    {
                        if (m_TempAngle >= 10f)
                        {
                            m_TempAngle = 0f;

                            m_SoundMgr.PlaySound(6);
                        }
                    }
                    

                    // Every 5 ticks, starting at tick 0, a speed above 2 drops by 1. At 2 or
                    // below, the speed is held at 2 until fewer than 53 degrees remain, then drops
                    // by 0.2 per step to a floor of 0.2. Example: a speed of 10 reaches 2 at tick
                    // 35.
                    if (m_Timer % 5 == 0)
                    {
                        if (m_RotSpeed_Stopping > 2)
                        {
                            m_RotSpeed_Stopping--;
                        }
                        else if (m_Angle_ReadyStop< 53)
                        {
                            if (m_RotSpeed_Stopping > .2f)
                            {
                                m_RotSpeed_Stopping -= .2f;
                            }
                            else
                            {
                                m_RotSpeed_Stopping = .2f;
                            }
                        }
                        else
                        {
                            m_RotSpeed_Stopping = 2;
                        }

                    }



                }
                else
                {
                    // The countdown can pass below 0, so the angle is snapped to the exact target
                    // before the segment is lit.
                    m_setRot.z = m_TartgetAngle;

                    m_LuckyWheel.localEulerAngles = m_setRot;

                    m_SoundMgr.PlaySound(7);

                    m_LuckyUnit[m_TargetAward_Index - 1].SetLight();

                    m_eAnimStep = eAnimStep.DELAYTIME_WheelOver;
                    m_Timer = 0;
                    return;
                }

                m_Timer++;

            }
            else if (m_eAnimStep == eAnimStep.DELAYTIME_WheelOver)
            {
                m_Timer++;
                if(m_Timer == 15)
                {
                    m_eAnimStep = eAnimStep.IDLE;
                    m_Timer = 0;

                    m_SoundMgr.PlaySound(8);

                    if (m_TargetAward == 250 || m_TargetAward == 251)
                    {
                        m_LuckyMan.SetActiveAction(true, 2, false);
                    }
                    else
                    {
                        m_LuckyMan.SetActiveAction(true, 2, false);

                    }
                }
            }
            else if(m_eAnimStep == eAnimStep.DELAYTIME_ManOver)
            {

                m_Timer++;
                if (m_Timer == m_OverDelayTime)
                {
                    m_eAnimStep = eAnimStep.IDLE;
                    m_Timer = 0;
                    m_SoundMgr.StopMusic(0, true);

                    if (m_CallBack != null)
                    {
                        m_CallBack();
                    }
                }
            }

        }

        /// <summary>
        /// Maps an angle to its segment: [315, 360) gives 1, then one segment per 45 degrees down
        /// to [0, 45), which gives 8. Angles of 360 or more and negative angles give 999. Example:
        /// 100 gives 6.
        /// </summary>
        int NowAwardStay(float _nowAngle)
        {
            int _Index = 999;

            if (_nowAngle < 360)
            {



                if (_nowAngle >= 315)
                {
                    _Index = 1;
                }
            }

            if (_nowAngle < 315 && _nowAngle >= 270)
            {
                _Index = 2;
            }
            else if (_nowAngle < 270 && _nowAngle >= 225)
            {
                _Index = 3;
            }
            else if (_nowAngle < 225 && _nowAngle >= 180)
            {
                _Index = 4;
            }
            else if (_nowAngle < 180 && _nowAngle >= 135)
            {
                _Index = 5;
            }
            else if (_nowAngle < 135 && _nowAngle >= 90)
            {
                _Index = 6;
            }
            else if (_nowAngle < 90 && _nowAngle >= 45)
            {
                _Index = 7;
            }
            else if (_nowAngle < 45 && _nowAngle >= 0)
            {
                _Index = 8;
            }

            return _Index;
        }

        /// <summary>
        /// With _isActive true, resets, starts the music, picks the target segment and fills all
        /// eight units, then shows the panel. With false, hides the panel, stops tick and closes
        /// every award.
        /// </summary>
        public void ActiveLuckyWheel(bool _isActive,int _AwardNum=0)
        {
            if(_isActive)
            {
                
                ResetValue();

                m_isPlaying = true;

                m_SoundMgr.PlayMusic(5, 0, true);

                // The integer overload of Random.Range excludes its upper bound, so the segment is
                // 1–8.
                m_TargetAward_Index = UnityEngine.Random.Range(1, 9);

                m_TargetAward = _AwardNum;

                m_tRanList.Clear();

                // Seeds the used-area list with the target's area, so no random segment shows an
                // award from the same band. Awards 250 and 251 map to 999, which excludes nothing.
                m_tRanList.Add(GetAwardArea(m_TargetAward));

                if (m_TargetAward == 251)
                {
                    // The 250 award goes 1–3 segments after the target, wrapped by GetIndex; the
                    // other six segments get random awards.
                    m_iRandom_Free = UnityEngine.Random.Range(1, 4);

                    for (SetIndex_X = 0; SetIndex_X < m_LuckyUnit.Length; SetIndex_X++)
                    {
                        if (SetIndex_X == m_TargetAward_Index - 1)
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(m_TargetAward);
                        }
                        else if (SetIndex_X == GetIndex(m_TargetAward_Index + m_iRandom_Free) - 1)
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(250);
                        }
                        else
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(GetRandomAwardNum(GetRandomAwardArea()));
                        }
                    }
                }
                else if (m_TargetAward == 250)
                {
                    // The 251 award goes 1–4 segments before the target; the other six segments
                    // get random awards.
                    m_iRandom_Bonus = UnityEngine.Random.Range(1, 5);

                    for (SetIndex_X = 0; SetIndex_X < m_LuckyUnit.Length; SetIndex_X++)
                    {
                        if (SetIndex_X == m_TargetAward_Index - 1)
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(m_TargetAward);
                        }
                        else if (SetIndex_X == GetIndex(m_TargetAward_Index - m_iRandom_Bonus) - 1)
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(251);
                        }
                        else
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(GetRandomAwardNum(GetRandomAwardArea()));
                        }
                    }
                }
                else
                {
                    // Offsets −1 to −4 and +1 to +3 land on different segments after wrapping, and
                    // neither equals the target, so the three fixed segments never collide. The
                    // remaining five segments draw from the areas still unused.
                    m_iRandom_Bonus = UnityEngine.Random.Range(1, 5);
                    m_iRandom_Free = UnityEngine.Random.Range(1, 4);

                    for (SetIndex_X = 0; SetIndex_X < m_LuckyUnit.Length; SetIndex_X++)
                    {
                        if (SetIndex_X == m_TargetAward_Index - 1)
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(m_TargetAward);
                        }
                        else if (SetIndex_X == GetIndex(m_TargetAward_Index - m_iRandom_Bonus) - 1)
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(251);
                        }
                        else if (SetIndex_X == GetIndex(m_TargetAward_Index + m_iRandom_Free) - 1)
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(250);
                        }
                        else
                        {
                            m_LuckyUnit[SetIndex_X].ShowAward(GetRandomAwardNum(GetRandomAwardArea()));
                        }
                    }
                }
                
                
                m_Self.alpha = 1;
            }
            else
            {
                m_isPlaying = false;
                m_Self.alpha = 0;

                for(SetIndex_X = 0; SetIndex_X< m_LuckyUnit.Length; SetIndex_X++)
                {
                    m_LuckyUnit[SetIndex_X].CloseAward();
                }
            }
        }

        int m_iRandom_Bonus;
        int m_iRandom_Free;

        /// <summary>
        /// Must follow ActiveLuckyWheel(true). The Ready length is angle ÷ speed; for example, 90
        /// degrees at 3 per tick runs 30 ticks after the 9-tick pause.
        /// </summary>
        public void StartLuckyWheel()
        {
            m_NowAngle = m_LuckyWheel.localEulerAngles.z;

            m_setRot.z = m_NowAngle;

            m_TartgetAngle = m_NowAngle + m_RotReady_Angle;

            m_AnimTime = m_RotReady_Angle / m_RotSpeed_Ready;

            m_LuckyMan.SetActiveAction(true, 0,false);

            m_eAnimStep = eAnimStep.StartCircle_Ready;

        }

        /// <summary>
        /// Starts the 15-tick closing delay after the score display.
        /// </summary>
        public void ScorePlayOver()
        {
            m_OverDelayTime = 15;

            m_eAnimStep = eAnimStep.DELAYTIME_ManOver;
        }

        /// <summary>
        /// Awards below 250 show the score and then wait for ScorePlayOver; 250 and 251 skip the
        /// score and wait 25 ticks.
        /// </summary>
        public void LuckyManAnimOver()
        {
            if(m_TargetAward<250)
            {
                m_ScoreAnim.ShowScore("ShowScore", "LuckyWheel", m_TargetAward, true);

            }
            else
            {
                m_OverDelayTime = 25;

                m_eAnimStep = eAnimStep.DELAYTIME_ManOver;

            }
        }

        /// <summary>
        /// Wraps a 1-based segment number once into 1..8: 10 gives 2 and −2 gives 6. Inputs further
        /// out are not wrapped.
        /// </summary>
        int GetIndex(int _Index)
        {
            if(_Index >8)
            {
                return _Index - 8;
            }
            else if (_Index <1)
            {
                return _Index + 8;
            }

            return _Index;
        }

        /// <summary>
        /// Award bands 1–10, 11–20, 21–30, 31–50, 51–80 and 81–120 give areas 1–6; any other value
        /// gives 999.
        /// </summary>
        int GetAwardArea(int _Num)
        {
            if (_Num >= 1 && _Num <= 10)
            {
                return 1;
            }
            else if (_Num >= 11 && _Num <= 20)
            {
                return 2;
            }
            else if (_Num >= 21 && _Num <= 30)
            {
                return 3;
            }
            else if (_Num >= 31 && _Num <= 50)
            {
                return 4;
            }
            else if (_Num >= 51 && _Num <= 80)
            {
                return 5;
            }
            else if (_Num >= 81 && _Num <= 120)
            {
                return 6;
            }
            
            return 999;
        }

        int m_TempRanNum;
        List<int> m_tRanList = new List<int>();
        /// <summary>
        /// Draws an area 1–6 not yet in m_tRanList and records it. The loop ends only while an
        /// unused area remains, and ActiveLuckyWheel never asks for more areas than are left.
        /// </summary>
        int GetRandomAwardArea()
        {
 
                m_TempRanNum = UnityEngine.Random.Range(1, 7);

                while (m_tRanList.Contains(m_TempRanNum))
                {
                    m_TempRanNum = UnityEngine.Random.Range(1, 7);

                }

            m_tRanList.Add(m_TempRanNum);

            return m_TempRanNum;
        }

        /// <summary>
        /// Returns a random award inside the area's band, with the upper bound excluded so area 1
        /// gives 1–10, matching GetAwardArea; an unknown area gives 1.
        /// </summary>
        int GetRandomAwardNum(int _Area)
        {
            if (_Area == 1)
            {
                return UnityEngine.Random.Range(1, 11);
            }
            else if (_Area == 2)
            {
                return UnityEngine.Random.Range(11, 21);
            }
            else if (_Area == 3)
            {
                return UnityEngine.Random.Range(21, 31);
            }
            else if (_Area == 4)
            {
                return UnityEngine.Random.Range(31, 51);
            }
            else if (_Area == 5)
            {
                return UnityEngine.Random.Range(51, 81);
            }
            else if (_Area == 6)
            {
                return UnityEngine.Random.Range(81, 121);
            }

            return 1;

        }

        /// <summary>
        /// Clears only the step timer and the character; the angles, m_eAnimStep and m_TempAngle
        /// keep their values.
        /// </summary>
        void ResetValue()
        {
            m_Timer = 0;
            m_LuckyMan.ResetValue();

        }

    }
}
