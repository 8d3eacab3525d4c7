/*
 * Exposes a JSON-over-HTTP provider with OAuth that maps three REST resources of the LinkedIn v1
 * API onto static tables in a single catalog: the signed-in member's profile, their connections
 * and the updates of one fixed company. RegisterDataContainerMetadata declares these tables and
 * their typed fields, and CheckUrls sets the API root before the base class continues its URL
 * setup. After the connection opens, OnAfterOpenInternal fetches the member's basic profile, keeps
 * it in BasicProfile and the User* properties, publishes user information and derives the data
 * container ID from the base URL and the company ID. ExecuteTable and
 * AddProviderPropertiesToException later read that stored state, so both rely on the open step
 * having run first.
 */
using Draritix.Basics;
using Draritix.Data.Providers.LinkedIn.People;
using Draritix.Data.Providers.OData;

using System;
using System.Collections.Generic;
using System.Security.Cryptography;


namespace Draritix.Data.Providers.LinkedIn
{
    /// <summary>
    /// LinkedIn provider.
    /// </summary>
    public class LinkedInProvider : JsonProviderFromHttpWithOAuthBase
    {
        /// <summary>
        /// Trace and error keys passed to DraritixTrace and to the exceptions thrown below; each
        /// key tags a different message site in this class.
        /// </summary>
        private const string FenladexLin001Key                                = "itgenlin001";
        private const string FenladexLin010Key                                = "itgenlin010";
        private const string FenladexLin014Key                                = "itgenlin014";
        private const string FenladexLin015Key                                = "itgenlin015";
        private const string FenladexLin016Key                                = "itgenlin016";
        private const string FenladexLin017Key                                = "itgenlin017";
        private const string FenladexLin018Key                                = "itgenlin018";

        /// <summary>
        /// Serves both as the catalog name of every registered table and as the provider's Name.
        /// </summary>
        private const string TechnicalNameProvider                         = "LinkedIn";
        /// <summary>
        /// Set from the basic profile in OnAfterOpenInternal and copied into exception data by
        /// AddProviderPropertiesToException; until a successful open it keeps its default (null, or
        /// 0 for the connection count).
        /// </summary>
        protected string UserHeadline { get; set; }
        protected int UserNumberOfConnections { get; set;  }

        protected string UserPublicProfileUrl { get; set; }

        /// <summary>
        /// Last deserialized profile; the thumbnail action in ExecuteTable reads its pictureUrl.
        /// </summary>
        private BasicProfile BasicProfile { get; set; }

        protected override string MainCatalog => TechnicalNameProvider;

        /// <summary>
        /// The base registration runs first, then three entities are added under the People and
        /// Companies schemas, each backed by a relative service URL, and then typed fields are
        /// declared for each of them.
        /// </summary>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            var mainCatalog = MainCatalog;
            var defaultCatalogs = new DatabaseCatalogs();

            // The Me table reads the signed-in member (/people/~); the :(...) part picks the
            // returned fields, nested selectors such as location:(name,country:(code)) pull in
            // sub-objects, and format=json asks for a JSON response.
            AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                           mainCatalog, "People", "Me", "table", "{res:fenladex_linkedin_me}",
                           metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: null, fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
                           staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
                           serviceUrl: "/people/~:(id," +
                                                       "first-name,last-name,maiden-name," +
                                                       "formatted-name," +
                                                       "phonetic-first-name,phonetic-last-name,formatted-phonetic-name" +
                                                       ",headline,industry,current-share," +
                                                       "num-connections,num-connections-capped,summary,specialties,picture-url,picture-urls::(original),site-standard-profile-request,api-standard-profile-request,public-profile-url,email-address," +
                                                       "location:(name,country:(code))," +
                                                       "positions:(id,title,summary))" +
                                                   "?format=json");

