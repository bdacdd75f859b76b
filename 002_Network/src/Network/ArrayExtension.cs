/*
 * Concatenates two arrays into a new one, the first's elements then the second's, leaving both
 * inputs unchanged.
 */
using System;

namespace Network
{
    public static class ArrayExtension
    {
        public static T[] Merge<T>(T[] first, T[] second)
        {
            var merged = new T[first.Length + second.Length];
            Array.Copy(first, merged, first.Length);
            Array.Copy(second, 0, merged, first.Length, second.Length);
            return merged;
        }
    }
}
