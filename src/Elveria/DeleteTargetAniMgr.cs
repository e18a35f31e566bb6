/*
 * Drives a staged animation of nine gems set on an ellipse. They fly in from below and shrink onto
 * the ellipse, spin a chosen distance, and stop with the target gem at the front; then they either
 * hold still or burst outward. OnStartInit takes the gem array, builds the scale table and calls
 * Reset; SetTarget fixes the spin distance and the stop angle, and Play starts the sequence. After
 * that, Update must be called once per frame to advance m_eStage. Every stage places each gem's
 * localPosition, scale and sprite depth from the shared head angle m_fHeadAngle, with gem i
 * sitting i * 40 degrees further round, and several stages reuse m_nTick as their frame counter.
 */
using System;
using UnityEngine;

namespace Elveria
{
    public class DeleteTargetAniMgr
    {
        // Stage
        public enum eStage
        {
            /// <summary>
            /// Stages run in the declared order starting from eStartShow. From eStop the machine
            /// goes straight to eEnd when the final-rotate flag is set, and otherwise goes through
            /// eHitOut first. eIdle and eEnd do no work per frame.
            /// </summary>
            eIdle,
            eStartShow,
            eRotating,
            eReadyStop,
            eStop,
            eHitOut,
            eEnd
        }
        /// <summary>
        /// Public so callers can poll it, for example for eEnd; inside this class it changes only
        /// through the DoStage methods.
        /// </summary>
        public eStage m_eStage;
        // gem object
        private GemObj[] m_Gems;
        // gems
        private int m_RockLength = 9;
        /// <summary>
        /// Angular spacing between neighbouring gems: nine gems at 40 degrees each fill exactly
        /// 360, so the ring has no gap.
        /// </summary>
        private static int RockAngleGap = 40;
        // radius
        private float m_fMaxLongRadius = 800.0f;
        private float m_fMaxShortRadius = 600.0f;
        /// <summary>
        /// Per-gem current radii, so each gem shrinks on its own schedule depending on when it
        /// joined the start show.
        /// </summary>
        private float[] m_fCurLongRadius = new float[9];
        private float[] m_fCurShortRadius = new float[9];
        private float m_fMinLongRadius = 360.0f;
        private float m_fMinShortRadius = 120.0f;
        private float m_fDeltaLongRadius = 10.0f;
        private float m_fDeltaShortRadius = 10.0f;
        // radian
        private float m_fRadian;
        // Angle
        private float m_fCurrentAngle;
        private float m_fTargetAngle;
        private float m_fFinalAngle;
        private int m_nRound;
        private int m_nTempRound;
        /// <summary>
        /// Number of ticks between one gem joining the start show and the next.
        /// </summary>
        private int m_nShowNextRockTick = 5;
        private int m_nTick;
        /// <summary>
        /// Order in which gems join the start show: even slots first, then odd ones, so the first
        /// five joiners are spread 80 degrees apart round the ring.
        /// </summary>
        private int[] m_ShowIndex = new int[9] { 0, 2, 4, 6, 8, 1, 3, 5, 7 };
        private int tempIndex;
        private float m_tempAngle;
        private int m_tempScaleAngle;
        // speed
        private float m_fRotateSpeed = 5.0f;
        private float m_fStartShowSpeed = 6.0f;
        private float m_fRotatingSpeed = 6.0f;
        // angle
        private float m_fInitAngle = 270.0f;
        /// <summary>
        /// Angle of gem 0. At 270 the sine is -1, the bottom of the ellipse, where getDepth returns
        /// the largest depth and the scale table its largest value.
        /// </summary>
        private float m_fHeadAngle = 270.0f;
        // scale
        private float m_fMaxStartShowScale = 3.0f;
        private float m_fMinStartShowScale = 1.0f;
        private float m_fDecreasingStartShowScale = 0.1f;
        private float[] m_fCurScale = new float[9];
        private bool m_bFinalRotate;
        private int m_nCurrentShowRockNum = 1;
        // for scale animation
        private float[] m_fScaleMark = new float[360];
        private int m_nScaleMarkLength = 360;
        // target position
        private Vector3 m_vPos = Vector3.zero;
        // target scale
        private Vector3 m_vScale = Vector3.one;
        /// <summary>
        /// Outward step per frame during eHitOut, multiplied by 1.2 after each frame; Reset
        /// restores 10.
        /// </summary>
        private float m_fMoveSpeed = 10.0f;
        /// <summary>
        /// Depth of the front band; getDepth subtracts up to 4 from it, so depths range from 5 to
        /// 9.
        /// </summary>
        private int m_nMaxDepth = 9;

