/*
 * Holds one round's results as lists of boards, total wins, per-line wins, winning symbols and
 * exploded cells, plus a bonus flag and line.
 */
using System.Collections.Generic;

namespace Selnoto
{
	public class RoundData
	{
		public List<int[][]> rollItem; // 輪帶盤面
		public bool isBonus;
		public List<long> totalWin; // 本次總贏分
		public List<long[][]> lineWin; // 押注線獲得的贏分
		public List<int[][]> lineWinItem; // 押注线贏分對應的圖標
		public List<bool[][]> explodeSet; // 爆炸圖標
		public int bonusLine = -1;

		/// <summary>
		/// Every list starts empty and non-null, so callers can append immediately.
		/// </summary>
		public RoundData()
		{
			isBonus = false;
			bonusLine = -1;
			totalWin = new List<long>();
			rollItem = new List<int[][]>();
			lineWin = new List<long[][]>();
			lineWinItem = new List<int[][]>();
			explodeSet = new List<bool[][]>();
		}
	}
}
