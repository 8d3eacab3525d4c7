/*
 * Drives a WPF logon dialog: it builds a searchable tree of the databases the user may choose,
 * filtered by licence, by application rules and by definition validity, with pinned and recently
 * used favourites on top. It then turns the chosen database into data-container panels holding
 * logon code, password and provider attribute fields. Every change of CurrentDatabase, whether
 * from the tree, the constructor, discovery or the tree build itself, runs one callback that
 * refreshes the labels, the logon command state and those panels. The Databases tree is cached
 * behind a generation counter, so searches, pin changes and repairs can discard it even while a
 * build is running. Logging on runs on a worker thread that reads the panels through the
 * dispatcher, opens the database with the collected credentials, stores them for the next logon
 * and closes the dialog on success.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Kdbx;
using Draritix.Producer.Data;
using System;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// State shown in the view lives in dependency properties, read and written through GetValue
    /// and SetValue. The two database caches live in plain fields guarded by their own locks. Most
    /// work is started from property-change callbacks and commands rather than called directly, so
    /// setting CurrentDatabase or DatabaseSearchText has side effects well beyond storing a value.
    /// </summary>
    public class LogOnViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the licence-, application- and validity-filtered database groups.
        /// GetDatabaseGroupViewModels builds it once on first use, and every rebuild of Databases
        /// reuses it, including rebuilds caused by searching or pinning. Only
        /// InvalidateDatabaseGroupsCache clears it, so any code that rereads the database
        /// definitions must call that first, or the tree keeps showing the old groups.
        /// </summary>
        private List<DatabaseGroupViewModel> _DatabaseGroups;
        /// <summary>
        /// Serialises the one-time build of _DatabaseGroups in the double-checked lock inside
        /// GetDatabaseGroupViewModels. It is separate from _DatabasesLock, so the group cache can
        /// be filled while the tree lock is held.
        /// </summary>
        private readonly object _DatabaseGroupsLock = new object();
        /// <summary>
        /// Holds the tree the view binds to, made of licensed groups plus favourite groups. Null
        /// means the next read of Databases rebuilds it. The getter writes this field while holding
        /// _DatabasesLock, but the private setter clears it without taking the lock.
        /// </summary>
        private AsyncObservableCollection<ConnectionGroup> _Databases;
        private readonly object _DatabasesLock = new object();
        /// <summary>
        /// Counts how many times Databases has been marked stale, and is read and incremented only
        /// through Interlocked. A build keeps its result only if the counter still holds the value
        /// it had when the build started. For example, a build starts at 4, a search keystroke
        /// raises the counter to 5, and the finished list is then returned to that one caller but
        /// not cached.
        /// </summary>
        private long _DatabasesGeneration;
        /// <summary>
        /// Assigned from outside, through the public property, and run by FocusOnFirstRelevantField
        /// after discovery. When it is still null, nothing is focused.
        /// </summary>
        private ICommand _FocusFirstRelevantField;
        /// <summary>
        /// Each command field is created lazily by its property through ??=. Because of this, the
        /// same RelayCommand instance is handed out on every read, and the UpdateCanExecuteState
        /// calls in NotifyExecuteChanged reach the instance the view is bound to.
        /// </summary>
        private RelayCommand _LogOnCommand;
        private RelayCommand _PinCommand;
        private RelayCommand _RepairFavoriteCommand;
        private RelayCommand _DiagnosticsCommand;
        private RelayCommand _UpgradeLicenseCommand;
        private RelayCommand _OpenDiscoveryCommand;
        private ICommand _RequestSupportCommand;
        private ICommand _GoToForumsCommand;
        /// <summary>
        /// Reset to false at the start of each LogOn and set to true by
        /// DataContextProvider_StatusChange when the connection manager reports an OAuth token
        /// refresh during that logon. When it is set, ConnectInBackground removes the
        /// api-access-token and api-refresh-token settings from the credentials before they are
        /// stored.
        /// </summary>
        private bool _RefreshedToken;

		/// <summary>
		/// Constructor for handling a logon usually.
		/// </summary>
        public LogOnViewModel(GlobalState owner, ExecutionOptions executionOptions) :
            base(owner, executionOptions)
        {
            // CurrentDatabase is still null here, so the label becomes either the
            // choose-a-connection prompt or the run-discovery prompt, depending on whether any
            // databases are defined.
            UpdateDatabaseLabels();

            // Unlike the full constructor, this one loads no privileges, preferred database,
            // branding or password entries. The collection is created so that
            // LoadDataContainersOfCurrentDatabase has something to clear and fill once a database
            // is chosen.
            DataContainers = new AsyncObservableCollection<DataContainerViewModel>();
        }

		/// <summary>
		/// Constructor for the given user-provided parameters.
		/// </summary>
        public LogOnViewModel(
            GlobalState owner
          , ExecutionOptions executionOptions
          , bool autoLogOn
          , string preferredDatabaseName
          , Guid? preferredDatabaseId
          , string applicationName
          , string applicationVersion
          , string applicationCopyright
          , DateTime? applicationBuildExpirationDateUtc
          , ImageSource applicationLogo
          , ImageSource applicationIcon
          , string applicationProductName
          , string applicationProductNameBrandOnSeparateLine
          , CredentialsContainer credentialsContainer
        ) : base(owner, executionOptions)
        {
            // sw is a start timestamp, not a Stopwatch. Each phase below subtracts it from
            // DateTime.UtcNow and traces the elapsed milliseconds, so the three timings are
            // wall-clock differences. For example, a start at 10:00:00.000 and an end at
            // 10:00:00.250 trace 250 ms.
            var sw = DateTime.UtcNow;

            UtilityBase.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_connect", false, null);

            // The licence information is read once here. It is used only at the end, for
            // LicensedLogonToText, and a null result leaves that text null through the ?.
            // operator.
            var ai = Draritix.Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions);

            var ts = DateTime.UtcNow - sw;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Form function access check and license info retrieval took {ts.TotalMilliseconds:N0} ms.",
                "itgenlol059",
                null,
                null,
                ts.TotalMilliseconds
            );

            // ForumsUri is set once and read later by GoToForums. The short constructor leaves it
            // unset, so that command would then pass null to OpenUrl.
            ForumsUri = Product.GetCommunityForumsUrl(owner, executionOptions, null);
            DataContainers = new AsyncObservableCollection<DataContainerViewModel>();

            // This only sets the checkbox state. ConnectInBackground writes it to the user
            // settings, and does so only after a successful logon.
            AutoLogOn = autoLogOn;

            sw = DateTime.UtcNow;

            // Each Allow flag below is evaluated once, at construction.
            // AllowSavePasswordToKeychain is computed again whenever a database is loaded in
            // LoadDataContainersOfCurrentDatabase, where it additionally requires at least one
            // data container with an editable password.
            AllowOnlineAssistance = UtilityBase.Current.IsUserPrivilegedOnlineAssistance(owner, executionOptions);
            AllowDiagnostics = UtilityBase.Current.IsUserPrivilegedDiagnostics(owner, executionOptions);
            AllowDiscoverDatabases = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_discover_connections");
            AllowUseDraritixKeychain = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_keychain");
            AllowSavePasswordToKeychain = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect_save_password");

            // Automatic logon is offered only when it is available for the application and the
            // user also holds its specific privilege. Both conditions must be true.
            AllowAutoLogOn = ApplicationHelper.IsAutoLogOnAvailable(owner, executionOptions)
                        && UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect_auto_logon");

            ts = DateTime.UtcNow - sw;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Privilege checks for logon dialog options took {ts.TotalMilliseconds:N0} ms.",
                "itgenlol060",
                null,
                null,
                ts.TotalMilliseconds
            );

            sw = DateTime.UtcNow;

            // This runs before the labels, branding and password entries because it sets
            // CurrentDatabase, whose change callback already builds the data container panels. The
            // autofill step reached from there finds PasswordAutoFill still null and returns
            // early. The real suggestions are computed by LoadPasswordAutoFillEntries below.
            FindPreferredDatabase(preferredDatabaseName, executionOptions, preferredDatabaseId);

            ts = DateTime.UtcNow - sw;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Setting the current database on the logon dialog took {ts.TotalMilliseconds:N0} ms.",
                "itgenlol061",
                null,
                null,
                ts.TotalMilliseconds
            );

            // Refreshed explicitly because the CurrentDatabase callback fires only on an actual
            // change of value. When no database was found, the value stays null and the callback
            // never runs, so without this call the label would keep its unset default.
            UpdateDatabaseLabels();

            // Runs after CurrentDatabase is settled, because the last step of this method filters
            // the loaded entries down to suggestions for that database.
            LoadPasswordAutoFillEntries();

            {
                ApplicationName = applicationName;
                ApplicationVersion = applicationVersion;
                // The brand is fetched from ProductBrand three times in this block. Its commercial
                // label and its preferred casing of the product names feed three separate
                // properties.
                ApplicationBrand = Draritix.Basics.ProductBrand.GetApplicationBrand(owner, executionOptions).CommercialLabel;
                ApplicationProductName = Draritix.Basics.ProductBrand.GetApplicationBrand(owner, executionOptions).GetApplicationPreferredCasing(applicationProductName);

                ApplicationProductNameWithoutBrand = Draritix.Basics.ProductBrand.GetApplicationBrand(owner, executionOptions)
                    .GetApplicationPreferredCasing(ApplicationHelper.GetApplicationShortNameWithoutBrand(owner, executionOptions))
                    ;

                ApplicationTargetAudience = ApplicationHelper.GetApplicationTargetAudience(owner, executionOptions);
                ApplicationEdition = ApplicationHelper.GetApplicationEdition(owner, executionOptions);

                // The platform qualifier is a fixed text for this Windows build and does not
                // depend on any argument.
                ApplicationPlatformQualifier = "windows";
                ApplicationCopyright = applicationCopyright.ReplaceLineEndings2(" ");
                // Setting this runs ApplicationBuildExpirationDateUtc_PropertyChanged, which fills
                // ApplicationBuildExpirationText, HasExpiry and IsExpiringSoon. When null is
                // passed, the callback does not fire, but the defaults (null text, both flags
                // false) already equal the callback's own result for no expiry.
                ApplicationBuildExpirationDateUtc = applicationBuildExpirationDateUtc;

                ApplicationLogo = applicationLogo;
                ApplicationIcon = applicationIcon;

                LogOnProgressStatus = ApplicationCopyright;

                LicensedLogonToText = ai?.OneLineDescription;

                // License key hint for date approaching when chosen databases are requiring an established license key.
                //
                IsLicenseExpiringSoon = Draritix.Basics.LicenseUtility.GetIsCurrentLicenseExpiringSoon(owner, executionOptions);

                // The settings are fetched on every construction, but only the expiring-soon
                // branch below reads DateTimeLicenseAcceptedUtc from them.
                var productInstallationUserSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

                // The status text is built only when the licence is close to expiry. In that case
                // the encrypted licence key from the user settings is decrypted, and its status is
                // described together with the acceptance date. In every other case the text is
                // null.
                LicenseCodeStatusText = IsLicenseExpiringSoon
                    ? Draritix.Basics.LicenseUtility.GetLicenseStatusText(
                        owner,
                        executionOptions,
                        Draritix.Basics.LicenseUtility.DecryptLicenseKey(
                            owner,
                            executionOptions,
                            Producer.UserSettings.GetEncryptedLicenseKey(owner, executionOptions)?.Bytes,
                            true,
                            null
                        ),
                        productInstallationUserSettings.DateTimeLicenseAcceptedUtc
                      )
                    : null;
            }
        }

        /// <summary>
        /// This is the checkbox value for automatic logon. ConnectInBackground first switches
        /// automatic logon off in the settings, and stores this value only once the connection
        /// manager reports a successful logon.
        /// </summary>
        public bool AutoLogOn
        {
            get => GetValue<bool>(AutoLogOnProperty);
            set => SetValue(AutoLogOnProperty, value);
        }

        public bool AllowOnlineAssistance
        {
            get => GetValue<bool>(AllowOnlineAssistanceProperty);
            set => SetValue(AllowOnlineAssistanceProperty, value);
        }

        public bool AllowDiagnostics
        {
            get => GetValue<bool>(AllowDiagnosticsProperty);
            set => SetValue(AllowDiagnosticsProperty, value);
        }

        public bool AllowDiscoverDatabases
        {
            get => GetValue<bool>(AllowDiscoverDatabasesProperty);
            set => SetValue(AllowDiscoverDatabasesProperty, value);
        }

        public static readonly DependencyProperty AutoLogOnProperty = DependencyProperty.Register(
            "AutoLogOnProperty",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty AllowOnlineAssistanceProperty = DependencyProperty.Register(
            "AllowOnlineAssistanceProperty",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty AllowDiscoverDatabasesProperty = DependencyProperty.Register(
            "AllowDiscoverDatabasesProperty",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        /// <summary>
        /// Two callbacks are registered. Changes run CurrentDatabase_PropertyChanged, which
        /// refreshes the logon command, the labels and the data container panels. Coercion runs
        /// CoerceCurrentDatabase, which returns UnsetValue for a non-null value that is not a
        /// SerializableDatabase, so WPF rejects it and keeps the previous value.
        /// </summary>
        public static readonly DependencyProperty CurrentDatabaseProperty = DependencyProperty.Register(
            "CurrentDatabase",
            typeof(SerializableDatabase),
            typeof(LogOnViewModel),
            new PropertyMetadata(
                null,
                CurrentDatabase_PropertyChanged,
                CoerceCurrentDatabase
            )
        );

        public static readonly DependencyProperty CurrentDatabaseLabelProperty = DependencyProperty.Register(
            "CurrentDatabaseLabel",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty CurrentDatabaseToolTipProperty = DependencyProperty.Register(
            "CurrentDatabaseToolTip",
            typeof(string),
            typeof(LogOnViewModel)
        );

        /// <summary>
        /// Every change of the search text runs DatabaseSearchText_PropertyChanged, which marks the
        /// Databases tree stale so that the next read filters it again with the new text.
        /// </summary>
        public static readonly DependencyProperty DatabaseSearchTextProperty = DependencyProperty.Register(
            "DatabaseSearchText",
            typeof(string),
            typeof(LogOnViewModel),
            new PropertyMetadata(
                null,
                DatabaseSearchText_PropertyChanged
            )
        );

        public static readonly DependencyProperty ApplicationNameProperty = DependencyProperty.Register(
            "ApplicationName",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty ApplicationProductNameProperty = DependencyProperty.Register(
            "ApplicationProductName",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty ApplicationBrandProperty = DependencyProperty.Register(
            "ApplicationBrand",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty ApplicationProductNameWithoutBrandProperty = DependencyProperty.Register(
            "ApplicationProductNameWithoutBrand",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty ApplicationTargetAudienceProperty = DependencyProperty.Register(
            "ApplicationTargetAudience",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty ApplicationEditionProperty = DependencyProperty.Register(
            "ApplicationEdition",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty ApplicationPlatformQualifierProperty = DependencyProperty.Register(
            "ApplicationPlatformQualifier",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public string ApplicationName
        {
            get => GetValue<string>(ApplicationNameProperty);
            set => SetValue(ApplicationNameProperty, value);
        }

        public string ApplicationProductName
        {
            get => GetValue<string>(ApplicationProductNameProperty);
            set => SetValue(ApplicationProductNameProperty, value);
        }

        public string ApplicationBrand
        {
            get => GetValue<string>(ApplicationBrandProperty);
            set => SetValue(ApplicationBrandProperty, value);
        }

        public string ApplicationProductNameWithoutBrand
        {
            get => GetValue<string>(ApplicationProductNameWithoutBrandProperty);
            set => SetValue(ApplicationProductNameWithoutBrandProperty, value);
        }

        public string ApplicationTargetAudience
        {
            get => GetValue<string>(ApplicationTargetAudienceProperty);
            set => SetValue(ApplicationTargetAudienceProperty, value);
        }

        public string ApplicationEdition
        {
            get => GetValue<string>(ApplicationEditionProperty);
            set => SetValue(ApplicationEditionProperty, value);
        }

        public string ApplicationPlatformQualifier
        {
            get => GetValue<string>(ApplicationPlatformQualifierProperty);
            set => SetValue(ApplicationPlatformQualifierProperty, value);
        }

        public static readonly DependencyProperty LicensedLogonToTextProperty = DependencyProperty.Register(
            "LicensedLogonToText",
            typeof(string),
            typeof(LicenseViewModel)
        );

        public string LicensedLogonToText
        {
            get => GetValue<string>(LicensedLogonToTextProperty);
            set => SetValue(LicensedLogonToTextProperty, value);
        }

        public static readonly DependencyProperty ApplicationLogoProperty = DependencyProperty.Register(
            "ApplicationLogo",
            typeof(ImageSource),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty ApplicationIconProperty = DependencyProperty.Register(
            "ApplicationIcon",
            typeof(ImageSource),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty ApplicationVersionProperty = DependencyProperty.Register(
            "ApplicationVersion",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty ApplicationCopyrightProperty = DependencyProperty.Register(
            "ApplicationCopyright",
            typeof(string),
            typeof(LogOnViewModel)
        );

        /// <summary>
        /// Registered as private, so the value is changed only through the CLR wrapper below. Its
        /// callback derives ApplicationBuildExpirationText, HasExpiry and IsExpiringSoon from the
        /// date.
        /// </summary>
        private static readonly DependencyProperty ApplicationBuildExpirationDateUtcProperty = DependencyProperty.Register(
            "ApplicationBuildExpirationDateUtc",
            typeof(DateTime?),
            typeof(LogOnViewModel),
            new PropertyMetadata(
                null,
                ApplicationBuildExpirationDateUtc_PropertyChanged
            )
        );

        public static readonly DependencyProperty ApplicationBuildExpirationTextProperty = DependencyProperty.Register(
            "ApplicationBuildExpirationText",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public ImageSource ApplicationLogo
        {
            get => GetValue<ImageSource>(ApplicationLogoProperty);
            set => SetValue(ApplicationLogoProperty, value);
        }

        public ImageSource ApplicationIcon
        {
            get => GetValue<ImageSource>(ApplicationIconProperty);
            set => SetValue(ApplicationIconProperty, value);
        }

        public string ApplicationVersion
        {
            get => GetValue<string>(ApplicationVersionProperty);
            set => SetValue(ApplicationVersionProperty, value);
        }

        public string ApplicationCopyright
        {
            get => GetValue<string>(ApplicationCopyrightProperty);
            set => SetValue(ApplicationCopyrightProperty, value);
        }

        public DateTime? ApplicationBuildExpirationDateUtc
        {
            get => GetValue<DateTime?>(ApplicationBuildExpirationDateUtcProperty);
            set => SetValue(ApplicationBuildExpirationDateUtcProperty, value);
        }

        public string ApplicationBuildExpirationText
        {
            get => GetValue<string>(ApplicationBuildExpirationTextProperty);
            set => SetValue(ApplicationBuildExpirationTextProperty, value);
        }

        public static readonly DependencyProperty HasExpiryProperty = DependencyProperty.Register(
            "HasExpiry",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty IsExpiringSoonProperty = DependencyProperty.Register(
            "IsExpiringSoon",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        /// <summary>
        /// IsLoggingOn and IsInputDisabled are always set together, by LogOnIsStarting and
        /// LogOnIsFinishing. Both of those are run through the dispatcher at the start of
        /// ConnectInBackground and in its finally block.
        /// </summary>
        public static readonly DependencyProperty IsLoggingOnProperty = DependencyProperty.Register(
            "IsLoggingOn",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty IsInputDisabledProperty = DependencyProperty.Register(
            "IsInputDisabled",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty IsLicenseExpiringSoonProperty = DependencyProperty.Register(
            "IsLicenseExpiringSoon",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty LicenseCodeStatusTextProperty = DependencyProperty.Register(
            "LicenseCodeStatusText",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty LogOnProgressStatusProperty = DependencyProperty.Register(
            "LogOnProgressStatus",
            typeof(string),
            typeof(LogOnViewModel)
        );

        /// <summary>
        /// Set to true when a database gets selected automatically, either by the Databases getter
        /// for a small first group or by the fallback search in FindPreferredDatabase.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsExpanded",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        /// <summary>
        /// Cleared and refilled by LoadDataContainersOfCurrentDatabase for each current database.
        /// ConnectInBackground later reads it, through the dispatcher, to build the credentials for
        /// each alias.
        /// </summary>
        public static readonly DependencyProperty DataContainersProperty = DependencyProperty.Register(
            "DataContainers",
            typeof(AsyncObservableCollection<DataContainerViewModel>),
            typeof(LogOnViewModel)
        );

        public bool HasExpiry
        {
            get => GetValue<bool>(HasExpiryProperty);
            set => SetValue(HasExpiryProperty, value);
        }

        public bool IsExpiringSoon
        {
            get => GetValue<bool>(IsExpiringSoonProperty);
            set => SetValue(IsExpiringSoonProperty, value);
        }

        public bool IsLoggingOn
        {
            get => GetValue<bool>(IsLoggingOnProperty);
            set => SetValue(IsLoggingOnProperty, value);
        }

        public bool IsInputDisabled
        {
            get => GetValue<bool>(IsInputDisabledProperty);
            set => SetValue(IsInputDisabledProperty, value);
        }

        public bool IsLicenseExpiringSoon
        {
            get => GetValue<bool>(IsLicenseExpiringSoonProperty);
            set => SetValue(IsLicenseExpiringSoonProperty, value);
        }

        public string LicenseCodeStatusText
        {
            get => GetValue<string>(LicenseCodeStatusTextProperty);
            set => SetValue(LicenseCodeStatusTextProperty, value);
        }

        public string LogOnProgressStatus
        {
            get => GetValue<string>(LogOnProgressStatusProperty);
            set => SetValue(LogOnProgressStatusProperty, value);
        }

        public bool IsExpanded
        {
            get => GetValue<bool>(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public AsyncObservableCollection<DataContainerViewModel> DataContainers
        {
            get => GetValue<AsyncObservableCollection<DataContainerViewModel>>(DataContainersProperty);
            set => SetValue(DataContainersProperty, value);
        }

        public SerializableDatabase CurrentDatabase
        {
            get => GetValue<SerializableDatabase>(CurrentDatabaseProperty);
            set => SetValue(CurrentDatabaseProperty, value);
        }

        public string CurrentDatabaseLabel
        {
            get => GetValue<string>(CurrentDatabaseLabelProperty);
            set => SetValue(CurrentDatabaseLabelProperty, value);
        }

        public string CurrentDatabaseToolTip
        {
            get => GetValue<string>(CurrentDatabaseToolTipProperty);
            set => SetValue(CurrentDatabaseToolTipProperty, value);
        }

        /// <summary>
        /// A placeholder put in place of non-empty attribute values whose display level is
        /// BlackPasswordUnmaskable. ConnectInBackground drops every attribute still holding exactly
        /// this text, so the placeholder is not passed into the connection string. A value the user
        /// types that equals the placeholder is dropped in the same way.
        /// </summary>
        private const string DummyHiddenPassword = "$bribetra######bribetra$";

        /// <summary>
        /// Evaluated on every read and raises no change notification. A privilege change after the
        /// binding has read it is therefore not reflected.
        /// </summary>
        public bool CanTopUpLicense
        {
            get => UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_license_acquire_shop");
        }

        public bool AllowChangeDatabase
        {
            get => GetAllowChangeDatabase(owner, executionOptions);
        }

        /// <summary>
        /// The user may change the database only if more than one database is defined and the
        /// connection manager does not force the default database. For example, with one defined
        /// database canChoose is false; with three defined databases and forcing switched on, the
        /// result is still false.
        /// </summary>
        public bool GetAllowChangeDatabase(GlobalState owner, ExecutionOptions executionOptions)
        {
            var canChoose = DataContext.Current.GetConnectionManager(owner, executionOptions).DefinedDatabases.NumberOfDefinedDatabases > 1;

            var forceDefaultDatabase = DataContext.Current.GetConnectionManager(owner, executionOptions).ForceConnectionToDefaultDatabase;

            return canChoose && !forceDefaultDatabase;
        }

        public string DatabaseSearchText
        {
            get => GetValue<string>(DatabaseSearchTextProperty);
            set => SetValue(DatabaseSearchTextProperty, value);
        }

        /// <summary>
        /// Reading this builds Databases when it is stale. It counts top-level groups, including
        /// the pinned and recently used ones, so a search that matches only favourite entries still
        /// yields false.
        /// </summary>
        public bool IsSearchWithoutMatches
        {
            get => !string.IsNullOrEmpty(DatabaseSearchText) && (Databases?.Count ?? 0) == 0;
        }

        /// <summary>
        /// An empty search matches every database. Otherwise the search text must occur anywhere in
        /// FullName, ignoring case. A null FullName makes the lifted comparison null &gt;= 0, which
        /// is false, so that database does not match.
        /// </summary>
        private static bool databaseMatches(SerializableDatabase g, string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                return true;
            }

            return g.FullName?.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Builds, once per cache lifetime, one view model per group that still has usable
        /// databases. A database passes four filters in order: the data-cache licence, its own
        /// licence, the application rule in IsDatabaseChosenByApplicationLogic, and the validity of
        /// its definition including children. Each filter stage traces the names it drops, and
        /// groups left empty are omitted entirely.
        /// </summary>
        private List<DatabaseGroupViewModel> GetDatabaseGroupViewModels(
            ConnectionManager instance
        )
        {
            // Double-checked locking: the first test avoids the lock on every read once the cache
            // is filled. The second test, inside the lock, stops a second caller that waited for
            // the lock from building the list again.
            if (_DatabaseGroups == null)
            {
                lock (_DatabaseGroupsLock)
                {
                    if (_DatabaseGroups == null)
                    {
                        var ret = new List<DatabaseGroupViewModel>();

                        // Groups are processed by SortingOrder and then by Name. This order
                        // carries through to the top level of the tree, because Databases iterates
                        // the cached list as it is.
                        foreach (var databaseGroup in
                            instance
                                .DefinedDatabases
                                .DatabaseGroups
                                .OrderBy(g => g.SortingOrder)
                                .ThenBy(
                                    i => i.Name
                                )
                        )
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Select licensed databases in the database group '{databaseGroup.Name}'.",
                                "itgenlol034"
                            );

                            // Trying to open a database in a group for which the license is missing, gives an unhelpful exception.
                            //
                            var dataCacheLicensed = KnownProviders.IsProviderAllowed(owner, executionOptions, "DataCache");

                            // && binds tighter than ||, so the test reads: (no data-cache
                            // connection string and no encrypted one) || dataCacheLicensed. For
                            // example, a database with a data-cache string passes only when the
                            // DataCache provider is licensed, while one without any passes
                            // regardless. Either way, IsUseLicensed must also hold.
                            var licensedDatabases = databaseGroup.Databases
                                .Where(
                                    g =>
                                        (
                                            string.IsNullOrEmpty(g.DataCacheConnectionString)
                                            && string.IsNullOrEmpty(g.EncryptedDataCacheConnectionString)
                                            || dataCacheLicensed
                                        )
                                        && g.IsUseLicensed(owner, executionOptions)
                                )
                                .ToList();

                            // Names are compared rather than instances. Two databases in the same
                            // group that share a name count as licensed as soon as either one
                            // passes.
                            var licensedDatabaseNames =
                                new HashSet<string>(
                                    licensedDatabases.Select(r => r.Name)
                                    );

                            // OfType<string> drops null names, so a database without a name never
                            // appears in the unlicensed trace. The sequence is lazy and is
                            // evaluated by the JoinNull call that follows.
                            var unlicensedDatabaseNames =
                                databaseGroup.Databases.Select(s => s.Name).Where(
                                    t => !licensedDatabaseNames.Contains(t)
                                    ).OfType<string>();

                            var unlicensedDatabaseNamesString = StringifyFormat.JoinNull(
                                ", ",
                                unlicensedDatabaseNames
                            );

                            // Each trace in this method is written only when its joined list of
                            // names is non-empty, so a group in which every database passes writes
                            // no unlicensed, not-chosen or invalid lines.
                            if (!string.IsNullOrEmpty(unlicensedDatabaseNamesString))
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Use is not allowed by the license installed for these databases in group " +
                                    $"'{databaseGroup.Name}': {unlicensedDatabaseNamesString}",
                                    "itgenlol035"
                                );
                            }

                            if (licensedDatabases.Any())
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Select licensed and allowed databases in the group " +
                                    $"'{databaseGroup.Name}' with label '{databaseGroup.TreeLabel}'.",
                                    "itgenlol036"
                                );

                                // The two filters are exact complements. Each licensed database is
                                // checked by IsDatabaseUseAllowed twice: once to keep it and once
                                // to list it in the trace.
                                var databasesLicensedAndApplicationChosen = licensedDatabases
                                    .Where(IsDatabaseChosenByApplicationLogic)
                                    .ToArray();

                                var licensedButNotApplicationChosenDatabaseNames = licensedDatabases
                                    .Where(IsDatabaseNotChosenByApplicationLogic)
                                    .Select(u => u.Name).OfType<string>().ToArray();

                                var databasesLicenseButNotApplicationChosenNamesString = StringifyFormat.JoinNull(
                                    ", ",
                                    licensedButNotApplicationChosenDatabaseNames
                                );

                                if (!string.IsNullOrEmpty(databasesLicenseButNotApplicationChosenNamesString))
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Use is allowed by the license but not by the application of these databases in group " +
                                        $"'{databaseGroup.Name}': {databasesLicenseButNotApplicationChosenNamesString}",
                                        "itgenlol037"
                                    );
                                }

                                if (databasesLicensedAndApplicationChosen.Any())
                                {
                                    // Only databases whose definition is valid including children
                                    // reach the tree. Except yields the rejected ones for the
                                    // trace; note that it also merges duplicates by equality.
                                    var validDatabases = databasesLicensedAndApplicationChosen
                                        .Where(x => x.IsValidIncludingChildren)
                                        .ToArray();

                                    var invalidDatabaseNames =
                                        databasesLicensedAndApplicationChosen.Except(validDatabases)
                                        .Select(u => u.Name).OfType<string>().ToArray();

                                    var invalidDatabaseNamesNamesString = StringifyFormat.JoinNull(
                                        ", ",
                                        invalidDatabaseNames
                                    );

                                    if (!string.IsNullOrEmpty(invalidDatabaseNamesNamesString))
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Use is allowed by both the license and the application, but the definition is not valid " +
                                            $"of these databases in group " +
                                            $"'{databaseGroup.Name}': {invalidDatabaseNamesNamesString}",
                                            "itgenlol062"
                                        );
                                    }

                                    // A group view model is added only when at least one database
                                    // survives all four filters. A group whose databases all fail
                                    // a filter is absent from the tree, not shown empty.
                                    if (validDatabases.Any())
                                    {
                                        var databaseGroupImage = UtilityBase.Current.GetImageForDatabaseGroup(owner, executionOptions, databaseGroup, false);

                                        ret.Add(new DatabaseGroupViewModel(
                                            databaseGroup,
                                            databaseGroupImage,
                                            validDatabases
                                        ));
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"There are no allowed and valid databases in the group " +
                                            $"'{databaseGroup.Name}'.",
                                            "itgenlol038"
                                        );
                                    }
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"There are no allowed databases in the group " +
                                        $"'{databaseGroup.Name}'.",
                                        "itgenlol039"
                                    );
                                }
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"There are no licensed databases in the group " +
                                    $"'{databaseGroup.Name}'.",
                                    "itgenlol040"
                                );
                            }
                        }

                        // The cache is assigned before the identifier check, so a failure inside
                        // that check cannot undo the build. The check itself catches its own
                        // exceptions anyway.
                        _DatabaseGroups = ret;

                        CheckDatabaseIdentifierUniqueness(instance);
                    }
                }
            }

            return _DatabaseGroups;
        }

        /// <summary>
        /// Warns once for each Id shared by more than one defined database, across all groups and
        /// whether licensed or not. For example, three databases carrying the same Id produce one
        /// warning with a count of 3 that lists all three full names. Any exception is reduced to a
        /// warning trace, so the group build it runs in still completes.
        /// </summary>
        private void CheckDatabaseIdentifierUniqueness(ConnectionManager instance)
        {
            try
            {
                foreach (
                    var duplicatedDatabaseIdentifier in
                        instance
                            .DefinedDatabases
                            .DatabaseGroups
                            .SelectMany(g => g.Databases)
                            .ToList()
                            .GroupBy(p => p.Id)
                            .Where(q => q.Count() > 1)
                ) {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"The database identifier '{duplicatedDatabaseIdentifier.Key}' is carried by " +
                        $"{duplicatedDatabaseIdentifier.Count():N0} databases, so it identifies none of them: {
                            string.Join(
                                ", ",
                                duplicatedDatabaseIdentifier.Select(r => $"'{r.FullName}'")
                            )}.",
                        "itgenlol066",
                        count: duplicatedDatabaseIdentifier.Count(),
                        level: LoggingLevel.Warning
                    );
                }
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Reporting the databases sharing an identifier failed and is skipped. {ex}",
                    "itgenlol066",
                    level: LoggingLevel.Warning
                );
            }
        }

        /// <summary>
        /// Throws away the cached list of database groups, so that <see cref="Databases"/> is built afresh.
        /// </summary>
        private void InvalidateDatabaseGroupsCache()
        {
            // Not taken under _DatabaseGroupsLock. Callers pair this with Databases = null so that
            // the next read rebuilds both the groups and the tree.
            _DatabaseGroups = null;
        }

        /// <summary>
        /// Lazily builds the tree: licensed groups filtered by the search text, followed by
        /// favourite groups inserted at the front. When not searching, the build may also set
        /// CurrentDatabase, which runs its change callback from inside this getter while
        /// _DatabasesLock is held. A build raced by the setter is returned to its caller but not
        /// cached.
        /// </summary>
        public AsyncObservableCollection<ConnectionGroup> Databases
        {
            get
            {
                if (_Databases == null)
                {
                    lock (_DatabasesLock)
                    {
                        if (_Databases == null)
                        {
                            // Built in a local and assigned once.
                            //
                            // Guarded against a property change which raced this build: see _DatabasesGeneration.
                            //
                            var generationAtStart = Interlocked.Read(ref _DatabasesGeneration);
                            // Built in a local collection and published only at the end, so a
                            // reader that skips the lock never sees a half-filled tree in
                            // _Databases.
                            var builtDatabases = new AsyncObservableCollection<ConnectionGroup>();

                            // Becomes true when an existing CurrentDatabase is found among the
                            // listed databases. It decides below whether a default has to be
                            // picked.
                            var hasSelected = false;

                            // Full names of every listed database, passed to
                            // FavoriteDatabases.Resolve in AddCommonDataSources. When searching,
                            // it holds only the matching databases.
                            var databaseNames = new List<string>();

                            // Every call to GetDatabaseGroupViewModels receives this manager, but
                            // the group cache uses it only on the build that fills the cache.
                            var dataSourceManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                            // Keeping the search stable across the two passes below.
                            //
                            var searchText = DatabaseSearchText;
                            var filteringWhileSearching = !string.IsNullOrEmpty(searchText);

                            // Read once, before the loop. Any change of CurrentDatabase made later
                            // in this getter does not affect which entries are marked selected.
                            var currentDatabaseName = CurrentDatabase?.Name;

                            foreach (
                                var databaseGroupViewModel in
                                    GetDatabaseGroupViewModels(dataSourceManager)
                            )
                            {
                                var databaseGroup = databaseGroupViewModel.DatabaseGroup;
                                // These databases already passed the licence, application and
                                // validity filters when the groups were cached. Only the search
                                // filter is applied afresh on each build.
                                var selectedDatabases = databaseGroupViewModel.LicensedUsableOrderedDatabases;

                                // A search narrows each group to the databases whose FullName
                                // contains the text, ignoring case. The cached groups themselves
                                // are left untouched.
                                if (filteringWhileSearching)
                                {
                                    selectedDatabases = selectedDatabases
                                        .Where(g => databaseMatches(g, searchText))
                                        .ToArray();
                                }

                                // Skipping empty groups makes a search hide every group without
                                // matches instead of showing it with a count of zero.
                                if (!selectedDatabases.Any())
                                {
                                    continue;
                                }

                                // The header shows the count after search filtering. For example,
                                // the label Production with 3 matches becomes "Production (3)",
                                // using N0 formatting so that large counts get group separators.
                                var databaseGroupName = string.Format(
                                    "{0} ({1:N0})",
                                    databaseGroup.TreeLabel,
                                    selectedDatabases.Length
                                );

                                // Both the parent group name and the database name must match,
                                // because database names alone may repeat across groups. For
                                // example, a current database named Sales in group East marks only
                                // East, even when group West also lists a Sales.
                                var currentBelongsToThisGroup =
                                    string.Equals(CurrentDatabase?.Parent?.Name, databaseGroup.Name)
                                    && selectedDatabases.Any(
                                        g => string.Equals(g.Name, currentDatabaseName)
                                    );

                                // The fourth argument marks the group selected when it holds the
                                // current database. The fifth expands it in that case or whenever
                                // a search is active.
                                var connectionGroup = new ConnectionGroup(
                                    databaseGroupViewModel.GroupIcon,
                                    databaseGroupName,
                                    databaseGroup.ToolTip,
                                    currentBelongsToThisGroup,
                                    // Toegevoegd, anders wordt een resultaat wel getoond, maar zonder de onderliggende databases omdat niet uitgeklapt wordt.
                                    //
                                    currentBelongsToThisGroup || filteringWhileSearching
                                );

                                builtDatabases.Add(connectionGroup);

                                // Within a group, databases are listed by SortingOrder and then by
                                // Name, whatever order the cached array holds.
                                foreach (
                                    var database in
                                        selectedDatabases
                                            .OrderBy(g => g.SortingOrder)
                                            .ThenBy(g => g.Name)
                                )
                                {
                                    // Only a database in the group that holds the current database
                                    // can be marked selected. The name alone is not enough.
                                    var databaseIsSelected = currentBelongsToThisGroup
                                        && string.Equals(currentDatabaseName, database.Name);

                                    // The |= makes hasSelected stay true once any database has
                                    // matched.
                                    hasSelected |= databaseIsSelected;

                                    var databaseViewModel = new Connection(
                                        UtilityBase.Current.GetImageForDatabase(owner, executionOptions, database, databaseGroup),
                                        database.TreeLabel,
                                        database.GetToolTip(
                                            owner,
                                            executionOptions,
                                            dataSourceManager
                                        ),
                                        database,
                                        databaseIsSelected
                                    );

                                    // The pin state is read from the favourites store for each
                                    // database, so a pin toggled elsewhere shows up after the next
                                    // rebuild.
                                    databaseViewModel.IsPinned = FavoriteDatabases.IsPinned(
                                        owner,
                                        executionOptions,
                                        database
                                    );

                                    connectionGroup.Databases.Add(databaseViewModel);

                                    // Databases without a full name are still listed, but they are
                                    // not offered to the favourites resolution.
                                    if (!string.IsNullOrEmpty(database.FullName))
                                    {
                                        databaseNames.Add(database.FullName);
                                    }
                                }
                            }

                            // The default selection below runs only when no search is active, so
                            // typing a search never changes CurrentDatabase. With no groups left,
                            // the database is cleared; when nothing matched the current one, a
                            // default may be picked.
                            if (filteringWhileSearching)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Searching the databases on '{searchText}' left {databaseNames.Count:N0} of them.",
                                    "itgenlol057",
                                    count: databaseNames.Count
                                );
                            }
                            else if (builtDatabases.Count == 0)
                            {
                                // Vanaf 20161202 geen default database meer selecteren.
                                //
                                CurrentDatabase = null;
                            }
                            else if (!hasSelected)
                            {
                                // The favourite groups are inserted only later, by
                                // AddCommonDataSources, so this is the first licensed group. A
                                // database is picked only when that group has at most five
                                // entries. For example, with 3 entries the first one becomes
                                // current and the group is expanded; with 7 entries
                                // CurrentDatabase is cleared and the user has to choose.
                                var groupWithDatabase = builtDatabases.FirstOrDefault();

                                if (groupWithDatabase != null)
                                {
                                    if (groupWithDatabase.Databases.Count <= 5)
                                    {
                                        var databaseModel = groupWithDatabase.Databases.FirstOrDefault();

                                        if (databaseModel?.BackingDatabase != null)
                                        {
                                            // Setting this runs CurrentDatabase_PropertyChanged
                                            // synchronously, while _DatabasesLock is held, and
                                            // that callback loads the data container panels for
                                            // the picked database.
                                            CurrentDatabase = databaseModel.BackingDatabase;

                                            databaseModel.IsSelected = true;

                                            groupWithDatabase.IsExpanded = true;
                                            groupWithDatabase.IsSelected = true;

                                            IsExpanded = true;
                                        }
                                        else
                                        {
                                            CurrentDatabase = null;
                                        }
                                    }
                                    else
                                    {
                                        CurrentDatabase = null;
                                    }
                                }
                                else
                                {
                                    CurrentDatabase = null;
                                }
                            }

                            // Called for every build, searching or not. Favourites are therefore
                            // resolved fresh each time, which is why pin and repair changes need
                            // only Databases = null and not a group cache invalidation.
                            AddCommonDataSources(
                                builtDatabases,
                                dataSourceManager,
                                databaseNames,
                                searchText
                            );

                            // If the setter ran during the build, the counter has moved on. The
                            // result is then not published, so the next read builds again with the
                            // newer search text or favourites.
                            if (Interlocked.Read(ref _DatabasesGeneration) == generationAtStart)
                            {
                                _Databases = builtDatabases;
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"The list of databases built for generation {
                                        generationAtStart:N0} is dropped, since generation {
                                        Interlocked.Read(ref _DatabasesGeneration):N0} was asked for while it was being built.",
                                    "itgenlol063"
                                );

                                // The dropped build is still returned to this caller, unless a
                                // concurrent build has already published a list, in which case
                                // that list wins.
                                return _Databases ?? builtDatabases;
                            }
                        }
                    }
                }

                return _Databases;
            }

            // The assigned value is ignored: assigning anything, including null, marks the tree
            // stale. The counter is raised before the field is cleared, so a build in progress
            // will see the change when it checks the counter at its end.
            private set
            {
                Interlocked.Increment(ref _DatabasesGeneration);

                _Databases = null;
                // The view re-reads Databases in response, which runs the lazy build in the
                // getter.
                OnPropertyChanged("Databases");
            }
        }

        /// <summary>
        /// Adds the recently used and pinned groups at the front of the tree. Recently used is
        /// inserted at index 0 first and Pinned after it, so the final order is Pinned, then
        /// Recently used, then the licensed groups.
        /// </summary>
        private void AddCommonDataSources(
            AsyncObservableCollection<ConnectionGroup> target,
            ConnectionManager dataSourceManager,
            IEnumerable<string> databaseNames,
            string searchText
        )
        {
            // Resolve matches the stored favourites against the defined databases, given the names
            // currently listed. Entries that match nothing come back unresolved, with a reason.
            var everything = FavoriteDatabases.Resolve(owner, executionOptions, dataSourceManager.DefinedDatabases, databaseNames);

            // While searching, resolved entries are all kept, and unresolved entries are kept only
            // when their FullName contains the search text, ignoring case.
            if (!string.IsNullOrEmpty(searchText))
            {
                everything = everything
                    .Where(
                        g => g.IsResolved
                             || g.FullName.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0
                    )
                    .ToList();
            }

            // Without any entries, neither favourite group is added.
            if (everything.Count == 0)
            {
                return;
            }

            AddCommonDataSourceGroup(
                target,
                dataSourceManager,
                everything,
                FavoriteDatabaseKind.RecentlyUsed,
                TranslationHelper.Translations?.fenladex_recently_used,
                "/Resources/history_16.png"
            );

            AddCommonDataSourceGroup(
                target,
                dataSourceManager,
                everything,
                FavoriteDatabaseKind.Pinned,
                TranslationHelper.Translations?.fenladex_favorites,
                "/Resources/favourite_16.png"
            );
        }

        /// <summary>
        /// Adds one favourite group of the given kind at index 0, and only when at least one entry
        /// of that kind exists. Every entry gets a row: unresolved ones with a warning icon and
        /// their reason as tooltip, resolved ones with the database's own icon and tooltip.
        /// </summary>
        private void AddCommonDataSourceGroup(
            AsyncObservableCollection<ConnectionGroup> target,
            ConnectionManager dataSourceManager,
            IReadOnlyList<FavoriteDatabaseEntry> everything,
            FavoriteDatabaseKind kind,
            string label,
            string iconResourceUri
        )
        {
            var entries = everything.Where(g => g.Kind == kind).ToList();

            if (entries.Count == 0)
            {
                return;
            }

            // The header interpolates the label with its count, so a missing translation gives "
            // (2)" for two entries. The tooltip falls back to an empty string in that case.
            var group = new ConnectionGroup(
                UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, iconResourceUri),
                $"{label} ({entries.Count:N0})",
                label ?? string.Empty,
                false,
                // Altijd uitgeklapt.
                //
                true
            );

            foreach (var entry in entries)
            {
                // An unresolved entry is wrapped with the favourite entry itself instead of a
                // database. PinCommand then removes it, and RepairFavoriteCommand is enabled only
                // for such rows.
                if (!entry.IsResolved)
                {
                    // Staat wel in het bestand, maar wijst nergens meer heen.
                    //
                    group.Databases.Add(new Connection(
                        UtilityBase.Current.CreateWpfImageSourceFromResourceUri(
                            owner, executionOptions, "/Resources/warning_16.png"
                        ),
                        entry.FullName,
                        entry.UnresolvedReason ?? string.Empty,
                        entry
                    ));

                    continue;
                }

                // A resolved entry is shown by its favourite FullName, while its icon and tooltip
                // come from the database it resolved to and that database's parent group.
                var connection = new Connection(
                    UtilityBase.Current.GetImageForDatabase(owner, executionOptions, entry.Database, entry.Database.Parent),
                    entry.FullName,
                    entry.Database.GetToolTip(owner, executionOptions, dataSourceManager),
                    entry.Database,
                    false
                );

                // Only rows in the Pinned group show as pinned. A database that is both pinned and
                // recently used appears unpinned in the Recently used group.
                connection.IsPinned = kind == FavoriteDatabaseKind.Pinned;

                group.Databases.Add(connection);
            }

            target.Insert(0, group);
        }

        /// <summary>
        /// Runs on every change of CurrentDatabase. It refreshes whether LogOn can execute,
        /// rebuilds the labels, and reloads the data container panels. Any exception, such as the
        /// missing-alias validation thrown while loading the panels, is passed to
        /// HandleUnexpectedException instead of escaping the property system.
        /// </summary>
        private static void CurrentDatabase_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LogOnViewModel v)
            {
                try
                {
                    // Updated first, so the logon button already reflects the new database even if
                    // loading its panels fails below.
                    v.NotifyExecuteChanged(v.LogOnCommand);

                    DraritixTrace.WriteLine(
                        v.Owner,
                        v.ExecutionOptions,
                        $"Handle changing database.",
                        "itgenlol041"
                    );

                    v.UpdateDatabaseLabels();

                    v.LoadDataContainersOfCurrentDatabase(v.Owner, v.ExecutionOptions);
                }
                catch (Exception exception)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(
                        v.Owner,
                        v.ExecutionOptions,
                        null,
                        exception
                    );
                }
            }
        }

        /// <summary>
        /// Marks the tree stale and notifies IsSearchWithoutMatches, whose value depends on the
        /// rebuilt tree. The cached groups are kept, so a search only re-filters them and does not
        /// repeat the licence checks.
        /// </summary>
        private static void DatabaseSearchText_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var v = d as LogOnViewModel;

            if (v == null)
            {
                return;
            }

            try
            {
                v.Databases = null;
                v.OnPropertyChanged("IsSearchWithoutMatches");
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                    v.Owner,
                    v.ExecutionOptions,
                    $"Searching the databases failed and is skipped. {exception}",
                    "itgenlol058",
                    level: LoggingLevel.Warning
                );
            }
        }

        /// <summary>
        /// Returning DependencyProperty.UnsetValue rejects the new value and keeps the current one.
        /// Null passes through, so clearing CurrentDatabase is allowed.
        /// </summary>
        private static object CoerceCurrentDatabase(DependencyObject d, object value)
        {
            if (d is LogOnViewModel && value != null && !(value is SerializableDatabase))
            {
                return DependencyProperty.UnsetValue;
            }

            return value;
        }

        /// <summary>
        /// Derives the expiration display from the build expiration date. A date before the
        /// sentinel counts as an expiry. A null date, or one on or after the sentinel, counts as
        /// none and clears the text and both flags.
        /// </summary>
        private static void ApplicationBuildExpirationDateUtc_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LogOnViewModel v)
            {
                // The comparison is strict, so 31 December 2999 itself already counts as no
                // expiry.
                if (v.ApplicationBuildExpirationDateUtc.HasValue &&
                    v.ApplicationBuildExpirationDateUtc < ApplicationBuildExpirationMaximumValueStoredAsUndefined)
                {
                    try
                    {
                        // The translated pattern is formatted with the date. A FormatException
                        // from a faulty pattern is traced and handled, the text keeps its previous
                        // value, and the flags below are still set.
                        v.ApplicationBuildExpirationText = StringifyFormat.FormatSafe(
                            DataContext.Current.Translations.fenladex_build_status_text_with_expiration,
                            v.ApplicationBuildExpirationDateUtc
                        );
                    }
                    catch (FormatException ex)
                    {
                        DraritixTrace.WriteLine(
                          v.Owner,
                          v.ExecutionOptions,
                          StringifyFormat.FormatSafe(
                              "Ignoring exception formatting expiration date using {0}.",
                              DataContext.Current.Translations.fenladex_build_status_text_with_expiration
                          ),
                          "itgenlol042",
                          level: LoggingLevel.Warning
                      );

                        ApplicationErrorHelper.HandleUnexpectedException(
                            v.Owner,
                            v.ExecutionOptions,
                            null,
                            ex,
                            false,
                            null,
                            false
                        );
                    }

                    // The difference is measured in days from now. For example, an expiry 12.5
                    // days ahead gives 12.5, so the build counts as expiring soon; 45 days ahead
                    // does not. A date already past gives a negative number and also counts as
                    // expiring soon.
                    var expiryDifference = (v.ApplicationBuildExpirationDateUtc.Value - DateTime.UtcNow).TotalDays;

                    v.IsExpiringSoon = expiryDifference <= 30;
                    v.HasExpiry = true;
                }
                else
                {
                    v.ApplicationBuildExpirationText = null;

                    v.IsExpiringSoon = false;
                    v.HasExpiry = false;
                }
            }
        }

        /// <summary>
        /// Dates at or beyond this value are read as no expiry at all, which lets a build carry a
        /// far-future date instead of null.
        /// </summary>
        private static readonly DateTime ApplicationBuildExpirationMaximumValueStoredAsUndefined =
            new DateTime(2999, 12, 31, 0, 0, 0, DateTimeKind.Utc);

        public ICommand FocusFirstRelevantField
        {
            get => _FocusFirstRelevantField;
            set => _FocusFirstRelevantField = value;
        }

        public static readonly DependencyProperty AllowSavePasswordToKeychainProperty = DependencyProperty.Register(
            "AllowSavePasswordToKeychainProperty",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty AllowUseKeychainProperty = DependencyProperty.Register(
            "AllowUseKeychainProperty",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty AllowAutoLogOnProperty = DependencyProperty.Register(
            "AllowAutoLogOnProperty",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public static readonly DependencyProperty AllowDiagnosticsProperty = DependencyProperty.Register(
            "AllowDiagnosticsProperty",
            typeof(bool),
            typeof(LogOnViewModel)
        );

        public bool AllowSavePasswordToKeychain
        {
            get => GetValue<bool>(AllowSavePasswordToKeychainProperty);
            set => SetValue(AllowSavePasswordToKeychainProperty, value);
        }

        public bool AllowUseDraritixKeychain
        {
            get => GetValue<bool>(AllowUseKeychainProperty);
            set => SetValue(AllowUseKeychainProperty, value);
        }

        public bool AllowAutoLogOn
        {
            get => GetValue<bool>(AllowAutoLogOnProperty);
            set => SetValue(AllowAutoLogOnProperty, value);
        }

        public static readonly DependencyProperty ForumsUriProperty = DependencyProperty.Register(
            "ForumsUri",
            typeof(string),
            typeof(LogOnViewModel)
        );

        public string ForumsUri
        {
            get => GetValue<string>(ForumsUriProperty);
            private set => SetValue(ForumsUriProperty, value);
        }

        /// <summary>
        /// LogOn may run only with a current database. NotifyExecuteChanged re-evaluates this when
        /// the database changes and when a logon code or password changes in a panel.
        /// </summary>
        public RelayCommand LogOnCommand
        {
            get => _LogOnCommand ??= new RelayCommand(LogOn, LogOnCanExecute);
        }

        /// <summary>
        /// Enabled for any tree row. Pin decides itself whether to toggle a resolved database or to
        /// remove an unresolved favourite.
        /// </summary>
        public RelayCommand PinCommand
        {
            get => _PinCommand ??= new RelayCommand(
                Pin,
                connection => connection is Connection
            );
        }

        /// <summary>
        /// Enabled only for rows flagged IsUnresolved, meaning favourites that point at no defined
        /// database.
        /// </summary>
        public RelayCommand RepairFavoriteCommand
        {
            get => _RepairFavoriteCommand ??= new RelayCommand(
                RepairFavorite,
                connection => (connection as Connection)?.IsUnresolved == true
            );
        }

        /// <summary>
        /// Opens the repair dialog for one unresolved favourite as a modal dialog. When the dialog
        /// reports a change, the tree is marked stale, and the favourites are resolved again on the
        /// next read. Failures are traced as warnings and do not reach the user.
        /// </summary>
        private void RepairFavorite(Connection connection)
        {
            try
            {
                if (connection?.Favorite == null)
                {
                    return;
                }

                var repairOwner = GlobalState.ForWpf(this, nameof(RepairFavoriteWindow));

                var viewModel = new RepairFavoriteViewModel(
                    repairOwner,
                    executionOptions,
                    connection.Favorite,
                    DataContext.Current.GetConnectionManager(owner, executionOptions)
                );

                var window = new RepairFavoriteWindow(
                    repairOwner,
                    executionOptions,
                    viewModel
                );

                window.ShowDialog(repairOwner, executionOptions);

                // Because favourites are resolved on every build, clearing Databases is enough
                // here, and the cached licensed groups remain valid.
                if (viewModel.Changed)
                {
                    Databases = null;
                }
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Repairing the favorite failed and is skipped. {exception}",
                    "itgenlol065",
                    level: LoggingLevel.Warning
                );
            }
        }

        /// <summary>
        /// Toggles the pin of a resolved database, or removes an unresolved favourite from the
        /// list. Every path that changes the favourites store marks the tree stale so that the
        /// Pinned group is rebuilt. A refused pin leaves both the row and the tree unchanged.
        /// </summary>
        private void Pin(Connection connection)
        {
            try
            {
                if (connection == null)
                {
                    return;
                }

                // Op een favoriet, al dan niet opgelost: eraf.
                //
                if (connection.IsUnresolved || connection.BackingDatabase == null)
                {
                    // With no database behind the row, the entry is removed by its stored full
                    // name, or by the row label when the favourite is missing, and Guid.Empty is
                    // passed as its identifier.
                    FavoriteDatabases.Remove(
                        owner,
                        executionOptions,
                        connection.Favorite?.FullName ?? connection.Label,
                        Guid.Empty
                    );

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Favorite '{connection.Favorite?.FullName ?? connection.Label}', which points at no database, is taken off the list.",
                        "itgenlol064"
                    );

                    Databases = null;

                    return;
                }

                // The new state is the inverse of what the row shows. For example, a row showing
                // pinned asks the store to unpin.
                var pinned = !connection.IsPinned;
                var database = connection.BackingDatabase;

                // The row flag and the tree change only when the store accepts the change. A
                // refusal is traced as a warning and leaves both as they were.
                if (FavoriteDatabases.SetPinned(owner, executionOptions, database, pinned))
                {
                    connection.IsPinned = pinned;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Database '{database.FullName}' pinned as favorite: {pinned}.",
                        "itgenlol054"
                    );

                    Databases = null;
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Pinning database '{database.FullName}' as favorite was refused.",
                        "itgenlol055",
                        level: LoggingLevel.Warning
                    );
                }
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Changing the favorites failed and is skipped. {exception}",
                    "itgenlol056",
                    level: LoggingLevel.Warning
                );
            }
        }

        public RelayCommand DiagnosticsCommand
        {
            get => _DiagnosticsCommand ??= new RelayCommand(Diagnostics);
        }

        public RelayCommand UpgradeLicenseCommand
        {
            get => _UpgradeLicenseCommand ??= new RelayCommand(UpgradeLicense);
        }

        /// <summary>
        /// Checks the licence on the UI thread, then starts the connection on a worker thread and
        /// returns at once, so the dialog stays responsive. A licence refusal is thrown as a
        /// licence exception, which the catch block hands to HandleUnexpectedException, and no
        /// connection is attempted.
        /// </summary>
        private void LogOn()
        {
            try
            {
                // Cleared before the attempt, so only a token refresh reported during this logon
                // causes stored tokens to be removed.
                _RefreshedToken = false;

                if (!LicenseHelper.IsApplicationAllowedByLicense(
                    owner,
                    executionOptions,
                    false,
                    out var title,
                    out var message,
                    out var code))
                {
                    // When the licence check gives no code, a fixed fallback code is used so that
                    // the exception still carries one.
                    if (string.IsNullOrEmpty(code))
                    {
                        code = "itgenlic055";
                    }

                    var licenseInfo = Draritix.Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions);

                    throw new DraritixLicenceException(
                        owner,
                        executionOptions,
                        code,
                        DataContext.Current.Translations.fenladex_license_only_allowed_after_approval_text,
                        DataContext.Current.Translations.fenladex_license_only_allowed_after_approval_hint,
                        null,
                        null,
                        licenseInfo?.NaturalKey
                    );
                }

                // ConnectInBackground handles its own exceptions, so the continuation sees a
                // faulted task only for exceptions thrown outside its try block, such as from the
                // first dispatcher call or from the close step at its end.
                Task.Run(ConnectInBackground).ContinueWith(
                    HandleConnectInBackgroundCompleted
                );
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    exception
                );
            }
        }

        public RelayCommand OpenDiscoveryCommand
        {
            get => _OpenDiscoveryCommand ??= new RelayCommand(OpenDiscovery);
        }

        /// <summary>
        /// Runs the focus command supplied from outside, if any. An exception from it is handled
        /// and not rethrown.
        /// </summary>
        private void FocusOnFirstRelevantField()
        {
            try
            {
                FocusFirstRelevantField?.Execute(null);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    exception
                );
            }
        }

        /// <summary>
        /// Reports that the current database cannot be used, then opens auto-discovery. When
        /// discovery yields connections and settings files exist, the definitions are read again,
        /// both caches are dropped, and the previously current database is looked up again by name.
        /// </summary>
        private void PublishCurrentDatabaseCannotBeUsed(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                const string sampleId = "itgenlol016";

                var exception = new ValidationException(
                    owner,
                    executionOptions,
                    sampleId,
                    DataContext.Current.Translations.fenladex_lol016_user_message
                );

                // Handed to the error helper with the same flag arguments as the other non-fatal
                // reports in this class; the dialog continues to discovery afterwards.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    exception,
                    false,
                    null,
                    false
                );

                var gotConnections = UtilityBase.Current.OpenAutoDiscoveryDialog(
                    owner,
                    executionOptions,
                    false,
                    false
                );

                // Focus moves to the first field right after discovery, before the definitions are
                // read again.
                if (gotConnections)
                {
                    FocusOnFirstRelevantField();

                    var connectionConfiguration = SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions);

                    // With no settings files found, the definitions are left as they were and the
                    // caches are kept.
                    if (connectionConfiguration.SettingsFilesCount != 0)
                    {
                        // Keep the current database selected after reading the definitions again.
                        //
                        var currentDatabase = CurrentDatabase?.FullName;

                        // The current full name is captured before this call, because rereading
                        // the settings replaces the database definitions that CurrentDatabase came
                        // from.
                        DataContext.Current.GetConnectionManager(owner, executionOptions).ReadSettingsFromFiles(
                            owner,
                            executionOptions,
                            connectionConfiguration,
                            false,
                            true,
                            true,
                            true
                        );

                        // The group cache must be cleared before the tree, since the tree rebuild
                        // reads the group cache. The reverse order would rebuild the tree from the
                        // stale groups.
                        InvalidateDatabaseGroupsCache();
                        Databases = null;
                        OnPropertyChanged("Databases");

                        // Looks the database up again by its old full name. The Id passed as
                        // fallback comes from the CurrentDatabase instance from before the reread.
                        FindPreferredDatabase(currentDatabase, executionOptions, CurrentDatabase?.Id ?? Guid.Empty);
                    }
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    exception
                );
            }
        }

        public ICommand RequestSupportCommand
        {
            get => _RequestSupportCommand ??= new RelayCommand(
                RequestSupport
            );
        }

        public ICommand GoToForumsCommand
        {
            get => _GoToForumsCommand ??= new RelayCommand(
                GoToForums
            );
        }

        /// <summary>
        /// Null-tolerant, so callers may pass a command that has not been created yet.
        /// </summary>
        private void NotifyExecuteChanged(RelayCommand command)
        {
            command?.UpdateCanExecuteState();
        }

        /// <summary>
        /// Picks one of three label states. With a database, its group-and-name label and
        /// translated tooltip are shown. With none chosen but some defined, a bracketed choose
        /// prompt is shown. With nothing defined, the run-discovery prompt is shown. The tooltip is
        /// cleared in both cases without a database.
        /// </summary>
        private void UpdateDatabaseLabels()
        {
            if (CurrentDatabase != null)
            {
                this.CurrentDatabaseLabel = CurrentDatabase.GroupDatabaseNameAndShortDescription;
                this.CurrentDatabaseToolTip = Helpers.Translations.GetTranslation(
                    owner,
                    executionOptions,
                    CurrentDatabase.GetToolTip(
                        owner,
                        executionOptions,
                        DataContext.Current.GetConnectionManager(owner, executionOptions)
                    )
                );
            }
            else
            {
                if (DataContext.Current.GetConnectionManager(owner, executionOptions).DefinedDatabases.NumberOfDefinedDatabases > 0)
                {
                    this.CurrentDatabaseLabel = $"({DataContext.Current.Translations.fenladex_choose_a_connection})";
                    this.CurrentDatabaseToolTip = null;

                }
                else
                {
                    this.CurrentDatabaseLabel = DataContext.Current.Translations.fenladex_run_discovery_to_add_connections;
                    this.CurrentDatabaseToolTip = null;
                }
            }
        }

        /// <summary>
        /// Called from the worker thread during logon. Dispatcher.Invoke runs the update on the UI
        /// thread and blocks until it is done. Identical messages are skipped, so repeated status
        /// reports do not raise change notifications. The samplingId argument is not read.
        /// </summary>
        private void HandleStatus(string message, string samplingId)
        {
            var messageLocal = message;

            try
            {
                Dispatcher.Invoke(
                    () =>
                    {
                        try
                        {
                            if (!string.Equals(LogOnProgressStatus, messageLocal))
                            {
                                LogOnProgressStatus = messageLocal;
                            }
                        }
                        catch (TaskCanceledException)
                        {
                            // A TaskCanceledException raised inside the delegate is traced and
                            // swallowed, so the logon continues without the status update.
                            DraritixTrace.WriteLine(
                              owner,
                              executionOptions,
                              "TaskCanceledException 2",
                              "itgenlol048"
                            );
                        }
                    }
                );
            }
            catch (TaskCanceledException)
            {
                // Dispatcher.Invoke can throw TaskCanceledException when the dispatcher is
                // shutting down. It is traced and swallowed, so a closing window does not fail the
                // background logon.
                DraritixTrace.WriteLine(
                              owner,
                              executionOptions,
                              "TaskCanceledException 1",
                              "itgenlol049"
                            );
            }
        }

        /// <summary>
        /// Subscribed only while ConnectInBackground runs. Non-empty status reports are forwarded
        /// to the progress line, and token refresh events are recorded in _RefreshedToken. Every
        /// other event type is ignored, and the handler returns true in all cases, including after
        /// an exception.
        /// </summary>
        private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
        {
            try
            {
                if (e.EventType == EventType.StatusReport && e.Data is string message && !string.IsNullOrEmpty(message))
                {
                    DraritixTrace.WriteLine(
                      e.Owner,
                      e.ExecutionOptions,

                      StringifyFormat.FormatSafe("Updating status to '{0}'.", message),
                      "itgenlol050"
                    );

                    HandleStatus(message, "itgenlol007");
                }
                else if (e.EventType == EventType.OAuthTokenRefresh)
                {
                    _RefreshedToken = true;
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(e.Owner, e.ExecutionOptions, null, exception);
            }

            return true;
        }

        /// <summary>
        /// Chooses the starting database in up to three steps: by name, then by identifier, then,
        /// when both fail, the first tree row backed by a database. When a preferred name was given
        /// but not found, the user is told which database, if any, replaced it. The data container
        /// panels are then loaded for the result.
        /// </summary>
        private void FindPreferredDatabase(
            string preferredDatabaseName,
            ExecutionOptions executionOptions,
            Guid? preferredDatabaseId
        )
        {
            try
            {
                // This assignment runs the change callback only when the value actually changes.
                // The explicit LoadDataContainersOfCurrentDatabase call at the end covers the case
                // where it does not change.
                CurrentDatabase = FindDatabase(preferredDatabaseName, executionOptions);

                if (CurrentDatabase == null && preferredDatabaseId is not null)
                {
                    // If the database, e.g. a data container, was renamed, we would like to keep using its ID.
                    // This is an easy way to automatically adjust to the change.
                    //
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Database '{preferredDatabaseName}' not found. Try searching by ID '{preferredDatabaseId}'.",
                        "itgenlol051",
                        level: LoggingLevel.Warning
                    );

                    // Identifier lookup is tried only when a nullable identifier was given, which
                    // lets a renamed database still be found.
                    CurrentDatabase = DataContext.Current.GetConnectionManager(owner, executionOptions)
                        .GetDatabaseById(owner, executionOptions, preferredDatabaseId.Value);

                    if (CurrentDatabase == null)
                    {
                        // Not found, try to find the next best one.
                        if (Databases != null)
                        {
                            // The tree is searched front to back, so the Pinned and Recently used
                            // groups, which are inserted at the front, are searched before the
                            // licensed groups.
                            var foundDatabase = false;

                            foreach (var databaseGroup in Databases)
                            {
                                foreach (var database in databaseGroup.Databases)
                                {
                                    if (database.BackingDatabase != null)
                                    {
                                        CurrentDatabase = database.BackingDatabase;

                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Changed database to '{CurrentDatabase.Label}'.",
                                            "itgenlol052"
                                        );

                                        IsExpanded = true;
                                        // Both the group and the row are marked selected, so the
                                        // view shows the substitute highlighted and its group
                                        // expanded.
                                        databaseGroup.IsSelected = database.IsSelected = true;

                                        foundDatabase = true;

                                        break;
                                    }
                                }

                                // The inner break leaves only the loop over rows, so this flag is
                                // needed to stop the loop over groups as well.
                                if (foundDatabase)
                                {
                                    break;
                                }
                            }
                        }

                        // No message is shown when no preferred name was given. For example, with
                        // the name Sales missing and a substitute Archive chosen, the
                        // two-parameter message names both; with no substitute, the one-parameter
                        // message names only Sales.
                        if (!string.IsNullOrEmpty(preferredDatabaseName))
                        {
                            string message;

                            if (CurrentDatabase == null)
                            {
                                message = StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_connection_unavailable_none_par1"
                                    ),
                                    preferredDatabaseName
                                );
                            }
                            else
                            {
                                message = StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_connection_unavailable_other_chosen_par2"
                                    ),
                                    preferredDatabaseName,
                                    CurrentDatabase.FullName
                                );
                            }

                            // The exception carries both the preferred and the chosen name in its
                            // Data, and is reported at Info level through the error helper rather
                            // than thrown.
                            var exception = new ValidationException(
                                owner,
                                executionOptions,
                                "itgenlol001",
                                message
                            );

                            exception.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-producer-logon-set-current-preferred",
                                preferredDatabaseName,
                                false
                            );

                            exception.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-producer-logon-set-current-chosen",
                                CurrentDatabase?.FullName,
                                false
                            );

                            ApplicationErrorHelper.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                exception,
                                false,
                                null,
                                true,
                                null,
                                LoggingLevel.Info
                            );
                        }
                    }
                }

                // The explicit load covers the case where CurrentDatabase kept its value and the
                // change callback therefore did not run.
                LoadDataContainersOfCurrentDatabase(owner, executionOptions);
            }
            catch (Exception ex)
            {
                // The preferred name is attached to the exception data before handling, so the
                // report shows which database lookup failed.
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-producer-logon-set-current-preferred",
                    preferredDatabaseName,
                    false
                );

                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex
                );
            }
        }

        /// <summary>
        /// Rebuilds the data container panels for the current database. Attributes are fetched and
        /// sorted, unmaskable values are masked, and then one panel is created per container in
        /// Order and Alias order. Attributes are split into collapsible categories and default
        /// ones, stored credentials are applied, and the keychain and autofill options are
        /// refreshed. With no current database, the panel list ends up empty.
        /// </summary>
        private void LoadDataContainersOfCurrentDatabase(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The attributes are fetched for CurrentDatabase even when it is null.
            // decryptionFailed reports values that could not be decrypted, and leads to a warning
            // below instead of an exception.
            var providerAttributes = ProviderAttributesHelper.GetLogOnProviderAttributesFromDatabase(
                owner,
                executionOptions,
                null,
                DataContext.Current.GetConnectionManager(owner, executionOptions),
                CurrentDatabase,
                true,
                out var decryptionFailed
            );

            if (decryptionFailed)
            {
                GenericUIHelper.ReportMessage(
                    owner,
                    executionOptions,
                    null,
                    StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_logon_decryptb_failed_dot_par1,
                        CurrentDatabase.FullName
                    ),
                    null,
                    null,
                    MessageType.Warning,
                    "itgenlol009"
                );
            }

            // Cleared before any panel is added, so a validation exception thrown partway leaves
            // only the panels created before it.
            DataContainers.Clear();

            // List.Sort is not stable, so attributes with equal DisplayOrder may come out in any
            // order relative to each other.
            providerAttributes.Sort(
                (x, y) => Comparer<int>.Default.Compare(x.DisplayOrder, y.DisplayOrder)
            );

            // Values which may never be shown are replaced by a placeholder.
            //
            foreach (var providerAttribute in providerAttributes)
            {
                // Only non-empty string values are replaced. An empty or non-string value stays as
                // it is, so there is nothing for ConnectInBackground to strip later.
                if (providerAttribute.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.BlackPasswordUnmaskable)
                {
                    if (providerAttribute.Value is string value && !string.IsNullOrEmpty(value))
                    {
                        providerAttribute.Value = DummyHiddenPassword;
                        providerAttribute.ValueSource = "itgenlol053";
                    }
                }
            }

            if (CurrentDatabase != null)
            {
                var dataContainers = CurrentDatabase.DataContainers;
                // The container count decides below whether every container must carry an alias.
                var numberOfDataContainers = dataContainers.Count;

                // Stored credentials are fetched for all containers in one call and looked up per
                // container further down.
                var credentialsForDataContainers = Producer.UserSettings.GetCredentialsCache(owner, executionOptions)
                    .GetDatabaseCredentialsForDataContainers(
                        owner,
                        executionOptions,
                        CurrentDatabase,
                        dataContainers
                    );

                foreach (
                    var dataContainerDefinition in
                        dataContainers
                            .OrderBy(x => x.Order)
                            .ThenBy(x => x.Alias)
                )
                {
                    // With more than one container, every container except a credentials container
                    // needs an alias. For example, two plain containers with aliases "" and "crm"
                    // fail on the empty one; a single container may have an empty alias.
                    if (
                        numberOfDataContainers > 1
                        && string.IsNullOrEmpty(dataContainerDefinition.Alias)
                        && !(dataContainerDefinition is SerializableCredentialsDataContainer)
                    )
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenlol015",
                            StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_lol015_user_message_par2,
                                dataContainerDefinition.ProviderName,
                                dataContainerDefinition.Order
                            ),
                            StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_lol015_hint_par2,
                                CurrentDatabase.Label,
                                CurrentDatabase.SourceFileNamePath
                            )
                        );
                    }

                    // Attributes are matched to their container by reference equality on
                    // DataContainer, not by alias.
                    var dataContainerProviderAttributes = providerAttributes
                        .Where(x => x.DataContainer == dataContainerDefinition)
                        .ToList();

                    var dataContainerAlias = dataContainerDefinition.Alias;

                    string label;
                    string description;
                    string iconResourceName;

                    // A credentials container is labelled by its database segment. For example,
                    // with the list "*" the label is just the segment eu; with another list and
                    // alias crm it is "crm@eu".
                    if (dataContainerDefinition is SerializableCredentialsDataContainer credentialsDataContainer)
                    {
                        label = credentialsDataContainer.DataContainerList == "*"
                            ? credentialsDataContainer.DatabaseSegment
                            : dataContainerAlias + "@" + credentialsDataContainer.DatabaseSegment;

                        description = Helpers.Translations.GetTranslation(
                            owner,
                            executionOptions,
                            dataContainerDefinition.Description.IfNullOrEmpty(DataContext.Current.Translations.fenladex_db_via_crd_desc)
                        );

                        iconResourceName = "draritix_credentials_server_32.png";
                    }
                    else
                    {
                        // The provider, and with it the label, description and icon, is taken from
                        // the first attribute of this container when that attribute has one.
                        var firstReferencedProviderAttribute = dataContainerProviderAttributes.FirstOrDefault();

                        if (firstReferencedProviderAttribute?.Provider != null)
                        {
                            var provider = Helpers.Translations.GetTranslation(
                                owner,
                                executionOptions,
                                firstReferencedProviderAttribute.Provider.DisplayName
                            );

                            if (!string.IsNullOrEmpty(dataContainerAlias))
                            {
                                label = dataContainerAlias + ": " + provider;
                            }
                            else
                            {
                                label = provider;
                            }

                            description = Helpers.Translations.GetTranslation(
                                owner,
                                executionOptions,
                                dataContainerDefinition.Description.IfNullOrEmpty(firstReferencedProviderAttribute.Provider.Description)
                            );

                            iconResourceName = firstReferencedProviderAttribute.Provider.IconResourceName32;
                        }
                        else if (!string.IsNullOrEmpty(dataContainerDefinition.ProviderName))
                        {
                            // Without attributes to take it from, the provider is created from the
                            // container's ProviderName. When that also fails, the label falls back
                            // to the unknown text, with no description and the default icon.
                            var dataProvider = DataContext.Current.GetConnectionManager(owner, executionOptions).InstantiateProvider
                                (owner, executionOptions, dataContainerDefinition.ProviderName);

                            if (dataProvider != null)
                            {
                                var provider = Helpers.Translations.GetTranslation(
                                    owner,
                                    executionOptions,
                                    dataProvider.DisplayName
                                );

                                if (!string.IsNullOrEmpty(dataContainerAlias))
                                {
                                    label = dataContainerAlias + ": " + provider;
                                }
                                else
                                {
                                    label = provider;
                                }

                                description = Helpers.Translations.GetTranslation(
                                      owner,
                                      executionOptions,
                                    dataContainerDefinition.Description.IfNullOrEmpty(
                                        dataProvider.Description
                                    )
                                );

                                iconResourceName = dataProvider.IconResourceName32;
                            }
                            else
                            {
                                label = DataContext.Current.Translations.fenladex_unknown;
                                description = null;
                                iconResourceName = null;
                            }
                        }
                        else
                        {
                            label = DataContext.Current.Translations.fenladex_unknown;
                            description = null;
                            iconResourceName = null;
                        }
                    }

                    ImageSource icon;

                    // Icons are looked up under /Resources. Containers without an icon name get
                    // database_32.png.
                    if (!string.IsNullOrEmpty(iconResourceName))
                    {
                        icon = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(
                            owner,
                            executionOptions,
                            "/Resources/" + iconResourceName
                        );
                    }
                    else
                    {
                        icon = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(
                            owner,
                            executionOptions,
                            "/Resources/database_32.png"
                        );
                    }

                    // Looked up by the container definition, as returned by the single credentials
                    // call above.
                    var credentials = credentialsForDataContainers[dataContainerDefinition];

                    var dataContainerViewModel = new DataContainerViewModel(
                        owner,
                        executionOptions,
                        this,
                        dataContainerAlias,
                        label,
                        description,
                        icon,
                        dataContainerDefinition,
                        credentials
                    );

                    // Only attributes whose category has CollapseOnLogOn set are grouped under
                    // that category. All other attributes share the null key and go to the panel's
                    // default attribute list.
                    var categories = dataContainerProviderAttributes.GroupBy(
                        g =>
                        {
                            if (g.Category?.CollapseOnLogOn == true)
                            {
                                return g.Category;
                            }

                            return null;
                        }
                    );

                    foreach (var category in categories)
                    {
                        // A collapsible category without a label also falls through to the default
                        // list, so no section appears with an empty header.
                        if (category.Key != null && !string.IsNullOrEmpty(category.Key.Label))
                        {
                            var providerAttributeCategoryViewModel = new ProviderAttributeCategoryViewModel(
                                Helpers.Translations.GetTranslation(
                                    owner,
                                    executionOptions,
                                    category.Key.Label
                                )
                            );

                            foreach (var property in category)
                            {
                                SetProviderAttributeValue(owner, executionOptions, dataContainerDefinition, credentials, property);

                                providerAttributeCategoryViewModel.DatabaseProperties.Add(property);

                                // A section opens as soon as one of its attributes has a value,
                                // including a value that was just taken from stored credentials.
                                if (property.Value != null && !providerAttributeCategoryViewModel.IsExpanded)
                                {
                                    providerAttributeCategoryViewModel.IsExpanded = true;
                                }
                            }

                            dataContainerViewModel.Categories.Add(providerAttributeCategoryViewModel);
                        }
                        else
                        {
                            foreach (var property in category)
                            {
                                SetProviderAttributeValue(owner, executionOptions, dataContainerDefinition, credentials, property);

                                dataContainerViewModel.DefaultDatabaseProperties.Add(property);
                            }
                        }
                    }

                    // These overwrite the labels and hints the DataContainerViewModel constructor
                    // copied from the container. The container's own text wins when non-empty;
                    // otherwise the translated default is used.
                    dataContainerViewModel.UserLogonCodeLabel = GetLabel(dataContainerDefinition.UserLogonCodeLabel, DataContext.Current.Translations.fenladex_logon_code);
                    dataContainerViewModel.UserLogonCodeHint = GetLabel(dataContainerDefinition.UserLogonCodeHint, DataContext.Current.Translations.fenladex_enter_user_name_for_database);
                    dataContainerViewModel.PasswordLabel = GetLabel(dataContainerDefinition.PasswordLabel, DataContext.Current.Translations.fenladex_password);
                    dataContainerViewModel.PasswordHint = GetLabel(dataContainerDefinition.PasswordHint, DataContext.Current.Translations.fenladex_enter_password_for_database);

                    DataContainers.Add(dataContainerViewModel);
                }

                // Saving passwords is offered only with the privilege and at least one container
                // whose password is editable. For example, a database whose containers all have
                // read-only passwords hides the option.
                AllowSavePasswordToKeychain = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect_save_password")
                    && CurrentDatabase.DataContainers.Any(x => x.PasswordMode == Editability.Editable);

                var passwordManagerPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect_password_manager");
                var keePassAllowed = KnownProviders.IsProviderAllowed(owner, executionOptions, "KeePass");

                // Suggestions are refreshed for the new database only when both the privilege and
                // the KeePass provider are allowed, which mirrors the checks in
                // LoadPasswordAutoFillEntries.
                if (passwordManagerPrivileged && keePassAllowed)
                {
                    SetAutoFillSuggestionsForDatabase(owner, executionOptions);
                }
            }
        }

        /// <summary>
        /// The utility decides whether this attribute's value should come from the stored
        /// credentials, and with which translation key as source. The value is replaced only when
        /// the credentials hold a setting under the attribute's code; otherwise the value from the
        /// database definition stays.
        /// </summary>
        private void SetProviderAttributeValue(GlobalState owner, ExecutionOptions executionOptions, DataContainer dataContainer, Credentials credentials, ProviderAttributeWrapper property)
        {
            var (useAttributeDataContainerSettingsAsCredentials, useAttributeDataContainerSettingsAsCredentialsTranslationKey) =
                UtilityBase.Current.GetUseDataContainerAttributeForCredentials(
                        owner,
                        executionOptions,
                        dataContainer,
                        credentials,
                        property
                    );

            if (useAttributeDataContainerSettingsAsCredentials)
            {
                if (
                    credentials?.ProviderAttributeSettings != null
                    && credentials.ProviderAttributeSettings.TryGetValue(property.Code, out var fromCredentials)
                )
                {
                    property.Value = fromCredentials;
                    property.ValueSource = useAttributeDataContainerSettingsAsCredentialsTranslationKey;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Use data container credentials value for attribute '{property.Code}@{property.DatabaseAlias}'.",
                        useAttributeDataContainerSettingsAsCredentialsTranslationKey
                    );
                }
            }
        }

        /// <summary>
        /// A non-empty container-specific text wins over the default, and either one is then
        /// translated. For example, a null PasswordLabel falls back to the translated password
        /// text.
        /// </summary>
        private string GetLabel(string a, string preferredLabel)
        {
            string label;

            if (!string.IsNullOrEmpty(a))
            {
                label = a;
            }
            else
            {
                label = preferredLabel;
            }

            return Helpers.Translations.GetTranslation(owner, executionOptions, label);
        }

        /// <summary>
        /// Looks the database up by name only. A null result leads FindPreferredDatabase to try the
        /// identifier.
        /// </summary>
        private SerializableDatabase FindDatabase(
            string preferredDatabaseName,
            ExecutionOptions executionOptions
        )
        {
            var cm = DataContext.Current.GetConnectionManager(owner, executionOptions);

            return cm.GetDatabaseByName(owner, executionOptions, preferredDatabaseName);
        }

        #region Password Manager

        /// <summary>
        /// Load Kdbx file(s) and retrieve the entries to be used as suggestions.
        /// </summary>
        private void LoadPasswordAutoFillEntries()
        {
            // Builds the password entries from the user's password files. This happens only when
            // the user holds the password manager privilege and the KeePass provider is allowed,
            // and each denied case leaves a trace. Each file is loaded separately, and afterwards
            // the suggestions for the current database are computed.
            var passwordManagerPrivileged = UtilityBase.Current.IsUserPrivileged(
                owner,
                executionOptions,
                "fenladex_connect_password_manager"
            );

            var keePassAllowed = KnownProviders.IsProviderAllowed(owner, executionOptions, "KeePass");

            // Starts empty, so PasswordAutoFill is assigned an empty list rather than null
            // whenever loading is denied or no file yields entries.
            var passwordAutoFill = new List<Entity>();

            if (!passwordManagerPrivileged)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The password manager function provider is not licensed.",
                    "itgenlol026"
                );
            }
            else if (!keePassAllowed)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The KeePass provider is not licensed; no password hints provided.",
                    "itgenlol027"
                );
            }
            else
            {
                var globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

                if (globalUserSettings.PasswordFiles == null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "There are no password files to use as suggestions.",
                        "itgenlol030"
                    );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Load specified password files as suggestions.",
                        "itgenlol028"
                    );

                    // Taken once, so all files are checked for expiry against the same moment.
                    var nowUtc = DateTime.UtcNow;

                    foreach (var pf in globalUserSettings.PasswordFiles)
                    {
                        // Each file has its own try, so a wrong password or a missing file is
                        // reported and the remaining files still load.
                        try
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Load password file '{pf}'.",
                                "itgenlol029"
                            );

                            // The stored password is base64-decoded and decrypted with a fixed key
                            // before the file is opened.
                            var password = SecurityUtility.DecryptPasswordFixedKey(owner, executionOptions, Encryption.FromBase64String(owner, executionOptions, pf.Password), true, null);

                            var kdbx = new KdbxFile(
                                owner,
                                executionOptions,
                                DataContext.Current.GetConnectionManager(
                                    owner,
                                    executionOptions
                                ),
                                pf.KdbxFilePath,
                                password,
                                pf.KeyFilePath
                            );

                            // An entry qualifies only when it has a username, a password and a
                            // title, has auto-type enabled, and lacks the DRARITIX_EXCLUDE field.
                            // It must also not be expired. For example, an entry with Expires set
                            // and an expiry time of yesterday is skipped, while one with Expires
                            // off is kept whatever its expiry time.
                            passwordAutoFill.AddRange(
                                kdbx.Entities.Where(
                                    g => g.Type == EntityType.Entry
                                        && !string.IsNullOrEmpty(g.Username)
                                        && !string.IsNullOrEmpty(g.Password)
                                        && !string.IsNullOrEmpty(g.Title)
                                        && (!g.Expires || g.ExpiryTime == null || g.ExpiryTime > nowUtc) // not expired
                                        && g.AutoType
                                        && !g.StringFields.ContainsKey("DRARITIX_EXCLUDE")
                                ).ToList()
                            );
                        }
                        catch (Exception exception)
                        {
                            ApplicationErrorHelper.HandleUnexpectedException(
                                Owner,
                                executionOptions,
                                null,
                                exception
                            );
                        }
                    }
                }
            }

            // Assigned only after every file has been read, so bindings see the complete list in
            // one change.
            PasswordAutoFill = passwordAutoFill;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Loaded {PasswordAutoFill.Count:N0} password entries into password manager.",
                "itgenlol031",
                count: PasswordAutoFill.Count
            );

            // This is the step that fills SuggestedAccounts during construction, since the earlier
            // call made while loading the panels found PasswordAutoFill still null.
            SetAutoFillSuggestionsForDatabase(owner, executionOptions);
        }

        /// <summary>
        /// Select suggestions based on the database.
        /// </summary>
        private void SetAutoFillSuggestionsForDatabase(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Filters the loaded entries down to those matching the current database name. Without
            // a current database, or before the entries are loaded, SuggestedAccounts is left as
            // it was.
            if (CurrentDatabase != null)
            {
                var databaseName = CurrentDatabase.Name;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Get password hints for the database name '{databaseName}'.",
                    "itgenlol032"
                );

                if (PasswordAutoFill == null)
                {
                    return;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"There are {PasswordAutoFill.Count:N0} available password entries.",
                    "itgenlol033",
                    count: PasswordAutoFill.Count
                );

                var filteredEntities = PasswordAutoFill.Where(
                    g => IsSuggestedAccount(owner, executionOptions, g, databaseName)
                ).ToList();

                SuggestedAccounts = filteredEntities;
            }
        }

        /// <summary>
        /// An entry is suggested when its title, the part after the last @ in its title, or its
        /// DRARITIX_HINT field resembles the database name. Resembles means either contains the
        /// other, ignoring case, or the Levenshtein distance is below 8. A tag list that contains
        /// the name also qualifies.
        /// </summary>
        private bool IsSuggestedAccount(GlobalState owner, ExecutionOptions executionOptions, Entity entity, string databaseName)
        {
            var title = entity.Title;

            if (!string.IsNullOrEmpty(title))
            {
                // Containment is tested both ways. For example, the title ProdDB matches the
                // database prod because "prod" occurs in it ignoring case, and the title prod
                // matches the database ProdDB the other way round.
                if (
                    title.IndexOf(databaseName, StringComparison.OrdinalIgnoreCase) != -1
                    || databaseName.IndexOf(title, StringComparison.OrdinalIgnoreCase) != -1
                    || title.Difference(owner, executionOptions, databaseName, true).LevenshteinDistance < 8
                )
                {
                    return true;
                }

                // For a title such as "reader @ warehouse", the text after the last @ is taken and
                // all whitespace is removed, giving "warehouse", which is then compared with the
                // database name in the same three ways.
                if (title.Contains("@"))
                {
                    var onlyWebsite =
                        entity.Title.Substring(title.LastIndexOf("@") + 1).TrimAllWhitespaces();

                    if (!string.IsNullOrEmpty(onlyWebsite))
                    {
                        if (onlyWebsite.IndexOf(databaseName, StringComparison.OrdinalIgnoreCase) != -1
                            || databaseName.IndexOf(onlyWebsite, StringComparison.OrdinalIgnoreCase) != -1
                            || onlyWebsite.Difference(owner, executionOptions, databaseName, true).LevenshteinDistance < 8
                        )
                        {
                            return true;
                        }
                    }
                }
            }

            // Tags are searched only for the database name inside them, not the other way round.
            if (!string.IsNullOrEmpty(entity.Tags) && entity.Tags.IndexOf(databaseName, StringComparison.OrdinalIgnoreCase) != -1)
            {
                return true;
            }

            // The hint field is compared in the same three ways as the title.
            if (entity.StringFields.ContainsKey("DRARITIX_HINT"))
            {
                var hint = entity.StringFields["DRARITIX_HINT"];

                if (
                    hint.IndexOf(databaseName, StringComparison.OrdinalIgnoreCase) != -1
                    || databaseName.IndexOf(hint, StringComparison.OrdinalIgnoreCase) != -1
                    || hint.Difference(
                        owner,
                        executionOptions,
                        databaseName,
                        true).LevenshteinDistance < 8
                )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The complete filtered list of password entries. SetAutoFillSuggestionsForDatabase treats
        /// null as not loaded yet.
        /// </summary>
        public List<Entity> PasswordAutoFill
        {
            get => GetValue<List<Entity>>(PasswordAutoFillProperty);
            set => SetValue(PasswordAutoFillProperty, value);
        }

        public static readonly DependencyProperty PasswordAutoFillProperty =
            DependencyProperty.Register(
            "PasswordAutoFill",
            typeof(List<Entity>),
            typeof(LogOnViewModel)
        );

        /// <summary>
        /// The entries from PasswordAutoFill that resemble the current database name, according to
        /// IsSuggestedAccount.
        /// </summary>
        public List<Entity> SuggestedAccounts
        {
            get => GetValue<List<Entity>>(SuggestedAccountsProperty);
            set => SetValue(SuggestedAccountsProperty, value);
        }

        public static readonly DependencyProperty SuggestedAccountsProperty =
            DependencyProperty.Register(
            "SuggestedAccounts",
            typeof(List<Entity>),
            typeof(LogOnViewModel)
        );

        #endregion

        #region Database Groups

        /// <summary>
        /// The cached result for one group: the group itself, its image, and the databases that
        /// passed the licence, application and validity filters. The tree build applies the search
        /// filter to this array without changing it.
        /// </summary>
        private sealed class DatabaseGroupViewModel
        {
            public DatabaseGroupViewModel(
                SerializableDatabaseGroup databaseGroup,
                ImageSource groupIcon,
                SerializableDatabase[] licensedUsableOrderedDatabases
            )
            {
                DatabaseGroup = databaseGroup;
                GroupIcon = groupIcon;
                LicensedUsableOrderedDatabases = licensedUsableOrderedDatabases;
            }

            public SerializableDatabaseGroup DatabaseGroup { get; }

            public ImageSource GroupIcon { get; }

            public SerializableDatabase[] LicensedUsableOrderedDatabases { get; }
        }

        #endregion

        #region Data Containers

        /// <summary>
        /// Holds one panel of the logon form per data container: identity, logon code, password,
        /// and the container's attributes split into collapsible categories and a default list.
        /// Edits to the logon code or password notify the parent, so that LogOn can be
        /// re-evaluated.
        /// </summary>
        public class DataContainerViewModel : AsyncDependencyObject
        {
            private DataContainer _DataContainer;

            /// <summary>
            /// Constructor.
            /// </summary>
            public DataContainerViewModel(
                GlobalState owner,
                ExecutionOptions executionOptions,
                LogOnViewModel parent,
                string alias,
                string label,
                string description,
                ImageSource icon,
                DataContainer dataContainer,
                Credentials credentials)
            {
                // The display properties are assigned before the null check, so a missing
                // container still throws, after they have been set.
                this.Parent = parent;
                this.Alias = alias;
                this.Label = label;
                this.Description = description;
                this.Icon = icon;

                if (dataContainer == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenlol008",
                         "No data container provided."
                    );
                }

                this._DataContainer = dataContainer;

                // These initial labels and hints come from the container.
                // LoadDataContainersOfCurrentDatabase overwrites all four with its translated
                // values right after construction.
                UserLogonCodeHint = dataContainer.UserLogonCodeHint;
                UserLogonCodeLabel = dataContainer.UserLogonCodeLabelPreferred;
                UserLogonCodeMode = dataContainer.UserLogonCodeMode;
                PasswordHint = dataContainer.PasswordHint;
                PasswordLabel = dataContainer.PasswordLabelPreferred;
                PasswordMode = dataContainer.PasswordMode;

                Categories = new AsyncObservableCollection<ProviderAttributeCategoryViewModel>();
                DefaultDatabaseProperties = new AsyncObservableCollection<ProviderAttributeWrapper>();

                // An editable logon code is prefilled from stored credentials and a read-only one
                // from the container's default. Any other mode, such as Hidden, leaves it null;
                // ConnectInBackground then uses the container's default instead.
                switch (UserLogonCodeMode)
                {
                    case Editability.Editable:
                        UserLogOnCode = credentials?.UserLogOnCode;
                        break;
                    
                    case Editability.ReadOnly:
                        UserLogOnCode = dataContainer.DefaultUserLogonCode;
                        break;
                }

                // Only an editable password is prefilled. For read-only and hidden modes,
                // ConnectInBackground reads the container's default password at logon time.
                if (PasswordMode == Editability.Editable)
                {
                    Password = credentials?.Password;
                }
            }

            public string Alias
            {
                get => GetValue<string>(AliasProperty);
                set => SetValue(AliasProperty, value);
            }

            public ImageSource Icon
            {
                get => GetValue<ImageSource>(IconProperty);
                set => SetValue(IconProperty, value);
            }

            public string Label
            {
                get => GetValue<string>(LabelProperty);
                set => SetValue(LabelProperty, value);
            }

            public string Description
            {
                get => GetValue<string>(DescriptionProperty);
                set => SetValue(DescriptionProperty, value);
            }

            public string UserLogOnCode
            {
                get => GetValue<string>(UserLogOnCodeProperty);
                set => SetValue(UserLogOnCodeProperty, value);
            }

            public string Password
            {
                get => GetValue<string>(PasswordProperty);
                set => SetValue(PasswordProperty, value);
            }

            public string UserLogonCodeLabel
            {
                get => GetValue<string>(UserLogonCodeLabelProperty);
                set => SetValue(UserLogonCodeLabelProperty, value);
            }

            public string UserLogonCodeHint
            {
                get => GetValue<string>(UserLogonCodeHintProperty);
                set => SetValue(UserLogonCodeHintProperty, value);
            }

            public Editability UserLogonCodeMode
            {
                get => GetValue<Editability>(UserLogonCodeModeProperty);
                set => SetValue(UserLogonCodeModeProperty, value);
            }

            public string PasswordLabel
            {
                get => GetValue<string>(PasswordLabelProperty);
                set => SetValue(PasswordLabelProperty, value);
            }

            public string PasswordHint
            {
                get => GetValue<string>(PasswordHintProperty);
                set => SetValue(PasswordHintProperty, value);
            }

            public Editability PasswordMode
            {
                get => GetValue<Editability>(PasswordModeProperty);
                set => SetValue(PasswordModeProperty, value);
            }

            public bool HasPasswords
            {
                get => GetValue<bool>(HasPasswordsProperty);
                set => SetValue(HasPasswordsProperty, value);
            }

            public LogOnViewModel Parent
            {
                get => GetValue<LogOnViewModel>(ParentProperty);
                private set => SetValue(ParentProperty, value);
            }

            public AsyncObservableCollection<ProviderAttributeWrapper> DefaultDatabaseProperties
            {
                get => GetValue<AsyncObservableCollection<ProviderAttributeWrapper>>(
                    DefaultDatabasePropertiesProperty);
                set => SetValue(DefaultDatabasePropertiesProperty, value);
            }

            public AsyncObservableCollection<ProviderAttributeCategoryViewModel> Categories
            {
                get => GetValue<AsyncObservableCollection<ProviderAttributeCategoryViewModel>>(
                    CategoriesProperty);
                set => SetValue(CategoriesProperty, value);
            }

            public static readonly DependencyProperty AliasProperty = DependencyProperty.Register(
                "Alias",
                typeof(string),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
                "Icon",
                typeof(ImageSource),
                typeof(DataContainerViewModel)
            );

            /// <summary>
            /// Changes to the logon code and the password both run a callback that makes the parent
            /// re-evaluate whether LogOn can execute.
            /// </summary>
            public static readonly DependencyProperty UserLogOnCodeProperty = DependencyProperty.Register(
                "UserLogOnCode",
                typeof(string),
                typeof(DataContainerViewModel),
                new PropertyMetadata(
                    null,
                    UserLogonCode_PropertyChanged
                )
            );

            public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(
                "Password",
                typeof(string),
                typeof(DataContainerViewModel),
                new PropertyMetadata(
                    null,
                    Password_PropertyChanged
                )
            );

            public static readonly DependencyProperty UserLogonCodeLabelProperty = DependencyProperty.Register(
                "UserLogonCodeLabel",
                typeof(string),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty UserLogonCodeHintProperty = DependencyProperty.Register(
                "UserLogonCodeHint",
                typeof(string),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty UserLogonCodeModeProperty = DependencyProperty.Register(
                "UserLogonCodeMode",
                typeof(Editability),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty PasswordLabelProperty = DependencyProperty.Register(
                "PasswordLabel",
                typeof(string),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty PasswordHintProperty = DependencyProperty.Register(
                "PasswordHint",
                typeof(string),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty PasswordModeProperty = DependencyProperty.Register(
                "PasswordMode",
                typeof(Editability),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
                "Label",
                typeof(string),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
                "Description",
                typeof(string),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty CategoriesProperty = DependencyProperty.Register(
                "Categories",
                typeof(AsyncObservableCollection<ProviderAttributeCategoryViewModel>),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty DefaultDatabasePropertiesProperty = DependencyProperty.Register(
                "DefaultDatabaseProperties",
                typeof(AsyncObservableCollection<ProviderAttributeWrapper>),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty HasPasswordsProperty = DependencyProperty.Register(
                "HasPasswords",
                typeof(bool),
                typeof(DataContainerViewModel)
            );

            public static readonly DependencyProperty ParentProperty = DependencyProperty.Register(
                "Parent",
                typeof(LogOnViewModel),
                typeof(DataContainerViewModel)
            );

            /// <summary>
            /// A panel without a parent ignores the change through the ?. operator.
            /// </summary>
            private static void UserLogonCode_PropertyChanged(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e
            )
            {
                if (d is DataContainerViewModel v)
                {
                    v.Parent?.OnCredentialsPropertyChanged();
                }
            }

            private static void Password_PropertyChanged(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e
            )
            {
                if (d is DataContainerViewModel v)
                {
                    v.Parent?.OnCredentialsPropertyChanged();
                }
            }
        }

        #endregion

        #region Accordion

        /// <summary>
        /// One collapsible section of attributes under a translated category label.
        /// LoadDataContainersOfCurrentDatabase opens it when any of its attributes carries a value.
        /// </summary>
        public class ProviderAttributeCategoryViewModel : AsyncDependencyObject
        {
            public ProviderAttributeCategoryViewModel(string label)
            {
                Label = label;
                DatabaseProperties = new AsyncObservableCollection<ProviderAttributeWrapper>();
            }

            public string Label
            {
                get => GetValue<string>(LabelProperty);
                set => SetValue(LabelProperty, value);
            }

            public bool IsExpanded
            {
                get => GetValue<bool>(IsExpandedProperty);
                set => SetValue(IsExpandedProperty, value);
            }

            public AsyncObservableCollection<ProviderAttributeWrapper> DatabaseProperties
            {
                get => GetValue<AsyncObservableCollection<ProviderAttributeWrapper>>(
                    DatabasePropertiesProperty);
                set => SetValue(DatabasePropertiesProperty, value);
            }

            public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
                "Label",
                typeof(string),
                typeof(ProviderAttributeCategoryViewModel)
            );

            public static readonly DependencyProperty DatabasePropertiesProperty =
                DependencyProperty.Register(
                    "DatabaseProperties",
                    typeof(AsyncObservableCollection<ProviderAttributeWrapper>),
                    typeof(ProviderAttributeCategoryViewModel)
                );

            public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
                "IsExpanded",
                typeof(bool),
                typeof(DataContainerViewModel)
            );
        }

        #endregion

        /// <summary>
        /// Refreshes the logon button after a panel's logon code or password changes.
        /// LogOnCanExecute reads only CurrentDatabase, so the result changes only when the database
        /// does.
        /// </summary>
        private void OnCredentialsPropertyChanged()
        {
            NotifyExecuteChanged(LogOnCommand);
        }

        /// <summary>
        /// Wraps the application's database rule for use as a predicate in the group build; its
        /// negation follows below.
        /// </summary>
        private bool IsDatabaseChosenByApplicationLogic(SerializableDatabase g)
        {
            return UtilityBase.Current.IsDatabaseUseAllowed(owner, executionOptions, g);
        }

        private bool IsDatabaseNotChosenByApplicationLogic(SerializableDatabase g)
        {
            return !UtilityBase.Current.IsDatabaseUseAllowed(owner, executionOptions, g);
        }

        /// <summary>
        /// Adapters from the RelayCommand object argument to the typed methods.
        /// </summary>
        private void LogOn(object arg)
        {
            LogOn();
        }

        /// <summary>
        /// LogOn is possible with any current database, whatever the panels contain.
        /// </summary>
        private bool LogOnCanExecute(object arg)
        {
            return CurrentDatabase != null;
        }

        /// <summary>
        /// An argument that is not a Connection becomes null, which Pin ignores.
        /// </summary>
        private void Pin(object arg)
        {
            Pin(arg as Connection);
        }

        /// <summary>
        /// Because arg as Connection has the static type Connection, this call binds to the typed
        /// RepairFavorite overload and not back to this method.
        /// </summary>
        private void RepairFavorite(object arg)
        {
            RepairFavorite(arg as Connection);
        }

        private void Diagnostics(object arg)
        {
            GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(Owner, executionOptions);
        }

        private void UpgradeLicense(object arg)
        {
            LicenseHelper.PurchaseLicense(owner,executionOptions);
        }

        /// <summary>
        /// Runs the logon on a worker thread. It disables input, forwards status events, builds a
        /// credentials entry per panel alias, switches automatic logon off and opens the database.
        /// After success it stores the credentials per container and the automatic logon choice,
        /// and closes the dialog. Every path re-enables input and removes the status handler in the
        /// finally block.
        /// </summary>
        private void ConnectInBackground()
        {
            bool skipped = default;

            var connected = false;

            // This call sits before the try, so an exception here skips the finally and surfaces
            // only through HandleConnectInBackgroundCompleted.
            Dispatcher.Invoke(() => LogOnIsStarting());

            try
            {
                // Subscribed inside the try so that the finally always removes it, which keeps a
                // failed logon from leaving the handler attached for the next attempt.
                DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange += DataContextProvider_StatusChange;

                var sw = DateTime.UtcNow;

                HandleStatus(
                    (DataContext.Current.Translations.fenladex_connecting),
                    "itgenlol002"
                );

                // The database and the panel collection are read through the dispatcher. Later
                // changes to CurrentDatabase in the dialog do not affect this attempt.
                var preparedLogOnDatabase = Dispatcher.Invoke(() => CurrentDatabase);
                var preparedDataContainersViewModels = Dispatcher.Invoke(() => DataContainers);
                var specifiedLogOnProviderAttributes = new CredentialsContainer();
                // Despite its name, this records whether a panel with an empty alias has been
                // seen. For example, aliases "", "crm", "" throw at the third panel.
                var aliasUsed = false;

                foreach (var preparedDataContainerViewModel in preparedDataContainersViewModels)
                {
                    var dataContainerAlias = preparedDataContainerViewModel.Alias;

                    // Only one empty value is allowed.
                    //
                    if (string.IsNullOrEmpty(dataContainerAlias))
                    {
                        if (aliasUsed)
                        {
                            throw new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenlol012",
                                DataContext.Current.Translations.fenladex_lol012_hint,
                                DataContext.Current.Translations.fenladex_lol012_hint
                            );
                        }

                        aliasUsed = true;
                    }

                    // The panel is matched back to its definition by alias, which requires exactly
                    // one match; zero or several matches throw below.
                    var associatedDataContainerDefinition = preparedLogOnDatabase.DataContainers.Where(
                        g => g.Alias == dataContainerAlias
                    ).ToArray();

                    if (associatedDataContainerDefinition.Length == 0)
                    {
                        // This may happen if the database definition has been changed since a data container viewmodel has been loaded.

                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenlol013",
                            $"Could not find a data container with alias '{dataContainerAlias}'."
                        );
                    }

                    if (associatedDataContainerDefinition.Length > 1)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenlol014",
                             $"Could not find a unique data container with alias '{dataContainerAlias}'." +
                             $" There are {associatedDataContainerDefinition.Length:N0} data containers with this alias",
                            "Please correct the settings*.xml which defines this database.",
                            null,
                            dataContainerAlias
                        );
                    }

                    var associatedDataContainerDefinitionFirst = associatedDataContainerDefinition[0];

                    ConnectionStringAttributes connectionStringAttributes;

                    // Only serializable containers get connection string attributes. For other
                    // containers, such as credentials containers, connectionStringAttributes stays
                    // null in the credentials.
                    if (associatedDataContainerDefinitionFirst is SerializableDataContainer serializableDataContainer)
                    {
                        // All attributes of the panel, from every category and the default list,
                        // are flattened into one list for the connection string.
                        var preparedProviderAttributes = preparedDataContainerViewModel
                            .Categories
                                .SelectMany(g => g.DatabaseProperties)
                                .Concat(preparedDataContainerViewModel.DefaultDatabaseProperties)
                            .ToList();

                        // Values still carrying the placeholder were never changed by the user.
                        //
                        for (var index = preparedProviderAttributes.Count - 1; index >= 0; index--)
                        {
                            // The loop runs backwards so that RemoveAt does not shift elements
                            // still to be visited. For example, with placeholders at positions 1
                            // and 3 of five, removing 3 first leaves 1 where it was.
                            if (preparedProviderAttributes[index].Value is string value && value == DummyHiddenPassword)
                            {
                                preparedProviderAttributes.RemoveAt(index);
                            }
                        }

                        // skipped reports attributes that could not be decrypted; the user is
                        // warned about them, and the logon continues.
                        ProviderAttributesHelper.SetConnectionStringFromProviderAttributes(
                            owner,
                            executionOptions,
                            serializableDataContainer,
                            preparedProviderAttributes,
                            true,
                            out skipped
                        );

                        if (skipped)
                        {
                            GenericUIHelper.ReportMessage(
                                owner,
                                executionOptions,
                                null,
                                StringifyFormat.FormatSafe(
                                    DataContext.Current.Translations.fenladex_logon_decrypta_failed_dot_par2,
                                    serializableDataContainer.Alias,
                                    preparedLogOnDatabase.FullName
                                ),
                                null,
                                null,
                                MessageType.Warning,
                                "itgenlol010"
                            );
                        }

                        connectionStringAttributes = new ConnectionStringAttributes(
                            owner,
                            executionOptions,
                            serializableDataContainer.ProviderName,
                            null,
                            preparedProviderAttributes.Select(ToConnectionStringAttribute)
                        );
                    }
                    else
                    {
                        connectionStringAttributes = null;
                    }

                    string userLogOnCode;
                    string dataContainerPasswordToBeUsed;

                    if (preparedDataContainerViewModel != null)
                    {
                        var userLogonCodeMode = preparedDataContainerViewModel.UserLogonCodeMode;

                        // Read-only and hidden logon codes come from the container definition, not
                        // from the panel, so a hidden field left empty in the panel still sends
                        // its default.
                        if (userLogonCodeMode == Editability.ReadOnly || userLogonCodeMode == Editability.Hidden)
                        {
                            userLogOnCode = associatedDataContainerDefinitionFirst.DefaultUserLogonCode;
                        }
                        else
                        {
                            userLogOnCode = Dispatcher.Invoke(() => preparedDataContainerViewModel.UserLogOnCode);
                        }

                        var passwordMode = preparedDataContainerViewModel.PasswordMode;

                        if (passwordMode == Editability.ReadOnly || passwordMode == Editability.Hidden)
                        {
                            dataContainerPasswordToBeUsed = associatedDataContainerDefinitionFirst.DefaultPassword;
                        }
                        else
                        {
                            dataContainerPasswordToBeUsed = Dispatcher.Invoke(() => preparedDataContainerViewModel.Password);
                        }

                        // Only the password is trimmed. For example, " pass " becomes "pass",
                        // while a logon code with surrounding spaces is sent as typed.
                        dataContainerPasswordToBeUsed = dataContainerPasswordToBeUsed?.Trim();
                    }
                    else
                    {
                        userLogOnCode = null;
                        dataContainerPasswordToBeUsed = null;
                    }

                    // Each alias gets its own credentials, carrying the provider name and the
                    // modification time of the definition file.
                    var preparedAttributeCredentials = new Credentials(
                        owner,
                        executionOptions,
                        userLogOnCode,
                        dataContainerPasswordToBeUsed,
                        null,
                        connectionStringAttributes,
                        associatedDataContainerDefinitionFirst.ProviderName,
                        null,
                        preparedLogOnDatabase.SourceFileLastModifiedUtc
                    );

                    specifiedLogOnProviderAttributes.Add(
                        owner,
                        executionOptions,
                        dataContainerAlias,
                        preparedAttributeCredentials
                    );
                }

                // Automatic logon is switched off and saved before the attempt. Only a successful
                // logon stores the dialog's choice again, so a failed attempt leaves it off.
                var logOnViaLogOnWindow = false;

                Producer.UserSettings.SetAutoLogOn(owner, executionOptions, logOnViaLogOnWindow);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Auto log on: {logOnViaLogOnWindow}.",
                    "itgenlol043"
                );

                UtilityBase.Current.SaveApplicationSettings(owner, executionOptions, false);

                // Opened by full name with the collected credentials per alias. skipped again
                // reports values that could not be decrypted.
                UtilityBase.Current.OpenDatabase(
                    owner,
                    executionOptions,
                    preparedLogOnDatabase.FullName,
                    specifiedLogOnProviderAttributes,
                    true,
                    out skipped
                );

                if (skipped)
                {
                    GenericUIHelper.ReportMessage(
                        owner,
                        executionOptions,
                        null,
                      StringifyFormat.FormatSafe(
                          DataContext.Current.Translations.fenladex_logon_decrypta_failed_dot_par1,
                          preparedLogOnDatabase.FullName
                        ),
                      null,
                      null,
                      MessageType.Warning,
                      "itgenlol011"
                    );
                }

                // Success is judged by the connection manager's logon state, not by OpenDatabase
                // returning without an exception.
                if (DataContext.Current.GetConnectionManager(owner, executionOptions).IsLoggedOn)
                {
                    var productInstallationUserSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

                    ApplicationHelper.HasLoggedOnBefore = true;

                    productInstallationUserSettings.LastUsedUltimateConnectionProviderName
                        = DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions);

                    // AutoLogOn is a dependency property, so it is read through the dispatcher
                    // before being saved.
                    Dispatcher.Invoke(() => Producer.UserSettings.SetAutoLogOn(owner, executionOptions, AutoLogOn));

                    // Store the credentials of the logged-on database for subsequent logon.

                    if (preparedLogOnDatabase != null)
                    {
                        var databaseConnectionPasswordSet = false;

                        // One entry is saved per alias. Credentials are looked up by group and
                        // database name under the container's alias.
                        foreach (var dataContainerAliasAndCredentials in specifiedLogOnProviderAttributes)
                        {
                            databaseConnectionPasswordSet = true;

                            var dataContainerAlias = dataContainerAliasAndCredentials.Key;
                            var credentials = dataContainerAliasAndCredentials.Value;

                            var dataContainerDefinition = preparedLogOnDatabase.DataContainers.FirstOrDefault(
                                g => g.Alias == dataContainerAlias
                            );

                            if (dataContainerDefinition != null)
                            {
                                // After a token refresh during this logon, the stored API tokens
                                // are removed from the credentials before saving.
                                if (_RefreshedToken && credentials.ProviderAttributeSettings != null)
                                {
                                    credentials.ProviderAttributeSettings.Remove("api-access-token");
                                    credentials.ProviderAttributeSettings.Remove("api-refresh-token");
                                }

                                credentials.ProviderName = dataContainerDefinition.ProviderName;

                                if (dataContainerDefinition is not SerializableCredentialsDataContainer)
                                {
                                    // Credentials containers get no DataContainerId. For all
                                    // others it is taken from the active provider for the alias,
                                    // or null when none is active.
                                    credentials.DataContainerId = DataContext.Current.GetConnectionManager(owner, executionOptions).GetActiveProviderByConnectionAlias(
                                        owner,
                                        executionOptions,
                                        dataContainerDefinition.Alias,
                                        true
                                    )?.DataContainerId;
                                }

                                Producer.UserSettings.GetCredentialsCache(owner,executionOptions).MaintainDataContainerCredentials(
                                    owner,
                                    executionOptions,
                                    preparedLogOnDatabase.Parent.Name,
                                    preparedLogOnDatabase.Name,
                                    dataContainerDefinition.Alias,
                                    credentials,
                                    true
                                );
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Strange, the alias '{dataContainerAlias}' has no associated data container.",
                                    "itgenlol044",
                                    level: LoggingLevel.Warning
                                );
                            }
                        }

                        // The flag becomes true on the first iteration, so this trace appears only
                        // when the credentials collection is empty.
                        if (!databaseConnectionPasswordSet)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "There are no credentials containers to save data for into Draritix Keychain.",
                                "itgenlol045"
                            );
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "There is no database to save data for into Draritix Keychain.",
                            "itgenlol046"
                        );
                    }

                    // Settings are saved a second time, now including the credentials, the last
                    // provider name and the automatic logon choice.
                    UtilityBase.Current.SaveApplicationSettings(owner, executionOptions, false);

                    try
                    {
                        // The connected message is formatted with the elapsed milliseconds. A
                        // faulty translation pattern only loses the status text, not the
                        // successful logon.
                        HandleStatus(
                            StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_connected_with_timing,
                                (DateTime.UtcNow - sw).TotalMilliseconds),
                                "itgenlol003"
                        );
                    }
                    catch (FormatException)
                    {
                        // Ignore.
                    }

                    connected = true;
                }
                else
                {
                    // The logon ran without an exception but the manager is not logged on; the
                    // status says so and the dialog stays open.
                    HandleStatus(
                        DataContext.Current.Translations.fenladex_not_connected,
                        "itgenlol004"
                    );
                }
            }
            catch (ValidationException e)
            {
                // A validation failure shows its own message in the status line and is then
                // reported through the error helper.
                HandleStatus(
                    e.Message,
                    "itgenlol005"
                );

                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e
                );
            }
            catch (TaskCanceledException)
            {
                // pass on
            }
            catch (OperationCanceledException)
            {
                // pass on
            }
            catch (Exception exception)
            {
                // Any other failure shows a generic error status and is reported. Cancellations,
                // in the catches above, end silently.
                HandleStatus(
                    DataContext.Current.Translations.fenladex_an_error_occurred,
                    "itgenlol006"
                );

                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    exception
                );
            }
            finally
            {
                // Removed in every case, so status reports from later connections do not reach
                // this dialog.
                DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange -= DataContextProvider_StatusChange;

                try
                {
                    // A failure to re-enable input is traced and handled, and the close step below
                    // still runs.
                    Dispatcher.Invoke(() => LogOnIsFinishing());
                }
                catch (Exception exception)
                {
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      StringifyFormat.FormatSafe(
                          "Ignoring wide exception: {0}",
                          exception
                      ),
                      "itgenlol047",
                      level: LoggingLevel.Warning
                    );

                    ApplicationErrorHelper.HandleUnexpectedException(
                        owner,
                        executionOptions,
                        null,
                        exception,
                        false,
                        null,
                        false
                    );
                }
            }

            // The dialog closes only after a successful logon. The wait runs on the worker thread,
            // so the UI can still render the final status meanwhile.
            if (connected)
            {
                // Give the window a moment before closing it.
                //
                Thread.Sleep(200);

                Close(true);
            }
        }

        private void LogOnIsStarting()
        {
            IsLoggingOn = true;
            IsInputDisabled = true;
        }

        private void LogOnIsFinishing()
        {
            IsLoggingOn = false;
            IsInputDisabled = false;
        }

        /// <summary>
        /// Every attribute is tagged with the source text Login. The last argument is true for
        /// every display level other than Show.
        /// </summary>
        private ConnectionStringAttribute ToConnectionStringAttribute(ProviderAttributeWrapper g)
        {
            return new ConnectionStringAttribute(
                owner,
                executionOptions,
                g.Code,
                g.Value,
                g.ValueSource,
                "Login",
                g.ValueDisplaySecurityLevel != ProviderAttributeValueDisplaySecurityLevel.Show
            );
        }

        /// <summary>
        /// task.Exception is non-null only for a faulted task. It is an AggregateException wrapping
        /// whatever escaped ConnectInBackground.
        /// </summary>
        private void HandleConnectInBackgroundCompleted(Task task)
        {
            if (task.Exception != null)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    task.Exception
                );
            }
        }

        /// <summary>
        /// The discovery button runs the same flow as an unusable database: report first, then open
        /// discovery.
        /// </summary>
        private void OpenDiscovery(object arg)
        {
            PublishCurrentDatabaseCannotBeUsed(Owner, executionOptions);
        }

        private void RequestSupport(object arg)
        {
            UtilityBase.Current.RequestOnlineAssistance(
                owner,
                executionOptions,
                null,
                null
            );
        }

        /// <summary>
        /// Opens ForumsUri, which only the full constructor sets.
        /// </summary>
        private void GoToForums(object arg)
        {
            UtilityBase.Current.OpenUrl(
                owner,
                executionOptions,
                ForumsUri
            );
        }
    }
}
