/*
 * Builds and runs one parameterized SQL query over five ETL management tables to list table
 * partition versions, then maps each returned row to an ObsoleteTablePartition. The query can be
 * narrowed to pairs with an active version past an obsolescence cutoff, and to given data
 * containers, tables and partitions. The other methods return SQL fragments for the backing
 * database: a far-future date, the 1970-01-01 date, an all-zero GUID, false, and the current time.
 * Every method first resolves the backing provider through RequireBackingProvider, and each
 * literal helper throws for a provider name it does not list.
 */
using BusinessData;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Linq;
using System.Text;

namespace Draritix.Data.Providers.DataCache;
#nullable enable

public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// The minimum freshness only matters when ignoreEtlTransient is true, because the cutoff join is
  /// built only in that case. A null or empty filter array adds no condition for that dimension.
  /// </summary>
  private ObsoleteTablePartition[] GetObsoleteTablePartitionVersions(GlobalState state, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, bool ignoreEtlTransient, string[] obsoleteTablePartitionNames, string[] dataContainerIdValues, string[] tableFullQualifiedNameFilters, long? minimumTableFreshnessInMs)
  {
    try
    {
      DraritixTrace.WriteLine(state, options, $"Retrieve obsolete table partition versions: obsolete only {ignoreEtlTransient}, minimum freshness age {minimumTableFreshnessInMs} (ms), tables {StringifyFormat.JoinNull(", ", tableFullQualifiedNameFilters)}, data containers {StringifyFormat.JoinNull(", ", dataContainerIdValues)}, partition codes {StringifyFormat.JoinNull(", ", obsoleteTablePartitionNames)}.", "itgendch918");

      // The backing provider supplies identifier escaping, the parameter prefix and query
      // execution, so the SQL text follows its dialect.
      var providerBase = RequireBackingProvider(state, options, sqlExecutionStep);
      var parameterList = new ParameterList();
      var prefixParameter = providerBase.SqlPrefixParameter;
      var sb = new StringBuilder(512);

      // These escaped names fill the query below in this order, under the aliases tpt, tbe, ptn,
      // tpn and dcr.
      var escapedTableName01 = providerBase.GetEscapedIdentifier(state, options, sqlExecutionStep, DBI_ETL_MGT_VERSION, true, false);
      var escapedTableName02 = providerBase.GetEscapedIdentifier(state, options, sqlExecutionStep, DBI_TABLE_BASIS_ETL_PLUS, true, false);
      var escapedTableName03 = providerBase.GetEscapedIdentifier(state, options, sqlExecutionStep, DBI_TABLE_PS_ETL, true, false);
      var escapedTableName04 = providerBase.GetEscapedIdentifier(state, options, sqlExecutionStep, DBI_TABLE_PS_ETL_DC, true, false);
      var escapedTableName05 = providerBase.GetEscapedIdentifier(state, options, sqlExecutionStep, DBI_TABLE_PS_MGT_ETL_DC, true, false);
    
      // The left outer join keeps partitions that have no tpn row, so the tpn columns can come
      // back null. All other joins are inner and drop rows that lack a table, partition or data
      // container.
      sb.AppendLine($"""
select tpt.id tpt_id
,      tpn.version                   tpn_version
,      tpn.state                     tpn_state
,      tpn.id                        tpn_id
,      tpt.version_last              tpt_version_last
,      tpt.seeding_approach          tpt_seeding_approach
,      tpt.tbe_id                    tbe_id
,      tbe.call_safe_name            tbe_full_qualified_name
,      tpt.ptn_id                    ptn_id
,      ptn.name                      ptn_name
,      dcr.id                        dcr_id
,      dcr.name                      dcr_name
,      tpn.active_flag               tpn_active_flag
from   {escapedTableName01} tpt
join   {escapedTableName02} tbe
on     tbe.id = tpt.tbe_id
join   {escapedTableName03} ptn
on     ptn.id = tpt.ptn_id
left
outer
join   {escapedTableName04} tpn
on     tpn.ptn_id = tpt.ptn_id
and    tpn.tbe_id = tpt.tbe_id
join   {escapedTableName05} dcr
on     dcr.id = tbe.dcr_id
"""
      );

      // A second alias of the tpn table is inner-joined here. Only table/partition pairs with an
      // active version whose date_becomes_obsolete is before the cutoff survive, and each matching
      // tpnobsoleted row yields its own result row.
      if (ignoreEtlTransient)
      {
        var referenceDateTime = DateTime.UtcNow;

        if (minimumTableFreshnessInMs is not null)
        {
            // The cutoff moves forward by the freshness value. For example, at 12:00:00 UTC with
            // 60000 ms the cutoff becomes 12:01:00, so versions becoming obsolete within the next
            // minute also count.
            referenceDateTime = referenceDateTime.AddMilliseconds(minimumTableFreshnessInMs.Value);
          }

        parameterList.Add(state, options, "date_becomes_obsolete", "datetime", referenceDateTime);

        sb.AppendLine($"""
join   {escapedTableName04} tpnobsoleted 
on     tpnobsoleted.date_becomes_obsolete < {prefixParameter}date_becomes_obsolete
and    tpnobsoleted.active_flag = 'Y'
and    tpt.tbe_id = tpnobsoleted.tbe_id
and    tpt.ptn_id = tpnobsoleted.ptn_id
"""
        );
        }

        // "1=1" lets each optional filter below begin with "and", whichever filters are present.
        sb.AppendLine($"where  1=1");

        // The loop writes an IN list, one parameter per line. Two containers give "( " plus the
        // prefixed first name, then ", " plus the second, then ")".
        if (dataContainerIdValues is not null && dataContainerIdValues.Length > 0)
        {
          sb.AppendLine($"and    dcr.name in");

          var firstIteration = true;

          foreach (var dataContainerIdValue in dataContainerIdValues)
          {
            if (firstIteration)
            {
              firstIteration = false;
              sb.Append( "       ( ");
              }
            else
            {
              sb.Append( "       , ");
              }

            // The name takes the list's current Count as a suffix, which keeps names from the
            // three filter loops apart as the list grows.
            var parameterName = $"dcr_{parameterList.Count}";

            sb.Append(prefixParameter);
            sb.AppendLine(parameterName);

            // Each value is bound as a parameter, not inlined, so the SQL text holds only
            // parameter names.
            parameterList.Add(state, options, parameterName, "string", dataContainerIdValue);

            DraritixTrace.WriteLine(state, options, $"Filter on data container: {dataContainerIdValue}", "itgendch919");
          }

          sb.AppendLine("       )");
          }

        // Collects the requested table names for one summary trace after the per-item traces.
        var allTableNamesRequested = new StringBuilder(128);

        if (tableFullQualifiedNameFilters is not null && tableFullQualifiedNameFilters.Length > 0)
        {
          sb.AppendLine($"and    tbe.call_safe_name in");

          var firstIteration = true;

          foreach (var tableFullQualifiedNameFilter in tableFullQualifiedNameFilters)
          {
            if (firstIteration)
            {
              firstIteration = false;
              sb.Append( "       ( ");
              }
            else
            {
              sb.Append( "       , ");
              }

            var parameterName = $"tbe_{parameterList.Count}";

            sb.Append(prefixParameter);
            sb.AppendLine(parameterName);

            parameterList.Add(state, options, parameterName, "string", tableFullQualifiedNameFilter);

            allTableNamesRequested.AppendSeparated(tableFullQualifiedNameFilter, ", ");
            
            DraritixTrace.WriteLine(state, options, $"Filter on full table name: {tableFullQualifiedNameFilter}", "itgendch920");
          }

          sb.AppendLine("       )");

          DraritixTrace.WriteLine(state, options, $"Filter on table names: {allTableNamesRequested.ToString()}", "itgendch921");
          }

        // Same IN-list pattern as above, with one summary trace instead of per-item traces.
        if (obsoleteTablePartitionNames is not null && obsoleteTablePartitionNames.Length > 0)
        {
          sb.AppendLine($"and    ptn.name in");

          var allPartitionsRequested = new StringBuilder(128);
          var firstIteration = true;

          foreach (var obsoleteTablePartitionName in obsoleteTablePartitionNames)
          {
            if (firstIteration)
            {
              firstIteration = false;
              sb.Append( "       ( ");
              }
            else
            {
              sb.Append( "       , ");
              }

            var parameterName = $"ptn_{parameterList.Count}";

            sb.Append(prefixParameter);
            sb.AppendLine(parameterName);

            parameterList.Add(state, options, parameterName, "string", obsoleteTablePartitionName);

            allPartitionsRequested.AppendSeparated(obsoleteTablePartitionName, ", ");
            }

          sb.AppendLine("       )");

          DraritixTrace.WriteLine(state, options, $"Filter on partition codes: {allPartitionsRequested.ToString()}", "itgendch922");
          }

        // The ordering groups rows by container, partition and table, and tpt.id settles ties.
        sb.Append($"""
order
by     dcr.name
,      ptn.name
,      tbe.call_safe_name
,      tpt.id

"""
        );

      var safeSql = sb.ToString();
      // The tuple carries the status in Item1 and the result rows in Item2.
      var passthroughResult = providerBase.PassthroughSqlActionTable(state, options, sqlExecutionStep, safeSql, parameterList, DBI_ETL_MGT_VERSION, "GetObsoleteTablePartitionVersions");

      // The counter goes up once per query run, before the status is checked.
      Statistics(state, options, sqlExecutionStep, "count-metadata-obsolete-table-partition-versions", 1);

      // A non-success status becomes an exception, which the catch below annotates with the filter
      // inputs.
      if (!passthroughResult.Item1.IsSuccessState())
      {
        throw new DraritixSystemException(state, options, "itgendch242", $"Result status for action 'Refresh.GetObsoleteTablePartitionVersions' must be successful, but it was '{passthroughResult.Item1}'.");
      }

      // Each mapped object passes through ValidateConsistency before the array is built.
      return passthroughResult
        .Item2
        .MapTo<ObsoleteTablePartition>(state, options, sqlExecutionStep)
        .Select(
          tpt =>
            {
              tpt.ValidateConsistency(state, options);

              return tpt;
              }
        )
        .ToArray();
    }
    catch (Exception e)
    {
      // The inputs are attached to the exception's Data under fixed keys, and "throw;" rethrows
      // the same exception with its original stack trace.
      e.Data.AddOrKeepUntyped(state, options, "draritix-data-cache-get-obsolete-table-names", StringifyFormat.JoinNull(", ", tableFullQualifiedNameFilters));
      e.Data.AddOrKeepUntyped(state, options, "draritix-data-cache-get-obsolete-data-container-ids", StringifyFormat.JoinNull(", ", dataContainerIdValues));
      e.Data.AddOrKeepUntyped(state, options, "draritix-data-cache-get-obsolete-partition-codes", StringifyFormat.JoinNull(", ", obsoleteTablePartitionNames));
      e.Data.AddOrKeepUntyped(state, options, "draritix-data-cache-get-obsolete-include-obsolete-olny", ignoreEtlTransient);
      e.Data.AddOrKeepUntyped(state, options, "draritix-data-cache-get-obsolete-ready-minimum-freshness", minimumTableFreshnessInMs);

      throw;
      }
    }

  /// <summary>
  /// Returns SQL text for 9999-12-31 in the backing database's dialect, for embedding in SQL text.
  /// Oracle and PostgreSQL share the to_date form, and DB2 gets a timestamp.
  /// </summary>
  private string MaxDateLiteral(GlobalState state, ExecutionOptions options, SqlExecutionStep sqlExecutionStep)
  {
    var providerBase = RequireBackingProvider(state, options, sqlExecutionStep);

    var result =
      providerBase.Name switch
      {
        "PostgreSql" => "to_date('99991231', 'YYYYMMDD')",
        "SqlServer" => "convert(date, '99991231', 112)",
        "OracleManaged" => "to_date('99991231', 'YYYYMMDD')",
        "IbmDb2Udb" => "timestamp('9999-12-31-00.00.00')",
        "MySql" => "date '99991231'",

        _ => throw new DraritixSystemException(state, options, "itgendch336", $"Unsupported provider with name '{providerBase.Name}'.")
      };

    return result;
    }

  /// <summary>
  /// Same dialect switch as MaxDateLiteral, but for 1970-01-01; style 112 in the SQL Server form
  /// parses YYYYMMDD.
  /// </summary>
  private string MinDateLiteral(GlobalState state, ExecutionOptions options, SqlExecutionStep sqlExecutionStep)
  {
    var providerBase = RequireBackingProvider(state, options, sqlExecutionStep);

    var result =
      providerBase.Name switch
      {
        "PostgreSql" => "to_date('19700101', 'YYYYMMDD')",
        "SqlServer" => "convert(date, '19700101', 112)",
        "OracleManaged" => "to_date('19700101', 'YYYYMMDD')",
        "IbmDb2Udb" => "timestamp('1970-01-01-00.00.00')",
        "MySql" => "date '19700101'",

        _ => throw new DraritixSystemException(state, options, "itgendch337", $"Unsupported provider with name '{providerBase.Name}'.")
      };

    return result;
    }

  
  /// <summary>
  /// Four providers take a quoted hyphenated string. Oracle takes a raw(16) cast of 32 hex zeros,
  /// which needs no hyphens.
  /// </summary>
  private string EmptyGuidLiteral(GlobalState state, ExecutionOptions options, SqlExecutionStep sqlExecutionStep)
  {
    var providerBase = RequireBackingProvider(state, options, sqlExecutionStep);

    var result =
      providerBase.Name switch
      {
        "PostgreSql"
          or "IbmDb2Udb"
          or "MySql"
          or "SqlServer"
          => "'00000000-0000-0000-0000-000000000000'",
        "OracleManaged" => "cast('00000000000000000000000000000000' as raw(16))",

        _ => throw new DraritixSystemException(state, options, "itgendch403", $"Unsupported provider with name '{providerBase.Name}'.")
      };

    return result;
    }

  /// <summary>
  /// PostgreSQL, DB2 and MySQL use a boolean literal, SQL Server uses 0, and Oracle uses 'N',
  /// matching the 'Y'/'N' style of active_flag in the query above.
  /// </summary>
  private string FalseLiteral(GlobalState state, ExecutionOptions options, SqlExecutionStep sqlExecutionStep)
  {
    var providerBase = RequireBackingProvider(state, options, sqlExecutionStep);

    var result =
      providerBase.Name switch
      {
        "PostgreSql"
          or "IbmDb2Udb"
          or "MySql"
          => "false",
        "SqlServer" => "0",
        "OracleManaged" => "'N'",

        _ => throw new DraritixSystemException(state, options, "itgendch341", $"Unsupported provider with name '{providerBase.Name}'.")
      };

    return result;
    }

  /// <summary>
  /// The returned expression is evaluated by the database server at run time. The obsolescence
  /// cutoff above instead comes from the application's DateTime.UtcNow.
  /// </summary>
  private string CurrentTimestampExpression(GlobalState state, ExecutionOptions options, SqlExecutionStep sqlExecutionStep)
  {
    var providerBase = RequireBackingProvider(state, options, sqlExecutionStep);

    var result =
      providerBase.Name switch
      {
        "PostgreSql" => "now()",
        "SqlServer" => "getdate()",
        "OracleManaged" => "sysdate",
        "IbmDb2Udb" => "current timestamp",
        "MySql" => "now()",

        _ => throw new DraritixSystemException(state, options, "itgendch330", $"Unsupported provider with name '{providerBase.Name}'.")
      };

    return result;
    }
  }

#nullable restore
