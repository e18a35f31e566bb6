/*
 * Steps a UI2DSprite through the AniTexture frames, advancing one frame whenever the frame counter
 * mDelta exceeds tickDelay. Setting bPlay starts playback on the next LateUpdate, which sets the
 * end bound and _bStart. Update then moves forward, or backward with bReversOnce. At the end it
 * either loops back to nCycleStartIndex (nStartIndex when -1) if bEndStop is false, or stops.
 * ReSet rewinds to nStartIndex and shows that frame at once. ExecuteInEditMode makes it run in the
 * editor too.
 */
using UnityEngine;

namespace Game05
{
	[ExecuteInEditMode]
	public class UI2DSpriteAni : MonoBehaviour
	{
		public float tickDelay;

		public bool bEndStop = true;

		public int nCycleStartIndex = -1;

		public int nCycleEndIndex = -1;

		public int nStartIndex;

		public Sprite[] AniTexture;

		public int AtuoFindIndex;

		public bool bReversOnce;

		public bool bAtuoFindAll;

		private int nNowIndex;

		private int nNowEndIndex;

		public bool _bStart;

		private UI2DSprite _Texture;

		private float mDelta;

		public bool bPlay = true;

		public string textureName = string.Empty;

		public string NumRepresented = "00";

		private void Awake()
		{
			this._Texture = base.GetComponent<UI2DSprite>();
			// An nCycleEndIndex of -1 means the whole array.
			this.nNowEndIndex = this.nCycleEndIndex;
			if (this.nCycleEndIndex == -1)
			{
				this.nNowEndIndex = this.AniTexture.Length;
			}
		}

		private void Start()
		{
			this.nNowIndex = this.nStartIndex;
		}

		private void Update()
		{
			if (!this._bStart)
			{
				return;
			}
			this.mDelta += 1f;
			// With tickDelay 2 the counter must reach 3, so a new frame shows on every third
			// Update.
			if (this.mDelta > this.tickDelay)
			{
				if (!this.bReversOnce)
				{
					this.nNowIndex++;
					if (this.nNowIndex < this.nNowEndIndex)
					{
						this._Texture.nextSprite = this.AniTexture[this.nNowIndex];
					}
					else if (!this.bEndStop)
					{
						if (this.nCycleStartIndex == -1)
						{
							this.nNowIndex = this.nStartIndex;
						}
						else
						{
							this.nNowIndex = this.nCycleStartIndex;
						}
						this._Texture.nextSprite = this.AniTexture[this.nNowIndex];
					}
					else if (this.nNowEndIndex != this.AniTexture.Length)
					{
						this.nNowEndIndex = this.AniTexture.Length;
						if (this.nNowIndex < this.nNowEndIndex)
						{
							this._Texture.nextSprite = this.AniTexture[this.nNowIndex];
						}
					}
					else
					{
						// Parks the index on the last entry; IsEnd turns true once bPlay is also
						// false.
						this._bStart = false;
						this.nNowIndex = this.AniTexture.Length - 1;
					}
				}
				else
				{
					this.nNowIndex--;
					if (this.nNowIndex >= 0)
					{
						this._Texture.nextSprite = this.AniTexture[this.nNowIndex];
					}
					else if (!this.bEndStop)
					{
						if (this.nCycleStartIndex == -1)
						{
							this.nNowIndex = this.nStartIndex;
						}
						else
						{
							this.nNowIndex = this.nCycleStartIndex;
						}
						this._Texture.nextSprite = this.AniTexture[this.nNowIndex];
					}
					else if (this.nNowEndIndex != this.AniTexture.Length)
					{
						this.nNowEndIndex = this.AniTexture.Length;
						if (this.nNowIndex >= 0 && this.nNowIndex < this.nNowEndIndex)
						{
							this._Texture.nextSprite = this.AniTexture[this.nNowIndex];
						}
					}
					else
					{
						this._bStart = false;
						this.nNowIndex = this.AniTexture.Length - 1;
					}
				}
				this.mDelta = 0f;
			}
		}

		private void LateUpdate()
		{
			if (!this.bPlay)
			{
				return;
			}
			// bPlay is a one-shot request, cleared so playback is not restarted every frame; the
			// current index is kept, not rewound.
			this.bPlay = false;
			this.nNowEndIndex = this.nCycleEndIndex;
			if (this.nCycleEndIndex == -1)
			{
				this.nNowEndIndex = this.AniTexture.Length;
			}
			this._bStart = true;
		}

		public void ReSet()
		{
			this.nNowIndex = this.nStartIndex;
			this.nNowEndIndex = this.nCycleEndIndex;
			if (this.nCycleEndIndex == -1)
			{
				this.nNowEndIndex = this.AniTexture.Length;
			}
			// Sets sprite2D directly, whereas playback goes through nextSprite.
			this._Texture.sprite2D = this.AniTexture[this.nNowIndex];
		}

		public bool IsEnd()
		{
			// True for a stopping animation that has finished with no pending play request, and
			// always true for a looping one.
			return (this.bEndStop && !this._bStart && !this.bPlay) || !this.bEndStop;
		}
	}
}
