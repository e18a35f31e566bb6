/*
 * Moves one effect object along a cubic Bézier from m_SlotPoint to a chosen life point, one step
 * per frame. ShowIconTaiChiFromBGSlot enables the yin or yang particles, places the object at the
 * curve start and enters a 5-frame delay. Update then runs FlyToLifePoint for
 * m_AnimTime_toLifePoint frames and reports arrival through m_IconTaiChiEnd; it stops emission two
 * frames later and hides the effects 20 frames after landing. With ExecuteInEditMode, PathBuild
 * previews the path in a LineRenderer in the editor. SetIconFlyInit must run first to cache the
 * emission modules.
 */
using UnityEngine;

namespace Peldetix
{
	[ExecuteInEditMode]
	public class LifeFlyUnit : MonoBehaviour
	{
		//-------------------------------------------
		#region 開放欄位
		public delegate void m_delegate(int _Posindex);
		public m_delegate m_IconTaiChiEnd = null;


		public enum enuIconTaiChiStep
		{
			Idle = 0,
			DelayFlyToLifePoint,	//延遲飛向無限機會
			FlyToLifePoint,			//飛向無限機會
		};
		public enuIconTaiChiStep m_eIconTaiChiStep;
		int m_UnitNum;


		//----------------------
		public Transform m_tFlyUnit;
		public GameObject m_FlyEffect_Yin;
		public GameObject m_FlyEffect_Yang;
		public ParticleSystem[] m_psFlyEffect_Yin = new ParticleSystem[3];		//原點,終點,飛行
		/// <summary>
		/// EmissionModule is a struct handle onto its particle system, so setting enabled on these
		/// cached copies affects the live system.
		/// </summary>
		ParticleSystem.EmissionModule[] m_psFlyEffect_Yin_emission = new ParticleSystem.EmissionModule[3];
		public ParticleSystem[] m_psFlyEffect_Yang = new ParticleSystem[3];
		ParticleSystem.EmissionModule[] m_psFlyEffect_Yang_emission = new ParticleSystem.EmissionModule[3];

		//----------------------
		public Transform m_SlotPoint;
		public Transform m_ToLifePoint_ControlPoint_1;
		public Transform m_ToLifePoint_ControlPoint_2;
		public Transform[] m_LifePoint;
		public int m_LifePointIndex;
		/// <summary>飛向無限機會時間(frame)</summary>
		public int m_AnimTime_toLifePoint;
		/// <summary> 飛向無限機會加速度(0:不加速)</summary>
		public int m_AnimAddSpeed_toLifePoint;
		/// <summary>
		/// Divisor for t. ShowIconTaiChiFromBGSlot and the PathBuild preview overwrite it, so the
		/// default of 30 matters only before either runs.
		/// </summary>
		float PathPointTotalCount_toLifePoint = 30f;
		/// <summary>
		/// Curve sample index for the next frame. Flight tick 1 uses index 1 because the launch has
		/// already used 0.
		/// </summary>
		int m_AnimIndex;
		int m_Tick;
		Vector3 setPos = Vector3.zero;
		float tValue = 0f;

		//-------------------------
		//繪製Bezier線取 貝茲曲線的點位
		public LineRenderer m_LineRenderer_ToSlot;			//畫順暢Icon動畫
		public bool PathBuild = false;
		#endregion




		//-------------------------------------------
		#region Function
		//角色初始化
		public void SetIconFlyInit(int _UnitNum)
		{
			m_UnitNum = _UnitNum;
			
			m_psFlyEffect_Yin_emission[0] = m_psFlyEffect_Yin[0].emission;
			// Slots 1 and 2 take systems 2 and 1. All three are toggled together, so the order
			// does not change the result.
			m_psFlyEffect_Yin_emission[1] = m_psFlyEffect_Yin[2].emission;
			m_psFlyEffect_Yin_emission[2] = m_psFlyEffect_Yin[1].emission;
			m_psFlyEffect_Yang_emission[0] = m_psFlyEffect_Yang[0].emission;
			m_psFlyEffect_Yang_emission[1] = m_psFlyEffect_Yang[2].emission;
			m_psFlyEffect_Yang_emission[2] = m_psFlyEffect_Yang[1].emission;
		}

