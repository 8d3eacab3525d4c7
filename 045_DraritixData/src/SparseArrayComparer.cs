/*
 * Decides whether two ISparseArray rows hold the same content. Equals works from cheap checks to
 * costly ones: nulls, length, the arrays' own hash codes and element 0, then the sets of used
 * positions, then the value at each used position, compared with the case-sensitive variant
 * comparer. GetHashCode hands back the array's own hash code, which matches the hash check inside
 * Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Draritix.Data
{
    public class SparseArrayComparer : IEqualityComparer<ISparseArray>
    {
        private static SparseArrayComparer _default;

#pragma warning disable CA1065 // Do not raise exceptions in unexpected locations
       /// <summary>
       /// Because the error flag is true, any code that references Default fails to compile.
       /// </summary>
       [Obsolete("Do not use since 25.0 (2025) since rows in sparse array pool might change totally without changing the reference.", true)]
        public static SparseArrayComparer Default
        {
            get
            {
                if (_default == null)
                {
                    _default = new SparseArrayComparer();
                }
                return _default;
            }
        }
#pragma warning restore CA1065 // Do not raise exceptions in unexpected locations

        public bool Equals(ISparseArray leftArray, ISparseArray rightArray)
        {
            if (leftArray == null && rightArray == null)
            { return true; }
            if (leftArray == null || rightArray == null)
            { return false; }

            if (leftArray.Length != rightArray.Length)
            { return false; }

            if (leftArray.GetHashCode() != rightArray.GetHashCode())
            { return false; }

            // Element 0 is compared here even when it is not among the used positions; zero-length
            // arrays skip this check.
            if (leftArray.Length > 0)
            {
                if (!GenericDataComparer.CaseSensitiveVariant.Equals(leftArray[0], rightArray[0]))
                { return false; }
            }

            int[] leftUsedPositions = leftArray.GetUsedPositions().ToArray();
            int[] rightUsedPositions = rightArray.GetUsedPositions().ToArray();

            if (leftUsedPositions.Length != rightUsedPositions.Length)
            { return false; }

            // Except compares the positions as sets, so equal counts with different positions,
            // such as {1,3} against {1,4}, return false here.
            if (leftUsedPositions.Except(rightUsedPositions).Any())
            { return false; }
            if (rightUsedPositions.Except(leftUsedPositions).Any())
            { return false; }

            // Positions come from the left array only; this is enough because both position sets
            // were shown to be equal.
            for (int index = 0; index < leftUsedPositions.Length; index++)
            {
                int position = leftUsedPositions[index];
                object leftItem = leftArray[position];
                object rightItem = rightArray[position];

                if (!GenericDataComparer.CaseSensitiveVariant.Equals(leftItem, rightItem))
                { return false; }
            }

            return true;
        }

        public int GetHashCode(ISparseArray sparseArray)
        {
            if (sparseArray == null)
            {
                // Null maps to 0, in line with Equals treating two nulls as equal.
                return 0;
            }

            return sparseArray.GetHashCode();
        }
    }
}
