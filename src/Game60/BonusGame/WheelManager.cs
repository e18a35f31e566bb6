/*
 * Runs the wheel game as a timed chain on one DelayAction. The participant views appear, the wheel
 * board and medal for the result's rank are shown, and the spinner turns to an angle chosen by
 * WheelUnitManager. The won unit is then shown, animal wins count up participant scores, and the
 * total win is shown before the play-end callback. Init must come before PlayWheelGame, and both
 * callbacks are set beforehand through SetOnUpdateWinScore and SetOnPlayEnd. The WheelResultInfo
 * stored by PlayWheelGame is read by every later step.
 */
using UnityEngine;
using UniRx;

namespace Game60.BonusGame
{
    public class WheelManager : MonoBehaviour
    {

        public delegate void DelOnPlayEnd();
        public delegate void DelOnUpdateWinScore();

        [SerializeField] private WheelGamePlayerViewManager m_playerViewMgr;
        [SerializeField] private WheelEffect m_wheelEffect;
        [SerializeField] private WheelUnitManager m_unitMgr;
        [SerializeField] private WheelSpinner m_spinner;
        [SerializeField] private WheelScoreEffect m_scoreEffect;
        [SerializeField] private ShowScoreView m_totalWinView;

        [Header("Delay Info")]
        [SerializeField] private float m_fDelayWheelIn;
        [SerializeField] private float m_fDelayLight;
        [SerializeField] private float m_fDelaySpin;
        [SerializeField] private float m_fDelaySpinStop;
        [SerializeField] private float m_fDelayShowGetScore;
        [SerializeField] private float m_fDelayAnimalScoreUpEnd;
        [SerializeField] private float m_fDelayAllScoreUpEnd;
        [SerializeField] private float m_fDelayPlayEnd;


        private DelOnPlayEnd m_onPlayEnd;
        private DelOnUpdateWinScore m_onUpdateWinScore;
        private BonusData.WheelResultInfo m_nowWheelResult;
        private DelayAction m_delayAction;

        public void Init()
        {
            m_delayAction = new DelayAction();

            m_playerViewMgr.Init();
            m_wheelEffect.Init();
            m_unitMgr.Init();
            m_spinner.Init();
            m_scoreEffect.Init();
            m_totalWinView.Init();
        }

        public void SetOnUpdateWinScore(DelOnUpdateWinScore _onUpdateWinScore)
        {
            m_onUpdateWinScore = _onUpdateWinScore;
        }

        public void SetOnPlayEnd(DelOnPlayEnd _onPlayEnd)
        {
            m_onPlayEnd = _onPlayEnd;
        }

        public void ResetView()
        {
            m_playerViewMgr.ResetView();
            m_wheelEffect.ResetView();
            // The spinner angle is reset and the spinner stays hidden until ShowWheel, so each
            // game starts from the reset angle.
            m_spinner.ResetDegree();
            m_spinner.gameObject.SetActive(false);
            m_scoreEffect.ResetView();
            m_totalWinView.ResetView();
        }

        public void PlayWheelGame(DataIterator<BonusData.ResultInfo> _resultInfo, BonusData.WheelResultInfo _wheelResult)
        {
            ResetView();

            m_nowWheelResult = _wheelResult;
            m_playerViewMgr.Play(_resultInfo);
            m_delayAction.PlayAction(m_fDelayWheelIn, ShowWheel);
        }

        private void ShowWheel()
        {
            // The board layout and the medal both come from iRank, and PlaySpin uses the same rank
            // to choose the stop angle, so the angle matches the board shown.
            m_unitMgr.SetWheel(m_nowWheelResult.iRank);
            m_wheelEffect.Play(m_nowWheelResult.iRank);
            m_spinner.gameObject.SetActive(true);
            m_delayAction.PlayAction(m_fDelaySpin, PlaySpin);

            BonusSoundManager._instance.PlayWheelIn();
            BonusSoundManager._instance.PlayWheelLight(m_fDelayLight);
        }

        private void PlaySpin()
        {
            BonusSoundManager._instance.PlayWheelStart();
            // The target angle belongs to one of the board slots holding eWin, picked at random by
            // WheelUnitManager.
            float fTartget = m_unitMgr.GetTargetDegree(m_nowWheelResult.iRank, m_nowWheelResult.eWin);
            m_spinner.Play(fTartget, new WheelSpinner.DelOnPlayEnd(PlaySpinEnd));
        }

        private void PlaySpinEnd()
        {
            m_wheelEffect.Stop();
            BonusSoundManager._instance.PlayWheelWin();
            m_delayAction.PlayAction(m_fDelaySpinStop, ShowWheelStop);
        }

        private void ShowWheelStop()
        {
            m_scoreEffect.ShowScore(m_nowWheelResult.eWin);

            // Multiplier results go straight to the total after m_fDelayShowGetScore; other
            // results first show score increments.
            if (BonusData.IsMulti(m_nowWheelResult.eWin))
            {
                m_delayAction.PlayAction(m_fDelayShowGetScore, ShowTotal);
            }
            else
            {
                m_delayAction.PlayAction(m_fDelayShowGetScore, ShowAnimalShoot);
            }
        }
        
        private void ShowAnimalShoot()
        {
            // When iBaseWin is null or empty nothing is scheduled here, so ShowTotal and the
            // play-end callback are not reached on this path.
            if (m_nowWheelResult.iBaseWin != null)
            {
                if (m_nowWheelResult.iBaseWin.Length > 0)
                {
                    if (m_nowWheelResult.eWin == BonusData.EWheelUnit.ANIMAL_All)
                    {
                        m_playerViewMgr.ShowScoreAnimalAll(m_nowWheelResult.iPlayer, m_nowWheelResult.iRank, new DataIterator<int>(m_nowWheelResult.iBaseWin));
                        // ShowTotal is timed by this delay alone, not by the end of the count-up
                        // started just above; the same holds for the single-player branch below.
                        m_delayAction.PlayAction(m_fDelayAllScoreUpEnd, ShowTotal);
                    }
                    else
                    {
                        m_playerViewMgr.ShowScoreUp(m_nowWheelResult.iPlayer, m_nowWheelResult.iRank, new DataIterator<int>(m_nowWheelResult.iBaseWin));
                        m_delayAction.PlayAction(m_fDelayAnimalScoreUpEnd, ShowTotal);
                    }
                }
            }
        }

        private void ShowTotal()
        {
            // OnUpdateWinScore is passed as the update callback and OnShowScoreEnd as the end
            // callback; ShowScoreView decides when each one fires.
            m_totalWinView.ShowScore(m_nowWheelResult.iTotalWin, OnUpdateWinScore, OnShowScoreEnd);
        }

        private void OnShowScoreEnd()
        {
            m_delayAction.PlayAction(m_fDelayPlayEnd, OnPlayEnd);
        }

        /// <summary>
        /// Stops the win sound started in PlaySpinEnd before forwarding to the callback from
        /// SetOnUpdateWinScore.
        /// </summary>
        private void OnUpdateWinScore()
        {
            // WinSEを止める
            BonusSoundManager._instance.StopWheelWin();

            if (m_onUpdateWinScore != null)
            {
                m_onUpdateWinScore();
            }
        }

        private void OnPlayEnd()
        {
            if (m_onPlayEnd != null)
            {
                m_onPlayEnd();
            }
        }
    }
}