        public DeleteTargetAniMgr()
        {
        }

        /// <summary>
        /// gems must hold at least nine entries, indexed to match the ring slots. SetScaleMark runs
        /// before Reset so the table is filled before any stage reads it.
        /// </summary>
        public void OnStartInit(GemObj[] gems)
        {
            m_Gems = gems;
            SetScaleMark();
            Reset();
        }

        /// <summary>
        /// Returns every gem to its start state: all radii at maximum, scale 3, parked at (0,
        /// -2000), head angle back at 270, and one gem shown. It does not change m_eStage.
        /// </summary>
        public void Reset()
        {
            m_nCurrentShowRockNum = 1;
            m_nTick = 0;
            m_fRotateSpeed = m_fStartShowSpeed;
            m_fHeadAngle = m_fInitAngle;
            m_fMoveSpeed = 10.0f;

            m_vPos.x = 0.0f;
            m_vPos.y = -2000.0f;

            for (int i = 0; i < m_RockLength; ++i)
            {
                m_fCurLongRadius[i] = m_fMaxLongRadius;
                m_fCurShortRadius[i] = m_fMaxShortRadius;
                m_fCurScale[i] = m_fMaxStartShowScale;

                m_Gems[i].m_trans.localPosition = m_vPos;
            }
        }

        public void Update()
        {
            UpdateDeleteTarget();
        }

