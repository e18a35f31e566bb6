using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game28
{
    /// <summary>
    /// Root of the LED/disc game: sets up the LEDs (their idle show running), disc, win lines and
    /// bonus animation once and ticks them every frame; a result's lamps blink and its lines show
    /// while the disc turns, and once the disc's burst has ended the win is run.
    /// Seat answer (11): [1] command, [2] machine number; the rest is not read.
    /// Result packet (command 20): [1] command, [8] balance, [8] win, [1] x16 strip lamp colours,
    /// [1] x4 corner lamp colours (0-4 as in Led.Show), [1] line count, then per line [1] colour
    /// and [1] position (0-9, as in LineShower.Show). History (184) is ignored.
    /// </summary>
    public class Game28Main : GameInstance
    {
        public CGameControlMgr m_GameControl;
        public Led m_Led;
        public Disc m_Disc;
        public LineShower m_LineShower;
        public BonusGame m_BonusGame;
        public long m_lServerMoney;
        public long m_lWinMoney;
        public int[] m_aryStripColor = new int[16];
        public int[] m_aryArcColor = new int[4];
        public List<int[]> m_aryLines = new List<int[]>();
        private bool m_bPlaying;

        /// <summary>
        /// The win lines are set up when the scene loads: the seat answer (gameInitialData) hides
        /// them while the game may still wait behind the machine selector, before its Start.
        /// </summary>
        private void Awake()
        {
            m_LineShower.initLineShower();
        }

        private void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
            m_LineShower.m_root = this;
            m_Led.initLed();
            m_Led.Mode1();
            m_Disc.initDisc();
            m_BonusGame.initBonusGame();
        }

        private void Update()
        {
            m_Led.tick();
            m_Disc.tick();
            m_BonusGame.tick();
            // The disc's burst runs 30 ticks: then the round's win is run.
            if (m_bPlaying && m_Disc.GetCount() > 30)
            {
                m_bPlaying = false;
                m_GameControl.scoreValue = m_lWinMoney;
                m_GameControl.RunScoreAfterFlash();
            }
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = (data[1] << 8) | data[2];
            m_bPlaying = false;
            m_LineShower.Hide();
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
            m_Disc.StartDisc();
            m_bPlaying = true;
            m_Led.Mode3();
            for (int i = 0; i < 16; i++)
                m_Led.Show(1, m_aryStripColor[i], i);
            for (int i = 0; i < 4; i++)
                m_Led.Show(2, m_aryArcColor[i], i);
            m_LineShower.Hide();
            foreach (int[] line in m_aryLines)
                m_LineShower.Show(line[0], line[1]);
        }

        public void RecvResult(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_lServerMoney = bt.readLong(8);
            m_lWinMoney = bt.readLong(8);
            for (int i = 0; i < 16; i++)
                m_aryStripColor[i] = bt.readUnsignedByte();
            for (int i = 0; i < 4; i++)
                m_aryArcColor[i] = bt.readUnsignedByte();
            m_aryLines = new List<int[]>();
            int count = bt.readUnsignedByte();
            for (int i = 0; i < count; i++)
                m_aryLines.Add(new int[] { bt.readUnsignedByte(), bt.readUnsignedByte() });
        }

        public override void backToSelector()
        {
            m_bPlaying = false;
            m_LineShower.Hide();
            m_BonusGame.Hide();
        }
    }
}
