using UnityEngine;
using Public;

namespace Valravik
{
    /// <summary>
    /// Root of the game: hands the seat data and the spin results to Game42MainGame, or, in the
    /// payout check (offline with m_bRxMoney), the spin results to CTestMoney.
    /// </summary>
    public class GameRoot : GameInstance
    {
        private static GameRoot m_Instance = null;

        public static GameRoot instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = FindObjectOfType(typeof(GameRoot)) as GameRoot;
                return m_Instance;
            }
        }

        public Game42MainGame m_MainGame;
        public CGameControlMgr m_GameControlMgr;

        /// <summary>
        /// Offline play that still takes its results from the server (the payout check).
        /// </summary>
        public bool m_bRxMoney = false;

        void Awake()
        {
            m_Instance = this;
            m_GameControlMgr.offlineMode = m_MainGame.OfflineMode;
        }

        void Start()
        {
            // The end of the win roll-off ends the round.
            m_GameControlMgr.onRunScoreEnd.Add(new EventDelegate(m_MainGame.onRunScoreEnd));
        }

        void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }

        public bool GetbRxMoney()
        {
            return m_bRxMoney;
        }

        /// <summary>
        /// Layout after the opcode: the 2-byte machine number, the 25 board cells and the bonus
        /// history, as Game42MainGame.InitMainGame reads them.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_GameControlMgr.reset();
            m_GameControlMgr.m_HistoricalInfo.init();
            m_GameControlMgr.machineNo = (data[1] << 8) | data[2];
            m_GameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            m_MainGame.InitMainGame(bt);
        }

        public override void backToSelector()
        {
            m_MainGame.Win2SoundStop();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    if (m_bRxMoney && m_MainGame.m_TestMoney != null)
                        m_MainGame.m_TestMoney.StartGame(data);
                    else
                        m_MainGame.startWithServerData(data);
                    break;
                case 184:
                    m_GameControlMgr.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }
    }
}
