/*
 * Draws a game count as a bar of unit sprites. Each lit sprite stands for Ratio games, and the
 * last lit sprite shows the bonus type. It also hosts a set of history modules, of which one is
 * displayed at a time. The Value and Bonus setters redraw only on a change, and units are always
 * lit before they are recoloured, since UpdateColor reads which units are lit. Modules are cached
 * by runtime type in Awake so GetModule can find them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PachiSlot
{
	namespace History
	{
		public class ConsumedRound : MonoBehaviour
		{
			//----- field -----

			[SerializeField]
			private UISprite[]		Units;
			[SerializeField]
			private Color			DefaultColor;
			[SerializeField]
			private Color			BonusColor1;
			[SerializeField]
			private Color			BonusColor2;
            [SerializeField]
            private string DefaultSprite;
            [SerializeField]
            private string BonusSprite1;
            [SerializeField]
            private string BonusSprite2;
			/// <summary>
			/// モジュールの一覧
			/// </summary>
			[SerializeField]
			private IHistoryModule[]	Modules;
			private int mModuleIndex;

			private int			mUnitRatio;
			private int			mValue = -1;
			private BonusType	mBonusType;

			/// <summary>
			/// プロバティタイプをキーにモジュールへの参照をキャッシングする.
			/// </summary>
			private Dictionary<Type, IHistoryModule>	mCachedModule = new Dictionary<Type, IHistoryModule>();

			//----- properties -----
			/// <summary>
			/// 最大値
			/// </summary>
			public int MaxValue {
				// With 10 units and Ratio 5 the maximum is 50; IsReachedMax compares the stored
				// value with this exactly.
				get { return Units.Length * mUnitRatio; }
			}
			/// <summary>
			/// 最大値に達しているか
			/// </summary>
			public bool IsReachedMax {
				get { return mValue == MaxValue; }
			}
			/// <summary>
			/// 設定値とUI上の表示単位の変換レート
			/// </summary>
			public int Ratio {
				set { mUnitRatio = value; }
				get { return mUnitRatio; }
			}
			/// <summary>
			/// 設定値.
			/// ※表示はこの値が優先される。(IncrementとDecrementは無効) 
			/// </summary>
			public int Value {
				set {
					if (mValue != value) {
						mValue = value;
						// The unit count rounds up: with Ratio 10, a value of 25 gives 2 remainder
						// 5, so 3 units light. Ratio must be nonzero before a different value is
						// assigned, or the division throws.
						int unit = mValue / mUnitRatio;
						if (mValue % mUnitRatio > 0) {
							unit++;
						}
						UpdateUnit (unit);
						UpdateColor ();
					}
				}
				get {
					return mValue;
				}
			}
			/// <summary>
			/// ボーナスタイプ
			/// </summary>
			public BonusType Bonus {
				set {
					if (mBonusType != value) {
						mBonusType = value;
						UpdateColor ();
					}
				}
				get {
					return mBonusType;
				}
			}

			//----- method -----

			void Awake ()
			{
				// モジュールの登録
				for (int i = 0; i < Modules.Length; i++) {
					IHistoryModule module = Modules [i];
					// Dictionary.Add throws if two modules share a runtime type, so each module
					// type may appear only once. Lookups match the exact type, not base types.
					mCachedModule.Add (module.GetType(), module);
				}

				// 初期化
				mValue = 0;
                mBonusType = BonusType.NONE;
                UpdateUnit (0);
                UpdateColor();
			}

            public void ResetState()
            {
            	// 値を初期化
            	Value = 0;
            	Bonus = BonusType.NONE;
                for (int i = 0; i < Modules.Length; ++i)
                {
                    Modules[i].ResetState();
                }
                DisplayModule(0);
            }

			/// <summary>
			/// 指定のコンポーネントを値を取得する.
			/// </summary>
			public void CopyFrom (ConsumedRound other)
			{
				// カウント数とボーナスタイプをコピー
				Bonus   = other.Bonus;
				Value   = other.Value;
				// モジュールの値をコピー
				IHistoryModule[] dest = other.Modules;
				for (int i = 0; i < Modules.Length; i++) {
					// Modules are paired by index, and any extra modules on either side are left
					// untouched.
					if (i < dest.Length)
					{
						IHistoryModule self = Modules [i];
						IHistoryModule unit = dest [i];
						self.CopyFrom (unit);
					}
				}
			}

			/// <summary>
			/// 指定のコンポーネントを値を取得する.
			/// </summary>
			public T GetModule<T> () where T : IHistoryModule
			{

				Type type = typeof(T);
				if (mCachedModule.ContainsKey (type)) {
					return (T)mCachedModule [type];
				} else {
					return null;
				}
			}

			/// <summary>
			/// 現在表示されているゲーム数/連続役モジュールに対応した、別のモジュールを表示する
			/// </summary>
			public void SwitchModule () {
				// Cycles through the modules; with two modules, index 1 wraps back to 0.
				int tmp = (mModuleIndex+1) % Modules.Length;
				DisplayModule (tmp);
			}
			/// <summary>
			/// 指定されたモジュールを表示する
			/// </summary>
			public void DisplayModule (int index) {
				mModuleIndex = index;
				for (int i = 0; i < Modules.Length; i++) {
					if (i == index) {
						Modules [i].Display ();
					} else {
						Modules [i].Hide();
					}
				}
			}

			/// <summary>
			/// UIの表示を更新する.
			/// </summary>
			private void UpdateUnit (int count)
			{
				for (int i = 0; i < Units.Length; i++) {
					if (i < count) {
						Units [i].alpha = 1f;
					} else {
						Units [i].alpha = 0f;
					}
				}
			}
			private void UpdateColor()
			{
				int last = -1;
				for (int i = 0; i < Units.Length; i++) {
					// UpdateUnit lights a leading run of units, so the first transparent unit
					// marks the end of the lit run.
					if (Units [i].alpha == 0f) {
						break;
					}
					Units[i].spriteName = DefaultSprite;
					last = i;
				}
				// With no lit unit (value 0), no sprite changes. Otherwise only the last lit unit
				// gets the bonus sprite, and all earlier ones get the default sprite.
				if (last >= 0) {
					switch (mBonusType)
					{
					case BonusType.BIG_BONUS:
						Units [last].spriteName = BonusSprite1;
						break;
					case BonusType.SUPER_BONUS:
						Units [last].spriteName = BonusSprite2;
						break;
					default:
						Units [last].spriteName = DefaultSprite;
						break;
					}
				}
			}
		}
	}
}
