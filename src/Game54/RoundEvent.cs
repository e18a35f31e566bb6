/*
 * Fires Animator fade triggers chosen by how many digits a number has, and passes named animation
 * moments to m_RoundEnd as state strings.
 */
using UnityEngine;

namespace Game54
{
	public class RoundEvent : MonoBehaviour
	{

		public delegate void m_delegate(string _state);
		public m_delegate m_RoundEnd;

		public Animator m_Animator;

		public void StartFadeIn(int NumLength)
		{
			// Only lengths 1 and 2 set a trigger; any other length does nothing.
			if (NumLength == 1)
			{
				m_Animator.SetTrigger("FadeIn_X");
			}
			else if (NumLength == 2)
			{
				m_Animator.SetTrigger("FadeIn_XX");
			}
		}

		public void StartFadeOut(int NumLength)
		{
			if (NumLength == 1)
			{
				m_Animator.SetTrigger("FadeOut_X");
			}
			else if (NumLength == 2)
			{
				m_Animator.SetTrigger("FadeOut_XX");
			}
		}

		public void BonusRoundSound()
		{
			// Each of these three methods only passes its own name to m_RoundEnd, and nothing is
			// sent when no handler is set.
			OnRoundEnd("BonusRoundSound");
		}
		public void BonusRoundEnd_FadeIn()
		{
			OnRoundEnd("BonusRoundEnd_FadeIn");
		}
		public void BonusRoundEnd_FadeOut()
		{
			OnRoundEnd("BonusRoundEnd_FadeOut");
		}

		private void OnRoundEnd(string _state)
		{
			if (m_RoundEnd != null)
			{
				m_RoundEnd(_state);
			}
		}

	}
}
