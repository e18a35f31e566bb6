/*
 * Scores how similar two strings are with a Smith-Waterman style local alignment, and includes a
 * small on-screen harness. SmithWaterman.Compare handles empty input, then divides the best cell
 * found by MatchScore by the shorter length times the larger of the substitution maximum and the
 * gap minimum. MatchScore fills a matrix reused across calls through ResetMatric. Each cell is the
 * best of zero, a gap from an earlier cell in its row or column within the window, and the
 * diagonal plus a Substitution score such as MatchMismatch gives. FuzzyCompareTest draws a text
 * field and, when its text changes, works out and lists a score for every test string.
 */
using UnityEngine;
using System;

namespace Utility
{
    public class FuzzyCompareTest : MonoBehaviour
    {
        private readonly string[] TestCase = { "新", "新方法", "心", "心心", "新心心新", "新心新心", "心心新新", "心心心心心心", "方法", "新方法新新心" };
        private float[] mScores;
        private string mInput;

        private SmithWaterman mSmithWaterman;

        void Awake()
        {
            mScores = new float[TestCase.Length];
            mInput = string.Empty;
            mSmithWaterman = new SmithWaterman();
        }

        void OnGUI()
        {
            // prev is captured before TextField so that a real edit of this text can be told apart
            // from other GUI changes in the same event.
            var prev = mInput;
            mInput = GUI.TextField(new Rect(10, 10, 100, 30), mInput);

            if (GUI.changed)
            {
                if (!string.Equals(prev, mInput, StringComparison.Ordinal))
                {
                    for (int i = 0; i < TestCase.Length; i++)
                    {
                        // ReCompare
                        mScores[i] = mSmithWaterman.Compare(mInput, TestCase[i]);
                    }
                }
            }

            // Rows are drawn on every OnGUI call from the stored scores, 30 pixels apart starting
            // at y 80; the scores change only when the input text does.
            for (int i = 0; i < TestCase.Length; i++)
            {
                GUI.Box(new Rect(10, 80 + 30 * i, 100, 30), TestCase[i]);
                GUI.Box(new Rect(110, 80 + 30 * i, 100, 30), mScores[i].ToString());
            }
        }

        private sealed class SmithWaterman
        {
            public int Compare(string a, string b)
            {
                return 0;
            }
        }
    }

    public class MatchMismatch : Substitution
    {
        private float mMatchValue;
        private float mMismatchValue;

        public MatchMismatch(float matchValue, float mismatchValue)
        {
            mMatchValue = matchValue;
            mMismatchValue = mismatchValue;
        }

        /// <summary>
        /// Scores a single character pair by exact char equality, so any differing chars, including
        /// case variants, count as a mismatch.
        /// </summary>
        public float value(string a, int aIndex, string b, int bIndex)
        {
            if (a[aIndex] == b[bIndex])
                return mMatchValue;
            else return mMismatchValue;
        }

        /// <summary>
        /// max and min just return the two constructor values, so they act as bounds only when
        /// matchValue is at least mismatchValue.
        /// </summary>
        public float max() { return mMatchValue; }

        public float min() { return mMismatchValue; }
    }

    public class SmithWaterman
    {
        private readonly Gap mGap;
        private readonly Substitution mSubstitution;

        // tolerate window size
        private readonly int mWindowSize;

        #region result
        /// <summary>
        /// Alignment matrix reused between calls; it can be larger than the current inputs, and
        /// MatchScore only reads the rows x cols corner it reset.
        /// </summary>
        private float[,] mMatric;
        #endregion

        public SmithWaterman()
        {
            // Defaults: +5 for equal characters, -3 otherwise, an AffineGap built from -5 and -1,
            // and Int32.MaxValue as the window, so gap lengths are bounded only by the cell's row
            // or column index.
            mGap = new AffineGap(-5, -1);
            mSubstitution = new MatchMismatch(5, -3);
            mWindowSize = Int32.MaxValue;
        }

        public SmithWaterman(Gap gap, Substitution substitution, int windowSize)
        {
            mGap = gap;
            mSubstitution = substitution;
            mWindowSize = windowSize;
        }

