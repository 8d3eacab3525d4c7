namespace Draritix.Data;

/// <summary>
/// Provider for databases supporting ANSI SQL.
/// </summary>
public abstract partial class AnsiSqlProviderBase
  : GenericConnectionDataProvider,
    IDdlProvider,
    IDataProvider,
    Draritix.Data.DrabeDexProvider,
    Draritix.Basics.IBasicProviderInfo,
    IDmlProvider
{
  /// <summary>
  /// Time in seconds between two attempts to check condition if pool is very close to being full.
  /// </summary>
  public int IntervalBetweenConnectionPoolMonitoringChecksSec
  {
    get => this.anl;
    private set => this.anl = value;
  }

  /// <summary>
  /// Time in seconds between two release actions on unused connections.
  /// </summary>
  public int IntervalBetweenPooledConnectionReleaseSec
  {
    get => this.ank;
    private set => this.ank = value;
  }

  /// <summary>
  /// Default timeout in seconds for a command to execute.
  /// </summary>
  public int DefaultConnectionTimeoutSec =>
    this.MinimumConnectionTimeoutSec is null || this.MinimumConnectionTimeoutSec < 60
      ? 60
      : this.MinimumConnectionTimeoutSec.Value;

  /// <summary>
  /// Category for the ANSI SQL data provider.
  /// </summary>
  public override string MainCategory =>
    "SQL";

  /// <summary>
  /// Name of the initial catalog for this database type.
  /// </summary>
  protected override string MainCatalog =>
    "Database";

  /// <summary>
  /// Prefix for output columns which are not valid as user identifiers.
  /// </summary>
  public string PrefixRenamedColumns { get; private set; }

  /// <summary>
  /// Maximum number of times to retry when opening a connection.
  /// </summary>
  public int OpenConnectionMaxRetries { get; private set; }

  /// <summary>
  /// Default for the maximum number of times to retry when opening a connection.
  /// </summary>
  //
  // Not directly via OpenConnectionMaxRetries for overriding.
  //
  protected virtual int DefaultOpenConnectionMaxRetries
  {
    get => this.ami;
    set => this.ami = value;
  }

  /// <summary>
  /// Time in milliseconds to wait to retry opening a connection.
  /// </summary>
  public int OpenConnectionIntervalMs { get; private set; }

  /// <summary>
  /// Indicates if acquiring connections is logged by default.
  /// </summary>
  protected virtual bool DefaultLogAcquireConnection { get; }

  /// <summary>
  /// Indicates if acquiring connection is logged.
  /// </summary>
  protected bool LogAcquireConnection { get; private set; }

  /// <summary>
  /// Default for the time in milliseconds to wait to retry opening a connection.
  /// </summary>
  //
  // Not directly via OpenConnectionIntervalMs for overriding.
  //
  protected virtual int DefaultOpenConnectionIntervalMs
  {
    get => this.amm;
    set => this.amm = value;
  }

  /// <summary>
  /// Indicates if two identifiers for this database data provider are equal.
  /// </summary>
  public override bool IdentifierNameComparisonIsCaseSensitive =>
    true;

  /// <summary>
  /// Prefix to be used in a generated Sql statement for a normal bind variable.
  /// </summary>
  public string PrefixBindVariableNormal { get; private set; }

  /// <summary>
  /// Prefix to be used in a generated Sql statement for a bind variable in a list.
  /// </summary>
  public string PrefixBindVariableInList { get; private set; }

  /// <summary>
  /// DbHostName of this database data provider; the used client host name when connecting to the server.
  /// </summary>
  protected string DbHostName { get; set; }

  /// <summary>
  /// DbClientIpV6Address of this database data provider; IPv6 address of the client program which is connecting to the database server.
  /// </summary>
  protected System.Net.IPAddress ClientIpV6Address
  {
    // Null until first assigned, since the backing field starts out null.
    get => this.__ClientIpV6Address;
    set
    {
      if (value != null &&
          value.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
      {
        // IPv4 addresses are stored in their IPv4-mapped IPv6 form, so a 4-byte address becomes a
        // 16-byte one and readers only ever see the InterNetworkV6 family. An address that is
        // already IPv6 passes through unchanged.
        value = value.MapToIPv6();
      }

      // Null is stored as is and clears the address; the mapping above only runs for non-null IPv4
      // input.
      this.__ClientIpV6Address = value;
    }
  }

  /// <summary>
  /// DbUniqueName of this database data provider; unique name of the database instance.
  /// </summary>
  protected string DbUniqueName { get; set; }

  /// <summary>
  /// DbSessionId of this database data provider; unique identifier of the database session.
  /// </summary>
  protected string DbSessionId { get; set; }

  /// <summary>
  /// ClientHostName of this database data provider; host name of the client program which is connecting to the database server.
  /// </summary>
  protected string ClientHostName { get; set; }

  /// <summary>
  /// DbVolatileSessionId of this database data provider; refreshed session identifier.
  /// </summary>
  protected string DbVolatileSessionId { get; set; }

  /// <summary>
  /// ClientOsUser of this database data provider; operating system user of the client program which is connecting to the database server.
  /// </summary>
  protected string ClientOsUser { get; set; }

  /// <summary>
  /// DbSessionUser of this database data provider; application / database server user of the client program which is connecting to the database server.
  /// </summary>
  protected string DbSessionUser { get; set; }

  /// <summary>
  /// Indicates if this database data provider is discoverable within a wider scope; default: false.
  /// </summary>
  public override bool Discoverable =>
    false;

  /// <summary>
  /// Indicates whether the user can/should use the provider attributes of the connection string in the OnOpen functionality.
  /// </summary>
  public override bool IsHandlingConnectionStringProviderAttributesInOnOpen =>
    this.amz;

  /// <summary>
  /// Indicates whether native Sql statements are possible in queries; default: true.
  /// </summary>
  public override bool SupportsNativeSql =>
    true;

  /// <summary>
  /// Indicates whether simple filters are supported in update methods; default: true.
  /// </summary>
  public override bool SupportsSimpleFilterUpdate =>
    true;

  /// <summary>
  /// Indicates whether simple filters are supported in delete methods; default: true.
  /// </summary>
  public override bool SupportsSimpleFilterDelete =>
    true;

  /// <summary>
  /// Indicates whether native scalar request are supported; default: true.
  /// </summary>
  public override bool SupportsNativeScalarRequests =>
    true;

  /// <summary>
  /// Provider type name of a primary key field. Used to create tables based on a metadata table definition.
  /// The default returns 'decimal'.
  /// </summary>
  public virtual string PrimaryKeyFieldDotnetDataType =>
    "decimal";

  /// <summary>
  /// Override this property when the provider does not allow a specific connection timeout below the returned value.
  /// </summary>
  public virtual int? MinimumConnectionTimeoutSec { get; protected set; }

  /// <summary>
  /// Maximum amount of supported values in an 'in' list.
  /// </summary>
  public virtual int? SqlMaximumNumberOfValuesForIn { get; protected set; }

  /// <summary>
  /// Indicates if a command should be cancelled in the .NET fabric.
  /// </summary>
  public virtual bool ShouldCancelCommand =>
    true;

  /// <summary>
  /// Indicates if we must close the command before the associated data reader when yielding data.
  /// </summary>
  public virtual bool CloseCommandBeforeDataReaderOnYield =>
    true;

  /// <summary>
  /// Indicates whether reserved words are split on whitespace.
  /// </summary>
  public virtual bool SplitReservedWordsOnWhiteSpace =>
    false;

  /// <summary>
  /// A field name identifying a primary key column. Default is 'id'.
  /// </summary>
  public virtual string PrimaryKeyFieldName =>
    "id";

  /// <summary>
  /// The default for the precision of a primary key column.
  /// </summary>
  public virtual short? PrimaryKeyFieldPrecision =>
    15;

  /// <summary>
  /// The default for the scale of a primary key column.
  /// </summary>
  public virtual short? PrimaryKeyFieldScale =>
    0;

  /// <summary>
  /// Declared abstract override, so every concrete provider must supply its own value even if a
  /// base class already implements this member.
  /// </summary>
  public abstract override char SqlPrefixParameter { get; }

  public abstract char SqlLikeWildcardCharacter { get; }

  /// <summary>
  /// Prefix to be used in native SQL statements to update data.
  /// </summary>
  protected virtual string SqlPrefixUpdate =>
    "update";

  public abstract string ProviderFactoryTypeName { get; }

  public abstract string AssemblyFullName { get; }

  public abstract string AssemblyName { get; }

  public abstract string ProviderFriendlyName { get; }

  public abstract string ProviderInvariantName { get; }

  public abstract string ProviderDescription { get; }

  protected string CurrentPartition { get; set; }

  /// <summary>
  /// SqlStatement to be executed after opening a pooled connection.
  /// </summary>
  public string OnOpenSqlStatement { get; private set; }

  /// <summary>
  /// Indicates if /* TO_CSV:PASSWORD ... */ must be replaced in the OnOpenSqlStatement.
  /// </summary>
  public bool? OnOpenSqlStatementIsSecuritySensitive { get; private set; }

  /// <summary>
  /// SqlStatement to be executed before closing a pooled connection.
  /// </summary>
  public string OnCloseSqlStatement { get; private set; }

  /// <summary>
  /// Indicates if /* TO_CSV:PASSWORD ... */ must be replaced in the OnCloseSqlStatement.
  /// </summary>
  public bool? OnCloseSqlStatementIsSecuritySensitive { get; private set; }

  /// <summary>
  /// Indicates if the monitoring will be used to determining the connection pool size.
  /// </summary>
  public bool IsConnectionPoolMonitoringActive { get; private set; }

  public abstract string VirtualIndexColumnName { get; }
 
  /// <summary>
  /// Timeout in seconds for any command.
  /// </summary>
  public int? CommandTimeoutSec
  {
    get => this.__CommandTimeoutSec;
    set
    {
      // The setter has no execution options of its own, so null is passed to the trace.
      Draritix.Basics.GlobalState owner = Draritix.Basics.GlobalState.ForProperty("CommandTimeoutSec");
      Draritix.Basics.ExecutionOptions executionOptions = null;

      // The trace is written only on a real change, so assigning the current value again is
      // silent. Because the type is int?, going from null to a number or back also counts as a
      // change and is traced.
      if (this.__CommandTimeoutSec != value)
      {
        // A null timeout prints as nothing in this message, because formatting an int? without a
        // value yields no text.
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Change ANSI SQL command timeout from {this.__CommandTimeoutSec:N0} sec to {value:N0} sec.", "itgenase287");

        // Assigned after the trace so the message still shows the old value; swapping the two
        // lines would log the new value twice.
        this.__CommandTimeoutSec = value;
      }
    }
  }

  /// <summary>
  /// Minimum timeout in seconds for any command.
  /// </summary>
  public int CommandTimeoutSecMinimum
  {
    get => this.__CommandTimeoutSecMinimum;
    set
    {
      // Same rule as CommandTimeoutSec: only a differing value is traced and stored. This property
      // is not nullable, so there is no null case.
      if (this.__CommandTimeoutSecMinimum != value)
      {
        Draritix.Basics.DraritixTrace.WriteLine(this.alr, this.als, $"Change ANSI SQL minimum command timeout from {this.__CommandTimeoutSecMinimum:N0} sec to {value:N0} sec.", "itgenase295");

        // Stored after the trace for the same reason as in CommandTimeoutSec, so the message keeps
        // the old value.
        this.__CommandTimeoutSecMinimum = value;
      }
    }
  }

  /// <summary>
  /// Gets the certified hostname of the data container.
  /// </summary>
  /// <param name="owner">The caller for the purpose of preventing endless recursion.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="pooledConnection">The active pooled connection to use.</param>
  /// <returns>Fully qualified name of the host.</returns>
  protected abstract string GetDataContainerId(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

  /// <summary>
  /// Gets the display database version.
  /// Output must be suitable for further parsing.
  /// </summary>
  /// <param name="owner">The caller for the purpose of preventing endless recursion.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="pooledConnection">The active pooled connection to use.</param>
  /// <returns>Friendly name of database version.</returns>
  protected abstract string GetDatabaseVersion(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

  /// <summary>
  /// Gets the database number version.
  /// </summary>
  /// <param name="owner">The caller for the purpose of preventing endless recursion.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="pooledConnection">The active pooled connection to use.</param>
  /// <returns>Number of database version.</returns>
  protected abstract string GetDatabaseVersionNumber(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

  /// <summary>
  /// Offset in seconds between the session time and UTC.
  /// </summary>
  /// <param name="owner">The caller for the purpose of preventing endless recursion.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="pooledConnection">The active pooled connection to use.</param>
  /// <returns>Offset in seconds.</returns>
  protected abstract int GetSessionTimeUtcOffsetSeconds(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

  /// <summary>
  /// Gets the client information for the current connection.
  /// </summary>
  /// <param name="owner">The caller for the purpose of preventing endless recursion.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="pooledConnection">The active pooled connection to use.</param>
  protected abstract Draritix.Basics.UserInformation GetClientInfo(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

  /// <summary>
  /// Gets the current partition of the connected user.
  /// </summary>
  /// <param name="owner">The caller for the purpose of preventing endless recursion.</param>
  /// <param name="executionOptions">Execution options.</param>
  protected abstract string GetCurrentPartition(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection);

  /// <summary>
  /// Gets the language of the user of the connection.
  /// </summary>
  /// <param name="owner">The caller for the purpose of preventing endless recursion.</param>
  /// <param name="executionOptions">Execution options.</param>
  protected abstract string GetUserLanguage(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection);

  /// <summary>
  /// Maximum number of bytes for an index entry.
  /// </summary>
  protected abstract int IndexEntryMaxBytes { get; }

  private const int DEFAULT_MAX_IDENTIFIER_LENGTH = 32;
  /// <summary>
  /// Same text as MainCatalog returns. That property uses its own literal, so both must change
  /// together.
  /// </summary>
  private const string DEFAULT_MAIN_CATALOG = "Database";
  private const string NATIVE_MARKER = "$$Native$$";
  private const string POOLED_CONNECTIONS_NAME = "PooledConnections";
  private const string SCHEMA_COLLECTION_COLLECTIONS = "Collections";
  private const string SCHEMA_COLLECTION_DATA_SOURCE_INFORMATION = "DataSourceInformation";
  private const string SCHEMA_COLLECTION_DATA_TYPES = "DataTypes";
  private const string SCHEMA_COLLECTION_RESTRICTIONS = "Restrictions";
  private const string SCHEMA_COLLECTION_METADATA = "Metadata";
  /// <summary>
  /// Same value as PrimaryKeyFieldPrecision returns. That property uses its own literal 15, so both
  /// must change together.
  /// </summary>
  private const int DEFAULT_PRIMARY_KEY_FIELD_PRECISION = 15;
  /// <summary>
  /// Matches the 60 used by DefaultConnectionTimeoutSec, which returns 60 whenever
  /// MinimumConnectionTimeoutSec is null or below 60 (30 gives 60, 90 gives 90). That property uses
  /// its own literal, so both must change together.
  /// </summary>
  private const int DEFAULT_CONNECTION_TIMEOUT_SEC = 60;
  /// <summary>
  /// In milliseconds, unlike the _SEC constants around it: 1000 means one second between attempts
  /// to open a connection.
  /// </summary>
  private const int DEFAULT_OPEN_CONNECTION_INTERVAL_MS = 1000;
  private const bool DEFAULT_ENABLED = true;
  private const bool DEFAULT_DISABLED = false;
  private const int NO_SESSION_ID = -1;
  private const int NO_VOLATILE_SESSION_ID = -1;

  /// <summary>
  /// Default minimum timeout in seconds per command.
  /// </summary>
  private const int DEFAULT_COMMAND_TIMEOUT_SEC_MINIMUM = 300;

  /// <summary>
  /// Minimum timeout in seconds per command.
  /// </summary>
  private int __CommandTimeoutSecMinimum = 300;

  private const int DEFAULT_COMMAND_TIMEOUT_SEC_DRARITIX_CMD = 1;

  /// <summary>
  /// Number of seconds until we can re-use a pooled connection which is currently being used.
  /// </summary>
  private const int DefaultSecondsToBlameFinishedPooledConnection = 8;

  /// <summary>
  /// Time in seconds between two release actions on unused connections.
  /// </summary>
  private const int DEFAULT_INTERVAL_BETWEEN_POOLED_CONNECTION_RELEASE_SEC = 1;

  /// <summary>
  /// Time in seconds between two checks on the connection pool being close to full.
  /// </summary>
  private const int DEFAULT_INTERVAL_BETWEEN_CONNECTION_POOL_MONITORING_CHECKS_SEC = 2;

  private const string DEFAULT_PARTITION_NAME = "DEFAULT";

  /// <summary>Backing store for ClientIpV6Address</summary>
  private System.Net.IPAddress? __ClientIpV6Address = null;

  protected const string VIRT_COLUMN_START_INDEX = "start_index";
  protected const string VIRT_COLUMN_MAX_ROW_COUNT = "max_row_count";

  /// <summary>
  /// SQL does not treat keywords by case, so these lower-case forms are valid in statements.
  /// </summary>
  protected const string SQL_KEYWORD_FROM = "from";
  protected const string SQL_KEYWORD_WHERE = "where";
  protected const string SQL_KEYWORD_UPPER = "upper";
  protected const string SQL_KEYWORD_LOWER = "lower";
  /// <summary>
  /// Unlike the other keywords, this one is two words separated by a single space.
  /// </summary>
  protected const string SQL_KEYWORD_ORDER_BY = "order by";
  protected const string SQL_KEYWORD_AND = "and";
  protected const string SQL_KEYWORD_OR = "or";
  protected const string SQL_KEYWORD_DESCENDING = "desc";

  private bool __CommandLoggingEnabled = false;

  private string __CommandLoggingConnectionString;

  /// <summary>
  /// Timeout in seconds for any command.
  /// </summary>
  private int? __CommandTimeoutSec;

  private int __ConnectionPoolMinimumSize;
  private int __ConnectionPoolMaximumSize;

  /// <summary>
  /// Port being allocated for an ODBC connection.
  /// </summary>
  private int? __AllocatedPort;

  /// <summary>
  /// Time in seconds between two tries to schedule a SQL command.
  /// </summary>
  private int __NonPoolTimeOutBetweenRetriesForExecutionScheduling;

  private int __ConnectionPoolActiveCount;
  /// <summary>
  /// Nullable, unlike the other counters, so a peak that was never recorded can be told apart from
  /// a peak of zero.
  /// </summary>
  private int? __ConnectionPoolPeakCount;
  private int __OpenedConnectionCount;
  private int __ClosedConnectionCount;
  /// <summary>
  /// A long, so it can count past int.MaxValue (2,147,483,647) without wrapping, as can the other
  /// long counters here. The int counters around it wrap at that value.
  /// </summary>
  private long __ExecutedCommandCount;
  private int __FailedOpenConnectionCount;
  private int __RetriedOpenConnectionCount;
  private long __ReleasedConnectionCount;
  private long __AcquiredConnectionCount;
  private long __LogIdSequence;

  /// <summary>
  /// Time on which the connection was last released.
  /// </summary>
  private System.DateTime? __ConnectionPoolMonitoringLastPooledConnectionReleaseTimeUtc = null;

  private System.Data.Common.DbProviderFactory __DbProviderFactory;
  private bool __DbProviderFactoryIsInitialized;

  private System.Data.Common.DbTransaction __Transaction;
  private int __TransactionLevel;

  private DataContainerMetadata __DataContainerMetadata;

  /// <summary>
  /// The int? and bool? fields below can hold null as "not set", which stays distinct from 0 or
  /// false.
  /// </summary>
  private string dataSourceCompositeIdentifierSeparatorPattern;
  private string dataSourceProductName;
  private string dataSourceProductVersion;
  private string dataSourceProductVersionNormalized;
  private string dataSourceIdentifierPattern;
  /// <summary>
  /// Protected, unlike most of its neighbours, so subclasses can read and set it directly.
  /// </summary>
  protected int? dataSourceIdentifierCase;
  private int? dataSourceGroupByBehavior;
  private string dataSourceParameterMarkerFormat;
  private string dataSourceParameterMarkerPattern;
  private string dataSourceParameterNamePattern;
  /// <summary>
  /// Protected for the same reason as dataSourceIdentifierCase, so subclasses can read and set it
  /// directly.
  /// </summary>
  protected string dataSourceQuotedIdentifierPattern;
  private string dataSourceStatementSeparatorPattern;
  private string dataSourceStringLiteralPattern;
  private string dataSourceStringLiteralEscape;
  private int? dataSourceQuotedIdentifierCase;
  private bool? dataSourceOrderByColumnsInSelect;
  private int? dataSourceParameterNameMaxLength;

  private bool __ConnectionPoolMonitoringEnabled;
  private string __ConnectionPoolMonitoringName;

  private const int CONNECTION_POOL_MONITORING_FREE_THRESHOLD = 2;
  private const long CONNECTION_POOL_MONITORING_SLEEP_MS = 100L;

  private System.Threading.Tasks.Task __ConnectionPoolMonitoringTask;
  /// <summary>
  /// CancellationTokenSource implements IDisposable, so replacing or dropping it should go with a
  /// Dispose call once the task no longer observes its token.
  /// </summary>
  private System.Threading.CancellationTokenSource __ConnectionPoolMonitoringCancellationTokenSource;
}
