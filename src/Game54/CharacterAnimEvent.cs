/*
 * Receives a character Animator's animation event calls, keeps the name of the last finished
 * action in a state string, and forwards state names to one listener through m_CharAnimEnd.
 * Animations are started with PlayAnim or PlayAnimAndSetState. The end events (onHitEnd,
 * AttackEnd, SpecialAttackEnd, SkillAttackEnd, StopBigAttackEnd, BigAttackEnd) store their name
 * before forwarding, while start and mid-animation events only forward. The IdleClose events
 * compare the stored state with a per-character list and disable the Animator only when it
 * matches, which stops its animation updates.
 */
using UnityEngine;
namespace Game54
{
    public class CharacterAnimEvent : MonoBehaviour 
    {
        public delegate void m_delegate(string _state);

        public m_delegate m_CharAnimEnd;

        public Animator m_Animator;

        /// <summary>
        /// Also settable from outside through CharAnimEventState; every IdleClose check reads it.
        /// </summary>
        string m_CharAnimEventState = string.Empty;

        public string CharAnimEventState{
            get
            {
                return m_CharAnimEventState;
            }
            set
            {
                m_CharAnimEventState = value;
            }
        }

        //--------------------------------------public-----------------------------------------------
        public void PlayAnim(string _state)
        {
            // Leaves the stored state untouched, so the next IdleClose is still judged on the
            // previous end event.
            m_Animator.SetTrigger(_state);
        }

        public void PlayAnimAndSetState(string _state)
        {
            // Stores the trigger name as the state. This blocks every IdleClose until an end event
            // overwrites it, unless the name is in that close's list, as "AnimIdle" is.
            m_CharAnimEventState = _state;
            m_Animator.SetTrigger(_state);
        }

        #region ErrorFix
        #region Normal
        public void onWitch_bg_fx_IdleClose()
        {
            // The lists differ per character: the witch accepts six states, the lion four and the
            // mouse two. After "SkillAttackEnd", only the witch close disables its Animator.
            if(m_CharAnimEventState == "AnimIdle" ||
                m_CharAnimEventState == "onHitEnd" ||
                m_CharAnimEventState == "AttackEnd" ||
                m_CharAnimEventState == "SkillAttackEnd" ||
                m_CharAnimEventState == "StopBigAttackEnd" ||
                m_CharAnimEventState == "BigAttackEnd")
            {
                // Normalised to AnimIdle so later close events still match.
                m_CharAnimEventState = "AnimIdle";
                m_Animator.enabled = false;
            }
        }
        public void onLion_bg_fx_IdleClose()
        {
            if (m_CharAnimEventState == "AnimIdle" ||
                m_CharAnimEventState == "onHitEnd" ||
                m_CharAnimEventState == "AttackEnd" ||
                m_CharAnimEventState == "SpecialAttackEnd")
            {
                m_CharAnimEventState = "AnimIdle";
                m_Animator.enabled = false;
            }
        }
        public void onLion_fx_IdleClose()
        {
            if (m_CharAnimEventState == "AnimIdle" ||
                m_CharAnimEventState == "onHitEnd" ||
                m_CharAnimEventState == "AttackEnd" ||
                m_CharAnimEventState == "SpecialAttackEnd")
            {
                m_CharAnimEventState = "AnimIdle";
                m_Animator.enabled = false;
            }
        }
        public void onMouse_bg_fx_IdleClose()
        {
            if (m_CharAnimEventState == "AnimIdle" ||
                m_CharAnimEventState == "onHitEnd")
            {
                m_CharAnimEventState = "AnimIdle";
                m_Animator.enabled = false;
            }
        }
        public void onMouse_fx_IdleClose()
        {
            if (m_CharAnimEventState == "AnimIdle" ||
                m_CharAnimEventState == "onHitEnd")
            {
                m_CharAnimEventState = "AnimIdle";
                m_Animator.enabled = false;
            }
        }

        #endregion
        #endregion

        #region //被攻撃---------------------------
        public void onHit_LionMouse()
        {
            // Mid-animation signal, forwarded without touching the stored state.
            OnCharAnimEnd("onHit_LionMouse");
        }
        public void onHitEnd()
        {
            m_CharAnimEventState = "onHitEnd";
            OnCharAnimEnd("onHitEnd");
        }
        #endregion

        #region //普通攻擊-----------------------

        //攻擊動作結束
        public void AttackEnd()
        {
            m_CharAnimEventState = "AttackEnd";
            OnCharAnimEnd("AttackEnd");
        }
        #endregion

        #region //特殊攻擊-----------------------

        public void StartSpecialAttack()
        {
            OnCharAnimEnd("StartSpecialAttack");
        }

        public void SpecialAttackEnd()
        {
            m_CharAnimEventState = "SpecialAttackEnd";
           
            OnCharAnimEnd("SpecialAttackEnd");
        }
        #endregion

        #region //技能攻擊----------------

        public void StartSkillAttack()
        {
            OnCharAnimEnd("StartSkillAttack");
        }

        public void SkillAttackEnd()
        {
            m_CharAnimEventState = "SkillAttackEnd";
            OnCharAnimEnd("SkillAttackEnd");
        }
        #endregion

        #region 巨大技能

        public void StopBigAttackEnd()
        {
            m_CharAnimEventState = "StopBigAttackEnd";
           
            OnCharAnimEnd("StopBigAttackEnd");
        }

        /// <summary>
        /// Forwarded only; the big attack's stored state changes at StopBigAttackEnd or
        /// BigAttackEnd.
        /// </summary>
        public void BigAttackShowGameover()
        {
            OnCharAnimEnd("BigAttackShowGameover");
        }

        public void BigAttackEnd()
        {
            m_CharAnimEventState = "BigAttackEnd";
            OnCharAnimEnd("BigAttackEnd");
        }

        public void CloseBigAttack()
        {
            OnCharAnimEnd("CloseBigAttack");
        }
        #endregion
        private void OnCharAnimEnd(string _state)
        {
            // With no listener assigned, the state is dropped, although end events have already
            // updated the stored state by this point.
            if (m_CharAnimEnd != null)
                m_CharAnimEnd(_state);
            
        }
    }
}
