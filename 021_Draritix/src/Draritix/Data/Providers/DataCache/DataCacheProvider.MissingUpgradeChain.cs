// Members of the data cache provider that its data model and upgrade chain use and no fragment declares, written from their callers.
using System;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{
    // The settings and versions tables of the repository: the repository prefix and the table, as the
    // table specifications name them ('dc_settings', 'dc_versions' in DataCacheProvider20.cs).
    private string GetSettingsTableName() => GetLocalIndexPrefix() + "settings";
    private string GetVersionsTableName() => GetLocalIndexPrefix() + "versions";

    // The data-model version tag of the V23 specifications (DataCacheProvider.Schema.cs), in the form of
    // the tags of DataCacheProvider.Missing.cs (bO "V020", bo "V021", bq "V025").
    private const string bp = "V023";

    // The V2 specifications of the partitions, tables, versions and settings tables (EnsureDataModelV2; the V3-V5
    // specifications of DataCacheProvider.DataModel.V4ToV5.cs build on them). V2 changes the partitions, tables and versions tables
    // in nothing: each is its V1 specification (DataCacheProvider.DataModel.V1.cs), since every column that the code reads from
    // them is declared by V1 or by a later version that adds it (the V3 indexes ptn_dcr_fk/tbe_dcr_fk, V13's sec_*, ...).
    private TableSpecification GetDcPartitionsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
        => InitializeTableLane(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

    private TableSpecification GetDcTablesTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
        => InitializeTablePartitionLaneV1(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

    private TableSpecification GetDcVersionsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
        => InitializeTableVersionV1(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

    // The settings table: V2 adds the token and the view naming columns (all tagged V002) to its V1 specification, as
    // ParameterizedTableSpecificationV20 (DataCacheProvider20.cs) builds it; LoadDefinitionsFromDatabaseIntoMemory reads them.
    private TableSpecification GetDcSettingsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
        => ParameterizedTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

    // The my incoming messages table has no V1 specification; the only one that builds it from nothing is
    // CreateWebhookInboxTable (DataCacheProvider.DataModel.V6.cs, mie), the start of its later chain (BuildErrorTable).
    private TableSpecification GetDcMyIncomingMessagesTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
        => CreateWebhookInboxTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

    /// <summary>
    /// Step of the V19 upgrade (ActualUpgradeV19): the table given gets the binary column given when the backing
    /// database holds the table and the table lacks the column. A table that the backing database does not hold
    /// needs no step. Returns whether the step succeeded, so that the caller's chain goes on.
    /// </summary>
    private bool EnsureAddColumnByteaTableV19(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, string tableName, string columnName, SqlExecutionStep sqlExecutionStep)
    {
        var columnNamesInTable = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, tableName, false);

        if (columnNamesInTable == null || columnNamesInTable.Contains(backingDatabaseProvider.GetStandardizedIdentifier(owner, executionOptions, columnName, true)))
        {
            return true;
        }

        ActionResultStatus status = backingDatabaseProvider.EnsureColumnExists(owner, executionOptions, null, null, tableName, new ColumnSpecification(owner, executionOptions, columnName, "byte[]", null, null, null, null, true, null, null, null, null, null, null), sqlExecutionStep);

        RemoveTableFromCache(owner, executionOptions, sqlExecutionStep, tableName);

        return status.IsSuccessState();
    }

    /// <summary>
    /// Declares a column of a table specification anew with another data type: the column that an earlier
    /// version declared is replaced by the one given (the V22/V23 specifications retype a column so).
    /// </summary>
    private void EnsureDcTableDataTypeChange(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider, TableSpecification table, string columnName, string dotnetDataType, int? size, short? precision, short? scale, bool notNull, string defaultValue, string minimumValue, string maximumValue, string deniedValues, string domainCode, string description)
    {
        var standardizedName = provider.GetStandardizedIdentifier(owner, executionOptions, columnName, true);
        table.Columns.RemoveAll(c => string.Equals(c.Name, standardizedName, StringComparison.OrdinalIgnoreCase));
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, table, columnName, dotnetDataType, size, precision, scale, notNull, defaultValue, minimumValue, maximumValue, deniedValues, domainCode, description);
    }

    /// <summary>
    /// Adds the value of one column to the parameters of a repository write, under the name and the data
    /// type that the column's definition gives (EnsureDataModelV1 seeds the settings and versions rows so).
    /// </summary>
    private void SetColumnValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParameterList parameters, DatabaseColumnDefinitionCollection columns, string columnName, object value)
    {
        var column = columns.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, columnName, false);
        parameters.Add(owner, executionOptions, column.Name, column.DotnetDataType, value);
    }

    /// <summary>
    /// A failure that a later attempt may not repeat; EnsureDataModelV1 traces it and goes on, unless it
    /// was the last attempt.
    /// </summary>
    private sealed class RetriableException(string message, bool lastAttempt) : Exception(message)
    {
        public bool LastAttempt { get; } = lastAttempt;
    }
}
