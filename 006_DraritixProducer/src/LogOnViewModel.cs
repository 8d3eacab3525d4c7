using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using LoggingLevel = Draritix.Basics.LoggingLevel;
using ProviderAttributeValueDisplaySecurityLevel = Draritix.Data.ProviderAttributeValueDisplaySecurityLevel;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// View model for the logon screen.
    /// </summary>
    public class LogOnViewModel
        : AsyncNotifyViewModel
    {
        /// <summary>
        /// Cache of the groups that passed the license, application and validity checks. Null means
        /// GetOrBuildLicensedDatabaseGroups must rebuild it, and InvalidateLicensedDatabaseGroups
        /// sets it back to null after the definitions are reread.
        /// </summary>
        List<LicensedDatabaseGroup> licensedDatabaseGroups;
        /// <summary>
        /// Cache of the tree shown to the user, built by the Databases getter for the search text
        /// of that moment. It is null until the first read and again after every assignment to
        /// Databases.
        /// </summary>
        AsyncObservableCollection<ConnectionGroup> databasesSorted;
        /// <summary>
        /// Counter bumped by each assignment to Databases. A build reads it before and after its
        /// work, so a result built for outdated input is returned but not kept. It is only read and
        /// incremented through Interlocked.
        /// </summary>
        long databasesSortedGeneration;
        /// <summary>
        /// Each command is created on the first read of its property and reused afterwards, so
        /// bindings always get the same instance.
        /// </summary>
        RelayCommand logOnCommand;
        RelayCommand pinCommand;
        RelayCommand editDatabaseCommand;
        RelayCommand duplicateDatabaseCommand;
        RelayCommand databaseDetailsCommand;
        RelayCommand repairFavoriteCommand;
        RelayCommand diagnosticsCommand;
        RelayCommand upgradeLicenseCommand;
        RelayCommand openDiscoveryCommand;
        ICommand goToForumsCommand;

        /// <summary>
        /// Guards only the build of licensedDatabaseGroups. InvalidateLicensedDatabaseGroups clears
        /// the field without taking this lock.
        /// </summary>
        readonly object licensedDatabaseGroupsLocker = new object();
        /// <summary>
        /// Guards the build of databasesSorted. The setter of Databases clears the field without
        /// taking this lock, so the generation counter is what tells a running build that its input
        /// changed.
        /// </summary>
        readonly object databasesSortedLocker = new object();
        /// <summary>
        /// Set by DataContextProvider_StatusChange when the connection manager reports an OAuth
        /// token refresh. It is reset at the start of each LogOn and read after a successful logon
        /// to keep the access and refresh tokens out of the stored credentials.
        /// </summary>
        bool newOAuthTokensSet;
        private const string DEFAULT_DUMMY = "$bribetra######bribetra$";

        /// <summary>
        /// Build expiration dates at or after this instant count as no expiry, so
        /// ApplicationBuildExpirationDateUtc_PropertyChanged shows no expiration text and clears
        /// both expiry flags for them.
        /// </summary>
        private static readonly DateTime firstDateForNoExpirationUtc = new DateTime(2999, 12, 31, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Constructor.
        /// </summary>
        public LogOnViewModel(GlobalState owner, ExecutionOptions executionOptions, Func<string, object> iconFactory = null)
            : base(owner, executionOptions)
        {
            // Lightweight constructor: no privilege, license or branding work is done, so the
            // Allow flags stay false and CurrentDatabase stays null. The label then shows either
            // the prompt to choose a connection or the prompt to run discovery, depending on
            // whether any database is defined.
            IconFactory = iconFactory;
            SetCurrentDatabaseLabel();
            DataContainers = new AsyncObservableCollection<DataContainerViewModel>();
        }

        /// <summary>
        /// Constructor setting some persistent values up.
        /// </summary>
        public LogOnViewModel(GlobalState owner
            , ExecutionOptions executionOptions
            , bool autoLogOn
            , string preferredDatabaseName
            , Guid? preferredDatabaseId
            , string applicationName
            , string applicationVersion
            , string applicationCopyright
            , DateTime? applicationBuildExpirationDateUtc
            , object applicationLogo
            , object applicationIcon
            , string applicationProductName
            , string applicationProductNameBrandOnSeparateLine
            , CredentialsContainer credentialsContainer
            , Func<string, object> iconFactory = null)
            : base(owner, executionOptions)
        {
            // Assigned first, because SetCurrentDatabase below builds data container view models
            // whose icons come through CreateIcon and this factory.
            IconFactory = iconFactory;
            CredentialsContainer = credentialsContainer;

            // Each costly phase is timed from a UTC stamp and traced at debug level with its
            // duration; this first phase covers the access check and the license retrieval
            // together.
            DateTime startStamp = DateTime.UtcNow;
            Utility.CheckFormFunctionAccess(owner, executionOptions, "fenladex_connect", false, null);

            LicenseInfo licenseInfo = Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions);
            double elapsedMilliseconds = (DateTime.UtcNow - startStamp).TotalMilliseconds;
            DraritixTrace.WriteLine(owner, executionOptions, $"Form function access check and license info retrieval took {elapsedMilliseconds:N0} ms.", "itgenlol059", LoggingLevel.Debug, elapsedMilliseconds: elapsedMilliseconds);

            ForumsUri = Product.GetCommunityForumsUrl(owner, executionOptions);

            // DataContainers must exist before SetCurrentDatabase runs, because
            // SetDatabaseProperties clears and refills it.
            DataContainers = new AsyncObservableCollection<DataContainerViewModel>();
            AutoLogOn = autoLogOn;

            startStamp = DateTime.UtcNow;
            // The privilege flags are read once here and do not follow later privilege changes.
            // AllowAutoLogOn needs both the application's support for auto log on and the user's
            // privilege.
            AllowOnlineAssistance = Utility.IsUserPrivilegedOnlineAssistance(owner, executionOptions);
            AllowDiagnostics      = Utility.IsUserPrivilegedDiagnostics(owner, executionOptions);
            AllowDiscoverDatabases = Utility.IsUserPrivileged(owner, executionOptions, "fenladex_discover_connections");
            AllowAutoLogOn =
                ApplicationHelper.IsAutoLogOnAvailable(owner, executionOptions)
                && Utility.IsUserPrivileged(owner, executionOptions, "fenladex_connect_auto_logon");
            elapsedMilliseconds = (DateTime.UtcNow - startStamp).TotalMilliseconds;
            DraritixTrace.WriteLine(owner, executionOptions, $"Privilege checks for logon dialog options took {elapsedMilliseconds:N0} ms.", "itgenlol060", LoggingLevel.Debug, elapsedMilliseconds: elapsedMilliseconds);

            startStamp = DateTime.UtcNow;
            // Picks the database by name, then by ID, then takes the first one in the tree.
            // Setting CurrentDatabase also runs CurrentDatabase_PropertyChanged, so the label and
            // the data container fields are filled here as well.
            SetCurrentDatabase(preferredDatabaseName, executionOptions, preferredDatabaseId);
            elapsedMilliseconds = (DateTime.UtcNow - startStamp).TotalMilliseconds;
            DraritixTrace.WriteLine(owner, executionOptions, $"Setting the current database on the logon dialog took {elapsedMilliseconds:N0} ms.", "itgenlol061", LoggingLevel.Debug, elapsedMilliseconds: elapsedMilliseconds);

            // Repeated so the label matches whatever SetCurrentDatabase settled on, including no
            // database at all.
            SetCurrentDatabaseLabel();

            ApplicationName                              = applicationName;
            ApplicationVersion                           = applicationVersion;
            // The brand supplies its commercial label and the preferred casing for both product
            // names, so all three match on screen.
            ProductBrand productBrand = ProductBrand.GetApplicationBrand(owner, executionOptions);
            ApplicationBrand     = productBrand.CommercialLabel;
    ApplicationProductName               = productBrand.GetApplicationPreferredCasing(applicationProductName);
            ApplicationProductNameWithoutBrand = productBrand.GetApplicationPreferredCasing(ApplicationHelper.GetApplicationShortNameWithoutBrand(owner, executionOptions));
            ApplicationTargetAudience                    = ApplicationHelper.GetApplicationTargetAudience(owner, executionOptions);
            ApplicationEdition                           = ApplicationHelper.GetApplicationEdition(owner, executionOptions);
            ApplicationCopyright                         = applicationCopyright.ReplaceLineEndings2(" ");
            ApplicationBuildExpirationDateUtc            = applicationBuildExpirationDateUtc;
            ApplicationLogo                              = applicationLogo;
            ApplicationIcon                              = applicationIcon;
            LogOnProgressStatus                          = ApplicationCopyright;
            // Stays null when no license info is available.
            LicensedLogonToText                          = licenseInfo?.OneLineDescription;

            // Worked out once at construction; the dialog does not refresh it while open.
            IsLicenseExpiringSoon = Basics.LicenseUtility.GetIsCurrentLicenseExpiringSoon(owner, executionOptions);

            ProductInstallationUserSettings productInstallationUserSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            // The license status text is only built when the license expires soon; otherwise it
            // stays null. For the text, the stored encrypted key is decrypted and combined with
            // the date the license was accepted for this installation.
            LicenseCodeStatusText = !IsLicenseExpiringSoon
                ? null
                : Data.LicenseUtility.GetLicenseStatusText(
                    owner
                    , executionOptions
                    , Basics.LicenseUtility.DecryptLicenseKey(
                        owner
                        , executionOptions
                        , UserSettings.GetEncryptedLicenseKey(owner, executionOptions)?.Bytes
                        , true
                        , null)
                    , productInstallationUserSettings.DateTimeLicenseAcceptedUtc)
                ;
        }

        /// <summary>
        /// Creates an icon for a named embedded resource, for example "database_16.png". Returns null when no factory was
        /// wired up, or when the resource name is empty.
        /// </summary>
        public Func<string, object> IconFactory { get; }

        /// <summary>
        /// Credentials container.
        /// </summary>
        public CredentialsContainer CredentialsContainer { get; }

        /// <summary>
        /// Automatically log on every application start.
        /// </summary>
        public bool AutoLogOn
        {
            // Holds the user's choice only. LogOn writes it to the user settings after a
            // successful logon, never before.
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if contacting online assistance is allowed.
        /// </summary>
        public bool AllowOnlineAssistance
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if contacting diagnostics is allowed.
        /// </summary>
        public bool AllowDiagnostics
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if discovering databases is allowed.
        /// </summary>
        public bool AllowDiscoverDatabases
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if auto log on is allowed.
        /// </summary>
        public bool AllowAutoLogOn
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// URI for community forums.
        /// </summary>
        public string ForumsUri
        {
            // Set once by the constructor from the community forums address of the product;
            // GoToForumsCommand opens it.
            get => GetValue<string>();

            private set => SetValue(value);
        }

        /// <summary>
        /// Name of the application.
        /// </summary>
        public string ApplicationName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Full product name including brand.
        /// </summary>
        public string ApplicationProductName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Name of the application brand.
        /// </summary>
        public string ApplicationBrand
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Product name excluding brand.
        /// </summary>
        public string ApplicationProductNameWithoutBrand
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Name of the application target audience like Business Professional or Developer.
        /// </summary>
        public string ApplicationTargetAudience
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Application edition.
        /// </summary>
        public string ApplicationEdition
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Qualifier relating to hardware and OS architecture AMD64 or EMBEDDED (deprecated).
        /// </summary>
        public string ApplicationPlatformQualifier
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Text for the license owner.
        /// </summary>
        public string LicensedLogonToText
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Image for logo, for example LogoBitmap.
        /// </summary>
        public object ApplicationLogo
        {
            get => GetValue<object>();
            set => SetValue(value);
        }

        /// <summary>
        /// Image for small icon, for example LogoIconBitmap.
        /// </summary>
        public object ApplicationIcon
        {
            get => GetValue<object>();
            set => SetValue(value);
        }

        /// <summary>
        /// Version of the application.
        /// </summary>
        public string ApplicationVersion
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Copyright notice of the application.
        /// </summary>
        public string ApplicationCopyright
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Expiration date of this build, if relevant.
        /// </summary>
        public DateTime? ApplicationBuildExpirationDateUtc
        {
            // Setting this runs ApplicationBuildExpirationDateUtc_PropertyChanged, which derives
            // ApplicationBuildExpirationText, HasExpiry and IsExpiringSoon from it.
            get => GetValue<DateTime?>();
            set => SetValue(value);
        }

        /// <summary>
        /// Formatted representation of the build expiration date resulting from ApplicationBuildExpirationDateUtc.
        /// </summary>
        public string ApplicationBuildExpirationText
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if an expiry has been set.
        /// </summary>
        public bool HasExpiry
        {
            // Derived from ApplicationBuildExpirationDateUtc: true only for a date before the
            // no-expiry cut-off.
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if the expiry is coming soon.
        /// </summary>
        public bool IsExpiringSoon
        {
            // Derived from ApplicationBuildExpirationDateUtc: true when 30 days or fewer remain,
            // including dates already past.
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if a logon is in progress.
        /// </summary>
        public bool IsLoggingOn
        {
            // Set to true and false together with IsInputDisabled on the UI thread around each
            // logon attempt; the finally block in LogOn resets both even when the attempt fails.
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if the user input is disabled.
        /// </summary>
        public bool IsInputDisabled
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if the expiry date of the active license code is coming soon.
        /// </summary>
        public bool IsLicenseExpiringSoon
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// The status of the currently entered license code.
        /// </summary>
        public string LicenseCodeStatusText
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Status of the currently ongoing logon.
        /// </summary>
        public string LogOnProgressStatus
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// True if the list of databases is to be visible.
        /// </summary>
        public bool IsExpanded
        {
            // Set to true when the tree auto-selects or falls back to a database, so the chosen
            // entry is visible.
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// All data containers grouped into the current database.
        /// </summary>
        public AsyncObservableCollection<DataContainerViewModel> DataContainers { get; }

        /// <summary>
        /// The Draritix Producer database to which to log on.
        /// </summary>
        public SerializableDatabase CurrentDatabase
        {
            // A change re-evaluates LogOnCommand, relabels the dialog and rebuilds DataContainers
            // through OnValueChanged. LogOnCommand can only run while this is not null.
            get => GetValue<SerializableDatabase>();
            set => SetValue(value);
        }

        /// <summary>
        /// Label for the current database.
        /// </summary>
        public string CurrentDatabaseLabel
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Tool tip for the current database.
        /// </summary>
        public string CurrentDatabaseToolTip
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Text searching among databases.
        /// </summary>
        public string DatabaseSearchText
        {
            get => GetValue<string>();
            // Every change drops the cached tree, so it is rebuilt and filtered on the new text
            // the next time it is read.
            set => SetValue(value);
        }

        /// <summary>
        /// Indicates if acquiring a license is possible.
        /// </summary>
        public bool CanTopUpLicense => Utility.IsUserPrivileged(owner, executionOptions, "fenladex_license_acquire_shop");

        /// <summary>
        /// Indicates if the tree with the database selection is shown or a fixed label.
        /// </summary>
        public bool AllowChangeDatabase => GetAllowChangeDatabase(
            owner
            , executionOptions
            );

        /// <summary>
        /// Indicates if the tree with the database selection is shown or a fixed label.
        /// </summary>
        public bool GetAllowChangeDatabase(GlobalState owner, ExecutionOptions executionOptions)
        {
            // True only with at least two defined databases and no forced connection to the
            // default one. For example, one defined database gives false; three give true unless
            // the default is forced.
            return
                DataContext.Current.GetConnectionManager(owner, executionOptions).DefinedDatabases.NumberOfDefinedDatabases
                > 1
                && !DataContext.Current.GetConnectionManager(owner, executionOptions).ForceConnectionToDefaultDatabase;
        }

        /// <summary>
        /// Indicates if the database search text yields no matches.
        /// </summary>
        public bool IsSearchWithoutMatches => !string.IsNullOrEmpty(DatabaseSearchText) && (Databases?.Count ?? 0) == 0;

        /// <summary>
        /// Indicates if a search text hits (part of) the name.
        /// </summary>
        private static bool IsSearchHit(SerializableDatabase database, string searchText)
        {
            // An empty or null search text matches every database.
            if (string.IsNullOrEmpty(searchText))
            {
                return true;
            }

            // Case-insensitive substring search on the full name. A null full name gives a null
            // index, which the lifted >= turns into false, so such a database never matches a
            // non-empty search. For example, the search text 'PROD' hits any full name containing
            // 'prod'.
            return database.FullName?.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// All licensed databases from all groups in the database model, in view order.
        /// </summary>
        /// <remarks>
        /// Built once and cached since the result of licensing and allowed checks is independent of the databases
        /// search text, which is a snapshot of the defined databases. This avoids repeated license checks while
        /// typing in the search box.
        /// Dropped by InvalidateLicensedDatabaseGroups when the definitions change.
        /// </remarks>
        private List<LicensedDatabaseGroup> GetOrBuildLicensedDatabaseGroups(ConnectionManager manager)
        {
            // Double-checked: the unlocked test skips the lock once the cache exists, and the
            // second test inside the lock keeps two threads from both building it.
            if (licensedDatabaseGroups == null)
            {
                lock (licensedDatabaseGroupsLocker)
                {
                    if (licensedDatabaseGroups == null)
                    {
                        // Built into a local list and only published when complete, so a reader
                        // never sees a half-filled list.
                        var result = new List<LicensedDatabaseGroup>();

                        // Groups are visited by SortingOrder and then by name, which fixes the
                        // order of the regular groups in the tree.
                        foreach (SerializableDatabaseGroup databaseGroup in
                                 manager.DefinedDatabases.DatabaseGroups.OrderBy(x => x.SortingOrder).ThenBy(x => x.Name))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Select licensed databases in the database group '{databaseGroup.Name}'.", "itgenlol034");

                            // Asked once per group and applied to each database in it.
                            bool          dataCacheLicensed                = KnownProviders.IsProviderAllowed(owner, executionOptions, "DataCache");
                            // Because | binds tighter than &&, a database passes when it is
                            // use-licensed and either has no data cache connection string, plain
                            // or encrypted, or the DataCache provider is allowed.
                            List<SerializableDatabase> licensedDatabases = databaseGroup.Databases
                                .Where(x => (string.IsNullOrEmpty(x.DataCacheConnectionString) && string.IsNullOrEmpty(x.EncryptedDataCacheConnectionString)) | dataCacheLicensed && x.IsUseLicensed(owner, executionOptions))
                                .ToList();

                            // The databases that failed the license filter are found by name and
                            // traced. A null name is left out, and a rejected database whose name
                            // equals that of a licensed one in the same group is not listed.
                            var   licensedDatabaseNames                   = new HashSet<string>(licensedDatabases.Select(x => x.Name).OfType<string>());
                            var   rejectedByLicenseDatabaseNames          = databaseGroup.Databases.Select(x => x.Name).OfType<string>().Where(x => !licensedDatabaseNames.Contains(x));
                            string joinedRejectedByLicenseDatabaseNames    = StringifyFormat.JoinNull(", ", rejectedByLicenseDatabaseNames);

                            if (!string.IsNullOrEmpty(joinedRejectedByLicenseDatabaseNames))
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, "Use is not allowed by the license installed for these databases in group '" + databaseGroup.Name + "': " + joinedRejectedByLicenseDatabaseNames, "itgenlol035");
                            }

                            // Three filters follow, each traced with the databases it removed: the
                            // license, then whether the application allows the database, then
                            // whether the definition including its children is valid. A group left
                            // with nothing after any of them does not appear in the result.
                            if (licensedDatabases.Any())
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Select licensed and allowed databases in the group '{databaseGroup.Name}' with label '{databaseGroup.TreeLabel}'.", "itgenlol036");

                                // IsDatabaseUseAllowed is asked again for the rejected list below,
                                // so it runs twice for each licensed database.
                                SerializableDatabase[] allowedDatabases = licensedDatabases
                                    .Where(x => IsDatabaseUseAllowed(x))
                                    .ToArray();

                                var rejected1ByLicenseDatabaseNames = licensedDatabases
                                    .Where(x => !IsDatabaseUseAllowed(x))
                                    .Select(x => x.Name)
                                    .OfType<string>()
                                    .ToArray();
                                string joinedRejected1ByLicenseDatabaseNames = StringifyFormat.JoinNull(", ", rejected1ByLicenseDatabaseNames);

                                if (!string.IsNullOrEmpty(joinedRejected1ByLicenseDatabaseNames))
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, "Use is allowed by the license but not by the application of these databases in group '" + databaseGroup.Name + "': " + joinedRejected1ByLicenseDatabaseNames, "itgenlol037");
                                }

                                if (allowedDatabases.Any())
                                {
                                    SerializableDatabase[] validDatabases = allowedDatabases
                                        .Where(x => x.IsValidIncludingChildren)
                                        .ToArray();

                                    // Except takes out the valid databases, leaving those with an
                                    // invalid definition to be traced by name.
                                    var   rejected2ByLicenseDatabaseNames          = allowedDatabases.Except(validDatabases).Select(x => x.Name).OfType<string>().ToArray();
                                    string joinedRejected2ByLicenseDatabaseNames    = StringifyFormat.JoinNull(", ", rejected2ByLicenseDatabaseNames);

                                    if (!string.IsNullOrEmpty(joinedRejected2ByLicenseDatabaseNames))
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, "Use is allowed by both the license and the application, but the definition is not valid of these databases in group '" + databaseGroup.Name + "': " + joinedRejected2ByLicenseDatabaseNames, "itgenlol062");
                                    }

                                    if (validDatabases.Any())
                                    {
                                        // The group icon is created here once and reused by every
                                        // tree rebuild for as long as this cache lives.
                                        object groupIcon = CreateIcon(UtilityBaseCore.GetImageResourceNameForDatabaseGroup(databaseGroup, false));
                                        result.Add(new LicensedDatabaseGroup(databaseGroup, groupIcon, validDatabases));
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, "There are no allowed and valid databases in the group '" + databaseGroup.Name + "'.", "itgenlol038");
                                    }
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, "There are no allowed databases in the group '" + databaseGroup.Name + "'.", "itgenlol039");
                                }
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, "There are no licensed databases in the group '" + databaseGroup.Name + "'.", "itgenlol040");
                            }
                        }

                        // Published before the duplicate-identifier report and still inside the
                        // lock, so the report runs once per build of this cache.
                        licensedDatabaseGroups = result;

                        // A database is identified by its ID, not by its name, so two databases with the same identifier
                        // carry the same key. The logon list and the favorite resolution both identify one database per ID,
                        // and keep whichever one comes first - which of them that is has no meaning.
                        ReportDatabasesSharingAnIdentifier(manager);
                    }
                }
            }

            return licensedDatabaseGroups;
        }

        /// <summary>
        /// Reports which databases carry the same identifier, since that identifier is no longer unique across databases.
        /// </summary>
        /// <remarks>
        /// The logon list keeps one of them and silently drops the others, so the user sees a database missing for no
        /// apparent reason. This reports that instead, once per database definition load.
        /// </remarks>
        private void ReportDatabasesSharingAnIdentifier(ConnectionManager manager)
        {
            // Every failure is caught and traced as a warning, so this report never stops the list
            // from being built.
            try
            {
                // The databases of all groups are flattened, not only the licensed ones, then
                // grouped by Id; an Id is kept when two or more databases share it. For example,
                // three databases with one shared Id give one warning with a record count of 3.
                IEnumerable<IGrouping<Guid, SerializableDatabase>> groups = manager.DefinedDatabases.DatabaseGroups
                    .SelectMany(x => x.Databases)
                    .ToList()
                    .GroupBy(x => x.Id)
                    .Where(x => x.Count() > 1);

                foreach (IGrouping<Guid, SerializableDatabase> group in groups)
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions
                        , $"The database identifier '{group.Key}' is carried by {group.Count():N0} databases, so it identifies none of them: {string.Join(", ", group.Select(x => "'" + x.FullName + "'"))}."
                        , "itgenlol066"
                        , LoggingLevel.Warning
                        , recordCount: group.Count());
                }
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Reporting the databases sharing an identifier failed and is skipped. {ex}", "itgenlol067", LoggingLevel.Warning);
            }
        }

        /// <summary>
        /// Drops the cached selection of licensed databases per group.
        /// </summary>
        private void InvalidateLicensedDatabaseGroups()
        {
            // Cleared without the lock; the next call to GetOrBuildLicensedDatabaseGroups sees
            // null and rebuilds. The caller also has to drop the tree, as ReloadDatabasesFromFiles
            // does, or the old tree stays in use.
            licensedDatabaseGroups = null;
        }

        /// <summary>
        /// All databases in the database model, either on their own or grouped in 'DatabaseGroup'.
        /// </summary>
        public AsyncObservableCollection<ConnectionGroup> Databases
        {
            get
            {
                // Same double-checked pattern as the cache of licensed groups.
                if (databasesSorted == null)
                {
                    lock (databasesSortedLocker)
                    {
                        if (databasesSorted == null)
                        {
                            // A search arriving while this list is built would have dropped the result, since 'databasesSorted' is only
                            // assigned after it is complete. The generation is recorded before the build, so the result is recognised as
                            // stale and not cached - the true value is built when it is asked for next.
                            long builtForGeneration = Interlocked.Read(ref databasesSortedGeneration);

                            // hasAnySelected records whether the current database was found and
                            // marked; offeredDatabaseFullNames collects every full name shown, for
                            // resolving favorites.
                            var result = new AsyncObservableCollection<ConnectionGroup>();
                            bool hasAnySelected = false;
                            var offeredDatabaseFullNames = new List<string>();

                            ConnectionManager manager = DataContext.Current.GetConnectionManager(owner, executionOptions);
                            // The search text and the current database name are read once, so the
                            // whole build works on one consistent input.
                            string searchText = DatabaseSearchText;
                            bool hasSearch = !string.IsNullOrEmpty(searchText);
                            string currentDatabaseName = CurrentDatabase?.Name;

                            // Licensing is cached, so a rebuild on each keystroke only reruns the
                            // search and the tree construction.
                            foreach (LicensedDatabaseGroup licensedDatabaseGroup in GetOrBuildLicensedDatabaseGroups(manager))
                            {
                                SerializableDatabaseGroup databaseGroup = licensedDatabaseGroup.DatabaseGroup;
                                // This local array hides the field of the same name for the rest
                                // of the loop body; the field is only written after the loop.
                                SerializableDatabase[] databasesSorted = licensedDatabaseGroup.LicensedAndSupportedAndValidDatabases;

                                if (hasSearch)
                                {
                                    databasesSorted = databasesSorted.Where(x => IsSearchHit(x, searchText)).ToArray();
                                }

                                if (databasesSorted.Any())
                                {
                                    // The label carries the number of databases left after the
                                    // search; for example, a tree label 'Sales' with 3 hits gives
                                    // 'Sales (3)'.
                                    string nameText = $"{databaseGroup.TreeLabel} ({databasesSorted.Length:N0})";
                                    // A group is selected and expanded when the current database
                                    // belongs to it by parent group name and is among the
                                    // databases left after the search. While a search is active,
                                    // every group is expanded.
                                    bool expand = string.Equals(CurrentDatabase?.Parent?.Name, databaseGroup.Name) && databasesSorted.Any(x => string.Equals(x.Name, currentDatabaseName));
                                    ConnectionGroup connectionGroup =
                                        new ConnectionGroup(
                                            licensedDatabaseGroup.GroupIcon
                                            , nameText                      // Label
                                            , databaseGroup.ToolTip          // Tool tip
                                            , expand                                // Is selected.
                                            , expand | hasSearch            // Is expanded.
                                            );

                                    result.Add(connectionGroup);
                                    // Within a group, databases are shown by SortingOrder and then
                                    // by name.
                                    foreach (SerializableDatabase database in databasesSorted.OrderBy(x => x.SortingOrder).ThenBy(x => x.Name))
                                    {
                                        // Only a database in the group holding the current
                                        // database can be selected, so a database with the same
                                        // name in another group is not marked.
                                        bool selected = expand && string.Equals(currentDatabaseName, database.Name);

                                        hasAnySelected |= selected;

                                        var connection = new Connection(
                                            CreateIcon(UtilityBaseCore.GetImageResourceNameForDatabase(database, databaseGroup))             // Icon
                                            , database.TreeLabel
                                            , database.GetToolTip(owner, executionOptions, manager)
                                            , database            // Backing database
                                            , selected              // Is selected.
                                        );
                                        // The pin state is read from the favorites store for each
                                        // database, so the star is right after every rebuild.
                                        connection.IsPinned = FavoriteDatabases.IsPinned(owner, executionOptions, database);
                                        connectionGroup.Databases.Add(connection);

                                        if (!string.IsNullOrEmpty(database.FullName))
                                        {
                                            offeredDatabaseFullNames.Add(database.FullName);
                                        }
                                    }
                                }
                            }

                            // The selection is left alone during a search, so filtering never
                            // changes the chosen database; only the number of hits is traced.
                            if (hasSearch)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Searching the databases on '{searchText}' left {offeredDatabaseFullNames.Count:N0} of them.", "itgenlol057", LoggingLevel.Debug, recordCount: offeredDatabaseFullNames.Count);
                            }
                            else if (result.Count == 0)
                            {
                                // Nothing to choose from. Clearing CurrentDatabase also disables
                                // LogOnCommand through its change handler.
                                CurrentDatabase = null;
                            }
                            else if (!hasAnySelected)
                            {
                                // No specific database name present in configuration, so auto select the first one.
                                // Limit to a small number to avoid long delays.
                                ConnectionGroup g1 = result.FirstOrDefault();

                                if (g1 != null)
                                {
                                    // Auto-selection takes the first database of the first group,
                                    // and only when that group has at most five databases. For
                                    // example, a first group with 8 databases leaves
                                    // CurrentDatabase null, so the user must choose. Setting
                                    // CurrentDatabase here runs its change handler from inside
                                    // this getter and lock.
                                    if (g1.Databases.Count <= 5)
                                    {
                                        Connection c = g1.Databases.FirstOrDefault();

                                        if (c?.BackingDatabase != null)
                                        {
                                            CurrentDatabase = c.BackingDatabase;
                                            c.IsSelected = true;
                                            g1.IsExpanded    = true;
                                            g1.IsSelected    = true;
                                            IsExpanded      = true;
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

                            // Favorites are added after the auto-selection, so the first group
                            // considered above is always a regular one; they are then inserted in
                            // front of it.
                            AddFavoriteDatabaseGroups(result, manager, offeredDatabaseFullNames, searchText);

                            // The search text is one of the inputs, so if it changed while this was built, the result is for earlier input.
                            // It is then not cached - building it again for the current input is cheap, as the licensing is cached - but
                            // it is still returned, so the caller does not issue a query of its own.
                            if (Interlocked.Read(ref databasesSortedGeneration) != builtForGeneration)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"The list of databases built for generation {builtForGeneration:N0} is dropped, since generation {Interlocked.Read(ref databasesSortedGeneration):N0} was asked for while it was being built.", "itgenlol063");
                                // Another build may already have cached a list, and that one is
                                // returned if present; otherwise the fresh result goes back
                                // uncached.
                                return databasesSorted ?? result;
                            }

                            // Cached only when no assignment to Databases happened during the
                            // build.
                            databasesSorted = result;
                        }
                    }
                }

                return databasesSorted;
            }

            private set
            {
                // Drop the cached list and tell any build already in flight that it no longer speaks for the input.
                Interlocked.Increment(ref databasesSortedGeneration);
                // The assigned value is ignored: any assignment, in practice null, drops the
                // cache, and the next read rebuilds.
                databasesSorted = null;
                // Bindings read Databases again on this notification, which starts the rebuild.
                OnPropertyChanged(nameof(Databases));
            }
        }
        /// <summary>
        /// Groups the recently used and pinned databases, resolved from the identifier they recorded, at the front of the list.
        /// </summary>
        /// <remarks>
        /// The resolved databases are themselves offered in the list, so a favorite is an extra way to the database and does
        /// not carry its own credentials.
        /// </remarks>
        private void AddFavoriteDatabaseGroups(AsyncObservableCollection<ConnectionGroup> databases, ConnectionManager manager, IEnumerable<string> offeredDatabaseFullNames, string searchText)
        {
            // Favorites are resolved against the defined databases and the full names just shown.
            // Each entry is either resolved to a database or carries a reason why not.
            IReadOnlyList<FavoriteDatabaseEntry> entries = FavoriteDatabases.Resolve(owner, executionOptions, manager.DefinedDatabases, offeredDatabaseFullNames);

            // With a search, all resolved entries are kept, while an unresolved one is kept only
            // when its full name contains the search text, ignoring case.
            if (searchText != null && searchText.Length > 0)
            {
                entries = entries.Where(x => x.IsResolved || x.FullName.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            }

            if (entries.Count == 0)
            {
                // When nothing is left, no favorite group is added at all.
                return;
            }

            // Both groups are inserted at index 0, so the pinned group, inserted second, ends up
            // first, followed by recently used and then the regular groups.
            InsertFavoriteDatabaseGroup(databases, manager, entries, FavoriteDatabaseKind.RecentlyUsed, Data.DataContext.Current.Translations.fenladex_recently_used, "history_16.png");
            InsertFavoriteDatabaseGroup(databases, manager, entries, FavoriteDatabaseKind.Pinned, Data.DataContext.Current.Translations.fenladex_favorites, "favourite_16.png");
        }

        /// <summary>
        /// Inserts a favorite group before any other group, so the favorites are the first thing to see.
        /// </summary>
        private void InsertFavoriteDatabaseGroup(AsyncObservableCollection<ConnectionGroup> databases, ConnectionManager manager, IReadOnlyList<FavoriteDatabaseEntry> entries, FavoriteDatabaseKind kind, string label, string iconResourceName)
        {
            // Only entries of the requested kind go into this group. A kind with no entries adds
            // no group, so an empty favorite group never appears.
            List<FavoriteDatabaseEntry> groupEntries = entries.Where(x => x.Kind == kind).ToList();

            if (groupEntries.Count == 0)
            {
                return;
            }

            // The group label carries the count; for example, a label 'Favorites' with 2 entries
            // gives 'Favorites (2)'. The bare label, or empty text when it is null, is the tool
            // tip. The group starts unselected but expanded.
            var group = new ConnectionGroup(
                CreateIcon(iconResourceName)
                , $"{label} ({groupEntries.Count:N0})"
                , label ?? string.Empty
                , false
                , true);

            foreach (FavoriteDatabaseEntry entry in groupEntries)
            {
                if (!entry.IsResolved)
                {
                    // Kept in the list, so the user can see there once was a favorite and remove it.
                    group.Databases.Add(new Connection(CreateIcon("warning_16.png"), entry.FullName, entry.UnresolvedReason ?? string.Empty, entry));
                    // An unresolved entry gets a warning icon and its reason, or empty text, as
                    // tool tip. TogglePinned removes entries like this when their star is used.
                    continue;
                }

                // A resolved entry reuses the regular database icon and tool tip and starts
                // unselected, so the selection stays on the regular entry of that database.
                var connection = new Connection(
                    CreateIcon(UtilityBaseCore.GetImageResourceNameForDatabase(entry.Database, entry.Database.Parent))
                    , entry.FullName
                    , entry.Database.GetToolTip(owner, executionOptions, manager)
                    , entry.Database
                    , false
                );

                // Pinned entries know they are pinned, so the colour of the star reflects the state.
                connection.IsPinned = kind == FavoriteDatabaseKind.Pinned;
                group.Databases.Add(connection);
            }

            // Inserting at 0 puts this group before every group added so far.
            databases.Insert(0, group);
        }

        /// <summary>
        /// Event on value.
        /// </summary>
        protected override void OnValueChanged(string propertyName, object oldValue, object newValue)
        {
            // Routes the changes of the three properties that need follow-up work; changes to
            // other properties only notify bindings.
            switch (propertyName)
            {
                case nameof(CurrentDatabase):
                    CurrentDatabase_PropertyChanged();
                    break;
                case nameof(DatabaseSearchText):
                    DatabaseSearchText_PropertyChanged();
                    break;
                case nameof(ApplicationBuildExpirationDateUtc):
                    ApplicationBuildExpirationDateUtc_PropertyChanged();
                    break;
            }
        }

        /// <summary>
        /// Handles changing database.
        /// </summary>
        private void CurrentDatabase_PropertyChanged()
        {
            try
            {
                // Whether logon is possible depends on CurrentDatabase being set, so the command
                // is re-evaluated first; the label and the data container fields follow. Failures
                // go to the unexpected exception handler instead of escaping the setter.
                CanExecuteChanged(LogOnCommand);
                DraritixTrace.WriteLine(Owner, ExecutionOptions, "Handle changing database.", "itgenlol041");
                SetCurrentDatabaseLabel();
                SetDatabaseProperties(Owner, ExecutionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, ex);
            }
        }

        /// <summary>
        /// Searches the list of databases on the text of the search box.
        /// </summary>
        private void DatabaseSearchText_PropertyChanged()
        {
            try
            {
                // Drops the list, so it is rebuilt for the search text.
                Databases = null;

                // The property changed event is on 'Databases', so that the whole list including the selection is refreshed
                // after a rebuild. 'IsSearchWithoutMatches' describes the same state, so it is sent along.
                OnPropertyChanged(nameof(IsSearchWithoutMatches));
            }
            catch (Exception ex)
            {
                // A failure here is only traced as a warning; the user sees no error.
                DraritixTrace.WriteLine(Owner, ExecutionOptions, $"Searching the databases failed and is skipped. {ex}", "itgenlol058", LoggingLevel.Warning);
            }
        }
        /// <summary>
        /// Handles changing build expiration date.
        /// </summary>
        private void ApplicationBuildExpirationDateUtc_PropertyChanged()
        {
            // Only a date before the no-expiry cut-off counts as an expiry. A null or later date
            // clears the text and both flags.
            if (ApplicationBuildExpirationDateUtc.HasValue && ApplicationBuildExpirationDateUtc < firstDateForNoExpirationUtc)
            {
                try
                {
                    // A format failure in the translated text is traced and reported without
                    // interrupting, and both flags below are still set.
                    ApplicationBuildExpirationText = Data.DataContext.Current.Translations.fenladex_build_status_text_with_expiration.FormatSafe(ApplicationBuildExpirationDateUtc);
                }
                catch (FormatException ex)
                {
                    DraritixTrace.WriteLine(Owner, ExecutionOptions, "Ignoring exception formatting expiration date using {0}.".FormatSafe(Data.DataContext.Current.Translations.fenladex_build_status_text_with_expiration), "itgenlol042", LoggingLevel.Warning);
                    ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, ex, false, null, false);
                }
                // The days left can be negative for a build already past its date; 30 or fewer
                // days, past dates included, counts as expiring soon. For example, 12.5 days left
                // gives true and 45 days gives false.
                double timeSpan = (ApplicationBuildExpirationDateUtc.Value - DateTime.UtcNow).TotalDays;

                this.IsExpiringSoon = timeSpan <= 30.0;
                this.HasExpiry = true;
            }
            else
            {
                ApplicationBuildExpirationText = null;
                IsExpiringSoon = false;
                HasExpiry = false;
            }
        }

        /// <summary>
        /// Command to focus on the first relevant input field.
        /// </summary>
        public ICommand FocusFirstRelevantField { get; set; }

        /// <summary>
        /// Command to log on.
        /// </summary>
        public RelayCommand LogOnCommand
        {
            get
            {
                // Created once. It can run only while a database is chosen, and
                // CurrentDatabase_PropertyChanged and UpdateLogOnCommand ask it to re-evaluate
                // that.
                if (logOnCommand == null)
                {
                    logOnCommand = new RelayCommand(
                        o =>
                        {
                            this.LogOn();
                        }
                    , o =>
                    {
                        return this.CurrentDatabase != null;
                    }
                        );
                }
                    
                return logOnCommand;
            }
        }

        /// <summary>
        /// Pin a connection as favorite, or remove the pin.
        /// </summary>
        public RelayCommand PinCommand
        {
            get
            {
                if (pinCommand == null)
                {
                    // Enabled for any Connection parameter, resolved or not, because TogglePinned
                    // also takes broken favorites off the list.
                    pinCommand = new RelayCommand(
                        o => TogglePinned(o as Connection)
                        , o => o is Connection);
                }

                return pinCommand;
            }
        }

        /// <summary>
        /// The host the dialog is to use to edit a database definition. Not set when editing is not offered.
        /// </summary>
        public ILogOnHost Host { get; set; }

        /// <summary>
        /// Edit the definition of a database.
        /// </summary>
        public RelayCommand EditDatabaseCommand
        {
            get
            {
                if (editDatabaseCommand == null)
                {
                    // Editing and duplicating both need a connection backed by a database and a
                    // host to show the designer; without them the command is disabled.
                    editDatabaseCommand = new RelayCommand(
                        o => EditDatabase(o as Connection, duplicate: false)
                        , o => o is Connection c && c.BackingDatabase != null && Host != null);
                }

                return editDatabaseCommand;
            }
        }

        /// <summary>
        /// Create a new database definition based on an existing one.
        /// </summary>
        public RelayCommand DuplicateDatabaseCommand
        {
            get
            {
                if (duplicateDatabaseCommand == null)
                {
                    duplicateDatabaseCommand = new RelayCommand(
                        o => EditDatabase(o as Connection, duplicate: true)
                        , o => o is Connection c && c.BackingDatabase != null && Host != null);
                }

                return duplicateDatabaseCommand;
            }
        }

        /// <summary>
        /// Show details on the definition of a database.
        /// </summary>
        public RelayCommand DatabaseDetailsCommand
        {
            get
            {
                if (databaseDetailsCommand == null)
                {
                    // Details need only a backing database, no host, since they just report the
                    // source file.
                    databaseDetailsCommand = new RelayCommand(
                        o => ShowDatabaseDetails(o as Connection)
                        , o => o is Connection c && c.BackingDatabase != null);
                }

                return databaseDetailsCommand;
            }
        }

        /// <summary>
        /// Hands a definition over to the designer, for the database or a new copy of it, and refreshes the list afterwards.
        /// </summary>
        private void EditDatabase(Connection connection, bool duplicate)
        {
            try
            {
                // Repeats the can-execute checks, so a call without a database or a host does
                // nothing.
                SerializableDatabase database = connection?.BackingDatabase;

                if (database == null || Host == null)
                {
                    return;
                }

                // A database without a parent group is handed over with an empty group name.
                string              databaseGroupName = database.Parent?.Name ?? string.Empty;

                if (duplicate)
                {
                    // Collected from the whole parent group, the original included, skipping empty
                    // names; without a parent the list stays empty.
                    List<string>        otherDatabaseNames    = new List<string>(16);

                    // So that the duplicate does not take a name already in use.
                    if (database.Parent != null)
                    {
                        foreach (SerializableDatabase other in database.Parent.Databases)
                        {
                            if (!string.IsNullOrEmpty(other.Name))
                            {
                                otherDatabaseNames.Add(other.Name);
                            }
                        }
                    }

                    Host.ShowDatabaseDuplicateForDefinition(owner, executionOptions, databaseGroupName, database, otherDatabaseNames);
                }
                else
                {
                    // Editing hands over the path of the file the definition was read from,
                    // together with the definition itself.
                    Host.ShowDatabaseEditorForDefinition(owner, executionOptions, databaseGroupName, database, database.SourceFileNamePath);
                }

                // The definitions are read again from the settings files after either dialog,
                // whatever the user did there, so the tree reflects the outcome.
                ReloadDatabasesFromFiles(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Reports the file holding the definition of a database, if any.
        /// </summary>
        private void ShowDatabaseDetails(Connection connection)
        {
            try
            {
                SerializableDatabase database = connection?.BackingDatabase;

                if (database == null)
                {
                    return;
                }

                // Reports the path when there is a source file and a message without it otherwise;
                // each case has its own message code.
                string sourceFileNamePath = database.SourceFileNamePath;

                bool hasSourceFile = !string.IsNullOrEmpty(sourceFileNamePath);

                GenericUIHelper.ReportMessage(
                    owner
                    , executionOptions
                    , null
                    , hasSourceFile
                        ? Data.DataContext.Current.Translations.fenladex_lol068_msg_par1.FormatSafe(sourceFileNamePath)
                        : Data.DataContext.Current.Translations.fenladex_lol069_msg
                    , null
                    , null
                    , MessageType.Information
                    , hasSourceFile ? "itgenlol068" : "itgenlol069");
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Point a broken favorite at a database instead, with the login already set up, or take it off the list.
        /// </summary>
        public RelayCommand RepairFavoriteCommand
        {
            get
            {
                if (repairFavoriteCommand == null)
                {
                    // Offered only for connections that report themselves as unresolved.
                    repairFavoriteCommand = new RelayCommand(
                        o => RepairFavorite(o as Connection)
                        , o => o is Connection c && c.IsUnresolved);
                }

                return repairFavoriteCommand;
            }
        }

        private void RepairFavorite(Connection connection)
        {
            try
            {
                // The repair needs the favorite behind the connection and a host to carry it out;
                // otherwise nothing happens.
                if (connection?.Favorite == null || Host == null)
                {
                    return;
                }

                if (Host.RepairFavorite(owner, executionOptions, connection.Favorite))
                {
                    // Rebuilt rather than patched in place, since the repair may have relocated the favorite to another
                    // database, which changes where it belongs in the tree.
                    Databases = null;
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced as warnings.
                DraritixTrace.WriteLine(owner, executionOptions, $"Repairing the favorite failed and is skipped. {ex}", "itgenlol065", LoggingLevel.Warning);
            }
        }

        /// <summary>
        /// Marks or unmarks a database as a favorite, takes a broken entry off the list, then rebuilds the list.
        /// </summary>
        private void TogglePinned(Connection connection)
        {
            try
            {
                if (connection == null)
                {
                    return;
                }

                // A broken entry is taken off the list from its star, since it cannot be opened to get at a remove action.
                if (connection.IsUnresolved || connection.BackingDatabase == null)
                {
                    // The broken entry is removed by its full name, or by the connection label
                    // when there is no favorite, with an empty Guid since it has no database to
                    // take an identifier from.
                    FavoriteDatabases.Remove(owner, executionOptions, connection.Favorite?.FullName ?? connection.Label, Guid.Empty);
                    DraritixTrace.WriteLine(owner, executionOptions, $"Favorite '{connection.Favorite?.FullName ?? connection.Label}', which points at no database, is taken off the list.", "itgenlol064");
                    Databases = null;
                    return;
                }

                // The new state is the opposite of what the connection shows. The shown state only
                // changes when the favorites store accepts the change.
                bool pinned = !connection.IsPinned;

                if (FavoriteDatabases.SetPinned(owner, executionOptions, connection.BackingDatabase, pinned))
                {
                    connection.IsPinned = pinned;
                    DraritixTrace.WriteLine(owner, executionOptions, $"Database '{connection.BackingDatabase.FullName}' pinned as favorite: {pinned}.", "itgenlol054");

                    // The list is rebuilt rather than the single entry patched, since a pinned favorite moved group.
                    Databases = null;
                }
                else
                {
                    // A refused change leaves the star and the list as they were.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Pinning database '{connection.BackingDatabase.FullName}' as favorite was refused.", "itgenlol055", LoggingLevel.Warning);
                }
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Changing the favorites failed and is skipped. {ex}", "itgenlol056", LoggingLevel.Warning);
            }
        }

        /// <summary>
        /// Command to show diagnostics.
        /// </summary>
        public RelayCommand DiagnosticsCommand
        {
            get
            {
                if (diagnosticsCommand == null)
                {
                    diagnosticsCommand = new RelayCommand(
                        o =>
                        {
                            // Does nothing when no user interaction service is registered.
                            GenericUIHelper.UserInteraction?.ShowDiagnosticsDialog(Owner, executionOptions);
                        }
                        , null
                    );
                }

                return diagnosticsCommand;
            }
        }

        /// <summary>
        /// Command to acquire an upgrade.
        /// </summary>
        public RelayCommand UpgradeLicenseCommand
        {
            get
            {
                if (upgradeLicenseCommand == null)
                {
                    upgradeLicenseCommand = new RelayCommand(
                        o =>
                        {
                            LicenseHelper.PurchaseLicense(owner, executionOptions);
                        }
                        , null
                    );
                }

                return upgradeLicenseCommand;
            }
        }

        /// <summary>
        /// Log on to the database.
        /// </summary>
        private void LogOn()
        {
            try
            {
                // Cleared for each attempt, so only a token refresh reported during this logon
                // keeps the tokens out of storage.
                newOAuthTokensSet = false;

                // The license check runs on the calling thread before any background work. A
                // refusal is thrown and handled by the outer catch, so the dialog stays as it is.
                if (!LicenseHelper.IsApplicationAllowedByLicense(owner, executionOptions, false, out _, out _, out string invariantAssemblyName))
                {
                    if (string.IsNullOrEmpty(invariantAssemblyName))
                    {
                        // Used as the message code when the license check gave none.
                        invariantAssemblyName = "itgenlic055";
                    }

                    LicenseInfo licenseInfo = Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions);

                    throw new DraritixLicenceException(owner, executionOptions, invariantAssemblyName
                        , Data.DataContext.Current.Translations.fenladex_license_only_allowed_after_approval_text
                        , Data.DataContext.Current.Translations.fenladex_license_only_allowed_after_approval_hint
                        , naturalKey: licenseInfo?.NaturalKey
                    );
                }
                
                // The rest runs on a pool thread so the dialog stays responsive; every read or
                // write of bound state goes through Dispatcher.Invoke.
                Task.Run(() =>
                {
                    // Keep in a flag since the finally always sets IsLoggingOn back to false.
                    bool logOnSuccessful = false;

                    // Input is locked before anything else, so the user cannot change the
                    // selection while credentials are read.
                    Dispatcher.Invoke(() =>
                    {
                        IsLoggingOn   = true;
                        IsInputDisabled = true;
                    });

                    try
                    {
                        // Subscribed for this attempt only, to forward status reports and note
                        // token refreshes; the finally block unsubscribes.
                        DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange += DataContextProvider_StatusChange;
                        DateTime startStamp = DateTime.UtcNow;
                        SetConnectProcessSafe(Data.DataContext.Current.Translations.fenladex_connecting, "itgenlol002");

                        // The chosen database and the container view models are taken on the UI
                        // thread. The typed user code and password are read through the dispatcher
                        // again below.
                        SerializableDatabase selectedDatabase = Dispatcher.Invoke(() => CurrentDatabase);
                        AsyncObservableCollection<DataContainerViewModel> dataContainers = Dispatcher.Invoke(() => this.DataContainers);

                        // Fresh credentials for this attempt, keyed by data container alias. The
                        // CredentialsContainer property is not used here.
                        var credentialsContainer = new CredentialsContainer();

                        // At most one container view may have an empty alias; a second one throws,
                        // since the credentials are keyed by alias.
                        bool aliasEmptyFound = false;

                        foreach (DataContainerViewModel dataContainerViewModel in dataContainers)
                        {
                            string dataContainerAlias = dataContainerViewModel.Alias;

                            if (string.IsNullOrEmpty(dataContainerAlias))
                            {
                                if (aliasEmptyFound)
                                {
                                    throw new DraritixSqlException(owner, executionOptions, "itgenlol012"
                                        , Data.DataContext.Current.Translations.fenladex_lol012_hint
                                        , Data.DataContext.Current.Translations.fenladex_lol012_hint
                                    );
                                }
                                aliasEmptyFound = true;
                            }

                            // The view's alias must match exactly one container of the chosen
                            // database, compared with ==. None, or several, abort the logon with a
                            // system exception naming the alias; for example, two containers both
                            // aliased 'crm' report a count of 2.
                            var matchingDataContainers = selectedDatabase.DataContainers.Where(dc => dc.Alias == dataContainerAlias).ToArray();
                            if (matchingDataContainers.Length == 0)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenlol013",
                                    "Could not find a data container with alias '" + dataContainerAlias + "'."
                                );
                            }

                            if (matchingDataContainers.Length > 1)
                            {
                                throw new DraritixSystemException(
                                    owner, executionOptions, "itgenlol014"
                                    , $"Could not find a unique data container with alias '{dataContainerAlias}'. There are {matchingDataContainers.Length:N0} data containers with this alias"
                                    , "Please correct the settings*.xml which defines this database."
                                    , null
                                    , dataContainerAlias
                                );
                            }

                            DataContainer dataContainerDefinition = matchingDataContainers.Single();
                            
                            ConnectionStringAttributes connectionStringAttributes;
                            if (dataContainerDefinition is SerializableDataContainer dataContainerDefinitionSerializable)
                            {
                                // Attributes from the collapsing categories and from the default
                                // list are combined into one list.
                                List<ProviderAttributeWrapper> logOnProviderAttributes =
                                    dataContainerViewModel.Categories.SelectMany(c => c.DatabaseProperties)
                                    .Concat(dataContainerViewModel.DefaultDatabaseProperties)
                                    .ToList();

                                // Check if we must skip them.
                                for (int i = logOnProviderAttributes.Count - 1; i >= 0; i--)
                                {
                                    // Walking backwards keeps RemoveAt from shifting entries not
                                    // yet visited. An attribute whose value is still the marker
                                    // was not replaced by the user, so it is dropped rather than
                                    // passed on as a value.
                                    if (logOnProviderAttributes[i].Value is string s && s == DEFAULT_DUMMY)
                                    {
                                        logOnProviderAttributes.RemoveAt(i);
                                    }
                                }

                                // The remaining attributes are applied to the container
                                // definition. A decryption failure does not stop the logon, but it
                                // is reported as an error naming the alias and the database.
                                ProviderAttributesHelper.SetConnectionStringFromProviderAttributes(
                                    owner
                                    , executionOptions
                                    , dataContainerDefinitionSerializable
                                    , logOnProviderAttributes
                                    , true
                                    , out bool aliasDecryptaFailed
                                );

                                if (aliasDecryptaFailed)
                                {
                                    GenericUIHelper.ReportMessage(owner, executionOptions, null, Data.DataContext.Current.Translations.fenladex_logon_decrypta_failed_dot_par2.FormatSafe(dataContainerDefinition.Alias, selectedDatabase.FullName), null, null, MessageType.Error, "itgenlol010");
                                }

                                // The same attributes also travel with the credentials, with
                                // 'Login' as their source, and are flagged as secret unless their
                                // display level is Show.
                                connectionStringAttributes =
                                    new ConnectionStringAttributes(
                                        owner
                                        , executionOptions
                                        , dataContainerDefinitionSerializable.ProviderName
                                        , null
                                        , logOnProviderAttributes.Select(p => new ConnectionStringAttribute(
                                                   owner
                                                   , executionOptions
                                                   , p.Code
                                                   , p.Value
                                                   , p.ValueSource
                                                   , "Login"
                                                   , p.ValueDisplaySecurityLevel != ProviderAttributeValueDisplaySecurityLevel.Show)));
                            }
                            else
                            {
                                // Other container kinds carry no attribute values in their
                                // credentials.
                                connectionStringAttributes = null;
                            }

                            string userLogOnCode;
                            string password;

                            if (dataContainerViewModel != null)
                            {
                                // For a Hidden or ReadOnly field, the definition's default is used
                                // whatever the view shows; otherwise the typed value is read on
                                // the UI thread. Passwords are then trimmed, so ' secret ' becomes
                                // 'secret'.
                                switch (dataContainerViewModel.UserLogonCodeMode)
                                {
                                    case Editability.Hidden:
                                    case Editability.ReadOnly:
                                        userLogOnCode = dataContainerDefinition.DefaultUserLogonCode;
                                        break;
                                    default:
                                        userLogOnCode = Dispatcher.Invoke(() => dataContainerViewModel.UserLogOnCode);
                                        break;
                                }

                                switch (dataContainerViewModel.PasswordMode)
                                {
                                    case Editability.Hidden:
                                    case Editability.ReadOnly:
                                        password = dataContainerDefinition.DefaultPassword;
                                        break;
                                    default:
                                        password = Dispatcher.Invoke(() => dataContainerViewModel.Password);
                                        break;
                                }

                                // No leading or trailing spaces.
                                password = password?.Trim();
                            }
                            else
                            {
                                userLogOnCode = null;
                                password      = null;
                            }

                            // The credentials also record when the source file of the chosen
                            // database was last modified.
                            var dataContainerCredentials =
                                new Credentials(owner, executionOptions, userLogOnCode, password
                                    , null
                                    , connectionStringAttributes
                                    , dataContainerDefinition.ProviderName
                                    , null
                                    , selectedDatabase.SourceFileLastModifiedUtc);

                            credentialsContainer.Add(owner, executionOptions, dataContainerAlias, dataContainerCredentials);
                        }

                        bool autoLogOn = false;
                        // Auto log on is switched off before the attempt and only set back to the
                        // user's choice after a successful logon below, so a failed attempt leaves
                        // it off.
                        UserSettings.SetAutoLogOn(owner, executionOptions, autoLogOn);

                        DraritixTrace.WriteLine(owner, executionOptions, $"Auto log on: {autoLogOn}.", "itgenlol043");

                        // Settings are saved before opening, so auto log on is stored as off even
                        // when opening fails.
                        Utility.SaveApplicationSettings(owner, executionOptions, false);
                        // A decryption failure while opening is reported but does not by itself
                        // end the attempt; IsLoggedOn below decides whether it succeeded.
                        Utility.OpenDatabase(owner, executionOptions, selectedDatabase.FullName, credentialsContainer, true, out bool aliasOpenDatabaseFailed);

                        if (aliasOpenDatabaseFailed)
                        {
                            GenericUIHelper.ReportMessage(owner, executionOptions, null, Data.DataContext.Current.Translations.fenladex_logon_decrypta_failed_dot_par1.FormatSafe(selectedDatabase.FullName), null, null, MessageType.Error, "itgenlol011");
                        }

                        // Partial logon can still point to the correct data container.
                        if (DataContext.Current.GetConnectionManager(owner, executionOptions).IsLoggedOn)
                        {
                            // Reached only when the connection manager reports being logged on.
                            // The logon is recorded, the ultimate provider name is remembered for
                            // the installation, and the user's auto log on choice is written.
                            ProductInstallationUserSettings productInstallationUserSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

                            ApplicationHelper.HasLoggedOnBefore = true;

                            productInstallationUserSettings.LastUsedUltimateConnectionProviderName
                                = DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions);

                            Dispatcher.Invoke(() =>
                            {
                                // AutoLogOn is a bound property, so it is read on the UI thread.
                                UserSettings.SetAutoLogOn(owner, executionOptions, AutoLogOn);
                            });

                            if (selectedDatabase != null)
                            {
                                bool foundCredentialsContainer = false;

                                // Each alias used in this attempt is matched to its container
                                // definition again, and its credentials are kept in the keychain
                                // under group name, database name and alias.
                                foreach (KeyValuePair<string, Credentials> pair in credentialsContainer)
                                {
                                    foundCredentialsContainer = true;

                                    string                dataContainerAlias           = pair.Key;
                                    Credentials dataContainerCredentials = pair.Value;

                                    DataContainer dataContainerDefinition = selectedDatabase.DataContainers.FirstOrDefault(dc => dc.Alias == dataContainerAlias);

                                    if (dataContainerDefinition != null)
                                    {
                                        // The tokens are only removed when a refresh happened
                                        // during this logon.
                                        if (newOAuthTokensSet)
                                        {
                                            // Do not store the OAuth tokens in the keychain, could be end of work.
                                            dataContainerCredentials.ProviderAttributeSettings?.Remove("api-access-token");
                                            dataContainerCredentials.ProviderAttributeSettings?.Remove("api-refresh-token");
                                        }

                                        // The provider name comes from the definition and
                                        // overwrites the one the credentials were created with.
                                        dataContainerCredentials.ProviderName = dataContainerDefinition.ProviderName;

                                        // Credentials containers get no data container ID. Other
                                        // kinds take it from the provider now active for the
                                        // alias, or null when none is found.
                                        if (dataContainerDefinition is not SerializableCredentialsDataContainer)
                                        {
                                            // Depending on the container definition we know the shortname for the provider which we have to store.
                                            dataContainerCredentials.DataContainerId =
                                                DataContext.Current.GetConnectionManager(owner, executionOptions).GetActiveProviderByConnectionAlias(owner, executionOptions, dataContainerDefinition.Alias, true)
                                                    ?.DataContainerId;
                                        }

                                        // Add the credentials to the Keychain to ensure that the current credentials are loaded into the keychain on logon.
                                        UserSettings.GetCredentialsCache(owner, executionOptions).MaintainDataContainerCredentials(
                                            owner
                                            , executionOptions
                                            , selectedDatabase.Parent.Name
                                            , selectedDatabase.Name
                                            , dataContainerDefinition.Alias
                                            , dataContainerCredentials
                                            , true
                                        );
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, "Strange, the alias '" + dataContainerAlias + "' has no associated data container.", "itgenlol044", LoggingLevel.Warning);
                                    }
                                }

                                if (!foundCredentialsContainer)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, "There are no credentials containers to save data for into Draritix Keychain.", "itgenlol045");
                                }
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, "There is no database to save data for into Draritix Keychain.", "itgenlol046");
                            }

                            // Saved again, so the recorded logon and the keychain changes are
                            // stored before the dialog closes.
                            Utility.SaveApplicationSettings(owner, executionOptions, false);

                            try
                            {
                                // Shows the milliseconds elapsed since the attempt started. A
                                // malformed translated text is ignored and the status stays as it
                                // was.
                                SetConnectProcessSafe(Data.DataContext.Current.Translations.fenladex_connected_with_timing.FormatSafe((DateTime.UtcNow - startStamp).TotalMilliseconds), "itgenlol003");
                            }
                            catch (FormatException)
                            {
                                // Ignore.
                            }

                            // Only this path closes the dialog, once the finally block has run.
                            logOnSuccessful = true;
                        }
                        else
                        {
                            // Opening returned without a logon: the status says so and the dialog
                            // stays open for another attempt.
                            SetConnectProcessSafe(Data.DataContext.Current.Translations.fenladex_not_connected, "itgenlol004");
                        }
                    }
                    catch (ValidationException exp)
                    {
                        // A validation failure puts its own message in the status line and is also
                        // reported.
                        SetConnectProcessSafe(exp.Message, "itgenlol005");
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exp);
                    }
                    catch (TaskCanceledException)
                    {
                        // Ignore.
                    }
                    catch (OperationCanceledException)
                    {
                        // Ignore.
                    }
                    catch (Exception exp)
                    {
                        // Cancellations above end the attempt silently with the status unchanged;
                        // any other failure shows a generic error in the status line and is
                        // reported.
                        SetConnectProcessSafe(Data.DataContext.Current.Translations.fenladex_an_error_occurred, "itgenlol006");
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exp);
                    }
                    finally
                    {
                        // Unsubscribed whatever happened, so status reports from later work do not
                        // reach this dialog.
                        DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange -= DataContextProvider_StatusChange;
                        
                        try
                        {
                            Dispatcher.Invoke(() =>
                            {
                                // Input is enabled again even after a failure. If the UI thread
                                // cannot be reached, that is traced and reported without
                                // rethrowing.
                                IsLoggingOn   = false;
                                IsInputDisabled = false;
                            });
                        }
                        catch (Exception exp)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Ignoring wide exception: {0}".FormatSafe(exp), "itgenlol047", LoggingLevel.Warning);
                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exp, false, null, false);
                        }
                    }

                    // UI changes need to happen of the mainthread. Otherwise the stylings will fail.
                    // Close the login dialog before all the rest. Actually this should have been done after the initialisation, but this is too complex.
                    if (logOnSuccessful)
                    {
                        // Give the UI time to process.
                        Thread.Sleep(200);

                        // Closes with a positive result from the pool thread, after the pause.
                        Close(true);
                    }
                }).ContinueWith(x =>
                {
                    // Catches whatever escaped the task body, such as a failure in Close, and
                    // reports it.
                    if (x.Exception != null)
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x.Exception);
                    }
                });
            }
            catch (Exception ex)
            {
                // Handles the license refusal and any failure in starting the task.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Command to open the discovery dialog.
        /// </summary>
        public RelayCommand OpenDiscoveryCommand
        {
            get
            {
                if (openDiscoveryCommand == null)
                {
                    openDiscoveryCommand = new RelayCommand(
                        o =>
                        {
                            OpenDiscovery(Owner, executionOptions);
                        }
                        , null
                    );
                }
                    
                return openDiscoveryCommand;
            }
        }

        /// <summary>
        /// Focuses on the first field depending on the settings stored on the active database.
        /// </summary>
        private void SetFocusOnFirstRelevantField()
        {
            try
            {
                // Does nothing when the view has not set the command.
                FocusFirstRelevantField?.Execute(null);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }


        /// <summary>
        /// Opens the discovery dialog.
        /// </summary>
        private void OpenDiscovery(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // The informational validation message is reported first without being thrown;
                // then discovery is offered.
                var vex = new ValidationException(owner, executionOptions, "itgenlol016"
                    , Data.DataContext.Current.Translations.fenladex_lol016_user_message
                );
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, vex, false, null, false);

                // Focus moves and the definitions are read again only when the host reports that
                // discovery succeeded; with no host, nothing follows.
                if (Host?.OpenDiscovery(owner, executionOptions) ?? false)
                {
                    SetFocusOnFirstRelevantField();

                    // Load the databases from .settings.
                    ReloadDatabasesFromFiles(owner, executionOptions);
                }
            }
            catch (Exception exp)
            {
                // Background unhandled error.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exp);
            }
        }

        /// <summary>
        /// Loads the databases from files.
        /// </summary>
        private void ReloadDatabasesFromFiles(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Nothing happens when no settings files are found, so the current tree and selection
            // stay as they are.
            SettingsFilesConfiguration databaseFiles = SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions);

            if (databaseFiles.SettingsFilesCount != 0)
            {
                // Captured before the files are read, so the same database can be chosen again
                // afterwards.
                string currentDatabaseName = CurrentDatabase?.FullName;
                
                // Load the databases from .settings.
                DataContext.Current.GetConnectionManager(owner, executionOptions).ReadSettingsFromFiles(
                    owner
                    , executionOptions
                    , databaseFiles
                    , defaultConnectionOnlyIfNoSettingsDefined: false
                    , keepSerializedForWriting: true
                    , reportWarningsErrors: true
                    , showDiscoveryUi: false
                );
                    
                // Both caches are dropped, the licensed groups first, so the tree rebuild also
                // reruns licensing on the new definitions.
                InvalidateLicensedDatabaseGroups();
                Databases = null;
                OnPropertyChanged(nameof(Databases));

                // Tries the earlier full name first, then the ID of the object CurrentDatabase
                // still holds from before the reload, with Guid.Empty when there was none, and
                // then falls back as SetCurrentDatabase does.
                SetCurrentDatabase(
                    currentDatabaseName
                    , executionOptions
                    , CurrentDatabase == null ? Guid.Empty : CurrentDatabase.Id);
            }
        }

        /// <summary>
        /// Command to open the community forums.
        /// </summary>
        public ICommand GoToForumsCommand
        {
            get
            {
                if (goToForumsCommand == null)
                {
                    goToForumsCommand = new RelayCommand(
                        o =>
                        {
                            // A missing forums address is passed on as an empty string.
                            Utility.OpenUrl(owner, executionOptions, ForumsUri ?? string.Empty);
                        }
                        , null
                    );
                }
                
                return goToForumsCommand;
            }
        }

        /// <summary>
        /// Raises an event Command.CanExecuteChanged so that controls know when a command should be enabled or
        /// disabled.
        /// </summary>
        private void CanExecuteChanged(RelayCommand command)
        {
            // Null-tolerant, so it can be called before the command has been created.
            command?.UpdateCanExecuteState();
        }

        /// <summary>
        /// Sets the current database label depending on the current state.
        /// </summary>
        private void SetCurrentDatabaseLabel()
        {
            // Three states: a chosen database shows its group, name and short description with a
            // translated tool tip; no choice with defined databases prompts the user to choose; no
            // defined databases prompts the user to run discovery.
            if (CurrentDatabase != null)
            {
                CurrentDatabaseLabel = CurrentDatabase.GroupDatabaseNameAndShortDescription;
                CurrentDatabaseToolTip = Helpers.Translations.GetTranslation(owner, executionOptions, CurrentDatabase.GetToolTip(owner, executionOptions, DataContext.Current.GetConnectionManager(owner, executionOptions)));
            }
            else if (DataContext.Current.GetConnectionManager(owner, executionOptions).DefinedDatabases.NumberOfDefinedDatabases > 0)
            {
                CurrentDatabaseLabel = "(" + Data.DataContext.Current.Translations.fenladex_choose_a_connection + ")";
                CurrentDatabaseToolTip = null;
            }
            else
            {
                CurrentDatabaseLabel = Data.DataContext.Current.Translations.fenladex_run_discovery_to_add_connections;
                CurrentDatabaseToolTip = null;
            }
        }

        /// <summary>
        /// Sets the status on the logon progress in a safe way.
        /// </summary>
        private void SetConnectProcessSafe(string text, string messageCode)
        {
            try
            {
                // Marshals to the UI thread and only assigns when the text differs, so repeated
                // status reports raise no extra change notifications. A TaskCanceledException
                // inside or around the call is traced and swallowed.
                Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (!string.Equals(this.LogOnProgressStatus, text))
                        {
                            this.LogOnProgressStatus = text;
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "TaskCanceledException 2", "itgenlol048");
                    }
                });
            }
            catch (TaskCanceledException)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "TaskCanceledException 1", "itgenlol049");
            }
        }

        /// <summary>
        /// Handles the event that new status information is available.
        /// </summary>
        private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
        {
            try
            {
                // Only a status report with a non-empty string payload updates the status line. A
                // token refresh only sets the flag read after the logon, and other events are
                // ignored.
                if (e.EventType == EventType.StatusReport)
                {
                    string message = e.Data as string;

                    if (!string.IsNullOrEmpty(message))
                    {
                        DraritixTrace.WriteLine(e.Owner, e.ExecutionOptions, "Updating status to '{0}'.".FormatSafe(message), "itgenlol050");
                        SetConnectProcessSafe(message, "itgenlol007");
                    }
                }
                else if (e.EventType == EventType.OAuthTokenRefresh)
                {
                    newOAuthTokensSet = true;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(e.Owner, e.ExecutionOptions, null, ex);
            }

            // Always returns true, also after a failure.
            return true;
        }

        /// <summary>
        /// Sets the current database using the preferred database name and / or ID if it exists.
        /// </summary>
        public void SetCurrentDatabase(string preferredDatabaseName, ExecutionOptions executionOptions, Guid? preferredDatabaseId)
        {
            try
            {
                // Looks up by name first; a null name is searched as an empty string.
                CurrentDatabase = GetDatabaseByName(preferredDatabaseName, executionOptions);

                // The ID is tried only when the name found nothing. Without an ID, CurrentDatabase
                // stays null here.
                if (CurrentDatabase == null && preferredDatabaseId.HasValue)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Database '{preferredDatabaseName}' not found. Try searching by ID '{preferredDatabaseId}'.", "itgenlol051", LoggingLevel.Warning);
                    CurrentDatabase = DataContext.Current.GetConnectionManager(owner, executionOptions).GetDatabaseById(owner, executionOptions, preferredDatabaseId.Value);

                    if (CurrentDatabase == null)
                    {
                        // Still not found. Select the first database.
                        if (Databases != null)
                        {
                            bool foundSelected = false;

                            foreach (ConnectionGroup databaseGroup in Databases)
                            {
                                foreach (Connection db in databaseGroup.Databases)
                                {
                                    if (db.BackingDatabase != null)
                                    {
                                        CurrentDatabase = db.BackingDatabase;
                                        DraritixTrace.WriteLine(owner, executionOptions, "Changed database to '" + CurrentDatabase.Label + "'.", "itgenlol052");

                                        IsExpanded          = true;
                                        // Both the group and the entry are marked as selected in
                                        // the tree.
                                        databaseGroup.IsSelected = db.IsSelected = true;
                                        foundSelected          = true;

                                        break;
                                    }
                                }

                                if (foundSelected)
                                {
                                    break;
                                }
                            }
                        }
                        // The user is told only when a name was asked for: either that it is
                        // unavailable, or which other database was chosen instead. For example,
                        // asking for 'Old' when it is gone and 'Sales' was chosen reports both
                        // names.
                        if (!string.IsNullOrEmpty(preferredDatabaseName))
                        {
                            string message;

                            if (CurrentDatabase == null)
                            {
                                message = Helpers.Translations.GetTranslationOfKey(
                                    owner, executionOptions
                                    , "fenladex_connection_unavailable_none_par1").FormatSafe(preferredDatabaseName);
                            }
                            else
                            {
                                message = Helpers.Translations.GetTranslationOfKey(
                                    owner, executionOptions
                                    , "fenladex_connection_unavailable_other_chosen_par2").FormatSafe(preferredDatabaseName, CurrentDatabase.FullName);
                            }

                            var vex =
                                new ValidationException(
                                    owner, executionOptions, "itgenlol001"
                                    , message
                                );

                            // The requested and chosen names travel in the exception data, and the
                            // exception is reported at Info level without being thrown.
                            vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-logon-set-current-preferred", preferredDatabaseName);
                            vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-logon-set-current-chosen", CurrentDatabase?.FullName);

                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, vex, false, null, true, null, LoggingLevel.Info);
                        }
                    }
                }

                // Rebuilds the container fields for the final choice, even when the change handler
                // already did so.
                SetDatabaseProperties(owner, executionOptions);
            }
            catch (Exception ex)
            {
                // The preferred name is attached to any failure before it is reported.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-logon-set-current-preferred", preferredDatabaseName);
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Gets the provider attributes for each data container in the database.
        /// </summary>
        protected virtual List<ProviderAttributeWrapper> GetLogOnProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred)
        {
            // Overridable source of the attributes for CurrentDatabase. The default reads them
            // from the connection manager and reports whether decryption failed.
            return ProviderAttributesHelper.GetLogOnProviderAttributesFromDatabase(owner, executionOptions, null, DataContext.Current.GetConnectionManager(owner, executionOptions), CurrentDatabase, ignoreDecryptionErrors, out decryptionErrorsOccurred);
        }

        /// <summary>
        /// Sets the provider attribute fields for all provider attributes.
        /// </summary>
        private void SetDatabaseProperties(GlobalState owner, ExecutionOptions executionOptions)
        {
            List<ProviderAttributeWrapper> logOnProviderAttributes;
            // Decryption errors are tolerated so the database can still be chosen; they are
            // reported right below.
            bool ignoreDecryptionErrors =
                true // connections selection is allowed.
                ;
            
            logOnProviderAttributes = this.GetLogOnProviderAttributes(owner, executionOptions, ignoreDecryptionErrors, out bool aliasDecryptbFailed);
            
            if (aliasDecryptbFailed)
            {
                GenericUIHelper.ReportMessage(owner, executionOptions, null, Data.DataContext.Current.Translations.fenladex_logon_decryptb_failed_dot_par1.FormatSafe(CurrentDatabase.FullName), null, null, MessageType.Error, "itgenlol009");
            }

            // Cleared before the rebuild, so with no current database the dialog shows no
            // container fields.
            DataContainers.Clear();

            // Sorted by DisplayOrder so each container's fields keep that order after the
            // filtering below. List.Sort is not stable, so attributes with equal DisplayOrder may
            // come in any order.
            logOnProviderAttributes.Sort((a, b) => Comparer<int>.Default.Compare(a.DisplayOrder, b.DisplayOrder));

            // Do not disclose passwords even if encrypted.
            foreach (ProviderAttributeWrapper logOnProviderAttributeWrapper in logOnProviderAttributes)
            {
                if (logOnProviderAttributeWrapper.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Obfuscate)
                {
                    string passwordValue = logOnProviderAttributeWrapper.Value as string;

                    // Only non-empty string values are replaced with the marker and given a source
                    // code; null, empty and non-string values stay as they are.
                    if (passwordValue != null)
                    {
                        if (!string.IsNullOrEmpty(passwordValue))
                        {
                            logOnProviderAttributeWrapper.Value = DEFAULT_DUMMY;
                            logOnProviderAttributeWrapper.ValueSource = "itgenlol053";
                        }
                    }
                }
            }

            if (CurrentDatabase != null)
            {
                List<DataContainer> dataContainers = CurrentDatabase.DataContainers;
                int dataContainersCount = dataContainers.Count;

                // Cached credentials for every container are looked up in one call and used below
                // for prefilling.
                IReadOnlyDictionary<DataContainer, Credentials> valuesCachedCredentialsApplied = UserSettings.GetCredentialsCache(owner, executionOptions).GetDatabaseCredentialsForDataContainers(owner, executionOptions, CurrentDatabase, dataContainers);

                // Containers are shown by Order and then by Alias.
                foreach (DataContainer dataContainerDefinition in dataContainers.OrderBy(d => d.Order).ThenBy(d => d.Alias))
                {
                    // With more than one container, each container that is not a credentials
                    // container needs an alias; otherwise a validation error naming the provider,
                    // the order and the source file is thrown. A single container may have an
                    // empty alias.
                    if (dataContainersCount > 1 && string.IsNullOrEmpty(dataContainerDefinition.Alias) &&
                        dataContainerDefinition is not SerializableCredentialsDataContainer)
                    {
                        throw new ValidationException(
                            owner, executionOptions, "itgenlol015",
                            Data.DataContext.Current.Translations.fenladex_lol015_user_message_par2.FormatSafe(dataContainerDefinition.ProviderName, dataContainerDefinition.Order),
                            Data.DataContext.Current.Translations.fenladex_lol015_hint_par2.FormatSafe(CurrentDatabase.Label, CurrentDatabase.SourceFileNamePath));
                    }

                    // Picks the attributes read for this container, compared with == on the
                    // definition.
                    List<ProviderAttributeWrapper> logOnProviderAttributesForDataContainer =
                        logOnProviderAttributes
                            .Where(pa => pa.DataContainer == dataContainerDefinition)
                            .ToList();

                    string alias = dataContainerDefinition.Alias;

                    string label;
                    string description;
                    string iconResourceName;

                    if (dataContainerDefinition is SerializableCredentialsDataContainer dataContainerDefinitionCredentials)
                    {
                        // A list of '*' shows only the database segment; otherwise the alias is
                        // put in front, so alias 'crm' with segment 'eu' gives 'crm@eu'.
                        if (dataContainerDefinitionCredentials.DataContainerList == "*")
                        {
                            label = dataContainerDefinitionCredentials.DatabaseSegment;
                        }
                        else
                        {
                            label = alias + "@" + dataContainerDefinitionCredentials.DatabaseSegment;
                        }

                        description = Helpers.Translations.GetTranslation(owner, executionOptions, dataContainerDefinition.Description.IfNullOrEmpty(Data.DataContext.Current.Translations.fenladex_db_via_crd_desc));
                        iconResourceName = "draritix_credentials_server_32.png";
                    }
                    else
                    {
                        // The provider is taken from the container's first attribute when it has
                        // one, otherwise instantiated from the provider name. With neither, the
                        // label says unknown and there is no description or icon.
                        ProviderAttributeWrapper firstLogOnProviderAttribute = logOnProviderAttributesForDataContainer.FirstOrDefault();

                        if (firstLogOnProviderAttribute?.Provider != null)
                        {
                            string translatedProviderLabel = Helpers.Translations.GetTranslation(owner, executionOptions, firstLogOnProviderAttribute.Provider.DisplayName);
                            
                            if (!string.IsNullOrEmpty(alias))
                            {
                                // For example, alias 'sales' with the provider display name 'SQL
                                // Server' gives 'sales: SQL Server'; without an alias only the
                                // provider name shows.
                                label = alias + ": " + translatedProviderLabel;
                            }
                            else
                            {
                                label = translatedProviderLabel;
                            }

                            // The container's own description takes precedence over the
                            // provider's, and whichever is used goes through translation.
                            description = Helpers.Translations.GetTranslation(owner, executionOptions, dataContainerDefinition.Description.IfNullOrEmpty(firstLogOnProviderAttribute.Provider.Description));
                            iconResourceName = firstLogOnProviderAttribute.Provider.IconResourceName32;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(dataContainerDefinition.ProviderName))
                            {
                                IDataProvider dataProvider = DataContext.Current.GetConnectionManager(owner, executionOptions).InstantiateProvider(owner, executionOptions, dataContainerDefinition.ProviderName);

                                if (dataProvider != null)
                                {
                                    string translatedProviderLabel = Helpers.Translations.GetTranslation(owner, executionOptions, dataProvider.DisplayName);
        
                                    if (!string.IsNullOrEmpty(alias))
                                    {
                                        label = alias + ": " + translatedProviderLabel;
                                    }
                                    else
                                    {
                                        label = translatedProviderLabel;
                                    }

                                    description = Helpers.Translations.GetTranslation(owner, executionOptions, dataContainerDefinition.Description.IfNullOrEmpty(dataProvider.Description));
                                    iconResourceName = dataProvider.IconResourceName32;
                                }
                                else
                                {
                                    label       = Data.DataContext.Current.Translations.fenladex_unknown;
                                    description = null;
                                    iconResourceName = null;
                                }
                            }
                            else
                            {
                                label       = Data.DataContext.Current.Translations.fenladex_unknown;
                                description = null;
                                iconResourceName = null;
                            }
                        }
                    }

                    object dataContainerIcon;

                    // Falls back to the generic database icon when no icon name is known.
                    if (!string.IsNullOrEmpty(iconResourceName))
                    {
                        dataContainerIcon = CreateIcon(iconResourceName);
                    }
                    else
                    {
                        dataContainerIcon = CreateIcon("database_32.png");
                    }

                    var dataContainerCredentials = valuesCachedCredentialsApplied[dataContainerDefinition];

                    var dataContainerViewModel = new DataContainerViewModel(
                        owner
                        , executionOptions
                        , this
                        , alias
                        , label
                        , description
                        , dataContainerIcon
                        , dataContainerDefinition
                        , dataContainerCredentials);

                    // Only categories marked to collapse on logon become their own sections. All
                    // other attributes, and those of a collapsing category without a label, go to
                    // the default list.
                    foreach (IGrouping<ProviderAttributeCategory, ProviderAttributeWrapper> logOnAttributeCategory in
                             logOnProviderAttributesForDataContainer.GroupBy(pa => pa.Category?.CollapseOnLogOn == true ? pa.Category : null))
                    {
                        if (logOnAttributeCategory.Key == null || string.IsNullOrEmpty(logOnAttributeCategory.Key.Label))
                        {
                            // Default category.
                            foreach (ProviderAttributeWrapper pa in logOnAttributeCategory)
                            {
                                // Cached credential values are applied to the attribute before it
                                // is shown.
                                SetDataContainerProviderAttribute(owner, executionOptions, dataContainerDefinition, dataContainerCredentials, pa);
                                dataContainerViewModel.DefaultDatabaseProperties.Add(pa);
                            }
                        }
                        else
                        {
                            var c1 = new ProviderAttributeCategoryViewModel(Helpers.Translations.GetTranslation(owner, executionOptions, logOnAttributeCategory.Key.Label));

                            foreach (ProviderAttributeWrapper pa in logOnAttributeCategory)
                            {
                                SetDataContainerProviderAttribute(owner, executionOptions, dataContainerDefinition, dataContainerCredentials, pa);
                                c1.DatabaseProperties.Add(pa);

                                // A section opens when any of its attributes has a value, so
                                // prefilled values are not hidden.
                                if (pa.Value != null && !c1.IsExpanded)
                                {
                                    c1.IsExpanded = true;
                                }
                            }

                            dataContainerViewModel.Categories.Add(c1);
                        }
                    }
                    
                    // These overwrite the labels and hints the view model constructor copied from
                    // the definition, now translated, with translated defaults where the
                    // definition gives none.
                    dataContainerViewModel.UserLogonCodeLabel = GetTranslatedOrDefault(dataContainerDefinition.UserLogonCodeLabel, Data.DataContext.Current.Translations.fenladex_logon_code);
                    dataContainerViewModel.UserLogonCodeHint = GetTranslatedOrDefault(dataContainerDefinition.UserLogonCodeHint, Data.DataContext.Current.Translations.fenladex_enter_user_name_for_database);
                    dataContainerViewModel.PasswordLabel = GetTranslatedOrDefault(dataContainerDefinition.PasswordLabel, Data.DataContext.Current.Translations.fenladex_password);
                    dataContainerViewModel.PasswordHint = GetTranslatedOrDefault(dataContainerDefinition.PasswordHint, Data.DataContext.Current.Translations.fenladex_enter_password_for_database);

                    DataContainers.Add(dataContainerViewModel);
                }
            }
        }

        /// <summary>
        /// Sets the value for a data container provider attribute using 'database' priority.
        /// </summary>
        private void SetDataContainerProviderAttribute(GlobalState owner,
            ExecutionOptions executionOptions,
            DataContainer dataContainer,
            Credentials dataContainerCredentials,
            ProviderAttributeWrapper dataContainerProviderAttribute)
        {
            (bool useAttribute, string valueSource) = UtilityBaseCore.UseDataContainerAttributeForCredentials(owner, executionOptions, dataContainer, dataContainerCredentials, dataContainerProviderAttribute);

            // When the helper decides the credentials take precedence and they hold a value for
            // the attribute code, that value and the source returned by the helper replace the
            // attribute's own; otherwise the attribute keeps the value from the database.
            if (useAttribute)
            {
                if (dataContainerCredentials?.ProviderAttributeSettings != null
                    && dataContainerCredentials.ProviderAttributeSettings.TryGetValue(dataContainerProviderAttribute.Code, out object credentialsValue))
                {
                    dataContainerProviderAttribute.Value       = credentialsValue;
                    dataContainerProviderAttribute.ValueSource = valueSource;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Use data container credentials value for attribute '{dataContainerProviderAttribute.Code}@{dataContainerProviderAttribute.DatabaseAlias}'.", valueSource);
                }
            }
        }

        /// <summary>
        /// Gets the translation if the text defines a translation key.
        /// </summary>
        private string GetTranslatedOrDefault(string text, string defaultText)
        {
            // Falls back to the default when the text is null or empty; whichever is chosen is
            // then passed to GetTranslation.
            return Helpers.Translations.GetTranslation(owner, executionOptions, !string.IsNullOrEmpty(text) ? text : defaultText);
        }

        /// <summary>
        /// Updates the LogOnCommand.
        /// </summary>
        private void UpdateLogOnCommand()
        {
            // Called by the data container view models whenever the user code or the password
            // changes.
            CanExecuteChanged(LogOnCommand);
        }

        /// <summary>
        /// Searches the specified database based on the name.
        /// </summary>
        private SerializableDatabase GetDatabaseByName(string name, ExecutionOptions executionOptions)
        {
            // A null name is looked up as an empty string.
            return DataContext.Current.GetConnectionManager(owner, executionOptions).GetDatabaseByName(owner, executionOptions, name ?? string.Empty);
        }

        /// <summary>
        /// Returns the utility base of the library hosting the shared user interface for this application. Fails
        /// if there is no such utility base, since this application cannot use any of its methods without one.
        /// </summary>
        private UtilityBaseCore Utility
        {
            get
            {
                // Reads the current utility base on every access and throws a system exception
                // when none is set, unlike IsDatabaseUseAllowed below, which tolerates its
                // absence.
                UtilityBaseCore utilityBase = UtilityBaseCore.Current;

                if (utilityBase == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenlol070"
                        , "Missing the utility base of the application.");
                }

                return utilityBase;
            }
        }

        /// <summary>
        /// Indicates if this database may be used by this application, or true when there is no utility base.
        /// </summary>
        private bool IsDatabaseUseAllowed(SerializableDatabase database)
        {
            // Without a utility base, every database counts as allowed.
            return UtilityBaseCore.Current?.IsDatabaseUseAllowed(owner, executionOptions, database) ?? true;
        }

        /// <summary>
        /// Creates an icon for a named resource, or null when the name is empty or no factory was set.
        /// </summary>
        private object CreateIcon(string resourceName)
        {
            // An empty name and a missing factory both give null, so icons are optional throughout
            // the tree and the container fields.
            if (string.IsNullOrEmpty(resourceName))
            {
                return null;
            }

            return IconFactory?.Invoke(resourceName);
        }

        /// <summary>
        /// A database group that already passed licensing and the supported providers filter, with it possible icon.
        /// </summary>
        sealed class LicensedDatabaseGroup
        {
            /// <summary>
            /// Bundles a group with its filtered databases and the icon made for it, so every tree
            /// rebuild reuses all three.
            /// </summary>
            public LicensedDatabaseGroup(SerializableDatabaseGroup databaseGroup, object groupIcon, SerializableDatabase[] licensedAndSupportedAndValidDatabases)
            {
                DatabaseGroup                        = databaseGroup;
                GroupIcon                            = groupIcon;
                LicensedAndSupportedAndValidDatabases = licensedAndSupportedAndValidDatabases;
            }
            public SerializableDatabaseGroup DatabaseGroup                { get; }
            public object GroupIcon               { get; }
            public SerializableDatabase[] LicensedAndSupportedAndValidDatabases { get; }
        }
        /// <summary>
        /// View model for a data container in the logon screen.
        /// </summary>
        public class DataContainerViewModel
            : AsyncNotifyObject
        {
            DataContainer dataContainer;
            
            public DataContainerViewModel(GlobalState owner,
                ExecutionOptions executionOptions,
                LogOnViewModel parent
                , string alias
                , string label
                , string description
                , object icon
                , DataContainer dataContainer
                , Credentials credentials)
            {
                // The definition is required; a null one throws a system exception.
                this.Parent      = parent;
                this.Alias       = alias;
                this.Label       = label;
                this.Description = description;
                this.Icon        = icon;
                this.dataContainer = dataContainer ?? throw new DraritixSystemException(owner, executionOptions, "itgenlol008", "No data container provided.");
                // Labels, hints and modes are copied from the definition.
                // LogOnViewModel.SetDatabaseProperties later overwrites the labels and hints with
                // translated ones.
                UserLogonCodeHint      = dataContainer.UserLogonCodeHint;
                UserLogonCodeLabel     = dataContainer.UserLogonCodeLabelPreferred;
                UserLogonCodeMode      = dataContainer.UserLogonCodeMode;
                PasswordHint           = dataContainer.PasswordHint;
                PasswordLabel          = dataContainer.PasswordLabelPreferred;
                PasswordMode           = dataContainer.PasswordMode;
                Categories             = new AsyncObservableCollection<ProviderAttributeCategoryViewModel>();
                DefaultDatabaseProperties = new AsyncObservableCollection<ProviderAttributeWrapper>();

                // Prefill of the user code: Auto takes it from the cached credentials and ReadOnly
                // from the definition's default; other modes leave it empty. The password is only
                // prefilled in Auto mode, from the cached credentials.
                switch (UserLogonCodeMode)
                {
                    case Editability.Auto:
                    {
                        UserLogOnCode = credentials?.UserLogOnCode;
                        break;
                    }
                    case Editability.ReadOnly:
                    {
                        UserLogOnCode = dataContainer.DefaultUserLogonCode;
                        break;
                    }
                }

                if (PasswordMode == Editability.Auto)
                {
                    Password = credentials?.Password;
                }
            }

            /// <summary>
            /// Alias used to register this container.
            /// </summary>
            public string Alias
            {
                get => this.GetValue<string>();
                set => this.SetValue<string>(value);
            }

            /// <summary>
            /// Icon.
            /// </summary>
            public object Icon
            {
                get => this.GetValue<object>();
                set => this.SetValue<object>(value);
            }

            /// <summary>
            /// Label.
            /// </summary>
            public string Label
            {
                get => this.GetValue<string>();
                set => this.SetValue<string>(value);
            }

            /// <summary>
            /// Description.
            /// </summary>
            public string Description
            {
                get => this.GetValue<string>();
                set => this.SetValue<string>(value);
            }

            /// <summary>
            /// Typed by the user or prefilled by the constructor. LogOn reads it only when
            /// UserLogonCodeMode is neither Hidden nor ReadOnly.
            /// </summary>
            public string UserLogOnCode
            {
                get => this.GetValue<string>();
                set => this.SetValue<string>(value);
            }

            /// <summary>
            /// LogOn reads it only when PasswordMode is neither Hidden nor ReadOnly, and trims it.
            /// </summary>
            public string Password
            {
                get => this.GetValue<string>();
                set => this.SetValue<string>(value);
            }

            public string UserLogonCodeLabel
            {
                get => this.GetValue<string>();
                set => this.SetValue<string>(value);
            }

            public string UserLogonCodeHint
            {
                get => this.GetValue<string>();
                set => this.SetValue<string>(value);
            }

            /// <summary>
            /// Decides the prefill in the constructor and whether LogOn uses the typed value or the
            /// definition's default.
            /// </summary>
            public Editability UserLogonCodeMode
            {
                get => this.GetValue<Editability>();
                set => this.SetValue<Editability>(value);
            }

            public string PasswordLabel
            {
                get => this.GetValue<string>();
                set => this.SetValue<string>(value);
            }

            public string PasswordHint
            {
                get => this.GetValue<string>();
                set => this.SetValue<string>(value);
            }

            public Editability PasswordMode
            {
                get => this.GetValue<Editability>();
                set => this.SetValue<Editability>(value);
            }

            public bool HasPasswords
            {
                get => this.GetValue<bool>();
                set => this.SetValue<bool>(value);
            }

            /// <summary>
            /// Parent logon window
            /// </summary>
            public LogOnViewModel Parent
            {
                get => this.GetValue<LogOnViewModel>();
                private set => this.SetValue<LogOnViewModel>(value);
            }

            /// <summary>
            /// Attributes outside the collapsing categories; LogOn sends them along with the
            /// category attributes.
            /// </summary>
            public AsyncObservableCollection<ProviderAttributeWrapper> DefaultDatabaseProperties { get; }

            /// <summary>
            /// Categories for database properties
            /// </summary>
            public AsyncObservableCollection<ProviderAttributeCategoryViewModel> Categories { get; }

            /// <summary>
            /// Handles a property being changed locally.
            /// </summary>
            protected override void OnValueChanged(string propertyName, object oldValue, object newValue)
            {
                // A change to the user code or the password asks the parent to re-evaluate
                // LogOnCommand.
                if (propertyName == nameof(this.UserLogOnCode))
                {
                    this.Parent?.UpdateLogOnCommand();
                }
                else if (propertyName == nameof(this.Password))
                {
                    this.Parent?.UpdateLogOnCommand();
                }
            }
        }

        /// <summary>
        /// Maintains the the properties of a provider attribute category.
        /// </summary>
        public class ProviderAttributeCategoryViewModel
            : AsyncNotifyObject
        {
            /// <summary>
            /// Database properties.
            /// </summary>
            /// <param name="label"></param>
            public ProviderAttributeCategoryViewModel(string label)
            {
                // Starts collapsed; SetDatabaseProperties expands it when one of its attributes
                // has a value.
                Label = label;
                DatabaseProperties = new AsyncObservableCollection<ProviderAttributeWrapper>();
            }

            /// <summary>
            /// Label for this category in the logon windows.
            /// </summary>
            public string Label
            {
                get => GetValue<string>();
                set => SetValue(value);
            }

            /// <summary>
            /// Expanded in the logon dialog or collapsed.
            /// </summary>
            public bool IsExpanded
            {
                get => GetValue<bool>();
                set => SetValue(value);
            }

            /// <summary>
            /// Shown properties.
            /// </summary>
            public AsyncObservableCollection<ProviderAttributeWrapper> DatabaseProperties { get; }
        }
    }
}
