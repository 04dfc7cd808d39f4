/*
 * Turns a delegate into an IEqualityComparer so callers can pass inline equality logic to
 * collections and LINQ.
 */
using System;
using System.Collections.Generic;

namespace VALRIDOR.Utilities
{
    public class InlineEqualityComparer<T> : IEqualityComparer<T>
    {
        public InlineEqualityComparer(Func<T, T, bool> cmp)
        {
            Cmp = cmp;
        }

        public bool Equals(T x, T y)
        {
            return Cmp(x, y);
        }

        public int GetHashCode(T obj)
        {
            // Every object gets the same hash code, so hash-based callers fall back to calling Cmp
            // on each candidate pair.
            return 0;
        }
        public Func<T, T, bool> Cmp { get; set; }

    }
}
