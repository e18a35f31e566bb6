using UnityEngine;
using System.Collections.Generic;
using Public;

namespace Game49
{
    /// <summary>
    /// Root of the game: takes the seat data and the spin results, works out the grid win with
    /// CMissionList and starts the stone bonus from the server's rows. Drives the bonus every frame.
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

        public bool _OfflineMode = false;
        public CGameControlMgr m_GameControl;
        public CBonusGame m_BonusGame;

        [HideInInspector]
        public CMissionList m_MissionList = new CMissionList();
        /// <summary>
        /// The stone rows of the last bonus: four stone codes and, when they are all one colour,
        /// a fifth entry with the gold-egg percentage.
        /// </summary>
        [HideInInspector]
        public List<List<int>> m_BonusData = new List<List<int>>();
        [HideInInspector]
        public List<List<int>> m_FreeData = new List<List<int>>();
        [HideInInspector]
        public long m_iServerMoney;
        [HideInInspector]
        public long m_iGameWinMoney;

        void Awake()
        {
            m_Instance = this;
            m_GameControl.offlineMode = _OfflineMode;
        }

        void Start()
        {
            m_BonusGame.init(_OfflineMode);
        }

        void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }

        void Update()
        {
            m_BonusGame.tick();
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.m_HistoricalInfo.init();
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_GameControl.machineNo = bt.readInt(2);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            m_BonusGame.gameObject.SetActive(false);
        }

        public override void backToSelector()
        {
            SoundManager.GetInstance.StopSonud_BGFadeOut();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    RecvGameData(data, m_GameControl.totalBetValue);
                    if (m_MissionList.m_bBonus && m_BonusData.Count > 0)
                    {
                        m_BonusGame.gameObject.SetActive(true);
                        m_BonusGame.setBonus(m_GameControl.totalBetValue);
                        m_BonusGame.RxStart(m_BonusData);
                    }
                    break;
                case 184:
                    m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }

        /// <summary>
        /// Layout after the opcode: the 4-byte balance, the 4-byte game win and the 28 grid bytes
        /// (37 bytes). When the grid gives free spins, 28-byte free grids follow; when it gives
        /// the bonus, the stone rows follow: four codes each, and a fifth byte when all four have
        /// one colour (tens digit).
        /// </summary>
        public void RecvGameData(byte[] data, long bet)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_iServerMoney = bt.readInt(4);
            m_iGameWinMoney = bt.readInt(4);
            List<int> grid = new List<int>();
            for (int i = 0; i < 28; i++)
                grid.Add(bt.readUnsignedByte());
            m_MissionList = new CMissionList();
            m_MissionList.setGridIndex(grid, bet, false, null);
            m_FreeData.Clear();
            m_BonusData.Clear();
            if (m_MissionList.m_bFree)
            {
                int count = (bt.Count - bt.position) / 28;
                for (int k = 0; k < count; k++)
                {
                    List<int> free = new List<int>();
                    for (int i = 0; i < 28; i++)
                        free.Add(bt.readUnsignedByte());
                    m_FreeData.Add(free);
                }
            }
            if (m_MissionList.m_bBonus)
            {
                while (bt.Count - bt.position >= 4)
                {
                    List<int> row = new List<int>();
                    for (int i = 0; i < 4; i++)
                        row.Add(bt.readUnsignedByte());
                    if (row[0] / 10 == row[1] / 10 && row[1] / 10 == row[2] / 10 && row[2] / 10 == row[3] / 10 && bt.position < bt.Count)
                        row.Add(bt.readUnsignedByte());
                    m_BonusData.Add(row);
                }
            }
        }
    }
}
