/*
 * Routes each incoming packet to the handler registered in recvHandlers under the packet's first
 * byte. While stopReceive is set, only packets whose first byte is in a fixed list are still
 * routed. When the connection is destroyed, the lobby scene is loaded; the other network callbacks
 * do nothing.
 */
using A;
using Game43;
using System.Collections.Generic;
using UnityEngine;

namespace Game43
{
	public class GameService : NetworkHandler
	{
		public delegate bool receiveDelegate(ref byte[] data);
		public bool stopReceive;
		public Dictionary<int, receiveDelegate> recvHandlers = new Dictionary<int, receiveDelegate>();

		// constructor
		public GameService()
		{
		}

		public override void receive(byte[] data)
		{
			// data must hold at least one byte, because data[0] is read before any length check.
			if (stopReceive &&
				 data[0] != 1 &&
				 data[0] != 10 &&
				 data[0] != 11 &&
				 data[0] != 12 &&
				 data[0] != 13 &&
				 data[0] != 14 &&
				 data[0] != 100)
			{
				return;
			}

			receiveDelegate handler = null;

			// A packet whose first byte has no registered handler is dropped without error. The
			// handler receives the array by ref.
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
