namespace Draritix.Basics
{
    /// <summary>
    /// How widely a platform call has to be slowed down.
    /// </summary>
    public enum ProgressLimiterScope
    {
        /// <summary>
        /// Only with others reported with the same partition or company on the same
        /// data container.
        /// </summary>
        Partition,

        /// <summary>
        /// One group for the entire site.
        /// </summary>
        SystemWide,

        /// <summary>
        /// Any scope other than one partition's group or the single site-wide group.
        /// </summary>
        Other,
        PerMinute, // named by the Query Tool's progress help (062, its sample limiters)
        PerDay // the same
    }
}
