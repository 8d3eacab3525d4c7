namespace Draritix.Data {
    /// <summary>
    /// Sorting direction for ordering result rows.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// Ascending direction - from small to large.
        /// </summary>
        Ascending,
        /// <summary>
        /// Descending direction - from large to small.
        /// </summary>
        Descending
    }
}
