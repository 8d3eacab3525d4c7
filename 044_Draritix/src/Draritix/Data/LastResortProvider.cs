using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Basics.ExtensionMethods;
using static Draritix.Basics.DataBasicUtility;

namespace Draritix.Data
{
    /// <summary>
    /// Last resort for IDBC API.
    /// </summary>
    public class LastResortProvider : GenericServiceDataProvider
    {
        #region Constants

        /// <summary>
        /// Date this driver was created.
        /// </summary>
        private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);

        /// <summary>
        /// Date of last full review of this driver based on the white paper and best practices document.
        /// </summary>
        private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);

        /// <summary>
        ///     Database connectivity code.
        /// </summary>
        private const string CODE_LASTRESORT = "LastResort";

        /// <summary>
        /// Order in auto discovered providers list.
        /// </summary>
        private const int AUTO_DISCOVER_ORDER = 1;

        /// <summary>
        /// Lock for determining the last resort language.
        /// </summary>
        private static readonly object lockGetLastResortLanguageCodeFromOperatingSystem = new object();

        /// <summary>
        /// Last resort language as determined from the OS.
        /// </summary>
        private static string lastResortLanguageCode = null;

        #endregion Constants

        /// <summary>
        /// Filename of translation files, auto detected when empty.
        /// </summary>
        private string translationFilenameParameter;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sqlExecutionStep">Step during SQL execution.</param>
        public LastResortProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
            // The database version reported by this provider is the operating system version, as
            // there is no real database behind it.
            SetDatabaseVersion(owner, executionOptions, BaseSystemHelper.GetOSVersion(owner, executionOptions).ToString());
        }

        /// <summary>
        /// Returns the system catalog of the provider, to be prepended to fetchTable names in the underlying system.
        /// Returns null when not deterministic.
        /// </summary>
        protected override string MainCatalog => CODE_LASTRESORT;

        /// <summary>
        /// Returns the main category for this data provider.
        /// </summary>
        /// <value>
        ///   <c>Internal</c> when an internal component, such as 'last resort'.
        ///   <c>Local</c> when the component runs locally, such as a *.csv* file system interface.
        ///   <c>Remote</c> when the component talks to a server, such as a *Dynamics 365* endpoint.
        /// </value>
        public override string MainCategory
        {
            get { return "Internal"; }
        }

        /// <summary>
        /// Returns the internal name of the data provider.
        /// </summary>
        public override string Name => CODE_LASTRESORT;

        /// <summary>
        /// Returns the display name.
        /// except that possible special characters are removed.
        /// </summary>
        public override string DisplayName => "Last Resort";

        /// <summary>
        /// Returns the name of the database type.
        /// </summary>
        public override string ShortName => "last";

        /// <summary>
        ///   Abbreviation.
        /// </summary>
        public override string Abbreviation => "lrt";

        /// <summary>
        ///   Description of this adapter.
        /// </summary>
        public override string Description => "{res:fenladex_lrw_provider_description}";

        /// <summary>
        ///   Documentation for this adapter.
        /// </summary>
        public override string Documentation => null;

        /// <summary>
        ///   The default user log on code.
        /// </summary>
        public override string DefaultUserLogonCode => null;

        /// <summary>
        ///   The default password.
        /// </summary>
        public override string DefaultPassword => null;

        /// <summary>
        ///   Whether the user logon code is fixed or editable.
        /// </summary>
        public override Editability UserLogonCodeMode => Editability.ReadOnly;

        /// <summary>
        ///   Whether the password is fixed or editable.
        /// </summary>
        public override Editability PasswordMode => Editability.ReadOnly;

        /// <summary>
        ///   Default identifier of connection with all connection information.
        ///   Do not use in simulated databases to guarantee the uniqueness of the connection.
        /// </summary>
        /// <returns>
        ///   Globally Unique Identifier (GUID), which should never be changed between versions of the data provider.
        /// </returns>
        public override Guid DefaultConnectionId => new Guid("7F86DC94-6B1D-45D1-ACE3-85ECAE144322");

        /// <summary>
        ///   Returns a label for the user logon code to be shown in dialog boxes.
        /// </summary>
        public override string UserLogOnCodeLabel => null;

        /// <summary>
        ///   Returns a label for the password to be shown in dialog boxes.
        /// </summary>
        public override string PasswordLabel => null;

        /// <summary>
        ///   Returns a hint for the password to be shown in dialog boxes.
        /// </summary>
        public override string PasswordHint =>  null;

        /// <summary>
        ///   Resource name of 16x16 PNG icon of this adapter.
        /// </summary>
        public override string IconResourceName16 => null;

        /// <summary>
        ///   Resource name of 32x32 PNG icon of this adapter.
        /// </summary>
        public override string IconResourceName32 => null;

        /// <summary>
        ///   Returns a hint to the user for the user logon code in dialog boxes.
        /// </summary>
        public override string UserLogonCodeHint => null;

        /// <summary>
        ///   The URL for specific adapter documentation.
        /// </summary>
        public override string DocumentationURL => null;

        /// <summary>
        ///   The URL to download latest driver version, contrary to limited update in Designer Update Center.
        /// </summary>
        public override string DownloadImplementationURL => null;

        /// <summary>
        ///   Whether use in production is allowed.
        /// </summary>
        public override bool IsProductionUseAllowed => true;

        /// <summary>
        /// Is this a public data source, such as a creditors register?
        /// Used to bypass lookup tables for faster processing in case of bulk queries.
        /// </summary>
        public override bool IsPublicDataSource => false;

        /// <summary>
        /// Is this a community edition which should be used only when ordered through the Draritix designer?
        /// </summary>
        public override bool IsCommunityEdition => false;

        /// <summary>
        /// Specifies the default setting of the influencer *MaximumNumberOfJoins*.
        /// </summary>
        public override bool IsInfluencerMaximumNumberOfJoins => false;

        /// <summary>
        /// Action after the connection is opened.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sqlExecutionStep">Step during SQL execution.</param>
        /// <param name="context">Context of call (used to distinguish expectations).</param>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            SetDataContainerId(owner, executionOptions, () => CODE_LASTRESORT);
        }

        /// <summary>
        /// Execute any contained action, such as login.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sqlExecutionStep">Step during SQL execution.</param>
        /// <param name="action">Action to call.</param>
        /// <param name="parameters">Parameters from either @> or <@.</param>
        /// <param name="callSafeNameOverrule">When not null, the name for the call interceptors.</param>
        public override (ActionResultStatus, long) ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
        {
            try
            {
                switch (action)
                {
                    case "LogAudit":
                    case "LogDebug":
                    case "LogError":
                    case "LogSecurity":
                    case "LogFailure":
                    case "LogUnknown":
                    case "LogWarning":
                    case "LogLicense":
                    case "LogInformation":
                        var countAndStatus = DoLoggingToConsole(owner, executionOptions, action, parameters);
                        return (countAndStatus.Item1, countAndStatus.Item2);
                    case "RegisterInteraction":
                        return (ActionResultStatus.Successful, -1);
                    default:
                        return (ActionResultStatus.Incapable, -1);
                }
            }
            catch (Exception ex)
            {
                // Action and parameters are attached to the exception before it is rethrown with
                // its stack trace intact.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-lastresort-provider-exec-action-action", action, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-lastresort-provider-exec-action-parameters", parameters?.ToString(), false);

                throw;
            }
        }

        /// <summary>
        /// Sends a logging message to customer service.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="action">Action to call.</param>
        /// <param name="parameters">Parameters from either @> or <@.</param>
        private Tuple<ActionResultStatus, int> DoLoggingToConsole(GlobalState owner, ExecutionOptions executionOptions, string action, ParameterList parameters)
        {
            LoggingLevel loggingLevel;

            switch (action)
            {
                case "LogAudit":
                    loggingLevel = LoggingLevel.Audit;
                    break;
                case "LogDebug":
                    loggingLevel = LoggingLevel.Debug;
                    break;
                case "LogLicense":
                    loggingLevel = LoggingLevel.License;
                    break;
                case "LogSecurity":
                    loggingLevel = LoggingLevel.Security;
                    break;
                case "LogError":
                    loggingLevel = LoggingLevel.Error;
                    break;
                case "LogFailure":
                    loggingLevel = LoggingLevel.Failure;
                    break;
                case "LogUnknown":
                    loggingLevel = LoggingLevel.Unknown;
                    break;
                case "LogInformation":
                    loggingLevel = LoggingLevel.Info;
                    break;
                case "LogWarning":
                    loggingLevel = LoggingLevel.Warning;
                    break;
                default:
                    // Unreachable for calls from ExecuteAction, which only forwards the listed
                    // names; any other name would be logged as an error.
                    loggingLevel = LoggingLevel.Error;
                    break;
            }

            bool success;

            // Debug and Information are not sent; they still report success so callers see one row
            // handled.
            if (loggingLevel == LoggingLevel.Unknown
                || loggingLevel == LoggingLevel.Failure
                || loggingLevel == LoggingLevel.Error
                || loggingLevel == LoggingLevel.Warning
                || loggingLevel == LoggingLevel.Audit
                || loggingLevel == LoggingLevel.Security
                || loggingLevel == LoggingLevel.License
               )
            {
                var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                var dataContainerId = ConvertToString(owner, executionOptions, parameters?["2"]?.Value);
                var user = ConvertToString(owner, executionOptions, parameters?["3"]?.Value);
                var messageCode = ConvertToString(owner, executionOptions, parameters?["4"]?.Value);
                var data = ConvertToString(owner, executionOptions, parameters?["5"]?.Value);
                var osUser = ConvertToString(owner, executionOptions, parameters?["6"]?.Value);
                var guiMachine = ConvertToString(owner, executionOptions, parameters?["7"]?.Value);
                var guiModule = ConvertToString(owner, executionOptions, parameters?["8"]?.Value);
                var guiAction = ConvertToString(owner, executionOptions, parameters?["9"]?.Value);
                var sqlStatement = ConvertToString(owner, executionOptions, parameters?["10"]?.Value);
                var lastNk = ConvertToString(owner, executionOptions, parameters?["11"]?.Value);
                var refTableCode = ConvertToString(owner, executionOptions, parameters?["12"]?.Value);
                var refKey = ConvertToString(owner, executionOptions, parameters?["13"]?.Value);

                // A missing or unparsable timestamp falls back to the current UTC time.
                var dateLoggedUtc = DataUtility.ConvertToDateTime(owner, executionOptions, parameters?["14"]?.Value) ?? DateTime.UtcNow;

                var exceptionStackTrace = ConvertToString(owner, executionOptions, parameters?["15"]?.Value);
                var parameterss = ConvertToString(owner, executionOptions, parameters?["16"]?.Value);
                // A failed parse leaves the address null; the later MapToIPv6 calls skip nulls
                // through the null-conditional operator.
                IPAddress.TryParse(ConvertToString(owner, executionOptions, parameters?["17"]?.Value), out var guiIpV6AddressInternal);
                IPAddress.TryParse(ConvertToString(owner, executionOptions, parameters?["18"]?.Value), out var guiIpV6AddressExternal);
                var guiWindowTitle = ConvertToString(owner, executionOptions, parameters?["19"]?.Value);
                var partition = ConvertToString(owner, executionOptions, parameters?["20"]?.Value);
                var shownToUserFlag = DataUtility.ConvertToBoolean(owner, executionOptions, parameters?["21"]?.Value);
                var applicationManagedFlag = DataUtility.ConvertToBoolean(owner, executionOptions, parameters?["22"]?.Value);

                var userMessageWithoutCode = ConvertToString(owner, executionOptions, parameters?["23"]?.Value);
                var adapterName = ConvertToString(owner, executionOptions, parameters?["24"]?.Value);
                // When no identifier is passed, the local one is used; it is also passed into the
                // IUID lookup below, so it must be resolved first.
                var draretro = ConvertToString(owner, executionOptions, parameters?["25"]?.Value) ?? DraretroUtility.GetDraretro(owner, executionOptions);
                IPAddress.TryParse(ConvertToString(owner, executionOptions, parameters?["28"]?.Value), out var ipV6AddressExternalSender);

                guiIpV6AddressInternal = guiIpV6AddressInternal?.MapToIPv6();
                guiIpV6AddressExternal = guiIpV6AddressExternal?.MapToIPv6();
                ipV6AddressExternalSender = ipV6AddressExternalSender?.MapToIPv6();

                var sessionId = ConvertToString(owner, executionOptions, parameters?["29"]?.Value);

                var iuid = ConvertToString(owner, executionOptions, parameters?["30"]?.Value) ?? IuidUtility.GetIuid(owner, executionOptions, null, Manager, draretro);

                var billingId = ConvertToString(owner, executionOptions, parameters?["31"]?.Value);
                var billingReference = ConvertToString(owner, executionOptions, parameters?["32"]?.Value);
                var poolIdentity = ConvertToString(owner, executionOptions, parameters?["33"]?.Value);

                var messageUid = DataUtility.ConvertToGuid(owner, executionOptions, parameters?["34"]?.Value) ?? Guid.Empty;
                var guiModuleName = ConvertToString(owner, executionOptions, parameters?["35"]?.Value);
                var guiModuleVersion = ConvertToString(owner, executionOptions, parameters?["36"]?.Value);

                var clientId = ConvertToString(owner, executionOptions, parameters?["37"]?.Value);

                var partyUid = DataUtility.ConvertToGuid(owner, executionOptions, parameters?["38"]?.Value);

                var requestId = ConvertToString(owner, executionOptions, parameters?["39"]?.Value);

                var customerServiceLoggingMessage = new CustomerServiceLoggingMessage
                {
                    ApplicationNameVersion = null,
                    ApplicationUser = user,
                    Data = HttpHelper.DataAsUrlQueryStringToDictionary(owner, executionOptions, data),
                    ExceptionRaised = null,
                    GuiAction = guiAction,
                    GuiIpV6AddressExternal = guiIpV6AddressExternal,
                    GuiIpV6AddressInternal = guiIpV6AddressInternal,
                    GuiMachine = guiMachine,
                    GuiModule = guiModule,
                    GuiModuleName = guiModuleName,
                    GuiModuleVersion = guiModuleVersion,
                    GuiOsUser = osUser,
                    Draretro = draretro,
                    Iuid = iuid,
                    IsApplicationManaged = applicationManagedFlag,
                    LastNK = lastNk,
                    Level = loggingLevel,
                    MessageCode = messageCode,
                    Parameters = parameterss,
                    Partition = partition,
                    ProviderName = adapterName,
                    RefKey = refKey,
                    RefTableCode = refTableCode,
                    ShownToUser = shownToUserFlag,
                    DataContainerId = dataContainerId,
                    BillingId = billingId,
                    BillingReference = billingReference,
                    PoolIdentity = poolIdentity,
                    PartyUid = partyUid,
                    SqlStatement = sqlStatement,
                    StackTrace = exceptionStackTrace,
                    TimeOccurredUtc = dateLoggedUtc,
                    UserMessageWithoutCode = userMessageWithoutCode,
                    WindowTitle = guiWindowTitle,
                    IpV6AddressExternalSender = ipV6AddressExternalSender,
                    IpV6PortExternalSender = null,
                    MessageUid = messageUid,
                    SessionId = sessionId,
                    ManagedThreadId = Environment.CurrentManagedThreadId,
                    TaskId = Task.CurrentId,
                    LogonTimeUtc = Manager.LastAuthenticatedTimeUtc,
                    LicenseCode = licenseInfo?.LicenseContractCode,
                    LicenseKeyIdentifier = licenseInfo?.Id,
                    ProviderObjectId = ObjectId,
                    ClientId = clientId,
                    RequestId = requestId,
                };

                success = CustomerServiceClientUtility.SendEventLoggingMessageToCustomerService(owner, executionOptions, Manager, customerServiceLoggingMessage, null);
            }
            else
            {
                success = true;
            }

            // The count is 1 when the message was sent or skipped, and 0 only when sending failed.
            return Tuple.Create(ActionResultStatus.Successful, success ? 1 : 0);
        }

        /// <summary>
        /// Execute any contained action as scalar, such as login.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sqlExecutionStep">Step during SQL execution.</param>
        /// <param name="action">Action to call.</param>
        /// <param name="parameters">Parameters from either @> or <@.</param>
        /// <param name="callSafeNameOverrule">When not null, the name for the call interceptors.</param>
        public override (ActionResultStatus, object) ExecuteScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
        {
            ActionResultStatus status;
            object tableOut;

            var userInformation = GetUserInformation(owner, executionOptions);

            switch (action)
            {
                case "GetCurrentUserFullName":
                    // Name, e-mail and logon code are only given when the active connection is
                    // local; for a remote or missing connection the action reports NotFound so
                    // another provider can answer.
                    if (Manager.ActiveConnectionProvider != null && !Manager.ActiveConnectionProvider.IsRemote)
                    {
                        tableOut = userInformation?.FullName;
                        status = ActionResultStatus.Successful;
                    }
                    else
                    {
                        tableOut = null;
                        status = ActionResultStatus.Incapable;
                    }
                    break;
                case "GetCurrentUserEmailAddress":
                    if (Manager.ActiveConnectionProvider != null && !Manager.ActiveConnectionProvider.IsRemote)
                    {
                        tableOut = userInformation?.EmailAddress;
                        status = ActionResultStatus.Successful;
                    }
                    else
                    {
                        tableOut = null;
                        status = ActionResultStatus.Incapable;
                    }
                    break;
                case "GetCurrentUserLogonCode":
                    if (Manager.ActiveConnectionProvider != null && !Manager.ActiveConnectionProvider.IsRemote)
                    {
                        tableOut = userInformation?.LogOnCode;
                        status = ActionResultStatus.Successful;
                    }
                    else
                    {
                        tableOut = null;
                        status = ActionResultStatus.Incapable;
                    }
                    break;
                case "GetCurrentUserLanguage":
                    // Language codes are returned in lower case, whatever case is stored.
                    tableOut = userInformation?.Language?.ToLower();
                    status = ActionResultStatus.Successful;
                    break;
                case "GetCurrentUserPhoneNumber":
                    tableOut = userInformation?.PhoneNumber;
                    status = ActionResultStatus.Successful;
                    break;
                case "GetCurrentUserMobileNumber":
                    tableOut = userInformation?.MobileNumber;
                    status = ActionResultStatus.Successful;
                    break;
                case "GetCurrentUserTwitter":
                    tableOut = userInformation?.Twitter;
                    status = ActionResultStatus.Successful;
                    break;
                case "GetCurrentUserLinkedIn":
                    tableOut = userInformation?.LinkedIn;
                    status = ActionResultStatus.Successful;
                    break;
                case "GetCurrentUserWebSite":
                    tableOut = userInformation?.WebSite;
                    status = ActionResultStatus.Successful;
                    break;
                case "GetCurrentUserSkype":
                    tableOut = userInformation?.Skype;
                    status = ActionResultStatus.Successful;
                    break;
                case "GetCurrentCompanyId":
                    tableOut = userInformation?.CompanyId;
                    status = ActionResultStatus.Successful;
                    break;
                case "GetCurrentCompanyName":
                    tableOut = userInformation?.CompanyName;
                    status = ActionResultStatus.Successful;
                    break;
                case "GetDatabaseVersion":
                    tableOut = GetDatabaseVersion(owner, executionOptions);
                    status = ActionResultStatus.Successful;
                    break;
                case "GetDatabaseVersionNumber":
                    tableOut = GetDatabaseVersionNumber(owner, executionOptions);
                    status = ActionResultStatus.Successful;
                    break;
                case "GetDataContainerId":
                    tableOut = DataContainerId;
                    status = ActionResultStatus.Successful;
                    break;
                case "TranslateKeys":
                    // The resource code is returned as given, so each key is its own translation
                    // here.
                    tableOut = ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "RESOURCE_CODE"));
                    var languageCode = ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "LANGUAGE_CODE"));
                    status = ActionResultStatus.Successful;
                    break;
                case "GetLastError":
                    tableOut = null;
                    status = ActionResultStatus.Successful;
                    break;
                default:
                    tableOut = null;
                    status = ActionResultStatus.Incapable;
                    break;
            }

            return (status, tableOut);
        }

        /// <summary>
        /// Execute any contained action as table, such as for multiple return records.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sqlExecutionStep">Step during SQL execution.</param>
        /// <param name="action">Action to call.</param>
        /// <param name="parameters">Parameters from either @> or <@.</param>
        /// <param name="callSafeNameOverrule">When not null, the name for the call interceptors.</param>
        public override (ActionResultStatus, ResultSet) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
        {
            try
            {
                var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

                switch (action)
                {
                    case "GetCurrentUserThumbnail":
                        var columnDefinitionCollection = new DatabaseColumnDefinitionCollection(3);
                        var columnNr = 0;
                        columnDefinitionCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnNr++, "mimeType", "string", "varchar2"));
                        columnDefinitionCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnNr++, "bytes", "byte[]", "blob"));
                        columnDefinitionCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnNr++, "pictureUrl", "string", "varchar2"));

                        var sparseArrays = new List<ISparseArray>(1);

                        sparseArrays.Add(SparseArray.CreateWithPooling(
                            owner,
                            executionOptions,
                            2,
                            sparseArrayPool,
                            "image/png",
                            Properties.Resources.default_user_thumbnail_64x64,
                            null
                        ));

                        var resultSetInformationSchema = new ResultSet(
                                owner,
                                executionOptions,
                                Manager,
                                "itgenlrp031",
                                QueryTreeType.SystemFetchRecords,
                                columnDefinitionCollection,
                                sparseArrays
                            );

                        return (ActionResultStatus.Successful, resultSetInformationSchema);
                    case "GetAllTranslations":
                        string currentUserHash;
                        string userLanguageCode;

                        // Without parameters the language falls back to the user's setting; with
                        // parameters a language code is required and its absence is an error
                        // rather than a fallback.
                        if (parameters == null || parameters.Count == 0)
                        {
                            currentUserHash = null;
                            userLanguageCode = null;
                        }
                        else
                        {
                            currentUserHash = ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, "CURRENT_CLIENT_HASH"));
                            userLanguageCode = ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, "REQUESTED_LANGUAGE_CODE"));

                            if (string.IsNullOrEmpty(userLanguageCode))
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenlrp004", "No language code provided. Parameters: " + parameters);
                            }
                        }

                        // Fallback order: requested code, then the application user's language,
                        // then the default language code.
                        if (string.IsNullOrEmpty(userLanguageCode))
                        {
                            userLanguageCode = Manager.GetApplicationUserInfo(owner, executionOptions)?.Language;

                            if (string.IsNullOrEmpty(userLanguageCode))
                            {
                                userLanguageCode = KnownLanguages.DefaultLanguageCode;
                            }
                        }

                        // The chosen language is stored before the file is loaded, so it stays set
                        // even when loading then throws.
                        SetUserLanguageCode(owner, executionOptions, userLanguageCode);

                        var (translationFilename, resourceFile) =
                            DefaultTranslationFiles.GetDefaultTranslationsFile(owner, executionOptions, userLanguageCode, translationFilenameParameter);

                        if (string.IsNullOrEmpty(translationFilename))
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenlrp023", "Translations missing for '" + userLanguageCode + "'.");
                        }

                        DraritixTrace.WriteLine(owner, executionOptions, $"Loaded translations from resource {resourceFile}, {translationFilename.Length:N0} characters.", "itgenlrp013", LoggingLevel.Debug, length: translationFilename.Length);

                        var languageTranslations = TranslationsUtility.GetLanguageTranslations(owner, executionOptions, translationFilename, @"lastresort");

                        // A translation file whose declared language differs from the requested
                        // one is rejected, so a fallback file for another language is never served
                        // silently under the wrong code.
                        if (languageTranslations.LanguageCode != userLanguageCode)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenlrp002", $"The language '{userLanguageCode}' in the resources cache at {resourceFile} is different from the requested language '{languageTranslations.LanguageCode}'.");
                        }
                        
                        var textOut = languageTranslations.TranslationsText;

                        // Support for consumer-side caching.
                        var isCachedValid = !string.IsNullOrEmpty(languageTranslations?.HashLine) && string.Equals(currentUserHash, languageTranslations?.HashLine);

                        var resultSetInformationSchema2 = new ResultSet(owner, executionOptions, Manager, "itgenlrp025", QueryTreeType.SystemFetchRecords, 3, 1);

                        resultSetInformationSchema2.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "hash", "string", "varchar2"));
                        resultSetInformationSchema2.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "status", "string", "varchar2"));
                        resultSetInformationSchema2.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "translations", "string", "clob"));

                        // When the caller's hash matches, the translations column is null and
                        // status is "valid", telling the caller to keep its own copy; the hash is
                        // always returned so it can be stored for the next call.
                        resultSetInformationSchema2.Data.Add(SparseArray.CreateWithPooling(
                                owner,
                                executionOptions,
                                3,
                                sparseArrayPool,
                                languageTranslations?.HashLine,
                                isCachedValid ? "valid" : "invalid",
                                isCachedValid ? null : textOut
                            )
                        );

                        return (ActionResultStatus.Successful, resultSetInformationSchema2);
                    default:
                        return (ActionResultStatus.Incapable, null);
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-lastresort-execute-table-action", action, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-lastresort-execute-table-parameters", parameters != null ? parameters.ToString() : null, false);

                throw;
            }
        }

        /// <summary>
        /// Updates the data.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sqlExecutionStep">Step during SQL execution.</param>
        /// <param name="entityFields">Fields to be updated.</param>
        /// <param name="queryObject">Debug information for user message or logging.</param>
        /// <param name="values">Values to retrieve.</param>
        /// <param name="sourceContext">SQL result with the values.</param>
        public override (ActionResultStatus, long) Update(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList values, ResultSet sourceContext)
        {
            if (entityFields != null && !string.IsNullOrEmpty(entityFields.TableShortKey))
            {
                // Only the "csg" table accepts updates; it reports one row updated even when no
                // language was given or no user information exists.
                if (entityFields.TableShortKey == "csg")
                {
                    var language = values.GetParameterOrDefault(owner, executionOptions, "lge_code");

                    if (language != null)
                    {
                        var languageCode = ConvertToString(owner, executionOptions, language.Value);
                        if (!string.IsNullOrEmpty(languageCode))
                        {
                            var userInformation = GetUserInformation(owner, executionOptions);

                            if (userInformation != null)
                            {
                                // This changes the session-cached user object in place; nothing is
                                // written elsewhere, so the change ends with the session.
                                userInformation.Language = languageCode;

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    StringifyFormat.FormatSafe("Changed client-side user language to '{0}'.", languageCode),
                                    "itgenlrp007",
                                    LoggingLevel.Debug
                                    );
                            }
                        }
                    }

                    return (ActionResultStatus.Successful, 1);
                }

                return (ActionResultStatus.Incapable, -1);
            }

            return (ActionResultStatus.Incapable, -1);
        }

        /// <summary>
        /// Retrieves a result set with all available languages.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sparseArrayPool">SparseArray objects to limit memory pool allocations.</param>
        /// <param name="entityFields">Fields to be returned.</param>
        /// <param name="queryObject">Debug information for user message or logging.</param>
        /// <param name="fetchSingle">For next time.</param>
        /// <param name="fetchCountFirst">For next time.</param>
        /// <param name="pagingSteps">For next time.</param>
        /// <param name="fetchCount">For next time.</param>
        /// <param name="resultSet">Records to be retrieved.</param>
        /// <param name="recordsRead">Records returned.</param>
        private ActionResultStatus FetchLanguages(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, EntityFieldCollection entityFields, QueryObject queryObject, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount, out ResultSet resultSet, out long recordsRead)
        {
            resultSet = new ResultSet(
                owner,
                executionOptions,
                Manager,
                "itgenlrp026",
                QueryTreeType.SystemFetchRecords,
                entityFields.Count,
                KnownLanguages.DisplayLanguages.Count
            );

            foreach (var field in entityFields.Values)
            {
                resultSet.Fields.Add(field);
            }

            var languageNr = 0;

            foreach (var knownLanguage in KnownLanguages.DisplayLanguages.Values)
            {
                var languageCode = knownLanguage.Code;
                var languageDescription = knownLanguage.ResourceCode;

                if (string.IsNullOrEmpty(languageDescription))
                {
                    languageDescription = "(No description)";
                }

                var sparseArray = SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    entityFields.Count,
                    sparseArrayPool
                );

                var fieldNr = 0;

                foreach (var fields in entityFields.Values)
                {
                    object outObject;

                    switch (fields.Name)
                    {
                        case "ID":
                        case "LGE_ID":
                            // The row number serves as the language identifier, so it follows the
                            // enumeration order of the display languages.
                            outObject = (decimal)languageNr;
                            break;
                        case "LGE_CODE":
                            outObject = languageCode;
                            break;
                        case "LGE_DESCRIPTION":
                        case "LGE_OMSCHRIJVING":
                            outObject = languageDescription;
                            break;
                        case "LGE_LABEL":
                            outObject = languageCode + " - " + languageDescription;
                            break;
                        default:
                            outObject = null;
                            break;
                    }

                    sparseArray[fieldNr++] = outObject;
                }

                resultSet.Data.Add(sparseArray);

                languageNr++;
            }

            recordsRead = resultSet.Data.Count;

            return ActionResultStatus.Successful;
        }

        /// <summary>
        /// Action when table or view has to be fetched from the underlying source.
        /// Typically uses a REST API.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sqlExecutionStep">Step during SQL execution.</param>
        /// <param name="entityFields">Fields to be retrieved.</param>
        /// <param name="queryObject">Debug information for user message or logging.</param>
        /// <param name="parameters">Values to retrieve.</param>
        /// <param name="fetchSingle">For next time.</param>
        /// <param name="fetchCountFirst">For next time.</param>
        /// <param name="pagingSteps">For next time.</param>
        /// <param name="fetchCount">For next time.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Part of method signature.")]
        protected override (ActionResultStatus, ResultSet, long) FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            if (entityFields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenlrp003", "The list of fields to retrieve is missing.");
            }

            var selectFullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

            // Selecting from a table that needs a licence is refused unless the select module is
            // licensed.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect")
                && LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, selectFullQualifiedName))
            {
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlid008",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic305_user_message"),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic305_hint"),
                    null,
                    null,
                    selectFullQualifiedName
                );
            }


            ActionResultStatus status;
            ResultSet resultSet;
            long recordsRead;

            var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

            if (entityFields.TableShortKey == "usr")
            {
                // The user table always has exactly one row for the local user, with a fixed
                // identifier of 1.
                recordsRead = 1;
                resultSet = new ResultSet(owner, executionOptions, Manager, "itgenlrp027", QueryTreeType.SystemFetchRecords, 3, recordsRead);

                var fieldNr = 0;

                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fieldNr++, "USR_CODE", "string", "varchar2"));
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fieldNr++, "USR_NAME", "string", "varchar2"));
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fieldNr++, "USR_ID", "int32", "number"));

                var userInformation = GetUserInformation(owner, executionOptions);

                resultSet.Data.Add(SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    3,
                    sparseArrayPool,
                    userInformation?.LogOnCode,
                    userInformation?.FullName,
                    1M
                ));

                status = ActionResultStatus.Successful;
            }
            else if (entityFields.TableShortKey == "mlg_r")
            {
                status = FetchLanguages(owner, executionOptions, sparseArrayPool, entityFields, queryObject, fetchSingle, fetchCountFirst, pagingSteps, fetchCount, out resultSet, out recordsRead);
            }
            else if (entityFields.TableShortKey == "csg")
            {
                resultSet = new ResultSet(
                    owner,
                    executionOptions,
                    Manager,
                    "itgenlrp028",
                    QueryTreeType.SystemFetchRecords,
                    entityFields.Count,
                    1
                );

                var sparseArray = SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        entityFields.Count,
                        sparseArrayPool
                    );

                var userInformation = GetUserInformation(owner, executionOptions);

                foreach (var field in entityFields.Values)
                {
                    resultSet.Fields.Add(owner, executionOptions, field);

                    object outObject;

                    switch (field.Name)
                    {
                        case "ALE_USABLE_IN_UI_FLAG":
                            outObject = "Y";
                            break;
                        case "CSG_ID":
                            outObject = 1M;
                            break;
                        case "CSG_DATE_LAST_LOGON":
                            outObject = GetLastLogon(owner, executionOptions);
                            break;
                        case "CSG_NK":
                        case "USR_CODE":
                        case "USR_LOGON_CODE":
                        case "CSG_LABEL":
                            outObject = userInformation?.LogOnCode;
                            break;
                        case "USR_EMAIL_ADDRESS":
                            outObject = userInformation?.EmailAddress;
                            break;
                        case "USR_NAME":
                            outObject = userInformation?.FullName;
                            break;
                        case "LGE_CODE":
                        case "LGE_DESCRIPTION":
                            outObject = userInformation?.Language ?? KnownLanguages.DefaultLanguageCode;
                            break;
                        case "APN_DEPLOYED_FLAG":
                            outObject = "Y";
                            break;
                        case "APN_PREFIX":
                            outObject = @"fenladex";
                            break;
                        case "APN_CODE":
                        case "APN_NAME":
                            outObject = "running/" + @"fenladex";
                            break;
                        case "USR_ID":
                        case "APN_ID":
                        case "LGE_ID":
                        case "ALE_ID":
                            outObject = 1M;
                            break;
                        case "CSG_CONSECUTIVE_FAILED_LOGONS":
                            outObject = 0M;
                            break;
                        case "CSG_CREATED_BY":
                        case "CSG_UPDATED_BY":
                            outObject = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
                            break;
                        case "CSG_CREATED_IN":
                        case "CSG_UPDATED_IN":
                            outObject = Application.GetApplicationName(owner, executionOptions, false);
                            break;
                        case "CSG_DATE_LAST_UPDATED":
                        case "CSG_DATE_CREATED":
                            outObject = DateTime.Now;
                            break;
                        case "CSG_TRANSACTION_CREATED":
                        case "CSG_TRANSACTION_UPDATED":
                            outObject = 1M;
                            break;
                        case "LGE_ORACLE_NLS_LANGUAGE":
                        case "LGE_ORACLE_NLS_DATE_FORMAT":
                        case "LGE_ORACLE_NLS_NUMERIC_CHARS":
                        case "LGE_ORACLE_NLS_TERRITORY":
                            outObject = "UNK";
                            break;
                        default:
                            outObject = null;
                            break;
                    }

                    // Fields are appended one per loop pass, so Count - 1 is the index of the
                    // field just added; the value lands in the matching column even when the
                    // caller's field order differs from the switch order.
                    sparseArray[resultSet.Fields.Count - 1] = outObject;
                }

                resultSet.Data.Add(sparseArray);

                recordsRead = resultSet.Data.Count;

                status = ActionResultStatus.Successful;
            }
            else if (entityFields.TableShortKey == "lce")
            {
                resultSet = new ResultSet(
                    owner,
                    executionOptions,
                    Manager,
                    "itgenlrp029",
                    QueryTreeType.SystemFetchRecords,
                    entityFields.Count,
                    1
                );

                var sparseArray = SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        entityFields.Count,
                        sparseArrayPool
                    );

                var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                foreach (var field in entityFields.Values)
                {
                    resultSet.Fields.Add(field);

                    object outObject;

                    switch (field.Name)
                    {
                        case "LCE_ID":
                        case "LCE_SEQ":
                        case "LCE_TRANSACTION_CREATED":
                        case "LCE_TRANSACTION_UPDATED":
                            outObject = 1M;
                            break;
                        case "LCE_NK":
                            outObject = GetUserLogOnCode(owner, executionOptions);
                            break;
                        case "LCE_CODE_HELPDESK":
                        case "LCE_CODE_LICENSE":
                        case "LCE_DB_HELPDESK_NUMBER":
                            outObject = licenseInfo?.LicenseContractCode;
                            break;
                        case "LCE_DB_LICENSE_DESCRIPTION":
                            outObject = licenseInfo?.OneLineDescription;
                            break;
                        case "LCE_NAME_DATABASE":
                        case "LCE_DB_PURCHASE_ORDER":
                        case "LCE_LOCATION":
                        case "LCE_NAME_SCHEMA":
                        case "LCE_NAME_SYSTEM":
                            outObject = null;
                            break;
                        case "LCE_NAME_LICENSEE":
                            outObject = licenseInfo?.Licensee.Name;
                            break;
                        case "LCE_NAME_PRODUCT":
                            outObject = licenseInfo?.ProductCode;
                            break;
                        case "LCE_KEY":
                            outObject = licenseInfo?.Id;
                            break;
                        case "LCE_DATE_VALID_FROM":
                            outObject = licenseInfo?.StartDateUtc;
                            break;
                        case "LCE_DATE_VALID_TILL":
                            outObject = licenseInfo?.ExpirationDateUtc;
                            break;
                        case "LCE_CREATED_BY":
                        case "LCE_UPDATED_BY":
                            outObject = "Producer";
                            break;
                        case "LCE_DATE_CREATED":
                        case "LCE_DATE_LAST_UPDATED":
                            outObject = DateTime.Today;
                            break;
                        case "LCE_CREATED_IN":
                        case "LCE_UPDATED_IN":
                            outObject = "LastResortProvider";
                            break;
                        case "LCE_USERS_QT_MAX_NUMBER":
                        case "LCE_OWN_TCN_MAX_NUMBER":
                        case "LCE_OWN_TBE_MAX_NUMBER":
                        case "LCE_OWN_VIW_MAX_NUMBER":
                        case "LCE_OWN_ARE_MAX_NUMBER":
                        case "LCE_OWN_MDE_MAX_NUMBER":
                        case "LCE_DB_CPU_MAX_NUMBER":
                        case "LCE_DB_USERS_CONC_MAX_NUMBER":
                        case "LCE_DB_USERS_NAMED_MAX_NUMBER":
                        case "LCE_USERS_STUDIO_MAX_NUMBER":
                        case "LCE_USERS_MAX_NUMBER":
                        case "LCE_USERS_ECA_MAX_NUMBER":
                        case "LCE_USERS_COMP_MAX_NUMBER":
                            outObject = 1;
                            break;
                        case "LCE_DOCUMENTATION":
                        case "LCE_DATE_INTRF_CREATED":
                        case "LCE_ORIG_SYSTEM_GROUP":
                        case "LCE_COLUMN10":
                        case "LCE_COLUMN_TYPE":
                        case "LCE_SESSION_CREATED":
                        case "LCE_SESSION_UPDATED":
                        case "LCE_DATE_INTRF_LAST_UPDATED":
                        case "LCE_ORIG_SYSTEM_REFERENCE":
                        case "LCE_COLUMN1":
                        case "LCE_COLUMN2":
                        case "LCE_COLUMN3":
                        case "LCE_COLUMN4":
                        case "LCE_COLUMN5":
                        case "LCE_COLUMN6":
                        case "LCE_COLUMN7":
                        case "LCE_COLUMN8":
                        case "LCE_COLUMN9":
                            outObject = null;
                            break;
                        default:
                            outObject = null;
                            break;
                    }

                    // As above, Count - 1 ties each value to the field just added, keeping value
                    // and column positions aligned for any requested field order.
                    sparseArray[resultSet.Fields.Count - 1] = outObject;
                }

                resultSet.Data.Add(sparseArray);

                recordsRead = resultSet.Data.Count;

                status = ActionResultStatus.Successful;
            }
            else if (entityFields.TableShortKey == "mfn_r")
            {
                var functionCodes = FunctionLicenseRequirementsBase.GetAbsoluteMimumAuthorizations(owner, executionOptions);

                recordsRead = functionCodes.Count;
                resultSet = new ResultSet(
                    owner,
                    executionOptions,
                    Manager,
                    "itgenlrp030",
                    QueryTreeType.SystemFetchRecords,
                    6,
                    recordsRead
                );

                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 0, "ID", "decimal", "number"));
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 1, "FTN_CODE", "string", "varchar2"));
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 2, "RFN_CHANGES_ALLOWED_FLAG", "boolean", "varchar2"));
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 3, "FTN_ICON_URL", "string", "varchar2"));
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 4, "FTN_DESCRIPTION", "string", "varchar2"));
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 5, "FTN_DESCRIPTION_I18N", "string", "varchar2"));

                var atFunction = 0;

                // Sorting gives a stable order so the generated ID of each function code is the
                // same between calls.
                var functionCodesList = functionCodes.ToList();
                functionCodesList.Sort();

                foreach (var functionCode in functionCodesList)
                {
                    resultSet.Data.Add(SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        6,
                        sparseArrayPool,
                        (decimal)atFunction++,
                        functionCode,
                        "Y",
                        null,
                        null,
                        null
                    ));
                }

                status = ActionResultStatus.Successful;
            }
            else
            {
                // Unknown tables go to the base class and skip the audit below, which the base
                // call is left to handle.
                return base.FetchInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
            }

            // Every table answered here is audited under the fully qualified name checked against
            // the licence above.
            Manager.CompleteAudit(owner, executionOptions, resultSet, this, null, selectFullQualifiedName, "fetch");

            return (status, resultSet, recordsRead);
        }

        /// <summary>
        ///   Whether the data model is static.
        ///   Defaults to *false*.
        /// </summary>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Register details of this data container.
        /// </summary>
        /// <param name="owner">Owner of the total set of global variables.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sqlExecutionStep">Step during SQL execution to associate with the connection.</param>
        /// <param name="connection">Connection to retrieve metadata for.</param>
        /// <param name="dataContainerMetadata">Metadata already registered.</param>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            // The container is hidden so this internal source is not offered to users as a data
            // source.
            dataContainerMetadata.Visible = false;
        }

        /// <summary>
        ///   Returns the logon code of the user of the underlying source.
        /// </summary>
        /// <param name="owner">Owner of the total set of global variables.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        public override string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetDefaultUserLogOnCode(owner, executionOptions);
        }

        /// <summary>
        /// Session-level cached user information.
        /// </summary>
        /// <param name="owner">Owner of the total set of global variables.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        public override UserInformation GetUserInformation(GlobalState owner, ExecutionOptions executionOptions)
        {
            SqlExecutionStep sqlExecutionStep = null;

            if (Manager.SessionVariables == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenlrp006", "Missing session variables.");
            }

            // Cache at session manager-level.
            return 
                Manager.SessionVariables.GetOrSet(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "key",
                    null, null, null, null, null, null,
                    initializer: () => DetermineUserData(owner, executionOptions)
                );
        }

        /// <summary>
        /// Returns the date and time the user logged on.
        /// </summary>
        /// <param name="owner">Owner of the total set of global variables.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        public DateTime? GetLastLogon(GlobalState owner, ExecutionOptions executionOptions)
        {
            var info = GetUserInformation(owner, executionOptions);

            return info?.LastLogonUtc;
        }

        /// <summary>
        /// Returns the last resort language code.
        /// </summary>
        /// <param name="owner">Owner of the total set of global variables.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        public static string GetLastResortLanguage(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Double-checked locking: the first check avoids taking the lock on every call once
            // the value is known, and the second check inside the lock stops two threads both
            // querying the operating system.
            if (lastResortLanguageCode == null)
            {
                lock (lockGetLastResortLanguageCodeFromOperatingSystem)
                {
                    // Recheck, now in lock.
                    if (lastResortLanguageCode == null)
                    {
                        lastResortLanguageCode = BaseSystemHelper.GetOSUserPreferredLanguageCode(owner, executionOptions);
                    }
                }
            }

            return lastResortLanguageCode;
        }

        /// <summary>
        /// Sets the last resort language code.
        /// </summary>
        /// <param name="owner">Owner of the total set of global variables.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="value">Value to assign.</param>
        public static void SetLastResortLanguage(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            // Setting under the same lock keeps a concurrent first-time lookup from overwriting a
            // value assigned here.
            lock (lockGetLastResortLanguageCodeFromOperatingSystem)
            {
                lastResortLanguageCode = value;
            }
        }

        /// <summary>
        /// Determines the user information.
        /// </summary>
        /// <param name="owner">Owner of the total set of global variables.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        public static UserInformation DetermineUserData(GlobalState owner, ExecutionOptions executionOptions)
        {
            var languageCode = GetLastResortLanguage(owner, executionOptions);

            string computedLanguageCode;

            // A preferred operating system language that is not among the display languages is
            // replaced by the default, so the user record always carries a code the interface can
            // show.
            if (KnownLanguages.DisplayLanguages.ContainsKey(languageCode))
            {
                computedLanguageCode = languageCode;
            }
            else
            {
                computedLanguageCode = KnownLanguages.DefaultLanguageCode;
            }

            var defaultUserLogOnCode = GetDefaultUserLogOnCode(owner, executionOptions);

            var emailAddress = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
            string phoneNumber = null;
            DateTime? lastLogonDt = default;
            string mobileNumber = null;

            return new UserInformation(
                owner,
                executionOptions,
                emailAddress,
                defaultUserLogOnCode,
                computedLanguageCode
            )
            {
                EmailAddress = emailAddress,
                PhoneNumber = null,
                LastLogonUtc = lastLogonDt,
                MobileNumber = mobileNumber,
                PictureBlob = Properties.Resources.default_user_thumbnail_64x64,
            };
        }

        /// <summary>
        /// Returns the default user account name.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Options to query execution.</param>
        public static string GetDefaultUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
        }

        /// <summary>
        /// Returns the supported provider attributes in a 'setter and getter' oriented manner.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Options to query execution.</param>
        /// <param name="sqlExecutionStep">Step in SQL execution.</param>
        public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            var basicProviderAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            basicProviderAttributes.Add(owner, executionOptions,
                new ProviderAttribute<string>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(LastResortProvider),
                    "translations",
                    label: null,
                    description: "{res:fenladex_pae_translations_desc}",
                    explanation: null,
                    defaultValueGetter: (c, d, _sqlExecutionStep) => DefaultTranslationFiles.GetTranslationsFolderDefault(c, d),
                    getter: GetTranslationsFileName,
                    setter: SetTranslationsFileName
                )
            );

            return basicProviderAttributes;
        }

        /// <summary>
        /// Resets any cache, such as local caching of derivable information.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Options to query execution.</param>
        /// <param name="sqlExecutionStep">Step in SQL execution.</param>
        protected override void ResetCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            base.ResetCache(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Returns the configured translations folder.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Options to query execution.</param>
        private string GetTranslationsFileName(GlobalState owner, ExecutionOptions executionOptions)
        {
            return translationFilenameParameter;
        }

        /// <summary>
        /// Assigns the translations folder when it exists.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Options to query execution.</param>
        /// <param name="value">Value for the property.</param>
        private void SetTranslationsFileName(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            var filename = value;

            if (!string.IsNullOrEmpty(filename))
            {
                // Only an existing folder is accepted; otherwise the previous value is kept and a
                // warning is traced.
                if (Directory.Exists(filename))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Assigned translations folder: " + filename, "itgenlrp008", LoggingLevel.Debug);

                    translationFilenameParameter = filename;
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Ignored non-existing translations folder: " + filename, "itgenlrp009", LoggingLevel.Warning);
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Ignore unset folder name for translations.", "itgenlrp010", LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Getter of *translations* connectivity property for this data provider.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Options to query execution.</param>
        /// <param name="sqlExecutionStep">Step in SQL execution.</param>
        private string GetTranslationsFileName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return GetTranslationsFileName(owner, executionOptions);
        }

        /// <summary>
        /// Setter of *translations* connectivity property for this data provider.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Options to query execution.</param>
        /// <param name="sqlExecutionStep">Step in SQL execution.</param>
        /// <param name="value">Value for the property.</param>
        private void SetTranslationsFileName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
        {
            SetTranslationsFileName(owner, executionOptions, value);
        }

        /// <summary>
        /// Adds properties to an exception to make it more user-friendly.
        /// </summary>
        /// <param name="owner">Owner of the active session.</param>
        /// <param name="executionOptions">Configuration of query execution.</param>
        /// <param name="sqlExecutionStep">Step during SQL execution.</param>
        /// <param name="executionStatistics">Execution statistics to append.</param>
        /// <param name="ex">Exception to add the properties to.</param>
        protected override void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics executionStatistics, Exception ex)
        {
            base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

            // Failures while adding details are caught so the original exception is still raised
            // with whatever details were added.
            try
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-lastresort-version", BaseSystemHelper.GetOSVersion(owner, executionOptions), false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-producer-provider-translations-folder", GetTranslationsFileName(owner, executionOptions), false);
            }
            catch (Exception exyy)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {exyy}", "itgenlrp011", LoggingLevel.Warning);

                ex.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-lastresort-add-properties-error", exyy.ToString(), false);
            }
        }
    }
}
