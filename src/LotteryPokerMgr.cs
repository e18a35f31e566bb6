/*
 * Turns incoming lottery-poker packets into calls on UILotteryPoker, and builds the two outgoing
 * requests. Incoming packets are dropped during the tutorial checks, and every packet reports true
 * whether or not its kind is handled. Both outgoing packets start with the bytes 0 and 171,
 * followed by the kind byte.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryPokerMgr : MonoBehaviour {
	#region Public Member
	public static int m_iReviveCardID = 50023;
	public int m_iTotalMoney;

	public UILotteryPoker m_UILotteryPoker;
	#endregion

	#region Function
	/// <summary>
	/// Data[2] picks the message kind; the payload starts at offset 3, and A.NetUtil.ReadInt reads a 4-byte
	/// int, hence the pos += 4 steps.
	/// </summary>
	public bool RcvLotteryPoker(ref byte[] Data)
	{
		// While either tutorial check holds, packets are ignored but still reported as handled.
		if (Utility.TeachMgr.isTeaching(-1) || Utility.TeachMgr.isTeach(5))
		{
			return true;
		}
		if (Data[2] == 0)
		{
			m_UILotteryPoker.ShowInitAni();
		}
		else if (Data[2] == 1)
		{
			int pos = 3;
			m_iTotalMoney = A.NetUtil.ReadInt(Data, pos);
			pos += 4;
			int TimeOutSec = A.NetUtil.ReadInt(Data, pos);
			pos += 4;
			// The count and each entry are single bytes, so a list holds at most 255 values of 0
			// to 255. With 2 entries, pos ends at 3 + 4 + 4 + 1 + 2 = 14.
			int Count = Data[pos++];
			int i = 0;
			List<int> m_List = new List<int>();
			for (i = 0; i < Count; i++)
			{
				m_List.Add(Data[pos++]);
			}
			m_UILotteryPoker.InitHistory(m_List, TimeOutSec);
		}
		else if (Data[2] == 2)
		{
			int pos = 3;
			int m_iTarget = Data[pos++];
			int m_iTime = A.NetUtil.ReadInt(Data, pos);
			pos += 4;
			// A target byte of 9 skips StartGame. The byte after the time is read as a flag.
			if (m_iTarget != 9)
				m_UILotteryPoker.StartGame(m_iTarget, m_iTime, Data[pos] != 0);
		}
		else if (Data[2] == 3)
		{
			int pos = 3;
			int m_iClock = Data[pos];
			m_UILotteryPoker.SetClock(m_iClock);
		}
		else if (Data[2] == 4)
		{
			int pos = 3;
			m_iTotalMoney = A.NetUtil.ReadInt(Data, pos);
			pos += 4;
			int Count = Data[pos++];
			int i = 0;
			List<int> m_List = new List<int>();
			for (i = 0; i < Count; i++)
			{
				m_List.Add(Data[pos++]);
			}
			m_UILotteryPoker.SetTargetCard(m_List);
		}
		else if (Data[2] == 5)
		{
			int pos = 3;
			int m_iTarget = Data[pos++];
			bool m_bIsReveal = Data[pos++] != 0;
			// Any nonzero target byte counts as success.
			m_UILotteryPoker.SetSuccess(m_iTarget != 0, m_bIsReveal);
		}
		else if (Data[2] == 6)
		{
			int pos = 3;
			int winUid = A.NetUtil.ReadInt(Data, pos);
			pos += 4;
			// The second int is read at offset 7, right after the winner id.
			int winMoney = A.NetUtil.ReadInt(Data, pos);
			m_UILotteryPoker.GameEnd(winUid, winMoney);
		}
		else if (Data[2] == 7)
		{
			int pos = 3;
			int m_iMoney = A.NetUtil.ReadInt(Data, pos);
			m_UILotteryPoker.WinMoney(m_iMoney);
		}
		else if (Data[2] == 8)
		{
			m_UILotteryPoker.Close();
		}
		else if (Data[2] == 10)
		{
			int pos = 3;
			int m_iTarget = Data[pos++];
			int m_iBet = A.NetUtil.ReadInt(Data, pos);
			pos += 4;
			// Target 9 returns the bet amount through GetBack; any other target goes to BetReturn,
			// and the bet value is not used there.
			if (m_iTarget == 9)
			{
				m_UILotteryPoker.GetBack(m_iBet);
			}
			else
			{
				m_UILotteryPoker.BetReturn(m_iTarget);
			}
		}
		else if (Data[2] == 12)
		{
			int pos = 3;
			// The value 9 closes the revive box; any other value is a flag, where nonzero means
			// the revive is free.
			if (Data[pos] == 9)
			{
				m_UILotteryPoker.CloseReviveMsgBox();
			}
			else
			{
				bool m_bFree = Data[pos] != 0;
				m_UILotteryPoker.SetRevive(m_bFree);
			}
		}
		return true;
	}

	/// <summary>
	/// Writes four bytes: 0, 171, kind 10 and the type byte. The kind byte matches the incoming
	/// kind handled by the target/bet branch.
	/// </summary>
	public static void Send(int e_iType)
	{
		ByteArray Data = new ByteArray();
		Data.writeByte(0);
		Data.writeByte(171);
		Data.writeByte(10);
		Data.writeByte(e_iType);
		XMain.instance.send(Data.ToArray());
	}

	/// <summary>
	/// Has no payload beyond the kind byte 12, which is the same kind the incoming revive branch
	/// handles.
	/// </summary>
	public static void SendRevive()
	{
		ByteArray Data = new ByteArray();
		Data.writeByte(0);
		Data.writeByte(171);
		Data.writeByte(12);
		XMain.instance.send(Data.ToArray());
	}
	#endregion
}
