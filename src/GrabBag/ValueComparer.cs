/*
 * Maps the sign of IComparable.CompareTo to a ComparisonResult value, calling CompareTo up to
 * twice.
 */
using System;

namespace ALDARO.GrabBag
{
    public static class ValueComparer
    {
        public static ComparisonResult Compare<V>(V v1, V v2) where V : IComparable
        {
            if (v1.CompareTo(v2) > 0)
                return ComparisonResult.GreaterThan;
            if (v1.CompareTo(v2) < 0)
                return ComparisonResult.LessThan;
            return ComparisonResult.EqualTo;
        }
    }
}
