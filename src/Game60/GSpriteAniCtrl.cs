/*
 * Plays a frame-by-frame animation on an NGUI UISprite by naming frames as prefix plus index.
 * Setting bPlayOnce enables the component. LateUpdate turns that request into active play and
 * reloads the play count. Update then steps the index from nStartIndex to nEndIndex, wrapping and
 * counting down plays until a stop condition holds. SetPrefix re-derives the prefix from the
 * sprite's current name, so frames always follow the name already shown. The callbacks report the
 * prefix when play stops and the game object on each wrap or stop-at.
 */
using UnityEngine;

namespace Game60
{
	public class GSpriteAniCtrl : MonoBehaviour
	{
		public delegate void IconPrefixDelegate(string iconPrefix);

		public delegate void IconObjDelegate(GameObject icon);

		public string mPrefix = "";

		/// <summary>
		/// Numeric format string for the index. For example, "00" turns 7 into "07", and empty
		/// gives "7".
		/// </summary>
		public string indexNumLength = "";

		public int nStartIndex = 1;

		public int nEndIndex = 12;

		public int nPlayTimes = 1;

		private int _nPlayTimes = 1;

		public float tickDelay;

		public bool _bPlayOnce;

		public IconPrefixDelegate GetIconPrefix = null;

		public IconObjDelegate GetIconObj = null;
		public bool bPlayOnce
		{
			get
			{
				return this._bPlayOnce;
			}
			set
			{
				this._bPlayOnce = value;
				if (this._bPlayOnce)
				{
					// Turning the component on lets LateUpdate see the request; Start disables it
					// otherwise.
					base.enabled = true;
				}
			}
		}

		public bool bIsSetPrefix = false;

		public bool bAlwaysPlay = false;

		public bool bStopPlay = false;

		public UIAtlas NextAtlas = null;

		public string NextSprite = null;

		public bool bNeedChange = false;

		public bool bReversOnce = false;

		public bool bStopAtOnce = false;

		public int nStopAt = 0;

		public bool bIsPlayEnd
		{
			get
			{
				// True once play has stopped and no play request or stop-at target is pending.
				return !this.mActive && !this.bPlayOnce && !this.bStopAtOnce;
			}
		}

		public UISprite mSprite;

		private float mDelta;

		private int mIndex;

		private bool mActive = false;

		private void Start()
		{
			// Unless it always plays or bPlayOnce is already set, the component stays disabled until
			// bPlayOnce is set.
			this.RebuildSpriteList();
			if (!this.bAlwaysPlay && !this._bPlayOnce)
			{
				base.enabled = false;
			}
		}

