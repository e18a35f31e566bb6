/*
 * Runs a board of slot cells, each a SlotGridMgr, through a spin cycle driven by a gameStatus
 * state machine in Update. spinByOrder starts the cells spinning in three waves. stopAfter2Second
 * supplies each cell's final icon and raises a signal. The board then waits 35 frames, stops the
 * cells in the same waves, and polls every cell's GridStatus, calling
 * mother.callBackNormalFrameAllStoped once all are idle. Other calls replay cells to chosen icons,
 * play per-cell movies, or slide the whole board 960 units off or onto the screen.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game45
{
	public class NormalGameMgr : MonoBehaviour
	{

		public GameControler mother;

		public UISprite[] lightFrames;

		public List<SlotGridMgr> m_AllSlotMgr = new List<SlotGridMgr> ();

		private int gameStatus;

		private int animateCount;

		private int temp;

		private bool[] complementLocations = new bool[19];

		private Vector3 animatePostion = new Vector3 ();

		private bool serverSignal;

		public GameControler grandmom;

		public AudioSource ronningBG;

		// Use this for initialization

		void Awake ()
		{
			// Gives each cell the light frame with the same index, so lightFrames needs at least
			// as many entries as m_AllSlotMgr.
			for (var i = 0; i < this.m_AllSlotMgr.Count; i++) {
				this.m_AllSlotMgr [i].backLight = this.lightFrames [i];
			}
		}

		public void directSetAllFrame (int[] frameData)
		{
			// frameData is indexed by cell. Reset runs first so the cell's strip and back light
			// are restored before the icon is set.
			for (var i = 0; i < this.m_AllSlotMgr.Count; i++) {
				this.m_AllSlotMgr [i].Reset ();
				this.m_AllSlotMgr [i].directSetFrame (frameData [i]);
			}
		}

		public void spinByOrder ()
		{
			// The signal is cleared even when a spin is already running and the rest of the call
			// is ignored.
			this.serverSignal = false;
			if (this.gameStatus != 0) {
				return;
			}


			this.animateCount = 0;

			this.gameStatus = 1;
		}

		public void stopAfter2Second (int[] fields)
		{
			// fields is indexed by cell and must cover every cell; each cell uses its icon when
			// its reel stops.
			for (var i = 0; i < this.m_AllSlotMgr.Count; i++) {
				this.m_AllSlotMgr [i].finalIcon = fields [i];
			}

			serverSignal = true;
		}

		public void resetComplement ()
		{
			// Clears all 19 location flags that prepareBrowTheseLocation sets.
			for (int i = 0; i < 19; i++) {
				this.complementLocations [i] = false;
			}

		}

		public void prepareBrowTheseLocation (int location, int nextIcon)
		{
			this.m_AllSlotMgr [location].prepareComplement (nextIcon);
			this.complementLocations [location] = true;
		}

		public void spinComplement (int location)
		{
			this.m_AllSlotMgr [location].Spin2 ();
		}

		/// <summary>
		/// Jumps straight to status 5, so the board only waits for cells already set moving (for
		/// example by spinComplement(location)) to settle, then calls back.
		/// </summary>
		public void spinComplement ()
		{
			this.animateCount = 0;
			this.gameStatus = 5;
		}

		public void fieldsPlayMovie (bool[] fields)
		{
			// Only cells flagged true play; SlotGridMgr.playMovie further ignores cells that are
			// not idle.
			for (int i = 0; i < 19; i++) {
				if (fields [i]) {
					this.m_AllSlotMgr [i].playMovie ();
				}
			}
		}

		public void bonusFieldsPlayMovie (bool[] fields)
		{
			for (int i = 0; i < 19; i++) {
				if (fields [i]) {
					this.m_AllSlotMgr [i].playBonusMovie ();
				}
			}
		}

		public void moveOut ()
		{
			this.gameObject.SetActive (true);
			this.animatePostion.x = 0;
			this.gameObject.transform.localPosition = this.animatePostion;
			this.animateCount = 0;

			this.gameStatus = 7;
		}

		public void moveIn ()
		{
			this.gameObject.SetActive (true);
			this.animatePostion.x = -960;
			this.gameObject.transform.localPosition = this.animatePostion;
			this.animateCount = 0;

			this.gameStatus = 8;
		}
	
		// Update is called once per frame
		void Update ()
		{
			if (this.gameStatus == 0) {
				return;
			} else if (this.gameStatus == 1) {
				this.animateCount++;
				// Frame 1 starts the running sound and the first wave (indices 0,5,10,15 and
				// 4,9,14,18). Frame 10 starts the second wave (1,6,11,16 and 3,8,13,17) and frame
				// 20 the last three (2,7,12). Frame 21 moves on to wait for the server signal.
				if (this.animateCount == 1) {

					if (this.grandmom != null) {
						this.ronningBG = this.grandmom.playSound (6, false);
					}
					this.m_AllSlotMgr [0].Spin ();
					this.m_AllSlotMgr [5].Spin ();
					this.m_AllSlotMgr [10].Spin ();
					this.m_AllSlotMgr [15].Spin ();

					this.m_AllSlotMgr [4].Spin ();
					this.m_AllSlotMgr [9].Spin ();
					this.m_AllSlotMgr [14].Spin ();
					this.m_AllSlotMgr [18].Spin ();

				} else if (this.animateCount == 10) {
					this.m_AllSlotMgr [1].Spin ();
					this.m_AllSlotMgr [6].Spin ();
					this.m_AllSlotMgr [11].Spin ();
					this.m_AllSlotMgr [16].Spin ();

					this.m_AllSlotMgr [3].Spin ();
					this.m_AllSlotMgr [8].Spin ();
					this.m_AllSlotMgr [13].Spin ();
					this.m_AllSlotMgr [17].Spin ();

				} else if (this.animateCount == 20) {
					this.m_AllSlotMgr [2].Spin ();
					this.m_AllSlotMgr [7].Spin ();
					this.m_AllSlotMgr [12].Spin ();

				} else if (this.animateCount == 21) {
					this.gameStatus = 2;
				}
			} else if (this.gameStatus == 2) {
				if (this.serverSignal) {
					this.animateCount = 0;
					this.gameStatus = 3;
				}
			} else if (this.gameStatus == 3) {
				// A fixed delay of 35 frames after the signal before any cell is told to stop.
				this.animateCount++;
				if (this.animateCount == 35) {
					this.animateCount = 0;
					this.gameStatus = 4;
				}
			} else if (this.gameStatus == 4) {
				this.animateCount++;
				// Stops in the same waves and timing as the start, with a sound per wave; the
				// running sound stops with the last wave. Stop only affects cells still in free
				// spin.
				if (this.animateCount == 1) {

					if (this.grandmom != null) {
						this.grandmom.playSound (15, false);
					}

					this.m_AllSlotMgr [0].Stop ();
					this.m_AllSlotMgr [5].Stop ();
					this.m_AllSlotMgr [10].Stop ();
					this.m_AllSlotMgr [15].Stop ();

					this.m_AllSlotMgr [4].Stop ();
					this.m_AllSlotMgr [9].Stop ();
					this.m_AllSlotMgr [14].Stop ();
					this.m_AllSlotMgr [18].Stop ();
				} else if (this.animateCount == 10) {

					if (this.grandmom != null) {
						this.grandmom.playSound (15, false);
					}

					this.m_AllSlotMgr [1].Stop ();
					this.m_AllSlotMgr [6].Stop ();
					this.m_AllSlotMgr [11].Stop ();
					this.m_AllSlotMgr [16].Stop ();

					this.m_AllSlotMgr [3].Stop ();
					this.m_AllSlotMgr [8].Stop ();
					this.m_AllSlotMgr [13].Stop ();
					this.m_AllSlotMgr [17].Stop ();
				} else if (this.animateCount == 20) {


					if (this.ronningBG != null) {
						this.ronningBG.Stop ();
					}

					this.m_AllSlotMgr [2].Stop ();
					this.m_AllSlotMgr [7].Stop ();
					this.m_AllSlotMgr [12].Stop ();

					if (this.grandmom != null) {
						this.grandmom.playSound (15, false);
					}
				} else if (this.animateCount == 21) {
					this.gameStatus = 5;
				}
			} else if (this.gameStatus == 5) {
				// Sums the GridStatus of every cell. A total of 0 means every cell is idle, so the
				// board returns to idle and reports to mother.
				this.animateCount = 0;
				for (this.temp = 0; this.temp < this.m_AllSlotMgr.Count; this.temp++) {
					this.animateCount += this.m_AllSlotMgr [this.temp].GridStatus;
				}
				if (this.animateCount == 0) {
					this.animateCount = 0;
					this.gameStatus = 0;

					if (this.mother != null) {
						this.mother.callBackNormalFrameAllStoped ();
					}
				}
			} else if (this.gameStatus == 6) {
				// Spins one flagged location per frame in index order from 0 to 18, then waits in
				// status 5 for all cells to settle.
				if (this.animateCount < 19) {
					if (this.complementLocations [this.animateCount]) {
						this.m_AllSlotMgr [this.animateCount].Spin2 ();
					}
				} else if (this.animateCount == 19) {
					this.animateCount = 0;
					this.gameStatus = 5;
					return;
				}
				this.animateCount++;
			} else if (this.gameStatus == 7) {
				//out
				this.animatePostion.x -= 50;
				// Moves 50 units per frame, so from 0 it takes 20 frames to pass -960. There the
				// position is clamped and the board deactivated.
				if (this.animatePostion.x <= -960) {
					this.animatePostion.x = -960;
					this.gameObject.SetActive (false);
					this.gameStatus = 0;
				}
				this.gameObject.transform.localPosition = animatePostion;
			} else if (this.gameStatus == 8) {
				//in
				this.animatePostion.x += 50;
				// Moving in from -960 likewise takes 20 frames, clamped at 0; the board stays
				// active.
				if (this.animatePostion.x >= 0) {
					this.animatePostion.x = 0;
					this.gameStatus = 0;
				}
				this.gameObject.transform.localPosition = animatePostion;
			} else if (this.gameStatus == 9) {
				//continue
				this.animateCount++;
			}

		}//update

		public void reset ()
		{
			// Forces idle and shows each cell's stored finalIcon in its main frame without
			// animation.
			this.gameStatus = 0;
			for (int i = 0; i < this.m_AllSlotMgr.Count; i++) {
				this.m_AllSlotMgr [i].Reset ();

				this.m_AllSlotMgr [i].directSetFrameByFinal ();
			}
		}
	}
}
