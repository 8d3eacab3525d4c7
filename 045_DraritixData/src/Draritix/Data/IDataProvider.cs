using System.Collections.Concurrent;

namespace Draritix.Data;

/// <summary>
/// A data provider as the SQL engine, the connection manager and the applications use it: it opens a
/// data container, tells about itself, its partitions and its objects, reads and writes rows (through
/// <see cref="IDmlProvider"/>) and passes SQL through to the source (through <see cref="DrabeDexProvider"/>).
/// </summary>
/// <remarks>
/// This is the current form of the interface, where every call takes the global state and execution
/// options first. <see cref="GenericProvider"/> implements it for all providers derived from it.
/// </remarks>
public interface IDataProvider : DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// The connection manager the provider was initialized with.
    /// </summary>
    new IProviderManager Manager { get; }

    /// <summary>
    /// Name of the provider as shown to the user; may be a translation key.
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// Abbreviation of the provider, used in identifiers such as the partition data.
    /// </summary>
    string Abbreviation { get; }

    /// <summary>
    /// Alias of the data container, or the provider name when there is no alias.
    /// </summary>
    string DataContainerAliasNotNull { get; }

    /// <summary>
    /// Resource name of the 16x16 icon of the provider.
    /// </summary>
    string IconResourceName16 { get; }

    /// <summary>
    /// Resource name of the 32x32 icon of the provider.
    /// </summary>
    string IconResourceName32 { get; }

    /// <summary>
    /// Number of rows fetched per page from the source.
    /// </summary>
    int PageSize { get; }

    /// <summary>
    /// Whether the provider offers a service instead of a database.
    /// </summary>
    bool IsServiceProvider { get; }

    /// <summary>
    /// Whether the provider splits its data in partitions, such as companies or divisions.
    /// </summary>
    bool SupportsPartitions { get; }

    /// <summary>
    /// Whether several partitions can be selected at once.
    /// </summary>
    bool SupportsMultipleSelectedPartitions { get; }

    /// <summary>
    /// Whether no partition at all may be selected.
    /// </summary>
    bool SupportsNoSelectedPartitions { get; }

    /// <summary>
    /// Name of the column that holds the code of the partition of a row; null when the rows carry none.
    /// </summary>
    string PartitionCodeColumnName { get; }

    /// <summary>
    /// Whether the provider can order rows at the source.
    /// </summary>
    bool SupportsOrdering { get; }

    /// <summary>
    /// Whether the data of the provider concerns legal entities only, and no natural persons.
    /// </summary>
    bool HoldsLegalEntitiesOnly { get; }

    /// <summary>
    /// Whether the catalog is part of the full qualified name of an object.
    /// </summary>
    bool IsCatalogUsedInFullQualifiedName { get; }

    /// <summary>
    /// Whether the schema is part of the full qualified name of an object.
    /// </summary>
    bool IsSchemaUsedInFullQualifiedName { get; }

    /// <summary>
    /// Whether identifiers are compared case sensitive.
    /// </summary>
    bool IdentifierNameComparisonIsCaseSensitive { get; }

    /// <summary>
    /// Discretion types assessed for the columns of the provider, by column name; null when not assessed.
    /// </summary>
    IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes { get; }

    /// <summary>
    /// Information on the user logged on through the provider; null when unknown.
    /// </summary>
    UserInformation UserInformation { get; }

    /// <summary>
    /// Attributes (settings) of the provider.
    /// </summary>
    ProviderAttributes ProviderAttributes { get; }

    /// <summary>
    /// Statistics of the web fetches and caches of the provider.
    /// </summary>
    IHttpFetchAndCacheStatistics HttpFetchAndCacheStatistics { get; }

    /// <summary>
    /// Session I/O statistics per partition code.
    /// </summary>
    ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticByPartition { get; }

    /// <summary>
    /// Session I/O statistics of reads per partition code.
    /// </summary>
    ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticReadByPartition { get; }

    /// <summary>
    /// Session I/O statistics of writes per partition code.
    /// </summary>
    ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticWriteByPartition { get; }

    /// <summary>
    /// Session I/O statistics of other actions per partition code.
    /// </summary>
    ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticOtherByPartition { get; }

    /// <summary>
    /// Initializes the provider for the manager with the attributes of the connection string.
    /// </summary>
    void Initialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ConnectionStringAttributes attributeValues);

    /// <summary>
    /// Releases what the provider acquired in <see cref="Initialize"/>.
    /// </summary>
    void Uninitialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// Closes the connection with the source.
    /// </summary>
    void Close(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// Starts a transaction.
    /// </summary>
    ActionResultStatus BeginTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// Ends the transaction with a commit or a rollback.
    /// </summary>
    ActionResultStatus EndTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TransactionCompletion transactionCompletion);

    /// <summary>
    /// Information on the user logged on through the provider; null when unknown.
    /// </summary>
    UserInformation GetUserInformation(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Log on code of the user on the source.
    /// </summary>
    string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Language code of the user on the source.
    /// </summary>
    string GetUserLanguageCode(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Version of the source, as text; null when unknown.
    /// </summary>
    string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Version number of the source; null when unknown.
    /// </summary>
    string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Messages the source sent on this connection.
    /// </summary>
    List<DatabaseMessage> GetDatabaseMessages(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Maximum number of partitions read in parallel, and the default of it.
    /// </summary>
    (int, int) GetMaximumNumberPartitionWorkers(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// The partitions of the source, retrieved once and cached.
    /// </summary>
    (ActionResultStatus status, PartitionInfo? resultSet) GetPartitionsCached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable = true, bool allowRetrieval = true);

    /// <summary>
    /// The partitions known before any are retrieved from the source.
    /// </summary>
    PartitionCollection GetPartitionCollectionBootstrap(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Selects the partitions the next statements work on.
    /// </summary>
    ActionResultStatus SetSelectedPartitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SetPartitionMode setPartitionMode, string[] partitions);

    /// <summary>
    /// Metadata of all objects of the data container.
    /// </summary>
    DataContainerMetadata GetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// Metadata of the data container as database metadata: the container's metadata under its alias.
    /// </summary>
    (ActionResultStatus, DatabaseMetadata) GetDatabaseMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// The table whose changes are trickle-loaded in place of the named table; null when the table is loaded as itself.
    /// </summary>
    string GetDeviatingTableForTrickleLoading(GlobalState owner, ExecutionOptions executionOptions, string fullQualifiedName);

    /// <summary>
    /// Metadata of the object with the (possibly partial) full qualified name.
    /// </summary>
    (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName, bool raiseErrorIfNotFound);

    /// <summary>
    /// Metadata of the specified object.
    /// </summary>
    (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, bool raiseErrorIfNotFound);

    /// <summary>
    /// Metadata of the columns of the result of a statement or base object.
    /// </summary>
    (ActionResultStatus, DatabaseColumnDefinitionCollection) GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string baseObject, string actionSql, ParameterList parameters);

    /// <summary>
    /// Throws the error for a table that the provider does not know.
    /// </summary>
    void ThrowErrorForUnknownTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName);

    /// <summary>
    /// Adds what the provider knows of its state to the data of the exception.
    /// </summary>
    void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics executionStatistics, Exception ex);

    /// <summary>
    /// Whether the identifier must be escaped in SQL of the source.
    /// </summary>
    bool IdentifierNeedsEscaping(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string identifier);

    /// <summary>
    /// Whether an index can be made on the column.
    /// </summary>
    bool IsColumnIndexable(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn databaseColumn);

    /// <summary>
    /// Whether an index can be made on the column.
    /// </summary>
    bool IsColumnIndexable(GlobalState owner, ExecutionOptions executionOptions, ColumnSpecification databaseColumn);

    /// <summary>
    /// Maximum length of an identifier in SQL of the source.
    /// </summary>
    int GetSqlIdentifierMaximumLength(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Rate limiters that apply to calls on the source.
    /// </summary>
    IEnumerable<SlotbasedRateLimit> GetSlotBasedRateLimiters(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Highest discretion level of the data of the provider.
    /// </summary>
    DiscretionLevel GetMaximumDiscretionLevel(ExecutionOptions executionOptions);

    /// <summary>
    /// The PSQL packages the provider offers.
    /// </summary>
    PredefinedPackages GetPsqlPackages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// Words reserved in SQL of the source.
    /// </summary>
    HashSet<string> GetReservedWords(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// Offset of the session time of the source from UTC.
    /// </summary>
    int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Name under which the provider is sold.
    /// </summary>
    string CommercialName { get; }

    /// <summary>
    /// Category under which the provider is listed.
    /// </summary>
    string MainCategory { get; }

    /// <summary>
    /// Resource with the translated short name.
    /// </summary>
    string ShortNameResource { get; }

    /// <summary>
    /// Documentation of the provider.
    /// </summary>
    string Documentation { get; }

    string DocumentationURL { get; }

    string DownloadImplementationURL { get; }

    string PlatformFunctionalDocumentationURL { get; }

    string PlatformTechnicalDocumentationURL { get; }

    string PlatformMarketplaceUrl { get; }

    string PlatformFunctionalSupportUrl { get; }

    string PlatformFunctionalSupportEmailAddress { get; }

    string PlatformFunctionalSupportPhoneNumber { get; }

    string PlatformFunctionalSupportDiscordCommunity { get; }

    string PlatformTechnicalSupportUrl { get; }

    string PlatformTechnicalSupportEmailAddress { get; }

    string PlatformTechnicalSupportPhoneNumber { get; }

    string PlatformTechnicalSupportDiscordCommunity { get; }

    /// <summary>
    /// Identifier of the default connection of the provider.
    /// </summary>
    Guid DefaultConnectionId { get; }

    bool IsProductionUseAllowed { get; }

    bool IsCommunityEdition { get; }

    bool IsInfluencerMaximumNumberOfJoins { get; }

    bool StringComparisonIsCaseSensitive { get; }

    bool SupportsColumnFiltering { get; }

    bool SupportsNativeSql { get; }

    bool SupportsNativeScalarRequests { get; }

    /// <summary>
    /// Prefix of a parameter in SQL of the source, such as ':'.
    /// </summary>
    char SqlPrefixParameter { get; }

    /// <summary>
    /// The last SQL passed to the source.
    /// </summary>
    string LastActionSql { get; }

    string DatabaseServiceTier { get; }

    string DatabasePricingTier { get; }

    string DatabasePoolDescription { get; }

    /// <summary>
    /// Features of the subscription as the driver reports them; null when unknown.
    /// </summary>
    string Feature1 { get; }

    string Feature2 { get; }

    string Feature3 { get; }

    string Feature4 { get; }

    string Feature5 { get; }

    /// <summary>
    /// Id of the owner of the subscription; null when unknown.
    /// </summary>
    string SubscriptionOwnerId { get; }

    long DefaultSlotbasedRateLimitLengthMs { get; }

    int? DefaultSlotbasedRateLimitSlots { get; }

    long SlotbasedRateLimitLengthMs { get; }

    long? SlotbasedRateLimitSlots { get; }

    /// <summary>
    /// The partition whose statistics carry the rate limit information of the provider; null when none.
    /// </summary>
    Partition DefaultPartitionForRateLimits { get; }

    string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions);

    string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions);

    string GetPartitionsRollupLabel(GlobalState owner, ExecutionOptions executionOptions);

    string GetPartitionsMasterRollupLabel(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Statements that show the user what can be asked of the provider.
    /// </summary>
    IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit);

    /// <summary>
    /// Maximum number of partitions that may be used; null for no maximum.
    /// </summary>
    int? GetMaximumNumberOfUsablePartitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, string billingId, string dataContainerId, IProviderManager manager, ObjectDefinition objectDefinition, string clientId, string redirectUrl);

    /// <summary>
    /// The steps of the OAuth flows of the provider.
    /// </summary>
    OAuthFlowEvents OAuthFlowEvents { get; }

    /// <summary>Session I/O statistics of the provider.</summary>
    SessionIOStatistic SessionIOStatistic { get; }

    /// <summary>Session I/O statistics of the reads of the provider.</summary>
    SessionIOStatistic SessionIOStatisticRead { get; }

    /// <summary>Session I/O statistics of the writes of the provider.</summary>
    SessionIOStatistic SessionIOStatisticWrite { get; }

    /// <summary>Session I/O statistics of the other actions of the provider.</summary>
    SessionIOStatistic SessionIOStatisticOther { get; }

    /// <summary>Number of bulk inserts in the session.</summary>
    int BulkInsertCount { get; }

    /// <summary>Number of batches of the bulk inserts in the session.</summary>
    int BulkInsertPageCount { get; }

    /// <summary>Number of rows of the bulk inserts in the session.</summary>
    long BulkInsertRowCount { get; }

    /// <summary>Total duration of the bulk inserts in the session, in milliseconds.</summary>
    long BulkInsertDurationTotalMs { get; }

    /// <summary>Longest duration of a bulk insert in the session, in milliseconds.</summary>
    long BulkInsertDurationMaxMs { get; }

    /// <summary>The rows changed in the session; lock the list to read it.</summary>
    List<SessionChangedRow> SessionChangedRows { get; }

    /// <summary>When the connection was opened (UTC); null when not opened.</summary>
    DateTime? ConnectionOpenedAtUtc { get; }

    /// <summary>When the discretion of the driver was last reviewed; null when never.</summary>
    DateTime? DriverLastDiscretionReviewOn { get; }

    /// <summary>Number of native calls that may run at once by default.</summary>
    int GetDefaultMaximumNumberOfParallelNativeCallRequests(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Number of native calls that may run at once now.</summary>
    int GetCurrentMaximumNumberOfParallelNativeCallRequests(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>The discretion settings of the data container.</summary>
    DiscretionSettings GetDiscretionSettings(ExecutionOptions executionOptions);

    /// <summary>Which filter column feeds which table function parameter; null when the provider maps none.</summary>
    SimpleFilterToTableFunctionParameterMapping GetFilterToTableFunctionParameterMapping(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>The predefined domains with their values; null when none.</summary>
    PredefinedDomains GetPredefinedCodeValueTables(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>The glossary of the provider; null when none.</summary>
    ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>The predefined views of the provider; null when none.</summary>
    PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>The columns of the objects of the provider as its source tells them now.</summary>
    IEnumerable<ISparseArray> GetSystemColumnsLive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>Preferred label in the user interface of one partition.</summary>
    string GetPreferredUiLabelSingular(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Preferred label in the user interface of several partitions.</summary>
    string GetPreferredUiLabelPlural(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Preferred label in the user interface of the selector of partitions.</summary>
    string GetPreferredUiLabelSelector(GlobalState owner, ExecutionOptions executionOptions);
}
