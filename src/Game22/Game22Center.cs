using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game22
{
    /// <summary>
    /// Root of the cube slot, reached through GetInstance: holds the control manager its parts read
    /// and starts the scene's opening when it enters the game.
    /// Seat answer (11): [1] command, [2] machine number; the rest is not read.
    /// Result packet (command 20): [1] command, [8] balance, [8] win, [1] x25 cube icons (the
    /// targets CubesMgr.SetUnitTarget takes), [1] won-line count, [1] per won line: a row of
    /// CubesMgr, 0-3 the outer rows of four (slots 4r to 4r+3), 4 the inner ring and the centre
    /// (16-24). History (184) is ignored.
    /// The top panel bursts onto the icons and the slot turns; once the cubes are ready the won
    /// lines explode (coming back with the same icons) and are covered; when they are ready again
    /// the win is run.
    /// </summary>
    public class Game22Center : GameInstance
    {
        private static Game22Center m_Instance;

        public static Game22Center GetInstance
        {
            get { return m_Instance; }
        }

        public CGameControlMgr m_GameControl;
        public SceneMgr m_SceneMgr;
        public CubesMgr m_CubesMgr;
        public long m_lServerMoney;
        public long m_lWinMoney;
        public int[] m_aryGrid = new int[25];
        public List<int> m_listBoomLine = new List<int>();
        private bool m_bExploded;

        void Awake()
        {
            m_Instance = this;
        }

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
        }

        void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = (data[1] << 8) | data[2];
            m_SceneMgr.ResetValue();
            m_SceneMgr.StartGameInit();
        }

        /// <summary>
        /// The opening animation has ended: the player may spin.
        /// </summary>
        public void InitAnimOver()
        {
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnBetEnabled(true);
        }

        /// <summary>
        /// The Play button: asks the server for a result (packet 20) and takes the bet off the
        /// money.
        /// </summary>
        public void OnBtnPlayClick()
        {
            byte[] sendBuffer = new byte[] { 20 };
            Lobby.ItemPanel.UseDockCard(ref sendBuffer);
            GameNetworkMgr.Current.Send(sendBuffer);
            Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] != 20)
                return;
            RecvResult(data);
            m_bExploded = false;
            m_CubesMgr.m_CallBack = OnCubesState;
            m_CubesMgr.SetUnitTarget(m_aryGrid);
            m_CubesMgr.SetBoomLine(m_listBoomLine);
            m_CubesMgr.StartTopPanelBoom(m_aryGrid);
        }

        /// <summary>
        /// The cubes are ready: after the slot the won lines explode, after their cover (or with
        /// none) the round's win is run.
        /// </summary>
        private void OnCubesState(string state)
        {
            if (state != "NG_ReadyToBoom")
                return;
            if (!m_bExploded && m_listBoomLine.Count > 0)
            {
                m_bExploded = true;
                bool[] explored = new bool[25];
                foreach (int line in m_listBoomLine)
                {
                    for (int i = line * 4; i < (line < 4 ? line * 4 + 4 : 25); i++)
                        explored[i] = true;
                }
                m_CubesMgr.SetExploredMap(explored);
                m_CubesMgr.SetUnitNext(m_aryGrid);
                m_CubesMgr.StartExplore();
                return;
            }
            m_GameControl.scoreValue = m_lWinMoney;
            m_GameControl.RunScoreAfterFlash();
        }

        public void RecvResult(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_lServerMoney = bt.readLong(8);
            m_lWinMoney = bt.readLong(8);
            m_aryGrid = new int[25];
            for (int i = 0; i < 25; i++)
                m_aryGrid[i] = bt.readUnsignedByte();
            m_listBoomLine = new List<int>();
            int count = bt.readUnsignedByte();
            for (int i = 0; i < count; i++)
                m_listBoomLine.Add(bt.readUnsignedByte());
        }

        public override void backToSelector()
        {
            m_SceneMgr.ResetValue();
        }
    }
}
