using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.SqlServer;

/// <summary>
/// The names of the catalog views that the metadata registration of the SQL Server provider reads, and its size and table lookups.
/// </summary>
public partial class SqlServerProvider
{
    /// <summary>
    /// Whether the registered metadata gets the enforced primary and unique keys of the catalog as constraints.
    /// </summary>
    public bool GeneratePrimaryKeyAndUniqueKeyConstraints { get; set; } = true;

    /// <summary>
    /// The schema of the catalog views (sys.tables, sys.indexes, ...).
    /// </summary>
    private static string GetEscapedSchemaIdentifierSpecification(GlobalState owner, ExecutionOptions executionOptions) => "sys";

    /// <summary>
    /// The schema of the standard views that list the tables of a database.
    /// </summary>
    private static string GetTableIdentifier(GlobalState owner, ExecutionOptions executionOptions, string partitionCode) => "information_schema";

    /// <summary>
    /// The name of a standard view of a database; the same in every database.
    /// </summary>
    private static string GetTenantedObjectName(GlobalState owner, ExecutionOptions executionOptions, string partitionCode, string name) => name;

    /// <summary>
    /// The name of a catalog view.
    /// </summary>
    private static string GetRegularObjectName(GlobalState owner, ExecutionOptions executionOptions, string name) => name;

    /// <summary>
    /// Whether the registered metadata gets primary and unique key constraints.
    /// </summary>
    private bool GetPrimaryKeyAndUniqueKeyConstraintGenerationIndicator(GlobalState owner, ExecutionOptions executionOptions) => GeneratePrimaryKeyAndUniqueKeyConstraints;

    /// <summary>
    /// The allocated bytes per table (schema, table) of a database, from its partitions and their allocation units; null when the
    /// catalog can't be read.
    /// </summary>
    private Dictionary<(string schemaName, string tableName), long>? GetAllocatedSizes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, string partitionCode, string schemasSpecification, string tablesSpecification, string partitionsSpecification)
    {
        string allocationUnitsSpecification = partitionsSpecification.Substring(0, partitionsSpecification.Length - "partitions".Length) + GetRegularObjectName(owner, executionOptions, "allocation_units");

        try
        {
            ResultSet resultSet = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection,
                $@"select /* itgenspr194 */ sma.name table_schema
,      st.name table_name
,      cast(sum(au.total_pages) as bigint) * 8192 allocated_bytes
from   {tablesSpecification} st
join   {schemasSpecification} sma
on     sma.schema_id    = st.schema_id
join   {partitionsSpecification} pn
on     pn.object_id     = st.object_id
join   {allocationUnitsSpecification} au
on     au.container_id  = pn.partition_id
group
by     sma.name
,      st.name", null, partitionsSpecification);

            var result = new Dictionary<(string schemaName, string tableName), long>();

            foreach (ISparseArray row in resultSet.Data)
            {
                result[(DataBasicUtility.ConvertToString(owner, executionOptions, row[0])!, DataBasicUtility.ConvertToString(owner, executionOptions, row[1])!)] = Convert.ToInt64(row[2] ?? 0L);
            }

            return result;
        }
        catch (Exception ex)
        {
            // Without the right to read the allocation units the tables register without a size.
            DraritixTrace.WriteLine(owner, executionOptions, $"Allocated sizes of database '{partitionCode}' not available: {ex.Message}", "itgenspr195", LoggingLevel.Debug);

            return null;
        }
    }

    /// <summary>
    /// The user tables (schema, table) of a database; null when the catalog can't be read.
    /// </summary>
    private HashSet<(string tableSchema, string tableName)>? GetUserTableNames(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, string partitionCode, string catalogSpecification, string schemaSpecification)
    {
        string tablesSpecification = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "tables")}";
        string schemasSpecification = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "schemas")}";

        try
        {
            ResultSet resultSet = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection,
                $@"select /* itgenspr196 */ sma.name table_schema
,      st.name table_name
from   {tablesSpecification} st
join   {schemasSpecification} sma
on     sma.schema_id   = st.schema_id
where  st.is_ms_shipped = 0", null, tablesSpecification);

            var result = new HashSet<(string tableSchema, string tableName)>();

            foreach (ISparseArray row in resultSet.Data)
            {
                result.Add((DataBasicUtility.ConvertToString(owner, executionOptions, row[0])!, DataBasicUtility.ConvertToString(owner, executionOptions, row[1])!));
            }

            return result;
        }
        catch (Exception ex)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"User tables of database '{partitionCode}' not available: {ex.Message}", "itgenspr197", LoggingLevel.Debug);

            return null;
        }
    }
}
