/*
 * Plays two special Spine animation sequences over the slot reels: a genius sequence that hops
 * across chosen stop slots, and a Peter tree-house sequence that converts flagged cells.
 * GeniusPageStart or PeterPageStart shows the objects and sets a flag. SpineMgrUpdate then starts
 * the matching coroutine on CoroutineMgr and clears the flag. Each coroutine advances by polling
 * bool fields every 0.01 seconds, and the public ...Finished methods clear those fields.
 * GeniusAniEnd or PeterAniEnd resets the skeletons, hides everything and notifies
 * SpecialIconManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;

namespace Game39
{
	public class Game39SpineMgr : MonoBehaviour
	{
		public SpecialIconManager specialIconMgr;

		private bool isGeniusAniPlay = false;
		public Animator genius;
		Spine.Unity.SkeletonAnimator geniusSkeletonAnimator;
		UIWidget spinecamera;
		public Animator expandingTitleAni;
		public Animator trailfollower;
		private ParticleSystem sparkle;
		public GameObject elf_goldsand_wild;
		private List<int> stopSlots;
		/// <summary>
		/// Animator trigger names indexed by slot 0 to 4. Each slotTo entry gets the one-based
		/// target slot appended; for example, slotTo[1] + 4 gives tElf_slot02-4.
		/// </summary>
		string[] geniusSlotIn = { "tElf_slot01_in", "tElf_slot02_in", "tElf_slot03_in", "tElf_slot04_in", "tElf_slot05_in" };
		string[] geniusSlotOut = { "tElf_slot01_out", "tElf_slot02_out", "tElf_slot03_out", "tElf_slot04_out", "tElf_slot05_out" };
		string[] slotTo = { "tElf_slot01-", "tElf_slot02-", "tElf_slot03-", "tElf_slot04-", "tElf_slot05-" };
		Animation[] slotGoldsandAni = new Animation[5];
		private bool isGeniusSlotIn = false;
		private bool isGeniusSlotGoldSand = false;
		private bool isGeniusSlotOut = false;
		private bool isExpandingTitle = false;
		/// <summary>
		/// Position in stopSlots for the next GeniusChangeWild call. GeniusAniEnd resets it to 0.
		/// </summary>
		private int currentGeniusStopIndex;

		private bool isPeterAniPlay = false;
		public Animator peter0;
		public Animator peter1;
		Spine.Unity.SkeletonAnimator peterSkeletonAnimator0;
		Spine.Unity.SkeletonAnimator peterSkeletonAnimator1;
		public ParticleSystem peter0Trailfollower;
		public ParticleSystem peter1Trailfollower;
		public Animator treeHouseTitleAni;
		/// <summary>
		/// Indexed by the slot numbers stored in Game39Main.rowData. A true entry marks a cell that
		/// the Peter sequence converts.
		/// </summary>
		public bool[] changeSlotIndex = new bool[20];
		private bool isPeterIn = false;
		private bool isTreeHouseTitle = false;
		private bool isWildChange = false;

		public void Init()
		{
			// Deactivating this object first does not affect the Find lookups below, which also
			// locate inactive children.
			gameObject.SetActive (false);
			geniusSkeletonAnimator = genius.gameObject.GetComponent<Spine.Unity.SkeletonAnimator>();
			peterSkeletonAnimator0 = peter0.gameObject.GetComponent<Spine.Unity.SkeletonAnimator>();
			peterSkeletonAnimator1 = peter1.gameObject.GetComponent<Spine.Unity.SkeletonAnimator>();
			spinecamera = gameObject.GetComponent<UIWidget>();
			sparkle = trailfollower.transform.Find("sparkle").GetComponent<ParticleSystem>();
			for (int i = 0; i < 5; i++)
			{
				slotGoldsandAni[i] = elf_goldsand_wild.transform.Find("slot" + i).GetComponent<Animation>();
			}
			// Update(0) evaluates each animator at zero elapsed time before it is disabled and
			// hidden.
			genius.Update(0);
			genius.enabled = false;
			genius.gameObject.SetActive(false);
			peter0.Update(0);
			peter0.enabled = false;
			peter0.gameObject.SetActive(false);
			peter1.Update(0);
			peter1.enabled = false;
			peter1.gameObject.SetActive(false);
			SpineObjIsActive(false);
			spinecamera.gameObject.SetActive(false);
		}

		void SpineObjIsActive(bool isActive) {
			spinecamera.gameObject.SetActive(isActive);
			// The widget's alpha follows the active state: 1 when shown, 0 when hidden.
			spinecamera.alpha = isActive == true ? 1 : 0;
		}

		public void SpineMgrUpdate()
		{
			// Each flag is cleared right after its coroutine starts, so one PageStart call starts
			// exactly one coroutine.
			if(isGeniusAniPlay == true)
			{
				CoroutineMgr.GetInstance.StartCoroutine(GeniusAniPlay());
				isGeniusAniPlay = false;
			}
			if(isPeterAniPlay == true)
			{
				Coroutine c = CoroutineMgr.GetInstance.StartCoroutine(PeterAniPlay());
				isPeterAniPlay = false;
			}
		}

		public void GeniusPageStart(List<int> stopSlotsValue)
		{
			// Copies the list so later changes by the caller do not alter the sequence. The list
			// needs at least one entry, and each entry must be 0 to 4.
			stopSlots = new List<int>(stopSlotsValue);
			isGeniusAniPlay = true;

			isExpandingTitle = true;
			expandingTitleAni.gameObject.SetActive(true);
			SoundManager.GetInstance.PlayOnce(9);
			genius.enabled = true;
			genius.gameObject.SetActive(true);
			trailfollower.enabled = true;
			trailfollower.gameObject.SetActive(true);
			sparkle.Play();
			SpineObjIsActive(true);
		}

		public void GeniusChangeWild()
		{
			// Calls past the end of stopSlots only advance the index.
			if(currentGeniusStopIndex < stopSlots.Count)
			{
				Game39Main.GetInstance.slotMachine.SetGeniusMode(stopSlots[currentGeniusStopIndex]);
			}
			currentGeniusStopIndex ++;
		}

		public void ExpandingTitleAniFinished()
		{
			if(isExpandingTitle == true)
			{
				isExpandingTitle = false;
			}
		}

		public void GeniusAniFinished()
		{
			if(isGeniusSlotIn == true)
			{
				isGeniusSlotIn = false;
			}
			if(isGeniusSlotGoldSand == true)
			{
				isGeniusSlotGoldSand = false;
			}
		}

		public void GeniusSlotOutFinished()
		{
			if (isGeniusSlotOut == true)
			{
				isGeniusSlotOut = false;
			}
		}

		/// <summary>
		/// Example with stopSlots [1,3,4]: tElf_slot02_in, then gold sand on slot 1. Next,
		/// tElf_slot02-4 with gold sand on slot 3, then tElf_slot04-5 with gold sand on slot 4.
		/// Because that is the last pair, tElf_slot05_out and the trail's tElf_out follow. With a
		/// single stop slot the loop never runs, no out trigger fires, and the isGeniusSlotOut wait
		/// passes at once.
		/// </summary>
		IEnumerator GeniusAniPlay() {
			// Waits for ExpandingTitleAniFinished before hiding the title and flying into the
			// first slot.
			while (isExpandingTitle == true)
			{
				yield return new WaitForSeconds(0.01f);
			}
			expandingTitleAni.gameObject.SetActive(false);
			isGeniusSlotIn = true;
			trailfollower.SetTrigger("tElf_inslot");
			SoundManager.GetInstance.PlayOnce(7);
			genius.SetTrigger(geniusSlotIn[(stopSlots[0])]);
			// GeniusAniFinished clears this flag, and the loop below reuses it for every hop
			// between slots.
			while (isGeniusSlotIn == true)
			{
				yield return new WaitForSeconds(0.01f);
			}
			GoldSandAniIsPlay(true, stopSlots[0]);
			for (int i = 0; i < stopSlots.Count - 1; i++)
			{
				isGeniusSlotIn = true;
				SoundManager.GetInstance.PlayOnce(7);
				genius.SetTrigger(slotTo[(stopSlots[i])] + (stopSlots[i + 1] + 1));
				while (isGeniusSlotIn == true)
				{
					yield return new WaitForSeconds(0.01f);
				}
				GoldSandAniIsPlay(true, stopSlots[i + 1]);
				if (i + 1 == stopSlots.Count - 1)
				{
					genius.SetTrigger(geniusSlotOut[(stopSlots[(stopSlots.Count - 1)])]);
					trailfollower.SetTrigger("tElf_out");
					isGeniusSlotOut = true;
				}
			}
			while (isGeniusSlotOut == true)
			{
				yield return new WaitForSeconds(0.01f);
			}
			// The gold sand effects stay visible until the special slot fade-in has finished; only
			// then are all of them hidden.
			Game39Main.GetInstance.SpecialSlotFadeInPlay();
			while (Game39Main.GetInstance.GetSpecialSlotFadeInFinish() == false)
			{
				yield return new WaitForSeconds(0.01f);
			}
			for (int i = 0; i < stopSlots.Count; i++)
			{
				GoldSandAniIsPlay(false, stopSlots[i]);
			}
			GeniusAniEnd();
		}

		void GoldSandAniIsPlay(bool isPlay, int slotIndex)
		{
			if (isPlay == true)
			{
				slotGoldsandAni[slotIndex].gameObject.SetActive(true);
				slotGoldsandAni[slotIndex].Play();
				AudioSource asSound = SoundManager.GetInstance.PlayOnce(8);
			}
			else
			{
				slotGoldsandAni[slotIndex].gameObject.SetActive(false);
			}
		}

		public void GeniusAniEnd()
		{
			currentGeniusStopIndex = 0;
			specialIconMgr.GeniusAniIsStop();
			// Rebuilds the Spine skeleton before the animator is re-evaluated and disabled,
			// matching the state Init leaves it in.
			geniusSkeletonAnimator.Initialize(true);
			genius.Update(0);
			genius.enabled = false;
			genius.gameObject.SetActive(false);
			trailfollower.enabled = false;
			trailfollower.gameObject.SetActive(false);
			sparkle.Stop();
			SpineObjIsActive(false);
		}

		public void PeterPageStart(bool[] changeSlotIndexValue)
		{
			// Stores the caller's array itself, not a copy, so the coroutine reads its values
			// later when it converts cells.
			changeSlotIndex = changeSlotIndexValue;
			isPeterAniPlay = true;
			isPeterIn = true;
			SoundManager.GetInstance.PlayOnce(24);
			peter0.enabled = true;
			peter0.gameObject.SetActive(true);
			peter0Trailfollower.transform.parent.gameObject.SetActive(true);
			peter0Trailfollower.Play(); 
			SpineObjIsActive(true);
		}

		public void PeterInAniFinished()
		{
			if(isPeterIn == true)
			{
				isPeterIn = false;
			}
		}

		public void TreeHouseTitleAniFinished()
		{
			if(isTreeHouseTitle == true)
			{
				isTreeHouseTitle = false;
			}
		}

		public void WildChangeAniFinished()
		{
			if(isWildChange == true)
			{
				isWildChange = false;
			}
		}

		public void PetetOutAniPlay()
		{
			peter1.SetTrigger("tPeterOut");
		}

		IEnumerator PeterAniPlay() {
			// Waits for PeterInAniFinished, then fades the special slot out while the tree-house
			// title and the second Peter appear.
			while (isPeterIn == true)
			{
				yield return new WaitForSeconds(0.01f);
			}
			Game39Main.GetInstance.SpecialSlotFadeOutPlay();
			isTreeHouseTitle = true;
			treeHouseTitleAni.gameObject.SetActive(true);
			SoundManager.GetInstance.PlayOnce(27);
			peter1.enabled = true;
			peter1.gameObject.SetActive(true);
			peter1Trailfollower.transform.parent.gameObject.SetActive(true);
			peter1Trailfollower.Play();
			while (isTreeHouseTitle == true)
			{
				yield return new WaitForSeconds(0.01f);
			}
			// Two row-by-row passes over rowData, 0.1 seconds per row. The first starts leaf
			// effects on flagged cells. The second, after a one-second pause, switches those same
			// cells to tree-house mode.
			isWildChange = true;
			AudioSource asSound = SoundManager.GetInstance.PlayOnce(25);
			for(int i=0;i < Game39Main.GetInstance.rowData.Length;i++)
			{
				for(int j=0;j < Game39Main.GetInstance.rowData[i].Length;j++)
				{
					if(changeSlotIndex[Game39Main.GetInstance.rowData[i][j]])
					{
						Game39Main.GetInstance.slotMachine.LeafEffectIsPlay(Game39Main.GetInstance.rowData[i][j], true);
					}
				}
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(1f);
			for(int i=0;i < Game39Main.GetInstance.rowData.Length;i++)
			{
				for(int j=0;j < Game39Main.GetInstance.rowData[i].Length;j++)
				{
					if(changeSlotIndex[Game39Main.GetInstance.rowData[i][j]])
					{
						Game39Main.GetInstance.slotMachine.SetTreeHouseMode(Game39Main.GetInstance.rowData[i][j]);
					}
				}
				yield return new WaitForSeconds(0.1f);
			}
			treeHouseTitleAni.gameObject.SetActive(false);
			SoundManager.GetInstance.PlayOnce(26);
			// If WildChangeAniFinished already cleared isWildChange during the passes, this loop
			// exits at once.
			while (isWildChange == true)
			{
				yield return new WaitForSeconds(0.01f);
			}
			yield return new WaitForSeconds(1f);
			Game39Main.GetInstance.SpecialSlotFadeInPlay();
			while (Game39Main.GetInstance.GetSpecialSlotFadeInFinish() == false)
			{
				yield return new WaitForSeconds(0.01f);
			}
			PeterAniEnd();
		}

		/// <summary>
		/// Mirrors GeniusAniEnd for both Peter animators. It also stops both trail particle systems
		/// with emission off and hides their parents.
		/// </summary>
		public void PeterAniEnd()
		{
			specialIconMgr.TreeHouseAniIsStop();
			peterSkeletonAnimator0.Initialize(true);
			peterSkeletonAnimator1.Initialize(true);
			peter0.Update(0);
			peter0.enabled = false;
			peter0.gameObject.SetActive(false);
			peter0Trailfollower.transform.parent.gameObject.SetActive(false);
			peter0Trailfollower.Stop();
			peter0Trailfollower.EnableEmission(false);
			peter1.Update(0);
			peter1.enabled = false;
			peter1.gameObject.SetActive(false);
			peter1Trailfollower.transform.parent.gameObject.SetActive(false);
			peter1Trailfollower.Stop();
			peter1Trailfollower.EnableEmission(false);
			SpineObjIsActive(false);
		}
	}

}
