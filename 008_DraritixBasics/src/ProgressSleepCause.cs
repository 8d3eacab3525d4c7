using System.Diagnostics.CodeAnalysis;

namespace Draritix.Basics
{
    /// <summary>
    /// Why a node waited.
    ///
    /// The six causes are mutually exclusive, and decided when the waiting starts.
    /// </summary>
    public enum ProgressSleepCause
    {
        /// <summary>
        /// Any other reason, or not known.
        /// </summary>
        Other,

        /// <summary>
        /// Waiting for this process' own rate: an End User Limiter rule.
        /// </summary>
        OurLimiter,

        /// <summary>
        /// Waiting with a call to a platform which answered with waiting too, such as
        /// an HTTP 429.
        ///
        /// Settled only when the call is answered, so under live progress this row
        /// can lag the waiting that gave rise to it.
        /// </summary>
        RefusedByPlatform,

        /// <summary>
        /// Waiting for room on the output.
        /// </summary>
        Buffer,

        /// <summary>
        /// On purpose, following the pace set: not work and not a sign of
        /// trouble.
        /// </summary>
        Paced,

        /// <summary>
        /// Waiting for input.
        /// </summary>
        Starved
    }
}
