/*
 * Shows floating damage popups from a fixed pool of BossHurtUnit children built in Awake. Each
 * Play call reuses an idle unit and chooses its colour, draw depth, scale and animation length.
 * The local player's popup sits at the centre and other players' popups are scattered at random.
 * Stop halts every unit in the pool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dralano
{
	public class BossHurtMgr : MonoBehaviour
	{
		public GameObject m_BossHurtUnit;
		public int m_MaxUnitCount;
		public GameObject m_NumberPrefab;
		public int m_NumberDigit;
		/// <summary>
		/// Index 0 colours other players' popups and index 1 colours the local player's.
		/// </summary>
		Color[] m_ColorData = new Color[]{new Color(1f, 1f, 1f),
										  new Color(0.9f, 1f, 0f)};
		private List<BossHurtUnit> m_BossHurtUnitList = new List<BossHurtUnit>();
		private int i;
		private int m_iIndex;
		private Vector3 m_vPos = Vector3.zero;
		public int m_iRangeX;
		public int m_iRangeY;

		void Awake()
		{
			for(i = 0; i < m_MaxUnitCount; ++i)
			{
				GameObject obj = NGUITools.AddChild(gameObject, m_BossHurtUnit);
				m_BossHurtUnitList.Add(obj.GetComponent<BossHurtUnit>());
				m_BossHurtUnitList[i].InitUnit(m_NumberDigit, m_NumberPrefab);
			}
		}

		public void Play(string player, int score, bool isMyself = false)
		{
			// When no unit is idle, the search leaves this at 0, so the first unit is restarted.
			m_iIndex = 0;
			for(i = 0; i < m_BossHurtUnitList.Count; ++i)
			{
				if(m_BossHurtUnitList[i].m_Status == BossHurtUnit.enuStatus.IDLE)
				{
					m_iIndex = i;
					break;
				}
			}
			m_vPos.x = 0;
			m_vPos.y = 0;
			m_vPos.z = 0;
			// Random.Range with ints excludes its upper bound, so it picks 0 to 4; 4 falls through
			// to the default case.
			if(!isMyself)
				SetRandomPos(Random.Range(0, 5));
			// Depth grows with the slot so later slots draw above earlier ones: slot 3 gets depth
			// 60 for the local player and 30 otherwise. Slots from 5 up animate over 5 frames
			// instead of 10.
			m_BossHurtUnitList[m_iIndex].Play(player, score, isMyself ? m_ColorData[1] : m_ColorData[0], isMyself ? m_iIndex * 20 : m_iIndex * 10, score >= Game52Root.SCORE_LEVEL_2 ? 1.2f : 1, m_iIndex >= 5 ? 5 : 10, m_vPos);
		}

		public void Stop()
		{
			for(i = 0; i < m_BossHurtUnitList.Count; ++i)
			{
				m_BossHurtUnitList[i].Stop();
			}
		}

		/// <summary>
		/// Case 0 offsets within plus or minus the range around the centre. Cases 1 to 4 push into
		/// one of four diagonal quadrants, between one and two ranges out; for example, case 2
		/// moves right and down.
		/// </summary>
		private void SetRandomPos(int ePos)
		{
			switch(ePos)
			{
			case 0:
				m_vPos.x += Random.Range(-m_iRangeX, m_iRangeX);
				m_vPos.y += Random.Range(-m_iRangeY, m_iRangeY);
				break;
			case 1:
				m_vPos.x += Random.Range(m_iRangeX, m_iRangeX * 2);
				m_vPos.y += Random.Range(m_iRangeY, m_iRangeY * 2);
				break;
			case 2:
				m_vPos.x += Random.Range(m_iRangeX, m_iRangeX * 2);
				m_vPos.y -= Random.Range(m_iRangeY, m_iRangeY * 2);
				break;
			case 3:
				m_vPos.x -= Random.Range(m_iRangeX, m_iRangeX * 2);
				m_vPos.y += Random.Range(m_iRangeY, m_iRangeY * 2);
				break;
			default:
				m_vPos.x -= Random.Range(m_iRangeX, m_iRangeX * 2);
				m_vPos.y -= Random.Range(m_iRangeY, m_iRangeY * 2);
				break;
			}
		}
	}
}
