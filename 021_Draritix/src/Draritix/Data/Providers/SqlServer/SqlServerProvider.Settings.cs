using System;
using System.Data;
using System.Data.Common;
using System.Net;
using Draritix.Basics;
using Draritix.Data.Providers.Discovery;
using Microsoft.Data.SqlClient;

namespace Draritix.Data.Providers.SqlServer;

/// <summary>
/// The constructor, the identity as an ADO.NET provider and the settings of the SQL Server provider, which the other parts read.
/// </summary>
public partial class SqlServerProvider
{
    /// <summary>
    /// Prefix of the in-process lock keys that serialize DDL on one table, view or column.
    /// </summary>
    private const string DdlLockPrefix = "sqlserver-ddl$";

    /// <summary>
    /// The lock keys of a table and a column in the one order (ordinal) in which every DDL that holds both takes them,
    /// so that two such statements cannot deadlock.
    /// </summary>
    private static (string First, string Second) InDdlLockOrder(string standardizedTableName, string standardizedColumnName)
        => string.CompareOrdinal(standardizedTableName, standardizedColumnName) <= 0
            ? (DdlLockPrefix + standardizedTableName, DdlLockPrefix + standardizedColumnName)
            : (DdlLockPrefix + standardizedColumnName, DdlLockPrefix + standardizedTableName);

    /// <summary>
    /// Key column name used when a table specification names none.
    /// </summary>
    private const string IdentityColumnName = "[id]";

    /// <summary>
    /// Default upper limit of the estimated bytes of one page of a bulk insert.
    /// </summary>
    private const long DefaultMaxSizeBytesInBatchedInsert = 64L * 1024 * 1024;

    /// <summary>
    /// Timeout in seconds of one page of a bulk insert.
    /// </summary>
    private int commandTimeoutForBatchedInsertSec = 300;

    /// <summary>
    /// Number of the connection, kept per provider instance.
    /// </summary>
    private int cn_;

    /// <summary>
    /// Constructor.
    /// </summary>
    public SqlServerProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Whether the Asynchronous Processing entry goes into the connection string.
    /// </summary>
    public bool AddAsyncToConnectionString { get; private set; }

    /// <summary>
    /// The Asynchronous Processing value put into the connection string.
    /// </summary>
    public bool AsyncValueInConnectionString { get; private set; }

    /// <summary>
    /// Whether the MultipleActiveResultSets entry goes into the connection string.
    /// </summary>
    public bool AddMultipleActiveResultSetsToConnectionString { get; private set; }

    /// <summary>
    /// The MultipleActiveResultSets value put into the connection string.
    /// </summary>
    public bool MultipleActiveResultSetsValueToConnectionString { get; private set; }

    /// <summary>
    /// Upper limit of the estimated bytes of one page of a bulk insert; null for no limit.
    /// </summary>
    public long? MaxSizeBytesInBatchedInsert { get; set; } = DefaultMaxSizeBytesInBatchedInsert;

    /// <summary>
    /// Compatibility level of the database when the session started, as the session reports it.
    /// </summary>
    public int? InitialDbCompatibilityLevel { get; private set; }

    /// <summary>
    /// Whether the primary keys the catalog declares are enforced by the database.
    /// </summary>
    protected virtual bool CatalogPrimaryKeysAreEnforced => true;

    /// <inheritdoc />
    public override string Name => "SqlServer";

    /// <inheritdoc />
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupMicrosoftSqlServerDefaultId;

    /// <inheritdoc />
    public override string DiscoveryGroupName => "Microsoft SQL Server";

    /// <inheritdoc />
    public override int DiscoveryGroupSortingOrder => 9000;

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName16 => "sqlserver_16.png";

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName32 => "sqlserver_32.png";

    /// <inheritdoc />
    public override int DiscoveryDatabaseSortingOrder => 2010;

    /// <summary>
    /// SQL Server refuses an index key longer than 900 bytes.
    /// </summary>
    protected override int IndexEntryMaxBytes => 900;

    /// <inheritdoc />
    public override char SqlPrefixParameter => '@';

