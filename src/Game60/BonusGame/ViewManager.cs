/*
 * Runs the whole bonus sequence as a chain of callbacks: entry and animal choice, then the animal
 * drama, game-over, rank display, wheel game and exit. Each step hands one of this class's methods
 * to a sub-view, which calls it back when its own animation ends. Init must run before any Play
 * call, since it sets up the sub-views and creates the DelayAction. The GameInfo stored by the
 * public PlayAnimalDrama is read by the drama, rank and wheel steps, and the door-in callback
 * stored last is invoked both when the bonus view appears and after exit.
 */
using System;
using UnityEngine;

namespace Game60.BonusGame
{
    public class ViewManager : MonoBehaviour
    {
        [SerializeField] private GameObject m_head;
        [SerializeField] private AnimalManager m_animalMgr;
        [SerializeField] private SelectAnimalView m_selectView;
        [SerializeField] private DoorView m_doorView;
        [SerializeField] private BackgroundManager m_backgroundMgr;
        [SerializeField] private RankView m_rankView;
        [SerializeField] private WheelManager m_wheelManager;
        [SerializeField] private SubViewManager m_subViewMgr;
        [SerializeField] private float m_fDelayStartTime;
        [SerializeField] private float m_fBonusOutTime;

        /// <summary>
        /// Set by the public PlayAnimalDrama and read by the parameterless PlayAnimalDrama,
        /// PlayRankAnimal and OnWheelGameIn, so it must be assigned before the drama chain starts.
        /// </summary>
        private BonusData.GameInfo m_nowGameInfo;
        private DelayAction m_delayAction;
        private DelOnPlayEnd m_onPlayEnd;
        /// <summary>
        /// Overwritten by both PlayBonusEnter and the public PlayAnimalDrama; ShowBonusView and
        /// OnBonusExit invoke whichever was stored last.
        /// </summary>
        private DelOnBonusDoorIn m_onDoorIn;
        private int m_iNowChooseAnimal;

        public delegate void DelOnPlayEnd();
        public delegate void DelOnBonusDoorIn();

        public void Init()
        {
            m_delayAction = new DelayAction();

            m_subViewMgr.Init();
            m_wheelManager.Init();
            m_backgroundMgr.Init();
            m_rankView.Init();
            m_doorView.Init();
            m_animalMgr.Init();
            m_selectView.Init();

            // Every sub-view is initialized above before ResetView calls their own reset methods.
            ResetView();
        }

        public void ResetView()
        {
            m_head.SetActive(false);
            m_wheelManager.ResetView();
            m_animalMgr.ResetView();
            m_selectView.ShowView(false);
            m_backgroundMgr.ResetView();
        }

        public void PlayBonusEnter(SelectAnimalView.DelOnSelectAnimal _onSelectAnimal, DelOnBonusDoorIn _onDoorIn)
        {
            // NOTE : bonusのBGM鳴らす
            BonusSoundManager._instance.PlayBGM();

            m_onDoorIn = _onDoorIn;
            m_selectView.SetOnSelectAnimal(_onSelectAnimal);
            m_head.SetActive(true);
            // Two chains start at once: the door entry leads to animal selection, while the
            // sub-view entry leads to ShowBonusView.
            m_doorView.PlayEnterGame(new DoorView.DelOnPlayEnd(m_selectView.PlaySelectAnimal));
            m_subViewMgr.PlayEnter(new SubViewManager.DelOnPlayEnd(ShowBonusView));
        }

        public void ChooseAnimal(int _iAnimalID)
        {
            m_iNowChooseAnimal = _iAnimalID;
            m_animalMgr.ShowChooseAnimal(m_iNowChooseAnimal);
            // The chosen ID is kept in m_iNowChooseAnimal so OnChooseEnd can pass the same ID to
            // ShowNoChooseAnimal once the choose animation ends.
            m_subViewMgr.PlayChoose(m_iNowChooseAnimal, new SubViewManager.DelOnPlayEnd(OnChooseEnd));
        }