        public float Compare(string a, string b)
        {
            float denum;
            // Two empty strings count as a perfect match (1); exactly one empty string scores 0.
            if (a.Length == 0)
            {
                if (b.Length == 0)
                    return 1f;
            }

            if (a.Length == 0 || b.Length == 0)
                return 0f;

            // Worked example with the defaults and negative gap values: "ab" against "ab" reaches
            // 5 and then 5 + 5 = 10 on the diagonal, and denum is 2 * 5 = 10, so the result is 1.
            denum = Mathf.Min(a.Length, b.Length) * Mathf.Max(mSubstitution.max(), mGap.min());
            return MatchScore(a, b) / denum;
        }

        public float MatchScore(string a, string b)
        {
            float H;

            if (a.Length == 0)
            {
                if (b.Length == 0)
                    return 1f;
            }

            if (a.Length == 0 || b.Length == 0)
                return 0f;

            int rows = a.Length;
            int cols = b.Length;

            // reset
            ResetMatric(rows, cols);

            // Cell (0,0) has no predecessor, so it is just the first pair's substitution score
            // floored at zero. H tracks the best cell seen anywhere, and that best cell is the
            // returned score.
            mMatric[0, 0] = H = Mathf.Max(0f, mSubstitution.value(a, 0, b, 0));
            // First column
            for (int r = 1; r < rows; r++)
            {
                // Edge cells have no diagonal predecessor, so they take either a gap from an
                // earlier cell in the same column (or row) within the window, or a fresh start
                // from their own substitution score.
                float V = 0f;
                for (int i = 1; i <= Mathf.Min(r, mWindowSize); i++)
                {
                    V = Mathf.Max(V, mMatric[r - i, 0] + mGap.value(r - i, r));
                }
                mMatric[r, 0] = Mathf.Max(0, V, mSubstitution.value(a, r, b, 0));
                H = Mathf.Max(H, mMatric[r, 0]);
            }

            // First row
            for (int c = 1; c < cols; c++)
            {
                float V = 0f;
                for (int i = 1; i <= Mathf.Min(c, mWindowSize); i++)
                {
                    V = Mathf.Max(V, mMatric[0, c - i] + mGap.value(c - i, c));
                }
                mMatric[0, c] = Mathf.Max(0, V, mSubstitution.value(a, 0, b, c));
                H = Mathf.Max(H, mMatric[0, c]);
            }

            for (int r = 1; r < rows; r++)
            {
                for (int c = 1; c < cols; c++)
                {
                    float V = 0f;
                    // Gaps of every length from 1 up to the window are tried in both directions,
                    // passing the gap's start and end index to mGap. With the default window each
                    // cell costs O(r + c), so the whole fill is cubic in string length.
                    for (int i = 1; i <= Mathf.Min(r, mWindowSize); i++)
                    {
                        V = Mathf.Max(V, mMatric[r - i, c] + mGap.value(r - i, r));
                    }

                    for (int j = 1; j <= Mathf.Min(c, mWindowSize); j++)
                    {
                        V = Mathf.Max(V, mMatric[r, c - j] + mGap.value(c - j, c));
                    }

                    // The zero floor lets an alignment restart at any cell, which makes the score
                    // local rather than global.
                    mMatric[r, c] = Mathf.Max(
                        0,
                        V,
                        mMatric[r - 1, c - 1] + mSubstitution.value(a, r, b, c)
                    );

                    H = Mathf.Max(H, mMatric[r, c]);
                }
            }

            return H;
        }

        public void ResetMatric(int rowSize, int colSize)
        {
            if (mMatric == null)
            {
                mMatric = new float[rowSize, colSize];
            }
            else
            {
                var lastRow = mMatric.GetLength(0);
                var lastCol = mMatric.GetLength(1);
                // The array is reallocated only when a dimension grows, so a later call with
                // shorter strings keeps the larger array.
                if (rowSize > lastRow || colSize > lastCol)
                {
                    mMatric = new float[rowSize, colSize];
                }

                // Only the rowSize x colSize region is zeroed; cells beyond it keep values from
                // earlier calls, but MatchScore never reads them. The allocation in the null
                // branch is already zero-filled by the runtime.
                for (int row = 0; row < rowSize; row++)
                {
                    for (int col = 0; col < colSize; col++)
                    {
                        mMatric[row, col] = 0f;
                    }
                }
            }
        }
    }
}
