using UnityEngine;
using Public;
using Lobby;

namespace Game41
{
    /// <summary>
    /// The game's root: takes the seat answer (the opening board), sends the bet, turns the bet
    /// answer into MainGameData for the board and the bonus game, and settles the round.
    /// </summary>
    public class GameCenter : GameInstance
    {
        public CGameControlMgr m_GameControl;
        public MainGame m_MainGame;
        public TriangleMgr m_TriangleMgr;

        public MainGameData m_MainGameData;
        public bool m_bIsRecvBetReturn = false;
        public byte[] m_IniTriangleData = new byte[25];

        private long m_iBet;
        private bool m_bIsPlaying = false;
        private bool m_bBoardInit = false;

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnClickPlay));
        }

        /// <summary>
        /// Seat answer: the type byte, a 2-byte machine number, then one
        /// colour byte per tile for the opening board.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_GameControl.machineNo = ByteArray.readInt(bt, 2);
            for (int i = 0; i < m_IniTriangleData.Length; i++)
            {
                m_IniTriangleData[i] = (byte)bt.readUnsignedByte();
            }
            m_MainGameData = null;
            m_bIsPlaying = false;
            m_bBoardInit = true;
        }

        /// <summary>
        /// 20 is the bet answer, 21 a refused bet.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    m_MainGameData = new MainGameData(data, m_iBet);
                    m_bIsRecvBetReturn = true;
                    break;
                case 21:
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390));
                    if (!m_bIsDemo)
                        BasicInfo.Money += m_iBet;
                    m_GameControl.setBtnPlayEnabled(false);
                    m_GameControl.setBtnBetEnabled(false);
                    m_GameControl.setBtnExitEnabled(true);
                    break;
            }
        }

        public override void backToSelector()
        {
            m_bIsPlaying = false;
            m_bIsRecvBetReturn = false;
        }

        void Update()
        {
            // The tiles are made in TriangleMgr.Start, so the opening rise waits for the first
            // frame after the seat answer.
            if (m_bBoardInit)
            {
                m_bBoardInit = false;
                m_TriangleMgr.SwitchStatus(TriangleMgr.enuStatus.INIT);
            }
        }

        public void OnClickPlay()
        {
            if (m_bIsPlaying)
                return;

            m_iBet = m_GameControl.totalBetValue;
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

            m_bIsPlaying = true;
            m_bIsRecvBetReturn = false;
            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(false);
            m_GameControl.scoreValue = 0;
            m_MainGame.SetMainGameStart();
        }

        /// <summary>
        /// Called by MainGame once the board (and the bonus game, if any) has finished.
        /// </summary>
        public void SetRoundOver()
        {
            m_bIsPlaying = false;
            if (!m_bIsDemo && m_MainGameData != null)
            {
                BasicInfo.Money = m_MainGameData.FinalPlayerMoney_Server;
            }
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);
            if (m_GameControl.IsAutoBet(true))
                OnClickPlay();
        }
    }
}
