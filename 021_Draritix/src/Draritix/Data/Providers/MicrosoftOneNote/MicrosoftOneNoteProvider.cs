using System;
using Draritix.Basics;
using Draritix.Util;
using Microsoft.OData.Edm;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.MicrosoftOneNote.Users;
using Draritix.Extensions;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.MicrosoftOneNote
{
    /// <summary>
    /// OneNote provider over OData v4 with OAuth. Opening reads the signed-in user's profile from
    /// "/me", and metadata registration reads "$metadata" under the API base URL.
    /// </summary>
    public class MicrosoftOneNoteProvider 
        : ODataV4WithOAuthProviderBase
        {
        private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);
        private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);

        private User currentUser;

        private User CurrentUser
        {
            get { return currentUser; }
            set { currentUser = value; }
        }

        /// <summary>
        /// Name of the main catalog.
        /// </summary>
        protected override string MainCatalog { get { return "OneNote"; } }

        /// <summary>
        /// Externaal abstract name of the provider.
        /// </summary>
        public override string Name { get { return "MicrosoftCloudOneNote"; } }

        /// <summary>
        /// Short display name of the provider in plain (non-resource) text. Returns a maximum of 22 characters for localization purposes.
        /// </summary>
        public override string DisplayName { get { return "Microsoft OneNote"; } }

        /// <summary>
        /// Short name of the provider in plain (non-resource) text.
        ///
        /// Returns at most 10 characters.
        ///
        /// Should
        /// * not start with a number;
        /// * not use underscores or dots;
        /// * use lower case characters with digits.
        /// </summary>
        public override string ShortName { get { return "onenote"; } }

        /// <summary>
        /// Generic abbreviation for the provider.
        ///
        /// Might be overriden using provider-specific connection string attributes.
        /// </summary>
        public override string Abbreviation { get { return "one"; } }

        /// <summary>
        /// Description of the provider in plain (non-resource) text.
        /// </summary>
        public override string Description { get { return "{res:fenladex_microsoft_onenote_provider_description}"; } }
        
        /// <summary>
        /// URL of the documentation of the provider.
        /// </summary>
        public override string Documentation { get { return null; } }

        /// <summary>
        /// Returns the URL of the technical documentation of the provider.
        /// </summary>
        public override string PlatformTechnicalDocumentationURL { get { return "https://graph.microsoft.io/en-us/"; } }

        /// <summary>
        /// Returns the email address for technical support of the provider.
        /// </summary>
        public override string PlatformTechnicalSupportEmailAddress { get { return null; } }

        /// <summary>
        /// Returns the URL for technical support of the provider.
        /// </summary>
        public override string PlatformTechnicalSupportUrl { get { return null; } }

        /// <summary>
        /// Returns the phone number for technical support of the provider.
        /// </summary>
        public override string PlatformTechnicalSupportPhoneNumber { get { return null; } }

        /// <summary>
        /// Returns the Discord technical community of the provider.
        /// </summary>
        public override string PlatformTechnicalSupportDiscordCommunity { get { return null; } }

        /// <summary>
        /// Returns the URL of the functional documentation of the provider.
        /// </summary>
        public override string PlatformFunctionalDocumentationURL { get { return null; } }

        /// <summary>
        /// Returns the email address for functional support of the provider.
        /// </summary>
        public override string PlatformFunctionalSupportEmailAddress { get { return null; } }

        /// <summary>
        /// Returns the URL for functional support of the provider.
        /// </summary>
        public override string PlatformFunctionalSupportUrl { get { return null; } }

        /// <summary>
        /// Returns the phone number for functional support of the provider.
        /// </summary>
        public override string PlatformFunctionalSupportPhoneNumber { get { return null; } }

        /// <summary>
        /// Returns the Discord technical community of the provider.
        /// </summary>
        public override string PlatformFunctionalSupportDiscordCommunity { get { return null; } }

        /// <summary>
        /// Returns the URL in the marketplace.
        /// </summary>
        public override string PlatformMarketplaceUrl { get { return null; } }

        /// <summary>
        /// Default user login.
        /// </summary>
        public override string DefaultUserLogonCode { get { return null; } }

        /// <summary>
        /// Default password.
        /// </summary>
        public override string DefaultPassword { get { return null; } }

        /// <summary>
        /// Wether or not the login code property is fixed, changeable, or optional.
        /// </summary>
        public override Editability UserLogonCodeMode { get { return Editability.ChangeableRequired; } }

        /// <summary>
        /// Wether or not the password property is fixed, changeable, or optional.
        /// </summary>
        public override Editability PasswordMode { get { return Editability.ChangeableRequired; } }

        /// <summary>
        /// Default connection ID (GUID) for the provider.
        /// </summary>
        public override Guid DefaultConnectionId { get { return new Guid("8FE06994-DCC7-4A95-8724-EE7841237321"); } }

        /// <summary>
        /// Optional label for the user logon code property.
        /// </summary>
        public override string UserLogOnCodeLabel { get { return null; } }

        /// <summary>
        /// Optional label for the password property.
        /// </summary>
        public override string PasswordLabel { get { return null; } }

        /// <summary>
        /// Optional label for the password property.
        /// </summary>
        public override string PasswordHint { get { return null; } }

        /// <summary>
        /// Name of the 16x16 icon resource.
        /// </summary>
        public override string IconResourceName16 { get { return "one_note_16.png"; } }

        /// <summary>
        /// Name of the 32x32 icon resource.
        /// </summary>
        public override string IconResourceName32 { get { return "one_note_32.png"; } }

        /// <summary>
        /// Hint for the user logon code property.
        /// </summary>
        public override string UserLogonCodeHint { get { return null; } }

        /// <summary>
        /// URL of the provider-specific documentation.
        /// </summary>
        public override string DocumentationURL { get { return null; } }

        /// <summary>
        /// URL of the provider-specific implementation documentation mentioning examples, data types, related tables, etc.
        /// </summary>
        public override string DownloadImplementationURL  { get { return null; } }

        /// <summary>
        /// Returns whether production use is allowed.
        /// </summary>
        public override bool IsProductionUseAllowed { get { return true; } }
        
        /// <summary>
        /// Returns wether or not the data is considered sensitive. If true, registration in encrypted storage locations is mandatory.
        /// </summary>
        public override bool IsPublicDataSource { get { return false; } }

        /// <summary>
        /// Returns wether or not this is a community edition.
        /// </summary>
        public override bool IsCommunityEdition { get { return false; } }
        
        /// <summary>
        /// Returns wether or not this provider is imposing a maximum on the number of datasources joined.
        /// </summary>
        public override bool IsInfluencerMaximumNumberOfJoins { get { return true; } }
        
        /// <summary>
        /// Returns the group ID (GUID) this driver is placed in in the context sensitive discovery.
        /// </summary>
        public override Guid DiscoveryGroupId { get { return SerializableDatabaseGroup.GroupBusinessAppsDefaultId; } }

        /// <summary>
        /// Returns the display name for the group this driver is placed in in the context sensitive discovery.
        /// </summary>
        public override string DiscoveryGroupName { get { return "{res:fenladex_business_apps}"; } }

        /// <summary>
        /// Returns the sorting order the group this driver is placed in the discovery.
        /// </summary>
        public override int DiscoveryGroupSortingOrder { get { return 3000; } }

        /// <summary>
        /// Returns the reference to the 16x16 icon resource name in the group this driver is placed in in the context sensitive discovery.
        /// </summary>
        public override string DiscoveryGroupIconResourceName16 { get { return "business_apps_16.png"; } }

        /// <summary>
        /// Returns the reference to the 32x32 icon resource name in the group this driver is placed in in the context sensitive discovery.
        /// </summary>
        public override string DiscoveryGroupIconResourceName32 { get { return "business_apps_32.png"; } }

        /// <summary>
        /// Returns the sorting order in the group this driver is placed in in the context sensitive discovery.
        /// </summary>
        public override int DiscoveryDatabaseSortingOrder { get { return 1501; } }

        /// <summary />
        public MicrosoftOneNoteProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep) {
                }

        /// <summary>
        /// Settup service endpoints.
        /// </summary>
        protected override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Configure URLs of Microsoft OneNote provider.");

            // The base URL keeps its trailing slash. Callers that build paths use
            // GetApiBaseUrlTrimSlash, so a slash is not doubled. The base check runs only after
            // this URL is set.
            SetApiBaseUrl(owner, executionOptions, "https://www.onenote.com/api/v1.0/");

            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Returns the OAuth authentication endpoint.
        ///
        /// Verifies if connection attributes can override the default client ID. In that case, the default client is not used.
        /// </summary>
        public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes)
        {
            // The endpoint cannot be built before the connection manager exists. Without one, this
            // always throws with code itgenmoe002.
            if (this.Manager == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenmoe002", "The connection manager has not yet been initialized.", "Please initialize first and then get the OAuth authentication endpoint again.");

            string clientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);

            // A null secret is turned into an empty string, so ClientSecret is never null. Only a
            // non-empty secret is traced below.
            if (String.IsNullOrEmpty(clientSecret))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No overridden client secret.");

                clientSecret = "";
            }

            if (!String.IsNullOrEmpty(clientSecret))
                DraritixTrace.WriteLine(owner, executionOptions, "Non-empty client secret set.");

            OAuthAuthEndpoint result = new OAuthAuthEndpoint();

            result.ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);

            if (String.IsNullOrEmpty(result.ClientId))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No client ID specified in connection attributes. Fallback to standard client ID when available.");

                // Used when the connection attributes give no client ID, or an empty one.
                result.ClientId = "YOUR-CLIENT-ID";
            }

            result.ClientSecret = clientSecret;

            result.RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);

            if (String.IsNullOrEmpty(result.RedirectUrl))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No redirect URL specified in connection attributes. Fallback to standard redirect URL when available.");

                // Used when the connection attributes give no redirect URL, or an empty one.
                result.RedirectUrl = "https://clientredirect.example";
            }

            // The flow depends only on the secret. Without a secret the implicit grant flow is
            // used; with one, the authorization code grant flow.
            result.SetResponseType(owner, executionOptions,
                string.IsNullOrEmpty(clientSecret)
                    ? OAuthTokenResponseType.ImplicitGrantFlow
                    : OAuthTokenResponseType.AuthorizationCodeGrantFlow);

            // Both URLs use the "common" authority, so accounts from any directory can sign in.
            // The resource parameter these v1 endpoints expect is added in GetAuthenticationUrl.
            result.TokenUrl = "https://login.microsoftonline.com/common/oauth2/token";
            result.SetAuthenticationUrl(owner, executionOptions, "https://login.microsoftonline.com/common/oauth2/authorize");

            // No one-time password step is used for this service.
            result.TotpSecret = null;
            
            return result;
        }

        /// <summary>
        /// Verifies whether or not an object is licensed for use.
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
        {
            return true;
        }
        
        /// <summary>
        /// Invoked after the provider within the driver is opened.
        /// Throws an exception when opening fails.
        /// </summary>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            // The base open runs first. The profile lookup below comes after it, and an exception
            // from the base stops the open before "/me" is called.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Retrieve post login info on Microsoft OneNote provider.");

            ParameterList parameters = null;

            QueryObject queryObject = null;
            
            // Starts from the predefined settings with user caching disabled, merged for the API
            // result cache. The non-public flag is also passed, so profile data is treated as
            // sensitive.
            CacheSettings cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.ApiResultCache, IsPublicDataSource);

            // Map User
            User getCurrentUserResult = GetAndDeserializeJson<User>(owner, executionOptions, sqlExecutionStep, "/me", null, queryObject, null, cacheSettings, true, true, parameters, out ExecutionStatistics getCurrentUserApiStatistics, "Me");

            // A null profile fails the open with authentication code itgenmoe003. No user
            // information or data container ID is set in that case.
            if (getCurrentUserResult != null)
            {
                CurrentUser = getCurrentUserResult;

                // A null phone list gives null. Otherwise the numbers are joined, so ["a", "b"]
                // becomes "a, b".
                string phoneNumber =
                    CurrentUser.businessPhones == null
                        ? null
                        : StringifyFormat.JoinNull(", ",
                                      CurrentUser.businessPhones);

                DraritixTrace.WriteLine(owner, executionOptions, $"User: logon code '{GetUserLogOnCode(owner, executionOptions)}', phones {phoneNumber}, mobile {CurrentUser.mobilePhone}, email {CurrentUser.mail}.");

                // Only the first two characters of the preferred language are kept, so "nl-NL"
                // becomes "nl". A null, empty or one-character value falls back to "en".
                SetUserLanguageCode(owner, executionOptions, String.IsNullOrEmpty(CurrentUser.preferredLanguage) || CurrentUser.preferredLanguage.Length < 2
                                        ? "en"
                                        : CurrentUser.preferredLanguage.Substring(0, 2));

                // The logon name is userPrincipalName, or EmailAddress when that is null; "mail"
                // is not used for it. CompanyId is the user's id, so each user gets a data
                // container of their own.
                SetUserInformation(
                    owner, executionOptions,
                    new UserInformation(owner, executionOptions, CurrentUser.displayName, CurrentUser.userPrincipalName ?? CurrentUser.EmailAddress, GetUserLanguageCode(owner, executionOptions))
                    {
                        EmailAddress = CurrentUser.mail,
                        Id = CurrentUser.id,
                        FirstName = CurrentUser.givenName,
                        LastName = CurrentUser.surname,
                        Title = CurrentUser.jobTitle,
                        PhoneNumber = phoneNumber,
                        MobileNumber = CurrentUser.mobilePhone,
                        CompanyId = CurrentUser.id
                    });

                UserInformation userInformation = GetUserInformation(owner, executionOptions);
                
                // Because CompanyId comes from the profile id, a profile without an id fails here
                // with itgenmoe001.
                if (string.IsNullOrEmpty(userInformation?.CompanyId))
                    throw new DraritixSystemException(owner, executionOptions, "itgenmoe001",
                        "Can not determine data container ID due to missing company ID.");

                // The container ID is the trimmed API base URL, a slash and the user id. For id
                // "abc" that is the base URL without its trailing slash, followed by "/abc".
                SetDataContainerId(owner, executionOptions, () => $"{GetApiBaseUrlTrimSlash(owner, executionOptions)}/{userInformation?.CompanyId}");
                
                DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{DataContainerId}'.");
            }
            else
                throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenmoe003", null, null, null, null, null, null);
        }

        /// <summary>
        /// Returns the URL to use for authentication.
        /// </summary>
        protected override string GetAuthenticationUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes, string state, string redirectUri, bool forceLogOff, out OAuthAuthEndpoint oAuthAuthEndpoint)
        {
            return base.GetAuthenticationUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes, state, redirectUri, forceLogOff, out oAuthAuthEndpoint) + "&resource=https%3A%2F%2Fonenote.com%2F";
        }

        /// <summary>
        /// Returns the URL to use for logoff, so you are forced to authenticate with a different user.
        /// </summary>
        protected override string GetAuthenticationLogOffUrl()
        {
            // No log-off URL is offered, so a different user cannot be forced through a log-off
            // page.
            return null;
        }
        
        /// <summary>
        /// Returns the message to use for reporting incorrect user/password combinaties.
        /// </summary>
        protected override string GetInvalidPasswordMessage()
        {
            return "fenladex_microsoft_onenote_incorrect_user_pwd";
        }

        /// <summary>
        /// Returns whether or not partitions are supported in this provider. When true, partitions are expected to be registered.
        /// </summary>
        public override bool SupportsPartitions { get { return false; } }

        /// <summary>
        /// Returns wether or not the provider can work without any selected partition. Most providers are fine with this, but some require ate least one partition. Defaults to true.
        /// </summary>
        public override bool SupportsNoSelectedPartitions { get { return false; } }

        /// <summary>
        /// Returns wether or not the provider can work with multiple selected partitions. Defaults to true.
        /// </summary>
        /// <returns></returns>
        public override bool SupportsMultipleSelectedPartitions { get { return false; } }

        /// <summary>
        /// Wether or not the data model is static. This restricts the use of WHERE clauses. 
        /// </summary>
        public override bool IsDataModelStatic { get { return true; } }

        /// <summary>
        /// Returns the partitions server/database combinations to use in data warehousing solutions.
        /// </summary>
        public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
        {
            // The provider has no partitions (SupportsPartitions is false). It always returns an
            // empty partition list with status Completed.
            PartitionInfo getPartitionsResult = new PartitionInfo(owner, executionOptions, Manager, this);
            
            return (ActionResultStatus.Completed, getPartitionsResult);
        }

        /// <summary>
        /// Registers one table per entity in "$metadata" under the "OneNote" catalog, after the
        /// base registration. A failing table is traced and skipped, and the others are still
        /// registered.
        /// </summary>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            string catalogName = this.MainCatalog;
            
            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve metadata for '{catalogName}'.");

            int successCount = 0;

            int exceptionCount = 0;

            try
            {
                string metadataUrl = $"{GetApiBaseUrlTrimSlash(owner, executionOptions)}/$metadata";
                
                // Metadata caching comes from the provider's metadata cache settings, merged for
                // the API result cache with the non-public flag.
                foreach (OData.EdmEntityInformation table in RetrieveMetadataFromUrl(owner, executionOptions, sqlExecutionStep, metadataUrl, $"Metadata{catalogName}", GetMetadataCacheSettings(owner, executionOptions).CloneAndMerge(owner, executionOptions, CacheType.ApiResultCache, IsPublicDataSource), GetTableNameFuncs(owner, executionOptions)))
                {
                    try
                    {
                        DatabaseColumnDefinitionCollection fields = table.Fields;

                        // The name is lower-cased. It is used both as the name in the source and
                        // as the qualified table name, so entities that differ only in letter case
                        // get the same name.
                        string objectNameInSource = table.Name.ToLower();
                        string selectFromUrl = table.Url;
                        string databaseModelName = null;
                        string accessPoint = null;
                        string partitionNameInSource = null;
                        string schemaNameInSource = null;

                        ODataObjectDefinition registerTable = new ODataObjectDefinition(
                            owner, executionOptions,
                            selectFromUrl,
                            selectFromUrl,
                            selectFromUrl,
                            selectFromUrl,
                            null,
                            null,
                            null,
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            catalogName,
                            databaseModelName,
                            objectNameInSource,
                            table.ObjectType,
                            accessPoint,
                            objectNameInSource,
                            null,
                            partitionNameInSource,
                            null,
                            schemaNameInSource,
                            null,
                            null,
                            null,
                            null,
                            // rowCountEstimate
                            true,
                            table.CanInsert,
                            table.CanUpdate,
                            table.CanDelete,
                            // readmodifywrite
                            null,
                            // isobjectuseunlicensed
                            null,
                            // requiresfieldselections
                            true,
                            // alwaysslicebymonths
                            false,
                            null,
                            GenericProvider.STATIC_AVG_LATENCY_MS,
                            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                            table.Parameters,
                            null,
                            null,
                            true,
                            false,
                            table.CanFilter
                        );

                        // This runs before SetFields, so the registered definition always carries
                        // nullable columns, whatever the metadata declares.
                        foreach (DatabaseColumn column in fields)
                        {
                            // Microsoft defines non-nullable fields which are actually nullable.
                            column.Nullable = true;
                        }

                        registerTable.SetFields(owner, executionOptions, fields);
                        
                        string tableName = ObjectDefinition.Qualify(owner, executionOptions, sqlExecutionStep, catalogName, null, objectNameInSource, this);

                        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, tableName, registerTable);

                        successCount++;
                    }
                    catch (Exception exception)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieval of one table failed: Ignoring exception: {exception.Message}.");

                        exceptionCount++;
                    }
                }
            }
            catch (Exception exception)
            {
                // Cancellation is rethrown and is never swallowed. Any other failure is only
                // traced, and tables added before the failure stay registered.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieval of tables failed: Ignoring exception: {exception.Message}");

                exceptionCount++;
            }
        }

        /// <summary>
        /// Leaves out the nested properties under createdByUser and lastModifiedByUser. The names
        /// are compared case-sensitively. A top-level property has a null parent, so it is always
        /// kept, including the two properties with these names.
        /// </summary>
        protected override bool ShouldUseProperty(GlobalState owner, ExecutionOptions executionOptions, string tableName, IEdmProperty edmProperty, IEdmProperty parentEdmProperty)
        {
            if (parentEdmProperty?.Name == "createdByUser")
                return false;

            if (parentEdmProperty?.Name == "lastModifiedByUser")
                return false;

            return true;
        }
    }
}
