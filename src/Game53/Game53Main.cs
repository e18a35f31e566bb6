using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game53
{
    /// <summary>
    /// Root of the cat card game: holds the card table, the background and the bonus wilds, and
    /// puts them back to their start when a seat is entered or left.
    /// Seat answer (11): [1] command, [2] machine number; the rest is not read.
    /// Result packet (command 20): [1] command, [8] balance, [8] win, [1] card count, then per card
    /// [1] card id, [1] colour, [1] enuCardType, [1] enuCardState, [1] special (non-zero). The
    /// cards are shown one after the other: each once CardMgr has dealt the last one and its show
    /// has ended; after the last the win is run. History (184) is ignored.
    /// </summary>
    public class Game53Main : GameInstance
    {
        public CGameControlMgr m_GameControl;
        public CardMgr m_CardMgr;
        public BGMgr m_BGMgr;
        public BonusWildMgr m_BonusWildMgr;
        public long m_lServerMoney;
        public long m_lWinMoney;
        public Queue<int[]> m_Cards = new Queue<int[]>();
        private bool m_bPlaying;
        private bool m_bDealing;

        private void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
        }

        private void Update()
        {
            if (!m_bPlaying || m_bDealing)
                return;
            // CardMgr takes a card only from NoAction or Idle (NoAction stays when it drew none).
            if (m_CardMgr.m_enuStatus != CardMgr.enuStatus.Idle && m_CardMgr.m_enuStatus != CardMgr.enuStatus.NoAction)
                return;
            if (m_Cards.Count > 0)
            {
                ShowNextCard();
                return;
            }
            m_bPlaying = false;
            m_GameControl.scoreValue = m_lWinMoney;
            m_GameControl.RunScoreAfterFlash();
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = (data[1] << 8) | data[2];
            ResetTable();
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
            m_CardMgr.OnShowCardFinish = OnCardDealt;
            m_bPlaying = true;
        }

        public void RecvResult(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_lServerMoney = bt.readLong(8);
            m_lWinMoney = bt.readLong(8);
            m_Cards.Clear();
            int count = bt.readUnsignedByte();
            for (int i = 0; i < count; i++)
                m_Cards.Enqueue(new int[] { bt.readUnsignedByte(), bt.readUnsignedByte(), bt.readUnsignedByte(), bt.readUnsignedByte(), bt.readUnsignedByte() });
        }

        private void ShowNextCard()
        {
            int[] card = m_Cards.Dequeue();
            m_bDealing = true;
            m_CardMgr.Show(card[0], card[1], (enuCardType)card[2], (enuCardState)card[3], card[4] != 0);
        }

        /// <summary>
        /// CardMgr has dealt the card (or drawn none for it).
        /// </summary>
        private void OnCardDealt()
        {
            m_bDealing = false;
        }

        public override void backToSelector()
        {
            ResetTable();
        }

        private void ResetTable()
        {
            m_Cards.Clear();
            m_bPlaying = false;
            m_bDealing = false;
            m_CardMgr.Reset();
            m_CardMgr.InitCloseCard();
            m_BonusWildMgr.Stop();
            m_BGMgr.SetBG(false);
        }
    }
}
