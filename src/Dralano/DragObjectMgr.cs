/*
 * Lets the boss icon button be dragged, and when the drag ends snaps the panel m_trans to a fixed
 * position at x = -460 or x = 460. Dragging hides the record list and info windows along with
 * their buttons. Choosing a side shows the buttons again, and Update then eases the panel toward
 * the target each frame.
 */
using UnityEngine;

namespace Dralano
{
	public class DragObjectMgr : MonoBehaviour
	{
		public RPGWindow m_RPGWindows;

		public Transform m_trans;

		private Vector3 m_posRight = new Vector3(460, 176, 0);
		private Vector3 m_posLeft = new Vector3(-460, 176, 0);
		private Vector3 m_posTarget;
		private bool m_bMove = false;
		private float m_fSpeed = 0.6f;
		private float m_fDragDeltaX;
		private float m_fStartPosX;

		private Vector3 m_Pos = Vector3.zero;

		private float m_fTargetDeltaX = 20;

		private void Start()
		{
			UIEventListener.Get(m_RPGWindows.m_btnBossIcon.gameObject).onDragStart += onDragStart;
			UIEventListener.Get(m_RPGWindows.m_btnBossIcon.gameObject).onDragEnd += onDragEnd;
			UIEventListener.Get(m_RPGWindows.m_btnBossIcon.gameObject).onDrag += onDrag;

			//初始化位置
			checkPos(true);
			m_bMove = false;
		}

		private void Update()
		{
			if (m_bMove)
			{
				// Covers 60% of the remaining distance each frame and snaps into place once within
				// 0.1 units.
				m_trans.localPosition = Vector3.Lerp(m_trans.localPosition, m_posTarget, m_fSpeed);
				if (Vector3.Distance(m_trans.localPosition, m_posTarget) <= 0.1f)
				{
					m_trans.localPosition = m_posTarget;
					m_bMove = false;
				}
			}
		}

		private void onDrag(GameObject go, Vector2 delta)
		{
			// Only the latest frame's delta is kept, so the side choice depends on the final
			// movement, not on the total drag distance.
			m_fDragDeltaX = delta.x;
		}

		private void onDragStart(GameObject go)
		{
			m_fDragDeltaX = 0;
			m_fStartPosX = m_trans.localPosition.x;

			//隐藏其他可拖动窗口
			m_RPGWindows.setRecordListVisible(false);
			m_RPGWindows.setInfoVisible(false);
			
			m_RPGWindows.setRecordListBtnVisible(false);
			m_RPGWindows.setInfoBtnVisible(false);
		}

		private void onDragEnd(GameObject go)
		{
			bool _goRight = false;
			// A movement of at least 20 units can switch sides. From the right half, only a
			// leftward delta of -20 or beyond goes left: a delta of -25 from x 460 goes left. A
			// weaker movement sends the panel to whichever half it is in now.
			if (Mathf.Abs(m_fDragDeltaX) >= m_fTargetDeltaX)
			{
				if (m_fStartPosX >= 0)
				{
					_goRight = true;
					if (m_fDragDeltaX <= -m_fTargetDeltaX)
						_goRight = false;
				}
				else
				{
					_goRight = false;
					if (m_fDragDeltaX >= m_fTargetDeltaX)
						_goRight = true;
				}
			}
			else
			{
				if (m_trans.localPosition.x >= 0)
					_goRight = true;
				else
					_goRight = false;
			}
			checkPos(_goRight);
		}

		private void checkPos(bool goRight)
		{
			if (goRight)
			{
				m_bMove = true;
				m_posTarget = m_posRight;
				m_Pos.x = m_posTarget.x - 218;
				m_Pos.y = -15;
			}
			else
			{
				m_bMove = true;
				m_posTarget = m_posLeft;
				m_Pos.x = m_posTarget.x + 218;
				m_Pos.y = -15;
			}

			//显示可拖动窗口按钮
			m_RPGWindows.setRecordListBtnVisible(true);
			m_RPGWindows.setInfoBtnVisible(true);
		}
	}
}
