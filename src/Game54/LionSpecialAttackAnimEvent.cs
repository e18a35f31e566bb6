/*
 * Forwards two animation-event calls from the lion special attack to one assignable delegate,
 * tagging each with a state string that says which point was reached.
 */
using UnityEngine;

namespace Game54
{
    public class LionSpecialAttackAnimEvent : MonoBehaviour
    {
        public delegate void m_delegate(string _state);
        public m_delegate m_LionSpecialAttackAnimEnd = null;

        public void SpecailAttackCloseIcon()
        {
           onSpecialAttackEnd("LionSpecialAttackCloseIcon");
        }

        public void SpecailAttackEnd()
        {
            onSpecialAttackEnd("LionSpecialAttackEnd");
        }


        void onSpecialAttackEnd(string _state)
        {
            // With no delegate assigned, the event is dropped silently.
            if (m_LionSpecialAttackAnimEnd != null)
            {
                m_LionSpecialAttackAnimEnd(_state);
            }
        }
    }
}
