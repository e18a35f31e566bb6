/*
 * Builds a row of reels under a UIPanel, spins them together, picks each reel's stop position
 * through a prize selector, and reports the outcome after the last reel stops. Awake creates,
 * sizes and places the reels and subscribes to their stop events, and Start then hands the symbol
 * lists to the selector. Spin starts every reel and sets a counter of spinning reels. Stop asks
 * the selector for allowed stop locations, and OnReelStopped counts down until the final reel
 * stops, then blinks the winning payline and raises OnStoppedHandler.
 */
using UnityEngine;
using System.Collections;
using PachiSlot;

namespace Evdevia
{
	public class SlotManager : BaseSlotManager
	{
		public int reelNum = 3;
		public int cellNum = 3;
		public GameObject cellPrefab;
		public float reelMargin = 10f;
		[Range(0,2)]
		public float spinSpeed = 0.8f;
		public SymbolList[] symbolList;
		public Vector2 padding = new Vector2(0, 0);

		public AudioClip StopSound;
		public AudioClip WinSound;
		public float WinVolume = 1f;

		protected BaseSlotReel[] reels;
		protected BaseSlotPrizeSelector prizeSelector;
		protected int spiningReelCount = 0;

		private void Awake()
		{
			reels = new BaseSlotReel[reelNum];

			UIPanel panel = GetComponent<UIPanel>();
			prizeSelector = GetComponent<SlotPrizeSelector>();
			float panelWidth = panel.width;
			float panelHeight = panel.height;
			// Padding and the gaps between reels are taken off the panel width before it is split
			// evenly: a panel 300 wide with padding.x 10, margin 10 and 3 reels gives
			// (300-20-20)/3 ≈ 86.7 per cell.
			float cellWidth = (panelWidth - padding.x * 2 - reelMargin * (reelNum - 1)) / reelNum;
			float cellHeight = (panelHeight - padding.y * 2) / cellNum;

			float totalWidthReel = (reelNum - 1) * (cellWidth + reelMargin);
			// Reel positions are centers, so starting at minus half the first-to-last center
			// distance centers the row: with cellWidth 80 and margin 10, the reels sit at -90, 0
			// and 90.
			float posX = -totalWidthReel / 2;

			for (int i = 0; i < reelNum; i++) {
				GameObject obj = new GameObject("reel" + i, typeof(SlotReel));
				obj.transform.parent = transform;
				obj.transform.localScale = Vector3.one;
				BaseSlotReel reel = obj.GetComponent<BaseSlotReel>();
				// symbolList needs at least reelNum entries, one per reel, and the last argument
				// scales the spin speed to the cell height.
				reel.Init(symbolList[i], cellPrefab, cellNum, cellWidth, cellHeight, cellHeight * spinSpeed);
				reel.OnStoppedHandler += OnReelStopped;
				reel.transform.localPosition = new Vector3(posX, 0);
				posX += reelMargin + cellWidth;
				reels[i] = reel;
			}
		}

		// Use this for initialization
		public void Start ()
		{
			prizeSelector.Init(symbolList);
		}

		public override BaseSlotReel GetReel(int reelIndex)
		{
			return reels[reelIndex];
		}

		public override void ResetSlot(int[] slotLocation)
		{
			for (int i = 0; i < reels.Length; i++) {
				// If slotLocation is shorter than the reel count, the remaining reels reset to
				// location 0.
				if (i < slotLocation.Length) {
					reels[i].Reset(slotLocation[i]);
				} else {
					reels[i].Reset(0);
				}
			}

			prizeSelector.Reset();
			spiningReelCount = 0;
		}

		public override bool IsSpining()
		{
			return spiningReelCount > 0;
		}

		public override bool Spin()
		{
			// While any reel still counts as spinning, the call returns false and nothing
			// restarts.
			if (spiningReelCount == 0) {
				spiningReelCount = reelNum;
				for (int i = 0; i < reelNum; i++) {
					reels[i].StopBlink();
					reels[i].Spin(SlotSpinDirection.SPIN_DOWN);
				}

				return true;
			}

			return false;
		}

		public override void SetNewGame(Prize prize)
		{
			prizeSelector.SetTarget(prize);

			for (int i = 0; i < reels.Length; i++) {
				reels[i].StopBlink();
			}
		}

		public override bool HasPrize()
		{
			return prizeSelector.HasTarget();
		}

		public override bool Stop(int reelIndex)
		{
			BaseSlotReel reel = reels[reelIndex];
			if (reel.IsSpining()) {
				// The selector is given the reel's direction before it computes the allowed
				// locations for this reel.
				prizeSelector.SetSpiningDirection(reel.CurrentDirection);
				int currentLocation = reel.CurrentLocation;
				int[] locations = prizeSelector.FindAvailableLocations(reelIndex, currentLocation);
				// The upper bound is exclusive, so any entry of a non-empty locations array can be
				// picked.
				int index = UnityEngine.Random.Range(0, locations.Length);
				int stopLocation = locations[index];
				prizeSelector.SetStopLocation(reelIndex, stopLocation);
				reel.SetStopLocation(stopLocation);
				reel.Stop();

				return true;
			}

			return false;
		}

		void OnReelStopped(object sender, BaseSlotReel.BaseEventArgs args)
		{
			// A stop event that arrives with the counter at zero, for example after ResetSlot,
			// throws.
			if (spiningReelCount > 0) {
				spiningReelCount--;
				SoundPlayer.PlaySound(StopSound);

				if (spiningReelCount == 0) {
					BaseSlotPrizeSelector.Payline payline = prizeSelector.GetFinalResult();
					prizeSelector.Reset();
					// In each payline position, col picks the reel and row picks the cell to
					// blink.
					for (int i = 0; i < payline.position.Length; i++) {
						int row = payline.position[i].row;
						int col = payline.position[i].col;
						reels[col].StartBlink(row);
					}

					if (OnStoppedHandler != null) {
						int[] result = new int[reelNum];

						for (int i = 0; i < reelNum; i++) {
							result[i] = reels[i].CurrentLocation;
						}

						// The win sound plays only when the prize is neither NONE_PRIZE nor the
						// default value.
						if (payline.prize != Prize.NONE_PRIZE && payline.prize != default(Prize)) {
							SoundPlayer.Prepare()
								.SetClip(WinSound)
								.SetLoop(false)
								.SetVolume(WinVolume)
								.Play();
						}

						StoppedEventArgs stoppedArgs = new StoppedEventArgs(payline.prize, result);
						StartCoroutine(DelayCallStoppedHandler(stoppedArgs));
					}
				}
			} else {
				throw new UnityException("Spining reel count is equal 0.");
			}
		}

		IEnumerator DelayCallStoppedHandler(StoppedEventArgs eventArgs)
		{
			// Waits one frame, so listeners are called on the next frame, not inside the reel's
			// stop event.
			yield return null;
			OnStoppedHandler(this, eventArgs);
		}
	}
}