    /// <inheritdoc />
    public override char SqlLikeWildcardCharacter => '%';

    /// <inheritdoc />
    public override string VirtualIndexColumnName => "@i";

    /// <inheritdoc />
    public override string ProviderInvariantName => "Microsoft.Data.SqlClient";

    /// <inheritdoc />
    public override string ProviderFactoryTypeName => "Microsoft.Data.SqlClient.SqlClientFactory";

    /// <inheritdoc />
    public override string AssemblyFullName => "Microsoft.Data.SqlClient, Culture=neutral, PublicKeyToken=23ec7fc2d6eaa4a5";

    /// <inheritdoc />
    public override string AssemblyName => "Microsoft.Data.SqlClient";

    /// <inheritdoc />
    public override string ProviderFriendlyName => "SQL Server";

    /// <inheritdoc />
    public override string ProviderDescription => "SQL Server";

    /// <summary>
    /// The driver's own factory: the driver is part of the program, so no registration with DbProviderFactories is needed.
    /// </summary>
    protected override DbProviderFactory GetDbFactoryUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => SqlClientFactory.Instance;

    /// <summary>
    /// Discover the SQL Server connections that the tools on this workstation know (see DiscoverDatabases).
    /// </summary>
    public override SerializableDatabaseGroup[] Discover(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => WorkstationDiscoveryHelper.BuildGroup(owner, executionOptions, this, DiscoverDatabases(owner, executionOptions));

    /// <summary>
    /// The partition is the current database of the session.
    /// </summary>
    protected override string GetCurrentPartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
    {
        return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, connection, "select /* itgenspr190 */ db_name()", null, "current database"));
    }

    /// <summary>
    /// Whether the server is an Azure SQL Database, Azure Synapse or Azure SQL Managed Instance (engine editions 5, 6 and 8).
    /// </summary>
    private bool IsAzureSqlServer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
    {
        var engineEdition = DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, connection, "select /* itgenspr191 */ serverproperty('EngineEdition')", null, "engine edition"));

        return engineEdition is "5" or "6" or "8";
    }

    /// <summary>
    /// Whether the open database is an Azure SQL one (<see cref="IsAzureSqlServer"/>), read when the version is read at the open.
    /// </summary>
    public bool IsSqlAzure { get; private set; }

    /// <summary>
    /// The user of the session, with the client address, the database version and the compatibility level as the session reports them.
    /// </summary>
    protected override UserInformation GetClientInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        var nativeDatabaseConnection = connection?.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep);

        if (nativeDatabaseConnection != null && nativeDatabaseConnection.State == ConnectionState.Open)
        {
            try
            {
                using var cmd = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, executionOptions.TimeoutSec);

                cmd.CommandText = "select /* itgenspr192 */ convert(nvarchar(48), connectionproperty('client_net_address')), suser_sname(), @@version, (select compatibility_level from sys.databases where name = db_name())";

                using var dr = cmd.ExecuteReader();

                if (dr.Read())
                {
                    IPAddress.TryParse(dr.IsDBNull(0) ? null : dr.GetString(0), out var ipAddress);
                    ClientIpV6Address = ipAddress?.MapToIPv6();
                    DbSessionUser = dr.IsDBNull(1) ? null : dr.GetString(1);
                    SetDatabaseVersion(owner, executionOptions, dr.IsDBNull(2) ? null : dr.GetString(2));
                    InitialDbCompatibilityLevel = dr.IsDBNull(3) ? null : Convert.ToInt32(dr.GetValue(3));
                }
            }
            catch (Exception ex)
            {
                // A session without the right to read sys.databases still works; the identity falls back below.
                DraritixTrace.WriteLine(owner, executionOptions, $"Session information not available: {ex.Message}", "itgenspr193", LoggingLevel.Debug);
            }
        }

        var userLogOnCode = string.IsNullOrEmpty(DbSessionUser) ? GetUserLogOnCode(owner, executionOptions) : DbSessionUser;

        return new UserInformation(owner, executionOptions, null, userLogOnCode, GetUserLanguage(owner, executionOptions, sqlExecutionStep, connection));
    }
}
