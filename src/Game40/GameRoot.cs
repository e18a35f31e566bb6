using UnityEngine;
using System.Collections.Generic;
using Public;

namespace Game40
{
    /// <summary>
    /// Root of the game: holds the parts every other script reaches through m_Instance, receives
    /// the seat data and the spin results, and hands them to NormalGame.
    /// </summary>
    public class GameRoot : GameInstance
    {
        public static GameRoot m_Instance = null;

        /// <summary>
        /// Offline mode: NormalGame feeds fake initial data and no packets are sent.
        /// </summary>
        public static bool TestMode = false;

        public CGameControlMgr m_GameControl;
        public NormalGame m_NormalGame;
        public SlotBar[] m_SlotBar;
        public WinDisplay m_WinDisplay;
        public LED m_LED;
        public NumberShow m_ScoreShow;
        public JP m_Jp;
        public Triangle m_Triangle;
        public BonusGame m_BonusGame;
        public BonusCenter m_BonusCenter;
        public BonusEffect m_BonusEffect;
        public BonusFire m_BonusFire;
        public BonusMessage m_BonusMessage;
        public BonusRound m_BonusRound;
        public UILabel m_textJPScore;
        public UILabel[] m_listBonusRounds;
        public UIWidget[] MainBG;
        public UIWidget[] BonusBG;

        [HideInInspector]
        public GameData m_GameData = new GameData();
        [HideInInspector]
        public long m_iTotalWin = 0;
        /// <summary>
        /// Set when a spin result has been parsed; NormalGame clears it once the reels take it.
        /// </summary>
        [HideInInspector]
        public bool m_bIsRcvGameData = false;
        /// <summary>
        /// Set by a spin in test mode; the next frame makes a result with no win.
        /// </summary>
        [HideInInspector]
        public bool RcvTestData = false;

        void Awake()
        {
            m_Instance = this;
        }

        void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(m_NormalGame.OnClickSpin));
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(m_NormalGame.WashScoreFinish));
        }

        void Update()
        {
            if (RcvTestData)
            {
                RcvTestData = false;
                m_GameData.SetNoWin(m_GameControl.totalBetValue);
                m_bIsRcvGameData = true;
            }
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.m_HistoricalInfo.init();
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            m_NormalGame.InitGame(data);
        }

        public override void backToSelector()
        {
            SoundMgr.m_Instance.StopMusic(0);
        }

        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 21:
                    m_GameData.RecvGameData(data, m_GameControl.totalBetValue);
                    m_bIsRcvGameData = true;
                    break;
                case 184:
                    m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }
    }
}
