using UnityEngine;

namespace Torvarex {
	//宝箱動畫
	public class CBoxEvent : MonoBehaviour {
		public	delegate		void FUNDEF_Box();
		public event FUNDEF_Box m_FUNBox;
		public event FUNDEF_Box m_FUNBox2;

		private Animator		m_Ani;
		private AnimationEvent	m_aniEvent;
		private AnimationEvent	m_aniEvent2;
		// Use this for initialization
		void Start () {
			m_Ani = this.gameObject.GetComponent<Animator>();
			m_aniEvent = new AnimationEvent();
			m_aniEvent.time = 1.85f;
			m_aniEvent.functionName = "BoxEvent";
			AnimationClip clip = m_Ani.runtimeAnimatorController.animationClips [0];
			bool hasBox = false, hasBox2 = false;
			foreach (AnimationEvent e in clip.events) {
				if (e.functionName == "BoxEvent") hasBox = true;
				if (e.functionName == "BoxEvent2") hasBox2 = true;
			}
			// The events are added to the shared clip in Start, only if the clip does not
			// already have them.
			if (!hasBox) clip.AddEvent(m_aniEvent);
			m_aniEvent2 = new AnimationEvent();
			m_aniEvent2.time = 2.40f;
			m_aniEvent2.functionName = "BoxEvent2";
			if (!hasBox2) clip.AddEvent(m_aniEvent2);
		}

		private void BoxEvent()
		{
			if (m_FUNBox != null) {
				m_FUNBox ();
			}
		}
		private void BoxEvent2()
		{
			if (m_FUNBox2 != null) {
				m_FUNBox2 ();
			}
		}

	}
}
