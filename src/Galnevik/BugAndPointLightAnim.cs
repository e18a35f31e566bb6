/*
 * Drives a ladybug and point-light effect through two named clips on one Animation, an open clip
 * and a close clip. onStartInit stores three owner callbacks and records the bug's starting local
 * position and wing angles. It must run before init or onClosePointShowBug, because both restore
 * that pose. The public on... handlers do one of three things: forward clip moments to the owner
 * callbacks, play a sound, or show the bug again with its particles. stopOpenAni hides the bug
 * after the open clip.
 */
using UnityEngine;

namespace Galnevik
{
	public class BugAndPointLightAnim : MonoBehaviour 
	{
		public delegate void onOpenNewPoint();
		public delegate void onFinished();
		
		private onOpenNewPoint m_OnOpenNewPoint;
		private onFinished m_OnOpenPointAniFinished;
		private onFinished m_OnClosePointAniFinished;

		public Animation m_Animation;
		public GameObject m_goBug;
		public Transform m_transBugWingRight;
		public Transform m_transBugWingLeft;
		public AnimatedAlpha[] m_alphaWildCircle;
		public BugParticle m_BugParticle;


		private Vector3 m_posBugInit;
		private Vector3 m_rotWingRightInit;
		private Vector3 m_rotWingLeftInit;


		public string[] m_aniNames;
		//0:m_sOpenAniName
		//1:m_sCloseAniName

		public void onStartInit(
			onOpenNewPoint onOpenNewPoint
			, onFinished onOpenPointAniFinished
			, onFinished onClosePointAniFinished)
		{
			m_OnOpenNewPoint = onOpenNewPoint;
			m_OnOpenPointAniFinished = onOpenPointAniFinished;
			m_OnClosePointAniFinished = onClosePointAniFinished;

			// Recorded once here and copied back by initBug, so before this call the restored pose
			// is zero vectors.
			m_posBugInit = m_goBug.transform.localPosition;
			m_rotWingRightInit = m_transBugWingRight.localEulerAngles;
			m_rotWingLeftInit = m_transBugWingLeft.localEulerAngles;

			m_Animation.Stop();
		}

		public void init()
		{
			m_goBug.SetActive(true);
			initBug();
			for(int i = 0;i < m_alphaWildCircle.Length;i ++)
			{
				m_alphaWildCircle[i].alpha = 0;
			}
		}
		
		private void initBug()
		{
			m_goBug.transform.localPosition = m_posBugInit;
			// The body's rotation is reset to zero in world space, while the wings go back to
			// their recorded local angles.
			m_goBug.transform.eulerAngles = new Vector3(0,0,0);
			m_transBugWingRight.localEulerAngles = m_rotWingRightInit;
			m_transBugWingLeft.localEulerAngles = m_rotWingLeftInit;
		}
		
		public void playOpenAni()
		{
			m_Animation.Play(m_aniNames[0]);
		}
		
		public void stopOpenAni()
		{
			m_Animation.Stop();
			m_BugParticle.stop();
			m_goBug.SetActive(false);
		}

		public void playCloseAni()
		{
			m_Animation.Play(m_aniNames[1]);
		}

		public void stopCloseAni()
		{
			m_Animation.Stop();
		}
		
		public void onPointOpenNewPoint()
		{
			if(m_OnOpenNewPoint != null)
			{
				m_OnOpenNewPoint();
			}
		}

		public void onOpenPointFinished()
		{
			if(m_OnOpenPointAniFinished != null)
			{
				m_OnOpenPointAniFinished();
			}
		}

		public void onPlayPointDisappaerSound()
		{
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgDisappear);
		}

		public void onClosePointShowBug()
		{
			// The pose is reset before the bug is activated, so it reappears at its recorded
			// position with its particles restarted.
			initBug();
			m_goBug.SetActive(true);
			m_BugParticle.play();
		}

		public void onClosePointFinished()
		{
			if(m_OnClosePointAniFinished != null)
			{
				m_OnClosePointAniFinished();
			}
		}
		
	}
}
