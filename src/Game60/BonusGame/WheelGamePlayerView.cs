/*
 * Displays one participant's box in the wheel game. Play shows the score, rank marker and
 * player-or-computer look and starts the drop animation, and for the player only it schedules an
 * entry animation after m_fDelayIn. ShowScoreUp then steps through a list of increments on the
 * shared DelayAction, adding each to the base score from the stored ResultInfo, so Play must run
 * first. ResetView hides the head, the increment view and every rank marker.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class WheelGamePlayerView : MonoBehaviour
    {
        [SerializeField] private string m_sTriggerPlayer = string.Empty;
        [SerializeField] private string m_sTriggerDown = string.Empty;
        [SerializeField] private string m_sTriggerIn = string.Empty;
        [SerializeField] private GameObject m_head;
        [SerializeField] private Animator m_animator;
        [SerializeField] private NumTable m_firstScore;
        [SerializeField] private NumTable m_normalScore;
        [SerializeField] private NumTable m_coinUpScore;
        [SerializeField] private GameObject m_computerView;
        [SerializeField] private GameObject m_playerView;
        [SerializeField] private GameObject[] m_arrRankNumView;
        [SerializeField] private GameObject m_scoreUpView;

        [SerializeField] private float m_fDelayIn;
        [SerializeField] private float m_fDelayScoreUp;
        [SerializeField] private float m_fDelayScoreUpPer;

        /// <summary>
        /// Kept from Play so each score-up step can add its running total to the base iScore and
        /// keep the champion look.
        /// </summary>
        private BonusData.ResultInfo m_nowResult;
        private DelayAction m_delayAction;
        private DataIterator<int> m_nowScoreUp;
        /// <summary>
        /// Running sum of the increments shown so far; it is set back to zero by each ShowScoreUp.
        /// </summary>
        private int m_nowTotalScoreUp;

        public void Init()
        {
            m_coinUpScore.Init();
            m_firstScore.Init();
            m_normalScore.Init();

            m_delayAction = new DelayAction();
            ResetView();
        }

        public void ResetView()
        {
            m_scoreUpView.SetActive(false);
            m_head.SetActive(false);

            for (int i = 0; i < m_arrRankNumView.Length; i++)
            {
                m_arrRankNumView[i].SetActive(false);
            }
        }

        public void Play(BonusData.ResultInfo _resultInfo)
        {
            ResetView();
            m_head.SetActive(true);
            m_nowResult = _resultInfo;
            SetScore(_resultInfo.iScore, _resultInfo.IsChampion());
            PlayAnimateDown(_resultInfo.iRank);
            SetRole(_resultInfo.bIsPlayer);
            SetRankNum(_resultInfo.iRank);

            if (_resultInfo.bIsPlayer)
            {
                m_delayAction.PlayAction(m_fDelayIn, PlayViewIn);
            }
        }

        public void ShowScoreUp(DataIterator<int> _nowScoreUp)
        {
            m_nowTotalScoreUp = 0;
            m_nowScoreUp = _nowScoreUp;

            // The iterator is rewound, so a list already stepped through plays again from its
            // first entry; an empty list schedules nothing.
            m_nowScoreUp.ToFirst();

            if (m_nowScoreUp.HasNext())
            {
                m_delayAction.PlayAction(m_fDelayScoreUp, NextScoreUp);
            }
        }

        /// <summary>
        /// Example: iScore 100 with increments 20 and 30 shows +20 and 120 after m_fDelayScoreUp,
        /// then +30 and 150 after m_fDelayScoreUpPer.
        /// </summary>
        private void NextScoreUp()
        {
            int iScoreUp = m_nowScoreUp.Next();

            // The increment view is switched off before the new value and on after it, so it shows
            // afresh for each step.
            m_scoreUpView.SetActive(false);
            m_coinUpScore.SetShowValue(iScoreUp);
            m_nowTotalScoreUp += iScoreUp;
            SetScore(m_nowResult.iScore + m_nowTotalScoreUp, m_nowResult.IsChampion());
            m_scoreUpView.SetActive(true);

            if (m_nowScoreUp.HasNext())
            {
                m_delayAction.PlayAction(m_fDelayScoreUpPer, NextScoreUp);
            }
        }


        private void SetScore(int _iScore, bool _bIsWin)
        {
            // Exactly one of the two number tables is visible: the first-place table when _bIsWin
            // is true, the normal one otherwise.
            m_firstScore.gameObject.SetActive(_bIsWin);
            m_normalScore.gameObject.SetActive(_bIsWin == false);

            if (_bIsWin)
            {
                m_firstScore.SetShowValue(_iScore);
            }
            else
            {
                m_normalScore.SetShowValue(_iScore);
            }
        }

        private void PlayAnimateDown(int _iRank)
        {
            // The rank is set as an integer animator parameter under the name in m_sTriggerPlayer
            // before the down trigger fires.
            m_animator.SetInteger(m_sTriggerPlayer, _iRank);
            m_animator.SetTrigger(m_sTriggerDown);
        }

        private void SetRole(bool _bIsPlayer)
        {
            m_playerView.SetActive(_bIsPlayer);
            m_computerView.SetActive(_bIsPlayer == false);
        }

        private void SetRankNum(int _iRank)
        {
            // Only the marker whose index equals the rank is shown: rank 1 shows element 1, and a
            // rank outside the array hides them all.
            for (int i = 0; i < m_arrRankNumView.Length; i++)
            {
                m_arrRankNumView[i].SetActive(i == _iRank);
            }
        }

        private void PlayViewIn()
        {
            m_animator.SetTrigger(m_sTriggerIn);
            BonusSoundManager._instance.PlayAnimalBoxMove();
        }
    }
}
