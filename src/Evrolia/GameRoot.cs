using UnityEngine;
using Public;
using Lobby;

namespace Evrolia
{
    /// <summary>
    /// Root of the game: sends the bet, turns the spin result (packet 20) into a NewGameData,
    /// stops the reels on it, frames its winning cells, adds its score and hands the bonus rounds
    /// to BonusGame, which adds theirs step by step. The tutorial
    /// (GameDemoTeach) presses spin through OnClickSpin and feeds its own packet 20.
    /// </summary>
    public class GameRoot : GameInstance
    {
        public enum enuGameStatus
        {
            NO_ACTION,
            START,
            STOP,
            BONUS,
            OVER,
        }

        public enuGameStatus m_GameStatus = enuGameStatus.NO_ACTION;

        public CGameControlMgr m_GameControl;
        public SlotMgr m_Slot;
        public BonusGame m_BonusGame;

        public NewGameData m_GameData;

        private long m_iBet = 0;

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnClickSpin));
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));
            m_BonusGame.onBonusEnd = Over;
        }

        /// <summary>
        /// Layout after the type byte: a 2-byte machine number, a 2-byte
        /// icon count, one byte per icon, then the no-bonus rounds and the history tables.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.m_HistoricalInfo.init();
            m_GameStatus = enuGameStatus.NO_ACTION;
            m_GameData = null;

            ByteArray baData = new ByteArray(data);
            baData.position = 1;
            m_GameControl.machineNo = ByteArray.readInt(baData, 2);

            int iCount = ByteArray.readInt(baData, 2);
            int[] icons = new int[iCount];
            for (int i = 0; i < iCount; i++)
                icons[i] = baData.readUnsignedByte();
            m_Slot.Init(icons);

            m_GameControl.m_HistoricalInfo.SetNoBonusRounds_New(baData);
            m_GameControl.m_HistoricalInfo.SetHistoricalData_New(baData);
        }

        /// <summary>
        /// 20 is the spin result, 21 a refused bet, 184 the history answer.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    m_GameData = new NewGameData(data);
                    break;
                case 21:
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390));
                    if (!m_bIsDemo)
                        BasicInfo.Money += m_iBet;
                    m_GameControl.setBtnPlayEnabled(false);
                    m_GameControl.setBtnBetEnabled(false);
                    m_GameControl.setBtnExitEnabled(true);
                    break;
                case 184:
                    m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }

        public override void backToSelector()
        {
            m_GameStatus = enuGameStatus.NO_ACTION;
        }

        /// <summary>
        /// In the tutorial nothing is sent: GameDemoTeach is asked for its prepared result, which
        /// it hands to NetworkHandle.
        /// </summary>
        public void OnClickSpin()
        {
            if (m_GameStatus != enuGameStatus.NO_ACTION)
                return;

            m_iBet = m_GameControl.totalBetValue;
            m_GameData = null;

            if (!m_bIsDemo)
            {
                if (BasicInfo.Money < m_iBet)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                    return;
                }

                byte[] sendBuffer = new byte[] { 20, (byte)(m_iBet / 100) };
                ItemPanel.UseDockCard(ref sendBuffer);
                GameNetworkMgr.Current.Send(sendBuffer);
                BasicInfo.Money -= m_iBet;
            }

            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(false);
            m_GameControl.scoreValue = 0;
            m_BonusGame.m_GameAni.StopAni();
            m_BonusGame.m_FrameAni.CloseMask();

            m_Slot.Play();
            m_GameStatus = enuGameStatus.START;

            if (m_bIsDemo)
                FindObjectOfType<GameDemo.GameDemoTeach>().SpinToPlayGame();
        }

        void Update()
        {
            if (m_GameStatus == enuGameStatus.START)
            {
                if (m_GameData != null && m_Slot.m_enuStatus == SlotMgr.enuStatus.ROLL)
                {
                    m_Slot.SetTarget(m_GameData.m_MainRound.m_Icons, m_GameData.m_MainRound.m_ExtraBase);
                    m_Slot.Stop();
                    m_GameStatus = enuGameStatus.STOP;
                }
            }
            else if (m_GameStatus == enuGameStatus.STOP)
            {
                if (m_Slot.m_enuStatus != SlotMgr.enuStatus.NO_ACTION)
                    return;

                m_GameControl.scoreValue += m_GameData.m_MainRound.m_iScore;
                m_BonusGame.m_GameAni.setIconList(m_GameData.m_MainRound.m_Icons);
                m_BonusGame.m_GameAni.setAniPlay(m_GameData.m_MainRound.m_IsLines);
                m_BonusGame.m_FrameAni.SetFrameLoopAni(m_GameData.m_MainRound.m_IsLines);
                if (m_GameData.m_BonusList.Count > 0)
                {
                    m_BonusGame.SetBonus(m_GameData.m_BonusList, m_GameData.m_BonusIcons, m_GameControl.IsTurbo() ? 0 : 1);
                    m_GameStatus = enuGameStatus.BONUS;
                }
                else
                {
                    Over();
                }
            }
        }

        void Over()
        {
            m_GameStatus = enuGameStatus.OVER;
            m_GameControl.RunScoreAfterFlash();
        }

        void ScoreRunEnd()
        {
            if (m_GameStatus != enuGameStatus.OVER)
                return;

            m_GameStatus = enuGameStatus.NO_ACTION;
            if (!m_bIsDemo)
            {
                m_GameControl.m_HistoricalInfo.updateHistoricalData(m_GameData.m_BonusList.Count > 0, m_iBet, m_GameData.m_iTotalGameScore_Server, 1);
                BasicInfo.Money = m_GameData.m_iPlayerMoney_Server;
                GameNetworkMgr.Current.Send(new byte[] { 23 });
            }

            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);
            if (m_GameControl.IsAutoBet(true))
                OnClickSpin();
        }
    }
}
