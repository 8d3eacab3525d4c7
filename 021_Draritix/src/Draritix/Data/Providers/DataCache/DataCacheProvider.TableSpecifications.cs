/*
 * Registers a fixed set of repository views as generic entities, lists the table specifications
 * for the custom repository tables, runs named special actions against the backing database, and
 * sets one column's value across a table. Registration first runs the base class registration and
 * then adds each view in turn to the same metadata object. Each table specification comes from a
 * small wrapper that forwards its arguments to a builder. The two column-update helpers validate
 * their inputs, build a query object that either filters on nulls or has no filter, and pass it to
 * UpdateField. UpdateField standardizes the column name, builds the table's field collection and a
 * one-value parameter list, and calls Update on the backing provider. Each of the three update
 * methods adds its own context keys to any exception's Data and then rethrows it.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Adds the repository views to the data container metadata so they can be queried like other
  /// entities. All of them go into MainCatalog under "Draritix" with type "view", and each has a
  /// resource key, a description and a short column alias.
  /// </summary>
  protected override void RegisterDataContainerMetadata(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection connection,
    DataContainerMetadata dataContainerMetadata)
  {
    // The base class registration runs first, and the views below are then added to the same
    // dataContainerMetadata instance.
    base.RegisterDataContainerMetadata(
      owner,
      executionOptions,
      sqlExecutionStep,
      connection,
      dataContainerMetadata);

    DatabaseCatalogs databaseCatalogs = new();

    // The arguments follow the positional order of AddGenericEntity. The name, "view", a
    // "{res:...}" resource key and the primary key column are the values that change from call to
    // call. The named arguments description and uniqueColumnNameAlias sit in their own positional
    // slots, which C# requires before unnamed arguments can follow, so the trailing null, null,
    // false still bind by position.
    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_data_containers",
      "view",
      "{res:fenladex_data_containers}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "dcr_id",
      null, false, true, false, false, false,
      description: "Bundle of one or more partitions with data in tables associated with a physical source.",
      uniqueColumnNameAlias: "dcr",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_partitions",
      "view",
      "{res:fenladex_partitions}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "ptn_id",
      null, false, true, false, false, false,
      description: "A unique set of data in tables, typically for a combination of legal entity and a physical source defined by a data container.",
      uniqueColumnNameAlias: "ptn",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_event_log",
      "view",
      "{res:fenladex_events}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "deg_id",
      null, false, true, false, false, false,
      description: "An action by the software and is typically used to aid analysis of what happened when.",
      uniqueColumnNameAlias: "deg",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_settings",
      "view",
      "{res:fenladex_settings}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "stg_id",
      null, false, true, false, false, false,
      description: "Central configuration of the software consisting of settings and defaults for configuration of other objects such as tables.",
      uniqueColumnNameAlias: "stg",
      null, null, false);

    // This view passes "stg_id" as its key column, the same value dc_settings uses, while its
    // alias is "rct".
    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_repository_contents",
      "view",
      "{res:fenladex_repository_contents}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "stg_id",
      null, false, true, false, false, false,
      description: "Contents of the tables in the repository for support purposes.",
      uniqueColumnNameAlias: "rct",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_tables",
      "view",
      "{res:fenladex_tables}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "tbe_id",
      null, false, true, false, false, false,
      description: "Structure for all rows in a data set.",
      uniqueColumnNameAlias: "tbe",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_sessions",
      "view",
      "{res:fenladex_sessions}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "ssn_id",
      null, false, true, false, false, false,
      description: "Current and historical sessions connecting to the repository.",
      uniqueColumnNameAlias: "ssn",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_table_partition_versions",
      "view",
      "{res:fenladex_table_partition_versions}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "tpn_id",
      null, false, true, false, false, false,
      description: "Data set replicated from a table for a specific partition at a specific moment in time.",
      uniqueColumnNameAlias: "tpn",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_table_partitions",
      "view",
      "{res:fenladex_table_partitions}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "tpt_id",
      null, false, true, false, false, false,
      description: "Structure for all rows in a data set of a specific partition.",
      uniqueColumnNameAlias: "tpt",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_versions",
      "view",
      "{res:fenladex_installation_history}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "vsn_id",
      null, false, true, false, false, false,
      description: "Repository data model version installed.",
      uniqueColumnNameAlias: "vsn",
      null, null, false);

    // From here through dc_physical_statistics the views pass null as the primary key column list,
    // so they are registered without a key column. The four views before this one pass an "_id"
    // column at that position.
    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_warnings",
      "view",
      "{res:fenladex_warnings}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      primaryKeyColumnList: null,
      null, false, true, false, false, false,
      description: "Warnings on the loading process.",
      uniqueColumnNameAlias: "vsn",
      null, null, false);

    // Alias "vsn" appears here as it does on dc_versions and dc_warnings, so the alias alone does
    // not identify one view.
    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_warning_statistics",
      "view",
      "{res:fenladex_warning_statistics}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      primaryKeyColumnList: null,
      null, false, true, false, false, false,
      description: "Statistics on the warnings.",
      uniqueColumnNameAlias: "vsn",
      null, null, false);

    // Another keyless registration, this time with its own alias "fsc".
    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_fact_size_statistics",
      "view",
      "{res:fenladex_fact_size_statistics}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      primaryKeyColumnList: null,
      null, false, true, false, false, false,
      description: "Statistics on the size of facts.",
      uniqueColumnNameAlias: "fsc",
      null, null, false);

    // Keyless like the statistics views above it, with alias "psc".
    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_physical_statistics",
      "view",
      "{res:fenladex_physical_statistics}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      primaryKeyColumnList: null,
      null, false, true, false, false, false,
      description: "Statistics on the physical storage.",
      uniqueColumnNameAlias: "psc",
      null, null, false);

    // The key here is a code column, "tse_code", and not a numeric id like the other keyed views.
    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_tpn_states",
      "view",
      "{res:fenladex_table_version_states}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "tse_code",
      null, false, true, false, false, false,
      description: "Meaning of state value for table partition versions.",
      uniqueColumnNameAlias: "tse",
      null, null, false);

    // This and the two views that follow go back to single "_id" key columns with their own
    // aliases.
    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_incoming_messages",
      "view",
      "{res:fenladex_incoming_messages}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "ime_id",
      null, false, true, false, false, false,
      description: "Trickle loading events received from Customer Service for seeding new tables on basis of deltas.",
      uniqueColumnNameAlias: "ime",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_ime_statistics",
      "view",
      "{res:fenladex_incoming_message_statistics}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "imc_id",
      null, false, true, false, false, false,
      description: "Statistics of incoming messages received over time.",
      uniqueColumnNameAlias: "imc",
      null, null, false);

    AddGenericEntity(
      owner,
      executionOptions,
      sqlExecutionStep,

      dataContainerMetadata,
      MainCatalog,
      "Draritix",
      "dc_my_incoming_messages",
      "view",
      "{res:fenladex_my_incoming_messages}",
      null, null, null, false, false, null,
      null,
      null,
      null,
      null,
      "mie_id",
      null, false, true, false, false, false,
      description: "Events received from Customer Service for custom business processes.",
      uniqueColumnNameAlias: "mie",
      null, null, false);
  }

  /// <summary>
  /// Builds the table specifications for the repository tables through their wrappers. The
  /// collection expression evaluates its elements from left to right, so the specifications are
  /// built and stored in the order listed. That gives 11 entries, starting with data containers and
  /// ending with table partitions. Only some of the registered views appear here; for example,
  /// dc_warnings and the statistics views have no entry.
  /// </summary>
  private List<TableSpecification> GetCustomTableSpecifications(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      AnsiSqlProviderBase backingDatabaseProvider
      )
  {
    // Each element gets the same four arguments unchanged, so one backing provider and one
    // execution step are shared by every builder.
    return
        [
          DC273399_GetDcDataContainersTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DCA6BB85_GetDcSessionsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DC8C30E7_GetDcIncomingMessagesTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DCFA7236_GetDcEventLogTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DCB1D0F7_GetDcPartitionsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DC5628A7_GetDcTablePartitionVersionsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DC791555_GetDcTablesTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DC4DB61B_GetDcVersionsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DCDE27B5_GetDcIncomingMessageStatisticsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
          DC2A2A14_GetDcTablePartitionsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
        ];
  }

  /// <summary>
  /// Each wrapper passes its four arguments unchanged to the V26 builder for its table. To change
  /// which builder a table uses, edit only its wrapper.
  /// </summary>
  private TableSpecification DC5628A7_GetDcTablePartitionVersionsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcTablePartitionVersionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// Table partitions get their specification from the V26 builder, as every wrapper here does.
  /// </summary>
  private TableSpecification DC2A2A14_GetDcTablePartitionsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcTablePartitionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification DC791555_GetDcTablesTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcTablesTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification DC4DB61B_GetDcVersionsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcVersionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification DC8E03CF_GetDcSettingsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcSettingsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification DCB1D0F7_GetDcPartitionsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcPartitionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification DCFA7236_GetDcEventLogTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcEventLogTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification DC8C30E7_GetDcIncomingMessagesTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcIncomingMessagesTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification DCDE27B5_GetDcIncomingMessageStatisticsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcIncomingMessageStatisticsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// Data containers are the first entry in the list built by GetCustomTableSpecifications.
  /// </summary>
  private TableSpecification DC273399_GetDcDataContainersTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcDataContainersTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  private TableSpecification DCA6BB85_GetDcSessionsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
  {
    return GetDcSessionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
  }

  /// <summary>
  /// Executes special functionality.
  /// </summary>
  /// <param name="owner">Part of a tree of executing providers for diagnostic purposes when tracing.</param>
  /// <param name="executionOptions">Set of options for execution.</param>
  /// <param name="connector">Machinery for backing DBMS.</param>
  /// <param name="backingDatabaseProvider">Connector implementation for backing DBMS.</param>
  /// <param name="transactionPossible">Is a transaction possible.</param>
  /// <param name="specialNameAsString">Name of the special to execute.</param>
  /// <param name="sqlExecutionStep">Execution step to evaluate.</param>
  /// <param name="parameter1">Value of parameter 1.</param>
  /// <param name="parameter2">Value of parameter 2.</param>
  /// <exception cref="DraritixSystemException">If the connection manager, backing database connector or special name is missing.</exception>
  /// <exception cref="ValidationException">If the special name is not known.</exception>
  private void ExecuteSpecial(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IProviderManager connector,
      AnsiSqlProviderBase backingDatabaseProvider,
      bool transactionPossible,
      string specialNameAsString,
      SqlExecutionStep sqlExecutionStep,
      object parameter1 = null, object parameter2 = null)
  {
    // The trace is written before any checks, so a call that then fails on a missing argument is
    // still logged with the requested name.
    DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Execute special '{specialNameAsString}'.",
        "itgendci273");

    // The checks run in this order: connector, then provider, then name. The first missing value
    // decides which error code is thrown.
    if (connector is null)
    {
      throw new DraritixSystemException(owner, executionOptions,
          "itgendch541",
          "Missing connection manager.");
    }

    if (backingDatabaseProvider is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch542",
          "Missing backing database connector.");
    }

    // An empty name is rejected the same way as null, so an empty string never reaches the switch.
    if (string.IsNullOrEmpty(specialNameAsString))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch543",
          "Missing special name.");
    }

    // The switch below adds one action for each recognised name; the loop afterwards runs whatever
    // the list holds.
    List<RepositoryAction> specialActionDefinitions = [];

    // A C# switch on a string matches exact, case-sensitive values. For example, passing
    // RepositoryAction.DropRepositoryViewsCategory adds the single "droprepositoryviews" action,
    // and a name that differs only in case goes to the default case.
    switch (specialNameAsString)
    {
      case RepositoryAction.DropRepositoryViewsCategory:
        specialActionDefinitions.Add(new("droprepositoryviews", true));
        break;

      case RepositoryAction.DropFactsViewsCategory:
        specialActionDefinitions.Add(new("dropfactsviews", true));
        break;

      // An unknown name throws before any action runs. The translated user message is formatted
      // with the name that was given, and the hint is formatted with DropRepositoryViewsCategory.
      default:
        throw new ValidationException(owner, executionOptions,
            "itgendch544",
            StringifyFormat.FormatSafe(
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch544_user_message_par1"),
              specialNameAsString),
            StringifyFormat.FormatSafe(
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch544_hint_par1"),
              RepositoryAction.DropRepositoryViewsCategory));
    }

    // Actions run in list order. Each gets the backing provider and this provider instance. An
    // exception from one action propagates and stops any later actions.
    foreach (RepositoryAction specialActionDefinition in specialActionDefinitions)
    {
      specialActionDefinition
        .Execute(
          owner,
          executionOptions,
          backingDatabaseProvider,
          this,
          sqlExecutionStep
        );
    }
  }

  [Obfuscation(Feature = "renaming", Exclude = true)]
  private void UpdateFieldWhereNull(
      GlobalState owner,
      ExecutionOptions executionOptions,
      AnsiSqlProviderBase backingDatabaseProvider,
      TableSpecification tableSpecification,
      string fieldName,
      object fieldValue,
      SqlExecutionStep sqlExecutionStep,
      string dotnetDataType = "string")
  {
    // The try also covers the argument checks, so even the missing-specification exception gets
    // the context keys. tableSpecification?.Name keeps that from failing when the specification is
    // null.
    try
    {
      if (tableSpecification is null)
      {
        throw new DraritixSystemException(owner, executionOptions,
            "itgendch426",
            "Table specification is missing.");
      }

      if (backingDatabaseProvider is null)
      {
        throw new DraritixSystemException(owner, executionOptions,
            "itgendch427",
            "Backing database provider is missing.");
      }

      // A new query object starts with no filters; the one added next limits the update.
      QueryObject queryObject = new();

      // The filter column is built from the caller's fieldName and dotnetDataType, and the filter
      // is IsNull with a null compare value. After one run with a non-null value, the same column
      // has no nulls left, so a second run matches zero rows.
      queryObject
        .AddFilter(owner, executionOptions,
          new DatabaseColumn(owner, executionOptions,
              fieldName,
              dotnetDataType, null),
          CompareOperator.IsNull, null);

      (ActionResultStatus status, long rowCount) result =
        UpdateField(owner, executionOptions,
          backingDatabaseProvider,
          tableSpecification,
          fieldName, fieldValue,
          queryObject,
          dotnetDataType,
          sqlExecutionStep);

      // The row count is formatted with N0, so 1234 updated rows appear as "1,234" under an en-US
      // culture. The separator depends on the current culture.
      DraritixTrace.WriteLine(owner, executionOptions,
          $"Updated the null values in '{fieldName}' for {result.rowCount:N0} rows to be '{fieldValue}'.",
          "itgendci274");
    }
    catch (Exception e)
    {
      // These keys carry an update-field-where-null prefix, so they sit next to the update-field
      // keys that UpdateField adds to the same exception rather than colliding with them.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-update-field-where-null-name", fieldName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-update-field-where-null-dotnet-data-type", dotnetDataType);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-update-field-where-null-table-name", tableSpecification?.Name);

      // A bare throw rethrows the same exception with its original stack trace, now carrying the
      // added Data entries.
      throw;
    }
  }

  [Obfuscation(Feature = "renaming", Exclude = true)]
  private void UpdateFieldAnywhere(
      GlobalState owner,
      ExecutionOptions executionOptions,
      AnsiSqlProviderBase backingDatabaseProvider,
      TableSpecification tableSpecification,
      string fieldName,
      object fieldValue,
      string dotnetDataType,
      SqlExecutionStep sqlExecutionStep)
  {
    // As in UpdateFieldWhereNull, the try covers the argument checks, so a failure on a missing
    // specification is still annotated before it is rethrown.
    try
    {
      if (tableSpecification is null)
      {
        throw new DraritixSystemException(owner, executionOptions,
            "itgendch428",
            "Table specification is missing.");
      }

      if (backingDatabaseProvider is null)
      {
        throw new DraritixSystemException(owner, executionOptions,
            "itgendch429",
            "Backing database provider is missing.");
      }

      // No filter is added to this query object, so Update gets no row condition. The trace below
      // reports the result as updating all values.
      QueryObject queryObject = new();

      (ActionResultStatus status, long rowCount) result =
        UpdateField(owner, executionOptions,
          backingDatabaseProvider,
          tableSpecification,
          fieldName, fieldValue,
          queryObject,
          dotnetDataType,
          sqlExecutionStep);

      // The count reported is the rowCount returned by Update, formatted with culture-dependent
      // thousands separators.
      DraritixTrace.WriteLine(owner, executionOptions,
          $"Updated all values in '{fieldName}' for {result.rowCount:N0} rows to be '{fieldValue}'.",
          "itgendci275");
    }
    catch (Exception e)
    {
      // The update-field-anywhere prefix keeps these keys apart from the keys UpdateField adds to
      // the same exception.
      e.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-data-cache-update-field-anywhere-name",            fieldName);
      e.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-data-cache-update-field-anywhere-dotnet-data-type",    dotnetDataType);
      e.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-data-cache-update-field-anywhere-table-name",           tableSpecification?.Name);

      throw;
    }
  }

  [Obfuscation(Feature = "renaming", Exclude = true)]
  private (ActionResultStatus status, long rowCount) UpdateField(
      GlobalState owner,
      ExecutionOptions executionOptions,
      AnsiSqlProviderBase backingDatabaseProvider,
      TableSpecification tableSpecification,
      string fieldName,
      object fieldValue,
      QueryObject queryObject,
      string dotnetDataType,
      SqlExecutionStep sqlExecutionStep
    )
  {
    // The checks are repeated here because UpdateField takes its inputs directly and does not rely
    // on its callers having checked them.
    try
    {
      if (tableSpecification is null)
      {
        throw new DraritixSystemException(owner, executionOptions,
            "itgendch430",
            "Table specification is missing.");
      }

      if (backingDatabaseProvider is null)
      {
        throw new DraritixSystemException(owner, executionOptions,
            "itgendch431",
            "Backing database provider is missing.");
      }

      // The column name is converted to the backing provider's standardized identifier. That
      // converted name, not the caller's fieldName, is used as the parameter name below.
      string backingStoreFieldName = backingDatabaseProvider.GetStandardizedIdentifier(
          owner, executionOptions, fieldName, true);

      // The object definition supplies both the name and the field list for the collection Update
      // works against.
      ObjectDefinition objectDefinition = tableSpecification.GetObjectDefinition(
          owner, executionOptions, true);

      // The collection is keyed by the definition's CallSafeName and holds every field the
      // definition returns for this execution step, not just the updated column.
      EntityFieldCollection fields = new DynamicEntityFieldCollection(
          owner, executionOptions,
          objectDefinition.CallSafeName,
          objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep));

      // The parameter list starts empty and receives the new value for the single column.
      ParameterList parameterList = [];

      // The value is stored under the standardized name with the caller's data type. For example,
      // with the default "string" and fieldValue "x", one string parameter holds "x".
      parameterList.Add(owner, executionOptions,
          backingStoreFieldName, dotnetDataType,
          fieldValue);

      // No result set is passed on to Update; the bookmark argument is null.
      ResultSet bookmark = null;

      // This call receives the same field collection and parameter list that Update gets next, so
      // any entries it adds to either are included in the update.
      EnsureColumnsAndAddBoolParameter(owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          fields,
          parameterList,
          true);

      // The (status, rowCount) tuple from Update is returned unchanged; both public helpers use
      // only rowCount, and only for their trace message.
      return backingDatabaseProvider.Update(owner,
          executionOptions,
          sqlExecutionStep, fields, queryObject, parameterList, bookmark
      );
    }
    catch (Exception e)
    {
      // These keys are added before the exception reaches the calling helper's catch block, whose
      // own keys have a different prefix.
      e.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-data-cache-update-field-name",            fieldName);
      e.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-data-cache-update-field-dotnet-data-type",    dotnetDataType);
      e.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-data-cache-update-field-table-name",           tableSpecification?.Name);
      throw;
    }
  }
}
