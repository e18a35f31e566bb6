/*
 * Moves one icon from a start point to a slot along a curve, one step per frame, and trails
 * particles behind it. SetData supplies the transforms, and SetIconFireInit stores the unit number
 * and caches the emission modules. ShowIconFireFromMagicWheel then places the first step and
 * starts the state machine in Update: a five-frame wait, the flight, and a trail fade. On the
 * flight's last step, m_IconFireEnd is handed the unit number; twenty frames later the effect is
 * hidden and the step returns to Idle.
 */
using UnityEngine;

namespace Peldetix
{
	public class MagicWheelFireUnit : MonoBehaviour 
	{
		/*****************For Front End*****************/
		public delegate void m_delegate(int _Posindex);
		/// <summary>
		/// Invoked once per flight, on the frame the unit reaches the slot, with the number given
		/// to SetIconFireInit.
		/// </summary>
		public m_delegate m_IconFireEnd;
		public enum enuIconFireStep
		{
			Idle,
			
			DelayFlyToSlot,
			FlyToSlot,
		};
		public enuIconFireStep m_eIconFireStep = enuIconFireStep.Idle;
		private int m_UnitNum;
		/*****************FreBack End*****************/


		public Transform m_tFireUnit;
		public GameObject m_FireFlyEffect;
		public ParticleSystem[] m_psFireFlyEffect = new ParticleSystem[3];
		/// <summary>
		/// Emission modules are struct handles onto their particle systems, so setting enabled on
		/// these copies switches emission on the systems themselves.
		/// </summary>
		private ParticleSystem.EmissionModule[] m_psFireFlyEffect_emission = new ParticleSystem.EmissionModule[3];
		
		public Transform m_MagicWheelPoint;
		public Transform m_ToSlot_ControlPoint_1;
		public Transform m_ToSlot_ControlPoint_2;
		public Transform m_SlotPoint;
		public int m_AnimTime_toSlot;
		public int m_AnimAddSpeed_toSlot;
		private float PathPointTotalCount_toSlot = 30.0f;
		private Vector3[] m_FirePath_toSlot;
		public int m_AnimIndex;
		public int m_Tick;

		public int index;

		private Vector3 setPos = Vector3.zero;
		private float tValue;

		public GameObject m_gLineRenderer_ToSlot;
		
		public void SetData(Vector3 _Pos, Transform _StartPoint, Transform _TSCP01, Transform _TSCP02, Transform _SlotPoint,GameObject _gLineRenToSlot){
			m_tFireUnit.localPosition = _Pos;
			m_MagicWheelPoint = _StartPoint;
			m_ToSlot_ControlPoint_1 = _TSCP01;
			m_ToSlot_ControlPoint_2 = _TSCP02;
			m_SlotPoint = _SlotPoint;
			m_FireFlyEffect.SetActive(false);
			m_gLineRenderer_ToSlot = _gLineRenToSlot;
			
		}
		
		
		/// <summary>
		/// Must run before ShowIconFireFromMagicWheel, which enables the cached modules. Slot 1
		/// holds system 2's module and slot 2 holds system 1's; the shown code switches all three
		/// together.
		/// </summary>
		public void SetIconFireInit(int _UnitNum)
		{
			m_UnitNum = _UnitNum;
			
			m_psFireFlyEffect_emission[0] = m_psFireFlyEffect[0].emission;
			m_psFireFlyEffect_emission[1] = m_psFireFlyEffect[2].emission;
			m_psFireFlyEffect_emission[2] = m_psFireFlyEffect[1].emission;
			
			
		}
		public void ShowIconFireFromMagicWheel(Transform _MagicWheelPoint)
		{
			m_eIconFireStep = enuIconFireStep.DelayFlyToSlot;
			m_AnimIndex = 0;
			m_psFireFlyEffect_emission[0].enabled = true;
			m_psFireFlyEffect_emission[1].enabled = true;
			m_psFireFlyEffect_emission[2].enabled = true;
			m_FireFlyEffect.SetActive(true);
			
			m_MagicWheelPoint = _MagicWheelPoint;

			
			// Linear timing: with m_AnimTime_toSlot = 10, t = index / 10, so step 5 sits at t =
			// 0.5. The time must be above zero because it becomes the divisor.
			if (m_AnimAddSpeed_toSlot == 0) {
					PathPointTotalCount_toSlot = m_AnimTime_toSlot;
					tValue = m_AnimIndex / PathPointTotalCount_toSlot;

					setPos = BezierUtils.CalculateBezierPoint(tValue, m_MagicWheelPoint.localPosition,
					          m_ToSlot_ControlPoint_1.localPosition, m_ToSlot_ControlPoint_2.localPosition, m_SlotPoint.localPosition);
				} else {
					// Accelerating timing, t = (index / time)^2: with acceleration 2 and time 10
					// the total is 0.5·2·100 = 100. Step 5 gives 0.5·2·25 / 100 = 0.25, and step
					// 10 reaches 1.
					PathPointTotalCount_toSlot = (0.5f * m_AnimAddSpeed_toSlot) * m_AnimTime_toSlot * m_AnimTime_toSlot;
					tValue = (0.5f * m_AnimAddSpeed_toSlot * m_AnimIndex * m_AnimIndex) / PathPointTotalCount_toSlot;
					
					setPos = BezierUtils.CalculateBezierPoint(tValue, m_MagicWheelPoint.localPosition,
					          m_ToSlot_ControlPoint_1.localPosition, m_ToSlot_ControlPoint_2.localPosition, m_SlotPoint.localPosition);
				}
				
				
				
				m_tFireUnit.localPosition = setPos;

			// FlyToSlot continues from index 1. Its last step, on tick m_AnimTime_toSlot, uses
			// that same index and lands on the slot at t = 1.
			m_AnimIndex++;

		}
		public void ResetIconFire()
		{
			m_FireFlyEffect.SetActive(false);
		}
		void Update () 
		{
			switch(m_eIconFireStep)
			{
			case enuIconFireStep.Idle: break;
			case enuIconFireStep.DelayFlyToSlot: DelayFlyToSlot(); break;
			case enuIconFireStep.FlyToSlot: FlyToSlot(); break;
			
				
			}
		}
		
