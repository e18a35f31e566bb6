using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game03
{
    /// <summary>
    /// Root of the fruit machine: plays the spins of a result code one after the other on the nine
    /// reels and holds the line-stop flags the reels read.
    /// Result packet (command 20): [1] command, [8] balance, [8] win, then the rest of the packet
    /// is the result code as ASCII text, in MissionObj's format. History (184) is ignored.
    /// </summary>
    public class Game03Center : GameInstance
    {
        private static Game03Center m_Instance;

        public static Game03Center GetInstance
        {
            get { return m_Instance; }
        }

        public CGameControlMgr m_GameControl;
        public FruitMachine m_FruitMachine;
        public HoldTipAni[] m_HoldTipAnis = new HoldTipAni[3];

        public bool m_bStopLine1Click;
        public bool m_bStopLine2Click;
        public bool m_bStopLine3Click;
        public bool m_bStopAllClick;

        public long m_lServerMoney;
        public long m_lWinMoney;
        public string m_sResultCode = "";

        public MissionObj m_NowMission = new MissionObj();
        private Queue<MissionObj> m_Missions = new Queue<MissionObj>();

        private void Awake()
        {
            m_Instance = this;
        }

        private void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
        }

        private void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }

        public void testSpin(string code)
        {
            m_Missions = new Queue<MissionObj>(MissionObj.Parse(code));
            playNextMission();
        }

        private void playNextMission()
        {
            if (m_Missions.Count == 0)
            {
                m_GameControl.RunScoreAfterFlash();
                return;
            }
            m_NowMission = m_Missions.Dequeue();
            m_bStopLine1Click = m_bStopLine2Click = m_bStopLine3Click = m_bStopAllClick = false;
            if (m_NowMission.m_RunType == MissionObj.RUN_TYPE.X_RANDOM7)
            {
                m_FruitMachine.SetBar7Start(m_NowMission.m_Icons);
            }
            else if (m_NowMission.m_RunType == MissionObj.RUN_TYPE.W_RANDOMBAR)
            {
                m_FruitMachine.SetBarBarStart(m_NowMission.m_Icons);
            }
            else
            {
                m_FruitMachine.SetBarCommonStart();
                m_FruitMachine.SetBarCommonResult(m_NowMission.m_Icons);
            }
            for (int i = 0; i < m_HoldTipAnis.Length; i++)
                m_HoldTipAnis[i].play();
        }

        public void onAllSltoBarStoped()
        {
            if (m_NowMission.m_nScore > 0)
                m_GameControl.AddScore(m_NowMission.m_nScore);
            playNextMission();
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = data[1] << 8 | data[2];
            m_Missions.Clear();
            m_FruitMachine.Reset();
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
            playNextMission();
        }

        public void RecvResult(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_lServerMoney = bt.readLong(8);
            m_lWinMoney = bt.readLong(8);
            m_sResultCode = bt.readString(0, System.Text.Encoding.ASCII);
            m_Missions = new Queue<MissionObj>(MissionObj.Parse(m_sResultCode));
        }

        public override void backToSelector()
        {
            m_Missions.Clear();
            m_FruitMachine.Reset();
        }
    }
}
