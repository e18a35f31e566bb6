/*
 * Runs a bonus sequence by firing triggers on a light Animator and handing gem work to a wheel
 * manager. Each Play method clears a completion flag, and a callback sets it true again when the
 * matching animation reports its end, so callers can poll the flags. OnStartInit must run first to
 * hook up those callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Elveria
{
    public class BonusGameMgr : MonoBehaviour
    {
        public Animator m_animBonusLight;
        public GemWheelMgr m_GemWheelMgr;
        public BonusLightAnim m_BonusLightAnim;

        [HideInInspector]
        public bool m_bIsGemInitShowEnd;
        [HideInInspector]
        public bool m_bIsDeleteGemEnd;
        [HideInInspector]
        public bool m_bIsGameOverEnd;
        /// <summary>
        /// Hooks up the callbacks before Reset, so any end event raised afterwards lands in this
        /// object's flags.
        /// </summary>
        public void OnStartInit()
        {
            m_GemWheelMgr.OnStartInit();
            m_GemWheelMgr.m_OnDeleteGemEnd = onDeleteGemEnd;
            m_GemWheelMgr.m_OnGameOverEnd = onGameOverEnd;

            m_BonusLightAnim.m_OnStartAtkAniFinished = onGemInitShowEnd;

            Reset();
        }

        public void Reset()
        {
            m_animBonusLight.SetTrigger("Default");

            m_GemWheelMgr.Reset();
        }

        public void PlayGemInitShow()
        {
            m_animBonusLight.SetTrigger("StartAtk");
            // Set true again only when the light animation reports that its start-attack has
            // finished.
            m_bIsGemInitShowEnd = false;
        }

        public void PlayDeleteGem(int target, bool finalRotate)
        {
            m_animBonusLight.SetTrigger("Charge");
            m_GemWheelMgr.PlayDeleteGem(target, finalRotate);

            m_bIsDeleteGemEnd = false;
        }

        public void PlayHit()
        {
            m_animBonusLight.SetTrigger("Hit");
        }

        /// <summary>
        /// Unlike the other Play methods, this fires no trigger on the light Animator.
        /// </summary>
        public void PlayGameOver()
        {
            m_GemWheelMgr.PlayGameOver();

            m_bIsGameOverEnd = false;
        }

        void onGemInitShowEnd()
        {
            m_bIsGemInitShowEnd = true;
        }

        void onDeleteGemEnd()
        {
            m_bIsDeleteGemEnd = true;
        }

        void onGameOverEnd()
        {
            m_bIsGameOverEnd = true;
        }

    }
}
