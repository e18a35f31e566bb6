/*
 * Guides the player through stopping reels in a given order. It shows one effect per queued reel
 * and flashes the current reel's effect as that reel passes a location a set distance after a
 * prize symbol. Show fills a 3x3 table with the prize symbol, subscribes to the queued reels and
 * arms the first one. OnReelStop arms each next reel in queue order, or marks every effect as
 * failed if another reel stops first. OnReelStopped writes each stopped reel's real symbols into
 * the table and advances all effects with whether a full row or diagonal still holds.
 */
using System.Collections.Generic;
using PachiSlot;
using UnityEngine;

namespace Evdevia
{
	public class PressReminder : MonoBehaviour
	{
		#region Inspector
		/// <summary>
		/// Offset in symbol positions added to the chosen prize position to get the location that
		/// triggers the flash.
		/// </summary>
		public int RemindingDistance;
		[SerializeField] private BaseSlotManager SlotManager;
		[SerializeField] private CGameControlMgr_Pachi GameControlPanel;
		[SerializeField] private PressRemindingEffect[] Reminders;
		[SerializeField] private SymbolList[] SymbolLists;
		#endregion

		#region Private Field
		private Symbol mSymbol;
		/// <summary>
		/// Indexed [reel, row]. Reels that have not stopped keep the prize symbol, so a line counts
		/// as still possible until a stopped reel breaks it.
		/// </summary>
		private Symbol[,] mTable = new Symbol[3, 3];
		private int mRemindingLocation;
		private int mLastReelLocation;
		/// <summary>
		/// Reel indices in the order they must stop; queue position i drives Reminders[i], not
		/// Reminders[reelIndex].
		/// </summary>
		private List<int> mReelQueue;
		/// <summary>
		/// Position in mReelQueue of the reel whose location is being watched.
		/// </summary>
		private int mCurrent;
		#endregion

		#region Public Method
		public void ResetState()
		{
			// With no symbol set since the last reset there are no subscriptions to undo, so the
			// whole teardown is skipped.
			if(mSymbol == Symbol.NONE) return;
			
			mSymbol = Symbol.NONE;
			mRemindingLocation = 0;
			mLastReelLocation = 0;
			
			if(mReelQueue != null)
			{
				if(mReelQueue.Count > 0)
				{
					for (int i = 0, imax = mReelQueue.Count; i < imax; i++)
					{
						int reelIndex = mReelQueue[i];
						BaseSlotReel reel = SlotManager.GetReel(reelIndex);
						
						reel.OnStopHandler -= OnReelStop;
						reel.OnStoppedHandler -= OnReelStopped;
						reel.OnLocationChangedHandler -= OnReelLocationChanged;
					}
					
					mReelQueue.Clear();
				}
			}

			for (int i = 0; i < Reminders.Length; i++)
			{
				Reminders[i].gameObject.SetActive(false);
			}
		}
		
		public void Show(Prize prize, List<int> reelQueue)
		{
			mSymbol = prize.ConvertToSymbol();
			mReelQueue = reelQueue;

			for (int i = 0; i < 3; i++)
			{
				mTable[i, 0] = mSymbol;
				mTable[i, 1] = mSymbol;
				mTable[i, 2] = mSymbol;
			}

			int reelIndex = 0;
			for (int i = 0, imax = mReelQueue.Count; i < imax; i++)
			{
				reelIndex = mReelQueue[i];
				Reminders[i].gameObject.SetActive(true);
				// Places the effect over its reel: reel 0 gives x = -180, reel 1 gives 0 and reel
				// 2 gives 180.
				Reminders[i].transform.localPosition = new Vector3((reelIndex - 1) * 180, 0);
				// ShowStart throws for positions above 2, so the queue may hold at most three
				// reels; it needs at least one, because mReelQueue[0] is read below.
				Reminders[i].ShowStart(i);
				
				BaseSlotReel reel = SlotManager.GetReel(reelIndex);
				reel.OnStopHandler += OnReelStop;
				reel.OnStoppedHandler += OnReelStopped;
			}
			
			mCurrent = 0;
			reelIndex = mReelQueue[mCurrent];
			SetReelReminding(reelIndex);
		}
		#endregion

		#region Private Method
		private void SetReelReminding(int reelIndex)
		{
			SymbolList symbolList = SymbolLists[reelIndex];
			BaseSlotReel reel = SlotManager.GetReel(reelIndex);
			
			SetRemindingLocation(mSymbol, symbolList);
			reel.OnLocationChangedHandler += OnReelLocationChanged;
		}
		
		private void SetRemindingLocation(Symbol targetSymbol, SymbolList list)
		{
			List<int> candidates = new List<int>(5);
			for (int i = 0; i < list.Length; i ++)
			{
				if(list[i] == targetSymbol)
					candidates.Add(i);
			}
			
			if(candidates.Count > 0)
			{
				int index = candidates[Random.Range(0, candidates.Count)];
				// Example: with 20 symbols, the prize at 18 and a distance of 5, the location is
				// (18 + 5) % 20 = 3.
				mRemindingLocation = (index + RemindingDistance) % list.Length;
			}
			else
			{
				// If the reel lacks the symbol, a random location is still chosen so the effect
				// can flash.
				mRemindingLocation = Random.Range(0, list.Length);
			}
		}

