namespace Draritix.UniversalSQL.Server.Integration
{
    // The value to be returned is:
    //   — 1 = Personal or Desktop Engine
    //   — 2 = Standard
    //   — 3 = Enterprise or Developer
    //   — 4 = Express
    //   — 5 = SQL Database
    //   — 6 = Synapse Analytics
    //   — 7 = SQL Stretch Database
    //   — 8 = SQL Managed Instance
    //   — 9 = SQL Database Edge
    //   — 10 = Azure Arc enabled SQL Managed Instance
    //   — 11 = SQL Serverless Pool
    public enum EngineEditions
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Personal or Desktop Engine.
        /// </summary>
        PersonalOrDesktopEngine,

        /// <summary>
        /// Standard SQL Server.
        /// </summary>
        Standard,

        /// <summary>
        /// Enterprise or Developer.
        /// </summary>
        EnterpriseOrDeveloper,

        /// <summary>
        /// Express.
        /// </summary>
        Express,

        /// <summary>
        /// SQL Database.
        /// </summary>
        SqlDatabase,

        /// <summary>
        /// Synapse Analytics.
        /// </summary>
        SqlDataWarehouse,

        /// <summary>
        /// SQL Stretch Database.
        /// </summary>
        SqlStretchDatabase,

        /// <summary>
        /// SQL Managed Instance.
        /// </summary>
        SqlManagedInstance,

        /// <summary>
        /// SQL Database Edge.
        /// </summary>
        SqlDatabaseEdge,

        /// <summary>
        /// Azure Arc enabled SQL Managed Instance.
        /// </summary>
        SqlAzureArcManagedInstance,

        /// <summary>
        /// SQL Serverless Pool.
        /// </summary>
        SqlOnDemand
    }
}
