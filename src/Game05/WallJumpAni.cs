using UnityEngine;

namespace Game05
{
	/// <summary>
	/// Moves this object from its current position to a target along a cubic Bezier, one step per
	/// frame.
	/// </summary>
	public class WallJumpAni : MonoBehaviour {

		/// <summary>
		/// 開始flag
		/// </summary>
		private bool m_bStart = false;

		/// <summary>
		/// 二級貝塞爾
		/// </summary>
		private Vector2[] m_aryPos;

		/// <summary>
		/// 差し込みポジション
		/// </summary>
		private Vector2 m_movePos = new Vector2();

		/// <summary>
		/// Tick數
		/// </summary>
		private int m_iTick = 0;

		// Update is called once per frame
		void Update () {
			if(m_bStart)
			{
				m_iTick += 1;

				// t grows by 1/30 per frame and runs until tick 30, so t reaches 1 at the curve's
				// end point.
				m_movePos = getPointBezier(ref m_aryPos, (float)m_iTick/30);

				this.transform.localPosition = new Vector3(m_movePos.x, m_movePos.y, 0);

				// Ends after 30 frames whatever the frame rate.
				if(m_iTick >= 30)
				{
					m_iTick = 0;
					m_bStart = false;
					ReadyEnd();
				}
			}
		}

		/// <summary>
		///貝爾_修正する 
		/// </summary>
		/// <returns>The point bezier.</returns>
		/// <param name="aryPos">Array position.</param>
		/// <param name="t">The time.</param>
		public static Vector2 getPointBezier (ref Vector2[] aryPos, float t)   //二重纯贝塞尔曲线公式 
		{
			float ax, bx, cx;
			float ay, by, cy; 
			float tSquared, tCubed;

			// Polynomial coefficients of the four-point cubic Bezier: t=0 gives aryPos[0] and t=1
			// gives aryPos[3].
			cx = 3.0f * (aryPos[1].x - aryPos[0].x);  
			bx = 3.0f * (aryPos[2].x - aryPos[1].x) - cx;  
			ax = aryPos[3].x - aryPos[0].x - cx - bx;  

			cy = 3.0f * (aryPos[1].y - aryPos[0].y);  
			by = 3.0f * (aryPos[2].y - aryPos[1].y) - cy;  
			ay = aryPos[3].y - aryPos[0].y - cy - by;  

			tSquared = t * t;  
			tCubed = tSquared * t;  

			Vector2 result;  
			result.x = (ax * tCubed) + (bx * tSquared) + (cx * t) + aryPos[0].x;  
			result.y = (ay * tCubed) + (by * tSquared) + (cy * t) + aryPos[0].y;  

			return result;  
		}  

		/// <summary>
		/// 設定初始狀態.....
		/// </summary>
		/// <param name="endPosValue">End position value.</param>
		/// <param name="highValue">High value.</param>
		public void setStart(Vector3 endPosValue, int highValue)
		{
			this.gameObject.SetActive(true);

			Vector3 startPosVaue = this.gameObject.transform.localPosition;


			int high = highValue;
			Vector2 endPos = new Vector2(endPosValue.x, endPosValue.y);

			// The control points sit at the start height plus high, centred 20 units right of the
			// midpoint and spread 100 either way. From (0,0) to (200,0) with high 80, they are
			// (20,80) and (220,80).
			Vector2 pos2 = new Vector2 ( ( startPosVaue.x + endPos.x)/2 + 20, startPosVaue.y + high); 


			m_aryPos = new Vector2[]
			{
				new Vector2(startPosVaue.x, startPosVaue.y),
				new Vector2(pos2.x - 100, pos2.y),
				new Vector2(pos2.x + 100, pos2.y),
				new Vector2(endPos.x, endPos.y)
			};

			m_bStart = true;
		}

		/// <summary>
		/// 動畫結束後只需調整表示位置
		/// </summary>
		public void ReadyEnd()
		{
			// Snaps to the exact end point.
			Vector2 endPos = m_aryPos[3];
			this.transform.localPosition = new Vector3(endPos.x, endPos.y);
		}
	}
}
