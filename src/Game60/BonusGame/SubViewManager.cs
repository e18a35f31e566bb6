/*
 * Sequences bonus-game overlay animations (enter, choose, start, game over, rank, lucky wheel and
 * background end), most also triggering a sound. Each Play method stores one callback in
 * m_onPlayEnd and arranges for OnPlayEnd to run when the phase ends, either from the view player's
 * own callback or from m_delayAction after a fixed time. With a single callback slot, starting a
 * phase replaces the callback of any phase still running. Init must run first to create the timer
 * and initialize every view.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class SubViewManager : MonoBehaviour
    {
        [SerializeField]
        ViewPlayer m_enterView;
        [SerializeField]
        ViewPlayer m_startView;
        [SerializeField]
        AnimationViewPlayer m_showRankView;
        [SerializeField]
        AnimationViewPlayer m_wheelGameView;
        [SerializeField]
        AnimationViewPlayer m_gameOverView;
        [SerializeField]
        AnimationViewPlayer m_bgEndView;
        [SerializeField]
        ChooseEffect m_chooseEffect;

        [SerializeField]
        float m_fEnterInTime;
        [SerializeField]
        float m_fGameOverTime;
        [SerializeField]
        float m_fRankInTime;

        DelayAction m_delayAction;
        DelOnPlayEnd m_onPlayEnd;

        public void Init()
        {
            m_delayAction = new DelayAction();
            m_chooseEffect.Init();
            m_enterView.Init();
            m_startView.Init();
            m_showRankView.Init();
            m_wheelGameView.Init();
            m_gameOverView.Init();
            m_bgEndView.Init();
        }

        /// <summary>
        /// Only the background-end view is reset here.
        /// </summary>
        public void ResetView() {
            m_bgEndView.ResetView();
        }

        public void PlayEnter(DelOnPlayEnd _onBonusEnter)
        {
            ResetView();
            // Enter, game over and rank phases end on this timer instead of a view callback, and
            // each calls StopAction before scheduling it again.
            m_delayAction.StopAction();
            m_onPlayEnd = _onBonusEnter;
            m_enterView.Play();

            BonusSoundManager._instance.PlayBGM();
            BonusSoundManager._instance.PlayBonusIn();

            m_delayAction.PlayAction(m_fEnterInTime, OnPlayEnd);
        }

        public void PlayChoose(int _iIndex, DelOnPlayEnd _onPlayEnd)
        {
            m_onPlayEnd = _onPlayEnd;
            m_chooseEffect.Play(_iIndex, OnPlayEnd);
        }

        public void PlayStart(DelOnPlayEnd _onPlayEnd)
        {
            m_onPlayEnd = _onPlayEnd;
            m_startView.Play(OnPlayEnd);

            BonusSoundManager._instance.PlayStart();
        }

        public void PlayGameOver(DelOnPlayEnd _onPlayEnd)
        {
            m_onPlayEnd = _onPlayEnd;
            m_gameOverView.Play();
            m_delayAction.StopAction();
            m_delayAction.PlayAction(m_fGameOverTime, OnPlayEnd);

            // The game-over sound is delayed by the game-over view's own delay play time.
            BonusSoundManager._instance.PlayGameOver(m_gameOverView.GetDelayPlayTime());
        }

        public void PlayShowRank(DelOnPlayEnd _onPlayEnd)
        {
            m_delayAction.StopAction();
            m_onPlayEnd = _onPlayEnd;
            m_showRankView.Play();
            m_delayAction.PlayAction(m_fRankInTime, OnPlayEnd);

            BonusSoundManager._instance.PlayAwardIn();
        }

        public void PlayWheelGame()
        {
            // Cleared so the wheel view's end reaches OnPlayEnd with no callback, and no earlier
            // phase's callback fires.
            m_onPlayEnd = null;
            m_wheelGameView.Play(OnPlayEnd);

            BonusSoundManager._instance.PlayLuckyWheelIn();
        }

        public void PlayBGEnd(DelOnPlayEnd _onPlayEnd)
        {
            m_onPlayEnd = _onPlayEnd;
            m_bgEndView.Play(OnPlayEnd);
        }
        
        void OnPlayEnd()
        {
            if (m_onPlayEnd != null)
            {
                m_onPlayEnd();
            }
        }

        public delegate void DelOnPlayEnd();
    }
}
