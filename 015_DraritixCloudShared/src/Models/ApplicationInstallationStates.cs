namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Application installation lifecycle states.
    /// </summary>
    public static class ApplicationInstallationStates
    {
        /// <summary>An active application installation.</summary>
        public const string Active = "ACTIVE";

        /// <summary>A removed application installation.</summary>
        public const string Removed = "REMOVED";
    }
}
