/*
 * Adds Next(), which returns the value that follows in Enum.GetValues order and wraps to the first
 * after the last; an undefined value also gives the first.
 */
using System;

public static class EnumExtensions
{
    public static T Next<T>(this T Src) where T : struct, IConvertible
    {
        if (!typeof(T).IsEnum)
            throw new ArgumentException(String.Format("Argument {0} is not an enum.", typeof(T).FullName));

        T[] Arr = (T[])Enum.GetValues(Src.GetType());
        int j = Array.IndexOf<T>(Arr, Src) + 1;

        return (Arr.Length == j) ? Arr[0] : Arr[j];
    }
}
