/*
 * Shows one bonus ball's outcome, either as a number through m_BallNumber or as one of four result
 * sprites, and fades it. SetResult picks the display and enters FADEIN, which raises alpha by 0.05
 * per frame to 1 and then switches to FADEOUT. FADEOUT waits for SetFadeOut and then lowers alpha
 * by 0.025 per frame to 0.5 before OVER. m_BallResultCheck fires on entering both FADEOUT and
 * OVER. CheckAward puts alpha back to full.
 */
using UnityEngine;

namespace Game41
{
	public class BonusBallResult : MonoBehaviour
	{
		public UISprite m_BallResult;
		public NumberShow m_BallNumber;
		public BonusBallResult.enuStatus m_enuStatus;

		private void Awake()
		{
			// Requires child objects named "Result" and "Number"; their components replace any
			// inspector values.
			this.m_BallResult = base.transform.Find("Result").gameObject.GetComponent<UISprite>();
			this.m_BallNumber = base.transform.Find("Number").gameObject.GetComponent<NumberShow>();
		}

		private void Start()
		{
			this.SetInit();
		}

		private void Update()
		{
			BonusBallResult.enuStatus enuStatus = this.m_enuStatus;
			if (enuStatus != BonusBallResult.enuStatus.FADEIN)
			{
				if (enuStatus == BonusBallResult.enuStatus.FADEOUT)
				{
					if (this.StartFadeOut)
					{
						if (this.m_fAlpha > 0.5f)
						{
							// From 1 down to 0.5 at 0.025 per frame takes about 20 frames.
							this.m_fAlpha -= 0.025f;
						}
						else
						{
							this.m_fAlpha = 0.5f;
							this.SwitchStatus(BonusBallResult.enuStatus.OVER);
						}
						// Results below the UnLock index are numbers, so alpha goes to the number
						// display; all others use the result sprite.
						if (this.m_iBallResult <= BonusGame.BonusBallResultIndex_UnLock - 1L)
						{
							this.m_BallNumber.SetAlpha(this.m_fAlpha);
						}
						else
						{
							this.m_BallResult.alpha = this.m_fAlpha;
						}
					}
				}
			}
			else
			{
				if (this.m_fAlpha < 1f)
				{
					// From 0 up to 1 at 0.05 per frame takes about 20 frames.
					this.m_fAlpha += 0.05f;
				}
				else
				{
					this.m_fAlpha = 1f;
					this.SwitchStatus(BonusBallResult.enuStatus.FADEOUT);
				}
				if (this.m_iBallResult <= BonusGame.BonusBallResultIndex_UnLock - 1L)
				{
					this.m_BallNumber.SetAlpha(this.m_fAlpha);
				}
				else
				{
					this.m_BallResult.alpha = this.m_fAlpha;
				}
			}
		}

		public event BonusBallResult.BallResultCheck m_BallResultCheck;

		private void SwitchStatus(BonusBallResult.enuStatus e_enuStatus)
		{
			this.m_enuStatus = e_enuStatus;
			BonusBallResult.enuStatus enuStatus = this.m_enuStatus;
			if (enuStatus != BonusBallResult.enuStatus.FADEIN)
			{
				if (enuStatus != BonusBallResult.enuStatus.FADEOUT)
				{
					if (enuStatus == BonusBallResult.enuStatus.OVER)
					{
						this.m_fAlpha = 0.5f;
						if (this.m_BallResultCheck != null)
						{
							this.m_BallResultCheck();
						}
						if (this.m_iBallResult <= BonusGame.BonusBallResultIndex_UnLock - 1L)
						{
							this.m_BallNumber.SetAlpha(this.m_fAlpha);
						}
						else
						{
							this.m_BallResult.alpha = this.m_fAlpha;
						}
					}
				}
				else
				{
					// Entering FADEOUT notifies listeners at once and clears StartFadeOut, so a
					// SetFadeOut made during fade-in is discarded and must be repeated afterwards.
					if (this.m_BallResultCheck != null)
					{
						this.m_BallResultCheck();
					}
					if (this.m_iBallResult <= BonusGame.BonusBallResultIndex_UnLock - 1L)
					{
						this.m_BallNumber.SetAlpha(this.m_fAlpha);
					}
					else
					{
						this.m_BallResult.alpha = this.m_fAlpha;
					}
					this.StartFadeOut = false;
					this.m_fAlpha = 1f;
				}
			}
			else
			{
				this.m_fAlpha = 0f;
				if (this.m_iBallResult <= BonusGame.BonusBallResultIndex_UnLock - 1L)
				{
					this.m_BallNumber.SetAlpha(this.m_fAlpha);
				}
				else
				{
					this.m_BallResult.alpha = this.m_fAlpha;
				}
			}
		}

		public void SetFadeOut()
		{
			this.StartFadeOut = true;
		}

		public void CheckAward()
		{
			this.m_fAlpha = 1f;
			if (this.m_iBallResult <= BonusGame.BonusBallResultIndex_UnLock - 1L)
			{
				this.m_BallNumber.SetAlpha(this.m_fAlpha);
			}
			else
			{
				this.m_BallResult.alpha = this.m_fAlpha;
			}
		}

		public void SetResult(long e_BallResult)
		{
			this.m_iBallResult = e_BallResult;
			if (e_BallResult <= BonusGame.BonusBallResultIndex_UnLock - 1L)
			{
				this.m_BallNumber.SetNumber(e_BallResult);
			}
			else
			{
				// A result index that matches none of these constants leaves the previous sprite
				// name in place.
				if (e_BallResult == BonusGame.BonusBallResultIndex_UnLock)
				{
					this.m_BallResult.spriteName = "sl_03";
				}
				else
				{
					if (e_BallResult == BonusGame.BonusBallResultIndex_LevelUp)
					{
						this.m_BallResult.spriteName = "sl_04";
					}
					else
					{
						if (e_BallResult == BonusGame.BonusBallResultIndex_LevelMax)
						{
							this.m_BallResult.spriteName = "sl_05";
						}
						else
						{
							if (e_BallResult == BonusGame.BonusBallResultIndex_GameOver)
							{
								this.m_BallResult.spriteName = "sl_06";
							}
						}
					}
				}
			}
			// Every result starts its fade from alpha 0.
			this.SwitchStatus(BonusBallResult.enuStatus.FADEIN);
		}

		/// <summary>
		/// Hides both displays and parks in INIT, which Update and SwitchStatus leave untouched.
		/// </summary>
		public void SetInit()
		{
			this.m_BallNumber.DestroyNumber();
			this.m_BallResult.alpha = 0f;
			this.m_BallNumber.gameObject.SetActive(true);
			this.SwitchStatus(BonusBallResult.enuStatus.INIT);
		}

		private float m_fAlpha;

		private bool StartFadeOut;

		private long m_iBallResult;

		public delegate void BallResultCheck();

		public enum enuStatus
		{
			INIT,
			FADEIN,
			FADEOUT,
			OVER
		}
	}
}
