/*
 * Wobbles m_TargetObj along a sine wave driven by a phase angle, m_NowDeg, that advances each
 * frame and wraps at 360. RotateAnim swings the z angle by up to i_Radius for a set number of
 * frames and then stops by itself. The move states shift the local position around a base point
 * until StopWiggleMoveAnim is called. They then ease the phase toward 360 over m_WigglePlayingTime
 * frames, snap back to the base and return to Idle.
 */
using UnityEngine;

namespace Game67
{
    public class WiggleAnim : MonoBehaviour
    {
        public enum enumAnimState
        {
            Idle,
            RotateAnim,
            MoveAnim_X,
            MoveAnim_Y,
            MoveAnim_XY
        }

        public enumAnimState m_eAnimState;             //  國旗搖曳狀態

        public Transform m_TargetObj;               //  搖晃目標
        public int m_CircleCount;                   //  擺頭倍率， 圈數
        private Vector3 m_TargetVec = Vector3.zero;

        private bool m_isPlaying = false;           // 搖晃中
        private float m_fWiggleStopSpeed;           // 國旗搖曳停止速度參數
        public int m_WigglePlayingTime;             // 國旗搖晃時間 (tick)
        public float i_Radius;                      // 搖晃量
        private float m_NowDeg;                     // 現在擺頭角度   
        /// <summary>
        /// Public, but StartWiggleRotateAnim overwrites it, and the move states use whatever value
        /// it holds because no move method sets it.
        /// </summary>
        public float m_fWiggleSpeed;                // 國旗搖擺速度參數
        private int m_Tick;
        private float m_ObjX;
        private float m_ObjY;

        void Update()
        {
            switch (m_eAnimState)
            {
                case enumAnimState.Idle:
                    
                    break;
                case enumAnimState.RotateAnim:
                    {
                        m_Tick++;
                        // The motion lasts m_WigglePlayingTime frames; frame m_WigglePlayingTime +
                        // 1 ends it.
                        if (m_Tick == m_WigglePlayingTime + 1)
                        {
                            m_Tick = 0;
                            m_eAnimState = enumAnimState.Idle;
                            m_TargetVec.z = 0;
                            m_TargetObj.localEulerAngles = m_TargetVec;

                            return;
                        }   // 國旗正負抖動結束時，把整面國旗z角度歸零

                        m_NowDeg += m_fWiggleSpeed;

                        if (m_NowDeg >= 360)
                            m_NowDeg -= 360;

                        // The angle is -i_Radius × sin(phase): with i_Radius 10 and phase 90, the
                        // z angle is -10 degrees.
                        m_TargetVec.z = -i_Radius * Mathf.Sin((m_NowDeg) * Mathf.Deg2Rad);
                        m_TargetObj.localEulerAngles = m_TargetVec;
                    }
                    break;
                case enumAnimState.MoveAnim_X:
                    {

                        // While playing, the move states have no time limit; m_Tick only counts
                        // during the ease-out.
                        if (m_isPlaying)
                        {
                            m_NowDeg += m_fWiggleSpeed;

                            if (m_NowDeg >= 360)
                                m_NowDeg -= 360;

                            m_TargetVec.x = m_ObjX - i_Radius * Mathf.Sin((m_NowDeg) * Mathf.Deg2Rad);
                            m_TargetObj.localPosition = m_TargetVec;
                        }
                        else
                        {
                            m_Tick++;
                            if (m_Tick == m_WigglePlayingTime + 1)
                            {
                                m_Tick = 0;
                                m_eAnimState = enumAnimState.Idle;
                                m_TargetVec.x = m_ObjX;
                                m_TargetVec.y = m_ObjY;
                                m_TargetVec.z = 0;
                                m_TargetObj.localPosition = m_TargetVec;
                                return;
                            }

                            // The x-only ease-out advances a fixed 2 degrees per frame rather than
                            // m_fWiggleStopSpeed, so the phase need not reach 360 by the last
                            // frame; the final snap to the base removes any remaining offset.
                            m_NowDeg +=2;

                            if (m_NowDeg >= 360)
                                m_NowDeg -= 360;

                            m_TargetVec.x = m_ObjX - i_Radius * Mathf.Sin((m_NowDeg) * Mathf.Deg2Rad);
                            m_TargetObj.localPosition = m_TargetVec;
                        }
                    }
                    break;
                case enumAnimState.MoveAnim_Y:
                    {

                        if (m_isPlaying)
                        {
                            m_NowDeg += m_fWiggleSpeed;

                            if (m_NowDeg >= 360)
                                m_NowDeg -= 360;

                            m_TargetVec.y = m_ObjY - i_Radius * Mathf.Sin((m_NowDeg) * Mathf.Deg2Rad);
                            m_TargetObj.localPosition = m_TargetVec;
                        }
                        else
                        {
                            m_Tick++;
                            if (m_Tick == m_WigglePlayingTime + 1)
                            {
                                m_Tick = 0;
                                m_eAnimState = enumAnimState.Idle;
                                m_TargetVec.x = m_ObjX;
                                m_TargetVec.y = m_ObjY;
                                m_TargetVec.z = 0;
                                m_TargetObj.localPosition = m_TargetVec;
                                return;
                            }

                            // m_fWiggleStopSpeed is sized so the phase lands on 360, where the
                            // sine is 0, on the last frame: from phase 120 over 60 frames it
                            // advances 4 degrees per frame.
                            m_NowDeg += m_fWiggleStopSpeed;

                            if (m_NowDeg >= 360)
                                m_NowDeg -= 360;

                            m_TargetVec.y = m_ObjY - i_Radius * Mathf.Sin((m_NowDeg) * Mathf.Deg2Rad);
                            m_TargetObj.localPosition = m_TargetVec;
                        }
                    }
                    break;
                case enumAnimState.MoveAnim_XY:
                    {
                        if (m_isPlaying)
                        {
                            m_NowDeg += m_fWiggleSpeed;

                            if (m_NowDeg >= 360)
                                m_NowDeg -= 360;

                            m_TargetVec.x = m_ObjX - i_Radius * Mathf.Sin((m_NowDeg) * Mathf.Deg2Rad);
                            // Both axes get the same offset, so the object moves along a 45-degree
                            // diagonal.
                            m_TargetVec.y = m_ObjY - i_Radius * Mathf.Sin((m_NowDeg) * Mathf.Deg2Rad);
                            m_TargetObj.localPosition = m_TargetVec;
                        }
                        else
                        {
                            m_Tick++;
                            if (m_Tick == m_WigglePlayingTime + 1)
                            {
                                m_Tick = 0;
                                m_eAnimState = enumAnimState.Idle;
                                m_TargetVec.x = m_ObjX;
                                m_TargetVec.y = m_ObjY;
                                m_TargetVec.z = 0;
                                m_TargetObj.localPosition = m_TargetVec;
                                return;
                            }

                            m_NowDeg += m_fWiggleStopSpeed;

                            if (m_NowDeg >= 360)
                                m_NowDeg -= 360;

                            m_TargetVec.x = m_ObjX - i_Radius * Mathf.Sin((m_NowDeg) * Mathf.Deg2Rad);
                            m_TargetVec.y = m_ObjY - i_Radius * Mathf.Sin((m_NowDeg) * Mathf.Deg2Rad);
                            m_TargetObj.localPosition = m_TargetVec;
                        }
                    }
                    break;
            }
        }

