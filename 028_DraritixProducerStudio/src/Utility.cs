using System;
using System.Runtime.CompilerServices;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Studio
{
  /// <summary>
  ///   System configuration management.
  /// </summary>
  public partial class Utility : UtilityBase
  {
    #region Construction

    /// <summary>
    /// Guards creation of the shared instance so that concurrent first calls to GetCurrent build
    /// only one Utility.
    /// </summary>
    static readonly Object _utilityCurrentLock = new Object();

    /// <summary>
    /// Private, so the only way to get an instance is GetCurrent, which registers it through
    /// SetCurrent.
    /// </summary>
    Utility(GlobalState owner, ExecutionOptions executionOptions)
    : base()
    {
    }

    /// <summary>
    /// Returns the process-wide Utility and creates it on first use. Any failure during creation is
    /// traced and rethrown as a DraritixSystemException with a translated message and hint. The
    /// original exception is kept as the inner exception.
    /// </summary>
    public new static Utility GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // Checking without the lock keeps later calls from taking it. The check is repeated inside
        // the lock because another thread may have finished initialization while this one waited.
        if (!CurrentInitialized)
        {
          lock (_utilityCurrentLock)
          {
            if (!CurrentInitialized)
            {
              DraritixTrace.WriteLine(owner, executionOptions, "Initialize the utility of Draritix Studio.", "itgenuty973");
            
              // UtilityBase takes the user interaction that the program registered before it creates its utility.
              GenericUIHelper.UserInteraction = new UserInteraction(owner, executionOptions, GetMasterApplication());

              SetCurrent(owner, executionOptions, new Utility(owner, executionOptions));

              // Set only after SetCurrent succeeded, so a failed construction leaves the flag
              // false and the next call tries again.
              CurrentInitialized = true;
            }
          }
        }
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Exception on utility construction: {ex}", "itgenuty974");

        throw new DraritixSystemException(
          owner, executionOptions, "itgenuty444",
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_msg"),
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_hint"),
          null, null, ex);
      }

      // Current is typed as the base class. This catches the case where initialization was flagged
      // but the registered instance is not a Studio Utility.
      if (!(Current is Utility result))
      {
        throw new DraritixSystemException(
          owner, executionOptions, "itgenutz178",
          "Utility could not be instantiated.");
      }

      return
        result;
    }

    #endregion

    #region Versions

    /// <summary>
    /// Highest repository and settings format versions this build knows about.
    /// </summary>
    public const int
      LATEST_REPOS_VERSION = 2,
      LATEST_SETTINGS_VERSION = 2;

    #endregion

    #region Logos and colors

    /// <summary>
    /// Get the small application logo to be used for the user interface.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Small application logo.</returns>
    public override Bitmap GetApplicationLogoSmall(GlobalState owner, ExecutionOptions executionOptions)
    {
      return WindowsUIHelper.StudioLogoSmall;
    }

    /// <summary>
    /// Get the small application variant logo to be used for the user interface.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="ultimateProvider">Ultimate provider of the data to be selected by the user.</param>
    /// <returns>Small application variant logo.</returns>
    public Bitmap GetApplicationVariantLogoSmall(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return WindowsUIHelper.GetStudioVariantLogoSmall(owner, executionOptions, ultimateProvider);
    }

    /// <summary>
    /// Get the medium application logo to be used for the user interface.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Medium application logo.</returns>
    public override Bitmap GetApplicationLogoMedium(GlobalState owner, ExecutionOptions executionOptions)
    {
      return WindowsUIHelper.StudioLogoMedium;
    }

    /// <summary>
    /// Get the medium application variant logo to be used for the user interface.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="ultimateProvider">Ultimate provider of the data to be selected by the user.</param>
    /// <returns>Medium application variant logo.</returns>
    public override Bitmap GetApplicationVariantLogoMedium(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return WindowsUIHelper.GetStudioVariantLogoMedium(owner, executionOptions, ultimateProvider);
    }

    /// <summary>
    /// Get the large application logo to be used for the user interface.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Large application logo.</returns>
    public override Bitmap GetApplicationLogoLarge(GlobalState owner, ExecutionOptions executionOptions)
    {
      return WindowsUIHelper.StudioLogoLarge;
    }

    /// <summary>
    /// Get the large application variant logo to be used for the user interface.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="ultimateProvider">Ultimate provider of the data to be selected by the user.</param>
    /// <returns>Large application variant logo.</returns>
    public Bitmap GetApplicationVariantLogoLarge(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return WindowsUIHelper.GetStudioVariantLogoLarge(owner, executionOptions, ultimateProvider);
    }

    /// <summary>
    /// Get the application feedback logo to be used for the user interface.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Application feedback logo.</returns>
    public override Bitmap GetApplicationFeedbackLogo(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Resources.feedback_leeg_413x78;
    }

    /// <summary>
    /// Get the version of Office used at least for installation.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Version of Office to use at least for deployment.</returns>
    public override Version GetOfficeVersion(GlobalState owner, ExecutionOptions executionOptions)
    {
      // No minimum Office version applies to this application.
      return null;
    }

    #endregion

    #region Product specific behavior

    /// <summary>
    /// Executes producer specific code after VSTO is installed or upgraded.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    public void ExecuteAfterInstallOrUpgradeActionsVsto(GlobalState owner, ExecutionOptions executionOptions)
    {
    }

    /// <summary>
    /// Fetches and checks a license.
    /// </summary>
    /// <param name="owner">Call context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>License or <c>null</c> when no license is defined.</returns>
    FenladexLicensesVEntity CheckLicenseCore(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The license is fetched lazily and cached in the license field. A non-null cached license
      // is returned without touching the database again.
      try
      {
        // No lookup runs once the user has been initialized or after MAX_CHECK_LICENSE_ATTEMPTS
        // (3) tries. In those cases the cached value, possibly null, is returned.
        if (license == null
            &&
            !initialized
            &&
            checkLicenseAttempts < MAX_CHECK_LICENSE_ATTEMPTS)
        {
          // Counted before the check, so attempts that throw still use up one of the three tries.
          checkLicenseAttempts++;

          // The license procedure must accept the use before the license row is read.
          CheckLicense(owner, executionOptions);

          license =
            DataContext.Current.FenladexLicensesVFactory.FetchSingle(owner, executionOptions, null);
        }

        return license;
      }
      catch (ValidationException vex)
      {
        // A validation failure is reported to the user as an invalid-license error naming the
        // application. The method then returns null rather than throwing.
        Exception ilex =
          new DraritixLicenceException(owner, executionOptions, "itgenlic371", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_invalid_license, ApplicationHelper.GetApplicationName(owner, executionOptions)));

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ilex);
      }

      return null;
    }

    /// <summary>
    /// Executes the logon checks and checks compatibility.
    /// </summary>
    /// <param name="owner">The call context from where the function call is made.</param>
    /// <param name="executionOptions">The execution options used for the function call.</param>
    /// <returns><c>true</c> when compatibility is valid, otherwise <c>false</c>.</returns>
    public override bool CheckCompatibility(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // The DRARETRO and IUID are derived from this connection. They feed the external device
        // address passed to the logon checks.
        ConnectionManager connectionManager =
          DataContext.Current.GetConnectionManager(owner, executionOptions);

        string draretro = Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);

        string iuid =
          IuidUtility.GetIuid(
            owner, executionOptions, null, connectionManager, draretro);

        // Logon checks run before the base compatibility check. If they throw, the base check is
        // skipped and false is returned.
        DataContext.Current.ActionProcedures.ExecuteLogonChecks(owner, executionOptions, "fenladex_studio", connectionManager.GetDatabaseFullName(owner, executionOptions), null, null,
          ApplicationHelper.UserLogonCodeWithDomain, ApplicationHelper.FullHostName, ApplicationHelper.GetApplicationName(owner, executionOptions),
          "Login", BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, connectionManager), BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, connectionManager, draretro, iuid));

        return base.CheckCompatibility(owner, executionOptions);
      }
      catch (Exception ex)
      {
        // Every failure is shown to the user here, so callers only see the boolean result.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        return false;
      }
    }

    /// <summary>
    /// Asks the database whether this application may be used. A rejection is reported as an
    /// invalid-license error instead of propagating.
    /// </summary>
    public void CheckLicense(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        DataContext.Current.ActionProcedures.CheckLicense(owner, executionOptions, "USE STUDIO", "fenladex_tables_v");

        // The license check causes a view query.
        GetCurrent(owner, executionOptions).InvalidateSession(owner, executionOptions);
      }
      catch (ValidationException vex)
      {
        Exception ilex =
          new DraritixLicenceException(owner, executionOptions, "itgenlic372", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_invalid_license, ApplicationHelper.GetApplicationName(owner, executionOptions)));

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ilex);
      }
    }

    #endregion

    /// <summary>
    /// Upper bound for license lookups per session in CheckLicenseCore.
    /// </summary>
    const int MAX_CHECK_LICENSE_ATTEMPTS = 3;

    int checkLicenseAttempts;

    FenladexLicensesVEntity license;

    readonly string[] allowedDataContainerProviders = new string[] { "OracleManaged", "OracleManaged" };

    readonly string[] oracleDataContainerProviders = new string[] { "OracleManaged", "OracleManaged" };

    /// <summary>
    /// Invalidates the session.
    /// </summary>
    protected override void OnInvalidateSession(
      GlobalState owner, ExecutionOptions executionOptions)
    {
      base.OnInvalidateSession(owner, executionOptions);

      // A new session starts with a fresh attempt budget, so the license is looked up again after
      // invalidation.
      checkLicenseAttempts = 0; 
    }

    /// <summary>
    /// No server URL prefix is used by this application.
    /// </summary>
    public override string ServerPrefixUrl => null;

    /// <summary>
    /// Reinitialize so the next check or lookup of license revisit the license table.
    /// </summary>
    public void ReInitialize()
    {
      // Only the counter is reset. A license that is already cached stays cached.
      checkLicenseAttempts = 0;
    }

    #region User related information

    bool initialized;

    public FenladexUsersVEntity CurrentUser { get; private set; }

    public FenladexSettingsVEntity Settings { get; private set; }

    public override string UserFullName => CurrentUser?.usr_name;

    public override string UserPhoneNumber => CurrentUser?.usr_phone_number;

    public override string UserEmailAddress => CurrentUser?.usr_email_address;

    public override string UserLdapUserName => CurrentUser?.usr_ldap_user;

    public FenladexContextSettingsVEntity UserPreferences { get; private set; }

    /// <summary>
    /// Loads the signed-in user, the application settings and the user's language, then verifies
    /// access. It does nothing once initialized is set. Every missing item throws, so the
    /// properties are set only up to the point of failure.
    /// </summary>
    public void SetCurrentUser(GlobalState owner, ExecutionOptions executionOptions)
    {
      if (!initialized)
      {
        string logonCode =
          DataContext.Current.ActionProcedures.GetCurrentUserLogonCode(owner, executionOptions);

        // An empty logon code means the database did not report who is connected. The user lookup
        // below would be meaningless without it.
        if (string.IsNullOrEmpty(logonCode))
        {
          throw
            new ValidationException(owner, executionOptions, "itgenuty364", DataContext.Current.Translations.fenladex_could_not_read_back_username);
        }

        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Get Draritix Producer user with log on code '{0}'.", logonCode), "itgenuty975");

        // Filters the users view on the exact logon code. FetchSingle returns null when no user
        // matches.
        QueryObject usersQuery =
          new QueryObject(null, null, new DatabaseColumnList { FenladexUsersVFields.Current.usr_name }, true);

        usersQuery.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, FenladexUsersVFields.Current.usr_logon_code, CompareOperator.Equals, logonCode));

        CurrentUser =
          DataContext.Current.FenladexUsersVFactory
            .FetchSingle(owner, executionOptions, usersQuery);

        if (CurrentUser == null)
        {
          throw
            new ValidationException(owner, executionOptions, "itgenuty365", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cannot_find_user_with_name, logonCode));
        }

        // The settings row is required. Its absence is a system error, not a validation error.
        Settings =
          DataContext.Current.FenladexSettingsVFactory
            .FetchSingle(owner, executionOptions,
            new QueryObject(null, null, new DatabaseColumnList { FenladexSettingsVFields.Current.stg_register_ian_flag }, true));

        if (Settings == null)
        {
          throw
            new DraritixSystemException(owner, executionOptions, "itgenuty595", "Can't fetch the application settings.");
        }
        
        // A null flag is treated as false.
        DataContext.Current.GetConnectionManager(owner, executionOptions).SetWriteInteractions(owner, executionOptions, Settings.stg_register_ian_flag ?? false);

        UserPreferences =
           DataContext.Current.FenladexContextSettingsVFactory
             .FetchSingle(owner, executionOptions,
             new QueryObject(null, null, new DatabaseColumnList { FenladexContextSettingsVFields.Current.lge_code }, true));

        if (UserPreferences == null)
        {
          throw
            new ValidationException(owner, executionOptions, "itgenuty366", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cannot_find_user_preferences_with_name, logonCode));
        }

        // A language code is required because it drives the GUI language and the translations
        // loaded below.
        if (string.IsNullOrEmpty(UserPreferences.lge_code))
        {
          throw
            new ValidationException(owner, executionOptions, "itgenuty367", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cannot_find_language_for_user_with_name, logonCode));
        }

        // The settings are saved and the GUI language is switched only when the language actually
        // changed. This avoids a settings write on every logon.
        if (UserSettings.LastLanguage != UserPreferences.lge_code)
        {
          UserSettings.LastLanguage = UserPreferences.lge_code;

          GetCurrent(owner, executionOptions).SaveApplicationSettings(owner, executionOptions, false);

          executionOptions.GuiLanguage = UserSettings.LastLanguage;
        }

        // Reload translation if required.
        RefreshTranslations(owner, executionOptions);

        // Access is checked last. By then the user, settings and preferences are already loaded
        // even if access is denied.
        if (!IsUserPrivileged(owner, executionOptions, "fenladex_studio"))
        {
          throw
            new ValidationException(owner, executionOptions, "itgenuty368", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_you_have_no_access_privileges, DataContext.Current.Translations.fenladex_draritix_studio, logonCode));
        }
      }
    }

    #endregion

    /// <summary>
    /// Decides whether a database definition may be used. A null database is refused.
    /// </summary>
    public override bool IsDatabaseUseAllowed(GlobalState owner,
      ExecutionOptions executionOptions, SerializableDatabase serializableDatabase)
    {
      if (serializableDatabase == null)
      {
        return false;
      }

      // Only the allowed providers.
      if (serializableDatabase.DataContainers.Where(e => !allowedDataContainerProviders.Contains(e.ProviderName)).Any())
      {
        return false;
      }

      // No Oracle support without connection pooling.
      if (serializableDatabase.DataContainers.Where(
        e => oracleDataContainerProviders.Contains(e.ProviderName)
             &&
             (!(e is SerializableDataContainer serializableDataContainer) || !serializableDataContainer.AllowConnectionPooling)).Any()
      )
      {
        return false;
      }

      // Only databases marked ForceNative are accepted.
      if (!serializableDatabase.ForceNative)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Gets the name of the main VSTO application.
    /// </summary>
    public override string VstoApplicationName => null;

    /// <summary>
    /// Application name used by the programming language and within behavior.
    /// </summary>
    public override string InternalName => "Draritix.Producer.Studio";

    /// <summary>
    /// Product name used for help.
    /// </summary>
    public string HelpProductName => "Draritix Studio";

    /// <summary>
    /// Gets the location of the documentation file for Draritix Producer.
    /// </summary>
    /// <param name="owner">The call context from where the function call is made.</param>
    /// <param name="executionOptions">The execution options used for the function call.</param>
    /// <returns>The location of the help file.</returns>
    public string GetHelpFileLocationProducer(GlobalState owner, ExecutionOptions executionOptions)
    {
      string fileName;

      // Only the exact code "nl" selects the Dutch help file. Any other language, including null,
      // falls back to English.
      if (UserSettings.LastLanguage == "nl")
      {
        fileName = "draritix-studio-nl.chm";
      }
      else
      {
        fileName = "draritix-studio-en.chm";
      }

      return SearchAdditionalFile(owner, executionOptions, fileName);
    }

    /// <summary>
    /// This application offers no reporting menus.
    /// </summary>
    public override Tree<string, ReportingMenuItem> GetMenusByFunction(GlobalState owner, ExecutionOptions executionOptions, string function)
    {
      return null;
    }

    public override void OpenReport(GlobalState owner, ExecutionOptions executionOptions, ReportingMenuItem reportingMenuItem, IEntity entity)
    {
    }

    public override void OpenWebUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
    }

    /// <summary>
    /// Get the name for the web function with which Draritix Producer can be opened from a link.
    /// </summary>
    public override string OpenWebFunction => null;

    /// <summary>
    /// Tells callers that CreateFunctionAuthorizationsSummaryForm is supported.
    /// </summary>
    public override bool HasFunctionAuthorizationsSummaryForm => true;

    /// <summary>
    /// Opens the summary for one function with the role list tab selected. It returns null when no
    /// summary function is defined, the user lacks that privilege, the function code matches
    /// nothing, or no form can be created.
    /// </summary>
    public override ISummaryBaseForm CreateFunctionAuthorizationsSummaryForm(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
    {
      FenladexFunctionsVEntityInformation entityInformation =
        new FenladexFunctionsVEntityInformation();

      // The privilege is checked before any database query, so unauthorized users never fetch the
      // function.
      if (string.IsNullOrEmpty(entityInformation.SummaryFunction) ||
          !IsUserPrivileged(owner, executionOptions, entityInformation.SummaryFunction))
      {
        return null;
      }

      QueryObject qo = new QueryObject();

      qo.AddFilter(owner, executionOptions, FenladexFunctionsVFields.Current.ftn_code, CompareOperator.Equals, functionCode);

      FenladexFunctionsVEntity entity =
        DataContext.Current.FenladexFunctionsVFactory.FetchSingle(owner, executionOptions, qo);

      if (entity == null)
      {
        return null;
      }

      ISummaryBaseForm result = entityInformation.CreateSummaryForm(owner, executionOptions);

      if (result == null)
      {
        return null;
      }

      result.SetDataSource((IEntity)entity, null);

      // Select relevant tab.
      result.SelectTab("fenladex_role_function_list");

      return result;
    }

    public override void AddProductPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
      base.AddProductPropertiesToException(owner, executionOptions, ex);
    }
  }
}
