/*
 * Groups one side's cards and computes its point total from the first two cards, or from three
 * once stepToThirdCard is set.
 */
namespace Game43 {
	public class CardsInfo : UnityEngine.MonoBehaviour {

		public Card[] Cards;

		public bool stepToThirdCard;

		public int point
		{
			get
			{
				int sum = 0;
				for (int i = 0; i < (stepToThirdCard ? 3 : 2); i++)
				{
					// Rank is decoded from result, not number, so closed cards count too; for
					// example, 7 and 8 sum to 15, giving point 5.
					int rank = 1 + (Cards[i].result - 1) / 4;
					sum += rank > 9 || rank <= 0 ? 0 : rank;
				}
				return sum % 10;
			}
		}

		public void init()
		{
			for (int i = 0; i < Cards.Length; i++)
			{
				Cards[i].init();
			}
		}

		public void reset()
		{
			for (int i = 0; i < Cards.Length; i++)
			{
				Cards[i].reset();
			}
			this.stepToThirdCard = false;
		}

		public bool isPair()
		{
			return Cards[0].number == Cards[1].number;
		}
	}
}
