/*
 * Holds the harness's game state and mirrors every change into NGUI labels and boss icons. Setters
 * filter their input: the counts reject negatives, Bonus accepts only NONE or a bonus prize, and
 * CurrentStatus accepts only the next step of the cycle NORMAL, BONUS_OMEN_READY, BONUS_OMEN,
 * BONUS_DEFINITE, BONUS and back to NORMAL. Rejected values are dropped silently. Reset writes the
 * backing fields directly, bypassing these checks, so it can return to NORMAL from any status.
 */
using System.Collections.Generic;
using UnityEngine;
using PachiSlot;

namespace Evdevia
{
	public class GameTestState : MonoBehaviour
	{
		public UILabel prizeLabel;
		public UILabel bonusLabel;
		public UILabel bonusRoundLabel;
		public UILabel movieInfoLable;
		public UILabel attacktRoundLabel;
		public UILabel enemyNumberLabel;
		public UILabel defeatNumberLabel;
		
		public UILabel statusLabel;

		public UISprite blueIcon;
		public UISprite yellowIcon;
		public UISprite greenIcon;
		public UISprite redIcon;
		
		private Prize mPrize;
		public Prize Prize
		{
			get { return mPrize; }
			set
			{
				mPrize = value;
				prizeLabel.text = value.ToString();
			}
		}
		private Prize mBonus;
		public Prize Bonus
		{
			get { return mBonus; }
			set
			{
				// Any other prize is ignored, leaving the previous bonus in place.
				if (value == Prize.NONE || value.IsBonus())
				{
					mBonus = value;
					bonusLabel.text = value.ToString();
				}
			}
		}

		private int mBonusRound;
		public int BonusRound
		{
			get { return mBonusRound; }
			set
			{
				if (value >= 0)
				{
					mBonusRound = value;
					bonusRoundLabel.text = mBonusRound.ToString();
				}
			}
		}

		private int mBonusTurn;
		public int BonusTurn
		{
			get { return mBonusTurn; }
			set
			{
				mBonusTurn = value;
				// Shows round and turn together. Example: round 2, turn 7 shows "2 - 7", and
				// setting BonusRound afterwards replaces this with the round alone.
				bonusRoundLabel.text = mBonusRound + " - " + mBonusTurn;
			}
		}

		private int mAttacktRound;
		public int AttacktRound
		{
			get { return mAttacktRound; }
			set
			{
				if (value >= 0)
				{
					mAttacktRound = value;
					attacktRoundLabel.text = value.ToString();
				}
			}
		}

		private int mEnemyNumber;
		public int EnemyNumber
		{
			get { return mEnemyNumber; }
			set
			{
				if (value >= 0)
				{
					mEnemyNumber = value;
					enemyNumberLabel.text = value.ToString();
				}
			}
		}

		private int mDefeatNumber;
		public int DefeatNumber
		{
			get { return mDefeatNumber; }
			set
			{
				if (value >= 0)
				{
					mDefeatNumber = value;
					defeatNumberLabel.text = value.ToString();
				}
			}
		}
		
		/// <summary>
		/// Pending bonuses in order: GameTest appends to the end and takes from the front when a
		/// bonus becomes definite.
		/// </summary>
		private List<BonusData> mBonusQueue = new List<BonusData>();

		public List<BonusData> BonusQueue
		{
			get { return mBonusQueue; }
		}
		
		public struct BonusData
		{
			public static readonly BonusData EMPTY = new BonusData(Prize.NONE,0);
			
			public Prize type;
			public int round;

			public BonusData(Prize bonus, int round)
			{
				type = bonus;
				this.round = round;
			}
		}

		private MovieInfo mMovieInfo;
		public MovieInfo MovieInfo
		{
			get { return mMovieInfo; }
			set
			{
				mMovieInfo = value;
				// Dereferences the value to show its serial number in the label.
				movieInfoLable.text = value.SerialNumber;
			}
		}
		
