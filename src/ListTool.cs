/*
 * Static helpers for List<T>: format a list as a bracketed, comma-separated string, grow or
 * truncate it to a given length, and shuffle it in place using one shared Random instance.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class ListTool
{
    static Random rng = new Random();

    public static string ToString<T>(List<T> list)
    {
        if (list == null)
        {
            return "null";
        }
        else if (list.Count == 0)
        {
            return "[]";
        }
        else
        {
            StringBuilder ret = new StringBuilder();
            // The first element gets no leading separator, so the result looks like [1, 2, 3].
            // ToString is called on every element, so elements must be non-null.
            ret.Append("[" + list[0].ToString());
            for (int i = 1; i < list.Count; ++i)
            {
                ret.Append(", " + list[i].ToString());
            }
            ret.Append("]");
            return ret.ToString();
        }
    }


    public static void Resize<T>(List<T> list, int size, T element = default(T))
    {
        int count = list.Count;

        if (size < count)
        {
            // With 5 items and size 2, this removes 3 items starting at index 2. A negative size
            // throws.
            list.RemoveRange(size, count - size);
        }
        else if (size > count)
        {
            if (size > list.Capacity)   // Optimization
                list.Capacity = size;

            // Every new slot gets the same element value, so for reference types all added slots
            // point to one object.
            for (int i = count; i < size; i++)
                list.Add(element);
        }
    }

    static public void Shuffle<T>(List<T> list)
    {
        int n = list.Count;
        // This is a Fisher–Yates shuffle: each position i, from the end down to 1, swaps with a
        // random index in 0..i inclusive, so every ordering is equally likely.
        for (int i = n - 1; i > 0; i--)
        {
            int j = rng.Next(i + 1);
            T tmp = list[i]; list[i] = list[j]; list[j] = tmp;
        }
    }
}
