namespace Draritix.Data
{
    /// <summary>
    /// High-level category of a provider, used for grouping registrations.
    /// </summary>
    public class ProviderMainCategory
    {
        public const string File = "File";
        /// <summary>
        /// The constant name and its value differ; stored and compared data uses the value "Cloud".
        /// </summary>
        public const string NetworkAPI = "Cloud";
        public const string SQL = "SQL";
        public const string Internal = "Internal";
    }
}