		private void OnReelStop(object sender, BaseSlotReel.BaseEventArgs args)
		{
			int reelIndex  = mReelQueue[mCurrent];
			BaseSlotReel evtReel = (BaseSlotReel)sender;
			BaseSlotReel rightReel = SlotManager.GetReel(reelIndex);
			// A stop by any other reel means the order was broken; every subscription is removed
			// and every effect shows failure.
			if(evtReel == rightReel)
			{
				evtReel.OnStopHandler -= OnReelStop;
				evtReel.OnLocationChangedHandler -= OnReelLocationChanged;
				
				// The last queued reel has no reel after it to arm.
				if(mCurrent < mReelQueue.Count - 1)
				{
					mCurrent ++;
					reelIndex = mReelQueue[mCurrent];
					SetReelReminding(reelIndex);
				}
			}
			else
			{
				for (int i = 0, imax = mReelQueue.Count; i < imax; i++)
				{
					reelIndex = mReelQueue[i];
					BaseSlotReel reel = SlotManager.GetReel(reelIndex);
					
					reel.OnStopHandler -= OnReelStop;
					reel.OnStoppedHandler -= OnReelStopped;
					reel.OnLocationChangedHandler -= OnReelLocationChanged;

					Reminders[i].ShowFailure();
				}
			}
		}
		
		private void OnReelStopped(object sender, BaseSlotReel.BaseEventArgs e)
		{
			BaseSlotReel reel = (BaseSlotReel)sender;
			int reelIndex = IndexOfReel(reel);
			int reelLocation = e.ReelLocation;
			
			SymbolList list = SymbolLists[reelIndex];
			
			// Fills the reel's column from its stop location with wraparound; with 20 symbols and
			// location 19 the rows read positions 19, 0 and 1.
			mTable[reelIndex, 0] = list[reelLocation];
			mTable[reelIndex, 1] = list[(reelLocation + 1) % list.Length];
			mTable[reelIndex, 2] = list[(reelLocation + 2) % list.Length];
			
			bool successful = IsCatchedSymbol(mTable);
			
			for (int i = 0; i < Reminders.Length; i++)
			{
				Reminders[i].ShowNextState(successful);
			}
			
			// Unsubscribes after one stop, so each reel updates the table only once per Show.
			reel.OnStoppedHandler -= OnReelStopped;
		}
		
		private int IndexOfReel(BaseSlotReel reel)
		{
			for (int i = 0, imax = mReelQueue.Count; i < imax; i++)
			{
				int reelIndex = mReelQueue[i];
				if(reel == SlotManager.GetReel(reelIndex))
					return reelIndex;
			}
			
			// Returns -1 for a reel outside the queue, but this handler is attached only to queued
			// reels.
			return -1;
		}
		
		private void OnReelLocationChanged(object sender, BaseSlotReel.BaseEventArgs evet)
		{
			int reelIndex = mReelQueue[mCurrent];
			int currentLocation = evet.ReelLocation;
			
			// When the location rises from last to current, last is raised by one list length.
			// Example: last 2, current 18, 20 symbols gives last 22.
			if(mLastReelLocation < currentLocation)
				mLastReelLocation += SymbolLists[reelIndex].Length;
			
			// Flashes when the location lands on the target or the target lies strictly between
			// last and current. Example: last 7, current 5, target 6 gives (6-7)*(6-5) = -1.
			if(mRemindingLocation == currentLocation ||
			   (mRemindingLocation - mLastReelLocation) * (mRemindingLocation - currentLocation) < 0)
			{
				Reminders[mCurrent].ShowReminding();
			}

			mLastReelLocation = currentLocation;
		}
		
		private bool IsCatchedSymbol(Symbol[,] table)
		{
			// Tests the three rows, where the second index is the row, then both diagonals; any
			// line fully equal to mSymbol counts.
			int exact = 0;
			
			/* 水平 */
			for (int i = 0; i < 3; i++)
			{
				exact = 0;
				if(table[0, i] == mSymbol)
					exact ++;

				if(table[1, i] == mSymbol)
					exact ++;

				if(table[2, i] == mSymbol)
					exact ++;

				if(exact == 3)
					return true;
			}
			
			/* 斜線 */
			exact = 0;
			if(table[0, 0] == mSymbol)
				exact ++;
			
			if(table[1, 1] == mSymbol)
				exact ++;

			if(table[2, 2] == mSymbol)
				exact ++;

			if(exact == 3)
				return true;
			
			exact = 0;
			if(table[0, 2] == mSymbol)
				exact ++;
			
			if(table[1, 1] == mSymbol)
				exact ++;

			if(table[2, 0] == mSymbol)
				exact ++;

			if(exact == 3)
				return true;

			return false;
		}
		#endregion
	}
}
