/*
 * Plays a ViewPlayer and then sets an Animator trigger, each after its own serialized delay, with
 * both delays scheduled through one DelayAction. Init must run before Play or ResetView, since it
 * creates that DelayAction.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class AnimationViewPlayer : MonoBehaviour
    {
        [SerializeField]
        private ViewPlayer m_viewPlayer;
        [SerializeField]
        private Animator m_animator;
        [SerializeField]
        private string m_sTriggerName = string.Empty;
        [SerializeField]
        private float m_fDelayPlayTime;
        [SerializeField]
        private float m_fDelayTriggerTime;

        private DelayAction m_delayAction;
        private ViewPlayer.DelOnPlayEnd m_nowCallBack;

        public void Init()
        {
            m_delayAction = new DelayAction();
            m_viewPlayer.Init();
        }

        public float GetDelayPlayTime()
        {
            return m_fDelayPlayTime;
        }

        public void ResetView()
        {
            m_viewPlayer.ResetView();
            m_delayAction.StopAction();
        }

        public void Play(ViewPlayer.DelOnPlayEnd _onPlayEnd = null)
        {
            // Kept in a field because PlayAction runs later, after the first delay.
            m_nowCallBack = _onPlayEnd;
            // Stops any pending delay first, so calling Play again restarts the sequence.
            ResetView();
            m_delayAction.PlayAction(m_fDelayPlayTime, PlayAction);
        }

        private void PlayAction()
        {
            m_viewPlayer.Play(m_nowCallBack);
            // Scheduled from the first delayed step, so the trigger delay counts from when the
            // view starts.
            m_delayAction.PlayAction(m_fDelayTriggerTime, PlayAnimation);
        }

        private void PlayAnimation()
        {
            m_animator.SetTrigger(m_sTriggerName);
        }
    }
}
