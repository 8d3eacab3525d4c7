using System.Collections.Concurrent;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Base class for all providers: the state every provider shares (manager, data container, connection,
/// log on, partitions and statistics) and the default answers of the provider interfaces, which a
/// provider overrides for what its source can do.
/// </summary>
public abstract partial class GenericProvider : IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IPreemptiveLoadSource
{
  #region State
  /// <summary>
  /// Counter handing out the identifiers of provider objects.
  /// </summary>
  private static int objectCounter;

  /// <summary>
  /// Database messages registered on this connection; guarded by itself.
  /// </summary>
  private readonly List<DatabaseMessage> databaseMessages = new List<DatabaseMessage>();

  /// <summary>
  /// Cancellation of the background work started at the latest open.
  /// </summary>
  private CancellationTokenSource? backgroundWorkCancellation;

  /// <summary>
  /// Background work started at the latest open.
  /// </summary>
  private Task? backgroundWork;

  /// <summary>
  /// Guards <see cref="backgroundWorkCancellation"/> and <see cref="backgroundWork"/>, which are published together.
  /// </summary>
  private readonly object backgroundWorkLock = new object();

  /// <summary>
  /// Object and partition pairs served stale during the current statement.
  /// </summary>
  private readonly ConcurrentQueue<(ObjectDefinition, string)> staleImagesServed = new ConcurrentQueue<(ObjectDefinition, string)>();

  private string? userLogOnCode;

  private string? dataContainerId;

  private SerializableCredentialsDataContainer? credentialsDataContainer;

  /// <summary>
  /// Constructs the provider.
  /// </summary>
  /// <param name="owner">Global state of the system.</param>
  /// <param name="executionOptions">Options to control the execution.</param>
  /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
  protected GenericProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    ObjectId = Guid.NewGuid();
    ObjectSequence = Interlocked.Increment(ref objectCounter);
    ProviderAttributes = new ProviderAttributes();

    DraritixTrace.WriteLine(owner, executionOptions, $"Construct provider #{ObjectSequence:N0} of type '{GetType().Name}'.", "itgengpr001", LoggingLevel.Debug);
  }

  /// <inheritdoc/>
  public Guid ObjectId { get; }

  /// <summary>
  /// Sequence number of the provider object within the process, used in trace lines.
  /// </summary>
  public int ObjectSequence { get; }

  /// <summary>
  /// The connection manager the provider was initialized with; null before <see cref="Initialize"/>.
  /// </summary>
  public IProviderManager Manager { get; private set; }

  /// <inheritdoc/>
  IBasicProviderManager IBasicProviderInfo.Manager => Manager;

  /// <summary>
  /// Whether the provider was initialized.
  /// </summary>
  public bool IsInitialized { get; private set; }

  /// <summary>
  /// Whether the connection with the source is open.
  /// </summary>
  public bool IsOpened { get; protected set; }

  /// <summary>
  /// Whether the work after opening the connection has been done.
  /// </summary>
  public bool IsAfterOpened { get; protected set; }

  /// <summary>
  /// When the connection was opened (UTC); null when not opened.
  /// </summary>
  public DateTime? ConnectionOpenedAtUtc { get; protected set; }

  /// <summary>
  /// The database the provider was opened on; null when not opened.
  /// </summary>
  public SerializableDatabase Database { get; protected set; }

  /// <summary>
  /// The data container the provider was opened on; null when not opened.
  /// </summary>
  public DataContainer DataContainer { get; protected set; }

  /// <summary>
  /// Password of the log on to the source; null when none.
  /// </summary>
  public string Password { get; protected set; }

  /// <summary>
  /// Last SQL action executed by the provider.
  /// </summary>
  public string LastActionSql { get; protected set; }

  /// <summary>
  /// How many times in a row before <see cref="LastActionSql"/> the same statement ran.
  /// </summary>
  public long LastActionSqlIdenticalCount { get; protected set; }

  /// <inheritdoc/>
  public ProviderAttributes ProviderAttributes { get; protected set; }

  /// <inheritdoc/>
  public IHttpFetchAndCacheStatistics HttpFetchAndCacheStatistics { get; } = new HttpFetchAndCacheStatistics();

  /// <inheritdoc/>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticByPartition { get; } = new ConcurrentDictionary<string, SessionIOStatistic>();

  /// <inheritdoc/>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticReadByPartition { get; } = new ConcurrentDictionary<string, SessionIOStatistic>();

  /// <inheritdoc/>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticWriteByPartition { get; } = new ConcurrentDictionary<string, SessionIOStatistic>();

  /// <inheritdoc/>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticOtherByPartition { get; } = new ConcurrentDictionary<string, SessionIOStatistic>();
  #endregion

  #region Identity of the provider
  /// <summary>
  /// Name of the provider, as used in connection strings; the name of the class unless overridden.
  /// </summary>
  public virtual string Name => GetType().Name;

  /// <inheritdoc/>
  public virtual string DisplayName => Name;

  /// <inheritdoc/>
  public virtual string ShortName => Name;

  /// <inheritdoc/>
  public virtual string Description => DisplayName;

  /// <inheritdoc/>
  public virtual string Abbreviation => ShortName;

  /// <inheritdoc/>
  public virtual string IconResourceName16 => null;

  /// <inheritdoc/>
  public virtual string IconResourceName32 => null;

  /// <summary>
  /// Identifier of the database that discovery offers for the provider.
  /// </summary>
  public virtual Guid DefaultConnectionId => Guid.Empty;

  /// <inheritdoc/>
  public virtual bool IsPublicDataSource => false;

  /// <inheritdoc/>
  public virtual bool IsServiceProvider => false;
  #endregion

  #region Data container
  /// <inheritdoc/>
  public string DataContainerAlias => DataContainer?.Alias;

  /// <inheritdoc/>
  public string DataContainerAliasNotNull => string.IsNullOrEmpty(DataContainerAlias) ? Name : DataContainerAlias;

  /// <summary>
  /// Identifier of the data container as the source tells it; null until known.
  /// </summary>
  public string DataContainerId => dataContainerId;

  /// <summary>
  /// Sets the identifier of the data container as the source tells it.
  /// </summary>
  protected internal void SetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, string value)
  {
    DraritixTrace.WriteLine(owner, executionOptions, $"Data container id of '{DataContainerAliasNotNull}' is '{value}'.", "itgengpr002", LoggingLevel.Debug, provider: Name);

    dataContainerId = value;
  }

  /// <summary>
  /// Forgets the identifier of the data container, for example before opening another one.
  /// </summary>
  protected void ClearDataContainerId(GlobalState owner, ExecutionOptions executionOptions)
  {
    dataContainerId = null;
  }

  /// <summary>
  /// Sets the data container with the credentials of a credentials server.
  /// </summary>
  public void SetCredentialsDataContainer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableCredentialsDataContainer credentialsDataContainer)
  {
    this.credentialsDataContainer = credentialsDataContainer;
  }

  /// <summary>
  /// The data container with the credentials of a credentials server; null when not used.
  /// </summary>
  public SerializableCredentialsDataContainer GetCredentialsDataContainer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    return credentialsDataContainer;
  }
  #endregion

  #region Log on
  /// <summary>
  /// How the user may enter the log on code.
  /// </summary>
  public virtual Editability UserLogonCodeMode => Editability.Auto;

  /// <summary>
  /// How the user may enter the password.
  /// </summary>
  public virtual Editability PasswordMode => Editability.Auto;

  /// <summary>
  /// Label of the log on code.
  /// </summary>
  public virtual string UserLogOnCodeLabel => null;

  /// <summary>
  /// Hint on the log on code.
  /// </summary>
  public virtual string UserLogonCodeHint => null;

  /// <summary>
  /// Label of the password.
  /// </summary>
  public virtual string PasswordLabel => null;

  /// <summary>
  /// Hint on the password.
  /// </summary>
  public virtual string PasswordHint => null;

  /// <summary>
  /// Sets the log on code of the user on the source.
  /// </summary>
  protected void SetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions, string value)
  {
    userLogOnCode = value;
  }

  /// <inheritdoc/>
  public virtual string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions) => userLogOnCode;

  /// <inheritdoc/>
  public virtual string GetUserLanguageCode(GlobalState owner, ExecutionOptions executionOptions) => UserLanguageCode;

  /// <inheritdoc/>
  public virtual UserInformation UserInformation => userInformation;

  /// <inheritdoc/>
  public virtual UserInformation GetUserInformation(GlobalState owner, ExecutionOptions executionOptions) => UserInformation;
  #endregion

  #region Life cycle
  /// <inheritdoc/>
  public virtual void Initialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ConnectionStringAttributes attributeValues)
  {
    Manager = manager ?? throw new DraritixSystemException(owner, executionOptions, "itgengpr003", "The connection manager is required to initialize a provider.");

    // The attributes the provider offers (its GetProviderAttributes adds them to ProviderAttributes) are
    // registered once, so the values of a connection string or SET statement find them.
    if (!ProviderAttributes.Any())
    {
      GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
    }

    if (attributeValues != null)
    {
      ProviderAttributes.MergeSettings(owner, executionOptions, sqlExecutionStep, manager, attributeValues, ProviderAttributeNewValueOrigin.ConnectionString, true);
    }

    IsInitialized = true;

    OnAfterInitialize(owner, executionOptions);
  }

  /// <summary>
  /// Called at the end of Initialize, once the manager and the attribute values are set; a provider adds what it
  /// builds from them (such as a rate limiter of its own).
  /// </summary>
  protected virtual void OnAfterInitialize(GlobalState owner, ExecutionOptions executionOptions)
  {
  }

  /// <inheritdoc/>
  public virtual void Uninitialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    if (IsOpened)
    {
      Close(owner, executionOptions, sqlExecutionStep);
    }

    IsInitialized = false;
  }

  /// <inheritdoc/>
  public virtual void Close(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    CancelBackgroundWork(owner, executionOptions);

    if (IsOpened && Manager != null && this is IConnectionDataProvider connectionProvider)
    {
      Manager.UnregisterAsActiveConnectionProvider(owner, executionOptions, connectionProvider);
    }

    IsOpened = false;
    IsAfterOpened = false;
    ConnectionOpenedAtUtc = null;
  }

  /// <summary>
  /// Forgets what the provider cached of the source, for example when opening it again.
  /// </summary>
  protected virtual void ResetCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    lock (databaseMessages)
    {
      databaseMessages.Clear();
    }

    staleImagesServed.Clear();

    partitionsCached = null;
    reservedWords = null;
    sqlVocabulary = null;
  }
  #endregion

  #region Capabilities
  /// <inheritdoc/>
  public virtual int PageSize => 1000;

  /// <inheritdoc/>
  public virtual bool SupportsPartitions => false;

  /// <inheritdoc/>
  public virtual bool SupportsMultipleSelectedPartitions => false;

  /// <inheritdoc/>
  public virtual bool SupportsNoSelectedPartitions => true;

  /// <inheritdoc/>
  public virtual string PartitionCodeColumnName => null;

  /// <summary>
  /// Name of the column that holds the name of the partition of a row; null when the rows carry none.
  /// </summary>
  public virtual string PartitionNameColumnName => null;

  /// <inheritdoc/>
  public virtual bool SupportsOrdering => false;

  /// <inheritdoc/>
  public virtual bool HoldsLegalEntitiesOnly => false;

  /// <inheritdoc/>
  public virtual bool IsCatalogUsedInFullQualifiedName => true;

  /// <inheritdoc/>
  public virtual bool IsSchemaUsedInFullQualifiedName => true;

  /// <inheritdoc/>
  public virtual bool IdentifierNameComparisonIsCaseSensitive => false;

  /// <summary>
  /// Whether the source is only reachable remote to the user.
  /// </summary>
  public virtual bool IsRemote => false;

  /// <summary>
  /// Format of a parameter in a SQL statement of the source, with {0} for the name.
  /// </summary>
  public virtual string SqlParameterFormat => SqlPrefixParameter + "{0}";

  /// <summary>
  /// Character that starts a parameter in a SQL statement of the source.
  /// </summary>
  public virtual char SqlPrefixParameter => ':';

  /// <summary>
  /// The letters A to Z, from which providers build the characters legal in an identifier.
  /// </summary>
  public const string ALL_UPPERCASE_LETTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

  /// <summary>
  /// The letters a to z.
  /// </summary>
  public const string ALL_LOWERCASE_LETTERS = "abcdefghijklmnopqrstuvwxyz";

  /// <summary>
  /// The digits 0 to 9.
  /// </summary>
  public const string ALL_DIGITS = "0123456789";

  /// <summary>
  /// The value as a SQL literal of the source: null, a number as it stands, any other value as quoted text.
  /// </summary>
  public virtual string ValueAsSqlValue(GlobalState owner, ExecutionOptions executionOptions, object value, string columnDataType)
  {
    // Quotes are doubled, so it's becomes 'it''s'.
    return value switch
    {
      null => "null",
      sbyte or byte or short or ushort or int or uint or long or ulong or decimal or double or float => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture),
      _ => "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'"
    };
  }

  /// <inheritdoc/>
  public virtual IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => null;

  /// <inheritdoc/>
  /// <remarks>Without a level set for the connector, the highest: nothing is masked (the lowest level, the default of the enum, masked every column).</remarks>
  public virtual DiscretionLevel GetMaximumDiscretionLevel(ExecutionOptions executionOptions) => DiscretionUtility.HIGHEST_LEVEL;

  /// <inheritdoc/>
  public virtual string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions) => databaseVersion;

  /// <inheritdoc/>
  public virtual string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions) => databaseVersionNumber;

  /// <summary>
  /// Service tier of the database; null when unknown.
  /// </summary>
  public virtual string DatabaseServiceTier { get; protected set; }

  /// <summary>
  /// Pricing tier of the database; null when unknown.
  /// </summary>
  public virtual string DatabasePricingTier { get; protected set; }

  /// <summary>
  /// Features of the subscription as the driver reports them; null when unknown.
  /// </summary>
  public virtual string Feature1 => null;

  public virtual string Feature2 => null;

  public virtual string Feature3 => null;

  public virtual string Feature4 => null;

  public virtual string Feature5 => null;

  /// <summary>
  /// Id of the owner of the subscription; null when unknown.
  /// </summary>
  public virtual string SubscriptionOwnerId => null;

  /// <summary>
  /// Description of the pool of the database; null when unknown.
  /// </summary>
  public virtual string DatabasePoolDescription { get; protected set; }

  /// <inheritdoc/>
  public virtual int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions) => sessionTimeUtcOffsetSeconds;

  /// <inheritdoc/>
  public virtual (int, int) GetMaximumNumberPartitionWorkers(GlobalState owner, ExecutionOptions executionOptions) => (1, 1);

  /// <inheritdoc/>
  public virtual IEnumerable<SlotbasedRateLimit> GetSlotBasedRateLimiters(GlobalState owner, ExecutionOptions executionOptions) => Array.Empty<SlotbasedRateLimit>();

  /// <inheritdoc/>
  public virtual PredefinedPackages GetPsqlPackages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => new PredefinedPackages();

  /// <inheritdoc/>
  /// <remarks>
  /// The words are those of <see cref="GetReservedWordsInternal"/>, kept until the cache is reset.
  /// </remarks>
  public virtual HashSet<string> GetReservedWords(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    return reservedWords ??= GetReservedWordsInternal(owner, executionOptions, sqlExecutionStep) ?? new HashSet<string>(StringComparer.OrdinalIgnoreCase);
  }

  /// <inheritdoc/>
  /// <remarks>
  /// The configured <see cref="SqlIdentifierMaximumLength"/>, else 128.
  /// </remarks>
  public virtual int GetSqlIdentifierMaximumLength(GlobalState owner, ExecutionOptions executionOptions) => SqlIdentifierMaximumLength ?? 128;

  /// <inheritdoc/>
  public virtual bool IsColumnIndexable(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn databaseColumn) => false;

  /// <inheritdoc/>
  public virtual bool IsColumnIndexable(GlobalState owner, ExecutionOptions executionOptions, ColumnSpecification databaseColumn) => false;

  /// <inheritdoc/>
  public virtual bool IdentifierNeedsEscaping(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string identifier)
  {
    return IdentifierNeedsEscapingFallback(owner, executionOptions, identifier);
  }
  #endregion

  #region Partitions and metadata
  /// <inheritdoc/>
  public virtual PartitionCollection GetPartitionCollectionBootstrap(GlobalState owner, ExecutionOptions executionOptions) => null;

  /// <inheritdoc/>
  /// <remarks>
  /// The partitions are retrieved through <see cref="GetPartitionsUncached"/> and kept until the cache is reset.
  /// </remarks>
  public virtual (ActionResultStatus status, PartitionInfo? resultSet) GetPartitionsCached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable = true, bool allowRetrieval = true)
  {
    PartitionInfo cached = partitionsCached;

    if (cached != null)
    {
      return (ActionResultStatus.Successful, cached);
    }

    if (!allowRetrieval)
    {
      return (ActionResultStatus.Incapable, null);
    }

    var (status, partitionInfo) = GetPartitionsUncached(owner, executionOptions, sqlExecutionStep, failWhenPartitionListNotAvailable);

    if (status == ActionResultStatus.Successful && partitionInfo != null)
    {
      partitionsCached = partitionInfo;
    }

    return (status, partitionInfo);
  }

  private PartitionInfo partitionsCached;

  /// <summary>
  /// Retrieves the partitions from the source; Incapable for a provider without partitions.
  /// </summary>
  public virtual (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <inheritdoc/>
  public virtual ActionResultStatus SetSelectedPartitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SetPartitionMode setPartitionMode, string[] partitions)
  {
    return ActionResultStatus.Incapable;
  }

  private DataContainerMetadata dataContainerMetadata;

  private readonly object dataContainerMetadataLock = new object();

  /// <inheritdoc/>
  /// <remarks>
  /// The metadata is registered by the provider (<see cref="RegisterDataContainerMetadata"/>) on the first use and
  /// kept until it is forgotten (<see cref="ForgetDataContainerMetadata"/>).
  /// </remarks>
  public virtual DataContainerMetadata GetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    lock (dataContainerMetadataLock)
    {
      if (dataContainerMetadata == null || !IsDataContainerMetadataLoaded)
      {
        var metadata = new DataContainerMetadata(owner, executionOptions, this);

        RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, null, metadata);

        dataContainerMetadata = metadata;
        IsDataContainerMetadataLoaded = true;
      }

      return dataContainerMetadata;
    }
  }

  /// <inheritdoc/>
  /// <remarks>
  /// A provider loads each table as itself unless it overrides this.
  /// </remarks>
  public virtual string GetDeviatingTableForTrickleLoading(GlobalState owner, ExecutionOptions executionOptions, string fullQualifiedName)
  {
    return null;
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus, DatabaseMetadata) GetDatabaseMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    var result = new DatabaseMetadata();

    result[DataContainerAliasNotNull] = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

    return (ActionResultStatus.Successful, result);
  }

  /// <inheritdoc/>
  /// <remarks>
  /// Looks the object up in the metadata of the data container. The three texts, the main and action object names
  /// and the action type, are null.
  /// </remarks>
  public virtual (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName, bool raiseErrorIfNotFound)
  {
    var metadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
    var objectDefinition = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);

    return ToObjectMetadata(owner, executionOptions, sqlExecutionStep, metadata, objectDefinition, fullyQualifiedName, raiseErrorIfNotFound);
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, bool raiseErrorIfNotFound)
  {
    var metadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
    var objectDefinition = metadata.GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, objectSpecification);

    return ToObjectMetadata(owner, executionOptions, sqlExecutionStep, metadata, objectDefinition, objectSpecification?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), raiseErrorIfNotFound);
  }

  private (ActionResultStatus, DataContainerColumnMetadata, string, string, string) ToObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, ObjectDefinition objectDefinition, string fullyQualifiedName, bool raiseErrorIfNotFound)
  {
    if (objectDefinition == null)
    {
      if (raiseErrorIfNotFound)
      {
        metadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, Manager, fullyQualifiedName);
      }

      return (ActionResultStatus.Error, null, null, null, null);
    }

    EnsureObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition);

    var result = new DataContainerColumnMetadata(1)
    {
      [objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)] = objectDefinition
    };

    return (ActionResultStatus.Successful, result, null, null, null);
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus, DatabaseColumnDefinitionCollection) GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string baseObject, string actionSql, ParameterList parameters)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <inheritdoc/>
  public virtual void ThrowErrorForUnknownTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName)
  {
    throw new DraritixSqlException(owner, executionOptions, "itgengpr004", $"The table '{fullyQualifiedName}' is unknown in data container '{DataContainerAliasNotNull}'.");
  }

  /// <inheritdoc/>
  void IDataProvider.AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics executionStatistics, Exception ex)
  {
    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);
  }
  #endregion

  #region Transactions
  /// <inheritdoc/>
  public virtual ActionResultStatus BeginTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => ActionResultStatus.Incapable;

  /// <inheritdoc/>
  public virtual ActionResultStatus EndTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TransactionCompletion transactionCompletion) => ActionResultStatus.Incapable;
  #endregion

  #region Reading and writing rows
  /// <inheritdoc/>
  /// <remarks>
  /// The rows come from <see cref="FetchInternal"/>; a provider that only yields rows answers Incapable there,
  /// and its rows of <see cref="FetchYieldUnfiltered"/> are read at once. The row-level security of the session
  /// applies to the rows.
  /// </remarks>
  public virtual (ActionResultStatus ResultStatus, ResultSet Result, long RowCount) Fetch(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgengpr400", "The list of fields to retrieve is missing.");
    }

    (ActionResultStatus status, ResultSet result, long rowCount) = FetchInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

    if (status == ActionResultStatus.Incapable && result == null)
    {
      // The yielded rows already carry the row-level security.
      (status, YieldedResultSet yielded) = FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

      if (yielded == null)
      {
        return (status, null, 0);
      }

      result = yielded.ToResultSet(owner, executionOptions, "itgengpr006", QueryTreeType.Select);

      return (status, result, result.Data.Count);
    }

    if (result?.Fields != null && result.Data != null && Manager != null)
    {
      result.Data = RowLevelSecurityUtility.EnforceRowLevelSecurity(owner, executionOptions, Manager, entityFields.GetFullQualifiedName(owner, executionOptions), result.Fields, result.Data).ToList();
    }

    return (status, result, rowCount);
  }

  /// <summary>
  /// Reads the rows of <see cref="Fetch"/> at once; Incapable for a provider that does not read so, whose rows
  /// are then read through <see cref="FetchYieldUnfiltered"/>. This is the bottom of the fetch of a provider: an
  /// override may call it first and fall back to its own reading when it answers Incapable.
  /// </summary>
  protected virtual (ActionResultStatus, ResultSet, long) FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
  {
    return (ActionResultStatus.Incapable, null, 0);
  }

  /// <inheritdoc/>
  public virtual Task<(ActionResultStatus ResultStatus, ResultSet Result, long RowCount)> FetchAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
  {
    return Task.FromResult(Fetch(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount));
  }

  /// <inheritdoc/>
  /// <remarks>
  /// The rows come from <see cref="FetchYieldUnfilteredInternal"/>; the row-level security of the session applies
  /// to the rows of every partition.
  /// </remarks>
  public virtual (ActionResultStatus ResultStatus, YieldedResultSet ResultSet) FetchYieldUnfiltered(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgengpr401", "The list of fields to retrieve is missing.");
    }

    (ActionResultStatus status, YieldedResultSet result) = FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

    if (result?.Fields != null && result.Data != null && Manager != null)
    {
      string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

      foreach (PartitionData partitionData in result.Data)
      {
        if (partitionData?.Data != null)
        {
          partitionData.Data = RowLevelSecurityUtility.EnforceRowLevelSecurityAsync(owner, executionOptions, Manager, fullQualifiedName, result.Fields, partitionData.Data);
        }
      }
    }

    return (status, result);
  }

  /// <inheritdoc/>
  public virtual Task<(ActionResultStatus ResultStatus, YieldedResultSet ResultSet)> FetchYieldUnfilteredAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
  {
    return Task.FromResult(FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount));
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus actionResultStatus, InsertResponse insertResponse) Insert(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterList, string partitionCode, object identifiedBy, object attachTo)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus actionResultStatus, InsertResponse insertResponse) InsertReturnAffectedCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterList, string partitionCode, object identifiedBy, object attachTo)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus ResultStatus, InsertResponse InsertResponse) InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, ResultSet inputResultSet, long? maxBatchSizeRows = null, string partitionCode = null, int maxBatchRetryCount = 0, int retryBatchIntervalMs = 1000, long retryMaxBatchAcceptableFailedRows = 0)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus ResultStatus, long RowCount) Update(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameterList, ResultSet sourceContext)
  {
    return (ActionResultStatus.Incapable, 0);
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus ResultStatus, long RowCount) Delete(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject)
  {
    return (ActionResultStatus.Incapable, 0);
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus ResultStatus, object Result) FetchAggregate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, AggregateFunction aggregateFunction)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <inheritdoc/>
  /// <remarks>
  /// The aggregates come from <see cref="FetchAggregatesInternal"/>, under the filters of the row-level security of
  /// the session; Incapable when that security does not permit to push the aggregates down.
  /// </remarks>
  public virtual (ActionResultStatus ResultStatus, object[] Result) FetchAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, AggregateRequest[] aggregateRequests)
  {
    if (!TryGetAggregateQueryObject(owner, executionOptions, entityFields, ref queryObject))
    {
      return (ActionResultStatus.Incapable, null);
    }

    return FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
  }

  /// <inheritdoc/>
  /// <remarks>
  /// The groups come from <see cref="FetchGroupedAggregatesInternal"/>, under the row-level security of the session
  /// as <see cref="FetchAggregates"/>.
  /// </remarks>
  public virtual (ActionResultStatus ResultStatus, IReadOnlyList<object[]> Result) FetchGroupedAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, DatabaseColumn[] groupingColumns, AggregateRequest[] aggregateRequests)
  {
    if (!TryGetAggregateQueryObject(owner, executionOptions, entityFields, ref queryObject))
    {
      return (ActionResultStatus.Incapable, null);
    }

    return FetchGroupedAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, groupingColumns, aggregateRequests);
  }

  /// <summary>
  /// Whether the row-level security of the session permits to push an aggregate on the entity down, with the query
  /// object the source must then answer it for.
  /// </summary>
  private bool TryGetAggregateQueryObject(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, ref QueryObject queryObject)
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgengpr402", "The list of fields to aggregate is missing.");
    }

    // Without a manager there is no session, and so no row-level security.
    if (Manager == null)
    {
      return true;
    }

    (bool pushdownPermitted, QueryObject rlsQueryObject) = RowLevelSecurityUtility.DetermineAggregateQueryObject(owner, executionOptions, Manager, entityFields, queryObject);

    queryObject = rlsQueryObject;

    return pushdownPermitted;
  }
  #endregion

  #region Passthrough
  /// <inheritdoc/>
  public virtual (ActionResultStatus resultStatus, long lastRowCount) PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule)
  {
    return (ActionResultStatus.Incapable, 0);
  }

  /// <inheritdoc/>
  public virtual Task<(ActionResultStatus resultStatus, long lastRowCount)> PassthroughSqlActionAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule)
  {
    return Task.FromResult(PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule));
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus resultStatus, object? lastResult) PassthroughSqlActionScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <inheritdoc/>
  public virtual Task<(ActionResultStatus resultStatus, object? lastResult)> PassthroughSqlActionScalarAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null)
  {
    return Task.FromResult(PassthroughSqlActionScalar(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule));
  }

  /// <inheritdoc/>
  public virtual (ActionResultStatus resultStatus, ResultSet lastResult) PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null, string? originMethod = null, int? originLineNumber = null)
  {
    return (ActionResultStatus.Incapable, null);
  }
  #endregion

  /// <summary>
  /// Whether an identifier must be escaped when the provider is not known: when it is empty, does not
  /// start with a letter or underscore, or holds other characters than letters, digits and underscores.
  /// </summary>
  public static bool IdentifierNeedsEscapingFallback(GlobalState owner, ExecutionOptions executionOptions, string identifier)
  {
    if (string.IsNullOrEmpty(identifier))
    {
      return false;
    }

    if (!(char.IsLetter(identifier[0]) || identifier[0] == '_'))
    {
      return true;
    }

    foreach (char c in identifier)
    {
      if (!(char.IsLetterOrDigit(c) || c == '_'))
      {
        return true;
      }
    }

    return false;
  }
}
