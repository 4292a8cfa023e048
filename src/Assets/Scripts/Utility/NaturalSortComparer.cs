/*
 * Compares items through their ToString text, splitting each string into text and digit runs and
 * comparing the pieces pairwise. Digit runs compare by numeric value, the rest by ordinal
 * character order, and the constructor flag turns the order around for descending sorts.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Assets.Scripts.Utility
{
    /// <summary>Compares the items' strings with runs of digits taken as numbers, so "map-2" sorts before "map-10".</summary>
    public class NaturalSortComparer<T> : IComparer<T>
    {
        private readonly bool ascending;

        public NaturalSortComparer(bool ascending)
        {
            this.ascending = ascending;
        }

        public int Compare(T x, T y)
        {
            int result = CompareNatural(x.ToString(), y.ToString());
            // Descending order is the ascending result with its sign flipped.
            return ascending ? result : -result;
        }

        private static int CompareNatural(string x, string y)
        {
            // Splitting on a captured group keeps the digit runs at odd indexes.
            string[] partsX = Regex.Split(x, "([0-9]+)");
            // A string that starts with digits splits with an empty first piece, so in both
            // strings the digit runs still fall at the odd indexes.
            string[] partsY = Regex.Split(y, "([0-9]+)");
            for (int i = 0; i < partsX.Length && i < partsY.Length; i++)
            {
                int result = 0;
                if (i % 2 == 1)
                {
                    // Leading zeros are dropped so that "007" and "7" count as the same number.
                    string numX = partsX[i].TrimStart('0'), numY = partsY[i].TrimStart('0');
                    // After trimming, a longer digit run is the bigger number: "10" against "9"
                    // compares length 2 with 1, so "map-10" sorts after "map-2" without parsing,
                    // and runs of any length work.
                    result = numX.Length != numY.Length ? numX.Length.CompareTo(numY.Length) : string.CompareOrdinal(numX, numY);
                }
                if (result == 0)
                {
                    // Equal numbers such as "007" and "7" fall back to the raw text, where '0'
                    // comes before '7', so "007" sorts first and the order stays total.
                    result = string.CompareOrdinal(partsX[i], partsY[i]);
                }
                if (result != 0)
                {
                    return result;
                }
            }
            // When all shared pieces match, the string with fewer pieces comes first, so "map"
            // sorts before "map-1".
            return partsX.Length.CompareTo(partsY.Length);
        }
    }
}
