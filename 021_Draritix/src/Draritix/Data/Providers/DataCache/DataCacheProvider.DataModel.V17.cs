/*
 * Builds table specifications for a cache data model and makes sure those tables exist in a
 * backing SQL database. Most private methods here are thin accessors: they pass the same four
 * arguments (state, options, SQL step, backing provider) to a Build or Get method and return its
 * result unchanged. A few Create methods take such a base specification, add columns or an index
 * to that same object and return it. EnsureDataModelV17 writes a trace line, then runs one
 * delegate per table under Parallel.Invoke. Each delegate builds a specification and hands it to
 * EnsureTableExists with the partition code. The delegates can run at the same time and in any
 * order, so no step may rely on another having finished first.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{

  /// <summary>
  /// Returns whatever BuildOverallViewNameTable produces. GetAliasTableSpec, and
  /// GetLatestAliasTableSpec through it, end here, so a change in this method changes the alias
  /// table that EnsureDataModelV17 ensures.
  /// </summary>
  private TableSpecification GetPrimaryTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildOverallViewNameTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// Starts from the BuildVersion14Table11 specification, then adds a guid column and an index on
  /// that column. GetGuidTableSpec and GetLatestGuidTableSpec both end here.
  /// </summary>
  private TableSpecification CreateGuidIndexedTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    // The base specification is extended in place, and this same object is what the method
    // returns.
    TableSpecification result = BuildVersion14Table11(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

    // Declares guid with type string, 60 passed right after the type, false where the decimal
    // columns in this class pass true, a quoted string literal as a default argument, and
    // DataModelV15Tag rather than the V16 tag used by the other added columns.
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "guid", "string", 60, null, null, false, null, "'CCDDEEFF-0000-0000-AFC4-9AA822ABCFDF'", DataModelV15Tag, null, null, null);

    // The index name is GetLocalIndexPrefix() followed by a fixed suffix, and the index lists only
    // the guid column. That column is added on the line above, before this index refers to it.
    IndexSpecification isGuid = new(owner, executionOptions, GetLocalIndexPrefix() + "elg_n3", false, new List<string> { "guid" });
    // Only appends to the specification's Indexes list. The index reaches the database through
    // whatever later consumes the specification, such as EnsureTableExists in EnsureDataModelV17.
    result.Indexes.Add(isGuid);

    return result;
  }

  /// <summary>
  /// The accessors from here down to GetCacheTableSpec map readable names onto numbered builders.
  /// Index maps to Table10, audit to Table08, archive to Table07, history to Table06, snapshot to
  /// Table04, summary to Table03, check to Table02, statistics to Table05 and cache to Table01.
  /// </summary>
  private TableSpecification GetIndexTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildVersion14Table10(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification GetAuditTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildVersion14Table08(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification GetArchiveTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildVersion14Table07(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification GetHistoryTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildVersion14Table06(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// CreateRowCountStatsTable builds on this snapshot specification, so columns defined by
  /// BuildVersion14Table04 appear alongside the counters it adds.
  /// </summary>
  private TableSpecification GetSnapshotTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildVersion14Table04(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// CreateRowChangeStatsTable extends the result of this accessor with its five counters.
  /// </summary>
  private TableSpecification GetSummaryTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildVersion14Table03(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// CreateRowCheckTable extends the result of this accessor with two check columns.
  /// </summary>
  private TableSpecification GetCheckTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildVersion14Table02(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification GetStatisticsTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildVersion14Table05(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification GetCacheTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return BuildVersion14Table01(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }


  /// <summary>
  /// This accessor, the guid accessor and the Legacy accessors below each forward to one accessor
  /// above without touching the result. Each returns exactly what its target returns.
  /// </summary>
  private TableSpecification GetAliasTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetPrimaryTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// Unlike the other forwarding accessors, this one lands on a Create method, so its result
  /// carries an extra column and index.
  /// </summary>
  private TableSpecification GetGuidTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return CreateGuidIndexedTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification GetLegacyIndexTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetIndexTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification GetLegacyAuditTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetAuditTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification GetLegacyArchiveTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetArchiveTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification GetLegacyHistoryTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetHistoryTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// Takes the snapshot specification (BuildVersion14Table04) and adds 31 columns to it: 30 decimal
  /// and one datetime, all passed DataModelV16Tag.
  /// </summary>
  private TableSpecification CreateRowCountStatsTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    TableSpecification result = GetSnapshotTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

    // The counters come in five families: previous, delta, deleted, inserted and updated. Each
    // family has _min, _max, _first, _last and _total columns, and the method also adds check min
    // and max columns and three plain totals. Every decimal column passes the same null, 15, 0,
    // true pattern, so changing one column's shape means editing its own line; no setting is
    // shared.
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "check_count_rows_min", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "check_count_rows_max", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    // count_rows_total, estimated_size_chars_total and seeding_time_sec_total are single totals
    // without min, max, first or last companions.
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_total", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "estimated_size_chars_total", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "seeding_time_sec_total", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_previous_min", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_previous_max", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_previous_first", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_previous_last", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_previous_total", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_delta_min", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_delta_max", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_delta_first", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_delta_last", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_delta_total", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_deleted_min", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_deleted_max", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_deleted_first", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_deleted_last", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_deleted_total", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_inserted_min", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_inserted_max", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_inserted_first", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_inserted_last", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_inserted_total", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_updated_min", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_updated_max", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_updated_first", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_updated_last", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_updated_total", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    // The only non-decimal column. It passes null in all three positions where the decimal columns
    // pass null, 15 and 0.
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "date_row_cnt_last_change", "datetime", null, null, null, true, null, null, DataModelV16Tag, null, null, null);

    return result;
  }

  /// <summary>
  /// Adds five single-value counters to the summary specification (BuildVersion14Table03). Their
  /// names are the stems that CreateRowCountStatsTable extends with _min, _max, _first, _last and
  /// _total.
  /// </summary>
  private TableSpecification CreateRowChangeStatsTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    TableSpecification result = GetSummaryTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_previous", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_delta", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_deleted", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_inserted", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "count_rows_updated", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);

    return result;
  }

  /// <summary>
  /// Adds only check_count_rows_min and check_count_rows_max to the check specification
  /// (BuildVersion14Table02). The arguments match those used for the same two names in
  /// CreateRowCountStatsTable.
  /// </summary>
  private TableSpecification CreateRowCheckTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    TableSpecification result = GetCheckTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "check_count_rows_min", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);
    EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "check_count_rows_max", "decimal", null, 15, 0, true, null, null, DataModelV16Tag, null, null, null);

    return result;
  }

  /// <summary>
  /// Returns BuildVersion14Table05 through GetStatisticsTableSpec, with nothing added.
  /// </summary>
  private TableSpecification GetLegacyStatisticsTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetStatisticsTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// Returns BuildVersion14Table01 through GetCacheTableSpec, with nothing added.
  /// </summary>
  private TableSpecification GetLegacyCacheTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetCacheTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// Ensure that data model V17 is existing.
  /// </summary>
  private void EnsureDataModelV17(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
    AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode)
  {
    // Traced once under its own identifier, before any table work starts.
    DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V17 is installed.", "itgendci286");

    // An empty database allows up to 16 delegates at once; any other allows up to 4. There are 12
    // delegates below, so on an empty database all of them may run together. Otherwise at most
    // four run at any moment and the rest wait for a free slot.
    int maximumParallellism = databaseIsEmpty
      ? 4 * 4
      : 1 * 4;

    // Parallel.Invoke returns only after every delegate has finished. If some throw, the others
    // still run, and the exceptions come back together as one AggregateException, so one failing
    // table does not stop the rest from being ensured.
    Parallel.Invoke(new ParallelOptions {MaxDegreeOfParallelism = maximumParallellism},

      () =>
      {
        {
          // Each delegate builds its specification in its own block and passes it to
          // EnsureTableExists with the shared partition code and 10 as the last argument. Every
          // block declares its own gpfiTable, so no local variable is shared between threads.
          TableSpecification gpfiTable = CreateAxTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
        {
          // Same pattern as the delegate above, for the specification from
          // CreateAwTableSpecification.
          TableSpecification gpfiTable = CreateAwTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
        {
          // CreateAWTableSpecification and CreateAwTableSpecification differ only in letter case.
          // They are separate methods, each called in its own delegate.
          TableSpecification gpfiTable = CreateAWTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
        {
          // The partition view table goes through the same EnsureTableExists call with the same
          // partition code and last argument as its neighbours.
          TableSpecification gpfiTable = CreatePtnViewTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
        {
          // CreateAXTableSpecification is separate from CreateAxTableSpecification in the first
          // delegate, though the names differ only in case.
          TableSpecification gpfiTable = CreateAXTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
        {
          // Another independent delegate; it may start before or after any of the others.
          TableSpecification gpfiTable = CreateAVTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
        {
          // CreateAuTableSpecification is separate from CreateAUTableSpecification in the next
          // delegate, though the names differ only in case.
          TableSpecification gpfiTable = CreateAuTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
        {
          // Runs independently of the Au delegate above, even though the two builders differ only
          // in letter case.
          TableSpecification gpfiTable = CreateAUTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
      },

      () =>
      {
        {
          // This delegate comes after the empty one in the argument list, but list position sets
          // no execution order under Parallel.Invoke.
          TableSpecification gpfiTable = CreateAtTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
        {
          // Reaches CreateGuidIndexedTable through GetLatestGuidTableSpec and GetGuidTableSpec, so
          // this table carries the guid column and its index.
          TableSpecification gpfiTable = GetLatestGuidTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      },

      () =>
      {
        {
          // Reaches BuildOverallViewNameTable through GetLatestAliasTableSpec, GetAliasTableSpec
          // and GetPrimaryTableSpec, with nothing added on the way.
          TableSpecification gpfiTable = GetLatestAliasTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
          EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, gpfiTable, 10);
        }
      }
    );
  }

  /// <summary>
  /// The first link of a three-step forwarding chain that ends in BuildOverallViewNameTable.
  /// </summary>
  private TableSpecification GetLatestAliasTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetAliasTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// The first link of the chain that ends in CreateGuidIndexedTable, so its result includes the
  /// guid column and index.
  /// </summary>
  private TableSpecification GetLatestGuidTableSpec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetGuidTableSpec(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }
}
