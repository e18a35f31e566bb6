/*
 * Moves a group of five icon slots along a quadratic Bezier from where it sat at init to a stage
 * slot, shrinking as it travels. init must run after the local position is set, since it captures
 * that position as the start; updateBezierPos then takes t from 0 to 1, and getLineIndex names the
 * target stage.
 */
using UnityEngine;

namespace Dalnetia
{
	public class CMonsGroup
	{
		public Transform m_tm;
		private int m_iEndLineIndex;

		private Vector2 m_v2BasePos;
		private Vector2 m_v2Offset;
		private Vector2 m_v2End;
		private Vector2 m_v2BezierPos = new Vector2();
		private Vector2 m_v2Scale = new Vector2();

		public Transform[] m_aryTmChild = new Transform[5];

		public CMonsGroup(GameObject obj)
		{
			for (int i = 0; i < m_aryTmChild.Length; i++)
			{
				m_aryTmChild [i] = obj.transform.GetChild (i);
			}

			m_tm = obj.transform;
		}

		public void init(int iEndIndex, Vector2 v2End)
		{
			m_iEndLineIndex = iEndIndex;
			m_v2BasePos = m_tm.localPosition;
			m_v2End = v2End;
			// The control point sits 100 above the end and 50 toward the start's side; a start at
			// x 0 with end (435, 64) gives (385, 164), and x is 301.25 at t = 0.5.
			m_v2Offset = new Vector2 ((m_v2End.x + ((m_v2BasePos.x < 0 ) ? 50 : -50)), m_v2End.y + 100);

			m_v2Scale = Vector2.one;
		}

		public int getLineIndex()
		{
			return m_iEndLineIndex;
		}
		public void updateBezierPos(float fTime)
		{
			m_v2BezierPos.x = (1 - fTime) * (1 - fTime) * m_v2BasePos.x +
			2 * fTime * (1 - fTime) * m_v2Offset.x +
			fTime * fTime * m_v2End.x;

			m_v2BezierPos.y = (1 - fTime) * (1 - fTime) * m_v2BasePos.y +
			2 * fTime *  (1 -fTime) * m_v2Offset.y +
			fTime * fTime * m_v2End.y;

			m_tm.localPosition = m_v2BezierPos;

			// Scale runs from 1 at t = 0 down to 0.2 at t = 1.
			m_v2Scale.x = (1 - fTime)*0.8f + 0.2f;
			m_v2Scale.y = m_v2Scale.x;
			m_tm.localScale = m_v2Scale;
		}
	}
}
