/*
 * Keeps one shared, lazily created instance that caches the application's settings, current user
 * and license, and tracks whether connecting is allowed and whether a connection is open. The
 * flags come from the data provider's status events, which the instance subscribes to when it is
 * created. Cached entities are fetched on first read and dropped by Invalidate, which also clears
 * user privileges. SetCurrentUser loads the user, language, translations and privileges in that
 * order, reporting each step as a status event. UseAddIn is true only after CheckLicense has
 * succeeded and a license entity can be fetched while connected.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Control.Properties;
using System.Windows.Forms;
using System.Diagnostics;

namespace Draritix.Producer.Control {
  /// <summary>
  /// Central cache for entities like the license and settings which are applicable on the whole application.
  /// </summary>
  public class CacheManager {
    /// <summary>
    /// Caps how many times the license getter may try a fetch before Invalidate resets the counter;
    /// Initialize sets the counter straight to this cap, so no fetch runs until Invalidate.
    /// </summary>
    private const int CLICKS_ON_LICENSE_LABEL_TO_RELOAD = 3;

    #region Private fields

    private int FenladexLicensesVEntityFetchCounter;

    /// <summary>
    /// While true, the lazy getters for settings and license skip their database fetch and return
    /// whatever is cached, possibly null.
    /// </summary>
    private bool _splashScreenIsShown = false;
    private static CacheManager _instance;
    private FenladexSettingsVEntity _criteriaSettingsVEntity;
    private FenladexContextSettingsVEntity _contextSettings;
    private bool _allowConnect;
    private bool _isConnected;
    private bool _useAddIn;
    private FenladexLicensesVEntity _fenladexLicensesVEntity;
    private FenladexUsersVEntity _currentUser;
    #endregion Private fields

    /// <summary>
    /// The constructor only runs through Current, so the singleton subscribes to the provider's
    /// status events once.
    /// </summary>
    private CacheManager() {
      DataContextProvider.Current.StatusChange += new StatusChangeEventHandler(DataProviderStatusChangeEventHandler);
    }

    public static CacheManager Current {
      get {
        // Created on first access; every later call returns the same instance.
        return _instance ?? (_instance = new CacheManager());
      }
    }

    /// <summary>
    /// Event-handler for messages and status from the provider itself. One subscription for everything.
    /// </summary>
    private bool DataProviderStatusChangeEventHandler(Object sender, StatusChangeEventArgs e) {
      switch (e.EventType) {
        case EventType.StatusReport:

          // A status report while connecting is allowed shows the disconnected message to the
          // user.
          if(_allowConnect)
            Utility.Current.NotifyUser(DataContext.Current.Translations.fenladex_disconnected);

        break;

        case EventType.Opening:
          // The provider receives AllowConnect as the answer to whether the connection may open.
          return AllowConnect;

        case EventType.Opened:
            Current.IsConnected = true;
          break;

        case EventType.Disconnected:
           Current.IsConnected = false;
          break;
      }

      // Allow main application to process message as well.
      return false;
    }

    private void handleLinkClicked(Object sender, EventArgs e) {
      bool retry = Utility.Current.OpenConfigurationDialog();
    }

    // Called after the connection has been made.
    public void Initialize() {
      // Setting the counter to its cap blocks license fetches until Invalidate resets it to zero.
      FenladexLicensesVEntityFetchCounter = CLICKS_ON_LICENSE_LABEL_TO_RELOAD;
    }
    public FenladexSettingsVEntity Settings {
      get {
        // Fetched once and kept until Invalidate clears it; if the fetch returns null, the next
        // read tries again.
        if(_criteriaSettingsVEntity == null && !_splashScreenIsShown) {
          _criteriaSettingsVEntity = DataContext.Current.FenladexSettingsVFactory.FetchSingle((FilterObject)null);
        }

        return _criteriaSettingsVEntity;
      }
    }

    public FenladexContextSettingsVEntity UserPreferences {
      get {
        return _contextSettings;
      }
    }

    public void SetCurrentUser(string username) {
      if (!_splashScreenIsShown) {
        DateTime s0 = DateTime.Now;

        // Show what is done on the Splash Screen.
        if (!string.IsNullOrEmpty(username)) {
          bool r1 = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_loading_user_info);

          FilterObject filter = new FilterObject();

          // Matches the user whose logon code equals the given username.
          Filter filter1 = filter.Add(FenladexUsersVFields.Current.usr_logon_code, CompareOperator.Equals, username, null, LogicalOperator.And, EquationOperation.None);

          List<EntityField> l1 = filter.SelectFields;

          EntityField[] l2 = new EntityField[3];

          l2[0] = FenladexUsersVFields.Current.usr_code;
          l2[1] = FenladexUsersVFields.Current.usr_name;
          
          List<EntityField> l3 = DataUtility.Append<EntityField>(l1, l2);

          CurrentUser = DataContext.Current.FenladexUsersVFactory.FetchSingle(filter);

          // A username with no matching user ends the method with an exception before any
          // preferences, translations or privileges are loaded.
          if(CurrentUser == null) {
            throw new Exception(string.Format(DataContext.Current.Translations.fenladex_user_does_not_exists, username));
          }

          Trace.WriteLine(string.Format("SetCurrentUser, {0}: {1}msec", "en_US", (DateTime.Now - s0).TotalMilliseconds));
        }
        else {
          // Apparently system.
          CurrentUser = DataContext.Current.FenladexUsersVFactory.FetchSingle((FilterObject)null);
        }

        DateTime s1 = DateTime.Now;

        bool r2 = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_loading_user_preferences);

        string lang = DataContext.Current.ActionProcedures.GetCurrentUserLanguage();

        Trace.WriteLine(string.Format("SetCurrentUser, {0}: {1}msec", "actionprocedures", (DateTime.Now - s1).TotalMilliseconds));

        DateTime s2 = DateTime.Now;

        // The settings are saved and the translation file reloaded only when the language has
        // changed since the last run.
        if (Utility.Current.LastLanguage != lang) {
          Utility.Current.LastLanguage = lang;

          Properties.Settings.Default.Save();

          DataContext.Current.LoadTranslations(Utility.Current.GetTranslationFileName());
        }

        bool r3 = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_loading_translations);

        // Translations are refreshed on every call, whether or not the language changed.
        DataContext.Current.RefreshTranslations();

        Trace.WriteLine(string.Format("SetCurrentUser, {0}: {1}msec", "translations", (DateTime.Now - s2).TotalMilliseconds));

        DateTime s3 = DateTime.Now;

        bool r4 = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_loading_privileges);

        // Privileges are set last, after user, language and translations are in place.
        Utility.Current.SetUserPrivileges();

        Trace.WriteLine(string.Format("SetCurrentUser, {0}: {1}msec", "privileges", (DateTime.Now - s3).TotalMilliseconds));
      }
    }


    public FenladexUsersVEntity CurrentUser {
      get {
        return _currentUser;
      }
      private set {
        _currentUser = value;
      }
    }

    public string ApplicationName {
      get {
        return ApplicationSystemName;
      }
    }

    public string ApplicationSystemName {
      get {
		  return Resources.TITLE_APPLICATION_SYSTEM;
      }
    }

    public bool AllowConnect {
      get {
        return _allowConnect;
      }
      set {
        _allowConnect = value;
      }
    }

    public bool IsConnected {
      get {
        return _isConnected;
      }
      set {
        _isConnected = value;
      }
    }

    public bool UseAddIn {
      get {
        // Short-circuit order means the license getter, which may fetch and show a message box,
        // runs only while connecting is allowed and a connection is open.
        if (_allowConnect && _isConnected && _FenladexLicensesVEntity != null) {
          return _useAddIn;
        }

        // Basic license does not have an AddIn.
        return false;
      }
    }

    private FenladexLicensesVEntity _FenladexLicensesVEntity {
      get {
        try {
          if(_fenladexLicensesVEntity == null) {
            // Each failed attempt raises the counter; for example, from zero it allows three
            // attempts (0, 1, 2) before the getter keeps returning null.
            if (!_splashScreenIsShown && FenladexLicensesVEntityFetchCounter < CLICKS_ON_LICENSE_LABEL_TO_RELOAD) {
              FenladexLicensesVEntityFetchCounter++;
              // When the check succeeds it calls Invalidate, which sets the counter back to zero
              // and clears the cached user, settings and privileges before the license is fetched.
              CheckLicense();

              // FetchSingle fails when multiple licenses apply.
              _fenladexLicensesVEntity = DataContext.Current.FenladexLicensesVFactory.FetchSingle((FilterObject)null);
            }
          }

          return _fenladexLicensesVEntity;
        }
        catch(Draritix.Basics.ValidationException) {
          // A validation failure from the license fetch shows the invalid-license message and
          // falls through to return null.
          DialogResult response = MessageBox.Show(
              string.Format(DataContext.Current.Translations.fenladex_invalid_license, CacheManager.Current.ApplicationSystemName)
            , CacheManager.Current.ApplicationName
            , MessageBoxButtons.OK
            , MessageBoxIcon.Error);
        }

        return null;
      }
    }

    /// <summary>
    /// Checks the license; when it is not valid, the user is told so and the add-in is disabled.
    /// </summary>
    public void CheckLicense() {
      try {
        DataContext.Current.ActionProcedures.CheckLicense(
              Resources.APPLICATION_NAME
            , Resources.APPLICATION_VERSION);

        // The add-in flag is set only when the procedure returns without a validation error.
        _useAddIn = true;

        // Invalidate runs after a successful check, so every cache is reloaded on its next read.
        Current.Invalidate();
      }
      catch(Draritix.Basics.ValidationException) {
        DialogResult response = MessageBox.Show(
            string.Format(DataContext.Current.Translations.fenladex_invalid_license, CacheManager.Current.ApplicationSystemName)
          , CacheManager.Current.ApplicationName
          , MessageBoxButtons.OK
          , MessageBoxIcon.Error);

        // A rejected license turns the add-in off; the error is shown here and not rethrown, so
        // callers go on.
        _useAddIn = false;
      }
    }

    public void Invalidate() {
      // Setting the counter to zero allows a new round of license fetch attempts.
      FenladexLicensesVEntityFetchCounter = 0;
      _currentUser = null;
      _fenladexLicensesVEntity = null;
      _criteriaSettingsVEntity = null;
      _contextSettings = null;

      // Privileges are cleared with the user so that none remain from the previous user.
      Utility.Current.ClearUserPrivileges();
    }
  }
}
