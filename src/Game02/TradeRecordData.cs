/*
 * One trade record: a record number and a time, then money, item id, amount and status byte for
 * the player and for the other trade player, plus a name and a UI serial number.
 */
using System;

namespace Game02
{
	public struct TradeRecordData
	{
		public long m_RecNo;
		public DateTime m_TradeTime;
		public int m_PlayerMoney;
		public int m_PlayerItemID;
		public int m_PlayerItemAmount;
		public byte m_PlayerStatus;
		public int m_TradePlayerMoney;
		public int m_TradePlayerItemID;
		public int m_TradePlayerItemAmount;
		public byte m_TradePlayerStatus;
		public string m_TradePlayerName;
		public int m_UITradeSerialNo;
	}
} // namespace Game02
