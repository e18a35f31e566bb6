/*
 * Holds one bonus history entry: its bonus type, the games consumed, the score won, and whether
 * the Tenjo condition was met. Every setter and CopyValue raise IsValueChanged, even when the new
 * value equals the old one, so readers such as BonusDataPanel can skip entries that were not
 * written. Reset zeroes all fields and clears the flag.
 */
using UnityEngine;

namespace PachiSlot
{
	namespace History
	{
        /// <summary>
        /// 連続BONUS履歴の表示に必要なデータを保持する.
        /// </summary>
		public class BonusData
		{
			private BonusType	mType;
			private int			mConsumedRound;
            private int         mWinScore;
			private bool		mIsTenjoReached;
			private bool		mIsValueChanged;

            public BonusType Bonus
			{
				set
				{
					mType = value;
					mIsValueChanged = true;
				}
				get
				{
					return mType;
				}
			}

            /// <summary>
            /// BONUSが終わる(BONUS消化後、最初の1Gが開始される)までに消化したゲーム数
            /// </summary>
            public int ConsumedRound
			{
				set
				{
					mConsumedRound = value;
					mIsValueChanged = true;
				}
				get
				{
					return mConsumedRound;
				}
			}
            public int WinScore
            {
                set
                {
                    mWinScore = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mWinScore;
                }
            }

            /// <summary>
            /// BONUS中に天上Gの開始条件を満たしたか
            /// </summary>
            public bool IsTenjoReached
			{
				set
				{
					mIsTenjoReached = value;
					mIsValueChanged = true;
				}
				get
				{
					return mIsTenjoReached;
				}
			}
			public bool IsValueChanged
			{
				// Apart from Reset, only this setter can clear the flag; the value setters and
				// CopyValue always set it to true.
				set { mIsValueChanged = value; }
				get { return mIsValueChanged; }
			}

			/// <summary>
			/// 値をコピーする.
			/// </summary>
			public void CopyValue (BonusData value)
			{
				mType			= value.mType;
				mConsumedRound	= value.mConsumedRound;
                mWinScore       = value.mWinScore;
				mIsTenjoReached	= value.mIsTenjoReached;
				// The source's own flag is not copied, because CopyValue reads its private fields
				// directly; this copy is always marked changed.
				mIsValueChanged	= true;
			}
			/// <summary>
			/// 保存されている値を全て削除する.
			/// </summary>
			public void Reset ()
			{
				mType			= BonusType.NONE;
				mConsumedRound	= 0;
                mWinScore       = 0;
				mIsTenjoReached	= false;
				mIsValueChanged = false;
			}
		}
	}
}
