/*
 * Launches a sequence of projectile units at targets listed in a shared int list. The first unit
 * starts at once and the rest start every m_SkillDelay frames from Update. Each finished unit
 * reports its target through m_SkillAttackEnd, followed by 999 after the last one. Targets are
 * encoded as bar * 10 + unit and mapped to m_AttackUnit slots by TransUnitIndex. Each unit's path
 * must be built with SetInitSkillAttackUnit before it is launched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game54
{
	public class SkillAttackMgr : MonoBehaviour
	{
		public delegate void m_delegate(int _target);
		public m_delegate m_SkillAttackEnd;

		public int m_SkillDelay;
		public bool m_isSkillPlay;
		public int m_SkillAttackLv;

		public SkillAttackUnit[] m_AttackUnit;

		private List<int> m_AttackData;
		private int m_Timer;
		private int m_TempNum;

		private int index_x;
		private int m_AnimIndex;
		private int m_DoneCount;
		private int m_SkillAttackCount;

		private Vector3 m_SetVec3 = Vector3.zero;
		// Use this for initialization
		void Start()
		{
			// Every unit reports to the same handler, so completions are counted here regardless
			// of which unit finished.
			for (index_x = 0; index_x < m_AttackUnit.Length; index_x++)
				m_AttackUnit[index_x].m_AttackUnitEnd = onSkillAttackUnitEnd;

			m_AnimIndex = 0;
		}

		public void ResetSkillAttack()
		{
			m_isSkillPlay = false;
			m_Timer = 0;
			m_AnimIndex = 0;
			m_DoneCount = 0;
			m_SkillAttackCount = 0;

			for (index_x = 0; index_x < m_AttackUnit.Length; index_x++)
				m_AttackUnit[index_x].ResetSkillAttackUnit();
		}

		/// <summary>
		/// Builds the flight path for the unit at (_BarIndex, _UnitIndex) toward the given
		/// position; pairs with no slot are ignored.
		/// </summary>
		public void SetInitSkillAttackUnit(int _BarIndex, int _UnitIndex, float _BarPosX, float _UnitPosY)
		{
			m_SetVec3.x = _BarPosX;
			m_SetVec3.y = _UnitPosY;
			m_SetVec3.z = 0f;

			m_AnimIndex = TransUnitIndex(_BarIndex, _UnitIndex);

			if (m_AnimIndex != -1)
				m_AttackUnit[m_AnimIndex].SetSkillAttackInit(m_SetVec3);
		}

		public void SetSkillAttackData(ref List<int> _skillAttackData)
		{
			// Keeps the caller's list object rather than a copy. Index 1 holds how many attacks to
			// play, and targets start at index 3.
			m_AttackData = _skillAttackData;
			m_SkillAttackCount = m_AttackData[1];
		}

		public void StartSkillAttack(int _attackLv)
		{
			m_SkillAttackLv = _attackLv;
			m_DoneCount = 0;

			m_AnimIndex = 0;
			// 41 decodes to bar 4, unit 1, which maps to m_AttackUnit[15]. A target that maps to
			// -1 would index out of range here.
			m_AttackUnit[TransUnitIndex(m_AttackData[3 + m_AnimIndex] / 10, m_AttackData[3 + m_AnimIndex] % 10)].StartSkillAttackAnim(m_SkillAttackLv);
			m_AnimIndex++;

			// With a single attack, the timer never runs and only this first launch happens.
			if (m_SkillAttackCount > 1)
			{
				m_Timer = 0;
				m_isSkillPlay = true;
			}
		}

		// Update is called once per frame
		void Update()
		{
			if (!m_isSkillPlay)
				return;

			m_Timer++;

			// Launches are m_SkillDelay frames apart: a delay of 10 with three attacks starts
			// units at frames 0, 10 and 20.
			if (m_Timer == m_SkillDelay)
			{
				m_Timer = 0;
				m_AttackUnit[TransUnitIndex(m_AttackData[3 + m_AnimIndex] / 10, m_AttackData[3 + m_AnimIndex] % 10)].StartSkillAttackAnim(m_SkillAttackLv);
				m_AnimIndex++;

				if (m_AnimIndex == m_SkillAttackCount)
				{
					m_isSkillPlay = false;
				}
			}
		}

		/// <summary>
		/// Bars 0 and 5 use all units (slots 0–5 and 18 upward). Bars 1 and 4 use units 0, 1, 4 and
		/// 5, and bars 2 and 3 use only units 0 and 5. Any other pair returns -1.
		/// </summary>
		private int TransUnitIndex(int _barIndex, int _unitIndex)
		{
			m_TempNum = -1;

			if (_barIndex == 0)
			{
				m_TempNum = _unitIndex;
			}
			else if (_barIndex == 1)
			{
				switch (_unitIndex)
				{
					case 0: m_TempNum = 6; break;
					case 1: m_TempNum = 7; break;
					case 4: m_TempNum = 8; break;
					case 5: m_TempNum = 9; break;
				}
			}
			else if (_barIndex == 2)
			{
				switch (_unitIndex)
				{
					case 0: m_TempNum = 10; break;
					case 5: m_TempNum = 11; break;
				}
			}
			else if (_barIndex == 3)
			{
				switch (_unitIndex)
				{
					case 0: m_TempNum = 12; break;
					case 5: m_TempNum = 13; break;
				}
			}
			else if (_barIndex == 4)
			{
				switch (_unitIndex)
				{
					case 0: m_TempNum = 14; break;
					case 1: m_TempNum = 15; break;
					case 4: m_TempNum = 16; break;
					case 5: m_TempNum = 17; break;
				}
			}
			else if (_barIndex == 5)
			{
				m_TempNum = 18 + _unitIndex;
			}

			return m_TempNum;
		}

		private void onSkillAttackUnitEnd()
		{
			if (m_SkillAttackEnd != null)
			{
				// Targets are reported in launch order by completion count, so this assumes units
				// finish in the order they were started.
				m_SkillAttackEnd(m_AttackData[3 + m_DoneCount]);
			}

			m_DoneCount++;

			if (m_DoneCount == m_SkillAttackCount)
			{
				if (m_SkillAttackEnd != null)
				{
					// 999 comes after the last target's own report and marks the whole sequence as
					// finished.
					m_SkillAttackEnd(999);
				}
			}
		}
	}
}
