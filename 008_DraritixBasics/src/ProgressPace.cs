namespace Draritix.Basics
{
    /// <summary>
    /// How fast one node produces items on its output.
    ///
    /// The rate flows only one way, from the system into the process: an item exists
    /// before the node can forward it, so a node that has none yet can only wait.
    /// </summary>
    public enum ProgressPace
    {
        /// <summary>
        /// The rate of the single node upstream of this node.
        /// </summary>
        Inherited,

        /// <summary>
        /// Stops, even if items are waiting.
        /// </summary>
        Frozen,

        /// <summary>
        /// The fixed rates sit in ascending order between Frozen and FullSpeed, so comparisons on
        /// the numeric value keep rate order only while that order holds.
        /// </summary>
        OnePerSecond,
        TenPerSecond,
        HundredPerSecond,
        ThousandPerSecond,
        TenThousandPerSecond,

        /// <summary>
        /// As fast as possible.
        /// </summary>
        FullSpeed
    }
}