		/// <summary>BG Icon的特效飛到LifePoint中心</summary>
		/// <param name="_isTaiChi_Yin">是否是陰</param>
		/// <param name="_LifePointIndex">滾軸中心的位置</param>
		public void ShowIconTaiChiFromBGSlot(bool _isTaiChi_Yin, int _LifePointIndex)
		{
			m_eIconTaiChiStep = enuIconTaiChiStep.DelayFlyToLifePoint;
			
			m_LifePointIndex = _LifePointIndex;
			m_AnimIndex = 0;
			
			
			if(_isTaiChi_Yin)	//陰
			{
				m_psFlyEffect_Yin_emission[0].enabled = true;
				m_psFlyEffect_Yin_emission[1].enabled = true;
				m_psFlyEffect_Yin_emission[2].enabled = true;
				
				m_FlyEffect_Yin.SetActive(true);
			}
			else	//陽
			{
				m_psFlyEffect_Yang_emission[0].enabled = true;
				m_psFlyEffect_Yang_emission[1].enabled = true;
				m_psFlyEffect_Yang_emission[2].enabled = true;
				
				m_FlyEffect_Yang.SetActive(true);
			}

			
			if(m_AnimAddSpeed_toLifePoint == 0)
			{
				// Linear mode uses t = index / T, so T=20 steps t by 0.05 per frame.
				PathPointTotalCount_toLifePoint = m_AnimTime_toLifePoint;
				
				//計算Bezier線上的點
				tValue = m_AnimIndex / PathPointTotalCount_toLifePoint;
				
				setPos = BezierUtils.CalculateBezierPoint(tValue, m_SlotPoint.localPosition, m_ToLifePoint_ControlPoint_1.localPosition
				                                          , m_ToLifePoint_ControlPoint_2.localPosition, m_LifePoint[m_LifePointIndex].localPosition);
			}
			else
			{
				// Accelerated mode divides 0.5*a*i² by 0.5*a*T², giving t=(i/T)²: still 0 at
				// launch and 1 at frame T. For example, a=2 and T=20 give 400, and i=10 gives
				// t=0.25, so the object starts slow and speeds up.
				PathPointTotalCount_toLifePoint = 0.5f * m_AnimAddSpeed_toLifePoint * m_AnimTime_toLifePoint * m_AnimTime_toLifePoint;
				
				//計算Bezier線上的點
				tValue = 0.5f * m_AnimAddSpeed_toLifePoint * m_AnimIndex * m_AnimIndex / PathPointTotalCount_toLifePoint;
				
				setPos = BezierUtils.CalculateBezierPoint(tValue, m_SlotPoint.localPosition, m_ToLifePoint_ControlPoint_1.localPosition
				                                          , m_ToLifePoint_ControlPoint_2.localPosition, m_LifePoint[m_LifePointIndex].localPosition);
			}
			
			// With index 0, t is 0, so this puts the object on m_SlotPoint before the delay
			// starts.
			m_tFlyUnit.localPosition = setPos;
			m_AnimIndex ++;
		}
			
		/// <summary>重設角色動畫</summary>
		public void ResetIconTaiChi()
		{
			// Only hides the effect objects; the step, tick and emission flags stay as they are.
			m_FlyEffect_Yin.SetActive(false);
			m_FlyEffect_Yang.SetActive(false);
		}

		
		void Update()
		{
			if(PathBuild)
			{
				// Cleared and rebuilt every frame by ShowLinePath, so edits to the points or
				// timing show at once.
				m_LineRenderer_ToSlot.positionCount = 0;
				
				//順暢Icon飛向滾軸前 基於速度相關的路徑 根據時間取長度
				if(m_AnimAddSpeed_toLifePoint == 0)
				{
					PathPointTotalCount_toLifePoint = m_AnimTime_toLifePoint;
				}
				else
				{
					PathPointTotalCount_toLifePoint = 0.5f * m_AnimAddSpeed_toLifePoint * m_AnimTime_toLifePoint * m_AnimTime_toLifePoint;
				}
				
				//繪製順暢Icon飛向無限機會路徑
				ShowLinePath();
			}
			
			switch(m_eIconTaiChiStep)
			{
			case enuIconTaiChiStep.DelayFlyToLifePoint:	//延遲飛向生命值(5影格延遲)
				DelayFlyToSlot();
				break;
			case enuIconTaiChiStep.FlyToLifePoint:		//飛向生命值
				FlyToLifePoint();
				break;
			}
		}


		/// <summary>延遲飛向生命值</summary>
		void DelayFlyToSlot()
		{
			m_Tick ++;
			if(m_Tick >= 5)
			{
				m_Tick = 0;
				m_eIconTaiChiStep = enuIconTaiChiStep.FlyToLifePoint;
			}
		}

