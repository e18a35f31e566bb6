/*
 * Shows one player's name and per-area bets in six labels: Labels[0] holds the name and 1 to 5
 * hold the banker, player, tie, banker pair and player pair amounts, each left blank when zero.
 */
using UnityEngine;

namespace Game43
{
	/// <summary>
	/// 其他玩家的下注區域
	/// </summary>
	public class BetInfo : MonoBehaviour
	{
		public UILabel[] Labels;

		#region frame

		public string infoName
		{
			get { return Labels[0].text; }
			set { Labels[0].text = value; }
		}

		public int banker
		{
			set { Labels[1].text = ( value == 0 )? string.Empty: value.ToString(); }
		}

		public int player
		{
			set { Labels[2].text = ( value == 0 )? string.Empty: value.ToString(); }
		}

		public int tie
		{
			set { Labels[3].text = ( value == 0 )? string.Empty: value.ToString(); }
		}

		public int bankerPair
		{
			set { Labels[4].text = ( value == 0 )? string.Empty: value.ToString(); }
		}

		public int playerPair
		{
			set { Labels[5].text = ( value == 0 )? string.Empty: value.ToString(); }
		}

		/// <summary>
		/// Blanks the five amounts but keeps the name, so BetPanel can still find the row by
		/// infoName.
		/// </summary>
		public void Reset()
		{
			banker = 0;
			player = 0;
			tie = 0;
			bankerPair = 0;
			playerPair = 0;
		}

		#endregion
	}
}
