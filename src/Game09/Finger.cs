/*
 * Plays a short sprite-frame animation at m_fFPS and hides itself by alpha after four frames.
 */
using UnityEngine;

namespace Game09
{
	public class Finger : MonoBehaviour
	{
		public float m_fFPS = 20f;
		public string[] m_sSprName;
		bool m_bPlay = false;

		UISprite m_Sprite;
		float m_fTime = 0;
		int m_nNowFrame = 0;
		int StopFrame = 0;

		void Awake()
		{
			m_Sprite = GetComponent<UISprite> ();
		}

		void Update()
		{
			if (m_bPlay)
			{
				m_fTime += Time.deltaTime;
		
				// The timer resets to zero rather than carrying over, and frames loop through
				// m_sSprName.
				if (m_fTime >= 1f / m_fFPS)
				{
					m_Sprite.spriteName = m_sSprName [m_nNowFrame];
					m_nNowFrame++;
					StopFrame++;
					m_fTime = 0;
					if (m_nNowFrame >= m_sSprName.Length)
						m_nNowFrame = 0;
				}

				// StopFrame counts the frames shown since play; the fourth one ends playback.
				if (StopFrame == 4)
				{
					stop ();
				}
			}
		}

		public void play()
		{
			m_Sprite.alpha = 1f;
			m_nNowFrame = 0;
			m_bPlay = true;
			StopFrame = 0;
		}

		public void stop()
		{
			if (m_bPlay)
			{
				m_Sprite.alpha = 0f;
				m_nNowFrame = 0;
				StopFrame = 0;
				m_fTime = 0f;
				m_bPlay = false;
			}
		}

		public void hide()
		{
			m_Sprite.alpha = 0f;
		}
		
	}
}
