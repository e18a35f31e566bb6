/*
 * Sequences the get-point effect by counting frames in Update through three steps. Step 0 plays
 * the magic-poll smoke in the configured direction and waits for it to finish. Step 1 starts the
 * bug's open clip on frame 5 and waits for its new-point moment. Step 2 waits for the open clip to
 * finish and then tells the owner. Child callbacks only set flags and Update acts on them, so each
 * step also keeps a minimum frame count. The close path has no steps and only forwards the bug's
 * close-finished callback.
 */
using UnityEngine;

namespace Galnevik
{
	public class GetPointAni : MonoBehaviour 
	{
		public delegate void onFinished();

		private onFinished m_OnOpenPointAniFinished;
		private onFinished m_OnClosePointAniFinished;

		/// <summary>
		/// The smoke direction this instance plays; smoke-finished reports for any other direction
		/// are ignored.
		/// </summary>
		public MagicPollSmokeAnim.AnimState m_SmokeAnimState;
		public MagicPollSmokeAnim m_MagicPollSmokeAnim;
		public BugAndPointLightAnim m_BugAndPointLightAnim;

		private bool m_bPlayGetPointAni = false;
		private int m_nTime = 0;
		private int m_nStep = 0;

		private bool m_bIsSmokeFinish = false;
		private bool m_bIsOpenPointAniFinish = false;
		private bool m_bIsOpenNewPoint = false;

		public void onStartInit(onFinished onOpenPointAniFinished, onFinished onClosePointAniFinished)
		{
			m_OnOpenPointAniFinished = onOpenPointAniFinished;
			m_OnClosePointAniFinished = onClosePointAniFinished;

			m_MagicPollSmokeAnim.onStartInit(new MagicPollSmokeAnim.onFinished(onSmokeFinished));
			m_BugAndPointLightAnim.onStartInit(new BugAndPointLightAnim.onOpenNewPoint(onPointLightOpenNewPoint)
			                                   ,new BugAndPointLightAnim.onFinished(onPointOpenAniFinished)
			                                   ,new BugAndPointLightAnim.onFinished(onPointCloseAniFinished));
		}

		public void init()
		{
			m_BugAndPointLightAnim.init();
			m_MagicPollSmokeAnim.init();
		}

		private void Update()
		{
			if(m_bPlayGetPointAni)
			{
				if(m_nStep == 0)
				{
					m_nTime ++;

					// Frame 1 is checked first, so a smoke finish flagged by then is acted on no
					// earlier than frame 2.
					if(m_nTime == 1)
					{
						//--------
						//打开Magic Poll
						m_MagicPollSmokeAnim.play(m_SmokeAnimState);
					}
					else if(m_bIsSmokeFinish)
					{
						//--------
						//烟动画完成
						m_MagicPollSmokeAnim.stop();
						m_nTime = 0;
						m_nStep = 1;
					}
				}
				else if(m_nStep == 1)
				{
					m_nTime ++;

					// Step 2 begins only after more than 15 frames and the new-point moment,
					// whichever comes later.
					if(m_nTime == 5)
					{
						//--------
						//2、打开瓢虫即点亮
						m_BugAndPointLightAnim.playOpenAni();
					}
					else if(m_nTime > 15 && m_bIsOpenNewPoint)
					{
						//--------
						//打开NewPoint

						//--------
						//3、瓢虫点消失泡泡上线
						m_nTime = 0;
						m_nStep = 2;
					}
				}
				else if(m_nStep == 2)
				{
					m_nTime ++;

					// Example: if the open clip finishes on frame 20 of this step, the owner is
					// told on frame 31.
					if(m_nTime > 30 && m_bIsOpenPointAniFinish)
					{
						//--------
						//获得点后动画完成一切归位
						stopOpenPointAni();
						doOpenPointAniFinished();
					}
				}
			}
		}

		public void playOpenPointAni()
		{
			// Resets the step, the counter and all three flags, so a flag left from an earlier run
			// cannot skip a step.
			m_bPlayGetPointAni = true;
			m_nTime = 0;
			m_nStep = 0;

			m_bIsSmokeFinish = false;
			m_bIsOpenNewPoint = false;
			m_bIsOpenPointAniFinish = false;
		}

		private void stopOpenPointAni()
		{
			m_bPlayGetPointAni = false;
		}

		private void doOpenPointAniFinished()
		{
			if(m_OnOpenPointAniFinished != null)
			{
				m_OnOpenPointAniFinished();
			}
		}

		//------------------
		public void playClosePointAni()
		{
			m_BugAndPointLightAnim.playCloseAni();
		}

		private void doClosePointAniFinished()
		{
			if(m_OnClosePointAniFinished != null)
			{
				m_OnClosePointAniFinished();
			}
		}

		//-----------------
		//call
		private void onSmokeFinished(MagicPollSmokeAnim.AnimState smokeAnimState)
		{
			if(smokeAnimState == m_SmokeAnimState)
			{
				m_bIsSmokeFinish = true;
			}
		}

		private void onPointOpenAniFinished()
		{
			m_bIsOpenPointAniFinish = true;
			m_BugAndPointLightAnim.stopOpenAni();
		}

		private void onPointCloseAniFinished()
		{
			m_BugAndPointLightAnim.stopCloseAni();
			doClosePointAniFinished();
		}

		private void onPointLightOpenNewPoint()
		{
			m_bIsOpenNewPoint = true;
		}
	}
}
