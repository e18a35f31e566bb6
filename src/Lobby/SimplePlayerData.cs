/*
 * Holds the name, level and sex byte that FollowPanel.recvPlayerSimpleData parses.
 */
namespace Lobby
{
	public class SimplePlayerData
	{
		public string playerName;

		public int level;

		public int sex;

		public void setData(string mPlayerName, int mLevel, int mSex)
		{
			this.playerName = mPlayerName;
			this.level = mLevel;
			this.sex = mSex;
		}
	}
}
