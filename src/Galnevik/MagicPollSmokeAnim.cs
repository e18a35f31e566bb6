/*
 * Plays one of four magic-poll smoke clips chosen by direction. When the clip signals its end, it
 * reports back with that direction. Both init and onStartInit hide the glow and explosion objects,
 * and init also sets the poll's alpha to zero.
 */
using UnityEngine;

namespace Galnevik
{
	public class MagicPollSmokeAnim : MonoBehaviour 
	{
		public delegate void onFinished(AnimState animState);

		public enum AnimState : int
		{
			eDown = 0,
			eRight = 1,
			eLeft = 2,
			eShow = 3
		}

		private onFinished m_OnFinished;
		public AnimState m_AnimState = AnimState.eDown;

		public Animation m_Animation;
		public AnimatedAlpha m_alphaMagicPoll;
		public GameObject m_goGlow;
		public GameObject m_goExplosion;

		private string[] m_sAnimName = new string[]{"magicpoll+smoke_D" 
													,"magicpoll+smoke_R" 
													,"magicpoll+smoke_L"
													,"magicpoll+smoke_ingame"};
		private string smokeAniName = string.Empty;

		public void onStartInit(onFinished onFinished)
		{
			// Subscribes with +=, so each call adds another listener and every listener receives
			// every finish report.
			m_OnFinished += onFinished;
			m_goGlow.SetActive(false);
			m_goExplosion.SetActive(false);
		}

		public void init()
		{
			m_goGlow.SetActive(false);
			m_goExplosion.SetActive(false);
			m_alphaMagicPoll.alpha = 0;
		}

		public void play(AnimState animState)
		{
			m_AnimState = animState;

			// Each enum value equals its index in m_sAnimName, e.g. eLeft (2) plays
			// magicpoll+smoke_L. A value outside 0 to 3 replays the previously chosen name, which
			// is empty before the first valid call.
			if(m_AnimState == AnimState.eDown)
			{
				smokeAniName = m_sAnimName[0];
			}
			else if(m_AnimState == AnimState.eRight)
			{
				smokeAniName = m_sAnimName[1];
			}
			else if(m_AnimState == AnimState.eLeft)
			{
				smokeAniName = m_sAnimName[2];
			}
			else if(m_AnimState == AnimState.eShow)
			{
				smokeAniName = m_sAnimName[3];
			}

			m_Animation.Play(smokeAniName);
		}

		public void stop()
		{
			m_Animation.Stop();
		}

		public void onPlaySmokeSound()
		{
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgOpen2);
		}

		public void onSmokeFinished()
		{
			if(m_OnFinished != null)
			{
				// Reports the direction of the most recent play call, not the clip that actually
				// ended.
				m_OnFinished(m_AnimState);
			}
		}
	}
}
