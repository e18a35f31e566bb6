/*
 * Coordinates a set of AnimalPlayer components in a bonus round. Init wires each player's end,
 * score and sleep callbacks back to this manager, and PlayDrama gives the i-th drama entry to the
 * i-th player and resets the shared counters. Score reports decide which players are marked as
 * leaders. Sleep reports drive the sleeping sound and stop every countdown once all animals sleep.
 * End reports count down to one play-end notification.
 */
using Game60.BonusGame;
using UnityEngine;

namespace Game60.BonusGame
{
    public class AnimalManager : MonoBehaviour
    {
        public delegate void DelOnPlayEnd();

        [SerializeField] private GameObject m_head;
        [SerializeField] private GameObject m_statusTableHead;
        [SerializeField] AnimalPlayer[] m_arrAnimalPlayer;
        [SerializeField] UITexture m_uiAnimalView;
        [SerializeField] private int m_iViewLayer;
        [SerializeField] private int m_iShowRankCount;

        /// <summary>
        /// Players whose drama has not yet ended. PlayDrama sets it from the drama count, and each
        /// OnPlayEnd report lowers it by one.
        /// </summary>
        int m_iPlayingCount;
        DelOnPlayEnd m_onPlayEnd;

        /// <summary>
        /// Score updates received since the last PlayDrama. Once it reaches m_iShowRankCount, every
        /// further update refreshes the leader marks.
        /// </summary>
        private int m_iNowDramaCount;

        /// <summary>
        /// Animals currently reported asleep. OnAnimalSleep raises and lowers it, and PlayDrama
        /// resets it to 0.
        /// </summary>
        int m_iNowSleepCount;

        /// <summary>
        /// Callbacks are registered before ResetView, so every player already reports back to this
        /// manager. This must run before PlayDrama or any other call.
        /// </summary>
        public void Init ()
        {
            for (int index = 0; index < m_arrAnimalPlayer.Length; ++index)
            {
                m_arrAnimalPlayer[index].Init();
                m_arrAnimalPlayer[index].SetOnPlayEnd(OnPlayEnd);
                m_arrAnimalPlayer[index].SetOnScoreUpdate(OnScoreUpdate);
                m_arrAnimalPlayer[index].SetOnStartSleep(OnAnimalSleep);
            }
            ResetView();
        }

        public void ShowView ()
        {
            SetView(true);
        }

        public void ResetView()
        {
            SetView(false);
        }

        public void SetOnPlayEnd(DelOnPlayEnd _onPlayEnd)
        {
            m_onPlayEnd = _onPlayEnd;
        }

        /// <summary>
        /// Depth is reapplied on every call, and the status table is hidden either way. Players are
        /// reset only when showing, not when hiding.
        /// </summary>
        public void SetView(bool _bIsShow)
        {
            this.m_uiAnimalView.depth = this.m_iViewLayer;
            m_head.SetActive(_bIsShow);
            m_statusTableHead.SetActive(false);

            if (_bIsShow)
            {
                for (int index = 0; index < m_arrAnimalPlayer.Length; ++index)
                {
                    m_arrAnimalPlayer[index].ResetView();
                }
            }
        }

        public void ShowChooseAnimal(int _iChooseID)
        {
            m_arrAnimalPlayer[_iChooseID].ShowChoose(true);
            BonusSoundManager._instance.PlayChoose();
        }

        public void ShowNoChooseAnimal(int _iChooseID)
        {
            for (int index = 0; index < m_arrAnimalPlayer.Length; ++index)
            {
                if (index != _iChooseID)
                {
                    m_arrAnimalPlayer[index].ShowChoose(false);
                }
            }
        }

