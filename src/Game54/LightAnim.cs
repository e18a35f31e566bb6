/*
 * Steps a sprite through numbered frames whose names are a prefix plus a two-digit number. The
 * first prefix plays once and the second then loops. Play shows the first frame, and Update
 * advances every m_TickFrame frames while m_isPlaying is set.
 */
using UnityEngine;

namespace Game54
{
	public class LightAnim : MonoBehaviour
	{
		public bool m_isPlaying = false;

		public UISprite m_Sprite;

		public string[] m_Spritename;
		public int m_StartIndex = 0;
		public int m_MaxIndex;
		bool m_IsStart;
		
		public int m_TickFrame;
		int m_PlayIndex;

		int m_Timer;

		void Update()
		{
			if (!m_isPlaying)
				return;

			m_Timer++;
			if (m_Timer == m_TickFrame)
			{
				m_Timer = 0;
				m_PlayIndex++;
				if (m_PlayIndex < m_MaxIndex)
				{
					// Example: with m_StartIndex 0 and m_MaxIndex 8, the prefix is shown with 00
					// to 07; ToString("00") pads 7 to 07.
					if (m_IsStart)
						m_Sprite.spriteName = m_Spritename[0] + (m_StartIndex + m_PlayIndex).ToString("00");
					else
						m_Sprite.spriteName = m_Spritename[1] + (m_StartIndex + m_PlayIndex).ToString("00");
				}
				else
				{
					// At the end of a pass the first prefix is dropped for good, so every later
					// pass restarts the second prefix at number m_StartIndex.
					if (m_IsStart)
					{
						m_IsStart = false;
						m_PlayIndex = 0;
						m_Sprite.spriteName = m_Spritename[1] + (m_StartIndex + m_PlayIndex).ToString("00");
					}
					else
					{
						m_PlayIndex = 0;
						m_Sprite.spriteName = m_Spritename[1] + (m_StartIndex + m_PlayIndex).ToString("00");
					}
				}
			}
		}

		public void Play(bool _isStart = true, int _firstIndex = 0)
		{
			m_Timer = 0;
			m_isPlaying = true;
			m_IsStart = _isStart;
			m_PlayIndex = _firstIndex;
			if (m_IsStart)
				m_Sprite.spriteName = m_Spritename[0] + (m_StartIndex + m_PlayIndex).ToString("00");
			else
				m_Sprite.spriteName = m_Spritename[1] + (m_StartIndex + m_PlayIndex).ToString("00");
			m_Sprite.MakePixelPerfect();
			m_Sprite.alpha = 1;
		}
		public void SetAlpha(float _float)
		{
			m_Sprite.alpha = _float;
		}

		public void Stop()
		{
			m_isPlaying = false;
			m_Sprite.alpha = 0;
		}
	}
}
