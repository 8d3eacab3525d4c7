// Members and types of the data cache provider that its fragments use and no fragment declares, written from
// their callers.
using System;
using System.Collections.Generic;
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
    private string? BackingDatabaseConnectionStringAnonymized { get; set; }
    internal int DataModelVersionInstalled { get; private set; }
    private string? SqlEngineVersionLastUsed { get; set; }
    private bool AllowAutoUpgrade { get; set; }
    private bool AutoUpgradeOnce { get; set; }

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
    // Monitors the fragments take under these names only (their nesting order is in 34.cs and 35.cs).
    private readonly object databaseLock = new object();
    private readonly object containerLock = new object();
    private readonly object partitionLock = new object();
    private readonly object agjs = new object();

    // The finger prints DetermineFingerPrint worked out, by cache key (36.cs); locked on itself.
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
    private string ProviderName => Name;

    /// <summary>
    /// When the forwarded incoming messages are purged next (UTC); null until the first purge.
    /// </summary>
    private DateTime? agiz;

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
