/*
 * Connects this slot game to the GameInstance framework. Awake links the main game to the control
 * manager, and Start runs an offline game from an empty buffer when m_IsOfflineMode is set. A
 * server game instead starts in NewGameInitialData, and later packets go to the main game by their
 * first byte. The offline flag is copied to the control manager in Awake, before Start or any
 * packet can use it.
 */
using UnityEngine;
using Public;

namespace Game48
{
    public class Game48Root : GameInstance
    {
        public GameMain m_MainGame;
        public CGameControlMgr m_GameControl;

        
        public bool m_IsOfflineMode;

        /* singleton ex.Game48Root.GetInstance*/
        private static Game48Root m_Instance = null;
        /// <summary>
        /// Finds the scene's Game48Root on first access and caches it. If none exists it returns
        /// null and searches again on the next access.
        /// </summary>
        public static Game48Root GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType(typeof(Game48Root)) as Game48Root;
                    if (m_Instance != null)
                    {      
                        m_Instance = m_Instance as Game48Root;
                    }
                }
                return m_Instance;
            }
        }

        void Awake()
        {
            m_GameControl.offlineMode = m_IsOfflineMode;
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(this.m_MainGame.onRunScoreEnd));
        }

        void Start()
        {
            if (m_IsOfflineMode)
            {
                // Offline play has no packet to supply a machine number, so a fixed one is used.
                m_GameControl.reset();
                m_GameControl.machineNo = 987;
                m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                ByteArray tmpInitData = new ByteArray();
                initGame(tmpInitData);
            }
        }

        void initGame(ByteArray data )
        {              
            m_MainGame.InitMainGame(data, m_IsOfflineMode);
        }

        public override void gameInitialData(byte[] data)
        {
        }

        public override void NewGameInitialData(byte[] data)
        {

            ByteArray readData = new ByteArray(data);
            // Reading starts at offset 2, so the first two bytes of the packet are skipped.
            readData.position = 2;

            m_GameControl.reset();

            m_GameControl.machineNo = ByteArray.readInt(readData, 3);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
           
            // InitMainGame and the two historical-info setters all get the same reader, after the
            // machine number has been read, so keep this call order.
            initGame(readData);

            m_MainGame.m_GameControl.m_HistoricalInfo.SetNoBonusRounds_New(readData);
            m_MainGame.m_GameControl.m_HistoricalInfo.SetHistoricalData_New(readData);

        }

        override public void backToSelector()
        {
            m_MainGame.backToSelector();
        }

        override public void NetworkHandle(ref byte[] data)
        {
            // The first byte selects the event, and packets with any other event value are
            // ignored.
            switch ((eNetEvent)data[0])
            {
                case eNetEvent.GAME_DATA_START_03:
                    m_MainGame.RcvGameDataStart(data);
                    break;
                case eNetEvent.GET_POINT_BY_ADHOC_184:
                    m_MainGame.recvHistoricalData(ref data);
                    break;
            }
        }
    }
}
