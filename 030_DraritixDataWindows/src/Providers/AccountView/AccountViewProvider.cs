/*
 * Serves accounting data held in DBF tables as a read-only, partitioned data source built on an
 * inner FoxproProvider. OnAfterOpen finds the system-tables directory and opens a dictionary-level
 * FoxproProvider over CAPUTALP.DBF and CAPUTBET.DBF beneath it. It then sets an installation id
 * and loads the selected partitions. RegisterDataContainerMetadata reads the dbf_info and
 * dbf_fields tables through that dictionary provider to build object definitions, adding partition
 * code and name columns to tables the dictionary provider does not hold itself. Fetches for
 * partition-specific tables go through per-partition FoxproProviders, created on first use and
 * cached by partition code; the write methods end in Failed. The registration key and memo-error
 * settings are exposed as provider attributes and copied into every connection string this class
 * builds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Draritix.Basics;
using Draritix.Basics.Helpers;
using Draritix.Data;
using Draritix.Data.Providers.Foxpro;

namespace Draritix.Data.Windows.Providers.AccountView
{
    public partial class AccountViewProvider : GenericConnectionDataProvider
    {
        private const string ConstantTableDatabaseLocationPath = "AV_DATABASE_DIRECTORY_PATH";
        /// <summary>
        /// Name of the extra column that RegisterDataContainerMetadata adds to partition-bound
        /// tables; the getPartitionCode delegate reads its value back from the additional result
        /// information under this same key.
        /// </summary>
        private const string ConstantColumnNamePartitionCode = "PARTITION_CODE";
        /// <summary>
        /// Companion of the partition code column: same use for the partition name, read by the
        /// getPartitionName delegate.
        /// </summary>
        private const string ConstantColumnNamePartitionName = "PARTITION_NAME";
        /// <summary>
        /// Name, short name and display name given to the SerializableDatabase that OnAfterOpen
        /// builds for the dictionary-level FoxproProvider.
        /// </summary>
        private const string ConstantDataContainerId = "Visma AccountView Data Dictionary";
        private const string ConstantShortName = "Foxpro for Visma AccountView data dictionary";
        private const string ConstantDisplayName = "AV Data Dictionary";
        private const string ConstantName = "Visma AccountView Foxpro";
        /// <summary>
        /// Format templates that receive the partition code through StringifyFormat.FormatSafe in
        /// InitializeFoxproProvider. For example, code "05" gives the connection name "Foxpro on
        /// 05".
        /// </summary>
        private const string ConstantPartitionName = "Visma AccountView Foxpro for partition {0}";
        private const string ConstantConnectionName = "Foxpro on {0}";
        private const string ConstantCatalogName = "AccountView";

        private string _userLogOnCode;
        private string _userLanguageCode;
        private string _userFullName;
        /// <summary>
        /// Built on demand by the UserInformation getter under _lockUserInformation, and replaced
        /// directly by OnAfterOpen with an instance based on the device logon code.
        /// </summary>
        private UserInformation _userInformation;
        /// <summary>
        /// Backing field of DefaultPartitions, which this class reads for a trace line in
        /// OnAfterOpen.
        /// </summary>
        private string[] _defaultPartitions;
        /// <summary>
        /// Set in OnAfterOpen to the system-tables directory after it has been resolved and checked
        /// to exist.
        /// </summary>
        private string _fullDatabasePath;
        private string _systemTablesLocationPathUser;
        private bool _includeInaccessibleDatabases;
        /// <summary>
        /// Parsed form of the semicolon-separated search directory attribute, produced by
        /// FileUtility.SplitDirectoryList in SetDatabaseSearchDirectoryList.
        /// </summary>
        private string[] _databaseSearchDirectoryList;
        /// <summary>
        /// Backing field of AvRegistrationKey. Writes go through the property setter so that
        /// OnRegistrationKeyChanged runs.
        /// </summary>
        private string _computedAvRegistrationKey;
        /// <summary>
        /// Cache of per-partition FoxproProviders, keyed by partition code. It is created on first
        /// use under _lockFoxproProviders and filled through GetOrAdd.
        /// </summary>
        private ConcurrentDictionary<string, FoxproProvider> _foxproProviders;
        /// <summary>
        /// Dictionary-level provider over the two system directories, created in OnAfterOpen.
        /// RegisterDataContainerMetadata fetches from it, and fetches of non-partition-specific
        /// tables use it.
        /// </summary>
        private FoxproProvider _foxproProvider;
        /// <summary>
        /// Counts the columns added by AddField across all tables of this instance. It numbers the
        /// throttled trace lines and grows by one after each successful addition.
        /// </summary>
        private int _idCounter;
        private readonly object _lockUserInformation = new object();
        /// <summary>
        /// These defaults match the default delegates of the IGNORE_MEMO_VALUE_ERRORS and
        /// MAX_MEMO_VALUE_ERRORS_IN_TABLE attributes (true and 100).
        /// </summary>
        private bool _ignoreMemoValueErrors      = true;
        private long _maxMemoValueErrorsInTable = 100L;
        private readonly object _lockFoxproProviders = new object();
        private string _customSystemPath = null;
        private bool _customSystemPathValid = false;
        private readonly object _lockCustomSystemPath = new object();
        /// <summary>
        /// Cache used by ComputeDataContainerId. The valid flag is set after the id has been
        /// stored, inside _lockComputedDataContainerId, and is not reset afterwards.
        /// </summary>
        private string _computedDataContainerId = null;
        private readonly object _lockComputedDataContainerId = new object();
        private bool _computedDataContainerIdValid = false;

        /// <summary>
        /// Passes owner and options through to GenericConnectionDataProvider; all setup that needs
        /// configuration waits for OnAfterOpen.
        /// </summary>
        public AccountViewProvider(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions)
        { }

        /// <summary>
        /// Static and therefore shared by every instance. It serves as the owner of the
        /// UserInformation built by the lazy getter.
        /// </summary>
        private static GlobalState globalStateSnapshot = GlobalState.ForProperty("GlobalStateProvider");

        /// <summary>
        /// Discovery properties place this provider in a group with a fixed id, name, icons and
        /// sort orders.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVismaDefaultId;

        public override string DiscoveryGroupName => "Visma Group";

        public override int DiscoveryGroupSortingOrder => 2000;

        public override string DiscoveryGroupIconResourceName16 => "VismaServicesCompany";

        public override string DiscoveryGroupIconResourceName32 => "VismaServicesCompany32x32";

        public override int DiscoveryDatabaseSortingOrder => 1000;

        /// <summary>
        /// Catalog name that RegisterDataContainerMetadata gives to every object definition and
        /// column; Name returns the same CatalogValueDefault.
        /// </summary>
        protected override string MainCatalog => CatalogValueDefault;

        public override string MainCategory => "Accounting";

        /// <summary>
        /// Readable by anyone; only subclasses or this class can assign it through the protected
        /// setter.
        /// </summary>
        public override string UserLogOnCode
        {
            get => _userLogOnCode;
            protected set => _userLogOnCode = value;
        }

        public override string UserLanguageCode
        {
            get => _userLanguageCode;
            protected set => _userLanguageCode = value;
        }

        private string UserFullName
        {
            get => _userFullName;
            set => _userFullName = value;
        }

        /// <summary>
        /// UserEMail and UserPhone both return null. As a result, the GET_SESSION_USER_EMAIL scalar
        /// action reports Failed, GET_VERSION_PRODUCTCODE returns Success with a null value, and
        /// the lazy UserInformation gets null phone, e-mail and company name.
        /// </summary>
        private string UserEMail => null;

        private string UserPhone => null;

        /// <summary>
        /// Double-checked lazy creation. The first null test avoids taking the lock once the object
        /// exists. The second test, inside the lock, stops two threads that both saw null from each
        /// building an instance.
        /// </summary>
        public override UserInformation UserInformation
        {
            get
            {
                if (_userInformation == null)
                {
                    lock (_lockUserInformation)
                    {
                        if (_userInformation == null)
                        {
                            // Passes null execution options and the shared static GlobalState. The
                            // company name, phone and e-mail are filled from UserEMail and
                            // UserPhone, while the logon and language codes come from the current
                            // properties at the moment of first access.
                            _userInformation = new UserInformation(
                                owner:             globalStateSnapshot,
                                executionOptions:  null,
                                companyName:       this.UserEMail,
                                userLogOnCode:     UserLogOnCode,
                                userLanguageCode:  UserLanguageCode)
                                                   {
                                                       PhoneNumber = this.UserPhone,
                                                       EmailAddress = this.UserEMail
                                                   };
                        }
                    }
                }

                return _userInformation;
            }
        }

        /// <summary>
        /// Backing accessor for _defaultPartitions; this class reads it only in the OnAfterOpen
        /// trace of default partitions.
        /// </summary>
        private string[] DefaultPartitions
        {
            get => _defaultPartitions;

            set => _defaultPartitions = value;
        }

        public override string Name => CatalogValueDefault;

        public override string DisplayName => "Visma AccountView";

        public override string ShortName => "AccountView";

        public override string Abbreviation => "av";

        public override string Description => "Good old snappy DOS-compatible user interface with high-quality accounting solution.";

        public override string Documentation => null;

        public override string TechnicalDocumentationURL => null;

        public override string DefaultUserLogonCode => null;

        public override string DefaultPassword => null;

        /// <summary>
        /// Logon code and password can never be edited. This matches OnAfterOpen and
        /// InitializeFoxproProvider, which open their inner providers with null credentials.
        /// </summary>
        public override Draritix.Basics.Editability UserLogonCodeMode => Editability.Never;

        public override Draritix.Basics.Editability PasswordMode => Editability.Never;

        /// <summary>
        /// A constant GUID, so the default connection id is the same for every instance and every
        /// run.
        /// </summary>
        public override Guid DefaultConnectionId => new Guid("7FD22E8C-3FC1-457D-8208-D95E8BA1525C");

        public override string UserLogOnCodeLabel => null;

        public override string PasswordLabel => null;

        public override string PasswordHint => null;

        public override string IconResourceName16 => "VismaAccountView";

        public override string IconResourceName32 => "VismaAccountView32x32";

        public override string UserLogonCodeHint => null;

        public override string DocumentationURL => null;

        public override string DownloadImplementationURL => null;

        public override bool IsProductionUseAllowed => true;

        public override bool IsPublicDataSource => false;

        public override bool IsCommunityEdition => false;

        public override bool IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// Exposes the partition column names to the base class under the same constants that
        /// RegisterDataContainerMetadata uses when it adds those columns.
        /// </summary>
        public override string PartitionCodeColumnName => ConstantColumnNamePartitionCode;

        public override string PartitionNameColumnName => ConstantColumnNamePartitionName;

        /// <summary>
        /// Directory set through the "System Tables Location Path" attribute. When it is null or
        /// empty, OnAfterOpen discovers the directory itself.
        /// </summary>
        private string SystemTablesLocationPathUser
        {
            get => _systemTablesLocationPathUser;
            set => _systemTablesLocationPathUser = value;
        }

        private bool IncludeInaccessibleDatabases
        {
            get => _includeInaccessibleDatabases;
            set => _includeInaccessibleDatabases = value;
        }

        /// <summary>
        /// Read-only from outside; SetDatabaseSearchDirectoryList, reached through the provider
        /// attribute, is its writer.
        /// </summary>
        public string[] DatabaseSearchDirectoryList
        {
            get
            {
                return _databaseSearchDirectoryList;
            }
        }

        /// <summary>
        /// Turns the parsed list back into semicolon-joined text so the attribute getter returns
        /// the form the user typed. For example, {"C:\a", "D:\b"} becomes "C:\a;D:\b", and a null
        /// list gives null.
        /// </summary>
        private string DatabaseSearchDirectoryListText => DatabaseSearchDirectoryList == null ? null : StringifyFormat.JoinNull(";", DatabaseSearchDirectoryList);

        /// <summary>
        /// Read by HandleDataConnectionConfiguration each time a connection string is built, so a
        /// change affects connection strings built after it.
        /// </summary>
        private bool IgnoreMemoValueErrors
        {
            get => _ignoreMemoValueErrors;
            set => _ignoreMemoValueErrors = value;
        }

        /// <summary>
        /// Passed on as MAX_MEMO_VALUE_ERRORS_IN_TABLE in the same way as IgnoreMemoValueErrors.
        /// </summary>
        private long MaxMemoValueErrorsInTable
        {
            get => _maxMemoValueErrorsInTable;
            set => _maxMemoValueErrorsInTable = value;
        }

        private string AvRegistrationKey
        {
            get => _computedAvRegistrationKey;
            // Stores the key, then calls OnRegistrationKeyChanged with a GlobalState made for
            // "Connection" and null execution options. Any assignment therefore triggers the
            // notification, including one made through SetAvRegistrationKey.
            set
            {
                _computedAvRegistrationKey = value;
                // This local hides the static globalStateSnapshot field of the same name, so the
                // notification gets the "Connection" state and not the shared property snapshot.
                GlobalState    globalStateSnapshot  = GlobalState.ForAuto("Connection");
                ExecutionOptions sqlExecutionOptions = null;
                
                OnRegistrationKeyChanged(globalStateSnapshot, sqlExecutionOptions);
            }
        }

        /// <summary>
        /// Starts from the base attributes and appends six settings. Each getter and setter
        /// delegate is bound to this instance, the lambdas give the default values, and the numbers
        /// 10 to 70 are sort positions among the attributes.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions)
        {
            ProviderAttributes attributes = base.GetProviderAttributes(owner, executionOptions);

            // A null default leaves SystemTablesLocationPathUser empty, which sends OnAfterOpen
            // into its discovery of INDICATX.DBF.
            attributes
                .Add(
                    owner,
                    executionOptions,
                    new ProviderAttribute<string>(
                        owner, 
                        executionOptions,
                        typeof(AccountViewProvider),
                        "Visma AccountView System Tables Location Path",
                        "Storage location, or URI.",
                        "The directory containing the environment's system tables.",
                        null,
                        () => null,
                        GetSystemTablesLocationPathUser,
                        SetSystemTablesLocationPathUser,
                        false,
                        true,
                        true,
                        true,
                        default(ProviderAttributeValueDisplaySecurityLevel),
                        null,
                        10,
                        null,
                        true,
                        false));

            // Defaults to true, and its value is held in IncludeInaccessibleDatabases.
            attributes
                .Add(
                    owner,
                    executionOptions,
                    new ProviderAttribute<bool>(
                        owner,
                        executionOptions,
                        typeof(AccountViewProvider),
                        "Visma AccountView Include Inaccessible Databases",
                        "Check here to use databases not registered in AccountView.",
                        @"Check here Include databases that are inaccessible for now. 
These databases might be registered but be offline for now.

Inaccessible databases are available as partitions starting with a bang (!).",
                        null,
                        () => true,
                        GetIncludeInaccessibleDatabases,
                        SetIncludeInaccessibleDatabases,
                        false,
                        true,
                        true,
                        true,
                        default(ProviderAttributeValueDisplaySecurityLevel),
                        null,
                        20,
                        null,
                        true,
                        false));
            
            // Exchanged as text. The setter splits it with FileUtility.SplitDirectoryList and the
            // getter rejoins it with semicolons.
            attributes
                .Add(
                    owner,
                    executionOptions,
                    new ProviderAttribute<string>(
                        owner, 
                        executionOptions,
                        typeof(AccountViewProvider),
                        "Visma AccountView Database Search Directory List",
                        "Storage location or URI for the configured environments.",
                        @"Optional. 
Custom path to shared data folders containing the environments' folders each containing an operating databases.
Each directory will be searched for databases. 

To search multiple directories, provide multiple paths seperated by semi-colons. 
Users of this data source are advised to make all data folders available as sub-folders of one default one.",
                        null,
                        () => null,
                        GetDatabaseSearchDirectoryList,
                        SetDatabaseSearchDirectoryList,
                        true,
                        true,
                        true,
                        true,
                        default(ProviderAttributeValueDisplaySecurityLevel),
                        null,
                        30,
                        null,
                        true,
                        false));
            
            // The default delegate returns a fixed text. Values set here reach every connection
            // string through HandleDataConnectionConfiguration under this attribute's name.
            attributes
                .Add(
                    owner,
                    executionOptions,
                    new ProviderAttribute<string>(
                        owner, 
                        executionOptions,
                        typeof(AccountViewProvider),
                        "Visma AccountView Registration Key",
                        "Activation or user code.",
                        @"Optional. 
Registration Key for Visma AccountView. 
Needed for deferred databases to see the correct accounting amounts.
Can be queried on the Visma Company database in the Access_Key table in the ACCESS_CODE field.",
                        null,
                        () => "REGISTRATION_KEY_PLACEHOLDER",
                        GetAvRegistrationKey,
                        SetAvRegistrationKey,
                        true, 
                        true, 
                        true, 
                        true,
                        default(ProviderAttributeValueDisplaySecurityLevel),
                        null,
                        40,
                        null,
                        true,
                        false));

            // Registered with typeof(FoxproProvider) under the same name that
            // HandleDataConnectionConfiguration writes into connection strings, so the one key
            // serves as both the setting and the forwarded value.
            attributes
                .Add(
                    owner,
                    executionOptions,
                    new ProviderAttribute<bool>(
                        owner, 
                        executionOptions,
                        typeof(FoxproProvider),
                        "IGNORE_MEMO_VALUE_ERRORS",
                        "Ignore Errors.",
                        @"Visma Ignore dBASE II Memo Errors. 
AccountView stored Memo wrong in some cases. 
To find the accounting query root cause of incorrect data without this workaround, set this to false.",
                        null,
                        () => true,
                        GetIgnoreMemoValueErrors,
                        SetIgnoreMemoValueErrors,
                        true,
                        true,
                        true,
                        true,
                        default(ProviderAttributeValueDisplaySecurityLevel),
                        null,
                        60,
                        null,
                        true,
                        false));

            // Same pattern as IGNORE_MEMO_VALUE_ERRORS, for a long with a default of 100.
            attributes
                .Add(
                    owner,
                    executionOptions,
                    new ProviderAttribute<long>(
                        owner, 
                        executionOptions,
                        typeof(FoxproProvider),
                        "MAX_MEMO_VALUE_ERRORS_IN_TABLE",
                        "",
                        "Maximum errors by warning per table.",
                        null,
                        () => 100L,
                        GetMaxMemoValueErrorsInTable,
                        SetMaxMemoValueErrorsInTable,
                        true,
                        true,
                        true,
                        false,
                        default(ProviderAttributeValueDisplaySecurityLevel),
                        null,
                        70,
                        null,
                        true,
                        false));

            return attributes;
        }

        /// <summary>
        /// Answers named scalar requests from the provider's own state. A provider that is not open
        /// gives Disabled with null, an unknown action gives Failed, and a known action gives the
        /// value with Success or Failed as listed below. Any exception gets the action and
        /// parameters attached to its Data and is rethrown.
        /// </summary>
        public override (ActionResultStatus, object) ExecuteScalar(GlobalState owner, ExecutionOptions executionOptions, string action, ParameterList parameters, string callSafeNameOverrule = null)
        {
            try
            {
                // An empty action throws inside the try, so even this error goes through the catch
                // block and carries the action annotation.
                if (string.IsNullOrEmpty(action))
                {
                    throw new DraritixSystemException(owner, executionOptions, "avp001", $"{Name} does not support the scalar function without '{nameof(action)}'.");
                }

                object result;
                ActionResultStatus status;

                // Reports Disabled instead of throwing, so callers can tell "not open yet" apart
                // from an unsupported action.
                if (!IsOpened)
                {
                    result = null;
                    status = ActionResultStatus.Disabled;
                }
                else
                {
                    switch (action)
                    {
                        case "GET_CALLING_USER_LOGON_CODE":
                            result = UserLogOnCode;
                            status = ActionResultStatus.Success;
                            break;
                    
                        case "GET_CALLING_USER_NAME":
                            result = UserFullName;
                            status = ActionResultStatus.Success;
                            break;
                    
                        // Reads UserPhone, which returns null, so this case ends in Failed with a
                        // null result.
                        case "GET_SESSION_USER_EMAIL":
                            if (!string.IsNullOrEmpty(UserPhone))
                            {
                                result = UserPhone;
                                status = ActionResultStatus.Success;
                            }
                            else
                            {
                                result = null;
                                status = ActionResultStatus.Failed;
                            }
                            break;

                        case "GET_SESSION_USER_ID":
                            // Each GET_SESSION_USER_* case below treats null and empty alike and
                            // reports Failed. The null-conditional access also guards against a
                            // null UserInformation.
                            if (!string.IsNullOrEmpty(this.UserInformation?.CompanyId))
                            {
                                result = this.UserInformation?.CompanyId;
                                status = ActionResultStatus.Success;
                            }
                            else
                            {
                                result = null;
                                status = ActionResultStatus.Failed;
                            }

                            break;
                    
                        case "GET_SESSION_USER_NAME":
                            if (!string.IsNullOrEmpty(this.UserInformation?.CompanyName))
                            {
                                result = this.UserInformation?.CompanyName;
                                status = ActionResultStatus.Success;
                            }
                            else
                            {
                                result = null;
                                status = ActionResultStatus.Failed;
                            }

                            break;
                    
                        case "GET_SESSION_USER_PHONE":
                            if (!string.IsNullOrEmpty(this.UserInformation?.MobileNumber))
                            {
                                result = this.UserInformation?.MobileNumber;
                                status = ActionResultStatus.Success;
                            }
                            else
                            {
                                result = null;
                                status = ActionResultStatus.Failed;
                            }

                            break;

                        case "GET_SESSION_USER_TWITTER":
                            if (!string.IsNullOrEmpty(this.UserInformation?.Twitter))
                            {
                                result = this.UserInformation?.Twitter;
                                status = ActionResultStatus.Success;
                            }
                            else
                            {
                                result = null;
                                status = ActionResultStatus.Failed;
                            }

                            break;

                        case "GET_SESSION_USER_LINKEDIN":
                            if (!string.IsNullOrEmpty(this.UserInformation?.LinkedIn))
                            {
                                result = this.UserInformation?.LinkedIn;
                                status = ActionResultStatus.Success;
                            }
                            else
                            {
                                result = null;
                                status = ActionResultStatus.Failed;
                            }

                            break;

                        case "GET_SESSION_USER_WEBSITE":
                            if (!string.IsNullOrEmpty(this.UserInformation?.WebSite))
                            {
                                result = this.UserInformation?.WebSite;
                                status = ActionResultStatus.Success;
                            }
                            else
                            {
                                result = null;
                                status = ActionResultStatus.Failed;
                            }

                            break;

                        case "GET_SESSION_USER_SKYPE":
                            if (!string.IsNullOrEmpty(this.UserInformation?.Skype))
                            {
                                result = this.UserInformation?.Skype;
                                status = ActionResultStatus.Success;
                            }
                            else
                            {
                                result = null;
                                status = ActionResultStatus.Failed;
                            }

                            break;

                        // GET_VERSION calls the base implementation directly, while
                        // GET_VERSION_NUMBER goes through this instance's
                        // GetDatabaseVersionNumber.
                        case "GET_VERSION":
                            result = base.GetDatabaseVersion(
                                owner,
                                executionOptions);
                            status = ActionResultStatus.Success;

                            break;

                        case "GET_VERSION_NUMBER":
                            result = this.GetDatabaseVersionNumber(
                                owner,
                                executionOptions);
                            status = ActionResultStatus.Success;

                            break;
                    
                        case "GET_VERSION_PRODUCTCODE":
                            result = UserEMail;
                            status = ActionResultStatus.Success;
                            break;
                    
                        // Returns the language code in lower case. For example, "NL" becomes "nl".
                        // OnAfterOpen sets the code to "be", so after opening this returns "be". A
                        // null or empty code is returned unchanged.
                        case "GET_VERSION_RELEASECOUNTRYCODE":
                            string userLanguageCode = UserLanguageCode;

                            if (! string.IsNullOrEmpty(userLanguageCode))
                            {
                                userLanguageCode = userLanguageCode.ToLower();
                            }

                            result = userLanguageCode;
                            status = ActionResultStatus.Success;

                            break;
                    
                        // DataContainerId comes from SetDataContainerId in OnAfterOpen, which is
                        // backed by ComputeDataContainerId.
                        case "GET_VERSION_DATACONTAINERID":
                            result = DataContainerId;
                            status = ActionResultStatus.Success;

                            break;
                    
                        default:
                            result = null;
                            status = ActionResultStatus.Failed;
                            break;
                    }
                }

                return (status, result);
            }
            catch (Exception e)
            {
                // Attaches context for diagnostics. Both "Parameters" and "Constructed Call"
                // receive parameters?.ToString(), so a null parameter list stores null. The bare
                // throw keeps the original stack trace.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "Action", action);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "Parameters", parameters?.ToString());
                e.Data.AddOrKeepUntyped(owner, executionOptions, "Constructed Call", parameters?.ToString());

                throw;
            }
        }

        /// <summary>
        /// Handles ASSERT_AUTHENTICATED by returning a one-row table with three string columns; any
        /// other action gives Failed with a null result set. Unlike ExecuteScalar, it does not
        /// check IsOpened.
        /// </summary>
        public override (ActionResultStatus, ResultSet) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, string action, ParameterList parameters, string callSafeNameOverrule = null)
        {
            try
            {
                if (string.IsNullOrEmpty(action))
                {
                    throw new DraritixSystemException(owner, executionOptions, "avp002", $"{Name} does not support the table-valued function without '{nameof(action)}'.");
                }

                ActionResultStatus status;
                ResultSet          result;

                // Incremented as each column is created, so the three columns get ordinals 0, 1
                // and 2.
                int columnIndex = 0;

                switch (action)
                {
                    case "ASSERT_AUTHENTICATED":
                        // Sized for the three columns added below.
                        DatabaseColumnDefinitionCollection databaseColumns = new DatabaseColumnDefinitionCollection(3);

                        databaseColumns
                            .Add(
                                owner, 
                                executionOptions, 
                                new DatabaseColumn(owner, executionOptions, columnIndex++, "IS_AUTHENTICATED", typeof(string), DbType.String));
                        
                        databaseColumns
                            .Add(
                                owner, 
                                executionOptions, 
                                new DatabaseColumn(owner, executionOptions, columnIndex++, "MESSAGE", typeof(string), DbType.String));
                        
                        databaseColumns
                            .Add(
                                owner, 
                                executionOptions, 
                                new DatabaseColumn(owner, executionOptions, columnIndex++, "TEST_CONNECTED", typeof(string), DbType.String));
                        
                        // The single row holds "PARTITION_DATA" in the IS_AUTHENTICATED position,
                        // followed by null for MESSAGE and null for TEST_CONNECTED.
                        List<ISparseArray> data = new List<ISparseArray>(1);

                        SparseArray row = new SparseArray(
                            owner, 
                            executionOptions, 
                            1);

                        ((ISparseArray)row).Add("PARTITION_DATA");
                        ((ISparseArray)row).Add(null);
                        ((ISparseArray)row).Add(null);

                        data.Add(row);

                        // Wraps the columns and the row with the Manager; the last argument is
                        // null.
                        result = new ResultSet(
                                owner, 
                                executionOptions, 
                                Manager, 
                                databaseColumns, 
                                data, 
                                null);
                        status = ActionResultStatus.Success;

                        break;

                    default:
                        result = null;
                        status = ActionResultStatus.Failed;
                        break;
                }

                return (status, result);
            }
            catch (Exception e)
            {
                // Same annotation as in ExecuteScalar before rethrowing.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "Action", action);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "Parameters", parameters?.ToString());
                e.Data.AddOrKeepUntyped(owner, executionOptions, "Constructed Call", parameters?.ToString());

                throw;
            }
        }

        /// <summary>
        /// Resolves the requested table from the metadata and lets the base class try first. If the
        /// base does not succeed, it builds one PartitionData per partition through
        /// GetDataSinglePartition on the matching FoxproProvider. In both cases it returns Success
        /// with a new YieldedResultSet whose fields are the requested columns, after recording a
        /// read audit.
        /// </summary>
        protected override (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            // Checked before the license test, because that test and the error messages need
            // entityFields.FullQualifiedName.
            if (entityFields == null) throw new DraritixSystemException(owner, executionOptions, "avp003", "Missing entity fields for selection.");
            
            // A license is required only when SELECTs are not generally allowed and the specific
            // object name needs one.
            if (!Draritix.Basics.Helpers.License.AllowDraritixSqlSelect && Draritix.Basics.Helpers.License.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName))
            {
                throw new DraritixLicenseException(owner, executionOptions, "Using Draritix Data Channel for SELECTs or BULK INSERTs requires a paid license.", Manager.GetTranslationOfKey(owner, executionOptions, "Contact Draritix."), Manager.GetTranslationOfKey(owner, executionOptions, "Private users"), null, entityFields.FullQualifiedName, null);
            }

            ObjectDefinition answer = null;
            string                   contextdatabase_part     = null;
            YieldedResultSet         yieldedResultSet         = null;
            ActionResultStatus       fetchGetFirstSampleStatus;

            try
            {
                answer                   = GetDataContainerMetadata(owner, executionOptions).GetObjectDefinitionByName(owner, executionOptions, entityFields.FullQualifiedName);
                // The lower-cased table name is kept outside the try so the catch block can add it
                // to the exception.
                contextdatabase_part     = answer?.TableName.ToLower();

                // Column definitions come from GetResultColumns using the table name. They are
                // filtered down to the requested columns below.
                DatabaseColumnDefinitionCollection resultColumns = GetResultColumns(owner, executionOptions, answer.TableName);

                (fetchGetFirstSampleStatus, yieldedResultSet) 
                    = base.FetchYieldUnfilteredInternal(
                        owner, 
                        executionOptions, 
                        entityFields, 
                        queryObject, 
                        parameters, 
                        fetchSingle, 
                        fetchCountFirst, 
                        pagingSteps,
                        fetchCount);

                // Null when the query has no select fields; otherwise it holds the names of the
                // selected fields in query order.
                string[] columnNames = queryObject?.SelectFields == null || queryObject.SelectFields.Count == 0 ? null : queryObject.SelectFields.Select(i => i.Name).ToArray();
                DatabaseColumnDefinitionCollection requestedColumns = resultColumns.GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, columnNames, false);

                PartitionData[] partitionData;
                
                // On success, the base's fields and data are taken over. The final result set,
                // however, still uses requestedColumns, which was computed before this branch.
                if (fetchGetFirstSampleStatus.IsSuccessState())
                {
                    resultColumns = yieldedResultSet.Fields;
                    partitionData = yieldedResultSet.Data;
                }
                else
                {
                    (string, FoxproProvider)[] entityPartitions;

                    // A partition-specific table gets one (code, provider) pair per selected
                    // partition, taken from the cache. For example, codes {"01", "02"} give two
                    // pairs and two PartitionData entries. Any other table gets a single pair of
                    // LabelDefault and the dictionary provider.
                    if (answer.IsPartitionSpecific)
                    {
                        entityPartitions = SelectedPartitionCodes
                            .Select(i => (i, GetFoxproProviderForDatabase(owner, executionOptions, i)))
                                           .ToArray();
                    }
                    else
                    {
                        entityPartitions = new [] { (LabelDefault, _foxproProvider) };
                    }

                    Draritix.Basics.DraritixTrace.WriteLine(
                        owner,
                        executionOptions, 
                        string.Format("Provider initial state for {0} returned no result at all, simulating sampling with {1} partitions.", answer.FullQualifiedName, entityPartitions.Length)
                    );

                    // Each partition is fetched with the same object definition, requested
                    // columns, query and parameters, and is tagged with DataContainerId,
                    // Abbreviation and its code.
                    partitionData = entityPartitions
                        .Select(i => new PartitionData(
                                    owner, 
                                    executionOptions, 
                                    DataContainerId,
                                    Abbreviation,
                                    i.Item1,
                                    this,
                                    GetDataSinglePartition(
                                        owner, 
                                        executionOptions, 
                                        answer,
                                        requestedColumns,
                                        i.Item1, 
                                        i.Item2,
                                        queryObject,
                                        parameters)))
                        .ToArray();
                }
                
                // Set to Success whichever branch supplied the data.
                fetchGetFirstSampleStatus = ActionResultStatus.Success;

                // The new result set takes its page size and parallel call limit from this
                // provider, gets its own copy of requestedColumns, and uses the partition data
                // chosen above.
                yieldedResultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, GetMaximumNumberOfParallelNativeCallRequests(owner, executionOptions))
                                   {
                                       Fields = new DatabaseColumnDefinitionCollection(
                                           owner,
                                           executionOptions,
                                           requestedColumns),
                                       Data = partitionData
                                   };

                // Records a read (AuditDataActionType.R) on the full object name before the result
                // is returned.
                Manager.CompleteAudit(owner, executionOptions, yieldedResultSet, this, null, entityFields.FullQualifiedName, AuditDataActionType.R);

                return (fetchGetFirstSampleStatus, yieldedResultSet);
            }
            catch (Exception e)
            {
                // Adds the lower-cased table name, which is still null if the failure came before
                // it was set.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "contextdatabase_part", contextdatabase_part);
                
                throw;
            }
        }

        /// <summary>
        /// Returns the cached FoxproProvider for a partition code and creates it on first request.
        /// ConcurrentDictionary.GetOrAdd may run the factory more than once for the same code when
        /// threads race, but it stores and returns a single result.
        /// </summary>
        private FoxproProvider GetFoxproProviderForDatabase(GlobalState owner, ExecutionOptions executionOptions, string databaseCode)
        {
            // Rejects a null or empty code before it reaches the dictionary, which would throw its
            // own exception on a null key.
            if (string.IsNullOrEmpty(databaseCode)) throw new DraritixSystemException(owner, executionOptions, "avp004", "Missing database code.");
            
            // Double-checked creation of the cache, so concurrent first callers end up sharing one
            // dictionary.
            if (null == _foxproProviders)
            {
                lock (_lockFoxproProviders)
                {
                    if (null == _foxproProviders)
                    {
                        _foxproProviders = new ConcurrentDictionary<string, FoxproProvider>();
                    }
                }
            }

            FoxproProvider result = _foxproProviders.GetOrAdd(databaseCode, dbCode => InitializeFoxproProvider(owner, executionOptions, dbCode));

            return result;
        }

        /// <summary>
        /// Builds and opens a FoxproProvider for one partition. The DBF location is the Code of the
        /// partition tag whose DomainCode is "avdatabname", and the shared settings are added to
        /// the connection string. The provider is opened inside a descriptive SerializableDatabase
        /// whose master provider is this instance.
        /// </summary>
        private FoxproProvider InitializeFoxproProvider(GlobalState owner, ExecutionOptions executionOptions, string databaseCode)
        {
            // The code must be known to PartitionInfo, otherwise avp005 is thrown.
            if (!PartitionInfo.Partitions.TryGet(owner, executionOptions, databaseCode, out Partition partition))
            {
                throw new DraritixSystemException(owner, executionOptions, "avp005", $"Cannot determine partition data for '{databaseCode}'.");
            }

            // The first matching tag wins. With no such tag, or an empty Code, avp006 is thrown.
            var selectedPartition = partition.Tags.FirstOrDefault(i => i.DomainCode == "avdatabname");
            
            string databaseName = selectedPartition?.Code;
            
            if (string.IsNullOrEmpty(databaseName))
            {
                throw new DraritixSystemException(owner, executionOptions, "avp006", $"Cannot find database root for partition '{databaseCode}'.");
            }

            ConnectionStringAttributes connectionStringAttributes
                = new ConnectionStringAttributes();
            
            var sourceDescription = $"DataSource construction of DBF-connection for partition '{databaseCode}'";

            // The partition's location becomes the FoxproProvider table location attribute; the
            // shared settings follow through HandleDataConnectionConfiguration.
            connectionStringAttributes
                .AddOrReplace(
                    owner,
                    executionOptions,
                    FoxproProvider.ConstantAttributeNameTableDatabaseLocationPath,
                    databaseName,
                    sourceDescription);

            HandleDataConnectionConfiguration(owner, executionOptions, connectionStringAttributes, sourceDescription);

            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Create DBF-connection for partition '{databaseCode}': <{databaseName}>");
                            
            FoxproProvider foxproProvider = new FoxproProvider(owner, executionOptions);
            // Initialize receives the finished connection attributes, so every setting must be
            // added before this call.
            foxproProvider.Initialize(owner, executionOptions, Manager, connectionStringAttributes);

            // The container and database objects describe this connection to the FoxproProvider's
            // Open. Names are filled from the partition code templates, and a fresh Guid is used
            // for each partition provider.
            var dataContainer = new SerializableDataContainer(
                1,
                "Visma Foxpro",    
                "Visma Foxpro",
                false,
                true,
                null,
                $"Visma Foxport for partition {databaseCode}",
                Editability.Never,
                Editability.Never,
                null,
                null,
                null,
                null);
            
            var sourceDatabase = new SerializableDatabase(
                Guid.NewGuid(),
                ConstantName,
                StringifyFormat.FormatSafe(ConstantPartitionName, databaseCode),
                StringifyFormat.FormatSafe(ConstantConnectionName, databaseCode),
                new Editability?(default(Editability)),
                null,
                new Editability?(default(Editability)),
                null,
                1,
                default(AuthenticationMode),
                default(AuthenticationMode),
                false,
                true,
                new List<DataContainer>()
                {
                    dataContainer
                },
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                null,
                null);
            
            // Links the inner database back to this provider.
            sourceDatabase.MasterProvider = this;

            Credentials credentials = null;

            // Opening the inner provider can change the Manager's active connection provider. The
            // finally block re-registers the provider that was active before, even if Open throws.
            var before = Manager.ActiveConnectionProvider;
            try
            {
                foxproProvider.Open(owner, executionOptions, sourceDatabase, dataContainer, credentials, true, out bool success);
            }
            finally
            {
                Manager.RegisterAsActiveConnectionProvider(owner, executionOptions, before);
            }

            return foxproProvider;
        }

        /// <summary>
        /// Writes the registration key, IGNORE_MEMO_VALUE_ERRORS and MAX_MEMO_VALUE_ERRORS_IN_TABLE
        /// into a connection string, using the current property values. AddOrReplace leaves the
        /// location path added earlier in place and overwrites any earlier value of these three
        /// keys.
        /// </summary>
        private void HandleDataConnectionConfiguration(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionStringAttributes, string sourceRemark)
        {
            connectionStringAttributes
                .AddOrReplace(
                    owner,
                    executionOptions,
                    "Visma AccountView Registration Key",
                    AvRegistrationKey,
                    sourceRemark);

            connectionStringAttributes
                .AddOrReplace(
                    owner,
                    executionOptions,
                    "IGNORE_MEMO_VALUE_ERRORS",
                    IgnoreMemoValueErrors,
                    sourceRemark);

            connectionStringAttributes
                .AddOrReplace(
                    owner,
                    executionOptions,
                    "MAX_MEMO_VALUE_ERRORS_IN_TABLE",
                    MaxMemoValueErrorsInTable,
                    sourceRemark);
        }

        /// <summary>
        /// Write operations are rejected. Insert checks its input and the insert license first,
        /// then reports Failed with a null response.
        /// </summary>
        public override (ActionResultStatus, InsertResponse) Insert(GlobalState              owner,
                                                                    ExecutionOptions         executionOptions,
                                                                    EntityFieldCollection    entityFields,
                                                                    ParameterList            parameterList,
                                                                    object                   identifiedBy,
                                                                    object                   attachTo)
        {
            if (entityFields == null) throw new DraritixSystemException(owner, executionOptions, "avp007", "Missing entity fields for insert.");
            if (!License.AllowDraritixSqlInsert)
            {
                throw new DraritixLicenseException(owner, executionOptions, "Using Draritix Data Channel for SELECTs, INSERTs, factoring or BULK INSERTs requires a paid license.", Manager.GetTranslationOfKey(owner, executionOptions, "Contact Draritix."), Manager.GetTranslationOfKey(owner, executionOptions, "Logistic users"), null, entityFields.FullQualifiedName, null);
            }

            // Reached only with a license; the result is still Failed.
            return (ActionResultStatus.Failed, null);
        }

        /// <summary>
        /// Unlike Insert, this performs no null or license check and returns
        /// InsertResponse.ACTION_FAILED directly.
        /// </summary>
        public override (ActionResultStatus, InsertResponse) InsertReturnAffectedCount(GlobalState              owner,
                                                                                       ExecutionOptions         executionOptions,
                                                                                       EntityFieldCollection    entityFields,
                                                                                       ParameterList            parameterList,
                                                                                       object                   identifiedBy,
                                                                                       object                   attachTo)
        {
            return (ActionResultStatus.Failed, InsertResponse.ACTION_FAILED);
        }

        /// <summary>
        /// Same shape as Insert: null and license checks, then Failed with an affected count of -1.
        /// </summary>
        public override (ActionResultStatus, long) Update(GlobalState           owner,
                                                          ExecutionOptions      executionOptions,
                                                          EntityFieldCollection entityFields,
                                                          QueryObject           queryObject,
                                                          ParameterList         parameterList,
                                                          ResultSet             sourceContext)
        {
            if (entityFields == null) throw new DraritixSystemException(owner, executionOptions, "avp008", "Missing entity fields for update.");
            if (!License.AllowDraritixSqlUpdate)
            {
                throw new DraritixLicenseException(owner, executionOptions, "Using Draritix Data Channel for SELECTs, INSERTs, UPDATEs, factoring or BULK INSERTs requires a paid license.", Manager.GetTranslationOfKey(owner, executionOptions, "Contact Draritix."), Manager.GetTranslationOfKey(owner, executionOptions, "Logistic users"), null, entityFields.FullQualifiedName, null);
            }

            return (ActionResultStatus.Failed, -1L);
        }

        /// <summary>
        /// Same pattern for deletes, with the delete license check.
        /// </summary>
        public override (ActionResultStatus, long) Delete(GlobalState           owner,
                                                          ExecutionOptions      executionOptions,
                                                          EntityFieldCollection entityFields,
                                                          QueryObject           queryObject)
        {
            if (entityFields == null) throw new DraritixSystemException(owner, executionOptions, "avp009", "Missing entity fields for delete.");
            if (!License.AllowDraritixSqlDelete)
            {
                throw new DraritixLicenseException(owner, executionOptions, "Using Draritix Data Channel for SELECTs, INSERTs, UPDATEs, DELETEs, factoring or BULK INSERTs requires a paid license.", Manager.GetTranslationOfKey(owner, executionOptions, "Contact Draritix."), Manager.GetTranslationOfKey(owner, executionOptions, "Logistic users"), null, entityFields.FullQualifiedName, null);
            }

            return (ActionResultStatus.Failed, -1L);
        }

        /// <summary>
        /// Declares the data model static, in line with metadata that RegisterDataContainerMetadata
        /// reads once from the dictionary tables.
        /// </summary>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Handles connection parameter settings.
        /// </summary>
        public override void OnAfterOpen(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Runs the base steps first. The order after that matters: resolve and check the
            // directory, open the dictionary provider, set user data, the container id and the
            // partitions, then verify dbf_info.
            base.OnAfterOpen(owner, executionOptions);

            // A user-set path takes precedence. Otherwise the directory comes from an AVSYSTEM
            // line in INDICATX.DBF inside the folder returned by
            // GetWindowsTableDatabaseLocationPath.
            string databaseLocationPathUser = SystemTablesLocationPathUser;

            if (string.IsNullOrEmpty(databaseLocationPathUser))
            {
                var systemFoundFolder = GetWindowsTableDatabaseLocationPath(owner, executionOptions);

                if (!string.IsNullOrEmpty(systemFoundFolder))
                {
                    var systemFoundFolderExpanded = Path.Combine(systemFoundFolder, "INDICATX.DBF");

                    if (File.Exists(systemFoundFolderExpanded))
                    {
                        // The file is read as text lines, and the first line starting with
                        // "AVSYSTEM" is used.
                        string[] linesConfigFile = File.ReadAllLines(systemFoundFolderExpanded);

                        var customTmClientConfigPathLine = linesConfigFile.FirstOrDefault(i => i.StartsWith("AVSYSTEM"));
                        
                        if (!string.IsNullOrEmpty(customTmClientConfigPathLine))
                        {
                            // Skips the prefix plus one separator character. For example,
                            // "AVSYSTEM=D:\AV\SYS" yields "D:\AV\SYS".
                            databaseLocationPathUser = customTmClientConfigPathLine.Substring("AVSYSTEM".Length + 1);
                            
                            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Custom system path yielded path '{databaseLocationPathUser}'.");
                        }
                        else
                        {
                            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Custom system path does not contain the expected line <AVSYSTEM>.");
                            databaseLocationPathUser = null;
                        }
                    }
                    else
                    {
                        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Custom system path does not exist.");
                        databaseLocationPathUser = null;
                    }
                }
                else
                {
                    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "No system path found.");
                    databaseLocationPathUser = null;
                }
            }
            else
            {
                Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"User defined system path is '{databaseLocationPathUser}'.");
            }

            // The resolved path must exist as a directory (avp010). A path that was neither given
            // nor found ends in avp011.
            if (!string.IsNullOrEmpty(databaseLocationPathUser))
            {
                if (!Directory.Exists(databaseLocationPathUser))
                {
                    throw new DraritixSqlException(owner, executionOptions, "avp010", StringifyFormat.FormatSafe(Manager.GetTranslationOfKey(owner, executionOptions, "Specified dictionary directory '{0}' not found."), databaseLocationPathUser));
                }
            }
            else
            {
                throw new DraritixSqlException(owner, executionOptions, "avp011", Manager.GetTranslationOfKey(owner, executionOptions, "No dictionary directory specified or found."));
            }

            _fullDatabasePath = databaseLocationPathUser;

            // Both names get a trailing directory separator and are joined with a comma into one
            // location value. For example, "D:\SYS" gives
            // "D:\SYS\CAPUTALP.DBF\,D:\SYS\CAPUTBET.DBF\" on Windows.
            string pathCaputAlpinum = Path.Combine(databaseLocationPathUser, "CAPUTALP.DBF" + Path.DirectorySeparatorChar.ToString());
            string pathCaputBetam   = Path.Combine(databaseLocationPathUser, "CAPUTBET.DBF" + Path.DirectorySeparatorChar.ToString());

            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Using dictionary directories '{pathCaputAlpinum}' and '{pathCaputBetam}'.");

            var sourceRemark              = "DataSource connecting intern for partition access credentials.";
            var connectionStringAttributes = new ConnectionStringAttributes();

            connectionStringAttributes
                .AddOrReplace(owner,
                              executionOptions, 
                              FoxproProvider.ConstantAttributeNameTableDatabaseLocationPath,
                              pathCaputAlpinum + "," + pathCaputBetam, sourceRemark);
            
            // The dictionary provider receives the same registration key and memo settings as the
            // partition providers.
            HandleDataConnectionConfiguration(owner, executionOptions, connectionStringAttributes, sourceRemark);

            // Assigned before Open, so _foxproProvider is set even if Open throws afterwards.
            _foxproProvider            = new FoxproProvider(owner, executionOptions);
            _foxproProvider.Initialize(owner, executionOptions, Manager, connectionStringAttributes);

            var dataContainer = new SerializableDataContainer(
                1,
                "Visma Foxpro",    
                "Visma Foxpro",
                false,
                true,
                null,
                "Visma Foxpro for data identification and verification.",
                Editability.Never,
                Editability.Never,
                null,
                null,
                null,
                null);
                
            // Described by the ConstantDataContainerId, ConstantShortName and ConstantDisplayName
            // values, with both editabilities set to Never.
            var sourceDatabase = new SerializableDatabase(
                Guid.NewGuid(),
                ConstantDataContainerId,
                ConstantShortName,
                ConstantDisplayName,
                new Editability?(Editability.Never),
                null,
                new Editability?(Editability.Never),
                null,
                1,
                default(AuthenticationMode),
                default(AuthenticationMode),
                false,
                true,
                new List<DataContainer>()
                {
                    dataContainer
                },
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                null,
                null);
            
            sourceDatabase.MasterProvider = this;

            Credentials credentials = null;

            // Same save and restore of the Manager's active connection provider as in
            // InitializeFoxproProvider.
            var before = Manager.ActiveConnectionProvider;
            try
            {
                _foxproProvider.Open(owner, executionOptions, sourceDatabase, dataContainer, credentials, true, out bool success);
            }
            finally
            {
                Manager.RegisterAsActiveConnectionProvider(owner, executionOptions, before);
            }
            
            // Sets a fixed language code and then replaces any lazily built UserInformation. The
            // device logon code fills both the third and fourth arguments, which the named call in
            // the UserInformation getter shows to be companyName and userLogOnCode.
            UserLanguageCode = "be";

            _userInformation = new UserInformation(
                owner,
                executionOptions,
                DeviceInfoUtility.UserLogonCode,
                DeviceInfoUtility.UserLogonCode,
                UserLanguageCode);

            // Passes a delegate, and ComputeDataContainerId caches its own result, so repeated
            // evaluation does not read SETUP.DBF again.
            SetDataContainerId(owner, executionOptions, () => ComputeDataContainerId(owner, executionOptions));

            // raiseError true lets partition failures surface here. The selected codes are copied
            // to an array and drive the per-partition branch of FetchYieldUnfilteredInternal.
            var (status, partitions) = GetPartitionsCached(
                owner: owner,
                executionOptions: executionOptions,
                raiseError:       true);

            SelectedPartitionCodes = partitions.SelectedPartitionCodes
                                               .ToArray();

            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Database version: {base.GetDatabaseVersion(owner, executionOptions)}");
            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Database version number: {this.GetDatabaseVersionNumber(owner, executionOptions)}");
            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Data Container name {this.DataContainerId}");
            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Default empty partitions: {StringifyFormat.JoinNull(";", this.DefaultPartitions)}");
            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Selected partitions: {StringifyFormat.JoinNull(";", this.PartitionInfo?.PartitionCodes)}");
            
            // The dictionary paths must hold exactly one dbf_info table. None raises avp012, and
            // more than one raises avp013 listing the file paths taken from
            // FoxproObjectDefinitionAddition tags.
            var tables = _foxproProvider.GetDataContainerMetadata(owner, executionOptions)
                .GetObjectDefinitionsByName(owner, executionOptions, "dbf_info") 
                         ?.ToArray();

            if (tables == null || tables.Length == 0)
            {
                throw new ValidationException(owner, executionOptions, "avp012", StringifyFormat.FormatSafe(Manager.GetTranslationOfKey(owner, executionOptions, "AccountView system table {0} not found."), "dbf_info"), Manager.GetTranslationOfKey(owner, executionOptions, "Is the system tables location correc?"));
            }

            if (tables.Length > 1)
            {
                // Definitions whose Tag is not a FoxproObjectDefinitionAddition are dropped from
                // the path list.
                string databaseFilePaths = StringifyFormat.JoinNull(";", tables.Select(i => i.Tag as FoxproObjectDefinitionAddition).Where(i => i != null).Select(i => i.DatabaseFilePath));

                throw new ValidationException(owner, executionOptions, "avp013", StringifyFormat.FormatSafe(Manager.GetTranslationOfKey(owner, executionOptions, "Multiple system tables {0} found."), "dbf_info"), StringifyFormat.FormatSafe(Manager.GetTranslationOfKey(owner, executionOptions, "Found in: {0}."), databaseFilePaths));
            }
        }

        /// <summary>
        /// Computes the installation id once per instance. It uses "Installation-checksum-" plus a
        /// checksum of SETUP.DBF when that file passes the checks below, and "Installation-" plus
        /// the machine name otherwise. For example, on machine PC01 with no system path the id is
        /// "Installation-PC01".
        /// </summary>
        private string ComputeDataContainerId(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (!_computedDataContainerIdValid)
            {
                lock (_lockComputedDataContainerId)
                {
                    if (!_computedDataContainerIdValid)
                    {
                        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Determining installation identification.");

                        // Uses the discovered Windows location, not SystemTablesLocationPathUser,
                        // so a user-set path does not change the id.
                        string systemPath = GetWindowsTableDatabaseLocationPath(owner, executionOptions);
                        string fallbackId = "Installation-" + Environment.MachineName;

                        if (string.IsNullOrEmpty(systemPath))
                        {
                            _computedDataContainerId = fallbackId;
                        }
                        else
                        {
                            string productLicenseToUseContentPath = Path.Combine(systemPath, "SETUP.DBF");

                            if (!File.Exists(productLicenseToUseContentPath))
                            {
                                _computedDataContainerId = fallbackId;
                            }
                            else
                            {
                                Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Trying to identify version from setup file.");

                                byte[] dataVersion = FileUtility.ReadAllBytesFromFile(
                                    owner, 
                                    executionOptions,
                                    productLicenseToUseContentPath,
                                    FileShare.Read | FileShare.Write | FileShare.Delete,
                                    false,
                                    1, 10, 100, false);

                                // Files shorter than 100 bytes or longer than 1000 bytes fall back
                                // to the machine name id.
                                if (dataVersion.Length < 100 || dataVersion.Length > 1000)
                                {
                                    _computedDataContainerId = fallbackId;
                                }
                                else if (!(dataVersion[1] == (byte)'E' && dataVersion[2] == (byte)'n') || !(dataVersion[3] == (byte)'c'))
                                {
                                    _computedDataContainerId = fallbackId;
                                }
                                else
                                {
                                    string checksum = Encryption.DetermineChecksum(owner, executionOptions, dataVersion);

                                    _computedDataContainerId = "Installation-checksum-" + checksum;
                                }
                            }
                        }
                        
                        // Set for every outcome, including the fallbacks, so later calls return
                        // the cached id without touching the file system.
                        _computedDataContainerIdValid = true;
                    }
                }
            }

            return _computedDataContainerId;
        }

        public override string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Translated through the Manager; without a Manager the label is null.
            return Manager?.GetTranslationOfKey(owner, executionOptions, "partition");
        }

        public override string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Manager?.GetTranslationOfKey(owner, executionOptions, "partitions");
        }

        public override bool SupportsPartitions => true;

        /// <summary>
        /// At least one partition must be selected, and several may be.
        /// </summary>
        public override bool SupportsNoSelectedPartitions => false;

        public override bool SupportsMultipleSelectedPartitions => true;

        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            // Needs _foxproProvider from OnAfterOpen, so metadata registration has to follow
            // opening. The base registration runs first, and the dictionary tables are read
            // afterwards.
            base.RegisterDataContainerMetadata(owner, executionOptions, connection, dataContainerMetadata);

            var systemTablesEntityFields = new DynamicEntityFieldCollection(owner, executionOptions, "dbf_info", null, null);

            var (systemTablesStatus, systemTablesResultSet, _) =
                _foxproProvider.Fetch(
                        owner,
                        executionOptions,
                        systemTablesEntityFields,
                        null,
                        null,
                        false, false,
                        0, false);

            // A failed dbf_info fetch stops registration with avp014.
            if (!systemTablesStatus.IsSuccessState())
            {
                throw new ValidationException(owner, executionOptions, "avp014", Manager.GetTranslationOfKey(owner, executionOptions, "AccountView table definitions could not be retrieved."));
            }

            // Keeps active, non-virtual tables. Because virtual tables are filtered out here, the
            // tableType passed to GetEntity below is always "BASE TABLE".
            var systemTablesDefinitions =
                systemTablesResultSet
                              .MapTo<FoxproObjectDefinitionMapping>(owner, executionOptions, null, systemTablesEntityFields)
                              .Where(i => i.TBL_ACTIVE)
                              .Where(i => !i.DBF_VIRT)
                              .ToArray();

            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, string.Format("Found {0} AccountView tables.", systemTablesDefinitions.Length));

            var systemTablesFieldsEntityFields = new DynamicEntityFieldCollection(owner, executionOptions, "dbf_fields", null, null);

            var (systemTablesFieldsStatus, systemTablesFieldsResultSet, _) =
                _foxproProvider.Fetch(
                        owner,
                        executionOptions,
                        systemTablesFieldsEntityFields,
                        null,
                        null,
                        false, false,
                        0, false);

            // A failed dbf_fields fetch stops registration with avp015.
            if (!systemTablesFieldsStatus.IsSuccessState())
            {
                throw new ValidationException(owner, executionOptions, "avp015", Manager.GetTranslationOfKey(owner, executionOptions, "AccountView field definitions could not be retrieved."));
            }

            var systemTablesFieldsList =
                systemTablesFieldsResultSet
                              .MapTo<FoxproFieldMapping>(owner, executionOptions, null, systemTablesFieldsEntityFields)
                              .ToArray();

            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, string.Format("Found {0} AccountView fields.", systemTablesFieldsList.Length));

            // Groups field rows by DBF_NAME with the default ordinal, case-sensitive string
            // comparison, so table names must match exactly for a table to find its fields.
            var systemTablesFields = systemTablesFieldsList
                              .GroupBy(i => i.DBF_NAME)
                              .ToDictionary(i => i.Key, i => i.ToArray());

            string       catalogname       = MainCatalog;
            string  schemaname        = null;

            DataContainerMetadata foxproMetadata = _foxproProvider.GetDataContainerMetadata(owner, executionOptions);

            // Both delegates return the value stored under the partition column key in the
            // additional result information, converted to a string, or null when it is missing.
            // They convert using the owner and options captured from this method's call.
            AccountViewGetValueDelegate getPartitionCode = (ownerValue, executionOptionsValue, objectDefinition, columns, row, columnName, additionalResultInformation) =>
            {
                object value = null;

                if (additionalResultInformation?.TryGetValue(ConstantColumnNamePartitionCode, out value) ?? false)
                {
                    return DataUtility.ConvertToString(owner, executionOptions, value, null);
                }

                return null;
            };

            AccountViewGetValueDelegate getPartitionName = (ownerValue, executionOptionsValue, objectDefinition, columns, row, columnName, additionalResultInformation) =>
            {
                object value = null;

                if (additionalResultInformation?.TryGetValue(ConstantColumnNamePartitionName, out value) ?? false)
                {
                    return DataUtility.ConvertToString(owner, executionOptions, value, null);
                }

                return null;
            };

            foreach (FoxproObjectDefinitionMapping systemTable in systemTablesDefinitions)
            {
                string         tableName       = systemTable.DBF_NAME;
                // A table is partition-bound when the dictionary provider's metadata does not know
                // it. For example, a table present in the system directories stays shared, while
                // one found only in partition databases gets partition columns.
                bool           partitionbound  = foxproMetadata.GetObjectDefinitionByName(owner, executionOptions, systemTable.DBF_NAME) == null;
                ObjectDefinition od              = null;

                if (systemTablesFields.TryGetValue(systemTable.DBF_NAME, out var fieldsOfSystemTable))
                {
                    // Static cost figures are the same for every table: 0 ms latency, 100000 rows
                    // per minute for full scans, 1000 for point queries and 10000 for writes.
                    od = GetEntity(
                        owner,
                        executionOptions,
                        dataContainerMetadata,
                        catalogName: catalogname, 
                        schemaName: schemaname, 
                        tableName: tableName,
                        tableType: systemTable.DBF_VIRT ? "VIEW" : "BASE TABLE",
                        labelPlural: systemTable.DBF_DESC,
                        isPartitionSpecific: partitionbound,
                        staticAverageAccessLatencyMs: 0,
                        staticAverageFullScanRowsPerMinute: 100000,
                        staticAveragePointQueryRowsPerMinute: 1000,
                        staticAverageWriteRowsPerMinute: 10000,
                        primaryKeyField: null,
                        parameters: null,
                        clientSideCacheable: false);

                    // Counts the columns added, so tables that would end up without columns are
                    // not registered.
                    int nrFields = 0;
                    
                    foreach (var systemTableColumn in fieldsOfSystemTable)
                    {
                        if (systemTableColumn.FLD_ACTIVE)
                        {
                            // Every dictionary column is registered as nullable.
                            bool nullable                      = true;

                            AddField(
                                owner, 
                                executionOptions, 
                                dataContainerMetadata, 
                                od, 
                                catalogname, 
                                schemaname, 
                                tableName, 
                                systemTableColumn.FIELD_NAME, 
                                systemTableColumn.FIELD_TYPE,
                                nullable,
                                null,
                                null,
                                null,
                                systemTableColumn.FLD_DESC,
                                null,
                                systemTableColumn.FIELD_LEN,
                                null,
                                null,
                                systemTableColumn.FIELD_DEC);

                            nrFields++;
                        }
                    }

                    // Partition-bound tables get two non-nullable "C" columns whose values come
                    // from the delegates rather than from the DBF data. They follow the dictionary
                    // columns, so their ordinals come last.
                    if (partitionbound)
                    {
                        AddField(
                            owner, 
                            executionOptions, 
                            dataContainerMetadata, 
                            od, 
                            catalogname, 
                            schemaname, 
                            tableName, 
                            PartitionCodeColumnName, 
                            "C",
                            false,
                            null,
                            null,
                            null,
                            "Partition Code",
                            getPartitionCode,
                            maxDataLength: null,
                            null,
                            null, 
                            null);

                        nrFields++;

                        AddField(
                            owner, 
                            executionOptions, 
                            dataContainerMetadata, 
                            od, 
                            catalogname, 
                            schemaname, 
                            tableName, 
                            PartitionNameColumnName, 
                            "C",
                            false,
                            null,
                            null,
                            null,
                            "Partition Name",
                            getPartitionName,
                            maxDataLength: null,
                            null,
                            null, 
                            null);

                        nrFields++;
                    }
                    
                    // A table with no active fields is registered only if it is partition-bound,
                    // because the two partition columns then make the count at least 2.
                    if (0 != nrFields)
                    {
                        dataContainerMetadata.Add(owner, executionOptions, od.FullQualifiedName, od);
                    }
                }
                else
                {
                    // Tables without any dbf_fields rows are logged and skipped.
                    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Table {systemTable.DBF_NAME} has no column metadata avaialble; table skipped.");
                }
            }
        }

        /// <summary>
        /// Builds an ObjectDefinition from the given names and flags. The table name serves as the
        /// tag, and GetCallSafeTableName supplies the callable name. Defaults allow select but not
        /// insert, update or delete.
        /// </summary>
        protected ObjectDefinition GetEntity(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            DataContainerMetadata     dataContainerMetadata,
            string                    catalogName, 
            string                    schemaName,
            string                    tableName,
            string                    tableType,
            string                    labelPlural,
            bool                      isPartitionSpecific,
            int                       staticAverageAccessLatencyMs,
            int                       staticAverageFullScanRowsPerMinute,
            int                       staticAveragePointQueryRowsPerMinute,
            int                       staticAverageWriteRowsPerMinute,
            string                    primaryKeyField,
            TableFunctionParameterList parameters,
            bool                      clientSideCacheable,
            bool                      canSelect = true,
            bool                      canInsert = false,
            bool                      canUpdate = false,
            bool                      canDelete = false,
            string                    description = null,
            string                    shortName = null,
            string                    documentation = null,
            string                    example = null,
            bool                      resultCache            = false
        )
        {
            string tagObject                = tableName;
            string supportsOperationMessage = null;

            DateTime? lastEditTimeStampExternal  = null;
            DateTime? lastEditTimeStampInternal  = null;
            long? lastEditUserId                = null;
            long? lastEditTimeAppBuildNumber    = null;
            // Marks the definition with ignoreForAsterisk set to true.
            bool? ignoreForAsterisk             = true;

            string callSafeTableName = GetCallSafeTableName(owner, executionOptions, new ObjectSpecification(catalogName, schemaName, tableName), false);

            var answer =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    catalogName,
                    schemaName,
                    tableName,
                    tableType,
                    description,
                    callSafeTableName,
                    primaryKeyField,
                    documentation,
                    supportsOperationMessage,
                    labelPlural,
                    lastEditTimeStampExternal,
                    lastEditTimeStampInternal,
                    lastEditUserId,
                    lastEditTimeAppBuildNumber,
                    canSelect,
                    canInsert,
                    canUpdate,
                    canDelete,
                    shortName,
                    example,
                    ignoreForAsterisk,
                    isPartitionSpecific,
                    tagObject,
                    staticAverageAccessLatencyMs,
                    staticAverageFullScanRowsPerMinute,
                    staticAveragePointQueryRowsPerMinute,
                    staticAverageWriteRowsPerMinute,
                    parameters,
                    supportsOperationMessage,
                    clientSideCacheable,
                    null,
                    null,
                    resultCache,
                    null);

            return answer;
        }

        /// <summary>
        /// Checks its arguments, maps the type code to .NET and database types through
        /// AccountViewDataTypes, derives length, precision and decimals, and appends an
        /// AccountViewDatabaseColumn at the next ordinal. On failure, the table, field, type and
        /// label are attached to the exception, which is then rethrown.
        /// </summary>
        protected internal void AddField(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            DataContainerMetadata     dataContainerMetadata,
            ObjectDefinition          objectDefinition,
            string                    catalogName, 
            string                    schemaName,
            string                    tableName,
            string                    fieldName,
            string                    accountViewDataType,
            bool                      nullable,
            string                    displayControl                    = null, 
            int?                      minLength                         = null, 
            TextPadding?              minLengthPadding                  = null,
            string                    labelSingular                     = null,
            AccountViewGetValueDelegate getValue                        = null,
            int?                      maxDataLength                     = null,
            string                    documentation                     = null,
            string                    example                           = null,
            short?                    decimals                          = null,
            string                    labelPlural                       = null,
            string                    labelSingularPrefix               = null,
            string                    labelSingularPostfix              = null,
            string                    labelPluralPrefix                 = null,
            string                    labelPluralPostfix                = null,
            bool?                     userChangeable                    = null)
        {
            try
            {
                bool perform = false;

                if (perform)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"AccountView::AddField('{tableName}','{fieldName}'");
                }

                if (null == objectDefinition)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "avp016",
                        $"AV metadata::AddField('{catalogName}','{schemaName}','{tableName}'): object definition null");
                }
                
                // The catalog must be non-empty, but the schema may be null, as
                // RegisterDataContainerMetadata passes it.
                if (string.IsNullOrEmpty(catalogName))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "avp017",
                        $"AV metadata::AddField(null,'{fieldName}') on table '{tableName}': null or empty catalog");
                }
                
                if (string.IsNullOrEmpty(tableName))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "avp018",
                        $"AV metadata::AddField(null,'{fieldName}'): null or empty tablename");
                }

                if (string.IsNullOrEmpty(fieldName))
                {
                    throw new DraritixSystemException(owner, executionOptions, "avp019", "AV metadata::AddField: null or empty columnName");
                }

                if (string.IsNullOrEmpty(accountViewDataType))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "avp020",
                        $"AV metadata::AddField('{fieldName}'): null or empty dataType");
                }

                if (null == dataContainerMetadata)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "avp021",
                        "AV metadata::AddField: missing DataContainerMetadata");
                }

                // Throttles tracing to the first six additions (counter 0 to 5) and then every
                // thousandth, such as 1000 and 2000.
                if (_idCounter <= 5 || _idCounter % 1000 == 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"{_idCounter}::AddField('{catalogName}','{schemaName}','{tableName}','{fieldName}')");
                }

                var dotnetDataType = AccountViewDataTypes.AccountViewDataTypeToDotnetDataType(
                    owner, executionOptions,
                    accountViewDataType
                    , tableName, fieldName);

                // Empty type codes were already rejected, so this effectively throws avp022
                // whenever the type code has no .NET mapping.
                if (! string.IsNullOrEmpty(accountViewDataType) && string.IsNullOrEmpty(dotnetDataType))
                {
                    throw new DraritixSystemException(owner, executionOptions, "avp022", StringifyFormat.FormatSafe(Manager.GetTranslationOfKey(owner, executionOptions, "AccountView data type {0} not recognized for {1}."), accountViewDataType, StringifyFormat.FormatSafe("{0}.{1}.{2}", catalogName, schemaName, fieldName)));
                }

                if (perform)
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions, $"AccountView::AddField('{tableName}','{fieldName}'): translated DotnetDataType to '{dotnetDataType}'");
                }

                var databaseDataType = AccountViewDataTypes.AccountViewDataTypeToDatabaseDataType(
                    owner,executionOptions,
                    accountViewDataType,
                    fieldName, tableName);

                // A missing label becomes ColumnLabelPrefix plus the lower-cased field name plus "
                // (AV)". For example, "DESC" gives the prefix followed by "desc (AV)".
                if (string.IsNullOrEmpty(labelSingular))
                {
                    labelSingular = $"{ColumnLabelPrefix}{fieldName.ToLower()} (AV)";
                }
                
                int?   computedMaxLength;
                short? computedPrecision;
                short? computedDecimals;

                // Types "I" and "2" get precision 19 with 4 decimals, and "3" gets 10 with 0.
                // Other numeric types take precision from maxDataLength and decimals from the
                // argument. A precision with no decimals gets 0 decimals, so type "N" with length
                // 12 and no decimals becomes 12,0.
                if (AccountViewDataTypes.IsNumericDataType(owner, executionOptions, accountViewDataType))
                {
                    switch (accountViewDataType)
                    {
                        case "I":
                        case "2":
                            computedMaxLength = null;
                            computedPrecision = 19;
                            computedDecimals  = 4;
                            break;

                        case "3":
                            computedMaxLength = null;
                            computedPrecision = 10;
                            computedDecimals  = 0;
                            break;

                        case "D":
                        case "O":
                            computedMaxLength = null;
                            computedPrecision = (short?)maxDataLength;
                            computedDecimals  = decimals;
                            break;

                        default:
                            computedMaxLength = null;
                            computedPrecision = (short?)maxDataLength;
                            computedDecimals  = decimals;
                            break;
                    }

                    if (computedPrecision != null && computedDecimals == null)
                    {
                        computedDecimals = 0;
                    }
                }
                else if (AccountViewDataTypes.IsTextDataType(owner, executionOptions, accountViewDataType))
                {
                    // Text types keep maxDataLength as their length and have no precision. Every
                    // other type gets no length, precision or decimals.
                    computedMaxLength = maxDataLength;
                    computedPrecision = null;
                    computedDecimals  = null;
                }
                else
                {
                    computedMaxLength = null;
                    computedPrecision = null;
                    computedDecimals  = null;
                }

                // The ordinal is the current field count, so columns are numbered 0, 1, 2 and so
                // on in the order they are added.
                AccountViewDatabaseColumn databaseColumn
                    = new AccountViewDatabaseColumn(
                        owner,
                        executionOptions, 
                        objectDefinition.Fields.Count, 
                        fieldName,
                        dotnetDataType, 
                        databaseDataType, 
                        computedMaxLength, 
                        true,
                        documentation,
                        example,
                        displayControl,
                        computedPrecision,    
                        computedDecimals,
                        labelSingular,
                        labelPlural,
                        labelSingularPrefix,
                        labelSingularPostfix,
                        labelPluralPrefix,
                        labelPluralPostfix,
                        nullable,
                        false,
                        false,
                        false,
                        null,
                        null,
                        null, 
                        null,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        0,
                        default(TextPadding),
                        null,
                        null,
                        getValue
                    );

                // Defaults are a minimum length of 0 and left zero padding when the caller gives
                // none.
                databaseColumn.MinimumLengthCharacters = minLength ?? 0;
                databaseColumn.MinimumLengthPadding = minLengthPadding ?? TextPadding.LeftZeroPadded;

                databaseColumn.CanFilterServerSide           = true;
                // Columns filled by a getValue delegate, such as the partition columns, do not
                // take part in inserts.
                databaseColumn.InfluencesInsert              = getValue == null;
                databaseColumn.UserChangeable                = userChangeable ?? true;
                
                if (perform)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions, 
                        $"AccountView::AddField('{tableName}','{fieldName}'): before addition to collection");
                }

                objectDefinition.Fields.Add(owner, executionOptions, databaseColumn);

                // Incremented only after the column has been added, so failed additions do not
                // advance the trace counter.
                _idCounter++;
            }
            catch (Exception e)
            {
                // Adds context to the exception and rethrows it with its original stack trace.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "CatalogName", catalogName);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "TableName", tableName);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "FieldName", fieldName);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "AccountViewDataType", accountViewDataType);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "label", labelSingular);

                throw;
            }
        }

        protected override bool GetObjectDefinitionFields(GlobalState         owner, ExecutionOptions    executionOptions,
                                                          ObjectDefinition    objectDefinition,
                                                          ref int             idCounter,
                                                          out DatabaseColumnDefinitionCollection result)
        {
            // Returns the columns that AddField has already attached during metadata registration,
            // so no lookup is needed. idCounter is left untouched.
            result = objectDefinition.Fields;
            return true;
        }

        /// <summary>
        /// Looks up the table's metadata and copies the fields of its first entry. It returns null
        /// when the lookup fails or finds nothing, and it does not use the redirection value.
        /// </summary>
        private DatabaseColumnDefinitionCollection GetResultColumns(GlobalState owner, ExecutionOptions executionOptions, string tableName)
        {
            if (string.IsNullOrEmpty(tableName)) throw new DraritixSystemException(owner, executionOptions, "avp023", "No name available for AccountView result columns.");
            
            var (status, tableMetadata, redirection) = GetObjectMetadata(owner, executionOptions, tableName, true);
            
            if (status.IsSuccessState() && tableMetadata != null && tableMetadata.Count > 0)
            {
                return new DatabaseColumnDefinitionCollection(owner, executionOptions, tableMetadata.Values.FirstOrDefault().Fields);
            }
            else
            {
                return null;
            }
        }

        private string GetSystemTablesLocationPathUser() => SystemTablesLocationPathUser;

        private void SetSystemTablesLocationPathUser(string value) => SystemTablesLocationPathUser = value;

        private bool GetIncludeInaccessibleDatabases() => IncludeInaccessibleDatabases;

        private void SetIncludeInaccessibleDatabases(bool value) => IncludeInaccessibleDatabases = value;

        private string GetDatabaseSearchDirectoryList() => DatabaseSearchDirectoryListText;

        /// <summary>
        /// Splits the semicolon-separated text into the directory array that
        /// DatabaseSearchDirectoryList exposes.
        /// </summary>
        private void SetDatabaseSearchDirectoryList(string value) => _databaseSearchDirectoryList = FileUtility.SplitDirectoryList(value);

        private string GetAvRegistrationKey() => AvRegistrationKey;

        /// <summary>
        /// Goes through the AvRegistrationKey setter, so setting the attribute also raises
        /// OnRegistrationKeyChanged.
        /// </summary>
        private void SetAvRegistrationKey(string value) => AvRegistrationKey = value;

        private bool GetIgnoreMemoValueErrors() => IgnoreMemoValueErrors;

        private void SetIgnoreMemoValueErrors(bool value) => IgnoreMemoValueErrors = value;

        private long GetMaxMemoValueErrorsInTable() => MaxMemoValueErrorsInTable;

        private void SetMaxMemoValueErrorsInTable(long value) => MaxMemoValueErrorsInTable = value;
    }
}
