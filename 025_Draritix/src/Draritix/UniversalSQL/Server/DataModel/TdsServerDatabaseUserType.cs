namespace Draritix.UniversalSQL.Server.DataModel
{
    /// <summary>
    /// https://learn.microsoft.com/en-us/sql/relational-databases/system-catalog-views/sys-database-principals-transact-sql?view=sql-server-ver16
    /// </summary>
    public static class TdsServerDatabaseUserType
    {
        /// <summary>
        /// A user mapped to a SQL Server certificate.
        /// </summary>
        public const string UserMappedToCertificate = "C";

        /// <summary>
        /// A user mapped to a Microsoft Entra identity.
        /// </summary>
        public const string EntraId = "E";

        /// <summary>
        /// A Windows group.
        /// </summary>
        public const string WindowsGroup = "G";

        /// <summary>
        /// A user mapped to an SQL Server asymmetric key.
        /// </summary>
        public const string UserMappedToAsymmetricKey = "K";

        /// <summary>
        /// A SQL Server database role.
        /// </summary>
        public const string DatabaseRole = "R";

        /// <summary>
        /// A SQL user.
        /// </summary>
        public const string SqlUser = "S";

        /// <summary>
        /// A Windows user.
        /// </summary>
        public const string WindowsUser = "U";

        /// <summary>
        /// A Microsoft Entra group or application.
        /// </summary>
        public const string EntraGroupOrApplication = "X";

        /// <summary>
        /// An Application Role.
        /// </summary>
        public const string ApplicationRole = "A";
    }
}