		void DelayFlyToSlot()
		{
			m_Tick ++;
			
			if(m_Tick >= 5)
			{
				m_Tick = 0;
				m_eIconFireStep = enuIconFireStep.FlyToSlot;
			}
			
		}
		
		void FlyToSlot()
		{
			m_Tick ++;
			
			if(m_Tick <= m_AnimTime_toSlot)
			{
						if (m_AnimAddSpeed_toSlot == 0) {
							tValue = m_AnimIndex / PathPointTotalCount_toSlot;

							setPos = BezierUtils.CalculateBezierPoint(tValue, m_MagicWheelPoint.localPosition,
				                          m_ToSlot_ControlPoint_1.localPosition, m_ToSlot_ControlPoint_2.localPosition, m_SlotPoint.localPosition);
						} else {
						
					
							tValue = (0.5f * m_AnimAddSpeed_toSlot * m_AnimIndex * m_AnimIndex) / PathPointTotalCount_toSlot;

							setPos = BezierUtils.CalculateBezierPoint(tValue, m_MagicWheelPoint.localPosition,
				                          m_ToSlot_ControlPoint_1.localPosition, m_ToSlot_ControlPoint_2.localPosition, m_SlotPoint.localPosition);
						}

						

						m_tFireUnit.localPosition = setPos;
				
						m_AnimIndex++;
				
				if(m_Tick == m_AnimTime_toSlot)
				{
					if(m_IconFireEnd != null)
					{
						m_IconFireEnd(m_UnitNum);
					}
				}
				
				
				
			}
			else if(m_Tick == m_AnimTime_toSlot + 2 )
			{
				// Tick time+1 matches no branch. At time+2 the trail stops emitting, while
				// particles already alive play out.
				m_psFireFlyEffect_emission[0].enabled = false;
				m_psFireFlyEffect_emission[1].enabled = false;
				m_psFireFlyEffect_emission[2].enabled = false;
			}
			else if(m_Tick >= m_AnimTime_toSlot + 20)
			{
				// Hidden 20 frames after arrival; resetting the tick lets the next flight's delay
				// count from zero.
				m_FireFlyEffect.SetActive(false);
				m_Tick = 0;
				m_eIconFireStep = enuIconFireStep.Idle;
			}
			
				
			
		}
	
	
	}
}
