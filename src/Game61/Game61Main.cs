using Lobby;
using Public;
using UnityEngine;

namespace Game61
{
    /// <summary>
    /// Root of the dice-god slot: sends a spin, turns the result (packet 20) into the boards of
    /// CGameData, stops the reels on them, shows the lines and the win of the base game and of
    /// each free or super-wild game, plays the treasure bonus, and runs the server's total
    /// (onRunScoreEnd follows).
    /// </summary>
    public class Game61Main : GameInstance
    {
        public CGameControlMgr m_GameControl;
        public CBarMachine m_BarMachine;
        public CLineMgr m_LineMgr;
        public CScoreMgr m_ScoreMgr;
        public CSlotEffectMgr m_EffectMgr;
        public CTransMgr m_TransMgr;
        public BonusGame m_BonusGame;
        public GameObject m_goNormalGame;

        public CGameData m_GameData = new CGameData();

        private bool m_bPlaying;
        private int m_iSubGame;
        private NormalGameData m_CurData;

        /// <summary>
        /// The lines are set up when the scene loads: the seat answer (gameInitialData) idles them
        /// while the game may still wait behind the machine selector, before its Start.
        /// </summary>
        void Awake()
        {
            m_LineMgr.Init(this);
        }

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
            m_EffectMgr.m_Main = this;
            m_EffectMgr.Init();
            m_BarMachine.m_Main = this;
            m_ScoreMgr.OnFinish += OnScoreEnd;
            m_BonusGame.onBonusGameOver = OnBonusGameOver;
        }

        /// <summary>
        /// The spin button: starts the reels and asks the server for a result; in the demo the
        /// tutorial (GameDemoTeach) is asked for its prepared result, which it hands to
        /// NetworkHandle.
        /// </summary>
        public void OnBtnPlayClick()
        {
            if (m_bPlaying)
                return;
            m_bPlaying = true;
            m_LineMgr.Idle();
            m_BarMachine.Play();
            if (!m_bIsDemo)
            {
                byte[] sendBuffer = new byte[] { 20 };
                ItemPanel.UseDockCard(ref sendBuffer);
                GameNetworkMgr.Current.Send(sendBuffer);
                BasicInfo.Money -= m_GameControl.totalBetValue;
            }
            else
                FindObjectOfType<GameDemo.GameDemoTeach>().SpinToPlayGame();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] != 20)
                return;
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_GameData.InitGame(bt, (int)(m_GameControl.totalBetValue / 100), m_bIsDemo);
            m_iSubGame = -1;
            m_CurData = m_GameData.m_NormalData;
            m_BarMachine.SetResult(m_CurData, m_GameData.m_listWildIndex, m_GameControl.IsTurbo());
        }

        public void OnSlotStop()
        {
            if (m_CurData.IWinMoney > 0)
                m_LineMgr.Play(m_CurData);
            else
                OnLinePlayEnd();
        }

        public void OnLinePlayEnd()
        {
            if (m_CurData.IWinMoney > 0)
                m_ScoreMgr.PlayNumber(m_CurData.IWinMoney);
            else
                OnScoreEnd();
        }

        /// <summary>
        /// After a board's win: the next free game, then the next super-wild game, then the bonus;
        /// the round ends when none is left.
        /// </summary>
        private void OnScoreEnd()
        {
            m_iSubGame++;
            int free = m_GameData.m_listFreeGames.Count;
            if (m_iSubGame < free + m_GameData.m_listSWGames.Count)
            {
                if (m_iSubGame < free)
                {
                    m_CurData = m_GameData.m_listFreeGames[m_iSubGame];
                    m_BarMachine.SetGameMode(CGameData.enuGameType.Free);
                }
                else
                {
                    m_CurData = m_GameData.m_listSWGames[m_iSubGame - free];
                    m_BarMachine.SetGameMode(CGameData.enuGameType.SuperWild);
                }
                m_LineMgr.Idle();
                m_BarMachine.Play();
                m_BarMachine.SetResult(m_CurData, new System.Collections.Generic.List<int>(), m_GameControl.IsTurbo());
                return;
            }
            if (m_GameData.m_BonusData != null && m_iSubGame == free + m_GameData.m_listSWGames.Count)
            {
                m_BonusGame.Init(m_GameData.m_BonusData.m_listData, (int)m_GameControl.totalBetValue);
                m_BonusGame.Play();
                return;
            }
            EndRound();
        }

        private void OnBonusGameOver()
        {
            m_BonusGame.Reset();
            EndRound();
        }

        private void EndRound()
        {
            if (m_GameData.m_iServerWinMoney > 0)
                m_GameControl.AddScore(m_GameData.m_iServerWinMoney);
            m_GameControl.RunScoreAfterFlash();
            m_BarMachine.SetGameMode(CGameData.enuGameType.Normal);
            m_bPlaying = false;
        }

        /// <summary>A super-wild god threw a peach onto board index.</summary>
        public void OnThrowPeach(int index)
        {
            SuperWildData sw = m_CurData as SuperWildData;
            if (sw == null)
                return;
            foreach (SuperWildData.SSuperWild wild in sw.m_listSWs)
            {
                if (wild.God == index)
                    m_BarMachine.m_SubIcon.Play_SuperWild(wild);
            }
        }

        public void OnTransMid()
        {
            m_LineMgr.Idle();
        }

        public void OnTransEnd()
        {
            m_TransMgr.Play(CTransMgr.enuAniStep.Idle);
        }

        public void ResetNormal()
        {
            m_LineMgr.Idle();
            m_ScoreMgr.Reset();
            m_goNormalGame.SetActive(true);
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = data[1] << 8 | data[2];
            m_bPlaying = false;
            ResetNormal();
        }

        public override void backToSelector()
        {
            m_bPlaying = false;
            m_LineMgr.Idle();
        }
    }
}
