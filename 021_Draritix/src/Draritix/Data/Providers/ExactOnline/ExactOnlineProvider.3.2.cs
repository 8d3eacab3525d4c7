/*
 * Opens the combined Exact Online connection. It checks the license and the stack size, then
 * merges connection-string and log-on attributes into this provider's settings. It then opens
 * three sub-providers in a fixed order: REST, XML and premium REST. Each one gets its own clone of
 * the data container, with a connection string composed from the attribute codes it declares.
 * OnAfterOpen then asks REST for the current user and stores that user's identity, language,
 * customer and division. It derives the data container ID for all three sub-providers, refreshes
 * subscriptions and tries an optional premium database connection, and failures are rethrown with
 * diagnostic entries added to the exception's Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using Exact.Web.Api.Models.CurrentMe;
using Exact.Web.Api.Models.SystemDivision;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Provides a connection to the Exact Online data source.
    /// </summary>
    public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement
    {

        /// <summary>
        /// Builds a new list on every read from the messages of each connection that GetConnections
        /// yields for the default global state, so adding to or clearing the returned list does not
        /// change any provider's own messages.
        /// </summary>
        public List<DatabaseMessage> DatabaseMessages
        {
            get
            {
                var result = new List<DatabaseMessage>();

                foreach (var provider in GetConnections(DefaultGlobalState, null))
                {
                    result.AddRange(provider.DatabaseMessages);
                }

                return result;
            }
        }

        /// <summary>
        /// Opens the combined connection: license and stack checks come first, then this provider's
        /// settings are merged, then the three sub-providers are opened. On return,
        /// decryptionErrorsOccurred reports whether any of the three sub-provider opens met
        /// decryption errors.
        /// </summary>
        public void Open(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SerializableDatabase database,
            DataContainer dataContainer,
            Credentials credentials,
            bool ignoreDecryptionErrors,
            out bool decryptionErrorsOccurred)
        {
            // Presence is checked before validity, so a missing license raises its own error
            // instead of the invalid-license error below.
            if (
                !DraritixLicenseManager.GetIsLicensePresent(
                    owner, executionOptions))
            {
                throw new DraritixLicenseException(
                    owner,
                    executionOptions,
                    "itgenlic546",
                    Helpers.Translations.GetTranslationOfKey(owner,
                        executionOptions, "fenladex_sql_lic546_user_message"));
            }

            if (!DraritixLicenseManager.GetIsCurrentLicenseValid(
                owner, executionOptions))
            {
                // The exception is built first and thrown only after its Data is filled, so a
                // caller can read license details and validation timing from it.
                var ie =
                    new DraritixLicenseException(
                        owner,
                        executionOptions,
                        "itgenlic470",
                        Helpers.Translations.GetTranslationOfKey(owner,
                            executionOptions, "fenladex_sql_lic470_user_message"),
                        innerException: null,
                        naturalKey:
                        DraritixLicenseManager.GetCurrentLicenseNaturalKey(
                            owner, executionOptions));

                var license =
                    SoftLicenseValidation.GetMyLicense(owner, executionOptions);

                // License details are added only when a license object is found; the last
                // validation error below is added regardless of that.
                if (license != null)
                {
                    ie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", license.ID);
                    ie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", license.Status);
                    ie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-contract-code", SoftLicenseValidation.GetLicenseContractCode(license, owner, executionOptions));
                    ie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", SoftLicenseValidation.LastLicenseKeyFileOrigin);
                    ie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-last-validation-start", SoftLicenseValidation.LastLicenseValidationStartUtc);
                    ie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-first-validation-start", SoftLicenseValidation.FirstLicenseValidationStartUtc);
                    ie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-last-validation-end", SoftLicenseValidation.LastLicenseValidationEndUtc);
                    ie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-validation-count", SoftLicenseValidation.NumberOfLicenseValidations);
                }

                if (SoftLicenseValidation.LastValidationException != null)
                {
                    ie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-exception", SoftLicenseValidation.LastValidationException.ToString());
                }

                throw ie;
            }

            // Rejects a stack smaller than 256 * 1024 = 262,144 bytes; the message shows that
            // minimum with thousands separators.
            if (Helpers.System.StackSizeInBytes < 256 * 1024)
            {
                throw new DraritixSystemException(owner, executionOptions,
                    "itgeneor185", "Stack size is too small.", $"Please configure your system to use a stack size of at least {256 * 1024:N0} bytes.");
            }

            // Only a SerializableDataContainer can supply connection attributes and be cloned for
            // the sub-providers; any other container, and null, goes to the else branch.
            if (dataContainer is SerializableDataContainer container)
            {
                try
                {
                    // Database and DataContainer are stored before any step that can fail, so they
                    // stay set even when a later step throws.
                    Database = database;
                    DataContainer = dataContainer;

                    // Connection-string attributes are merged first with origin ConnectionString
                    // and the flag true; credential attributes follow with origin LogOn and the
                    // flag false. The decryption flag assigned here is replaced later by the REST
                    // open.
                    var mergedAttributesBefore = container.GetConnectionAttributes(
                        owner, executionOptions,
                        ignoreDecryptionErrors, out decryptionErrorsOccurred);

                    ProviderAttributes.MergeSettings(owner, executionOptions,
                        sqlExecutionStep, Manager,
                        mergedAttributesBefore,
                        ProviderAttributeNewValueOrigin.ConnectionString, true);

                    // With null credentials only the connection-string attributes take effect.
                    if (credentials != null)
                    {
                        ProviderAttributes.MergeSettings(owner, executionOptions,
                            sqlExecutionStep, Manager,
                            credentials.ProviderAttributeSettings,
                            ProviderAttributeNewValueOrigin.LogOn, false);
                    }

                    var cc = GetSettings();

                    // A token found in the merged settings is handed to REST before it opens; a
                    // null token leaves REST's current token as it is.
                    if (cc.OAuthToken != null)
                    {
                        RestProvider.OAuthToken = cc.OAuthToken;
                    }

                    // Runs once the settings are final and before any sub-provider is opened.
                    OnAfterInitializeConnectionString();

                    // Connect to REST
                    {
                        // Cloning leaves the original container untouched. Only the clone's
                        // connection string and provider name change, and the string is composed
                        // from the attributes matching the codes REST declares.
                        var restContainer = (SerializableDataContainer)container.Clone(
                            owner,
                            executionOptions);

                        var uniqueCodes = new HashSet<string>(RestProvider.ProviderAttributes.UniqueCodes);

                        restContainer.ConnectionString = container.GetConnectionAttributes(
                            owner,
                            executionOptions,
                            ignoreDecryptionErrors,
                            uniqueCodes,
                            out _).ComposedConnectionString;
                        restContainer.ProviderName = "ExactOnlineRest";

                        // REST opens first and assigns decryptionErrorsOccurred directly; the XML
                        // and premium opens then OR their own flags into it.
                        RestProvider.Open(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            database,
                            restContainer,
                            credentials,
                            ignoreDecryptionErrors,
                            out decryptionErrorsOccurred);

                        // Credentials are rebuilt only when a supplied token is not already an
                        // access token and REST now holds one. XML and premium then open with
                        // REST's token and the source file's last-modified time.
                        if (credentials?.OAuthToken != null && credentials.OAuthToken.Type != OAuthTokenType.AccessToken && RestProvider.OAuthToken != null)
                        {
                            // Continue with the access token obtained instead of the token originally supplied.
                            credentials = new Credentials(owner, executionOptions, RestProvider.OAuthToken, database.SourceFileLastModifiedUtc);
                        }
                    }

                    // Connect to XML
                    {
                        // Uses the same cloning as REST, but with the XML provider's attribute
                        // codes and the name ExactOnline; it receives the credentials that may
                        // have been replaced above.
                        var restContainer = (SerializableDataContainer)container.Clone(
                            owner,
                            executionOptions);

                        var uniqueCodes = new HashSet<string>(XmlProvider.ProviderAttributes.UniqueCodes);

                        restContainer.ConnectionString =
                            container.GetConnectionAttributes(
                                owner,
                                executionOptions,
                                ignoreDecryptionErrors,
                                uniqueCodes,
                                out _)
                                .ComposedConnectionString;
                        restContainer.ProviderName = "ExactOnline";

                        XmlProvider.Open(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            database,
                            restContainer,
                            credentials,
                            ignoreDecryptionErrors,
                            out bool decryptionErrorsOccurred2);

                        // Example: REST reported false and XML true gives true; once true, the
                        // flag stays true.
                        decryptionErrorsOccurred |= decryptionErrorsOccurred2;
                    }

                    // Connect to premium REST
                    {
                        // Premium REST opens last, with its own attribute codes and the name
                        // ExactOnlinePremium.
                        var restContainer = (SerializableDataContainer)container.Clone(
                            owner,
                            executionOptions);

                        var uniqueCodes = new HashSet<string>(PremiumProvider.ProviderAttributes.UniqueCodes);

                        restContainer.ConnectionString = container.GetConnectionAttributes(
                            owner,
                            executionOptions,
                            ignoreDecryptionErrors,
                            uniqueCodes,
                            out _).ComposedConnectionString;
                        restContainer.ProviderName = "ExactOnlinePremium";

                        PremiumProvider.Open(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            database,
                            restContainer,
                            credentials,
                            ignoreDecryptionErrors,
                            out bool decryptionErrorsOccurred2);

                        decryptionErrorsOccurred |= decryptionErrorsOccurred2;
                    }

                    // Registration with Manager happens only after all three sub-providers opened
                    // without throwing.
                    Manager.RegisterAsActiveConnectionProvider(owner, executionOptions, this);

                    // IsOpened is set before OnAfterOpen runs, but IsAfterOpened only once it
                    // returns. A failure in OnAfterOpen therefore leaves IsOpened true and
                    // IsAfterOpened false.
                    IsOpened = true;
                    OnAfterOpen(owner, executionOptions, sqlExecutionStep);
                    IsAfterOpened = true;
                }
                catch (OAuthException oaex)
                {
                    // Tags the OAuth failure with this provider's Name; throw; keeps the original
                    // stack trace. Other exception types pass through without this tag.
                    oaex.ProviderName = Name;
                    throw;
                }
            }
            else
            {
                // C# requires the out parameter to be assigned before the method exits by
                // throwing.
                decryptionErrorsOccurred = false;

                throw new DraritixSystemException(owner, executionOptions,
                    "itgeneor235", "The data container is missing.");
            }
        }

        /// <summary>
        /// Completes the open by reading the signed-in user from /api/v1/current/Me through REST.
        /// It pushes the result into settings, user information and the data container IDs of all
        /// three sub-providers. Any exception that leaves this method carries subscription,
        /// customer, division and license details in its Data.
        /// </summary>
        public void OnAfterOpen(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Exact Online Combined provider.", "itgeneor488");

                DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID after open is '{DataContainerId}'.", "itgeneor489");

                ParameterList parameters = null;
                QueryObject queryObject = null;
                const string odataFilter = null;

                // Cache settings for this lookup come from the predefined all-user-disabled
                // settings, merged with the Temporary cache type.
                var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
                    executionOptions,
                    CacheType.Temporary);

                // Deserializes the response into the CurrentMe root object; the query object,
                // filter and parameter list are all null, and the out value is discarded.
                var body = RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.CurrentMe.RootObject>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "/api/v1/current/Me",
                    null,
                    queryObject,
                    odataFilter,
                    cacheSettings,
                    true,
                    true,
                    parameters,
                    out _,
                    "ExactOnlineREST.System.Me");

                // The four checks below require a body, a non-null Results list and exactly one
                // row. Each failing case is traced with its own code and becomes an authentication
                // exception created by REST. Example: two rows fail the Count > 1 check, and the
                // trace shows the count as 2.
                if (
                    body == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Could not retrieve current user information: no me. Authenticate and try again.", "itgeneor490");

                    throw RestProvider.CreateAuthenticationException(
                        owner, executionOptions, sqlExecutionStep,
                            "itgeneor306");
                }

                if (
                    body.Data?.Results == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Could not retrieve current user information: no data on me. Authenticate and try again.", "itgeneor491");

                    throw RestProvider.CreateAuthenticationException(
                        owner, executionOptions, sqlExecutionStep,
                            "itgeneor307");
                }

                if (
                    body.Data.Results.Count == 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Could not retrieve current user information: no data row on me. Authenticate and try again.", "itgeneor492");

                    throw RestProvider.CreateAuthenticationException(
                        owner, executionOptions, sqlExecutionStep,
                            "itgeneor308");
                }

                if (
                    body.Data.Results.Count > 1)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Could not retrieve current user information: too many ({body.Data.Results.Count:N0}) data rows on me. Authenticate and try again.", "itgeneor493");

                    throw RestProvider.CreateAuthenticationException(
                        owner, executionOptions, sqlExecutionStep,
                            "itgeneor309");
                }

                // A single row that is null is a system error rather than an authentication error.
                var bodyData = body.Data.Results[0];
                if (bodyData == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor811",
                        $"Missing user object on first row.");
                }

                // Failures from here up to the premium attempt are decorated with details from the
                // user row before being rethrown.
                try
                {
                    // UserLogOnCode is assigned from UserName after ApplyCurrentUser, so it holds
                    // UserName whatever that call set.
                    GetSettings()
                        .ApplyCurrentUser(bodyData);

                    GetSettings()
                        .UserLogOnCode = bodyData.UserName;

                    DraritixTrace.WriteLine(owner, executionOptions, $"User: logon code '{GetUserLogOnCode(owner, executionOptions)}', phone '{bodyData.Phone}', mobile '{bodyData.Mobile}', email '{bodyData.Email}', package '{bodyData.PackageCode}'.", "itgeneor494");

                    // The language prefers LanguageCode and falls back to Language when that is
                    // null or empty. The choice is passed to ExtractDisplayLanguageCode with true
                    // and "nl", and an empty result leaves UserLanguageCode in the settings
                    // unchanged.
                    var hcl = bodyData.LanguageCode;

                    if (string.IsNullOrEmpty(hcl))
                    {
                        hcl = bodyData.Language;
                    }

                    hcl = KnownLanguages.ExtractDisplayLanguageCode(owner, executionOptions, hcl, true, "nl");

                    if (!string.IsNullOrEmpty(hcl))
                    {
                        GetSettings()
                            .UserLanguageCode = hcl;
                    }

                    // Fields the row does not provide are set to null, and Id is UserID rendered
                    // through interpolation. CompanyId comes from CustomerCode and later forms the
                    // data container ID. LastLogonUtc subtracts ServerUtcOffset seconds from
                    // ServerTime, so 14:00 with offset 3600 gives 13:00. PictureMimeType is
                    // "image/" plus ThumbnailPictureFormat, so png gives image/png; an empty
                    // format gives null.
                    RestProvider.SetUserInformation(
                        owner,
                        executionOptions,
                        new UserInformation(
                            owner,
                            executionOptions,
                            fullName: bodyData.FullName,
                            logOnCode: GetUserLogOnCode(owner, executionOptions),
                            languageCode: UserLanguageCode)
                        {
                            Id = $"{bodyData.UserID}",
                            EmailAddress = bodyData.Email,
                            PhoneNumber = bodyData.Phone,
                            MobileNumber = bodyData.Mobile,
                            Gender = bodyData.Gender,
                            PictureUrl = bodyData.PictureUrl,
                            CompanyId = bodyData.CustomerCode,
                            CompanyName = bodyData.CustomerName,
                            Nationality = bodyData.Nationality,
                            Title = bodyData.Title,
                            CompanyRsinNumber = bodyData.CustomerRsinNumber,
                            CompanySiretNumber = bodyData.CustomerSiretNumber,
                            CompanyVatNumber = bodyData.CustomerVatNumber,

                            CompanyCity = null, // not available
                            CompanyCoCNumber = null, // not available
                            CompanyEmailAddress = null, // not available
                            PictureBlob = null, // not available
                            CompanyPhone = null, // not available
                            CompanyBic = null, // not available
                            CompanyIban = null, // not available
                            FirstName = bodyData.FirstName,
                            CompanyWebSite = null, // not available
                            CompanyCountry = null, // not available
                            CompanyState = null, // not available
                            CompanyPostalCode = null, // not available
                            LastLogonUtc = bodyData.ServerTime.AddSeconds(-bodyData.ServerUtcOffset),
                            LastName = bodyData.LastName,
                            LinkedIn = null, // not available
                            MiddleName = bodyData.MiddleName,
                            PictureMimeType = string.IsNullOrEmpty(bodyData.ThumbnailPictureFormat) ? null : $"image/{bodyData.ThumbnailPictureFormat}",
                            Skype = null, // not available
                            Twitter = null, // not available
                            WebSite = null, // not available
                            CognitoUserId = null,
                            Language = hcl
                        });

                    // The company ID is read back through UserInformation after
                    // SetUserInformation, and it must be present because the data container ID
                    // below is built from it.
                    if (String.IsNullOrEmpty(UserInformation?.CompanyId))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr021", "Can not determine data container ID due to missing company ID.");
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, UserInformation?.FullCompanyLabel, "itgeneor495");

                    // The current division must be positive; zero is rejected along with negative
                    // values, and the user ID is passed as the exception's parameter.
                    if (bodyData.CurrentDivision <= 0)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions, "itgenerr134",
                            $"The user '{bodyData.UserName}' has an invalid negative current division {bodyData.CurrentDivision:N0} when the API current/me is accessed.",
                            "Please contact Exact Online support.", parameter1: bodyData.UserID.ToString());
                    }

                    // DivisionCustomerId must have a value because SubscriptionCustomerId is taken
                    // from it next.
                    if (!bodyData.DivisionCustomerId.HasValue)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions, "itgenerr135",
                            $"The user '{bodyData.UserName}' has no customer associated with the current division {bodyData.CurrentDivision:N0} when the API current/me is accessed.",
                            "Please contact Exact Online support.", parameter1: bodyData.UserID.ToString());
                    }

                    // The subscription fields are first set here. If a failure comes before this
                    // point, the outer catch records whatever values they held before.
                    SubscriptionCustomerId = bodyData.DivisionCustomerId.Value;
                    SubscriptionCustomerCode = UserInformation?.CompanyId;
                    SubscriptionCustomerName = UserInformation?.CompanyName;

                    // Example: a trimmed base URL B and customer code 12345 give the ID B/12345;
                    // trimming the trailing slash prevents a doubled slash.
                    var apiBaseUrl = RestProvider.GetApiBaseUrlTrimSlash(
                        owner, executionOptions);

                    var dataContainerId =
                        $"{apiBaseUrl}/{SubscriptionCustomerCode}";

                    // REST gets a lambda that returns the fixed string computed above. XML and
                    // premium get lambdas that read this provider's DataContainerId on each call,
                    // so they follow whatever that property yields later.
                    RestProvider
                        .SetDataContainerId(
                            owner, executionOptions,
                            () => dataContainerId);

                    XmlProvider
                        .SetDataContainerId(
                            owner, executionOptions,
                            () => DataContainerId);

                    PremiumProvider
                        .SetDataContainerId(
                            owner, executionOptions,
                            () => DataContainerId);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Adapted data container ID is '{DataContainerId}'.", "itgeneor366");

                    // The current division becomes the only initial partition; for example,
                    // division 123 gives the array { "123" }.
                    var division =
                        bodyData.CurrentDivision.ToString();

                    GetSettings().UserInitialPartitions = new[] { division };

                    DraritixTrace.WriteLine(owner, executionOptions, $"Active division of user '{GetUserLogOnCode(owner, executionOptions)}' is '{StringifyFormat.JoinNull(", ", GetSettings().UserInitialPartitions)}'.", "itgeneor367", parameter1: division);

                    if (GetSettings().UserInitialPartitions.Length == 0)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions, "itgenerr028",
                            $"The initial partition of the user could not be determined.");
                    }

                    // Subscriptions are refreshed after the partition is set. The AND below is
                    // true only for a premium subscription when the license allows both the
                    // premium subscription and its Azure database.
                    UpdateSubscriptions(owner, executionOptions, sqlExecutionStep, true);

                    khl =
                        GetIsExactOnlinePremiumSubscription(owner, executionOptions)
                        &&
                        (SoftLicenseValidation.AllowConnectToExactOnlineSubscriptionPremium)
                        &&
                        SoftLicenseValidation.AllowConnectToExactOnlinePremiumAzureDatabase;
                }
                catch (Exception ex)
                {
                    // bodyData is non-null here, since a null row threw before this try. The
                    // exception is decorated and rethrown unchanged with throw;, and the outer
                    // catch then adds its own entries.
                    bodyData?.DecorateException(
                        owner,
                        executionOptions,
                        ex);
                    throw;
                }

                try
                {
                    // The premium database connection is optional: any failure is only traced, so
                    // the open still succeeds without it.
                    PremiumProvider.TryConnectToPremiumDatabase(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        false);
                }
                catch (Exception exception)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Connecting to Premium failed: {exception}.", "itgeneor696");
                    // Don't rethrow, only debug messages.
                }
            }
            catch (Exception ex)
            {
                // Every exception from this method, including authentication failures and those
                // rethrown by the inner catch, gets these diagnostic entries before being rethrown
                // with its stack trace intact.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-subscription-customer-code", SubscriptionCustomerCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-subscription-customer-name", SubscriptionCustomerName);

                // The count is recorded whenever the collection exists, but the full list only
                // when it has ten entries or fewer; for example, 11 customers give only the count.
                if (customers != null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-count", customers.Count);
                    if (customers.Count <= 10)
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-list", StringifyFormat.JoinNull(", ", customers.Select(kvp => kvp.Value.ToString())));
                    }
                }

                // Divisions follow the same rule, and the list joins each row's ToString with
                // commas.
                if (divisions_ != null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-division-count", divisions_.Count);
                    if (divisions_.Count <= 10)
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-division-list", StringifyFormat.JoinNull(", ", divisions_.Select(row => row.ToString())));
                    }
                }

                // Adds the license key, the trial, consultant, freemium and open-data modes, and
                // the owner identity taken from UserInformation; the owner fields are null when no
                // user information is set.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-key-id", DraritixLicenseManager.GetCurrentLicenseContractIdText(owner, executionOptions));
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", SoftLicenseValidation.LastLicenseKeyFileOrigin);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial", SoftLicenseValidation.IsTrial);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant", SoftLicenseValidation.AllowUserTypeConsultant);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium", SoftLicenseValidation.IsFreemium);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", SoftLicenseValidation.IsPublicData);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-owner-id", UserInformation?.CompanyId);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-owner-name", UserInformation?.CompanyName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-owner-logoncode", UserInformation?.LogOnCode);

                throw;
            }
        }
    }
}
