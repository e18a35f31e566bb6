/*
 * Accumulates play statistics: total pay and win scores, normal-play games, games and scores per
 * bonus type, and the largest bonus rounds and score seen. Add folds in one result at a time, the
 * properties overwrite single totals, CopyValue takes every total from another instance, and the
 * Get methods derive rates and balances from the totals. Every write raises IsValueChanged so
 * display code can skip untouched data; Reset zeroes everything and clears the flag.
 */
using System;

namespace PachiSlot
{
    namespace History
    {
        public class GenericData
        {
            private int mTotalPayScore;
            private int mTotalWinScore;
            private int mTotalNRounds;
            private int mTotalBBRounds;
            private int mTotalBBScore;
            private int mTotalSBRounds;
            private int mTotalSBScore;
            private int mBonusMaxRounds;
            /// <summary>
            /// The two maxima are tracked independently by Math.Max, so they may come from
            /// different calls to Add.
            /// </summary>
            private int mBonusMaxScore;

            private bool mIsValueChanged;

            /// <summary>
            /// 消化G数
            /// </summary>
            public int TotalPayScore
            {
                set
                {
                    mTotalPayScore = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mTotalPayScore;
                }
            }

            /// <summary>
            /// 獲得G数
            /// </summary>
            public int TotalWinScore
            {
                set
                {
                    mTotalWinScore = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mTotalWinScore;
                }
            }
            /// <summary>
            /// 通常時消化G数
            /// </summary>
            public int TotalNormalRounds
            {
                set
                {
                    mTotalNRounds = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mTotalNRounds;
                }
            }

            /// <summary>
            /// BIG-Bonus消化ゲーム数
            /// </summary>
            public int TotalBBRounds
            {
                set
                {
                    mTotalBBRounds = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mTotalBBRounds;
                }
            }
            /// <summary>
            /// BIG-Bonus獲得G数
            /// </summary>
            public int TotalBBScore
            {
                set
                {
                    mTotalBBScore = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mTotalBBScore;
                }
            }

            /// <summary>
            /// Super-Bonus消化ゲーム数
            /// </summary>
            public int TotalSBRounds
            {
                set
                {
                    mTotalSBRounds = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mTotalSBRounds;
                }
            }
            /// <summary>
            /// Super-Bonus獲得G数
            /// </summary>
            public int TotalSBScore
            {
                set
                {
                    mTotalSBScore = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mTotalSBScore;
                }
            }

            /// <summary>
            /// 連続確率最高消化回転数
            /// </summary>
            public int BonusMaxRounds
            {
                set
                {
                    mBonusMaxRounds = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mBonusMaxRounds;
                }
            }
            /// <summary>
            /// 連続確率最高獲得枚数
            /// </summary>
            public int BonusMaxScore
            {
                set
                {
                    mBonusMaxScore = value;
                    mIsValueChanged = true;
                }
                get
                {
                    return mBonusMaxScore;
                }
            }

            /// <summary>
            /// 値が更新されているか
            /// </summary>
            public bool IsValueChanged
            {
                // Only this setter and Reset clear the flag; setting any value, even an unchanged
                // one, raises it.
                set { mIsValueChanged = value; }
                get { return mIsValueChanged; }
            }


            /// <summary>
            /// 値をコピーする
            /// </summary>
            public void CopyValue(GenericData value)
            {
                mTotalWinScore = value.mTotalWinScore;
                mTotalPayScore = value.mTotalPayScore;
                mTotalNRounds = value.mTotalNRounds;
                mTotalBBRounds = value.mTotalBBRounds;
                mTotalBBScore = value.mTotalBBScore;
                mTotalSBRounds = value.mTotalSBRounds;
                mTotalSBScore = value.mTotalSBScore;
                mBonusMaxRounds = value.mBonusMaxRounds;
                mBonusMaxScore = value.mBonusMaxScore;

                // The source's flag is not copied; the copy is always marked as changed.
                mIsValueChanged = true;
            }

            /// <summary>
            /// リセットする
            /// </summary>
            public void Reset()
            {
                mTotalWinScore = 0;
                mTotalPayScore = 0;
                mTotalNRounds = 0;
                mTotalBBRounds = 0;
                mTotalBBScore = 0;
                mTotalSBRounds = 0;
                mTotalSBScore = 0;
                mBonusMaxRounds = 0;
                mBonusMaxScore = 0;

                // Unlike the setters, Reset leaves the flag false, so a freshly reset object is
                // not reported as changed.
                mIsValueChanged = false;
            }

            /// <summary>
            /// データを追加する
            /// </summary>
            public void Add(int payScore, int winScore, bool isBonusStarted, BonusType bonus, int bonusRound, int bonusScore)
            {
                mTotalPayScore += payScore;
                mTotalWinScore += winScore;
                // A call counts as one normal game only when isBonusStarted is false. For example,
                // Add(3, 0, false, NONE, 0, 0) adds 3 to pay, 0 to win and 1 to normal games.
                mTotalNRounds += (isBonusStarted ? 0 : 1);

                // The maxima are updated for any bonus type, including NONE, while the per-type
                // totals below change only for BIG_BONUS and SUPER_BONUS.
                mBonusMaxRounds = Math.Max(mBonusMaxRounds, bonusRound);
                mBonusMaxScore = Math.Max(mBonusMaxScore, bonusScore);

                switch (bonus)
                {
                    case BonusType.BIG_BONUS:
                        // For example, a BIG_BONUS call with bonusRound 30 and bonusScore 250 adds
                        // 30 and 250 to the BB totals and raises the maxima to at least 30 and
                        // 250.
                        mTotalBBRounds += bonusRound;
                        mTotalBBScore += bonusScore;
                        break;
                    case BonusType.SUPER_BONUS:
                        mTotalSBRounds += bonusRound;
                        mTotalSBScore += bonusScore;
                        break;
                }

                mIsValueChanged = true;
            }

            /// <summary>
            /// 還元率を取得する
            /// </summary>
            public float GetReturnRate()
            {
                // Win divided by pay: pay 1000 and win 1200 give 1.2. If either total is zero, the
                // result is 0, which also avoids dividing by zero.
                return ((mTotalPayScore == 0 || mTotalWinScore == 0) ? 0f : (float)mTotalWinScore / (float)mTotalPayScore);
            }

            /// <summary>
            /// 収支を取得する
            /// </summary>
            public int GetReturnScore()
            {
                // Positive when more was won than paid: pay 1000 with win 1200 gives 200, and with
                // win 800 gives -200.
                return mTotalWinScore - mTotalPayScore;
            }

            /// <summary>
            /// BONUS通常時平均ゲーム数を取得する
            /// </summary>
            public float GetBBAverageConsumedRounds()
            {
                // Normal-play games divided by BIG bonus games: 300 normal games and 60 BB games
                // give 5.0. Returns 0 when either count is zero.
                return ((mTotalBBRounds == 0f || mTotalNRounds == 0f) ? 0f : (float)mTotalNRounds / (float)mTotalBBRounds);
            }
            public float GetSBAverageConsumedRounds()
            {
                // The same ratio against SUPER bonus games: 300 normal games and 20 SB games give
                // 15.0.
                return ((mTotalSBRounds == 0f || mTotalNRounds == 0f) ? 0f : (float)mTotalNRounds / (float)mTotalSBRounds);
            }
        }
    }
}