		private void Update()
		{
			if (this.mActive)
			{
				if (this.mSprite != null)
				{
					if (Application.isPlaying)
					{
						// Counts Update calls, not seconds. The frame advances on the call where
						// mDelta first exceeds tickDelay: with tickDelay 2, every third Update,
						// and with 0, every Update.
						this.mDelta += 1f;
						if (this.mDelta > this.tickDelay)
						{
							// Passing nEndIndex wraps back to nStartIndex and uses up one play.
							// For example, with nPlayTimes 2 the count goes 2 to 1 on the first
							// wrap, which continues, then to 0, which stops.
							if (++this.mIndex > this.nEndIndex)
							{
								this.mIndex = this.nStartIndex;
								this._nPlayTimes--;
								// On a wrap, the stop-at check can only succeed when nStopAt
								// equals nStartIndex, since mIndex was just reset.
								if (this.bStopPlay || (!this.bAlwaysPlay && this._nPlayTimes <= 0) || (this.bStopAtOnce && this.mIndex == this.nStopAt))
								{
									if (this.GetIconPrefix != null)
									{
										this.GetIconPrefix(this.mPrefix);
									}
									this.bStopPlay = false;
									// The atlas and sprite are swapped only when both NextSprite
									// and NextAtlas are set.
									if (this.bNeedChange && this.NextSprite != null)
									{
										if (this.NextAtlas != null)
										{
											this._nPlayTimes = this.nPlayTimes;
											this.mSprite.atlas = this.NextAtlas;
											this.mSprite.spriteName = this.NextSprite;
											this.SetPrefix();
											this.bNeedChange = false;
											this.mActive = false;
											base.enabled = false;
											this.bReversOnce = false;
										}
									}
									this.mActive = false;
									base.enabled = false;
								}
								if (this.bReversOnce)
								{
									this.SetPrefix();
									// In reverse mode the shown number is mirrored. With range
									// 1..12, index 1 shows frame 12 and index 12 shows frame 1.
									this.mSprite.spriteName = (this.mPrefix + (this.nEndIndex - this.mIndex + 1).ToString(this.indexNumLength));
								}
								else
								{
									this.SetPrefix();
									// This path is reached only when the block above just stopped
									// play, so a pending stop-at frame is shown instead of the
									// start frame.
									if (!this.mActive && !base.enabled && this.bStopAtOnce)
									{
										this.mSprite.spriteName = (this.mPrefix + this.nStopAt.ToString(this.indexNumLength));
										this.bStopAtOnce = false;
									}
									else
									{
										this.mSprite.spriteName = (this.mPrefix + this.mIndex.ToString(this.indexNumLength));
									}
								}
								this.bReversOnce = false;
								this.mDelta = 0f;
								if (this.GetIconObj != null)
								{
									this.GetIconObj(base.gameObject);
								}
							}
							else
							{
								if (this.mActive)
								{
									this.SetPrefix();
									if (this.bReversOnce)
									{
										this.mSprite.spriteName = (this.mPrefix + (this.nEndIndex - this.mIndex + 1).ToString(this.indexNumLength));
									}
									else
									{
										this.mSprite.spriteName = (this.mPrefix + this.mIndex.ToString(this.indexNumLength));
									}
								}
								// Outside a wrap, reaching nStopAt ends play on that frame. It
								// returns without disabling the component, but mActive false keeps
								// Update idle.
								if (this.bStopAtOnce && this.mIndex == this.nStopAt)
								{
									this.mSprite.spriteName = (this.mPrefix + this.mIndex.ToString(this.indexNumLength));
									this.mActive = false;
									this.bStopPlay = false;
									this.bStopAtOnce = false;
									this.mActive = false;
									if (this.GetIconPrefix != null)
									{
										this.GetIconPrefix(this.mPrefix);
									}
									if (this.GetIconObj != null)
									{
										this.GetIconObj(base.gameObject);
									}
									return;
								}
								this.mDelta = 0f;
							}
						}
					}
				}
			}
		}

		private void LateUpdate()
		{
			if (this._bPlayOnce)
			{
				// LateUpdate runs after Update, so the first frame step happens on the following
				// frame.
				this.mActive = true;
				this._bPlayOnce = false;
				this._nPlayTimes = this.nPlayTimes;
			}
		}

		private void RebuildSpriteList()
		{
			if (this.mSprite == null)
			{
				this.mSprite = base.GetComponent<UISprite>();
			}
			// Rewinds to the first frame, so any earlier progress is discarded.
			this.mIndex = this.nStartIndex;
		}

		public void Reset()
		{
			if (this.bIsSetPrefix)
			{
				this.SetPrefix();
			}
			this.mIndex = this.nStartIndex;
			if (this.bReversOnce)
			{
				this.mSprite.spriteName = (this.mPrefix + (this.nEndIndex - this.mIndex + 1).ToString(this.indexNumLength));
			}
			else
			{
				this.mSprite.spriteName = (this.mPrefix + this.mIndex.ToString(this.indexNumLength));
			}
		}

		public void SetSpriteName(string name)
		{
			this.SetPrefix();
			this.mSprite.spriteName = name;
			this.mSprite.MakePixelPerfect();
		}

		public void SetAlpha(float alpha)
		{
			this.mSprite.alpha = alpha;
		}

		private void SetPrefix()
		{
			// Keeps the text up to the first underscore. For example, "slot_07" gives "slot_", and
			// "a_b_3" gives "a_". A name with no underscore gives an empty prefix.
			if (this.mSprite.spriteName.Contains("_"))
			{
				string[] array = this.mSprite.spriteName.Split('_');
				this.mPrefix = array[0] + "_";
			}
			else
			{
				this.mPrefix = string.Empty;
			}
		}
	}
}
