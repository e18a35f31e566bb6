/*
 * Fills a round summary from the game panel's bet array and earnings. It shows bets for two groups
 * of five areas, each with a total, then payouts for the first group, and lights crowns for the
 * winning side, a tie and each side's pair.
 */
using UnityEngine;

namespace Game43
{
	public class SumPanel : MonoBehaviour
	{
		public UILabel[] results;
		public GameObject[] crowns;

		public void init()
		{
			gameObject.SetActive(false);
			for (int i = 0;i < results.Length;i ++)
			{
				results[i].text = string.Empty;
			}
		}

		public void Show()
		{
			int money = 0;
			for (int i = 0;i < 5;i ++)
			{
				// Bet entries 5–9, scaled by 500, go to labels 0–4, with their sum in label 5;
				// entries 0–4 go to labels 6–10, with their sum in label 11. An entry of 3 shows
				// as 1500.
				int sum = GameCenter.instance.gamePanel.betMoney[i + 5] * 500;//下注总额
				results[i].text = sum.ToString();
				money += sum;
			}
			results[5].text = money.ToString();
			money = 0;
			for (int i = 6;i < 11;i ++)
			{
				int sum = GameCenter.instance.gamePanel.betMoney[i - 6] * 500;//下注总额
				results[i].text = sum.ToString();
				money += sum;
			}
			results[11].text = money.ToString();
			money = 0;
			for (int i = 0;i < 5;i ++)
			{
				results[i + 12].text = "0";
				// An area shows a payout only when its single earn is positive; the payout adds
				// the scaled stake back, so an earn of 1500 on a 1500 stake shows 3000.
				if (GameCenter.instance.gamePanel.earnPanel.singleEarn[i] > 0)
				{
					int sum = (GameCenter.instance.gamePanel.earnPanel.singleEarn[i] + GameCenter.instance.gamePanel.betMoney[i + 5] * 500);//总金额
					results[i + 12].text = sum.ToString();
					money += sum;
				}
			}
			results[17].text = money.ToString();

			int playerPoint = GameCenter.instance.gamePanel.dealer.player.point;
			int bankerPoint = GameCenter.instance.gamePanel.dealer.banker.point;
			crowns[0].SetActive(bankerPoint > playerPoint);
			crowns[1].SetActive(bankerPoint < playerPoint);
			crowns[2].SetActive(bankerPoint == playerPoint);
			crowns[3].SetActive(GameCenter.instance.gamePanel.dealer.banker.isPair());
			crowns[4].SetActive(GameCenter.instance.gamePanel.dealer.player.isPair());
		}
	}
}
