/*
 * Shows a won score as a chain of tick-timed stages: the score and a particle burst appear, coins
 * pack up toward a target, the win score is updated, then the view resets and reports the end. One
 * DelayTickAction is reused for every stage, each handler scheduling the next, and ShowScore stops
 * any pending stage before starting. Init must be called before ShowScore to create the timer.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class DorleNexPublicWinShow : ShowScoreView
    {
        [SerializeField]
        RunScoreManager m_scoreMgr;
        [SerializeField]
        CParticleEffect m_particleEffect;

        [SerializeField]
        int m_iDelayPackUpCoin;
        [SerializeField]
        int m_iDelayUpdateWinScore;
        [SerializeField]
        int m_iDelayPlayEnd;

        DelayTickAction m_delayAction;
        System.Action m_onUpdateWinScore;
        System.Action m_onPlayEnd;

        public override void Init()
        {
            m_delayAction = new DelayTickAction();
        }

        public override void ResetView()
        {
            m_scoreMgr.Reset();
            m_particleEffect.Reset();
            m_delayAction.StopAction();
        }

        public override void ShowScore(int iScore, System.Action _onUpdateWinScore, System.Action _onPlayEnd)
        {
            ResetView();
            m_onPlayEnd = _onPlayEnd;
            m_onUpdateWinScore = _onUpdateWinScore;

            m_delayAction.StopAction();
            m_scoreMgr.SetScore(iScore);
            m_scoreMgr.ShowScore();

            m_particleEffect.PlayParticle(iScore);
            // The first wait is the particle's own play length plus the configured extra: 30 ticks
            // of particles and m_iDelayPackUpCoin 10 give 40 ticks.
            m_delayAction.PlayAction(m_iDelayPackUpCoin + m_particleEffect.GetPlayTick(), OnPackUpCoin);

            BonusSoundManager._instance.PlayShowScore();
        }

        void OnPackUpCoin()
        {
            m_scoreMgr.SetScoreMove();
            m_particleEffect.MoveToTarget();
            m_delayAction.PlayAction(m_iDelayUpdateWinScore, OnUpdateWinScore);
        }

        void OnUpdateWinScore()
        {
            if (m_onUpdateWinScore != null)
            {
                m_onUpdateWinScore();
            }
            m_delayAction.PlayAction(m_iDelayPlayEnd, OnPlayEnd);
        }

        void OnPlayEnd()
        {
            // The view is reset before the callback runs, so the callback sees it cleared and may
            // start a new ShowScore.
            ResetView();
            if (m_onPlayEnd != null)
            {
                m_onPlayEnd();
            }
        }
    }
}
