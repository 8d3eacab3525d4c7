namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The order of the Studio's tree nodes by their names, ascending or descending, as the Studio refreshes and collapses
    /// them.
    /// </summary>
    internal sealed class TreeNodeOnNameCompare : System.Collections.Generic.IComparer<System.Collections.Generic.KeyValuePair<System.Windows.Forms.TreeNode, int>>
    {
        private readonly Draritix.Data.SortDirection sortDirection;

        public TreeNodeOnNameCompare(Draritix.Data.SortDirection sortDirection)
        {
            this.sortDirection = sortDirection;
        }

        public int Compare(System.Collections.Generic.KeyValuePair<System.Windows.Forms.TreeNode, int> x, System.Collections.Generic.KeyValuePair<System.Windows.Forms.TreeNode, int> y)
        {
            int result = string.CompareOrdinal(x.Key?.Name, y.Key?.Name);

            return sortDirection == Draritix.Data.SortDirection.Descending ? -result : result;
        }
    }
}
