/*
 * Plays a snake animation together with a row of flame animations, and fades the reel widget
 * around them. FadeIn plays the snake forward and reveals the flames one at a time, from index 6
 * down to 0. If the snake finishes once the flames are all shown, the widget fades out, OnFinish
 * is raised when its alpha reaches 0, and the snake loops from frame 16. FadeOut reverses the
 * snake, fades the widget back in and hides the flames from index 0 upward; if the reversed snake
 * ends after every flame is out, the snake is hidden and OnFinish is raised.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game34
{
	public class CBonusSnake : MonoBehaviour
	{
		public delegate void VoidDelegate();
		public VoidDelegate OnFinish;

		public CPicPlayer m_SnakePlayer;
		public List<CPicPlayer> m_listFlamePlayer;
		public UIWidget m_BarUnit;

		enum enuStep
		{
			Idle,
			FadeIn,
			Loop,
			FadeOut,
		}
		enuStep m_eStep;

		int m_iPlayIndex;

		int m_iDelayTick;
		int m_iTickTime;

		int m_iAlphaStep;

		void Awake()
		{
			m_SnakePlayer.OnFinish += this.OnSnakeFinish;
		}

		void Update()
		{
			UpdateAlpha();

			switch (m_eStep) {
			case enuStep.FadeIn:
				// m_iDelayTick is the modulus and must be positive. With 4 flames and a delay of
				// 5, ticks 0, 5 and 10 pass over the missing indexes 6 to 4, and flames 3 to 0
				// appear at ticks 15 to 30.
				if (0 == m_iTickTime % m_iDelayTick) {
					if (m_iPlayIndex < m_listFlamePlayer.Count) {
						m_listFlamePlayer[m_iPlayIndex].FadeIn();
					}

					m_iPlayIndex -= 1;
					if (0 > m_iPlayIndex) {
						m_eStep = enuStep.Loop;

						return;
					}
				}

				m_iTickTime += 1;
				break;

			case enuStep.FadeOut:
				if (0 == m_iTickTime % m_iDelayTick) {
					m_listFlamePlayer[m_iPlayIndex].FadeOut();

					m_iPlayIndex += 1;
					if (m_iPlayIndex >= m_listFlamePlayer.Count) {
						m_eStep = enuStep.Idle;
					}
				}

				m_iTickTime += 1;
				break;
			}
		}

		public void FadeIn(int iDelayTick)
		{
			m_iTickTime = 0;
            m_iPlayIndex = 6;
			m_iDelayTick = iDelayTick;

			m_SnakePlayer.m_bReversion = false;
			m_SnakePlayer.Play(true);

			if (m_listFlamePlayer.Count > 0) {
				for (int i = 0; i < m_listFlamePlayer.Count; ++i) {
					m_listFlamePlayer [i].Play(false);
				}

				m_eStep = enuStep.FadeIn;
			}
		}

		public void FadeOut(int iDelayTick)
		{
			m_iTickTime = 0;
			m_iPlayIndex = 0;
			m_iDelayTick = iDelayTick;

			m_SnakePlayer.m_bReversion = true;
			m_SnakePlayer.m_AniType = CPicPlayer.enuAniType.One;
			m_SnakePlayer.Play(true);

			m_iAlphaStep = 1;

			m_eStep = enuStep.FadeOut;
		}

		void OnSnakeFinish()
		{
			switch (m_eStep) {
			case enuStep.Loop:
				m_iAlphaStep = 2;

				m_SnakePlayer.m_AniType = CPicPlayer.enuAniType.Loop;
				m_SnakePlayer.Play(true, 16);
				break;

			case enuStep.Idle:
				m_SnakePlayer.gameObject.SetActive(false);
				if (null != OnFinish) {
					OnFinish();
				}
				break;
			}
		}

		void UpdateAlpha()
		{
			if (0 == m_iAlphaStep) {
				return;
			}

			if (1 == m_iAlphaStep) {
				m_BarUnit.alpha += 0.05f;
				if (1f <= m_BarUnit.alpha) {
					m_iAlphaStep = 0;
				}
			} else if (2 == m_iAlphaStep) {
				m_BarUnit.alpha -= 0.2f;
				if (0 >= m_BarUnit.alpha) {
					m_BarUnit.alpha = 0f;
					m_iAlphaStep = 0;

					if (null != OnFinish) {
						OnFinish();
					}
				}
			}
		}
	}
}
