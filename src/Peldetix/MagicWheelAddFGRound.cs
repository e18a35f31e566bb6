/*
 * Moves one fire object frame by frame along a curve that BezierUtils.CalculateBezierPoint builds
 * from m_MagicWheelPoint, two control points and m_FGRoundPoint. ShowAddFireFromMagicWheel turns
 * on the three emitters, places the fire at the path start and enters a 5-frame delay.
 * FlyToFGRound then advances one step per frame, at constant speed or accelerating when
 * m_AnimAddSpeed_toFGRound is non-zero. m_AddFireEnd is raised on the frame the fire reaches the
 * end, the emitters stop two frames later, and the object hides and returns to Idle at
 * m_AnimTime_toFGRound + 20. SetAddFireInit must run first to cache the emission modules.
 */
using UnityEngine;

namespace Peldetix
{
    public class MagicWheelAddFGRound : MonoBehaviour
    {
        public delegate void m_delegate();

        public m_delegate m_AddFireEnd;
        

        public enum enuAddFireStep
        {
            Idle,
            DelayFlyToFGRound,
            FlyToFGRound,
        }

        public enuAddFireStep m_eAddFireStep;

        public Transform m_tFireUnit;

        public GameObject m_FireFlyEffect;

        public Transform m_MagicWheelPoint;

        public Transform m_ToSlot_ControlPoint_1;

        public Transform m_ToSlot_ControlPoint_2;

        public Transform m_FGRoundPoint;

        /// <summary>
        /// Number of frames of movement; it also sets the divisor that maps step index to curve
        /// parameter.
        /// </summary>
        public int m_AnimTime_toFGRound;

        /// <summary>
        /// Zero means constant speed. Otherwise t = 0.5·a·i² / (0.5·a·T²) = i²/T², so any non-zero
        /// value gives the same accelerating path.
        /// </summary>
        public int m_AnimAddSpeed_toFGRound;

        Vector3[] m_FirePath_toFGRound;

        /// <summary>
        /// Divisor turning m_AnimIndex into the curve parameter; ShowAddFireFromMagicWheel
        /// overwrites it, so the initial 30 only applies if DrawCurve runs first.
        /// </summary>
        private float PathPointTotalCount_toFGRound = 30;

        /// <summary>
        /// Step index along the path: 0 for the start placement, then incremented after each
        /// placement.
        /// </summary>
        public int m_AnimIndex = 0;

        /// <summary>
        /// Frame counter shared by the delay and flight phases, reset to 0 when each phase ends.
        /// </summary>
        public int m_Tick = 0;


        public int index = 0;
        float tValue = 0;

        public LineRenderer m_LineRenderer_ToSlot;
        public ParticleSystem[] m_psFireFlyEffect = new ParticleSystem[3];
        ParticleSystem.EmissionModule[] m_psFireFlyEffect_emission = new ParticleSystem.EmissionModule[3];

        public bool PathBuild;


        /// <summary>
        /// Caches the modules in the order Fire, FireBG, FireFG, which takes m_psFireFlyEffect in
        /// order 0, 2, 1; later code reaches the emitters only through this cache.
        /// </summary>
        public void SetAddFireInit()
        {

            m_psFireFlyEffect_emission[0] = m_psFireFlyEffect[0].emission; // Fire
            m_psFireFlyEffect_emission[1] = m_psFireFlyEffect[2].emission; // FireBG
            m_psFireFlyEffect_emission[2] = m_psFireFlyEffect[1].emission; // FireFG
        }



        private Vector3 setPos = Vector3.zero;
        public void ShowAddFireFromMagicWheel()
        {

            m_eAddFireStep = enuAddFireStep.DelayFlyToFGRound;

            m_AnimIndex = 0;

            m_psFireFlyEffect_emission[0].enabled = true; // Fire
            m_psFireFlyEffect_emission[1].enabled = true; // FireBG
            m_psFireFlyEffect_emission[2].enabled = true; // FireFG
            m_FireFlyEffect.SetActive(true);

            

            // Constant speed with T = 20 gives divisor 20 and t = 0/20, the start point.
            // Accelerated with a = 2 and T = 10 gives divisor 0.5·2·100 = 100, then t = i²/100, so
            // step 5 is at 0.25 and step 10 at 1.0.
            if (m_AnimAddSpeed_toFGRound == 0)
            {
                PathPointTotalCount_toFGRound = m_AnimTime_toFGRound;
                tValue = m_AnimIndex / PathPointTotalCount_toFGRound;
                setPos = BezierUtils.CalculateBezierPoint(tValue, m_MagicWheelPoint.localPosition, m_ToSlot_ControlPoint_1.localPosition, m_ToSlot_ControlPoint_2.localPosition, m_FGRoundPoint.localPosition);
            }
            else
            {
                PathPointTotalCount_toFGRound = 0.5f * m_AnimAddSpeed_toFGRound * m_AnimTime_toFGRound * m_AnimTime_toFGRound;
                tValue = 0.5f * m_AnimAddSpeed_toFGRound * m_AnimIndex * m_AnimIndex / PathPointTotalCount_toFGRound;
                setPos = BezierUtils.CalculateBezierPoint(tValue, m_MagicWheelPoint.localPosition, m_ToSlot_ControlPoint_1.localPosition, m_ToSlot_ControlPoint_2.localPosition, m_FGRoundPoint.localPosition);
            }

            m_tFireUnit.localPosition = setPos;

            // The index moves to 1 here because step 0 was just placed, so the first flight frame
            // draws step 1.
            m_AnimIndex++;

        }


