using A;
using System.Collections.Generic;

namespace Game27
{
	/// <summary>
	/// The game's own service on the A transport: registers itself under XConst.GAME_SERVICE_KEY plus the game
	/// number and hands every packet to the handler its first byte names.
	/// </summary>
	public class GameService : NetworkHandler
	{
		public delegate bool receiveDelegate(ref byte[] data);
		public Dictionary<int, receiveDelegate> recvHandlers = new Dictionary<int, receiveDelegate>();

		public GameService(int nGameNo)
		{
			if (XMain.instance != null)
			{
				XMain.instance.addService(this, XConst.GAME_SERVICE_KEY + nGameNo);
			}
		}

		public bool send(byte[] data)
		{
			return Transmit(data);
		}

		public override void receive(byte[] data)
		{
			receiveDelegate handler = null;
			// A type with no registered handler is dropped.
			if (recvHandlers.TryGetValue(data[0], out handler))
			{
				bool result = handler(ref data);
			}
		}

		public override void receiveGroup(byte[] data, GroupInfo group, PlayerInfo player)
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
	}
}
