/*
 * Shows one card as a sprite and animates it with position and alpha tweens. The card code is
 * stored in result, but it is drawn only while open is true. Setting open reapplies result, so
 * opening or flipping a card redraws its face, and a closed card shows the logo sprite. Rank is
 * decoded into number only when an open, in-range code is drawn, and score reads from it.
 */
using UnityEngine;

namespace Game43 {
	public class Card : MonoBehaviour
	{
		public UISprite display;
		[HideInInspector]
		public int number;
		/// <summary>
		/// Supplies the suit part of the sprite name, picked by code % 4.
		/// </summary>
		private static int[] flowerPow = new int[4] { 8, 1, 2, 4 };
		/// <summary>
		/// Returns -1 while the logo shows, 0 for ranks 10 to 13 or a rank of 0, and otherwise the
		/// rank.
		/// </summary>
		public int score
		{
			get
			{
				if (this.display.spriteName.Equals("logo"))
				{
					return -1;
				}
				if (number > 9 || number <= 0)
				{
					return 0;
				}
				return number;
			}
		}
		private bool _open = false;
		private int _result = 0;
		public bool open
		{
			get
			{
				return _open;
			}
			set
			{
				_open = value;
				result = _result;
			}
		}
		public int result
		{
			get
			{
				return _result;
			}
			set
			{
				this._result = value;
				// The logo is set first so that every early return leaves the card face down;
				// number then keeps its previous value.
				display.spriteName = "logo";

				if (!open)
				{
					return;
				}
				if (value < 0 || value > 52)
				{
					return;
				}
				// Example: code 14 gives suit index 2 and rank 1 + 13/4 = 4, so the sprite is "4"
				// plus flowerPow[2]. Code 0 passes the range check and decodes to rank 1, because
				// -1/4 truncates to 0.
				int flower = value % 4;
				number = 1 + (value - 1) / 4;
				string rankName = number == 10 ? "A" :
					number == 11 ? "B" :
					number == 12 ? "C" :
					number == 13 ? "D" :
					number.ToString();
				string suitName = flowerPow[flower].ToString();
				display.spriteName = rankName + suitName;
			}
		}
		private TweenPosition tp;
		private TweenAlpha ta;
		public Vector3 fromPos;
		public Vector3 toPos;
		public Vector3 toPosMoveForThirdCard;

		public void Show()
		{
			this.display.enabled = true;
			display.alpha = 1f;
			if (tp == null)
			{
				tp = GetComponent<TweenPosition>();
			}

			if (tp == null)
			{
				return;
			}
			tp.from = fromPos;
			tp.to = toPos;
			tp.delay = 0f;
			tp.ResetToBeginning();
			tp.PlayForward();
		}

		public void ShowThirdCard()
		{
			this.display.enabled = true;
			if (ta == null)
			{
				ta = GetComponent<TweenAlpha>();
			}
			if (ta != null)
			{
				ta.from = 0f;
				ta.to = 1f;
				ta.duration = 0.033333335f;
				ta.ResetToBeginning();
				ta.PlayForward();
			}
			if (tp == null)
			{
				tp = GetComponent<TweenPosition>();
			}
			if (tp != null)
			{
				tp.from = fromPos;
				tp.to = toPos;
				tp.duration = 0.33333334f;
				tp.delay = 0f;
				tp.ResetToBeginning();
				tp.PlayForward();
				return;
			}
		}

		public void MoveForThirdCard()
		{
			if (tp == null)
			{
				tp = GetComponent<TweenPosition>();
			}

			if (tp == null)
			{
				return;
			}
			if (tp != null)
			{
				// Starts from the card's current position, so the move continues from wherever an
				// earlier tween left it.
				tp.from = tp.transform.localPosition;
				tp.to = toPosMoveForThirdCard;
				tp.duration = 0.2f;
				tp.delay = 0.07f;
				tp.ResetToBeginning();
				tp.PlayForward();
				return;
			}
		}

		public void PlayDealSound()
		{
			GameCenter.instance.playOnceSound("card_a");
		}

		public void Open()
		{
			open = true;
		}

		public void Flip()
		{
			open = !open;
		}

		public void Hide()
		{
			if (ta == null)
			{
				ta = GetComponent<TweenAlpha>();
			}
			if (ta != null)
			{
				ta.from = 1f;
				ta.to = 0f;
				ta.duration = 0.16666667f;
				ta.ResetToBeginning();
				ta.PlayForward();
			}
		}

		public void reset()
		{
			this.display.spriteName = "logo";
			this.display.enabled = false;
			number = 0;
			// Assigning open reapplies result, which also sets the logo sprite.
			open = false;

			if (tp == null)
			{
				tp = GetComponent<TweenPosition>();
			}

			if (tp == null)
			{
				return;
			}
		}

		public void init()
		{
			result = 0;
		}
	}
}
