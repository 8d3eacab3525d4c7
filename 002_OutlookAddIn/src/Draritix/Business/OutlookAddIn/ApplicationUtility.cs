/*
 * Supplies the add-in's single utility object and adapts the shared utility behaviour to Outlook.
 * GetCurrent creates an instance on first use and registers it with UtilityBase for the given
 * owner and options. Initialization hands the add-in's Office version info to
 * OfficeGlobals.Outlook, and OfficeVersion parses that same info. The dependency and compatibility
 * checks report any exception through ApplicationErrorHelper and return false instead of throwing.
 * UserFullName reads from CacheManager, so it stays null until CacheManager has loaded a current
 * user.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Office;
using Draritix.Data.Windows.Providers.Office;
using Draritix.Business.Windows.Forms;

namespace Draritix.Business.OutlookAddIn
{
    public class ApplicationUtility : Utility
    {
        /// <summary>
        /// Serializes creation in GetCurrent, so that two threads that both miss the registered
        /// instance still create only one.
        /// </summary>
        private static readonly object SyncRoot = new object();
        
        private static GlobalState ownerCurrent = GlobalState.ForAuto("ApplicationUtility", "ownerCurrent");
        /// <summary>
        /// Current always passes these null options and the ownerCurrent state to GetCurrent.
        /// </summary>
        private static ExecutionOptions executionOptionsCurrent=null;

        private Dictionary<string, Assembly> d_dictionaryTemporaryAssemblies;

        /// <summary>
        /// The constructor is private, so GetCurrent is the only way an instance is created. It
        /// passes in the executing assembly and a new UserInteraction that is bound to the same
        /// owner and options.
        /// </summary>
        private ApplicationUtility(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions, Assembly.GetExecutingAssembly(), new UserInteraction(owner, executionOptions, null))
        {
            d_dictionaryTemporaryAssemblies = new Dictionary<string, Assembly>();
        }

        public static ApplicationUtility Current
        {
            get { return GetCurrent(ownerCurrent, executionOptionsCurrent); }
        }

        public static ApplicationUtility GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // This first lookup runs without taking the lock, so the common case of an already
                // registered instance skips locking entirely.
                UtilityBaseCore utility = UtilityBase.GetCurrent(owner, executionOptions);
                if (!(utility is ApplicationUtility))
                {
                    lock (SyncRoot)
                    {
                        // The lookup is repeated inside the lock because another thread may have
                        // registered an instance between the first check and acquiring the lock.
                        utility = UtilityBase.GetCurrent(owner, executionOptions);
                        if (!(utility is ApplicationUtility))
                        {
                            utility = new ApplicationUtility(owner, executionOptions);
                            SetCurrent(owner, executionOptions, (UtilityBaseCore)utility);
                            // Setting CurrentInitialized is what switches
                            // CacheManager.ApplicationShortName away from its fixed fallback text.
                            CurrentInitialized = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                 // Any failure during lookup or creation, including one thrown by the constructor
                 // or by SetCurrent, is rethrown as a system exception with code busuty051, and
                 // the original error is kept as the inner exception.
                 throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "busuty051",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_msg"),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_hint"),
                    null,
                    null,
                    ex);
            }

            // The registry is read once more after the lock. If it still does not hold an
            // ApplicationUtility, for example because SetCurrent did not store it, the method
            // throws with code busuty052 instead of returning null.
            ApplicationUtility result = UtilityBase.GetCurrent(owner, executionOptions) as ApplicationUtility;
            if (result == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "busuty052",
                    "Utility could not be instantiated.");
            }

            return result;
        }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public override string UserFullName
        {
            get
            {
                // The value is null until CacheManager.SetCurrentUser has loaded a user; usr_name
                // is one of the two columns that method requests.
                if (CacheManager.Current.CurrentUser != null)
                {
                    return CacheManager.Current.CurrentUser.usr_name;
                }

                return null;
            }
        }

        protected override void Initialize(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Each step has its own try block, so a failure is passed to the error helper with its
            // own final flag: true for base initialization and false for the Outlook step.
            try
            {
                base.Initialize(
                    owner,
                    executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex,
                    false,
                    null,
                    true);
            }

            try
            {
                // Relies on AddInHost.AddInInstance already being assigned, because its
                // VersionInfo is read here.
                OfficeGlobals.Outlook.SetApplication(
                    owner,
                    executionOptions,
                    AddInHost.AddInInstance.VersionInfo);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex,
                    false,
                    null,
                    false);
            }
        }

        /// <summary>
        /// Lazily parsed cache for OfficeVersion. It stays null while the add-in instance or its
        /// VersionInfo is missing.
        /// </summary>
        private Version _officeVersion;

        /// <summary>
        /// Gets the Office version which is installed on the client.
        /// </summary>
        /// <returns></returns>
        public override Version OfficeVersion
        {
            get
            {
                // A null cache is parsed again on every read, so reads made before the add-in
                // instance exists do not fix the result at null.
                if (_officeVersion == null && AddInHost.AddInInstance != null
                    && AddInHost.AddInInstance.VersionInfo != null)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(AddInHost.AddInInstance.VersionInfo.Version))
                        {
                            // An empty or missing version string is cached as 0.0, so it is never
                            // parsed again. A string such as "16.0.4266" becomes Version
                            // 16.0.4266.
                            _officeVersion = new Version();
                        }
                        else
                        {
                            _officeVersion = new Version(AddInHost.AddInInstance.VersionInfo.Version);
                        }
                    }
                    catch (COMException ex)
                    {
                        // Only this single COM error code is absorbed: it caches 0.0 so later
                        // reads do not touch the COM object again.
                        if (ex.ErrorCode == unchecked((int) 0x80010108))
                        {
                            // Object is disconnected from its clients.
                            _officeVersion = new Version();
                        }
                        else
                        {
                            // Any other COM error propagates and leaves the cache null, so the
                            // next read tries again. Only COMException is caught at all, so a
                            // parse failure from the Version constructor is not handled here.
                            throw;
                        }
                    }
                }

                return _officeVersion;
            }
        }

        protected override void RegisterProviders(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // The base registration runs outside the try block, so its exceptions reach the caller
            // directly.
            base.RegisterProviders(
                owner,
                executionOptions,
                sqlExecutionStep);

            try
            {
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex,
                    false,
                    null,
                    true);
            }
        }
        

        /// <summary>
        /// Checks the dependencies of the Office add-in and correct them.
        /// </summary>
        public override bool CheckOfficeDepencies(
            GlobalState owner,
            ExecutionOptions executionOptions,
            bool force)
        {
            try
            {
                // The VSTO check runs first, then the Office version check with this utility, and
                // the base checks run last. The first exception stops the sequence.
                OfficeUtility.CheckVstoVersion(
                    owner,
                    executionOptions);

                OfficeUtility.CheckOfficeVersion(
                    owner,
                    executionOptions,
                    this);

                return base.CheckOfficeDepencies(
                    owner,
                    executionOptions,
                    force);
            }
            catch (Exception ex)
            {
                // Any exception from the three checks is reported, and the method then returns
                // false instead of rethrowing.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex,
                    false,
                    null,
                    true);

                return false;
            }
        }

        /// <summary>
        /// Checks the compatibility of the Office add-in.
        /// </summary>
        public override bool CheckCompatibility(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            try
            {
                // The timestamp is saved at most once per day. The first run finds
                // DateTime.MinValue and always saves it. A stamp from 30 hours ago is older than
                // now minus one day, so it is replaced; a stamp from 2 hours ago is left as it is.
                // The check reads Current, the registered instance, rather than this.
                if (Current.LastRunCompatibilityCheckUtc
                    < DateTime.UtcNow.AddDays(-1))
                {
                    Current.LastRunCompatibilityCheckUtc = DateTime.UtcNow;
                    Current.SaveApplicationSettings(
                        owner,
                        executionOptions,
                        true);
                }

                // Global compatibility checks.
                //
                ApplicationHelper.CheckCompatibilityPhysicalMemory(
                    owner,
                    executionOptions,
                    4u,
                    10u);

                // The result is the base checks' result, reached only if the memory check did not
                // throw.
                return base.CheckCompatibility(
                    owner,
                    executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex,
                    false,
                    null,
                    true);

                // Any exception, from the settings save or from any of the checks, makes the
                // compatibility check report false.
                return false;
            }
        }

        public override void ExecuteAfterInstallOrUpgradeActionsVsto(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        public DateTime LastRunCompatibilityCheckUtc
        {
            get
            {
                // A setting that was never stored comes back as null and is read as
                // DateTime.MinValue, so the first daily check always runs.
                DateTime? result = ProductUserSettings.GetCurrent(owner, executionOptions).GetValueFor<DateTime?>(owner, executionOptions, "LastRunCompatibilityCheckUtc");
                return result ?? DateTime.MinValue;
            }
            set
            {
                // The value is written with a fresh GlobalState and null execution options rather
                // than the instance's own owner and options.
                ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(
                    GlobalState.ForAuto(null, "LastRunCompatibilityCheckUtc"),
                    null,
                    "LastRunCompatibilityCheckUtc",
                    value);
            }
        }

        public override string VstoApplicationName
        {
            get { return "Outlook"; }
        }

        public override string GetHelpFileLocationProducer()
        {
            string file;
            // Only "nl" selects the Dutch help file. Any other language, including null, falls
            // through to the English file.
            switch (UserSettings.LastLanguage)
            {
                case "nl":
                    file = "draritix-business-nl.chm";
                    break;
                case "en":
                default:
                    file = "draritix-business-en.chm";
                    break;
            }

            // SearchAdditionalFile resolves the bare file name to the location where it is found.
            return SearchAdditionalFile(owner, executionOptions, file);
        }

        // The members that 062's UtilityBase and 006's UtilityBaseCore leave to each host program, as the add-in gives them:
        // the operating system's name, the opening of a URL, the licence dialog, and the Query Tool that its ribbon opens;
        // the Studio, the Data Loader, online assistance and the debug view are other programs' and are not available.

        public override string GetOsName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns the full .NET description of the OS version, for example "Microsoft Windows
            // NT 10.0..." followed by the build numbers.
            return Environment.OSVersion.VersionString;
        }

        public override void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
        {
            WindowsUIHelper.OpenUrl(owner, executionOptions, url);
        }

        public override void ShowLicenseForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Opens the same license dialog as ShowServerLicenseForm; neither form takes its own
            // arguments.
            GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);
        }

        public override void ShowServerLicenseForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);
        }

        /// <summary>
        /// Opens the Query Tool's form on the connection, as the ribbon's button does.
        /// </summary>
        public override void OpenQueryTool(GlobalState owner, ExecutionOptions executionOptions, bool newWindow = false)
        {
            // Nothing opens when CheckConnection returns false. The form is shown modeless, so the
            // method returns while the form is still open.
            if (CheckConnection(owner, executionOptions))
            {
                var form = new QueryToolForm();
                form.SetDataSource();
                form.Show();
            }
        }

        public override void OpenStudio(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Callers get a system exception rather than a silent no-op. The Studio, the Data
            // Loader and online assistance all share code itgenutz195, while the debug view below
            // uses itgenutz197.
            throw new DraritixSystemException(owner, executionOptions, "itgenutz195", "Not available.");
        }

        public override void OpenDataLoader(GlobalState owner, ExecutionOptions executionOptions)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenutz195", "Not available.");
        }

        public override void RequestOnlineAssistance(GlobalState owner, ExecutionOptions executionOptions, string subject = null, string message = null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenutz195", "Not available.");
        }

        public override void SaveDebugViewOnPath(GlobalState owner, ExecutionOptions executionOptions, string targetPath)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenutz197", "Not available.");
        }
    }
}
