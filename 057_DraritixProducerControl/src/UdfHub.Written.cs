namespace Draritix.Producer.Control
{
    /// <summary>
    /// UdfHub's fields that its files read and that no file of the add-in declares, written from their callers.
    /// </summary>
    public sealed partial class UdfHub
    {
        /// <summary>
        /// Whether the worksheet functions read their cached results: the Control provider's setting
        /// use-udf-result-cache, on by default.
        /// </summary>
        internal static bool UdfCacheEnabled { get; set; } = true;

        /// <summary>
        /// The switch of the cached results under the name that <see cref="IsCacheReadEnabled"/> reads.
        /// </summary>
        private static bool cacheReadEnabled
        {
            get => UdfCacheEnabled;
            set => UdfCacheEnabled = value;
        }

        /// <summary>
        /// Guards the creation of the single hub (<see cref="Current"/>).
        /// </summary>
        private static readonly object currentLock = new object();
    }
}
