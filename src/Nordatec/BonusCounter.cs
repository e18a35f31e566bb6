/*
 * Lights the first e_iCount unit objects, playing a sound unless e_bInit is set; Reset hides every
 * unit.
 */
using UnityEngine;

namespace Nordatec
{
	public class BonusCounter : MonoBehaviour
	{
		public GameObject[] m_Units;
		int i;
		public void Play(int e_iCount, bool e_bInit=false)
		{
			if(!e_bInit)
				SoundMgr.m_Instance.PlaySound(4);
			for(i = 0; i < e_iCount; ++i)
				m_Units[i].SetActive(true);
		}

		public void Reset()
		{
			for(i = 0; i < m_Units.Length; ++i)
				m_Units[i].SetActive(false);
		}
	}
}
