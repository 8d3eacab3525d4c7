using Draritix.Basics;
using System;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Threading;
using Draritix.Data.Properties;

#nullable enable

namespace Draritix.Data.Windows
{
    /// <summary>
    /// Last Resort on Windows.
    /// </summary>
    public class LastResortOnWindowsProvider: GenericServiceDataProvider
    {

        /// <summary>
        /// Lower indicates better provider.
        /// </summary>
        public const int DEFAULT_ORDER_PROVIDER = 15;

        private const string CATALOG_NAME = "LastResortOnWindows";

        /// <summary>
        /// A data provider working Last Resort data container.
        /// </summary>
        public LastResortOnWindowsProvider(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
            SetDatabaseVersion(
                owner,
                executionOptions,
                BaseSystemHelper.GetOSVersion(owner, executionOptions)
                    .ToString());
        }

        /// <summary>
        /// Catalog for base metadata.
        /// May be null for not-applicable.
        /// </summary>
        protected override string? MainCatalog => CATALOG_NAME;

        /// <summary>
        /// The category of the provider.
        /// </summary>
        public override string MainCategory => "Internal";

        /// <summary>
        /// Name of the provider.
        /// </summary>
        public override string Name => CATALOG_NAME;

        /// <summary>
        /// Display name of the provider.
        /// </summary>
        public override string DisplayName => "{res:fenladex_lresort_win}";

        /// <summary>
        /// Short name for the provider.
        /// </summary>
        public override string ShortName => "lrw";

        /// <summary>
        /// Abbreviation to shorten naming overhead.
        /// </summary>
        public override string Abbreviation => "lrw";

        /// <summary>
        /// Description of the provider.
        /// </summary>
        public override string Description => "{res:fenladex_lrw_provider_description}";

        /// <summary>
        /// Documentation.
        /// </summary>
        public override string? Documentation => null;

        /// <summary>
        /// URL to Web-based technical data source documentation.
        ///
        /// Example: .Net documentation is available @ https://learn.microsoft.com/en-us/dotnet/api/?view=net-7.0.
        /// </summary> 
        public override string? PlatformTechnicalDocumentationURL => null;


        /// <summary>
        /// Default username.
        /// </summary>
        public override string? DefaultUserLogonCode => null;

        /// <summary>
        /// Default password.
        /// </summary>
        public override string? DefaultPassword => null;

        /// <summary>
        /// User name mode. Not applicable.
        /// </summary>
        public override Editability UserLogonCodeMode => Editability.Hidden;

        /// <summary>
        /// Password mode. Not applicable.
        /// </summary>
        public override Editability PasswordMode => Editability.Hidden;

        /// <summary>
        /// If supported, connection identifier which may be specified in the connection string to identify the connection.
        /// </summary>
        // Guid is random generated.
        public override Guid DefaultConnectionId => new("1D0D075B-056C-4465-A378-1B151589994E");

        /// <summary>
        /// User name label.
        /// </summary>
        public override string? UserLogOnCodeLabel => null;

        /// <summary>
        /// Password label.
        /// </summary>
        public override string? PasswordLabel => null;

        /// <summary>
        /// Password hint.
        /// </summary>
        public override string? PasswordHint => null;

        /// <summary>
        /// Icon for connection.
        /// </summary>
        public override string? IconResourceName16 => null;

        /// <summary>
        /// Icon for connection.
        /// </summary>
        public override string? IconResourceName32 => null;

        /// <summary>
        /// User name hint.
        /// </summary>
        public override string? UserLogonCodeHint => null;

        /// <summary>
        /// Documentation URL.
        /// </summary>
        public override string? DocumentationURL => null;

        /// <summary>
        /// Download URL.
        /// </summary>
        public override string? DownloadImplementationURL => null;

        /// <summary>
        /// Indicator whether it is allowed to use this provider in a production environment.
        /// </summary>
        public override bool IsProductionUseAllowed => true;

        /// <summary>
        /// Is this data provider available on the public internet?
        /// </summary>
        public override bool IsPublicDataSource => false;

        /// <summary>
        /// Is available in the Community Edition of the framework?
        /// </summary>
        public override bool IsCommunityEdition => false;

