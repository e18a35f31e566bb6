/*
 * Holds one spin's bet, its icon results and two server score values, and hands them out together
 * as a DataFormat snapshot.
 */
using UnityEngine;

namespace Game71
{
    public class DataMgr
    {
        private int Bet;
        private long ServerScore;
        private long GameScore_Server;
        private GameProperty.IconType[] icons;

        public void setIconDatas(int[] datas)
        {
            this.icons = new GameProperty.IconType[datas.Length];

            for (int i = 0; i < datas.Length; i++)
            {
                // The cast accepts any int, so values outside IconType's members pass through
                // unchanged.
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

        public DataFormat getDataFormat()
        {
            DataFormat format = new DataFormat();

            format.Bet = this.Bet;
            // Only the array reference is copied, so the snapshot and this manager share one icon
            // array until setIconDatas builds a new one.
            format.icons = this.icons;
            format.ServerScore = this.ServerScore;
            format.GameScore_Server = this.GameScore_Server;

            return format;
        }

        public struct DataFormat
        {
            public int Bet;
            public long ServerScore;
            public long GameScore_Server;
            public GameProperty.IconType[] icons;
        }
    }
}
