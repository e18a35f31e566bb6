using UnityEngine;

namespace Game27
{
	/// <summary>
	/// The table view of the dice game: holds the round state, the chip values and the totals shown, and turns the
	/// table's server messages into the bet area, the dealer, the count-down and the result and player lists.
	/// Bet records on the wire are a count byte, then per record the area byte and a two-byte amount (big-endian),
	/// as BetArea reads them; names are UTF-16 to the end of the message.
	/// </summary>
	public class Game27Main : MonoBehaviour
	{
		public enum State
		{
			Bet = 0,
			Open = 1,
			Result = 2
		}
		public enum ChipStyle
		{
			Chip100,
			Chip500,
			Chip1000,
			Chip5000,
			Chip10000,
			Chip50000,
			ChipCnt
		}

		public Game27 m_Root;
		public BetArea m_BetArea;
		public Dealer m_Dealer;
		public CountDown m_CountDown;
		public Message m_Message;
		public PlayerList m_PlayerList;
		public ResultList m_ResultList;
		public UILabel m_txtTableNo;
		public UILabel m_txtSelfTotalBet;
		public UILabel m_txtTotalBet;
		public UILabel m_txtSelfTotalWin;
		public UIButton m_btnContinue;
		public UIButton m_btnConfirm;
		public UIButton m_btnCancel;
		public LightAndShadeAni m_aniBtnConfirm;

		public int[] m_nChipValue = new int[(int)ChipStyle.ChipCnt] { 100, 500, 1000, 5000, 10000, 50000 };
		public byte m_nState = (byte)State.Result;
		[HideInInspector]
		public bool bExitGame;

		private int m_nTableNo;
		private int[] m_nSi = new int[3];
		private int m_nWinScore;

		public void init()
		{
			m_BetArea.init(this);
			m_Dealer.init(this);
			m_CountDown.init();
			m_PlayerList.init();
			m_ResultList.init();
			m_Message.hideAll();
		}

		public void setTableNo(int tableNo)
		{
			m_nTableNo = tableNo;
			if (m_txtTableNo != null)
				m_txtTableNo.text = (tableNo + 1).ToString();
		}

		/// <summary>
		/// Seat answer 11: state byte, count-down byte, the totals already bet on the table as bet records, then a
		/// history count byte and three dice per past round.
		/// </summary>
		public void enterGame(byte[] data)
		{
			ByteArray ba = new ByteArray(data);
			ba.position = 1;
			resetRound();
			m_PlayerList.removeAll();
			m_ResultList.removeAll();
			m_nState = ba.readUnsignedByte();
			int time = ba.readUnsignedByte();
			int recordCnt = ba.readUnsignedByte();
			for (int i = 0; i < recordCnt; ++i)
			{
				int area = ba.readUnsignedByte();
				int money = ba.readInt(2);
				if (area < 50)
					m_BetArea.initBetChip(area, money);
			}
			m_BetArea.UpdateOtherMoney();
			int historyCnt = ba.readUnsignedByte();
			for (int i = 0; i < historyCnt; ++i)
			{
				int si1 = ba.readUnsignedByte();
				int si2 = ba.readUnsignedByte();
				int si3 = ba.readUnsignedByte();
				m_ResultList.add(si1, si2, si3, si1 + si2 + si3, getResultType(si1, si2, si3));
			}
			if (m_nState == (byte)State.Bet)
			{
				m_CountDown.setNumber(time);
				m_Message.show(2, 1);
			}
			else
			{
				m_Message.show(2, 3);
			}
			setButtonState();
		}

		/// <summary>2 for a triple, 1 for big (11 and up), 0 for small.</summary>
		public static int getResultType(int si1, int si2, int si3)
		{
			if (si1 == si2 && si1 == si3)
				return 2;
			return (si1 + si2 + si3 >= 11) ? 1 : 0;
		}

		private void resetRound()
		{
			m_BetArea.reset();
			m_Dealer.reset();
			m_Message.stopFlick();
			m_Message.hideAll();
			m_nWinScore = 0;
			setSelfTotalBet(0);
			setTotalBet(0);
			setSelfTotalWin(0);
		}

		public void setSelfTotalBet(int value)
		{
			if (m_txtSelfTotalBet != null)
				m_txtSelfTotalBet.text = value.ToString();
			setButtonState();
		}

		public void setTotalBet(long value)
		{
			if (m_txtTotalBet != null)
				m_txtTotalBet.text = value.ToString();
		}

		public void setSelfTotalWin(int value)
		{
			if (m_txtSelfTotalWin != null)
				m_txtSelfTotalWin.text = value.ToString();
		}

		/// <summary>
		/// Buttons work only while bets are open and not yet confirmed; continue needs nothing bet yet.
		/// </summary>
		public void setButtonState()
		{
			bool canBet = m_nState == (byte)State.Bet && !m_BetArea.isConfirmBet();
			bool hasBet = m_BetArea.getSelfTotalBet() > 0;
			if (m_btnConfirm != null)
				m_btnConfirm.isEnabled = canBet && hasBet;
			if (m_btnCancel != null)
				m_btnCancel.isEnabled = canBet && hasBet;
			if (m_btnContinue != null)
				m_btnContinue.isEnabled = canBet && !hasBet;
			m_BetArea.m_MyBetArea.setCanSelectChip(canBet);
			setBtnConfirmAni();
		}

