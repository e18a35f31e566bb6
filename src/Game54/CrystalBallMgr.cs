/*
 * Runs a crystal-ball sequence as two state machines that Update advances side by side every
 * frame: one moves the ball's transform, the other steps its sprite frames. StartShowCrystalBall
 * starts both, and the sprite machine loops until StopAndChooseTarget sets a stop flag and a
 * target mode. The sprite machine then plays a target animation that calls StartToFly, which hands
 * the movement machine a straight flight to m_EndPos. Progress goes out through the
 * m_CrystalBallAnimEnd callback, first as "ReadyStop" when the random loop count runs out and then
 * as "FlyOver" on arrival.
 */
using UnityEngine;

namespace Game54
{
    public class CrystalBallMgr : MonoBehaviour
    {
        /// <summary>
        /// Movement states. Showing, Looping and Looping_ReadyFly bob the ball on a sine of m_Angle
        /// around m_Original_Y. GetStop moves it in a straight line to m_EndPos and then returns it
        /// to Looping around the end point.
        /// </summary>
        public enum enuCrystalBallMovingStep
        {
            Idle,
            Showing,
            Looping,//水球晃動
            Looping_ReadyFly,
            GetStop,
        }
        public enuCrystalBallMovingStep m_eCrystalBallMovingStep = enuCrystalBallMovingStep.Idle;

        /// <summary>
        /// Sprite states, each stepping one frame every second Update. GetMouse and GetLion are
        /// entered only from Looping, once m_ReadyStop is set and m_TargetMode is 0 or 2.
        /// </summary>
        public enum enuCrystalBallStep
        {
            Idle,
            Showing,//出現動畫
            Looping,//待機動畫
            GetMouse,
            GetLion,
        }
        public enuCrystalBallStep m_eCrystalBallStep = enuCrystalBallStep.Idle;

        public delegate void m_delegate(string _state);
        /// <summary>
        /// Invoked only with "ReadyStop", when m_RandomCount reaches zero during the sprite loop,
        /// and with "FlyOver", when the flight reaches m_EndPos. A null value skips both calls.
        /// </summary>
        public m_delegate m_CrystalBallAnimEnd;

        public Transform m_CrystalBall;
        public UISprite m_CrystalBall_Spr;
        public UISprite m_CrystalBall_FX;

        /// <summary>
        /// Only 0 (GetMouse) and 2 (GetLion) are acted on. Any other value leaves the sprite
        /// machine looping even after a stop request.
        /// </summary>
        public int m_TargetMode;

        public float m_MoveSpeed_Showing;
        public float m_Radius_Showing;
        public float m_MoveSpeed_Looping;
        public float m_Radius_Looping;
        public float m_MoveSpeed_Flying;
        public float m_Radius_Flying;

        /// <summary>
        /// Only m_StartPos.y is read, as the bobbing baseline, while m_EndPos is both the flight
        /// target and the new baseline after landing.
        /// </summary>
        public Vector3 m_StartPos;
        public Vector3 m_EndPos;
        /// <summary>
        /// Treated as a frame count: the flight speed is the distance divided by this value, so the
        /// trip takes about this many Updates.
        /// </summary>
        public int m_FlyTime;

        private float m_MoveSpeed;
        private float m_Radius;
        /// <summary>
        /// Baseline y for the sine bob, with m_Radius as amplitude and m_Angle in degrees as phase.
        /// </summary>
        private float m_Original_Y;
        private float m_Angle;
        private float m_FlySpeed;

        /// <summary>
        /// m_ReadyStop is set by StopAndChooseTarget and cleared on the first frame of the target
        /// animation. m_ReadyFly is set once by StartToFly and gates the flight and the sound 39
        /// cue.
        /// </summary>
        private bool m_ReadyStop;
        private bool m_ReadyFly;

        /// <summary>
        /// Number of loop passes, counted at frame 11 and frame 20, before "ReadyStop" is sent. It
        /// is set to 1 or 2 by StartShowCrystalBall.
        /// </summary>
        public int m_RandomCount;

        /// <summary>
        /// Frame number shared by all sprite states and carried over between them, so GetMouse
        /// starts at frame 13 and GetLion at frame 3, whichever frame Looping stopped on.
        /// </summary>
        private int m_AnimIndex;

        private Vector3 SetVec3 = Vector3.zero;

        /// <summary>
        /// Frame counter that makes each sprite state advance on every second Update.
        /// </summary>
        private int Timer;

