/*
 * Shows a win amount as a row of digit sprites that count up from zero, then sends each digit
 * flying off in turn and adds the amount to the game's total win. Awake builds NumberCount digit
 * objects from the prefab and wraps each in a Number whose Finish callback raises
 * NumberFinishCount. SetNumber starts a run in FLUSH, where each frame adds a step to TempNum and
 * redraws the digits centred. The run waits until the count reaches the target and
 * CheckScaleFinish has been called. MOVE then starts one digit's move every five frames, credits
 * the total win halfway, and fires Finish and returns to IDLE once every digit has landed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game40
{
	public class NumberShow : MonoBehaviour
	{
		public GameObject m_NumberPrefab;
		public string NumberName;
		public int NumberCount = 8;
		private int m_iWidth;
		public NumberShow.Delegate Finish;

		private void Awake()
		{
			// Digits are spaced by the prefab sprite's width, so every digit sprite is assumed to
			// be that wide.
			this.m_iWidth = this.m_NumberPrefab.GetComponent<UISprite>().width;
			this.m_TweenScale = base.GetComponent<TweenScale>();
			// The scale tween may be absent here, but FLUSH and MOVE later disable it without a
			// check.
			if (this.m_TweenScale)
			{
				this.m_TweenScale.enabled = false;
				this.m_TweenScale.ResetToBeginning();
			}
			this.ii = 0;
			// NumberCount sets how many digit slots exist; CalPlayerMoney indexes them by digit
			// position, so amounts must have no more digits than this.
			while (this.ii < this.NumberCount)
			{
				GameObject digitObject = UnityEngine.Object.Instantiate<GameObject>(this.m_NumberPrefab);
				digitObject.transform.parent = base.transform;
				this.m_NumberList.Add(new Number(digitObject));
				// Each digit reports the end of its fly-off move back here, which is how MOVE
				// knows when all digits are done.
				this.m_NumberList[this.ii].Finish = new Number.NumberDelegate(this.CheckNumberFinish);
				this.m_NumberList[this.ii].Init();
				this.ii++;
			}
			this.m_enuStatus = enuStatus.IDLE;
		}

		private void Update()
		{
			if (this.m_enuStatus != enuStatus.IDLE)
			{
				if (this.m_enuStatus == enuStatus.FLUSH)
				{
					this.Timer++;
					// Only on the first FLUSH frame: restart the pop-in scale from zero to full
					// over one second and hide and re-centre every digit.
					if (this.Timer == 1)
					{
						if (this.m_TweenScale)
						{
							this.m_TweenScale.from = Vector3.zero;
							this.m_TweenScale.to = Vector3.one;
							this.m_TweenScale.duration = 1f;
							this.m_TweenScale.ResetToBeginning();
							this.m_TweenScale.enabled = true;
						}
						this.ii = 0;
						while (this.ii < this.m_NumberList.Count)
						{
							this.m_NumberList[this.ii].Init();
							this.ii++;
						}
					}
					// Both the count-up and the scale pop-in must be finished; m_bIsScaleFinish
					// becomes true only through CheckScaleFinish.
					if (this.CalPlayerMoney() && this.m_bIsScaleFinish)
					{
						// Timer restarts so MOVE's five-frame schedule counts from zero.
						this.Timer = 0;
						this.m_bIsScaleFinish = false;
						this.m_TweenScale.enabled = false;
						this.m_enuStatus = enuStatus.MOVE;
					}
				}
				else
				{
					if (this.m_enuStatus == enuStatus.MOVE)
					{
						this.Timer++;
						// Done once as many digits have finished as the target amount has
						// characters.
						if (this.NumberFinishCount >= this.m_iNumber.ToString().Length)
						{
							if (this.Finish != null)
							{
								this.Finish();
							}
							this.m_TweenScale.enabled = false;
							this.m_enuStatus = enuStatus.IDLE;
						}
						else
						{
							// Credits the win exactly once, when half the digits have landed. For
							// 12345 (5 digits), 5 / 2 = 2, so it happens after the second digit
							// lands. A one-digit amount credits on the first MOVE frame.
							if (this.NumberFinishCount == this.m_iNumber.ToString().Length / 2 && this.m_bIsSetTotalWin)
							{
								SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.win);
								GameRoot.m_Instance.m_iTotalWin += this.m_iNumber;
								GameRoot.m_Instance.m_GameControl.scoreValue = GameRoot.m_Instance.m_iTotalWin;
								this.m_bIsSetTotalWin = false;
							}
							// Timer 5 starts digit 0, Timer 10 starts digit 1, and so on; the
							// bound check stops once every shown digit has been started.
							if (this.Timer % 5 == 0)
							{
								if (this.Timer / 5 - 1 < this.m_iNumber.ToString().Length)
								{
									this.m_NumberList[this.Timer / 5 - 1].SetMove();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Advances the displayed count one step, clamps it at the target, and lays out one digit
		/// per character. With width 40 and 3 digits, x is i*40 - 40, giving -40, 0, 40. With 2
		/// digits it gives -20, 20. Returns true once the target is shown.
		/// </summary>
		private bool CalPlayerMoney()
		{
			this.TempNum += this.NumAddition;
			if (this.TempNum >= this.m_iNumber)
			{
				this.TempNum = this.m_iNumber;
			}
			this.NumString = this.TempNum.ToString();
			this.ii = 0;
			while (this.ii < this.NumString.Length)
			{
				this.m_NumberList[this.ii].SetPos(this.ii * this.m_iWidth - (this.NumString.Length - 1) * this.m_iWidth / 2, this.m_iOffsetY);
				this.m_NumberList[this.ii].SetNumber(this.NumberName, this.NumString.Substring(this.ii, 1));
				this.m_NumberList[this.ii].SetAlpha(1f);
				this.ii++;
			}
			return this.TempNum == this.m_iNumber;
		}

		/// <summary>
		/// The step is the amount over 30, clamped to 1..299. For example, 600 counts in 30 frames
		/// of 20, 30000 uses 299 and takes about 101 frames, and 10 uses 1 and takes 10 frames.
		/// </summary>
		public void SetNumber(long num)
		{
			this.m_bIsSetTotalWin = true;
			this.m_iNumber = num;
			this.NumAddition = num / 30L;
			if (this.NumAddition <= 0L)
			{
				this.NumAddition = 1L;
			}
			else
			{
				if (this.NumAddition > 299L)
				{
					this.NumAddition = 299L;
				}
			}
			this.TempNum = 0L;
			this.Timer = 0;
			this.NumberFinishCount = 0;
			this.m_enuStatus = enuStatus.FLUSH;
			// The vertical offset is cleared here, so SetOffsetY only takes effect if called after
			// SetNumber.
			this.m_iOffsetY = 0;
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngWin);
		}

		public void SetOffsetY(int y)
		{
			this.m_iOffsetY = y;
		}

		public void CheckScaleFinish()
		{
			this.m_bIsScaleFinish = true;
		}

		public void CheckNumberFinish()
		{
			this.NumberFinishCount++;
		}

		/// <summary>
		/// Frame counter shared by FLUSH and MOVE, reset between phases.
		/// </summary>
		private int Timer;

		private TweenScale m_TweenScale;

		[HideInInspector]
		public NumberShow.enuStatus m_enuStatus;

		private bool m_bIsSetTotalWin;

		private List<NumberShow.Number> m_NumberList = new List<NumberShow.Number>();

		/// <summary>
		/// Loop index shared by Awake, Update and CalPlayerMoney; these loops never nest, so the
		/// reuse holds.
		/// </summary>
		private int ii;

		private string NumString;

		private long m_iNumber;

		private long NumAddition;

		private long TempNum;

		private int m_iOffsetY;

		private bool m_bIsScaleFinish;

		private int NumberFinishCount;

		/// <summary>
		/// Wraps one digit object with its position, scale and alpha tweens; every digit flies to
		/// the same fixed end position.
		/// </summary>
		public class Number
		{
			public Number.NumberDelegate Finish;

			public Number(GameObject obj)
			{
				this.m_Number = obj;
				this.m_Transform = obj.transform;
				this.m_Sprite = this.m_Number.GetComponent<UISprite>();
				this.m_twPos = this.m_Number.GetComponent<TweenPosition>();
				this.m_twScale = this.m_Number.GetComponent<TweenScale>();
				this.m_twAlpha = this.m_Number.GetComponent<TweenAlpha>();
			}

			/// <summary>
			/// Keeps the current z and replaces only x and y.
			/// </summary>
			public void SetPos(int PosX, int PosY)
			{
				this.m_Pos = this.m_Transform.localPosition;
				this.m_Pos.x = PosX;
				this.m_Pos.y = PosY;
				this.m_Transform.localPosition = this.m_Pos;
			}

			/// <summary>
			/// Stops all tweens, resets scale, hides the digit and moves it back to the parent's
			/// origin.
			/// </summary>
			public void Init()
			{
				this.m_twPos.enabled = false;
				this.m_twScale.enabled = false;
				this.m_twAlpha.enabled = false;
				this.m_Number.transform.localScale = Vector3.one;
				this.m_Sprite.alpha = 0f;
				this.m_Number.transform.localPosition = Vector3.zero;
			}

			public void SetNumber(string name, string number)
			{
				this.m_Sprite.spriteName = name + number;
			}

			public void SetAlpha(float e_Alpha)
			{
				this.m_Sprite.alpha = e_Alpha;
			}

			/// <summary>
			/// Moves from wherever the digit currently sits to the end position; MoveFinish runs
			/// when the position tween ends.
			/// </summary>
			public void SetMove()
			{
				this.m_twPos.from = this.m_Transform.localPosition;
				this.m_twPos.to = this.m_v3EndPos;
				this.m_twPos.ResetToBeginning();
				this.m_twPos.SetOnFinished(new EventDelegate.Callback(this.MoveFinish));
				this.m_twPos.enabled = true;
				this.m_twScale.enabled = true;
				this.m_twScale.ResetToBeginning();
				this.m_twAlpha.enabled = true;
				this.m_twAlpha.ResetToBeginning();
			}

			public void MoveFinish()
			{
				this.m_twPos.enabled = false;
				this.m_twScale.enabled = false;
				this.m_twAlpha.enabled = false;
				if (this.Finish != null)
				{
					this.Finish();
				}
			}

			private GameObject m_Number;

			private Transform m_Transform;

			private Vector2 m_Pos = default(Vector2);

			private TweenPosition m_twPos;

			private TweenScale m_twScale;

			private TweenAlpha m_twAlpha;

			private UISprite m_Sprite;

			/// <summary>
			/// Local-space target shared by every digit's fly-off.
			/// </summary>
			private Vector3 m_v3EndPos = new Vector3(-60f, -380f, 0f);

			public delegate void NumberDelegate();
		}

		public enum enuStatus
		{
			IDLE,
			FLUSH,
			MOVE
		}

		public delegate void Delegate();
	}
}