		public void setBtnConfirmAni()
		{
			if (m_aniBtnConfirm == null)
				return;
			if (m_nState == (byte)State.Bet && !m_BetArea.isConfirmBet() && m_BetArea.getSelfTotalBet() > 0 && !m_BetArea.m_MyBetArea.isOpen())
				m_aniBtnConfirm.play();
			else
				m_aniBtnConfirm.stop();
		}

		public void onContinueClick()
		{
			m_Root.playSound("button");
			m_BetArea.onContinueClick();
		}

		public void onCancelClick()
		{
			m_Root.playSound("button");
			m_BetArea.onCancelClick();
		}

		/// <summary>Sends the own bets as bet records under id 22; the table answers 33 or 23.</summary>
		public void onConfirmClick()
		{
			if (m_nState != (byte)State.Bet || m_BetArea.isConfirmBet())
				return;
			m_Root.playSound("button");
			ByteArray ba = new ByteArray();
			ba.writeByte(22);
			int cnt = 0;
			for (int i = 0; i < 50; ++i)
			{
				if (m_BetArea.m_nSelfBets[i] > 0)
					++cnt;
			}
			ba.writeByte(cnt);
			for (int i = 0; i < 50; ++i)
			{
				if (m_BetArea.m_nSelfBets[i] > 0)
				{
					ba.writeByte(i);
					ba.writeI(m_BetArea.m_nSelfBets[i], 2);
				}
			}
			m_BetArea.onConfirmClick();
			m_Root.SendMsg(ba.ToArray());
		}

		public bool recvOtherPlayerBet(ref byte[] data)
		{
			m_BetArea.recvShowBetChip(new ByteArray(data), 1);
			return true;
		}

		public bool recvBetSuccess(ref byte[] data)
		{
			m_BetArea.recvConfirmSelfBet(new ByteArray(data), 1);
			m_BetArea.setRecordBet();
			m_Message.show(2, 2);
			setButtonState();
			return true;
		}

		public bool recvBetFail(ref byte[] data)
		{
			m_BetArea.betFail();
			setButtonState();
			return true;
		}

		/// <summary>Seconds left for betting; the first count of a round opens it.</summary>
		public bool recvCountDown(ref byte[] data)
		{
			if (m_nState != (byte)State.Bet)
			{
				resetRound();
				m_nState = (byte)State.Bet;
				m_Message.show(2, 1);
				setButtonState();
			}
			m_CountDown.setNumber(data[1]);
			return true;
		}

		/// <summary>Bets close; unconfirmed stakes are dropped.</summary>
		public bool recvReadyOpen(ref byte[] data)
		{
			m_nState = (byte)State.Open;
			m_CountDown.hide();
			m_BetArea.m_MyBetArea.openBetArea(0);
			if (!m_BetArea.isConfirmBet())
			{
				m_BetArea.onCancelClick();
				m_BetArea.clearRecordBet();
			}
			m_Message.hideAll();
			m_Message.show(2, 5);
			setButtonState();
			return true;
		}

		/// <summary>
		/// Result 28: three dice, the own win (four bytes), then a count byte and per record an area byte and its
		/// extra multiplier byte. The win areas are computed at once; the dealer shows them after its roll.
		/// </summary>
		public bool recvResult(ref byte[] data)
		{
			ByteArray ba = new ByteArray(data);
			ba.position = 1;
			m_nSi[0] = ba.readUnsignedByte();
			m_nSi[1] = ba.readUnsignedByte();
			m_nSi[2] = ba.readUnsignedByte();
			m_nWinScore = ba.readInt(4);
			int addCnt = ba.readUnsignedByte();
			for (int i = 0; i < addCnt; ++i)
			{
				int area = ba.readUnsignedByte();
				int add = ba.readUnsignedByte();
				if (area < 50)
					m_BetArea.setAddWin(area, add);
			}
			m_nState = (byte)State.Result;
			m_BetArea.calculateWinItem(m_nSi[0], m_nSi[1], m_nSi[2], m_nWinScore);
			m_Dealer.show();
			m_Dealer.setResult(m_nSi[0], m_nSi[1], m_nSi[2]);
			return true;
		}

		/// <summary>Called by the dealer when the dice are shown.</summary>
		public void playSiOver()
		{
			int sum = m_nSi[0] + m_nSi[1] + m_nSi[2];
			int type = getResultType(m_nSi[0], m_nSi[1], m_nSi[2]);
			m_Message.hideAll();
			m_Message.show(1, type == 2 ? 18 : sum);
			m_ResultList.add(m_nSi[0], m_nSi[1], m_nSi[2], sum, type);
			m_BetArea.showWinItem();
			m_BetArea.playWinFlyChip();
			m_BetArea.m_BalanceResult.show();
		}

		public bool recvPlayerInTable(ref byte[] data)
		{
			m_PlayerList.add(System.Text.Encoding.Unicode.GetString(ByteUtil.arrayCopyOf(data, 1, data.Length - 1)));
			return true;
		}

		public bool recvPlayerOutTable(ref byte[] data)
		{
			m_PlayerList.remove(System.Text.Encoding.Unicode.GetString(ByteUtil.arrayCopyOf(data, 1, data.Length - 1)));
			return true;
		}
	}
}