        public void ResetWiggleAnim()
        {
            
        }

        /// <summary>
        /// _SoundState = 1 => 隨機短旗幟揮動聲，
        /// _SoundState = 2 => 中型旗幟揮舞聲，
        /// _SoundState = 3 => 猛烈旗幟揮舞聲，
        /// _SoundState = else => 沒有聲音、
        /// </summary>
        /// <param name="_SoundState"></param>
        public void StartWiggleRotateAnim(int _SoundState)
        {
            // Always restarts, even mid-rotation, and zeroes all three euler angles, so any x or y
            // rotation the object had is cleared.
            m_eAnimState = enumAnimState.RotateAnim;
            m_Tick = 0;
            m_NowDeg = 0;
            m_TargetVec.x = 0;
            m_TargetVec.y = 0;
            m_TargetVec.z = 0;
            m_TargetObj.localEulerAngles = m_TargetVec;

            // Both operands are int, so the quotient is truncated before it becomes a float: 3
            // circles over 100 frames gives 10 degrees per frame, not 10.8, covering 1000 degrees
            // instead of 1080. A m_WigglePlayingTime of 0 makes this integer division throw.
            m_fWiggleSpeed = ((m_CircleCount * 360) / m_WigglePlayingTime);

            //  選取是要送出聲音
            if (_SoundState == 1)          GameMain.GetInstance.m_SoundMgr.PlaySound(9);
            else if (_SoundState == 2)     GameMain.GetInstance.m_SoundMgr.PlaySound(10);
            else if (_SoundState == 3)     GameMain.GetInstance.m_SoundMgr.PlaySound(11);            
        }

        public void StartWiggleMoveAnim(enumAnimState _MoveState, float _PosX, float _PosY)
        {
           
            // A repeat call for the state already running is ignored, even during its ease-out, so
            // it neither restarts the wobble nor changes the base point.
            if (m_eAnimState == _MoveState)
                return;

            m_isPlaying = true;
            m_eAnimState = _MoveState;
            m_Tick = 0;
            m_NowDeg = 0;
            // The ease-out snap returns the object to this base point; z is always set to 0.
            m_ObjX = _PosX;
            m_ObjY = _PosY;
            m_TargetVec.x = m_ObjX;
            m_TargetVec.y = m_ObjY;
            m_TargetVec.z = 0f;
            m_TargetObj.localPosition = m_TargetVec;
        }

        public void StopWiggleMoveAnim(int _StopTick)
        {
            m_isPlaying = false;
            // Float division, since m_NowDeg is a float: the angle remaining to 360 is spread over
            // m_WigglePlayingTime frames. A second call recomputes the speed from the current
            // phase.
            m_fWiggleStopSpeed = (360 - m_NowDeg) / m_WigglePlayingTime;
        }
    }
}
