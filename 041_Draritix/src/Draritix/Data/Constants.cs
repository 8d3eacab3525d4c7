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

        /// <summary>
        /// Documentation of Microsoft.Data.SqlClient, the ADO.NET client library.
        /// </summary>
        internal const string DocumentationMicrosoftDataSqlClient = "https://learn.microsoft.com/sql/connect/ado-net/introduction-microsoft-data-sqlclient-namespace";
    }
}
