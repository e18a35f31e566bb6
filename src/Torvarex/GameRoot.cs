using UnityEngine;
using System.Collections.Generic;
using Public;

namespace Torvarex
{
    /// <summary>
    /// Root of the game: hands the seat data and the spin results to Game56Main and tells the
    /// server when a round's show has ended.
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

        /// <summary>
        /// Offline play: Game56Main deals its own grids from CDeck and nothing is sent.
        /// </summary>
        public bool m_bTestMode = false;
        public CGameControlMgr m_GameControl;
        public Game56Main m_game;

        /// <summary>
        /// The last spin packet as text, for the payout check's log.
        /// </summary>
        [HideInInspector]
        public string sData = string.Empty;

        public CHistoricalInfo m_HistoricalInfo
        {
            get { return m_GameControl.m_HistoricalInfo; }
        }

        void Awake()
        {
            m_Instance = this;
            m_GameControl.offlineMode = m_bTestMode;
        }

        void Start()
        {
            // The end of the win roll-off ends the round.
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(m_game.OnScoreEnd));
        }

        void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }

        /// <summary>
        /// Layout after the opcode: the 2-byte machine number and the 17 cells shown, packed as
        /// in a spin result (8 bytes of two cells, low nibble first, then cell 16 as a byte).
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            int machineNo = bt.readInt(2);
            List<int> icons = new List<int>();
            for (int i = 0; i < 8; i++)
            {
                int temp = bt.readUnsignedByte();
                icons.Add(temp & 0x0F);
                icons.Add((temp & 0xF0) >> 4);
            }
            icons.Add(bt.readUnsignedByte());
            m_game.RxInGame(icons);
            m_GameControl.machineNo = machineNo;
            m_GameControl.m_HistoricalInfo.init();
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
        }

        public override void backToSelector()
        {
            SoundManager.GetInstance.StopSound_BG();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    sData = string.Join(",", data);
                    m_game.rxData(new ByteArray(data));
                    break;
                case 184:
                    m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }

        /// <summary>
        /// Tells the server the round's show is over (23), as the payout check does after each round.
        /// </summary>
        public void rxGameEnd()
        {
            GameNetworkMgr.Current.Send(new byte[] { 23 });
        }
    }
}
