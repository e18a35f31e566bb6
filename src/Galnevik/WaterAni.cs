/*
 * Animates a flowing gem line by changing sprite names frame by frame in two phases. The flow-into
 * phase steps once through m_sFlowIntoPreName frames 00 to 12. When it passes the last index it
 * fires the finish callback and switches to the flow-flash phase. That phase cycles
 * m_sFlowFlashPreName frames 00 to 14 with no end while the Animation loops. stop halts both the
 * frame stepping and the Animation and fades out any alpha that remains.
 */
using UnityEngine;

namespace Galnevik
{
	public class WaterAni : MonoBehaviour 
	{
		public delegate void onFinished();

		public enum AniType
		{
			eFlowInto = 0
			,eFlowFlash = 1
		};

		private onFinished m_OnFinished = null;

		private AniType m_AniType = AniType.eFlowInto;


		public UISprite m_Sprite;
		public Animation m_Animation;
		public AnimatedAlpha m_AnimatedAlpha;
		public FadeEffect m_fadeEffect;

		public string m_sFlowIntoPreName = "2gemline_";
		public string m_sFlowFlashPreName = "gemline_";

		public int m_nIndexDigits = 2;

		private int m_nFlowIntoStartIndex = 0;
		private int m_nFlowIntoEndIndex = 12;        //2gemline_00 ~ 2gemline_12

		private int m_nFlowFlashStartIndex = 0;
		private int m_nFlowFlashEndIndex = 14;        //gemline_00 ~ gemline_14

		private string m_sPreName = "2gemline_";      //每次换动画前置名字

		private bool m_bPlay = false;
		private int m_nTime = 0;
		private int m_nTargetTime = 0;
		private int m_nIntervalTick = 2;             // 每帧多少个tick
		private int m_nIndex = 0;

		public void onStartInit(onFinished onFinished)
		{
			stop();
			m_OnFinished = onFinished;
		}

		private void Update()
		{
			if(m_bPlay)
			{
				if(m_AniType == AniType.eFlowInto)
				{
					updateFlowInto();
				}
				else if(m_AniType == AniType.eFlowFlash)
				{
					updateFlowFlash();
				}

			}
		}

		public void play()
		{
			playByType(AniType.eFlowInto);
		}

		public void stop()
		{
			m_bPlay = false;
			m_AnimatedAlpha.enabled = false;
			m_Animation.Stop();
			// Fades from the current alpha instead of a fixed value, and skips the fade when
			// nothing is visible.
			if(m_fadeEffect.getAlpha() > 0)
			{
				m_fadeEffect.fadeOut(10,m_fadeEffect.getAlpha(),0,null);
			}
		}
		//------------------------------
		private void playByType(AniType aniType)
		{
			m_bPlay = true;
			m_AniType = aniType;

			m_nTime = 0;
			// Counting starts at 0, so with the default interval flow-into shows 01 on frame 2 and
			// 12 on frame 24, then switches to flash on frame 26.
			m_nTargetTime = m_nTime + m_nIntervalTick;

			if(m_AniType == AniType.eFlowInto)
			{
				playFlowInto();
			}
			else if(m_AniType == AniType.eFlowFlash)
			{
				playFlowFlash();
			}
		}

		private void updateFlowInto()
		{
			m_nTime ++;
			if(m_nTime == m_nTargetTime)
			{
				//--------
				//Flow Into换sprite
				m_nTargetTime = m_nTime + m_nIntervalTick;

				m_nIndex ++;

				if(m_nIndex > m_nFlowIntoEndIndex)
				{
					//--------
					//换上下一段动画
					onFlowIntoFinished();
				}
				else
				{
					setSprite(m_nIndex);
				}
			}
		}

		private void updateFlowFlash()
		{
			m_nTime ++;
			if(m_nTime == m_nTargetTime)
			{
				//--------
				//Flow Flash换sprite
				m_nTargetTime = m_nTime + m_nIntervalTick;

				m_nIndex ++;

				if(m_nIndex > m_nFlowFlashEndIndex)
				{
					// Wraps to the start, so with the default interval one flash cycle of 15
					// sprites takes 30 frames.
					m_nIndex = m_nFlowFlashStartIndex;
					setSprite(m_nIndex);
				}
				else
				{
					setSprite(m_nIndex);
				}

			}
		}

		private void onFlowIntoFinished()
		{
			// The flash phase starts before the callback runs, so the callback finds it already
			// playing and fires only once per play.
			playByType(AniType.eFlowFlash);

			if(m_OnFinished != null)
			{
				m_OnFinished();
			}
		}

		//-----------------------------
		private void playFlowInto()
		{
			m_AnimatedAlpha.enabled = true;
			m_AnimatedAlpha.alpha = 1;
			m_Animation.Stop();

			m_nIndex = m_nFlowIntoStartIndex;
			m_sPreName = m_sFlowIntoPreName;
			setSprite(m_nIndex);
		}

		private void playFlowFlash()
		{
			m_AnimatedAlpha.enabled = true;
			m_AnimatedAlpha.alpha = 1;
			m_Animation.wrapMode = WrapMode.Loop;
			m_Animation.Play();

			m_nIndex = m_nFlowFlashStartIndex;
			m_sPreName = m_sFlowFlashPreName;
			setSprite(m_nIndex);
		}
		//-----------------------------
		private void setSprite(int index)
		{
			// Pads with zeros to m_nIndexDigits, e.g. index 5 with 2 digits gives "2gemline_05"
			// during flow-into.
			m_Sprite.spriteName = m_sPreName + index.ToString().PadLeft(m_nIndexDigits,'0');
		}
	}
}
