/*
 * Animates one reel cell as two stacked sprites scrolled downward, with animateType as its state:
 * 0 idle, 1 spinning on random symbols, 2 spinning until the next wrap places the destination, 3
 * scrolling it to rest, 4 a damped bounce. start or MaryStart enters state 1, and stop, SetStop or
 * the auto-stop timer moves it to state 2. The owning Game32FrameMachine calls FrameUnitUpdate
 * once per frame, and this unit calls its jobDone when the bounce ends.
 */
using System;
using UnityEngine;

namespace Game32
{
	public class Game32FrameUnit : MonoBehaviour
	{
		public UISprite upPic;

		public UISprite downPic;

		public int autoStopTick = 48;

		public float topSpeed = 44f;

		public float ace = 5f;

		public float stopTime;

		[HideInInspector]
		public float amp = 0.8f;

		public float dec = 0.55f;

		public int singleTextureHeight = 210;

		private float currentSpeed = 1f;

		private float trackTime;

		private int animateType;

		private float stopDegree;

		private int destination;

		private float currentHead;

		private Vector3 uplocation = new Vector3(0f, 0f, 0f);

		private Vector3 downlocation = new Vector3(0f, 0f, 0f);

		private int upIndex;

		private int downIndex;

		private string[] textureNames;

		private Game32FrameMachine mother;

		private bool isShow;

		private bool isAutoStop;

		public bool isDone;

		public void construct(Game32FrameMachine imother, UIAtlas atlas, string[] itextureNames, int isingleTextureHeight)
		{
			this.mother = imother;
			this.upPic.atlas = atlas;
			this.downPic.atlas = atlas;
			this.textureNames = itextureNames;
			this.upPic.width = isingleTextureHeight;
			this.upPic.height = isingleTextureHeight;
			this.downPic.width = isingleTextureHeight;
			this.downPic.height = isingleTextureHeight;
			this.upPic.spriteName = itextureNames[0];
			this.downPic.spriteName = itextureNames[0];
		}

		public void FrameUnitUpdate()
		{
			if (this.animateType == 0)
			{
				return;
			}
			if (this.animateType == 1)
			{
				// Speed grows fivefold per frame until it hits topSpeed: from 1 it goes to 5, then
				// 25, then 44.
				this.currentSpeed *= this.ace;
				if (this.currentSpeed > this.topSpeed)
				{
					this.currentSpeed = this.topSpeed;
				}
				this.currentHead -= this.currentSpeed;
				// When the upper sprite reaches the bottom, it jumps up one symbol height (210)
				// and takes a random index from 0 to 8. The old upper symbol moves to the lower
				// sprite.
				if (this.currentHead <= 0f)
				{
					this.currentHead += (float)this.singleTextureHeight;
					this.downIndex = this.upIndex;
					this.upIndex = UnityEngine.Random.Range(0, 9);
					switch (Game32Main.GetInstance.currentSlotState)
					{
					case Game32Main.SlotState.downpic:
						// The first wrap after SetItemInit changes only the upper sprite and
						// leaves the lower one as it was.
						if (!this.isShow)
						{
							this.upPic.spriteName = this.textureNames[this.upIndex];
							this.isShow = true;
						}
						else
						{
							this.upPic.spriteName = this.textureNames[this.upIndex];
							this.downPic.spriteName = this.textureNames[this.downIndex];
						}
						break;
					case Game32Main.SlotState.uppic:
						if (!this.isShow)
						{
							this.upPic.spriteName = this.textureNames[this.upIndex];
							this.isShow = true;
						}
						else
						{
							this.upPic.spriteName = this.textureNames[this.upIndex];
							this.downPic.spriteName = this.textureNames[this.downIndex];
						}
						break;
					}
				}
				this.fixPositioning();
				if (this.isAutoStop)
				{
					this.trackTime += 1f;
					// stopTime counts frames from the moment AutoStop armed the timer. Page 0 uses
					// SetStop, which keeps the current speed and amp; other pages use stop.
					if (this.trackTime >= this.stopTime)
					{
						if (Game32Root.GetInstance.currentPage == 0)
						{
							this.SetStop();
						}
						else
						{
							this.stop(false);
						}
					}
				}
			}
			else if (this.animateType == 2)
			{
				this.currentHead -= this.currentSpeed;
				if (this.currentHead <= 0f)
				{
					this.currentHead += (float)this.singleTextureHeight;
					this.downIndex = this.upIndex;
					// The destination enters on the upper sprite at this wrap, and state 3 then
					// scrolls it down until the head reaches 0.
					this.upIndex = this.destination;
					this.upPic.spriteName = this.textureNames[this.upIndex];
					this.downPic.spriteName = this.textureNames[this.downIndex];
					this.animateType = 3;
				}
				this.fixPositioning();
			}
			else if (this.animateType == 3)
			{
				this.currentHead -= this.currentSpeed;
				if (this.currentHead <= 0f)
				{
					this.stopDegree = 0f;
					this.animateType = 4;
				}
				this.fixPositioning();
			}
			else if (this.animateType == 4)
			{
				// The speed shrinks by dec each frame while the position swings by
				// cos(stopDegree). From 44 with dec 0.55, the speed drops below 0.5 after 8
				// frames: 24.2, 13.3, 7.3, 4.0, 2.2, 1.2, 0.67, 0.37.
				this.currentSpeed *= this.dec;
				this.currentHead = this.currentSpeed * Mathf.Cos(this.stopDegree);
				this.fixPositioning();
				this.stopDegree += this.amp;
				if ((double)this.currentSpeed < 0.5)
				{
					this.animateType = 0;
					this.isDone = true;
					this.isAutoStop = false;
					// isDone is set before jobDone so that the machine's column check already
					// counts this cell as finished.
					this.mother.jobDone();
				}
			}
		}

		private void fixPositioning()
		{
			this.uplocation.y = this.currentHead;
			this.downlocation.y = this.currentHead - (float)this.singleTextureHeight;
			this.upPic.transform.localPosition = this.uplocation;
			this.downPic.transform.localPosition = this.downlocation;
		}

		public bool GetSlotDone()
		{
			return this.isDone;
		}

		public void stop(bool isStopAll = false)
		{
			// Only a spinning unit reacts. The stop runs at topSpeed with amp 1, and clearing
			// isAutoStop and stopTime keeps the timer from firing again.
			if (this.animateType != 1)
			{
				return;
			}
			this.amp = 1f;
			this.currentSpeed = this.topSpeed;
			this.isAutoStop = false;
			this.stopTime = -1f;
			if (this.animateType < 2)
			{
				// During stop-all the machine plays one shared sound instead.
				if (!isStopAll)
				{
					AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(2), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
				}
				this.animateType = 2;
			}
		}

		public void AutoStop()
		{
			// amp is reset even when the unit is not spinning, but the timer is armed only in
			// state 1.
			this.amp = 0.8f;
			if (this.animateType != 1)
			{
				return;
			}
			this.isAutoStop = true;
		}

		public void start()
		{
			this.isDone = false;
			this.animateType = 1;
		}

		public void MaryStart(int idestination)
		{
			this.destination = idestination;
			this.isDone = false;
			this.animateType = 1;
		}

		public void SetDestination(int idestination)
		{
			this.destination = idestination;
		}

		public void SetItemInit()
		{
			this.isShow = false;
		}

		private void SetStop()
		{
			if (this.isAutoStop)
			{
				if (this.animateType == 1)
				{
					AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(2), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
					this.animateType = 2;
				}
			}
		}

		public void Reset()
		{
			this.trackTime = 0f;
		}
	}
}
