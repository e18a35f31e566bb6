using UnityEngine;

namespace Lanririo
{
    /// <summary>
    /// The fox god of the bonus: shown or hidden, its hover on or off, and animator triggers such
    /// as "IsCast" when it throws a prize.
    /// </summary>
    public class FoxGodAnim : MonoBehaviour
    {
        public GameObject m_FoxGod;
        public Animator m_Animator;

        public void SetFoxGodAnim(bool _Active)
        {
            m_FoxGod.SetActive(_Active);
        }

        public void SetFoxGod_Move(bool _Move)
        {
            m_Animator.SetBool("IsMove", _Move);
        }

        public void SetFoxGodAnim_Trigger(string _Trigger)
        {
            m_Animator.SetTrigger(_Trigger);
        }
    }
}