        private void UpdateDeleteTarget()
        {
            switch (m_eStage)
            {
                case eStage.eIdle:
                    {

                    }
                    break;
                case eStage.eStartShow:
                    {
                        // A new gem joins when m_nTick equals m_nShowNextRockTick (5). The counter
                        // is then zeroed and incremented, so later gems join every five frames.
                        // Once all nine are shown, the tick stops counting.
                        if (m_nCurrentShowRockNum < m_RockLength)
                        {
                            if (m_nTick == m_nShowNextRockTick)
                            {
                                m_nTick = 0;
                                m_nCurrentShowRockNum++;
                            }
                            m_nTick++;
                        }
                        // The head turns during the whole start show, so the gems spiral inward
                        // instead of sliding straight in.
                        ChangeAngle();
                        for (int i = 0; i < m_nCurrentShowRockNum; ++i)
                        {
                            tempIndex = m_ShowIndex[i];
                            // Radii shrink by 10 per frame. The long radius needs 44 frames to go
                            // from 800 to 360, and the short radius 48 frames to go from 600 to
                            // 120; after that both stay clamped.
                            m_fCurLongRadius[tempIndex] -= m_fDeltaLongRadius;
                            m_fCurShortRadius[tempIndex] -= m_fDeltaShortRadius;
                            if (m_fCurLongRadius[tempIndex] <= m_fMinLongRadius)
                            {
                                // 무조건 360
                                m_fCurLongRadius[tempIndex] = m_fMinLongRadius;
                            }
                            if (m_fCurShortRadius[tempIndex] <= m_fMinShortRadius)
                            {
                                // 무조건 120
                                m_fCurShortRadius[tempIndex] = m_fMinShortRadius;
                            }

                            // Gem angle is the head angle plus the slot offset. Both terms are
                            // below 360, so one subtraction brings the sum into 0..359. Example:
                            // head 270 and slot 3 give 390, which wraps to 30.
                            m_tempAngle = m_fHeadAngle + tempIndex * RockAngleGap;
                            if (m_tempAngle >= 360.0f)
                            {
                                m_tempAngle -= 360.0f;
                            }

                            // Degrees to radians for the trigonometric calls.
                            m_fRadian = m_tempAngle / 180 * Mathf.PI;

                            // Cosine on the long radius and sine on the short radius trace a wide,
                            // flat ellipse; at 270 degrees this gives x = 0 and y = -shortRadius.
                            m_vPos.x = m_fCurLongRadius[tempIndex] * (float)Math.Cos(m_fRadian);
                            m_vPos.y = m_fCurShortRadius[tempIndex] * (float)Math.Sin(m_fRadian);

                            m_Gems[tempIndex].m_trans.localPosition = m_vPos;

                            if (m_fCurShortRadius[m_ShowIndex[i]] >= m_fMinShortRadius - 30.0f)
                            {
                                // The table index is 270 minus the gem angle, wrapped into 0..359.
                                // Example: angle 300 gives -30, which wraps to 330; angle 90 gives
                                // 180, the smallest scale.
                                m_tempScaleAngle = (int)(m_fInitAngle - m_tempAngle);
                                if (m_tempScaleAngle < 0)
                                {
                                    m_tempScaleAngle = 360 + m_tempScaleAngle;
                                }
                                m_vScale.x = m_fScaleMark[m_tempScaleAngle];
                                m_vScale.y = m_fScaleMark[m_tempScaleAngle];
                            }

                            else
                            {
                                m_fCurScale[tempIndex] -= m_fDecreasingStartShowScale;
                                if (m_fCurScale[tempIndex] < m_fMinStartShowScale)
                                {
                                    // 무조건 1
                                    m_fCurScale[tempIndex] = m_fMinStartShowScale;
                                }
                                m_vScale.x = m_fCurScale[tempIndex];
                                m_vScale.y = m_fCurScale[tempIndex];
                            }

                            m_Gems[tempIndex].m_trans.localScale = m_vScale;
                            // The particle trail is scaled together with the gem.
                            m_Gems[tempIndex].m_transPsTrail.localScale = m_vScale;

                            // Depth comes from the gem's ring angle, so gems near the front draw
                            // over those behind.
                            m_Gems[tempIndex].SetDepth(getDepth(m_tempAngle));
                        }

                        // Rotation starts only when all nine gems are shown, the last joiner (slot
                        // 7) has both radii clamped at their minimum, and the head is back at
                        // exactly 270. The exact float comparisons can match because the radii
                        // clamp to the stored minimums and the head moves in whole 6-degree steps,
                        // so 270 recurs every 60 frames (60 * 6 = 360).
                        if (m_nCurrentShowRockNum == m_RockLength
                            && m_fCurShortRadius[m_ShowIndex[m_RockLength - 1]] == m_fMinShortRadius
                            && m_fCurLongRadius[m_ShowIndex[m_RockLength - 1]] == m_fMinLongRadius
                            && m_fHeadAngle == m_fInitAngle)
                        {
                            DoStageRotating();
                        }
                    }
                    break;
                case eStage.eRotating:
                    {
                        // m_fCurrentAngle starts at the value SetTarget gave and counts the
                        // degrees still to turn; this stage ends once it drops to 6 or below,
                        // which is one rotating step.
                        ChangeAngle();
                        SetAngle();
                        m_fCurrentAngle -= m_fRotateSpeed;
                        if (m_fCurrentAngle <= m_fRotatingSpeed)
                        {
                            // 회전 끝났고 원위치 도착해야함
                            DoStageReadyStop();
                        }
                    }
                    break;
                case eStage.eReadyStop:
                    {
                        // Keeps turning until the remaining count goes negative and the head is
                        // below the stop angle. Then it snaps the head onto m_fFinalAngle so the
                        // target gem rests exactly at the front. SetAngle runs after the snap, so
                        // this frame already draws the final layout.
                        ChangeAngle();
                        m_fCurrentAngle -= m_fRotateSpeed;
                        if (m_fCurrentAngle < 0 && m_fHeadAngle < m_fFinalAngle)
                        {
                            m_fHeadAngle = m_fFinalAngle;
                            DoStageStop();
                        }
                        SetAngle();
                    }
                    break;
                case eStage.eStop:
                    {
                        // Holds the ring still. With the final-rotate flag it waits 100 ticks and
                        // ends; otherwise it waits 115 ticks, plays the gem-out sound and starts
                        // the burst.
                        if (m_bFinalRotate)
                        {
                            if (m_nTick == 100)
                            {
                                m_nTick = 0;
                                DoStageEnd();

                                return;
                            }
                            m_nTick++;
                        }
                        else
                        {
                            if (m_nTick == 115)
                            {
                                m_nTick = 0;
                                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgGemOut);
                                DoStageHitOut();

                                return;
                            }
                            m_nTick++;
                        }
                    }
                    break;
                case eStage.eHitOut:
                    {
                        // Each frame pushes every gem further out, then raises the step by 20
                        // percent: 10, 12, 14.4 and so on. The stage ends on the frame m_nTick
                        // reaches 20.
                        SetMoveOut();
                        m_fMoveSpeed *= 1.2f;
                        if (m_nTick == 20)
                        {
                            m_nTick = 0;
                            DoStageEnd();

                            return;
                        }
                        m_nTick++;
                    }
                    break;
                case eStage.eEnd:
                    {

                    }
                    break;
            }

        }

