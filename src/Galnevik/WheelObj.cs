/*
 * Spins a prize wheel about Z and lands it on a chosen slot. onStartInit sets the direction, the
 * slot angle and the end callback; play computes an overall stopping angle from the slot index and
 * number of turns and enters eStart. Each Update in eStart speeds up by 10% per frame up to 15
 * degrees, switches to eReadyStop within 120 degrees of the stopping angle, then slows to at least
 * 1 degree per frame until the angle is reached. The wheel then snaps to the slot's own angle and
 * enters eStop, which calls the callback. When m_bShake is set, an eShake phase oscillates the
 * wheel first.
 */
using UnityEngine;

namespace Galnevik
{
    public class WheelObj : MonoBehaviour
    {
        private bool m_bClockWise = true;
        public enum eWheelState
        {
            eIdle,
            eStart,
            eRun,
            eReadyStop,
            eShake,
            eStop
        };
        public delegate void onFinished();
        public onFinished m_onWheelRunEnd;

        public eWheelState m_State;

        private Vector3 m_vRotate = new Vector3(0, 0, 0);
        private float m_fRotateZ = 0;
        private float m_fTotalRotateZ;
        /// <summary>
        /// Angle of the prize slot itself, in 0 to 360 × slot count; the overall stopping angle
        /// differs from it by whole turns.
        /// </summary>
        private float m_fFinalRotateZ;
        private float m_fSpeed = 1;
        private float m_fSingleAngle = 45;

        private int m_Direction = 1;

        private float m_fStopDegree;
        private bool m_bShake;

        public void onStartInit(bool clockWise, int itemCount, onFinished onWheelRunEnd)
        {
            m_State = eWheelState.eIdle;
            m_bClockWise = clockWise;
            // Integer division before the float store: 8 slots gives 45, but 7 gives 51 rather
            // than 51.43. A count of 0 throws.
            m_fSingleAngle = 360 / itemCount;
            m_onWheelRunEnd = onWheelRunEnd;
        }

        public void startInit()
        {
            m_vRotate = new Vector3(0, 0, 0);
            transform.localEulerAngles = m_vRotate;
        }

        public void Update()
        {
            if(m_State == eWheelState.eStart)
            {
                // From 1, about 29 frames of 10% growth reach the 15-degree cap.
                m_fSpeed *= 1.1f;

                if( m_fSpeed >= 15)
                {
                    m_fSpeed = 15;
                }

                m_fRotateZ += m_fSpeed * m_Direction;
                m_vRotate.z = m_fRotateZ;

                transform.localEulerAngles = m_vRotate;

                if (m_Direction == -1)
                {
                    // In the clockwise direction angles run negative, so the threshold is
                    // mirrored: deceleration begins within 120 degrees of -m_fTotalRotateZ.
                    if (m_fRotateZ < -(m_fTotalRotateZ - 120))
                    {
                        doStateReadyStop();
                    }
                }
                else
                {
                    if (m_fRotateZ > m_fTotalRotateZ - 120)
                    {
                        doStateReadyStop();
                    }
                }
            }
            else if (m_State == eWheelState.eReadyStop)
            {
                if (!m_bShake)
                {
                    m_fSpeed *= 0.9f;
                }
                else
                {
                    m_fSpeed *= 0.95f;
                }

                // A floor of 1 degree per frame keeps the wheel moving until the stop test passes.
                if( m_fSpeed <= 1)
                {
                    m_fSpeed = 1;
                }

                m_fRotateZ += m_fSpeed * m_Direction;
                m_vRotate.z = m_fRotateZ;
                transform.localEulerAngles = m_vRotate;

                if (m_Direction == -1)
                {
                    if (!m_bShake)
                    {
                        // The wheel may overshoot by up to one frame's speed; setFinalRotate snaps
                        // it to the slot angle, which equals the stopping angle modulo 360.
                        if (m_fRotateZ <= -m_fTotalRotateZ)
                        {
                            setFinalRotate();
                            doStateStop();
                        }
                    }
                    else
                    {
                        // The shake path enters eShake 20 degrees before the target when clockwise
                        // and 10 degrees past it otherwise.
                        if (m_fRotateZ <= -(m_fTotalRotateZ - 20))
                        {
                            doStateShake();
                        }
                    }
                }
                else
                {
                    if (!m_bShake)
                    {
                        if (m_fRotateZ >= m_fTotalRotateZ)
                        {
                            setFinalRotate();
                            doStateStop();
                        }
                    }
                    else
                    {
                        if (m_fRotateZ >= m_fTotalRotateZ + 10)
                        {
                            doStateShake();
                        }
                    }
                }
            }
            else if (m_State == eWheelState.eShake)
            {
                // Amplitude shrinks 20% per frame; once speed drops below 1 the wheel snaps to the
                // slot and stops.
                m_fSpeed *= 0.8f;

                if (m_fSpeed < 1)
                {
                    setFinalRotate();
                    doStateStop();
                }
                else
                {
                    if (m_Direction == -1)
                    {
                        // The offset is truncated to int, so swings under one degree add nothing;
                        // the cosine argument is in radians and advances 0.8 or 0.5 per frame.
                        m_fRotateZ += (int)(m_Direction * m_fSpeed * Mathf.Cos(m_fStopDegree) * 2);
                        m_vRotate.z = m_fRotateZ;
                        transform.localEulerAngles = m_vRotate;
                        m_fStopDegree += 0.8f;
                    }
                    else
                    {
                        m_fRotateZ -= (int)(m_Direction * m_fSpeed * Mathf.Cos(m_fStopDegree) * 2);
                        m_vRotate.z = m_fRotateZ;
                        transform.localEulerAngles = m_vRotate;
                        m_fStopDegree += 0.5f;
                    }
                }
            }
        }

