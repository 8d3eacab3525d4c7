/*
 * Defines the schema upgrade steps for data model versions 20, 21 and 22 of the DataCache
 * repository on a SQL backing database, as one part of the partial DataCacheProvider class. Each
 * EnsureDataModelVnn runs three steps in a fixed order: a before step, then a parallel step that
 * ensures tables match their specifications, then an after step. Table specifications are built by
 * chaining. Each V20 getter starts from its V19 counterpart and each V21 getter from its V20
 * counterpart, and some of them add columns through EnsureColumnExists. The before and after steps
 * pick an action list by provider name and throw for unsupported providers, and V20's before step
 * also raises a retention value stored in the repository.
 */
#region Imports

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Draritix.Data;

using Draritix.Basics;

#endregion

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Draritix SQL provider for DataCache Versions 20 to 22.
/// </summary>
public partial class DataCacheProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Gets the table specification for the set of standard columns plus 'token' and the view naming columns.
  /// </summary>
  private TableSpecification ParameterizedTableSpecificationV20(
    GlobalState                   owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep           sqlExecutionStep
  , AnsiSqlProviderBase              provider
  )
  {
    // Starts from the lane base specification and then layers seven extra columns onto the same
    // object. Every later EnsureColumnExists call mutates this one ts instance, so the order of
    // the calls is the order in which the columns are added to the specification.
    TableSpecification ts =
      InitializeTableLaneV1(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );


    // Free-text column of up to 2000 characters. It may be missing and has no default literal, so
    // existing rows carry no value for it after the upgrade.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "token"
    , "string"
    , 2000
    , null
    , null
    , /* allowMissing */ true
    , null
    , null
    , "V002"
    );

    // The default is built as SQL literal text by wrapping the provider's table qualifier prefix
    // in single quotes. For example, a prefix of abc yields the default text 'abc'. Because the
    // prefix comes from the provider, the default differs between database platforms.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "lv_overall_view_name_prefix"
    , "string"
    , 240
    , null
    , null
    , /* allowMissing */ true
    , null
    , "'" + GetTableQualifierPrefix(provider) + "'"
    , "V002"
    );

    // Both postfix columns default to the same '_r' literal, so the overall view names and the
    // partition view names share a suffix unless rows override it.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "lv_overall_view_name_postfix"
    , "string"
    , 240
    , null
    , null
    , /* allowMissing */ true
    , null
    , "'_r'"
    , "V002"
    );

    // Mirrors the overall prefix column but takes its default from GetTablePartitionPrefix instead
    // of GetTableQualifierPrefix. The partition and overall names can therefore diverge in their
    // prefix while sharing their postfix.
    EnsureColumnExists(
  owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "lv_ptn_view_name_prefix"
    , "string"
    , 240
    , null
    , null
    , /* allowMissing */ true
    , null
    , "'" + GetTablePartitionPrefix(provider) + "'"
    , "V002"
    );

    // Same shape as the overall postfix, at 240 characters with allowMissing true and a default of
    // '_r'. Keep the two in step if the naming convention changes.
    EnsureColumnExists(
    owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "lv_ptn_view_name_postfix"
    , "string"
    , 240
    , null
    , null
    , /* allowMissing */ true
    , null
    , "'_r'"
    , "V002"
    );

    // Unlike the name columns, the two flag columns pass allowMissing false. The quoted default
    // sits in the second-to-last argument slot here, whereas the partition-version flags further
    // down put their literal one slot earlier. Keep the slot unchanged when copying these calls.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "lv_overall_active_flag"
    , "char"
    , 1
    , null
    , null
    , /* allowMissing */ false
    , null
    , "'Y'"
    , "V002"
    );

    // The defaults differ between the two flags: 'Y' for the overall flag and 'N' here. Without an
    // explicit value, a row therefore has the overall flag set and the partition flag unset.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "lv_ptn_active_flag"
    , "char"
    , 1
    , null
    , null
    , /* allowMissing */ false
    , null
    , "'N'"
    , "V002"
    );

    // Returns the same instance that InitializeTableLaneV1 created, now carrying the seven added
    // columns.
    return ts;
  }

  /// <summary>
  /// Ensures V20 is fully installed. 
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private void EnsureDataModelV20(
    Draritix.Basics.GlobalState               owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , IProviderManager      manager
  , AnsiSqlProviderBase backingDatabaseProvider
  , bool                              databaseIsEmpty
  , string                    nonStandardizedPartitionCode
  , SqlExecutionStep             sqlExecutionStep
  )
  {
    // The trailing code identifies this trace message. Each step in this file passes its own
    // distinct code.
    DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V20 is installed.", "itgendci296" );

#pragma warning disable CS0162
    // The cap on concurrent table checks for ActualUpgradeV20. With eleven tasks, an empty
    // database allows all of them to run at once, while a populated one runs at most four at a
    // time.
    int parallelismDataModel =
      databaseIsEmpty
        ? 16
        : 4;
#pragma warning restore CS0162

    // The before step must finish first, because ActualUpgradeV20 only starts after it returns.
    // Anything it prepares in the repository is therefore in place before the tables are checked.
    BeforeUpgradeV20(
      owner
    , executionOptions
    , backingDatabaseProvider
    , nonStandardizedPartitionCode
    , sqlExecutionStep
    );

    // Passes the computed cap through. All eleven table checks complete, or fail together, before
    // the after step runs, because Parallel.Invoke blocks until every action has ended.
    ActualUpgradeV20(
      owner
    , executionOptions
    , backingDatabaseProvider
    , parallelismDataModel
    , nonStandardizedPartitionCode
    , sqlExecutionStep
    );

    // The after step runs last. If ActualUpgradeV20 throws, this call is never reached.
    AfterUpgradeV20(
      owner
    , executionOptions
    , backingDatabaseProvider
    , nonStandardizedPartitionCode
    , sqlExecutionStep
    );
  }

  /// <summary>
  /// Ensures the V20-specific columns and indexes are present.
  /// </summary>
  /// <remarks>
  /// In parallel, because adding a column is an independent task.
  /// </remarks>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private void ActualUpgradeV20(
    GlobalState      owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , AnsiSqlProviderBase    backingDatabaseProvider
  , int          parallelismDataModel
  , string nonStandardizedPartitionCode
  , SqlExecutionStep   sqlExecutionStep
  )
  {
    // The trace is written before any table work starts, so it appears even when a task later
    // fails.
    DraritixTrace.WriteLine(owner, executionOptions, "Run actual upgrade.", "itgendci297" );

    // Runs eleven independent EnsureTableExists calls, one per repository table, with at most
    // parallelismDataModel running concurrently. Each lambda also builds its specification inside
    // the task, so specification construction runs in parallel as well. Parallel.Invoke waits for
    // all actions, and if one or more of them throw, their exceptions are gathered into a single
    // AggregateException after the rest have finished.
    Parallel.Invoke(
      new ParallelOptions { MaxDegreeOfParallelism = parallelismDataModel },
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcDataContainersTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcEventLogTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessagesTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcMyIncomingMessagesTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcPartitionsTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionsTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionVersionsTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablesTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSettingsTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcVersionsTableSpecificationV20(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider))
    );
  }

  /// <summary>
  /// Run after installation.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private void AfterUpgradeV20(
    Draritix.Basics.GlobalState     owner
  , Draritix.Basics.ExecutionOptions            executionOptions
  , AnsiSqlProviderBase    backingDatabaseProvider
  , string nonStandardizedPartitionCode
  , SqlExecutionStep   sqlExecutionStep
  )
  {
    // Uses its own trace code, itgendci298, while its exception code itgendch503 is shared with
    // AfterUpgradeV21.
    DraritixTrace.WriteLine(owner, executionOptions, "Run after upgrade. Typically remove data elements superfluous after upgrade.", "itgendci298" );

    // Assigned in every non-throwing branch of the switch, so the loop below always has a list to
    // iterate.
    List<RepositoryAction> queries;

    // Dispatches on the provider's Name string, not its runtime type, so a provider must report
    // exactly one of the listed names. Oracle and OracleManaged share one branch.
    switch (backingDatabaseProvider.Name)
    {
      case "PostgreSql":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "SqlServer":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "Oracle":
      case "OracleManaged":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "MySql":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      default:
        // Any provider name not matched above ends the upgrade here, before any repository action
        // runs. The message reports the provider's full type name rather than its Name, which
        // helps when the two differ.
        throw new DraritixSystemException(
          owner
        , executionOptions
        , "itgendch503"
        , $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported."
        )
        ;
    }

    GetTablesTableName();

    // Runs the actions one by one in list order on the calling thread. A throwing action stops the
    // rest of the list.
    foreach (RepositoryAction query in queries)
    {
      // Each action receives this provider instance along with the backing database provider, so
      // it can use both the repository-specific and the platform-specific helpers.
      query
      .Execute(
        owner
      , executionOptions
      , backingDatabaseProvider
      , this
      , sqlExecutionStep
      )
      ;
    }
  }

  /// <summary>
  /// Run before installation to ease upgrade.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private void BeforeUpgradeV20(
    Draritix.Basics.GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , AnsiSqlProviderBase backingDatabaseProvider
  , string nonStandardizedPartitionCode
  , SqlExecutionStep sqlExecutionStep
  )
  {
    // Trace code itgendci299 and exception code itgendch504 are specific to this before step,
    // apart from itgendch504 being reused in BeforeUpgradeV21.
    DraritixTrace.WriteLine(owner, executionOptions, "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible.", "itgendci299" );

    // The table name is fetched once and used both inside the update statement text and as the
    // last argument of the RepositoryAction appended after the switch.
    string repositoryOverallView =
      GetTablesTableName();

    List<RepositoryAction> queries;

    // As in the after step, the provider name selects a platform list, and unknown names throw
    // before anything executes, including the retention update appended below.
    switch (backingDatabaseProvider.Name)
    {
      case "PostgreSql":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "SqlServer":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "Oracle":
      case "OracleManaged":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "MySql":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      default:
        // Throwing here also prevents the shared retention update from running against an
        // unsupported platform.
        throw new DraritixSystemException(
          owner
        , executionOptions
        , "itgendch504"
        , $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported."
        )
        ;
    }


    // Appended after the switch, so this update runs for every supported provider and always after
    // the platform-specific actions. It raises sec_metadata_is_droppable to 15 * 86400 = 1,296,000
    // (fifteen days in seconds) only where it is lower. For example, a row holding 86400 becomes
    // 1,296,000, while a row holding 2,000,000 stays as it is. Repeated runs change nothing
    // further. The statement is not partitioned and passes through MacroReplaceViewCreate before
    // execution.
    queries.Add(
      new RepositoryAction(
        "sqlstatement"
      , /* isPartitioned */ false 
      , MacroReplaceViewCreate(
          owner
        , executionOptions
        , sqlExecutionStep
        , $"update {repositoryOverallView} set sec_metadata_is_droppable = 15 * 86400 where sec_metadata_is_droppable < 15 * 86400"
        )
      , null
      , null
      , "Increase default retention of dropped table partition versions metadata in repository to ease analysis of issues."
      , null
      , repositoryOverallView
      )
    );



    // Executes the platform actions first and the retention update last, sequentially and in list
    // order.
    foreach (RepositoryAction query in queries)
    {
      query
      .Execute(
        owner
      , executionOptions
      , backingDatabaseProvider
      , this
      , sqlExecutionStep
      )
      ;
    }
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_containers'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcDataContainersTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Returns the V19 specification unchanged. Version 20 adds nothing to this table, so
    // EnsureTableExists validates the same shape as before.
    return
      GetDcDataContainersTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_event_log'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcEventLogTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Passes straight through to V19, which makes the V20 and V21 event log specifications
    // identical to V19.
    return
      GetDcEventLogTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_incoming_messages'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcIncomingMessagesTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Unchanged from V19. A column added here would also appear in V21, because V21 delegates to
    // this method.
    return
      GetDcIncomingMessagesTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_incoming_message_statistics'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through to the V19 statistics specification.
    return
      GetDcIncomingMessageStatisticsTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_my_incoming_messages'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcMyIncomingMessagesTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through to V19. A new specification is obtained per call, since it is built inside each
    // parallel task.
    return
      GetDcMyIncomingMessagesTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_partitions'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcPartitionsTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through to the V19 partitions specification.
    return
      GetDcPartitionsTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_table_partitions'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcTablePartitionsTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through to the V19 table partitions specification.
    return
      GetDcTablePartitionsTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_table_partition_versions'.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcTablePartitionVersionsTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Unlike its siblings, this getter extends the V19 specification. The three columns below are
    // added on top of it, and V21 in turn adds two more.
    TableSpecification ts =
      GetDcTablePartitionVersionsTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );


    // Path column of up to 500 characters that may be missing and has no default, so the rows that
    // existed before the upgrade receive no path.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "data_file_name_path"
    , "string"
    , 500
    , null
    , null
    , /* allowMissing */ true
    , null
    , null
    , bO
    );

    // One-character flag with allowMissing false and the literal 'Y' in the argument slot that the
    // token and name columns leave null.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "stored_in_database_flag"
    , "char"
    , 1
    , null
    , null
    , /* allowMissing */ false
    , @"'Y'"
    , null
    , bO
    );

    // A companion flag to stored_in_database_flag with the opposite literal 'N'. With these
    // literals as given, an existing row would read as held in the database and not in the cache.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "stored_in_cache_flag"
    , "char"
    , 1
    , null
    , null
    , /* allowMissing */ false
    , @"'N'"
    , null
    , bO
    );

    // Returns V19's columns plus data_file_name_path, stored_in_database_flag and
    // stored_in_cache_flag.
    return ts;
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_tables'.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcTablesTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through to V19 for dc_tables.
    return
      GetDcTablesTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_settings'.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcSettingsTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through to V19 for dc_settings.
    return
      GetDcSettingsTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V20 responsible for 'dc_versions'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcVersionsTableSpecificationV20(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through to V19 for dc_versions.
    return
      GetDcVersionsTableSpecificationV19(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Ensures V21 is fully installed. 
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private void EnsureDataModelV21(
    Draritix.Basics.GlobalState               owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , IProviderManager      manager
  , AnsiSqlProviderBase backingDatabaseProvider
  , bool                              databaseIsEmpty
  , string                    nonStandardizedPartitionCode
  , SqlExecutionStep             sqlExecutionStep
  )
  {
    // Follows the same three-step order as EnsureDataModelV20, with its own trace code.
    DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V21 is installed.", "itgendci300" );

#pragma warning disable CS0162
    // Same cap as in V20. ActualUpgradeV21 has eleven steps, so an empty database can run them all at
    // once, while a populated one runs at most 4 at a time.
    int parallelismDataModel =
      databaseIsEmpty
        ? 16
        : 4;
#pragma warning restore CS0162

    // The before step runs alone, before any table work begins.
    BeforeUpgradeV21(
      owner
    , executionOptions
    , backingDatabaseProvider
    , nonStandardizedPartitionCode
    , sqlExecutionStep
    );

    // Starts the eleven parallel table checks only after BeforeUpgradeV21 has returned without
    // throwing.
    ActualUpgradeV21(
      owner
    , executionOptions
    , backingDatabaseProvider
    , parallelismDataModel
    , nonStandardizedPartitionCode
    , sqlExecutionStep
    );

    // Runs only if every parallel table check succeeded.
    AfterUpgradeV21(
      owner
    , executionOptions
    , backingDatabaseProvider
    , nonStandardizedPartitionCode
    , sqlExecutionStep
    );
  }

  /// <summary>
  /// Ensures the V21-specific columns and indexes are present.
  /// </summary>
  /// <remarks>
  /// In parallel, because adding a column is an independent task.
  /// </remarks>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private void ActualUpgradeV21(
    GlobalState      owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , AnsiSqlProviderBase    backingDatabaseProvider
  , int          parallelismDataModel
  , string nonStandardizedPartitionCode
  , SqlExecutionStep   sqlExecutionStep
  )
  {
    // Shares its message text with the V20 actual step, so only the trace code, itgendci301, tells
    // the two apart in logs.
    DraritixTrace.WriteLine(owner, executionOptions, "Run actual upgrade.", "itgendci301" );

    // Same eleven tables and the same parallel pattern as ActualUpgradeV20, but through the V21
    // getters. Of these, only the table partition versions specification differs from V20.
    Parallel.Invoke(
      new ParallelOptions { MaxDegreeOfParallelism = parallelismDataModel },
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcDataContainersTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcEventLogTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessagesTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcMyIncomingMessagesTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcPartitionsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionVersionsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablesTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSettingsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)),
      () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcVersionsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider))
    );
  }

  /// <summary>
  /// Run after installation.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private void AfterUpgradeV21(
    Draritix.Basics.GlobalState owner
  , Draritix.Basics.ExecutionOptions            executionOptions
  , AnsiSqlProviderBase    backingDatabaseProvider
  , string nonStandardizedPartitionCode
  , SqlExecutionStep   sqlExecutionStep
  )
  {
    // Reuses the exception code itgendch503 from AfterUpgradeV20, so an unsupported-provider error
    // from either after step carries the same code.
    DraritixTrace.WriteLine(owner, executionOptions, "Run after upgrade. Typically remove data elements superfluous after upgrade.", "itgendci302" );

    List<RepositoryAction> queries;

    // Same provider-name dispatch as the other steps. Unknown names throw before anything
    // executes.
    switch (backingDatabaseProvider.Name)
    {
      case "PostgreSql":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "SqlServer":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "Oracle":
      case "OracleManaged":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "MySql":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      default:
        // Its code and message are identical to those in AfterUpgradeV20.
        throw new DraritixSystemException(
          owner
        , executionOptions
        , "itgendch503"
        , $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported."
        )
        ;
    }

    GetTablesTableName();

    // Executes any listed actions sequentially. A failure leaves the later actions unexecuted.
    foreach (RepositoryAction query in queries)
    {
      query
      .Execute(
        owner
      , executionOptions
      , backingDatabaseProvider
      , this
      , sqlExecutionStep
      )
      ;
    }
  }

  /// <summary>
  /// Run before installation to ease upgrade.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private void BeforeUpgradeV21(
    Draritix.Basics.GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , AnsiSqlProviderBase backingDatabaseProvider
  , string nonStandardizedPartitionCode
  , SqlExecutionStep sqlExecutionStep
  )
  {
    // Unlike BeforeUpgradeV20, this step appends no shared action after the switch, so the
    // retention update is not repeated for V21.
    DraritixTrace.WriteLine(owner, executionOptions, "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible.", "itgendci303" );

    GetTablesTableName();

    List<RepositoryAction> queries;

    // Oracle and OracleManaged share a branch, as in the other steps.
    switch (backingDatabaseProvider.Name)
    {
      case "PostgreSql":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "SqlServer":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "Oracle":
      case "OracleManaged":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      case "MySql":
        queries =
          new List<RepositoryAction>
          {
          };

        break;
      default:
        // Reuses itgendch504 from BeforeUpgradeV20.
        throw new DraritixSystemException(
          owner
        , executionOptions
        , "itgendch504"
        , $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported."
        )
        ;
    }


    // Runs in list order on the calling thread, before ActualUpgradeV21 starts.
    foreach (RepositoryAction query in queries)
    {
      query
      .Execute(
        owner
      , executionOptions
      , backingDatabaseProvider
      , this
      , sqlExecutionStep
      )
      ;
    }
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_containers'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcDataContainersTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Delegates to V20, which delegates to V19, so this specification is V19's unchanged.
    return
      GetDcDataContainersTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_event_log'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcEventLogTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Two-step pass-through to the V19 event log specification.
    return
      GetDcEventLogTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_incoming_messages'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcIncomingMessagesTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through by way of V20 to V19.
    return
      GetDcIncomingMessagesTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_incoming_message_statistics'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through by way of V20 to V19.
    return
      GetDcIncomingMessageStatisticsTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_my_incoming_messages'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcMyIncomingMessagesTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through by way of V20 to V19.
    return
      GetDcMyIncomingMessagesTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_partitions'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcPartitionsTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through by way of V20 to V19.
    return
      GetDcPartitionsTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_table_partitions'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcTablePartitionsTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through by way of V20 to V19.
    return
      GetDcTablePartitionsTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_table_partition_versions'.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcTablePartitionVersionsTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Starts from the V20 specification, which already holds the three V20 columns. The result
    // therefore has V19's columns plus five additions.
    TableSpecification ts =
      GetDcTablePartitionVersionsTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );

    // One-character flag with allowMissing false and the literal 'Y'. The last argument is bo,
    // which differs from the bO passed in the V20 additions.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "compressed_in_cache_flag"
    , "char"
    , 1
    , null
    , null
    , /* allowMissing */ false
    , @"'Y'"
    , null
    , bo
    );

    // Same shape as compressed_in_cache_flag, also with the literal 'Y' and the argument bo.
    EnsureColumnExists(
      owner
    , executionOptions
    , sqlExecutionStep
    , provider
    , ts
    , "encrypted_in_cache_flag"
    , "char"
    , 1
    , null
    , null
    , /* allowMissing */ false
    , @"'Y'"
    , null
    , bo
    );

    // Returns V19's columns plus data_file_name_path, stored_in_database_flag,
    // stored_in_cache_flag, compressed_in_cache_flag and encrypted_in_cache_flag.
    return ts;
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_tables'.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcTablesTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through by way of V20 to V19.
    return
      GetDcTablesTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_settings'.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcSettingsTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through by way of V20 to V19.
    return
      GetDcSettingsTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Upgrade to V21 responsible for 'dc_versions'.
  /// Symlink for overall.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private TableSpecification GetDcVersionsTableSpecificationV21(
    GlobalState owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , AnsiSqlProviderBase provider
  )
  {
    // Pass-through by way of V20 to V19.
    return
      GetDcVersionsTableSpecificationV20(
        owner
      , executionOptions
      , sqlExecutionStep
      , provider
      );
  }

  /// <summary>
  /// Ensures V22 is fully installed. 
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
  private void EnsureDataModelV22(
    Draritix.Basics.GlobalState               owner
  , Draritix.Basics.ExecutionOptions executionOptions
  , IProviderManager      manager
  , AnsiSqlProviderBase backingDatabaseProvider
  , bool                              databaseIsEmpty
  , string                    nonStandardizedPartitionCode
  , SqlExecutionStep             sqlExecutionStep
  )
  {
    // Version 22 follows the same before, actual and after sequence as V20 and V21.
    DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V22 is installed.", "itgendci304" );

#pragma warning disable CS0162
    // Uses the same concurrency cap as the earlier versions: 16 on an empty database and 4
    // otherwise.
    int parallelismDataModel =
      databaseIsEmpty
        ? 16
        : 4;
#pragma warning restore CS0162

    // Must complete before the actual step, as in V20 and V21.
    BeforeUpgradeV22(
      owner
    , executionOptions
    , backingDatabaseProvider
    , nonStandardizedPartitionCode
    , sqlExecutionStep
    );

    // Receives the cap computed above. What runs in parallel is decided inside ActualUpgradeV22.
    ActualUpgradeV22(
      owner
    , executionOptions
    , backingDatabaseProvider
    , parallelismDataModel
    , nonStandardizedPartitionCode
    , sqlExecutionStep
    );

    // Runs last. It is skipped if either earlier step throws.
    AfterUpgradeV22(
      owner
    , executionOptions
    , backingDatabaseProvider
    , nonStandardizedPartitionCode
    , sqlExecutionStep
    );
  }
}