        /// <summary>
        /// Converts a gem slot 0..8 into a spin distance and a stop angle. Call it before rotation
        /// begins, because it overwrites m_fCurrentAngle. The spin is target * 40 degrees plus 360
        /// per round from m_nRound, and target 0 adds one more round. Example: target 3 with
        /// m_nRound 0 gives m_fTargetAngle 120 and m_fFinalAngle 150, and at head 150 gem 3 sits at
        /// 150 + 120 = 270, the front. Target 8 gives a stop angle of -50, which wraps to 310.
        /// </summary>
        public void SetTarget(int target)
        {
            if (target == 0)
            {
                m_nTempRound = m_nRound + 1;
            }
            else
            {
                m_nTempRound = m_nRound;
            }
            m_fTargetAngle = target * RockAngleGap + 360 * m_nTempRound;

            m_fFinalAngle = m_fInitAngle - target * RockAngleGap;
            if (m_fFinalAngle < 0)
            {
                m_fFinalAngle = 360 + m_fFinalAngle;
            }

            m_fCurrentAngle = m_fTargetAngle;
        }

        /// <summary>
        /// Enters eStartShow whatever the current stage is. It does not call Reset, so radii,
        /// scales and m_nTick carry on from what Reset or the previous run left. The flag is read
        /// only in eStop.
        /// </summary>
        public void Play(bool finalRotate)
        {
            DoStageStartShow();
            m_bFinalRotate = finalRotate;
        }

        void DoStageIdle()
        {
            m_eStage = eStage.eIdle;
        }
        void DoStageStartShow()
        {
            m_eStage = eStage.eStartShow;
        }
        /// <summary>
        /// Of the stage setters, this is the only one that also changes other state: it switches to
        /// the rotating speed.
        /// </summary>
        void DoStageRotating()
        {
            m_eStage = eStage.eRotating;
            m_fRotateSpeed = m_fRotatingSpeed;
        }
        void DoStageReadyStop()
        {
            m_eStage = eStage.eReadyStop;
        }
        void DoStageStop()
        {
            m_eStage = eStage.eStop;
        }
        void DoStageHitOut()
        {
            m_eStage = eStage.eHitOut;
        }
        void DoStageEnd()
        {
            m_eStage = eStage.eEnd;
        }

        /// <summary>
        /// Fills the 360-entry scale table as a V. Index 0 holds 1.2; the next 20 entries step down
        /// by 0.01 to 1.0, and entries up to 179 step down by 0.00125 to about 0.80. The second
        /// half climbs back the same way, reaching about 1.0 at index 339 and about 1.2 at index
        /// 359. Index 0 and 359 are the front of the ellipse and 180 is the back, so gems near the
        /// front draw larger.
        /// </summary>
        private void SetScaleMark()
        {
            m_nScaleMarkLength = m_fScaleMark.Length;
            float startDelta = 1.2f;
            float middleDeleta = 1.0f;
            float endDelta = 0.8f;
            float tempScale = startDelta;
            int middleMarkLimit = m_nScaleMarkLength / 2;
            // Integer division: for a 360-entry table this is 20.
            int startAndEndMarkLimit = 20 * (m_nScaleMarkLength / 360);
            float startToEndCountDelta = (startDelta - middleDeleta) / startAndEndMarkLimit;
            float middleCountDelta = (middleDeleta - endDelta) / (middleMarkLimit - startAndEndMarkLimit);
            int count1 = startAndEndMarkLimit;
            int endMarkCount = m_nScaleMarkLength - startAndEndMarkLimit;
            for (int i = 0; i < m_nScaleMarkLength; ++i)
            {
                if (i >= 0 && i < middleMarkLimit)
                {
                    if (i == 0)
                    {
                        tempScale = startDelta;
                    }
                    else if (i > 0 && i <= count1)
                    {
                        tempScale -= startToEndCountDelta;
                    }
                    else
                    {
                        tempScale -= middleCountDelta;
                    }
                }
                else
                {
                    if (i < m_nScaleMarkLength && i >= endMarkCount)
                    {
                        tempScale += startToEndCountDelta;
                    }
                    else
                    {
                        tempScale += middleCountDelta;
                    }
                }

                m_fScaleMark[i] = tempScale;
            }
        }

