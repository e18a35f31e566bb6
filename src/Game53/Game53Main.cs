using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game53
{
    /// <summary>
    /// Root of the cat card game: holds the card table, the background and the bonus wilds, and
    /// puts them back to their start when a seat is entered or left.
    /// Result packet (command 20): [1] command, [8] balance, [8] win, [1] card count, then per card
    /// [1] card id, [1] colour, [1] enuCardType, [1] enuCardState, [1] special (non-zero). The
    /// cards are shown one after the other, each when CardMgr reports the last one finished.
    /// History (184) is ignored.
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

        private void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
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
            m_CardMgr.OnShowCardFinish = ShowNextCard;
            ShowNextCard();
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
            if (m_Cards.Count == 0)
                return;
            int[] card = m_Cards.Dequeue();
            m_CardMgr.Show(card[0], card[1], (enuCardType)card[2], (enuCardState)card[3], card[4] != 0);
        }

        public override void backToSelector()
        {
            ResetTable();
        }

        private void ResetTable()
        {
            m_Cards.Clear();
            m_CardMgr.Reset();
            m_BonusWildMgr.Stop();
            m_BGMgr.SetBG(false);
        }
    }
}