        public void PlayAnimalDrama(BonusData.GameInfo gameInfo, DelOnPlayEnd _onPlayEnd, WheelManager.DelOnUpdateWinScore _onUpdateWinScore, DelOnBonusDoorIn _onDoorIn)
        {
            m_onDoorIn = _onDoorIn;
            m_wheelManager.SetOnUpdateWinScore(_onUpdateWinScore);
            m_nowGameInfo = gameInfo;
            m_onPlayEnd = _onPlayEnd;
            // The callbacks and game data are stored before the delay, so every later step finds
            // them when PlayStart runs after m_fDelayStartTime.
            m_delayAction.PlayAction(m_fDelayStartTime, PlayStart);
        }

        private void ShowBonusView()
        {
            m_backgroundMgr.ShowBackground();
            m_animalMgr.ShowView();

            if (m_onDoorIn != null)
            {
                m_onDoorIn();
            }
        }

        private void OnChooseEnd()
        {
            m_animalMgr.ShowNoChooseAnimal(m_iNowChooseAnimal);
            m_backgroundMgr.LightBackground();
        }

        private void PlayStart()
        {
            // The parameterless PlayAnimalDrama overload is the one bound here, not the public
            // four-argument one.
            m_subViewMgr.PlayStart(new SubViewManager.DelOnPlayEnd(PlayAnimalDrama));
        }

        private void PlayAnimalDrama()
        {
            m_animalMgr.SetOnPlayEnd(new AnimalManager.DelOnPlayEnd(PlayGameOver));
            // A fresh iterator over the drama list is built each time; the animal manager calls
            // PlayGameOver when the drama ends.
            m_animalMgr.PlayDrama(new DataIterator<BonusData.AnimalDrama>(m_nowGameInfo.drama));
        }

        private void PlayGameOver()
        {
            m_subViewMgr.PlayGameOver(new SubViewManager.DelOnPlayEnd(PlayRankDoor));
        }

        private void PlayRankDoor()
        {
            // The two chains run in parallel: the sub-view rank animation ends in HideAnimalView,
            // and the door rank animation ends in PlayRankAnimal.
            m_subViewMgr.PlayShowRank(new SubViewManager.DelOnPlayEnd(HideAnimalView));
            m_doorView.PlayShowRank(new DoorView.DelOnPlayEnd(PlayRankAnimal));
        }

        private void HideAnimalView()
        {
            m_animalMgr.ResetView();
            m_backgroundMgr.HideOverlay();
        }

        private void PlayRankAnimal()
        {
            m_rankView.SetOnPlayEnd(new RankView.DelOnPlayEnd(PlayRankOut));
            // The full rank list and the player's own rank both come from the GameInfo stored at
            // the start of the drama.
            m_rankView.ShowRank(new DataIterator<int>(m_nowGameInfo.rank), m_nowGameInfo.GetPlayerRank());
        }

        private void PlayRankOut()
        {
            m_subViewMgr.PlayWheelGame();
            m_doorView.PlayWheelGame(new DoorView.DelOnPlayEnd(OnWheelGameIn));
        }

        private void OnWheelGameIn()
        {
            m_wheelManager.SetOnPlayEnd(new WheelManager.DelOnPlayEnd(OnWheelGameOut));
            m_wheelManager.PlayWheelGame(new DataIterator<BonusData.ResultInfo>(m_nowGameInfo.resultInfo), m_nowGameInfo.wheelResultInfo);
        }

        private void OnWheelGameOut()
        {
            // The background end has no callback. The door exit ends in OnPlayEnd, while a
            // separate timer of m_fBonusOutTime leads to OnBonusExit, so the two endings run
            // independently.
            m_subViewMgr.PlayBGEnd(null);
            m_doorView.PlayExitGame(new DoorView.DelOnPlayEnd(OnPlayEnd));
            m_delayAction.PlayAction(m_fBonusOutTime, new System.Action(OnBonusExit));
        }

        private void OnBonusExit()
        {
            // The view is reset before the door-in callback fires a second time in one bonus,
            // after its first call from ShowBonusView.
            ResetView();

            if (m_onDoorIn != null)
            {
                m_onDoorIn();
            }
        }

        private void OnPlayEnd()
        {
            if (m_onPlayEnd != null)
            {
                m_onPlayEnd.Invoke();
            }
        }
    }

}
