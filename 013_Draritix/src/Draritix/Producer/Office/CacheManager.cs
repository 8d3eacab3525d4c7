/*
 * Holds one process-wide instance that caches the current user, the general settings, license data
 * and the partition list, so callers reuse one fetch until Invalidate clears them. SetCurrentUser
 * runs a fixed sequence: resolve the logon code and fetch the user, then fetch the settings and
 * pass their interaction flag to the connection manager, then reconcile the language, refresh
 * translations and load privileges. Each stage fires a status event and traces its elapsed time.
 * Partitions load lazily under their own lock. License lookups through GetLicense are capped at
 * three attempts until Invalidate resets the counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Interfaces;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Office;

/// <summary>
/// Caches heavy retrievals. More aggressive caching than just per operation.
/// </summary>
public class CacheManager
{
  /// <summary>
  /// Maximum number of attempts to check the license.
  /// </summary>
  private const int MAX_CONNECTION_ATTEMPTS = 3;

  /// <summary>
  /// Guards only the creation of the singleton in Current.
  /// </summary>
  private static readonly object lockObject = new();

  /// <summary>
  /// Internal counter of attempted requests.
  /// </summary>
  private int _checkAttempts = 0;

  /// <summary>
  /// Currently checking license settings?
  /// </summary>
  private bool _checkingLicense = false;

  private static CacheManager _instance;

  /// <summary>
  /// General application settings.
  /// </summary>
  private FenladexSettingsVEntity _settings;

  /// <summary>
  /// Null until SetCurrentUser runs, and again after Invalidate.
  /// </summary>
  private FenladexUsersVEntity _user;
  /// <summary>
  /// Stays null after a failed lookup, so later GetLicense calls retry until the attempts run out.
  /// </summary>
  private FenladexLicensesVEntity _license;

  /// <summary>
  /// Kept separate from lockObject so that partition loading and singleton creation do not wait on
  /// each other.
  /// </summary>
  private readonly object _partitionLock = new();

  /// <summary>
  /// Null means not loaded yet; Invalidate and ResetPartitionInfo both clear it.
  /// </summary>
  private PartitionInfo[] _partitions;

  public static CacheManager Current
  {
    get
    {
      // The first check avoids taking the lock once the instance exists. The second check, inside
      // the lock, stops two threads that both saw null from each creating an instance.
      if (_instance == null)
      {
        lock (lockObject)
        {
          if (_instance == null)
          {
            _instance = new();
          }
        }
      }

      return _instance;
    }
  }

  /// <summary>
  /// Private, so Current is the only way to obtain an instance.
  /// </summary>
  private CacheManager()
  {
  }

  /// <summary>
  /// General application settings.
  /// </summary>
  public FenladexSettingsVEntity Settings
  {
    get { return _settings; }

    // Settings changes only through SetCurrentUser and Invalidate.
    private set
    {
      _settings = value;
    }
  }

  /// <summary>
  /// Set the current user and load the related settings, translations and privileges.
  /// </summary>
  public void SetCurrentUser(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Returning here leaves the previously cached user and settings untouched.
    if (_checkingLicense)
    {
      // Don't try to set the current user.
      return;
    }

    // Get the user name to load from the database.
    string currentUserLogonCode = DataContext
        .Current
        .ActionProcedures
        .GetCurrentUserLogonCode(owner, executionOptions);

    // With a null or empty logon code the else branch runs a FetchSingle without a query.
    if (!string.IsNullOrEmpty(currentUserLogonCode))
    {
      // The measured time covers the status event, the trace and the user query.
      DateTime beforeInsert = DateTime.UtcNow;

      DataContext
        .Current
        .GetConnectionManager(owner, executionOptions)
        .FireEvent(
          owner,
          executionOptions,
          "itgenchr005",
          EventType.StatusReport,
          null,
          DataContext.Current.Translations.fenladex_loading_user_info);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Get Draritix Producer user with logon code '{currentUserLogonCode}'.",
        "itgenchr009");

      // Read the user information.
      DatabaseColumnList fenladexUsersVDatabaseColumns
        = new DatabaseColumnList
          {
            FenladexUsersVFields.Current.usr_code,
            FenladexUsersVFields.Current.usr_name
          };

      // Requests only the usr_code and usr_name columns, filtered on usr_logon_code equal to the
      // logon code.
      QueryObject queryObjectFenladexUsersVUsingLogonCode = new(null, null, fenladexUsersVDatabaseColumns, true);
      queryObjectFenladexUsersVUsingLogonCode.AddFilter(
          owner,
          executionOptions,
          FenladexUsersVFields.Current.usr_logon_code,
          CompareOperator.Equals,
          currentUserLogonCode,
          null,
          LogicalOperator.And,
          EquationOperation.None);

      CurrentUser = DataContext.Current.FenladexUsersVFactory.FetchSingle(
          owner,
          executionOptions,
          queryObjectFenladexUsersVUsingLogonCode);

      // CurrentUser has already been set to null by this point. The throw also skips loading the
      // settings.
      if (CurrentUser is null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenchr001",
          StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_user_not_found_par1, currentUserLogonCode));
      }

      double elapsedMsSinceInsert = (DateTime.UtcNow - beforeInsert).TotalMilliseconds;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Action 'Get current user' took {elapsedMsSinceInsert:N0} ms.",
        "itgenchr010",
        durationMs: elapsedMsSinceInsert);
    }
    else
    {
      // This result is not null-checked, so CurrentUser can be null while the method goes on to
      // load the settings.
      CurrentUser = DataContext
          .Current
          .FenladexUsersVFactory
          .FetchSingle(
              owner,
              executionOptions, null);
    }

    // Read the general settings.
    var settings_v_columns = new DatabaseColumnList
                             {
                               FenladexSettingsVFields.Current.stg_register_ian_flag,
                             };

    // Only stg_register_ian_flag is requested for the settings.
    var settingsQueryObject = new QueryObject(null, null, settings_v_columns, true);

    Settings = DataContext
        .Current
        .FenladexSettingsVFactory
        .FetchSingle(
            owner,
            executionOptions,
            settingsQueryObject);

    // Throwing here stops the method before interactions, language, translations and privileges
    // are handled.
    if (Settings is null)
    {
      throw new DraritixSystemException(
          owner,
          executionOptions,
          validationCode: "itgenchr004",
          errorMessage: "Can't fetch the application settings.");
    }

    var connectionManager
      = DataContext.Current.GetConnectionManager(owner, executionOptions);

    // A null flag counts as false, so interaction writing is on only when the flag is explicitly
    // true.
    connectionManager.SetWriteInteractions(
      owner,
      executionOptions,
      Settings.stg_register_ian_flag.GetValueOrDefault(false));

    DateTime beforeLanguage = DateTime.UtcNow;

    connectionManager
      .FireEvent(
        owner,
        executionOptions,
        "itgenchr006",
        EventType.StatusReport,
        null,
        DataContext.Current.Translations.fenladex_loading_user_preferences);

    string language
      = DataContext.Current.ActionProcedures.GetCurrentUserLanguage(owner, executionOptions);

    double elapsedMsSinceLanguage = (DateTime.UtcNow - beforeLanguage).TotalMilliseconds;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Action 'Get language' took {elapsedMsSinceLanguage:N0} ms.",
      "itgenchr011",
      durationMs: elapsedMsSinceLanguage);

    // This timing also covers the language comparison and the save of application settings.
    DateTime beforeTranslations = DateTime.UtcNow;

    // The save happens only when the language changes. For example, a saved "en" and a returned
    // "nl" store "nl" and set GuiLanguage to it before the translations refresh.
    if (UserSettings.LastLanguage != language)
    {
      UserSettings.LastLanguage = language;

      UtilityBase.Current.SaveApplicationSettings(
        owner,
        executionOptions, false);

      executionOptions.GuiLanguage = UserSettings.LastLanguage;
    }

    connectionManager
      .FireEvent(
        owner,
        executionOptions,
        "itgenchr007",
        EventType.StatusReport,
        null,
        DataContext.Current.Translations.fenladex_loading_translations);

    // Runs after the language step, so a changed GuiLanguage is already set when translations
    // refresh.
    UtilityBase.Current.RefreshTranslations(owner, executionOptions);

    double elapsedMsSinceTranslations = (DateTime.UtcNow - beforeTranslations).TotalMilliseconds;

    DraritixTrace.WriteLine(
      owner,
        executionOptions,
      $"Action 'Refreshing translations' took {elapsedMsSinceTranslations:N0} ms.",
      "itgenchr012",
      durationMs: elapsedMsSinceTranslations);

    DateTime beforeUserPrivileges = DateTime.UtcNow;

    connectionManager
      .FireEvent(
        owner,
        executionOptions,
        "itgenchr008",
        EventType.StatusReport,
        null,
        DataContext.Current.Translations.fenladex_loading_privileges);

    // Privileges load last, after the user, settings and translations.
    UtilityBase.Current.LoadUserPrivileges(owner, executionOptions, false);

    double elapsedMsSinceUserPrivileges = (DateTime.UtcNow - beforeUserPrivileges).TotalMilliseconds;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Action '{"Getting user privileges"}' took {elapsedMsSinceUserPrivileges:N0} ms.",
      "itgenchr013",
      durationMs: elapsedMsSinceUserPrivileges);
  }
  
  /// <summary>
  /// Current user information.
  /// </summary>
  public FenladexUsersVEntity CurrentUser
  {
    get { return _user; }

    private set
    {
      _user = value;
    }
  }

  /// <summary>
  /// Get application short name.
  /// </summary>
  public string GetApplicationShortName(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Before UtilityBase is initialized, a fixed name is returned instead of querying
    // ApplicationHelper.
    if (!UtilityBase.CurrentInitialized)
    {
      // In setup.
      return "Draritix";
    }

    return ApplicationHelper.GetApplicationShortName(owner, executionOptions);
  }

  /// <summary>
  /// Check the license.
  /// </summary>
  /// <param name="owner">Owning module.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>License information related to the current user.</returns>
  private FenladexLicensesVEntity GetLicense(GlobalState owner, ExecutionOptions executionOptions)
  {
    try
    {
      // A lookup runs only when nothing is cached, no check is running and fewer than three
      // attempts were made. After three failed attempts this returns null without contacting the
      // database until Invalidate resets the counter.
      if (_license is null
          && !_checkingLicense
          && _checkAttempts < MAX_CONNECTION_ATTEMPTS)
      {
        // The counter goes up before the call, so a failing check still uses up an attempt.
        _checkAttempts++;
        CheckLicense(owner, executionOptions);

        // CheckLicense handles its own ValidationException, so this fetch runs even when the check
        // failed.
        _license = DataContext.Current.FenladexLicensesVFactory.FetchSingle(owner, executionOptions, null);
      }

      return _license;
    }
    catch (ValidationException)
    {
      // A ValidationException from the fetch becomes a license exception that is logged without
      // being shown to the user. _license stays null, and other exception types propagate.
      Exception exception = new DraritixLicenceException(
          owner,
          executionOptions,
          messageCode: "itgenchr002",
          errorMessage: StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_invalid_license,
            ApplicationHelper.GetApplicationName(owner, executionOptions)));
      
      ApplicationErrorHelper.HandleUnexpectedException(
        owner,
        executionOptions,
        null,
        exception,
        showErrorToUser: false);
    }

    return null;
  }

  /// <summary>
  /// Check the license.
  /// </summary>
  public void CheckLicense(GlobalState owner, ExecutionOptions executionOptions)
  {
    try
    {
      // The procedure is called with a fixed feature string and view name.
      DataContext
          .Current
          .ActionProcedures
          .CheckLicense(
            owner,
            executionOptions,
            "USE EXCEL GATEWAY",
            "fenladex_tables_v");

      // Reached only when the check succeeds; a ValidationException skips the session
      // invalidation.
      UtilityBase.Current.InvalidateSession(owner, executionOptions);
    }
    catch (ValidationException)
    {
      // Uses code itgenchr003 rather than GetLicense's itgenchr002, so logs show which step
      // failed.
      Exception exception = new DraritixLicenceException(
          owner,
          executionOptions,
          messageCode: "itgenchr003",
          errorMessage: StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_invalid_license,
            ApplicationHelper.GetApplicationName(owner, executionOptions))
        );
      
      ApplicationErrorHelper.HandleUnexpectedException(
        owner,
        executionOptions,
        null,
        exception,
        showErrorToUser: false);
    }
  }

  /// <summary>
  /// Invalidate all data related to the current partition.
  /// </summary>
  public void Invalidate(GlobalState owner, ExecutionOptions executionOptions)
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Purge all settings of this Draritix session.",
      "itgenchr014");

    // Resetting the counter lets GetLicense try again. _checkingLicense and the singleton itself
    // are not reset.
    _checkAttempts = 0;
    CurrentUser = null;
    _license = null;
    Settings = null;
    _partitions = null;
  }

  /// <summary>
  /// Obtains (cached) partition information for the current account.
  /// </summary>
  public PartitionInfo GetPartitionInfo(GlobalState owner, ExecutionOptions executionOptions)
  {
    PartitionInfo[] partitionInfos = GetPartitionInfos(owner, executionOptions);

    // For an empty array FirstOrDefault yields null, and the null-conditional covers a null array.
    return partitionInfos?.FirstOrDefault();
  }

  /// <summary>
  /// Obtains (cached) partition information for the current account.
  /// </summary>
  public PartitionInfo[] GetPartitionInfos(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (_partitions is null)
    {
      lock (_partitionLock)
      {
        // Maybe filled in the mean time.

        if (_partitions is null)
        {
          var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

          _partitions = connectionManager.GetPartitions(owner, executionOptions, "itgenchr015");
        }
      }
    }

    // If GetPartitions returned null, the next call tries the load again.
    return _partitions;
  }

  /// <summary>
  /// Reset partition information for so that it's dynamically reobtained later.
  /// </summary>
  public void ResetPartitionInfo()
  {
    // Clears only partitions; the user, settings and license stay cached, unlike with Invalidate.
    _partitions = null;
  }
}