        /// <summary>
        /// Drama entries map to players by position, so the iterator must hold no more entries than
        /// m_arrAnimalPlayer. An empty drama starts nothing, and the play-end callback then never
        /// fires.
        /// </summary>
        public void PlayDrama (DataIterator<BonusData.AnimalDrama> _drama)
        {
            m_iNowSleepCount = 0;
            m_iNowDramaCount = 0;
            m_statusTableHead.SetActive(true);
            m_iPlayingCount = _drama.Count;
            int index = 0;
            _drama.ToFirst();
            while (_drama.HasNext())
            {
                m_arrAnimalPlayer[index].Play(new DataIterator<BonusData.ActionInfo>(_drama.Next().drama));
                ++index;
            }
        }

        private void OnScoreUpdate()
        {
            ++m_iNowDramaCount;
            if (m_iNowDramaCount >= m_iShowRankCount)
            {
                // 當第三隻跑完時, 要將第一名顯示出來
                bool[] marker = Get1stTable(GetScoreTable());
                for(int index = 0; index < marker.Length; ++index)
                {
                    m_arrAnimalPlayer[index].SetRank(marker[index]);
                }
            }
        }

        private int[] GetScoreTable()
        {
            int[] scores = new int[m_arrAnimalPlayer.Length];
            for(int index = 0; index < m_arrAnimalPlayer.Length; ++index)
            {
                scores[index] = m_arrAnimalPlayer[index].GetScore();
            }
            return scores;
        }

        /// <summary>
        /// Marks every index holding the top score, so ties are all marked: scores {3, 7, 7} give
        /// max 7 and marks {false, true, true}.
        /// </summary>
        private bool[] Get1stTable(int[] _iArrScore)
        {
            int iMaxValue = GetMaxValue(_iArrScore);
            bool[] marker = new bool[_iArrScore.Length];
            for (int index = 0; index < _iArrScore.Length; ++index)
            {
                marker[index] = (_iArrScore[index] == iMaxValue);
            }
            return marker;
        }

        /// <summary>
        /// Starts from 0, so the result is never below 0. It reads as many scores as there are
        /// players.
        /// </summary>
        private int GetMaxValue(int[] _iArrScore)
        {
            int iMax = 0;
            for (int index = 0; index < m_arrAnimalPlayer.Length; ++index)
            {
                if (_iArrScore[index] > iMax)
                {
                    iMax = _iArrScore[index];
                }
            }
            return iMax;
        }

        /// <summary>
        /// A true report adds a sleeper, checks whether every player is in final sleep and plays
        /// the sleeping sound. A false report removes a sleeper and stops the sound once the count
        /// reaches 0.
        /// </summary>
        private void OnAnimalSleep(bool _bIsSleep)
        {
            if(_bIsSleep)
            {
                m_iNowSleepCount++;
                if(IsAllAnimalSleep())
                {
                    for (int index = 0; index < m_arrAnimalPlayer.Length; index++)
                    {
                        // 停止傻瓜的時間
                        m_arrAnimalPlayer[index].StopCountDown();
                    }
                }
                BonusSoundManager._instance.PlayAnimalSleeping();
            }
            else
            {
                m_iNowSleepCount--;
                if (m_iNowSleepCount <= 0)
                {
                    BonusSoundManager._instance.StopAnimalSleeping();
                }
            }
        }

        private bool IsAllAnimalSleep ()
        {
            for (int index = 0; index < m_arrAnimalPlayer.Length; ++index)
            {
                if (m_arrAnimalPlayer[index].IsFinalSleep() == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only the report that brings the count to 0 stops every player's action and forwards to
        /// the registered callback, if any.
        /// </summary>
        private void OnPlayEnd()
        {
            --m_iPlayingCount;
            if (m_iPlayingCount <= 0)
            {
                this.StopAllAction();
                if (m_onPlayEnd != null)
                {
                    m_onPlayEnd();
                }
            }
        }

        private void StopAllAction ()
        {
            for (int index = 0; index < m_arrAnimalPlayer.Length; ++index)
            {
                m_arrAnimalPlayer[index].StopAction();
            }
        }
    }
}
