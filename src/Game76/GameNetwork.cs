/*
 * Links the game's network service to Game76: receive passes each packet to NetworkManager, and a
 * destroyed connection sends the player back to the lobby. The other callbacks do nothing.
 */
namespace Game76
{
	public class GameNetwork : A.NetworkHandler
	{
		[UnityEngine.HideInInspector]
		public Game76 m_Game76;

		public override void receive(byte[] Data)
		{
			this.m_Game76.NetworkManager(ref Data);
		}

		public override void distroiedACK(string Reason)
		{
			XMain.instance.LoadSceneWithLoading("Lobby");
		}

		public override void tick()
		{
		}

		public override void endReconnect()
		{
		}

		public override void startReconnect()
		{
		}

		public override void graphicThreadTick()
		{
		}

		public override void receiveGroup(byte[] data, A.GroupInfo group, A.PlayerInfo player)
		{
		}
	}
}
