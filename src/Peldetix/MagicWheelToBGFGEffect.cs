/*
 * Plays a background effect made of a sprite animation and two sprites that spin in opposite
 * directions while their alpha and scale pulse in 30-frame cycles. StartBGFGAnim resets all three
 * values and sets the flags that Update's three routines check each frame. StopBGFGAnim switches
 * the alpha routine to a five-frame fade, and the end of that fade clears every flag and stops the
 * sprite animation.
 */
using UnityEngine;

namespace Peldetix
{
	public class MagicWheelToBGFGEffect : MonoBehaviour 
	{
		public SpriteAnim m_WheelEffect;
		public UISprite m_BGFG_B;
		public Transform m_transBGFG_B;
		public UISprite m_BGFG_C;
		public Transform m_transBGFG_C;
		private Vector3 SetScale = new Vector3 (0.0f, 0.0f, 1.0f);
		private Vector3 SetRot = new Vector3(0.0f, 0.0f, 0.0f);
		private bool m_isRotating;
		private bool m_isAlphaing;
		private bool m_AlphaToStop;
		private bool m_isScaling;
		
		private float m_RotSpeed;
		private float m_AlphaSpeed;
		private float m_ScaleSpeed;
		
		private int m_ShineTimes;
		private int m_Tick_Alpha;
		private int m_Tick_Scale;
		
		void Update () 
		{
			Rotating();
			Alphaing();
			Scaling();
		}
		
		public void ResetBGFGEffect()
		{
			// Hides the effect at once but leaves the routine flags set, so during a run Update
			// keeps changing alpha, rotation and scale afterwards.
			m_WheelEffect.StopAnim();
			m_WheelEffect.Alpha = (0.0f);
			m_BGFG_B.alpha = 0.0f;
			m_BGFG_C.alpha = 0.0f;
		}
		
		public void StartBGFGAnim()
		{	
			m_ShineTimes = 4;
			GameMain.GetInstance.m_SoundMgr.PlayMusic(18, 4, false);
			m_WheelEffect.StartAnim(true, true, false);
			m_WheelEffect.Alpha = (1.0f);
			
			
			m_BGFG_B.alpha = 0.7f;
			m_BGFG_C.alpha = 0.7f;
			SetRot.x = 0.0f;
			SetRot.y = 0.0f;
			SetRot.z = 0.0f;
			m_transBGFG_B.localEulerAngles = SetRot;
			m_transBGFG_C.localEulerAngles = SetRot;
			
			SetScale.x = 0.8f;
			SetScale.y = 0.8f;
			m_transBGFG_B.localScale = SetScale;
			m_transBGFG_C.localScale = SetScale;
			m_RotSpeed = 3.0f;
			m_AlphaSpeed = 0.020000001f;
			m_ScaleSpeed = 0.026666667f;
			m_Tick_Scale = 0;
			m_Tick_Alpha = 0;
			m_isRotating = true;
			m_isAlphaing = true;
			m_AlphaToStop = false;
			m_isScaling = true;
			
			
		}
		
		public void StopBGFGAnim()
		{
			GameMain.GetInstance.m_SoundMgr.StopMusic(4, false);
			// Divides the current alpha into five steps; e.g. 0.9 fades by 0.18 per frame.
			m_AlphaSpeed = m_BGFG_B.alpha / 5.0f;
			m_AlphaToStop = true;
			m_Tick_Alpha = 0;
		}
		
		void Rotating()
		{
			if(!m_isRotating)
				return;
			
			SetRot.z -= m_RotSpeed;
			m_transBGFG_B.localEulerAngles = SetRot;
			// Negating the angles turns C by the same 3 degrees per frame in the opposite
			// direction.
			m_transBGFG_C.localEulerAngles = -1.0f * SetRot;
			
			
		}
		
		void Alphaing()
		{
			if(!m_isAlphaing)
				return;
			
			if(!m_AlphaToStop)
			{
				m_Tick_Alpha ++;
				
				// Starting at 0.7, ticks 1 to 14 add 0.02 (about 0.98), and tick 15 snaps to 1.
				// Ticks 16 to 29 subtract back to about 0.72, and tick 30 snaps to 0.7.
				if(m_Tick_Alpha < 15)
				{	
					m_BGFG_B.alpha += m_AlphaSpeed;
					m_BGFG_C.alpha += m_AlphaSpeed;
				}
				else if(m_Tick_Alpha == 15)
				{	
					m_BGFG_B.alpha = 1.0f;
					m_BGFG_C.alpha = 1.0f;
					
				}
				else if(m_Tick_Alpha > 15 && m_Tick_Alpha < 30)
				{	
					m_BGFG_B.alpha -= m_AlphaSpeed;
					m_BGFG_C.alpha -= m_AlphaSpeed;
					
				}
				else if(m_Tick_Alpha == 30)
				{
					m_Tick_Alpha = 0;
					m_BGFG_B.alpha = 0.7f;
					m_BGFG_C.alpha = 0.7f;
					
					m_ShineTimes --;
					// The test is for exact zero, so the music is stopped once, after four cycles
					// (120 frames), while the pulse keeps running.
					if (m_ShineTimes == 0)
					{
						GameMain.GetInstance.m_SoundMgr.StopMusic(4, false);
					}
				}
			}
			else
			{
				m_Tick_Alpha ++;
				// Ticks 1 to 4 lower the wheel effect to 0.8, 0.6, 0.4 and 0.2, and tick 5 sets
				// everything to zero. Rotation and scaling continue until then.
				if(m_Tick_Alpha < 5)
				{
					m_BGFG_B.alpha -= m_AlphaSpeed;
					m_BGFG_C.alpha -= m_AlphaSpeed;
			
					m_WheelEffect.Alpha = (1.0f - 0.2f * m_Tick_Alpha);
				
				}
				else
				{
					m_Tick_Alpha = 0;
					m_isRotating = false;
					m_isAlphaing = false;
					m_AlphaToStop = false;
					m_isScaling = false;
				
					m_WheelEffect.Alpha = (0.0f);
					m_WheelEffect.StopAnim();
				
	
				
					m_BGFG_B.alpha = 0.0f;
					m_BGFG_C.alpha = 0.0f;
				}
			}
			
		}
		
		void Scaling()
		{
			if(!m_isScaling)
				return;
			
			m_Tick_Scale ++;
			
			// Same 30-frame shape as the alpha pulse: from 0.8 the scale rises by 0.4/15 per frame
			// to about 1.17, snaps to 1.2 at tick 15, and returns to 0.8 at tick 30.
			if(m_Tick_Scale < 15)
			{
				SetScale.x += m_ScaleSpeed;
				SetScale.y += m_ScaleSpeed;
				m_transBGFG_B.localScale = SetScale;
				m_transBGFG_C.localScale = SetScale;
			}
			else if(m_Tick_Scale == 15)
			{
				SetScale.x = 1.2f;
				SetScale.y = 1.2f;
				m_transBGFG_B.localScale = SetScale;
				m_transBGFG_C.localScale = SetScale;
			}
			else if(m_Tick_Scale > 15 && m_Tick_Scale < 30)
			{
				SetScale.x -= m_ScaleSpeed;
				SetScale.y -= m_ScaleSpeed;
				m_transBGFG_B.localScale = SetScale;
				m_transBGFG_C.localScale = SetScale;
			}
			else if(m_Tick_Scale == 30)
			{
				m_Tick_Scale = 0;
				SetScale.x = 0.8f;
				SetScale.y = 0.8f;
				m_transBGFG_B.localScale = SetScale;
				m_transBGFG_C.localScale = SetScale;
			}
		}
	}
}
