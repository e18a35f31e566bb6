/*
 * Moves one projectile along a precomputed Bezier path, one point per frame. It then plays the
 * explosion of whichever variant is active and relays that variant's events. SetSkillAttackInit
 * builds the path and wires the variant callbacks, StartSkillAttackAnim shows one variant at the
 * path start, and Update advances it.
 */
using UnityEngine;

namespace Game54
{
	public class SkillAttackUnit : MonoBehaviour
	{
		public delegate void m_delegate();
		public m_delegate m_AttackUnitEnd;

		public bool m_isPlaying;

		public Transform m_tSkillAttackUnit;

		public SkillAttackAnimEvent[] m_SkillAttacks;

		public Transform m_StartPoint;
		public Transform m_ControlPoint_1;
		public Transform m_ControlPoint_2;
		public Vector3 m_TargetPoint;

		public int m_AnimTime;
		public int m_AnimAddSpeed;


		private float PathPointTotalCount = 30f;
		private Vector3[] m_SkillAttackPath;
		private int m_AnimIndex;
		private int index;

		public void SetSkillAttackInit(Vector3 _TargetPoint)
		{
			m_TargetPoint = _TargetPoint;

			m_SkillAttackPath = new Vector3[m_AnimTime];

			// The divisor is chosen so the last frame gets t = 1: with 20 frames and add speed 2,
			// it is 0.5 * 2 * 20 * 20 = 400, and frame 20 gives 400 / 400.
			if (m_AnimAddSpeed == 0)
				PathPointTotalCount = m_AnimTime;
			else
				PathPointTotalCount = 0.5f * m_AnimAddSpeed * m_AnimTime * m_AnimTime;

			m_SkillAttackPath = BezierUtils.GetBezierPointList(m_StartPoint.localPosition,
				m_ControlPoint_1.localPosition,
				m_ControlPoint_2.localPosition,
				m_TargetPoint,
				PathPointTotalCount,
				m_AnimTime,
				m_AnimAddSpeed);


			for (index = 0; index < m_SkillAttacks.Length; index++)
				m_SkillAttacks[index].m_SkillAttackEnd = OnAttackUnitAnimEnd;
		}

		public void StartSkillAttackAnim(int _attackLv)
		{
			// _attackLv picks which variant in m_SkillAttacks flies.
			m_SkillAttacks[_attackLv].InitSkillAttackUnit();
			m_SkillAttacks[_attackLv].gameObject.SetActive(true);
			m_isPlaying = true;
			m_AnimIndex = 0;
			// Path point 0 is shown right away, and Update continues from point 1, so every point
			// is shown once.
			m_tSkillAttackUnit.localPosition = m_SkillAttackPath[m_AnimIndex];
			m_AnimIndex++;
		}

		public void ResetSkillAttackUnit()
		{
			for (index = 0; index < m_SkillAttacks.Length; index++)
				m_SkillAttacks[index].gameObject.SetActive(false);
		}

		// Update is called once per frame
		void Update()
		{
			if (!m_isPlaying)
				return;

			m_tSkillAttackUnit.localPosition = m_SkillAttackPath[m_AnimIndex];
			m_AnimIndex++;

			// Once the last point has been shown, the first active variant in index order plays
			// its explosion with its own sound.
			if (m_AnimIndex == m_SkillAttackPath.Length)
			{
				m_isPlaying = false;

				if (m_SkillAttacks[0].gameObject.activeSelf)
				{
					GameMain.GetInstance.m_SoundMgr.PlaySound(28);
					m_SkillAttacks[0].ActiveBoomAnim(true);
				}
				else if (m_SkillAttacks[1].gameObject.activeSelf)
				{
					GameMain.GetInstance.m_SoundMgr.PlaySound(54);
					m_SkillAttacks[1].ActiveBoomAnim(true);
				}
				else if (m_SkillAttacks[2].gameObject.activeSelf)
				{
					GameMain.GetInstance.m_SoundMgr.PlaySound(55);
					m_SkillAttacks[2].ActiveBoomAnim(true);
				}
				else if (m_SkillAttacks[3].gameObject.activeSelf)
				{
					GameMain.GetInstance.m_SoundMgr.PlaySound(56);
					m_SkillAttacks[3].ActiveBoomAnim(true);
				}
				
			}
		}

		private void OnAttackUnitAnimEnd(string _state)
		{
			// "AttackUnitBoom" is passed up to the manager, while "AttackUnitEnd" stops and hides
			// the first active variant.
			if (_state == "AttackUnitBoom")
			{
				if (m_AttackUnitEnd != null)
				{
					m_AttackUnitEnd();
				}
			}
			else if (_state == "AttackUnitEnd")
			{
				if (m_SkillAttacks[0].gameObject.activeSelf)
				{
					m_SkillAttacks[0].ActiveBoomAnim(false);
					m_SkillAttacks[0].gameObject.SetActive(false);
				}
				else if (m_SkillAttacks[1].gameObject.activeSelf)
				{
					m_SkillAttacks[1].ActiveBoomAnim(false);
					m_SkillAttacks[1].gameObject.SetActive(false);
				}
				else if (m_SkillAttacks[2].gameObject.activeSelf)
				{
					m_SkillAttacks[2].ActiveBoomAnim(false);
					m_SkillAttacks[2].gameObject.SetActive(false);
				}
				else if (m_SkillAttacks[3].gameObject.activeSelf)
				{
					m_SkillAttacks[3].ActiveBoomAnim(false);
					m_SkillAttacks[3].gameObject.SetActive(false);
				}
			}
		}
	}
}
