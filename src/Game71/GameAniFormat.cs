/*
 * Carries one spin's result for the animations; getBarFormat extracts the icon indices and win
 * flag that BarMgr.setBarAnswer consumes.
 */
using UnityEngine;

namespace Game71
{
    public class GameAniFormat
    {
        public class BarFormat
        {
            public int[] IconsIndex;
            public bool IsWinning;
        }

        public int[] IconsIndex;
        public bool IsWinning;
        public int WinningStatus;
        public int Bet;
        public int Multiple;
        public long lScore;
        public long ServerScore;
        public string ErrorMsg;   //伺服器傳來得訊息，可能為  "ok"

        public BarFormat getBarFormat()
        {
            BarFormat format = new BarFormat();
            // The array is shared, not copied, so edits through either object show in both.
            format.IconsIndex = this.IconsIndex;
            format.IsWinning = this.IsWinning;

            return format;
        }
    }
}