        public void ResetIconFire()
        {
            m_FireFlyEffect.SetActive(false);
        }



        private void Update()
        {
            switch (m_eAddFireStep)
            {
                case enuAddFireStep.Idle:
                    break;
                case enuAddFireStep.DelayFlyToFGRound:
                    DelayFlyToFGRound();
                    break;
                case enuAddFireStep.FlyToFGRound:
                    FlyToFGRound();
                    break;
            }
        }
        /// <summary>
        /// Holds the fire at the start for 5 frames, then zeroes m_Tick so the flight counts its
        /// own frames from 1.
        /// </summary>
        void DelayFlyToFGRound()
        {
            m_Tick++;
            if (m_Tick >= 5)
            {
                m_Tick = 0;
                m_eAddFireStep = enuAddFireStep.FlyToFGRound;
            }
        }

        /// <summary>
        /// Frames 1..T place steps 1..T, so frame T lands at t = T/T = 1, the end point, and raises
        /// m_AddFireEnd. At T+2 the emitters stop, and at T+20 the object hides. For example, with
        /// T = 20 the callback fires at 20, emitters stop at 22, and the object hides at 40.
        /// </summary>
        void FlyToFGRound()
        {
            m_Tick++;

            if (m_Tick <= m_AnimTime_toFGRound)
            {
                if (m_AnimAddSpeed_toFGRound == 0)
                {
                    tValue = m_AnimIndex / PathPointTotalCount_toFGRound;
                    setPos = BezierUtils.CalculateBezierPoint(tValue, m_MagicWheelPoint.localPosition, m_ToSlot_ControlPoint_1.localPosition, m_ToSlot_ControlPoint_2.localPosition, m_FGRoundPoint.localPosition);
                }
                else
                {
                    tValue = 0.5f * m_AnimAddSpeed_toFGRound * m_AnimIndex * m_AnimIndex / PathPointTotalCount_toFGRound;
                    setPos = BezierUtils.CalculateBezierPoint(tValue, m_MagicWheelPoint.localPosition, m_ToSlot_ControlPoint_1.localPosition, m_ToSlot_ControlPoint_2.localPosition, m_FGRoundPoint.localPosition);
                }
                m_tFireUnit.localPosition = setPos;
                m_AnimIndex++;
                if (m_Tick == m_AnimTime_toFGRound)
                {

                    if (m_AddFireEnd != null)
                    {
                        m_AddFireEnd();
                    }
                }
            }
            else if (m_Tick == m_AnimTime_toFGRound + 2)
            {
                
                m_psFireFlyEffect_emission[0].enabled = false; // Fire
                m_psFireFlyEffect_emission[1].enabled = false; // FireBG
                m_psFireFlyEffect_emission[2].enabled = false; // FireFG

            }
            else if (m_Tick >= m_AnimTime_toFGRound + 20)
            {
                m_FireFlyEffect.SetActive(false);
                m_Tick = 0;
                m_eAddFireStep = enuAddFireStep.Idle;
            }

        }


        #region LineRenderer

        void ShowLinePath()
        {
            DrawCurve(m_MagicWheelPoint.localPosition, m_ToSlot_ControlPoint_1.localPosition, m_ToSlot_ControlPoint_2.localPosition, m_FGRoundPoint.localPosition, PathPointTotalCount_toFGRound);
        }

        /// <summary>
        /// Samples _SegmentNum + 1 points at t = i/_SegmentNum from 0 to 1 into the line renderer;
        /// with 30 segments that gives 31 points.
        /// </summary>
        void DrawCurve(Vector3 _StartPoint, Vector3 _ControlPoint_1, Vector3 _ControlPoint_2, Vector3 _TargetPoint, float _SegmentNum)
        {
            m_LineRenderer_ToSlot.positionCount = (int)(_SegmentNum + 1);
            for (int i = 0; i <= _SegmentNum; i++)
            {
                float t = i / _SegmentNum;
                Vector3 point = BezierUtils.CalculateBezierPoint(t, _StartPoint, _ControlPoint_1, _ControlPoint_2, _TargetPoint);
                m_LineRenderer_ToSlot.SetPosition(i, point);
            }
        }




        #endregion







    }
}