        private void setFinalRotate()
        {
            // Also leaves m_fRotateZ at the slot angle, so the next play starts from a value in
            // the normal range.
            m_fRotateZ = m_fFinalRotateZ;
            m_vRotate.z = m_fRotateZ;
            transform.localEulerAngles = m_vRotate;
        }

        public void play(int turns, int firstPrizePos)
        {
            m_fSpeed = 1;
            m_fStopDegree = 0;

            // Starts from the current transform angle, which Unity reports in 0 to 360; the stop
            // tests compare against absolute angles, so the distance travelled shrinks by this
            // start angle.
            m_vRotate.z = transform.localEulerAngles.z;
            m_fRotateZ = m_vRotate.z;

            if (m_bClockWise)
            {
                m_Direction = -1;
                // With 8 slots, slot 3 and 5 turns: clockwise gives -135 + 1800 = 1665, reached at
                // -1665; counter-clockwise gives 135 + 1800 = 1935. Both equal 135 modulo 360,
                // matching m_fFinalRotateZ.
                m_fTotalRotateZ = -(firstPrizePos * m_fSingleAngle) + 360 * turns;
            }
            else
            {
                m_Direction = 1;
                m_fTotalRotateZ = firstPrizePos * m_fSingleAngle + 360 * turns;
            }
            
            m_fFinalRotateZ = firstPrizePos * m_fSingleAngle;

            doStateStart();
        }

        private void doStateeIdle()
        {
            m_State = eWheelState.eIdle;
        }

        private void doStateStart()
        {
            m_State = eWheelState.eStart;
        }

        private void doStateRun()
        {
            m_State = eWheelState.eRun;
        }

        private void doStateReadyStop()
        {
            m_State = eWheelState.eReadyStop;
        }

        private void doStateShake()
        {
            m_State = eWheelState.eShake;
        }

        private void doStateStop()
        {
            m_State = eWheelState.eStop;

            // Called on every path into eStop, after the final angle is applied, so the callback
            // sees the wheel at rest on the slot.
            if (m_onWheelRunEnd != null)
            {
                m_onWheelRunEnd();
            }
        }
    }
}
