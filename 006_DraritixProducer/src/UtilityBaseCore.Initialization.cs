/*
 * Runs the producer's startup sequence. It checks that both user settings files exist, picks the
 * interface language and loads its translations, shows the splash screen, and checks the license,
 * which can force a different language. It then registers providers, loads privileges, updates
 * usage statistics, creates the working directories and attaches handlers to the connection
 * manager. Each step after the settings checks sits in its own try block and adds its exception to
 * a shared list, so one failing step does not stop the next. The finally block reports all
 * collected errors once, as one combined exception. The class also exposes DataContainerId and two
 * overridable log-on hooks.
 */
#region Imports

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using DataContext = Draritix.Producer.Data.DataContext;

#endregion

namespace Draritix.Producer
{
    #region UtilityBaseCore

    /// <summary>
    /// Draritix Producer Utility Core.
    /// </summary>
    public abstract partial class UtilityBaseCore
    {
        #region Properties

        /// <summary>
        /// Direct initialisation of core (to prevent calls from sub method calls).
        /// </summary>
        /// <param name="owner">State governing this procedure.</param>
        /// <param name="executionOptions">Execution options for this process.</param>
        protected virtual void Initialize(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Every later step runs under these cloned options, so traces and messages from
            // initialisation are grouped under the "fenladex-init" GUI action.
            executionOptions = executionOptions.CloneWithGuiAction(owner, executionOptions, "fenladex-init", "Initialize");
            // Stays null throughout; it is only handed on to RegisterProviders in the provider
            // step.
            SqlExecutionStep step = null;

            // Collects the exceptions from the guarded steps so every later step still runs; the
            // finally block reports them together instead of aborting at the first failure.
            List<Exception> errors = new List<Exception>();

            // The outer try has no catch, so an exception from the two settings checks or from
            // fetching the connection manager leaves the method. The finally block still runs
            // first and reports whatever the earlier steps collected.
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Initializing base utility.", "itgenube241",
                    LoggingLevel.Debug);

                // Thrown outside any inner guard: a missing global settings file ends
                // initialisation right here, before a language is chosen.
                if (GlobalUserSettings.GetCurrent(owner, executionOptions) == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenube008",
                        "Cannot find the 'global user settings' configuration file.");
                }

                // These settings must exist as well; their stored last language is the starting
                // point for the language choice below.
                ProductInstallationUserSettings us = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

