namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Application asset storage roles.
    /// </summary>
    public static class ApplicationFileRoles
    {
        /// <summary>Application logo role.</summary>
        public const string Logo = "LOGO";

        /// <summary>Application icon role.</summary>
        public const string Icon = "ICON";

        /// <summary>Application banner role.</summary>
        public const string Banner = "BANNER";
    }
}
