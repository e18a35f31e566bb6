using UnityEngine;
using Public;

namespace Game29
{
    /// <summary>
    /// Root of the game, reached by every part through GameRoot.instance: it holds the control
    /// manager and the main game, reads the seat answer and hands spin results to the main game.
    /// </summary>
    public class GameRoot : GameInstance
    {
        public static GameRoot instance;

        public CGameControlMgr m_GameControlMgr;
        public MainGame m_MainGame;
        public BonusRounds m_BonusRounds;

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        /// <summary>
        /// Layout after the type byte: a 2-byte machine number, then the
        /// no-bonus rounds and the history tables, which also pick the background music.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            m_GameControlMgr.reset();
            m_GameControlMgr.m_HistoricalInfo.init();

            ByteArray baData = new ByteArray(data);
            baData.position = 1;
            m_GameControlMgr.machineNo = ByteArray.readInt(baData, 2);
            m_BonusRounds.recvUpdateHistory(baData);

            m_MainGame.m_enuStatus = MainGame.enuStatus.NO_ACTION;
            m_MainGame.ResetNormalGame();
        }

        /// <summary>
        /// 20 is the spin result, 21 a refused bet, 184 the history answer.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    m_MainGame.RecvResult(data);
                    break;
                case 21:
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390));
                    if (!m_MainGame.OfflineMode)
                        Lobby.BasicInfo.Money += m_MainGame.m_iTotalBet;
                    m_GameControlMgr.setBtnPlayEnabled(false);
                    m_GameControlMgr.setBtnBetEnabled(false);
                    m_GameControlMgr.setBtnExitEnabled(true);
                    break;
                case 184:
                    m_BonusRounds.SetNextDayHistoryData(ref data);
                    break;
            }
        }

        public override void backToSelector()
        {
            m_MainGame.m_enuStatus = MainGame.enuStatus.NO_ACTION;
            m_MainGame.ResetNormalGame();
        }
    }
}
