namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Outcome of a paste operation on a list.
    /// </summary>
    public sealed class ListPasteOutcome
    {
        /// <summary>
        /// Create an instance.
        /// </summary>
        /// <param name="placedCount">Number of pasted rows.</param>
        /// <param name="notPlacedCount">Number of rows not pasted, e.g. because they were read-only.</param>
        /// <param name="changedRowCount">Number of changed rows in the paste grid.</param>
        /// <param name="firstReason">Explanation of the outcome.</param>
        public ListPasteOutcome(
            int placedCount,
            int notPlacedCount,
            int changedRowCount,
            string firstReason)
        {
            // The counts are stored as given; nothing checks that they are non-negative or that
            // they add up to the number of rows offered for pasting.
            PlacedCount = placedCount;
            NotPlacedCount = notPlacedCount;
            ChangedRowCount = changedRowCount;
            // Holds a single explanation and may be null; when several rows fail, only the first
            // reason is kept.
            FirstReason = firstReason;
        }

        /// <summary>
        /// Number of pasted rows.
        /// </summary>
        public int PlacedCount { get; }

        /// <summary>
        /// Number of rows not pasted, e.g. because they were read-only.
        /// </summary>
        public int NotPlacedCount { get; }

        /// <summary>
        /// Number of changed rows in the paste grid.
        /// </summary>
        public int ChangedRowCount { get; }

        /// <summary>
        /// Explanation of the outcome.
        /// </summary>
        public string FirstReason { get; }
    }
}
