/*
 * Presents a numbered console menu for the active DataCacheProvider. The constructor looks the
 * provider up from the current connection manager and reads the license and provider-permission
 * flags once. Show checks form access, stops with a warning when no provider is active, opens the
 * backing database and then hands eight menu items to the base form. Every handler works on the
 * shared _dataCacheProvider field. Some handlers print fixed-width tables of settings, counts or
 * recent event log entries. Others start a load or refresh, change stored version settings or open
 * the trickle loading form. Handlers are reachable only through the items that Show builds after
 * its null check.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using JetBrains.Annotations;
using Draritix.Data;
using Draritix.Data.Providers.DataCache;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

[UsedImplicitly]
public class DataCacheTextForm : ConsoleMenuForm
{
  #region Fields

  /// <summary>
  /// Provider the handlers act on, set once in the constructor. It is null when no
  /// DataCacheProvider is active, and Show then refuses to build the menu.
  /// </summary>
  private DataCacheProvider _dataCacheProvider;

  /// <summary>
  /// Module license results, read once at construction and shown as True/False text in the status
  /// table. A license change after the form is created is not reflected until a new form is built.
  /// </summary>
  private readonly bool _isLicensedForTrickleLoading;
  private readonly bool _isLicensedForTimeTravel;
  private readonly bool _isLicensedIncremental;
  /// <summary>
  /// Result of KnownProviders.IsProviderAllowed for "DataCache", shown in the status table next to
  /// the license flags.
  /// </summary>
  private readonly bool _isAllowedDataCache;

  #endregion Fields

  #region Methods

  /// <summary>
  /// The title is the active provider's ProviderName. It falls back to the translated data cache
  /// caption when no provider is found or its name is null. The lookup is repeated at the end of
  /// the body because the base call cannot assign the instance field.
  /// </summary>
  public DataCacheTextForm(
    GlobalState      owner
  , ExecutionOptions executionOptions
  )
    : base(owner,
           executionOptions,
           DataContext.Current
                      .GetConnectionManager(owner, executionOptions)
                      .GetActiveDataProviderByType<DataCacheProvider>(owner, executionOptions)
                      ?.ProviderName
           ?? DataContext.Current.Translations.fenladex_data_cache,
           null,
           null,
           null)
  {
    _isLicensedForTrickleLoading =
      Basics.LicenseUtility.IsModuleLicensed(owner
                                    , executionOptions
                                    , "DraritixSqlDCTrickleLoader"
                                    );

    _isLicensedForTimeTravel =
      Basics.LicenseUtility.IsModuleLicensed(owner
                                    , executionOptions
                                    , "DraritixSqlDCTimeTravel"
                                    );

    _isLicensedIncremental =
      Basics.LicenseUtility.IsModuleLicensed(owner
                                    , executionOptions
                                    , "DraritixSqlDCLogicalView"
                                    );

    // Unlike the three flags above, this one comes from a provider-permission check rather than a
    // module license check.
    _isAllowedDataCache =
      KnownProviders.IsProviderAllowed(owner
                                     , executionOptions
                                     , "DataCache"
                                     );

    // Same lookup as in the base call. A null result is kept as is and handled later in Show.
    _dataCacheProvider = DataContext.Current.GetConnectionManager(owner, executionOptions).GetActiveDataProviderByType<DataCacheProvider>(owner, executionOptions);
  }

  /// <summary>
  /// Prints a key/value table of connection, agreement and settings data, built from the provider's
  /// current properties each time the menu item is chosen.
  /// </summary>
  private void HandlerStatus(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Each tuple holds label, value and an is-heading flag. Rows with true (connection, agreement,
    // settings) have a null value and start a section. Boolean values appear through interpolation
    // as "True" or "False", and the numeric counts and seconds use N0 for group separators.
    List<Tuple<string, string, bool>> items =
        new List<Tuple<string, string, bool>>
        {
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_connection        , null                        , true),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_backing_database_data_provider_name
                                         , _dataCacheProvider.BackingDatabaseDataProviderName, false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_backing_database_connection_string
                                         , _dataCacheProvider.BackingDatabaseConnectionStringAnonymized, false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_agreement         , null, true),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_draritix_data_cache
                                         , $"{_isAllowedDataCache}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_logical_view
                                         , $"{_isLicensedIncremental}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_trickle_loader
                                         , $"{_isLicensedForTrickleLoading}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_time_travel
                                         , $"{_isLicensedForTimeTravel}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_settings                   , null, true),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_data_model_version_installed
                                         , $"{_dataCacheProvider.DataModelVersionInstalled:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_seconds_before_obsolete
                                         , $"{_dataCacheProvider.SettingsSecondsBeforeObsolete:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_seconds_before_droppable
                                         , $"{_dataCacheProvider.SettingsSecondsBeforeDroppable:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_seconds_before_metadata_droppable
                                         , $"{_dataCacheProvider.SettingsSecondsMetadataIsDroppable:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_seconds_retention_forwarded_incoming_messages
                                         , $"{_dataCacheProvider.SettingsSecondsRetentionForwardedIncomingMessages:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_cs_authentication_token
                                         , _dataCacheProvider.Token, false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_allow_auto_upgrade
                                         , $"{_dataCacheProvider.AllowAutoUpgrade}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_auto_upgrade_once
                                         , $"{_dataCacheProvider.AutoUpgradeOnce}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_logical_overall_view_active
                                         , $"{_dataCacheProvider.DefaultLogicalViewOverallViewActiveDefault:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_logical_overall_view_prefix
                                         , $"{_dataCacheProvider.DefaultLogicalViewOverallViewNamePrefix:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_logical_overall_view_postfix
                                         , $"{_dataCacheProvider.DefaultLogicalViewOverallViewNamePostfix:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_logical_partition_view_active
                                         , $"{_dataCacheProvider.DefaultLogicalViewPartitionViewActiveDefault:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_logical_partition_view_prefix
                                         , $"{_dataCacheProvider.DefaultLogicalViewPartitionViewNamePrefix:N0}", false),
          new Tuple<string, string, bool>(DataContext.Current.Translations.fenladex_logical_partition_view_postfix
                                         , $"{_dataCacheProvider.DefaultLogicalViewPartitionViewNamePostfix:N0}", false)
        };

    // The timestamp prefix setting is read once so that every line of this table uses the same
    // choice.
    bool includeTimestamps = GenericUIHelper.UserInteraction.PrefixWithTimestamp;

    foreach (Tuple<string, string, bool> item in items)
    {
      string name  = item.Item1;
      string value = item.Item2;

      // Labels are padded to 40 characters, so a 6-character label gets 34 spaces plus one
      // separator, and the value starts at column 42. Longer labels are not cut and push the value
      // right. A null label yields an empty start, and a null value adds nothing after the space.
      string fullLine =
          name?.PadRight(40)
        + " "
        + value
        ;

      // Item3 selects between the heading output and the plain gray line.
      bool isHead = item.Item3;

      if (isHead)
      {
        // Section rows first go through PrintHeader with their own message code.
        ConsoleUtility
          .PrintHeader(owner
                     , executionOptions
                     , fullLine
                     , includeTimestamps
                     , true
                     , null
                     , "itgendcm023"
                     );

        // The same heading text is then printed as a gray line with a different message code.
        ConsoleUtility.Print(owner
                           , executionOptions
                           , fullLine
                           , includeTimestamps
                           , true
                           , ConsoleColor.Gray
                           , "itgendcm024"
                           );
      }
      else
      {
        // Ordinary key/value rows are printed in gray and share one message code.
        ConsoleUtility.Print(owner
                           , executionOptions
                           , fullLine
                           , includeTimestamps
                           , true
                           , ConsoleColor.Gray
                           , "itgendcm025"
                           );
      }
    }
  }

  /// <summary>
  /// Prints memory-versus-database counts for the cache's structures, followed by a list of
  /// processing counters and table partition version status counters.
  /// </summary>
  private void HandlerStatusStatistics(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The first tuple is the column header row (dimension, memory, database). Each later tuple
    // pairs an in-memory count with a database count. The database counts and the container counts
    // come from method calls, so each is fetched anew on every display.
    var countsDb = new[]
                   {
                     (DataContext.Current.Translations.fenladex_dimension,
                      DataContext.Current.Translations.fenladex_memory,
                      DataContext.Current.Translations.fenladex_database),
                     (DataContext.Current.Translations.fenladex_data_containers,
                      $"{_dataCacheProvider.GetNumberOfDataContainersInMemory(owner, executionOptions):N0}", $"{_dataCacheProvider.GetNumberOfDataContainersInDatabase(owner, executionOptions):N0}"),
                     (DataContext.Current.Translations.fenladex_partitions,
                      $"{_dataCacheProvider.NumberOfPartitionsInMemory:N0}", $"{_dataCacheProvider.GetNumberOfPartitionsInDatabase(owner, executionOptions):N0}"),
                     (DataContext.Current.Translations.fenladex_tables,
                      $"{_dataCacheProvider.NumberOfTablesInMemory:N0}", $"{_dataCacheProvider.GetNumberOfTablesInDatabase(owner, executionOptions):N0}"),
                     (DataContext.Current.Translations.fenladex_table_partition_versions,
                      $"{_dataCacheProvider.NumberOfTablePartitionVersionsInMemory:N0}", $"{_dataCacheProvider.GetNumberOfTablePartitionVersionsInDatabase(owner, executionOptions):N0}"),
                     (DataContext.Current.Translations.fenladex_table_partitions,
                      $"{_dataCacheProvider.NumberOfTablePartitionsInMemory:N0}", $"{_dataCacheProvider.GetNumberOfTablePartitionsInDatabase(owner, executionOptions):N0}"),
                   };

    // Tuple deconstruction names the three columns for the padded layout below.
    foreach ((string what, string memory, string database) in countsDb)
    {
      // The label is padded right to 40 and both numbers are padded left to 20, giving
      // 82-character lines with right-aligned columns. For example, a memory count of "1,234"
      // becomes 15 spaces followed by "1,234".
      string fullLine =
          what?.PadRight(40)
        + " "
        + memory?.PadLeft(20)
        + " "
        + database?.PadLeft(20)
        ;

      // Timestamps are disabled here so the columns stay aligned.
      ConsoleUtility.Print(owner
                         , executionOptions
                         , fullLine
                         , false
                         , true
                         , ConsoleColor.Gray
                         );
    }

    // Second table: label and count pairs. Rows whose value is string.Empty act as section
    // captions and print the label followed by 20 spaces.
    var countAndDescriptions = new List<Tuple<string, string>>();
    countAndDescriptions.Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_agreement, string.Empty));

    // Counters read from the Statistics dictionary appear only when their key is present. A
    // missing key drops the row rather than printing zero.
    if (_dataCacheProvider.Statistics.TryGetValue("count-loaded-characters"
                                                , out var countLoadedCharacters))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_characters_processed,
                                       $"{countLoadedCharacters:N0}"));
    }

    if (_dataCacheProvider.Statistics.TryGetValue("count-loaded-rows",
                                                  out var countLoadedRows))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_rows_processed,
                                       $"{countLoadedRows:N0}"));
    }

    // Event log and incoming message counts are queried from the database on each call and are
    // always listed.
    countAndDescriptions
      .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_event_log_entries,
                                     $"{_dataCacheProvider.GetNumberOfEventLogsInDatabase(owner, executionOptions):N0}"));

    countAndDescriptions
      .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_incoming_messages,
                                     $"{_dataCacheProvider.GetNumberOfIncomingMessagesInDatabase(owner, executionOptions):N0}"));

    countAndDescriptions
      .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_my_incoming_messages,
                                     $"{_dataCacheProvider.GetNumberOfMyIncomingMessagesInDatabase(owner, executionOptions):N0}"));

    // Caption row that precedes the status-transition counters below.
    countAndDescriptions
      .Add(new Tuple<string, string>(
             DataContext.Current.Translations.fenladex_table_partition_versions,
             string.Empty));

    // Each "count-tpn-to-…" key is looked up separately, so each status row appears only when the
    // provider has recorded that counter.
    if (_dataCacheProvider.Statistics.TryGetValue("count-tpn-to-initializing",
                                                  out var countStatusToInitializing))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_initializing,
                                       $"{countStatusToInitializing:N0}"));
    }

    if (_dataCacheProvider.Statistics.TryGetValue("count-tpn-to-view-creation",
                                                  out var countStatusToViewCreation))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_view_creation,
                                       $"{countStatusToViewCreation:N0}"));
    }

    if (_dataCacheProvider.Statistics.TryGetValue("count-tpn-to-prepared",
                                                  out var countStatusToPrepared))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_prepared,
                                       $"{countStatusToPrepared:N0}"));
    }

    if (_dataCacheProvider.Statistics.TryGetValue("count-tpn-to-inactive",
                                                  out var countStatusToInactive))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_inactivated,
                                       $"{countStatusToInactive:N0}"));
    }

    if (_dataCacheProvider.Statistics.TryGetValue("count-tpn-to-seeding",
                                                  out var countStatusToSeeding))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_seeding,
                                       $"{countStatusToSeeding:N0}"));
    }

    if (_dataCacheProvider.Statistics.TryGetValue("count-tpn-to-loading",
                                                  out var countStatusToLoading))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_loading,
                                       $"{countStatusToLoading:N0}"));
    }

    if (_dataCacheProvider.Statistics.TryGetValue("count-tpn-to-ready",
                                                  out var countStatusToReady))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_ready,
                                       $"{countStatusToReady:N0}"));
    }

    if (_dataCacheProvider.Statistics.TryGetValue("count-tpn-to-obsoleted",
                                                  out var countStatusToObsoleted))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_obsoleted,
                                       $"{countStatusToObsoleted:N0}"));
    }

    if (_dataCacheProvider.Statistics.TryGetValue("count-tpn-to-dropped",
                                                  out var countStatusToDropped))
    {
      countAndDescriptions
        .Add(new Tuple<string, string>(DataContext.Current.Translations.fenladex_dropped,
                                       $"{countStatusToDropped:N0}"));
    }

    // Label padded to 40 and value padded left to 20, matching the memory column width of the
    // table above.
    foreach(Tuple<string, string> countAndDescription in countAndDescriptions)
    {
      string fullLine = countAndDescription.Item1?.PadRight(40) + " " + countAndDescription.Item2?.PadLeft(20);

      ConsoleUtility.Print(owner
                         , executionOptions
                         , fullLine
                         , false
                         , true
                         , ConsoleColor.Gray
                         );
    }
  }

  /// <summary>
  /// Sets the provider's auto-upgrade-once setting to true and then confirms to the user with an
  /// information message.
  /// </summary>
  private void HandlerRefreshActivateRetry(GlobalState owner, ExecutionOptions executionOptions)
  {
    _dataCacheProvider
      .ChangeSettingsAllowAutoUpgradeOnce(owner
                                        , executionOptions
                                        , null
                                        , true
                                        );

    GenericUIHelper.UserInteraction.ReportMessage(owner
                                , executionOptions
                                , null
                                , DataContext.Current.Translations.fenladex_activated_auto_upgrade_once
                                , null
                                , null
                                , MessageType.Information
                                , "itgendcm003"
                                );
  }

  /// <summary>
  /// Shows the installed data model version, asks for a new one and stores it only if the question
  /// returns true.
  /// </summary>
  private void HandlerRefreshChangeModel(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The current version is formatted into the translated message through FormatSafe before the
    // prompt appears.
    GenericUIHelper.UserInteraction.ReportMessage(owner
                                , executionOptions
                                , null
                                , DataContext.Current.Translations
                                                .fenladex_change_model_version_par1
                                                .FormatSafe(_dataCacheProvider
                                                              .DataModelVersionInstalled)
                                , null
                                , null
                                , MessageType.Information
                                , "itgendcm001"
                                );

    // The prompt is prefilled with the installed version as plain text, so accepting it unchanged
    // resubmits the same number.
    string newvalue = $"{_dataCacheProvider.DataModelVersionInstalled}";

    // Passing newvalue by ref lets the dialog return the edited text. The numbers 600 and 100 are
    // passed as given to AskQuestionString.
    if (GenericUIHelper
        .AskQuestionString(owner
                         , executionOptions
                         , null
                         , ref newvalue
                         , DataContext.Current.Translations
                                      .fenladex_new_data_model_version
                         , 600
                         , 100
                         , messageCode: "itgendcm002"
                         ))
    {
      // The entered text is converted with DataUtility.ConvertToInt32 before it is handed to the
      // provider, together with true as the last argument.
      _dataCacheProvider
        .ChangeVersionsDataModelVersion(owner
                                      , executionOptions
                                      , null
                                      , DataUtility.ConvertToInt32(owner, executionOptions, newvalue)
                                      , true
                                      );
    }
  }

  /// <summary>
  /// Starts the provider's initial load of available data with no further prompts.
  /// </summary>
  private void HandlerRefreshInitial(GlobalState owner, ExecutionOptions executionOptions)
  {
    _dataCacheProvider
      .InitialLoad(owner
                 , executionOptions
                 , null
                 );
  }

  /// <summary>
  /// Asks whether to include non-obsolete tables and which data container alias to refresh, then
  /// runs a refresh with the default update strategy.
  /// </summary>
  private void HandlerRefresh(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Yes is the default answer. The result is nullable, and any answer other than Yes, including
    // null, turns into false in the Refresh call.
    QuestionResult? includeNonObsoleteTables =
      GenericUIHelper.AskQuestionYesNo(owner,
                                       executionOptions,
                                       null,
                                       DataContext.Current.Translations
                                                    .fenladex_include_non_obsolete_tables,
                                       null,
                                       null,
                                       MessageType.Question,
                                       QuestionResult.Yes,
                                       "itgendcm006");

    // Starting from an empty string matches the prompt's "empty for all" meaning. Leaving it blank
    // passes an empty alias to Refresh.
    string container = string.Empty;

    // Refresh runs only when the string question returns true. Otherwise the yes/no answer above
    // is discarded.
    if (GenericUIHelper
        .AskQuestionString(owner
                         , executionOptions
                         , null
                         , ref container
                         , DataContext.Current.Translations
                                      .fenladex_data_container_alias_empty_for_all
                         , 600
                         , 100
                         , messageCode: "itgendcm007"
                         ))
    {
      // A fresh connection manager from DataContext.Current is passed alongside the chosen flag
      // and alias.
      _dataCacheProvider
        .Refresh(owner
               , executionOptions
               , null
               , DataContext.Current.GetConnectionManager(owner, executionOptions)
               , includeNonObsoleteTables == QuestionResult.Yes
               , container
               , null
               , DcUpdateStrategy.Default
               , null
               );
    }
  }

  /// <summary>
  /// Opens a separate trickle loading menu form and returns when that form's Show returns.
  /// </summary>
  private void HandlerRefreshTrickle(GlobalState owner, ExecutionOptions executionOptions)
  {
    new TrickleLoadingTextForm(owner
                             , executionOptions
                             )
      .Show(owner
          , executionOptions
          );
  }

  /// <summary>
  /// Prints up to 20 of the provider's most recent event log entries, one line each: start time in
  /// UTC, category code and text.
  /// </summary>
  private void HandlerLog(GlobalState owner, ExecutionOptions executionOptions)
  {
    foreach (DcEventLog dcEventLog in
             _dataCacheProvider.GetLastEventLogs(owner
                                               , executionOptions
                                               , null
                                               , 20))
    {
      // The time format is fixed at yyyy-MM-dd HH:mm:ss, and text is shortened through
      // CutOutWithEllipsis(160). A null Txt prints nothing after the category code.
      ConsoleUtility.Print(owner
                         , executionOptions
                         , $"{dcEventLog.DateStartedUtc:yyyy-MM-dd HH:mm:ss} {dcEventLog.CategoryCode} {dcEventLog.Txt?.CutOutWithEllipsis(160)}"
                         , false
                         , true
                         , ConsoleColor.Gray
                         );
    }
  }

  /// <summary>
  /// Builds the menu and delegates to the base menu loop. It returns false without showing a menu
  /// when no provider is active.
  /// </summary>
  public override bool Show(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Access to the form function is checked before any output or provider work.
    UtilityBaseCore
      .Current
      .CheckFormFunctionAccess(owner
                             , executionOptions
                             , "fenladex_data_hub_data_cache"
                             );

    // This guard is what lets every handler dereference _dataCacheProvider without its own null
    // check.
    if (_dataCacheProvider == null)
    {
      ConsoleUtility
        .Print(owner
             , executionOptions
             , DataContext.Current.Translations
                          .fenladex_data_cache_replicator_not_active
             , false
             , true
             , ConsoleColor.DarkYellow
             );

      return false;
    }

    // The backing database is opened before the menu exists, so every handler can rely on it being
    // available.
    _dataCacheProvider
      .EnsureBackingDatabaseOpened(owner
                                 , executionOptions
                                 , null
                                 , true
                                 , true);

    // Menu keys are assigned with post-increment, so they run "1" to "8" in the order items are
    // added below. Inserting an item renumbers all items after it.
    int count = 1;

    // Initial capacity 8 matches the eight items added.
    List<ConsoleMenuItem> menuItems = new List<ConsoleMenuItem>(8);

    menuItems
      .Add(new ConsoleMenuItem(owner
                             , executionOptions
                             , $"{count++}"
                             , DataContext.Current.Translations.fenladex_initial_replication_available_data
                             , HandlerRefreshInitial
                             ));

    menuItems
      .Add(new ConsoleMenuItem(owner
                             , executionOptions
                             , $"{count++}"
                             , DataContext.Current.Translations.fenladex_refresh_replicated_data
                             , HandlerRefresh
                             ));

    menuItems
      .Add(new ConsoleMenuItem(owner
                             , executionOptions
                             , $"{count++}"
                             , DataContext.Current.Translations
                                          .fenladex_activate_auto_upgrade_once
                             , HandlerRefreshActivateRetry
                             ));

    menuItems
      .Add(new ConsoleMenuItem(owner
                             , executionOptions
                             , $"{count++}"
                             , DataContext.Current.Translations.fenladex_change_registered_data_model_version
                             , HandlerRefreshChangeModel
                             ));

    menuItems
      .Add(new ConsoleMenuItem(owner
                             , executionOptions
                             , $"{count++}"
                             , DataContext.Current.Translations.fenladex_status
                             , HandlerStatus
                             ));

    menuItems
      .Add(new ConsoleMenuItem(owner
                             , executionOptions
                             , $"{count++}"
                             , DataContext.Current.Translations.fenladex_statistics
                             , HandlerStatusStatistics
                             ));

    menuItems
      .Add(new ConsoleMenuItem(owner
                             , executionOptions
                             , $"{count++}"
                             , DataContext.Current.Translations.fenladex_most_recent_log_entries
                             , HandlerLog
                             ));

    menuItems
      .Add(new ConsoleMenuItem(owner
                             , executionOptions
                             , $"{count++}"
                             , DataContext.Current.Translations.fenladex_trickle_loading
                             , HandlerRefreshTrickle
                             ));

    // MenuItems must be set before base.Show, which presents these items.
    MenuItems = menuItems;

    // The result of the base menu loop is returned unchanged.
    return base.Show(owner, executionOptions);
  }

  #endregion Methods
}
