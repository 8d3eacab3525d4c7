/*
 * Changes individual options of the data cache, either provider-wide defaults, a per-table flag or
 * a per-data-container view name prefix, and can optionally write each change to the backing
 * database. Every method follows the same order: a licence check where one applies, opening the
 * backing database, setting the in-memory value, and then, only when persistent is true, building
 * a metadata table definition, running a single update, insisting that exactly one row changed,
 * bumping a metadata counter and registering an event log. Because the in-memory value is set
 * before the update runs, a call that throws during persistence has already changed the live
 * setting. The per-table and per-container methods filter the update on the row's id, while the
 * provider-wide settings methods add no filter at all.
 */
using System;
using System.Data.Common;
using System.Reflection;

using Draritix.Basics;
using Draritix.Basics.ColumnInformation;
using Draritix.Basics.IntegrityChecking;
using Draritix.Basics.Lookups;
using Draritix.Basics.ResultSets;
using Draritix.Basics.Snapshot;
using Draritix.Data.Providers.QueryLoggings;

using Microsoft.Extensions.ObjectPool;

using Npgsql;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Provider voor een backing database acceptable for storing data.
/// </summary>
public partial class DataCacheProvider
  : GenericServiceDataProvider
{
    /// <summary>
    /// Activeert of deactiveert de mogelijkheid om logische overall views te gebruiken.
    ///
    /// Require license DraritixSqlDCLogicalView.
    /// </summary>
    /// <param name="owner">Eigenaar van de verbinding collectie.</param>
    /// <param name="executionOptions">Options for gebruik tijdens de verbinding.</param>
    /// <param name="sqlExecutionStep">Stap voor het uitvoeren van de query, voor foutafhandeling en logging.</param>
    /// <param name="val">Nieuwe waarde.</param>
    /// <param name="persistent">`true` om de waarde ook onderling te bewaren, `false` anders.</param>
    public void ChangeSettingsMaintainOverallViewInDatabase(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool val, bool persistent)
    {
        // The licence check comes first, so an unlicensed caller gets an exception before the
        // database is opened or any value is touched.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
        {
            // The exception carries its own error code plus translated user message and hint keys.
            // Each licensed method in this class uses a different code and different keys.
            throw new DraritixLicenceException(
              owner, executionOptions, "itgenlic449",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic449_user_message"),
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic449_hint")
            );
        }

        // The backing database is opened before the setting is changed. If opening fails, the
        // in-memory default keeps its previous value.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // The in-memory default changes here whether or not persistent is set. With persistent
        // false this is the only effect of the call.
        DefaultLogicalViewOverallViewActiveDefault = val;

        // The backing provider is fetched even when nothing is persisted, so a missing provider
        // still surfaces as a failure at this point.
        AnsiSqlProviderBase provider =
          RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // Everything below writes the new value to the settings table; skipping this block leaves
        // the change in memory only.
        if (persistent)
        {
            // The settings table definition supplies both the table name and the column
            // definitions that the update needs.
            ObjectDefinition od = BuildSettingsTable(owner, executionOptions, sqlExecutionStep, provider)
                .GetObjectDefinition(owner, executionOptions, true);

            // The entity fields are derived from the settings table's own column definitions and
            // the backing database's naming convention, so the update targets the real column
            // names.
            EntityFieldCollection columns =
              CreateEntityFields(owner, executionOptions, sqlExecutionStep, od.TableName, od.GetFields(owner, executionOptions, sqlExecutionStep), GetBackingDatabaseConvention(owner, executionOptions));

            // The query stays empty: no filter is added, unlike the per-table and per-container
            // methods further down. The row-count check below then requires that the update
            // touched exactly one row.
            QueryObject query =
              new QueryObject();

            ParameterList parameters =
              new ParameterList();

            // The boolean is stored as a single character, so true is written as 'Y' and false as
            // 'N'.
            parameters.Add(owner, executionOptions, "lv_overall_active_flag", "char", val ? 'Y' : 'N');

            // No result set is requested from the update; the null is passed straight through to
            // provider.Update.
            ResultSet resultSet =
              null;

            // Each settings method passes its own code string here; this one is unique to the
            // overall view setting.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, "itgendch745");
            // Called with true after the string parameter, in the same order as in every other
            // method of this class.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, true);

            // Update returns a tuple whose second item is taken as the number of rows affected.
            long rowCount =
              provider.Update(
                owner, executionOptions, sqlExecutionStep, columns, query, parameters, resultSet
              ).Item2;

            // Any count other than one is treated as an error, whether 0 (no settings row) or 2
            // and above. The update has already run by the time this throws.
            if (rowCount != 1)
            {
                // The count is formatted with N0, so 1234 appears in the message with a group
                // separator and no decimals.
                throw new DraritixSystemException(
                  owner, executionOptions, "itgendch725",
                  $"Exactly one row should have updated been instead instead of {rowCount:N0}."
                );
            }

            // The settings-change counter goes up by one only after the update has been verified.
            CountMetadata(owner, executionOptions, sqlExecutionStep, "count-metadata-settings-change", 1L);

            // The event log for a provider-wide setting carries only a code and a translated
            // message, with no table or container id.
            DcEventLog newLog =
              new DcEventLog(owner, executionOptions,
                "itgendch090",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch090_user_message")
              );

            // The event is registered last, so a failed licence check, update or row-count check
            // leaves no log entry.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newLog, false);
        }
    }

    /// <summary>
    /// Sets the default value for the index facts tables use in the backing database.
    /// </summary>
    /// <param name="owner">Eigenaar van de verbinding collectie.</param>
    /// <param name="executionOptions">Options for gebruik tijdens de verbinding.</param>
    /// <param name="sqlExecutionStep">Stap voor het uitvoeren van de query, voor foutafhandeling en logging.</param>
    /// <param name="val">Default value.</param>
    /// <param name="persistent">`true` to save in backing database, `false` otherwise.</param>
    public void ChangeSettingsDefaultIndexFactsTablesFlagInDatabase(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool val, bool persistent)
    {
        // Unlike the logical view methods, this setting has no licence check, so any caller
        // reaches the database open directly.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // The live default is replaced before persistence; a later failure in the update does not
        // roll it back.
        DefaultIndexFactsTablesFlag = val;

        AnsiSqlProviderBase provider =
          RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // With persistent false the method returns here, having changed only the in-memory flag.
        if (persistent)
        {
            // The same settings table definition as for the other provider-wide defaults is used.
            ObjectDefinition od = BuildSettingsTable(owner, executionOptions, sqlExecutionStep, provider)
                .GetObjectDefinition(owner, executionOptions, true);

            EntityFieldCollection columns =
              CreateEntityFields(owner, executionOptions, sqlExecutionStep, od.TableName, od.GetFields(owner, executionOptions, sqlExecutionStep), GetBackingDatabaseConvention(owner, executionOptions));

            QueryObject query =
              new QueryObject();

            ParameterList parameters =
              new ParameterList();

            // The flag is written as 'Y' or 'N' into the index facts tables column.
            parameters.Add(owner, executionOptions, "index_facts_tables_flag", "char", val ? 'Y' : 'N');

            ResultSet resultSet =
              null;

            // The code string passed here differs from those in the sibling settings methods.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, "itgendch746");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, true);

            // As in the other settings methods, the update has no filter and the affected row
            // count is read from the second tuple item.
            long rowCount =
              provider.Update(
                owner, executionOptions, sqlExecutionStep, columns, query, parameters, resultSet
              ).Item2;

            // Exactly one settings row must change; zero or several rows raise a system exception
            // with its own error code.
            if (rowCount != 1)
            {
                throw new DraritixSystemException(
                  owner, executionOptions, "itgendch692",
                  $"Exactly one row should have updated been instead instead of {rowCount:N0}."
                );
            }

            // The shared settings-change counter is incremented once per persisted change.
            CountMetadata(owner, executionOptions, sqlExecutionStep, "count-metadata-settings-change", 1L);

            // The event log uses its own code and translation key for this setting.
            DcEventLog newLog =
              new DcEventLog(owner, executionOptions,
                "itgendch375",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch375_user_message")
              );

            // The log is registered only after the update succeeds.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newLog, false);
        }
    }

    /// <summary>
    /// Sets the default value for the index history tables use in the backing database.
    /// </summary>
    /// <param name="owner">Eigenaar van de verbinding collectie.</param>
    /// <param name="executionOptions">Options for gebruik tijdens de verbinding.</param>
    /// <param name="sqlExecutionStep">Stap voor het uitvoeren van de query, voor foutafhandeling en logging.</param>
    /// <param name="val">Default value.</param>
    /// <param name="persistent">`true` to save in backing database, `false` otherwise.</param>
    public void ChangeSettingsDefaultIndexHistoryTablesFlagInDatabase(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool val, bool persistent)
    {
        // No licence check guards this setting either; the first step is opening the backing
        // database.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // The in-memory history-tables default changes immediately, before anything is persisted.
        DefaultIndexHistoryTablesFlag = val;

        AnsiSqlProviderBase provider =
          RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // The block below is skipped when persistent is false, leaving only the in-memory change.
        if (persistent)
        {
            ObjectDefinition od = BuildSettingsTable(owner, executionOptions, sqlExecutionStep, provider)
                .GetObjectDefinition(owner, executionOptions, true);

            EntityFieldCollection columns =
              CreateEntityFields(owner, executionOptions, sqlExecutionStep, od.TableName, od.GetFields(owner, executionOptions, sqlExecutionStep), GetBackingDatabaseConvention(owner, executionOptions));

            QueryObject query =
              new QueryObject();

            ParameterList parameters =
              new ParameterList();

            // The value is stored as a 'Y' or 'N' character in the index history tables column.
            parameters.Add(owner, executionOptions, "index_history_tables_flag", "char", val ? 'Y' : 'N');

            ResultSet resultSet =
              null;

            // The code string passed here is specific to this setting.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, "itgendch747");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, true);

            // The filterless update affects the settings table as a whole; its row count comes
            // from the second tuple item.
            long rowCount =
              provider.Update(
                owner, executionOptions, sqlExecutionStep, columns, query, parameters, resultSet
              ).Item2;

            // A count other than one, for example 0 when the settings table is empty, throws after
            // the update has run.
            if (rowCount != 1)
            {
                throw new DraritixSystemException(
                  owner, executionOptions, "itgendch693",
                  $"Exactly one row should have updated been instead instead of {rowCount:N0}."
                );
            }

            // Shares the settings-change counter with the other provider-wide defaults.
            CountMetadata(owner, executionOptions, sqlExecutionStep, "count-metadata-settings-change", 1L);

            DcEventLog newLog =
              new DcEventLog(owner, executionOptions,
                "itgendch376",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch376_user_message")
              );

            // The event is registered after the counter has been incremented.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newLog, false);
        }
    }
    
    /// <summary>
    /// Activeert of deactiveert de mogelijkheid om logische partitie views te gebruiken.
    ///
    /// Require license DraritixSqlDCLogicalView.
    /// </summary>
    /// <param name="owner">Eigenaar van de verbinding collectie.</param>
    /// <param name="executionOptions">Options for gebruik tijdens de verbinding.</param>
    /// <param name="sqlExecutionStep">Stap voor het uitvoeren van de query, voor foutafhandeling en logging.</param>
    /// <param name="val">Nieuwe waarde.</param>
    /// <param name="persistent">`true` om de waarde ook onderling te bewaren, `false` anders.</param>
    public void ChangeSettingsMaintainPartitionViewInDatabase(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool val, bool persistent)
    {
        // This setting needs the same module licence as the overall view setting but uses its own
        // error code and translation keys.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
        {
            throw new DraritixLicenceException(
              owner, executionOptions, "itgenlic450",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic450_user_message"),
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic450_hint")
            );
        }

        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // The in-memory partition view default is set before the optional write to the database.
        DefaultLogicalViewPartitionViewActiveDefault = val;

        AnsiSqlProviderBase provider =
          RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // The persisted write reuses the filterless settings update pattern.
        if (persistent)
        {
            ObjectDefinition od = BuildSettingsTable(owner, executionOptions, sqlExecutionStep, provider)
                .GetObjectDefinition(owner, executionOptions, true);

            EntityFieldCollection columns =
              CreateEntityFields(owner, executionOptions, sqlExecutionStep, od.TableName, od.GetFields(owner, executionOptions, sqlExecutionStep), GetBackingDatabaseConvention(owner, executionOptions));

            QueryObject query =
              new QueryObject();

            ParameterList parameters =
              new ParameterList();

            // The boolean is written to the partition view flag column as 'Y' or 'N'.
            parameters.Add(owner, executionOptions, "lv_ptn_active_flag", "char", val ? 'Y' : 'N');

            ResultSet resultSet =
              null;

            // The code string passed here is unique to the partition view setting.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, "itgendch748");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, true);

            long rowCount =
              provider.Update(
                owner, executionOptions, sqlExecutionStep, columns, query, parameters, resultSet
              ).Item2;

            // The single-row rule from the other settings methods applies here too.
            if (rowCount != 1)
            {
                throw new DraritixSystemException(
                  owner, executionOptions, "itgendch694",
                  $"Exactly one row should have updated been instead instead of {rowCount:N0}."
                );
            }

            // The settings-change counter goes up by one.
            CountMetadata(owner, executionOptions, sqlExecutionStep, "count-metadata-settings-change", 1L);

            DcEventLog newLog =
              new DcEventLog(owner, executionOptions,
                "itgendch091",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch091_user_message")
              );

            // A failed update or row check above means this log entry is never written.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newLog, false);
        }
    }

    /// <summary>
    /// Activeert of deactiveert het laden van mijn berichten.
    ///
    /// Require license DraritixSqlMessageFeeds.
    /// </summary>
    /// <param name="owner">Eigenaar van de verbinding collectie.</param>
    /// <param name="executionOptions">Options for gebruik tijdens de verbinding.</param>
    /// <param name="sqlExecutionStep">Stap voor het uitvoeren van de query, voor foutafhandeling en logging.</param>
    /// <param name="val">Nieuwe waarde.</param>
    /// <param name="persistent">`true` om de waarde ook onderling te bewaren, `false` anders.</param>
    public void ChangeSettingsLoadMyMessagesInDatabase(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool val, bool persistent)
    {
        // Loading messages is guarded by a different module licence from the logical view
        // settings.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlMessageFeeds"))
        {
            throw new DraritixLicenceException(
              owner, executionOptions, "itgenlic476",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic476_user_message"),
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic476_hint")
            );
        }

        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // The live flag changes here even if the persistence below later throws.
        LoadMyMessages = val;

        AnsiSqlProviderBase provider =
          RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        if (persistent)
        {
            ObjectDefinition od = BuildSettingsTable(owner, executionOptions, sqlExecutionStep, provider)
                .GetObjectDefinition(owner, executionOptions, true);

            EntityFieldCollection columns =
              CreateEntityFields(owner, executionOptions, sqlExecutionStep, od.TableName, od.GetFields(owner, executionOptions, sqlExecutionStep), GetBackingDatabaseConvention(owner, executionOptions));

            QueryObject query =
              new QueryObject();

            ParameterList parameters =
              new ParameterList();

            // The flag goes into the load-my-messages column as 'Y' or 'N'.
            parameters.Add(owner, executionOptions, "load_my_messages_flag", "char", val ? 'Y' : 'N');

            ResultSet resultSet =
              null;

            // The code string passed here is specific to this setting.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, "itgendch749");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, true);

            long rowCount =
              provider.Update(
                owner, executionOptions, sqlExecutionStep, columns, query, parameters, resultSet
              ).Item2;

            // Zero or several updated rows raise an exception after the update has executed.
            if (rowCount != 1)
            {
                throw new DraritixSystemException(
                  owner, executionOptions, "itgendch695",
                  $"Exactly one row should have updated been instead instead of {rowCount:N0}."
                );
            }

            // Counted as a settings change like the other provider-wide defaults.
            CountMetadata(owner, executionOptions, sqlExecutionStep, "count-metadata-settings-change", 1L);

            DcEventLog newLog =
              new DcEventLog(owner, executionOptions,
                "itgendch289",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch289_user_message")
              );

            // The event is registered without a table or container id, like every provider-wide
            // setting.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newLog, false);
        }
    }

    /// <summary>
    /// Set the flag to indicate whether a logical overall view should be created subsequently
    /// or with maintenance of tables which needs to be logically available on the collection.
    /// </summary>
    /// <param name="owner">Eigenaar van de verbinding collectie.</param>
    /// <param name="executionOptions">Options for gebruik tijdens de verbinding.</param>
    /// <param name="sqlExecutionStep">Stap voor het uitvoeren van de query, voor foutafhandeling en logging.</param>
    /// <param name="sourceDataContainerId">Unieke identificator van de bron data container.</param>
    /// <param name="dataSourceProvider">Data provider van de bron.</param>
    /// <param name="objectDefinition">Definitie van de tabel.</param>
    /// <param name="val">`true` to create a logical overall view if relevant, `false` otherwise.</param>
    /// <param name="persistent">`true` to save in backing database, `false` otherwise.</param>
    public void ChangeTableOptionLogicalOverallViewActiveFlag(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sourceDataContainerId, IDataProvider dataSourceProvider, ObjectDefinition objectDefinition, bool val, bool persistent)
    {
        // The per-table overall view flag requires the logical view licence and throws before any
        // lookup when it is missing.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
        {
            throw new DraritixLicenceException(
              owner, executionOptions, "itgenlic437",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic437_user_message"),
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic437_hint")
            );
        }

        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // The maintained table record is looked up from the source container id, the source
        // provider and the object definition. The returned table supplies the id used to filter
        // the update.
        DcTable table =
          GetMaintainedTable(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, dataSourceProvider, objectDefinition, false);

        // The flag on the in-memory table record is set as a character, 'Y' or 'N', before
        // anything is persisted.
        table.LogicalViewOverallActiveFlag = val ? 'Y' : 'N';

        AnsiSqlProviderBase provider =
          RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // Only the persistent path writes to the tables metadata table; otherwise the change stays
        // on the in-memory record.
        if (persistent)
        {
            // The tables metadata table is used here rather than the settings table, because this
            // flag belongs to a single table.
            ObjectDefinition od = BuildTablesTable(owner, executionOptions, sqlExecutionStep, provider)
                .GetObjectDefinition(owner, executionOptions, true);

            EntityFieldCollection columns =
              CreateEntityFields(owner, executionOptions, sqlExecutionStep, od.TableName, od.GetFields(owner, executionOptions, sqlExecutionStep), GetBackingDatabaseConvention(owner, executionOptions));

            QueryObject query =
              new QueryObject();

            // The id column definition is looked up by name so that the filter below can target
            // it.
            DatabaseColumn dddc =
              od.GetFields(owner, executionOptions, sqlExecutionStep).GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

            // The filter restricts the update to the row whose id matches the in-memory table's
            // id, so exactly one row is expected to match.
            query.AddFilter(
              owner, executionOptions,
              dddc,
              CompareOperator.Equal,
              table.Id
            );

            ParameterList parameters =
              new ParameterList();

            // The new flag is written as a 'Y' or 'N' character, matching the value just set on
            // the in-memory record.
            parameters.Add(owner, executionOptions, "lv_overall_active_flag", "char", val ? 'Y' : 'N');

            ResultSet resultSet =
              null;

            // The code string passed here differs from the one used by the partition view flag.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, "itgendch750");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, true);

            // The second tuple item is the number of rows the filtered update changed.
            long rowCount =
              provider.Update(
                owner, executionOptions, sqlExecutionStep, columns, query, parameters, resultSet
              ).Item2;

            // A missing row for this table id gives 0 and throws; by then the in-memory record
            // already holds the new flag.
            if (rowCount != 1)
            {
                throw new DraritixSystemException(
                  owner, executionOptions, "itgendch696",
                  $"Exactly one row should have updated been instead instead of {rowCount:N0}."
                );
            }

            // The tables-change counter is used for per-table metadata updates.
            CountMetadata(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-change", 1L);

            // The log records the table id and the current UTC time. The boolean is formatted with
            // its default string conversion, so true is logged as "True".
            DcEventLog newLog =
              new DcEventLog(owner, executionOptions,
                "itgendch055",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch055_user_message"),
                null,
                table.Id,
                null,
                null,
                null,
                DateTime.UtcNow,
                $"{val}"
              );

            // Registration happens only after the filtered update has succeeded.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newLog, false);
        }
    }

    /// <summary>
    /// Set the flag to indicate whether a logical partition view should be created subsequently
    /// or with maintenance of tables which needs to be logically available on the collection.
    /// </summary>
    /// <param name="owner">Eigenaar van de verbinding collectie.</param>
    /// <param name="executionOptions">Options for gebruik tijdens de verbinding.</param>
    /// <param name="sqlExecutionStep">Stap voor het uitvoeren van de query, voor foutafhandeling en logging.</param>
    /// <param name="sourceDataContainerId">Unieke identificator van de bron data container.</param>
    /// <param name="dataSourceProvider">Data provider van de bron.</param>
    /// <param name="objectDefinition">Definitie van de tabel.</param>
    /// <param name="logicalPartitionViewActiveFlag">`true` to create a logical partition view if relevant, `false` otherwise.</param>
    /// <param name="persistent">`true` to save in backing database, `false` otherwise.</param>
    public void ChangeTableOptionLogicalPartitionViewActiveFlag(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sourceDataContainerId, IDataProvider dataSourceProvider, ObjectDefinition objectDefinition, bool logicalPartitionViewActiveFlag, bool persistent)
    {
        // The partition view flag uses the same licence as the overall flag but its own error code
        // and translation keys.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
        {
            throw new DraritixLicenceException(
              owner, executionOptions, "itgenlic438",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic438_user_message"),
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic438_hint")
            );
        }

        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // The same maintained-table lookup as for the overall view flag provides the record and id
        // for this change.
        DcTable table =
          GetMaintainedTable(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, dataSourceProvider, objectDefinition, false);

        // The in-memory partition flag becomes 'Y' or 'N' before the optional write.
        table.LogicalViewPartitionActiveFlag = logicalPartitionViewActiveFlag ? 'Y' : 'N';

        AnsiSqlProviderBase provider =
          RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        if (persistent)
        {
            ObjectDefinition od = BuildTablesTable(owner, executionOptions, sqlExecutionStep, provider)
                .GetObjectDefinition(owner, executionOptions, true);

            // The column definitions are fetched once and reused both for the entity fields and
            // for the id lookup.
            DatabaseColumnDefinitionCollection dddcc =
              od.GetFields(owner, executionOptions, sqlExecutionStep);

            EntityFieldCollection columns =
              CreateEntityFields(owner, executionOptions, sqlExecutionStep, od.TableName, dddcc, GetBackingDatabaseConvention(owner, executionOptions));

            QueryObject query =
              new QueryObject();

            // The id column is taken from the collection already fetched instead of requesting the
            // fields again.
            DatabaseColumn dddc =
              dddcc.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

            // Only the row with the matching table id is targeted by the update.
            query.AddFilter(
              owner, executionOptions,
              dddc,
              CompareOperator.Equal,
              table.Id
            );

            ParameterList parameters =
              new ParameterList();

            // Written as a 'Y' or 'N' character to the partition view flag column.
            parameters.Add(owner, executionOptions, "lv_ptn_active_flag", "char", logicalPartitionViewActiveFlag ? 'Y' : 'N');

            ResultSet resultSet =
              null;

            // The code string passed here is unique to this per-table flag.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, "itgendch751");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, true);

            long rowCount =
              provider.Update(
                owner, executionOptions, sqlExecutionStep, columns, query, parameters, resultSet
              ).Item2;

            // Anything other than exactly one updated row throws, with the in-memory flag already
            // changed.
            if (rowCount != 1)
            {
                throw new DraritixSystemException(
                  owner, executionOptions, "itgendch697",
                  $"Exactly one row should have updated been instead instead of {rowCount:N0}."
                );
            }

            // Counted as a tables change, the same counter as the overall view flag.
            CountMetadata(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-change", 1L);

            // Besides the table id, UTC time and the boolean text, this log also carries the table
            // label as its final argument.
            DcEventLog newLog =
              new DcEventLog(owner, executionOptions,
                "itgendch056",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch056_user_message"),
                null,
                table.Id,
                null,
                null,
                null,
                DateTime.UtcNow,
                $"{logicalPartitionViewActiveFlag}",
                null,
                null,
                null,
                null,
                null,
                table.Label
              );

            // Registered last, after the counter.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newLog, false);
        }
    }

    /// <summary>
    /// Set the logical overall view prefix name.
    /// </summary>
    /// <param name="owner">Eigenaar van de verbinding collectie.</param>
    /// <param name="executionOptions">Options for gebruik tijdens de verbinding.</param>
    /// <param name="sqlExecutionStep">Stap voor het uitvoeren van de query, voor foutafhandeling en logging.</param>
    /// <param name="sourceDataContainerId">Unieke identificator van de bron data container.</param>
    /// <param name="logicalOverallViewPrefix">Prefix voor naam van algemene logische view pass-through tabel.</param>
    /// <param name="persistent">`true` to save in backing database, `false` otherwise.</param>
    public long ChangeDataContainerOptionLogicalOverallViewPrefix(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
      string sourceDataContainerId,
      string logicalOverallViewPrefix,
      bool persistent
    )
    {
        // Changing the view name prefix also requires the logical view licence.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
        {
            throw new DraritixLicenceException(
              owner, executionOptions, "itgenlic543",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic543_user_message"),
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic543_hint")
            );
        }

        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // All data containers matching the source id are fetched; the check below accepts exactly
        // one.
        DcDataContainer[] dataContainers =
          GetTargetDataContainers(owner, executionOptions, sqlExecutionStep, sourceDataContainerId);

        // Assume uniqueness.
        if (dataContainers.Length != 1)
        {
            // Both zero and several matches throw, so the prefix is never applied to an ambiguous
            // container.
            throw new DraritixSystemException(
              owner, executionOptions, "itgendch442",
              "Could not find unique data container with ID '" + sourceDataContainerId + "'."
            );
        }

        DcDataContainer dataContainer = dataContainers[0];

        // The prefix is assigned as given, including null, before any persistence.
        dataContainer.LogicalViewOverallViewsNamePrefix = logicalOverallViewPrefix;

        AnsiSqlProviderBase provider =
          RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // Only with persistent true is the prefix written to the data containers table.
        if (persistent)
        {
            // The data containers metadata table holds this option, so its definition is built
            // here.
            ObjectDefinition od =
              BuildDataContainersTable(owner, executionOptions, sqlExecutionStep, provider)
                .GetObjectDefinition(owner, executionOptions, true);

            DatabaseColumnDefinitionCollection dddcc =
              od.GetFields(owner, executionOptions, sqlExecutionStep);

            EntityFieldCollection columns =
              CreateEntityFields(owner, executionOptions, sqlExecutionStep, od.TableName, dddcc, GetBackingDatabaseConvention(owner, executionOptions));

            QueryObject query =
              new QueryObject();

            // The id column is looked up so that the update can be filtered to this container's
            // row.
            DatabaseColumn dddc =
              dddcc.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);
            
            // The filter matches the container's own id, so one row is expected to change.
            query.AddFilter(
              owner, executionOptions,
              dddc,
              CompareOperator.Equal,
              dataContainer.Id
            );

            ParameterList parameters =
              new ParameterList();

            // Unlike the flag methods, the value is added as a string parameter holding the prefix
            // text.
            parameters.Add(owner, executionOptions, "lv_overall_view_name_prefix", "string", logicalOverallViewPrefix);

            ResultSet resultSet =
              null;

            // The code string passed here is specific to the prefix option.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, "itgendch752");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, provider, columns, parameters, true);

            long rowCount =
              provider.Update(
                owner, executionOptions, sqlExecutionStep, columns, query, parameters, resultSet
              ).Item2;

            // A row count other than one throws after the update has run, leaving the new prefix
            // on the in-memory container.
            if (rowCount != 1)
            {
                throw new DraritixSystemException(
                  owner, executionOptions, "itgendch698",
                  $"Exactly one row should have updated been instead instead of {rowCount:N0}."
                );
            }

            // The data-containers-change counter goes up by one.
            CountMetadata(owner, executionOptions, sqlExecutionStep, "count-metadata-data-containers-change", 1L);

            // The log carries the container id, UTC time, the prefix and the container label. A
            // null prefix is logged as an empty string.
            DcEventLog newLog =
              new DcEventLog(owner, executionOptions,
                "itgendch441",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch441_user_message"),
                dataContainer.Id,
                null,
                null,
                null,
                null,
                DateTime.UtcNow,
                logicalOverallViewPrefix ?? "",
                null,
                null,
                null,
                null,
                dataContainer.Label
              );

            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newLog, false);
        }

        // The method returns 1 on every path that does not throw, whether or not the value was
        // persisted.
        return 1L;
    }

}
