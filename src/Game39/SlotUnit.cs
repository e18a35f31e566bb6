/*
 * One reel cell of the slot grid. It owns two RunSlotUnit reels, one for the main game and one for
 * the free game, and routes most calls to the reel that matches Game39Main's current game type;
 * for any other type those calls do nothing. It also drives its own overlay effects (gray mask,
 * line frame, re-spin hold light, bonus map, bone, cloud and leaf), which Init finds by child
 * name, so Init must run before any other method. Animation-end callbacks are relayed up to the
 * parent SlotMachine.
 */
using UnityEngine;

namespace Game39
{
	public class SlotUnit : MonoBehaviour
	{
		// ========== Public Variable ==========
		public int slotIndex;	// スロットの列番号（一番左から 1, 2, 3, 4, 5）
		public int row;			// 段番号（その列の一番上から 0~2）
		public int column;		// 列番号（一番左から 0~4）

		/// <summary>
		/// Receives the reel-stop, fade and bone completion notices that this cell relays.
		/// </summary>
		public SlotMachine mother;		// 親スクリプト

		//MainGame
		public RunSlotUnit runSlot;		// RunSlotUnit
		//FreeGame
		public RunSlotUnit runSlotFG;

		public UIWidget widget;

		// ========== Private ==========
		private Transform otherEffect;			// OtherEffect

		private UISprite grayMask;				// グレーマスク

		private GSpriteAniCtrl iconFrame;		// アイコンフレーム
		private UISprite iconFrameSprite;
		private Animator iconFrameHold;			// アイコンフレームのの光

		private Animation bonusMapAni;			// bonus-mapのアニメーション

		private GameObject boneEffect;			// BoneEffect
		private Animation iconSkullilandEffect;		// 骸骨のアニメーション
		private ObjAlphaManager boneEffectAlphaAni;	// BoneEffectのアルファアニメーション

		private GameObject indianaEffect;		// インディアナのエフェクト
		private Animator cloudIcon;				// インディアナ時の雲アイコンのアニメーション
		private UISprite cloudOut;				// 雲が現れてくるSprite;
		private GSpriteAniCtrl cloudOutCtrl;	// 雲が現れてくるAni制御にコンポーネント

		private Animator leafEffect;			// ワイルド時のりーフエフェクト

		// ========== 再生系処理 ==========
		// SlotUnit初期化
		public void Init()
		{
			// Both reels are initialized whatever the current game type, so either branch of the
			// later type dispatch finds a ready reel.
			runSlot.Init ();
			runSlotFG.Init ();
			widget = transform.GetComponent<UIWidget> ();

			// OtherEffect配下のUIオブジェクト情報取得
			otherEffect = gameObject.transform.Find("OtherEffect");
			grayMask = otherEffect.Find("grayMask").GetComponent<UISprite>();
			iconFrame = otherEffect.Find("iconFrame").GetComponent<GSpriteAniCtrl>();
			iconFrameSprite = otherEffect.Find("iconFrame").GetComponent<UISprite>();
			iconFrameHold = otherEffect.Find("icon_lockB").GetComponent<Animator>();
			bonusMapAni = otherEffect.Find("bonus_map").GetComponent<Animation>();

			boneEffect = gameObject.transform.Find("BoneEffect").gameObject;
			indianaEffect = gameObject.transform.Find("IndianaEffect").gameObject;
			cloudIcon = indianaEffect.transform.Find("CloudIcon").GetComponent<Animator>();
			cloudOut = indianaEffect.transform.Find("cloudOut").GetComponent<UISprite>();
			cloudOutCtrl = cloudOut.GetComponent<GSpriteAniCtrl>();
			boneEffectAlphaAni = boneEffect.GetComponent<ObjAlphaManager> ();
			iconSkullilandEffect = boneEffect.transform.Find ("icon_skulliland").GetComponent<Animation> ();

			// wildのリーフエフェクト
			leafEffect = otherEffect.Find("wild_leaf/wild_G").GetComponent<Animator>();

			// 初期化処理
			iconFrame.gameObject.SetActive(false);
			iconFrame.bPlayOnce = false;
			iconFrame.SetSpriteName("icon0_00");
		}




