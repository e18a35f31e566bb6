/*
 * Plays two pairs of start and end clips, normal and added-spins, through the legacy Animation
 * component. Named progress points are forwarded to m_FreeGameRundEffectEnd as string tags. The
 * tag methods invoke the delegate without a null check, so a listener must be assigned before any
 * of them runs; FreeSpinRoundMgr assigns one in its Start.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;


namespace Game54
{
    public class FreeGameRundEffectEvent : MonoBehaviour
    {
        public delegate void m_delegate(string _state);

        public m_delegate m_FreeGameRundEffectEnd;
        public Animation m_Animation;

        public void StartFadeIn_Normal()
        {
            // Animation.Play reports whether the clip could start; the result is kept in a local
            // and not used.
            bool _tmpbool = m_Animation.Play("FreeGame_FreeSpin_Start");
        }

        public void StartFadeOut_Normal()
        {
            bool _tmpbool = m_Animation.Play("FreeGame_FreeSpin_End");
        }

        public void StartFadeIn_Add()
        {
            bool _tmpbool = m_Animation.Play("FreeGame_FreeSpinADD_Start");
        }

        public void StartFadeOut_Add()
        {
            bool _tmpbool = m_Animation.Play("FreeGame_FreeSpinADD_End");
        }


        /// <summary>
        /// Each tag sent below matches a branch in FreeSpinRoundMgr.onRoundAnimEnd, so renaming a
        /// tag here silently disables that branch.
        /// </summary>
        public void FreeGameRoundEnd_Normal_Rolling()
        {
            m_FreeGameRundEffectEnd("Round_Normal_Rolling");

        }

        public void FreeGameRoundEnd_Normal_FadeIn()
        {
            m_FreeGameRundEffectEnd("Round_Normal_End_FadeIn");
        }

        public void FreeGameRoundEnd_Normal_FadeOut()
        {
            m_FreeGameRundEffectEnd("Round_Normal_End_FadeOut");
        }



        public void FreeGameRoundEnd_Add_AddingFX()
        {
            m_FreeGameRundEffectEnd("Round_Add_AddingFX");

        }

        public void FreeGameRoundEnd_Add_Adding()
        {
            m_FreeGameRundEffectEnd("Round_Add_Adding");

        }

        public void FreeGameRoundEnd_Add_Rolling()
        {
            m_FreeGameRundEffectEnd("Round_Add_Rolling");

        }

        public void FreeGameRoundEnd_Add_FadeIn()
        {
            m_FreeGameRundEffectEnd("Round_Add_End_FadeIn");

        }

        public void FreeGameRoundEnd_Add_FadeOut()
        {
            m_FreeGameRundEffectEnd("Round_Add_End_FadeOut");
        }



    }
}
