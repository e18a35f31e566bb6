/*
 * Runs the special-symbol feature sequences of a slot game (Indiana, Genius, TreeHouse and Bone)
 * on top of Game39Main, its spine manager and the wood wild effect. Each feature has a start
 * method that raises flags, and the Indiana and Bone flags are turned into coroutines by
 * SpecialIconUpdate, which must be called repeatedly. Callers poll the matching IsWait method,
 * which stays true until the sequence or an outside IsStop call clears it. The coroutines wait on
 * completion flags set by public callbacks such as IndianbonusWildFinished, BoneWildFinished and
 * the wood wild fade callbacks. Init must run first because every other method uses the references
 * it resolves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game39
{
	public class SpecialIconManager : MonoBehaviour
	{
		private Game39Main game39Main;

		public Game39SpineMgr spineMgr;

		/// <summary>
		/// One-shot request flag. IndianaPageStart raises it and SpecialIconUpdate consumes it, so
		/// each request starts exactly one IndianaAniPlay coroutine.
		/// </summary>
		private bool isIndianaAniPlay;

		/// <summary>
		/// True from IndianaPageStart until the coroutine ends, and polled through
		/// IndianaAniIsWait.
		/// </summary>
		private bool isWaitIndianaAni;

		public UIWidget indianbonusWildWidget;

		private Animator indianbonusWild;

		/// <summary>
		/// Set only by the IndianbonusWildFinished callback and cleared only by IndianaPageReset.
		/// </summary>
		private bool isIndianbonusWildFinished;

		private bool isWaitGeniusAni;

		private bool isWaitTreeHouseAni;

		public Transform bonePage;

		public Animator boneWild;

		public ParticleSystem firesparkleL;

		public ParticleSystem firesparkleR;

		private UIWidget attackbonusIn;

		private Animation explosionAni;

		private bool isBoneAniPlay;

		private bool isWaitBoneAni;

		/// <summary>
		/// Indexed by target position 0 to 19. Positions 8, 9, 10 and 14 are never filled by Init,
		/// so their entries stay null in both arrays.
		/// </summary>
		private Animator[] targetIconAni = new Animator[20];

		private UIWidget[] targetIconWidget = new UIWidget[20];

		public SlotRock slotRockMainGame;

		public SlotRock slotRockFreeGame;

		public ObjAlphaManager woodWildAlphaManager;

		public WoodWildEffect woodWildEffect;

		private UISprite frameMG;

		private UISprite frameFG;

		public UIPanel targetRandom;

		public UISprite[] cannonPic = new UISprite[3];

		/// <summary>
		/// True while a target icon explosion is pending, from TargetIconAnSetExplosion until
		/// TargetIconExplosionFinished is called.
		/// </summary>
		private bool targetIconExplosion;

		/// <summary>
		/// Counts the cannon hits recorded so far in the current Bone sequence. It indexes the
		/// three per-hit arrays below and is reset to 0 by BonePageReset.
		/// </summary>
		private int selectTriggerObj;

		private bool[] isTriggerObj = new bool[3];

		private GameObject[] triggerObj = new GameObject[3];

		/// <summary>
		/// Slot index hit by each cannon in firing order. It is -1 after a reset, and its whole
		/// contents go to BoneFadeOutPlay.
		/// </summary>
		private int[] playerSelectIndex = new int[3];

		private bool isBoneWildFinished;

		private bool isWoodWildFadeInFinished;

		private bool isWoodWildFadeOutFinished;

		/// <summary>
		/// Resolves child components by fixed hierarchy names. A missing child makes the later
		/// GetComponent call throw, so the scene layout must match these paths.
		/// </summary>
		public void Init()
		{
			game39Main = base.gameObject.GetComponent<Game39Main>();

			spineMgr.Init();
			slotRockMainGame.Init();
			slotRockFreeGame.Init();

			woodWildEffect = woodWildAlphaManager.gameObject.GetComponent<WoodWildEffect>();
			woodWildEffect.Init();

			frameMG = woodWildAlphaManager.transform.Find("frameMG").GetComponent<UISprite>();
			frameFG = woodWildAlphaManager.transform.Find("frameFG").GetComponent<UISprite>();

			indianbonusWild = indianbonusWildWidget.transform.GetComponent<Animator>();

			attackbonusIn = bonePage.Find("attackbonus_in").GetComponent<UIWidget>();
			explosionAni = attackbonusIn.transform.Find("explosion").GetComponent<Animation>();

			// Looks up the Animator and UIWidget of each "<index>/target" child under
			// targetRandom. For example, i = 3 finds "3/target".
			for(int i = 0; i < targetIconAni.Length; i++)
			{
				// These four positions have no target child. They are skipped, so
				// TargetIconAniIsPlay must never receive them.
				if(i == 8 || i == 9 || i == 10 || i == 14)
				{
					continue;
				}

				targetIconAni[i] = targetRandom.transform.Find(string.Format("{0}/target", i)).GetComponent<Animator>();
				targetIconWidget[i] = targetRandom.transform.Find(string.Format("{0}/target", i)).GetComponent<UIWidget>();
			}
		}

		public void SetTargetRandomDepth(int depthValue)
		{
			targetRandom.depth = depthValue;
		}

		/// <summary>
		/// Shows or hides one target icon. Showing it first moves the target panel behind the reels
		/// in the main game (depth -3) or in front in the free game (depth 3), then enables the
		/// Animator and plays a state picked by position. Hiding sets alpha to 0 and disables the
		/// Animator, and leaves the depth alone.
		/// </summary>
		private void TargetIconAniIsPlay(int index, bool isPlay)
		{
			if(isPlay)
			{
				if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN_GAME)
				{
					SetTargetRandomDepth(-3);
				}
				else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
				{
					SetTargetRandomDepth(3);
				}
			}

			targetIconWidget[index].alpha = isPlay ? 1.0f : 0.0f;
			targetIconAni[index].enabled = isPlay;

			// Positions are paired onto shared states, so 2 and 16 both play "target1-1" and 4 and
			// 18 both play "target3-1". An index outside these pairs is made visible without an
			// explicit Play call.
			if(isPlay)
			{
				if(index == 2 || index == 16)
				{
					targetIconAni[index].Play("target1-1");
				}
				else if(index == 7 || index == 11)
				{
					targetIconAni[index].Play("target1-2");
				}
				else if(index == 12 || index == 6)
				{
					targetIconAni[index].Play("target1-3");
				}
				else if(index == 0 || index == 19)
				{
					targetIconAni[index].Play("target2-1");
				}
				else if(index == 3 || index == 15)
				{
					targetIconAni[index].Play("target2-2");
				}
				else if(index == 13 || index == 5)
				{
					targetIconAni[index].Play("target2-4");
				}
				else if(index == 17 || index == 1)
				{
					targetIconAni[index].Play("target2-5");
				}
				else if(index == 4 || index == 18)
				{
					targetIconAni[index].Play("target3-1");
				}
			}
		}

		private void TargetIconAnSetExplosion(int index)
		{
			targetIconExplosion = true;
			targetIconAni[index].SetTrigger("tExplosion");
		}

		/// <summary>
		/// Returns true while the explosion is still pending, so the Bone coroutine loops while
		/// this is true and continues once TargetIconExplosionFinished clears the flag.
		/// </summary>
		public bool GetTargetIconExplosionFinished()
		{
			return targetIconExplosion;
		}

		public void TargetIconExplosionFinished()
		{
			targetIconExplosion = false;
		}

		private void TargetIconAnSetStay(int index)
		{
			targetIconAni[index].SetTrigger("tStay");
		}

		/// <summary>
		/// Starts at most one coroutine per raised flag on each call and drops the flag at once. A
		/// start request therefore takes effect on the next update, not at the moment it is made.
		/// </summary>
		public void SpecialIconUpdate()
		{
			spineMgr.SpineMgrUpdate();

			if(isIndianaAniPlay)
			{
				CoroutineMgr.GetInstance.StartCoroutine(IndianaAniPlay());
				isIndianaAniPlay = false;
			}

			if(isBoneAniPlay)
			{
				CoroutineMgr.GetInstance.StartCoroutine(BoneAniPlay());
				isBoneAniPlay = false;
			}
		}

		public void IndianaPageStart(int targetIconIndexValue)
		{
			isIndianaAniPlay = true;
			isWaitIndianaAni = true;
		}

		public void IndianbonusWildFinished()
		{
			isIndianbonusWildFinished = true;
		}

		/// <summary>
		/// Indiana sequence: open the page and fade out the special slot, show the wild and wait
		/// for its finished callback, then play totem in, stop the horizontal slot, and swap icons
		/// under the cloud. It waits for both the slot stop and the cloud, plays totem out, fades
		/// the slot back in and closes the page. Each stage waits for the previous one's completion
		/// query, polled every 0.01 s or 0.1 s.
		/// </summary>
		private IEnumerator IndianaAniPlay()
		{
			game39Main.IndianaPageActive(true);

			Game39Main.GetInstance.SpecialSlotFadeOutPlay();

			indianbonusWild.gameObject.SetActive(true);

			SoundManager.GetInstance.PlayOnce(59);

			// Only IndianbonusWildFinished ends this wait. If IndianaPageReset has not run since
			// the last sequence, the flag is still true and this step passes at once.
			while(!isIndianbonusWildFinished)
			{
				yield return new WaitForSeconds(0.01f);
			}

			game39Main.TotemInIsPaly(true);

			yield return new WaitForSeconds(0.5f);

			SoundManager.GetInstance.PlayOnce(10);

			while(game39Main.totemInIsWait())
			{
				yield return new WaitForSeconds(0.01f);
			}

			yield return new WaitForSeconds(0.5f);

			game39Main.slotMachine.HorizontalSlotStop();

			yield return new WaitForSeconds(0.5f);

			SoundManager.GetInstance.PlayOnce(58);

			game39Main.IconCloudOutPlay(true);
			game39Main.IndianaModeIconChange();

			while(!game39Main.slotMachine.HorizontalSlotCheckSlotStop())
			{
				yield return new WaitForSeconds(0.01f);
			}

			while(game39Main.IconCloudIsWait())
			{
				yield return new WaitForSeconds(0.1f);
			}

			game39Main.IconCloudIsPaly(false);

			game39Main.TotemOutIsPaly(true);

			SoundManager.GetInstance.PlayOnce(11);

			while(game39Main.totemOutIsWait())
			{
				yield return new WaitForSeconds(0.1f);
			}

			game39Main.SpecialSlotFadeInPlay();

			while(!game39Main.GetSpecialSlotFadeInFinish())
			{
				yield return new WaitForSeconds(0.01f);
			}

			game39Main.IndianaPageActive(false);
			game39Main.IndianaPageReaet();

			// Clearing the wait flag last lets a caller polling IndianaAniIsWait see completion
			// only after the page has been closed and reset.
			IndianaAniIsStop();
		}

		public bool IndianaAniIsWait()
		{
			return isWaitIndianaAni;
		}

		public void IndianaAniIsStop()
		{
			isWaitIndianaAni = false;
		}

		public void IndianaPageReset()
		{
			game39Main.IconCloudOutPlay(false);
			isIndianbonusWildFinished = false;
			indianbonusWild.gameObject.SetActive(false);
		}

		public void GeniusPageStart(List<int> stopSlotsValue)
		{
			isWaitGeniusAni = true;
			spineMgr.GeniusPageStart(stopSlotsValue);
		}

		/// <summary>
		/// Free-game variant taking an array. It copies the values in order into a list so that
		/// both paths go through spineMgr.GeniusPageStart, for example {1, 4} becoming [1, 4].
		/// </summary>
		public void GeniusFGPageStart(int[] stopSlotsValue)
		{
			List<int> stopSlots = new List<int>();

			for(int i = 0; i < stopSlotsValue.Length; i++)
			{
				stopSlots.Add(stopSlotsValue[i]);
			}

			isWaitGeniusAni = true;
			spineMgr.GeniusPageStart(stopSlots);
		}

		/// <summary>
		/// Nothing in this class clears the Genius or TreeHouse wait flags. They stay true until
		/// GeniusAniIsStop or TreeHouseAniIsStop is called from outside.
		/// </summary>
		public bool GeniusAniIsWait()
		{
			return isWaitGeniusAni;
		}

		public void GeniusAniIsStop()
		{
			isWaitGeniusAni = false;
		}

		public void TreeHouseAniPlay(bool[] changeSlotIndexValue)
		{
			isWaitTreeHouseAni = true;
			spineMgr.PeterPageStart(changeSlotIndexValue);
		}

		public bool TreeHouseAniIsWait()
		{
			return isWaitTreeHouseAni;
		}

		public void TreeHouseAniIsStop()
		{
			isWaitTreeHouseAni = false;
		}

		public void BonePageStart()
		{
			isBoneAniPlay = true;
			isWaitBoneAni = true;
		}

		public void BoneWildFinished()
		{
			isBoneWildFinished = true;
		}

		/// <summary>
		/// Bone sequence. The bone wild enters, the board switches to the wood wild frame, and
		/// three cannons fire in turn (left, centre, right) at the positions from
		/// GetBoneSelectIconIndex(0..2). The hits are then scored and the board is restored. Each
		/// cannon's hit is recorded by SetCurrentSelectTriggerObj in firing order, so
		/// isTriggerObj[0..2] mark the left, centre and right hits.
		/// </summary>
		private IEnumerator BoneAniPlay()
		{
			long boneScore = 0;

			//----------------- 骨頭進場 -----------------
			firesparkleL.Play();
			firesparkleR.Play();

			boneWild.gameObject.SetActive(true);

			SoundManager.GetInstance.PlayOnce(57);

			yield return new WaitForSeconds(1.0f);
			
			Game39Root.GetInstance.BackMusicFadeIn(2);

			yield return new WaitForSeconds(1.0f);

			firesparkleL.Stop();
			firesparkleR.Stop();

			// BoneWildFinished must be called, or the sequence stays here.
			while(!isBoneWildFinished)
			{
				yield return new WaitForSeconds(0.01f);
			}

			//----------------- 切換到紅色 -----------------
			WoodWildFadeInPlay();
			game39Main.BoneFadeInPlay();
			game39Main.IconRootFadeOutPlay();

			attackbonusIn.alpha = 1.0f;
			game39Main.BgMoveAniIsPlay(true, 2);

			explosionAni.Play();

			SoundManager.GetInstance.PlayOnce(53);

			// The explosion, the bone fade-in, the icon-root fade-out and the wood wild fade-in
			// were all started together. Waiting on each in turn means all four are done before
			// the cannons appear.
			while(explosionAni.isPlaying)
			{
				yield return new WaitForSeconds(0.01f);
			}

			while(!game39Main.BoneFinishedFadeIn())
			{
				yield return new WaitForSeconds(0.01f);
			}

			while(!game39Main.IconRootFinishedFadeOut())
			{
				yield return new WaitForSeconds(0.01f);
			}

			while(!isWoodWildFadeInFinished)
			{
				yield return new WaitForSeconds(0.01f);
			}

			//----------------- 移動機關獸 -----------------
			game39Main.BoneEyeIconClose();
			game39Main.BoneEffectIsActive(true);

			woodWildEffect.CoverOpenPlay();

			yield return new WaitForSeconds(0.5f);

			SoundManager.GetInstance.PlayOnce(55);

			// All three chosen targets are revealed together before any cannon fires.
			for(int i = 0; i < 3; i++)
			{
				TargetIconAniIsPlay(game39Main.GetBoneSelectIconIndex(i), true);
			}

			while(!game39Main.GetCoverOpenAniState())
			{
				yield return new WaitForSeconds(0.01f);
			}

			woodWildEffect.CannonStartPaly();

			yield return new WaitForSeconds(1.5f);

			SoundManager.GetInstance.PlayOnce(56);

			while(!game39Main.GetCannonAniState())
			{
				yield return new WaitForSeconds(0.01f);
			}

			//----------------- 發射左砲 -----------------
			TargetIconAnSetStay(game39Main.GetBoneSelectIconIndex(0));

			SetCannonPicDepth(0);
			woodWildEffect.CannonFuzePaly(0);

			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(3), 1);
			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(70), 9);

			woodWildEffect.CannonLMove(game39Main.GetBoneSelectIconIndex(0));

			while(woodWildEffect.GetCannonLMoveState())
			{
				yield return new WaitForSeconds(0.01f);
			}

			SoundManager.GetInstance.StopLoop(9);

			TargetIconAnSetExplosion(game39Main.GetBoneSelectIconIndex(0));

			while(GetTargetIconExplosionFinished())
			{
				yield return new WaitForSeconds(0.01f);
			}

			// Records the left hit into slot 0, which sets isTriggerObj[0] that the centre
			// cannon's stage waits on.
			SetCurrentSelectTriggerObj(game39Main.GetBoneSelectIconIndex(0));

			SoundManager.GetInstance.PlayOnce(0);
			SoundManager.GetInstance.StopLoop(1);

			woodWildEffect.CannonLFirePaly();

			//----------------- 發射中砲 -----------------
			TargetIconAnSetStay(game39Main.GetBoneSelectIconIndex(1));

			SetCannonPicDepth(1);
			woodWildEffect.CannonFuzePaly(1);

			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(3), 1);
			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(70), 9);

			// The centre cannon starts moving before the left hit's frame is shown. The frame
			// reveal, skull close and target hide for the left hit run while the centre cannon
			// travels, and only then is the centre move awaited.
			woodWildEffect.CannonCMove(game39Main.GetBoneSelectIconIndex(1));

			while(!isTriggerObj[0])
			{
				yield return new WaitForSeconds(0.01f);
			}

			yield return new WaitForSeconds(0.25f);

			game39Main.BgMoveAniIsPlay(true, 1);
			game39Main.ShowBoneFrame(game39Main.GetBoneSelectIconIndex(0));

			yield return new WaitForSeconds(0.5f);

			BoneSkullilandClose(game39Main.GetBoneSelectIconIndex(0));
			woodWildEffect.CannonLOutPaly();

			SoundManager.GetInstance.PlayOnce(2);

			TargetIconAniIsPlay(game39Main.GetBoneSelectIconIndex(0), false);

			while(woodWildEffect.GetCannonCMoveState())
			{
				yield return new WaitForSeconds(0.01f);
			}

			SoundManager.GetInstance.StopLoop(9);

			TargetIconAnSetExplosion(game39Main.GetBoneSelectIconIndex(1));

			while(GetTargetIconExplosionFinished())
			{
				yield return new WaitForSeconds(0.01f);
			}

			SetCurrentSelectTriggerObj(game39Main.GetBoneSelectIconIndex(1));

			SoundManager.GetInstance.PlayOnce(0);
			SoundManager.GetInstance.StopLoop(1);

			woodWildEffect.CannonCFirePaly();

			//----------------- 發射右砲 -----------------
			TargetIconAnSetStay(game39Main.GetBoneSelectIconIndex(2));

			SetCannonPicDepth(2);
			woodWildEffect.CannonFuzePaly(2);

			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(3), 1);
			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(70), 9);

			// Same overlap as the centre cannon: the right cannon travels while the centre hit is
			// revealed, using isTriggerObj[1].
			woodWildEffect.CannonRMove(game39Main.GetBoneSelectIconIndex(2));

			while(!isTriggerObj[1])
			{
				yield return new WaitForSeconds(0.01f);
			}

			yield return new WaitForSeconds(0.25f);

			game39Main.BgMoveAniIsPlay(true, 1);
			game39Main.ShowBoneFrame(game39Main.GetBoneSelectIconIndex(1));

			yield return new WaitForSeconds(0.5f);

			BoneSkullilandClose(game39Main.GetBoneSelectIconIndex(1));
			woodWildEffect.CannonCOutPaly();

			SoundManager.GetInstance.PlayOnce(2);

			TargetIconAniIsPlay(game39Main.GetBoneSelectIconIndex(1), false);

			while(woodWildEffect.GetCannonRMoveState())
			{
				yield return new WaitForSeconds(0.01f);
			}

			SoundManager.GetInstance.StopLoop(9);

			TargetIconAnSetExplosion(game39Main.GetBoneSelectIconIndex(2));

			while(GetTargetIconExplosionFinished())
			{
				yield return new WaitForSeconds(0.01f);
			}

			SetCurrentSelectTriggerObj(game39Main.GetBoneSelectIconIndex(2));

			SoundManager.GetInstance.PlayOnce(0);
			SoundManager.GetInstance.StopLoop(1);

			woodWildEffect.CannonRFirePaly();
			
			// The right hit has no following cannon to overlap with, so its reveal is awaited
			// directly here.
			while(!isTriggerObj[2])
			{
				yield return new WaitForSeconds(0.01f);
			}

			yield return new WaitForSeconds(0.25f);

			game39Main.BgMoveAniIsPlay(true, 1);
			game39Main.ShowBoneFrame(game39Main.GetBoneSelectIconIndex(2));

			yield return new WaitForSeconds(0.5f);

			//----------------- 加總分數 -----------------
			BoneSkullilandClose(game39Main.GetBoneSelectIconIndex(2));
			TargetIconAniIsPlay(game39Main.GetBoneSelectIconIndex(2), false);

			woodWildEffect.CannonROutPaly();

			SoundManager.GetInstance.PlayOnce(2);

			// With a score of 0 the run-score display, particles, total update and BoneFadeOutPlay
			// are all skipped, and the sequence goes straight to the closing waits.
			boneScore = game39Main.GetBoneWinScore();

			if(boneScore > 0)
			{
				game39Main.runScoreManager.SetScore(boneScore);
				game39Main.runScoreManager.StartShow();

				game39Main.particleEffect.PlayParticle(boneScore);

				SoundManager.GetInstance.PlayOnce(62);

				while(!game39Main.runScoreManager.IsRunOver_Add())
				{
					yield return new WaitForSeconds(0.01f);
				}

				yield return new WaitForSeconds(0.5f);

				game39Main.runScoreManager.SetScoreMove();
				game39Main.particleEffect.MoveToTarget();

				// The score is added to the total while the move animation is still running,
				// before IsRunOver_Move turns true.
				game39Main.AddTotalScore(boneScore);

				game39Main.BoneFadeOutPlay(playerSelectIndex);

				while(!game39Main.runScoreManager.IsRunOver_Move())
				{
					yield return new WaitForSeconds(0.01f);
				}

				game39Main.runScoreManager.Reset();
				game39Main.particleEffect.Reset();

				game39Main.RunScoreReset();
			}

			while(!game39Main.BoneFinishedFadeOut())
			{
				yield return new WaitForSeconds(0.01f);
			}

			while(!game39Main.GetCoverCloseAniState())
			{
				yield return new WaitForSeconds(0.01f);
			}

			//----------------- 骨頭關房間 -----------------
			yield return new WaitForSeconds(0.2f);

			WoodWildFadeOutPlay();

			game39Main.BoneFrameEffectClose();
			game39Main.BoneEffectFadeOutPlay();

			game39Main.IconRootFadeInPlay();
			game39Main.BoneRateFadeOutPlay();

			// Restores the background music track for the current game type, 0 for the main game
			// and 1 for the free game. Track 2 was started when the bone wild entered.
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN_GAME)
			{
				Game39Root.GetInstance.BackMusicFadeIn(0);
			}
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				Game39Root.GetInstance.BackMusicFadeIn(1);
			}
			//----------------- 骨頭關房間 -----------------

			while(!game39Main.BoneEffectFadeOutFinished())
			{
				yield return new WaitForSeconds(0.01f);
			}

			while(!game39Main.IconRootFinishedFadeIn())
			{
				yield return new WaitForSeconds(0.01f);
			}

			while(!game39Main.BoneRateFadeOutFinished())
			{
				yield return new WaitForSeconds(0.01f);
			}

			while(!isWoodWildFadeOutFinished)
			{
				yield return new WaitForSeconds(0.01f);
			}

			game39Main.SpecialSlotFadeInPlay();

			while(!game39Main.GetSpecialSlotFadeInFinish())
			{
				yield return new WaitForSeconds(0.01f);
			}

			// Resets the Bone state and clears the wait flag, so BoneAniIsWait turns false only
			// after the full teardown.
			BoneAniIsStop();
		}

		/// <summary>
		/// Shows the frame sprite for the current game type (frameMG in the main game, frameFG in
		/// the free game) before fading in. The finished flag is cleared before the fade starts, so
		/// a waiting coroutine blocks on this fade's callback rather than an earlier one.
		/// </summary>
		public void WoodWildFadeInPlay()
		{
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN_GAME)
			{
				frameMG.alpha = 1.0f;
				frameFG.alpha = 0.0f;
			}
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				frameMG.alpha = 0.0f;
				frameFG.alpha = 1.0f;
			}

			isWoodWildFadeInFinished = false;
			woodWildAlphaManager.FadeInPlay(WoodWildFinishedFadeIn);
		}

		public void WoodWildFinishedFadeIn()
		{
			isWoodWildFadeInFinished = true;
		}

		public void WoodWildFadeOutPlay()
		{
			isWoodWildFadeOutFinished = false;
			woodWildAlphaManager.FadeOutPlay(WoodWildFinishedFadeOut);
		}

		public void WoodWildFinishedFadeOut()
		{
			isWoodWildFadeOutFinished = true;
		}

		/// <summary>
		/// Stores the hit in the next free slot: the slot unit object, the slot index and the
		/// completion flag, and it also sets the icon rate for that index. For example, the first
		/// call with slotIndex 12 fills triggerObj[0] and sets playerSelectIndex[0] = 12 and
		/// isTriggerObj[0] = true, leaving selectTriggerObj at 1.
		/// </summary>
		public void SetCurrentSelectTriggerObj(int slotIndex)
		{
			if(selectTriggerObj <= 3)
			{
				triggerObj[selectTriggerObj] = game39Main.GetSelectSlotUnit(slotIndex);
				playerSelectIndex[selectTriggerObj] = slotIndex;

				game39Main.SetBoneIconRate(playerSelectIndex[selectTriggerObj]);

				isTriggerObj[selectTriggerObj] = true;
			}
			selectTriggerObj++;
		}

		public void BoneSkullilandClose(int index)
		{
			game39Main.BoneSkullilandClose(index);
		}

		/// <summary>
		/// Puts the chosen cannon picture one layer above the rest. For example, target 1 gives
		/// depths 25, 26 and 25.
		/// </summary>
		public void SetCannonPicDepth(int target)
		{
			for(int i = 0; i < cannonPic.Length; i++)
			{
				if(target == i)
				{
					cannonPic[i].depth = 26;
				}
				else
				{
					cannonPic[i].depth = 25;
				}
			}
		}

		private Vector2 SetPos(GameObject obj)
		{
			Vector2 position = Vector2.zero;
			Vector3 localPosition = obj.transform.localPosition;

			position.x = obj.transform.parent.localPosition.x;
			position.y = localPosition.y;

			return position;
		}

		/// <summary>
		/// BonePageReset runs before the wait flag is cleared, so state is already clean when
		/// callers see the sequence end.
		/// </summary>
		public void BoneAniIsStop()
		{
			BonePageReset();
			isWaitBoneAni = false;

			for(int i = 0; i < isTriggerObj.Length; i++)
			{
				isTriggerObj[i] = false;
			}
		}

		/// <summary>
		/// Returns all per-sequence Bone state to its start values (hit counter 0, picks -1, flags
		/// false) and hides the bone wild. It also resets the Game39Main bone page and the wood
		/// wild effect so that a later BonePageStart begins from scratch.
		/// </summary>
		public void BonePageReset()
		{
			selectTriggerObj = 0;

			for(int i = 0; i < 3; i++)
			{
				isTriggerObj[i] = false;
				playerSelectIndex[i] = -1;
			}

			isBoneWildFinished = false;

			game39Main.BonePageReaet();
			game39Main.BoneEffectIsActive(false);
			woodWildEffect.Reset();

			boneWild.gameObject.SetActive(false);
		}

		public bool BoneAniIsWait()
		{
			return isWaitBoneAni;
		}
	}
}
