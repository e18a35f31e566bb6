/*
 * Forwards sound requests, given by index or channel, to the shared SoundManager instance; loops
 * started here use channel 0.
 */
using UnityEngine;

namespace Dalnetro
{
	public class BonusAniSoundMgr : MonoBehaviour
	{
		public void PlayOnce(int index)
		{
			AudioSource audioSource = SoundManager.GetInstance.PlayOnce(index);
		}

		public void PlayLoop(int index)
		{
			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(index), 0);
		}

		public void StopLoop(int channel)
		{
			SoundManager.GetInstance.StopLoop(channel);
		}
	}
}