        /// <summary>
        /// Is it within the maximum number of joins as part of the Influencer Edition?
        /// </summary>
        public override bool IsInfluencerMaximumNumberOfJoins => false;

        /// <summary>
        /// Executes an action with on the database with a scalar as result.
        /// </summary>
        public override (ActionResultStatus, object?) ExecuteScalar(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string action,
            ParameterList parameters,
            string? callSafeNameOverrule = null)
        {
            switch (action)
            {
                case "GetCurrentUserFullName":
                    {
                        // Full name, e-mail and logon code come only from a local active
                        // connection; with no connection or a remote one they report
                        // Incapable rather than this machine's user.
                        if (Manager.ActiveConnectionProvider != null
                            && !Manager.ActiveConnectionProvider.IsRemote)
                        {
                            return (ActionResultStatus.Successful,
                                GetUserInformation(owner, executionOptions)?.FullName);
                        }
                        else
                        {
                            return (ActionResultStatus.Incapable,
                                null);
                        }
                    }

                case "GetCurrentUserEmailAddress":
                    {
                        if (Manager.ActiveConnectionProvider != null
                            && !Manager.ActiveConnectionProvider.IsRemote)
                        {
                            return (ActionResultStatus.Successful,
                                GetUserInformation(owner, executionOptions)?.EmailAddress);
                        }
                        else
                        {
                            return (ActionResultStatus.Incapable,
                                null);
                        }
                    }

                case "GetCurrentUserLogonCode":
                    {
                        if (Manager.ActiveConnectionProvider != null
                            && !Manager.ActiveConnectionProvider.IsRemote)
                        {
                            return (ActionResultStatus.Successful,
                                GetUserInformation(owner, executionOptions)?.LogOnCode);
                        }
                        else
                        {
                            return (ActionResultStatus.Incapable,
                                null);
                        }
                    }

                case "GetCurrentUserLanguage":
                    // The language is lowercased here only; the "lge_code" column in the session
                    // table returns it unchanged.
                    return (ActionResultStatus.Successful,
                        GetUserInformation(owner, executionOptions)?.Language?.ToLower());

                case "GetCurrentUserPhoneNumber":
                    return (ActionResultStatus.Successful,
                        GetUserInformation(owner, executionOptions)?.PhoneNumber);

                case "GetCurrentUserMobileNumber":
                    return (ActionResultStatus.Successful,
                        GetUserInformation(owner, executionOptions)?.MobileNumber);

                case "GetCurrentUserTwitter":
                    return (ActionResultStatus.Successful,
                        GetUserInformation(owner, executionOptions)?.Twitter);

                case "GetCurrentUserLinkedIn":
                    return (ActionResultStatus.Successful,
                        GetUserInformation(owner, executionOptions)?.LinkedIn);

                case "GetCurrentUserWebSite":
                    return (ActionResultStatus.Successful,
                        GetUserInformation(owner, executionOptions)?.WebSite);

                case "GetCurrentUserSkype":
                    return (ActionResultStatus.Successful,
                        GetUserInformation(owner, executionOptions)?.Skype);

                case "GetCurrentCompanyId":
                    return (ActionResultStatus.Successful,
                        GetUserInformation(owner, executionOptions)?.CompanyId);

                case "GetCurrentCompanyName":
                    return (ActionResultStatus.Successful,
                        GetUserInformation(owner, executionOptions)?.CompanyName);

                case "GetDatabaseVersion":
                    return (ActionResultStatus.Successful,
                        GetDatabaseVersion(owner, executionOptions));

                case "GetDataContainerId":
                    return (ActionResultStatus.Successful,
                        DataContainerId);
            }

            // An unknown action never throws; it reports Incapable with a null value.
            return (ActionResultStatus.Incapable,
                null);
        }

