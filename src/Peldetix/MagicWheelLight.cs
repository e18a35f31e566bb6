/*
 * Pulses a sprite's alpha and scale while playing. StartAnim sets scale 0.6 and alpha 0; after
 * that, each frame the scale grows by 0.01 and the alpha follows a 40-frame cycle. FadeOutStopAnim
 * switches Update to a fade that ends playback at alpha 0.
 */
using UnityEngine;

namespace Peldetix
{
	public class MagicWheelLight : MonoBehaviour 
	{
		public UISprite m_Sprite;
		public Transform m_Trans;
		private Vector3 SetScale = new Vector3(0.0f, 0.0f, 1.0f);
		private bool m_isPlaying;
		private bool m_ReadyToStop;
		private float m_AlphaSpeed;
		private float m_ScaleSpeed;
		private bool m_isScaleAdd;
		
		private int m_Tick;
		
		void Update () 
		{
			if(!m_isPlaying)
				return;
			
			m_Tick ++;
			
			if(m_isScaleAdd)
			{
				SetScale.x += m_ScaleSpeed;
				SetScale.y += m_ScaleSpeed;
				m_Trans.localScale = SetScale;
			}
			else
			{
				SetScale.x -= m_ScaleSpeed;
				SetScale.y -= m_ScaleSpeed;
				m_Trans.localScale = SetScale;
			}
			
			if(!m_ReadyToStop)
			{
				
				// Ticks 1 to 24 add 0.04 (reaching 0.96), tick 25 snaps to 1, ticks 26 to 39
				// subtract 1/15, and tick 40 snaps to 0 and restarts the cycle.
				if(m_Tick < 25)
				{
					m_Sprite.alpha += m_AlphaSpeed;
				}
				else if(m_Tick == 25)
				{
					m_Sprite.alpha = 1.0f;
					m_AlphaSpeed = 0.06666667f;
				}
				else if(m_Tick < 40)
				{
					m_Sprite.alpha -= m_AlphaSpeed;
				}
				else if(m_Tick == 40)
				{
					m_Sprite.alpha = 0.0f;
					m_AlphaSpeed = 0.04f;
					if(m_isScaleAdd)
					{
						SetScale.x = 1.0f;
						SetScale.y = 1.0f;
						m_Trans.localScale = SetScale;
					}
					else
					{
						SetScale.x = 0.6f;
						SetScale.y = 0.6f;
						m_Trans.localScale = SetScale;
					}
					
					m_Tick = 0;
				}
				
			}
			else 
			{
				m_Sprite.alpha -= m_AlphaSpeed;
				if(m_Sprite.alpha <= 0.0f)
				{
					m_Sprite.alpha = 0.0f;
					m_Tick = 0;
					m_isPlaying = false;
				}
			}
			
		}
		
		public void StartAnim()
		{
			SetScale.x = 0.6f;
			SetScale.y = 0.6f;
			m_Trans.localScale = SetScale;
			m_ScaleSpeed = 0.01f;
			m_isScaleAdd = true;
			
			m_Sprite.alpha = 0.0f;
			m_AlphaSpeed = 0.04f;			
			
			m_isPlaying = true;
			m_ReadyToStop = false;
			m_Tick = 0;
		}
		
		public void FadeOutStopAnim()
		{
			// Fades from the current alpha in about five frames; e.g. 0.5 gives 0.1 per frame.
			// Scaling continues during the fade.
			m_AlphaSpeed = m_Sprite.alpha / 5.0f;
			m_ReadyToStop = true;

		}
		
		public void ResetMagicWheelLight()
		{
			m_isPlaying = false;
			m_Sprite.alpha = 0.0f;
		}
		
		
	}
}
