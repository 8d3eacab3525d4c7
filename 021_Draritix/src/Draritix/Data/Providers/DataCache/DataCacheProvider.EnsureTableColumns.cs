/*
 * Checks a table specification and has a backing SQL provider create the table, after adding a
 * primary key column when none is listed. It also adds column specifications to a table
 * specification. Both methods change the specification's Columns list in place, so columns added
 * to a specification before it is passed to EnsureTableExists are part of what the backing
 * provider receives.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Provider of data cache support operations.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Ensures the specified table exists in the database.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void EnsureTableExists(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingProvider, string nonStandardizedPartitionCode, TableSpecification tableSpecification, int preferredSqlDdlPerBatch = 10)
    {
        // The checks run in order: a missing specification or name fails before any trace is
        // written, and a missing provider fails after.
        if (tableSpecification == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch182", "Table missing.");
        }

        if (string.IsNullOrEmpty(tableSpecification.Name))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch183", "Table name missing.");
        }

        // The start time is taken here, so the slow-check warning measures the trace write, the
        // key lookup and the provider call.
        var ensureTableExistsDuration = DateTime.UtcNow;

        DraritixTrace.WriteLine(owner, executionOptions, $"Ensure that table '{tableSpecification.Name}' exists in the backing database.", "itgendci075");

        if (backingProvider == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch001", "Can not check repository data model. There is no active connection.");
        }

        // The key column is found by exact, case-sensitive name match on PrimaryKeyFieldName.
        var idColumnSpecification = tableSpecification.Columns.Where(v => v.Name == tableSpecification.PrimaryKeyFieldName).FirstOrDefault();
        if (idColumnSpecification == null)
        {
            idColumnSpecification = new ColumnSpecification(owner, executionOptions, tableSpecification.PrimaryKeyFieldName, "decimal", null, null, 15, 0, false, null, null, null, null, null, null);
            // Adding to the caller's specification means later calls with the same specification
            // find this column and add no duplicate.
            tableSpecification.Columns.Add(idColumnSpecification);
        }

        var result = backingProvider.EnsureTableExists(owner, executionOptions, sqlExecutionStep, nonStandardizedPartitionCode, tableSpecification, preferredSqlDdlPerBatch);
        // Any non-success status from the provider becomes an exception that includes the status
        // text.
        if (!result.IsSuccessState())
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch326", $"Could not create table '{tableSpecification.Name}' due to status '{result}'.");
        }

        var durationMs = (DateTime.UtcNow - ensureTableExistsDuration).TotalMilliseconds;
        // For example, a check taking 750 ms writes this warning, while one taking 500 ms does
        // not.
        if (durationMs > 500)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Warning, validation of table '{tableSpecification.Name}' took {durationMs:N0} ms, which is quite long.", "itgendci076");
        }
    }

    private void EnsureColumnExists(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider, TableSpecification table, string columnName, string dotnetDataType, int? size, short? precision, short? scale, bool notNull, string defaultValue, string minimumValue, string maximumValue, string deniedValues = null, string domainCode = null, string description = null)
    {
        if (string.IsNullOrEmpty(columnName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch501", "Missing column name.");
        }

        // Names longer than 26 characters are rejected unless ngz contains them.
        if (columnName.Length > 26 && !ngz.Contains(columnName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch502", $"Column name '{columnName}' exceeds maximum length of {26:N0} characters.");
        }

        // The column is stored under the identifier returned by the provider, not under the name
        // passed in.
        var columnNameNonStandardized = provider.GetStandardizedIdentifier(owner, executionOptions, columnName, true);
        var columnDescription = (string?)null;

        // The column is only added to the in-memory specification here; no SQL is run and existing
        // entries are not checked for duplicates.
        table.Columns.Add(new ColumnSpecification(owner, executionOptions, columnNameNonStandardized, dotnetDataType, columnDescription, size, precision, scale, notNull, defaultValue, minimumValue, maximumValue, deniedValues, domainCode, description));
    }


}
