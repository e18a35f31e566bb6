/*
 * Shows one of several big-win effects: Play writes the score into the chosen entry's sprite
 * number, activates that entry's object and plays its sound, while Stop hides every entry's
 * object. An index past the list's end is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Public
{
	public class CBigWin : MonoBehaviour
	{
		[System.Serializable]
		public struct BinWinUnit
		{
			public GameObject m_goUnit;
			public CSpriteNumber m_Number;
			public AudioClip m_Sound;
		}

		public List<BinWinUnit> m_listBigWin = new List<BinWinUnit>();

		public void Play(long iScore, int index)
		{
			if (index >= m_listBigWin.Count)
			{
				return;
			}

			m_listBigWin[index].m_Number.SetNumber(iScore);
			m_listBigWin[index].m_goUnit.SetActive(true);

			AudioSource aus = SoundPlayer.PlaySound(m_listBigWin[index].m_Sound, false);
		}

		public void Stop()
		{
			for (int i = 0, iMax = m_listBigWin.Count; i < iMax; ++i)
			{
				m_listBigWin[i].m_goUnit.SetActive(false);
			}
		}

	} //end of class
} //end of namespace
