/*
 * Wraps a Link, registering this client's status, packet, group-packet, service and reconnect
 * callbacks on it, and parses the byte layouts of group and player packets. A group packet holds a
 * two-byte player count at bytes 1 and 2, then that many 16-byte player records from offset 3, a
 * 4-byte group id and a trailing name. NetworkHandler lists the callbacks a subclass must
 * implement.
 */
using System;
using System.Collections.Generic;

namespace A {
    public sealed partial class NetworkClient {
        public Dictionary<string, ServiceConnection> components = new Dictionary<string, ServiceConnection>();

		private Queue<string> pendingMessages = new Queue<string>();

		private List<int> blockedIds = new List<int>();

		public Link dispatcher;

		public DeterministClient owner;

		public byte[] localId;
		public event Action<int> Notified;
		public event Action<int> Updated;
		public event Action<int> Changed;
		private bool isRunning = false;
		private string statusText;
		private Queue<Action> pendingActions = new Queue<Action>();
		
		/// <summary>
		/// Each Link callback is bound here, so a new NetworkClient is wired before the caller gets
		/// it; localId is the short-byte form of Link.MainServiceCode.
		/// </summary>
		public NetworkClient(DeterministClient owner) {
			dispatcher = new Link();
			dispatcher.AddStatusHandler(new Link.MessageHandler(OnStatus));
			dispatcher.AddServiceClosedHandler(new Link.ServiceMessageHandler(OnServiceClosed));
			dispatcher.AddPacketHandler(new Link.PacketHandler(OnPacket));
			dispatcher.AddGroupPacketHandler(new Link.GroupPacketHandler(OnGroupPacket));
			dispatcher.AddOnlineHandler(new Link.OnlineHandler(OnOnline));
			dispatcher.AddReconnectHandler(new Link.ReconnectHandler(OnReconnect));
			dispatcher.AddGiveUpHandler(new Link.MessageHandler(OnGaveUp));
			dispatcher.AddServiceConnectedHandler(new Action<int>(OnServiceConnected));
			dispatcher.AddServiceDisconnectingHandler(new Action<int>(OnServiceDisconnecting));
			dispatcher.AddServiceDisconnectedHandler(new Action<int>(OnServiceDisconnected));
			localId = NetUtil.ToShortBytes(Link.MainServiceCode);
			this.owner = owner;
		}
	}

	public sealed class GroupInfo {
		public byte[] idBytes;
		public int id;
		public string idText;
		public string name;
		public Dictionary<string, PlayerInfo> players = new Dictionary<string, PlayerInfo>();
		
		public GroupInfo(byte[] data) {
			// Seven bytes is the smallest valid packet: three header bytes plus the four-byte id,
			// with no players and an empty name.
			if (data == null || data.Length < 7)
				throw new ArgumentException("Group packet is too short.", "data");
			int count = NetUtil.ToInt(data[1], data[2]);
			// The long cast keeps a large count from overflowing the check. Example: count 2 needs
			// at least 39 bytes, with records at 3 and 19, the id at 35 to 38 and the name from 39
			// to the end.
			if (count < 0 || (long)count * 16 + 7 > data.Length)
				throw new ArgumentException("Group packet player count does not match its length.", "data");
			idBytes = NetUtil.Slice(data, count * 16 + 3, 4);
			id = NetUtil.ToInt(idBytes[0], idBytes[1], idBytes[2], idBytes[3]);
			idText = id.ToString();
			name = NetUtil.GetString(NetUtil.Slice(data, count * 16 + 7, data.Length - (count * 16 + 7)));
			for (int i = 0; i < count; i++) {
				PlayerInfo player = new PlayerInfo(NetUtil.Slice(data, i * 16 + 3, 16));
				// Dictionary.Add throws if two records decode to the same id text.
				players.Add(player.idText, player);
			}
		}
	}

	public sealed partial class NetUtil {
		private static System.Random random = new System.Random();
	}

	public sealed class PlayerInfo {
		public byte[] idBytes;
		public byte[] infoBytes;
		public byte[] extraBytes;
		public string idText;
		public int id;
		public bool isActive;
		public bool isLocal;
		public bool hasExtra;
		public long lastUpdate;
		public PlayerInfo(int id) {
			this.id = id;
		}
		public PlayerInfo(byte[] data) {
			if (data == null || data.Length < 16)
				throw new ArgumentException("Player record is too short.", "data");
			// A record splits into a 4-byte id, 6 info bytes and 6 extra bytes.
			idBytes = NetUtil.Slice(data, 0, 4);
			infoBytes = NetUtil.Slice(data, 4, 6);
			extraBytes = NetUtil.Slice(data, 10, 6);
			id = NetUtil.ToInt(idBytes[0], idBytes[1], idBytes[2], idBytes[3]);
			idText = id.ToString();
			// Only the first four extra bytes decide hasExtra; bytes 14 and 15 of the record are
			// ignored.
			if (extraBytes[0] > 0 || extraBytes[1] != 0 || extraBytes[2] != 0 || extraBytes[3] != 0)
				hasExtra = true;
			else
				hasExtra = false;
		}
	}

	public abstract partial class NetworkHandler {
		public ServiceConnection component;
		public abstract void receive(byte[] data);
		public abstract void receiveGroup(byte[] data, GroupInfo group, PlayerInfo player);
		public abstract void tick();
		public abstract void distroiedACK(string reason);
		public abstract void startReconnect();
		public abstract void endReconnect();
		public abstract void graphicThreadTick();
	}
}
