/*
 * Evaluates cubic Bézier curves. CalculateBezierPoint gives one point, and GetBezierPointList
 * samples a whole path one point per frame. The samples are either evenly spaced in t or spaced
 * with t growing quadratically to mimic constant acceleration.
 */
using UnityEngine;

namespace Peldetix
{
	public class BezierUtils 
	{
		#region  函数   
		//得到三阶贝塞尔曲线上的点的坐标
		/// <param name="t">0~1</param>
		/// <param name="pStart">起始点</param>
		/// <param name="pControl_1">控制点1</param>
		/// <param name="pControl_2">控制点2</param>
		/// <param name="pTarget">目标点</param>
		public static Vector3 CalculateBezierPoint(float t, Vector3 pStart, Vector3 pControl_1, Vector3 pControl_2, Vector3 pTarget)
		{
			// Bernstein form (1-t)³P0 + 3t(1-t)²P1 + 3t²(1-t)P2 + t³P3. t=0 yields pStart and t=1
			// yields pTarget; values outside 0..1 extrapolate past the ends.
			Vector3 P = pStart * (1 - t) * (1 - t) * (1 - t)
				+ 3 * pControl_1 * t * (1 - t) * (1 - t)
					+ 3 * pControl_2 * t * t * (1 - t)
						+ pTarget * t * t * t;

			return P;
		}


		//贝塞尔曲线上点的集合
		public static Vector3[] GetBezierPointList(Vector3 _StartPoint, Vector3 _ControlPoint_1, Vector3 _ControlPoint_2
		                                           , Vector3 _TargetPoint, float _fSegmentNum, int _AnimTime, int _AddSpeed)
		{
			// One point per frame including frame 0, so _AnimTime 20 gives 21 points.
			Vector3[] _PointList = new Vector3[ _AnimTime +1];
			float t = -1;
			int index = 0;

			if(_AddSpeed == 0)
			{
				for(int i=0; i<=_AnimTime; i++)
				{
					t = i / (_fSegmentNum);
					
					Vector3 ssss = CalculateBezierPoint(t, _StartPoint, _ControlPoint_1, _ControlPoint_2, _TargetPoint);
					_PointList[index] = ssss;
					index ++;
				}
			}
			else
			{
				for(int i=0; i<=_AnimTime; i++)
				{				
					//位移 = 0.5 * 加速度 * (時間^2)
					t = 0.5f * _AddSpeed * i * i / _fSegmentNum;
					
					Vector3 ssss = CalculateBezierPoint(t, _StartPoint, _ControlPoint_1, _ControlPoint_2, _TargetPoint);
					_PointList[index] = ssss;
					index ++;
				}
			}
			
			return _PointList;
		}
		#endregion
	}
}
