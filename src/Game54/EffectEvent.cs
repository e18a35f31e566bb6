/*
 * Relays the end of visual effects to one listener as string tags. Each public no-argument method
 * passes a fixed tag to m_EffectEnd, and StartFadeOut fires the Animator's FadeOut trigger. The
 * game-over pair is the only part that branches: it picks a free-game or bonus-game tag from the
 * state stored earlier by SetGameOverState.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Game54
{
    public class EffectEvent : MonoBehaviour
    {
        public delegate void m_delegate(string _state);

        public m_delegate m_EffectEnd;
        public Animator m_Animator;
        /// <summary>
        /// Stays empty until SetGameOverState is called, and while it is empty the game-over
        /// methods send nothing.
        /// </summary>
        string m_EffectState = string.Empty;

        public void SetGameOverState(string _state)
        {
            m_EffectState = _state;
        }


        public void StartFadeOut()
        {
            m_Animator.SetTrigger("FadeOut");
        }


        public void CloseWildEffect()
        {
            OnEffectEnd("CloseWildEffect");
        }

        public void IntoBonusGameEnd_FadeIn()
        {
            OnEffectEnd("IntoBonusGameEnd_FadeIn");
        }
        public void IntoBonusGameEnd_FadeOut()
        {
            OnEffectEnd("IntoBonusGameEnd_FadeOut");
        }

        public void BonusRoundEnd_FadeIn()
        {
            OnEffectEnd("BonusRoundEnd_FadeIn");
        }
        public void BonusRoundEnd_FadeOut()
        {
            OnEffectEnd("BonusRoundEnd_FadeOut");
        }

        public void IntoFreeGameEnd_FadeIn()
        {
            OnEffectEnd("IntoFreeGameEnd_FadeIn");
        }
        public void IntoFreeGameEnd_FadeOut()
        {
            OnEffectEnd("IntoFreeGameEnd_FadeOut");
        }

        public void GameOverEnd_FadeIn()
        {
            // Only the exact strings FreeGame and BonusGame match; any other state drops the event
            // without notifying anyone.
            if (m_EffectState == "FreeGame")
            {
                OnEffectEnd("FreeGameOver_FadeIn");
            }
            else if (m_EffectState == "BonusGame")
            {
                OnEffectEnd("BonusGameOver_FadeIn");
            }
        }
        public void GameOverEnd_FadeOut()
        {
            if (m_EffectState == "FreeGame")
            {
                OnEffectEnd("FreeGameOver_FadeOut");
            }
            else if (m_EffectState == "BonusGame")
            {
                OnEffectEnd("BonusGameOver_FadeOut");
            }
        }

        private void OnEffectEnd(string _state)
        {
            // With no listener assigned, the tag is dropped silently instead of throwing.
            if (m_EffectEnd != null)
            {
                m_EffectEnd(_state);
            }
        }



    }
}