            // Requests only three selectors per connection, matching the three fields declared for
            // this table below.
            AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                           mainCatalog, "People", "MyConnections", "table", "{res:fenladex_linkedin_my_connections}",
                           metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: null, fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
                           staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
                           serviceUrl: "/people/~/connections:(headline,first-name,last-name)?format=json");

            // Reads updates for one company whose ID is fixed in the path, with count=10 limiting
            // each response to ten updates.
            AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                           mainCatalog, "Companies", "VveCompanyUpdates", "table", "{res:fenladex_linkedin_company_updates}",
                           metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: null, fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
                           staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
                           serviceUrl: "/companies/3306693/updates?count=10&format=json"
                           );

            // AddField takes the catalog, schema and table in the order AddODataEntity above names them.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, "People", "Me", "headline", "string", true);

            // These field names are written without hyphens (firstname), unlike the selectors in
            // the service URL (first-name).
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, "People", "MyConnections", "headline", "string", true);
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, "People", "MyConnections", "firstname", "string", true);
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, "People", "MyConnections", "lastname", "string", true);

            // The company-update table declares four fields: three booleans and one int32 like
            // count.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog,
                     "Companies", "VveCompanyUpdates", "isCommentable", "boolean", true);
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog,
                     "Companies", "VveCompanyUpdates", "isLikable", "boolean", true);
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog,
                     "Companies", "VveCompanyUpdates", "isLiked", "boolean", true);
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog,
                     "Companies", "VveCompanyUpdates", "numLikes", "int32", true);
        }

        /// <summary>
        /// Initializes a new instance of the LinkedIn provider class.
        /// </summary>
        public LinkedInProvider(GlobalState           owner,
                                ExecutionOptions      executionOptions,
                                SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Puts the provider in the shared 'various' discovery group; 7000 orders the group and
        /// 1200 orders this entry within listings.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;
        public override string DiscoveryGroupName => "{res:fenladex_various}";
        public override int DiscoveryGroupSortingOrder => 7000;
        public override string DiscoveryGroupIconResourceName16 => "various_16.png";
        public override string DiscoveryGroupIconResourceName32 => "various_32.png";
        public override int DiscoveryDatabaseSortingOrder => 1200;

        #region Provider specifics

        /// <summary>
        /// Gets the the technical name, e.g. LinkedIn.
        /// </summary>
        public override string Name             => TechnicalNameProvider;

        /// <summary>
        /// Gets the display name in the user interface.
        /// </summary>
        public override string DisplayName      => "LinkedIn";

        private readonly string _shortname         = "linkedin";
        public override string ShortName        => _shortname;

        /// <summary>
        /// Gets the abbreviation for ADO.NET-style connection strings.
        /// </summary>
        public override string Abbreviation     => "lkn";

        /// <summary>
        /// Gets the description for this provider.
        /// </summary>
        public override string Description      => "{res:fenladex_linkedin_provider_description}";
        private readonly string _documentation     = "https://developer.linkedin.com/rest-reference";

        /// <summary>
        /// Gets the link to the documentation.
        /// </summary>
        public override string Documentation    => this._documentation;

        /// <summary>
        /// Gets the link to the vendor's middleware API.
        /// </summary>
        private readonly string _technicalDocumentationUrl = "https://developer.linkedin.com/";
        public override string PlatformTechnicalDocumentationURL => _technicalDocumentationUrl;

        /// <summary>
        /// No default logon code or password is supplied, and both credential fields use
        /// Editability.Auto.
        /// </summary>
        private readonly string _defaultUserLogonCode = null;
        public override string DefaultUserLogonCode => _defaultUserLogonCode;

        private readonly string _defaultPassword = null;
        public override string DefaultPassword => _defaultPassword;

        private readonly Editability _userLogonCodeMode = Editability.Auto;
        public override Editability UserLogonCodeMode => this._userLogonCodeMode;

        private readonly Editability _passwordMode = Editability.Auto;
        public override Editability PasswordMode => this._passwordMode;

        /// <summary>
        /// Fixed GUID, so every instance reports the same default connection ID.
        /// </summary>
        private readonly Guid _defaultConnectionId = new Guid("31310BB3-C698-4990-A36E-76E5BF63808F");
        public override Guid DefaultConnectionId => _defaultConnectionId;

        /// <summary>
        /// The logon code and password fields are labelled as client ID and client secret through
        /// resource keys.
        /// </summary>
        private readonly string _userLogOnCodeLabel = "{res:fenladex_linkedin_client_id_label}";
        public override string UserLogOnCodeLabel => _userLogOnCodeLabel;

        /// <summary>
        /// Gets the label to use for the password field.
        /// </summary>
        private readonly string _passwordLabel = "{res:fenladex_linkedin_client_secret_label}";
        public override string PasswordLabel => this._passwordLabel;

        private readonly string _passwordHint = "{res:fenladex_linkedin_client_secret_hint}";
        public override string PasswordHint => this._passwordHint;

        private readonly string _iconResourceName16 = "linkedin_16.png";
        public override string IconResourceName16 => this._iconResourceName16;

        private readonly string _iconResourceName32 = "linkedin_32.png";
        public override string IconResourceName32 => this._iconResourceName32;

        private readonly string _userLogonCodeHint = "{res:fenladex_linkedin_client_id_hint}";
        public override string UserLogonCodeHint => this._userLogonCodeHint;

        /// <summary>
        /// Gets the URL of the documentation area.
        /// </summary>
        private readonly string _documentationUrl = "https://www.vendor.example/Product/Connectors/LinkedIn";
        public override string DocumentationURL => _documentationUrl;

        /// <summary>
        /// Gets the URL to download this app.
        /// </summary>
        private readonly string _downloadImplementationUrl = "https://www.vendor.example/Services/User-portal";
        public override string DownloadImplementationURL => _downloadImplementationUrl;

        /// <summary>
        /// Gets whether this provider is allowed in production environments.
        /// </summary>
        public override bool IsProductionUseAllowed => true;

        /// <summary>
        /// Gets whether this provider is a public data source.
        /// </summary>
        public override bool IsPublicDataSource => false;

        /// <summary>
        /// Licensing flags: the provider is available in the community edition.
        /// </summary>
        public override bool IsCommunityEdition => true;

        public override bool IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// Returns true for every object and query, whatever the arguments.
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Configures the URLs of the REST API.
        /// </summary>
        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Sets the v1 API root first and only then hands over to the base class, so the base
            // URL setup runs with this root already in place.
            DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of LinkedIn provider.", FenladexLin015Key);

            SetApiBaseUrl(owner, executionOptions, "https://api.linkedin.com/v1");

            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// A null apiUrl is rejected with a translated SQL exception; otherwise neither apiUrl nor
        /// the connection attributes affect the result, and every call returns an endpoint with the
        /// same values.
        /// </summary>
        public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState                owner,
                                                                         ExecutionOptions           executionOptions,
                                                                         SqlExecutionStep      sqlExecutionStep,
                                                                         string                     apiUrl,
                                                                         ConnectionStringAttributes connectionAttributes)
        {
            if (apiUrl == null)
            {
                throw new DraritixSqlException(owner, executionOptions, FenladexLin010Key, ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lin010_user_message"));
            }

            #region OAuth2 end points for LinkedIn
            // Uses the implicit grant response type together with the OAuth 2 authorization and
            // access-token URLs; the client ID, secret and redirect URL are fixed literals.
            return new OAuthAuthEndpoint()
            {
                ClientId             = "YOUR_CLIENT_ID",
                ClientSecret         = "YOUR_CLIENT_SECRET",
                RedirectUrl          = "https://webservice.vendor.example",
                ResponseType         = OAuthTokenResponseType.ImplicitGrantFlow,
                TokenUrl             = "https://www.linkedin.com/uas/oauth2/accessToken",
                AuthenticationUrl    = "https://www.linkedin.com/uas/oauth2/authorization"
            };
            #endregion
        }

        /// <summary>
        /// Runs after the base open: fetches a subset of profile fields, stores them, publishes
        /// user information and sets the data container ID; a null profile ends the open with an
        /// authentication exception.
        /// </summary>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on LinkedIn provider.", FenladexLin016Key);

            ParameterList parameters = null;
            QueryObject   queryObject     = null;

            // Cloned from the predefined settings with user caches disabled, then merged with
            // CacheType.Temporary and the provider's public flag, which is false here.
            CacheSettings cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

            // Retries are allowed on connection loss and are not blocked on authentication
            // failure; no object definition, query object or parameters take part in this call.
            BasicProfile basicProfileJson = GetAndDeserializeJson<BasicProfile>(
                owner, executionOptions, sqlExecutionStep,
                relativeUrl: "/people/~:(id,num-connections,picture-url,headline,first-name,last-name,formatted-name,email-address,site-standard-profile-request,public-profile-url)?format=json",
                objectDefinition:  null,
                queryObject:       queryObject,
                partitionCode:         null,
                cacheSettings:         cacheSettings,
                allowRetryOnConnectionLoss: true,
                preventRetryOnAuthenticationFailure: false,
                parameters:            parameters,
                executionStatistics: out _);

            if (basicProfileJson != null)
            {
                BasicProfile = basicProfileJson;

                // These copies feed AddProviderPropertiesToException, which reads these properties
                // rather than BasicProfile.
                UserHeadline = BasicProfile.headline;

                UserNumberOfConnections = BasicProfile.numConnections;
                UserPublicProfileUrl = BasicProfile.publicProfileUrl;
                // The language is fixed to "en" instead of being read from the profile.
                UserLanguageCode = "en";

                // The formatted name becomes the user's name and the connection's logon code is
                // passed in; company ID and name are set to literal text.
                SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, BasicProfile.formattedName, GetUserLogOnCode(owner, executionOptions), UserLanguageCode)
                {
                    EmailAddress = BasicProfile.emailAddress,

                    LinkedIn = BasicProfile.publicProfileUrl,
                    PictureUrl = BasicProfile.pictureUrl,

                    CompanyId = "Your company id.",
                    CompanyName = "Your company id."
                });

                // The data container ID below is built from the company ID, so an empty one stops
                // the open with a system exception.
                if (string.IsNullOrEmpty(UserInformation?.CompanyId))
                {
                    throw new DraritixSystemException(owner, executionOptions, FenladexLin001Key, "Can not determine data container ID due to missing company ID.");
                }

                // Passed as a delegate: a base URL ending in 'v1/' is trimmed to end in 'v1', and
                // then '/' plus the company ID is appended.
                SetDataContainerId(owner, executionOptions, () => GetApiBaseUrlTrimSlash(owner, executionOptions, null) + @"/" + UserInformation?.CompanyId);
                DraritixTrace.WriteLine(owner, executionOptions, "Data container ID is '" + DataContainerId + "'.", FenladexLin017Key);
            }
            else
            {
                // A missing profile response is reported as an authentication failure.
                throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, FenladexLin014Key, null, null, null, null, null, null);
            }
        }

        protected override string GetAuthenticationUrl(GlobalState                owner,
                                                       ExecutionOptions           executionOptions,
                                                       SqlExecutionStep      sqlExecutionStep,
                                                       ConnectionStringAttributes connectionAttributes,
                                                       string                     state,
                                                       string redirectUri, bool forceLogOff,
                                                       out OAuthAuthEndpoint oAuthAuthEndpoint)
        {
            // Keeps the caller's state when one is given; otherwise 16 random bytes become a
            // 32-character hex string.
            string stateValue = !string.IsNullOrEmpty(state)
                                ? state
                                : Convert.ToHexString(RandomNumberGenerator.GetBytes(16));

            // The base URL is built from the state argument as passed in, and the chosen state
            // value is then appended URL-escaped as a state parameter.
            return base.GetAuthenticationUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes, state, redirectUri, forceLogOff, out oAuthAuthEndpoint) + "&state=" + Uri.EscapeDataString(stateValue);
        }

        /// <summary>
        /// No log-off URL is provided for this service.
        /// </summary>
        protected override string GetAuthenticationLogOffUrl()
        {
            return null;
        }

        protected override string GetInvalidPasswordMessage()
        {
            // Returns a resource key, not message text.
            return "fenladex_linkedin_incorrect_user_pwd";
        }

        public override (ActionResultStatus, ResultSet) ExecuteTable (GlobalState owner,
                                                                                                   ExecutionOptions      executionOptions,
                                                                                                   SqlExecutionStep sqlExecutionStep,
                                                                                                   string action,
                                                                                                   ParameterList   parameters,
                                                                                                   string                callSafeNameOverrule = null)
        {
            // Before the connection is opened every action goes to the base implementation,
            // because the thumbnail row needs the profile that is loaded on open.
            if (!IsOpened)
            {
                return base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
            }

            // The thumbnail action answers with one row of three columns: MIME type, image bytes
            // and picture URL.
            if (action == "GetCurrentUserThumbnail")
            {
                // The capacity of 3 matches the three columns added below.
                DatabaseColumnDefinitionCollection resultColumnDefinitions = new DatabaseColumnDefinitionCollection(3);
                {
                    int index = 0;

                    resultColumnDefinitions.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, index++, "mimeType", "string", "varchar2"));
                    resultColumnDefinitions.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, index++, "bytes", "byte[]", "blob"));
                    resultColumnDefinitions.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, index++, "pictureUrl", "string", "varchar2"));
                }

                IList<ISparseArray> rows = new List<ISparseArray>(1);
                ISparseArray thumbnailRow = new SparseArray();
                thumbnailRow.Add(owner, executionOptions, "image/png");
                // The bytes column stays null, so only the URL carries the picture; the MIME type
                // is always image/png, whatever the actual image is.
                thumbnailRow.Add(owner, executionOptions, (object)null);
                thumbnailRow.Add(owner, executionOptions, BasicProfile.pictureUrl);
                rows.Add(thumbnailRow);

                return (
                           ActionResultStatus.Successful,
                           new ResultSet(owner,
                                         executionOptions,
                                         Manager,
                                         resultColumnDefinitions,
                                         rows));
            }

            // Any other action falls through to the base implementation.
            return base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
        }
        
        #region Partitions
        /// <summary>
        /// Gets whether this provider supports partitions.
        /// </summary>
        public override bool SupportsPartitions => false;

        /// <summary>
        /// Gets whether this provider supports selecting no partitions.
        /// </summary>
        public override bool SupportsNoSelectedPartitions => false;

        /// <summary>
        /// Gets whether this provider supports selecting a subset instead of all or no partitions.
        /// </summary>
        public override bool SupportsMultipleSelectedPartitions => false;

        /// <summary>
        /// The table set is the fixed one registered in RegisterDataContainerMetadata.
        /// </summary>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Gets the partitions of this ODataProvider that is supporting a flat file structure.
        /// </summary>
        public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
        {
            // No partitions.
            return (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
        }
        #endregion
        
        /// <summary>
        /// Null means no specific EDM version is requested.
        /// </summary>
        private readonly int? _supportedEdmVersion = null;
        /// <summary>
        /// Gets the supported EDM version.
        /// Set this in case of problems with LINQ Compiler.
        /// </summary>
        public override int? SupportedEdmVersion => _supportedEdmVersion;

        /// <summary>
        /// Adds the stored user headline, connection count and profile URL to ex.Data after the
        /// base properties; an error while doing so is traced and stored as a string entry instead
        /// of being thrown, so the original exception still propagates.
        /// </summary>
        protected override void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics executionStatistics, Exception ex)
        {
            base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

            try
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-linkedin-user-headline",
                                         UserHeadline);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-linkedin-user-number-connections",
                                         UserNumberOfConnections);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-linkedin-user-public-profile-url",
                                         UserPublicProfileUrl);
            }
            catch (Exception exceptionAdditionalProperties)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {exceptionAdditionalProperties}", FenladexLin018Key);

                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-linkedin-add-properties-error",
                                         exceptionAdditionalProperties.ToString());
            }
        }
    }
}