        /// <summary>
        /// Is the data model fixed in code?
        ///
        /// If set to <c>true</c>, GetTable is not called when initializing metadata.
        ///
        /// Used to speedup initialization of metadata.
        /// </summary>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Fetches a range from a query using the fields, filter and sorting as specified.
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">How to behave during execution.</param>
        /// <param name="sqlExecutionStep">Part of the SQL statement being executed.</param>
        /// <param name="entityFields">Metadata of output.</param>
        /// <param name="queryObject">Information of the entity.</param>
        /// <param name="parameters">Log parameters for this execution.</param>
        /// <param name="fetchSingle">Indication whether the first default should be fetched.</param>
        /// <param name="fetchCountFirst">Indication whether the first set should just fetch the number of rows.</param>
        /// <param name="pagingSteps">Number of micro-paging steps for the fetch session.</param>
        /// <param name="fetchCount">Indication whether the count of rows should be fetched.</param>
        /// <returns>A record set as result of the fetch or a possibility to create the result progressively.</returns>
        protected override (ActionResultStatus, ResultSet?, long) FetchInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection? entityFields,
            QueryObject queryObject,
            ParameterList? parameters,
            bool fetchSingle,
            bool fetchCountFirst,
            int pagingSteps,
            bool fetchCount)
        {
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenlrp003",
                    "The list of fields to retrieve is missing.");
            }

            var selectFromCode = entityFields.GetFullQualifiedName(owner, executionOptions);

            // The license error is raised only when the select module is unlicensed and this
            // specific source requires a license.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect")
                && LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, selectFromCode))
            {
                throw new DraritixLicenceException(owner, executionOptions,
                    "itgenlic305",
                    Helpers.Translations
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic305_user_message"),
                    Helpers.Translations
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic305_hint"),
                    null,
                    null,
                    selectFromCode);
            }

            var result = ActionResultStatus.Successful;

            // User information is resolved once before the table check, and it is also fetched for
            // tables handed on to the base class.
            var userInformation = GetUserInformation(owner, executionOptions);
            var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

            // The user table always returns exactly one row with three fixed columns, whatever
            // fields were requested.
            if (entityFields.TableShortKey == "usr")
            {
                ResultSet resultSet;
                long retrievedRows;

                var fieldIndex = 0;

                retrievedRows = 1;
                resultSet = new ResultSet(
                    owner, executionOptions, Manager, "itgenlrp032",
                    QueryTreeType.InternalProvider, 3, retrievedRows);

                resultSet.Fields.Add(
                    owner, executionOptions,
                    new DatabaseColumn(owner, executionOptions, fieldIndex++,
                        "usr_code", "string", "varchar2"));

                resultSet.Fields.Add(
                    owner, executionOptions,
                    new DatabaseColumn(owner, executionOptions, fieldIndex++,
                        "usr_name", "string", "varchar2"));

                // The discarded post-increment keeps the index pattern the same, so a fourth
                // column can be appended without editing this line.
                resultSet.Fields.Add(
                    owner, executionOptions,
                    new DatabaseColumn(owner, executionOptions,
                        // ReSharper disable once RedundantAssignment
                        // last, leave included for incremental maintenance
                        fieldIndex++,
                        "usr_id", "int32", "number"));

                resultSet.Data.Add(
                    SparseArray.CreateWithPooling(
                        owner, executionOptions, sparseArrayPool,
                        userInformation?.LogOnCode,
                        userInformation?.FullName,
                        decimal.One));

                return (result, resultSet, 1);
            }

            // The session table echoes the requested fields in order and fills only known names;
            // any other field is null.
            if (entityFields.TableShortKey == "csg")
            {
                ResultSet resultSet;
                long retrievedRows;

                retrievedRows = 1;
                resultSet = new ResultSet(
                    owner, executionOptions, Manager, "itgenlrp033",
                    QueryTreeType.InternalProvider, entityFields.Count, retrievedRows);

                // The row is sized to the requested field count, and each value goes at the index
                // of the column just added, so fields and values stay aligned.
                var resultSparseArray = SparseArray.CreateWithPooling(
                    owner, executionOptions, 6,
                    entityFields.Count, sparseArrayPool);
                
                foreach (DatabaseColumn entityField in entityFields.Values)
                {
                    resultSet.Fields.Add(entityField);

                    resultSparseArray[resultSet.Fields.Count-1] = entityField.Name switch
                    {
                        "csg_id"                                                   => 1,
                        "csg_date_last_logon"                                      => GetLastLogon(owner, executionOptions),
                        "usr_code" or "usr_logon_code"                             => userInformation?.LogOnCode,
                        "usr_name"                                                 => userInformation?.FullName,
                        "usr_email_address"                                        => userInformation?.EmailAddress,
                        "lge_code"                                                 => userInformation?.Language,
                        _                                                          => null
                    };    
                }

                resultSet.Data.Add(resultSparseArray);

                retrievedRows = resultSet.Data.Count;

                return (result, resultSet, retrievedRows);
            }

            // Tables other than "usr" and "csg" are handled by the generic base implementation.
            return base.FetchInternal(
                owner, executionOptions, sqlExecutionStep,
                entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
        }

        /// <summary>
        /// Actions after opening the connection. Typically used to:
        /// <li>Determine the database version.</li>
        /// <li>Determine the user information.</li>
        /// </summary>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            // The identifier is passed as a delegate, so it is computed only when the base needs
            // it.
            SetDataContainerId(
                owner,
                executionOptions,
                delegate { return GetDataContainerId(owner, executionOptions); });
        }

        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            // not visible, so no info dialog.
            dataContainerMetadata.Visible = false;
        }

        /// <summary>
        /// Provider-specific specialization to get the user's logon code corresponding to the provider.
        /// </summary>
        public override string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetDefaultUserLogOnCode(owner, executionOptions);
        }


        /// <summary>
        /// Provider-specific specialization to get the user information corresponding to the provider.
        /// </summary>
        public override UserInformation GetUserInformation(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The result is cached in session variables under a fixed key per container, so
            // DetermineUserData runs once and later changes to the OS or Office data are not seen.
            return Manager.SessionVariables.GetOrSet(owner, executionOptions, null,
                "Draritix.LastResortOnWindows.UserInformation",
                Name, DataContainerId, DataContainerAlias,  null, null, null,
                () => DetermineUserData(owner, executionOptions, Manager),
                null);
        }

        /// <summary>
        /// Provider-specific specialization to get the user's last logon time corresponding to the provider.
        ///
        /// If the last logon information is not available, null is returned.
        /// </summary>
        public DateTime? GetLastLogon(GlobalState owner, ExecutionOptions executionOptions)
        {
            var userInformation = GetUserInformation(owner, executionOptions);

            return userInformation?.LastLogonUtc;
        }

        /// <summary>
        /// Determines default user data based on primarily OS configuration.
        /// </summary>
        public new static UserInformation DetermineUserData(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
        {
            string language;
            var osuserLanguage = BaseSystemHelper.GetOSUserPreferredLanguageCode(owner, executionOptions);

            // OS setting for user has priority. 
            if (KnownLanguages.DisplayLanguages.ContainsKey(osuserLanguage))
            {
                language = osuserLanguage;
            }
            else
            {
                // Fall back to the default language.
                language = KnownLanguages.DefaultLanguageCode;
            }

            var username = GetDefaultUserLogOnCode(owner, executionOptions);

            string? userEmailAddress;
            string? userPhoneNumber;
            DateTime? lastLogonUtc;
            string? mobileNumber;
            string? userFriendlyName;
            // The picture is always the bundled default thumbnail; nothing in this method replaces
            // it.
            byte[]  pictureBlob = Properties.Resources.default_user_thumbnail_64x64;
            string?  firstName;
            string? lastName;

            try
            {
                var startTime = System.DateTime.UtcNow;

                // Setting the principal policy makes Thread.CurrentPrincipal a Windows principal;
                // the time this takes is traced.
                AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
                var principal = Thread.CurrentPrincipal;

                var timing = DateTime.UtcNow - startTime;

                DraritixTrace.WriteLine(owner, executionOptions,
                    StringifyFormat.FormatSafe("OS configuration of principal policy took {0:N0} ms.", timing.TotalMilliseconds),
                    "itgenlrp017",
                    null,
                    null, timing.TotalMilliseconds);

                // Every branch, including the catch, sets the same values: the logon code with
                // domain as the name and no contact details, so a principal failure never stops
                // the lookup.
                if (principal != null
                    && principal.Identity != null
                    && !string.IsNullOrEmpty(principal.Identity.Name))
                {
                    startTime = DateTime.UtcNow;

                    userFriendlyName = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);

                    userEmailAddress = null;

                    userPhoneNumber = null;

                    lastLogonUtc = null;
                    mobileNumber = null;
                }
                else
                {
                    userFriendlyName = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);

                    userEmailAddress = null;
                    userPhoneNumber = null;
                    lastLogonUtc = null;
                    mobileNumber = null;
                }
            }
            catch (Exception)
            {
                userFriendlyName      = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
                userEmailAddress      = null;
                userPhoneNumber       = null;
                lastLogonUtc          = null;
                mobileNumber          = null;
            }

            firstName = null;
            lastName  = null;

            // Office data fills only the fields that are still empty; in practice e-mail, phone,
            // first and last name take their values from it.
            var officeInformation = BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions, manager);

            if (officeInformation != null)
            {
                if (string.IsNullOrEmpty(userEmailAddress))
                {
                    userEmailAddress = officeInformation.EmailAddress;
                }

                if (string.IsNullOrEmpty(userPhoneNumber))
                {
                    userPhoneNumber = officeInformation.PhoneNumber;
                }

                // The logon code is replaced only when the OS gave none.
                if (string.IsNullOrEmpty(username))
                {
                    username = officeInformation.LogOnCode;
                }

                if (string.IsNullOrEmpty(userFriendlyName))
                {
                    userFriendlyName = officeInformation.FriendlyName;
                }

                if (string.IsNullOrEmpty(firstName))
                {
                    firstName = officeInformation.FirstName;
                }

                if (string.IsNullOrEmpty(lastName))
                {
                    lastName = officeInformation.LastName;
                }
            }

            // When no e-mail is known yet, the first discovered address is used; an empty or null
            // list leaves it null.
            if (string.IsNullOrEmpty(userEmailAddress))
            {
                var userDiscoveredEmailAddresses = BaseSystemHelper.GetUserDiscoveredEmailAddresses(owner, executionOptions);

                if (userDiscoveredEmailAddresses != null && userDiscoveredEmailAddresses.Count > 0)
                {
                    userEmailAddress = userDiscoveredEmailAddresses.First()
                        .EmailAddress;
                }
            }

            return new UserInformation(owner, executionOptions,
                userFriendlyName, username, language)
                {
                    EmailAddress = userEmailAddress,
                    PhoneNumber = userPhoneNumber,
                    LastLogonUtc = lastLogonUtc,
                    MobileNumber = mobileNumber,
                    PictureBlob = pictureBlob,
                    FirstName = firstName,
                    LastName = lastName
                };
        }

        /// <summary>
        /// Gets the default user logon code based on operating system information.
        /// </summary>
        public static string GetDefaultUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
        }

        /// <summary>
        /// Gets the data container identifier. This will be the user logon code with domain when accessible.
        /// </summary>
        public static string GetDataContainerId(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The container identifier is the same OS logon code, so each Windows user gets a
            // separate container and cache entry.
            return DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
        }

        /// <summary>
        /// Returns the attributes used by the provider. These are attributes not provided by the data model.
        /// For example for a streaming data source: row count, row generation timestamp.
        /// </summary>
        /// <remarks>
        /// Is only invoked at the end of the SQL statement execution in the after code,
        /// since this is extremely expensive on slow providers.
        /// </remarks>
        public override ProviderAttributes GetProviderAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            return base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Addition of relevant attributes such as operating system.
        /// </summary>
        protected override void AddProviderPropertiesToException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExecutionStatistics? executionStatistics,
            Exception ex)
        {
            // Default implementation.
            base.AddProviderPropertiesToException(owner,
                executionOptions,
                sqlExecutionStep,
                executionStatistics,
                ex);

            // Adding the OS version is best effort; a failure is traced as a warning and stored on
            // the exception so the original exception is still reported.
            try
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-lastresort-version", BaseSystemHelper.GetOSVersion(owner, executionOptions));
            }
            catch (Exception exceptionDetermination)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {exceptionDetermination}",
                    "itgenlrp022", null,
                    null, null, null,
                    LoggingLevel.Warning);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-lastresort-add-properties-error", exceptionDetermination.ToString());
            }
        }
    }
}
