/*
 * Relays named animation points to the single m_AnimatorEnd delegate. Each method passes a fixed
 * state string, so one subscriber can branch on which animation finished. Nothing happens when no
 * delegate is set.
 */
using UnityEngine;

namespace Talvitix
{
    /// <summary>
    /// Animator状态机事件处理
    /// </summary>
    public class CAnimationEvent : MonoBehaviour
    {
        public delegate void m_delegate(string _state);

        public m_delegate m_AnimatorEnd;

        public void OnFreeGameWord_End()
        {
            if (m_AnimatorEnd != null)
            {
                m_AnimatorEnd("FreeGameWord_End");
            }
        }

        public void OnFreeGameNextRound_End()
        {
            if (m_AnimatorEnd != null)
            {
                m_AnimatorEnd("FreeGameNextRound_End");
            }
        }

        public void OnGameOver_End()
        {
            if (m_AnimatorEnd != null)
            {
                m_AnimatorEnd("GameOver_End");
            }
        }

        /// <summary>
        /// 結算盈利时，記錄W小圖標移動到左側.
        /// </summary>
        public void OnWildEffect_Move()
        {
            if (m_AnimatorEnd != null)
            {
                // This string keeps the On prefix, unlike the other three, so subscribers must
                // compare against it exactly as written.
                m_AnimatorEnd("OnWildEffect_Move");
            }
        }
    }
}
