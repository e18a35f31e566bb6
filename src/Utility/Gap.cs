/*
 * Three gap scoring strategies implement Gap. Each gives a value for a span from startIndex to
 * endIndex and reports a max and a min.
 */
namespace Utility
{
    public class AffineGap : Gap
    {
        private float mOpenValue;
        private float mExtendValue;

        public AffineGap(float openValue, float extendValue)
        {
            mOpenValue = openValue;
            mExtendValue = extendValue;
        }

        public float value(int startIndex, int endIndex)
        {
            // Example: open -10, extend -1, start 2, end 6 give -10 + 3 * -1 = -13; adjacent
            // indexes give only the open value.
            return mOpenValue + ((endIndex - startIndex - 1) * mExtendValue);
        }

        public float max()
        {
            // The reported bounds are 0 and float.MinValue whatever values were passed to the
            // constructor.
            return 0;
        }

        public float min()
        {
            return float.MinValue;
        }
    }

    public class ConstantGap : Gap
    {
        private readonly float mGapValue;

        public ConstantGap(float gapValue)
        {
            mGapValue = gapValue;
        }

        public float value(int startIndex, int endIndex)
        {
            // The indexes are ignored, so every span scores the same and max and min both equal
            // it.
            return mGapValue;
        }

        public float max()
        {
            return mGapValue;
        }

        public float min()
        {
            return mGapValue;
        }
    }

    public class LinearGap : Gap
    {
        private float mGapValue;

        public LinearGap(float gapValue)
        {
            mGapValue = gapValue;
        }

        public float value(int startIndex, int endIndex)
        {
            // Example: gap -2, start 2, end 6 give 3 * -2 = -6; adjacent indexes score 0.
            return (endIndex - startIndex - 1) * mGapValue;
        }

        public float max()
        {
            return 0;
        }

        public float min()
        {
            return float.MinValue;
        }
    }
}
