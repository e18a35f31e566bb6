/*
 * Plays character-transition clips on a legacy Animation, chosen by state string, and passes named
 * animation moments to m_StateAnimEnd. "Init" turns the Animation off and sets the first six state
 * objects active and the seventh inactive. Each transition string turns the Animation on and plays
 * its clip, and unknown strings do nothing.
 */
using UnityEngine;

namespace Game54
{
	public class StateAnimEvent : MonoBehaviour
	{
		public delegate void m_delegate(string _state);
		public m_delegate m_StateAnimEnd;

		public Animation m_StateAnimation;
		public GameObject[] m_StateObjects;

		public void PlayStateAnim(string _state)
		{
			if (_state == "Init")
			{
				m_StateAnimation.enabled = false;
				m_StateObjects[0].SetActive(true);
				m_StateObjects[1].SetActive(true);
				m_StateObjects[2].SetActive(true);
				m_StateObjects[3].SetActive(true);
				m_StateObjects[4].SetActive(true);
				m_StateObjects[5].SetActive(true);
				m_StateObjects[6].SetActive(false);
			}
			else if (_state == "Lion_to_Wizard")
			{
				// Init and ChangeStateEnd switch the Animation component off, so each transition
				// switches it back on before playing.
				m_StateAnimation.enabled = true;
				m_StateAnimation.Play("BonusGame_Fram_Lion_End_xuan");
			}
			else if (_state == "Mouse_to_Wizard")
			{
				m_StateAnimation.enabled = true;
				bool Test = m_StateAnimation.Play("BonusGame_Fram_Mouse_End_xuan");
			}
			else if (_state == "Wizard_to_Lion")
			{
				m_StateAnimation.enabled = true;
				bool Test = m_StateAnimation.Play("BonusGame_Fram_Lion_In_xuan");
			}
			else if (_state == "Wizard_to_Mouse")
			{
				m_StateAnimation.enabled = true;
				bool Test = m_StateAnimation.Play("BonusGame_Fram_Mouse_In_xuan");
			}
		}

		public void CloseCharacter()
		{
			// These methods only pass their own names to m_StateAnimEnd, and nothing is sent when
			// no handler is set.
			OnStateAnimEnd("CloseCharacter");
		}

		public void CloseCrystalBall()
		{
			OnStateAnimEnd("CloseCrystalBall");
		}

		public void SwitchChar_Wizard()
		{
			OnStateAnimEnd("SwitchChar_Wizard");
		}

		public void SwitchChar_Lion()
		{
			OnStateAnimEnd("SwitchChar_Lion");
		}

		public void SwitchChar_Mouse()
		{
			OnStateAnimEnd("SwitchChar_Mouse");
		}

		public void ChangeStateEnd()
		{
			// The Animation is switched off before reporting, so a handler that starts another
			// transition switches it back on afterward.
			m_StateAnimation.enabled = false;
			OnStateAnimEnd("ChangeStateEnd");
		}

		private void OnStateAnimEnd(string _state)
		{
			if (m_StateAnimEnd != null)
			{
				m_StateAnimEnd(_state);
			}
		}
	}
}
