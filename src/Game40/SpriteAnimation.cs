/*
 * Steps a UISprite through the frames names, advancing one frame every Speed Update calls. It can
 * loop, hold on the last frame, or deactivate its object there, and IsPlayOver reports reaching
 * the end. PlayBack reverses the frame order in place from a copy taken in Awake, and OnDisable
 * restores that order and shows frame 0.
 */
using UnityEngine;

namespace Game40
{
	public class SpriteAnimation : MonoBehaviour
	{
		public int Speed = 1;

		public string[] frames;

		public bool IsLoop;

		public bool IsOverDisable;

		public bool IsPlayOver;

		private UISprite m_Sprite;

		private int mIndex;

		private int i;

		private string[] tempframes;

		private bool IsPlayBack;

		private int Timer;

		private void Awake()
		{
			// A forward-order copy, so PlayBack can reverse frames and OnDisable can undo it.
			this.tempframes = new string[this.frames.Length];
			this.i = 0;
			while (this.i < this.frames.Length)
			{
				this.tempframes[this.i] = this.frames[this.i];
				this.i++;
			}
			if (this.m_Sprite == null)
			{
				this.m_Sprite = base.gameObject.GetComponent<UISprite>();
			}
		}

		private void OnDisable()
		{
			this.mIndex = 0;
			if (this.IsPlayBack)
			{
				this.i = 0;
				while (this.i < this.frames.Length)
				{
					this.frames[this.i] = this.tempframes[this.i];
					this.i++;
				}
				this.IsPlayBack = false;
			}
			this.m_Sprite.spriteName = this.frames[this.mIndex];
		}

		public void PlayBack()
		{
			this.IsPlayBack = true;
			this.i = 0;
			while (this.i < this.frames.Length)
			{
				// Mirror of the saved order; with 4 frames, frames[0] gets the old frames[3].
				this.frames[this.i] = this.tempframes[this.frames.Length - 1 - this.i];
				this.i++;
			}
			this.Init();
		}

		public void Init()
		{
			this.mIndex = 0;
			this.IsPlayOver = false;
			this.Timer = 0;
		}

		public int FrameIndex
		{
			get
			{
				return this.mIndex;
			}
			set
			{
				this.mIndex = value;
			}
		}

		private void Update()
		{
			this.Timer++;
			// Exact equality means Speed must be at least 1. With Speed 3 the sprite changes every
			// third frame.
			if (this.Timer == this.Speed)
			{
				if (this.mIndex >= this.frames.Length - 1)
				{
					this.IsPlayOver = true;
				}
				else
				{
					this.IsPlayOver = false;
				}
				// When holding on the last frame, Timer is not reset, so it passes Speed and no
				// further step happens until Init clears it.
				if (!this.IsLoop && this.mIndex >= this.frames.Length - 1)
				{
					if (!this.IsOverDisable)
					{
						return;
					}
					base.gameObject.gameObject.SetActive(false);
					this.Timer = 0;
					return;
				}
				this.mIndex++;
				if (this.mIndex > this.frames.Length - 1)
				{
					this.mIndex = 0;
				}
				this.m_Sprite.spriteName = this.frames[this.mIndex];
				this.Timer = 0;
			}
		}
	}
}
