using UnityEngine;

namespace Game43
{
	/// <summary>
	/// Opens one hand's first two cards after a squeeze: Play(0) / Play(1) opens the left / right
	/// card, Play(2) both. Once both are open the dealer moves on (Dealer.checkFlipFirstCard).
	/// </summary>
	public class AnimOpenCard : MonoBehaviour
	{
		public CardsInfo cards;
		public bool isPlayer;

		public void Play(int index)
		{
			if (index == 2)
			{
				cards.Cards[0].Open();
				cards.Cards[1].Open();
			}
			else
			{
				cards.Cards[index].Open();
			}
			GameCenter.instance.playOnceSound("card_b");
			GameCenter.instance.gamePanel.dealer.checkFlipFirstCard(isPlayer);
		}
	}
}
