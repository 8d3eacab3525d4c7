using System.Collections.Concurrent;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The members of a provider that describe it to the user and the host, with their defaults, and those on
/// partitions, rate limits and the loaded metadata. The providers override what applies to them.
/// </summary>
public abstract partial class GenericProvider
{
  #region Description
  /// <summary>
  /// Catalog of the objects of the provider; null when it has no catalog.
  /// </summary>
  protected virtual string MainCatalog => null;

  /// <summary>
  /// Category under which the provider is listed, such as Finance.
  /// </summary>
  public virtual string MainCategory => null;

  /// <summary>
  /// Resource with the translated short name; null to use <see cref="ShortName"/>.
  /// </summary>
  public virtual string ShortNameResource => null;

  /// <summary>
  /// <see cref="ShortNameResource"/> (or, when null, <see cref="ShortName"/>) in lower case, as resource keys use it.
  /// </summary>
  public string ShortNameResourceLower => (ShortNameResource ?? ShortName)?.ToLowerInvariant();

  /// <summary>
  /// Name under which the provider is sold; the display name by default.
  /// </summary>
  public virtual string CommercialName => DisplayName;

  /// <summary>
  /// Documentation of the provider.
  /// </summary>
  public virtual string Documentation => null;

  /// <summary>
  /// Tool tip of the provider where it is listed; its description by default.
  /// </summary>
  public virtual string ToolTipText() => Description;

  public virtual string DocumentationURL => null;

  public virtual string DownloadImplementationURL => null;

  public virtual string PlatformFunctionalDocumentationURL => null;

  public virtual string PlatformTechnicalDocumentationURL => null;

  public virtual string PlatformMarketplaceUrl => null;

  public virtual string PlatformFunctionalSupportUrl => null;

  public virtual string PlatformFunctionalSupportEmailAddress => null;

  public virtual string PlatformFunctionalSupportPhoneNumber => null;

  public virtual string PlatformFunctionalSupportDiscordCommunity => null;

  public virtual string PlatformTechnicalSupportUrl => null;

  public virtual string PlatformTechnicalSupportEmailAddress => null;

  public virtual string PlatformTechnicalSupportPhoneNumber => null;

  public virtual string PlatformTechnicalSupportDiscordCommunity => null;

  /// <summary>
  /// Product area of the provider in support requests; null when none.
  /// </summary>
  public virtual string SruProductArea => null;

  /// <summary>
  /// Field on which support requests are filtered by default; null when none.
  /// </summary>
  public virtual string SruFieldForDefaultFilter => null;

  /// <summary>
  /// Terms of the platform, explained for the user; null when there are none.
  /// </summary>
  public virtual ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions) => null;

  /// <summary>
  /// Statements that show the user what can be asked of the provider.
  /// </summary>
  /// <param name="productBasedLimit">Maximum number of rows of a statement, as the product allows; null for no limit.</param>
  public virtual IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit) => Enumerable.Empty<string>();

  /// <summary>
  /// A sample statement that selects the rows of one table: its description, message and links as comments, then the
  /// select, limited to the given number of rows.
  /// </summary>
  /// <param name="maxRows">Maximum number of rows; null for no limit.</param>
  protected string ConstructSampleSqlStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string catalogName, string schemaName, string tableName, string transientMessage, long? maxRows, string description, string documentationUrl, string forumUrl = null)
  {
    var result = new System.Text.StringBuilder();

    foreach (string comment in new[] { description, transientMessage, documentationUrl, forumUrl })
    {
      if (!string.IsNullOrEmpty(comment))
      {
        result.Append("-- ").Append(comment).Append('\n');
      }
    }

    result.Append("select t.*\nfrom   ").Append(string.Join(".", new[] { catalogName, schemaName, tableName }.Where(part => !string.IsNullOrEmpty(part)))).Append(" t");

    if (maxRows != null)
    {
      result.Append("\nlimit  ").Append(maxRows.Value);
    }

    return result.ToString();
  }

  /// <summary>
  /// Message shown when the password is refused; null for the general one.
  /// </summary>
  public virtual string GetInvalidPasswordMessage() => null;

  public virtual string DefaultUserLogonCode => null;

  public virtual string DefaultPassword => null;

  /// <summary>
  /// Whether the data model is fixed, so that metadata can be cached across sessions.
  /// </summary>
  public virtual bool IsDataModelStatic => false;

  /// <summary>
  /// Whether the provider may be used for production; a provider says so itself.
  /// </summary>
  public virtual bool IsProductionUseAllowed => false;

  /// <summary>
  /// Whether the provider is made by the community.
  /// </summary>
  public virtual bool IsCommunityEdition => false;

  /// <summary>
  /// Whether the provider sets the maximum number of joins of a statement.
  /// </summary>
  public virtual bool IsInfluencerMaximumNumberOfJoins => false;

  /// <summary>
  /// Whether text comparisons on the source are case sensitive.
  /// </summary>
  public virtual bool StringComparisonIsCaseSensitive => false;
  #endregion

  #region Capabilities
  public virtual bool SupportsSimpleFilterUpdate => false;

  public virtual bool SupportsSimpleFilterDelete => false;
