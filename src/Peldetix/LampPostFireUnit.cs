/*
 * Moves one icon flame along two Bezier paths, lamppost to slot and then slot to magic wheel, as a
 * per-frame state machine that Update drives from m_eIconFireStep. SetData supplies the start
 * position and path transforms, and SetIconFireInit caches the trail emission modules; both are
 * needed before a flight starts. ShowIconFireFromLamppost and IconFireFlyToMagicWheel place the
 * flame at the path start and enter a 5-frame delay step. The fly step then moves it one path
 * sample per frame for the configured frame count, fades the trail and returns to Idle. m_Tick and
 * m_AnimIndex are shared by all steps, and milestones reach the owner as strings through
 * m_IconFireEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Peldetix
{
	public class LampPostFireUnit : MonoBehaviour
	{
		/// <summary>
		/// The listener gets "FlyToSlotEnd", "FlyToMagicWheelEnd" or "CloseIconFireEnd".
		/// </summary>
		public delegate void m_delegate(string _state);

		public m_delegate m_IconFireEnd;

		//暫階段
		public enum enuIconFireStep
		{
			Idle = 0,
			DelayFlyToSlot,
			FlyToSlot,
			FlyToSlot_WaitToCloseEffect,
			DelayFlyToMagicWheel,
			FlyToMagicWheel,
			CloseIconFireAnim,
		}
		/// <summary>
		/// Update dispatches on this each frame; Idle, and any step without a case in Update, does
		/// nothing.
		/// </summary>
		public enuIconFireStep m_eIconFireStep;

		//圖示特效控制用
		public Transform m_tFireUnit = null;
		public SpriteAnim m_FireSprite = null;
		public SpriteAnim m_FireCircle = null;

		public GameObject m_FireFlyEffect = null;
		public ParticleSystem[] m_psFireFlyEffect = new ParticleSystem[2];
		/// <summary>
		/// Filled by SetIconFireInit; each cached EmissionModule still controls its particle
		/// system, so setting enabled here starts or stops the trail.
		/// </summary>
		private ParticleSystem.EmissionModule[] m_psFireFlyEffect_emission = new ParticleSystem.EmissionModule[2];
		public UISprite m_sprFireFlyEffect;

		//Lamppost圖示飛到Slot的動畫
		public Transform m_LamppostPoint;

		public Transform m_ToSlot_ControlPoint_1;
		public Transform m_ToSlot_ControlPoint_2;
		public Transform m_SlotPoint;

		public Transform m_ToWheel_ControlPoint_1;
		public Transform m_ToWheel_ControlPoint_2;
		public Transform m_MagicWheelPoint;

		/// <summary>
		/// Divisor for the path parameter t; ShowIconFireFromLamppost recomputes it on every call,
		/// so m_AnimTime_toSlot must be above zero.
		/// </summary>
		private float PathPointTotalCount_toSlot = 30.0f;         //路徑總量
		public int m_AnimTime_toSlot = 0;   //動畫時間
		public int m_AnimAddSpeed_toSlot = 0;       //動畫加速度
		private float PathPointTotalCount_toMagicWheel = 30.0f;         //路徑總量
		public int m_AnimTime_toMagicWheel = 0; //動畫時間
		public int m_AnimAddSpeed_toMagicWheel = 0;     //動畫加速度

		/// <summary>
		/// Path sample counter: the start methods place sample 0 and leave it at 1, so on fly tick
		/// n it equals n and the last tick lands on t = 1.
		/// </summary>
		private int m_AnimIndex = 0;

		private int m_Tick = 0;

		private float tValue;

		public GameObject m_gLineRenderer_ToSlot;
		public GameObject m_gLineRenderer_ToMagicWheel;

		private Vector3 setPos = Vector3.zero;

		/// <summary>
		/// The path transforms are kept by reference and their localPosition is read on every
		/// frame, so moving one of them reshapes a flight already under way.
		/// </summary>
		public void SetData(Vector3 _Pos, Transform _StartPoint, Transform _TSCP01, Transform _TSCP02, Transform _SlotPoint, Transform _TWCP01, Transform _TWCP02, Transform _MWPoint, GameObject _gLineRenToSlot, GameObject _gLineRenToMagicWheel)
		{
			//基本配置
			m_tFireUnit.localPosition = _Pos;

			//前往Slot路徑
			m_LamppostPoint = _StartPoint;
			m_ToSlot_ControlPoint_1 = _TSCP01;
			m_ToSlot_ControlPoint_2 = _TSCP02;
			m_SlotPoint = _SlotPoint;

			//前往MagicWheel路徑
			m_ToWheel_ControlPoint_1 = _TWCP01;
			m_ToWheel_ControlPoint_2 = _TWCP02;
			m_MagicWheelPoint = _MWPoint;

			//停用火球與粒子
			m_FireCircle.Alpha = 0;
			m_FireCircle.StopAnim();

			m_FireFlyEffect.SetActive(false);

			//線段
			m_gLineRenderer_ToSlot = _gLineRenToSlot;
			m_gLineRenderer_ToMagicWheel = _gLineRenToMagicWheel;
		}

		//取得粒子組件
		public void SetIconFireInit()
		{
			// m_psFireFlyEffect needs two entries.
			m_psFireFlyEffect_emission[0] = m_psFireFlyEffect[0].emission;
			m_psFireFlyEffect_emission[1] = m_psFireFlyEffect[1].emission;
		}

		//開啟自路燈飛往Slot火焰動畫
		public void ShowIconFireFromLamppost()
		{
			//初始化
			m_eIconFireStep = enuIconFireStep.DelayFlyToSlot;
			m_AnimIndex = 0;

			m_FireSprite.Alpha = 0;
			m_sprFireFlyEffect.alpha = 1;
			m_psFireFlyEffect_emission[0].enabled = true;
			m_psFireFlyEffect_emission[1].enabled = true;
			m_FireFlyEffect.SetActive(true);

			// Constant speed: t = index / m_AnimTime_toSlot, e.g. with 30 frames tick 15 gives t =
			// 0.5.
			if (m_AnimAddSpeed_toSlot == 0)
			{
				//等速
				PathPointTotalCount_toSlot = m_AnimTime_toSlot;
				tValue = m_AnimIndex / PathPointTotalCount_toSlot;

				setPos = BezierUtils.CalculateBezierPoint(
				tValue,
				m_LamppostPoint.localPosition,
				m_ToSlot_ControlPoint_1.localPosition,
				m_ToSlot_ControlPoint_2.localPosition,
				m_SlotPoint.localPosition);
			}
			else
			{
				//加速度運動
				PathPointTotalCount_toSlot = 0.5f * m_AnimAddSpeed_toSlot * m_AnimTime_toSlot * m_AnimTime_toSlot;
				tValue = (0.5f * m_AnimAddSpeed_toSlot * m_AnimIndex * m_AnimIndex) / PathPointTotalCount_toSlot;

				setPos = BezierUtils.CalculateBezierPoint(tValue,
				m_LamppostPoint.localPosition,
				m_ToSlot_ControlPoint_1.localPosition,
				m_ToSlot_ControlPoint_2.localPosition,
				m_SlotPoint.localPosition);
			}

			//近更新座標
			m_tFireUnit.localPosition = setPos;
			// Advanced so the first fly tick uses sample 1, not 0 again.
			m_AnimIndex++;
		}

		//開啟自Slot飛往魔術轉輪火焰動畫
		public void IconFireFlyToMagicWheel()
		{
			//初始化
			m_eIconFireStep = enuIconFireStep.DelayFlyToMagicWheel;
			// Same scheme as the slot flight, from m_SlotPoint to m_MagicWheelPoint, using the
			// toMagicWheel time and acceleration.
			m_AnimIndex = 0;

			m_sprFireFlyEffect.alpha = 1;
			m_psFireFlyEffect_emission[0].enabled = true;
			m_psFireFlyEffect_emission[1].enabled = true;
			m_FireFlyEffect.SetActive(true);

			if (m_AnimAddSpeed_toMagicWheel == 0)
			{
				//等速
				PathPointTotalCount_toMagicWheel = m_AnimTime_toMagicWheel;
				tValue = m_AnimIndex / PathPointTotalCount_toMagicWheel;

				setPos = BezierUtils.CalculateBezierPoint(tValue,
				m_SlotPoint.localPosition,
				m_ToWheel_ControlPoint_1.localPosition,
				m_ToWheel_ControlPoint_2.localPosition,
				m_MagicWheelPoint.localPosition);
			}
			else
			{
				//加速度運動
				PathPointTotalCount_toMagicWheel = 0.5f * m_AnimAddSpeed_toMagicWheel * m_AnimTime_toMagicWheel * m_AnimTime_toMagicWheel;
				tValue = (0.5f * m_AnimAddSpeed_toMagicWheel * m_AnimIndex * m_AnimIndex) / PathPointTotalCount_toMagicWheel;

				setPos = BezierUtils.CalculateBezierPoint(tValue,
				m_SlotPoint.localPosition,
				m_ToWheel_ControlPoint_1.localPosition,
				m_ToWheel_ControlPoint_2.localPosition,
				m_MagicWheelPoint.localPosition);
			}

			//近更新座標
			m_tFireUnit.localPosition = setPos;
			m_AnimIndex++;
		}

		//關閉火焰
		public void CloseIconFire()
		{
			// The extinguish sequence itself runs in CloseIconFireAnim; m_Tick is reset here so it
			// counts from 1.
			m_FireCircle.Alpha = 1f;
			m_FireCircle.StartAnim(false, false, true);

			m_Tick = 0;
			m_eIconFireStep = enuIconFireStep.CloseIconFireAnim;
		}

		//重置火焰狀態
		public void ResetIconFire()
		{
			// Only hides the visuals; m_eIconFireStep is left unchanged.
			m_FireSprite.StopAnim();
			m_FireSprite.Alpha = 0;
			m_FireCircle.Alpha = 0;
			m_FireCircle.StopAnim();
			m_FireFlyEffect.SetActive(false);
		}

		#region - MonoBehaviour -

		// Update is called once per frame
		private void Update()
		{
			switch (m_eIconFireStep)
			{
				case enuIconFireStep.DelayFlyToSlot: { DelayFlyToSlot(); break; }
				case enuIconFireStep.FlyToSlot: { FlyToSlot(); break; }
				case enuIconFireStep.DelayFlyToMagicWheel: { DelayFlyToMagicWheel(); break; }
				case enuIconFireStep.FlyToMagicWheel: { FlyToMagicWheel(); break; }
				case enuIconFireStep.CloseIconFireAnim: { CloseIconFireAnim(); break; }
				default: break;
			}
		}

		#endregion

		private void OnIconFireAnimEnd(string _state)
		{
			if (m_IconFireEnd != null) { m_IconFireEnd(_state); }
		}

		#region - 火焰軌跡基本動畫 -

		private void DelayFlyToSlot()
		{
			m_Tick++;
			// Holds for 5 frames; m_Tick returns to 0 so FlyToSlot counts its own frames from 1.
			if (m_Tick >= 5)
			{
				m_Tick = 0;
				m_eIconFireStep = enuIconFireStep.FlyToSlot;
			}
		}

		private void FlyToSlot()
		{
			m_Tick++;

			// Ticks 1..T move the flame; the later branches run the trail fade-out.
			if (m_Tick <= m_AnimTime_toSlot)
			{
				if (m_AnimAddSpeed_toSlot == 0)
				{
					//等速
					tValue = m_AnimIndex / PathPointTotalCount_toSlot;

					setPos = BezierUtils.CalculateBezierPoint(tValue,
					m_LamppostPoint.localPosition,
					m_ToSlot_ControlPoint_1.localPosition,
					m_ToSlot_ControlPoint_2.localPosition,
					m_SlotPoint.localPosition);
				}
				else
				{
					//加速度運動
					tValue = (0.5f * m_AnimAddSpeed_toSlot * m_AnimIndex * m_AnimIndex) / PathPointTotalCount_toSlot;
					setPos = BezierUtils.CalculateBezierPoint(tValue,
					m_LamppostPoint.localPosition,
					m_ToSlot_ControlPoint_1.localPosition,
					m_ToSlot_ControlPoint_2.localPosition,
					m_SlotPoint.localPosition);
				}

				m_tFireUnit.localPosition = setPos;
				m_AnimIndex++;

				// Last movement frame: the flame sprite and circle start here, and the sprite
				// stays on until DelayFlyToMagicWheel fades it.
				if (m_Tick == m_AnimTime_toSlot)
				{
					m_FireSprite.StartAnim(true, false, false, 0);
					m_FireSprite.Alpha = 1;
					m_FireCircle.Alpha = 1;
					m_FireCircle.StartAnim(false, false, true);

					if (m_IconFireEnd != null) { m_IconFireEnd("FlyToSlotEnd"); }
				}
			}
			else if (m_Tick == m_AnimTime_toSlot + 2)
			{
				// Tick T+1 matches no branch, so emission runs one more frame; at T+2 it stops
				// while the trail sprite is held fully visible.
				m_sprFireFlyEffect.alpha = 1;
				m_psFireFlyEffect_emission[0].enabled = false;
				m_psFireFlyEffect_emission[1].enabled = false;
			}
			else if (m_Tick > m_AnimTime_toSlot + 2 && m_Tick < m_AnimTime_toSlot + 20)
			{
				// Ticks T+3..T+19 give 17 steps of 0.06, taking alpha from 1 to about -0.02 before
				// T+20 sets it to 0.
				m_sprFireFlyEffect.alpha -= 0.06f;
			}
			else if (m_Tick >= m_AnimTime_toSlot + 20)
			{
				// The circle started at tick T is switched off here, while m_FireSprite keeps
				// playing.
				m_sprFireFlyEffect.alpha = 0;
				m_FireFlyEffect.SetActive(false);
				m_FireCircle.Alpha = 0;
				m_FireCircle.StopAnim();
				m_Tick = 0;
				m_eIconFireStep = enuIconFireStep.Idle;
			}
		}

		private void DelayFlyToMagicWheel()
		{
			m_Tick++;

			if (m_Tick >= 5)
			{
				// After four frames of -0.2 the sprite is at about 0.2 when it is snapped to 0 and
				// stopped.
				m_FireSprite.Alpha = 0;
				m_FireSprite.StopAnim();

				m_Tick = 0;
				m_eIconFireStep = enuIconFireStep.FlyToMagicWheel;
			}
			else
			{
				m_FireSprite.Alpha -= 0.2f;
			}
		}

		private void FlyToMagicWheel()
		{
			m_Tick++;

			// Same timeline as FlyToSlot, but only the circle plays at the end, since the sprite
			// was faded out during the delay.
			if (m_Tick <= m_AnimTime_toMagicWheel)
			{
				if (m_AnimAddSpeed_toMagicWheel == 0)
				{
					//等速
					tValue = m_AnimIndex / PathPointTotalCount_toMagicWheel;

					setPos = BezierUtils.CalculateBezierPoint(tValue,
					m_SlotPoint.localPosition,
					m_ToWheel_ControlPoint_1.localPosition,
					m_ToWheel_ControlPoint_2.localPosition,
					m_MagicWheelPoint.localPosition);
				}
				else
				{
					//加速度運動
					tValue = (0.5f * m_AnimAddSpeed_toMagicWheel * m_AnimIndex * m_AnimIndex) / PathPointTotalCount_toMagicWheel;

					setPos = BezierUtils.CalculateBezierPoint(tValue,
					m_SlotPoint.localPosition,
					m_ToWheel_ControlPoint_1.localPosition,
					m_ToWheel_ControlPoint_2.localPosition,
					m_MagicWheelPoint.localPosition);
				}

				m_tFireUnit.localPosition = setPos;
				m_AnimIndex++;

				if (m_Tick == m_AnimTime_toMagicWheel)
				{
					m_FireCircle.Alpha = 1;
					m_FireCircle.StartAnim(false, false, true);

					if (m_IconFireEnd != null) { m_IconFireEnd("FlyToMagicWheelEnd"); }
				}
			}
			else if (m_Tick == m_AnimTime_toMagicWheel + 2)
			{
				m_sprFireFlyEffect.alpha = 1;
				m_psFireFlyEffect_emission[0].enabled = false;
				m_psFireFlyEffect_emission[1].enabled = false;
			}
			else if (m_Tick > m_AnimTime_toMagicWheel + 2 && m_Tick < m_AnimTime_toMagicWheel + 20)
			{
				m_sprFireFlyEffect.alpha -= 0.06f;
			}
			else if (m_Tick >= m_AnimTime_toMagicWheel + 20)
			{
				m_sprFireFlyEffect.alpha = 0;
				m_FireFlyEffect.SetActive(false);
				m_FireCircle.Alpha = 0;
				m_FireCircle.StopAnim();
				m_Tick = 0;
				m_eIconFireStep = enuIconFireStep.Idle;
			}
		}

		#endregion

		#region - Event Call Back -

		//火焰熄滅動畫
		private void CloseIconFireAnim()
		{
			m_Tick++;

			if (m_Tick < 3)
			{
				// Ticks 1 and 2 take 0.35 each, from 1 down to about 0.3, before tick 3 sets it to
				// 0.
				m_FireSprite.Alpha -= 0.35f;
			}
			else if (m_Tick == 3)
			{
				m_FireSprite.StopAnim();
				m_FireSprite.Alpha = 0;
			}
			else if (m_Tick == 18)
			{
				// Ticks 4..17 do nothing, so the circle keeps playing until tick 18 turns it off
				// and reports the end.
				m_Tick = 0;
				m_eIconFireStep = enuIconFireStep.Idle;

				//Circle Off
				m_FireCircle.Alpha = 0;
				m_FireCircle.StopAnim();

				if (m_IconFireEnd != null) { m_IconFireEnd("CloseIconFireEnd"); }
			}
		}

		#endregion
	}
}
