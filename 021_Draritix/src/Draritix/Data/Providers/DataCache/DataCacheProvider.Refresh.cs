/*
 * Refreshes a data cache's table partitions in parallel and builds the dialect-specific SQL
 * literals that this work relies on. Refresh opens the backing database, then
 * GetObsoleteTablePartitionVersions assembles and runs a parameterised query over the metadata
 * tables, returning rows that describe table partitions with their versions, optionally only those
 * becoming obsolete before a cutoff. Refresh groups those rows by data container and refreshes
 * each group sequentially on a parallel worker, tallying outcomes in counters shared across
 * workers. It then purges old versions up to a limit from calculateMaxDrop and records event logs,
 * and it always flushes events in a finally block. GetMaximumDate, GetMinimumDate, GetEmptyGuid,
 * GetFalse and GetCurrentTimestamp each map the backing provider's name to a SQL literal.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
  /// <summary>
  /// Provider for running data cache components.
  /// </summary>
  public partial class DataCacheProvider : GenericServiceDataProvider
  {
    /// <summary>
    /// Retrieve obsolete table partition versions.
    /// </summary>
    /// <param name="owner">Draritix.Data global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <param name="includeObsoleteOnly">Include only obsolete entities regarding their freshness.</param>
    /// <param name="partitionCodes">Restrict to specific partition codes.</param>
    /// <param name="dataContainerAliases">Allow only these data containers by alias.</param>
    /// <param name="tableNames">Table names to retrieve.</param>
    /// <param name="readyVersionMinimumFreshnessAgeMs">Upon refresh of obsolete versions: allow overlap with the current version (refresh calls) of at least this many ms, e.g. to prevent overlapping requests.</param>
    /// <returns>Collection of obsolete table partition versions.</returns>
    private BusinessData.ObsoleteTablePartition[] GetObsoleteTablePartitionVersions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool includeObsoleteOnly, string[] partitionCodes, string[] dataContainerAliases, string[] tableNames, long? readyVersionMinimumFreshnessAgeMs)
    {
      // The filter lists are joined outside the try block so the catch block can attach them to
      // the exception as readable context.
      var currentTableNamesString = StringifyFormat.JoinNull(", ", tableNames);
      var currentdataContainerAliasesString = StringifyFormat.JoinNull(", ", dataContainerAliases);
      var currentPartitionCodesString = StringifyFormat.JoinNull(", ", partitionCodes);

      // The query text and its parameters are built side by side: every filter value goes into
      // parameterList and only a prefixed parameter name is put into the SQL, so filter values
      // never appear in the statement text.
      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve obsolete table partition versions: obsolete only {includeObsoleteOnly}, minimum freshness age {readyVersionMinimumFreshnessAgeMs} (ms), tables {currentTableNamesString}, data containers {currentdataContainerAliasesString}, partition codes {currentPartitionCodesString}.", "itgendch918");

        // The backing database provider supplies identifier escaping, the parameter prefix and
        // query execution, so the same query builder serves every supported dialect.
        var htmlDataProvider =
          LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);
        var parameterList = new ParameterList();

        // The physical names of the five metadata tables are resolved first; they are escaped
        // below before being placed in the FROM and JOIN clauses.
        var tableDataEntityBehavior   = GetTablesTableName();
        var tableDataContainer        = GetDataContainersTableName();
        var tableTablePartitionCode   = GetPartitionsTableName();
        var tableTablePartition       = GetTablePartitionsTableName();
        var tableTablePartitionVersion= GetTablePartitionVersionsTableName();

        // The initial capacity of 512 only avoids early regrowth of the buffer; the statement
        // grows with the number of filter values.
        var sbPassthroughSql = new StringBuilder(512);

        // Each table name is escaped through the backing provider so that names needing quotes in
        // the target dialect still form valid SQL.
        var tablePartitionCall = htmlDataProvider.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableTablePartition, true);
        var tableObjectTypeCall = htmlDataProvider.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableDataEntityBehavior, true);
        var tablePartitionCodeCall = htmlDataProvider.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableTablePartitionCode, true);
        var tablePartitionVersionCall =
          htmlDataProvider.GetEscapedIdentifier(
            owner, executionOptions, sqlExecutionStep, tableTablePartitionVersion,
            true);
        var tableContainerCall = htmlDataProvider.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableDataContainer, true);

        // The left outer join on the version table keeps table partitions that have no version
        // yet; their tpn columns then come back as nulls. The partition, table, partition code and
        // container joins are inner joins, so rows missing any of them drop out.
        sbPassthroughSql.AppendLine(
          $@"select tpt.id tpt_id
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
from   {tablePartitionCall} tpt
join   {tableObjectTypeCall} tbe
on     tbe.id = tpt.tbe_id
join   {tablePartitionCodeCall} ptn
on     ptn.id = tpt.ptn_id
left
outer
join   {tablePartitionVersionCall} tpn
on     tpn.ptn_id = tpt.ptn_id
and    tpn.tbe_id = tpt.tbe_id
join   {tableContainerCall} dcr
on     dcr.id = tbe.dcr_id");

        // When only obsolete entries are wanted, an extra inner join restricts the rows to table
        // partitions that have at least one active version whose obsolete date lies before the
        // cutoff.
        if (includeObsoleteOnly)
        {
          // The cutoff is taken in UTC at the moment the query is built, not when the database
          // runs it.
          var date_becomes_obsolete = DateTime.UtcNow;

          // A positive minimum freshness age moves the cutoff into the future. For example, with
          // 60,000 ms the cutoff is now plus one minute, so a version that becomes obsolete 30
          // seconds from now is already selected for refresh.
          if (readyVersionMinimumFreshnessAgeMs.HasValue)
            date_becomes_obsolete = date_becomes_obsolete.AddMilliseconds(readyVersionMinimumFreshnessAgeMs.Value);

          // This parameter is added before any filter value, so when it is present the filter
          // parameter numbering below starts at 1 instead of 0.
          parameterList.Add(owner, executionOptions, "date_becomes_obsolete", "datetime", date_becomes_obsolete, null, false, false);

          // The joined rows are matched on both table entity and partition code, so a partition is
          // selected only by its own active versions.
          sbPassthroughSql.AppendLine(
            $@"join   {tablePartitionVersionCall} tpnobsoleted 
on     tpnobsoleted.date_becomes_obsolete < {htmlDataProvider.SqlPrefixParameter}date_becomes_obsolete
and    tpnobsoleted.active_flag = 'Y'
and    tpt.tbe_id = tpnobsoleted.tbe_id
and    tpt.ptn_id = tpnobsoleted.ptn_id");
        }

        // The always-true condition lets every optional filter below start with "and" whatever
        // combination of filters is present.
        sbPassthroughSql.AppendLine(@"where  1=1");

        // A null or empty alias array adds no container filter. Each alias gets its own parameter
        // inside one "in ( ... )" list: the first value opens the bracket, later values are
        // preceded by a comma, and the bracket is closed after the loop.
        if (dataContainerAliases != null && dataContainerAliases.Length > 0)
        {
          sbPassthroughSql.AppendLine(@"and    dcr.name in");

          var first = true;

          foreach (var dataContainerAlias in dataContainerAliases)
          {
            if (first)
            {
              first = false;
              sbPassthroughSql.Append(@"       ( ");
            }
            else
            {
              sbPassthroughSql.Append(@"       , ");
            }

            // Parameter names carry the current parameter count, which keeps them unique across
            // all three filter lists. For example, with the obsolete-only cutoff and two aliases
            // the names are dcr_1 and dcr_2, and a following table name becomes tbe_3.
            var sqlParameterName = $"dcr_{parameterList.Count}";

            sbPassthroughSql.Append(htmlDataProvider.SqlPrefixParameter);
            sbPassthroughSql.AppendLine(sqlParameterName);
            parameterList.Add(owner, executionOptions, sqlParameterName, "string",
              dataContainerAlias, null, false, false);

            DraritixTrace.WriteLine(owner, executionOptions, $"Filter on data container: {dataContainerAlias}", "itgendch919");
          }

          sbPassthroughSql.AppendLine(@"       )");
        }

        var sbTableNames = new StringBuilder(128);

        // The table-name filter matches tbe.call_safe_name, the same column the query returns as
        // the full qualified name. Besides the SQL, it collects the names into sbTableNames for
        // one summary trace line after the loop.
        if (tableNames != null && tableNames.Length > 0)
        {
          sbPassthroughSql.AppendLine(@"and    tbe.call_safe_name in");

          var first = true;

          foreach (var tableName in tableNames)
          {
            if (first)
            {
              first = false;
              sbPassthroughSql.Append(@"       ( ");
            }
            else
            {
              sbPassthroughSql.Append(@"       , ");
            }

            var sqlParameterName = $"tbe_{parameterList.Count}";

            sbPassthroughSql.Append(htmlDataProvider.SqlPrefixParameter);
            sbPassthroughSql.AppendLine(sqlParameterName);
            parameterList.Add(owner, executionOptions, sqlParameterName, "string",
              tableName, null, false, false);

            // The separator is added only between names, so sbTableNames reads like "a, b" with no
            // leading or trailing comma.
            sbTableNames.AppendSeparated(tableName, ", ");

            DraritixTrace.WriteLine(owner, executionOptions, $"Filter on full table name: {tableName}", "itgendch920");
          }

          sbPassthroughSql.AppendLine(@"       )");

          DraritixTrace.WriteLine(owner, executionOptions, $"Filter on table names: {sbTableNames.ToString()}", "itgendch921");
        }

        // Partition codes are filtered on ptn.name by the same bracket and comma pattern, each
        // code getting a ptn_ parameter numbered from the running parameter count.
        if (partitionCodes != null && partitionCodes.Length > 0)
        {
          sbPassthroughSql.AppendLine(@"and    ptn.name in");

          // The codes are gathered only for the trace line below; they play no part in the SQL.
          var sbPartitionCodes = new StringBuilder(128);
          var first = true;

          foreach (var partitionCode in partitionCodes)
          {
            if (first)
            {
              first = false;
              sbPassthroughSql.Append(@"       ( ");
            }
            else
            {
              sbPassthroughSql.Append(@"       , ");
            }

            var sqlParameterName = $"ptn_{parameterList.Count}";

            sbPassthroughSql.Append(htmlDataProvider.SqlPrefixParameter);
            sbPassthroughSql.AppendLine(sqlParameterName);
            parameterList.Add(owner, executionOptions, sqlParameterName, "string",
              partitionCode, null, false, false);

            sbPartitionCodes.AppendSeparated(partitionCode, ", ");
          }

          sbPassthroughSql.AppendLine(@"       )");

          DraritixTrace.WriteLine(owner, executionOptions, $"Filter on partition codes: {sbPartitionCodes.ToString()}", "itgendch922");
        }

        // Ordering by container, partition code, table and partition id gives a stable row order.
        // Refresh's grouping by container keeps this order within each group, so refreshes inside
        // one container run in this sequence.
        sbPassthroughSql.Append(@"order
by     dcr.name
,      ptn.name
,      tbe.call_safe_name
,      tpt.id
");

        var passthroughSql = sbPassthroughSql.ToString();

        // The query runs as passthrough SQL against the backing database. The result pairs a
        // status with the returned table, and the partitions table name and action name are passed
        // along with the query.
        var result = htmlDataProvider.PassthroughSqlActionTable(owner, executionOptions,
          sqlExecutionStep,
          passthroughSql, parameterList,
          tableTablePartition,
          "GetObsoleteTablePartitionVersions");

        // The metadata statistic is increased once per query, before the status check, so
        // unsuccessful queries are counted as well.
        IncreaseStatistic(owner, executionOptions, sqlExecutionStep,
          "count-metadata-obsolete-table-partition-versions", 1);

        // Any non-success status becomes an exception here, so callers only ever receive rows from
        // a successful query.
        if (!result.Item1.IsSuccessState())
          throw new DraritixSystemException(owner, executionOptions, "itgendch242",
            $"Result status for action 'Refresh.GetObsoleteTablePartitionVersions' must be successful, but it was '{result.Item1}'.");

        // Each row of the result table is mapped onto an ObsoleteTablePartition, matching by the
        // column aliases chosen in the select list, and the rows are returned as an array.
        return result.Item2.MapTo<BusinessData.ObsoleteTablePartition>(owner, executionOptions, sqlExecutionStep, null, null)
          .Select(row =>
            row)
          .ToArray();
      }
      catch (Exception ex)
      {
        // The filter values and options are added to the exception's Data under fixed keys before
        // it propagates, so failures can be traced back to the request that caused them.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-get-obsolete-table-names", currentTableNamesString);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-get-obsolete-data-container-ids", currentdataContainerAliasesString);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-get-obsolete-partition-codes", currentPartitionCodesString);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-get-obsolete-include-obsolete-olny", includeObsoleteOnly);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-get-obsolete-ready-minimum-freshness", readyVersionMinimumFreshnessAgeMs);

        // A bare rethrow keeps the original exception type and stack trace.
        throw;
      }
    }

    /// <summary>
    /// Get the SQL expression for the maximum date.
    /// </summary>
    /// <param name="owner">Draritix.Data global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <returns>Expression for the maximum date.</returns>
    private string GetMaximumDate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Every call looks up the backing provider again, so the literal always matches the provider
      // that is current for this execution step.
      var connectorDb = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);
      string result;

      // Dispatch is on the provider's Name string. Both Oracle variants and PostgreSql share the
      // to_date form, and SQL Server's style 112 reads the yyyymmdd string.
      switch(connectorDb.Name)
      {
        case "PostgreSql":
          result = @"to_date('99991231', 'YYYYMMDD')";

          break;
        case "SqlServer":
          result = @"convert(date, '99991231', 112)";

          break;
        case "Oracle":
        case "OracleManaged":
          result = @"to_date('99991231', 'YYYYMMDD')";

          break;
        case "MySql":
          result = @"date '99991231'";

          break;
        // Any provider name not listed raises an exception with its own error code instead of
        // returning SQL that the database might not accept.
        default:
          throw new DraritixSystemException(owner, executionOptions, "itgendch336", "Unsupported provider with name '" + connectorDb.Name + "'.");
      }

      return result;
    }

    /// <summary>
    /// Get the SQL expression for the minimum date.
    /// </summary>
    /// <param name="owner">Draritix.Data global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <returns>Expression for the minimum date.</returns>
    private string GetMinimumDate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // This works like GetMaximumDate, with the same provider names and dialect forms but a fixed
      // early date literal instead of a far-future one.
      var connectorDb = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);
      string result;

      switch(connectorDb.Name)
      {
        case "PostgreSql":
          result = @"to_date('19700101', 'YYYYMMDD')";

          break;
        case "SqlServer":
          result = @"convert(date, '19700101', 112)";

          break;
        case "Oracle":
        case "OracleManaged":
          result = @"to_date('19700101', 'YYYYMMDD')";

          break;
        case "MySql":
          result = @"date '19700101'";

          break;
        default:
          throw new DraritixSystemException(owner, executionOptions, "itgendch337", "Unsupported provider with name '" + connectorDb.Name + "'.");
      }

      return result;
    }

    /// <summary>
    /// Get the SQL expression for the empty GUID.
    /// </summary>
    /// <param name="owner">Draritix.Data global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <returns>Expression for the empty GUID.</returns>
    private string GetEmptyGuid(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // PostgreSql, MySql and SqlServer take the zero GUID as a quoted hyphenated string literal.
      var connectorDb = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);
      string result;

      switch(connectorDb.Name)
      {
        case "PostgreSql":
        case "MySql":
        case "SqlServer":
          result = @"'00000000-0000-0000-0000-000000000000'";

          break;
        // For both Oracle variants the zero GUID is written as 32 hex zeros cast to raw(16), the
        // 16-byte binary form.
        case "Oracle":
        case "OracleManaged":
          result = @"cast('00000000000000000000000000000000' as raw(16))";

          break;
        default:
          throw new DraritixSystemException(owner, executionOptions, "itgendch403", "Unsupported provider with name '" + connectorDb.Name + "'.");
      }

      return result;
    }

    /// <summary>
    /// Get the SQL expression for false.
    /// </summary>
    /// <param name="owner">Draritix.Data global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <returns>Expression for false regarding its data type.</returns>
    private string GetFalse(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // The false literal depends on how each dialect stores flags: a boolean keyword, the bit
      // value 0, or a 'N' character flag.
      var connectorDb = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);
      string result;

      switch(connectorDb.Name)
      {
        case "PostgreSql":
        case "MySql":
          result = @"false";

          break;
        case "SqlServer":
          result = @"0";

          break;
        // The 'N' value matches the Y/N character convention used for active_flag in the obsolete
        // query above.
        case "Oracle":
        case "OracleManaged":
          result = @"'N'";

          break;
        default:
          throw new DraritixSystemException(owner, executionOptions, "itgendch341", "Unsupported provider with name '" + connectorDb.Name + "'.");
      }

      return result;
    }

    /// <summary>
    /// Get the SQL expression for current date and time.
    /// </summary>
    /// <param name="owner">Draritix.Data global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <returns>Expression for current date and time.</returns>
    private string GetCurrentTimestamp(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Each dialect's own current date-and-time function is returned unevaluated, so the
      // timestamp is taken by the database server when the statement runs.
      var connectorDb = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);
      string result;

      switch(connectorDb.Name)
      {
        case "PostgreSql":
          result = @"now()";
          break;
        case "SqlServer":
          result = @"getdate()";
          break;
        case "Oracle":
        case "OracleManaged":
          result = @"sysdate";
          break;
        case "MySql":
          result = @"now()";
          break;
        default:
          throw new DraritixSystemException(owner, executionOptions, "itgendch330", "Unsupported provider with name '" + connectorDb.Name + "'.");
      }

      return result;
    }

    /// <summary>
    /// Refresh data partitions.
    /// </summary>
    /// <param name="owner">Draritix.Data global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <param name="manager">Optional manager provider creating refresh connections.</param>
    /// <param name="includeObsoleteOnly">If <c>true</c> only refresh the obsolete table partitions.</param>
    /// <param name="dataContainerAlias">Restrict refresh to particular data container(s).</param>
    /// <param name="parallelRefreshes">Number of parallel refreshes to enforce the strategy.</param>
    /// <param name="forcedUpdateStrategy">Enforced update strategy.</param>
    /// <param name="readyVersionMinimumFreshnessAgeMs">Upon refresh of obsolete versions: allow overlap with the current version (refresh calls) of at least this many ms, e.g. to prevent overlapping requests.</param>
    /// <returns>Number of refreshed data partitions.</returns>
    public long Refresh(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      bool includeObsoleteOnly,
      string dataContainerAlias,
      int? parallelRefreshes,
      DcUpdateStrategy forcedUpdateStrategy,
      long? readyVersionMinimumFreshnessAgeMs)
    {
      // The backing database must be open before the metadata query and the refresh work can use
      // it.
      EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

      // The flag stays true throughout; it is passed to every partition refresh and to the final
      // FlushEvents call, and it is recorded on failure.
      var forceFlushEventLogs = true;

      // These counters are declared outside the try block so that the catch block can report
      // progress made before a failure. They are updated from parallel workers through
      // Interlocked.
      long updateTablePartitionsCount = 0;
      long noActionTablePartitionsCount = 0;
      long failedTablePartitionsCount = 0;
      long totalRefreshedTablePartitionsCount = 0;
      long smartSamplingCount = 0;
      long trickleLoadingCount = 0;
      long defaultLoadingCount = 0;
      long fallbackCompleteCount = 0;
      long parallelRunsCount = 0;

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Refresh for data container alias '{dataContainerAlias}'. Force to include obsolete only: {includeObsoleteOnly}.", "itgendch923");

        // The single alias is always wrapped in a one-element array, so the query always carries a
        // data container filter. Partition codes and table names are not restricted here.
        var obsoleteTablePartitionVersions =
          GetObsoleteTablePartitionVersions(owner, executionOptions, sqlExecutionStep,
            includeObsoleteOnly,
            null, [dataContainerAlias], null,
            readyVersionMinimumFreshnessAgeMs);

        // When there is nothing to refresh the method returns 0 at once; the finally block still
        // flushes events.
        if (obsoleteTablePartitionVersions == null || obsoleteTablePartitionVersions.Length == 0)
          return 0;

        var errors = new ConcurrentBag<Exception>();

        // The comparer treats two anonymous group keys as equal when both the container name and
        // the key string match. The hash XORs the two string hashes and uses 0 for a null member,
        // so null names or ids still group together.
        var tableVersionPartitionComparer =
          DerivedAnonymousTypeEqualityComparer.Create(
            new[]
            {
              new
              {
                dcr_name = string.Empty,
                dcr_id = string.Empty
              }
            },
            (x, y) => x.dcr_name == y.dcr_name && x.dcr_id == y.dcr_id,
            x => (x.dcr_name?.GetHashCode() ?? 0) ^ (x.dcr_id?.GetHashCode() ?? 0));

        // Grouping puts all rows of one data container into one group. Each group is later handled
        // by a single worker, so partitions of the same container are never refreshed concurrently
        // by this method.
        var tableVersionPartitions =
          obsoleteTablePartitionVersions
            .GroupBy(tpv => new
              {
                dcr_name = tpv.DataContainerName,
                dcr_id = tpv.DataContainerKey.ToString()
              },
              tableVersionPartitionComparer)
          ;

        // Without an explicit value the provider's configured maximum applies. ParallelOptions
        // rejects 0, and -1 means no limit.
        var parallelism = parallelRefreshes ?? MaximumRefreshCountServingParallel;

        // Each group is one parallel work item, and exceptions thrown inside work items are
        // gathered by the utility rather than stopping at the first one.
        ParallelUtility.ForEachWithAggregatedExceptions(owner, executionOptions, tableVersionPartitions,
          new ParallelOptions { MaxDegreeOfParallelism = parallelism },
          (tableVersionPartition, _, _) =>
          {
            // Counts work items, one per data container group, for the summary trace line.
            Interlocked.Increment(ref parallelRunsCount);

            foreach (var tableVersionPartitionVersion in tableVersionPartition)
            {
              // Each row is refreshed with the shared flush flag and the forced update strategy.
              // The returned pair holds an action code and a strategy code, and both are checked
              // below.
              var result =
                RefreshObsoleteTablePartition(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  tableVersionPartitionVersion,
                  forceFlushEventLogs, false, forcedUpdateStrategy);

              Interlocked.Increment(ref totalRefreshedTablePartitionsCount);

              // Action codes: 0 means no action, 1 means updated and -1 means failed. Any other
              // value throws, which fails that work item.
              switch (result.Item1)
              {
                case 0:
                  Interlocked.Increment(ref noActionTablePartitionsCount);
                  break;
                case 1:
                  Interlocked.Increment(ref updateTablePartitionsCount);
                  break;
                case -1:
                  Interlocked.Increment(ref failedTablePartitionsCount);
                  break;
                default:
                  throw new DraritixSystemException(owner, executionOptions, Errors.FENLADEX0339, $"Unimplemented value '{result.Item1}' for action when refreshing '{tableVersionPartitionVersion.TablePartitionId}'.");
              }

              // Strategy codes: 0 is smart sampling, 1 trickle loading, 2 the default strategy and
              // 3 a fallback to a complete load. Any other value throws.
              switch (result.Item2)
              {
                case 0:
                  Interlocked.Increment(ref smartSamplingCount);
                  break;
                case 1:
                  Interlocked.Increment(ref trickleLoadingCount);
                  break;
                case 2:
                  Interlocked.Increment(ref defaultLoadingCount);
                  break;
                case 3:
                  Interlocked.Increment(ref fallbackCompleteCount);
                  break;
                default:
                  throw new DraritixSystemException(owner, executionOptions, Errors.FENLADEX0340, $"Unimplemented value '{result.Item2}' for strategy when refreshing '{tableVersionPartitionVersion.TablePartitionId}'.");
              }
            }
          },
          YieldedResultSet.Shuffle,
          true,
          true
        );

        // The drop limit scales with the number of partitions refreshed in this run.
        var maxDropCount = calculateMaxDrop(totalRefreshedTablePartitionsCount);

        // Old partition versions are purged only after all parallel work has finished, capped at
        // the computed limit.
        PurgeObsoletePartitionVersions(
          owner, executionOptions, sqlExecutionStep, new long?(maxDropCount));

        DraritixTrace.WriteLine(owner, executionOptions, $"On refresh data container alias '{dataContainerAlias}' a total {totalRefreshedTablePartitionsCount:N0} table partitions were refreshed on {parallelRunsCount:N0} parallel runs. {smartSamplingCount:N0} using smart sampling and {trickleLoadingCount:N0} using trickle-loading. A maximum of {maxDropCount:N0} is dropped.", "itgendch924");

        // The distinct container keys of the refreshed rows are collected; only when all rows
        // share exactly one key is that key passed to the event logs, and otherwise null is
        // passed.
        var averageTablePartitionMillisecondsDuration = obsoleteTablePartitionVersions.Select(dtr => dtr.DataContainerKey).Distinct().ToArray();

        decimal? averageTablePartitionSeconds;

        // The same single-value rule is applied to table entity ids and partition ids in the next
        // two blocks.
        if (averageTablePartitionMillisecondsDuration.Length == 1)
          averageTablePartitionSeconds = averageTablePartitionMillisecondsDuration[0];
        else
          averageTablePartitionSeconds = null;

        var averageTablePartitionMillisecondsRetrieval = obsoleteTablePartitionVersions.Select(dtr => dtr.TableEntityId).Distinct().ToArray();

        decimal? averageTablePartitionSecondsRetrieval;

        if (averageTablePartitionMillisecondsRetrieval.Length == 1)
          averageTablePartitionSecondsRetrieval = averageTablePartitionMillisecondsRetrieval[0];
        else
          averageTablePartitionSecondsRetrieval = null;

        var averageTablePartitionMillisecondsPersistence = obsoleteTablePartitionVersions.Select(dtr => dtr.PartitionId).Distinct().ToArray();

        decimal? averageTablePartitionSecondsPersistence;

        if (averageTablePartitionMillisecondsPersistence.Length == 1)
          averageTablePartitionSecondsPersistence = averageTablePartitionMillisecondsPersistence[0];
        else
          averageTablePartitionSecondsPersistence = null;

        // If the errors bag holds any exception, an error event with the update, no-action and
        // failure counts is registered before the combined exception is thrown.
        if (errors.Count != 0)
        {
          var dcEventLogError =
            new DcEventLog(owner, executionOptions, "itgendch099",
          StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch099_user_message_par3"),
          updateTablePartitionsCount,
          noActionTablePartitionsCount,
          failedTablePartitionsCount),
            averageTablePartitionSeconds,
            averageTablePartitionSecondsRetrieval,
            null,
            null,
            averageTablePartitionSecondsPersistence);
          RegisterEventLog(owner, executionOptions, sqlExecutionStep, dcEventLogError, false);

          // The collected exceptions are simplified into a single exception and thrown; the catch
          // block below then adds the run's counters to it.
          throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, errors);
        }

        string testResultId;
        string testResultMessage;

        // The success message and its identifier differ only by whether the run was limited to
        // obsolete partitions or was a forced refresh of all of them.
        if (includeObsoleteOnly)
        {
          testResultMessage =
            $"Successfully refreshed {updateTablePartitionsCount:N0} table partitions and {noActionTablePartitionsCount:N0} with no action.";
          testResultId = "itgendch115";
        }
        else
        {
          testResultMessage =
            $"Successfully forcefully refreshed {updateTablePartitionsCount:N0} table partitions and {noActionTablePartitionsCount:N0} with no action.";
          testResultId = "itgendch170";
        }

        // The success event reports update and no-action counts; failed refreshes are counted but
        // not mentioned in this message.
        var dcEventLogSuccess =
          new DcEventLog(owner, executionOptions, testResultId,
            testResultMessage,
            averageTablePartitionSeconds,
            averageTablePartitionSecondsRetrieval,
            null,
            null,
            averageTablePartitionSecondsPersistence);

        RegisterEventLog(owner, executionOptions, sqlExecutionStep, dcEventLogSuccess, false);

        string testStatisticsDetails;
        string testStatisticsId;

        // A second event records how many partitions used each loading strategy, again with an
        // identifier that depends on obsolete-only mode.
        if (includeObsoleteOnly)
        {
          testStatisticsDetails =
            $"Default update strategy: {defaultLoadingCount:N0}, trickle loading: {trickleLoadingCount:N0}, smart sampling: {smartSamplingCount:N0}, fallback to complete: {fallbackCompleteCount:N0}.";
          testStatisticsId = "itgendch131";
        }
        else
        {
          testStatisticsDetails =
            $"Default forced update strategy: {defaultLoadingCount:N0}, trickle loading: {trickleLoadingCount:N0}, smart sampling: {smartSamplingCount:N0}, fallback to complete: {fallbackCompleteCount:N0}.";
          testStatisticsId = "itgendch171";
        }

        var dcEventLogStatistics =
          new DcEventLog(owner, executionOptions, testStatisticsId,
            testStatisticsDetails,
            averageTablePartitionSeconds,
            averageTablePartitionSecondsRetrieval,
            null,
            null,
            averageTablePartitionSecondsPersistence);

        RegisterEventLog(owner, executionOptions, sqlExecutionStep, dcEventLogStatistics, false);
      }
      catch (Exception ex)
      {
        // The options and all counters, including values reached before the failure, are attached
        // to the exception under fixed keys.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-include-obsolete-only", includeObsoleteOnly);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-data-container-alias", dataContainerAlias);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-parallel-refreshes", parallelRefreshes);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-forced-update-strategy", forcedUpdateStrategy);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-ready-version-freshness-age-ms", readyVersionMinimumFreshnessAgeMs);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-force-flush-event-logs", forceFlushEventLogs);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-update-table-partitions-count", updateTablePartitionsCount);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-no-action-table-partitions-count", noActionTablePartitionsCount);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-failed-table-partitions-count", failedTablePartitionsCount);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-trickle-loading-count", trickleLoadingCount);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-fallback-complete-count", fallbackCompleteCount);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-smart-sampling-count", smartSamplingCount);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-default-loading-count", defaultLoadingCount);

        // A bare rethrow keeps the original stack trace; the finally block still flushes events.
        throw;
      }
      finally
      {
        // Events are flushed on every exit path: the early return, normal completion and
        // exceptions.
        FlushEvents(owner, executionOptions, sqlExecutionStep, forceFlushEventLogs, true);
      }

      // Only partitions that were actually updated are counted in the result; no-action and failed
      // refreshes are not.
      return updateTablePartitionsCount;
    }

    /// <summary>
    /// Calculate the maximum number of frequently refreshed partitions.
    /// </summary>
    /// <param name="numberOfPartitions">Number of refreshed partitions.</param>
    /// <returns>Maximum number to drop.</returns>
    private long calculateMaxDrop(long numberOfPartitions)
    {
      // The configured factor sets the multiplier applied to the refreshed count: 3 when it is
      // unset, 2 when it is below 2, and otherwise the value itself.
      var maximumDropPercentage = DropBacklogFactor;
      int multiplier;

      if (!maximumDropPercentage.HasValue)
        multiplier = 3;
      else if (maximumDropPercentage.Value < 2)
        multiplier = 2;
      else
        multiplier = maximumDropPercentage.Value;

      // The partition count is raised to at least 3 so that a run with few or no refreshes still
      // allows some purging.
      if (numberOfPartitions < 3L)
        numberOfPartitions = 3L;

      // For example, 5 refreshed partitions with a factor of 4 give a limit of 20, and 4
      // partitions with a factor of 1 give 4 times 2, which is 8.
      var maxDropCount = numberOfPartitions * multiplier;

      // Results of 10 or less become 10. So an empty run with no factor gives 3 times 3, which is
      // 9, and is raised to 10, as is the 8 from the example above.
      if (maxDropCount <= 10L)
        maxDropCount = 10L;

      return maxDropCount;
    }
  }
}
