namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Application publication review states.
    /// </summary>
    public static class ApplicationReviewStates
    {
        /// <summary>No review is active.</summary>
        public const string None = "NONE";

        /// <summary>The release is waiting for Draritix review.</summary>
        public const string Submitted = "SUBMITTED";

        /// <summary>The submitted release was approved.</summary>
        public const string Approved = "APPROVED";

        /// <summary>The submitted release was rejected.</summary>
        public const string Rejected = "REJECTED";
    }
}
