/*
 * Displays the score of one bonus history entry as a label whose colour depends on the bonus type;
 * the label is made transparent for any other type. ResetState and CopyFrom both go through
 * SetValue, so capping and colouring are applied the same way on every path.
 */
using System;
using UnityEngine;

namespace PachiSlot
{
	namespace History
	{
		public class BonusScore : IHistoryModule 
		{
			//----- field -----
			[SerializeField]
			private UILabel	ScoreLabel;
			[SerializeField]
			private int		MaxValue;
			[SerializeField]
			private Color	BigBonusColor;
			[SerializeField]
			private Color	SuperBonusColor;
			private BonusType mType;
			private int		mScore;

            //----- method -----
			void Awake ()
            {
				mType	= BonusType.NONE;
				mScore	= 0;
				ScoreLabel.text = "0";
				ScoreLabel.alpha = 0f;
            }

			/// <summary>
			/// 保存している値を削除する
			/// </summary>
			public override void ResetState() {
				SetValue (BonusType.NONE, 0);
			}

			/// <summary>
			/// 保存している値を、別のモジュールからコピーする
			/// </summary>
			/// <param name="other">Other.</param>
			public override void CopyFrom(IHistoryModule other) {
				BonusScore script = (other as BonusScore);
				// If other is not a BonusScore, the cast yields null and nothing is copied.
				if (script) {
					SetValue (script.mType, script.mScore);
				}
			}

			/// <summary>
			/// モジュールを表示する
			/// </summary>
			public override void Display() {
				NGUITools.SetActive (ScoreLabel.gameObject, true);
			}
			/// <summary>
			/// モジュールを非表示にする
			/// </summary>
			public override void Hide() {
				NGUITools.SetActive (ScoreLabel.gameObject, false);
			}

			public void SetValue (BonusType type, int score) {
				// Stored and shown scores are capped at MaxValue, e.g.
				// MaxValue 999 and score 1500 store 999 and show 999.
				int adjusted = Math.Min (score, MaxValue);
				// Nothing is redrawn when the type and the capped score are unchanged. For
				// example, with MaxValue 999, a score of 1500 after 1200 of the same type changes
				// nothing, because both cap to 999.
				if (type != mType || adjusted != mScore) {
					mType	= type;
					mScore	= adjusted;
					if (type == BonusType.BIG_BONUS) {
						ScoreLabel.color = BigBonusColor;
						ScoreLabel.alpha = 1f;
					}else if (type == BonusType.SUPER_BONUS) {
						ScoreLabel.color = SuperBonusColor;
						ScoreLabel.alpha = 1f;
					}else {
						ScoreLabel.alpha = 0f;
					}
					ScoreLabel.text = adjusted.ToString ();
				}
			}
			public int GetValue () {
				return mScore;
			}
		}
	}
}
