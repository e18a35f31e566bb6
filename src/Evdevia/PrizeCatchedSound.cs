/*
 * Plays a sound on each reel stop while at least one configured prize can still line up, and a
 * separate sound when the last stop completes one. CanActive matches the cutscene name against
 * prefixes, and Active clears the stopped flags and subscribes one handler per reel. Each stop
 * writes that reel's visible symbols into a 3x3 table and tests every prize, treating unstopped
 * reels as showing the prize symbol. On a hit only that reel's handler is removed; on a miss all
 * three are, so later stops stay silent.
 */
using UnityEngine;
using PachiSlot;

namespace Evdevia
{
	public class PrizeCatchedSound : MonoBehaviour
	{
		#region Inspector
		[SerializeField] private BaseSlotManager slotManager;
		[SerializeField] private AudioClip leftSound;
		[SerializeField] private AudioClip midSound;
		[SerializeField] private AudioClip rightSound;
		[SerializeField] private AudioClip successSound;
		[SerializeField] private SymbolList[] symbolLists;
		[SerializeField] private Prize[] availablePrize;
		[SerializeField] private string[] availableCutscene;
		[SerializeField] private float soundVolume = 1;
		#endregion
		
		#region Private Field
		private Symbol[,] mTable = new Symbol[3, 3];
		/// <summary>
		/// Records which reels have stopped since Active; it tells IsCatched which columns hold
		/// real symbols and PlaySound whether this was the last stop.
		/// </summary>
		private bool[] mStopped = new bool[3];
		#endregion
		
		#region Public Method
		/// <summary>
		/// 檢查當下演出指令時是否可啟用此尋獎類別.
		/// </summary>
		public bool CanActive(string cutscene)
		{
			for (int i = 0, imax = availableCutscene.Length; i < imax; i++)
			{
				// Prefix match, so one entry covers a family of cutscene names; an empty array
				// always returns false.
				if(cutscene.StartsWith(availableCutscene[i]))
					return true;
			}

			return false;
		}
		
		/// <summary>
		/// 啟用此尋獎類別. 系統將開始事件的監聽.
		/// </summary>
		public void Active()
		{
			for (int i = 0; i < 3; i++)
			{
				mStopped[i] = false;
			}
			
			slotManager.GetReel(0).OnStoppedHandler += HandleLeft;
			slotManager.GetReel(1).OnStoppedHandler += HandleMid;
			slotManager.GetReel(2).OnStoppedHandler += HandleRight; 
		}
		#endregion
		
		#region Events Handler
		private void HandleLeft(object sender, BaseSlotReel.BaseEventArgs args)
		{
			if(HandleReelStopped(0, args.ReelLocation))
				slotManager.GetReel(0).OnStoppedHandler -= HandleLeft;
			else
				RemoveAllHandler();
		}
		
		private void HandleMid(object sender, BaseSlotReel.BaseEventArgs args)
		{
			if(HandleReelStopped(1, args.ReelLocation))
				slotManager.GetReel(1).OnStoppedHandler -= HandleMid;
			else
				RemoveAllHandler();
		}
		
		private void HandleRight(object sender, BaseSlotReel.BaseEventArgs args)
		{
			if(HandleReelStopped(2, args.ReelLocation))
				slotManager.GetReel(2).OnStoppedHandler -= HandleRight;
			else
				RemoveAllHandler();
		}
		#endregion
		
		#region Private Method
		private void RemoveAllHandler()
		{
			slotManager.GetReel(0).OnStoppedHandler -= HandleLeft;
			slotManager.GetReel(1).OnStoppedHandler -= HandleMid;
			slotManager.GetReel(2).OnStoppedHandler -= HandleRight;
		}
		
		private bool HandleReelStopped(int reelIndex, int stopLocation)
		{
			SymbolList list = symbolLists[reelIndex];
			
			// Example: with 20 symbols and a stop at 19, the column reads positions 19, 0 and 1.
			mTable[reelIndex, 0] = list[stopLocation];
			mTable[reelIndex, 1] = list[(stopLocation + 1) % list.Length];
			mTable[reelIndex, 2] = list[(stopLocation + 2) % list.Length];
			mStopped[reelIndex] = true;

			if(IsCatchedAnyAvailablePrize())
			{
				PlaySound(reelIndex);
				return true;
			}
			
			return false;
		}
		
		private bool IsCatchedAnyAvailablePrize()
		{
			for (int i = 0, imax = availablePrize.Length; i < imax; i++)
			{
				if(IsCatched(availablePrize[i]))
					return true;
			}

			return false;
		}
		
		private bool IsCatched(Prize prize)
		{
			Symbol symbol = prize.ConvertToSymbol();
			for (int i = 0; i < 3; i++)
			{
				// Unstopped columns are refilled with each prize's own symbol before its test, so
				// symbols left from an earlier round or prize do not affect the result.
				if(!mStopped[i])
				{
					mTable[i, 0] = symbol;
					mTable[i, 1] = symbol;
					mTable[i, 2] = symbol;
				}
			}

			// Checks the three rows, where the second index is the row, then both diagonals.
			int exact = 0;
			
			/* 水平 */
			for (int i = 0; i < 3; i++)
			{
				exact = 0;
				if(mTable[0, i] == symbol)
					exact ++;

				if(mTable[1, i] == symbol)
					exact ++;

				if(mTable[2, i] == symbol)
					exact ++;

				if(exact == 3)
					return true;
			}
			
			/* 斜線 */
			exact = 0;
			if(mTable[0, 0] == symbol)
				exact ++;
			
			if(mTable[1, 1] == symbol)
				exact ++;

			if(mTable[2, 2] == symbol)
				exact ++;

			if(exact == 3)
				return true;
			
			exact = 0;
			if(mTable[0, 2] == symbol)
				exact ++;
			
			if(mTable[1, 1] == symbol)
				exact ++;

			if(mTable[2, 0] == symbol)
				exact ++;

			if(exact == 3)
				return true;

			return false;
		}
		
		private void PlaySound(int reelIndex)
		{
			// All three flags are set only on the third stop, so a line completed there plays the
			// success sound instead of the reel's sound.
			bool isPrizedTheSame = mStopped[0] && mStopped[1] && mStopped[2];
			if(!isPrizedTheSame)
			{
				switch (reelIndex)
				{
					case 0:
						PlaySound(leftSound);
						break;
						
					case 1:
						PlaySound(midSound);
						break;
						
					case 2:
						PlaySound(rightSound);
						break;
				}
			}
			else
			{
				PlaySound(successSound);
			}
		}
		
		private void PlaySound(AudioClip clip)
		{
			// Plays the clip once, without looping, at the inspector volume.
			AudioSource source = SoundPlayer
										.Prepare()
										.SetClip(clip)
										.SetLoop(false)
										.SetVolume(soundVolume)
										.Play();
		}
		#endregion
	}
}
