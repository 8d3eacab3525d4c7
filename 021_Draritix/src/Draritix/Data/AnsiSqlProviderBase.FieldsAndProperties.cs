using System;
using System.Data.Common;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Contains the base implementation for an ANSI data provider communicating with a scalable table/column store.
/// </summary>
public abstract partial class
  AnsiSqlProviderBase: 
  GenericConnectionDataProvider,
  IDdlProvider, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
{
  #region Constants.

  private const int DefaultBufferCapacity = 32;

  private const string DatabaseCollectionName = "Database";

  private const string NativeRoutineMarker = "$$Native$$";

  private const string PooledConnectionsCollectionName = "PooledConnections";

  private const string CollectionsCollectionName = "Collections";

  private const string DataSourceInformationCollectionName = "DataSourceInformation";

  private const string DataTypesCollectionName = "DataTypes";

  private const string RestrictionsCollectionName = "Restrictions";

  private const string MetadataCollectionName = "Metadata";

  private const int DefaultConnectionTimeoutSeconds = 15;

  private const int DefaultCommandTimeoutSeconds = 60;

  /// <summary>
  /// An inline list may hold at most this many values. For example, 2500 values need three lists of
  /// 1000, 1000 and 500.
  /// </summary>
  private const int MaxInlineValuesPerList = 1000;

  private const bool EnableCaching = true;

  private const bool DisableLegacyMode = false;

  /// <summary>
  /// -1 acts as a sentinel outside the range of valid counts, so zero stays a real value.
  /// </summary>
  private const int UnlimitedValue = -1;

  /// <summary>
  /// -1 lies outside the valid port range of 0 to 65535, so it cannot be mistaken for a configured
  /// port.
  /// </summary>
  private const int UnsetPortNumber = -1;

  private const int DefaultStatementTimeoutSeconds = 300;

  /// <summary>
  /// FlagBufferedRead and FlagReadOnly both use the value 1, so a single mask holding both cannot
  /// tell them apart. Keep them in separate flag sets.
  /// </summary>
  private const int FlagBufferedRead = 1;

  /// <summary>
  /// This is bit 8, so it does not overlap FlagBufferedRead when the two are combined: 1 | 8 = 9.
  /// </summary>
  private const int FlagExclusiveAccess = 8;

  /// <summary>
  /// FlagReadOnly, FlagNoRetry and FlagTrace take the distinct bits 1, 2 and 4 and can be combined
  /// with OR. For example, read-only with trace is 1 | 4 = 5.
  /// </summary>
  private const int FlagReadOnly = 1;

  private const int FlagNoRetry = 2;

  private const int FlagTrace = 4;

  private const string DefaultKeyword = "DEFAULT";

  private const int DefaultIdleTimeoutSeconds = 30;

  private const int DefaultLoginTimeoutSeconds = 300;

  /// <summary>
  /// This is 180 seconds above the default login timeout of 300.
  /// </summary>
  private const int MaxLoginTimeoutSeconds = 480;

  private const int DefaultRetryIntervalSeconds = 10;

  private const int DefaultBatchRowCount = 500;

  private const int DefaultPageSize = 1000;

  private const string NativeRoutinesCollectionName = "native routines";

  private const string NativeRoutineParametersCollectionName = "native routine parameters";

  private const string NativeRoutineSourceCollectionName = "native routine source";

  /// <summary>
  /// This caps the retry loop so it always ends, even when the configured retry counts are larger.
  /// </summary>
  private const int MaxRetryLoops = 100;

  #endregion Constants.

  #region Fields

  private string? lastProviderDataSourceName;

  private int connectionRetryCount;

  private int commandTimeoutSeconds;

  private readonly bool isPoolingEnabled;

  private bool isInitialized;

  private string? serverHostName;

  private string? databaseFileName;

  private string? userNameSetting;

  private IPAddress? serverIpAddress;

  private string? instanceName;

  private string? charSetName;

  private string? collationName;

  private string? applicationName;

  private string? workstationId;

  private string? hostNameOverride;

  private int? maxPoolSize;

  private int? minPoolSize;

  private bool isReadOnlySession;

  private string? sessionRole;

  private string? sessionLanguage;

  private ParameterList? defaultParameters;

  private int retryDelayMs;

  private bool? useIntegratedSecurity;

  private string? encryptionMode;

  private bool? trustServerCertificate;

  private bool keepAliveEnabled;

  private int? keepAliveIntervalSeconds;

  private int statementCacheSize;

  private string? applicationIntent;

  private int pendingRequestCount;

  private int activeConnectionCount;

  private int idleConnectionCount;

  private int? maxIdleSeconds;

  private int? lifetimeSeconds;

  private int? connectTimeoutSeconds;

  private DateTime? lastActivityUtc;

  private int openAttemptCount;

  private int requestSequence;

  private int? maxRetries;

  private int batchSize;

  private int rowsFetched;

  private long totalBytesRead;

  private int sequenceNumber;

  private int rowCounter;

  private long elapsedTicks;

  private long bytesSent;

  private long bytesReceived;

  private DateTime? lastErrorUtc;

  private int flushCounter;

  private static ExecutionOptions? defaultExecutionOptions;

  private Timer? keepAliveTimer;

  private int reconnectAttempts;

  private bool isConnected;

  private int transactionDepth;

  private DataContainerMetadata? containerMetadata;

  private string? compositeIdentifierSeparatorPattern;

  private string? defaultSchemaName;

  private string? identifierPattern;

  private int? groupByBehavior;

  private string? parameterMarkerFormat;

  private string? parameterMarkerPattern;

  private string? parameterNamePattern;

  private string? quotedIdentifierCase;

  private string? statementSeparatorPattern;

  private string? stringLiteralPattern;

  private int? supportedJoinOperators;

  private bool? orderByColumnsInSelect;

  private int? parameterNameMaxLength;

  private bool isSchemaLoaded;

  private string? lastSqlStatement;

  private Task? backgroundTask;

  private CancellationTokenSource? cancellationSource;

  #endregion Fields

  #region ISlowStatementProbes

  private const int SecondaryRetryCount = 2;

  /// <summary>
  /// The interval between timeout polls, in milliseconds. At 100 ms a 60-second command timeout is
  /// checked about 600 times.
  /// </summary>
  private const long SqlCommandTimeoutPollingMillisecond = 100;

  #endregion probe interface

  #region Properties

  /// <summary>
  /// Obtains the session IO protocol of a connection to this provider for SQL statement and parameter auditing.
  /// </summary>
  /// <param name="owner">Scripting session owner.</param>
  /// <param name="executionOptions">Execution options for this session.</param>
  /// <param name="url">URL to obtain session IO protocol for; caller has own concept.</param>
  /// <returns>IO protocol of the connection.</returns>
  public override
  SessionIOProtocol
  GetSessionIOProtocol(
    GlobalState   owner,
    ExecutionOptions   executionOptions,
    string? url
  )
  {
    // The url parameter is not used. The protocol is always a network server form built from the
    // connection host name.
    return SessionIOProtocol.Network(
      SessionIOProtocolForm.Tcp,
      GetConnectionHostName()
    );
  }

  /// <summary>
  /// Obtains the minimum possible command timeout in seconds.
  /// </summary>
  public int DefaultConnectionTimeoutSec
  {
    get
    {
      // This applies a floor of 60 seconds. A null minimum or any value below 60 yields 60, and 60
      // or more passes through. For example, 45 gives 60 and 90 gives 90.
      // MinimumConnectionTimeoutSec is virtual, so an override changes this result too.
      return
        MinimumConnectionTimeoutSec == null ||
        (
          MinimumConnectionTimeoutSec < 60
        )
          ? 60
          : MinimumConnectionTimeoutSec.Value;
    }
  }

  /// <summary>
  /// The category to apply on SQL statements to database sessions (MAIN.*).
  /// </summary>
  public override string MainCategory => "SQL";

  /// <summary>
  /// Default catalog of this data provider.
  /// </summary>
  protected override string MainCatalog => "Database";

  /// <summary>
  /// Prefix applied to renamed columns.
  /// </summary>
  public string? PrefixRenamedColumns
  {
    get => lastProviderDataSourceName;
    // The setter is private, so only this class assigns the prefix.
    private set => lastProviderDataSourceName = value;
  }

  /// <summary>
  /// How often to try to open one single connection before giving up.
  /// </summary>
  public int OpenConnectionMaxRetries
  {
    get => connectionRetryCount;
    // The setter is private, so subclasses can read but not change the retry count.
    private set => connectionRetryCount = value;
  }

  /// <summary>
  /// Default number of tries to open one single connection.
  /// </summary>
  protected virtual int DefaultOpenConnectionMaxRetries
  {
    get => defaultOpenConnectionMaxRetries;
    set => defaultOpenConnectionMaxRetries = value;
  }

  /// <summary>
  /// Time to wait in milliseconds before retrying to open a connection.
  /// </summary>
  public int OpenConnectionIntervalMs
  {
    get => commandTimeoutSeconds;
    private set => commandTimeoutSeconds = value;
  }

  /// <summary>
  /// Whether acquiring a connection is logged by default.
  /// </summary>
  protected virtual bool DefaultLogAcquireConnection => isPoolingEnabled;

  /// <summary>
  /// Whether acquiring a connection is logged.
  /// </summary>
  protected bool LogAcquireConnection
  {
    get => isInitialized;
    private set => isInitialized = value;
  }

  /// <summary>
  /// Default time to wait in milliseconds before retrying to open a connection.
  /// </summary>
  protected virtual int DefaultOpenConnectionIntervalMs
  {
    get => defaultOpenConnectionIntervalMs;
    set => defaultOpenConnectionIntervalMs = value;
  }

  /// <summary>
  /// Identifier names are compared case sensitive.
  /// </summary>
  public override bool IdentifierNameComparisonIsCaseSensitive => true;

  /// <summary>
  /// Prefix for a normal bind variable.
  /// </summary>
  public string? PrefixBindVariableNormal
  {
    get => serverHostName;
    private set => serverHostName = value;
  }

  /// <summary>
  /// Prefix for a bind variable in an IN-list.
  /// </summary>
  public string? PrefixBindVariableInList
  {
    get => databaseFileName;
    private set => databaseFileName = value;
  }

  /// <summary>
  /// Host name of the database server.
  /// </summary>
  protected string? DbHostName
  {
    get => userNameSetting;
    set => userNameSetting = value;
  }

  /// <summary>
  /// IP address of the client; IPv4 addresses are stored mapped to IPv6.
  /// </summary>
  protected IPAddress? ClientIpV6Address
  {
    get => serverIpAddress;
    set
    {
      if (value != null && value.AddressFamily == AddressFamily.InterNetwork)
      {
        value = value.MapToIPv6();
      }

      serverIpAddress = value;
    }
  }

  /// <summary>
  /// Unique name of the database.
  /// </summary>
  protected string? DbUniqueName
  {
    get => instanceName;
    set => instanceName = value;
  }

  /// <summary>
  /// Session ID in the database.
  /// </summary>
  protected string? DbSessionId
  {
    get => charSetName;
    set => charSetName = value;
  }

  /// <summary>
  /// Host name of the client.
  /// </summary>
  protected string? ClientHostName
  {
    get => collationName;
    set => collationName = value;
  }

  /// <summary>
  /// Volatile session ID in the database.
  /// </summary>
  protected string? DbVolatileSessionId
  {
    get => applicationName;
    set => applicationName = value;
  }

  /// <summary>
  /// Operating system user of the client.
  /// </summary>
  protected string? ClientOsUser
  {
    get => workstationId;
    set => workstationId = value;
  }

  /// <summary>
  /// User of the database session.
  /// </summary>
  protected string? DbSessionUser
  {
    get => hostNameOverride;
    set => hostNameOverride = value;
  }

  #endregion Properties.

  /// <summary>
  /// See <see cref="Draritix.Data.IDesignerProvider.Discoverable"/>.
  /// </summary>
  public override bool Discoverable => false;

  /// <summary>
  /// See <see cref="Draritix.Data.IDesignerProvider.IsHandlingConnectionStringProviderAttributesInOnOpen"/>.
  /// </summary>
  public override bool IsHandlingConnectionStringProviderAttributesInOnOpen => allowPooling;

  /// <summary>
  /// See <see cref="Draritix.Data.IProviderNativeSql.SupportsNativeSql"/>.
  /// </summary>
  public override bool SupportsNativeSql => true;

  /// <summary>
  /// See <see cref="Draritix.Data.IProviderComplexFilters.SupportsSimpleFilterUpdate"/>.
  /// </summary>
  public override bool SupportsSimpleFilterUpdate => true;

  /// <summary>
  /// See <see cref="Draritix.Data.IProviderComplexFilters.SupportsSimpleFilterDelete"/>.
  /// </summary>
  public override bool SupportsSimpleFilterDelete => true;

  /// <summary>
  /// See <see cref="Draritix.Data.IProviderNativeScalarRequests.SupportsNativeScalarRequests"/>.
  /// </summary>
  public override bool SupportsNativeScalarRequests => true;

  /// <summary>
  /// See <see cref="Draritix.Data.IProviderDdl.PrimaryKeyFieldDotnetDataType"/>.
  /// </summary>
  public virtual string PrimaryKeyFieldDotnetDataType => "decimal";

  /// <summary>
  /// See <see cref="Draritix.Data.IProviderDdl.MinimumConnectionTimeoutSec"/>.
  /// </summary>
  public virtual int? MinimumConnectionTimeoutSec
  {
    get => maxPoolSize;
    // Derived providers set this through the protected setter. Null feeds the 60-second floor in
    // DefaultConnectionTimeoutSec.
    protected set => maxPoolSize = value;
  }

  /// <summary>
  /// The maximum number of expressions in an IN-clause.
  /// </summary>
  public virtual int? SqlMaximumNumberOfValuesForIn
  {
    get => minPoolSize;
    // Null leaves the maximum unset. Only derived providers can assign it.
    protected set => minPoolSize = value;
  }

  #region Command timeout management

  /// <summary>
  /// See <see cref="ISlowStatementProbes.ShouldCancelCommand"/>.
  /// </summary>
  public virtual bool ShouldCancelCommand => true;

  #endregion Command timeout management

  // Operational characteristics of this provider.

  /// <summary>
  /// See <see cref="Draritix.Data.IProviderCursor.CloseCommandBeforeDataReaderOnYield"/>.
  /// </summary>
  public virtual bool CloseCommandBeforeDataReaderOnYield => true;

  #region Forcing result set metadata

  /// <summary>
  /// See <see cref="Draritix.Data.IProviderCursor.DescribeStatementForYieldMetadata"/>.
  /// </summary>
  public virtual bool DescribeStatementForYieldMetadata => false;

  /// <summary>
  /// See <see cref="Draritix.Data.IProviderCursor.GetDescribingStatementForYieldMetadata"/>.
  /// </summary>
  protected virtual
  string? GetDescribingStatementForYieldMetadata(
    string actionSql
  )
  {
    // Null means no describing statement is available, whatever actionSql holds.
    return null;
  }

  #endregion

  #region NULL and empty text aware filters

  /// <summary>
  /// Formats a filter clause to test for a column being NULL or empty text.
  /// </summary>
  /// <param name="escapedColumnName">Escaped column name</param>
  /// <param name="isNull">Is NULL, else not NULL</param>
  /// <returns>Clause matching on NULL and empty text; maybe null for unsupported!</returns>
  protected
  virtual
  string? GetEmptyTextAwareIsNullFilter(
    string    escapedColumnName,
    bool   isNull
  )
  {
    // Null reports that the provider has no combined NULL-or-empty filter. Callers must handle the
    // null result, whichever value isNull has.
    return
      null;
  }

  #endregion NULL and empty text aware filters

  #region SQL modifications

  /// <summary>
  /// Obtains an SQL suffix for limting the output to a specified number of rows.
  /// </summary>
  /// <param name="maximumNumberOfRows">Maximum number of rows to retrieve.</param>
  /// <returns>Optimized SQL statement or null for unchanged statment</returns>
  public
  virtual
  string?
  GetSqlSuffixRowCap(
    long maximumNumberOfRows
  )
  {
    // The base provides no row-cap suffix. With this default, ApplyRowCapToSqlStatement always
    // returns null and statements are never capped here. Only an override that returns non-empty
    // text enables capping.
    return null;
  }

  /// <summary>
  /// Replaces the original SQL statement by an optimized SQL text which limits the output a specified number of rows.
  /// </summary>
  /// <param name="owner">Global state of execution.</param>
  /// <param name="executionOptions">Execution options for the execution.</param>
  /// <param name="sqlStatement">Original <paramref name="sqlStatement"/>.</param>
  /// <param name="maximumNumberOfRows">Maximum number of rows to retrieve.</param>
  /// <returns>Optimized SQL statement or null for unchanged statment</returns>
  public
  virtual
  string?
  ApplyRowCapToSqlStatement(
    GlobalState    owner,
    ExecutionOptions executionOptions,
    string         sqlStatement,
    long           maximumNumberOfRows
  )
  {
    // This returns null whenever the suffix is null or empty. Null tells the caller to keep the
    // original statement, so the caller must not treat null as an empty SQL text.
    string? suffix = GetSqlSuffixRowCap(maximumNumberOfRows);

    if (
      !string.IsNullOrEmpty(suffix)
    )
    {
      // The suffix is joined with a single space and nothing is trimmed. For example, "select *
      // from t" with suffix "limit 10" gives "select * from t limit 10". A statement ending in a
      // semicolon would get the suffix after the semicolon.
      return
        $"{sqlStatement} {suffix}";
    }

    return null;
  }

  #endregion SQL modifications

  // Requests for direct operation on the underlying SQL database.

  #region SplitReservedWordsOnWhiteSpace

  /// <summary>
  /// Since not all databases can handle escaped reserved words in all use cases, this
  /// parameter is available for a provider to request handling of SQL statements
  /// with escaped reserved words separately (not as part of a larger text).
  /// </summary>
  public virtual bool SplitReservedWordsOnWhiteSpace => false;

  #endregion SplitReservedWordsOnWhiteSpace

  #region Primary key

  /// <summary>
  /// The name of the primary key column.
  /// </summary>
  public virtual string PrimaryKeyFieldName => "id";

  /// <summary>
  /// The precision of the primary key column.
  /// </summary>
  public virtual short? PrimaryKeyFieldPrecision => 15;

  /// <summary>
  /// The scale of the primary key column.
  /// </summary>
  public virtual short? PrimaryKeyFieldScale => 0;

  #endregion Primary key

  #region On Open and On Close

  /// <summary>
  /// SQL prefix for updates.
  /// </summary>
  protected virtual string SqlPrefixUpdate => "update";

  /// <summary>
  /// The current partition on open as can be inspected by the user; including the
  /// temporary schema; Example:
  /// --
  /// Schema= main
  /// </summary>
  protected string? CurrentPartition
  {
    get => sessionRole;
    set => sessionRole = value;
  }

  /// <summary>
  /// See <see cref="Draritix.Data.DrabeDexProvider.OnOpenSqlStatement"/>.
  /// </summary>
  public
  override
  string?
  OnOpenSqlStatement
  {
    set
    {
      sessionLanguage = value;
      // Every assignment adds one to the counter, even when the same text is assigned again.
      // Interlocked keeps concurrent setters from losing an increment. The assignment and the
      // increment are two separate steps, so another thread may see the new text before the count
      // rises.
      Interlocked.Increment(ref retryDelayMs);
    }
    
    // This returns the last assigned statement, which may be null.
    get => sessionLanguage;
  }

  /// <summary>
  /// See <see cref="Draritix.Data.DrabeDexProvider.OnOpenSqlParameters"/>.
  /// </summary>
  public
  override
  ParameterList? OnOpenSqlParameters
  {
    set
    {
      defaultParameters = value;
      // Like the statement setter, every assignment of the parameters adds one atomically, whether
      // or not the list changed. Parameters and statement share the same counter, so a rise does
      // not say which of them was replaced.
      Interlocked.Increment(ref retryDelayMs);
    }

    get => defaultParameters;
  }

  /// <summary>
  /// See <see cref="Draritix.Data.DrabeDexProvider.OnOpenSqlStatementIsSecuritySensitive"/>.
  /// </summary>
  public
  override
  bool?
  OnOpenSqlStatementIsSecuritySensitive
  {
    // Null leaves the sensitivity unspecified, separate from an explicit false.
    get => useIntegratedSecurity;
    set => useIntegratedSecurity = value;
  }

  /// <summary>
  /// See <see cref="Draritix.Data.DrabeDexProvider.OnCloseSqlStatement"/>.
  /// </summary>
  public string? OnCloseSqlStatement
  {
    get => encryptionMode;
    private set => encryptionMode = value;
  }

  /// <summary>
  /// See <see cref="Draritix.Data.DrabeDexProvider.OnCloseSqlStatementIsSecuritySensitive"/>.
  /// </summary>
  public bool? OnCloseSqlStatementIsSecuritySensitive
  {
    get => trustServerCertificate;
    private set => trustServerCertificate = value;
  }

  #endregion On Open And On Close

  #region Logging

  /// <summary>
  /// Specifies if the connection pool is being monitored for overpopulation.
  ///
  /// Consumes background thread, so disabled by default.
  /// </summary>
  public bool IsConnectionPoolMonitoringActive
  {
    get => keepAliveEnabled;
    private set => keepAliveEnabled = value;
  }

  /// <summary>
  /// Time between releasing unused connections with an age exceeding MAXIMUM_RETENTION_TIME_SEC.
  /// </summary>
  public int IntervalBetweenPooledConnectionReleaseSec
  {
    get => defaultIdleSec;
    private set => defaultIdleSec = value;
  }

  /// <summary>
  /// Time between checking the pool for overpopulation and releasing all open connections.
  /// </summary>
  public int IntervalBetweenConnectionPoolMonitoringChecksSec
  {
    get => defaultGraceSec;
    private set => defaultGraceSec = value;
  }
  #endregion Logging

  #region Establishing connection

  /// <summary>
  /// See <see cref="IConnection.CommandTimeoutSec"/>.
  /// </summary>
  public int? CommandTimeoutSec => keepAliveIntervalSeconds;

  /// <summary>
  /// See <see cref="IConnection.SetCommandTimeoutSec"/>.
  /// </summary>
  /// <param name="owner">Scripting session owner.</param>
  /// <param name="executionOptions">Execution options for this session.</param>
  /// <param name="value">New value of property.</param>
  public void
  SetCommandTimeoutSec(
    GlobalState    owner,
    ExecutionOptions executionOptions,
    int?       value
  )
  {
    // Only a real change is written and logged. Setting the current value again, including null
    // over null, does nothing and writes no trace line.
    if (keepAliveIntervalSeconds != value)
    {
      // A null timeout formats as empty text in the message. N0 adds the current culture's group
      // separators, so 3600 may appear as "3,600". The trace is written before the field changes,
      // so it reports the old and new values.
      DraritixTrace.WriteLine(owner, executionOptions, $"Change ANSI SQL command timeout from {keepAliveIntervalSeconds:N0} sec to {value:N0} sec.", "itgenase287", LoggingLevel.Debug);

      keepAliveIntervalSeconds = value;
    }
  }

  /// <summary>
  /// See <see cref="Draritix.Data.IConnection.CommandTimeoutSec"/>.
  /// </summary>
  public int CommandTimeoutSecMinimum => statementCacheSize;

  /// <summary>
  /// See <see cref="Draritix.Data.IConnection.SetCommandTimeoutSec"/>.
  /// </summary>
  /// <param name="owner">Scripting session owner.</param>
  /// <param name="executionOptions">Execution options for this session.</param>
  /// <param name="value">New value of property.</param>
  public void SetCommandTimeoutSecMinimum(GlobalState owner, ExecutionOptions executionOptions, int value)
  {
    // As with the command timeout, an equal value is ignored and not logged. Since this value is a
    // non-nullable int, it is never null.
    if (statementCacheSize != value)
    {
      // N0 formatting follows the current culture. For example, a change from 60 to 1200 may read
      // "from 60 sec to 1,200 sec".
      DraritixTrace.WriteLine(owner, executionOptions, $"Change ANSI SQL minimum command timeout from {statementCacheSize:N0} sec to {value:N0} sec.", "itgenase295", LoggingLevel.Debug);

      statementCacheSize = value;
    }
  }

  #endregion
}
