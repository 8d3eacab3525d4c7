// Members of the data cache provider that its open, refresh and maintenance steps use and no fragment declares, written
// from their callers; and two values that the first commit does not hold (ngj, _draritixThumbprintFingerPrint).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{
    // The message codes of a refresh's closing log entry by change code (the six flags of RefreshTablePartition, 0-63),
    // as the other version of the refresh (DataCacheProvider.4.cs) picks them from agix. The table is not in the first
    // commit and is left empty: every change code gives no code of its own, and the closing entry takes the generic
    // success or failure code (itgendch474/itgendch475).
    private static readonly string?[] ngj = new string?[64];

    // The key material that the disk cache's file key is derived from together with the data container's and the
    // partition's names. It is not in the first commit (as LicenseUtility's fixed key and IV, zeroed there) and is left
    // empty: the key is derived from the names alone.
    private static readonly string _draritixThumbprintFingerPrint = string.Empty;

    // The meaning of each table partition version state, beside its label (agea): what SetTablePartitionVersionState
    // (DataCacheProvider.PartitionVersionState.cs) does on each transition and which versions the fetch serves.
    private static readonly Dictionary<char, string> ageb = new Dictionary<char, string>
    {
        { 'I', "The version is registered; its facts are not loaded yet." },
        { 'P', "The facts table of the version is created." },
        { 'S', "The version is seeded from the rows of the previous version." },
        { 'L', "The rows of the source are being loaded into the version." },
        { 'V', "The logical views over the version are being created; its obsoletion and drop dates are set." },
        { 'R', "The version is ready: it is the active version and its facts serve the queries." },
        { 'O', "A newer version replaced the version; its facts wait until they become droppable." },
        { 'D', "The facts of the version are dropped." },
        { 'E', "Loading the version failed." }
    };

    // The rows of the dc_tpn_states table (BuildEntryRows, DataCacheProvider.StatisticsRows.cs): per state its code, label and meaning.
    private static IEnumerable<(string, string, string)> TupleEntries
        => agea.Select(state => (state.Key.ToString(), state.Value, ageb[state.Key]));

    // The sessions table of the repository, by the repository's prefix as the other repository tables are named
    // (LoadSessions, DataCacheProvider.SessionsAndExports.cs).
    private string MD_DATA_CACHE_SESSIONS_TABLE => GetLocalIndexPrefix() + "sessions";

    // The sixth modification column of the repository tables, beside date_modified, modified_by, modified_at,
    // session_modified and transaction_modified: event_modified, which the V25 specifications add to every repository
    // table (DataCacheProvider.DataModel.V24ToV26.cs). The handover to a ready version (DataCacheProvider.PartitionVersionState.cs) writes the user it
    // runs as there.
    private string LAST_PRECEDING_READY_SESSION_COLUMN_NAME(GlobalState owner, ExecutionOptions executionOptions) => "event_modified";

    // The lowest SQL engine version whose data model this provider opens (EnsureDataModel, DataCacheProvider.EnsureDataModel.cs): no
    // file names a lower bound, so every recorded engine version is accepted.
    private Version? DataModelVersionMinimum => new Version(0, 0, 0);

    /// <summary>
    /// The repository write of EnsureColumnsAndAddDecimalParameter (DataCacheProvider.PartitionViewUpdate.cs): the audit values, and the
    /// decimal given as the row's key ("id", decimal: the only decimal that the repository writes pass on).
    /// </summary>
    private void AddInsertionParameterss(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider, ParameterList parameters, bool update, decimal? id)
    {
        AddInsertionParameterss(owner, executionOptions, sqlExecutionStep, provider, parameters, update);
        parameters.Add(owner, executionOptions, CC_METADATA_PRIMARY_KEY_FIELD_NAME, "decimal", id);
    }

    // The day from which the overdue warnings of the repository load (DataCacheProvider.LoadDefinitions.cs) are counted; reset at
    // every load.
    private DateTime? warningsResetDateUtc;

    /// <summary>
    /// Resets the warning state of the repository load to the day given (UTC).
    /// </summary>
    private void ResetWarning(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DateTime dateUtc)
    {
        warningsResetDateUtc = dateUtc;
    }

    /// <summary>
    /// The consistency check at system level, after the checks of each data container, partition, table, table
    /// partition and version: every data container stands in the map under its own name, and no two containers share
    /// an ID. An inconsistency throws, as the checks of the elements do; the queue of events stays empty.
    /// </summary>
    private ConcurrentQueue<DcEventLog> CheckConsistency(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        ConcurrentQueue<DcEventLog> result = [];
        HashSet<decimal> ids = [];

        foreach (KeyValuePair<string, DcDataContainer> entry in dataContainers)
        {
            if (!string.Equals(entry.Key, entry.Value.Name, StringComparison.OrdinalIgnoreCase) || !ids.Add(entry.Value.Id))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch150", $"The data container '{entry.Value.Label}' is registered under '{entry.Key}' or shares its ID with another data container.");
            }
        }

        return result;
    }

    /// <summary>
    /// Forgets the row counts that the field cache holds for the facts table of a version that becomes visible in
    /// memory (MaintainTablePartitionVersion, DataCacheProvider.Maintenance.cs): its row-count figures are read from
    /// the repository row and counted anew on its next load.
    /// </summary>
    private void ClearCountsCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion tablePartitionVersion)
    {
        string? factsTableName = tablePartitionVersion.GetTablePartition()?.Table?.FactsTableName;

        if (!string.IsNullOrEmpty(factsTableName))
        {
            RemoveTableFromCache(owner, executionOptions, sqlExecutionStep, factsTableName);
        }
    }

    /// <summary>
    /// Records on the table partition that a version after the last one given is created (the refresh,
    /// DataCacheProvider_MaintainSchema.cs; SetTablePartitionVersionCreationStartedAt in the other version of the
    /// refresh, DataCacheProvider.4.cs, with the same arguments): the last issued version becomes at least the next one.
    /// Every caller passes persist false, so the repository row is written by the version's own steps.
    /// </summary>
    private void SetPartitionInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartition tablePartition, decimal? versionLast, bool persist, int timeoutSeconds)
    {
        decimal next = (versionLast ?? 0) + 1;

        if (tablePartition.VersionLastIssued == null || tablePartition.VersionLastIssued < next)
        {
            tablePartition.VersionLastIssued = next;
        }
    }

    /// <summary>
    /// Drops the tables of the data model from the backing database (EnsureDataModel, when a table specification
    /// changed so that the model must be built anew); errors are ignored when asked.
    /// </summary>
    private void DropDataModel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool ignoreErrors)
    {
        AnsiSqlProviderBase backingDatabaseProvider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

        foreach (string tableName in new[]
                 {
                     GetTablePartitionVersionsTableName(), GetTablePartitionsTableName(), GetTablesTableName(), GetPartitionsTableName(),
                     GetDataContainersTableName(), GetEventLogTableName(), GetIncomingMessagesTableName(), GetMyIncomingMessagesTableName(),
                     GetIncomingMessageStatisticsTableName(), MD_DATA_CACHE_SESSIONS_TABLE, GetSettingsTableName(), GetVersionsTableName()
                 })
        {
            try
            {
                backingDatabaseProvider.DropTable(owner, executionOptions, sqlExecutionStep, Name, null, null, RepositoryName, tableName);
                RemoveTableFromCache(owner, executionOptions, sqlExecutionStep, tableName);
            }
            catch (Exception) when (ignoreErrors)
            {
            }
        }

        DataModelVersionInstalled = 0;
    }

    /// <summary>
    /// Takes a data model version back from what is installed, so that the next open installs it again.
    /// </summary>
    private void RemoveDataModelVersion(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int dataModelVersion, bool ignoreErrors)
    {
        if (DataModelVersionInstalled >= dataModelVersion)
        {
            DataModelVersionInstalled = dataModelVersion - 1;
        }
    }
}

/// <summary>
/// The view scripts of the repository (views.sql), which EnsureViewsInstalled (DataCacheProvider.ViewsInstall.cs) runs by their
/// installation groups. The scripts are not in the first commit: there is no view statement to install.
/// </summary>
internal static class DataCacheScripts
{
    public static string ReadAllViewCreateStatements() => string.Empty;
}
