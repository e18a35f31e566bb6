/*
 * Forwards animation events from the witch's big attack to one subscriber. Two methods start clips
 * on the attached Animation, and two pass a fixed state string on through m_CharBigAttackAnimEnd.
 */
using UnityEngine;

namespace Game54
{
    public class CharBigAttackAnimEvent : MonoBehaviour
    {
        public void StartMaxMagic()
        {
            this.m_Animation.Play("witch_attack_big_prepair");
        }

        public void StartBigAttack()
        {
            this.m_Animation.Play("witch_attack_big");
        }

        public void BigAttackShowGameover()
        {
            this.OnCharBigAttackAnimEnd("BigAttackShowGameover");
        }

        public void BigAttackEnd()
        {
            this.OnCharBigAttackAnimEnd("BigAttackEnd");
        }

        /// <summary>
        /// Does nothing when no handler is set; CharacterMgr.Start assigns its onCharAnimEnd here.
        /// </summary>
        private void OnCharBigAttackAnimEnd(string _state)
        {
            if (this.m_CharBigAttackAnimEnd != null)
            {
                this.m_CharBigAttackAnimEnd(_state);
            }
        }

        public CharBigAttackAnimEvent.m_delegate m_CharBigAttackAnimEnd;

        public Animation m_Animation;

        public delegate void m_delegate(string _state);
    }
}
