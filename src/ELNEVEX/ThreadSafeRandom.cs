/*
 * Gives each thread its own lazily created Random, seeded from the tick count and the managed
 * thread id, and an in-place Fisher–Yates shuffle that draws from it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ELNEVEX {
    public static class ThreadSafeRandom {
        /// <summary>
        /// ThreadStatic fields start out null on every thread, so the getter creates the instance
        /// on that thread's first use.
        /// </summary>
        [ThreadStatic] private static Random Local;
        public static Random ThisThreadsRandom {
            get { return Local ?? (Local = new Random(unchecked(Environment.TickCount*31 + Thread.CurrentThread.ManagedThreadId))); }
        }
    }

    // Shuffle()
    static class MyExtensions {
        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            // n walks down from Count-1 to 1, and slot n is swapped with a random index in 0..n;
            // lists of 0 or 1 elements are left unchanged.
            while (n > 1) {
                n--;
                int k = ThreadSafeRandom.ThisThreadsRandom.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