        /// <summary>
        /// Sets both machines to Idle so Update does nothing, and hides both sprites. The position,
        /// m_AnimIndex and the flags stay as they are until StartShowCrystalBall resets them.
        /// </summary>
        public void ResetCrystalBall()
        {
            m_eCrystalBallMovingStep = enuCrystalBallMovingStep.Idle;
            m_eCrystalBallStep = enuCrystalBallStep.Idle;
            Timer = 0;
            m_CrystalBall_FX.alpha = 0;
            m_CrystalBall_Spr.alpha = 0;
        }

        /// <summary>
        /// The movement switch runs before the sprite switch, so a state change made by StartToFly
        /// in the sprite switch takes effect in the next frame's movement step.
        /// </summary>
        void Update()
        {
            switch (m_eCrystalBallMovingStep)
            {
                case enuCrystalBallMovingStep.Idle:
                    break;
                case enuCrystalBallMovingStep.Showing:
                    {
                        m_Angle += m_MoveSpeed;
                        // Keeps the phase within 360 degrees, since only its sine is used.
                        if (m_Angle > 360)
                        {
                            m_Angle -= 360;
                        }
                        // Only SetVec3.y is written while bobbing, so the bobbing states drive x and z of
                        // the local position from SetVec3's other fields, not from the current
                        // position.
                        SetVec3.y = m_Original_Y + m_Radius * Mathf.Sin(m_Angle * Mathf.Deg2Rad);
                        m_CrystalBall.localPosition = SetVec3;

                        // At 180 degrees the sine is back to zero, so switching to the looping
                        // radius here causes no jump in y. For example, a showing speed of 5
                        // reaches 180 after 36 frames, one full rise and fall.
                        if (m_Angle == 180)
                        {
                            m_MoveSpeed = m_MoveSpeed_Looping;
                            m_Radius = m_Radius_Looping;
                            m_eCrystalBallMovingStep = enuCrystalBallMovingStep.Looping;
                        }
                    }
                    break;
                case enuCrystalBallMovingStep.Looping:
                    {
                        m_Angle += m_MoveSpeed;
                        if (m_Angle > 360)
                        {
                            m_Angle -= 360;
                        }
                        SetVec3.y = m_Original_Y + m_Radius * Mathf.Sin(m_Angle * Mathf.Deg2Rad);
                        m_CrystalBall.localPosition = SetVec3;
                    }
                    break;
                case enuCrystalBallMovingStep.Looping_ReadyFly:
                    {
                        m_Angle += m_MoveSpeed;
                        if (m_Angle > 360)
                        {
                            m_Angle -= 360;
                        }
                        SetVec3.y = m_Original_Y + m_Radius * Mathf.Sin(m_Angle * Mathf.Deg2Rad);
                        m_CrystalBall.localPosition = SetVec3;

                        // StartToFly sets m_ReadyFly and this state in the same call, so the
                        // flight normally starts on the next frame.
                        if (m_ReadyFly)
                        {
                            m_Angle = 0;
                            m_MoveSpeed = m_MoveSpeed_Flying;
                            m_Radius = m_Radius_Flying;
                            // Per-frame step that covers the distance in m_FlyTime frames. For
                            // example, 300 units with m_FlyTime 30 gives 10 units per frame. The
                            // flying speed and radius set just above are used only by the Looping
                            // state after landing.
                            m_FlySpeed = Vector3.Distance(SetVec3, m_EndPos) / m_FlyTime;
                            m_eCrystalBallMovingStep = enuCrystalBallMovingStep.GetStop;
                        }
                    }
                    break;
                case enuCrystalBallMovingStep.GetStop:
                    {
                        // MoveTowards never overshoots, so the position eventually equals m_EndPos
                        // exactly and the equality test below ends the flight.
                        m_CrystalBall.localPosition = Vector3.MoveTowards(m_CrystalBall.localPosition, m_EndPos, m_FlySpeed);
                        if (m_CrystalBall.localPosition == m_EndPos)
                        {
                            // Rebases the bob on the landing point, so Looping keeps x and z at
                            // m_EndPos and sways y around m_EndPos.y.
                            m_Original_Y = m_EndPos.y;
                            SetVec3 = m_EndPos;
                            m_eCrystalBallMovingStep = enuCrystalBallMovingStep.Looping;
                            if (m_CrystalBallAnimEnd != null)
                            {
                                m_CrystalBallAnimEnd("FlyOver");
                            }
                        }
                    }
                    break;
            }

            switch (m_eCrystalBallStep)
            {
                case enuCrystalBallStep.Idle:
                    break;
                case enuCrystalBallStep.Showing:
                    {
                        Timer++;
                        if (Timer >= 2)
                        {
                            Timer = 0;
                            // The effect sprite plays one frame behind the ball: effect frames 0
                            // to 12 go with ball frames 1 to 13, and the effect is hidden at ball
                            // frame 14.
                            if (m_AnimIndex - 1 == 0)
                            {
                                m_CrystalBall_FX.alpha = 1;
                            }
                            if (m_AnimIndex - 1 < 13)
                            {
                                m_CrystalBall_FX.spriteName = "CrystalBall_Show_00" + (m_AnimIndex - 1).ToString("00");
                            }
                            else
                            {
                                if (m_AnimIndex - 1 == 13)
                                {
                                    m_CrystalBall_FX.alpha = 0;
                                }
                            }

                            if (m_AnimIndex == 1)
                            {
                                m_CrystalBall_Spr.alpha = 1;
                            }
                            // Ball frames 1 to 7 each add 0.15 to the fill (seven steps from 0
                            // reach 1.05), and frame 8 sets it to exactly 1.
                            if (m_AnimIndex >= 1 && m_AnimIndex - 1 <= 6)
                            {
                                m_CrystalBall_Spr.fillAmount += 0.15f;
                            }
                            else
                            {
                                if (m_AnimIndex - 1 == 7)
                                {
                                    m_CrystalBall_Spr.fillAmount = 1;
                                }
                            }

                            m_CrystalBall_Spr.spriteName = "CrystalBall_loop_00" + m_AnimIndex.ToString("00");

                            if (m_AnimIndex == 3 || m_AnimIndex == 13)
                            {
                                GameMain.GetInstance.m_SoundMgr.PlaySound(38);
                            }

                            m_AnimIndex++;
                            // After frame 20 the show ends and Looping restarts at frame 1, so
                            // m_AnimIndex is never 21 when a frame is drawn.
                            if (m_AnimIndex == 21)
                            {
                                m_AnimIndex = 1;
                                m_eCrystalBallStep = enuCrystalBallStep.Looping;
                            }
                        }
                    }
                    break;
                case enuCrystalBallStep.Looping:
                    {
                        Timer++;
                        if (Timer >= 2)
                        {
                            Timer = 0;
                            m_CrystalBall_Spr.spriteName = "CrystalBall_loop_00" + m_AnimIndex.ToString("00");
                            m_AnimIndex++;
                            // An index of 12 or 21 means frame 11 or frame 20 was just drawn, so
                            // each 20-frame cycle counts down twice. At 21 the index wraps back to
                            // 1.
                            if (m_AnimIndex == 12 || m_AnimIndex == 21)
                            {
                                if (m_AnimIndex == 21)
                                {
                                    m_AnimIndex = 1;
                                }

                                m_RandomCount--;
                                // Only exact zero fires the callback. Later passes take the count
                                // below zero, so "ReadyStop" is sent once per show.
                                if (m_RandomCount == 0)
                                {
                                    GameMain.GetInstance.m_BonusMgr.CloseCharDialogue(true, "Wizard_Crystalball");
                                    if (m_CrystalBallAnimEnd != null)
                                    {
                                        m_CrystalBallAnimEnd("ReadyStop");
                                    }
                                }
                            }
                            else
                            {
                                if (m_AnimIndex == 3 || m_AnimIndex == 13)
                                {
                                    GameMain.GetInstance.m_SoundMgr.PlaySound(38);
                                }
                            }

                            // The target mode decides the entry frame: mode 0 waits for the index
                            // to reach 13 and mode 2 for it to reach 3. The first frame of the
                            // target animation uses that same index.
                            if (m_ReadyStop)
                            {
                                if (m_TargetMode == 0)
                                {
                                    if (m_AnimIndex == 13)
                                    {
                                        m_eCrystalBallStep = enuCrystalBallStep.GetMouse;
                                    }
                                }
                                else if (m_TargetMode == 2)
                                {
                                    if (m_AnimIndex == 3)
                                    {
                                        m_eCrystalBallStep = enuCrystalBallStep.GetLion;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case enuCrystalBallStep.GetMouse:
                    {
                        Timer++;
                        if (Timer >= 2)
                        {
                            Timer = 0;
                            m_CrystalBall_Spr.spriteName = "CrystalBall_toMouse_00" + m_AnimIndex.ToString("00");
                            // Target sprites can differ in size from the loop frames, so they are
                            // resized once, on the first target frame, which is also where the
                            // stop flag is cleared.
                            if (m_ReadyStop)
                            {
                                m_CrystalBall_Spr.MakePixelPerfect();
                                m_ReadyStop = false;
                            }
                            m_AnimIndex++;
                            // Frames 13 to 20 play once. Reaching 21 starts the flight, and frames
                            // 21 to 30 then repeat, with 31 wrapping to 21, so StartToFly is
                            // called only on the first arrival at 21.
                            if (m_AnimIndex == 31)
                            {
                                m_AnimIndex = 21;
                            }
                            else
                            {
                                if (m_AnimIndex == 21)
                                {
                                    StartToFly();
                                }
                                else
                                {
                                    // The sound plays once, on the way to frame 16, and only
                                    // before the flight has begun.
                                    if (m_AnimIndex == 16 && !m_ReadyFly)
                                    {
                                        GameMain.GetInstance.m_SoundMgr.PlaySound(39);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case enuCrystalBallStep.GetLion:
                    {
                        Timer++;
                        if (Timer >= 2)
                        {
                            Timer = 0;
                            m_CrystalBall_Spr.spriteName = "CrystalBall_toLion_00" + m_AnimIndex.ToString("00");
                            if (m_ReadyStop)
                            {
                                m_CrystalBall_Spr.MakePixelPerfect();
                                m_ReadyStop = false;
                            }
                            m_AnimIndex++;
                            // Same pattern as GetMouse but shifted: frames 3 to 10 play once,
                            // reaching 11 starts the flight, and frames 11 to 20 then repeat.
                            if (m_AnimIndex == 21)
                            {
                                m_AnimIndex = 11;
                            }
                            else
                            {
                                if (m_AnimIndex == 11)
                                {
                                    StartToFly();
                                }
                                else
                                {
                                    if (m_AnimIndex == 6 && !m_ReadyFly)
                                    {
                                        GameMain.GetInstance.m_SoundMgr.PlaySound(39);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        #region Function
        /// <summary>
        /// Resets both machines and every per-show field. It must run before each show, because
        /// Update relies on m_Angle, m_AnimIndex, Timer and the flags starting from these values.
        /// </summary>
        public void StartShowCrystalBall()
        {
            m_ReadyStop = false;
            m_ReadyFly = false;

            Timer = 0;
            m_eCrystalBallMovingStep = enuCrystalBallMovingStep.Showing;
            m_eCrystalBallStep = enuCrystalBallStep.Showing;
            m_MoveSpeed = m_MoveSpeed_Showing;
            m_Radius = m_Radius_Showing;
            m_Angle = 0;
            m_Original_Y = m_StartPos.y;
            // Zeroing SetVec3 means x and z stay at 0 during the show and loop bobbing, since only
            // y is written until landing.
            SetVec3 = Vector3.zero;

            m_AnimIndex = 1;
            m_CrystalBall_FX.spriteName = "CrystalBall_Show_00" + (m_AnimIndex - 1).ToString("00");
            m_CrystalBall_FX.MakePixelPerfect();
            m_CrystalBall_FX.alpha = 0;
            m_CrystalBall_Spr.spriteName = "CrystalBall_loop_00" + m_AnimIndex.ToString("00");
            m_CrystalBall_Spr.MakePixelPerfect();
            m_CrystalBall_Spr.fillAmount = 0;
            m_CrystalBall_Spr.alpha = 0;

            // The integer overload excludes its upper bound, so the count is 1 or 2 loop passes.
            m_RandomCount = UnityEngine.Random.Range(1, 3);
            GameMain.GetInstance.m_SoundMgr.PlaySound(37);
        }

        /// <summary>
        /// Takes effect only in the sprite Looping state, when the index reaches the entry frame
        /// for the given mode.
        /// </summary>
        public void StopAndChooseTarget(int _mode)
        {
            m_ReadyStop = true;
            m_TargetMode = _mode;
        }

        /// <summary>
        /// True from StopAndChooseTarget until the first frame of the GetMouse or GetLion animation
        /// clears it.
        /// </summary>
        public bool isReadyStop()
        {
            return m_ReadyStop;
        }

        #endregion

        #region Local_Function
        /// <summary>
        /// The flag guard makes sound 40 play once per show even if this is called again. The
        /// movement state is set on every call.
        /// </summary>
        void StartToFly()
        {
            if (!m_ReadyFly)
            {
                m_ReadyFly = true;
                GameMain.GetInstance.m_SoundMgr.PlaySound(40);
            }
            m_eCrystalBallMovingStep = enuCrystalBallMovingStep.Looping_ReadyFly;
        }
        #endregion
    }
}
