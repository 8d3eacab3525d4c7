/*
 * Describes version 25 of the data cache repository tables and drives the upgrade to version 26.
 * Each V25 table builder starts from the V24 specification of the same table and appends an
 * event_modified column, except the sessions table, which is specified in full here.
 * EnsureDataModelV26 runs three steps in a fixed order: BeforeUpgradeV26, then ActualUpgradeV26,
 * which builds twelve V26 table specifications and ensures each table exists concurrently, then
 * AfterUpgradeV26. The hooks shown here pick a list of repository actions by the backing
 * provider's name, throw for unknown names, and execute the chosen actions one after another.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Cleanup hook run once the V25 tables are in place. The provider name selects the action list:
  /// PostgreSql, SqlServer, OracleManaged, IbmDb2Udb and MySql are accepted, and any other name
  /// throws before any action runs. As written every list is empty, so for a supported provider the
  /// method only writes the trace line.
  /// </summary>
  private void AfterUpgradeV25
  (GlobalState owner
  , ExecutionOptions executionOptions
  , AnsiSqlProviderBase backingDatabaseProvider
  , string nonStandardizedPartitionCode
  , SqlExecutionStep sqlExecutionStep
  )
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Run after upgrade. Typically remove data elements superfluous after upgrade.", "itgendci318", LoggingLevel.Debug);

    // The switch also acts as a guard. Supporting another database means adding a case here and in
    // the other hooks; otherwise that provider fails with the exception below. IbmDb2Udb and MySql
    // share one list, so an action added there runs on both.
    List<RepositoryAction> oldTables = backingDatabaseProvider.Name switch
    {
      "PostgreSql" => new List<RepositoryAction>
      {
      },
      "SqlServer" => new List<RepositoryAction>
      {
      },
      "OracleManaged" => new List<RepositoryAction>
      {
      },
      "IbmDb2Udb" or "MySql" => new List<RepositoryAction>
      {
      },
      _ => throw new DraritixSystemException(owner, executionOptions, "itgendch735", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.")
    };

    // Actions run in list order on the calling thread, each given this provider and the shared
    // execution step; an exception from one action stops the remaining ones.
    foreach (var definition in oldTables)
    {
      definition.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
    }
  }

  /// <summary>
  /// Preparation hook for V25 with the same shape as AfterUpgradeV25: the same provider guard with
  /// its own exception code and the same sequential execution of the selected actions. Its trace
  /// text names removing derived views and indexes and correcting data types as the work that
  /// belongs here, before the table specifications are applied.
  /// </summary>
  private void BeforeUpgradeV25(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible.", "itgendci319", LoggingLevel.Debug);

    // Matching is exact and case-sensitive, because a switch on a string uses ordinal comparison.
    // A provider whose Name differs only in case falls to the throwing default.
    List<RepositoryAction> oldTables = backingDatabaseProvider.Name switch
    {
      "PostgreSql" => new List<RepositoryAction>
      {
      },
      "SqlServer" => new List<RepositoryAction>
      {
      },
      "OracleManaged" => new List<RepositoryAction>
      {
      },
      "IbmDb2Udb" or "MySql" => new List<RepositoryAction>
      {
      },
      _ => throw new DraritixSystemException(owner, executionOptions, "itgendch736", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.")
    };

    // Entries execute strictly in list order, so an action that depends on another must be placed
    // after it.
    foreach (var definition in oldTables)
    {
      definition.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
    }
  }

  /// <summary>
  /// Extends rather than redefines: the V24 builder returns the container table specification and
  /// this method adds one column. Each version's specification is therefore all earlier additions
  /// plus its own, and changing a V24 builder also changes what V25 produces.
  /// </summary>
  private TableSpecification GetDcDataContainersTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcDataContainersTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    // Adds event_modified as a nullable string of at most 30 characters, tagged with
    // DataModelVersionTag. Because it is nullable, existing rows do not need a value when the
    // column is added to a populated table.
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  /// <summary>
  /// Unlike the other V25 builders, the sessions specification is not derived from a V24 builder.
  /// The full column list, the audit columns and three indexes are all declared here, so any change
  /// to the sessions layout must be made in this method.
  /// </summary>
  private TableSpecification GetDcSessionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    // The table is placed in the data cache schema. The suffix ssn is passed to Table and is
    // reused in the index names below.
    var tableSchema = dcSchemaName;
    var tableSuffix = "ssn";

    var result = Table(owner, executionOptions, sqlExecutionStep, tableSchema, tableSuffix);

    #region Columns
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "code", "string", maxLength: 240, nullable: false, columnDescription: DataModelVersionTag);
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "date_last_heart_beat", "datetime", nullable: true, columnDescription: DataModelVersionTag, columnClarification: "Time at which the session last re-registered itself (UTC).");
    // Decimal with precision 15 and scale 0 holds whole numbers only, up to 999,999,999,999,999.
    // The column is not nullable, so inserting a session must supply a count.
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "cnt_heart_beat", "decimal", precision: 15, scale: 0, nullable: false, columnDescription: DataModelVersionTag, columnClarification: "Number of heart beats registered.");
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "process_label", "string", maxLength: 240, nullable: false, columnDescription: DataModelVersionTag, columnClarification: "Operating system specific identification of the session.");
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "machine_name", "string", maxLength: 240, nullable: false, columnDescription: DataModelVersionTag, columnClarification: "Operating system specific identification of the machine.");
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "process_owner", "string", maxLength: 240, nullable: false, columnDescription: DataModelVersionTag, columnClarification: "Operating system specific identification of the user owning the process.");
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "application_name", "string", maxLength: 240, nullable: false, columnDescription: DataModelVersionTag, columnClarification: "Name and version of the application executing the session.");
    // date_start is required while date_end is nullable, so a session row can exist before any end
    // time is recorded. Both are documented as UTC, so writers must convert local times before
    // storing them.
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "date_start", "datetime", nullable: false, columnDescription: DataModelVersionTag, columnClarification: "Time at which the session started (UTC).");
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "date_end", "datetime", nullable: true, columnDescription: DataModelVersionTag, columnClarification: "Time at which the session ended (UTC).");
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "cpu_time_sec", "decimal", precision: 15, scale: 0, nullable: false, columnDescription: DataModelVersionTag, columnClarification: "Number of CPU seconds used.");
    // Allows 2000 characters, well above the 240 used by the other text columns. Apart from
    // event_modified, it is the only text column here that is nullable.
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "process_arguments", "string", maxLength: 2000, nullable: true, columnDescription: DataModelVersionTag, columnClarification: "Arguments given on the command-line to the process.");
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "process_filename", "string", maxLength: 240, nullable: false, columnDescription: DataModelVersionTag, columnClarification: "Name of the process executable.");
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "working_directory", "string", maxLength: 240, nullable: false, columnDescription: DataModelVersionTag, columnClarification: "Working directory of the process.");
    // Adds the same nullable 30-character event_modified column that every other V25 table gains,
    // so the definition matches across tables.
    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);
    // Audit columns are appended after the business columns; AddAuditColumnsWithSource decides
    // their names and types.
    AddAuditColumnsWithSource(owner, executionOptions, sqlExecutionStep, provider, result, DataModelVersionTag);
    #endregion

    // Index names combine dcObjectNamePrefix, the table suffix and a tag. With a prefix P, the
    // three names are Pssn_nk, Pssn_n1 and Pssn_n2, so reusing a tag here would produce a
    // duplicate index name.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{dcObjectNamePrefix}{tableSuffix}_nk", true, new List<string> { "code" }));
    // date_last_heart_beat and date_end each get their own single-column index, separate from the
    // code index.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{dcObjectNamePrefix}{tableSuffix}_n1", false, new List<string> { "date_last_heart_beat" }));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{dcObjectNamePrefix}{tableSuffix}_n2", false, new List<string> { "date_end" }));

    return result;
  }

  /// <summary>
  /// Follows the same pattern as the other V25 builders: take the V24 event log specification and
  /// append event_modified.
  /// </summary>
  private TableSpecification GetDcEventLogTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcEventLogTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  /// <summary>
  /// The V25 incoming messages shape is the V24 shape plus event_modified, with nothing removed or
  /// altered.
  /// </summary>
  private TableSpecification GetDcIncomingMessagesTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcIncomingMessagesTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcIncomingMessageStatisticsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  private TableSpecification GetDcMyIncomingMessagesTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcMyIncomingMessagesTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  /// <summary>
  /// The partitions table gets the same single-column addition, made after all columns the V24
  /// builder already defined.
  /// </summary>
  private TableSpecification GetDcPartitionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcPartitionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  private TableSpecification GetDcTablePartitionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcTablePartitionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  private TableSpecification GetDcTablePartitionVersionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcTablePartitionVersionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  private TableSpecification GetDcTablesTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcTablesTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  private TableSpecification GetDcSettingsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcSettingsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  /// <summary>
  /// The versions table follows the same rule. Keeping the event_modified call identical across
  /// these builders gives the column the same type, length and nullability in every data cache
  /// table.
  /// </summary>
  private TableSpecification GetDcVersionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    var result = GetDcVersionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

    Column(owner, executionOptions, sqlExecutionStep, provider, result, "event_modified", "string", maxLength: 30, nullable: true, columnDescription: DataModelVersionTag);

    return result;
  }

  /// <summary>
  /// Entry point for the V26 upgrade. The three steps must run in order: the before hook prepares
  /// the database, the actual step creates or adapts the twelve tables, and the after hook removes
  /// leftovers. An exception in any step propagates and skips the steps after it.
  /// </summary>
  private void EnsureDataModelV26
  (GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , IProviderManager manager
  , AnsiSqlProviderBase backingDatabaseProvider
  , bool databaseIsEmpty
  , string nonStandardizedPartitionCode
  )
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V26 is installed.", "itgendci320", LoggingLevel.Debug);

    // An empty database gets 16 concurrent table tasks and an existing one gets 4. With 12 tables,
    // 16 lets every table be handled at once, while 4 allows at most four tables to be worked on
    // simultaneously.
    var parallelismDataModel = databaseIsEmpty
      ? 16
      : 4
      ;

    BeforeUpgradeV26(owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);
    ActualUpgradeV26(owner, executionOptions, backingDatabaseProvider, parallelismDataModel, nonStandardizedPartitionCode, sqlExecutionStep);
    AfterUpgradeV26(owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);
  }

  /// <summary>
  /// Each action builds one V26 table specification and passes it to EnsureTableExists with a retry
  /// limit of 10. Because the actions run concurrently, owner, executionOptions, sqlExecutionStep
  /// and the backing provider are shared across threads and must tolerate that.
  /// </summary>
  private void ActualUpgradeV26(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, int parallelismDataModel, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Run actual upgrade.", "itgendci321", LoggingLevel.Debug);

    // Parallel.Invoke returns only after every action has finished. If any action throws, the
    // others still run and the exceptions are rethrown together as an AggregateException.
    // MaxDegreeOfParallelism caps how many actions run at the same moment, not how many run in
    // total.
    Parallel.Invoke(
      new ParallelOptions { MaxDegreeOfParallelism = parallelismDataModel },
      () =>
      {
        // The order of the actions does not fix the order of execution. Each table is handled
        // independently, so no table may depend on another table being created first.
        var tableSpecification = GetDcVersionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcTablesTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcTablePartitionVersionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcTablePartitionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcSettingsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcPartitionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcMyIncomingMessagesTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcIncomingMessagesTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcEventLogTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        var tableSpecification = GetDcDataContainersTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      },
      () =>
      {
        // Sessions is the twelfth table. Adding a table to the data model means adding another
        // action of the same form here.
        var tableSpecification = GetDcSessionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, retryLimit: 10);
      }
    );
  }

  /// <summary>
  /// Cleanup hook after V26. It uses the same provider guard and sequential execution as the V25
  /// hooks, with its own exception code.
  /// </summary>
  private void AfterUpgradeV26
  (GlobalState owner
  , ExecutionOptions executionOptions
  , AnsiSqlProviderBase backingDatabaseProvider
  , string nonStandardizedPartitionCode
  , SqlExecutionStep sqlExecutionStep
  )
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Run after upgrade. Typically remove data elements superfluous after upgrade.", "itgendci322", LoggingLevel.Debug);

    // With every list empty, supported providers pass straight through; only an unrecognised
    // provider name has an effect, by raising the exception.
    List<RepositoryAction> oldTables = backingDatabaseProvider.Name switch
    {
      "PostgreSql" => new List<RepositoryAction>
      {
      },
      "SqlServer" => new List<RepositoryAction>
      {
      },
      "OracleManaged" => new List<RepositoryAction>
      {
      },
      "IbmDb2Udb" or "MySql" => new List<RepositoryAction>
      {
      },
      _ => throw new DraritixSystemException(owner, executionOptions, "itgendci205", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.")
    };

    // This hook runs only after all parallel table work in ActualUpgradeV26 has completed, so
    // actions added here can rely on every V26 table already being in place.
    foreach (var definition in oldTables)
    {
      definition.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
    }
  }
}
