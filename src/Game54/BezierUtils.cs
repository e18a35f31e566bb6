/*
 * Samples a cubic Bezier curve into an array of positions, one per animation frame.
 * CalculateBezierPoint evaluates the curve at one parameter t, and GetBezierPointList calls it
 * once per frame with t either growing evenly or growing with the square of the frame number.
 */
using UnityEngine;

namespace Game54
{
	public class BezierUtils
	{
		//0.0f <= t <= 1.0f，設定計算時的次數
		public static Vector3 CalculateBezierPoint(float t, Vector3 pStart, Vector3 pControl_1, Vector3 pControl_2, Vector3 pTarget)
		{
			//B(t) = P0 * (1-t)^3 + 3 * P1 * t * (1-t)^2 + 3 * P2 * t^2 * (1-t) + P3 * t^3 , 0 < t < 1
			Vector3 pTempEnd = pStart * (1 - t) * (1 - t) * (1 - t) + 3 * pControl_1 * t * (1 - t) * (1 - t) + 3 * pControl_2 * t * t * (1 - t) + pTarget * t * t * t;
			return pTempEnd;
		}

		public static Vector3[] GetBezierPointList(Vector3 _StartPoint, Vector3 _ControlPoint_1, Vector3 _ControlPoint_2, Vector3 _TargetPoint, float _fSegmentNum, int _AnimTime, int _AddSpeed)
		{
			Vector3[] PathList = new Vector3[_AnimTime];
			float t = -1;
			int index = 0;
			int ForIndex = 0;
			if (_AddSpeed == 0)
			{
				for (ForIndex = 1; ForIndex <= _AnimTime; ForIndex++)
				{
					// Frame numbers start at 1, so entry 0 already lies past the start point; when
					// _fSegmentNum equals _AnimTime, the last entry has t = 1 and lands on the
					// target.
					t = ForIndex / (_fSegmentNum);
					Vector3 PointPos = CalculateBezierPoint(t, _StartPoint, _ControlPoint_1, _ControlPoint_2, _TargetPoint);
					PathList[index] = PointPos;
					index++;
				}
			}
			else
			{
				for (ForIndex = 1; ForIndex <= _AnimTime; ForIndex++)
				{
					// With _fSegmentNum = 0.5 * _AddSpeed * _AnimTime², t = frame² / _AnimTime²:
					// for 4 frames t is 1/16, 4/16, 9/16 and 1, so the motion speeds up. t is not
					// clamped, so a smaller divisor carries points past the target.
					t = (0.5f * _AddSpeed * ForIndex * ForIndex) / (_fSegmentNum);
					Vector3 PointPos = CalculateBezierPoint(t, _StartPoint, _ControlPoint_1, _ControlPoint_2, _TargetPoint);
					PathList[index] = PointPos;
					index++;
				}
			}

			return PathList;
		}
	}
}
