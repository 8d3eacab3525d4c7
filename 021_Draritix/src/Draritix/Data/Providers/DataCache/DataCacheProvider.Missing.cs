// Members and types of the data cache provider that its fragments use and no fragment declares, written from
// their callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{
    // The data model version each column is added in ("V" and three digits), which the table
    // specifications record as the column's migration order. Each fragment names them its own way.
    private const string DataModelVersion6 = "V006";
    private const string DataModelVersion7 = "V007";
    private const string TableMd5Marker = "V008";
    private const string SqlEngineMarker = "V009";
    private const string bJ = "V010";
    private const string bj = "V011";
    private const string bK = "V012";
    private const string DataModelCodeV12 = "V012";
    private const string DataModelCodeV13 = "V013";
    private const string bk = "V014";
    private const string bL = "V014";
    private const string DataModelCodeV14 = "V014";
    private const string DataModelV15Tag = "V015";
    private const string DataModelV16Tag = "V016";
    private const string bM = "V017";
    private const string bm = "V018";
    private const string DataModelVersion = "V018";
    private const string bn = "V019";
    private const string bO = "V020";
    private const string bo = "V021";
    private const string DataModelVersion10 = "V010";
    private const string bq = "V025";
    private const string ReleaseVersion = "V026";

    // The settings behind the provider attributes of GetProviderAttributes (DataCacheProvider.cs), each
    // starting at the default that its attribute reports.
    public string? EnvironmentPrefixAll { get; set; }
    public string? EnvironmentPrefixRepository { get; set; }
    public string? EnvironmentPrefixFacts { get; set; }
    public string? EnvironmentPrefixHistory { get; set; }
    public string? EnvironmentPrefixLogicalView { get; set; }
    public string? ApplicationPrefixRepository { get; set; } = "dc_";
    public string? ApplicationPrefixFacts { get; set; } = "dcd_";
    public string? ApplicationPrefixHistory { get; set; } = "dcs_";
    public bool DevelopmentUseHttpDiskCache { get; set; }
    public bool UpgradeForceExecute { get; set; }
    private int? forcedModelVersion;
    private string? upgradeSpecials;
    public int EventLogMemoryCacheSize { get; set; } = 100;
    public int EventLogMemoryCacheFlushIntervalSec { get; set; } = 15;
    public int? MaximumLengthLogicalViewColumnName { get; set; }
    public string? ForcedCasingLogicalViewColumnName { get; set; } = DatabaseIdentifierNameCasing.Unset.Approach;
    public int? MaximumLengthLogicalViewName { get; set; }
    public string? ForcedCasingLogicalViewName { get; set; } = DatabaseIdentifierNameCasing.Unset.Approach;
    public string? BackingProvider { get; set; }
    public string? BackingConnectionString { get; set; }
    public int? BackingMaximumNumberOfPooledConnections { get; set; }
    public int? BackingPreferredNumberOfPooledConnections { get; set; }
    public int BackingCommandTimeoutSec { get; set; } = 3600;
    public int BackingMinimumConnectionTimeoutSec { get; set; } = 300;
    public int BackingBulkInsertTimeoutSec { get; set; } = 3600;
    public int? BackingBulkInsertPageSizeRows { get; set; }
    public int? BackingBulkInsertPageSizeBytes { get; set; }
    public bool StandardizeIdentifiers { get; set; } = true;
    public bool StandardizeIdentifiersCasing { get; set; } = true;
    public int? MaximumLengthIdentifiers { get; set; }
    public bool ForceCaseSensitiveIdentifiers { get; set; }
    public DatabaseIdentifierNameCasing ForcedCasingIdentifiers { get; set; } = DatabaseIdentifierNameCasing.Unset;
    public long? BackingMaximumSleepRequestPooledConnectionMs { get; set; } = 300000;
    public long? BackingMaximumSleepRequestUnpooledConnectionMs { get; set; } = 600000;
    private int sqlServerConnectRetryCount = 60;
    private int sqlServerConnectRetryIntervalSec = 15;
    public decimal MaxPctTricklyLoading { get; set; } = 2.5M;
    public int SessionTerminatedThresholdHours { get; set; } = 168;
    public int? DropBacklogFactor { get; set; }
    public int? FactsInsertPageSizeRows { get; set; }
    public int? FactsDeletePageSizeRows { get; set; }
    public int OrphanedFactsDeletePageSizeRows { get; set; } = 10000;
    public int FactsDeletePageSizeCharacters { get; set; } = 10000000;
    public int ForwardedIncomingMessagesDeletePageSizeRows { get; set; } = 10000;
    public int ForwardedIncomingMessageDeleteMaximumRuntimeSec { get; set; } = 3600;
    public int MaximumRefreshCountServingParallel { get; set; } = 32;
    public int PurgeIntervalEventLogEntriesMinutes { get; set; } = 60;
    public int RetentionEventLogEntriesDays { get; set; } = 35;
    public int EventLogEntriesDeletePageSizeRows { get; set; } = 1000;
    public int NumberTablePartitionVersionsPerGroupDelete { get; set; } = 50;
    public int NumberTablePartitionVersionsPerGroupUpdate { get; set; } = 1000;
    public int MaximumDeleteCountFactsParallel { get; set; } = 8;
    public int MessageCountPerCustomerServiceRequest { get; set; } = 10000;
    public string? CacheFolderName { get; set; }
    public bool DefaultUseOds { get; set; } = true;
    public bool DefaultSkipClientSideChacheable { get; set; } = true;
    public bool BetaStoreFactsInDatabase { get; set; } = true;
    public bool BetaStoreFactsOnDisk { get; set; }
    public bool BetaEncryptFactsOnDisk { get; set; } = true;
    public bool BetaCompressFactsOnDisk { get; set; } = true;
    public bool BetaUseFactsOnDisk { get; set; }
    public bool BetaUseFactsInDatabase { get; set; } = true;

    // The state of the provider: the backing database it keeps its repository in, the repository
    // version found there, and the definitions loaded from it into memory.
    internal AnsiSqlProviderBase? BackingDatabaseProvider { get; private set; }
    internal string? BackingDatabaseConnectionStringAnonymized { get; private set; }
    internal int DataModelVersionInstalled { get; private set; }
    private string? SqlEngineVersionLastUsed { get; set; }
    internal bool AllowAutoUpgrade { get; private set; }
    internal bool AutoUpgradeOnce { get; private set; }

    // What the last successful EnsureBackingDatabaseOpened did (.BackingDatabaseOpen.cs), set under its lock, and
    // the session row it registered.
    private bool BackingDatabaseProviderOpened;
    private bool BackingDatabaseProviderOpenedIncludeEnsureDataModel;
    private bool BackingDatabaseProviderOpenedLoadDefinitionsIntoMemory;
    private readonly object BackingDatabaseProviderLock = new object();
    private BusinessData.SessionHeartBeat? masterAccessRepository;

    /// <summary>
    /// Sets the backing provider; clearing it (.InitialLoadAndCleanup.cs, on close) makes the next EnsureBackingDatabaseOpened open afresh.
    /// </summary>
    private void SetBackingDatabaseProvider(GlobalState owner, ExecutionOptions? executionOptions, AnsiSqlProviderBase? provider)
    {
        BackingDatabaseProvider = provider;

        if (provider == null)
        {
            BackingDatabaseProviderOpened = false;
        }
    }

    // The retention settings of the repository (dc_settings: loaded by .EnsureDataModel.cs, changed by .TableOptionChanges.cs/.ViewNameAndVersionSettings.cs);
    // null stands for the default that .EnsureDataModel.cs gives an empty column.
    internal decimal? SettingsSecondsBeforeObsolete;
    internal decimal? SettingsSecondsBeforeDroppable;
    internal long? SettingsSecondsRetentionForwardedIncomingMessages;
    internal decimal? SettingsSecondsMetadataIsDroppable;
    private decimal SettingsSecondsBeforeObsoleteDefaulted => SettingsSecondsBeforeObsolete ?? 72000m;
    private decimal SecondsBeforeDroppableDefaulted => SettingsSecondsBeforeDroppable ?? 28800m;
    private long SecondsRetentionForwardedIncomingMessagesDefaulted => SettingsSecondsRetentionForwardedIncomingMessages ?? 691200L;
    private decimal SecondsMetadataIsDroppableDefaulted => SettingsSecondsMetadataIsDroppable ?? 1296000m;

    private void SetSettingsSecondsBeforeObsolete(GlobalState owner, ExecutionOptions executionOptions, decimal? seconds) => SettingsSecondsBeforeObsolete = seconds;
    private void SetSettingsSecondsBeforeDroppable(GlobalState owner, ExecutionOptions executionOptions, decimal? seconds) => SettingsSecondsBeforeDroppable = seconds;
    private void SetSettingsSecondsRetentionForwardedIncomingMessages(GlobalState owner, ExecutionOptions executionOptions, long? seconds) => SettingsSecondsRetentionForwardedIncomingMessages = seconds;
    private void SetSettingsSecondsMetadataIsDroppable(GlobalState owner, ExecutionOptions executionOptions, decimal? seconds) => SettingsSecondsMetadataIsDroppable = seconds;

    // The access token of the settings row (.EnsureDataModel.cs loads it; .DownloadReplicatorMessages.cs falls back to it when no deviating token is given).
    internal string? Token;
    private void SetToken(GlobalState owner, ExecutionOptions executionOptions, string? token) => Token = token;

    // The flags the data model steps set (.EnsureSchemaObjects.cs: schema ensured; .EnsureDataModel.cs: definitions loaded), and the event
    // log entries waiting in memory for RegisterEventLogEvent (.EventLogEvents.cs) to write them, with the times of
    // its last write and its last purges of old entries.
    private bool schemaInitialized;
    private bool dataModelLoaded;
    // The description and version of the backing database kept beside those flags, cleared with them when the backing
    // database is reset (CleanupBackingDatabaseInstanceParametersAfterUnexpectedError, .InitialLoadAndCleanup.cs; ResetBackingDatabaseInformation).
    private string? backingDatabaseDescription;
    private string? backingDatabaseVersion;
    private ConcurrentQueue<DcEventLog> _eventLogEvents = new ConcurrentQueue<DcEventLog>();
    private readonly object _eventLogQueueLock = new object();
    private readonly object _ancientCheck = new object();
    private bool _ancientCheckingDataCacheEvents;
    private DateTime? _lastEventLogPersistedUtc;
    private DateTime _lastAncientDataCheckUtc;
    private DateTime _lastAncientDataCheckWithResultUtc;
    private string? EnvironmentId;
    private readonly object repositoryInsertLock = new object();
    private readonly object m_lockPartitionChange = new object();

    // The number of pooled connections, set by SetConnectionPoolSize (.ConnectionPoolSize.cs) once its licence check passed.
    private int? connectionPoolSize;

    // The number of event batches RegisterEvents (.RegisterEvents.cs) wrote with a successful bulk insert.
    private long registerEventsCallCount;

    /// <summary>
    /// The SQL engine version last used on the repository (the settings row, .EnsureDataModel.cs) as a version; null when it has none
    /// or it does not read as a version.
    /// </summary>
    private Version? GetSqlEngineVersionLastUsedAsVersion(GlobalState owner, ExecutionOptions executionOptions) => Version.TryParse(SqlEngineVersionLastUsed, out Version? version) ? version : null;

    // The key column of the repository tables, by which their rows are updated.
    private const string CC_METADATA_PRIMARY_KEY_FIELD_NAME = "id";

    /// <summary>
    /// The key column of a repository table (decimal, as EnsureTableExists adds it).
    /// </summary>
    private DatabaseColumn PrimaryColumn(GlobalState owner, ExecutionOptions executionOptions) => new DatabaseColumn(owner, executionOptions, CC_METADATA_PRIMARY_KEY_FIELD_NAME, "decimal");

    /// <summary>
    /// The span from the earlier of the two first dates to the later of the two last dates (.DownloadReplicatorMessages.cs widens a stored
    /// span of received messages to cover a downloaded one).
    /// </summary>
    private static (DateTime, DateTime) GetMergedDateRange(DateTime first, DateTime last, DateTime otherFirst, DateTime otherLast) => (otherFirst < first ? otherFirst : first, otherLast > last ? otherLast : last);

    /// <summary>
    /// The fields of a repository table to update or insert through, keyed on the named column.
    /// </summary>
    private EntityFieldCollection CreateEntityFieldCollection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, IEnumerable<DatabaseColumn> fields, string primaryKeyFieldName)
    {
        return new DynamicEntityFieldCollection(owner, executionOptions, tableName, fields, primaryKeyFieldName);
    }

    /// <summary>
    /// An empty field list of a repository table; the caller adds the columns it reads or writes.
    /// </summary>
    private EntityFieldCollection CreateEntityFieldCollection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName)
    {
        return new DynamicEntityFieldCollection(owner, executionOptions, tableName);
    }

    /// <summary>
    /// The data containers loaded from the repository, by lower-cased name; replaced whole while
    /// <see cref="cacheLock"/> is held for writing.
    /// </summary>
    private Dictionary<string, DcDataContainer> dataContainers = new Dictionary<string, DcDataContainer>();
    private readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    private readonly object nhc = new object();
    private readonly object nhd = new object();
    private readonly object nhe = new object();
    private readonly object nhf = new object();
    // Monitors the fragments take under these names only (their nesting order is in .LoadPartitionResultSet.cs and 35.cs).
    private readonly object databaseLock = new object();
    private readonly object containerLock = new object();
    private readonly object partitionLock = new object();
    private readonly object agjs = new object();
    private readonly object agia = new object();
    private readonly object upgradeLock = new object();
    private readonly object _writeLock = new object();
    private readonly object _criticalSectionFactsTablesMetadata = new object();
    private readonly object _criticalSectionHistoryTablesMetadata = new object();
    private readonly object _lockSynchronizeLocalQueueMetaData = new object();

    // The finger prints DetermineFingerPrint worked out, by cache key (.FactsOnDisk.cs); locked on itself.
    private readonly Dictionary<string, string> fingerPrintCache = new Dictionary<string, string>();

    private int factsTablesEnsuredCounter;
    private int historyTablesEnsuredCounter;
    private int factsTablesSkippedCounter;
    private int agke;
    private double factsTablesEnsuredDuration;
    private double historyTablesEnsuredDuration;
    private readonly object partitionLock2 = new object();

    /// <summary>
    /// The provider's name as its messages show it.
    /// </summary>
    internal string ProviderName => Name;

    /// <summary>
    /// When the forwarded incoming messages are purged next (UTC); null until the first purge.
    /// </summary>
    private DateTime? agiz;

    // The monitor around that purge (.IncomingMessageCleanup.cs): used only in a lock statement.
    private readonly object agiy = new object();

    /// <summary>
    /// The smaller of two optional values; a missing value is left out, so only two missing values give null.
    /// </summary>
    private static decimal? min(decimal? first, decimal? second)
    {
        return first == null ? second : second == null ? first : Math.Min(first.Value, second.Value);
    }

    /// <summary>
    /// The prefix of the repository's own objects (its indexes and views): the environment prefix of
    /// the repository (else the one for all objects) and then the application prefix of the
    /// repository, such as "dc_".
    /// </summary>
    private string GetLocalIndexPrefix()
    {
        return (EnvironmentPrefixRepository ?? EnvironmentPrefixAll) + ApplicationPrefixRepository;
    }

    /// <summary>
    /// The session table of the repository: the prefix and "ssn", which its indexes ssn_nk, ssn_n3...
    /// share (DataCacheProvider.DataModel.V4ToV5.cs).
    /// </summary>
    private string RepositoryName => GetLocalIndexPrefix() + "ssn";

    /// <summary>
    /// Catalog and schema in which the repository tables were found in the backing database.
    /// </summary>
    private string? BackingCatalogName { get; set; }
    private string? BackingSchemaName { get; set; }

    private void SetBackingCatalogName(GlobalState owner, ExecutionOptions executionOptions, string? value) => BackingCatalogName = value;

    private void SetBackingSchemaName(GlobalState owner, ExecutionOptions executionOptions, string? value) => BackingSchemaName = value;

    /// <summary>
    /// Reads the rows of a repository table that match <paramref name="whereCriteria"/> (all rows when it is null): the given fields, or all
    /// columns when <paramref name="fields"/> is null; <paramref name="rowCount"/> is the number of rows read.
    /// </summary>
    private void Pluck(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, EntityFieldCollection fields, FilterGroup whereCriteria, out ResultSet resultSet, out long rowCount)
    {
        var queryObject = new QueryObject();
        if (whereCriteria != null)
        {
            queryObject.AddFilterGroup(whereCriteria);
        }

        (_, resultSet, _) = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep).Fetch(owner, executionOptions, sqlExecutionStep, fields ?? CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, tableName), queryObject, null, false, false, 0, false);
        rowCount = resultSet?.Data?.Count ?? 0;
    }

    /// <summary>
    /// Adds <paramref name="increment"/> to the statistic <paramref name="statisticCode"/> (such as
    /// "count-metadata-tables-change") in <see cref="Statistics"/>; a statistic starts at zero.
    /// </summary>
    // The repository defaults kept in the settings table (lv_overall_view_name_prefix, lv_ptn_active_flag,
    // index_facts_tables_flag, load_my_messages_flag and the like), loaded into memory by LoadDefinitionsFromDatabaseIntoMemory.
    public string? DefaultLogicalViewOverallViewNamePrefix { get; private set; }
    public string? DefaultLogicalViewOverallViewNamePostfix { get; private set; }
    public string? DefaultLogicalViewPartitionViewNamePrefix { get; private set; }
    public string? DefaultLogicalViewPartitionViewNamePostfix { get; private set; }
    public bool DefaultLogicalViewOverallViewActiveDefault { get; private set; }
    public bool DefaultLogicalViewPartitionViewActiveDefault { get; private set; }
    public bool DefaultIndexFactsTablesFlag { get; private set; }
    public bool DefaultIndexHistoryTablesFlag { get; private set; }
    private bool LoadMyMessages { get; set; }

    // The constructor the connection manager creates providers through (owner, execution options, step).
    public DataCacheProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    // The partition code the repository tables are created in (EnsureTableExists'
    // nonStandardizedPartitionCode), which EnsureSchemaObjectsExist hands to each EnsureDataModelVn.
    // Nothing sets it: the repository tables sit in no partition, as IDdlProvider's string? allows.
    private readonly string? mustUseTransaction = null;

    /// <summary>
    /// The refresh a group of obsolete table partitions belongs to: the arguments of RefreshTable that
    /// PartitionRefreshItem reads for each source data container.
    /// </summary>
    private sealed partial class RefreshContext
    {
        internal GlobalState owner;
        internal ExecutionOptions executionOptions;
        internal SqlExecutionStep sqlExecutionStep;
        internal IProviderManager manager;
        internal string fullTableName;
        internal string dataContainerAlias;
        internal SetPartitionMode partitionMode;
        internal string partitionCode;
    }

    // Ensures that each table of the list exists in the backing database, in list order.
    private void EnsureTables(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep, TableSpecification[] tableSpecifications)
    {
        foreach (TableSpecification tableSpecification in tableSpecifications)
        {
            EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification);
        }
    }

    private void IncreaseStatistic(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string statisticCode, long increment = 1)
    {
        Statistics.AddOrUpdate(statisticCode, increment, (_, current) => current + increment);
    }

    // The repository defaults LoadDefinitionsFromDatabaseIntoMemory (DataCacheProvider.EnsureDataModel.cs) applies without a settings row
    // or value: the column defaults of the settings table (lv_overall_active_flag 'Y', lv_ptn_active_flag 'N' in
    // ParameterizedTableSpecificationV20; index_facts_tables_flag and index_history_tables_flag 'Y' in DataCacheProvider.DataModel.V10ToV11.cs).
    private const bool agit = true;
    private const bool defaultPartitionViewActive = false;
    private const bool agiv = true;
    private const bool defaultIndexHistoryTables = true;

    /// <summary>
    /// Whether a table of the full qualified name is registered in the repository: a table of one of the data containers
    /// loaded into memory (their tables are keyed by that name).
    /// </summary>
    private bool IsTableNameInRepository(string fullQualifiedName)
    {
        cacheLock.EnterReadLock();
        try
        {
            return dataContainers.Values.Any(x => x.Tables.ContainsKey(fullQualifiedName));
        }
        finally
        {
            cacheLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Whether a partition of the name is registered in the repository: a partition of one of the data containers loaded
    /// into memory (their partitions are keyed by name).
    /// </summary>
    private bool IsPartitionNameInRepository(string partitionName)
    {
        cacheLock.EnterReadLock();
        try
        {
            return dataContainers.Values.Any(x => x.Partitions.ContainsKey(partitionName));
        }
        finally
        {
            cacheLock.ExitReadLock();
        }
    }

    // The interval after a purge of old event log entries that found rows before the next purge may run (.EventLogEvents.cs, .EventLog.cs),
    // beside the purge interval setting: the event log flush interval, the loop the purge check runs in.
    private int MinimumAncientCheckRefreshIntervalSeconds => EventLogMemoryCacheFlushIntervalSec;

    internal partial class RepositoryAction
    {
        // The parallelism of the action's table loop (.RepositoryAction.cs): the one given, else ParallelOptions' own default (-1, no limit).
        private int EffectiveParallelism => parallelism ?? -1;
    }

    /// <summary>
    /// The transaction reference of the event rows RegisterEvents (.RegisterEvents.cs) writes: they belong to no transaction, so
    /// the reference is the one the transaction columns default to ('-', DataCacheProvider.TableSpecification.cs).
    /// </summary>
    private string? SessionNumberOf(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep) => "-";

    /// <summary>
    /// Switches the webhooks of a table on or off at its source: on the provider of the data container alias (else the
    /// manager's active connection, as SetTablePartitionSeedingApproach resolves it), for the given partition codes (null:
    /// all) and the table's webhook topic, under the licence contract code. A provider without webhooks changes nothing.
    /// Returns the number of webhooks changed.
    /// </summary>
    public long ConfigureWebhooks(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string fullTableName, string? dataContainerAlias, string[]? partitionCodes, string licenseContractCode, bool enableWebhooks)
    {
        var dataProvider = string.IsNullOrEmpty(dataContainerAlias)
            ? manager.ActiveConnectionProvider
            : manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias, true);

        if (dataProvider is not GenericConnectionDataProvider connectionProvider)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"No webhooks to configure for table '{fullTableName}': its provider has none.");
            return 0;
        }

        var (metadataStatus, metadata) = connectionProvider.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);
        var topic = metadataStatus.IsSuccessState() ? metadata?.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullTableName)?.WebhookTopic : null;

        if (string.IsNullOrEmpty(topic))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"No webhooks to configure for table '{fullTableName}': it has no webhook topic.");
            return 0;
        }

        var (status, count) = enableWebhooks
            ? connectionProvider.EnableWebhooks(owner, executionOptions, sqlExecutionStep, partitionCodes, topic, licenseContractCode)
            : connectionProvider.DisableWebhooks(owner, executionOptions, sqlExecutionStep, partitionCodes, topic, licenseContractCode);

        DraritixTrace.WriteLine(owner, executionOptions, $"Webhooks of table '{fullTableName}' {(enableWebhooks ? "enabled" : "disabled")}: {count:N0}, status '{status}'.");

        return status.IsSuccessState() ? count : 0;
    }

    // The column names longer than 26 characters that the repository's table specifications hold (the settings and data
    // container columns of DataCacheProvider.Model.cs, .DataModel.V14ToV16.cs, DataCacheProvider20.cs): EnsureColumnExists (.EnsureTableColumns.cs) lets them pass.
    private static readonly HashSet<string> ngz = new HashSet<string> { "lv_overall_view_name_prefix", "lv_overall_view_name_postfix" };

    // How long after its refresh finished a failed table partition version is purged (PurgeTablePartitions, .FactsTablePurges.cs); no
    // attribute carries it: the 600 seconds its comment gives.
    public int RefreshTimeoutSec { get; set; } = 600;

    /// <summary>
    /// Traces how many message groups a downloaded page held and how many remain once groups of the same scope are
    /// combined (DownloadDataReplicatorMessages, .DownloadReplicatorMessages.cs).
    /// </summary>
    private void WriteTimingSensitiveEvent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<DownloadGroupStatistics> groups, int combinedGroupCount)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Combined {groups?.Count ?? 0:N0} downloaded message groups into {combinedGroupCount:N0} groups.");
    }

    /// <summary>
    /// Counts one served request to change the seeding approach of a table (SetTableSeedingApproach, .TableSeedingApproach.cs) in
    /// <see cref="Statistics"/>, keyed by the seeding approach.
    /// </summary>
    private void CountMetaDataServedRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcUpdateStrategy seedingApproach)
    {
        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, $"count-metadata-served-request-{seedingApproach}".ToLowerInvariant());
    }

    // The full prefix of the facts tables: the environment prefix of the facts (else the one for all objects) and the application
    // prefix of the facts, as GetLocalIndexPrefix builds the repository's (IsPartitionedFactsTable, .FactsTablePurges.cs, tries it after the plain one).
    private string table_f_facts_table_prefix() => (EnvironmentPrefixFacts ?? EnvironmentPrefixAll) + ApplicationPrefixFacts;

    // The message codes Refresh (DataCacheProvider.Refresh.cs) names by constant: each code is its name.
    private static class Errors
    {
        public const string FENLADEX0339 = "fenladex0339";
        public const string FENLADEX0340 = "fenladex0340";
    }

    /// <summary>
    /// Refreshes one obsolete table partition for Refresh (DataCacheProvider.Refresh.cs) through RefreshTablePartition, with
    /// the row's IDs as RefreshTable (DataCacheProvider.RefreshTable.cs) passes them per group, on the alias of the active provider
    /// of its data container; then flushes the event log as FlushEvents does. Returns the outcome (0 no action, 1 updated,
    /// -1 failed: reported to the manager) and the strategy used (0 smart sampling, 1 trickle loading, 2 default, 3 a
    /// complete copy instead of trickle loading).
    /// </summary>
    private (int, int) RefreshObsoleteTablePartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, BusinessData.ObsoleteTablePartition obsoleteTablePartition, bool forceFlushEventLogs, bool purgeAncientEvents, DcUpdateStrategy forcedUpdateStrategy)
    {
        long countDefault = 0, countSmartSampling = 0, countTrickleLoading = 0;
        var usedCompleteCopy = false;
        var result = -1;
        try
        {
            var alias = Manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, obsoleteTablePartition.DataContainerName)?.DataContainerAlias;
            var updateStrategy = forcedUpdateStrategy != DcUpdateStrategy.Unspecified ? forcedUpdateStrategy : obsoleteTablePartition.UpdateStrategy;
            result = RefreshTablePartition(owner, executionOptions, Manager, obsoleteTablePartition.TablePartitionId, obsoleteTablePartition.DataContainerName, alias, obsoleteTablePartition.FullQualifiedTableName,
                                           obsoleteTablePartition.PartitionName, obsoleteTablePartition.LastIssuedVersion, updateStrategy, obsoleteTablePartition.DataContainerKey, obsoleteTablePartition.PartitionId, obsoleteTablePartition.TableEntityId, sqlExecutionStep,
                                           ref countDefault, ref countSmartSampling, ref countTrickleLoading, out _, out usedCompleteCopy) ? 1 : 0;
        }
        catch (Exception ex)
        {
            Manager.HandleUnexpectedException(owner, executionOptions, ex.GetUid(), ex);
        }
        finally
        {
            FlushEvents(owner, executionOptions, sqlExecutionStep, forceFlushEventLogs, purgeAncientEvents);
        }

        return (result, usedCompleteCopy ? 3 : countSmartSampling > 0 ? 0 : countTrickleLoading > 0 ? 1 : 2);
    }
}

