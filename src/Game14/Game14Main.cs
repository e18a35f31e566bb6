using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game14
{
    /// <summary>
    /// The result of one round: every cell's point, the cells on won lines, the lines, and the
    /// jackpot type (0 none).
    /// </summary>
    public class CRoundData
    {
        public List<CPointData> m_listPoint = new List<CPointData>();
        public List<int> m_listAllLineIndex = new List<int>();
        public List<SLineData> m_listLineData = new List<SLineData>();
        public int m_iJPType;
    }

    /// <summary>
    /// Root of the 7x7 explode slot: holds the round the grid reads (_CurrentData), plays the
    /// sounds, and goes on when the grid reports its explosions, a jackpot or a bonus. Play runs
    /// the columns; the result stops them, the won lines play and explode, new points fade in,
    /// then the win is run into the money.
    /// Seat answer (11): [1] command, [2] machine number; the rest is not read (the grid starts on
    /// icon 0).
    /// Result packet (command 20): [1] command, [8] balance, [8] win, [1] x49 cell icons (8 and up
    /// are bonus forms, as in CPointData), [1] jackpot type (0 none), [1] line count, then per
    /// line [1] icon type, [4] score, [1] cell count and [1] per cell index. History (184) is
    /// ignored.
    /// </summary>
    public class Game14Main : GameInstance
    {
        public enum SoundFx
        {
            Run,
            Stop,
            Boom,
        }

        public CGameControlMgr m_GameControl;
        public CSlotMgr m_SlotMgr;
        public AudioClip[] m_arySound;

        private CRoundData m_CurrentData = new CRoundData();

        public CRoundData _CurrentData
        {
            get { return m_CurrentData; }
        }

        public long m_lServerMoney;
        public long m_lWinMoney;
        public bool m_bTurnJP;
        public bool m_bTurnBonus;
        private bool m_bPlaying;

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
            m_SlotMgr.m_Main = this;
            m_SlotMgr.OnFinish += OnSlotFinish;
        }

        /// <summary>
        /// The grid has stopped on the result, or new points have faded in after the explosions:
        /// the won lines play (their cells then explode), else the round's win is run.
        /// </summary>
        private void OnSlotFinish()
        {
            if (m_CurrentData.m_listAllLineIndex.Count > 0)
            {
                m_SlotMgr.PlayLine(m_CurrentData.m_listLineData);
                return;
            }
            RunWin();
        }

        /// <summary>
        /// The round is over: its win is shown in the score and run into the money, and Play may
        /// start the next round.
        /// </summary>
        private void RunWin()
        {
            m_GameControl.scoreValue = m_lWinMoney;
            m_GameControl.RunScoreAfterFlash();
            m_bPlaying = false;
        }

        public void PlaySound(SoundFx fx)
        {
            SoundPlayer.PlaySound(m_arySound[(int)fx], false);
        }

        /// <summary>
        /// The explosions are over: the emptied cells fade out and new points fade in.
        /// </summary>
        public void OnBoomEnd()
        {
            m_CurrentData.m_listAllLineIndex.Clear();
            m_SlotMgr.FadeOut();
        }

        /// <summary>
        /// The won lines led to a jackpot instead of explosions: the round ends with its win.
        /// </summary>
        public void OnTurnJP()
        {
            m_bTurnJP = true;
            RunWin();
        }

        public void OnTurnBonus()
        {
            m_bTurnBonus = true;
            m_SlotMgr._bBonus = true;
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = data[1] << 8 | data[2];
            m_bTurnJP = m_bTurnBonus = m_bPlaying = false;
            m_SlotMgr._bBonus = false;
            m_SlotMgr.ResetAllSlot();
            m_SlotMgr.InitEnterRoom(new List<int>(new int[49]));
        }

        /// <summary>
        /// The Play button: asks the server for a result (packet 20), takes the bet off the money
        /// and runs the columns until the result stops them.
        /// </summary>
        public void OnBtnPlayClick()
        {
            if (m_bPlaying)
                return;
            m_bPlaying = true;
            byte[] sendBuffer = new byte[] { 20 };
            Lobby.ItemPanel.UseDockCard(ref sendBuffer);
            GameNetworkMgr.Current.Send(sendBuffer);
            Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
            m_SlotMgr.PlayColRun();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] != 20)
                return;
            RecvResult(data);
            m_SlotMgr.SetStop();
        }

        public void RecvResult(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_lServerMoney = bt.readLong(8);
            m_lWinMoney = bt.readLong(8);
            m_CurrentData = new CRoundData();
            for (int i = 0; i < 49; i++)
            {
                int icon = bt.readUnsignedByte();
                m_CurrentData.m_listPoint.Add(new CPointData(icon, icon / 8));
            }
            m_CurrentData.m_iJPType = bt.readUnsignedByte();
            int lines = bt.readUnsignedByte();
            for (int i = 0; i < lines; i++)
            {
                SLineData line = new SLineData();
                line.iconType = bt.readUnsignedByte();
                line.iScore = bt.readInt(4);
                line.listIndex = new List<int>();
                int cells = bt.readUnsignedByte();
                for (int j = 0; j < cells; j++)
                {
                    int index = bt.readUnsignedByte();
                    line.listIndex.Add(index);
                    if (!m_CurrentData.m_listAllLineIndex.Contains(index))
                        m_CurrentData.m_listAllLineIndex.Add(index);
                }
                m_CurrentData.m_listLineData.Add(line);
            }
        }

        public override void backToSelector()
        {
            m_SlotMgr.ResetAllSlot();
            m_SlotMgr.ResetBonus();
        }
    }
}
