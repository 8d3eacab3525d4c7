/*
 * Orders integers in descending order by negating their difference. For example, Compare(2, 5)
 * returns 3, so 5 sorts before 2.
 */
using System.Collections.Generic;

namespace Draritix.Data
{
    internal class ReversedComparer: IComparer<int>
    {
        public ReversedComparer()
        {
        }

        public int Compare(int x, int y)
        {
            return -1 * (x-y);
        }

    }
}
