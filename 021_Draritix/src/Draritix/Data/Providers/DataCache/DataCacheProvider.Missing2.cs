// Members of the data cache provider that the fragments numbered 30 and up use and no fragment declares,
// written from their callers (the members that DataCacheProvider.Missing.cs does not hold).
using System;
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

    // The value behind GetPooledSlotLimit (DataCacheProvider.54.cs), which DataCacheProvider.39.cs reads.
    private int? pooledSlotLimit;

    // The values behind the plain setting accessors of DataCacheProvider.54.cs, each of the type its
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

    // The values behind the plain setting accessors of DataCacheProvider.53.cs.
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

    // The UTC day up to which PurgeObsoletePartitionVersions (DataCacheProvider.33.cs) last purged;
    // it purges once each UTC day.
    private DateTime lastPurgeDateUtc;

    // Monitors the fragments take under these names only: the table and the table partition versions
    // (nested inside containerLock in 33.2.cs; 30.cs guards TablePartitionVersions with the latter).
    private readonly object tableLock = new object();
    private readonly object tablePartitionVersionLock = new object();

    // The audit and code columns of the repository tables, by the names the repository rows carry
    // (DcTablePartitionVersion's date_created, created_by, created_at, date_modified, modified_by,
    // modified_at) and their readers in 44.cs (date_created_columnIndex, session_created_columnIndex, ...).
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

    /// <summary>
    /// Sets the name of the backing database provider (the BackingProvider setting), as
    /// SetBackingProviderName (DataCacheProvider.54.cs) hands it on.
    /// </summary>
    private void SetBackingDatabaseDataProviderName(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        BackingProvider = value;
    }
}
