using UnityEngine;

namespace Torvarex {
	/// <summary>
	/// Raises m_FUNMsg when the first clip of the child Animator reaches 1.66 s.
	/// </summary>
	public class CBonusMsg : MonoBehaviour {
		private Animator		m_AniMsg;
		private AnimationEvent	m_aniEvent;

		public	delegate		void FUNDEF_Msg();
		public event FUNDEF_Msg m_FUNMsg;
		
		// Use this for initialization
		void Start () {
			m_AniMsg = this.gameObject.GetComponentInChildren<Animator>();
			m_aniEvent = new AnimationEvent();
			m_aniEvent.time = 1.66f;
			m_aniEvent.functionName = "bonusMsgOver";
			AnimationClip clip = m_AniMsg.runtimeAnimatorController.animationClips [0];
			// The event is added to the shared clip asset, so every Animator that uses this clip
			// receives it; it is added only if the clip does not already have it.
			if (!System.Array.Exists(clip.events, e => e.functionName == "bonusMsgOver"))
				clip.AddEvent(m_aniEvent);
		}
		
		private void bonusMsgOver()
		{
			if (m_FUNMsg != null) {
				m_FUNMsg();
			}
		}
	
	}
}
