/*
 * Adds an in-place Fisher–Yates Shuffle extension for arrays that draws from one shared static
 * Random.
 */
using System;

namespace System
{
    public static class MSSystemExtenstions
    {
        private static System.Random rng = new System.Random();

        public static void Shuffle<T>(this T[] array)
        {
            // Reseeds the shared generator from its own next value on every call.
            rng = new System.Random(rng.Next());
            int n = array.Length;
            while (n > 1)
            {
                int k = rng.Next(n);
                n--;
                T temp = array[n];
                array[n] = array[k];
                array[k] = temp;
            }
        }
    }

}