#if NETFRAMEWORK

  /// <summary>
  /// The default of IDmlProvider, which .NET Framework cannot hold in the interface: all or nothing.
  /// </summary>
  public virtual DmlBatchFailureMode InsertBulkFailureMode => DmlBatchFailureMode.Atomic;
#endif

  /// <summary>
  /// Whether aggregations can be handed to the source.
  /// </summary>
  public virtual bool SupportsAggregatePushdown => false;

  /// <summary>
  /// Whether native requests with a scalar result are supported (<see cref="ExecuteNativeRequestScalarResult"/>).
  /// </summary>
  public virtual bool SupportsNativeScalarRequests => false;

  /// <summary>
  /// Whether SQL in the dialect of the source can be passed through.
  /// </summary>
  public virtual bool SupportsNativeSql => false;

  /// <summary>
  /// Whether the source can return a subset of the columns.
  /// </summary>
  public virtual bool SupportsColumnFiltering => false;

  /// <summary>
  /// Whether the source can filter on the existence of child rows.
  /// </summary>
  public virtual bool SupportsChildExistsFilters => false;

  /// <summary>
  /// Whether the object may be used under the licence; providers with licensed objects override it.
  /// </summary>
  public virtual bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => true;

  /// <summary>
  /// Executes a native request with a scalar result; Incapable unless the provider supports it.
  /// </summary>
  public virtual ActionResultStatus ExecuteNativeRequestScalarResult(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, NativePlatformScalarRequest nativePlatformRequest, string fullQualifiedNameOverrule, ParameterList parameters, string partitionCode, string tableName) => ActionResultStatus.Incapable;

  /// <summary>
  /// Characters that may start an unquoted identifier of the source.
  /// </summary>
  public virtual ICollection<char> GetLegalSqlFirstCharacters(GlobalState owner, ExecutionOptions executionOptions)
  {
    return LegalSqlFirstCharacters;
  }

  /// <summary>
  /// Characters that may occur in an unquoted identifier of the source.
  /// </summary>
  public virtual ICollection<char> GetLegalSqlCharacters(GlobalState owner, ExecutionOptions executionOptions)
  {
    return LegalSqlCharacters;
  }

  private static readonly HashSet<char> LegalSqlFirstCharacters = new HashSet<char>("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ_");

  private static readonly HashSet<char> LegalSqlCharacters = new HashSet<char>("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ_0123456789");

  /// <summary>
  /// Cost of counting the rows of an object.
  /// </summary>
  public virtual RowCountCost GetRowCountCost(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, bool withFilter) => RowCountCost.Statement;

  /// <summary>
  /// Kind of the date and time values the source gives without stating one; unspecified unless a provider knows better.
  /// </summary>
  public virtual DateTimeKind DateTimeKindWhenPlatformStatesNone => DateTimeKind.Unspecified;

  /// <summary>
  /// Number of rows the source returns per call; by default as the object definition states, null when not known.
  /// </summary>
  public virtual int? GetRowsPerCall(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition) => objectDefinition?.RowsPerCall;

  /// <summary>
  /// Throughput figures for objects without cache; null when the provider has none.
  /// </summary>
  public virtual StaticThroughputTable StaticThroughput => null;

  /// <summary>
  /// Whether the data model is only inspected, not changed, when the data model of the container is compared.
  /// </summary>
  public virtual bool DataModelInspectOnly => false;
  #endregion

  #region Partitions
  /// <summary>
  /// Code of the partition used when no partition is chosen.
  /// </summary>
  public virtual string DefaultPartitionCode => "DEFAULT";

  /// <summary>
  /// The partition code, or the default partition code when none is given.
  /// </summary>
  public string GetPartitionCodeNotNull(string partitionCode, ObjectDefinition objectDefinition) => string.IsNullOrEmpty(partitionCode) ? DefaultPartitionCode : partitionCode;

  /// <summary>
  /// Partitions selected when the connection was opened; null for all.
  /// </summary>
  public string[] UserInitialPartitions { get; protected set; }

  /// <summary>
  /// Codes of the partitions the user selected; null when none were selected.
  /// </summary>
  public string[] SelectedPartitionCodes { get; set; }

  /// <summary>
  /// Whether the licence allows the use of the partition of the data container by the application: only under a
  /// present and valid licence. <paramref name="allowWrite"/> tells whether rows of the partition may be changed.
  /// </summary>
  public virtual bool IsPartitionUseLicensed(GlobalState owner, ExecutionOptions executionOptions, Application application, string dataContainerId, Partition partition, out bool allowWrite)
  {
    allowWrite = false;

    if (!LicenseUtility.GetIsLicensePresent(owner, executionOptions) || !LicenseUtility.GetIsLicenseValid(owner, executionOptions))
    {
      return false;
    }

    allowWrite = partition.AllowWrite;

    return true;
  }

  public virtual string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions) => null;

  public virtual string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions) => null;

  public virtual string GetPartitionsRollupLabel(GlobalState owner, ExecutionOptions executionOptions) => null;

  public virtual string GetPartitionsMasterRollupLabel(GlobalState owner, ExecutionOptions executionOptions) => null;

  /// <summary>
  /// The partitions known without retrieving them, as <see cref="GetPartitionsCached"/> gives them; null when
  /// there are none.
  /// </summary>
  public virtual PartitionInfo GetPartitionInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool allowRetrieval)
  {
    return GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, allowRetrieval).resultSet;
  }

  /// <summary>
  /// The codes of the partitions a statement on the object reads: the selected partitions, or else those selected
  /// when the connection was opened; null when the provider has no partitions or none is known.
  /// </summary>
  public virtual IEnumerable<string> GetPartitionsToQuery(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
  {
    if (!SupportsPartitions)
    {
      return null;
    }

    var selected = GetPartitionInfo(owner, executionOptions, sqlExecutionStep, false)?.SelectedPartitionCodes?.ToArray();

    return selected is { Length: > 0 } ? selected : UserInitialPartitions;
  }

  /// <summary>
  /// Number of partitions in the partition information.
  /// </summary>
  public static int GetNumberOfAvailablePartitions(GlobalState owner, ExecutionOptions executionOptions, PartitionInfo partitionInfo)
  {
    return partitionInfo?.PartitionCodes?.Count() ?? 0;
  }

  /// <summary>
  /// Maximum number of partitions that may be used, for example under the licence or the client of the platform;
  /// null for no maximum.
  /// </summary>
  public virtual int? GetMaximumNumberOfUsablePartitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, string billingId, string dataContainerId, IProviderManager manager, ObjectDefinition objectDefinition, string clientId, string redirectUrl) => null;

  /// <summary>
  /// Codes of the partitions used since the provider was created; the maximum of <see cref="GetMaximumNumberOfUsablePartitions"/> counts them.
  /// </summary>
  private readonly ConcurrentDictionary<string, bool> partitionCodesInUse = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

  /// <summary>
  /// Checks that a statement on the object may use the partition: a provider that knows its partitions must know it, and its
  /// first use must be allowed by <see cref="ValidateNewPartitionUseForBillingId"/>. Returns the partition (null when the provider
  /// knows no partitions, or when no partition is named and the provider supports reading without one); a refusal throws, or gives null without <paramref name="exceptionOnFail"/>.
  /// </summary>
  public virtual Partition ValidatePartitionUse(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, bool exceptionOnFail = true)
  {
    Partition partition = null;
    PartitionCollection partitions = SupportsPartitions ? GetPartitionInfo(owner, executionOptions, sqlExecutionStep, true)?.Partitions : null;

    if (partitions != null && (string.IsNullOrEmpty(partitionCode) ? !SupportsNoSelectedPartitions : !partitions.TryGet(owner, executionOptions, partitionCode, out partition)))
    {
      return exceptionOnFail ? throw new DraritixSqlException(owner, executionOptions, "itgengpr421", $"The partition '{partitionCode}' is not available.", partitionCode: partitionCode) : null;
    }

    if (!partitionCodesInUse.ContainsKey(partitionCode ?? string.Empty))
    {
      var oAuth = this as ISupportsOAuth;
      string reason = ValidateNewPartitionUseForBillingId(owner, executionOptions, sqlExecutionStep, partition, partitionCode, null, null, DataContainerId, null, Manager, objectDefinition, queryObject, parameters, oAuth?.GetClientId(owner, executionOptions, sqlExecutionStep), oAuth?.GetRedirectUrl(owner, executionOptions, sqlExecutionStep));

      if (reason != null)
      {
        return exceptionOnFail ? throw new DraritixLicenceException(owner, executionOptions, "itgengpr422", reason, partitionCode: partitionCode) : null;
      }

      partitionCodesInUse.TryAdd(partitionCode ?? string.Empty, true);
    }

    return partition;
  }

  /// <summary>
  /// The reason the partition can not be used for the first time; null when it can. Refused once as many partitions are in use as
  /// <see cref="GetMaximumNumberOfUsablePartitions"/> allows.
  /// </summary>
  public virtual string ValidateNewPartitionUseForBillingId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Partition partition, string partitionCode, string billingId, string billingReference, string dataContainerId, string billingName, IProviderManager manager, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string clientId, string redirectUri)
  {
    int? maximum = GetMaximumNumberOfUsablePartitions(owner, executionOptions, sqlExecutionStep, partitionCode, billingId, dataContainerId, manager, objectDefinition, clientId, redirectUri);

    return maximum != null && partitionCodesInUse.Count >= maximum ? $"At most {maximum:N0} partitions can be used; the partition '{partitionCode}' would exceed that." : null;
  }

  /// <summary>
  /// The object definition as read for a select on the partition of the code (null for none); the definition itself
  /// by default.
  /// </summary>
  public virtual ObjectDefinition GetObjectDefinitionReadForSelect(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string partitionCode) => objectDefinition;
  #endregion

  #region Rate limits
  /// <summary>
  /// Margin in milliseconds after the reset of a rate limit per minute before calls are made again.
  /// </summary>
  protected const int MINUTELY_RATE_LIMIT_RESET_MARGIN_MS = 5_000;

  /// <summary>
  /// Maximum age in seconds of cached metadata, overriding the predefined metadata cache settings; null to
  /// keep those.
  /// </summary>
  public int? MetadataCacheMaxAgeSec { get; protected set; }

  public virtual long DefaultSlotbasedRateLimitLengthMs => 0;

  public virtual long DefaultSlotbasedRateLimitLengthSpecificationMs => DefaultSlotbasedRateLimitLengthMs;

  public virtual int? DefaultSlotbasedRateLimitSlots => null;

  public virtual int? DefaultSlotbasedRateLimitSlotsSpecification => DefaultSlotbasedRateLimitSlots;

  public virtual long DefaultPartitionSlotbasedRateLimitLengthMs => DefaultSlotbasedRateLimitLengthMs;

  /// <summary>
  /// Length of the period of the rate limit of the provider in milliseconds.
  /// </summary>
  public long SlotbasedRateLimitLengthMs => SlotbasedRateLimit != null ? (long)SlotbasedRateLimit.DurationPeriodMs : DefaultSlotbasedRateLimitLengthMs;

  /// <summary>
  /// Number of calls allowed per period by the rate limit of the provider; null for no limit.
  /// </summary>
  public long? SlotbasedRateLimitSlots => SlotbasedRateLimit != null ? SlotbasedRateLimit.NumberOfSlotsInPeriod : DefaultSlotbasedRateLimitSlots;

  /// <summary>
  /// Rate limit of the provider as a whole; null when none applies.
  /// </summary>
  public SlotbasedRateLimit SlotbasedRateLimit { get; protected set; }

  /// <summary>
  /// Rate limits per partition; null when none apply.
  /// </summary>
  public PartitionSlotbasedRateLimit PartitionSlotbasedRateLimits { get; protected set; }

  /// <summary>
  /// Number of calls allowed per period by the rate limit per partition; null for no limit.
  /// </summary>
  public long? PartitionSlotbasedRateLimitSlots => PartitionSlotbasedRateLimits?.NumberOfSlotsInPeriod;

  /// <summary>
  /// Creates the rate limit of the provider from its defaults when it has a default number of slots and none exists yet.
  /// </summary>
  protected void ReconcileRateLimitsWhenNeeded(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (SlotbasedRateLimit == null && DefaultSlotbasedRateLimitSlots != null)
    {
      SlotbasedRateLimit = new SlotbasedRateLimit(owner, executionOptions, SlotbasedRateLimitType.ProviderInstance, $"slots-{Name}", DefaultSlotbasedRateLimitLengthMs, DefaultSlotbasedRateLimitLengthSpecificationMs, DefaultSlotbasedRateLimitSlots, DefaultSlotbasedRateLimitSlotsSpecification, null);
    }
  }

  /// <summary>
  /// The partition whose statistics carry the rate limit information of the provider; null when none.
  /// </summary>
  public virtual Partition DefaultPartitionForRateLimits => null;
  #endregion

  #region Data container and metadata
  /// <summary>
  /// Static average access latency of an object whose own figure is not known, so that the figure of the provider
  /// (<see cref="StaticThroughput"/>) is used; see <see cref="ObjectDefinition.ApplyStaticThroughputDefaults"/>.
  /// </summary>
  public static readonly double? STATIC_AVG_LATENCY_MS = null;

  /// <summary>
  /// Static full scan rows per minute of an object whose own figure is not known, as <see cref="STATIC_AVG_LATENCY_MS"/>.
  /// </summary>
  public static readonly int? STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE = null;

  /// <summary>
  /// Static point query rows per minute of an object whose own figure is not known, as <see cref="STATIC_AVG_LATENCY_MS"/>.
  /// </summary>
  public static readonly int? STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE = null;

  /// <summary>
  /// Static write rows per minute of an object whose own figure is not known, as <see cref="STATIC_AVG_LATENCY_MS"/>.
  /// </summary>
  public static readonly int? STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE = null;

  /// <summary>
  /// The steps of the OAuth flows of the provider, for the host to follow.
  /// </summary>
  public OAuthFlowEvents OAuthFlowEvents { get; } = new OAuthFlowEvents();

  private string databaseVersion;

  /// <summary>
  /// Sets the version of the database as the source tells it, returned by <see cref="GetDatabaseVersion"/>.
  /// </summary>
  protected internal void SetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions, string value)
  {
    databaseVersion = value;
  }

  /// <summary>
  /// Sets the identifier of the data container from a function that tells it.
  /// </summary>
  protected internal void SetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, Func<string> value)
  {
    SetDataContainerId(owner, executionOptions, value?.Invoke());
  }

  /// <summary>
  /// Forgets the loaded metadata of the data container, as <see cref="ForgetDataContainerMetadata"/>.
  /// </summary>
  protected void ResetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    ForgetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Whether the id of the data container is known.
  /// </summary>
  public bool IsDataContainerIdSet => !string.IsNullOrEmpty(DataContainerId);

  /// <summary>
  /// Whether the metadata of the data container is loaded; set by the provider that loads it.
  /// </summary>
  protected bool IsDataContainerMetadataLoaded { get; set; }

  /// <summary>
  /// Forgets the loaded metadata, so it is loaded again on the next use. The caches stay: they are reset when the
  /// provider opens (<see cref="ResetCache"/>), which empties the tables of an in-memory store.
  /// </summary>
  public virtual void ForgetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    IsDataContainerMetadataLoaded = false;
  }

  /// <summary>
  /// Registers metadata of the data container, for example objects added by the application; nothing by default.
  /// </summary>
  protected virtual void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
  }

  /// <summary>
  /// Predefined queries of the provider: none here; the providers add theirs to the base's (empty) set.
  /// </summary>
  public virtual PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => new PredefinedQueryDefinitions();

  /// <summary>
  /// Predefined tables of code values; null when there are none.
  /// </summary>
  public virtual PredefinedDomains GetPredefinedCodeValueTables(GlobalState owner, ExecutionOptions executionOptions) => null;

  /// <summary>
  /// The provider attributes of the provider.
  /// </summary>
  public virtual ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => ProviderAttributes;

  /// <summary>
  /// Checks the web addresses the provider uses; nothing to check by default.
  /// </summary>
  public virtual void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
  }

  /// <summary>
  /// Runs before the connection closes; nothing by default.
  /// </summary>
  public virtual void OnBeforeClose(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
  {
  }

  /// <summary>
  /// The ids of the source that correlate a request, from the headers of its answer; null when none.
  /// </summary>
  public virtual string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders) => null;

  /// <summary>
  /// The rows of the system table of the columns of the source, as they are now; none by default.
  /// </summary>
  public virtual IEnumerable<ISparseArray> GetSystemColumnsLive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => Enumerable.Empty<ISparseArray>();

  /// <summary>
  /// The rows of the system table of the table function parameters of the source, as they are now; none by default.
  /// </summary>
  public virtual IEnumerable<ISparseArray> GetSystemTableFunctionParametersLiveRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => Enumerable.Empty<ISparseArray>();

  /// <summary>
  /// The protocol over which the web address is reached.
  /// </summary>
  public virtual SessionIOProtocol GetSessionIOProtocol(GlobalState owner, ExecutionOptions executionOptions, string url) => default;
  #endregion

  #region Exceptions
  /// <summary>
  /// Adds what the provider supports to the data of an exception, under keys that start with the prefix.
  /// </summary>
  public static void AddFeaturesToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex, string prefix, IDataProvider provider)
  {
    if (ex == null || provider is not GenericProvider genericProvider)
    {
      return;
    }

    ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-supports-partitions", genericProvider.SupportsPartitions);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-supports-ordering", genericProvider.SupportsOrdering);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-is-remote", genericProvider.IsRemote);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-is-public-data-source", genericProvider.IsPublicDataSource);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-holds-legal-entities-only", genericProvider.HoldsLegalEntitiesOnly);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-supports-aggregate-pushdown", genericProvider.SupportsAggregatePushdown);
  }
  #endregion
  /// <summary>
  /// Log a native call of this provider to the trace ("trace-native-calls") and/or to disk ("log-native-calls").
  /// </summary>
  public virtual void LogNativeCall(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Guid? nativeCallUid, string messageCode, CallDirection callDirection, string url, DateTime startUtc, DateTime? endUtc, string msg, string responseStatus, object responseBody, object requestBody, string requestHttpHeaders, string responseHttpHeaders, ObjectDefinition objectDefinition, string partitionCode, string callSafeNameOverrule, ParameterList parameters, string nativeRequestContents, string nativeResponseContents, string additionalContext, bool success, string remoteCorrelationIds, Exception ex)
  {
    bool logToDisk = ProviderAttributes.TryGetAttributeByCode("log-native-calls", out var diskAttribute) && DataUtility.ConvertToBoolean(owner, executionOptions, diskAttribute.GetValue(owner, executionOptions, sqlExecutionStep)) == true;
    bool logToTrace = ProviderAttributes.TryGetAttributeByCode("trace-native-calls", out var traceAttribute) && DataUtility.ConvertToBoolean(owner, executionOptions, traceAttribute.GetValue(owner, executionOptions, sqlExecutionStep)) == true;

    NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, nativeCallUid, messageCode, callDirection, url, startUtc, endUtc, msg, responseStatus, responseBody, requestBody, requestHttpHeaders, responseHttpHeaders, objectDefinition, partitionCode, callSafeNameOverrule, parameters, nativeRequestContents, nativeResponseContents, additionalContext, success, remoteCorrelationIds, GetUserLogOnCode(owner, executionOptions), logToDisk, logToTrace, null, null, ex);
  }
  /// <summary>
  /// Executes a native action of the provider, such as a command of the platform; a provider without native actions
  /// answers <see cref="ActionResultStatus.Incapable"/>, so another provider may execute it.
  /// </summary>
  /// <returns>Status and the number of rows affected.</returns>
  public virtual (ActionResultStatus, long) ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
  {
    return (ActionResultStatus.Incapable, 0);
  }

  /// <summary>
  /// Executes a native action of the provider that returns one value; a provider without native actions answers
  /// <see cref="ActionResultStatus.Incapable"/>.
  /// </summary>
  /// <returns>Status and the value.</returns>
  public virtual (ActionResultStatus, object) ExecuteScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <summary>
  /// Executes a native action of the provider that returns a table; a provider without native actions answers
  /// <see cref="ActionResultStatus.Incapable"/>.
  /// </summary>
  /// <returns>Status and the table.</returns>
  public virtual (ActionResultStatus, ResultSet) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
  {
    return (ActionResultStatus.Incapable, null);
  }
}
