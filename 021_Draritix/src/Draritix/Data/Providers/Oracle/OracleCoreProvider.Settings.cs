using System;
using System.Data;
using System.Data.Common;
using System.Net;
using Draritix.Basics;
using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data.Providers.Oracle;

/// <summary>
/// The constructor, the identity as an ADO.NET provider and the settings of the Oracle provider, which the other parts read.
/// </summary>
public partial class OracleCoreProvider
{
    private bool returnNullOnOra22288Flag;
    private bool setClientIdFlag;
    private bool setClientInfoFlag;
    private int dataReaderFetchSizeBytes;
    private int ddlLockTimeoutSec;
    private bool addSelfTuningToConnectionString;
    private bool selfTuningValueToConnectionString;
    private bool addStatementCacheSizeToConnectionString;
    private int statementCacheSizeInConnectionString;

    /// <summary>
    /// Execution options of the driver's callbacks, which get none from a call (see globalState).
    /// </summary>
    private static ExecutionOptions callbackExecutionOptions => ExecutionOptions.GetDefaultExecutionOptions(globalState);

    /// <summary>
    /// Timeout in seconds of a bulk insert.
    /// </summary>
    private int pendingValue;

    /// <summary>
    /// Constructor.
    /// </summary>
    public OracleCoreProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Number of bytes an Oracle data reader fetches per round trip; 0 leaves the driver's default.
    /// </summary>
    public int DataReaderFetchSizeBytes
    {
        get => dataReaderFetchSizeBytes;
        private set => dataReaderFetchSizeBytes = value;
    }

    /// <summary>
    /// Seconds a DDL statement waits for a lock, set on each session.
    /// </summary>
    public int DdlLockTimeoutSec
    {
        get => ddlLockTimeoutSec;
        private set => ddlLockTimeoutSec = value;
    }

    /// <summary>
    /// Whether the self tuning entry goes into the connection string.
    /// </summary>
    public bool AddSelfTuningToConnectionString
    {
        get => addSelfTuningToConnectionString;
        private set => addSelfTuningToConnectionString = value;
    }

    /// <summary>
    /// The self tuning value put into the connection string.
    /// </summary>
    public bool SelfTuningValueToConnectionString
    {
        get => selfTuningValueToConnectionString;
        private set => selfTuningValueToConnectionString = value;
    }

    /// <summary>
    /// Whether the statement cache size goes into the connection string.
    /// </summary>
    public bool AddStatementCacheSizeToConnectionString
    {
        get => addStatementCacheSizeToConnectionString;
        private set => addStatementCacheSizeToConnectionString = value;
    }

    /// <summary>
    /// The statement cache size put into the connection string.
    /// </summary>
    public int StatementCacheSizeInConnectionString
    {
        get => statementCacheSizeInConnectionString;
        private set => statementCacheSizeInConnectionString = value;
    }

    /// <inheritdoc />
    public override string Name => "OracleManaged";

    /// <inheritdoc />
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupOracleDefaultId;

    /// <inheritdoc />
    public override string DiscoveryGroupName => "Oracle RDBMS";

    /// <inheritdoc />
    public override int DiscoveryGroupSortingOrder => 9100;

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName16 => "oracle_16.png";

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName32 => "oracle_32.png";

    /// <inheritdoc />
    public override int DiscoveryDatabaseSortingOrder => 2040;

    /// <inheritdoc />
    protected override int IndexEntryMaxBytes => 4096;

    /// <inheritdoc />
    public override char SqlPrefixParameter => ':';

    /// <inheritdoc />
    public override char SqlLikeWildcardCharacter => '%';

    /// <inheritdoc />
    public override string VirtualIndexColumnName => "bribetra$idx$";

    /// <inheritdoc />
    public override string ProviderInvariantName => "Oracle.ManagedDataAccess.Client";

    /// <inheritdoc />
    public override string ProviderFactoryTypeName => "Oracle.ManagedDataAccess.Client.OracleClientFactory";

    /// <inheritdoc />
    public override string AssemblyFullName => "Oracle.ManagedDataAccess, Culture=neutral, PublicKeyToken=89b483f429c47342";

    /// <inheritdoc />
    public override string AssemblyName => "Oracle.ManagedDataAccess";

    /// <inheritdoc />
    public override string ProviderFriendlyName => "Oracle Data Provider for .NET Core";

    /// <inheritdoc />
    public override string ProviderDescription => "Oracle Data Provider for .NET Core";

    /// <summary>
    /// The driver's own factory: the managed driver is part of the program, so no registration with DbProviderFactories is needed.
    /// </summary>
    protected override DbProviderFactory GetDbFactoryUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => OracleClientFactory.Instance;

    /// <summary>
    /// Oracle works at database level: there is no partition.
    /// </summary>
    protected override string GetCurrentPartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
    {
        if (connection == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenora107", "Missing connection.");
        }

        return null;
    }

    /// <summary>
    /// The user of the session, with the client address and the database version as the session reports them.
    /// </summary>
    protected override UserInformation GetClientInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        var nativeDatabaseConnection = connection?.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep);

        if (nativeDatabaseConnection != null && nativeDatabaseConnection.State == ConnectionState.Open)
        {
            try
            {
                using var cmd = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, executionOptions.TimeoutSec);

                cmd.CommandText = "select sys_context('USERENV', 'IP_ADDRESS'), sys_context('USERENV', 'SESSION_USER'), (select banner from v$version where rownum = 1) from dual";

                using var dr = cmd.ExecuteReader();

                if (dr.Read())
                {
                    IPAddress.TryParse(dr.IsDBNull(0) ? null : dr.GetString(0), out var ipAddress);
                    ClientIpV6Address = ipAddress?.MapToIPv6();
                    DbSessionUser = dr.IsDBNull(1) ? null : dr.GetString(1);
                    SetDatabaseVersion(owner, executionOptions, dr.IsDBNull(2) ? null : dr.GetString(2));
                }
            }
            catch (Exception ex)
            {
                // A session without the right to read v$version still works; the identity falls back below.
                DraritixTrace.WriteLine(owner, executionOptions, $"Session information not available: {ex.Message}", "itgenora108", LoggingLevel.Debug);
            }
        }

        var userLogOnCode = string.IsNullOrEmpty(DbSessionUser) ? GetUserLogOnCode(owner, executionOptions) : DbSessionUser;

        return new UserInformation(owner, executionOptions, null, userLogOnCode, GetUserLanguage(owner, executionOptions, sqlExecutionStep, connection));
    }
}
