/*
 * Builds a w-by-h grid of reel units from a prefab and drives them every frame. Update first
 * counts frames once a result has arrived, then advances every unit, then starts units as
 * animateType says. SetResult passes zero-based destinations to the units, and start or marryStart
 * chooses between starting one unit per frame or all at once. Each unit calls jobDone when it
 * settles, and once every counted unit is done, finished returns control to Game32Main on page 0.
 */
using System;
using UnityEngine;

namespace Game32
{
	public class Game32FrameMachine : MonoBehaviour
	{
        public UIAtlas atlas;

		/// <summary>
		/// Zero-based symbol index per unit. Every loop uses its length, not singleFields.Length,
		/// so in specialFrame mode the loops reach two fewer units.
		/// </summary>
		private int[] allDestination;

		private int animateType;

		private int counter;

		private int step;

		private int done;

		private float[] SlotStopTime;

		/// <summary>
		/// Counts Update frames after isReceiveResult becomes true. It stops at 48, where the stop
		/// requests go out, and only Reset sets it back to 0.
		/// </summary>
		private float trackTime;

		public GameObject framePrefeb;

		public Game32FrameUnit[] singleFields;

		public int deltaX;

		public int deltaY;

		public int textureHeight = 150;

		public int textureWidth = 150;

		public int w = 5;

		public int h = 3;

		private string[] textureNames = new string[]
		{
			"icon0_1",
			"icon1_1",
			"icon2_1",
			"icon3_1",
			"icon4_1",
			"icon5_1",
			"icon6_1",
			"icon7_1",
			"icon8_1"
		};

		public float movePosX = -348f;

		public bool specialFrame;

		private void Awake()
		{
			int cellCount = this.w * this.h;
			this.singleFields = new Game32FrameUnit[cellCount];
			this.SlotStopTime = new float[cellCount];
			for (int i = 0; i < cellCount; i++)
			{
				GameObject frame = UnityEngine.Object.Instantiate<GameObject>(this.framePrefeb);
				int row = i / this.w;
				// Cells fill row by row: with w = 5, cell 7 goes under Panel1 at column 2, so its
				// x is movePosX + 2 * deltaX.
				frame.transform.parent = base.transform.Find(string.Format("Panel{0}", row));
				frame.transform.localScale = new Vector3(1f, 1f, 1f);
				frame.transform.localPosition = new Vector3(this.movePosX + this.deltaX * (i % this.w), 0f, 0f);
				// The auto-stop delay grows by 5 unit frames per cell, so after AutoStop cell 0
				// stops at once and cell 14 stops 70 frames later.
				this.SlotStopTime[i] = i * 5f;
				if (!this.specialFrame)
				{
					this.allDestination = new int[cellCount];
					frame.name = string.Format("Frame{0}", i);
					this.singleFields[i] = frame.GetComponent<Game32FrameUnit>();
					this.singleFields[i].construct(this, this.atlas, this.textureNames, this.textureHeight);
				}
				else
				{
					this.allDestination = new int[cellCount - 2];
					int slot = 0;
					if (i == 0)
					{
						frame.name = "Frame0";
						slot = 4;
					}
					else if (i > 0 && i < 5)
					{
						slot = i - 1;
					}
					else if (i == 5)
					{
						slot = i;
					}
					frame.name = string.Format("Frame{0}", slot);
					this.singleFields[slot] = frame.GetComponent<Game32FrameUnit>();
					this.singleFields[slot].construct(this, this.atlas, this.textureNames, this.textureHeight);
				}
			}
			this.SetTime();
		}

