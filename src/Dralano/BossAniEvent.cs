/*
 * Receives animation events on the boss model: OnAniEnd forwards to the AniEnd callback that
 * BossMgr assigns, and Reset deactivates every effect object.
 */
using UnityEngine;

namespace Dralano
{
	public class BossAniEvent : MonoBehaviour
	{
		public delegate void VoidDelegate();

		public VoidDelegate AniEnd;
		public GameObject[] m_EffectAni;
		
		public void OnAniEnd()
		{
			if (AniEnd != null)
				AniEnd();
		}

		public void Reset()
		{
			for (int i = 0; i < m_EffectAni.Length; i++)
			{
				m_EffectAni[i].SetActive(false);
			}
		}
	}
}
