/*
 * Holds the bet, server scores and icon list; getDataFormat copies them into a DataFormat struct
 * whose icons field refers to the same array, not a copy.
 */
using UnityEngine;

namespace Game72
{
	public class DataMgr
	{

		public struct DataFormat
		{
			public long ServerScore;
			public long GameScore_Server;

			public int Bet;
			public GameProperty.IconType[] icons;
		}

		private int Bet;
		private long ServerScore;
		private long GameScore_Server;
		private GameProperty.IconType[] icons;

		public void setIconDatas(int[] datas)
		{
			icons = new GameProperty.IconType[ datas.Length ];
			// Each int is cast straight to IconType, so values keep their numeric meaning.
			for(int i=0; i<datas.Length; i++)
				icons[ i ] = (GameProperty.IconType)datas[ i ];
		}

		public void setBet(int Price)
		{
			Bet = Price;
		}

		public void setServerAnswer(long ServerScore, long GameScore_Server)
		{
			this.ServerScore = ServerScore;

			this.GameScore_Server = GameScore_Server;
		}

		public DataFormat getDataFormat()
		{
			DataFormat format = new DataFormat();
			format.Bet = this.Bet;
			format.icons = this.icons;
			format.ServerScore = this.ServerScore;
			format.GameScore_Server = this.GameScore_Server;

			return format;
		}
	}
}
