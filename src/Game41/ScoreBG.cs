/*
 * Relays three triggers for the score, result and bonus stages to any subscribed handlers.
 * ShowScoreMgr subscribes its SetScore, SetResult and SetBonus here in its Start. Each SetShow
 * method checks for null first, so calling one with no handler attached does nothing.
 */
using UnityEngine;

namespace Game41
{
    public class ScoreBG : MonoBehaviour
    {
        public delegate void ShowScoreStart();
        public event ShowScoreStart m_ShowScoreStart;
        public delegate void ShowResultStart();
        public event ShowResultStart m_ShowResultStart;
        public delegate void ShowBonusStart();
        public event ShowBonusStart m_ShowBonusStart;

        public void SetShowScore()
        {
            if (m_ShowScoreStart != null)
            {
                m_ShowScoreStart();
            }
        }

        public void SetShowResult()
        {
            if (m_ShowResultStart != null)
            {
                m_ShowResultStart();
            }
        }

        public void SetShowBonus()
        {
            if (m_ShowBonusStart != null)
            {
                m_ShowBonusStart();
            }
        }
    }
}