        /// <summary>
        /// Turns the head clockwise by the current speed. Adding 360 once is enough to bring it
        /// back into range, because the speeds used here are far below 360.
        /// </summary>
        private void ChangeAngle()
        {
            m_fHeadAngle -= m_fRotateSpeed;
            if (m_fHeadAngle < 0.0f)
            {
                m_fHeadAngle = 360 + m_fHeadAngle;
            }
        }

        /// <summary>
        /// Lays all nine gems on the resting 360 by 120 ellipse from the current head angle, in
        /// slot order. Depth and scale come from the same lookups used in the start show.
        /// </summary>
        private void SetAngle()
        {
            for (int i = 0; i < m_RockLength; ++i)
            {
                m_tempAngle = m_fHeadAngle + i * RockAngleGap;
                if (m_tempAngle >= 360.0f)
                {
                    m_tempAngle -= 360.0f;
                }


                m_fRadian = m_tempAngle / 180 * Mathf.PI;

                m_vPos.x = m_fMinLongRadius * (float)Math.Cos(m_fRadian);
                m_vPos.y = m_fMinShortRadius * (float)Math.Sin(m_fRadian);
                m_Gems[i].m_trans.localPosition = m_vPos;

                m_Gems[i].SetDepth(getDepth(m_tempAngle));

                m_tempScaleAngle = (int)(m_fInitAngle - m_tempAngle);
                if (m_tempScaleAngle < 0)
                {
                    m_tempScaleAngle = 360 + m_tempScaleAngle;
                }
                m_vScale.x = m_fScaleMark[m_tempScaleAngle];
                m_vScale.y = m_fScaleMark[m_tempScaleAngle];
                m_Gems[i].m_trans.localScale = m_vScale;
                m_Gems[i].m_transPsTrail.localScale = m_vScale;

            }
        }

        /// <summary>
        /// Moves each gem from where it currently is, outward along the direction of its ring
        /// angle. The head angle is not advanced here, so each gem flies in a straight line.
        /// </summary>
        private void SetMoveOut()
        {
            for (int i = 0; i < m_RockLength; ++i)
            {
                m_tempAngle = m_fHeadAngle + i * RockAngleGap;
                if (m_tempAngle >= 360.0f)
                {
                    m_tempAngle -= 360.0f;
                }

                m_fRadian = m_tempAngle / 180 * Mathf.PI;
                m_vPos.x = m_Gems[i].m_trans.localPosition.x + (float)Math.Cos(m_fRadian) * m_fMoveSpeed;
                m_vPos.y = m_Gems[i].m_trans.localPosition.y + (float)Math.Sin(m_fRadian) * m_fMoveSpeed;

                m_Gems[i].m_trans.localPosition = m_vPos;

                m_Gems[i].SetDepth(getDepth(m_tempAngle));
            }
        }

        private int m_nTempDepth;

        /// <summary>
        /// Maps a gem angle to a sprite depth in 30-degree bands around the front at 270. The band
        /// 240..300 gets 9, then 8, 7 and 6 moving round both sides, and 30..150, the top of the
        /// ellipse, gets 5. Example: angle 315 falls in 300..330 and gets 8.
        /// </summary>
        private int getDepth(float angle)
        {
            if (angle >= 240.0f && angle <= 300)
            {
                m_nTempDepth = m_nMaxDepth;
            }
            else if ((angle >= 210.0f && angle < 240.0f) || (angle >= 300.0f && angle < 330.0f))
            {
                m_nTempDepth = m_nMaxDepth - 1;
            }
            else if ((angle >= 180.0f && angle < 210.0f) || (angle >= 330.0f && angle < 360.0f))
            {
                m_nTempDepth = m_nMaxDepth - 2;
            }
            else if ((angle >= 150.0f && angle < 180) || (angle >= 0 && angle < 30.0f))
            {
                m_nTempDepth = m_nMaxDepth - 3;
            }
            else if (angle >= 30.0f && angle < 150.0f)
            {
                m_nTempDepth = m_nMaxDepth - 4;
            }

            return m_nTempDepth;
        }
    }
}
