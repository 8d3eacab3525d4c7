/*
 * Serves as the Business application's Windows Forms utility on top of UtilityBase: it runs the
 * log-on sequence, picks logos, limits which data providers a database may use, opens functions as
 * list forms, writes export files and searches the explorer's views. Startup attaches a handler to
 * the connection manager's DelayedLogOn event, then checks the connection and loads add-ins. The
 * handler checks the provider, resets the session, logs on, loads the current user and checks
 * compatibility, and announces each step as a status event. OpenFunction finds the control for a
 * function code in a cache that ScanSafe fills by reflecting over loaded assemblies, and
 * OnInvalidateSession clears that cache so the next open scans again. The provider name list is
 * shared by the log-on check and IsDatabaseUseAllowed, and Find returns results only after
 * ExplorerNodes has been set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Draritix.Business.Data;
using Draritix.Business.Data.Provider;
using Draritix.Business.Windows.Forms.Properties;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    /// Abstract base for the Business utility. Current casts UtilityBase.Current to this type, so
    /// the instance registered with the base must be a subclass of this class, or every read of
    /// Current throws.
    /// </summary>
    public abstract class Utility : Draritix.Producer.Windows.Forms.UtilityBase
    {
        /// <summary>
        /// Cache mapping the function codes to controls.
        /// </summary>
        private Dictionary<string, Type> _cachedFunctionToControlMapping;

        /// <summary>
        /// Lookup of functions to module names to speed-up up right click action.
        /// </summary>
        protected Dictionary<string, string> FunctionUrlCache
        {
            // Creates the dictionary on first read, so callers never get null. If the private
            // setter stores null, the next read starts a new, empty dictionary.
            get
            {
                if (_cachedFunctionUrlMapping == null)
                {
                    _cachedFunctionUrlMapping = new Dictionary<string, string>();
                }

                return _cachedFunctionUrlMapping;
            }

            // Private, so only this class can replace the whole cache. Callers can still add or
            // remove entries through the getter.
            private set
            {
                _cachedFunctionUrlMapping = value;
            }
        }

        /// <summary>
        /// Lookup of functions to module names to speed-up up right click action.
        /// </summary>
        private Dictionary<string, string> _cachedFunctionUrlMapping;

        /// <summary>
        /// Provider types supported by this application.
        /// </summary>
        readonly string[] _attachedProviders = {
            "WebService"
           ,"ExactOnlineForDraritixBusiness"
           ,"Xaf32ForDraritixBusiness"
           ,"DummyForDraritixBusiness"
           ,"VismaNetForDraritixBusiness"
           ,"DraritixVisionForDraritixBusiness"
        };

        /// <summary>
        /// Passes every argument to UtilityBase unchanged. This class keeps no state of its own
        /// that the constructor has to set.
        /// </summary>
        protected Utility(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Assembly applicationAssembly,
            IUserInteraction userInteraction)
            : base(owner, executionOptions, applicationAssembly, userInteraction)
        {
        }

        /// <summary>
        /// Adds nothing to the base initialization. Subclasses that override it should still reach
        /// base.Initialize through this call chain.
        /// </summary>
        protected override void Initialize(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            base.Initialize(owner, executionOptions);
        }

        /// <summary>
        /// Current instance of this object.
        /// </summary>
        public static Utility Current
        {
            // The property takes no parameters, so on failure it builds busuty048 with the static
            // owner and options of UtilityBaseCore. It throws both when no utility exists and when
            // the current one is a UtilityBase of another kind.
            get
            {
                Utility current = Draritix.Producer.Windows.Forms.UtilityBase.Current as Utility;

                if (current == null)
                {
                    throw new DraritixSystemException(
                        UtilityBaseCore.owner,
                        UtilityBaseCore.executionOptions,
                        "busuty048",
                        "Utility could not be instantiated.");
                }

                return current;
            }
        }

        /// <summary>
        /// Starts the application.
        /// </summary>
        public void Startup(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The handler is attached before the connection check, so it is in place for any
            // delayed log-on that the connection manager raises afterwards. Any exception from the
            // setup steps is passed to HandleUnexpectedException, so Startup itself does not
            // throw. An exception from the handler reaches this catch only if the event is raised
            // while this try is running. Calling Startup twice attaches the handler twice.
            try
            {
                // On each delayed log-on the steps run in a fixed order: provider check, session
                // reset, log-on, user setup, compatibility check, system info step. Each step
                // after the provider check is announced first with a StatusReport event. An
                // exception in any step ends the handler, and the steps after it do not run.
                DataContext.Current.ConnectionManager.DelayedLogOn += delegate(object sender, DelayedLogOnEventArgs eventArgs)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Initializing event handler for log on.", "busuty040");

                    CredentialsContainer credentials =
                        eventArgs.CredentialsContainer;
                    // Only the first entry of the credentials container is read. A null container,
                    // or a first entry whose Value is null, gives null for both the user code and
                    // the password.
                    string userCode = credentials?.FirstOrDefault().Value?.UserLogOnCode;
                    string password = credentials?.FirstOrDefault().Value?.Password;

                    // WebService is removed from the six attached provider names, so a log-on
                    // accepts five names while IsDatabaseUseAllowed accepts all six. For example,
                    // an ultimate provider of "WebService" fails here with busuty002, even though
                    // a database whose containers use WebService passes IsDatabaseUseAllowed.
                    string[] allowedProviderTypes = _attachedProviders
                        .Where(providerType => providerType != "WebService")
                        .ToArray();

                    // The check runs on the ultimate provider the connection manager reports, not
                    // on the provider of each data container.
                    string ultimateProvider = DataContext.Current.ConnectionManager.GetUltimateConnectionProviderName(owner, executionOptions);

                    // Contains on a string array uses ordinal, case-sensitive equality, so a name
                    // that differs only in case is rejected.
                    if (!allowedProviderTypes.Contains(ultimateProvider))
                    {
                        ValidationException exception = new ValidationException(
                            owner,
                            executionOptions,
                            "busuty002",
                            $"You are using the provider '{ultimateProvider}'. This application only runs on the following supported providers: " + string.Join(", ", allowedProviderTypes) + ".",
                            "Please choose one of the supported providers to proceed.");

                        // The provider name and the user code travel with the exception in its
                        // Data, under these two keys. Whoever handles the exception can show or
                        // log them without parsing the message.
                        exception.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-business-ultimateprovider",
                            ultimateProvider);

                        exception.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-business-user-logon-code",
                            userCode);

                        // Throwing here stops the handler before InvalidateSession, so nothing of
                        // the current session is reset and no log-on is attempted.
                        throw exception;
                    }

                    // Resets session state before the new log-on. OnInvalidateSession in this
                    // class is the hook where the function-to-control cache is dropped, so
                    // controls are looked up again under the new user.
                    InvalidateSession(
                        owner,
                        executionOptions);

                    // Read once here. It is used both in the "name (version)" label and as the
                    // separate application name in the log-on call.
                    string applicationName = Draritix.Producer.ApplicationHelper.ApplicationName;

                    // The translated action name is what a status listener shows for the step that
                    // follows. The busuty006 to busuty011 codes follow the order of the steps.
                    DataContext.Current.ConnectionManager.FireEvent(owner,
                                                                    executionOptions,
                                                                    "busuty006",
                                                                    EventType.StatusReport,
                                                                    new EventContext()
                                                                    {
                                                                        ActionName   = DataContext
                                                                                       .Current
                                                                                       .Translations.fenladex_connect_dot,
                                                                        NaturalKey   = null,
                                                                        ProviderName = null
                                                                    },
                                                                    null);


                    // The local value from DraretroUtility is passed on to IuidUtility together
                    // with the connection manager. No execution step is given for that call.
                    string iidLocal =
                        DraretroUtility.GetDraretro(
                            owner,
                            executionOptions);

                    string iuid =
                        IuidUtility.GetIuid(
                            owner,
                            executionOptions,
                            null /* executionStep */,
                            DataContext.Current.ConnectionManager,
                            iidLocal);

                    // The log-on carries the "name (version)" label, the user code and password
                    // taken from the event, and the device's IPv6 address. It also carries the
                    // full host name, the session id, the auto log-on setting, the application
                    // name and version, and the Windows user name. An exception here propagates
                    // out of the handler.
                    DataContext.Current.ActionProcedures.RestrictedAccessLogOn(
                        owner,
                        executionOptions,
                        $"{applicationName} ({Draritix.Producer.ApplicationHelper.CurrentVersionLabel(owner, executionOptions)})",
                        "Log On",
                        userCode,
                        password,
                        "Log On",
                        BaseSystemHelper.GetIpV6AddressDeviceInternal(
                            owner,
                            executionOptions, 
                            DataContext.Current.ConnectionManager),
                        ApplicationHelper.FullHostName,
                        "N/A",
                        DataContext.Current.ConnectionManager.SessionId,
                        UserSettings.AutoLogOn,
                        null,
                        applicationName,
                        Draritix.Producer.ApplicationHelper.CurrentVersionLabel(owner, executionOptions),
                        Environment.UserName);

                    DataContext.Current.ConnectionManager.FireEvent(owner,
                                                                    executionOptions,
                                                                    "busuty007",
                                                                    EventType.StatusReport,
                                                                    new EventContext()
                                                                    {
                                                                        ActionName   = DataContext
                                                                                       .Current
                                                                                       .Translations.fenladex_check_license_dot,
                                                                        NaturalKey   = null,
                                                                        ProviderName = null
                                                                    },
                                                                    null);

                    // Marks the start time so that the trace at busuty021 can report how many
                    // milliseconds SetCurrentUser took, formatted with N0.
                    DateTime now = DateTime.UtcNow;

                    DataContext.Current.ConnectionManager.FireEvent(owner,
                                                                    executionOptions,
                                                                    "busuty008",
                                                                    EventType.StatusReport,
                                                                    new EventContext()
                                                                    {
                                                                        ActionName   = DataContext
                                                                                       .Current
                                                                                       .Translations.fenladex_configure_user_dot,
                                                                        NaturalKey   = null,
                                                                        ProviderName = null
                                                                    },
                                                                    null);
                    // UserFullName, UserPhoneNumber, UserEmailAddress and UserLdapUserName read
                    // CacheManager.Current.CurrentUser. They return null while it is null.
                    CacheManager.Current.SetCurrentUser(
                        owner,
                        executionOptions);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Action 'Configure user' took {(DateTime.UtcNow - now).TotalMilliseconds:N0} ms.", "busuty021");

                    DataContext.Current.ConnectionManager.FireEvent(owner,
                                                                    executionOptions,
                                                                    "busuty009",
                                                                    EventType.StatusReport,
                                                                    new EventContext()
                                                                    {
                                                                        ActionName   = DataContext
                                                                                       .Current
                                                                                       .Translations.fenladex_determine_audit_use_dot,
                                                                        NaturalKey   = null,
                                                                        ProviderName = null
                                                                    },
                                                                    null);

                    DataContext.Current.ConnectionManager.FireEvent(owner,
                                                                    executionOptions,
                                                                    "busuty010",
                                                                    EventType.StatusReport,
                                                                    new EventContext()
                                                                    {
                                                                        ActionName   = DataContext
                                                                                       .Current
                                                                                       .Translations.fenladex_check_compatibility,
                                                                        NaturalKey   = null,
                                                                        ProviderName = null
                                                                    },
                                                                    null);

                    // A failed compatibility check ends the handler quietly. No exception is
                    // thrown, the log-on already made stays in place, and the system info event is
                    // not fired.
                    if (!CheckCompatibility(owner, executionOptions))
                    {
                        return;
                    }

                    // Fired only after the compatibility check passes. It is the last step the
                    // handler announces.
                    DataContext.Current.ConnectionManager.FireEvent(owner,
                                                                    executionOptions,
                                                                    "busuty011",
                                                                    EventType.StatusReport,
                                                                    new EventContext()
                                                                    {
                                                                        ActionName   = DataContext
                                                                                       .Current
                                                                                       .Translations.fenladex_refresh_system_info_dot,
                                                                        NaturalKey   = null,
                                                                        ProviderName = null
                                                                    },
                                                                    null);
                };

                // When a connection exists, the Draritix Business provider must be active,
                // otherwise startup fails with busuty047. Without a connection, startup only
                // traces and continues to load add-ins.
                if (CheckConnection(owner, executionOptions, false, false))
                {
                    // When the connection exists but no DraritixBusinessDataProvider is active,
                    // busuty047 is thrown. The catch at the end of Startup reports it, and the
                    // add-in loading below is skipped.
                    if (DataContext.Current.ConnectionManager.GetActiveDataProviderByType<DraritixBusinessDataProvider>(owner, executionOptions) == null)
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "busuty047",
                            "Draritix Business provider not registered.");
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, "Connection established.", "busuty022");
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Connection not established.", "busuty023");
                }

                // Fired whether or not a connection was made, so add-ins are announced and loaded
                // in both cases.
                DataContext.Current.ConnectionManager.FireEvent(owner,
                                                                executionOptions,
                                                                "busuty012",
                                                                EventType.StatusReport,
                                                                new EventContext()
                                                                {
                                                                    ActionName   = DataContext
                                                                                   .Current
                                                                                   .Translations.fenladex_load_addins_dot,
                                                                    NaturalKey   = null,
                                                                    ProviderName = null
                                                                },
                                                                null);

                // Runs last in Startup, after the connection check, and only when nothing above it
                // threw.
                LoadAddIns(
                    owner,
                    executionOptions);
            }
            catch (Exception exception)
            {
                // Any exception from the setup steps ends here. It is reported, not rethrown.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    exception);
            }
        }

        /// <summary>
        /// Calls the base first and then drops this class's function-to-control map. The next
        /// OpenFunction that needs a control rebuilds the map through ScanSafe. FunctionUrlCache is
        /// not cleared here.
        /// </summary>
        protected override void OnInvalidateSession(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            base.OnInvalidateSession(
                owner,
                executionOptions);

            // Setting the map to null is the signal OpenFunction checks before it scans again.
            _cachedFunctionToControlMapping = null;
        }

        public Bitmap ApplicationLogoSmall
        {
            get
            {
                // Picks one of three 16-pixel resources, the plain one or one of two seasonal
                // ones, through WindowsUIHelper.ChooseSeasonalBitmap.
                return WindowsUIHelper.ChooseSeasonalBitmap(
                    Resources.business_16,
                    Resources.business_16_christmas,
                    Resources.business_16_newyear);
            }
        }

        public Bitmap ApplicationVariantLogoSmall
        {
            get
            {
                // Passes null, so the provider name is looked up from the connection manager on
                // every read.
                return GetApplicationVariantLogoSmall(null);
            }
        }

        public Bitmap GetApplicationVariantLogoSmall(string ultimateProvider = null)
        {
            // Only null is replaced by the connection manager's lookup, which uses this utility's
            // own owner and options. An empty string is not null, so it skips the lookup and leads
            // to the seasonal logo.
            string currentUltimateProvider = ultimateProvider ?? 
                 DataContext.Current.ConnectionManager.GetUltimateConnectionProviderName(owner, executionOptions);

            // Exact, case-sensitive match against four provider names. Any of them gives the
            // provider-specific bitmap. Any other name, for example "Xaf32ForDraritixBusiness",
            // gives ApplicationLogoSmall.
            if (currentUltimateProvider == "ExactOnline" ||
                currentUltimateProvider == "ExactOnlineRest" ||
                currentUltimateProvider == "ExactOnlineAll" ||
                currentUltimateProvider == "ExactOnlineForDraritixBusiness")
            {
                return Producer.Windows.Forms.Properties.Resources.business_exact_16;
            }
            else
            {
                return ApplicationLogoSmall;
            }
        }

        public Bitmap ApplicationLogoMedium
        {
            get
            {
                // Same seasonal choice as the small logo, among the three 32-pixel resources.
                return WindowsUIHelper.ChooseSeasonalBitmap(
                    Resources.business_32,
                    Resources.business_32_christmas,
                    Resources.business_32_newyear);
            }
        }

        public Bitmap ApplicationVariantLogoMedium
        {
            get
            {
                return GetApplicationVariantLogoMedium(null);
            }
        }

        public Bitmap GetApplicationVariantLogoMedium(string ultimateProvider = null)
        {
            // Same rule as the small variant: null means look the name up, and any other value is
            // used as given.
            string currentUltimateProvider = ultimateProvider ??
                 DataContext.Current.ConnectionManager.GetUltimateConnectionProviderName(owner, executionOptions);

            // The four names checked here must match those in the small and large variants. A name
            // added to only one of them would give mixed logos for one provider.
            if (currentUltimateProvider == "ExactOnline" ||
                currentUltimateProvider == "ExactOnlineRest" ||
                currentUltimateProvider == "ExactOnlineAll" ||
                currentUltimateProvider == "ExactOnlineForDraritixBusiness"
               ) 
            {
                return Producer.Windows.Forms.Properties.Resources.business_exact_32;
            }
            else
            {
                return ApplicationLogoMedium;
            }
        }

        public override Bitmap ApplicationLogoLarge
        {
            get
            {
                // Overrides the base logo with the seasonal choice among the three 64-pixel
                // resources.
                return WindowsUIHelper.ChooseSeasonalBitmap(
                    Resources.business_64,
                    Resources.business_64_christmas,
                    Resources.business_64_newyear);
            }
        }

        public Bitmap ApplicationVariantLogoLarge
        {
            get
            {
                return GetApplicationVariantLogoLarge(null);
            }
        }

        public Bitmap GetApplicationVariantLogoLarge(string ultimateProvider = null)
        {
            // Uses the same four provider names and the same null handling as the small and medium
            // variants.
            string currentUltimateProvider = ultimateProvider ??
                     DataContext.Current.ConnectionManager.GetUltimateConnectionProviderName(owner, executionOptions);
            if (currentUltimateProvider == "ExactOnline" ||
                currentUltimateProvider == "ExactOnlineRest" ||
                currentUltimateProvider == "ExactOnlineAll" ||
                currentUltimateProvider == "ExactOnlineForDraritixBusiness")
            {
                return Producer.Windows.Forms.Properties.Resources.business_exact_32;
            }
            else
            {
                return ApplicationLogoMedium;
            }
        }

        /// <summary>
        /// A null database is never allowed. A database is refused as soon as one data container
        /// names a provider outside the six attached names. A database with no containers passes,
        /// because Any over an empty sequence is false.
        /// </summary>
        public override bool IsDatabaseUseAllowed(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SerializableDatabase database)
        {
            if (database == null)
                return false;

            // Example: containers with providers "WebService" and "DummyForDraritixBusiness" pass.
            // Adding one container with any other name makes the whole database refused.
            if (database.DataContainers.Where(iDataContainer => IsIllegalProvider(iDataContainer)).Any())
            {
                return false;
            }

            return true;
        }

        #region Sub-methods

        /// <summary>
        /// True when the container's provider name is not one of the six attached names, using
        /// exact, case-sensitive matching. A null ProviderName is not in the array, so it counts as
        /// illegal.
        /// </summary>
        bool IsIllegalProvider(DataContainer iDataContainer)
        {
            return !_attachedProviders.Contains(iDataContainer.ProviderName);
        }

        #endregion

        public override Bitmap ApplicationFeedbackLogo
        {
            get
            {
                // The same resource is returned always, whatever the season or provider.
                return Producer.Windows.Forms.Properties.Resources.feedback_leeg_413x78;
            }
        }

        /// <summary>
        /// Returns the full name of the current user.
        /// </summary>
        /// <returns>Full name.</returns>
        public override string UserFullName
        {
            get
            {
                // Reads the cached user that the log-on handler sets through CacheManager. Before
                // log-on, or when no user was found, the property is null.
                if (CacheManager.Current.CurrentUser != null)
                {
                    return CacheManager.Current.CurrentUser.usr_name;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the phone number of the current user.
        /// </summary>
        /// <returns>Phone number.</returns>
        public override string UserPhoneNumber
        {
            get
            {
                // Same null rule as UserFullName. The value comes from the cached user row, with
                // no separate lookup.
                if (CacheManager.Current.CurrentUser != null)
                {
                    return CacheManager.Current.CurrentUser.usr_phone_number;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the e-mail address of the current user.
        /// </summary>
        /// <returns>E-mail address.</returns>
        public override string UserEmailAddress
        {
            get
            {
                // Same null rule as UserFullName. The address is returned as stored, without
                // checking its format.
                if (CacheManager.Current.CurrentUser != null)
                {
                    return CacheManager.Current.CurrentUser.usr_email_address;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the user name used in LDAP of the current user.
        /// </summary>
        /// <returns>LDAP user name.</returns>
        public override string UserLdapUserName
        {
            get
            {
                // Same null rule as UserFullName.
                if (CacheManager.Current.CurrentUser != null)
                {
                    return CacheManager.Current.CurrentUser.usr_ldap_user;
                }

                return null;
            }
        }

        /// <summary>
        /// Worked out again on every read from the application temp directory. Path.Combine only
        /// builds the path string, so the directory may not exist yet.
        /// </summary>
        public string ExtensionDirectory => Path.Combine(Draritix.Producer.FileLocations.GetApplicationTempDirectory(owner, executionOptions), "extensions");

        /// <summary>
        /// Same as ExtensionDirectory, with "models" as the last part. No directory is created.
        /// </summary>
        public string ApplicationTempModelDirectory => Path.Combine(Draritix.Producer.FileLocations.GetApplicationTempDirectory(owner, executionOptions), "models");

        /// <summary>
        /// True only when the user closes the dialog with OK. Cancel, closing the window or an
        /// exception gives false. An exception is reported instead of thrown, and the using block
        /// disposes the form in every case.
        /// </summary>
        public override bool OpenConfigurationDialog(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            try
            {
                using (ConfigurationForm dialog = new ConfigurationForm())
                {
                    return dialog.ShowDialog() == DialogResult.OK;
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    exception);
            }

            return false;
        }

        /// <summary>
        /// Delegates to FunctionLicenseRequirements for this application. Both the result and
        /// allowEdit come from that call.
        /// </summary>
        public override bool IsFunctionLicensed(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string functionCode,
            out bool allowEdit)
        {
            return FunctionLicenseRequirements.Current
                .IsLicensed(
                    owner,
                    executionOptions,
                    Draritix.Basics.Application.GetMyApp(owner, executionOptions),
                    functionCode,
                    out allowEdit);
        }

        /// <summary>
        /// Registers the Business provider before the base registers its own. A failure in this
        /// registration is only traced, and base.RegisterProviders still runs.
        /// </summary>
        protected override void RegisterProviders(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Register the available providers for Draritix Business.", "busuty043");

                // The registration is gated by the delegate: the provider counts only when
                // KnownProviders allows DraritixBusiness. A null result counts as not allowed
                // because of the == true.
                DataContext.Current.ConnectionManager.RegisterProvider<DraritixBusinessDataProvider>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    20000,
                    () => KnownProviders.GetPropertyIsAllowed(owner, executionOptions, "DraritixBusiness") == true,
                    null,
                    false);
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception on adding Exact Online for Draritix Business provider: {exception}.", "busuty044");
            }

            // Runs outside the try, so an exception here is not caught and the base registration
            // below does not run.
            DataContext.Current.ConnectionManager.GetActiveDataProviderByType<DraritixBusinessDataProvider>(
                owner,
                executionOptions);

            base.RegisterProviders(
                owner,
                executionOptions,
                sqlExecutionStep);
        }

        /// <summary>
        /// Same value as the application name used in the log-on label.
        /// </summary>
        public override string InternalName => Producer.ApplicationHelper.ApplicationName;

        /// <summary>
        /// Null here, so this utility supplies no server URL prefix.
        /// </summary>
        public override string ServerPrefixUrl =>null;

        /// <summary>
        /// Returns null for every function, so this utility supplies no reporting menus.
        /// </summary>
        public override Tree<string, ReportingMenuItem> GetMenusByFunction(
            GlobalState owner, 
            ExecutionOptions executionOptions, 
            string function)
        {
            return null;
        }

        /// <summary>
        /// The body is empty, so opening a report through this utility has no effect.
        /// </summary>
        public override void OpenReport(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ReportingMenuItem reportingMenuItem,
            IEntity entity)
        {
        }

        /// <summary>
        /// The body is empty, so a URL passed here is not opened.
        /// </summary>
        public override void OpenWebUrl(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string url)
        {
        }

        /// <summary>
        /// The application function to use to request web resources.
        /// </summary>
        public override string OpenWebFunction => null;

        /// <summary>
        /// Writes a start trace with the application name and a finish trace, busuty045 and
        /// busuty046.
        /// </summary>
        public void LoadAddIns(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Loading add-ins for " + Producer.ApplicationHelper.ApplicationName + "...", "busuty045");

            DraritixTrace.WriteLine(owner, executionOptions, "Loading add-ins finished.", "busuty046");
        }

        /// <summary>
        /// Builds the text of an XAF 3.2 audit file.
        /// </summary>
        private String XafExportText(BusPartitionsREntity row)
        {
            // The XAF 3.2 document is written as fixed lines with AppendLine, each ending in
            // Environment.NewLine, and returned as one string. ExportPartitionToXaf writes that
            // string to the chosen file.
            StringBuilder result = new StringBuilder();

            result.AppendLine(@"<?xml version=""1.0"" encoding=""UTF-8""?>");

            // The root element declares the XAF 3.2 namespace, the XML Schema instance namespace
            // and the schema location. These attributes let a validator find the schema.
            result.AppendLine(@"<auditfile");
            result.AppendLine(@" xmlns =""http://www.auditfiles.nl/XAF/3.2""");
            result.AppendLine(@" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""");
            result.AppendLine(@" xsi:schemaLocation=""http://www.auditfiles.nl/XAF/3.2/XmlAuditfileFinancieel3.2.xsd""");
            result.AppendLine(@">");

            // The header holds fixed values for the fiscal year, the period, the currency code
            // EUR, the creation date and the software fields.
            result.AppendLine(@"<header>");
            result.AppendLine(@"<fiscalYear>String</fiscalYear>");
            result.AppendLine(@"<startDate>2016-08-13</startDate>");
            result.AppendLine(@"<endDate>2016-08-13</endDate>");
            result.AppendLine(@"<curCode>EUR</curCode>");
            result.AppendLine(@"<dateCreated>2016-08-13</dateCreated>");
            result.AppendLine(@"<softwareDesc>Name</softwareDesc>");
            result.AppendLine(@"<softwareVersion>Version</softwareVersion>");
            result.AppendLine(@"</header>");

            // The company element is written with no content.
            result.AppendLine(@"<company>");
            result.AppendLine(@"</company>");

            result.AppendLine(@"</auditfile>");

            return result.ToString();
        }

        /// <summary>
        /// Asks for a target file and only then builds and writes the XAF text. If the user
        /// cancels, no file is written and no message appears.
        /// </summary>
        public void ExportPartitionToXaf(
            GlobalState owner,
            ExecutionOptions executionOptions,
            BusPartitionsREntity partition)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // The translated name of the file type is used three times: in the dialog title,
                // in the filter label and in the final message.
                string xafAuditFile = DataContext.Current.Translations.bus_xaf_audit_file;

                dialog.Title = "Save as " + xafAuditFile;
                dialog.Filter = $"{xafAuditFile} (*.xaf)|*.xaf";
                // The suggested name is the partition code plus ".xaf", passed through
                // GetNormalizedFileName. For example, code P01 gives "P01.xaf", unless
                // normalization changes some characters.
                string fileName = partition.ptn_code + ".xaf";
                dialog.FileName = FileBasicUtility.GetNormalizedFileName(
                    owner,
                    executionOptions,
                    fileName);

                // Only OK continues. The name the user chose replaces the suggestion before the
                // text is written.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    fileName = dialog.FileName;

                    string xafFileText = XafExportText(partition);

                    FileBasicUtility.WriteAllTextToFile(
                        owner,
                        executionOptions,
                        fileName,
                        xafFileText);

                    // The message shows the directory of the saved file, not the file name itself.
                    GenericUIHelper.UserInteraction.ReportMessage(
                        owner,
                        executionOptions,
                        null,
                        $"{xafAuditFile} saved to: {Path.GetDirectoryName(fileName)}.",
                        null,
                        null,
                        default(MessageType),
                        "busuty005");
                }
            }
        }

        /// <summary>
        /// Opens a function as a form after checking the user's privilege. Two function codes get
        /// fixed handling, and every other code is looked up in the function-to-control cache. Any
        /// exception is tagged with the function code and rethrown.
        /// </summary>
        public void OpenFunction(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string functionCode,
            object parameter = null)
        {
            try
            {
                // The privilege check comes first. Without the privilege, nothing is scanned or
                // opened, and the user gets the busuty019 message with the function code and the
                // log-on code.
                if (IsUserPrivileged(
                        owner,
                        executionOptions,
                        functionCode))
                {
                    // The query tool and the studio are opened directly, with no cache lookup, so
                    // they work even without a control that reports these codes.
                    if (functionCode == "fenladex_querytool")
                    {
                        // Without this soft license flag, the query tool call is skipped and only
                        // a trace is written. The user gets no message.
                        if (SoftLicenseValidation.AllowProdDraritixQueryTool)
                        {
                            OpenQueryTool(
                                owner,
                                executionOptions,
                                false);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Query Tool not licensed.", "busuty027");
                        }
                    }
                    else if (functionCode == "fenladex_studio")
                    {
                        OpenStudio(owner, executionOptions);
                    }
                    else
                    {
                        // The map is built on first use after construction or after a session
                        // reset. Only list controls are scanned, because OpenFunction opens only
                        // list forms. The wait cursor covers the scan, which can take a while.
                        if (_cachedFunctionToControlMapping == null)
                        {
                            Cursor.Current = Cursors.WaitCursor;

                            DraritixTrace.WriteLine(owner, executionOptions, $"Determining all generic components and their functions in all assemblies for function {functionCode}.", "busuty028");

                            ScanSafe(
                                owner,
                                executionOptions,
                                doScanListControls: true,
                                doScanDetailsControls: false);

                            Cursor.Current = Cursors.Default;
                        }

                        Type controlType = null;

                        // ScanSafe always assigns the map before it scans, so false here means the
                        // code has no control. The resulting ValidationException is reported
                        // through HandleUnexpectedException, not thrown.
                        if (_cachedFunctionToControlMapping?.TryGetValue(
                                functionCode,
                                out controlType) == false)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_control_attached_to_function,
                                                           functionCode),
                                "busuty029");

                            ValidationException exception = new ValidationException(
                                owner,
                                executionOptions,
                                "busuty014",
                                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_control_attached_to_function,
                                                           functionCode));

                            ApplicationErrorHelper.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                exception);
                        }
                        else if (functionCode.EndsWith("lijst") ||
                                 functionCode.EndsWith("list"))
                        {
                            // A new control is created for every open. The instance made during
                            // the scan is not kept or reused.
                            IListBase instance = (IListBase)Activator.CreateInstance(controlType);

                            ListForm form = new ListForm(
                                owner,
                                executionOptions,
                                instance);

                            // The data source is set before Show, so the form has its data source
                            // when it first appears.
                            form.SetDataSource();

                            form.Show();
                        }
                    }
                }
                else
                {
                    GenericUIHelper.ReportMessage(
                        owner,
                        executionOptions,
                        null,
                        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_access_to_function_with_code_par2,
                                                   functionCode,
                                                   ApplicationHelper.CurrentlyUsedUserLogonCode),
                        null,
                        null,
                        default(MessageType),
                        "busuty019");
                }
            }
            catch (Exception exception)
            {
                // The function code is stored in the exception's Data under this key. The bare
                // throw keeps the original stack trace.
                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions, 
                    "draritix-exception-gui-module",
                    functionCode);

                throw;
            }
        }

        private void ScanSafe(
            GlobalState owner,
            ExecutionOptions executionOptions,
            bool doScanListControls,
            bool doScanDetailsControls)
        {
            // The map is replaced with a new, empty one before any work starts, so each scan
            // starts fresh. The capacity of 64 only sizes the first allocation.
            _cachedFunctionToControlMapping = new Dictionary<string, Type>(64);

            // Collects, from all scanned assemblies, each concrete control type with the kind of
            // scan it needs. The later parallel step then only has to create instances.
            Dictionary<Type, ScanType> typeToController = new Dictionary<Type, ScanType>(64);

            DateTime startTime = DateTime.UtcNow;

            // Collect all types to scan.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // The simple assembly name, without version or culture, is what the name filter
                // below tests.
                string applicationCode = assembly.GetName().Name;

                // Only assemblies whose name starts with "Draritix." are scanned, excluding names
                // ending in ".Data" or ".Webservice". Assemblies that are not loaded yet are not
                // seen.
                if (applicationCode.StartsWith("Draritix.") &&
                    !applicationCode.EndsWith(".Data") &&
                    !applicationCode.EndsWith(".Webservice"))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Determining types for assembly '{applicationCode}'.", "busuty030");

                    try
                    {
                        // Any exception in this loop, including one from GetTypes, ends the scan
                        // of this assembly with trace busuty031. Entries already added from it
                        // stay.
                        foreach (Type type in assembly.GetTypes())
                        {
                            // Interfaces and abstract classes are skipped, since
                            // Activator.CreateInstance below could not create them.
                            if (type.IsAbstract == false)
                            {
                                bool addType = false;
                                ScanType scanType = ScanType.None;

                                if (doScanListControls)
                                {
                                    // The interface is compared by full name rather than by Type
                                    // identity. An IListBase with the same full name from another
                                    // loaded copy of the assembly still matches.
                                    TypeFilter controlTypeTypeFilter = 
                                        delegate(Type typeLookup, object criteria)
                                    {
                                        return typeLookup.FullName == typeof(IListBase).FullName;
                                    };

                                    Type[] getControlInterface =
                                        type.FindInterfaces(
                                            controlTypeTypeFilter,
                                            null);

                                    if (getControlInterface.Length > 0)
                                    {
                                        addType = true;
                                        scanType = ScanType.List;
                                    }
                                }

                                if (doScanDetailsControls)
                                {
                                    // The same full-name test, for IDetailsBase. A type may
                                    // implement both interfaces.
                                    TypeFilter controlTypeTypeFilter =
                                        delegate(Type typeLookup, object criteria)
                                    {
                                        return typeLookup.FullName == typeof(IDetailsBase).FullName;
                                    };

                                    Type[] getControlInterface =
                                        type.FindInterfaces(
                                            controlTypeTypeFilter,
                                            null);

                                    if (getControlInterface.Length > 0)
                                    {
                                        addType = true;

                                        // Details is set alone when the type is not a list, and
                                        // Both when it is already marked List. For example, a type
                                        // implementing IListBase and IDetailsBase, with both scans
                                        // on, ends as Both.
                                        if (scanType == ScanType.None)
                                        {
                                            scanType = ScanType.Details;
                                        }
                                        else
                                        {
                                            scanType = ScanType.Both;
                                        }
                                    }
                                }

                                if (addType)
                                {
                                    // Keyed by Type, so each control type is listed once with its
                                    // final scan kind.
                                    typeToController.AddSafe(
                                        owner,
                                        executionOptions,
                                        type,
                                        scanType);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Error occurred when determining types for assembly '{applicationCode}': {exception}", "busuty031");
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping assembly '{applicationCode}'.", "busuty032");
                }
            }

            // Reports how many control types were found and how long the collection took, before
            // the timer restarts for the instantiation phase.
            DraritixTrace.WriteLine(owner, executionOptions, $"Finished collecting types for all assemblies. Found {typeToController.Count:N0} controls in {(DateTime.UtcNow - startTime).TotalMilliseconds:N0} ms.", "busuty033");

            startTime = DateTime.UtcNow;

            int scannedControls = 0;

            try
            {
                // Up to four types are handled at once. Each control's constructor runs on a
                // thread-pool thread, not on the calling thread.
                Parallel.ForEach(
                    typeToController,
                    new ParallelOptions
                    {
                        MaxDegreeOfParallelism = 4
                    },
                    controlType =>
                    {
                        if (controlType.Value == ScanType.List ||
                            controlType.Value == ScanType.Both)
                        {
                            DateTime startInstantiate = DateTime.UtcNow;

                            try
                            {
                                // A control is created only to read its FunctionCode. The instance
                                // is not kept after that.
                                IListBase instance = (IListBase)Activator.CreateInstance(controlType.Key);

                                TimeSpan takenInstantiate = DateTime.UtcNow - startInstantiate;

                                // Creations over 50 ms are traced as WARNING (busuty034). Faster
                                // ones are traced with the same text without that word.
                                if (takenInstantiate.TotalMilliseconds > 50)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"WARNING: Instantiating type '{controlType.Key.Name}' took {takenInstantiate.TotalMilliseconds:N0} ms.", "busuty034");
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"         Instantiating type '{controlType.Key.Name}' took {takenInstantiate.TotalMilliseconds:N0} ms.", "busuty035");
                                }

                                try
                                {
                                    string functionCode = instance.FunctionCode;

                                    // Controls with a null or empty function code are left out of
                                    // the map, so OpenFunction cannot reach them.
                                    if (!string.IsNullOrEmpty(functionCode))
                                    {
                                        // Locking typeToController serializes the parallel
                                        // workers' writes to the shared map and to the counter.
                                        lock (typeToController)
                                        {
                                            _cachedFunctionToControlMapping.AddSafe(
                                                owner,
                                                executionOptions,
                                                functionCode,
                                                controlType.Key);

                                            scannedControls++;
                                        }
                                    }
                                }
                                catch (ArgumentException argumentException)
                                {
                                    // An ArgumentException while reading the code or adding it is
                                    // reported as a duplicate function code. When two types share
                                    // a code, which one is added first depends on thread
                                    // scheduling.
                                    Exception exception = new DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "busuty017",
                                        $"Duplicate function {instance.FunctionCode}");

                                    // Reported at Failure level, not thrown, so the other controls
                                    // are still scanned.
                                    ApplicationErrorHelper.HandleUnexpectedException(
                                        owner,
                                        executionOptions,
                                        null,
                                        exception,
                                        false,
                                        null,
                                        false,
                                        null,
                                        LoggingLevel.Failure);
                                }
                            }
                            catch (Exception exception)
                            {
                                // Any other error in creating or reading a list control is
                                // reported for that type only, and the loop goes on.
                                ApplicationErrorHelper.HandleUnexpectedException(
                                    owner,
                                    executionOptions,
                                    null,
                                    exception,
                                    false,
                                    null,
                                    false);
                            }
                        }

                        if (controlType.Value == ScanType.Details ||
                            controlType.Value == ScanType.Both)
                        {
                            DateTime startInstantiate = DateTime.UtcNow;

                            // Unlike the list branch, this creation is not inside a try. An
                            // exception from the constructor leaves the loop body and reaches the
                            // AggregateException handler.
                            IDetailsBase instance =
                                (IDetailsBase) Activator.CreateInstance(controlType.Key);

                            TimeSpan takenInstantiate = DateTime.UtcNow - startInstantiate;

                            if (takenInstantiate.TotalMilliseconds > 50)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"WARNING: Instantiating type '{controlType.Key.Name}' took {takenInstantiate.TotalMilliseconds:N0} ms.", "busuty036");
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"         Instantiating type '{controlType.Key.Name}' took {takenInstantiate.TotalMilliseconds:N0} ms.", "busuty037");
                            }

                            try
                            {
                                string functionCode = instance.FunctionCode;

                                if (!string.IsNullOrEmpty(functionCode))
                                {
                                    _cachedFunctionToControlMapping.AddSafe(
                                        owner,
                                        executionOptions,
                                        functionCode,
                                        controlType.Key);

                                    scannedControls++;
                                }

                                scannedControls++;
                            }
                            catch (ArgumentException argumentException)
                            {
                                Exception exception = new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "busuty018",
                                    $"Duplicate function {instance.FunctionCode}.",
                                    innerException: argumentException);

                                // Reported at Failure level with the original ArgumentException as
                                // its inner exception. The scan goes on.
                                ApplicationErrorHelper.HandleUnexpectedException(
                                    owner,
                                    executionOptions,
                                    null,
                                    exception,
                                    level: LoggingLevel.Failure);
                            }
                        }
                    });
            }
            catch (AggregateException aggregateException)
            {
                // Exceptions that escape the parallel loop arrive wrapped in an
                // AggregateException. The simplified exception is thrown out of ScanSafe.
                throw ErrorConstants.SimplifyAggregateException(
                    owner, executionOptions, aggregateException);
            }

            // The count covers controls added to the map, measured from the end of type
            // collection.
            DraritixTrace.WriteLine(owner, executionOptions, $"Finished determining types for all assemblies. Found {scannedControls:N0} controls in {(DateTime.UtcNow - startTime).TotalMilliseconds:N0} ms.", "busuty038");
        }

        /// <summary>
        /// Private to this class. The bit patterns in the comments make Both equal to List and
        /// Details combined, but the enum has no Flags attribute and the code sets Both directly.
        /// </summary>
        enum ScanType
        {
            // 0000
            None,

            // Scan for lists.
            // 0001
            List,

            // Scan for details.
            // 0010
            Details,

            // Scan for both.
            // 0011
            Both
        }

        /// <summary>
        /// Creates a vCard for importing any relation.
        /// </summary>
        public void CreateAndOpenVCard(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string firstName,
            string lastName,
            string emailAddress,
            string organization)
        {
            // Builds a vCard 3.0 text line by line. Only the fields that have usable values are
            // written between BEGIN and END.
            StringBuilder result = new StringBuilder(1024);

            result.AppendLine("BEGIN:VCARD");
            result.AppendLine("VERSION:3.0");

            // The name lines need both names. With first name F and last name L, the lines are
            // "N:L;F;;;" and "FN:F L". If either name is missing, neither line is written.
            if (!string.IsNullOrEmpty(firstName) &&
                !string.IsNullOrEmpty(lastName))
            {
                result.AppendLine($"N:{lastName};{firstName};;;");
                result.AppendLine($"FN:{firstName} {lastName}");
            }

            // The email line is written only when EmailUtility accepts the format. An invalid
            // address is dropped without any message.
            if (EmailUtility.IsValidEmailAddressFormat(
                    owner,
                    executionOptions,
                    emailAddress))
            {
                result.AppendLine($"EMAIL;type=INTERNET;type=WORK;type=pref:{emailAddress}");
            }

            // Written only when the organization is neither null nor empty.
            if (!string.IsNullOrEmpty(organization))
            {
                result.AppendLine($"ORG:{organization}");
            }

            // Append rather than AppendLine, so the text ends right after END:VCARD with no
            // trailing line break.
            result.Append("END:VCARD");

            string vCard = result.ToString();

            if (!string.IsNullOrEmpty(vCard))
            {
                // A new temporary file name with the .vcf extension is made for each call.
                string fileName = Producer.FileLocations.CreateTempFileName(
                    owner,
                    executionOptions,
                    ".vcf");

                if (!string.IsNullOrEmpty(fileName))
                {
                    // Written as UTF-8 without a byte order mark.
                    FileBasicUtility.WriteAllTextToFile(
                        owner,
                        executionOptions,
                        fileName,
                        vCard,
                        true,
                        new UTF8Encoding(false));

                    // The file is handed to GenericUIHelper.OpenFile once it is written.
                    GenericUIHelper.OpenFile(
                        owner,
                        executionOptions,
                        fileName);
                }
                else
                {
                    // An empty temporary file name stops the method before any file is written.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "busuty015",
                        "Cannot open the vCard because the temporary file location was not specified.");
                }
            }
            else
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "busuty016",
                    "Cannot open the vCard because it is empty.");
            }
        }

        // The logos in the form that UtilityBase asks for, from the ones above.

        public override Bitmap GetApplicationLogoSmall(GlobalState owner, ExecutionOptions executionOptions) => ApplicationLogoSmall;

        /// <summary>
        /// The owner and options parameters are not passed on. The property uses this utility's own
        /// state.
        /// </summary>
        public override Bitmap GetApplicationLogoMedium(GlobalState owner, ExecutionOptions executionOptions) => ApplicationLogoMedium;

        public override Bitmap GetApplicationLogoLarge(GlobalState owner, ExecutionOptions executionOptions) => ApplicationLogoLarge;

        /// <summary>
        /// Passes ultimateProvider through unchanged, so null still means look the name up from the
        /// connection manager.
        /// </summary>
        public override Bitmap GetApplicationVariantLogoMedium(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null) => GetApplicationVariantLogoMedium(ultimateProvider);

        public override Bitmap GetApplicationFeedbackLogo(GlobalState owner, ExecutionOptions executionOptions) => ApplicationFeedbackLogo;

        /// <summary>
        /// The viewer of a document by its file's extension, else by its content type: PDF files by the PDF rasterizer,
        /// images and texts by theirs; null when neither names one.
        /// </summary>
        public FileRasterizer GetRasterizerForExtension(GlobalState owner, ExecutionOptions executionOptions, string extension, string mimeType)
        {
            // The extension is compared in lower case and must include the dot. For example,
            // ".JPG" gives an image rasterizer, while "pdf" without the dot matches no case and
            // falls through to the MIME type. A null extension also falls through.
            switch (extension?.ToLowerInvariant())
            {
                case ".pdf":
                    return new PdfFileRasterizer();
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".gif":
                case ".bmp":
                    return new ImageFileRasterizer();
                case ".txt":
                case ".csv":
                case ".xml":
                    return new TextFileRasterizer();
            }

            // The MIME type is compared exactly and with case. It is only checked when the
            // extension matched no case.
            if (mimeType == "application/pdf")
            {
                return new PdfFileRasterizer();
            }

            // Any MIME type starting with "image/" gives an image rasterizer. For example, ".tif"
            // with "image/tiff" gives an image rasterizer, and ".docx" with a null MIME type gives
            // null. Each call returns a new rasterizer.
            return mimeType != null && mimeType.StartsWith("image/") ? new ImageFileRasterizer() : null;
        }

        // The members that the Office add-ins' utilities give or override and that the Producer's utility does not hold: the
        // Business utility has no Office host, dependency or install action of its own.

        /// <summary>
        /// The version of the Office application that hosts the add-in; null outside Office.
        /// </summary>
        public virtual Version OfficeVersion => null;

        /// <summary>
        /// Returns the virtual OfficeVersion, which is null here unless a subclass overrides it.
        /// </summary>
        public override Version GetOfficeVersion(GlobalState owner, ExecutionOptions executionOptions) => OfficeVersion;

        /// <summary>
        /// Checks the dependencies of the Office add-in and corrects them; true when they hold.
        /// </summary>
        public virtual bool CheckOfficeDepencies(GlobalState owner, ExecutionOptions executionOptions, bool force) => true;

        /// <summary>
        /// The actions after the Office tools' installer installed or upgraded the add-in.
        /// </summary>
        public virtual void ExecuteAfterInstallOrUpgradeActionsVsto(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        /// <summary>
        /// The Business views' nodes of the explorer's tree, which the search goes over; the explorer's dashboard hands them
        /// on when it lists them.
        /// </summary>
        public List<NodeLoader> ExplorerNodes { get; set; }

        /// <summary>
        /// Searches the explorer's tree for the text; null while the explorer has listed no views. The rows are read off the
        /// user interface's thread, so that their loading does not wait for it.
        /// </summary>
        public List<FindResult> Find(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string searchText)
        {
            // Copies the list reference once, so if ExplorerNodes is replaced during the search,
            // the search keeps using the list it started with.
            List<NodeLoader> nodes = ExplorerNodes;

            // The calling thread blocks until the whole search ends on a thread-pool thread.
            // GetAwaiter().GetResult() rethrows the search's exception directly, without wrapping
            // it in an AggregateException.
            return nodes == null ? null : Task.Run(() => Find(owner, executionOptions, nodes, searchText)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The search's rule: the rows of each view's node whose natural key or label holds the text, ignoring case; one
        /// that equals it weighs 2, one that holds it 1; the heaviest first. A result names the view's node as its
        /// explanation and the node's function as the one that opens it.
        /// </summary>
        public static List<FindResult> Find(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<NodeLoader> nodes,
            string searchText)
        {
            // Nodes are searched one after another, and each node's data is loaded synchronously.
            var results = new List<FindResult>();

            foreach (NodeLoader node in nodes)
            {
                // Waits for each node's data in turn. Null rows count as an empty set, and items
                // that are not IEntity are skipped.
                var rows = node.GetData(owner, executionOptions).GetAwaiter().GetResult();

                foreach (IEntity row in rows?.OfType<IEntity>() ?? Enumerable.Empty<IEntity>())
                {
                    string naturalKey = Convert.ToString(row.NK);

                    // A row's weight is the highest score of its natural key and its label. For
                    // example, with search "abc", a key "ABC" scores 2 and a label "xabcx" scores
                    // 1, so the row weighs 2. An empty search text is found in every non-null
                    // text, so every such row matches. A null search text makes IndexOf throw.
                    decimal weight = new[] { naturalKey, row.Label }
                        .Where(text => text != null && text.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                        .Select(text => string.Equals(text, searchText, StringComparison.OrdinalIgnoreCase) ? 2m : 1m)
                        .DefaultIfEmpty(0m)
                        .Max();

                    // Rows with weight 0 matched in neither text and are left out.
                    if (weight > 0)
                    {
                        EntityFieldCollection fields = row.Factory.EntityFields;

                        // The result identifies its row by application prefix, table key and
                        // primary key value. The node's title serves as the explanation and the
                        // node's function code as what opens the row.
                        results.Add(new FindResult(owner, executionOptions, fields.ApplicationPrefix, fields.TableShortKey, row.GetField(fields.PK), naturalKey,
                                                   row.Label, node.Title, weight, null, null, null, null, 0, null, null, null, node.FunctionCode, null));
                    }
                }
            }

            // OrderByDescending is stable, so results with equal weight keep their node order and,
            // within a node, their row order.
            return results.OrderByDescending(result => result.Weight).ToList();
        }

        /// <summary>
        /// Goes to a find result that the user chose: when asked, its open is counted and kept with the chosen results;
        /// when asked, the function it was found under is opened.
        /// </summary>
        public void ProcessFindResult(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FindResult findResult,
            bool registerOpen,
            bool open)
        {
            // Registering and opening are independent. A result can be counted without being
            // opened, or opened without being counted.
            if (registerOpen)
            {
                findResult.RegisterOpen();
                RegisterAndSaveFindResultChosen(owner, executionOptions, findResult);
            }

            if (open)
            {
                // OpenFunction applies its own privilege check, so a found result can still be
                // refused. Its exceptions are rethrown to the caller of this method.
                OpenFunction(owner, executionOptions, findResult.FunctionCode);
            }
        }
    }
}
