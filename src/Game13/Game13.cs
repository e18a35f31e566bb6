/*
 * Bridges the game's network traffic to the Game13Main scene controller. On Awake, outside test
 * mode, it creates a Game13Server for game number 13 and maps each incoming protocol code to a
 * handler. Each handler decodes its payload from the stream and forwards the values to Game13Main.
 * Outgoing requests go through the static SendMessage, which uses the singleton set in Awake. The
 * back-button flag m_bIsBackClick is shared with Game13Main, which refuses Play once it is set and
 * clears it in initial.
 */
using UnityEngine;
using System.IO;
using Lobby;


namespace Game13
{
    public class Game13 : MonoBehaviour 
    {
        //=========================
        // static var
        //------Constant------
        static int GAME_NO = 0;

        public static int ON_GAME_RESTART;
        public static int ON_BET_CLICK;
        public static int ON_BET_FAIL;
        public static int ON_START_RUN;
        public static int ON_NO_WIN;
        public static int ON_GET_MONEY;
        public static int ON_GET_CARD;
        //------Constant------
        //=========================

        static Game13 m_Instance = null;
        static public Game13 GetInstance
        {
            get
            {
                // Falls back to a scene search only until Awake has stored this instance;
                // OnDestroy clears it again.
                if(m_Instance == null)
                {
                    m_Instance = FindObjectOfType(typeof(Game13)) as Game13;
                }
                return m_Instance;
            }
        }
        // singleton object
        //--------------------
        // testing var
        public bool m_bTestMode;

        static public bool bTestMode
        {
            get
            {
                // Reads the stored instance directly rather than GetInstance, so it reports false
                // before Awake and after OnDestroy.
                if(m_Instance != null) return m_Instance.m_bTestMode;
                return false;
            }
        }
        //--------------------
        // networking var
        public Game13Server m_Server;
        //--------------------
        // start initial

        public GameObject m_GameGO;

        //--------------------
        // back event
        public bool m_bIsBackClick;

        void Awake()
        {
            // singleton object init
            m_Instance = this;
            // The server must exist before RegisterHanlde, which registers every handler on it; in
            // test mode neither the server nor m_GameGO is set.
            if (!m_bTestMode)
            {
                // 本地開發 新增服務
                m_Server = new Game13Server(13);

                //註冊封包處理
                RegisterHanlde();
                m_GameGO = transform.Find("GameRoot").gameObject;
            }
        }

        void Start()
        {
            if(!m_bTestMode)
            {
                if(XMain.instance.lobby != null) 
                    if(XMain.instance.lobby.basicInfo != null)
                    XMain.instance.lobby.basicInfo.addBackEvent(gameObject, OnBackClick);
            }
        }

        static public void SendMessage(byte[] tByte)
        {
            // Quietly drops the message when no instance exists; Game13Main calls this only
            // outside test mode, where m_Server has been created.
            if(m_Instance == null) return;
             m_Instance.m_Server.Transmit(tByte);
        }

        //--------------------
        // singleton object
        public void RegisterHanlde()
        {
            // A code registered twice keeps only the later handler, since RegisterHandle replaces
            // existing entries.
            m_Server.RegisterHandle(0, handleOnGameRestart);
            m_Server.RegisterHandle(1, handleOnBetClick);
            m_Server.RegisterHandle(10, handleOnBetFail);
            m_Server.RegisterHandle(2, handleOnStartRun);
            m_Server.RegisterHandle(30, handleOnNoWin);
            m_Server.RegisterHandle(31, handleOnGetMoney);
            m_Server.RegisterHandle(32, handleOnGetCard);
        }

        void OnDestroy()
        {
            // Undoes the Mute done by handleOnGameRestart.
            MusicPlayer.Unmute();
            // 除掉singleton object
            m_Instance = null;
        }

        //handle server message
        bool handleOnGameRestart(MemoryStream netinput)
        {
            MusicPlayer.Mute();
            Game13Main.GetInstance.initial();

            // The payload is a 4-byte big-endian amount, read after initial has reset the board.
            int nMoney = readInt(netinput, 4);
            Game13Main.GetInstance.setFeedback(nMoney);

            return true;
        }

        bool handleOnBetClick(MemoryStream netinput)
        {
            // The first byte counts bet units of 100, so a byte of 3 gives a total bet of 300; the
            // full payload is 1 + 7 + 4 = 12 bytes.
            int nTotalBet = netinput.ReadByte() * 100;

            
            int[] nGiftType = new int[7];
            for (int i = 0; i < 7; i++)
            {
                nGiftType[i] = netinput.ReadByte();
            }
            int nFeedback = readInt(netinput, 4);

            Game13Main.GetInstance.recvFromServerBet(nTotalBet, nGiftType, nFeedback);
            return true;
        }

        bool handleOnBetFail(MemoryStream netinput)
        {
            // A refused bet re-enables the Bet component that onBetClick disabled while waiting;
            // it checks the Play component's enabled flag, not isEnabled.
            if (Game13Main.GetInstance.m_btnPlay.enabled)
            {
                Game13Main.GetInstance.m_btnBet.enabled = true;
            }
            return true;
        }
        bool handleOnStartRun(MemoryStream netinput)
        {
            int[] missions = new int[9];
            for (int i = 0; i < missions.Length; i++)
            {
                missions[i] = netinput.ReadByte();
            }

            Game13Main.GetInstance.startRun(missions);
            
            return true;
        }

        bool handleOnNoWin(MemoryStream netinput)
        {
            Game13Main.GetInstance.recvFromServerIsBingo(Game13Main.eBingoType.eNoWin, 0);
            return true;
        }

        bool handleOnGetMoney(MemoryStream netinput)
        {
            int line = netinput.ReadByte();
            int nMoney = readInt(netinput, 4);
            // The lobby balance is overwritten with the server's absolute amount; line is later
            // used as an index into Game13Main.m_nGiftType, which holds seven entries.
            if(!bTestMode) Lobby.BasicInfo.Money = nMoney;
            Game13Main.GetInstance.recvFromServerIsBingo(Game13Main.eBingoType.eGetMoney, line);
            return true;
        }

        bool handleOnGetCard(MemoryStream netinput)
        {
            int line = netinput.ReadByte();
            Game13Main.GetInstance.recvFromServerIsBingo(Game13Main.eBingoType.eGetCard, line);
            return true;
        }

        void OnReturnLobby(GameObject GO)
        {
            Debug.Log("OnReturnLobby");
            // 回大廳
            bool bRet = XMain.instance.LoadSceneWithLoading("Lobby");
        }

        void exitThisGame()
        {
			// Removes the service under the same id the Game13Server constructor added it with
			// (CastGameService + 13).
			XMain.instance.removeService(NetworkManager.CastGameService + 13);
        }

        public void AddBackEvent()
        {
            if(!bTestMode)
            {
                if(XMain.instance.lobby != null) 
                    if(XMain.instance.lobby.basicInfo != null)
                        XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, OnBackClick);
            }
        }
    
        void OnBackClick()
        {
            // Set before leaving so a Play click arriving meanwhile is ignored by onPlayClick.
            m_bIsBackClick = true;
            exitThisGame();
        }

        int readInt(MemoryStream ms, int count)
        {
            int iTmp = 0;
            for (; count > 0; count--)
            {
                // Big-endian: bytes 00 00 08 84 give (8 << 8) + 132 = 2180.
                iTmp = iTmp << 8;
                iTmp += ms.ReadByte();
            }
            return iTmp;
        }
    }
}
