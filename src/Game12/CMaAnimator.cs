using UnityEngine;

namespace Game12
{
	/// <summary>
	/// The table's Animator (Game12Main.m_Animator): the player's win and the shuffle animations are
	/// switched on and off through its "PlayMyGoal" and "Play_shuffle" parameters.
	/// </summary>
	public class CMaAnimator : MonoBehaviour
	{
		public Animator m_Animator;

		private void SetBool(string name, bool value)
		{
			if (m_Animator == null)
			{
				m_Animator = GetComponent<Animator>();
			}
			if (m_Animator != null)
			{
				m_Animator.SetBool(name, value);
			}
		}

		public void bPlayMyGoal(bool bo)
		{
			SetBool("PlayMyGoal", bo);
		}

		public void bPlay_shuffle(bool bo)
		{
			SetBool("Play_shuffle", bo);
		}
	}
}
