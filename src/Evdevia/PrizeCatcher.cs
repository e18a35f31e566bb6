/*
 * Stops the reels automatically on a position holding the prize symbol by pressing each reel's
 * stop button. Active targets reel 0 and locks auto play until the control panel reports that
 * settlement has finished. Each location change on the followed reel is compared with the target,
 * and a match presses that reel's stop button once. When the followed reel stops, its handlers are
 * removed and the first reel still spinning becomes the target, until none spins.
 */
using UnityEngine;
using PachiSlot;

namespace Evdevia
{
	public class PrizeCatcher : MonoBehaviour
	{
		#region Inspector
		[SerializeField] private BaseSlotManager slotManager;
		[SerializeField] private CGameControlMgr_Pachi controlPanel;
		[SerializeField] private UIButton[] stopButtons;
		[SerializeField] private SymbolList[] symbolLists;
		#endregion
		
		#region Private Field
		private Symbol mTargetSymbol;
		private int mTargetLocation;
		private int mReelIndex;
		#endregion
		
		#region Public Method
		/// <summary>
		/// 重置尋幕狀態.
		/// </summary>
		public void ResetState()
		{
			mTargetSymbol = Symbol.NONE;
			// -1 marks that no target location is set.
			mTargetLocation = -1;
			mReelIndex = 0;

			for (int i = 0; i < 3; i++)
			{
				BaseSlotReel reel = slotManager.GetReel(i);
				// All three reels are cleared because the followed reel may be any of them.
				reel.OnLocationChangedHandler -= HandleReelLocationChanged;
				reel.OnStoppedHandler -= HandleReelStopped;
			}
			
			controlPanel.OnFinishedSettleHandler -= HandleFinishedSettlement;
		}
		
		/// <summary>
		/// 尋幕
		/// </summary>
		/// <param name="prize">獎項</param>
		public void Active(Prize prize)
		{
			mTargetSymbol = prize.ConvertToSymbol();
			mReelIndex = 0;
			
			SymbolList list = symbolLists[mReelIndex];	
			BaseSlotReel reel = slotManager.GetReel(mReelIndex);
			reel.OnLocationChangedHandler += HandleReelLocationChanged;
			reel.OnStoppedHandler += HandleReelStopped;
			// Uses the index IndexOf returns; a negative result falls back to a random location so
			// the reel is still stopped somewhere.
			mTargetLocation = list.IndexOf(mTargetSymbol);
			
			if(mTargetLocation < 0)
				mTargetLocation = Random.Range(0, list.Length);
			
			controlPanel.OnFinishedSettleHandler += HandleFinishedSettlement;
			controlPanel.LockAutoPlaying();
		}
		
		private void HandleFinishedSettlement()
		{
			// Runs once per Active, restoring auto play after the round settles.
			controlPanel.OnFinishedSettleHandler -= HandleFinishedSettlement;
			controlPanel.UnlockAutoPlaying();
		}
		#endregion
		
		#region Private Method
		private int GetSpinningReelIndex()
		{
			for (int i = 0; i < 3; i++)
			{
				if(slotManager.GetReel(i).IsSpining())
					return i;
			}
			
			return -1;
		}
		
		private void HandleReelLocationChanged(object sender, BaseSlotReel.BaseEventArgs args)
		{
			int locaction = args.ReelLocation;
			if(locaction != mTargetLocation) return;
			// Both the panel and the button must allow a stop; otherwise the press waits for the
			// next pass of the target.
			if(!controlPanel.CanPressNextStop()) return;
			
			BaseSlotReel reel = slotManager.GetReel(mReelIndex);
			UIButton stopButton = stopButtons[mReelIndex];
			
			if(stopButton.isEnabled)
			{
				// A press, a release and a click are sent in that order, as a real tap would
				// produce.
				ButtonTool.SimulatePress(stopButton.gameObject, true);
				ButtonTool.SimulatePress(stopButton.gameObject, false);
				ButtonTool.SimulateClick(stopButton.gameObject);
				
				// Only the location handler is dropped, so one pass presses once, while the stop
				// handler stays to hand over to the next reel.
				reel.OnLocationChangedHandler -= HandleReelLocationChanged;
			}
		}
		
		private void HandleReelStopped(object sender, BaseSlotReel.BaseEventArgs args)
		{
			BaseSlotReel reel = slotManager.GetReel(mReelIndex);
			reel.OnLocationChangedHandler -= HandleReelLocationChanged;
			reel.OnStoppedHandler -= HandleReelStopped;

			// Gets -1 once no reel spins, which ends the chain with no handlers attached.
			mReelIndex = GetSpinningReelIndex();
			if(mReelIndex >= 0)
			{
				SymbolList list = symbolLists[mReelIndex];	
				
				BaseSlotReel nextReel = slotManager.GetReel(mReelIndex);
				nextReel.OnLocationChangedHandler += HandleReelLocationChanged;
				nextReel.OnStoppedHandler += HandleReelStopped;
				
				mTargetLocation = list.IndexOf(mTargetSymbol);
				
				if(mTargetLocation < 0)
					mTargetLocation = Random.Range(0, list.Length);			
			}
		}
		#endregion
	}
}
