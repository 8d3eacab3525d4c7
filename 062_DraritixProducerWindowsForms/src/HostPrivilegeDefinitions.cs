namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The names of the privileges that the host program defines and that the older lists check (written from their
    /// callers; like KnownFunctions, each name is its own value).
    /// </summary>
    public static class HostPrivilegeDefinitions
    {
        /// <summary>
        /// Querying the repository through the Producer.
        /// </summary>
        public const string DRARITIX_FUNCTION_PRODUCER_QUERY = nameof(DRARITIX_FUNCTION_PRODUCER_QUERY);
    }
}