		public enum Status
		{
			NORMAL,
			BONUS_OMEN_READY,
			BONUS_OMEN,
			BONUS_DEFINITE,
			BONUS
		}

		private Status mStatus;
		public Status CurrentStatus
		{
			get { return mStatus; }
			set
			{
				// A repeated value returns early, so the label is not rewritten.
				if (mStatus == value)
					return;
				
				string msg = "錯誤狀態";
				bool isLegal = true;
				// Checks the current status; msg is the label text for the only allowed target.
				// Example: BONUS_OMEN to BONUS_DEFINITE is applied, while NORMAL to BONUS is
				// dropped.
				switch (mStatus)
				{
					case Status.NORMAL:
						isLegal = value == Status.BONUS_OMEN_READY;
						msg = "前兆準備狀態";
						break;
					case Status.BONUS_OMEN_READY:
						isLegal = value == Status.BONUS_OMEN;
						msg = "前兆狀態";
						break;
					case Status.BONUS_OMEN:
						isLegal = value == Status.BONUS_DEFINITE;
						msg = "Bonus確定狀態";
						break;
					case Status.BONUS_DEFINITE:
						isLegal = value == Status.BONUS;
						msg = "Bonus狀態";
						break;
					case Status.BONUS:
						isLegal = value == Status.NORMAL;
						msg = "一般狀態";
						break;
				}

				if (isLegal)
				{
					statusLabel.text = msg;
					mStatus = value;
				}
			}
		}
		
		public enum Boss
		{
			BLUE,
			YELLOW,
			GREEN,
			RED
		}

		private Boss mCurrentBoss;
		public Boss CurrentBoss
		{
			get { return mCurrentBoss; }
			set { mCurrentBoss = value; }
		}

		/// <summary>
		/// Indexed by the Boss value; one entry for each of the four bosses. ResetBossIsAlive sets
		/// every entry to true.
		/// </summary>
		private bool[] mBossIsAlive = new bool[4];

		public bool GetBossIsAlive(Boss boss)
		{
			return mBossIsAlive[(int)boss];
		}

		public void SetBossIsAlive(Boss boss, bool value)
		{
			mBossIsAlive[(int) boss] = value;
			switch (boss)
			{
				case Boss.BLUE:
					// A defeated boss's icon is dimmed to alpha 0.1, and a living one is fully
					// opaque.
					blueIcon.alpha = value ? 1 : .1f;
					break;
				case Boss.YELLOW:
					yellowIcon.alpha = value ? 1 : .1f;
					break;
				case Boss.GREEN:
					greenIcon.alpha = value ? 1 : .1f;
					break;
				case Boss.RED:
					redIcon.alpha = value ? 1 : .1f;
					break;
			}
		}

		public void ResetBossIsAlive()
		{
			for (int i = 0; i < mBossIsAlive.Length; i++)
			{
				mBossIsAlive[i] = true;
			}
			blueIcon.alpha = 1f;
			yellowIcon.alpha = 1f;
			greenIcon.alpha = 1f;
			redIcon.alpha = 1f;
		}
		
		/// <summary>
		/// Labels are written once at the end, because the backing fields are assigned directly
		/// rather than through the setters.
		/// </summary>
		public void Reset()
		{
			mPrize = Prize.NONE_PRIZE;
			mBonus = Prize.NONE;
			mBonusRound = 0;
			mAttacktRound = 0;
			mEnemyNumber = 0;
			mDefeatNumber = 0;
			mMovieInfo = null;
			mStatus = Status.NORMAL;
			mBonusQueue.Clear();
			
			prizeLabel.text = mPrize.ToString();
			bonusLabel.text = mBonus.ToString();
			bonusRoundLabel.text = mBonusRound.ToString();
			attacktRoundLabel.text = mAttacktRound.ToString();
			defeatNumberLabel.text = mDefeatNumber.ToString();
			movieInfoLable.text = "0";
			ResetBossIsAlive();
		}
	}
}
