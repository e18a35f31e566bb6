/*
 * Relays Animator timeline moments to a single listener. StartFadeOut fires the Animator's FadeOut
 * trigger. Each On… method is meant to be named by an animation event on the Animator's
 * GameObject, and it calls m_AnimatorEnd with a fixed state string.
 */
using UnityEngine;

namespace Peldetix
{
	public class AnimationEvent : MonoBehaviour 
	{
		//-------------------------------------------
		#region 開放欄位
		public delegate void m_delegate(string _state);
		/// <summary>
		/// Single listener, so assigning it replaces the previous one. While it is null, every On…
		/// method does nothing.
		/// </summary>
		public m_delegate m_AnimatorEnd = null;

		public Animator m_Anim;
		#endregion




		//-------------------------------------------
		#region Function
		public void StartFadeOut()
		{
			m_Anim.SetTrigger("FadeOut");
		}
		
		public void OnComboNumEnd_FadeIn()
		{
			if(m_AnimatorEnd != null)
			{
				// The strings shorten the method names: FreeGame appears as FG and BonusGame as
				// BG. Listeners must compare against these literals, not the method names.
				m_AnimatorEnd("ComboNumEnd_FadeIn");
			}
		}
		public void OnComboNumEnd_FadeOut()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("ComboNumEnd_FadeOut");
			}
		}
		
		public void OnIntoFreeGameEnd_FadeIn()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("IntoFGEnd_FadeIn");
			}
		}
		public void OnIntoFreeGameEnd_FadeOut()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("IntoFGEnd_FadeOut");
			}
		}

		public void OnShowFreeGameRoundEnd_FadeIn()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("ShowFGRoundEnd_FadeIn");
			}
		}
		public void OnShowFreeGameRoundEnd_FadeOut()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("ShowFGRoundEnd_FadeOut");
			}
		}

		public void OnIntoBonusGameEnd_FadeIn()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("IntoBGEnd_FadeIn");
			}
		}
		public void OnIntoBonusGameEnd_FadeOut()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("IntoBGEnd_FadeOut");
			}
		}
		
		public void OnGameOverEnd_FadeIn()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("GameOverEnd_FadeIn");
			}
		}
		public void OnGameOverEnd_FadeOut()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("GameOverEnd_FadeOut");
			}
		}
		#endregion
	}
}
