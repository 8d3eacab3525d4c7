namespace Draritix.Data
{
    /// <summary>
    /// Constants of the ADO.NET provider.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Shown in the place of a value that may not be displayed, such as a password.
        /// </summary>
        internal const string CHAR_REDACTED = "***";
    }
}
