/*
 * Drives one status panel: a score in two number displays, a satiety percent or a countdown
 * sharing one area, a player marker and a champion marker. SetSatiety and SetCountDown each show
 * their own head and hide the other, so the last one called decides which is visible. Init must
 * run before the other calls so the number tables are ready, and ResetView hides the heads and
 * zeroes every number.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class StatusView : MonoBehaviour
    {
        [SerializeField]
        GameObject m_playerView;
        [SerializeField]
        GameObject m_satietyHead;
        [SerializeField]
        GameObject m_countDownHead;
        [SerializeField]
        GameObject m_first1stView;

        [SerializeField]
        NumTable m_numScore;
        [SerializeField]
        NumTable m_num1stScore;
        [SerializeField]
        NumTable m_numSatiety;
        [SerializeField]
        NumTable m_numCountDown;

        [SerializeField]
        SliderControl m_satietySlider;
        [SerializeField]
        SliderControl m_countDownSlider;

        public void Init()
        {
            m_numScore.Init();
            m_num1stScore.Init();
            m_numSatiety.Init();
            m_numCountDown.Init();
        }

        public void ResetView()
        {
            m_satietyHead.SetActive(false);
            m_countDownHead.SetActive(false);
            m_first1stView.SetActive(false);
            m_numScore.SetShowValue(0);
            m_num1stScore.SetShowValue(0);
            m_numSatiety.SetShowValue(0);
            m_numCountDown.SetShowValue(0);
        }

        public void SetScore(int _iScore)
        {
            m_numScore.SetShowValue(_iScore);
            // The same score goes to the normal and the first-place display; SetRank decides
            // whether the latter is visible.
            m_num1stScore.SetShowValue(_iScore);
        }

        public void SetSatiety(int _iPercent)
        {
            // Values above 100 clamp to 100, negatives pass through; the slider takes a fraction,
            // so 75 gives 0.75.
            int iSatietyPercent = _iPercent > 100 ? 100 : _iPercent;
            m_satietyHead.SetActive(true);
            m_countDownHead.SetActive(false);
            m_numSatiety.SetShowValue(iSatietyPercent);
            m_satietySlider.SetValue(iSatietyPercent/100f);
        }

        public void SetCountDown(int _iCount)
        {
            // The count shown is one higher than given and the slider is scaled over 10: _iCount 4
            // shows 5 and sets 0.5, _iCount 9 fills it.
            int iCount = _iCount + 1;
            m_countDownHead.SetActive(true);
            m_satietyHead.SetActive(false);
            m_numCountDown.SetShowValue(iCount);
            m_countDownSlider.SetValue(iCount / 10f);
        }

        public void SetPlayer(bool _bIsPlayer)
        {
            m_playerView.SetActive(_bIsPlayer);
        }

        public void SetRank(bool _bIsChampion)
        {
            m_first1stView.SetActive(_bIsChampion);
        }
    }
}
