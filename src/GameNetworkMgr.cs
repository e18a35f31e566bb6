using System.Collections.Generic;

/// <summary>
/// The service of the game in play, registered at A.Link.MainServiceCode + the game's (or mixed group's) id.
/// Every packet it receives goes, on the main thread, to each handler in OnRcvNetworkData; the
/// games send through Current under the names they each use.
/// </summary>
public class GameNetworkMgr : A.NetworkHandler
{
	public delegate void RcvNetworkData(ref byte[] data);

	public static List<RcvNetworkData> OnRcvNetworkData = new List<RcvNetworkData>();

	public static GameNetworkMgr Current;

	public int serviceCode;

	public class ENUM
	{
		/// <summary>
		/// Byte 0 of a game packet. 10, 11, 111 and 12 are the seat answers GameFramework reads;
		/// the table-game values are the README wire section's.
		/// </summary>
		public enum CommandType : byte
		{
			CommandType_Game_Bet = 9,
			CommandType_EnterGame_Fail = 10,
			CommandType_EnterGame_Success = 11,
			CommandType_LogoutGame = 12,
			CommandType_Game_Bet_Statue_Self = 20,
			CommandType_Game_Bet_Result = 21,
			CommandType_Game_State = 22,
			CommandType_Game_Table_OtherPlayer_Enter = 23,
			CommandType_Game_Table_OtherPlayer_Exit = 24,
			CommandType_Game_Bet_OtherPlayer = 25,
			CommandType_FinalMoney = 26,
			CommandType_Enter_Success = 111
		}

		public enum StateType : byte
		{
			StateType_Fail = 0,
			StateType_Success = 1
		}
	}

	/// <summary>
	/// Registers the service of the id and makes it Current, in place of a previous one still
	/// registered; a failed registration is reported by XMain.addService, and Current then sends
	/// nothing.
	/// </summary>
	public static void InitData(int id)
	{
		if (Current != null && Current.serviceConnection != null)
			XMain.instance.removeService(Current.serviceCode);
		GameNetworkMgr service = new GameNetworkMgr();
		service.serviceCode = A.Link.MainServiceCode + id;
		Current = service;
		XMain.instance.addService(service, service.serviceCode);
	}

	/// <summary>
	/// Forgets the current service and every handler; a service still registered is removed.
	/// </summary>
	public static void Destroy()
	{
		GameNetworkMgr service = Current;
		Current = null;
		OnRcvNetworkData.Clear();
		if (service != null && service.serviceConnection != null && !XMain.isDestroy)
			XMain.instance.removeService(service.serviceCode);
	}

	/// <summary>
	/// Handlers whose object the engine has destroyed are dropped instead of called.
	/// </summary>
	public override void receive(byte[] data)
	{
		foreach (RcvNetworkData handler in OnRcvNetworkData.ToArray())
		{
			UnityEngine.Object owner = handler.Target as UnityEngine.Object;
			if (handler.Target is UnityEngine.Object && owner == null)
			{
				OnRcvNetworkData.Remove(handler);
				continue;
			}
			handler(ref data);
		}
	}

	public override void receiveGroup(byte[] data, A.GroupInfo group, A.PlayerInfo player)
	{
	}

	public override void tick()
	{
	}

	public override void distroiedACK(string reason)
	{
		XMain.instance.LoadSceneWithLoading("Lobby");
	}

	public override void startReconnect()
	{
	}

	public override void endReconnect()
	{
	}

	public override void graphicThreadTick()
	{
	}

	public bool Send(byte[] data) { return Transmit(data); }

	public bool send(byte[] data) { return Transmit(data); }

	public bool Write(byte[] data) { return Transmit(data); }

	public bool SendPacket(byte[] data) { return Transmit(data); }

	public bool sendPacket(byte[] data) { return Transmit(data); }

	public bool SendPkg(byte[] data) { return Transmit(data); }

	public bool SendCmd(byte[] data) { return Transmit(data); }

	public bool SendData(byte[] data) { return Transmit(data); }

	public bool SendbyteArray(byte[] data) { return Transmit(data); }

	public bool SendRequest(byte[] data) { return Transmit(data); }

	public bool SendToGameServer(byte[] data) { return Transmit(data); }

	public bool SendToCommunicationServer(byte[] data) { return Transmit(data); }

	public bool SendGameTunnelMessageSocketFoward(byte[] data) { return Transmit(data); }

	public bool SendCmd_ReqGamePlaying(byte[] data) { return Transmit(data); }

	public bool Internal_EnterGameNoCommand(byte[] data) { return Transmit(data); }

	public bool DiscardReserved(byte[] data) { return Transmit(data); }

	public bool reqTrans(byte[] data) { return Transmit(data); }

	public bool wto(params byte[] data) { return Transmit(data); }
}
