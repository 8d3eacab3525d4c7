namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Application text subject kinds.
    /// </summary>
    public static class ApplicationTextSubjectKinds
    {
        /// <summary>A publication requirement.</summary>
        public const string Requirement = "REQUIREMENT";

        /// <summary>A media asset.</summary>
        public const string Medium = "MEDIUM";

        /// <summary>The application catalogue entry.</summary>
        public const string Application = "APPLICATION";
    }
}
