/*
 * Makes a gem glow blink at random in a repeating cycle. It turns on the alpha tweens and fades
 * in, stays for a random number of frames, fades out, then waits a random number of frames before
 * starting again. OnEnable starts one phase or the other with equal odds. m_nState chooses which
 * frame counter Update advances: 0 counts toward m_nLifeTime, 1 toward m_nRebirthTime, and -1
 * counts nothing.
 */
using UnityEngine;

namespace Galnevik
{
	public class GemPayAnim : MonoBehaviour 
	{
		public FadeEffect m_fadeEffect;
		public TweenAlpha[] m_alphaTween;

		private int m_nState = -1;
		private int m_nTime;
		private int m_nLifeTime;
		private int m_nRebirthTime;

		private int i;

		private void OnEnable()
		{
			m_fadeEffect.setAlpha(0.01f);
			stopTweenAlpha();
			int nGetZeroOrOne = Random.Range(0,2);
			if(nGetZeroOrOne == 0)
			{
				play();
			}
			else
			{
				stop();
			}
		}

		private void Update()
		{
			if(m_nState == 0)
			{
				m_nTime ++;
				// Compared with == because the counter keeps rising while the fade-out runs in
				// state 0, so stop is called only once.
				if(m_nTime == m_nLifeTime)
				{
					stop();
				}
			}
			else if(m_nState == 1)
			{
				m_nTime ++;
				if(m_nTime == m_nRebirthTime)
				{
					play();
				}
			}
		}

		public void play()
		{
			setLifeTime();
			playTweenAlpha();
			m_fadeEffect.fadeIn(30,0.01f,1,null);
		}

		public void stop()
		{
			m_fadeEffect.fadeOut(30,1,0.01f,new FadeEffect.onFinished(onFadeOutFinished));
		}

		private void setLifeTime()
		{
			m_nState = 0;
			m_nTime = 0;
			// Integer Random.Range excludes its upper bound, so this picks 100 to 299 frames.
			m_nLifeTime = Random.Range(100,300);
		}

		private void setRebirthTime()
		{
			m_nState = 1;
			m_nTime = 0;
			m_nRebirthTime = Random.Range(100,300);
		}

		private void playTweenAlpha()
		{
			for(i = 0; i < m_alphaTween.Length;i ++)
			{
				m_alphaTween[i].enabled = true;
				m_alphaTween[i].ResetToBeginning();
			}
		}

		private void onFadeOutFinished()
		{
			setRebirthTime();
			stopTweenAlpha();
		}

		private void stopTweenAlpha()
		{
			for(i = 0; i < m_alphaTween.Length;i ++)
			{
				m_alphaTween[i].enabled = false;
			}
		}
	}
}
