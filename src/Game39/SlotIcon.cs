/*
 * Wraps one reel icon's UISprite: SetIcon maps a numeric icon index to a sprite name of the form
 * "icon_" plus the index, and the class also keeps a small up/down/none state and some alpha
 * helpers. It is built from a GameObject that must carry a UISprite.
 */
using System;
using UnityEngine;

namespace Game39
{
	public class SlotIcon
	{
		// ========== Enum ==========
		private enum IconState
		{
			NON = 0,	// 一般
			UP,			// ハイタッチ
			DOWN,		// ローコンタクト
		}

		// ========== Variable ==========
		private IconState iconState;	// アイコンの状態

		// ========== Public Variable ==========
		public UnityEngine.Transform trans;	// 自身のTransform
		public UISprite sprite;			// アイコンのスプライト

		public long iconIndex;			// アイコンナンバー

		public ObjAlphaManager alphaMgr;		// アルファアニメ再生マネージャー

		// ========== Constructor ==========

		// Constructor
		public SlotIcon (GameObject iconObject)
		{
			trans = iconObject.transform;
			sprite = iconObject.GetComponent<UISprite> ();
		}

		// ========== Public ==========

		//　頭の２の処理
		public void SetIcon(long index, int up = 0)
		{
			//如果为头2，需要在后面加上A or B
			iconIndex = index;
			// Index 21 takes a suffix: up 1 gives "icon_21A" and up 2 gives "icon_21B". Any other
			// value of up keeps the previous sprite name, though iconIndex is still updated.
			if(index == 21)
			{
				if(up == 1)
				{
					sprite.spriteName = "icon_" + index + "A";
				}
				else if(up == 2)
				{
					sprite.spriteName = "icon_" + index + "B";
				}
			}
			else
			{
				// Indexes 24, 25 and 26 all draw "icon_29". iconIndex keeps the original value, so
				// GetIconIndex still returns 24, 25 or 26.
				if(index == 24 || index == 25 || index == 26)
				{
					index = 29;
				}
				sprite.spriteName = "icon_" + index;
			}

			sprite.MakePixelPerfect();				// スプライトのサイズを自動調整
		}

		// アイコンのスプライト名を指定
		public void SetIconSpriteName(string name)
		{
			sprite.spriteName = name;
		}

		// アイコンのスプライト名を指定
		public string GetIconSpriteName()
		{
			return sprite.spriteName;
		}

		// アイコンのインデックスを取得
		public long GetIconIndex()
		{
			return iconIndex;
		}

		// アイコンのアルファ値を指定
		public void SetAlpha0(bool isShow)
		{
			// true maps to alpha 0 and false maps to alpha 1.
			sprite.alpha = isShow ? 0 : 1;
		}

		// アルファ値の状態を返す
		public bool GetAlpha()
		{
			// The comparison is exact, so a partial alpha such as 0.5 returns false.
			if(sprite.alpha == 1.0f)
			{
				return true;
			}
			return false;
		}

		// ========== アイコンの状態の処理 ==========
		// アイコンの状態を指定
		public void SetIconState(int state)
		{
			// A value other than 0, 1 or 2 matches no case and leaves the previous state
			// unchanged.
			switch(state)
			{
			case (int)IconState.NON:
				iconState = IconState.NON;
				break;
			case (int)IconState.UP:
				iconState = IconState.UP;
				break;
			case (int)IconState.DOWN:
				iconState = IconState.DOWN;
				break;
			}
		}

		// アイコンの状態を返す
		public int GetIconState()
		{
			return (int)iconState;
		}

		// 名前を返す
		public string GetIcomName()
		{
			return sprite.name;
		}
	}
}
