/*
 * Tracks winnings in six slots: banker, player, tie, banker pair, player pair, and their sum in
 * slot 5. updateEarn may be called many times in a round with running totals. tmpEarn keeps the
 * latest values, singleEarn the change since the previous call, and updateTempEarns folds tmpEarn
 * into totalEarn. The round count is kept only as the text of Labels[6].
 */
using UnityEngine;
using UniRx;

namespace Game43 {
	public class EarnPanel : MonoBehaviour
	{
		public UILabel[] Labels;
		[HideInInspector]
		public int[] totalEarn = new int[6];
		[HideInInspector]
		public int[] tmpEarn = new int[6];
		[HideInInspector]
		public int[] prevEarn = new int[6];
		[HideInInspector]
		public int[] singleEarn = new int[6];

		public int round
		{
			get
			{
				// Non-numeric label text reads as 0.
				int tempVal = 0;
				if (int.TryParse(this.Labels[6].text, out tempVal)){
					return tempVal;
				}
				return 0;
			}
			set
			{
				this.Labels[6].text = value.ToString();
			}
		}

		public void init()
		{
			this.round = 0;
			for (int i = 0; i < 6; i++)
			{
				this.totalEarn[i] = 0;
				this.tmpEarn[i] = 0;
				this.prevEarn[i] = 0;
				this.singleEarn[i] = 0;
			}
			for (int i = 0; i < this.Labels.Length; i++)
			{
				this.Labels[i].text = "0";
			}
		}

		public void initGameFlow()
		{
			for (int i = 0; i < 6; i++)
			{
				this.singleEarn[i] = 0;
			}
		}

		public void updateTempEarns()
		{
			for (int i = 0; i < 6; i++)
			{
				this.totalEarn[i] += this.tmpEarn[i];
				this.tmpEarn[i] = 0;
				this.prevEarn[i] = 0;
			}
		}

		public void updateEarn(int bankerEarn, int playerEarn, int tieEarn, int bankerPairEarn, int playerPairEarn)
		{
			this.tmpEarn[0] = bankerEarn;
			this.tmpEarn[1] = playerEarn;
			this.tmpEarn[2] = tieEarn;
			this.tmpEarn[3] = bankerPairEarn;
			this.tmpEarn[4] = playerPairEarn;
			this.tmpEarn[5] = 0;
			for (int i = 0; i < 6; i++)
			{
				if (i < 5)
				{
					this.tmpEarn[5] += this.tmpEarn[i];
				}
				// For example, banker 100 then 150 in one round gives singleEarn[0] of 100, then
				// 50.
				this.singleEarn[i] = this.tmpEarn[i] - this.prevEarn[i];
				this.prevEarn[i] = this.tmpEarn[i];
			}
		}

		public void updatePanel()
		{
			for (int i = 0; i < 6; i++)
			{
				// Shows banked totals plus the current round's earnings.
				this.Labels[i].text = (this.totalEarn[i] + this.tmpEarn[i]).ToString();
			}
		}
	}
}
