namespace Draritix.UniversalSQL.Server.Integration
{
    public enum EditionTypes
    {
        /// <summary>
        /// Default value 0, used when the edition is not determined.
        /// </summary>
        Unknown,

        /// <summary>
        /// Standalone SQL Server.
        /// </summary>
        Standalone,

        /// <summary>
        /// Azure SQL Database.
        /// </summary>
        SqlAzureDatabase
    }
}
