/*
 * List helpers: an in-place shuffle drawing from one shared static Random, and the index of the
 * last element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cathedral;
using Random = System.Random;

namespace ki.helper
{
    internal static class ListExtension 
    {
        private static readonly Random Rng = new Random();
        
        public static List<T> Shuffle<T>(this IList<T> list)  
        {  
            int n = list.Count;  
            while (n > 1) {  
                n--;  
                // Fisher–Yates step: position n is swapped with a random index from 0 to n,
                // walking n down to 1.
                int k = Rng.Next(n + 1);  
                T value = list[k];  
                list[k] = list[n];  
                list[n] = value;  
            }

            // The input list itself is already shuffled; the returned list is a separate copy of
            // it.
            return new List<T>(list);
        }

        public static int LastIndex<T>(this IList<T> list)
        {
            // Returns -1 for an empty list.
            return list.Count - 1;
        }
    }
}
