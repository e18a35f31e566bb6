using UnityEngine;

namespace Ralmenia
{
    /// <summary>
    /// Sits on an animated object: StartFadeOut and OutFadeOut trigger the animator's two fades,
    /// and the clips' animation events call AnimatorEnd with their state name, which is handed to
    /// m_AnimatorEnd.
    /// </summary>
    public class CAnimationEvent : MonoBehaviour
    {
        public delegate void m_delegate(string _state);
        public m_delegate m_AnimatorEnd;

        public Animator m_Animator;

        public void StartFadeOut()
        {
            m_Animator.SetTrigger("StartFadeOut");
        }

        public void OutFadeOut()
        {
            m_Animator.SetTrigger("OutFadeOut");
        }

        public void AnimatorEnd(string _state)
        {
            if (m_AnimatorEnd != null)
                m_AnimatorEnd(_state);
        }
    }
}
