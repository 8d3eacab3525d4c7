namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Outcome of comparing a destination count with a source count, using the per-row tolerance of the sync.
    /// </summary>
    internal enum IncrementalRowCountVerdict
    {
        /// <summary>
        /// The counts are equal.
        /// </summary>
        Precise,

        /// <summary>
        /// The difference is non-zero but within the per-row tolerance.
        /// </summary>
        WithinBand,

        /// <summary>
        /// The destination count is below the source count minus its tolerance.
        /// </summary>
        BelowMinimum,

        /// <summary>
        /// The destination count is above the source count plus its tolerance.
        /// </summary>
        AboveMaximum,
    }
}
