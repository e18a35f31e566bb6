/*
 * Drives the row of participant views in the wheel game. Play hands each view one ResultInfo in
 * order. ShowScoreUp and ShowScoreAnimalAll store a player index, a rank and a list of increments,
 * which PlayScoreUp then uses to shoot coin lights toward the rank slot and count up that player's
 * score. ShowScoreAnimalAll first shoots reverse coin lights from every other slot and waits
 * m_fDelayShootAnimalAll.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game60.BonusGame
{
    public class WheelGamePlayerViewManager : MonoBehaviour
    {
        [SerializeField] private WheelGamePlayerView[] m_playerView;
        [SerializeField] private CoinLightManager m_coinLightMgr;
        [SerializeField] private CoinLightManager m_coinLightReverseMgr;


        [SerializeField] private float m_fDelayShootAnimalAll;

        /// <summary>
        /// These three fields are stored by both ShowScore methods for PlayScoreUp, which may run
        /// later through the DelayAction.
        /// </summary>
        private int m_iPlayer;
        private int m_iRank;
        private DataIterator<int> m_scoreUp;
        private DelayAction m_delayAction;

        public void Init()
        {
            m_delayAction = new DelayAction();

            m_coinLightReverseMgr.Init();
            m_coinLightMgr.Init();

            for (int i = 0; i < m_playerView.Length; i++)
            {
                m_playerView[i].Init();
            }

            ResetView();
        }

        public void ResetView()
        {
            for (int i = 0; i < m_playerView.Length; i++)
            {
                m_playerView[i].ResetView();
            }
        }

        public void Play(DataIterator<BonusData.ResultInfo> _resultInfo)
        {
            // The iterator is rewound before results are handed out. Views past the last result
            // are not played and stay as ResetView left them, and results beyond the view count
            // are ignored.
            _resultInfo.ToFirst();
            for (int i = 0; i < m_playerView.Length; i++)
            {
                if (_resultInfo.HasNext())
                {
                    m_playerView[i].Play(_resultInfo.Next());
                }
            }

            BonusSoundManager._instance.PlayAnimalBoxIn();
        }

        public void ShowScoreUp(int _iPlayer, int _iRank, DataIterator<int> _scoreUp)
        {
            m_iPlayer = _iPlayer;
            m_iRank = _iRank;
            m_scoreUp = _scoreUp;
            PlayScoreUp();
        }

        public void ShowScoreAnimalAll(int iPlayer, int iRank,  DataIterator<int> _scoreUp)
        {
            // The sources of the reverse shots exclude the slot at iRank, not the one at iPlayer.
            m_coinLightReverseMgr.Shoot(new DataIterator<int>(GetOtherPlayerIndex(iRank)));
            m_iPlayer = iPlayer;
            m_iRank = iRank;
            m_scoreUp = _scoreUp;
            m_delayAction.PlayAction(m_fDelayShootAnimalAll, PlayScoreUp);
        }

        private void PlayScoreUp()
        {
            // Each call is guarded separately: an out-of-range rank skips only the coin lights,
            // and an out-of-range player skips only the count-up. The number of increments is
            // passed as the shot count.
            if (m_iRank >= 0 && m_iRank < m_playerView.Length)
            {
                m_coinLightMgr.Shoot(m_iRank, m_scoreUp.Count);
            }

            if (m_iPlayer >= 0 && m_iPlayer < m_playerView.Length)
            {
                m_playerView[m_iPlayer].ShowScoreUp(m_scoreUp);
            }
        }

        /// <summary>
        /// Example: with four views and _iSelfIndex 2 this returns 0, 1 and 3; an index outside the
        /// range returns every index.
        /// </summary>
        private List<int> GetOtherPlayerIndex(int _iSelfIndex)
        {
            List<int> vResult = new List<int>();

            for (int i = 0; i < m_playerView.Length; i++)
            {
                if (i != _iSelfIndex)
                {
                    vResult.Add(i);
                }
            }

            return vResult;

        }
    }
}
