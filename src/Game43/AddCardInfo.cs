using UnityEngine;

namespace Game43
{
	/// <summary>
	/// Panel that tells why a side draws a third card, by the baccarat third-card rule: the player
	/// draws on 0-5 unless either side has a natural (8 or 9); the banker then draws by its own
	/// total and the player's third card (or on 0-5 when the player stood).
	/// </summary>
	public class AddCardInfo : MonoBehaviour
	{
		public GameObject panel;
		public UILabel lblInfo;

		/// <summary>Whether the player draws a third card on these two-card totals.</summary>
		public static bool PlayerDraws(int playerPoint, int bankerPoint)
		{
			if (playerPoint >= 8 || bankerPoint >= 8)
				return false;
			return playerPoint <= 5;
		}

		/// <summary>
		/// Whether the banker draws: playerThird is the score of the player's third card, or -1 when
		/// the player stood.
		/// </summary>
		public static bool BankerDraws(int bankerPoint, int playerThird)
		{
			if (playerThird < 0)
				return bankerPoint <= 5;
			switch (bankerPoint)
			{
				case 0: case 1: case 2: return true;
				case 3: return playerThird != 8;
				case 4: return playerThird >= 2 && playerThird <= 7;
				case 5: return playerThird >= 4 && playerThird <= 7;
				case 6: return playerThird == 6 || playerThird == 7;
				default: return false;
			}
		}

		public void ShowPlayer(int playerPoint, int bankerPoint)
		{
			show("閒 " + playerPoint + " 點 / 莊 " + bankerPoint + " 點：" + (PlayerDraws(playerPoint, bankerPoint) ? "閒家補牌" : "閒家不補牌"));
		}

		public void ShowBanker(int bankerPoint, int playerThird)
		{
			show("莊 " + bankerPoint + " 點 / 閒第三張 " + playerThird + " 點：" + (BankerDraws(bankerPoint, playerThird) ? "莊家補牌" : "莊家不補牌"));
		}

		public void Hide()
		{
			if (panel != null) panel.SetActive(false);
		}

		void show(string text)
		{
			if (lblInfo != null) lblInfo.text = text;
			if (panel != null) panel.SetActive(true);
		}
	}
}
