/*
 * Controls a special cell's line frame, gray mask, totem (Indiana) and genius animations, and its
 * blast effect, all of which Init finds by child name; Init must therefore run first. Callers can
 * poll TotemIconIsStop and GeniusIconIsStop to learn whether those animations have finished.
 */
using UnityEngine;

namespace Game39
{
	public class SpecialSlotUnit : MonoBehaviour
	{
		// ========== Public Variable ==========
		public SlotMachine mother;		// 親スクリプト

		// ========== Private ==========
		private GSpriteAniCtrl iconFrame;			// アイコンフレーム
		private UISprite grayMask;					// グレーマスク
		private Animation totemIcon;				// TotemIconアニメーション

		private ObjAlphaManager indianaAlphaMgr;	// iconindianaフェードアウトMg

		private GSpriteAniCtrl geniusAniCtrl;			// icongeniusferアイコン
		private UISprite geniusSprite;			// icongeniusferアイコン

		private GameObject fxBlast;			// fxferアイコン

		private string iconHead = "icon_";		// アイコンのスプライト名の頭の文字列

		// ========== Initialization ==========
		// SpecialSlotUnit初期化
		public void Init()
		{
			// LineEffectエフェクト用
			iconFrame = gameObject.transform.Find("iconFrame").GetComponent<GSpriteAniCtrl>();
			grayMask = gameObject.transform.Find("grayMask").GetComponent<UISprite>();

			geniusAniCtrl = gameObject.transform.Find("GeniusSlotIcon").GetComponent<GSpriteAniCtrl>();
			geniusSprite = gameObject.transform.Find("GeniusSlotIcon").GetComponent<UISprite>();

			totemIcon = gameObject.transform.Find("IndianaSlotIcon").GetComponent<Animation>();
			fxBlast = gameObject.transform.Find("fxBlast").gameObject;

			indianaAlphaMgr = totemIcon.gameObject.GetComponent<ObjAlphaManager>();
		}

		// ========== 再生系処理 ==========
		// ライン再生
		public void LineEffectPlay(bool isPlay)
		{
			// Hides the gray mask before toggling the frame, whether the line effect is being
			// turned on or off.
			GrayMaskShow(false, -1);
			iconFrame.Reset();
			iconFrame.gameObject.SetActive (isPlay);
			iconFrame.bPlayOnce = isPlay;
		}

		// グレーマスク表示
		public void GrayMaskShow(bool isShow, long index = -1)
		{
			// Only indexes 24, 25 and 26 and the default -1 reach the mask; any other index leaves
			// it untouched. Showing with -1 sets the sprite name to "icon_-1".
			if(index == 24 || index == 25 || index == 26 || index == -1)
			{
				grayMask.alpha = isShow ? 0.49019608f : 0;	// 表示ならα値50%、そうでなければ表示しない
				if(isShow)
				{
					grayMask.spriteName = iconHead + index;	// アイコンナンバー
				}
				grayMask.MakePixelPerfect();
			}
		}

		// fx爆発
		public void FxBlastAniIsPlay(bool isPlay)
		{
			fxBlast.gameObject.SetActive (isPlay);
		}

		// インディアナアイコンの再生
		public void TotemIconIsPlay(bool isPlay)
		{
			if(isPlay)
			{
				totemIcon.gameObject.SetActive(true);
				totemIcon.Play();
			}
			else
			{
				// Turning off does not hide the object at once. It starts a fade, and the callback
				// below deactivates the object and puts alpha back to 1 so the next play starts
				// visible.
				indianaAlphaMgr.FadeOutPlay (IndianaAlphaMgrFadeOutFinished);
			}
		}

		// インディアナが終わったら非表示にする
		public void IndianaAlphaMgrFadeOutFinished()
		{
			totemIcon.gameObject.SetActive(false);
			indianaAlphaMgr.SetAlpha (1);
		}

		// Totemが再生中かどうか
		public bool TotemIconIsStop()
		{
			// Returns true while the totem animation is playing and false once it has ended.
			return totemIcon.isPlaying;	// 再生状態かを返す
		}

		// 次の表示のためにﾊﾟﾗﾒｰﾀ等をリセットする
		public void IndianaPageReset()
		{
			totemIcon.gameObject.SetActive(false);
		}

		// genius_iconの再生
		public void GeniusAniCtrIslPlay(bool isPlay)
		{
			if (isPlay)
			{
				geniusAniCtrl.Reset();
				geniusSprite.alpha = 1;
				geniusAniCtrl.bPlayOnce = true;
				geniusAniCtrl.enabled = true;
			}
			else
			{
				// Turning off only hides the sprite; the control itself is left as it is until
				// GeniusIconReset.
				geniusSprite.alpha = 0;
			}
		}

		// Geniusの再生が終わったかどうか
		public bool GeniusIconIsStop()
		{
			return geniusAniCtrl.bIsPlayEnd;	// 再生終了かを返す
		}

		// 次の表示のためにﾊﾟﾗﾒｰﾀ等をリセットする
		public void GeniusIconReset()
		{
			geniusAniCtrl.Reset();
		}
	}
}
