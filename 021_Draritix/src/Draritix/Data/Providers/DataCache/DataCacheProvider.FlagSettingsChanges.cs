/*
 * Changes data cache settings in memory and, when persistent is true, also in the backing metadata
 * database. There are three kinds of setting: global flags in the settings table, per-table
 * logical view flags in the tables table, and the overall view name prefix of one data container.
 * Every method follows the same order: an optional license check, opening the backing database,
 * assigning the in-memory value, and looking up the backing provider. For persistent changes it
 * then builds a field collection from the matching table specification, fills a parameter list,
 * runs Update, demands exactly one affected row, increments a statistic and registers an event
 * log. The two index-flag methods skip the license check, and only the per-table and per-container
 * updates filter on the id column.
 */
using Draritix.Basics;
using System;
using System.Linq;
using static Draritix.Basics.Helpers;
#nullable enable
#pragma warning disable CS8073
namespace Draritix.Data.Providers.DataCache;
/// <summary>
/// Data cache provider.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Changes the settings to maintain an overall view using stored metadata in the database.
  ///
  ///  <param name="owner">Context.</param>
  ///  <param name="executionOptions">Options for execution.</param>
  ///  <param name="sqlExecutionStep">Execution step.</param>
  ///  <param name="val">New setting.</param>
  ///  <param name="persistent"><c>True</c> if backup of settings in database is required, <c>False</c> if can only be changed in memory.</param>
  /// </summary>
  public void ChangeSettingsMaintainOverallViewInDatabase(
    GlobalState
      owner,
    ExecutionOptions
      executionOptions,
    SqlExecutionStep
      sqlExecutionStep,
    bool
      val,
    bool
      persistent)
  {
    // The license check runs before anything else, so an unlicensed call throws before the backing
    // database is opened and before the in-memory default is touched.
    if
      (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
    {
      // The license exception carries an error code plus a translated user message and a
      // translated hint, both resolved through Translations with the caller's owner and execution
      // options.
      throw
        new
          DraritixLicenseException(
            owner,
            executionOptions,
            "itgenlic449",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic449_user_message"),
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic449_hint"));
    }
    // The backing database is opened before the assignment below, so if opening throws, the
    // in-memory flag keeps its previous value.
    EnsureBackingDatabaseOpened(
      owner,
      executionOptions,
      sqlExecutionStep);
    // The in-memory default is assigned before any database work and whatever the value of
    // persistent. With persistent false this assignment is the whole effect. If a later step in
    // the persistent branch throws, the new value stays in memory while the stored row keeps its
    // old value.
    DefaultLogicalViewOverallViewActiveDefault =
      val;
    // The backing provider is looked up even when persistent is false, although only the
    // persistent branch uses it.
    AnsiSqlProviderBase
      backingDatabaseProvider =
        LookupBackingDatabaseProvider(
          owner,
          executionOptions,
          sqlExecutionStep);
    // Everything below this check (definition lookup, update, row-count check, statistic and event
    // log) runs only for persistent changes.
    if
      (persistent)
    {
      // The settings table's definition comes from its table specification built for this backing
      // provider. It supplies both the table name and the column list used to build the field
      // collection.
      ObjectDefinition
        objectDefinition =
          DC8E03CF_GetDcSettingsTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider)
            .
            GetObjectDefinition(
              owner,
              executionOptions,
              true);
      // The field collection describes the settings table with CC_METADATA_PRIMARY_KEY_FIELD_NAME
      // as its key, and it is the target handed to Update below.
      EntityFieldCollection
        entityFieldCollection =
          CreateEntityFieldCollection(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition.TableName,
            objectDefinition.GetFields(
              owner,
              executionOptions,
              sqlExecutionStep),
            CC_METADATA_PRIMARY_KEY_FIELD_NAME);
      // No filter is added to this query object, unlike the per-table and per-container methods.
      // The update therefore carries no id condition, and the row-count check below is what
      // requires exactly one settings row to be affected.
      QueryObject
        queryObject =
          new
            QueryObject();
      ParameterList
        parameterList =
          new
            ParameterList();
      // The boolean is stored as a char under lv_overall_active_flag: true becomes 'Y' and false
      // becomes 'N'.
      parameterList
        .Add(
          owner,
          executionOptions,
          "lv_overall_active_flag",
          "char",
          val
            ? 'Y'
            : 'N');
      // Update receives null as its result-set argument.
      ResultSet
        resultSetInformation =
          null;
      // Two shared helpers add further entries to the same parameter list. Each caller in this
      // file passes its own code, numbered 745 through 752, to the string helper, and every caller
      // passes true to the bool helper.
      EnsureColumnsAndAddStringParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          "itgendch745");
      EnsureColumnsAndAddBoolParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          true);

      // Update returns a tuple, and its second item is read as the number of affected rows.
      long
        rowsUpdated =
          backingDatabaseProvider
            .Update(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFieldCollection,
              queryObject,
              parameterList,
              resultSetInformation)
            .Item2;
      // Any count other than one fails, so both a missing settings row and several rows throw. The
      // count is formatted with N0, so 3 appears as "3" and 1200 appears with the culture's group
      // separator, such as "1,200".
      if
        (rowsUpdated
         !=
         1L)
      {
        throw
          new
            DraritixSystemException(
              owner,
              executionOptions,
              "itgendch725",
              $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
      }
      // The statistic and the event log are recorded only after the row-count check has passed, so
      // a failed update leaves neither behind.
      IncreaseStatistic(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-settings-change",
        1L);
      // This settings event carries only an event code and a translated message, with no table or
      // container id and no new value.
      DcEventLog
        dcEventLogChange =
          new
            DcEventLog(
              owner,
              executionOptions,
              "itgendch090",
              Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dch090_user_message"));
      // Registering the event log is the last step; the method returns nothing, and success is
      // signalled only by the absence of an exception.
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        dcEventLogChange,
        false);
    }
  }

  /// <summary>
  /// Changes the setting for indexation of fact tables using stored metadata in the database.
  ///
  ///  <param name="owner">Context.</param>
  ///  <param name="executionOptions">Options for execution.</param>
  ///  <param name="sqlExecutionStep">Execution step.</param>
  ///  <param name="val">New setting.</param>
  ///  <param name="persistent"><c>True</c> if backup of settings in database is required, <c>False</c> if can only be changed in memory.</param>
  /// </summary>
  public void ChangeSettingsDefaultIndexFactsTablesFlagInDatabase(
    GlobalState
      owner,
    ExecutionOptions
      executionOptions,
    SqlExecutionStep
      sqlExecutionStep,
    bool
      val,
    bool
      persistent)
  {
    // Unlike the view and message settings, this setter has no license check and starts by opening
    // the backing database.
    EnsureBackingDatabaseOpened(
      owner,
      executionOptions,
      sqlExecutionStep);
    // The fact-table index flag is set in memory before the persistent branch. With persistent
    // false nothing else changes, and a later failure leaves this new value in memory.
    DefaultIndexFactsTablesFlag =
      val;
    AnsiSqlProviderBase
      backingDatabaseProvider =
        LookupBackingDatabaseProvider(
          owner,
          executionOptions,
          sqlExecutionStep);
    // Only persistent changes reach the settings table, the statistic and the event log.
    if
      (persistent)
    {
      // The settings table specification yields the definition whose name and columns form the
      // field collection, as in the overall view setter.
      ObjectDefinition
        objectDefinition =
          DC8E03CF_GetDcSettingsTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider)
            .
            GetObjectDefinition(
              owner,
              executionOptions,
              true);
      EntityFieldCollection
        entityFieldCollection =
          CreateEntityFieldCollection(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition.TableName,
            objectDefinition.GetFields(
              owner,
              executionOptions,
              sqlExecutionStep),
            CC_METADATA_PRIMARY_KEY_FIELD_NAME);
      // No filter is added, so the settings update relies on the exactly-one-row check rather than
      // an id condition.
      QueryObject
        queryObject =
          new
            QueryObject();
      ParameterList
        parameterList =
          new
            ParameterList();
      // The flag is written as 'Y' for true and 'N' for false under index_facts_tables_flag.
      parameterList
        .Add(
          owner,
          executionOptions,
          "index_facts_tables_flag",
          "char",
          val
            ? 'Y'
            : 'N');
      ResultSet
        resultSetInformation =
          null;
      // This caller passes code itgendch746 to the string helper and true to the bool helper, both
      // adding to the same parameter list before Update.
      EnsureColumnsAndAddStringParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          "itgendch746");
      EnsureColumnsAndAddBoolParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          true);

      // The affected-row count is taken from the second item of the tuple returned by Update.
      long
        rowsUpdated =
          backingDatabaseProvider
            .Update(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFieldCollection,
              queryObject,
              parameterList,
              resultSetInformation)
            .Item2;
      // Zero rows or more than one row raise itgendch692, with the count shown in N0 format.
      if
        (rowsUpdated
         !=
         1L)
      {
        throw
          new
            DraritixSystemException(
              owner,
              executionOptions,
              "itgendch692",
              $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
      }
      // This increments the same statistic counter as the other global settings changes.
      IncreaseStatistic(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-settings-change",
        1L);
      // The event log entry holds only the event code and its translated message.
      DcEventLog
        dcEventLogChange =
          new
            DcEventLog(
              owner,
              executionOptions,
              "itgendch375",
              Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dch375_user_message"));
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        dcEventLogChange,
        false);
    }
  }

  /// <summary>
  /// Changes the setting for indexation of history tables using stored metadata in the database.
  ///
  ///  <param name="owner">Context.</param>
  ///  <param name="executionOptions">Options for execution.</param>
  ///  <param name="sqlExecutionStep">Execution step.</param>
  ///  <param name="val">New setting.</param>
  ///  <param name="persistent"><c>True</c> if backup of settings in database is required, <c>False</c> if can only be changed in memory.</param>
  /// </summary>
  public void ChangeSettingsDefaultIndexHistoryTablesFlagInDatabase(
    GlobalState
      owner,
    ExecutionOptions
      executionOptions,
    SqlExecutionStep
      sqlExecutionStep,
    bool
      val,
    bool
      persistent)
  {
    // No license check guards this setter either, so it begins by opening the backing database.
    EnsureBackingDatabaseOpened(
      owner,
      executionOptions,
      sqlExecutionStep);
    // The history-table index flag changes in memory first, whether or not the change is
    // persisted.
    DefaultIndexHistoryTablesFlag =
      val;
    AnsiSqlProviderBase
      backingDatabaseProvider =
        LookupBackingDatabaseProvider(
          owner,
          executionOptions,
          sqlExecutionStep);
    // With persistent false the method ends here, leaving the settings table unchanged.
    if
      (persistent)
    {
      ObjectDefinition
        objectDefinition =
          DC8E03CF_GetDcSettingsTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider)
            .
            GetObjectDefinition(
              owner,
              executionOptions,
              true);
      // The field collection for the settings table is keyed on the metadata primary key field
      // name, as in the sibling setters.
      EntityFieldCollection
        entityFieldCollection =
          CreateEntityFieldCollection(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition.TableName,
            objectDefinition.GetFields(
              owner,
              executionOptions,
              sqlExecutionStep),
            CC_METADATA_PRIMARY_KEY_FIELD_NAME);
      // The query object stays without a filter, so the row-count check is the guard that exactly
      // one settings row was touched.
      QueryObject
        queryObject =
          new
            QueryObject();
      ParameterList
        parameterList =
          new
            ParameterList();
      // The history-table flag is stored under index_history_tables_flag as 'Y' for true or 'N'
      // for false.
      parameterList
        .Add(
          owner,
          executionOptions,
          "index_history_tables_flag",
          "char",
          val
            ? 'Y'
            : 'N');
      ResultSet
        resultSetInformation =
          null;
      // Code itgendch747 goes to the string helper; the bool helper again receives true.
      EnsureColumnsAndAddStringParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          "itgendch747");
      EnsureColumnsAndAddBoolParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          true);

      long
        rowsUpdated =
          backingDatabaseProvider
            .Update(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFieldCollection,
              queryObject,
              parameterList,
              resultSetInformation)
            .Item2;
      // Any affected-row count other than one raises itgendch693 after the in-memory flag has
      // already changed.
      if
        (rowsUpdated
         !=
         1L)
      {
        throw
          new
            DraritixSystemException(
              owner,
              executionOptions,
              "itgendch693",
              $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
      }
      // This is the shared settings-change counter, incremented by one per persisted change.
      IncreaseStatistic(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-settings-change",
        1L);
      // The event entry records only the code and its translated message.
      DcEventLog
        dcEventLogChange =
          new
            DcEventLog(
              owner,
              executionOptions,
              "itgendch376",
              Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dch376_user_message"));
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        dcEventLogChange,
        false);
    }
  }

  /// <summary>
  /// Changes the settings to maintain a partition view using stored metadata in the database.
  ///
  ///  <param name="owner">Context.</param>
  ///  <param name="executionOptions">Options for execution.</param>
  ///  <param name="sqlExecutionStep">Execution step.</param>
  ///  <param name="val">New setting.</param>
  ///  <param name="persistent"><c>True</c> if backup of settings in database is required, <c>False</c> if can only be changed in memory.</param>
  /// </summary>
  public void ChangeSettingsMaintainPartitionViewInDatabase(
    GlobalState
      owner,
    ExecutionOptions
      executionOptions,
    SqlExecutionStep
      sqlExecutionStep,
    bool
      val,
    bool
      persistent)
  {
    // The partition view setter checks the same license flag as the overall view setter but raises
    // its own code and translation keys.
    if
      (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
    {
      throw
        new
          DraritixLicenseException(
            owner,
            executionOptions,
            "itgenlic450",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_cloud_lic450_user_message"),
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_cloud_lic450_hint"));
    }
    // Opening the backing database precedes the assignment, so an open failure leaves the
    // partition default untouched.
    EnsureBackingDatabaseOpened(
      owner,
      executionOptions,
      sqlExecutionStep);
    // The in-memory partition view default takes the new value before any database write.
    DefaultLogicalViewPartitionViewActiveDefault =
      val;
    AnsiSqlProviderBase
      backingDatabaseProvider =
        LookupBackingDatabaseProvider(
          owner,
          executionOptions,
          sqlExecutionStep);
    if
      (persistent)
    {
      // The settings table definition supplies the table name and column list for the update
      // target.
      ObjectDefinition
        objectDefinition =
          DC8E03CF_GetDcSettingsTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider)
            .
            GetObjectDefinition(
              owner,
              executionOptions,
              true);
      EntityFieldCollection
        entityFieldCollection =
          CreateEntityFieldCollection(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition.TableName,
            objectDefinition.GetFields(
              owner,
              executionOptions,
              sqlExecutionStep),
            CC_METADATA_PRIMARY_KEY_FIELD_NAME);
      // No id filter is added; the settings update depends on the exactly-one-row check.
      QueryObject
        queryObject =
          new
            QueryObject();
      ParameterList
        parameterList =
          new
            ParameterList();
      // The value is written to lv_ptn_active_flag as 'Y' or 'N'.
      parameterList
        .Add(
          owner,
          executionOptions,
          "lv_ptn_active_flag",
          "char",
          val
            ? 'Y'
            : 'N');
      ResultSet
        resultSetInformation =
          null;
      // Code itgendch748 is passed to the string helper, and true to the bool helper.
      EnsureColumnsAndAddStringParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          "itgendch748");
      EnsureColumnsAndAddBoolParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          true);

      long
        rowsUpdated =
          backingDatabaseProvider
            .Update(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFieldCollection,
              queryObject,
              parameterList,
              resultSetInformation)
            .Item2;
      // A mismatch in the affected-row count raises itgendch694 with the count in N0 format.
      if
        (rowsUpdated
         !=
         1L)
      {
        throw
          new
            DraritixSystemException(
              owner,
              executionOptions,
              "itgendch694",
              $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
      }
      // The counter shared by all global settings changes is incremented by one.
      IncreaseStatistic(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-settings-change",
        1L);
      // The event log entry carries the code and translated message only.
      DcEventLog
        dcEventLogChange =
          new
            DcEventLog(
              owner,
              executionOptions,
              "itgendch091",
              Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dch091_user_message"));
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        dcEventLogChange,
        false);
    }
  }

  /// <summary>
  /// Changes the settings to whether messages from RSS feeds need to be loaded.
  ///
  ///  <param name="owner">Context.</param>
  ///  <param name="executionOptions">Options for execution.</param>
  ///  <param name="sqlExecutionStep">Execution step.</param>
  ///  <param name="val">New setting.</param>
  ///  <param name="persistent"><c>True</c> if backup of settings in database is required, <c>False</c> if can only be changed in memory.</param>
  /// </summary>
  public void ChangeSettingsLoadMyMessagesInDatabase(
    GlobalState
      owner,
    ExecutionOptions
      executionOptions,
    SqlExecutionStep
      sqlExecutionStep,
    bool
      val,
    bool
      persistent)
  {
    // This setter checks a different license flag, AllowDraritixSqlMessageFeeds, rather than the
    // logical view one used by the view setters.
    if
      (!SoftLicenseValidation.AllowDraritixSqlMessageFeeds)
    {
      throw
        new
          DraritixLicenseException(
            owner,
            executionOptions,
            "itgenlic476",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic476_user_message"),
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic476_hint"));
    }
    // Opening the backing database comes before the in-memory assignment, as in the other setters.
    EnsureBackingDatabaseOpened(
      owner,
      executionOptions,
      sqlExecutionStep);
    // LoadMyMessages changes in memory whether or not the change is persisted.
    LoadMyMessages =
      val;
    AnsiSqlProviderBase
      backingDatabaseProvider =
        LookupBackingDatabaseProvider(
          owner,
          executionOptions,
          sqlExecutionStep);
    if
      (persistent)
    {
      // The settings table specification is built against the backing provider looked up just
      // above.
      ObjectDefinition
        objectDefinition =
          DC8E03CF_GetDcSettingsTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider)
            .
            GetObjectDefinition(
              owner,
              executionOptions,
              true);
      EntityFieldCollection
        entityFieldCollection =
          CreateEntityFieldCollection(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition.TableName,
            objectDefinition.GetFields(
              owner,
              executionOptions,
              sqlExecutionStep),
            CC_METADATA_PRIMARY_KEY_FIELD_NAME);
      // The query object stays unfiltered, as in every global settings setter here.
      QueryObject
        queryObject =
          new
            QueryObject();
      ParameterList
        parameterList =
          new
            ParameterList();
      // The flag is written as a char under load_my_messages_flag: 'Y' for true, 'N' for false.
      parameterList
        .Add(
          owner,
          executionOptions,
          "load_my_messages_flag",
          "char",
          val
            ? 'Y'
            : 'N');
      ResultSet
        resultSetInformation =
          null;
      // Code itgendch749 goes to the string helper, and true to the bool helper.
      EnsureColumnsAndAddStringParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          "itgendch749");
      EnsureColumnsAndAddBoolParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          true);

      long
        rowsUpdated =
          backingDatabaseProvider
            .Update(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFieldCollection,
              queryObject,
              parameterList,
              resultSetInformation)
            .Item2;
      // Zero rows or several rows raise itgendch695.
      if
        (rowsUpdated
         !=
         1L)
      {
        throw
          new
            DraritixSystemException(
              owner,
              executionOptions,
              "itgendch695",
              $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
      }
      // The same settings-change counter is incremented as for the other global flags.
      IncreaseStatistic(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-settings-change",
        1L);
      // The event entry holds the code and its translated message without any value.
      DcEventLog
        dcEventLogChange =
          new
            DcEventLog(
              owner,
              executionOptions,
              "itgendch289",
              Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dch289_user_message"));
      // Registration ends the persistent branch; there is no return value.
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        dcEventLogChange,
        false);
    }
  }

  /// <summary>
  /// Changes a table setting, here the option for activating a logical overall view.
  ///
  ///  <param name="owner">Context.</param>
  ///  <param name="executionOptions">Options for execution.</param>
  ///  <param name="sqlExecutionStep">Execution step.</param>
  ///  <param name="sourceDataContainerId">Source container.</param>
  ///  <param name="dataSourceProvider">Provider for obtaining the source table metadata.</param>
  ///  <param name="objectDefinition">Definition of the object in the primary database.</param>
  ///  <param name="val"><c>True</c> if active, <c>False</c> otherwise.</param>
  ///  <param name="persistent"><c>True</c> if backup of settings in database is required, <c>False</c> if can only be changed in memory.</param>
  /// </summary>
  public
    void
      ChangeTableOptionLogicalOverallViewActiveFlag(
    GlobalState
      owner,
    ExecutionOptions
      executionOptions,
    SqlExecutionStep
      sqlExecutionStep,
    string
      sourceDataContainerId,
    IDataProvider
      dataSourceProvider,
    ObjectDefinition
      objectDefinition,
    bool
      val,
    bool
      persistent)
  {
    // The per-table overall view flag is guarded by the same logical view license flag, with its
    // own code and translation keys.
    if
      (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
    {
      throw
        new
          DraritixLicenseException(
            owner,
            executionOptions,
            "itgenlic437",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic437_user_message"),
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic437_hint"));
    }
    // The backing database must be open before MaintainTable is called below.
    EnsureBackingDatabaseOpened(
      owner,
      executionOptions,
      sqlExecutionStep);
    // MaintainTable is called with false for the given source container, provider and definition,
    // and returns the DcTable whose flag and id are used below. Its Id later selects the single
    // row to update.
    DcTable
      dcTable =
        MaintainTable(
          owner,
          executionOptions,
          sqlExecutionStep,
          sourceDataContainerId,
          dataSourceProvider,
          objectDefinition,
          false);
    // The in-memory table object gets 'Y' or 'N' before anything is persisted. If the database
    // update later fails, the object keeps the new flag.
    dcTable.LogicalViewOverallActiveFlag =
      val
        ? 'Y'
        : 'N';
    AnsiSqlProviderBase
      backingDatabaseProvider =
        LookupBackingDatabaseProvider(
          owner,
          executionOptions,
          sqlExecutionStep);
    if
      (persistent)
    {
      // This branch targets the tables table specification rather than the settings table, and its
      // definition supplies the name and columns.
      ObjectDefinition
        objectDefinition2 =
          DC791555_GetDcTablesTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider)
            .
            GetObjectDefinition(
              owner,
              executionOptions,
              true);
      // The field collection is built from one GetFields result, while the id column below is
      // looked up from a second GetFields call.
      EntityFieldCollection
        entityFieldCollection =
          CreateEntityFieldCollection(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition2.TableName,
            objectDefinition2.GetFields(
              owner,
              executionOptions,
              sqlExecutionStep),
            CC_METADATA_PRIMARY_KEY_FIELD_NAME);
      QueryObject
        queryObject =
          new
            QueryObject();
      // The "id" column definition is looked up by name so that it can serve as the filter column.
      DatabaseColumn
        idDatabaseColumnDefinition =
          objectDefinition2.GetFields(
            owner,
            executionOptions,
            sqlExecutionStep)
          .GetDatabaseColumnDefinitionByColumnNameSafe(
            owner,
            executionOptions,
            "id");
      // Filtering on id equal to dcTable.Id restricts the update to this table's row. The check
      // below then requires that exactly that one row was changed.
      queryObject
        .AddFilter(
          owner,
          executionOptions,
          idDatabaseColumnDefinition,
          CompareOperator.Equals,
          dcTable.Id);
      ParameterList
        parameterList =
          new
            ParameterList();
      // The flag is stored as 'Y' or 'N' under lv_overall_active_flag in the tables table.
      parameterList
        .Add(
          owner,
          executionOptions,
          "lv_overall_active_flag",
          "char",
          val
            ? 'Y'
            : 'N');
      ResultSet
        resultSetInformation =
          null;
      // Code itgendch750 goes to the string helper, and true to the bool helper.
      EnsureColumnsAndAddStringParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          "itgendch750");
      EnsureColumnsAndAddBoolParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          true);

      long
        rowsUpdated =
          backingDatabaseProvider
            .Update(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFieldCollection,
              queryObject,
              parameterList,
              resultSetInformation)
            .Item2;
      // A count of zero means no row matched dcTable.Id; either zero or more than one raises
      // itgendch696.
      if
        (rowsUpdated
         !=
         1L)
      {
        throw
          new
            DraritixSystemException(
              owner,
              executionOptions,
              "itgendch696",
              $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
      }
      // Table changes increment a separate counter, count-metadata-tables-change, rather than the
      // settings counter.
      IncreaseStatistic(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-tables-change",
        1L);
      // Unlike the settings events, this entry records the table id, a UTC timestamp and the new
      // value. Interpolating the bool yields "True" or "False", so passing val as false logs
      // "False".
      DcEventLog
        dcEventLogChange =
          new
            DcEventLog(
              owner,
              executionOptions,
              "itgendch055",
              Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dch055_user_message"),
              null,
              dcTable.Id,
              null,
              null,
              null,
              DateTime.UtcNow,
              $"{val}");
      // Registering the event log is the final step of a persisted table change.
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        dcEventLogChange,
        false);
    }
  }

  /// <summary>
  /// Changes a table setting, here the option for activating a logical partition view.
  ///
  ///  <param name="owner">Context.</param>
  ///  <param name="executionOptions">Options for execution.</param>
  ///  <param name="sqlExecutionStep">Execution step.</param>
  ///  <param name="sourceDataContainerId">Source container.</param>
  ///  <param name="dataSourceProvider">Provider for obtaining the source table metadata.</param>
  ///  <param name="objectDefinition">Definition of the object in the primary database.</param>
  ///  <param name="logicalPartitionViewActiveFlag"><c>True</c> if active, <c>False</c> otherwise.</param>
  ///  <param name="persistent"><c>True</c> if backup of settings in database is required, <c>False</c> if can only be changed in memory.</param>
  /// </summary>
  public
    void
      ChangeTableOptionLogicalPartitionViewActiveFlag(
    GlobalState
      owner,
    ExecutionOptions
      executionOptions,
    SqlExecutionStep
      sqlExecutionStep,
    string
      sourceDataContainerId,
    IDataProvider
      dataSourceProvider,
    ObjectDefinition
      objectDefinition,
    bool
      logicalPartitionViewActiveFlag,
    bool
      persistent)
  {
    // The partition flag for a table uses the same logical view license as the other view methods
    // and raises itgenlic438 when that license is missing.
    if
      (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
    {
      throw
        new
          DraritixLicenseException(
            owner,
            executionOptions,
            "itgenlic438",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic438_user_message"),
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic438_hint"));
    }
    // The backing database is opened before MaintainTable is called for the requested table.
    EnsureBackingDatabaseOpened(
      owner,
      executionOptions,
      sqlExecutionStep);
    // MaintainTable with false supplies the DcTable whose partition flag and id are used below.
    DcTable
      dcTable =
        MaintainTable(
          owner,
          executionOptions,
          sqlExecutionStep,
          sourceDataContainerId,
          dataSourceProvider,
          objectDefinition,
          false);
    // The in-memory table object takes 'Y' or 'N' before the optional persistence.
    dcTable.LogicalViewPartitionActiveFlag =
      logicalPartitionViewActiveFlag
        ? 'Y'
        : 'N';
    AnsiSqlProviderBase
      backingDatabaseProvider =
        LookupBackingDatabaseProvider(
          owner,
          executionOptions,
          sqlExecutionStep);
    if
      (persistent)
    {
      // The tables table specification provides the target definition, as in the overall view
      // table method.
      ObjectDefinition
        objectDefinition2 =
          DC791555_GetDcTablesTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider)
            .
            GetObjectDefinition(
              owner,
              executionOptions,
              true);
      // The column collection is fetched once and reused both for the field collection and for the
      // id column lookup.
      DatabaseColumnDefinitionCollection
        databaseColumnDefinitionCollection =
          objectDefinition2.GetFields(
            owner,
            executionOptions,
            sqlExecutionStep);
      EntityFieldCollection
        entityFieldCollection =
          CreateEntityFieldCollection(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition2.TableName,
            databaseColumnDefinitionCollection,
            CC_METADATA_PRIMARY_KEY_FIELD_NAME);
      QueryObject
        queryObject =
          new
            QueryObject();
      // The "id" column is found in that same collection and becomes the filter column.
      DatabaseColumn
        idDatabaseColumnDefinition =
          databaseColumnDefinitionCollection
          .GetDatabaseColumnDefinitionByColumnNameSafe(
            owner,
            executionOptions,
            "id");
      // Filtering on the table's Id limits the update to one row, and the check below confirms it.
      queryObject
        .AddFilter(
          owner,
          executionOptions,
          idDatabaseColumnDefinition,
          CompareOperator.Equals,
          dcTable.Id);
      ParameterList
        parameterList =
          new
            ParameterList();
      // The partition flag is written as 'Y' or 'N' under lv_ptn_active_flag.
      parameterList
        .Add(
          owner,
          executionOptions,
          "lv_ptn_active_flag",
          "char",
          logicalPartitionViewActiveFlag
            ? 'Y'
            : 'N');
      ResultSet
        resultSetInformation =
          null;
      // Code itgendch751 goes to the string helper, and true to the bool helper.
      EnsureColumnsAndAddStringParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          "itgendch751");
      EnsureColumnsAndAddBoolParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          true);

      long
        rowsUpdated =
          backingDatabaseProvider
            .Update(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFieldCollection,
              queryObject,
              parameterList,
              resultSetInformation)
            .Item2;
      // Zero or multiple matches raise itgendch697, with the count in N0 format.
      if
        (rowsUpdated
         !=
         1L)
      {
        throw
          new
            DraritixSystemException(
              owner,
              executionOptions,
              "itgendch697",
              $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
      }
      // As with the overall view table flag, the tables-change counter is incremented.
      IncreaseStatistic(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-tables-change",
        1L);
      // This event additionally carries dcTable.Label in a later slot. Alongside it come the table
      // id, a UTC timestamp and the flag as "True" or "False".
      DcEventLog
        dcEventLogChange =
          new
            DcEventLog(
              owner,
              executionOptions,
              "itgendch056",
              Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dch056_user_message"),
              null,
              dcTable.Id,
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
              dcTable.Label);
      // Registering the event log completes the persisted change.
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        dcEventLogChange,
        false);
    }
  }

  /// <summary>
  /// Changes the overall view prefix to uniquely change them after changing the data container identifier.
  ///
  ///  <param name="owner">Context.</param>
  ///  <param name="executionOptions">Options for execution.</param>
  ///  <param name="sqlExecutionStep">Execution step.</param>
  ///  <param name="sourceDataContainerId">Source container.</param>
  ///  <param name="logicalOverallViewPrefix">Prefix given to overall views created in a data cache.</param>
  ///  <param name="persistent"><c>True</c> if backup of settings in database is required, <c>False</c> if can only be changed in memory.</param>
  /// </summary>
  public
    long
      ChangeDataContainerOptionLogicalOverallViewPrefix(
        GlobalState
          owner,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep,
        string
          sourceDataContainerId,
        string
          logicalOverallViewPrefix,
        bool
          persistent)
  {
    // Changing the overall view prefix requires the logical view license and raises itgenlic543
    // when it is missing.
    if
      (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
    {
      throw
        new
          DraritixLicenseException(
            owner,
            executionOptions,
            "itgenlic543",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic543_user_message"),
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic543_hint"));
    }
    // The backing database is opened before the data containers are filtered.
    EnsureBackingDatabaseOpened(
      owner,
      executionOptions,
      sqlExecutionStep);
    // The containers are filtered by the given id, and the result must hold exactly one entry.
    DcDataContainer[]
      dcDataContainers =
        DataContainersFiltered(
          owner,
          executionOptions,
          sqlExecutionStep,
          sourceDataContainerId);
    // Both zero matches and duplicate matches throw before any prefix is assigned. For example,
    // two containers with the same id give a length of 2 and raise itgendch442.
    if
      (dcDataContainers.Length
       !=
       1)
    {
      // In string concatenation a null id shows as empty text, so the message would then read ID
      // ''.
      throw
        new
          DraritixSystemException(
            owner,
            executionOptions,
            "itgendch442",
            "Could not find unique data container with ID '"
            +
            sourceDataContainerId
            +
            "'.");
    }
    // The single match is the container whose prefix is changed.
    DcDataContainer
      dcDataContainer =
        dcDataContainers[0];
    // The new prefix, which may be null, is assigned to the in-memory container before any
    // database write.
    dcDataContainer.LogicalViewOverallViewsNamePrefix =
      logicalOverallViewPrefix;
    AnsiSqlProviderBase
      backingDatabaseProvider =
        LookupBackingDatabaseProvider(
          owner,
          executionOptions,
          sqlExecutionStep);
    if
      (persistent)
    {
      // This branch targets the data containers table specification, built against the backing
      // provider.
      ObjectDefinition
        objectDefinition2 =
          DC273399_GetDcDataContainersTableSpecification(
              owner,
              executionOptions,
              sqlExecutionStep,
              backingDatabaseProvider)
            .
            GetObjectDefinition(
              owner,
              executionOptions,
              true);
      // The column collection is read once and reused for the field collection and the id lookup.
      DatabaseColumnDefinitionCollection
        databaseColumnDefinitionCollection =
          objectDefinition2.GetFields(
            owner,
            executionOptions,
            sqlExecutionStep);
      EntityFieldCollection
        entityFieldCollection =
          CreateEntityFieldCollection(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition2.TableName,
            databaseColumnDefinitionCollection,
            CC_METADATA_PRIMARY_KEY_FIELD_NAME);
      QueryObject
        queryObject =
          new
            QueryObject();
      // The "id" column definition is looked up by name so the update can be filtered to this
      // container.
      DatabaseColumn
        idDatabaseColumnDefinition =
          databaseColumnDefinitionCollection
          .GetDatabaseColumnDefinitionByColumnNameSafe(
            owner,
            executionOptions,
            "id");
      // The filter on dcDataContainer.Id restricts the update to the container found above.
      queryObject
        .AddFilter(
          owner,
          executionOptions,
          idDatabaseColumnDefinition,
          CompareOperator.Equals,
          dcDataContainer.Id);
      ParameterList
        parameterList =
          new
            ParameterList();
      // Unlike the flag setters, the value is passed with type "string" as is, with no 'Y'/'N'
      // conversion.
      parameterList
        .Add(
          owner,
          executionOptions,
          "lv_overall_view_name_prefix",
          "string",
          logicalOverallViewPrefix);
      ResultSet
        resultSetInformation =
          null;
      // Code itgendch752 goes to the string helper, and true to the bool helper.
      EnsureColumnsAndAddStringParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          "itgendch752");
      EnsureColumnsAndAddBoolParameter(
          owner,
          executionOptions,
          sqlExecutionStep,
          backingDatabaseProvider,
          entityFieldCollection,
          parameterList,
          true);

      long
        rowsUpdated =
          backingDatabaseProvider
            .Update(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFieldCollection,
              queryObject,
              parameterList,
              resultSetInformation)
            .Item2;
      // Any count other than one raises itgendch698 after the in-memory prefix has already
      // changed.
      if
        (rowsUpdated
         !=
         1L)
      {
        throw
          new
            DraritixSystemException(
              owner,
              executionOptions,
              "itgendch698",
              $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
      }
      // Container changes increment their own counter, count-metadata-data-containers-change.
      IncreaseStatistic(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-data-containers-change",
        1L);
      // The container id fills the first id slot, where the table events put null and use the next
      // slot. A null prefix is logged as an empty string, and the container label is added at the
      // end.
      DcEventLog
        dcEventLog =
          new
            DcEventLog(
              owner,
              executionOptions,
              "itgendch441",
              Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dch441_user_message"),
              dcDataContainer.Id,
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
              dcDataContainer.Label);
      // Registering the event log ends the persistent branch.
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        dcEventLog,
        false);
    }
    // The method returns 1 whenever it completes, with or without persistence; every failure path
    // throws instead.
    return 1L;
  }
}