		/// <summary>順暢Icon飛向生命值</summary>
		void FlyToLifePoint()
		{
			m_Tick ++;
			// Ticks 1..T move the object. Tick T uses index T, so t is exactly 1 and the object
			// lands on the life point.
			if(m_Tick <= m_AnimTime_toLifePoint)
			{
				if(m_AnimAddSpeed_toLifePoint == 0)
				{
					tValue = m_AnimIndex / PathPointTotalCount_toLifePoint;
					setPos = BezierUtils.CalculateBezierPoint(tValue, m_SlotPoint.localPosition, m_ToLifePoint_ControlPoint_1.localPosition
					                                          , m_ToLifePoint_ControlPoint_2.localPosition, m_LifePoint[m_LifePointIndex].localPosition);
				}
				else
				{
					tValue = 0.5f * m_AnimAddSpeed_toLifePoint * m_AnimIndex * m_AnimIndex / PathPointTotalCount_toLifePoint;
					setPos = BezierUtils.CalculateBezierPoint(tValue, m_SlotPoint.localPosition, m_ToLifePoint_ControlPoint_1.localPosition
					                                          , m_ToLifePoint_ControlPoint_2.localPosition, m_LifePoint[m_LifePointIndex].localPosition);
				}
				
				m_tFlyUnit.localPosition = setPos;
				m_AnimIndex ++;
				
				// Arrival is reported once, on the landing frame, before emission stops.
				if(m_Tick == m_AnimTime_toLifePoint)	//最後一幀 觸發滾軸 順暢Icon動畫結束事件
				{
					if(m_IconTaiChiEnd != null)
					{
						m_IconTaiChiEnd(m_UnitNum);
					}
				}
			}
			else if(m_Tick == (m_AnimTime_toLifePoint + 2))		//關閉生成河停止生成
			{
				// Two frames after landing, this turns off emission on both sets, whichever one
				// flew. Particles already emitted keep playing until the objects are hidden.
				m_psFlyEffect_Yin_emission[0].enabled = false;
				m_psFlyEffect_Yin_emission[1].enabled = false;
				m_psFlyEffect_Yin_emission[2].enabled = false;
				
				m_psFlyEffect_Yang_emission[0].enabled = false;
				m_psFlyEffect_Yang_emission[1].enabled = false;
				m_psFlyEffect_Yang_emission[2].enabled = false;
			}
			else if(m_Tick >= (m_AnimTime_toLifePoint + 20))
			{
				m_FlyEffect_Yin.SetActive(false);
				m_FlyEffect_Yang.SetActive(false);
				m_Tick = 0;
				
				// Returning to Idle ends the state calls in Update. A whole flight spans 5 + T +
				// 20 frames.
				m_eIconTaiChiStep = enuIconTaiChiStep.Idle;
			}
		}

		#region Curve
		#region ShowLinePath
		/// <summary>繪製 順暢Icon飛向等待位置的路徑 貝茲曲線</summary>
		void ShowLinePath()
		{
			//------------------------------
			//繪製 順暢Icon飛向無限機會路徑
			DrawCurve(m_SlotPoint.localPosition
			          , m_ToLifePoint_ControlPoint_1.localPosition
			          , m_ToLifePoint_ControlPoint_2.localPosition
			          , m_LifePoint[m_LifePointIndex].localPosition
			          , PathPointTotalCount_toLifePoint);
		}
		
		/// <summary>繪製 順暢Icon飛向等待位置的路徑 貝茲曲線</summary>
		void DrawCurve(Vector3 _StartPoint, Vector3 _ControlPoint_1, Vector3 _ControlPoint_2, Vector3 _TargetPoint, float _SegmentNum)
		{
			// One point per segment boundary. A fractional count such as 12.5 becomes 13 points,
			// matching the loop's i up to 12; the accelerated 400 gives 401.
			m_LineRenderer_ToSlot.positionCount = (int)(_SegmentNum + 1f);
			
			for (int i = 0; i <= _SegmentNum; i++)
			{
				// The preview samples t evenly regardless of acceleration, so it shows the path's
				// shape, not the per-frame spacing.
				float t = i / (_SegmentNum);
				Vector3 ssss = BezierUtils.CalculateBezierPoint(t, _StartPoint, _ControlPoint_1, _ControlPoint_2, _TargetPoint);
				m_LineRenderer_ToSlot.SetPosition(i, ssss);
			}
		}
		#endregion
		#endregion
		#endregion
	}

}
