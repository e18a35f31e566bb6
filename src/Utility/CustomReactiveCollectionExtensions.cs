/*
 * Adds Array.BinarySearch-style lookups to read-only reactive collections. The two short overloads
 * search the whole collection, one with a comparer and one without. The full overload searches a
 * range using a non-generic IComparer, falling back to Comparer.Default. The result is a matching
 * index or the bitwise complement of the insertion point. The range must be sorted in the
 * comparer's order.
 */
using System;
using System.Collections.Generic;
using UniRx;
using System.Collections;

namespace Utility
{
    public static class CustomReactiveCollectionExtensions
    {

        public static int BinarySearch<T>(this IReadOnlyReactiveCollection<T> array, object value)
        {
            return array.BinarySearch<T>(0, array.Count, value, null);
        }

        public static int BinarySearch<T>(this IReadOnlyReactiveCollection<T> array, object value, IComparer comparer)
        {
            return array.BinarySearch<T>(0, array.Count, value, comparer);
        }

        public static int BinarySearch<T>(this IReadOnlyReactiveCollection<T> array, int index, int length, object value, IComparer comparer)
        {
            if (array == null)
                throw new ArgumentException("array");

            int lowerBound = 0; // all arrays start at 0 now
            if ((index < lowerBound) || (length < 0))
            {
                var s = (index < lowerBound) ? "index" : "length";
                throw new ArgumentException(s + "is out of range");
            }
            // The range must end within the collection: Count 5, index 3 and length 3 give 5 - 3 =
            // 2, which is less than 3, so it throws.
            if ((array.Count - (index - lowerBound)) < length)
                throw new ArgumentException("invalid index or length");
            if (comparer == null)
                comparer = System.Collections.Comparer.Default;

            int lo = index;
            int hi = index + length - 1;

            while (lo <= hi)
            {
                int i = GetMedian(lo, hi);

                int c;
                try
                {
                    // The element is the first argument, so a negative result means the element
                    // sorts before value and the search moves right.
                    c = comparer.Compare(array[i], value);
                }
                catch (Exception e)
                {
                    // Any comparer failure is wrapped, keeping the original exception as the inner
                    // one.
                    throw new InvalidOperationException("IComparer failed", e);
                }

                if (c == 0)
                    return i;

                if (c < 0)
                {
                    lo = i + 1;
                }
                else
                {
                    hi = i - 1;
                }
            }
            // Example: searching [1,3,5] for 4 probes 3 then 5 and ends with lo 2, returning ~2 =
            // -3; the caller applies ~ to get insertion index 2.
            return ~lo;
        }

        static int GetMedian(int low, int hi)
        {
            if (low > hi)
            {
                throw new ArgumentException("The low must be small than or equal the hi");
            }

            // Adding half the difference avoids overflowing lo + hi; low 2 and hi 7 give 2 + 2 =
            // 4.
            return low + ((hi - low) >> 1);
        }
    }
}