                if (us == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenube009",
                        "Cannot find the 'product installation user settings' configuration file.");
                }

                // A stored language wins; the culture checks below only run when this is null or
                // empty.
                string language = us.LastLanguage;

                #region Settings and language.

                // A failure anywhere in this block leaves language as far as it got and is only
                // collected, so translation loading below still runs with that value.
                try
                {
                    // Determined by both Windows and Draritix (Windows is leading).
                    string osDetermined = BaseSystemHelper.GetOSUserPreferredLanguageCode(owner, executionOptions);

                    // Determine language.
                    if (String.IsNullOrEmpty(language))
                    {
                        // With no stored language, the invariant UI culture is mapped straight to
                        // English instead of being looked up.
                        if (CultureInfo.CurrentUICulture == CultureInfo.InvariantCulture)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                "Invariant culture language is always English.",
                                "itgenube242", LoggingLevel.Debug);

                            language = "en";
                        }
                        else if (CultureInfo.CurrentUICulture.EnglishName == "Invariant Language (Invariant Country)")
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                "Invariant country language is always English.",
                                "itgenube243", LoggingLevel.Debug);

                            language = "en";
                        }
                        else if (KnownLanguages.DisplayLanguages.ContainsKey(osDetermined))
                        {
                            language = osDetermined;

                            DraritixTrace.WriteLine(owner, executionOptions,
                                "Using Windows language '" + language +
                                "' as initial language for the application.", "itgenube244", LoggingLevel.Debug,
                                null, language);
                        }
                        else
                        {
                            // Language stays empty in this branch, so the fallback check that
                            // follows sets it to "en". The user therefore receives this culture
                            // message and then the fallback message as well.
                            string englishName = CultureInfo.CurrentUICulture.EnglishName;

                            DraritixTrace.WriteLine(owner, executionOptions,
                                "No default language for culture '" + englishName + "'.", "itgenube245",
                                LoggingLevel.Warning);

                            Exception exception =
                                new ValidationException(owner, executionOptions, "itgenube060",
                                    DataContext.Current.Translations.fenladex_ube060_user_message_par1
                                        .FormatSafe(osDetermined));

                            // The culture names travel in the exception's Data under fixed keys;
                            // AddOrKeepUntyped is used for both entries.
                            exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                "draritix-producer-culture-display-name",
                                CultureInfo.CurrentUICulture.DisplayName);
                            exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                "draritix-producer-culture-english-name",
                                CultureInfo.CurrentUICulture.EnglishName);

                            // Can't do more, the user has to repair the split between Draritix and Windows culture.
                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
                        }
                    }

                    // Reached whenever none of the branches above produced a code. Example: no
                    // stored language and an OS code missing from DisplayLanguages ends with
                    // language = "en" and a warning that names the OS code.
                    if (String.IsNullOrEmpty(language))
                    {
                        language = "en";

                        string reason = ("Using '{0}' as a fall-back for the initial language for the application. " +
                                        "Your Windows language '{1}' is not available in the application.").FormatSafe(language, osDetermined);

                        DraritixTrace.WriteLine(owner, executionOptions, reason, "itgenube246",
                            LoggingLevel.Warning);

                        // Inform the user.
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null,
                            new ValidationException(owner, executionOptions, "itgenube061", reason));
                    }

                    // None set.
                    if (String.IsNullOrEmpty(language))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenube010",
                            "Cannot determine last applicable user interface language.");
                    }

                    // The connection manager is given the location of the executing assembly as
                    // its installation folder before any provider or settings file is used.
                    DataContext dataContext = DataContext.Current;

                    dataContext.GetConnectionManager(owner, executionOptions).InstallationFolder =
                        AssemblyInfo.GetExecutingAssemblyLocation(owner, executionOptions);

                    GlobalUserSettings gus = GlobalUserSettings.GetCurrent(owner, executionOptions);

                    // Removing before adding keeps exactly one subscription when Initialize runs
                    // more than once; removing a handler that is not attached does nothing for a
                    // standard event.
                    gus.SettingChanging -= Default_GlobalUserSettingChanging;
                    gus.SettingChanging += Default_GlobalUserSettingChanging;
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                // Records which language's translations are actually loaded, or null if loading
                // failed, so the later license step reloads only when needed.
                string lastLoadedLanguage;

                try
                {
                    // Forced load of language so first display translations work. Must be done as early as possible. Location probably important.
                    CreateAndLoadTranslations(owner, executionOptions, language);

                    lastLoadedLanguage = language;
                }
                catch (Exception e)
                {
                    lastLoadedLanguage = null;

                    errors.Add(e);
                }

                #endregion

                #region Splash screen early after determining language or the most important product display text might not be done.

                try
                {
                    GenericUIHelper.UserInteraction.ShowSplashScreen(
                        owner, executionOptions,
                        ApplicationHelper.GetApplicationNameVersion(owner, executionOptions),
                        ApplicationHelper.GetApplicationCopyrightText(owner, executionOptions));
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                #endregion

                #region License.

                try
                {
                    // A license failure is collected and does not stop the language check, which
                    // asks LicenseUtility about the same language on its own.
                    LicenseHelper.CheckLicense(owner, executionOptions, false);
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                #endregion

                #region Language checking.

                bool languageFellBack = false;

                try
                {
                    // The license may forbid the chosen language; this can override a stored
                    // language as well as a detected one.
                    if (!Basics.LicenseUtility.IsUserInterfaceLanguageCodeSupported(owner, executionOptions, language))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "The language '" + language +
                                                  "' is not allowed according to the license. Falling back.", "itgenube247",
                            LoggingLevel.Warning);

                        string fallBackLanguage = Basics.LicenseUtility.GetPreferredUserInterfaceLanguage(owner,
                            executionOptions);

                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Will try to use the user interface language '" + fallBackLanguage + "'.", "itgenube248",
                            LoggingLevel.Debug);

                        // Set before the fallback is checked for emptiness, so the block below
                        // never overwrites the LastLanguage written here, in either branch.
                        languageFellBack = true;

                        // Without a preferred licensed language, LastLanguage becomes
                        // NoLicenseAvailableLanguage and the user gets a licence message instead
                        // of an exception.
                        if (String.IsNullOrEmpty(fallBackLanguage))
                        {
                            Exception exception =
                                new DraritixLicenceException(
                                    owner, executionOptions, "itgenlic116",
                                    DataContext.Current.Translations.fenladex_lic116_user_message);

                            UserSettings.LastLanguage = Basics.LicenseUtility.NoLicenseAvailableLanguage;

                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
                        }
                        else
                        {
                            // The licensed fallback is stored and the user is told both the
                            // rejected and the replacement language code.
                            UserSettings.LastLanguage = fallBackLanguage;

                            Exception exception =
                                new DraritixLicenceException(
                                    owner, executionOptions, "itgenlic109",
                                    DataContext.Current.Translations.fenladex_lic109_user_message_par2
                                        .FormatSafe(language, fallBackLanguage));

                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
                        }
                    }
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                try
                {
                    // Only when the license accepted the language: the chosen language is stored,
                    // or KnownLanguages.DefaultLanguageCode if the language steps ended empty.
                    if (!languageFellBack)
                    {
                        string defaultUserInterfaceLanguage = language;

                        if (String.IsNullOrEmpty(defaultUserInterfaceLanguage))
                        {
                            defaultUserInterfaceLanguage = KnownLanguages.DefaultLanguageCode;
                        }

                        UserSettings.LastLanguage = defaultUserInterfaceLanguage;
                    }

                    // Forced load of language so first display translations work. Must be done as early as possible. Location probably important.
                    try
                    {
                        // Translations are reloaded only if the earlier load failed or
                        // LastLanguage now differs from what was loaded. Example: "en" loaded,
                        // then the license falls back to another code, so that code is loaded;
                        // with no fallback the second load is skipped.
                        if (String.IsNullOrEmpty(lastLoadedLanguage) ||
                            lastLoadedLanguage != UserSettings.LastLanguage)
                        {
                            CreateAndLoadTranslations(owner, executionOptions, UserSettings.LastLanguage);

                            lastLoadedLanguage = UserSettings.LastLanguage;
                        }
                    }
                    catch (Exception e)
                    {
                        // This failure is reported at once rather than collected, so a failed
                        // reload does not skip the assignments that follow in this try block.
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true);
                    }

                    bkh = null;
                    bkf = null;
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                #endregion

                try
                {
                    // Provider registration comes after the language is settled, and its failure
                    // does not stop privilege loading.
                    this.RegisterProviders(owner, executionOptions, step);
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                #region Application privileges (must be at the end as in the activity).

                try
                {
                    // Privileges are loaded only while MyFunctionAuthorizations is still null, so
                    // running Initialize again keeps the ones already loaded.
                    if (MyFunctionAuthorizations == null)
                    {
                        LoadUserPrivileges(owner, executionOptions, false);
                    }
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                #endregion

                #region Statistics initialisation

                try
                {
                    // The first-use dates are written only once, from the process start time, and
                    // later starts leave them unchanged. The two dates here are stored in UTC.
                    if (UserSettings.GlobalDateFirstTimeUseUtc == null)
                    {
                        UserSettings.GlobalDateFirstTimeUseUtc = Process.GetCurrentProcess()?.StartTime.ToUniversalTime();
                    }
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                try
                {
                    if (UserSettings.ProductInstallationDateFirstTimeUseUtc == null)
                    {
                        UserSettings.ProductInstallationDateFirstTimeUseUtc = Process.GetCurrentProcess()?.StartTime.ToUniversalTime();
                    }
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                try
                {
                    if (UserSettings.ProductDateFirstTimeUse == null)
                    {
                        // Unlike the two dates above, this one keeps the process start time in
                        // local time.
                        UserSettings.ProductDateFirstTimeUse = Process.GetCurrentProcess().StartTime;
                    }
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                try
                {
                    // All three counters grow by one on each Initialize call; N0 in the trace text
                    // writes them as whole numbers with group separators.
                    UserSettings.GlobalNumberOfApplicationStarts++;
                    UserSettings.NumberOfProductInstallationStarts++;
                    UserSettings.NumberOfProductStarts++;

                    DraritixTrace.WriteLine(owner, executionOptions, "This is global application execution #{0:N0}, product execution #{1:N0} and installation execution #{2:N0}."
                                             .FormatSafe(
                                                 UserSettings.GlobalNumberOfApplicationStarts,
                                                 UserSettings.NumberOfProductInstallationStarts,
                                                 UserSettings.NumberOfProductStarts),
                        "itgenube249", LoggingLevel.Debug);
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                #endregion

                #region File Location used.

                // One guard covers every directory, so the first failure skips all directories
                // after it; the central settings directory is configured after the temp and cache
                // directories exist.
                try
                {
                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetDraritixTempDirectory(owner, executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetApplicationCacheDirectory(owner, executionOptions));

                    FileUtility.EnsureCentralSettingsDirectoryConfigured(owner, executionOptions);

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileBasicUtility.GetSitesDirectory(owner, executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileBasicUtility.GetPluginsDirectory(owner, executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetDraritixProductDirectory(owner, executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetDraritixProductInstallationDirectory(owner, executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetDraritixProductInstallationsDataAccessPointDirectory(owner,
                            executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetDraritixProductInstallationsDataAccessPointTemplatesDirectory(owner,
                            executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileBasicUtility.GetUserLayoutDirectory(owner, executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetApplicationTempDirectory(owner, executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetApplicationDataDirectory(owner, executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetApplicationOptimizationDirectory(owner, executionOptions));

                    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions,
                        FileLocations.GetDraritixStarterDirectory(owner, executionOptions));
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                #endregion

                // Fetched outside any guard, so a failure here ends Initialize; the finally block
                // then reports only the errors collected before this point.
                ConnectionManager cm = DataContext.Current.GetConnectionManager(owner, executionOptions);

                try
                {
                    // Initializes the ALE.IID as well
                    Basics.DraretroUtility.GetDraretro(owner, executionOptions);

                    // Same remove-then-add pattern as the settings handler, so repeated
                    // initialisation keeps a single status-change subscription.
                    cm.StatusChange -= DataContextProvider_StatusChange;
                    cm.StatusChange += DataContextProvider_StatusChange;
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                #region Database Settings

                try
                {
                    // The handler from an earlier Initialize call is removed before processedSettingsFileEventHandler is given a
                    // new lambda, so only one handler stays attached.
                    cm.ProcessedSettingsFile -= processedSettingsFileEventHandler;

                    // The lambda captures the owner and options of this Initialize call for its
                    // messages. It returns true once its reporting finished, and false when
                    // reporting itself threw.
                    processedSettingsFileEventHandler = (f, g) =>
                    {
                        try
                        {
                            var r = g.ReadSettingResult;

                            string messageCode = r.MessageCode;

                            // With the explicit true and false comparisons, a result that is
                            // neither reports nothing.
                            if (r.IsSuccess == false)
                            {
                                // Failures are reported only while reportFailedSettingsFileReads is set, and
                                // successes only while reportSuccessfulSettingsFileReads is set, so both kinds
                                // of message can be switched off.
                                if (reportFailedSettingsFileReads)
                                {
                                    // A failed read that carries no message code of its own falls
                                    // back to a fixed default code.
                                    if (String.IsNullOrEmpty(messageCode))
                                    {
                                        messageCode = "itgenube202";
                                    }

                                    string message;

                                    // The one-parameter template is used when the exception gives
                                    // no message text; otherwise the two-parameter template adds
                                    // that text after the file path.
                                    string messageDetail = r.Exception?.GetAllMessages(owner, executionOptions);

                                    if (String.IsNullOrEmpty(messageDetail))
                                    {
                                        message = DataContext.Current.Translations.fenladex_loading_db_settings_failed_par1
                                            .FormatSafe(r.SettingsFileNamePath);
                                    }
                                    else
                                    {
                                        message = DataContext.Current.Translations.fenladex_loading_db_settings_failed_par2
                                            .FormatSafe(r.SettingsFileNamePath, messageDetail);
                                    }

                                    GenericUIHelper.ReportMessage(
                                        owner, executionOptions,
                                        null,
                                        message,
                                        null,
                                        null,
                                        MessageType.Error, messageCode);
                                }
                            }
                            else if (r.IsSuccess == true && this.reportSuccessfulSettingsFileReads)
                            {
                                // A successful read without a message code gets its own default
                                // code, separate from the failure default.
                                if (String.IsNullOrEmpty(messageCode))
                                {
                                    messageCode = "itgenube203";
                                }

                                string message = DataContext.Current.Translations.fenladex_loading_db_settings_succeeded_par1
                                    .FormatSafe(r.SettingsFileNamePath);

                                GenericUIHelper.ReportMessage(
                                    owner, executionOptions,
                                    null,
                                    message,
                                    null,
                                    null,
                                    MessageType.Information, messageCode);
                            }
                        }
                        catch (Exception e)
                        {
                            // Errors raised while reporting use the event's own owner and options
                            // instead of the captured ones, so the event source gets false back.
                            ApplicationErrorHelper.HandleUnexpectedException(g.Owner, g.ExecutionOptions, null, e, false, null, true);

                            return false;
                        }

                        return true;
                    };

                    cm.ProcessedSettingsFile += processedSettingsFileEventHandler;
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }

                #endregion
            }
            finally
            {
                // Collected errors are merged by SimplifyAggregateExceptions and reported, not
                // thrown, so Initialize returns normally even when several steps failed.
                if (errors.Any())
                {
                    Exception exception = ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, errors);
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, true);
                }
            }
        }

        /// <summary>
        /// The current data container identification.
        ///
        /// This identification is represented as a GUID. There is no connection with the database
        /// of the data container.
        /// </summary>
        public string DataContainerId
        {
            get
            {
                // The getter returns the backing field as stored, with no check or conversion.
                return bjy;
            }
            // The setter is protected, so only this class and its subclasses can change the
            // identification.
            protected set
            {
                bjy = value;
            }
        }

        /// <summary>
        /// Empty by default; nothing happens after a successful log-on unless a subclass overrides
        /// it.
        /// </summary>
        protected virtual void OnLogOnSucceeded(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        protected virtual void ShowLicenseDialogAfterLogOn(GlobalState owner, ExecutionOptions executionOptions, string context)
        {
            // Opens the license dialog with null for both optional arguments; subclasses can
            // override this to change what is shown after log-on.
            GenericUIHelper.UserInteraction.ShowLicenseDialog(
                                                       owner, executionOptions, null, null
                                                       );
        }

        #endregion
    }

    #endregion
}
