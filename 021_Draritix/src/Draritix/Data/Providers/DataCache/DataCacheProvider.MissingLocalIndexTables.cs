// Members of the data cache provider that its local index tables, settings and later fragments use and no fragment declares,
// written from their callers (the members that DataCacheProvider.Missing.cs does not hold).
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{
    // The names of the repository tables: the repository prefix (see GetLocalIndexPrefix) and the table, as
    // the repository views "dc_%_r" (RepositoryAction.DropRepositoryViewsCategory) and the entities of
    // RegisterDataContainerMetadata name them.
    private string GetDataContainersTableName() => GetLocalIndexPrefix() + "data_containers";
    private string GetPartitionsTableName() => GetLocalIndexPrefix() + "partitions";
    private string GetTablesTableName() => GetLocalIndexPrefix() + "tables";
    private string GetTablePartitionsTableName() => GetLocalIndexPrefix() + "table_partitions";
    private string GetTablePartitionVersionsTableName() => GetLocalIndexPrefix() + "table_partition_versions";
    private string GetEventLogTableName() => GetLocalIndexPrefix() + "event_log";
    private string GetIncomingMessagesTableName() => GetLocalIndexPrefix() + "incoming_messages";
    private string GetMyIncomingMessagesTableName() => GetLocalIndexPrefix() + "my_incoming_messages";
    private string GetIncomingMessageStatisticsTableName() => GetLocalIndexPrefix() + "ime_statistics";

    // The value behind GetPooledSlotLimit (DataCacheProvider.SettingAccessors.cs), which DataCacheProvider.DropPartitionVersions.cs reads.
    private int? pooledSlotLimit;

    // The values behind the plain setting accessors of DataCacheProvider.SettingAccessors.cs, each of the type its
    // accessor pair reads and writes.
    private int? numberSettingA;
    private string? providerLabel;
    private int primaryRetryCount;
    private int secondaryRetryCount;
    private int tertiaryRetryCount;
    private int? idleSlotLimit;
    private decimal fractionalLimit;
    private int waitMilliseconds;
    private int? optionalCountA;
    private int? optionalCountB;
    private int? optionalCountC;
    private int ordinalA;
    private int ordinalB;
    private int ordinalC;
    private int ordinalD;
    private int ordinalE;
    private int ordinalF;
    private int ordinalG;
    private int ordinalH;
    private int ordinalI;
    private int ordinalJ;
    private int ordinalK;
    private int ordinalL;
    private string? labelText;
    private bool UseOdsDefault { get; set; }
    private bool flagA;
    private bool flagB;
    private bool flagC;
    private bool flagD;
    private bool flagE;
    private bool flagF;
    private bool flagG;

    // The values behind the plain setting accessors of DataCacheProvider.DataModel.V7ToV9.cs.
    private string? textSettingA;
    private string? textSettingB;
    private string? textSettingC;
    private string? textSettingD;
    private string? textSettingE;
    private string? textSettingF;
    private string? textSettingG;
    private string? textSettingH;
    private bool flagSettingA;
    private int numberSettingB;
    private int numberSettingC;
    private int? numberSettingE;

    // The UTC day up to which PurgeObsoletePartitionVersions (DataCacheProvider.ObsoleteVersionPurge.cs) last purged;
    // it purges once each UTC day.
    private DateTime lastPurgeDateUtc;

    // Monitors the fragments take under these names only: the table and the table partition versions
    // (nested inside containerLock in .FactsOnePartition.cs; .PartitionVersionState.cs guards TablePartitionVersions with the latter).
    private readonly object tableLock = new object();
    private readonly object tablePartitionVersionLock = new object();

    // The audit and code columns of the repository tables, by the names the repository rows carry
    // (DcTablePartitionVersion's date_created, created_by, created_at, date_modified, modified_by,
    // modified_at) and their readers in .SessionsAndExports.cs (date_created_columnIndex, session_created_columnIndex, ...).
    private string GetCodeColumnName(GlobalState owner, ExecutionOptions executionOptions) => "code";
    private string GetDateCreatedColumnName(GlobalState owner, ExecutionOptions executionOptions) => "date_created";
    private string GetCreatedByColumnName(GlobalState owner, ExecutionOptions executionOptions) => "created_by";
    private string GetCreatedAtColumnName(GlobalState owner, ExecutionOptions executionOptions) => "created_at";
    private string GetSessionCreatedColumnName(GlobalState owner, ExecutionOptions executionOptions) => "session_created";
    private string GetTransactionCreatedColumnName(GlobalState owner, ExecutionOptions executionOptions) => "transaction_created";
    private string GetDateModifiedColumnName(GlobalState owner, ExecutionOptions executionOptions) => "date_modified";
    private string GetModifiedByColumnName(GlobalState owner, ExecutionOptions executionOptions) => "modified_by";
    private string GetModifiedAtColumnName(GlobalState owner, ExecutionOptions executionOptions) => "modified_at";
    private string GetSessionModifiedColumnName(GlobalState owner, ExecutionOptions executionOptions) => "session_modified";
    private string GetTransactionModifiedColumnName(GlobalState owner, ExecutionOptions executionOptions) => "transaction_modified";
    private string GetOrigSystemGroupColumnName(GlobalState owner, ExecutionOptions executionOptions) => "orig_system_group";
    private string GetOrigSystemReferenceColumnName(GlobalState owner, ExecutionOptions executionOptions) => "orig_system_reference";

    // The column names of the backing tables by table name: GetFieldsInTable (DataCacheProvider.PartitionVersionObsoletion.cs) fills it and
    // RemoveTableFromCache (DataCacheProvider.SampleAndRemoval.cs) drops a table from it; cacheLock2 guards the writes.
    private readonly Dictionary<string, HashSet<string>> fieldNamesByTable = new Dictionary<string, HashSet<string>>();
    private readonly object cacheLock2 = new object();

    // The internal tables FetchInternal (DataCacheProvider.MessageCountsAndRows.cs) serves: the tables its switch has a loader for.
    private static readonly HashSet<string> agks = new HashSet<string>
    {
        "dc_data_containers", "dc_incoming_messages", "dc_ime_statistics", "dc_my_incoming_messages", "dc_partitions",
        "dc_event_log", "dc_settings", "dc_repository_contents", "dc_tables", "dc_sessions",
        "dc_table_partition_versions", "dc_table_partitions", "dc_warnings", "dc_warning_statistics",
        "dc_fact_size_statistics", "dc_physical_statistics", "dc_versions", "dc_tpn_states"
    };

    // The characters GenerateRandomText (DataCacheProvider.MessageCountsAndRows.cs) may produce: lower-case letters and digits.
    private static readonly HashSet<char> allowedTextCharacters = new HashSet<char>("abcdefghijklmnopqrstuvwxyz0123456789");

    /// <summary>
    /// Running statistics of the facts deletes, beside FactsTablesEnsuredDurationMs (DataCacheProvider.LoadPartitionResultSet.cs):
    /// rows, batches and milliseconds of the database deletes (DataCacheProvider.BatchFactsDelete.cs) and the number of
    /// cache files deleted (DataCacheProvider.FactsOnDisk.cs).
    /// </summary>
    public long FactRowsDeleteRowsCount { get; private set; }
    public int FactRowsDeleteBatchesCount { get; private set; }
    public double FactRowsDeleteDatabaseDurationMs { get; private set; }
    public double FactRowsDeleteLockDurationMs { get; private set; }
    public double FactRowsDeleteTotalDurationMs { get; private set; }
    public int FactsDeleteCacheFilesCount { get; private set; }

    /// <summary>
    /// The key column of a repository table ("id", decimal), as the fragments filter their rows on it.
    /// </summary>
    private DatabaseColumn CreateIdColumn(GlobalState owner, ExecutionOptions executionOptions) => new DatabaseColumn(owner, executionOptions, CC_METADATA_PRIMARY_KEY_FIELD_NAME, "decimal");

    /// <summary>
    /// Sets the name of the backing database provider (the BackingProvider setting), as
    /// SetBackingProviderName (DataCacheProvider.SettingAccessors.cs) hands it on.
    /// </summary>
    private void SetBackingDatabaseDataProviderName(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        BackingProvider = value;
    }

    /// <summary>
    /// Appends the audit values of a repository row write to its parameters, for the columns EnsureMetadataColumns
    /// (DataCacheProvider.PartitionViewUpdate.cs) adds: the modification's date, user, host and session on every write, and for an insert
    /// (update false) the creation's as well, whose transaction is the code the string form put in the modification's
    /// transaction column. The user is the database user the backing provider logs on as (the columns' default) and the
    /// host this machine, the values DataCacheProvider.FactsOnePartition.cs compares modified_by/modified_at with.
    /// </summary>
    private void AddInsertionParameterss(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider, ParameterList parameters, bool update)
    {
        DateTime now = DateTime.UtcNow;
        string? user = TryGetSqlUser(owner, executionOptions, sqlExecutionStep)?.Truncate(60, "...");
        string? host = TryGetHostName(owner, executionOptions, sqlExecutionStep)?.Truncate(60, "...");
        string? session = ((IBasicProviderManager)Manager).SessionId?.Truncate(240, "...");

        if (!update)
        {
            string transaction = parameters.FirstOrDefault(x => x.Name == GetTransactionModifiedColumnName(owner, executionOptions))?.Value as string ?? "-";
            // A row written outside a transaction gets the same mark in both transaction columns (not null in the model).
            if (!parameters.Any(x => x.Name == GetTransactionModifiedColumnName(owner, executionOptions)))
            {
                parameters.Add(owner, executionOptions, GetTransactionModifiedColumnName(owner, executionOptions), "string", transaction);
            }
            parameters.Add(owner, executionOptions, GetDateCreatedColumnName(owner, executionOptions), "datetime", now);
            parameters.Add(owner, executionOptions, GetCreatedByColumnName(owner, executionOptions), "string", user);
            parameters.Add(owner, executionOptions, GetCreatedAtColumnName(owner, executionOptions), "string", host);
            parameters.Add(owner, executionOptions, GetSessionCreatedColumnName(owner, executionOptions), "string", session);
            parameters.Add(owner, executionOptions, GetTransactionCreatedColumnName(owner, executionOptions), "string", transaction);
        }

        parameters.Add(owner, executionOptions, GetDateModifiedColumnName(owner, executionOptions), "datetime", now);
        parameters.Add(owner, executionOptions, GetModifiedByColumnName(owner, executionOptions), "string", user);
        parameters.Add(owner, executionOptions, GetModifiedAtColumnName(owner, executionOptions), "string", host);
        parameters.Add(owner, executionOptions, GetSessionModifiedColumnName(owner, executionOptions), "string", session);
    }

    /// <summary>
    /// The database user the backing database provider logs on as; null when no backing database is open.
    /// </summary>
    private string? TryGetSqlUser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => BackingDatabaseProvider?.GetUserLogOnCode(owner, executionOptions);

    /// <summary>
    /// The user this process runs as, with its domain; null when it cannot be read.
    /// </summary>
    private string? TryGetUserName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);

    /// <summary>
    /// The full name of this machine (the client host of the backing database); null when it cannot be read.
    /// </summary>
    private string? TryGetHostName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => DeviceInfoUtility.GetMachineNameFullWhenAccessible(owner, executionOptions);

    // The labels of the table partition version states (GetStateLabel, DataCacheProvider.CacheEntries.cs), named as
    // SetTablePartitionVersionState (DataCacheProvider.PartitionVersionState.cs) counts its transitions (count-tpn-to-...).
    private static readonly Dictionary<char, string> agea = new Dictionary<char, string>
    {
        { 'I', "Initializing" }, { 'P', "Prepared" }, { 'S', "Seeding" }, { 'L', "Loading" },
        { 'V', "View creation" }, { 'R', "Ready" }, { 'O', "Obsoleted" }, { 'D', "Dropped" }, { 'E', "Failed" }
    };

    // The labels of the seeding approach codes (GetSeedingApproachLabel, DataCacheProvider.CacheEntries.cs), as DcTablePartition
    // describes them: 'C' copy, 'T' trickle loading, 'S' smart sampling.
    private static readonly Dictionary<char, string> seedingApproachNames = new Dictionary<char, string>
    {
        { 'C', "Copy" }, { 'T', "Trickle loading" }, { 'S', "Smart sampling" }
    };

    // The setters of DataCacheProvider.SettingAccessors.cs that hand their value on to an Apply/Set method: they store it.
    private void ApplyProviderLabel(GlobalState owner, ExecutionOptions executionOptions, string value) => providerLabel = value;
    private void ApplyOrdinalI(GlobalState owner, ExecutionOptions executionOptions, int value) => ordinalI = value;
    private void ApplyFlagB(GlobalState owner, ExecutionOptions executionOptions, bool value) => flagB = value;
    private void ApplyFlagC(GlobalState owner, ExecutionOptions executionOptions, bool value) => flagC = value;
    private int? GetConnectionPoolSize(GlobalState owner, ExecutionOptions executionOptions) => connectionPoolSize;
    private int? cacheSlotLimit;
    private int? GetCacheSlotLimitValue(GlobalState owner, ExecutionOptions executionOptions) => cacheSlotLimit;
    private void SetCacheSlotLimitValue(GlobalState owner, ExecutionOptions executionOptions, int? value) => cacheSlotLimit = value;

    // The counters of MaintainTablePartitionVersionFacts (DataCacheProvider.PartitionVersionFacts.cs): fetches that skipped the cache for
    // parameters with non-default values (nhh) and fetches that went on to the cache (nhi).
    private long nhh;
    private long nhi;

    // The state of CollectGarbage (DataCacheProvider.PartitionVersionFacts.cs): its lock (nhn), the calls since the last forced collection
    // (nhm), the moment of the last forced collection (nhl, UTC) and the number of calls (nhk).
    private readonly object nhn = new object();
    private int nhm;
    private DateTime? nhl;
    private long nhk;

    // The settings of CollectGarbage, which no provider attribute carries: a forced collection runs at most once per
    // minimum interval, when the physical memory load is above the trigger or every interval of partitions (10, as its
    // comment counts them).
    private int GarbageCollectorMinimumIntervalSec() => 60;
    private int GarbageCollectMemoryLoadTriggerPercentage() => 80;
    private int GarbageCollectIntervalPartitions() => 10;
}
