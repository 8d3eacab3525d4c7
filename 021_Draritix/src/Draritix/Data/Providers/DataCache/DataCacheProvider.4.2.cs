/*
 * Loads the Data Cache repository settings once per provider instance and applies them to the
 * provider's properties, then offers a DDL helper that marks every partition version of a cache
 * table as dropped. EnsureDataModel uses a flag checked before and inside a lock, so only the
 * first caller reads the settings table. When the table is missing or empty, it creates the schema
 * objects and reads them again. It also adds missing columns, resolves the catalog and schema of
 * the settings table, and reports them through trace and an event. It then copies the first row
 * into the properties, rejects an older stored engine version, runs the final schema maintenance
 * and sets the flag. DdlMethodChangeTableOptionStateDropped needs the backing database opened
 * before it looks up the table, and it sends the state-change event for a snapshot of all
 * versions.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.SqlServer;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Provider for the Draritix Data Cache.
/// 
/// Available in Draritix Cloud as Cached Database.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
  #region SupportProcedures
  /// <summary>
  /// Make sure the Data Cache repository data model is present.
  /// </summary>
  [Obfuscation(Exclude = true, Feature = "renaming")]
  private void EnsureDataModel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
  {
    // Fallback used when no settings row could be read. It first resets every settings property to
    // its default. It then creates the schema objects and fetches the settings again, so the
    // caller gets a result set built on the new tables. A failed fetch status is turned into a
    // system exception instead of being returned.
    ResultSet setSettingsNoSettingsTableFound(DynamicEntityFieldCollection fields, QueryObject qo)
    {
      AllowAutoUpgrade = false;
      SqlEngineVersionLastUsed = null;
      EnvironmentId = null;
      AutoUpgradeOnce = false;

      SettingsSecondsBeforeObsolete =
        null;
      SettingsSecondsBeforeDroppable =
        null;
      SettingsSecondsRetentionForwardedIncomingMessages =
        null;
      SettingsSecondsMetadataIsDroppable =
        null;

      Token = null;

      // The overall and partition logical views default to active only when the license allows
      // logical views and the matching ngf or ngg value is true.
      DefaultLogicalViewOverallViewActiveDefault =
        SoftLicenseValidation.AllowDraritixSqlDCLogicalView &&
        ngf;

      DefaultLogicalViewPartitionViewActiveDefault =
        SoftLicenseValidation.AllowDraritixSqlDCLogicalView &&
        ngg;

      DefaultLogicalViewOverallViewNamePrefix =
        null;
      DefaultLogicalViewOverallViewNamePostfix =
        null;

      DefaultLogicalViewPartitionViewNamePrefix =
        null;
      DefaultLogicalViewPartitionViewNamePostfix =
        null;

      DefaultIndexHistoryTablesFlag = ngi;
      DefaultIndexFactsTablesFlag = ngh;

      LoadMyMessages = false;

      DraritixTrace.WriteLine(owner, executionOptions, "Initial repository data model not yet present. Create repository data model.", "itgendch860");

      // Schema creation must come before the fetch below, otherwise the fetch would run against a
      // table that does not exist yet.
      EnsureSchemaObjectsExist(
        owner, executionOptions, sqlExecutionStep,
        Manager, provider,
        true, false);

      (var getExistingMessageStatus,
        var rs,
        _)
        =
        provider.Fetch(
          owner, executionOptions,
          sqlExecutionStep,
          fields,
          qo,
          null,
          true, false);

       if (!getExistingMessageStatus.IsSuccessState())
{
  throw new DraritixSystemException(owner, executionOptions,
        "itgendch078",
        $"Result status must be successful, but it was '{getExistingMessageStatus}'."
    );
}

      return rs;
    }

    // Double-checked locking: the outer test avoids taking the lock once loading is done, and the
    // inner test stops a second thread that waited on nfm from loading again. nfl becomes true
    // only at the very end, so any exception on the way leaves it false and the next call retries
    // the whole load.
    if (!nfl)
    {
      lock (nfm)      
      {
 if (!nfl)
 {
  var dm =
    getDataContainer(owner, executionOptions, sqlExecutionStep, provider).
    GetObjectDefinition(owner, executionOptions, true);

  var tableName =
    getTableName(
      owner,
      executionOptions, sqlExecutionStep, dm.TableName);

  var fields =
    new DynamicEntityFieldCollection(
      owner, executionOptions, tableName,
      dm.GetFields(owner, executionOptions, sqlExecutionStep),
      serviceProperties());

  var qo =
    new QueryObject();

  DraritixTrace.WriteLine(owner, executionOptions, $"Get settings from database table '{tableName}'.", "itgendch854");

  // Both variables are assigned on every path below: the success path, and each catch block that
  // does not rethrow.
  ResultSet rs;
  bool tableExists;

  try
  {
    (var getExistingMessageStatus, rs, _) =
      provider.Fetch(
        owner, executionOptions,
        sqlExecutionStep,
        fields,
        qo,
        null,
        true, false);

    if (!getExistingMessageStatus.IsSuccessState())
    {
      throw new DraritixSystemException(owner, executionOptions,
        "itgendch049",
        $"Result status must be successful, but it was '{getExistingMessageStatus}'."
      );
    }

    // The table only counts as present when at least one row came back, so an existing but empty
    // settings table also goes down the creation path.
    tableExists = rs != null && rs.Data is { Count: not 0 };
  }
  catch (ValidationException vex)
    when (vex.MessageCode == "itgendca002")
  {
    DraritixTrace.WriteLine(owner, executionOptions, $"There are multiple instances of the settings table '{tableName}' available.", "itgendch855");

    throw new ValidationException(
      owner,
      executionOptions,
      "itgendch812",
      itgendch812_user_message.Translate(owner, executionOptions),
      itgendch812_hint.Translate(owner, executionOptions), null,
      BackingDatabaseProvider.GetUserLogOnCode(owner, executionOptions),
      vex);
  }
  catch (ValidationException vex)
    when (vex.MessageCode == "itgenase098")
  {
    // No table is fine.
    DraritixTrace.WriteLine(owner, executionOptions, $"Could not find settings table '{tableName}'.", "itgendch856");
    DraritixTrace.WriteLine(owner, executionOptions, "Try to install the repository data model.", "itgendch857");

    tableExists = false;
    rs = null;
  }
  catch (Exception ex)
  {
    DraritixTrace.WriteLine(owner, executionOptions, $"Unexpectedly no settings table '{tableName}' found due to: {ex}", "itgendch858");
    DraritixTrace.WriteLine(owner, executionOptions, "Try to install the repository data model.", "itgendch859");

    tableExists = false;
    rs = null;
  }

  if (!tableExists)
  {
    rs = setSettingsNoSettingsTableFound(fields, qo);
  }


  /////////////////////////////////////////
  // Always point out the catalog/schema for better debugging.
  var resolvedTableName =
    getTableName(
      owner, executionOptions, sqlExecutionStep,
      TableNameSettings);

  DraritixTrace.WriteLine(
    owner, executionOptions,
    $"Determine catalog and schema name for Data Cache to speed up " +
    $"next metadata retrievals; resolving table name '{resolvedTableName}'."
    , "itgendch861");

  (var metadataReadStatus,
    var metadata,
    _)
    =

    BackingDatabaseProvider.GetObjectMetadata(owner,
      executionOptions, sqlExecutionStep,
      resolvedTableName, true);

  // The counter is incremented before the status check, so failed metadata lookups are counted as
  // well.
  incrementCounter(owner, executionOptions, sqlExecutionStep, "count-backing-object-metadata", 1L);

  if (!metadataReadStatus.IsSuccessState())
  {
    throw new DraritixSystemException(owner, executionOptions,
      "itgendch180",
      $"Could not retrieve metadata for '{resolvedTableName}'."
    );
  }

  // The settings table name must resolve to exactly one object. Zero matches and two or more
  // matches are both rejected; for duplicates, the error hint lists every match joined with ", ".
  if (metadata.Values.Count == 0)
  {
    throw new DraritixSqlException(owner,
      executionOptions,
      "itgendch331",
     itgendch331_user_message.Translate(owner, executionOptions),
      itgendch331_hint.Translate(owner, executionOptions));
  }

  if (metadata.Values.Count >= 2)
  {
    string
      databaseNames =
        string.Join(", ", metadata.
          Values.
          Select(ov => ov.ToString()))
        ;
    throw new DraritixSqlException(owner,
      executionOptions,
      "itgendch332",
      itgendch332_user_message.Translate(owner, executionOptions),
      itgendch332_hint_par1.Translate(owner, executionOptions, databaseNames));
  }

  var objectDefinition =
    metadata
      .Values
      .FirstOrDefault();

  if (objectDefinition == null)
  {
    throw new DraritixSystemException(owner, executionOptions,
      "itgendch181",
      $"Could not determine metadata for '{resolvedTableName}'."
    );
  }

  // Catalog and schema are stored in instance fields so that later code in this class can use them
  // without another lookup.
  oDefaultCatalogName =
    objectDefinition.CatalogName;
  oDefaultSchemaName =
    objectDefinition.SchemaName;

  // When DefaultPartitions is null or empty, defaultPartition is null and the first message branch
  // is taken.
  var defaultPartition = BackingDatabaseProvider.GetPartitionInfo(owner, executionOptions, sqlExecutionStep).DefaultPartitions?.FirstOrDefault();

  StringBuilder messageBuilder = new StringBuilder(256);
  // On SQL Server with schema "dbo", the "(schema ...)" part of the message is left out.
  bool adjustWording =
    BackingDatabaseProvider is SqlServerProvider &&
    oDefaultSchemaName == "dbo";
  string messageCode;
  LoggingLevel loggingLevel;

  // Message choice, for example: no default partition gives code itgendch809 at Warning; default
  // partition "A" with catalog "A" gives itgendch810 at Warning; default partition "A" with
  // catalog "B" gives itgendch811 at Info, and the message names both catalogs.
  if (string.IsNullOrEmpty(defaultPartition))
  {
    messageBuilder.Append(fenladex_sql_msgbuilder_repository_found_in_catalog.Translate(owner, executionOptions));
    messageBuilder.Append(oDefaultCatalogName);
    messageBuilder.Append("'");
    messageCode = "itgendch809";
    loggingLevel = LoggingLevel.Warning;
  }
  else
  {
    if (defaultPartition == oDefaultCatalogName)
    {
      messageBuilder.Append(fenladex_sql_msgbuilder_repository_found_in_expected_catalog.Translate(owner, executionOptions));
      messageBuilder.Append(oDefaultCatalogName);
      messageBuilder.Append("'");
      messageCode = "itgendch810";
      loggingLevel = LoggingLevel.Warning;
    }
    else
    {
      messageBuilder.Append(fenladex_sql_msgbuilder_repository_found_in_catalog.Translate(owner, executionOptions));
      messageBuilder.Append(oDefaultCatalogName);
      messageBuilder.Append(fenladex_sql_msgbuilder_different_from_default_catalog.Translate(owner, executionOptions));
      messageBuilder.Append(defaultPartition);
      messageBuilder.Append("'");
      messageCode = "itgendch811";
      loggingLevel = LoggingLevel.Info;
    }
  }

  if (!adjustWording)
  {
    messageBuilder.Append(fenladex_sql_msgbuilder_openparenthesis_schema.Translate(owner, executionOptions));
    messageBuilder.Append(oDefaultSchemaName);
    messageBuilder.Append("')");
  }

  messageBuilder.Append(".");
  string message = messageBuilder.ToString();

  DraritixTrace.WriteLine(owner, executionOptions, message, "itgendch862");

  var eventContext = new EventContext
  {
    ActionName =
      fenladex_sql_eventcontext_logging_level_message_par2.Translate(
        owner, executionOptions,
        loggingLevel,
        message)
  };

  Manager.
    FireEvent(
      owner, executionOptions, sqlExecutionStep,
      messageCode,
      EventType.StatusReport,
      eventContext);

  /////////////////////////
  // Check for new columns.
  int columnPositionDummy =
    rs.Fields.GetPositionByColumnNameUnchecked(owner,
      executionOptions,
      "dummy");

  int columnPositionEventModified =
    rs.Fields.GetPositionByColumnNameUnchecked(owner,
      executionOptions,
      "event_modified");

  // A missing "dummy" column triggers schema creation and a re-fetch. If the column is still
  // absent afterwards, an error is thrown instead of continuing with an incomplete row.
  if (columnPositionDummy == -1)
  {
    EnsureSchemaObjectsExist(
      owner, executionOptions, sqlExecutionStep,
      Manager, provider,
      true, false);

    (var getExistingMessageStatus, rs, _) =
      provider.Fetch(
        owner, executionOptions,
        sqlExecutionStep,
        fields,
        qo,
        null,
        true, false);

    if (!getExistingMessageStatus.IsSuccessState())
    {
      throw new DraritixSystemException(owner, executionOptions,
        "itgendch079",
        $"Result status must be successful, but it was '{getExistingMessageStatus}'."
      );
    }

    columnPositionDummy =
      rs.Fields.GetPositionByColumnNameUnchecked(owner,
        executionOptions,
        "dummy");

    if (columnPositionDummy == -1)
    {
      throw new DraritixSqlException(owner, executionOptions,
        "itgendch278",
        itgendch278_user_message_par1.Translate(owner, executionOptions, "dummy"),
        itgendch278_hint.Translate(owner, executionOptions));
    }
  }

  // The same repair pattern as for "dummy", with the other boolean pair passed to
  // EnsureSchemaObjectsExist. rs is replaced again, so later reads use the newest result set.
  if (columnPositionEventModified == -1)
  {
    EnsureSchemaObjectsExist(
      owner, executionOptions, sqlExecutionStep,
      Manager, provider,
      false, true);

    (var getExistingMessageStatus, rs, _) =
      provider.Fetch(
        owner, executionOptions,
        sqlExecutionStep,
        fields,
        qo,
        null,
        true, false);

    if (!getExistingMessageStatus.IsSuccessState())
    {
      throw new DraritixSystemException(owner, executionOptions,
        "itgendch079",
        $"Result status must be successful, but it was '{getExistingMessageStatus}'."
      );
    }

    columnPositionEventModified =
      rs.Fields.GetPositionByColumnNameUnchecked(owner,
        executionOptions,
        "event_modified");

    if (columnPositionEventModified == -1)
    {
      throw new DraritixSqlException(owner, executionOptions,
        "itgendch080",
        itgendch080_user_message_par1.Translate(owner, executionOptions, "event_modified"),
        itgendch080_hint.Translate(owner, executionOptions));
    }
  }

  // Only the first row of the settings table is used; any further rows are ignored.
  var data = rs.Data[0];

  // Each GetFieldValueFromRow call passes the default that applies when the value is absent. For
  // example, sec_before_obsolete falls back to 72000 and sec_retention_fwd_ime to 691200.
  AllowAutoUpgrade =
    rs.GetFieldValueFromRow<bool>(owner,
      executionOptions,
      "allow_auto_upgrade_flag",
      data,
      false);

  AutoUpgradeOnce =
    rs.GetFieldValueFromRow<bool>(owner,
      executionOptions,
      "auto_upgrade_once_flag",
      data,
      false);

  SettingsSecondsBeforeObsolete =
    rs.GetFieldValueFromRow<decimal?>(owner,
      executionOptions,
      "sec_before_obsolete",
      data,
      72000m);
  SettingsSecondsBeforeDroppable =
    rs.GetFieldValueFromRow<decimal?>(owner,
      executionOptions,
      "sec_before_droppable",
      data,
      28800m);
  SettingsSecondsRetentionForwardedIncomingMessages =
    rs.GetFieldValueFromRow<long?>(owner,
      executionOptions,
      "sec_retention_fwd_ime",
      data,
      691200L);
  SettingsSecondsMetadataIsDroppable =
    rs.GetFieldValueFromRow<decimal?>(owner,
      executionOptions,
      "sec_metadata_is_droppable",
      data,
      1296000m);

  DefaultLogicalViewOverallViewNamePrefix =
    rs.GetFieldValueFromRow<string>(owner,
      executionOptions,
      "lv_overall_view_name_prefix",
      data);

  DefaultLogicalViewOverallViewNamePostfix =
    rs.GetFieldValueFromRow<string>(owner,
      executionOptions,
      "lv_overall_view_name_postfix",
      data);

  DefaultLogicalViewPartitionViewNamePrefix =
    rs.GetFieldValueFromRow<string>(owner,
      executionOptions,
      "lv_ptn_view_name_prefix",
      data);
  DefaultLogicalViewPartitionViewNamePostfix =
    rs.GetFieldValueFromRow<string>(owner,
      executionOptions,
      "lv_ptn_view_name_postfix",
      data);

  DefaultLogicalViewOverallViewActiveDefault =
    rs.GetFieldValueFromRow<bool>(owner,
      executionOptions,
      "lv_overall_active_flag",
      data,
      ngf);  // May occur with very old versions.

  DefaultLogicalViewPartitionViewActiveDefault =
    rs.GetFieldValueFromRow<bool>(owner,
      executionOptions,
      "lv_ptn_active_flag",
      data,
      ngg); // May occur with very old versions.

  Token =
    rs.GetFieldValueFromRow<string>(owner,
      executionOptions,
      "token",
      data);
  LoadMyMessages =
    rs.GetFieldValueFromRow<bool>(owner,
      executionOptions,
      "load_my_messages_flag",
      data,
      false);

  SqlEngineVersionLastUsed =
    rs.GetFieldValueFromRow<string>(owner,
      executionOptions,
      "sql_engine_version",
      data);

  EnvironmentId =
    rs.GetFieldValueFromRow<string>(owner,
      executionOptions,
      "environment_id",
      data);

  DefaultIndexFactsTablesFlag =
    rs.GetFieldValueFromRow<bool>(owner,
      executionOptions,
      "index_facts_tables_flag",
      data,
      ngh);

  DefaultIndexHistoryTablesFlag =
    rs.GetFieldValueFromRow<bool>(owner,
      executionOptions,
      "index_history_tables_flag",
      data,
      ngi);

  DraritixTrace.WriteLine(owner, executionOptions, "Environment ID: " + EnvironmentId, "itgendch863");
  DraritixTrace.WriteLine(owner, executionOptions, "SQL engine version: " + SqlEngineVersionLastUsed, "itgendch864");
  DraritixTrace.WriteLine(owner, executionOptions, $"Auto upgrade always: {AllowAutoUpgrade}", "itgendch865");
  DraritixTrace.WriteLine(owner, executionOptions, $"Auto upgrade once: {AutoUpgradeOnce}", "itgendch866");

  // The version check runs only when an engine version was recorded and differs from the one
  // running now.
  if (!string.IsNullOrEmpty(SqlEngineVersionLastUsed))
  {
    if (SqlEngineVersionLastUsed != SqlEngineVersionCurrentlyExecuting)
    {
      Version versionRequired = getVersionCurrentBackingDataContainers();
      Version versionInData = getVersionSqlEngineLastUsed();

      // Lexicographic comparison on Major, Minor and Build; Revision is ignored. For example,
      // stored 4.1.9 against required 4.2.0 throws because 1 < 2. Stored 4.3.0 against required
      // 4.2.5 passes, so newer stored versions are accepted.
      if (versionInData.Major < versionRequired.Major
          || (versionInData.Major == versionRequired.Major && versionInData.Minor < versionRequired.Minor)
          || (versionInData.Major == versionRequired.Major && versionInData.Minor == versionRequired.Minor && versionInData.Build < versionRequired.Build))
      {
        throw new ValidationException(
          owner, executionOptions,
          "itgendch510",
          itgendch510_user_message.Translate(owner, executionOptions),
          itgendch510_hint_par2.Translate(owner, executionOptions, SqlEngineVersionLastUsed, SqlEngineVersionCurrentlyExecuting));
      }
    }
  }

  // This is true whenever the stored string differs, including when it is null or empty.
  bool databaseMetadataMaintenanceCouldBeRequired = SqlEngineVersionLastUsed != SqlEngineVersionCurrentlyExecuting;

  /////////////////////////////////////
  hookupObjectTableMetadataCounter(owner, executionOptions, sqlExecutionStep, nfg);

  // Schema objects are recreated when the installed data model version is below 26. For example,
  // version 25 gives true and version 26 gives false.
  bool requireRecreateFlag = DataModelVersionInstalled < 26;

  EnsureSchemaObjectsExist(
    owner, executionOptions, sqlExecutionStep,
    Manager, provider,
    false, requireRecreateFlag, databaseMetadataMaintenanceCouldBeRequired);

  // Set only after the final schema maintenance has returned, so a throw from it causes a full
  // reload on the next call.
  nfl = true;

  var eventContextAfterLoad =
    new EventContext
    {
      NaturalKey = BackingDatabaseConnectionStringAnonymized
    };

  // The loaded event carries the anonymized connection string as its natural key.
  Manager.
    FireEvent(
      owner, executionOptions, sqlExecutionStep,
      "itgendch433",
      EventType.DataCacheRepositoryLoaded,
      eventContextAfterLoad);
    }
  }
}
}
  #endregion

  /// <summary>
  /// Fires off the provider event to change Data Cache table
  /// contents to 'dropped'.
  /// </summary>
  /// <param name="owner">From the calling object.</param>
  /// <param name="executionOptions">Execution options for this evaluation.</param>
  /// <param name="sqlExecutionStep">Step within analysis for messaging.</param>
  /// <param name="sourceDataContainerId">E.g. 'downtime'.</param>
  /// <param name="dataSourceProvider">Provider used to read the non-cached data.</param>
  /// <param name="objectDefinition">Table definition.</param>
  /// <returns>Number of affected rows.</returns>
  public long DdlMethodChangeTableOptionStateDropped(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string sourceDataContainerId,
    IDataProvider dataSourceProvider,
    ObjectDefinition objectDefinition)
  {
    // Both arguments are checked before the backing database is opened, so invalid calls have no
    // side effects.
    if (objectDefinition == null)
    {
      throw new DraritixSystemException(owner, executionOptions,
        "itgendch279",
        "Missing table.");
    }

    if (dataSourceProvider == null)
    {
      throw new DraritixSystemException(owner, executionOptions,
        "itgendch280",
        "Missing data source provider.");
    }

    // The backing database must be open before the cache table can be looked up or created.
    EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

    var dcTable =
      ensureDataCacheTableExists(owner, executionOptions, sqlExecutionStep,
        sourceDataContainerId,
        dataSourceProvider,
        objectDefinition,
        false);

    DcTablePartitionVersion[] partitionVersions;

    // The versions of all partitions are flattened into an array while both locks are held, always
    // nhf then nhe. The event below then works on this copy rather than on the shared partition
    // collections.
    lock (nhf)
    {
      lock (nhe)
      {
        partitionVersions = dcTable.TablePartitions
          .SelectMany(ptn => ptn.Versions)
          .ToArray();
      }
    }

    // The event is sent for every version of every partition of the table, and the number of
    // affected rows from sendEventForDcTableVersionModifications is returned unchanged.
    return 
      sendEventForDcTableVersionModifications(owner, executionOptions, 
        sqlExecutionStep, partitionVersions, null, 
        "change to dropped", null);
  }
}
