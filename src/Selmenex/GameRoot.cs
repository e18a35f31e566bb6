using UnityEngine;
using System.Collections.Generic;
using Public;

namespace Selmenex
{
    /// <summary>
    /// Root of the game (a mixed game on service 899): hands the seat data and the spin results
    /// to Game80Main and tells the server when a round's show has ended.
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
        /// Offline play: Game80Main deals its own boards from CDeck and nothing is sent.
        /// </summary>
        public bool _bTestMode = false;
        public CGameControlMgr m_GameControl;
        public Game80Main m_game;

        /// <summary>
        /// 1 while playing for gold, 2 for silver; picks the balance read from a spin result.
        /// </summary>
        [HideInInspector]
        public int m_coinMode = 1;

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
            m_GameControl.offlineMode = _bTestMode;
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

        public override void gameInitialData(byte[] data)
        {
        }

        /// <summary>
        /// Answer 111, as the other mixed games read it: the coin type byte, the 4-byte machine
        /// number, then the saved board as Game80Main.RxInGame reads it (a 2-byte size and that
        /// many cells).
        /// </summary>
        public override void NewGameInitialData(byte[] data)
        {
            m_coinMode = MachineSelector.isSilverMode ? 2 : 1;
            ByteArray bt = new ByteArray(data);
            bt.position = 2;
            int machineNo = ByteArray.readInt(bt, 4);
            m_game.rxInitGame();
            m_game.RxInGame(bt);
            m_GameControl.machineNo = machineNo;
            m_GameControl.m_HistoricalInfo.init();
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
        }

        public override void backToSelector()
        {
            CSoundManager.GetInstance.StopSound_BG();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    sData = string.Join(",", data);
                    m_game.RxData(data);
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

        /// <summary>
        /// Logs a board or data list in offline play.
        /// </summary>
        public void printLog(List<int> ary, string title)
        {
            if (_bTestMode)
                Debug.Log(title + string.Join(",", ary));
        }
    }
}
