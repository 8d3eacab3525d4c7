namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Application release lifecycle states.
    /// </summary>
    public static class ApplicationReleaseStates
    {
        /// <summary>A draft release.</summary>
        public const string Draft = "DRAFT";

        /// <summary>A released version.</summary>
        public const string Released = "RELEASED";

        /// <summary>A withdrawn release.</summary>
        public const string Withdrawn = "WITHDRAWN";
    }
}
