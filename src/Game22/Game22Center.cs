using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game22
{
    /// <summary>
    /// Root of the cube slot, reached through GetInstance: holds the control manager its parts read
    /// and starts the scene's opening when it enters the game.
    /// Result packet (command 20): [1] command, [8] balance, [8] win, [1] x25 cube icons (the
    /// targets CubesMgr.SetUnitTarget takes), [1] won-line count, [1] per won line. History (184)
    /// is ignored.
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
            m_CubesMgr.SetUnitTarget(m_aryGrid);
            m_CubesMgr.SetBoomLine(m_listBoomLine);
            m_CubesMgr.StartSlot();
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
