using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Base functionality for utilities.
    /// </summary>
    public abstract partial class UtilityBaseCore
    {
        #region .cctor and support methods
        /// <summary>
        /// Global state to use within this class.
        /// </summary>
        protected static readonly GlobalState owner = GlobalState.ForAuto("UtilityBaseCore", "owner");

        /// <summary>
        /// Helpers which never fail, not even in case of initialization issues of itself.
        /// </summary>
        protected static ExecutionOptions executionOptions => ProducerExecutionOptions.GetExecutionOptionsWithoutWaiting(owner);

        /// <summary>
        /// The execution options of the Producer for work under the given state, as the helpers here take them.
        /// </summary>
        public static ExecutionOptions GetDefaultExecutionOptions(GlobalState owner) => ProducerExecutionOptions.GetExecutionOptionsWithoutWaiting(owner);

        /// <summary>
        /// Dictionary with variables in the underlying method 'SystemVariable' which may not be changed within this instance of the UtilityBase.
        /// This prevents unpredictable behavior, especially in interactive applications as Excel.
        /// </summary>
        protected Dictionary<string, object> systemVariableCacheDictionary;

        private static bool helpersRegistered;

        private static readonly object helpersRegistrationLock = new();

        private static UtilityBaseCore current;

        private static bool currentInitialized;
        private static object masterApplication;

        private bool firstRunOnVersionChange;

        private bool isInitialized;

        private ProcessedSettingsFileEventHandler processedSettingsFileEventHandler;

        private string applicationSettingsFolder;

        private string applicationSettingsFileName;

        private FenladexLicensesVEntity license;

        private string licenseFileName;

        private const int DefaultCapacity = 16;

        private static readonly object settingsLock = new();

        private const bool DefaultEnableCentralLogging = true;

        /// <summary>
        /// Null means not yet set; DefaultEnableCentralLogging applies until a value is assigned.
        /// </summary>
        private System.Nullable<bool> enableCentralLogging;

        private const bool DefaultEnableMetrics = true;

        /// <summary>
        /// Null means not yet set; DefaultEnableMetrics applies until a value is assigned.
        /// </summary>
        private System.Nullable<bool> enableMetrics;

        private const bool DefaultEnableUpdateCheck = true;

        /// <summary>
        /// Null means not yet set; DefaultEnableUpdateCheck applies until a value is assigned.
        /// </summary>
        private System.Nullable<bool> enableUpdateCheck;

        private const bool DefaultAvoidMultipleOpenSettingsScreens = false;

        /// <summary>
        /// Null means not yet set; DefaultAvoidMultipleOpenSettingsScreens applies until a value is
        /// assigned.
        /// </summary>
        private System.Nullable<bool> avoidMultipleOpenSettingsScreens;

        private string templatesConfigurationFolder;

        private Dictionary<string, FenladexMyFunctionsREntity> myFunctions;

        private bool myFunctionsLoaded;

        /// <summary>
        /// Array holding only a colon, used for splitting.
        /// </summary>
        protected static readonly char[] colonCharArray = new char[] { ':' };

        private const string VariableStartMarker = "${";

        private const string VariableEndMarker = "}";

        /// <summary>
        /// Matches ${name} and ${name:-default}. For example, "${HOME:-/tmp}" gives name "HOME" and
        /// defaultvalue "/tmp", and "${HOME}" gives only name "HOME". Neither part may contain "}".
        /// </summary>
        private const string VariablePattern = "\\${(?<name>[^}]*?)(|:-(?<defaultvalue>[^}]*))}";

        /// <summary>
        /// The regex is compiled once and shared by all instances. CultureInvariant keeps matching
        /// the same regardless of the current culture.
        /// </summary>
        private static readonly Regex variableRegex = new Regex(VariablePattern, RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private Dictionary<string, AddInCache> addInCaches;

        private static readonly object addInCacheLock = new();

        private SerializableAddInList addInList;

        /// <summary>
        /// Runs once per AppDomain before first use of the type. A registration failure is only
        /// traced, so the type still loads; the helpers stay unregistered and a later call to
        /// RegisterHelpers can try again.
        /// </summary>
        static UtilityBaseCore()
        {
            // A boot state is used here because the static owner field may not be assigned yet
            // while the static constructor runs.
            GlobalState bootOwner = GlobalState.FromBootState();
            ExecutionOptions bootExecutionOptions = ProducerExecutionOptions.GetExecutionOptionsWithoutWaiting(bootOwner);

            try {
                RegisterHelpers(bootOwner, bootExecutionOptions);
            } catch (Exception ex) {
                DraritixTrace.WriteLine(bootOwner, bootExecutionOptions,
                    $"Registration of the helpers on first use of the utility failed with: {ex}. Continue; the next registration raises it again.",
                    "itgenube451", LoggingLevel.Debug, null, null, null, null, LoggingTags.ExceptionHandlingTags);
            }
        }

        /// <summary>
        /// Registers the helpers once.
        /// </summary>
        public static void RegisterHelpers(GlobalState owner,
                                           ExecutionOptions executionOptions)
        {
            // The flag is read and set under the lock, so concurrent callers cannot register the
            // same helper types twice.
            lock (helpersRegistrationLock) {
                // The flag is set only after every registration succeeds. If one throws, the next
                // call repeats all of them, including any that already succeeded.
                if (helpersRegistered) {
                    return;
                }

                string scope = "Producer";

                DependencyInjectionContainer.RegisterType<IEnvironmentHelper, Draritix.Data.Core.EnvironmentHelper>(owner, executionOptions, scope);
                // Registers the helpers from the data layer that are not tied to the "Producer"
                // scope used by the other registrations.
                Draritix.Data.Core.DependencyInjection.Helpers.Register(owner, executionOptions);

                DependencyInjectionContainer.RegisterType<IStateHelper, Draritix.Basics.SharedStateHelper>(
                    owner, executionOptions, scope);

                DependencyInjectionContainer.RegisterType<IScriptingHelper, DesktopScriptingHelper>(owner, executionOptions, scope);

                // Passes a factory so the translations helper is built with the owner and
                // execution options given to this call.
                DependencyInjectionContainer.RegisterType<ITranslationsHelper, SharedTranslationsHelper>(
                    owner, executionOptions, scope,
                    () => new SharedTranslationsHelper(owner, executionOptions));

                helpersRegistered = true;
            }
        }

        /// <summary>
        /// Indicates whether the Current instance was initialized.
        /// Normally it is initialized via SetCurrent only, but in case of tests it can be set to true manually as well.
        /// </summary>
        public static bool CurrentInitialized {
            // Read without a lock; the setter is public as well, so tests can mark the instance as
            // initialized.
            get {
                // ReSharper disable once InconsistentlySynchronizedField
                return currentInitialized;
            }
            set {
                currentInitialized = value;
            }
        }

        /// <summary>
        /// Gets the current instance of UtilityBaseCore.
        /// </summary>
        public static UtilityBaseCore Current {
            get {
                return current;
            }
        }

        /// <summary>
        /// Sets the current instance of UtilityBaseCore.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="value"></param>
        public static void SetCurrent(GlobalState owner,
                                      ExecutionOptions executionOptions,
                                      UtilityBaseCore value) {
            // Only fills in options when the caller passed null.
            executionOptions ??= ProducerExecutionOptions.GetExecutionOptions(owner, executionOptions);

            current = value;

            // The field has already been assigned at this point, so a null value leaves Current
            // unset and then throws.
            if (value == null) {
                throw new DraritixSystemException(
                          owner,
                          executionOptions,
                          "itgenube006",
                          "You must provide a non-null value for the current UtilityBaseCore.");
            }

            // Validates the build of the application assembly before Initialize runs. Initialize
            // must not run on an instance from an assembly that fails this check.
            if (current != null &&
                Current.GetType() != null) {
                DraritixTrace.WriteLine(owner, executionOptions, "Validate assembly build status.", "itgenube198");

                BuildValidator.ValidateAssemblyBuildStatus(
                    owner, executionOptions,
                    AssemblyInfo.GetApplicationAssembly(owner, executionOptions));
            }

            // CurrentInitialized becomes true only after Initialize returns. If Initialize throws,
            // the flag keeps its previous value while Current already points to the new instance.
            Current.Initialize(owner, executionOptions);
            CurrentInitialized = true;
        }

        /// <summary>
        /// Gets the current instance of UtilityBaseCore.
        /// </summary>
        public static UtilityBaseCore GetCurrent(GlobalState owner,
                                                 ExecutionOptions executionOptions) {
            return current;
        }

        /// <summary>
        /// Sets the master application field.
        ///
        /// This application is the main application hosting this utility.
        ///
        /// Only single thread security required.
        /// </summary>
        public static void SetMasterApplication(GlobalState owner,
                                                ExecutionOptions executionOptions,
                                                object application) {
            if (application == null) {
                DraritixTrace.WriteLine(owner, executionOptions, "Unset master application.", "itgenube199");
            } else {
                DraritixTrace.WriteLine(owner, executionOptions, "Set master application.", "itgenube200");
            }

            // A null value clears the host application; both cases are traced with different
            // message codes.
            masterApplication = application;
        }

        /// <summary>
        /// Gets a value indicating whether is indicated if this is the first run of the current version, e.g. to support an application upgrade tutorial.
        /// </summary>
        public bool FirstRunOnVersionChange {
            get {
                return firstRunOnVersionChange;
            }
            protected set {
                firstRunOnVersionChange = value;
            }
        }

        private readonly object settingsStateLock = new();

        /// <summary>
        /// Starts with room for 100 names to limit resizing.
        /// </summary>
        private Dictionary<string, int> nameCounts = new Dictionary<string, int>(100);

        private readonly object resolvedValuesLock = new();

        private Dictionary<string, string> resolvedValues = new();

        private string bjy;
        private string bjz;
        private string bkb;
        private readonly object bkc = new();
        private readonly object bke = new();
        private bool? bkf;
        private bool? bkg;
        private bool? bkh;
        private bool? bki;
        private string bkk;
        private readonly object earlyCompatibilityLock = new();
        private bool earlyCompatibilityChecked;
        // Whether failed and successful reads of settings files are reported; nothing sets them, so neither is.
        private bool reportFailedSettingsFileReads;
        private bool reportSuccessfulSettingsFileReads;
        #endregion

        /// <summary>
        /// Gets the full name of the user.
        /// </summary>
        public abstract string UserFullName { get; }

        /// <summary>
        /// Gets the email address of the user.
        /// </summary>
        public abstract string UserEmailAddress { get; }

        /// <summary>
        /// Gets the phone number of the user.
        /// </summary>
        public abstract string UserPhoneNumber { get; }

        /// <summary>
        /// Gets the LDAP user name of the user.
        /// </summary>
        public abstract string UserLdapUserName { get; }

        /// <summary>
        /// Gets the current application object.
        /// </summary>
        /// <returns>Selected application object.</returns>
        public static object GetMasterApplication() {
            return masterApplication;
        }
        protected UtilityBaseCore(GlobalState globalState, ExecutionOptions executionOptions,
                                  Assembly applicationAssembly,
                                  IUserInteraction userInteraction) {

            // The host application comes from the user interaction. It is passed on to the
            // searchable window initialization below and is not stored in the static
            // masterApplication field.
            object masterApplication = userInteraction?.GetMasterApplication();

            if (masterApplication == null) {
                DraritixTrace.WriteLine(globalState, executionOptions, "Can not determine root window.", "itgenube237");
            }

            // Start-up steps do not stop at the first failure. Each step's exception is collected
            // so the user sees every problem in one report.
            List<Exception> initializationExceptions = new List<Exception>();

            #region Assembly initialization
            try {
                DraritixTrace.WriteLine(
                    globalState, executionOptions, "Initialize application assembly.", "itgenube238");

                // This runs first, so later steps and error reporting can read the application
                // assembly.
                AssemblyInfo.SetApplicationAssembly(globalState, executionOptions, applicationAssembly);
            } catch (Exception ex) {
                initializationExceptions.Add(ex);
            }
            #endregion

            #region UI - userinteraction
            try {
                // Throws inside its own try only so that a missing user interaction is recorded
                // with the other start-up errors. Construction continues after it.
                if (userInteraction == null) {
                    throw new DraritixSystemException(
                              globalState,
                              executionOptions,
                              "itgenube101",
                              "User interaction is not specified.",
                              $"Specify it in your utility.");
                }
            } catch (Exception ex) {
                initializationExceptions.Add(ex);
            }

            try {
                GenericUIHelper.UserInteraction = userInteraction;
            } catch (Exception ex) {
                initializationExceptions.Add(ex);
            }
            #endregion

            #region initialize searchable window
            try {
                // If userInteraction was null, this call fails and its exception is collected with
                // the other start-up errors.
                GenericUIHelper.UserInteraction.Initialize(globalState, executionOptions, masterApplication, globalState);
            } catch (Exception ex) {
                initializationExceptions.Add(ex);
            }
            #endregion

            #region dictionary
            try {
                systemVariableCacheDictionary = new Dictionary<string, object>();
            } catch (Exception ex) {
                initializationExceptions.Add(ex);
            }
            #endregion

            #region Error handling and logging

            // One error is reported as it is. Two or more are wrapped in a single
            // AggregateException under a translated heading, so one report lists them all.
            if (initializationExceptions.Count == 1) {
                HandleUnexpectedExceptionStatic(globalState, executionOptions, null, initializationExceptions[index: 0], userInteraction, false,
                                                null, true, default, LoggingLevel.Failure, null);
            } else if (initializationExceptions.Count > 0) {
                // Translations are used only if the helper has already been resolved, so reporting
                // a start-up error never triggers resolving it. Without it, the English default
                // text is shown.
                ITranslationsHelper translations = Helpers.TranslationsIsResolved
                    ? Helpers.Translations
                    : null;

                // Falls back to "Several errors occurred during start up." when no translation is
                // available.
                string initializationError = DataUtility.GetTranslationWithDefault(
                    owner, executionOptions, translations,
                    "fenladex_errors_during_start_up", "Several errors occurred during start up.");

                HandleUnexpectedExceptionStatic(globalState, executionOptions, null,
                                                new AggregateException(initializationError, initializationExceptions), userInteraction, false,
                                                null, true, default, LoggingLevel.Failure, null);
            }

            // Connects the data context's error handling to central logging, to the user-facing
            // error display, and to metrics that never fail. This runs after the start-up errors
            // are reported, so those reports do not go through these handlers. An exception here
            // is added to the list after that list has been read.
            try {
                ((Draritix.Data.DataContextBase)DataContext.Current).Error.Initialize(globalState, executionOptions,
                    WriteMessageToCentralLogging,
                    GenericUIHelper.UserInteraction.PresentErrorToUser,
                    SetUserbaseMetricsNoFail,
                    null,
                    null);
                DraritixTrace.WriteLine(
                    globalState, executionOptions, "Initialized logging and error handling.", "itgenube239");
            } catch (Exception ex) {
                initializationExceptions.Add(ex);
            }

            #endregion
            DraritixTrace.WriteLine(
                globalState, executionOptions, "Finished constructor of UtilityBaseCore.", "itgenube240");
        }

        /// <summary>
        /// Performs destructor activities.
        /// </summary>
        ~UtilityBaseCore() {
            // Settings are saved only while a current instance exists. The finalizer runs on the
            // finalizer thread, so it builds its own owner and execution options.
            if (current != null) {
                GlobalState owner = GlobalState.ForAuto("UtilityBaseCore", "Finalize");
                ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);

                SaveApplicationSettings(owner, executionOptions, true);
            }
        }

        #region Application settings
        private bool applicationSettingsEnabled = true;
        #endregion

        /// <summary>
        /// Gets a value indicating whether the database settings are replaced by some memorized value, e.g. for AddIn tests.
        /// </summary>
        public static bool ReplaceDatabaseSettingsByMemorizedValues => false;

        /// <summary>
        /// Gets the operating system name.
        /// </summary>
        public abstract string GetOsName(GlobalState owner,
                                         ExecutionOptions executionOptions);

        /// <summary>
        /// Opens an url in the best manner using the GUI.
        /// </summary>
        /// <param name="url">Url to open.</param>
        public abstract void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url);

        /// <summary>
        /// Saves the debug view on the given path.
        /// </summary>
        /// <param name="targetPath">Path to save to.</param>
        public abstract void SaveDebugViewOnPath(GlobalState owner, ExecutionOptions executionOptions, string targetPath);
    }
}
