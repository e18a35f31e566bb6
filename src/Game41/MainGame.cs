using UnityEngine;

namespace Game41
{
    /// <summary>
    /// Plays one bet on the board: each round of MainGameData is dropped in, its winning groups are
    /// paid and lifted out, the refills drop for the next round, and when no group is left the
    /// bonus tiles (if any) lead into the bonus game.
    /// </summary>
    public class MainGame : MonoBehaviour
    {
        public GameCenter m_GameCenter;
        public TriangleMgr m_TriangleMgr;
        public ShowScoreMgr m_ShowScoreMgr;
        public BonusGame m_BonusGame;

        private int m_iRoundIndex = -1;
        private bool m_bWaitScore = false;
        private bool m_bBonusDone = false;

        void Start()
        {
            m_TriangleMgr.m_StartSetTrianglesData += SetTrianglesData;
            m_TriangleMgr.m_StartLine += StartLine;
            m_TriangleMgr.m_CheckBonusIcons += CheckBonusIcons;
            m_BonusGame.m_BonusGameOver += BonusGameOver;
        }

        public void SetMainGameStart()
        {
            m_iRoundIndex = -1;
            m_bWaitScore = false;
            m_bBonusDone = false;
            m_TriangleMgr.SetTrianglesStart();
        }

        private MainGameData.MainGameRoundData CurrentRound
        {
            get { return m_GameCenter.m_MainGameData._RoundDataList[m_iRoundIndex]; }
        }

        private void SetTrianglesData()
        {
            if (m_iRoundIndex < m_GameCenter.m_MainGameData._RoundDataList.Count - 1)
            {
                m_iRoundIndex++;
            }
            m_TriangleMgr.SetTrianglesSetData(CurrentRound._TriangleData);
        }

        private void StartLine()
        {
            if (CurrentRound._GroupDataList.Count > 0)
            {
                long money = 0;
                for (int i = 0; i < CurrentRound._GroupDataList.Count; i++)
                {
                    money += CurrentRound._GroupDataList[i]._Money;
                    m_TriangleMgr.SetTrianglesLine(CurrentRound._GroupDataList[i]._DataList, true);
                }
                m_ShowScoreMgr.SetShowScore(money, ShowScoreMgr.enuShowType.SCORE);
                m_bWaitScore = true;
            }
            else if (m_GameCenter.m_MainGameData._BonusGameData != null)
            {
                m_TriangleMgr.SetTrianglesBonus();
            }
            else
            {
                SetMainGameIdle();
            }
        }

        private void CheckBonusIcons()
        {
            m_ShowScoreMgr.SetShowScore(0, ShowScoreMgr.enuShowType.BONUS);
        }

        void Update()
        {
            if (m_bWaitScore && m_ShowScoreMgr.ShowScoreOver())
            {
                m_bWaitScore = false;
                m_TriangleMgr.SetTrianglesGroup(CurrentRound._GroupDataList);
            }
        }

        /// <summary>
        /// Ends the board part: the tiles go back to their light state, then the bonus game runs
        /// once if this bet has one, else the round is settled.
        /// </summary>
        public void SetMainGameIdle()
        {
            m_TriangleMgr.SetTrianglesIdle();
            if (m_GameCenter.m_MainGameData._BonusGameData != null && !m_bBonusDone)
            {
                m_bBonusDone = true;
                m_BonusGame.gameObject.SetActive(true);
                m_BonusGame.SetBonusGameInit(m_GameCenter.m_GameControl.IsAutoBet(false));
            }
            else
            {
                m_GameCenter.SetRoundOver();
            }
        }

        private void BonusGameOver()
        {
            m_BonusGame.gameObject.SetActive(false);
            m_GameCenter.SetRoundOver();
        }
    }
}