		private void Update()
		{
			// Once trackTime reaches 48, this branch repeats every frame until Reset, which is why
			// the page-0 turbo stop-all is guarded by the trigger flag.
			if (Game32Root.GetInstance.isReceiveResult)
			{
				if (this.trackTime == 48f)
				{
					if (Game32Main.GetInstance.GetIsTurbo())
					{
						if (Game32Root.GetInstance.currentPage == 0)
						{
							if (!MainFrame.GetInstance.GetSlotTriggerStopAll())
							{
								MainFrame.GetInstance.SetSlotTriggerStopAll(true);
								Game32Main.GetInstance.OnbtnAllStop();
							}
						}
						else
						{
							for (int i = 0; i < this.allDestination.Length; i++)
							{
								this.singleFields[i].stop(false);
							}
						}
					}
					else if (Game32Root.GetInstance.currentPage == 0)
					{
						for (int j = 0; j < this.allDestination.Length; j++)
						{
							this.singleFields[j].AutoStop();
						}
					}
					else
					{
						for (int k = 0; k < this.allDestination.Length; k++)
						{
							this.singleFields[k].stop(false);
						}
					}
				}
				else
				{
					this.trackTime += 1f;
				}
			}
			for (int l = 0; l < this.allDestination.Length; l++)
			{
				this.singleFields[l].FrameUnitUpdate();
			}
			if (this.animateType == 0)
			{
				return;
			}
			if (this.animateType == 1)
			{
				// counter is an int, so counter % 0.5f is always 0 and one unit starts per Update,
				// in cell order.
				if (this.counter % 0.5f == 0f)
				{
					this.singleFields[this.step].start();
					this.step++;
					if (this.step == this.allDestination.Length)
					{
						this.animateType = 0;
					}
				}
				this.counter++;
			}
			else if (this.animateType == 2)
			{
				this.step = 0;
				while (this.step < this.allDestination.Length)
				{
					this.singleFields[this.step].MaryStart(this.allDestination[this.step]);
					this.step++;
				}
				this.animateType = 0;
			}
		}

		public void SetResult(int[] idestination)
		{
			Game32Root.GetInstance.isReceiveResult = true;
			for (int i = 0; i < this.allDestination.Length; i++)
			{
				// Results arrive one-based, so a result of 3 becomes index 2 and the unit lands on
				// textureNames[2].
				this.allDestination[i] = idestination[i] - 1;
				this.singleFields[i].SetDestination(this.allDestination[i]);
			}
		}

		public void start(int type)
		{
			this.counter = 0;
			this.step = 0;
			this.done = 0;
			if (type == 1)
			{
				this.animateType = 2;
			}
			else
			{
				this.animateType = 1;
			}
		}

		public void marryStart(int type, int[] idestination)
		{
			for (int i = 0; i < this.allDestination.Length; i++)
			{
				// Unlike SetResult, these values are copied without subtracting 1.
				this.allDestination[i] = idestination[i];
			}
			this.counter = 0;
			this.step = 0;
			this.done = 0;
			if (type == 1)
			{
				this.animateType = 2;
			}
			else
			{
				this.animateType = 1;
			}
		}

		public void stopAll()
		{
			for (int i = 0; i < this.allDestination.Length; i++)
			{
				this.singleFields[i].stop(true);
			}
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(2), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
		}

		public void stopLine(int line)
		{
			for (int i = 0; i < this.h; i++)
			{
				this.singleFields[i * this.w + line].stop(false);
			}
		}

		public void jobDone()
		{
			this.done++;
			if (Game32Root.GetInstance.currentPage == 0)
			{
				// A column's stop button turns off once all three of its cells are done; the
				// offsets 5 and 10 assume a row width of 5.
				for (int i = 0; i < this.w; i++)
				{
					if (this.singleFields[i].GetSlotDone())
					{
						if (this.singleFields[i + 5].GetSlotDone())
						{
							if (this.singleFields[i + 10].GetSlotDone())
							{
								Game32Main.GetInstance.SetStopActive(false, i);
							}
						}
					}
				}
			}
			if (Game32Root.GetInstance.currentPage == 0)
			{
				MainFrame.GetInstance.SetSlotRollSoundRoop();
			}
			if (this.done == this.allDestination.Length)
			{
				this.finished();
			}
		}

		public void SetItemInit()
		{
			for (int i = 0; i < this.allDestination.Length; i++)
			{
				this.singleFields[i].SetItemInit();
			}
		}

		public void SetTime()
		{
			for (int i = 0; i < this.allDestination.Length; i++)
			{
				this.singleFields[i].stopTime = this.SlotStopTime[i];
			}
		}

		private void finished()
		{
			if (Game32Root.GetInstance.currentPage == 0)
			{
				MainFrame.GetInstance.StopSlotRollSound();
				Game32Main.GetInstance.FinishedGame();
				Game32Main.GetInstance.StartShowBtnStop(false);
				// Restores the per-cell delays, because stop sets a unit's stopTime to -1.
				this.SetTime();
			}
		}

		public void Reset()
		{
			this.trackTime = 0f;
			for (int i = 0; i < this.allDestination.Length; i++)
			{
				this.singleFields[i].Reset();
			}
		}
	}
}
