/*
 * Builds the version 19 step of the data cache provider's data model. BeforeUpgradeV19 assembles
 * an ordered list of RepositoryAction objects and runs each in turn: first an engine-specific
 * widening of table_full_qualified_name in the incoming messages table, then two data repairs on
 * forwarded messages, then a purge of orphaned facts. The V19 specification getters start from
 * their V18 counterparts; only the event log, incoming messages and table partition versions
 * getters add columns or an index. EnsureDataModelV2 creates the core tables in two parallel
 * batches, and the private helpers at the end build base specifications and return name prefix
 * templates.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draritix.Data.Providers.DataCache
{
  /// <summary>
  /// DataCache provider.
  /// </summary>
  public partial class DataCacheProvider : GenericServiceDataProvider
  {
    /// <summary>
    /// Instructions to be executed before upgrading from another version to this version. Works only if the version before the update is one of the DataModelFamily.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    void BeforeUpgradeV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , AnsiSqlProviderBase backingDatabaseProvider
      , string nonStandardizedPartitionCode
      , SqlExecutionStep sqlExecutionStep
      )
    {
      // The trace line is written before the action list is built, so it is emitted even when an
      // unsupported provider makes the switch below throw.
      Draritix.Basics.DraritixTrace.WriteLine(
        owner
        , executionOptions
        , "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible."
        , "itgendci294");

      // Computed once and reused in every SQL text below and as the last argument of each
      // sqlstatement action.
      var incomingMessagesTableName = GetIncomingMessagesTableName();
      GetPartitionsTableName();
      GetTablesTableName();
      GetDataContainersTableName();
      GetTablePartitionsTableName();
      GetTablePartitionVersionsTableName();
      GetEventLogTableName();

      // Every branch of the switch either assigns this list or throws, so it is always assigned
      // before the Add calls that follow.
      List<RepositoryAction> upgradeInstructions;

      // Selected by exact string comparison on the provider's Name, so a name that differs only in
      // letter case falls through to the default branch. Each branch widens
      // table_full_qualified_name to 240 characters using its engine's syntax: "alter column ...
      // type" for PostgreSQL, "alter column" for SQL Server, and "modify" for Oracle and MySQL.
      switch (backingDatabaseProvider.Name)
      {
        // Only this branch drops the repository views, and it does so as the very first action.
        // PostgreSQL rejects a column type change while a view depends on that column, so the
        // views must go before the alter statement runs.
        case "PostgreSql":
          // The alter statement passes the incoming messages table name as its last argument, just
          // as every other sqlstatement action in this method does.
          upgradeInstructions = new List<RepositoryAction>
                                {
                                  new RepositoryAction(
                                    "droprepositoryviews"
                                    , true
                                    , null
                                    , null
                                    , null
                                    , null
                                    , null
                                    , null)
                                  , new RepositoryAction(
                                    "sqlstatement"
                                    , false
                                    , "alter table " + incomingMessagesTableName + " alter column table_full_qualified_name type varchar(240)"
                                    , null
                                    , null
                                    , null
                                    , null
                                    , incomingMessagesTableName)
                                }
            ;
          break;
        // SQL Server gets only the column change, with no view drop before it.
        case "SqlServer":
          upgradeInstructions = new List<RepositoryAction>
                                {
                                  new RepositoryAction(
                                    "sqlstatement"
                                    , false
                                    , "alter table " + incomingMessagesTableName + " alter column table_full_qualified_name varchar(240)"
                                    , null
                                    , null
                                    , null
                                    , null
                                    , incomingMessagesTableName)
                                }
            ;
          break;
        // Both Oracle provider names share one branch and run the same varchar2(240) statement.
        case "Oracle":
        case "OracleManaged":
          upgradeInstructions = new List<RepositoryAction>
                                {
                                  new RepositoryAction(
                                    "sqlstatement"
                                    , false
                                    , "alter table " + incomingMessagesTableName + " modify table_full_qualified_name varchar2(240)"
                                    , null
                                    , null
                                    , null
                                    , null
                                    , incomingMessagesTableName)
                                }
            ;
          break;
        case "MySql":
          upgradeInstructions = new List<RepositoryAction>
                                {
                                  new RepositoryAction(
                                    "sqlstatement"
                                    , false
                                    , "alter table " + incomingMessagesTableName + " modify table_full_qualified_name varchar(240)"
                                    , null
                                    , null
                                    , null
                                    , null
                                    , incomingMessagesTableName)
                                }
            ;
          break;
        // An unknown provider name stops the upgrade here, before any action has been executed,
        // because the actions only run in the loop at the end. The message reports the provider's
        // .NET type name, not the Name value that failed to match.
        default:
          throw new Draritix.Basics.DraritixSystemException(
            owner
            , executionOptions
            , "itgendch504"
            , "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
      }

      // The statement contains a {{now}} token and is passed through MacroReplaceViewCreate
      // together with the execution step; the string it returns is the SQL text that the action
      // runs. It stamps only rows flagged 'Y' that have no date: a row with forwarded_flag 'Y' and
      // a null date_forwarded gets the current time, while a row flagged 'N' is left alone.
      var bugFixUpdateDateForwardedNow =
        MacroReplaceViewCreate(
          owner
          , executionOptions
          , sqlExecutionStep
          , "update " + incomingMessagesTableName + " set date_forwarded = {{now}} where date_forwarded is null and forwarded_flag = 'Y'");

      // Appended after the engine-specific actions, so the column change runs first and the data
      // fixes run after it. The sixth argument carries the description of the fix.
      upgradeInstructions.Add(
        new RepositoryAction(
          "sqlstatement"
          , false
          , bugFixUpdateDateForwardedNow
          , null
          , null
          , "Data fix for bug in previous releases: date forwarded column was often not set in previous versions, leading to huge incoming messages table."
          , null
          , incomingMessagesTableName)
      );

      // Marks messages as forwarded when they are still flagged 'N' but name no table. For
      // example, a row with forwarded_flag 'N' and a null table_full_qualified_name becomes 'Y'
      // with date_forwarded set to now, whereas a row flagged 'N' that names a table is left
      // untouched. This statement sets the flag and the date together, so rows it changes do not
      // depend on the earlier date fix.
      var bugFixUpdateOrphanedMessages =
        MacroReplaceViewCreate(
          owner
          , executionOptions
          , sqlExecutionStep
          , "update " + incomingMessagesTableName + " set forwarded_flag = 'Y', date_forwarded = {{now}} where forwarded_flag = 'N' and table_full_qualified_name is null");

      upgradeInstructions.Add(
        new RepositoryAction(
          "sqlstatement"
          , false
          , bugFixUpdateOrphanedMessages
          , null
          , null
          , "Data fix for bug in previous releases: messages for which no replicated table exists were not automatically forwarded despite the table full qualified name left empty."
          , null
          , incomingMessagesTableName)
      );

      // Added last, so it runs after both data fixes. Unlike the sqlstatement actions, it passes
      // null as its last argument and supplies DataModelVersionInstalled in the seventh position.
      upgradeInstructions.Add(
        new RepositoryAction("purgeorphanedfacts", false, null, null, null, null, DataModelVersionInstalled, null)
      );

      // The actions run one after another in list order, and each receives this provider. There is
      // no try/catch here, so an exception from one action ends the loop and the remaining actions
      // do not run.
      foreach (var upgradeInstruction in upgradeInstructions)
      {
        upgradeInstruction.Execute(
          owner
          , executionOptions
          , backingDatabaseProvider
          , this
          , sqlExecutionStep);
      }
    }

    /// <summary>
    /// Returns the data containers table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcDataContainersTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Returns the V18 specification unchanged; the data containers table has the same columns
      // and indexes in V19 as in V18.
      return GetDcDataContainersTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);
    }

    /// <summary>
    /// Returns the event log table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcEventLogTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Starts from the V18 event log specification and adds seven columns through
      // EnsureColumnExists: two decimal id columns and five label strings.
      var tableSpecification = GetDcEventLogTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);

      // Numeric columns pass null for the length and 15 and 0 for precision and scale, giving
      // whole numbers of up to 15 digits. Both id columns here pass true in the same flag position
      // used by the label columns below.
      EnsureColumnExists(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider
        , tableSpecification
        , "tpt_id"
        , "decimal"
        , null
        , 15
        , 0
        , true
        , null
        , null
        , bn);

      EnsureColumnExists(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider
        , tableSpecification
        , "ptn_id"
        , "decimal"
        , null
        , 15
        , 0
        , true
        , null
        , null
        , bn);

      // The string columns reverse the numeric pattern: they pass 240 as the length and null for
      // both precision and scale. All five label columns below share this shape and differ only in
      // name.
      EnsureColumnExists(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider
        , tableSpecification
        , "dcr_label"
        , "string"
        , 240
        , null
        , null
        , true
        , null
        , null
        , bn);

      EnsureColumnExists(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider
        , tableSpecification
        , "tpn_label"
        , "string"
        , 240
        , null
        , null
        , true
        , null
        , null
        , bn);

      EnsureColumnExists(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider
        , tableSpecification
        , "ptn_label"
        , "string"
        , 240
        , null
        , null
        , true
        , null
        , null
        , bn);

      EnsureColumnExists(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider
        , tableSpecification
        , "tpt_label"
        , "string"
        , 240
        , null
        , null
        , true
        , null
        , null
        , bn);

      EnsureColumnExists(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider
        , tableSpecification
        , "tbe_label"
        , "string"
        , 240
        , null
        , null
        , true
        , null
        , null
        , bn);

      return tableSpecification;
    }

    /// <summary>
    /// Returns the incoming messages table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcIncomingMessagesTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Extends the V18 incoming messages specification with a single index and adds no columns.
      var tableSpecification = GetDcIncomingMessagesTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);

      // A non-unique composite index whose leading column is table_full_qualified_name, the same
      // column that BeforeUpgradeV19 widens to 240 characters. A lookup that filters on that
      // column, optionally together with appl_partition_c and forwarded_flag, can use it.
      tableSpecification.Indexes.Add(
        new IndexSpecification(
          owner
          , executionOptions
          , GetLocalIndexPrefix() + "ime_n11"
          , false
          , new[] { "table_full_qualified_name", "appl_partition_c", "forwarded_flag" })
      );

      return tableSpecification;
    }

    /// <summary>
    /// Returns the incoming message statistics table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Returns the V18 statistics specification unchanged.
      return GetDcIncomingMessageStatisticsTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);
    }

    /// <summary>
    /// Returns the my incoming messages table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcMyIncomingMessagesTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Returns the V18 specification unchanged.
      return GetDcMyIncomingMessagesTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);
    }

    /// <summary>
    /// Returns the partitions table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcPartitionsTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Returns the V18 partitions specification unchanged.
      return GetDcPartitionsTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);
    }

    /// <summary>
    /// Returns the table partitions table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcTablePartitionsTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Returns the V18 table partitions specification unchanged.
      return GetDcTablePartitionsTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);
    }

    /// <summary>
    /// Returns the versions table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcTablePartitionVersionsTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Starts from the V18 specification and adds a single column.
      var tableSpecification = GetDcTablePartitionVersionsTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);

      // A one-character string passed with false in the flag position and the default "'S'". The
      // default is written as an SQL literal with its quotes included, like "'C'" and "'-'"
      // elsewhere in this file, while the numeric default "-1" is written without quotes.
      EnsureColumnExists(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider
        , tableSpecification
        , "refresh_origin"
        , "string"
        , 1
        , null
        , null
        , false
        , null
        , "'S'"
        , bn);

      return tableSpecification;
    }

    /// <summary>
    /// Returns the table definitions table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcTablesTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Returns the V18 specification unchanged.
      return GetDcTablesTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);
    }

    /// <summary>
    /// Returns the settings table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcSettingsTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Returns the V18 settings specification unchanged.
      return GetDcSettingsTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);
    }

    /// <summary>
    /// Returns the versions table specification of V19.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    TableSpecification GetDcVersionsTableSpecificationV19(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , AnsiSqlProviderBase provider)
    {
      // Returns the V18 versions specification unchanged.
      return GetDcVersionsTableSpecificationV18(
        owner
        , executionOptions
        , sqlExecutionStep
        , provider);
    }

    /// <summary>
    /// Ensure this version of the data model is installed.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    void EnsureDataModelV2(
      Draritix.Basics.GlobalState owner
      , Draritix.Basics.ExecutionOptions executionOptions
      , IProviderManager manager
      , AnsiSqlProviderBase backingDatabaseProvider
      , bool databaseIsEmpty
      , string nonStandardizedPartitionCode
      , SqlExecutionStep sqlExecutionStep)
    {
      // The trace text names V2, and so does the method itself.
      Draritix.Basics.DraritixTrace.WriteLine(
        owner
        , executionOptions
        , "Ensure data model V2 is installed."
        , "itgendci295");

      // Caps how many actions each Parallel.Invoke below runs at once. With 4, at most four of the
      // first batch's five actions run at the same time; with 16, all five can run together.
      int degreeOfParallelism;

      // An empty database receives the higher cap of 16.
      if (databaseIsEmpty)
      {
        degreeOfParallelism = 16;
      }
      else
      {
        degreeOfParallelism = 4;
      }

      // These two specifications are built on the calling thread before either batch starts, and
      // are used only by the second batch.
      TableSpecification tablePartitionVersionsTableSpecification = GetDcTablePartitionVersionsTableSpecification(
        owner
        , executionOptions
        , sqlExecutionStep
        , backingDatabaseProvider);

      TableSpecification partitionsTableSpecification = GetDcPartitionsTableSpecification(
        owner,
        executionOptions,
        sqlExecutionStep,
        backingDatabaseProvider);

      #region Descriptive

      // Parallel.Invoke returns only after every action has finished. If any action throws, it
      // raises an AggregateException once the actions that started have completed. Each action
      // builds one specification and ensures one table, and all of them share owner,
      // executionOptions and sqlExecutionStep across threads.
      Parallel.Invoke(
        new ParallelOptions() { MaxDegreeOfParallelism = degreeOfParallelism }
        , () =>
          {

            // The specification comes from BuildDataCacheRegistryTable rather than from a getter
            // named like the other four in this batch.
            TableSpecification dataContainersTableSpecification = BuildDataCacheRegistryTable(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider);

            EnsureTables(
              owner,
              executionOptions,
              backingDatabaseProvider,
              nonStandardizedPartitionCode,
              sqlExecutionStep,
              new[]
              {
                dataContainersTableSpecification
              }
            );
          }

        , () =>
          {
            // Each action passes a one-element array to EnsureTables, so every table is ensured in
            // its own call.
            TableSpecification tablesTableSpecification = GetDcTablesTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider);

            EnsureTables(
              owner,
              executionOptions,
              backingDatabaseProvider,
              nonStandardizedPartitionCode,
              sqlExecutionStep,
              new[]
              {
                tablesTableSpecification
              }
            );

          }

        , () =>
          {

            TableSpecification versionsTableSpecification = GetDcVersionsTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider);

            EnsureTables(
              owner,
              executionOptions,
              backingDatabaseProvider,
              nonStandardizedPartitionCode,
              sqlExecutionStep,
              new[]
              {
                versionsTableSpecification
              }
            );
          }

        , () =>
          {
            TableSpecification settingsTableSpecification = GetDcSettingsTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider);

            EnsureTables(
              owner,
              executionOptions,
              backingDatabaseProvider,
              nonStandardizedPartitionCode,
              sqlExecutionStep,
              new[]
              {
                settingsTableSpecification
              }
            );
          }

        , () =>
          {
            TableSpecification myIncomingMessagesTableSpecification = GetDcMyIncomingMessagesTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider);

            EnsureTables(
              owner,
              executionOptions,
              backingDatabaseProvider,
              nonStandardizedPartitionCode,
              sqlExecutionStep,
              new[]
              {
                myIncomingMessagesTableSpecification
              }
            );
          }
      );

      #endregion Descriptive

      // This batch starts only after the first batch has returned, so the table partition versions
      // and partitions tables are ensured after the five tables of the first batch exist. With two
      // actions here, both caps let the two run together.
      Parallel.Invoke(
        new ParallelOptions() { MaxDegreeOfParallelism = degreeOfParallelism }

        , () =>
          {
            // Ensures the table from the specification that was built before the first batch.
            EnsureTables(
              owner,
              executionOptions,
              backingDatabaseProvider,
              nonStandardizedPartitionCode,
              sqlExecutionStep,
              new[]
              {
                tablePartitionVersionsTableSpecification
              }
            );
          }

        , () =>
          {
            // Ensures the table from the partitions specification that was built before the first
            // batch.
            EnsureTables(
              owner,
              executionOptions,
              backingDatabaseProvider,
              nonStandardizedPartitionCode,
              sqlExecutionStep,
              new[]
              {
                partitionsTableSpecification
              }
            );
          }
      );
    }

    /// <summary>
    /// Returns the same template for every provider: the environment prefix and source abbreviation
    /// placeholders followed by an underscore.
    /// </summary>
    private string GetTableQualifierPrefix(
      AnsiSqlProviderBase backingDatabaseProvider)
    {
      return "{environmentprefix}{sourceabbreviation}_";
    }

    /// <summary>
    /// The template adds the table name and a trailing underscore to the qualifier template. The
    /// two leading placeholders have no separator between them: if they were replaced by dev, crm
    /// and orders, the text would read devcrm_orders_.
    /// </summary>
    private string GetTablePartitionPrefix(
      AnsiSqlProviderBase backingDatabaseProvider)
    {
      return "{environmentprefix}{sourceabbreviation}_{tablename}_";
    }

    /// <summary>
    /// Starts from the InitializeTableDataCacheRequest specification and adds five non-unique
    /// single-column indexes: three on the dcr_id, tbe_id and tpn_id id columns, and two on
    /// date_started and category_code. None of these columns is added in this method.
    /// </summary>
    private TableSpecification GetDcEventLogTableSpecification(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
      var tableSpecification = InitializeTableDataCacheRequest(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "elg_dcr_fk", false, new[] { "dcr_id" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "elg_tbe_fk", false, new[] { "tbe_id" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "elg_tpn_fk", false, new[] { "tpn_id" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "elg_n1", false, new[] { "date_started" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "elg_n2", false, new[] { "category_code" }));

      return tableSpecification;
    }

    /// <summary>
    /// Starts from BuildInboundMessageTable, adds seven columns tagged "V002", and then adds eight
    /// non-unique single-column indexes, ime_n1 to ime_n8. The columns date_received, object_entity
    /// and object_key are indexed here but not added in this method.
    /// </summary>
    private TableSpecification GetDcIncomingMessagesTableSpecification(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
      var tableSpecification = BuildInboundMessageTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

      // In these calls the argument after "V002" is null, and the text after it is a description
      // of the column.
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "message_key", "string", 240, null, null, true, null, null, "V002", null, "A unique ID of the message as presented by the sender.");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "subobject_entity", "string", 240, null, null, true, null, null, "V002", null, "Sub-object, such as line with header.");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "subobject_key", "string", 240, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "date_occurred", "datetime", null, null, null, true, null, null, "V002", null, "Occurrence at the originating server (UTC).");
      // The length passed here is one billion, far above the 240 and 2000 lengths used elsewhere
      // in this file.
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "text_payload", "string", 1000000000, null, null, true, null, null, "V002", null, "JSON payload.");
      // cs_ref_key and cs_message_key are the only columns added here with false in the flag
      // position and a default value: -1 for the decimal column and '-' for the string column.
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "cs_ref_key", "decimal", null, 15, 0, false, null, "-1", "V002", null, "Customer Service ID.");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "cs_message_key", "string", 240, null, null, false, null, "'-'", "V002", null, "Customer Service Message Key.");

      // These indexes are added after the columns, and each covers a single column.
      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n1", false, new[] { "cs_ref_key" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n2", false, new[] { "date_received" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n3", false, new[] { "date_occurred" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n4", false, new[] { "object_entity" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n5", false, new[] { "object_key" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n6", false, new[] { "subobject_entity" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n7", false, new[] { "subobject_key" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n8", false, new[] { "cs_message_key" }));

      return tableSpecification;
    }

    private TableSpecification GetDcTablePartitionsTableSpecification(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
      // Unlike the other helpers here, this one builds the specification directly from the table
      // partitions table name with the "tpt" abbreviation, rather than starting from a shared base
      // specification.
      var tableSpecification = CreateTableSpecification(owner, executionOptions, sqlExecutionStep, GetTablePartitionsTableName(), "tpt", null, null);

      // ptn_id and tbe_id are required decimal(15,0) columns, and together they form the unique
      // key added at the end of this method.
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "ptn_id", "decimal", null, 15, 0, false, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "tbe_id", "decimal", null, 15, 0, false, null, null, "V002");
      // seeding_approach is a single char with the default 'C'. It is followed by five optional
      // seeding parameter strings of 2000 characters each.
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_approach", "char", 1, null, null, false, null, "'C'", "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_1", "string", 2000, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_2", "string", 2000, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_3", "string", 2000, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_4", "string", 2000, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_5", "string", 2000, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "ready_version_last", "decimal", null, 15, 0, true, null, null, "V002", null, "Obsolete column to contain the last version being active.");
      // Four statistics groups (row counts, estimated size in characters and seeding time in
      // seconds) each record min, max, first and last values, giving twelve optional decimal(15,0)
      // columns.
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "count_rows_min", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "count_rows_max", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "count_rows_first", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "count_rows_last", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "estimated_size_chars_min", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "estimated_size_chars_max", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "estimated_size_chars_first", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "estimated_size_chars_last", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_time_sec_min", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_time_sec_max", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_time_sec_first", "decimal", null, 15, 0, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_time_sec_last", "decimal", null, 15, 0, true, null, null, "V002");

      // The audit columns are added with the same "V002" tag as the columns above.
      AddAuditColumnsWithSource(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "V002");

      // The only unique index in this file. It allows at most one row per (ptn_id, tbe_id) pair,
      // so the database rejects a second row for the same partition and table.
      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpt_uk_1", true, new[] { "ptn_id", "tbe_id" }));

      return tableSpecification;
    }

    private TableSpecification GetDcTablePartitionVersionsTableSpecification(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
      // Starts from the InitializeTablePartition specification and adds the seeding values used,
      // mirroring the seeding columns of the table partitions table with a _used suffix.
      var tableSpecification = InitializeTablePartition(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

      // Carries the same char(1) type and 'C' default as seeding_approach in the table partitions
      // table.
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_approach_used", "char", 1, null, null, false, null, "'C'", "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_used_1", "string", 2000, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_used_2", "string", 2000, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_used_3", "string", 2000, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_used_4", "string", 2000, null, null, true, null, null, "V002");
      EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, tableSpecification, "seeding_parameter_used_5", "string", 2000, null, null, true, null, null, "V002");

      // Four non-unique indexes, on ptn_id, tbe_id, date_becomes_obsolete and
      // date_becomes_droppable. None of these columns is added in this method.
      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_ptn_fk", false, new[] { "ptn_id" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_tbe_fk", false, new[] { "tbe_id" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_n1", false, new[] { "date_becomes_obsolete" }));

      tableSpecification.Indexes.Add(
        new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_n2", false, new[] { "date_becomes_droppable" }));

      return tableSpecification;
    }
  }
}