		// SlotUnitのRunSlotUnitが止まったときに呼び出す処理
		public void RunSlotUnitFinish()
		{
			// Called when this cell's reel stops, so the SlotMachine can add it to its count of
			// stopped reels.
			mother.SetIconStopCount(false);	// 止まったリール数の加算
		}

		// グレーマスク表示
		public void GrayMaskShow(bool isShow)
		{
			// Hiding sets alpha 0 but keeps the last sprite name.
			grayMask.alpha = isShow ? 0.49019608f : 0;	// 表示ならα値50%、そうでなければ表示しない
			if(isShow)
			{
				// ゲームの状態に合わせてグレーマスクの絵を設定する
				// ワイルド（9）ならアイコンの絵のファイル名＋"1"
				if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
				{
					// For the wild icon (9) the string concatenation runs left to right: the head,
					// then "9", then "1", so the name ends in "91". Any other icon n gives the
					// head followed by n.
					if(runSlot.finalIcon == 9)
					{
						grayMask.spriteName = runSlot.GetIconHead() + runSlot.finalIcon + 1;
					}
					else
					{
						grayMask.spriteName = runSlot.GetIconHead() + runSlot.finalIcon;
					}
					grayMask.MakePixelPerfect();
				}
				else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
				{
					if(runSlotFG.finalIcon == 9)
					{
						grayMask.spriteName = runSlotFG.GetIconHead() + runSlotFG.finalIcon + 1;
					}
					else
					{
						grayMask.spriteName = runSlotFG.GetIconHead() + runSlotFG.finalIcon;
					}
					grayMask.MakePixelPerfect();
				}
			}
		}

		// ライン再生
		public void SetLineEffectPlay(bool isPlay)
		{
			iconFrame.Reset();
			// 再生する場合
			if (isPlay)
			{
				// ライン再生の際はグレーマスクは消す
				GrayMaskShow(false);
				// For a non-wild icon n the frame plays the sequence "icon" + n + "_", starting at
				// "icon3_00" when n = 3, and the reel's icon root goes to alpha 0 so only the
				// frame shows. The wild icon uses the "wildglow_" sequence and stays visible.
				if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
				{
					if(runSlot.finalIcon == 9)
					{
						iconFrame.SetSpriteName("wildglow_00");
						iconFrame.mPrefix = "wildglow_";
					}
					else {
						iconFrame.SetSpriteName("icon" + runSlot.finalIcon + "_00");
						iconFrame.mPrefix = "icon" + runSlot.finalIcon + "_";
						runSlot.SetIconRootAlpha(0);
					}
				}
				else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
				{
					if(runSlotFG.finalIcon == 9)
					{
						iconFrame.SetSpriteName("wildglow_00");
						iconFrame.mPrefix = "wildglow_";
					}
					else
					{
						iconFrame.SetSpriteName("icon" + runSlotFG.finalIcon + "_00");
						iconFrame.mPrefix = "icon" + runSlotFG.finalIcon + "_";
						runSlotFG.SetIconRootAlpha(0);
					}
				}

				iconFrame.gameObject.SetActive (isPlay);
				iconFrame.bPlayOnce = isPlay;
			}
			// 再生しない場合
			else
			{
				// Alpha 1 is restored only for non-wild icons, which are the ones the playing
				// branch hid.
				if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
				{
					if(runSlot.finalIcon != 9)
						runSlot.SetIconRootAlpha(1);
				}
				else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
				{
					if(runSlotFG.finalIcon != 9)
						runSlotFG.SetIconRootAlpha(1);
				}

				iconFrame.gameObject.SetActive (isPlay);
				iconFrame.bPlayOnce = isPlay;
			}
		}

		// ライン再生
		public void LineEffectPlay()
		{
			// Unlike SetLineEffectPlay, this neither resets nor activates the frame. It only makes
			// the sprite opaque and sets play-once, so it shows only if the frame object is
			// already active.
			iconFrameSprite.alpha = 1;
			iconFrame.bPlayOnce = true;
		}

