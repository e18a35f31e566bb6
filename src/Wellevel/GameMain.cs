using Public;
using UnityEngine;

namespace Wellevel
{
    /// <summary>
    /// Root of the slot, reached through GetInstance: takes a result packet (20) into GameData,
    /// rolls each board of it (the base board, then the free boards), shows its lines and score
    /// and pays the total at the end.
    /// </summary>
    public class GameMain : GameInstance
    {
        private static GameMain m_Instance;

        public static GameMain GetInstance
        {
            get { return m_Instance; }
        }

        public CGameControlMgr m_GameControl;
        public SlotMgr m_SlotMgr;
        public SoundMgr m_SoundMgr;
        public GameData m_GameData;
        public ScoreMgr m_ScoreMgr;

        private int m_iGameRound;

        /// <summary>1 while the base board plays, 2 and up for the free boards.</summary>
        public int GetGameRound
        {
            get { return m_iGameRound; }
        }

        void Awake()
        {
            m_Instance = this;
        }

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
            m_SlotMgr.m_EffectMgr.EffectInit();
            m_SlotMgr.m_EffectMgr.m_EffectEnd = onSlotActionOver;
            m_ScoreMgr.ScoreInit();
        }

        void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = data[1] << 8 | data[2];
            m_iGameRound = 0;
            m_SlotMgr.m_EffectMgr.ResetEffect();
            // The normal game's music, as the family's other roots start it on the seat answer.
            m_SoundMgr.PlayMusic(0, 0, true);
        }

        /// <summary>
        /// The Play button: asks the server for a result (packet 20) and takes the bet off the
        /// money.
        /// </summary>
        public void OnBtnPlayClick()
        {
            byte[] sendBuffer = new byte[] { 20 };
            Lobby.ItemPanel.UseDockCard(ref sendBuffer);
            GameNetworkMgr.Current.Send(sendBuffer);
            Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] == 20)
                RcvGameDataStart(data);
        }

        public override void backToSelector()
        {
            m_iGameRound = 0;
            m_SlotMgr.m_EffectMgr.ResetEffect();
            m_SoundMgr.StopMusic(0, false);
            m_SoundMgr.StopMusic(1, false);
        }

        public void RcvGameDataStart(byte[] data)
        {
            m_GameData.ReceiveAllGameData(data, m_GameControl.totalBetValue);
            m_iGameRound = 1;
            m_SlotMgr.RollOut();
        }

        public void SetSlotIconToExpect()
        {
            m_SlotMgr.RollIn(m_GameData.GetRoundData(m_iGameRound));
        }

        public void IntoFG_AnimEnd()
        {
            m_SlotMgr.m_EffectMgr.StartFG_NewRound(m_iGameRound);
        }

        /// <summary>
        /// Steps of a round reported by the animations: the rolled-in board shows its lines, then
        /// its score; a free game is started or the next board rolled; after the last board the
        /// round is paid.
        /// </summary>
        public void onSlotActionOver(string state)
        {
            int round = m_iGameRound;
            switch (state)
            {
                case "RollIn":
                    if (m_GameData.GetRoundWinLines(round).Count > 0)
                        m_SlotMgr.m_EffectMgr.ShowWinLine(m_GameData.GetRoundWinLines(round));
                    else
                        onSlotActionOver("LineAnimEnd");
                    break;
                case "LineAnimEnd":
                    if (m_GameData.GetRoundScore(round) > 0)
                        m_ScoreMgr.ShowScore(m_GameData.GetRoundScore(round), m_GameControl.totalBetValue, NextRound);
                    else
                        NextRound();
                    break;
                case "RoundAnimEnd":
                    m_SlotMgr.RollOut();
                    break;
                case "GameOverAnimEnd":
                    m_iGameRound = 0;
                    m_GameControl.AddScore(m_GameData.GetGameScore_Client());
                    m_GameControl.RunScoreAfterFlash();
                    break;
            }
        }

        private void NextRound()
        {
            bool free = m_GameData.GetRoundHasFG(m_iGameRound);
            if (m_iGameRound < m_GameData.GetRoundCount())
            {
                m_iGameRound++;
                if (free)
                    m_SlotMgr.m_EffectMgr.StartIntoFG();
                else
                    m_SlotMgr.m_EffectMgr.StartFG_NewRound(m_iGameRound);
                return;
            }
            if (m_iGameRound > 1)
            {
                m_SlotMgr.m_EffectMgr.StartBackToNG(true);
                return;
            }
            onSlotActionOver("GameOverAnimEnd");
        }
    }
}
