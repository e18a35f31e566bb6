/*
 * Holds the latest round data: the bet, icon types cast from ints and two server scores.
 * getDataFormat copies these fields into a new DataFormat value. The icons array is a reference,
 * so the struct and the manager share it until setIconDatas builds a new one.
 */
namespace Game70
{
	public class DataMgr
	{
		public void setIconDatas(int[] datas)
		{
			this.icons = new GameProperty.IconType[datas.Length];
			for (int i = 0; i < datas.Length; i++)
			{
				this.icons[i] = (GameProperty.IconType)datas[i];
			}
		}

		public void setBet(int Price)
		{
			this.Bet = Price;
		}

		public void setServerAnswer(long ServerScore, long GameScore_Server)
		{
			this.ServerScore = ServerScore;
			this.GameScore_Server = GameScore_Server;
		}

		public DataMgr.DataFormat getDataFormat()
		{
			return new DataMgr.DataFormat
			{
				Bet = this.Bet,
				icons = this.icons,
				ServerScore = this.ServerScore,
				GameScore_Server = this.GameScore_Server
			};
		}

		private int Bet;

		private long ServerScore;

		private long GameScore_Server;

		private GameProperty.IconType[] icons;

		public struct DataFormat
		{
			public long ServerScore;

			public long GameScore_Server;

			public int Bet;

			public GameProperty.IconType[] icons;
		}
	}
}