/// <summary>
/// The scope a group of incoming data replicator messages is processed in: the provider, data container,
/// application partition and (sub-)object entity the messages concern. Two scopes are equal when all five
/// parts are equal.
/// </summary>
internal sealed record MessageScope<TProviderName, TDataContainerId, TApplicationPartition, TObjectEntity, TSubObjectEntity>(
    TProviderName ProviderName,
    TDataContainerId DataContainerID,
    TApplicationPartition ApplicationPartition,
    TObjectEntity ObjectEntity,
    TSubObjectEntity SubObjectEntity);

/// <summary>
/// One incoming message read from the cache repository for trickle loading: its ID, the object and
/// sub-object it concerns with their keys, and its change type ('D' for a delete).
/// </summary>
internal sealed class FieldValueRecord
{
    /// <summary>
    /// Message ID.
    /// </summary>
    [ObtaRelbaseColumnName("id")]
    public decimal Id { get; set; }

    /// <summary>
    /// Object entity the message concerns.
    /// </summary>
    [ObtaRelbaseColumnName("object_entity")]
    public string? ObjectEntity { get; set; }

    /// <summary>
    /// Key of the object.
    /// </summary>
    [ObtaRelbaseColumnName("object_key")]
    public string? ObjectKey { get; set; }

    /// <summary>
    /// Sub-object entity the message concerns.
    /// </summary>
    [ObtaRelbaseColumnName("subobject_entity")]
    public string? SubobjectEntity { get; set; }

    /// <summary>
    /// Key of the sub-object.
    /// </summary>
    [ObtaRelbaseColumnName("subobject_key")]
    public string? SubobjectKey { get; set; }

    /// <summary>
    /// Change type of the message, such as 'D' for a delete.
    /// </summary>
    [ObtaRelbaseColumnName("action")]
    public char ChangeType { get; set; }
}
