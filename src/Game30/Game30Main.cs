using System.Collections.Generic;
using Lobby;
using Public;
using UnityEngine;

namespace Game30
{
    /// <summary>
    /// Root of the ball game: sends the bet, keeps each round of the result (packet 20) in a
    /// Packet, puts a round's board into the BallData cells, shows its lines through LineShower and
    /// its win through WinScore between the round, burst and game-over banners of Message, then
    /// runs the whole win.
    /// Seat answer (11): [1] command, [2] machine number; the rest is not read.
    /// Play sends [1] 20, [1] the bet / 100 (and the item card in use, as ItemPanel adds it).
    /// Result packet (command 20): [1] command, [4] balance, [4] win, [1] round count, then per
    /// round the 6x6 board row by row, [1] a cell (high nibble colour, low nibble remaining), and
    /// [1] line count, per line [1] position (as LineShower.Show takes it), [1] start cell,
    /// [1] length (3 to 6), [1] colour, [4] score.
    /// </summary>
    public class Game30Main : GameInstance
    {
        public CGameControlMgr m_GameControl;
        public LineShower m_LineShower;
        public WinScore m_WinScore;
        public Message m_Message;
        public UIWidget m_MessageWidget;
        /// <summary>The 36 cells of the board, row by row.</summary>
        public BallData[] m_Balls;
        public int m_iScoreCenterLine = 640;
        public int m_iScoreElevation = -250;

        public long m_lServerMoney;
        public long m_lWinMoney;
        /// <summary>
        /// Per round: its number as m_iId; colour and remaining of each cell, the line count,
        /// then position, start, length, colour and score of each line.
        /// </summary>
        public List<Packet> m_Rounds = new List<Packet>();
        public List<Line> m_Lines = new List<Line>();
        private int m_iRound;
        private bool m_bPlaying;

        void Start()
        {
            m_LineShower.initLineShower();
            m_WinScore.initWinScore(m_iScoreCenterLine, m_iScoreElevation);
            m_Message.initMessage(m_MessageWidget);
            m_Message.MessageOK = OnMessageOK;
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
        }

        void Update()
        {
            m_Message.Tick();
            m_WinScore.Tick();
        }

        public void OnBtnPlayClick()
        {
            if (m_bPlaying)
                return;
            m_bPlaying = true;
            m_LineShower.Hide();
            byte[] sendBuffer = new byte[] { 20, (byte)(m_GameControl.totalBetValue / 100) };
            ItemPanel.UseDockCard(ref sendBuffer);
            GameNetworkMgr.Current.Send(sendBuffer);
            BasicInfo.Money -= m_GameControl.totalBetValue;
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] != 20)
                return;
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_lServerMoney = bt.readLong(4);
            m_lWinMoney = bt.readLong(4);
            m_Rounds.Clear();
            for (int round = 1, count = bt.readUnsignedByte(); round <= count; round++)
            {
                Packet packet = new Packet();
                packet.m_iId = round;
                for (int i = 0; i < 36; i++)
                {
                    int cell = bt.readUnsignedByte();
                    packet.aValue.Add(cell >> 4);
                    packet.aValue.Add(cell & 0x0F);
                }
                int lines = bt.readUnsignedByte();
                packet.aValue.Add(lines);
                for (int i = 0; i < lines; i++)
                {
                    for (int j = 0; j < 4; j++)
                        packet.aValue.Add(bt.readUnsignedByte());
                    packet.aValue.Add(bt.readInt(4));
                }
                m_Rounds.Add(packet);
            }
            m_iRound = -1;
            NextRound();
        }

        /// <summary>
        /// The next round's board and banner; after the last round the game-over banner.
        /// </summary>
        private void NextRound()
        {
            if (++m_iRound >= m_Rounds.Count)
            {
                m_Message.Show(2, 0);
                return;
            }
            Packet packet = m_Rounds[m_iRound];
            for (int i = 0; i < 36; i++)
                m_Balls[i].initBallData(packet.aValue[i * 2], packet.aValue[i * 2 + 1]);
            m_Message.Show(4, packet.m_iId);
            m_Message.Show(1, packet.m_iId);
        }

        /// <summary>
        /// The round's lines with their win and the burst banner; a round without lines goes on.
        /// </summary>
        private void ShowLines()
        {
            Packet packet = m_Rounds[m_iRound];
            foreach (Line old in m_Lines)
                Destroy(old);
            m_Lines.Clear();
            m_LineShower.Hide();
            long win = 0;
            int count = packet.aValue[72];
            for (int i = 0, at = 73; i < count; i++, at += 5)
            {
                Line line = m_LineShower.gameObject.AddComponent<Line>();
                line.initLine(packet.aValue[at], packet.aValue[at + 1], packet.aValue[at + 2], packet.aValue[at + 3], packet.aValue[at + 4]);
                m_LineShower.Show(line.m_iLinePos, line.m_iStartPos, line.m_iAmount);
                m_Lines.Add(line);
                win += line.m_iScore;
            }
            if (count == 0)
            {
                NextRound();
                return;
            }
            m_WinScore.Show(win);
            m_Message.Show(3, count);
            m_Message.Show(0, count);
        }

        /// <summary>
        /// A finished banner: after the round banner its lines, after the burst the next round,
        /// after game over the win is run.
        /// </summary>
        private void OnMessageOK(int type)
        {
            if (type == 1)
                ShowLines();
            else if (type == 0)
                NextRound();
            else
            {
                m_GameControl.scoreValue = m_lWinMoney;
                m_GameControl.RunScoreAfterFlash();
                m_bPlaying = false;
            }
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = data[1] << 8 | data[2];
            m_bPlaying = false;
        }

        public override void backToSelector()
        {
            m_bPlaying = false;
            m_LineShower.Hide();
            m_WinScore.Hide();
            m_Message.Hide();
        }
    }
}
