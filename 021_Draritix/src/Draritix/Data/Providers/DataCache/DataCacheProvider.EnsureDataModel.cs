/*
 * Loads the Data Cache settings row once per provider instance and copies its values into the
 * provider's settings properties, creating or upgrading the repository schema objects when they
 * are missing. EnsureDataModel fetches the settings table through provider; if that fetch fails or
 * returns no rows, it resets every setting, runs EnsureSchemaObjectsExist and fetches again. It
 * then resolves the backing table's catalog and schema through the backing provider, reports where
 * the repository was found, and repairs missing dummy or event_modified columns. Next it reads
 * each setting, checks the last used SQL engine version against DataModelVersionMinimum and runs a
 * final EnsureSchemaObjectsExist pass. The dataModelLoaded flag, guarded by a lock on agia, makes
 * later calls return at once after the first full success.
 */
#nullable enable

using System;
using System.Linq;
using System.Text;

using Draritix.Basics;

using Draritix.Data.Providers.SqlServer;

using static Draritix.Basics.Helpers;
using static Draritix.Basics.DraritixTrace;
using static Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
///     ANSI SQL Data Provider providing Data Cache.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    ///     Make sure the data model is present in the current data source.
    /// </summary>
    private void EnsureDataModel(
        GlobalState      owner,
        ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // The test outside the lock skips locking on every call after a success. Because
        // dataModelLoaded is set only near the end, an exception anywhere leaves it false, and the
        // next call runs the whole sequence again.
        if (!dataModelLoaded)
        {
            lock (agia)
            {
                // The second test inside the lock stops a thread that waited on agia from
                // repeating the load when another thread finished it in the meantime.
                if (!dataModelLoaded)
                {
                    // Two providers are in play. provider runs the settings fetches and is handed
                    // to EnsureSchemaObjectsExist, while backingProvider supplies the log-on code,
                    // object metadata, partition info and installed data model version.
                    AnsiSqlProviderBase backingProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

                    ObjectDefinition settingsDefinition =
                        DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, provider).GetObjectDefinition(owner, executionOptions, true);

                    // The standardized name is used only for trace messages and the field
                    // collection; the metadata lookup further down derives its own name from the
                    // same definition.
                    string tableNameSettings = GetStandardizedTableNameSafe(owner, executionOptions, sqlExecutionStep, settingsDefinition.TableName);

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Get settings from database table '{tableNameSettings}'.",
                        "itgendch854");

                    // The field list for reading the settings table is keyed on
                    // CC_METADATA_PRIMARY_KEY_FIELD_NAME; it is reused unchanged for every fetch
                    // in this method, including each refetch after a schema change.
                    EntityFieldCollection fieldsSettings =
                        new DynamicEntityFieldCollection(
                            owner, executionOptions,
                            tableNameSettings,
                            settingsDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                            CC_METADATA_PRIMARY_KEY_FIELD_NAME);

                    // This QueryObject is created once and passed to each settings fetch with the
                    // same remaining arguments.
                    QueryObject queryObject =
                        new();

                    // Both variables get a value on every path through the try and its catch
                    // clauses that does not throw, so the test after them always sees a definite
                    // value.
                    ResultSet? resultSet;
                    bool       resultSetUsable;

                    // The first fetch has four outcomes. Success with rows continues straight on;
                    // the multiple-instance code becomes a user-facing error; a missing table or
                    // any other exception is logged and treated as an absent repository, so the
                    // install branch below runs.
                    try
                    {
                        (ActionResultStatus actionResultStatus, resultSet, long _) = provider.Fetch(
                            owner, executionOptions, sqlExecutionStep, fieldsSettings, queryObject, null, true, false, 0, false);

                        if (!actionResultStatus.IsSuccessState())
                        {
                            // This exception is raised inside the try, so the general catch below
                            // handles it as well; an unsuccessful fetch status therefore leads to
                            // the install path rather than leaving the method.
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgendch049",
                                $"Result status must be successful, but it was '{actionResultStatus}'.");
                        }

                        // A table that exists but holds no rows also counts as unusable, so an
                        // empty settings table goes through the install branch too.
                        resultSetUsable =
                            resultSet != null && resultSet.Data.Count > 0;
                    }
                    catch (ValidationException validationException)
                    when (validationException.MessageCode == "itgendca002")
                    {
                        // Message code itgendca002 means more than one settings table was found;
                        // it is logged as an error before being turned into a translated
                        // ValidationException.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"There are multiple instances of the settings table '{tableNameSettings}' available.",
                            "itgendch855",
                            LoggingLevel.Error);

                        // Because this is thrown from inside a catch clause, the sibling catch
                        // clauses below do not handle it. The original exception is kept as the
                        // inner exception, and the backing provider's user log-on code is
                        // attached.
                        throw new ValidationException(
                            owner, executionOptions,
                            "itgendch812",
                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch812_user_message"),
                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch812_hint"),
                            null,
                            backingProvider.GetUserLogOnCode(owner, executionOptions),
                            validationException);
                    }
                    catch (ValidationException validationException)
                    when (validationException.MessageCode == "itgenase098")
                    {
                        // Message code itgenase098 means the settings table was not found; it is
                        // traced without an explicit level, unlike the warning in the general
                        // catch below.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Could not find settings table '{tableNameSettings}'.",
                            "itgendch856");

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Try to install the repository data model.",
                            "itgendch857");

                        resultSetUsable =
                            false;

                        resultSet =
                            null;
                    }
                    catch (Exception exception)
                    {
                        // This catch-all handles every other failure, including the
                        // unsuccessful-status exception thrown in the try. It traces the whole
                        // exception as a warning and falls through to the install branch as well.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Unexpectedly no settings table '{tableNameSettings}' found due to: {exception}",
                            "itgendch858",
                            LoggingLevel.Warning);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Try to install the repository data model.",
                            "itgendch859");

                        resultSetUsable =
                            false;

                        resultSet =
                            null;
                    }

                    // In the install branch every setting is reset first. Each one is assigned
                    // again from the settings row further down, so these values only hold while
                    // the schema objects are created and refetched.
                    if (!resultSetUsable || resultSet == null)
                    {
                        AllowAutoUpgrade =
                            false;

                        SetSettingsSecondsBeforeObsolete(owner, executionOptions, null);

                        SqlEngineVersionLastUsed =
                            null;

                        EnvironmentId           = null;
                        AutoUpgradeOnce         = false;
                        SetSettingsSecondsBeforeDroppable(owner, executionOptions, null);

                        SetSettingsSecondsRetentionForwardedIncomingMessages(owner, executionOptions, (long?)null);

                        SetSettingsSecondsMetadataIsDroppable(owner, executionOptions, (decimal?)null);

                        SetToken(owner, executionOptions, null);

                        // On this path the logical view defaults need both the
                        // DraritixSqlDCLogicalView module license and agit (or
                        // defaultPartitionViewActive for partition views); if either is false, the
                        // default is false.
                        DefaultLogicalViewOverallViewActiveDefault =
                            LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView") && agit;

                        DefaultLogicalViewPartitionViewActiveDefault =
                            LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView") && defaultPartitionViewActive;

                        DefaultLogicalViewOverallViewNamePrefix =
                            null;

                        DefaultLogicalViewOverallViewNamePostfix =
                            null;

                        DefaultLogicalViewPartitionViewNamePrefix =
                            null;

                        DefaultLogicalViewPartitionViewNamePostfix =
                            null;

                        DefaultIndexHistoryTablesFlag =
                            defaultIndexHistoryTables;

                        DefaultIndexFactsTablesFlag =
                            agiv;

                        LoadMyMessages                              = false;

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Initial repository data model not yet present. Create repository data model.",
                            "itgendch860");

                        // This is the first of up to four EnsureSchemaObjectsExist calls in this
                        // method. Each call passes a different set of trailing arguments: true and
                        // false here, the defaults, false and true, and finally the version-driven
                        // flags.
                        EnsureSchemaObjectsExist(
                            owner, executionOptions,
                            sqlExecutionStep,
                            Manager,
                            provider,
                            true, false);

                        (ActionResultStatus actionResultStatus, resultSet, long _) = provider.Fetch(
                            owner, executionOptions, sqlExecutionStep,
                            fieldsSettings, queryObject,
                            null, true, false, 0, false);

                        // After the install fetch, only a failed status or a null result set stops
                        // the load.
                        if (!actionResultStatus.IsSuccessState() || resultSet == null)
                        {
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgendch078",
                                $"Result status must be successful, but it was '{actionResultStatus}'.");
                        }
                    }

                    // This name is the one looked up in the backing provider's metadata to find
                    // the single catalog and schema that hold the repository.
                    string tableNameBacking = GetStandardizedTableNameSafe(owner, executionOptions, sqlExecutionStep, settingsDefinition.TableName);

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Determine catalog and schema name for Data Cache to speed up next metadata retrievals; resolving table name '{tableNameBacking}'.",
                        "itgendch861");

                    (ActionResultStatus getStatus, DataContainerColumnMetadata? columnMetadata, string? _, string? _, string? _) =
                        backingProvider.GetObjectMetadata(
                            owner, executionOptions, sqlExecutionStep,
                            tableNameBacking, true);

                    // Every backing metadata lookup is counted under
                    // count-backing-object-metadata, whatever its outcome below.
                    IncreaseStatistic(
                        owner, executionOptions, sqlExecutionStep,
                        "count-backing-object-metadata", 1);

                    // GetObjectMetadata returns a collection of matching objects, and exactly one
                    // entry is required. A failed status or a null collection is a system error;
                    // zero entries and two or more entries each raise a DraritixSqlException with
                    // its own translated message.
                    if (!getStatus.IsSuccessState() || columnMetadata == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendch180", $"Could not retrieve metadata for '{tableNameBacking}'.");
                    }

                    if (columnMetadata.Count == 0)
                    {
                        throw new DraritixSqlException(
                            owner, executionOptions,
                            "itgendch331",
                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch331_user_message"),
                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch331_hint"));
                    }

                    if (columnMetadata.Count >= 2)
                    {
                        // All fully qualified names are joined by ", ". For example, copies in
                        // catalogs A and B both appear in one hint string, so the user can see
                        // which copies clash.
                        string objectNames =
                            JoinNull(
                                ", ",
                                columnMetadata.Values.Select(
                                    objectDefinition
                                        => objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));

                        throw new DraritixSqlException(
                            owner, executionOptions,
                            "itgendch332",
                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch332_user_message"),
                            FormatSafe(
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch332_hint_par1"),
                                objectNames));
                    }

                    // With exactly one entry left, FirstOrDefault returns it; the null check
                    // covers a null value stored in that entry.
                    ObjectDefinition? backingObject =
                        columnMetadata.Values.FirstOrDefault();

                    if (backingObject == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendch181", $"Could not determine metadata for '{tableNameBacking}'.");
                    }

                    // The catalog and schema of the single matching object are stored; the
                    // location message below reads them back through BackingCatalogName and
                    // BackingSchemaName.
                    SetBackingCatalogName(
                        owner, executionOptions,
                        backingObject.CatalogName);

                    SetBackingSchemaName(
                        owner, executionOptions,
                        backingObject.SchemaName);

                    // Only the first default partition counts. A null partition info or a null
                    // list yields null through the null-conditional chain, which the code below
                    // handles as no default partition.
                    string? defaultPartition =
                        backingProvider.GetPartitionInfo(owner, executionOptions, sqlExecutionStep, true)?.DefaultPartitions?.FirstOrDefault();

                    StringBuilder resourceBuilder =
                        new(256);

                    // On SQL Server the dbo schema is left out of the message; every other
                    // provider or schema adds the schema part.
                    bool isSqlServerDboSchema =
                        backingProvider is SqlServerProvider &&
                        BackingSchemaName == "dbo";

                    string fullNameToLog;
                    string logMessageCode;
                    LoggingLevel logMessageLevel;

                    // Three cases decide the message and its level. No default partition gives
                    // itgendch809 at Debug; a default partition equal to the catalog gives
                    // itgendch810 at Debug; a different one gives itgendch811 at Warning and names
                    // both. For example, catalog "A" with default partition "B" takes the third
                    // branch.
                    if (string.IsNullOrEmpty(defaultPartition))
                    {
                        resourceBuilder.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_msgbuilder_repository_found_in_catalog"));
                        resourceBuilder.Append(BackingCatalogName);
                        resourceBuilder.Append("'");

                        logMessageCode  = "itgendch809";
                        logMessageLevel = LoggingLevel.Debug;
                    }
                    else if (defaultPartition == BackingCatalogName)
                    {
                        resourceBuilder.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_msgbuilder_repository_found_in_expected_catalog"));
                        resourceBuilder.Append(BackingCatalogName);
                        resourceBuilder.Append("'");

                        logMessageCode  = "itgendch810";
                        logMessageLevel = LoggingLevel.Debug;
                    }
                    else
                    {
                        resourceBuilder.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_msgbuilder_repository_found_in_catalog"));
                        resourceBuilder.Append(BackingCatalogName);
                        resourceBuilder.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_msgbuilder_different_from_default_catalog"));
                        resourceBuilder.Append(defaultPartition);
                        resourceBuilder.Append("'");

                        logMessageCode  = "itgendch811";
                        logMessageLevel = LoggingLevel.Warning;
                    }

                    if (!isSqlServerDboSchema)
                    {
                        resourceBuilder.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_msgbuilder_openparenthesis_schema"));
                        resourceBuilder.Append(BackingSchemaName);
                        resourceBuilder.Append("')");
                    }

                    // The message always ends with a period after the closing quote of the last
                    // catalog, partition or schema part.
                    resourceBuilder.Append(".");

                    fullNameToLog = resourceBuilder.ToString();

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        fullNameToLog,
                        "itgendch862",
                        LoggingLevel.Debug);

                    // The event's ActionName carries the chosen level and the built message, so
                    // listeners see the same text as the trace, while logMessageCode tells which
                    // of the three cases occurred.
                    EventContext eventContext =
                        new()
                        {
                            ActionName = FormatSafe(
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_logging_level_message_par2"),
                                logMessageLevel, fullNameToLog)
                        };

                    Manager.FireEvent(owner, executionOptions, sqlExecutionStep, logMessageCode, EventType.StatusReport, eventContext, null);

                    // A position of -1 marks a column that is absent from the result set. Both
                    // positions are taken from the current result set before either repair runs.
                    int positionDummy =
                        resultSet.Fields.GetPositionByColumnNameUnchecked(owner, executionOptions, "dummy");

                    int positionEventModified =
                        resultSet.Fields.GetPositionByColumnNameUnchecked(owner, executionOptions, "event_modified");

                    // A missing dummy column triggers an EnsureSchemaObjectsExist pass with its
                    // default trailing arguments, followed by a refetch. If the column is still
                    // absent afterwards, the load stops with itgendch278.
                    if (positionDummy == -1)
                    {
                        EnsureSchemaObjectsExist(
                            owner, executionOptions,
                            sqlExecutionStep,
                            Manager,
                            provider);

                        (ActionResultStatus actionResultStatus, resultSet, long _) = provider.Fetch(
                            owner, executionOptions, sqlExecutionStep,
                            fieldsSettings, queryObject,
                            null, true, false, 0, false);

                        if (!actionResultStatus.IsSuccessState() || resultSet == null)
                        {
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgendch079",
                                $"Result status must be successful, but it was '{actionResultStatus}'.");
                        }

                        // The check runs on the refetched result set. positionDummy itself is not
                        // updated because nothing reads it afterwards.
                        if (resultSet.Fields.GetPositionByColumnNameUnchecked(owner, executionOptions, "dummy") == -1)
                        {
                            throw new DraritixSqlException(
                                owner, executionOptions,
                                "itgendch278",
                                FormatSafe(
                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch278_user_message_par1"),
                                    "dummy"),
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch278_hint"));
                        }
                    }

                    // positionEventModified still comes from the result set as it was before the
                    // dummy repair. This branch therefore runs whenever event_modified was missing
                    // originally, even if that repair has already added it.
                    if (positionEventModified == -1)
                    {
                        EnsureSchemaObjectsExist(
                            owner, executionOptions,
                            sqlExecutionStep,
                            Manager,
                            provider, false, true);

                        (ActionResultStatus actionResultStatus, resultSet, long _) = provider.Fetch(
                            owner, executionOptions, sqlExecutionStep,
                            fieldsSettings, queryObject,
                            null, true, false, 0, false);

                        if (!actionResultStatus.IsSuccessState() || resultSet == null)
                        {
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgendci448",
                                $"Result status must be successful, but it was '{actionResultStatus}'.");
                        }

                        // The position is reread from the refetched result set; -1 here means the
                        // repair did not add the column.
                        positionEventModified =
                            resultSet.Fields.GetPositionByColumnNameUnchecked(owner, executionOptions, "event_modified");

                        if (positionEventModified == -1)
                        {
                            throw new DraritixSqlException(
                                owner, executionOptions,
                                "itgendch080",
                                FormatSafe(
                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch080_user_message_par1"),
                                    "event_modified"),
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch080_hint"));
                        }
                    }

                    // ReSharper disable once PossibleNullReferenceException
                    ISparseArray sparseArray =
                        resultSet.Data[0];

                    // Settings are read from the first row of the final result set. The trailing
                    // argument of GetFieldValueFromRow is the default passed for that column, such
                    // as false here, 72000 for sec_before_obsolete and 28800 for
                    // sec_before_droppable.
                    AllowAutoUpgrade =
                        resultSet.GetFieldValueFromRow(owner, executionOptions, "allow_auto_upgrade_flag", sparseArray, false);

                    AutoUpgradeOnce =
                        resultSet.GetFieldValueFromRow(owner, executionOptions, "auto_upgrade_once_flag", sparseArray, false);

                    SetSettingsSecondsBeforeObsolete(
                        owner, executionOptions,
                        resultSet.GetFieldValueFromRow<decimal?>(owner, executionOptions, "sec_before_obsolete", sparseArray, 72000m));

                    SetSettingsSecondsBeforeDroppable(
                        owner, executionOptions,
                        resultSet.GetFieldValueFromRow<decimal?>(
                            owner, executionOptions, "sec_before_droppable",
                            sparseArray, 28800m));

                    // The retention setting is read as long?, while the other second counts are
                    // read as decimal?, matching the null types passed to these setters in the
                    // install branch.
                    SetSettingsSecondsRetentionForwardedIncomingMessages(
                        owner, executionOptions,
                        resultSet.GetFieldValueFromRow<long?>(
                            owner, executionOptions, "sec_retention_fwd_ime",
                            sparseArray, 691200L));

                    SetSettingsSecondsMetadataIsDroppable(
                        owner, executionOptions,
                        resultSet.GetFieldValueFromRow<decimal?>(
                            owner, executionOptions, "sec_metadata_is_droppable",
                            sparseArray, 1296000m));

                    DefaultLogicalViewOverallViewNamePrefix =
                        resultSet.GetFieldValueFromRow<string>(owner, executionOptions, "lv_overall_view_name_prefix", sparseArray);

                    DefaultLogicalViewOverallViewNamePostfix =
                        resultSet.GetFieldValueFromRow<string>(owner, executionOptions, "lv_overall_view_name_postfix", sparseArray);

                    DefaultLogicalViewPartitionViewNamePrefix =
                        resultSet.GetFieldValueFromRow<string>(owner, executionOptions, "lv_ptn_view_name_prefix", sparseArray);

                    DefaultLogicalViewPartitionViewNamePostfix =
                        resultSet.GetFieldValueFromRow<string>(owner, executionOptions, "lv_ptn_view_name_postfix", sparseArray);

                    // Unlike the install branch, the logical view active defaults here fall back
                    // to agit and defaultPartitionViewActive without the license check.
                    DefaultLogicalViewOverallViewActiveDefault =
                        resultSet.GetFieldValueFromRow(owner, executionOptions, "lv_overall_active_flag", sparseArray, agit);

                    DefaultLogicalViewPartitionViewActiveDefault =
                        resultSet.GetFieldValueFromRow(owner, executionOptions, "lv_ptn_active_flag", sparseArray, defaultPartitionViewActive);

                    SetToken(
                        owner, executionOptions,
                        resultSet.GetFieldValueFromRow<string>(owner, executionOptions, "token", sparseArray));

                    LoadMyMessages =
                        resultSet.GetFieldValueFromRow(owner, executionOptions, "load_my_messages_flag", sparseArray, false);

                    SqlEngineVersionLastUsed =
                        resultSet.GetFieldValueFromRow<string>(owner, executionOptions, "sql_engine_version", sparseArray);

                    EnvironmentId =
                        resultSet.GetFieldValueFromRow<string>(owner, executionOptions, "environment_id", sparseArray);

                    DefaultIndexFactsTablesFlag =
                        resultSet.GetFieldValueFromRow(owner, executionOptions, "index_facts_tables_flag", sparseArray, agiv);

                    DefaultIndexHistoryTablesFlag =
                        resultSet.GetFieldValueFromRow(
                            owner, executionOptions,
                            "index_history_tables_flag",
                            sparseArray, defaultIndexHistoryTables);

                    // These values are traced only after all settings are read, so they show what
                    // came from the settings row.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Environment ID: {EnvironmentId}", "itgendch863");
                    DraritixTrace.WriteLine(owner, executionOptions, $"SQL engine version: {SqlEngineVersionLastUsed}", "itgendch864");
                    DraritixTrace.WriteLine(owner, executionOptions, $"Auto upgrade always: {AllowAutoUpgrade}", "itgendch865");
                    DraritixTrace.WriteLine(owner, executionOptions, $"Auto upgrade once: {AutoUpgradeOnce}", "itgendch866");

                    // This check runs only when a last used engine version is recorded and differs
                    // from the current engine's version; a null or empty stored value skips it.
                    if (!string.IsNullOrEmpty(SqlEngineVersionLastUsed) && SqlEngineVersionLastUsed != Sql.V1.SqlEngine.GetVersion(owner, executionOptions))
                    {
                        Version? currentDataModelVersion = DataModelVersionMinimum;
                        Version? currentSqlEngineVersion = GetSqlEngineVersionLastUsedAsVersion(owner, executionOptions);

                        if (currentSqlEngineVersion == null || currentDataModelVersion == null ||
                            (currentSqlEngineVersion.Major < currentDataModelVersion.Major)
                            ||
                            (currentSqlEngineVersion.Major == currentDataModelVersion.Major &&
                             currentSqlEngineVersion.Minor < currentDataModelVersion.Minor)
                            ||
                            (currentSqlEngineVersion.Major == currentDataModelVersion.Major &&
                             currentSqlEngineVersion.Minor == currentDataModelVersion.Minor &&
                             currentSqlEngineVersion.Build < currentDataModelVersion.Build))
                        {
                            throw new ValidationException(
                                owner, executionOptions,
                                "itgendch510",
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch510_user_message"),
                                FormatSafe(
                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch510_hint_par2"),
                                    SqlEngineVersionLastUsed, Sql.V1.SqlEngine.GetVersion(owner, executionOptions)));
                        }
                    }

                    // This is plain string inequality, so it is also true when no last used
                    // version is stored (null). The result is passed to the final
                    // EnsureSchemaObjectsExist call.
                    bool sqlEngineVersionChanged =
                        SqlEngineVersionLastUsed != Sql.V1.SqlEngine.GetVersion(owner, executionOptions);

                    // This must run before the next line, which compares DataModelVersionInstalled
                    // with 26; for example, an installed version of 25 sets the flag, while 26 or
                    // above clears it.
                    ReadInstalledDataModelVersion(
                        owner, executionOptions,
                        sqlExecutionStep,
                        backingProvider);

                    bool upgradeDataModelButNotLastBecauseSmallerThanGoal =
                        DataModelVersionInstalled < 26;

                    // Every successful load ends with this schema pass, which is told whether the
                    // installed model is below 26 and whether the engine version changed.
                    EnsureSchemaObjectsExist(
                        owner, executionOptions,
                        sqlExecutionStep,
                        Manager,
                        provider, false, upgradeDataModelButNotLastBecauseSmallerThanGoal, sqlEngineVersionChanged);

                    // The flag is set before the loaded event fires. A nested call made on the
                    // same thread during that event re-enters the lock and returns at once.
                    dataModelLoaded = true;

                    // The loaded event identifies the repository by the anonymized backing
                    // connection string.
                    eventContext =
                        new()
                        {
                            NaturalKey = BackingDatabaseConnectionStringAnonymized
                        };

                    Manager.FireEvent(
                        owner, executionOptions,
                        sqlExecutionStep,
                        "itgendch433",
                        EventType.DataCacheRepositoryLoaded,
                        eventContext, null);
                }
            }
        }
    }
}
