/*
 * Animation event targets for the boss icon: low HP starts the warning sound looping, and death
 * stops it and plays the death sound.
 */
using UnityEngine;

namespace Dralano
{
	public class BossIconEvent : MonoBehaviour
	{
		public void onHpLow()
		{
			SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.warning, 0, true, true);
		}

		public void onDead()
		{
			SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.warning, 0, false);
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.dead);
		}
	}
}