		// Bonusのアイコンの再生
		public void BonusIconAniIsPlay(bool isPlay)
		{
			bonusMapAni.gameObject.SetActive(isPlay);
			if (isPlay)
			{
				// Play starts the default clip, and PlayQueued starts "bonus" once the clips
				// before it finish. The reel icons stay at alpha 0 while the map shows and return
				// to alpha 1 when it is turned off.
				bonusMapAni.Play();
				// 外側の地図の再生
				bonusMapAni.PlayQueued("bonus");
				// アイコンのアルファ値を変更
				IconSetAlpha(0);
			}
			else
			{
				IconSetAlpha(1);
			}
		}

		// eventListで使用
		// アイコンのアルファ値を変更
		public void IconSetAlpha(float alpheValue)
		{
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
			{
				runSlot.IconSetAlpha(alpheValue);
			}
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				runSlotFG.IconSetAlpha(alpheValue);
			}
		}

		// ReSpin再生
		public void ReSpinEffectPlay(bool isPlay)
		{
			// FreeGame中のみ処理する
			if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				// ReSpinカウンタが再生されない場合
				if (!isPlay)
				{
					if (iconFrameHold.gameObject.activeSelf)
					{
						iconFrameHold.SetTrigger ("tOut");
					}
				}
				// ReSpinカウンタが再生される場合
				else
				{
					iconFrameHold.gameObject.SetActive (isPlay);
				}
			}
		}

		// ReSpin非表示
		public void ReSpinEffectInactive()
		{
			iconFrameHold.gameObject.SetActive (false);
		}

		// BONEエフェクトフェードイン
		public void BoneFadeInPlay()
		{
			// MainGame
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
			{
				runSlot.BoneFadeInPlay ();
			}
			// FreeGame
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				runSlotFG.BoneFadeInPlay ();
			}
		}

		// BONEエフェクトフェードイン終了
		public void BoneFinishedFadeIn()
		{
			mother.BoneFinishedFadeIn ();	// SlotMachineにBONEエフェクトフェードイン終了を通知
		}

		// BONEエフェクトフェードアウト
		public void BoneFadeOutPlay()
		{
			// MainGame
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
			{
				runSlot.BoneFadeOutPlay ();
			}
			// FreeGame
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				runSlotFG.BoneFadeOutPlay ();
			}
		}

		// BONEエフェクトフェードアウト終了
		public void BoneFinishedFadeOut()
		{
			mother.BoneFinishedFadeOut ();	// SlotMachineにBONEエフェクトフェードアウト終了を通知
		}

		// BONEエフェクトの骨の表示の切り替え
		public void BoneEffectIsActive(bool isActive)
		{
			boneEffect.gameObject.SetActive (isActive);
		}

		// 骸骨アニメの再生の切り替え
		public void IconSkullilandEffectIsPlay(bool isPlay)
		{
			iconSkullilandEffect.gameObject.SetActive (isPlay);
			if(isPlay)
			{
				iconSkullilandEffect.Play ();
			}
			else
			{
				iconSkullilandEffect.Stop ();
			}
		}

		// アイコンの表示部分切り替えのアニメションとフェードアウトを同時に再生
		public void IconRootFadeOutPlay()
		{
			// MainGame
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
			{
				runSlot.IconRootFadeOutPlay ();
			}
			// FreeGame
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				runSlotFG.IconRootFadeOutPlay ();
			}
		}

		// アイコンの表示部分切り替えのアニメションとフェードアウトを同時に再生が終了した時に呼び出し
		public void IconRootFinishedFadeOut()
		{
			mother.IconRootFinishedFadeOut ();
		}

		public GameObject GetSelectSlotUnit()
		{
			return gameObject;
		}

		// アイコンの表示部分切り替えのアニメションとフェードイン同時に再生
		public void IconRootFadeInPlay()
		{
			// MainGame
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
			{
				runSlot.IconRootFadeInPlay ();
			}
			// FreeGame
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				runSlotFG.IconRootFadeInPlay ();
			}
		}

		// アイコンの表示部分切り替えのアニメションとフェードインが終了した時に呼び出し
		public void IconRootFinishedFadeIn()
		{
			mother.IconRootFinishedFadeIn ();
		}

		// BONEエフェクトのｱﾙﾌｧメーションをフェードアウトで再生
		public void BoneEffectFadeOutPlay()
		{
			// The fade's completion callback is BoneEffectFadeOutFinished, which notifies the
			// SlotMachine. BonePageReaet later sets the alpha back to 1.
			boneEffectAlphaAni.FadeOutPlay (BoneEffectFadeOutFinished);
		}

		// BONEエフェクトのアルファメーションが終了した時に呼び出される処理
		public void BoneEffectFadeOutFinished()
		{
			mother.BoneEffectFadeOutFinished ();
		}

		// BONEアイコンへの倍率設定
		public void SetBoneIconRate(long rate, bool isGreyAlpha = false)
		{
			// MainGame
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
			{
				runSlot.SetBoneIconRate (rate, isGreyAlpha);
			}
			// FreeGame
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				runSlotFG.SetBoneIconRate (rate, isGreyAlpha);
			}
		}

		// ｱｲｺﾝの倍率ﾌｪｰﾄﾞｱｳﾄﾒｰﾃｨｰﾝ
		public void BoneRateFadeOutPlay()
		{
			// MainGame
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
			{
				runSlot.BoneRateFadeOutPlay ();
			}
			// FreeGame
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				runSlotFG.BoneRateFadeOutPlay ();
			}
		}

		// BONEｱｲｺﾝの倍率ﾌｪｰﾄﾞｱｳﾄが終了したら呼ばれる処理
		public void BoneRateFadeOutFinished()
		{
			mother.BoneRateFadeOutFinished ();
		}

		// 次の表示のためにﾊﾟﾗﾒｰﾀ等をリセットする
		public void BonePageReaet()
		{
			// Restores the bone effect alpha first, undoing an earlier BoneEffectFadeOutPlay,
			// before the current reel resets its own bone state.
			boneEffectAlphaAni.SetAlpha (1.0f);
			// MainGame
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
			{
				runSlot.BonePageReaet ();
			}
			// FreeGame
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				runSlotFG.BonePageReaet ();
			}
		}

		// ｲﾝﾃﾞｨｱﾅｴﾌｪｸﾄのｱｲｺﾝ再生
		public void IconCloudIsPaly(bool isPlay)
		{
			indianaEffect.SetActive (isPlay);
			if(isPlay)
			{
				cloudIcon.Play ("icon_cloud_in");
			}
		}

		// 雲がとれるアニメーションを再生
		public void IconCloudOutIsPaly(bool isPlay)
		{
			if(isPlay)
			{
				// On true the Animator gets the "tIconCloudOut" trigger and the cloud-out sequence
				// restarts. On false the whole Indiana effect is hidden and the cloud-out sprite
				// is made transparent.
				cloudIcon.SetTrigger("tIconCloudOut");
			}
			else
			{
				indianaEffect.SetActive(false);
			}

			// 雲のリエール上に乗るのを再生無効
			CloudOutCtrIslPlay(isPlay);
		}

		// 雲のリエール上に現れるの再生
		public void CloudOutCtrIslPlay(bool isPlay)
		{
			if (isPlay)
			{
				cloudOutCtrl.Reset();
				cloudOut.alpha = 1;
				cloudOutCtrl.bPlayOnce = true;
				cloudOutCtrl.enabled = true;
			}
			else
			{
				// The off branch leaves the component enabled; it only hides the sprite and sets
				// the control's stop flags.
				cloudOut.alpha = 0;
				cloudOutCtrl.bStopAtOnce = true;
				cloudOutCtrl.nStopAt = 37;
			}
		}

		// leaf動画の再生
		public void LeafEffectIsPlay(bool isPlay)
		{
			// Toggles the parent of the "wild_G" animator, so the whole "wild_leaf" object shows
			// or hides along with its children.
			leafEffect.transform.parent.gameObject.SetActive(isPlay);
		}

		// SlotUnitのリセット
		public void Reset()
		{
			// First sends the re-spin light its out trigger (free game only), then resets only the
			// reel for the current game type.
			ReSpinEffectPlay (false);
			// MainGame
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.NORMAL_GAME)
			{
				runSlot.Reset();
			}
			// FreeGame
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
			{
				runSlotFG.Reset();
			}
		}

		// ReSpin用のSlotUnitのリセット
		public void ReSpinReset()
		{
			// Unlike Reset, this resets both reels whatever the current game type.
			runSlot.ReSpinReset();
			runSlotFG.ReSpinReset();
		}
	}
}
