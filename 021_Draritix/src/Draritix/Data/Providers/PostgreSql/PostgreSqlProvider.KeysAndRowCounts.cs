/*
 * Reads unique keys, foreign keys and estimated row counts of the data container from the
 * PostgreSQL system catalogs. Each method runs one catalog query through RetrieveSimpleResultSet
 * and turns the rows into a dictionary keyed by schema and table name. Each method then writes a
 * debug trace with the counts. If anything other than cancellation fails, the method logs a
 * warning and returns null, so the caller carries on without that information. ReadForeignKeys
 * receives the unique keys per table as an argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.PostgreSql;

/// <summary>
/// Provides a Postgre SQL provider.
/// </summary>
public partial class PostgreSqlProvider : AnsiSqlProviderBase
{
    /// <summary>
    /// Retrieves the unique keys.
    /// </summary>
    /// <param name="globalState">       Connection to Draritix Data Hub, e.g. for meta data.</param>
    /// <param name="executionOptions">  Switches for the processing, e.g. with respect to logging.</param>
    /// <param name="sqlExecutionStep">  The step to add nested traces to.</param>
    /// <param name="pgSqlConnection">   Connection to Postgre SQL.</param>
    /// <returns>Unique keys per table, or null when they could not be read.</returns>
    private Dictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> GetUniqueKeys(
            GlobalState               globalState
        ,   ExecutionOptions          executionOptions
        ,   SqlExecutionStep          sqlExecutionStep
        ,   IConnection               pgSqlConnection
        )
    {
        // The query returns one row per key column of each unique index, outside pg_catalog. It
        // keeps only indexes that are valid, not deferred (indimmediate), not partial (indpred)
        // and without expressions. An expression column shows up as attnum 0 in indkey, which is
        // why the final any() test is there. indkey is zero-based, and generate_series runs only
        // up to indnkeyatts - 1, so INCLUDE columns are skipped. For example, a unique index on
        // (a, b) with one included column gives pos 0 and 1, and so key_position 1 and 2.
        // key_enforced is true only for plain tables without child tables. Rows from partitioned
        // tables are still returned, with key_enforced false.
        var sql
            = """
              select /* itgenpsr187 */ sma.nspname schemaname
              ,      tbe.relname tablename
              ,      ixc.relname indexname
              ,      idx.indisprimary
              ,      pos.n + 1 key_position
              ,      att.attname
              ,      tbe.relkind = 'r' and not tbe.relhassubclass key_enforced
              ,      idx.indnkeyatts key_column_count
              from   pg_catalog.pg_index idx
              join   pg_catalog.pg_class tbe
              on     tbe.oid      = idx.indrelid
              and    tbe.relkind in ('r', 'p')
              join   pg_catalog.pg_namespace sma
              on     sma.oid      = tbe.relnamespace
              and    sma.nspname not in ('pg_catalog')
              join   pg_catalog.pg_class ixc
              on     ixc.oid      = idx.indexrelid
              cross
              join   lateral generate_series(0, idx.indnkeyatts - 1) pos(n)
              join   pg_catalog.pg_attribute att
              on     att.attrelid = idx.indrelid
              and    att.attnum   = idx.indkey[pos.n]
              where  idx.indisunique
              and    idx.indisvalid
              and    idx.indimmediate
              and    idx.indpred is null
              and    idx.indexprs is null
              and    not (0 = any(idx.indkey))

              """;

        // Cancellation is rethrown by the filter below. Any other failure turns into a null result
        // instead of an exception.
        try
        {
            var catalogUniqueKeys
                = RetrieveSimpleResultSet(
                        globalState
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   pgSqlConnection
                    ,   sql
                    ,   parameters: null
                    ,   "pg_catalog.pg_index"
                    );

            // The per-column rows are assembled into key definitions per table by
            // CatalogUniqueKeyUtility. The provider's CatalogPrimaryKeysAreEnforced setting and
            // KeyGuarantee.Declared are handed along with the rows.
            var uniqueKeys
                = CatalogUniqueKeyUtility.GetUniqueKeys(
                        globalState
                    ,   executionOptions
                    ,   catalogUniqueKeys.Data
                    ,   CatalogPrimaryKeysAreEnforced
                    ,   KeyGuarantee.Declared
                    );

            // The first figure sums the keys over all tables. Two tables with 2 and 1 keys report
            // 3 unique keys of 2 tables.
            DraritixTrace.WriteLine(
                    globalState
                ,   executionOptions
                ,   $"Read {uniqueKeys.Values.Sum(i => i.Count):N0} unique keys of {uniqueKeys.Count:N0} tables of data container '{DataContainerAlias}'."
                ,   "itgenpsr189"
                ,   LoggingLevel.Debug
            );

            return
                uniqueKeys;
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            DraritixTrace.WriteLine(
                    globalState
                ,   executionOptions
                ,   $"The unique keys of data container '{DataContainerAlias}' could not be read and are left out: {e}"
                ,   "itgenpsr188"
                ,   LoggingLevel.Warning
                ,   null
                ,   null
                ,   null
                ,   null
                ,   LoggingTags.ExceptionHandlingTags
            );

            // Null tells the caller that reading failed. A successful read with no keys returns an
            // empty dictionary instead.
            return 
                null;
        }
    }

    /// <summary>
    /// Retrieves the foreign keys.
    /// </summary>
    /// <param name="globalState">       Connection to Draritix Data Hub, e.g. for meta data.</param>
    /// <param name="executionOptions">  Switches for the processing, e.g. with respect to logging.</param>
    /// <param name="sqlExecutionStep">  The step to add nested traces to.</param>
    /// <param name="pgSqlConnection">   Connection to Postgre SQL.</param>
    /// <param name="uniqueKeysPerTable">Unique keys per table.</param>
    /// <returns>Foreign keys per table, or null when they could not be read.</returns>
    private Dictionary<(string schemaName, string tableName), IReadOnlyList<ForeignKeyDefinition>> ReadForeignKeys(
            GlobalState                                                        globalState
        ,   ExecutionOptions                                                   executionOptions
        ,   SqlExecutionStep                                                   sqlExecutionStep
        ,   IConnection                                                        pgSqlConnection
        ,   IReadOnlyDictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeysPerTable
        )
    {
        // This expression is spliced into the select list as is_enforced. When the setting is off,
        // the literal false marks every row as not enforced. When it is on, a row counts as
        // enforced only under these conditions: the constraint is validated and not deferrable; it
        // sits on a plain table without child tables; the referenced table has no row level
        // security; no trigger of the constraint is disabled or replica-only; and the column's
        // collation is deterministic. The test is per column row, so the columns of one key can
        // differ. collisdeterministic is read through to_jsonb because that column may not exist
        // in pg_collation. A missing value is treated as deterministic through coalesce.
        var primaryKeyCondition
            = CatalogPrimaryKeysAreEnforced 
                ? """
                  con.convalidated
                         and    not con.condeferrable
                         and    tbe.relkind = 'r'
                         and    not tbe.relhassubclass
                         and    not rtb.relrowsecurity
                         and    not exists
                                ( select 1
                                  from   pg_catalog.pg_trigger trg
                                  where  trg.tgconstraint = con.oid
                                  and    trg.tgenabled not in ('O', 'A')
                                )
                         and    not exists
                                ( select 1
                                  from   pg_catalog.pg_collation col
                                  where  col.oid = att.attcollation
                                  and    coalesce((to_jsonb(col) ->> 'collisdeterministic')::boolean, true) = false
                                )
                  """ 
                : "false";

        // The query returns one row per column pair of each foreign key. conkey and confkey are
        // one-based arrays, so the series runs from 1 to their length and the same position pairs
        // the two sides. A key (a, b) referencing (x, y) gives position 1 a→x and position 2 b→y.
        // conparentid = 0 keeps only top-level constraints and drops the copies PostgreSQL
        // attaches to partitions. The referenced table is not filtered by kind or schema.
        var sql
            = $"""
               select /* itgenpsr192 */ sma.nspname schemaname
               ,      tbe.relname tablename
               ,      con.conname constraintname
               ,      pos.n key_position
               ,      att.attname
               ,      rsm.nspname referenced_schemaname
               ,      rtb.relname referenced_tablename
               ,      ratt.attname referenced_attname
               ,      cardinality(con.conkey) key_column_count
               ,      {primaryKeyCondition} is_enforced
               from   pg_catalog.pg_constraint con
               join   pg_catalog.pg_class tbe
               on     tbe.oid      = con.conrelid
               and    tbe.relkind in ('r', 'p')
               join   pg_catalog.pg_namespace sma
               on     sma.oid      = tbe.relnamespace
               and    sma.nspname not in ('pg_catalog')
               join   pg_catalog.pg_class rtb
               on     rtb.oid      = con.confrelid
               join   pg_catalog.pg_namespace rsm
               on     rsm.oid      = rtb.relnamespace
               cross
               join   lateral generate_series(1, cardinality(con.conkey)) pos(n)
               join   pg_catalog.pg_attribute att
               on     att.attrelid = con.conrelid
               and    att.attnum   = con.conkey[pos.n]
               join   pg_catalog.pg_attribute ratt
               on     ratt.attrelid = con.confrelid
               and    ratt.attnum   = con.confkey[pos.n]
               where  con.contype    = 'f'
               and    con.conparentid = 0

               """;

        // Failures are handled as in GetUniqueKeys: a warning is logged and null is returned,
        // while cancellation propagates.
        try
        {
            var catalogForeignKeys
                = RetrieveSimpleResultSet(
                    globalState
                ,   executionOptions
                ,   sqlExecutionStep
                ,   pgSqlConnection
                ,   sql
                ,   parameters: null
                ,   "pg_catalog.pg_constraint"
                );

            // The rows, the enforcement setting and the unique keys passed in by the caller are
            // combined into foreign key definitions per table.
            var foreignKeys
                = CatalogForeignKeyUtility.GetForeignKeys(
                    globalState
                ,   executionOptions
                ,   catalogForeignKeys.Data
                ,   CatalogPrimaryKeysAreEnforced
                ,   uniqueKeysPerTable
                );

            // The last figure is the raw row count before grouping. One foreign key over two
            // columns reports 1 foreign key of 1 table from 2 constraint columns.
            DraritixTrace.WriteLine(
                    globalState
                ,   executionOptions
                ,   $"Read {foreignKeys.Values.Sum(i => i.Count):N0} foreign keys of {foreignKeys.Count:N0} tables from {catalogForeignKeys.Data.Count:N0} constraint columns of data container '{DataContainerAlias}'."
                ,   "itgenpsr193"
                ,   LoggingLevel.Debug
            );

            return
                foreignKeys;
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            DraritixTrace.WriteLine(
                    globalState
                ,   executionOptions
                ,   $"The foreign keys of data container '{DataContainerAlias}' could not be read and are left out: {e}"
                ,   "itgenpsr194"
                ,   LoggingLevel.Warning
                ,   null
                ,   null
                ,   null
                ,   null
                ,   LoggingTags.ExceptionHandlingTags
            );

            return
                null;
        }
    }

    /// <summary>
    /// Retrieves the estimated number of rows in each table.
    /// </summary>
    /// <param name="globalState">       Connection to Draritix Data Hub, e.g. for meta data.</param>
    /// <param name="executionOptions">  Switches for the processing, e.g. with respect to logging.</param>
    /// <param name="sqlExecutionStep">  The step to add nested traces to.</param>
    /// <param name="pgSqlConnection">   Connection to Postgre SQL.</param>
    /// <returns>Estimated number of rows per table, or null when they could not be read.</returns>
    private Dictionary<(string schemaName, string tableName), long> ReadEstimatedRowCounts(
            GlobalState               globalState
        ,   ExecutionOptions          executionOptions
        ,   SqlExecutionStep          sqlExecutionStep
        ,   IConnection               pgSqlConnection
        )
    {
        // reltuples is the planner's estimate, not an exact count. The query includes materialized
        // views ('m') besides plain and partitioned tables. The filter reltuples > 0 drops
        // relations without a positive estimate, so they are missing from the result rather than
        // mapped to 0.
        var sql
            = """
              select /* itgenpsr190 */ sma.nspname schemaname
              ,      tbe.relname tablename
              ,      tbe.reltuples::bigint row_count
              from   pg_catalog.pg_class tbe
              join   pg_catalog.pg_namespace sma
              on     sma.oid = tbe.relnamespace
              and    sma.nspname not in ('pg_catalog')
              where  tbe.relkind in ('r', 'p', 'm')
              and    tbe.reltuples > 0

              """;

        try
        {
            var catalogEstimatedRowCounts
                = RetrieveSimpleResultSet(
                        globalState
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   pgSqlConnection
                    ,   sql
                    ,   parameters: null
                    ,   "pg_catalog.pg_class"
                );

            var estimatedRowCounts
                = new Dictionary<(string schemaName, string tableName), long>();

            // Columns are read by position 0, 1 and 2, matching the order of the select list.
            // Reordering that list would mix up the values.
            foreach (ISparseArray row in catalogEstimatedRowCounts.Data)
            {
                var schemaName
                    = DataBasicUtility.ConvertToString(globalState, executionOptions, row[0]);

                var tableName
                    = DataBasicUtility.ConvertToString(globalState, executionOptions, row[1]);

                var rowCount
                    = DataUtility.ConvertToLong(globalState, executionOptions, row[2]);

                // The SQL cast can still produce 0. An estimate of 0.4 passes reltuples > 0 but
                // casts to 0, so this check drops it along with null names or counts.
                if (schemaName != null && tableName != null && rowCount.HasValue && rowCount > 0)
                {
                    // The indexer assigns rather than adds, so a repeated schema and table pair
                    // would overwrite the earlier value instead of throwing.
                    estimatedRowCounts[(schemaName, tableName)]
                        = rowCount.Value;
                }
            }

            DraritixTrace.WriteLine(
                    globalState
                ,   executionOptions
                ,   $"Read the estimated number of rows of {estimatedRowCounts.Count:N0} tables of data container '{DataContainerAlias}'."
                ,   "itgenpsr190"
                ,   LoggingLevel.Debug
            );

            return
                estimatedRowCounts;
        }
        catch (Exception e)
            when (e is not OperationCanceledException)
        {
            DraritixTrace.WriteLine(
                    globalState
                ,   executionOptions
                ,   $"The estimated number of rows of data container '{DataContainerAlias}' could not be read and are left out: {e}"
                ,   "itgenpsr191"
                ,   LoggingLevel.Warning
            );

            // As with the keys, null signals a failed read, and an empty dictionary means no
            // relation had a positive estimate.
            return 
                null;
        }
    }
}
