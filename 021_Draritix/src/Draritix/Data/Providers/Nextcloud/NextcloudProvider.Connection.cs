using System.Globalization;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Swagger.Http;
using Newtonsoft.Json.Linq;
using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.Nextcloud
{
    /// <summary>
    /// The Nextcloud data provider.
    /// </summary>
    public partial class NextcloudProvider
        : SwaggerHttpProvider
        , IFileManagementProvider
        , IConnectionDataProvider
        , IDmlProvider
        , IFileManagementWebAddressProvider
    {
        private readonly object syncLock = new();

        /// <summary>
        /// One configuration instance per provider; FailOnInsufficientRights changes it in place.
        /// </summary>
        private readonly HttpWorkerConfig workerConfig = new NoCacheHttpWorkerConfig();

        /// <summary>
        /// Matches the default of 100 on the "page-size-rows" attribute.
        /// </summary>
        private int numberOfRowsPerPage = 100;

        /// <summary>
        /// App IDs are matched without regard to case.
        /// </summary>
        private HashSet<string> enabledApplicationSet = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Instantiates a new instance.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        public NextcloudProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Unique name of the data provider.
        /// </summary>
        public override string Name => "Nextcloud";

        /// <summary>
        /// Displayable name.
        /// </summary>
        public override string DisplayName => "{res:fenladex_nextcloud}";

        /// <summary>
        /// Short name of the data provider.
        /// </summary>
        public override string ShortName => "ncl";

        /// <summary>
        /// Short name of the data provider, specifically targeted for avatar_[short_name_lowercase] and 'unclassified_[short_name_lowercase]'.
        /// </summary>
        public override string Abbreviation => "ncl";

        /// <summary>
        /// Short name of the data provider for use within resource file names.
        /// </summary>
        public override string ShortNameResource => "ncl";

        /// <summary>
        /// Longer description.
        /// </summary>
        public override string? Description => "{res:fenladex_nextcloud_provider_description_text}";

        /// <summary>
        /// Documentation on how to connect.
        /// </summary>
        public override string? Documentation => "The password is an app password generated under Settings, Security, Devices and sessions of the Nextcloud account, not the password of the account itself.";

        /// <summary>
        /// Location of vendor's technical documentation.
        /// </summary>
        public override string? PlatformTechnicalDocumentationURL => "https://docs.nextcloud.com/server/latest/developer_manual/client_apis/index.html";

        /// <summary>
        /// Location of vendor's technical support by email address.
        /// </summary>
        public override string? PlatformTechnicalSupportEmailAddress => null; // Not known.

        /// <summary>
        /// Location of vendor's technical support by website.
        /// </summary>
        public override string? PlatformTechnicalSupportUrl => "https://help.nextcloud.com/";

        /// <summary>
        /// Location of vendor's technical support by phone.
        /// </summary>
        public override string? PlatformTechnicalSupportPhoneNumber => null; // Not known.

        /// <summary>
        /// Location of vendor's technical support on the Discord community.
        /// </summary>
        public override string? PlatformTechnicalSupportDiscordCommunity => null; // Not yet known.

        /// <summary>
        /// Location of vendor's functional documentation.
        /// </summary>
        public override string? PlatformFunctionalDocumentationURL => "https://docs.nextcloud.com/server/latest/user_manual/";

        /// <summary>
        /// Location of vendor's functional support by email address.
        /// </summary>
        public override string? PlatformFunctionalSupportEmailAddress => null; // Does not exist.

        /// <summary>
        /// Location of vendor's functional support by website.
        /// </summary>
        public override string? PlatformFunctionalSupportUrl => "https://help.nextcloud.com/";

        /// <summary>
        /// Location of vendor's functional support by phone.
        /// </summary>
        public override string? PlatformFunctionalSupportPhoneNumber => null; // Does not exist.

        /// <summary>
        /// Location of vendor's functional support on the Discord community.
        /// </summary>
        public override string? PlatformFunctionalSupportDiscordCommunity => null; // Not yet known.

        /// <summary>
        /// Location of vendors platform marketplace.
        /// </summary>
        public override string? PlatformMarketplaceUrl => "https://apps.nextcloud.com/";

        /// <summary>
        /// Default user log on code.
        /// </summary>
        public override string? DefaultUserLogonCode => null;

        /// <summary>
        /// Default password.
        /// </summary>
        public override string? DefaultPassword => null;

        /// <summary>
        /// User logon code mode.
        /// </summary>
        public override Editability UserLogonCodeMode => Editability.Auto;

        /// <summary>
        /// Password mode.
        /// </summary>
        public override Editability PasswordMode => Editability.Auto;

        /// <summary>
        /// Unique identifier for the default connection.
        /// </summary>
        public override Guid DefaultConnectionId => Guid.Parse("D22C5C99-B44E-425F-9148-3CB6C628FC50");

        /// <summary>
        /// Sub-translation for the user log on code.
        /// </summary>
        public override string UserLogOnCodeLabel => "{res:fenladex_nextcloud_user_name}";

        /// <summary>
        /// Sub-translation for the password hint.
        /// </summary>
        public override string PasswordLabel => "{res:fenladex_nextcloud_app_password}";

        /// <summary>
        /// Hint for the password.
        /// </summary>
        public override string PasswordHint => "{res:fenladex_nextcloud_app_password_hint}";

        /// <summary>
        /// Hint for the user log on code.
        /// </summary>
        public override string UserLogonCodeHint => null; // Not known.

        /// <summary>
        /// Resource name of 16px PNG of corporate logo.
        /// </summary>
        public override string IconResourceName16 => "nextcloud_16.png";

        /// <summary>
        /// Resource name of 32px PNG of corporate logo.
        /// </summary>
        public override string IconResourceName32 => "nextcloud_32.png";

        /// <summary>
        /// Implementation of how to get an API key.
        /// </summary>
        public override string? DocumentationURL => null;

        /// <summary>
        /// Location to download the provider implementation.
        /// </summary>
        public override string? DownloadImplementationURL => null;

        /// <summary>
        /// Name of resource with icon for the discovery group.
        /// </summary>
        public override string? DiscoveryGroupIconResourceName16 => "business_apps_16.png";

        /// <summary>
        /// Name of resource with icon for the discovery group.
        /// </summary>
        public override string? DiscoveryGroupIconResourceName32 => "business_apps_32.png";

        /// <summary>
        /// Is it allowed to use it in production environments?
        /// </summary>
        public override bool IsProductionUseAllowed => true;

        /// <summary>
        /// Is it obtainable without some sort of (paid) membership?
        /// </summary>
        public override bool IsPublicDataSource => false;

        /// <summary>
        /// Discretions Draritix Platform could make that are not applicable to all users.
        /// </summary>
        public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => global::Discretion.DiscretionTypes2.DiscretionByColumn;

        /// <summary>
        /// Is this a community edition that could be possibly licensed?
        /// </summary>
        public override bool IsCommunityEdition => true;

        /// <summary>
        /// Does this provider impose a limit on the maximum number of joins?
        /// </summary>
        public override bool IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// EDM version supported.
        /// </summary>
        public override int? SupportedEdmVersion => null;

        /// <summary>
        /// Default number of rows per page.
        /// </summary>
        public override int PageSize => NumberOfRowsPerPage;

        /// <summary>
        /// Default number of rows per page.
        /// </summary>
        /// <remarks>
        /// Configured as 100.
        /// </remarks>
        public int NumberOfRowsPerPage
        {
            get => numberOfRowsPerPage;
            private set => numberOfRowsPerPage = value;
        }

        /// <summary>
        /// Default number of HTTP requests allowed per time slot.
        /// </summary>
        public override int? DefaultSlotbasedRateLimitSlots => 60 * 100;

        /// <summary>
        /// Used time slot length when generating information on rate limit structures.
        /// </summary>
        public override long DefaultSlotbasedRateLimitLengthSpecificationMs => 60_000; // 1 minute

        /// <summary>
        /// Default time slot length for which HTTP requests are limited.
        /// </summary>
        public override long DefaultSlotbasedRateLimitLengthMs => 61_000; // 1 minute and small margin

        /// <summary>
        /// Returns whether an HTTP 401 or 403 response raises an error.
        /// </summary>
        public bool FailOnInsufficientRights
        {
            // True only when neither 401 nor 403 is ignored; if the flags are set elsewhere to
            // different values, this reads false.
            get => !HttpWorkerConfig.IgnoreHttp401Errors && !HttpWorkerConfig.IgnoreHttp403Errors;
            set
            {
                // Both flags always move together.
                HttpWorkerConfig.IgnoreHttp401Errors = !value;
                HttpWorkerConfig.IgnoreHttp403Errors = !value;
            }
        }

        /// <summary>
        /// Returns the identifier of the provider discovery group.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        /// <summary>
        /// Returns the name of the provider discovery group.
        /// </summary>
        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

        /// <summary>
        /// Returns the sorting order when displaying the discovery databases.
        /// </summary>
        public override int DiscoveryGroupSortingOrder => 3000;

        /// <summary>
        /// Returns the sorting order when displaying the discovery databases.
        /// </summary>
        public override int DiscoveryDatabaseSortingOrder => 4500;

        /// <summary>
        /// Returns whether properties will be named using the camelCase syntax.
        /// </summary>
        protected override bool UseNewJsonPathSyntax => true;

        /// <summary>
        /// Returns the HTTP worker configuration.
        /// </summary>
        protected override HttpWorkerConfig HttpWorkerConfig => workerConfig;

        /// <inheritdoc/>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
        {
            return true;
        }

        /// <summary>
        /// The server version retrieved after an OPEN.
        /// </summary>
        public string ServerVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// The applications enabled on the server.
        /// </summary>
        public IReadOnlyCollection<string> EnabledApplications => enabledApplicationSet;

        /// <summary>
        /// Returns the name of the server.
        /// </summary>
        protected string GetServerName(GlobalState owner, ExecutionOptions executionOptions)
        {
            return webAddress;
        }

        /// <summary>
        /// Sets the name of the server.
        /// </summary>
        protected void SetServerName(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            // Trimming lets a whitespace-only entry fail the required check in CheckUrls; null
            // stays null.
            webAddress = value?.Trim();
        }

        /// <inheritdoc />
        public override void CheckUrls(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep)
        {
            var serverName = GetServerName(owner, executionOptions);

            // SetServerName trims the value, so an address of only spaces also fails here.
            if (string.IsNullOrEmpty(serverName))
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgenncl001",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_field_required_par1").FormatSafe(ServerKey));
            }

            if (!serverName.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                && !serverName.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
               )
            {
                serverName = $"https://{serverName}";
            }

            // Several paths below already start with "/index.php/apps/...", so leaving this suffix
            // on the base would give "/index.php/index.php/...".
            if (serverName.EndsWith("/index.php", StringComparison.OrdinalIgnoreCase))
            {
                serverName = serverName.Substring(0, serverName.Length - "/index.php".Length);
            }

            // Every path below starts with "/", so a trailing slash on the base would produce "//"
            // in the request URL.
            serverName = serverName.TrimEnd('/');

            SetApiBaseUrl(owner, executionOptions, serverName);

            // Runs last, once the normalised base URL has been stored.
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Returns the provider attributes.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        public override ProviderAttributes GetProviderAttributes(
            GlobalState? owner,
            ExecutionOptions? executionOptions,
            SqlExecutionStep? sqlExecutionStep)
        {
            var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep)!;

            // Page size with a default of 100, shown in the Advanced category at order 100.
            result.Add(
                owner,
                executionOptions,
                new ProviderAttribute<int>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(NextcloudProvider),
                    "page-size-rows",
                    null,
                    "{res:fenladex_pae_page_size_rows}",
                    null,
                    (GlobalState? _, ExecutionOptions? _, SqlExecutionStep? _) => 100,
                    GetRowsPerPage,
                    SetRowsPerPage,
                    true,
                    true,
                    true,
                    false,
                    ProviderAttributeValueDisplaySecurityLevel.Show,
                    null,
                    100,
                    ProviderAttributeCategories.Advanced)
            );

            // A value of false sets both ignore flags, so 401 and 403 answers do not raise an
            // error.
            result.Add(
                owner,
                executionOptions,
                new ProviderAttribute<bool>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(NextcloudProvider),
                    "fail-on-insufficient-rights",
                    null,
                    "{res:fenladex_nextcloud_fail_on_insufficient_rights}",
                    null,
                    (GlobalState? _, ExecutionOptions? _, SqlExecutionStep? _) => false,
                    GetFailOnInsufficientRights,
                    SetFailOnInsufficientRights,
                    true,
                    true,
                    true,
                    false,
                    ProviderAttributeValueDisplaySecurityLevel.Show,
                    null,
                    101,
                    ProviderAttributeCategories.Advanced)
            );

            // Server address, shown first (order 1), with no default value.
            result.Add(owner, executionOptions,
                new ProviderAttribute<string>(
                   owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(NextcloudProvider),
                    ServerKey,
                    "{res:fenladex_nextcloud_server}",
                    "{res:fenladex_nextcloud_server_description}",
                    null,
                    (GlobalState? _, ExecutionOptions? _, SqlExecutionStep? _) => null,
                    GetServerNameSetting,
                    SetServerNameSetting,
                    false,
                    true,
                    true,
                    true,
                    ProviderAttributeValueDisplaySecurityLevel.Show,
                    null,
                    1,
                    null,
                    true,
                    false,
                    false,
                    false,
                    false,
                    default,
                    null,
                    true));

            return result;
        }

        /// <summary>
        /// Login to the data source with password.
        /// </summary>
        /// <remarks>
        /// Design how to handle the connection, e.g. using HTTP session cookies.
        /// </remarks>
        protected override bool Login(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            Credentials credentials)
        {
            // No session is set up here; the credentials go on every request in
            // AddAuthenticationToRequest.
            return true;
        }

        /// <inheritdoc />
        protected override void OnAfterOpenInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string? context
        )
        {
            // The base open runs first; the checks and the server info load below depend on it.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Retrieve post login info on Nextcloud provider.",
                "itgenncl002");

            var usernameOrEmail = GetUserLogOnCode(owner, executionOptions);

            if (string.IsNullOrEmpty(usernameOrEmail))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenncl003",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe004_user_message"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe004_hint"));
            }

            if (string.IsNullOrEmpty(Password))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenncl004",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe005_user_message"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe005_hint"));
            }

            SetUserLanguageCode(owner, executionOptions, "en");

            var serverName = GetServerName(owner, executionOptions);

            // The newline separates server and user, so "ab" + "c" and "a" + "bc" hash to
            // different values.
            var identityMd5 = Encryption.DetermineChecksum(owner, executionOptions, $"{serverName}\n{usernameOrEmail}") ?? string.Empty;

            // The container ID is scoped to one server and user pair, so data from different
            // accounts never shares an ID.
            SetDataContainerId(owner, executionOptions, () => $"nextcloud/{identityMd5}");

            DraritixTrace.WriteLine(owner, executionOptions, $"Nextcloud data container ID is '{DataContainerId}'.", "itgenncl005");

            // Runs after the data container ID is set.
            LoadServerInfo(
                owner,
                executionOptions,
                sqlExecutionStep);
        }

        /// <inheritdoc/>
        protected override void AddAuthenticationToRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IDraritixHttpRequest request
        )
        {
            // These checks repeat the ones made after open, with their own error codes, because
            // authentication is added per request.
            var usernameOrEmail = GetUserLogOnCode(owner, executionOptions);

            if (string.IsNullOrEmpty(usernameOrEmail))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenncl006",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe004_user_message"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe004_hint"));
            }

            if (string.IsNullOrEmpty(Password))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenncl007",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe005_user_message"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe005_hint"));
            }

            // Basic credentials are "user:password", and the scheme splits at the first colon, so
            // a colon may appear in the password but not in the user name. For example, "u" and
            // "p" give "u:p", which encodes to "dTpw".
            var credentialBase64 = $"{usernameOrEmail}:{Password}";

            // UTF-8 without a byte order mark, so no marker bytes end up in front of the user
            // name.
            var encoded = Convert.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes(credentialBase64));

            request.Headers.Add(Microsoft.Net.Http.Headers.HeaderNames.Authorization, "Basic " + encoded);

            // Sent on every request, not only on the /ocs/ paths.
            request.Headers.Add(OcsApiRequestHeader, "true");
        }

        /// <summary>
        /// Returns the translation key for an invalid password.
        /// </summary>
        /// <remarks>
        /// Can be overridden when the message is different, e.g. when three-steps authentication is used.
        /// </remarks>
        protected override string GetInvalidPasswordMessage()
        {
            return "fenladex_nextcloud_incorrect_credentials";
        }

        /// <summary>
        /// User mappings.
        /// </summary>
        internal string GetUserDetailsUrl()
        {
            // The limit comes from the page size; the offset always starts at 0.
            return
                $"/ocs/v2.php/cloud/users/details?format=json&{"limit"}={NumberOfRowsPerPage.ToString(CultureInfo.InvariantCulture)}&{"offset"}=0";
        }

        /// <summary>
        /// Group mappings.
        /// </summary>
        internal string GetGroupDetailsUrl()
        {
            return
                $"/ocs/v2.php/cloud/groups/details?format=json&{"limit"}={NumberOfRowsPerPage.ToString(CultureInfo.InvariantCulture)}&{"offset"}=0";
        }

        /// <summary>
        /// Group folder mappings.
        /// </summary>
        internal string GetGroupFoldersUrl()
        {
            // No "/index.php" or "/ocs" prefix; this path goes directly after the base URL.
            return
                "/apps/groupfolders/folders?format=json";
        }

        /// <summary>
        /// Table row mappings.
        /// </summary>
        internal string GetTableRowsUrl()
        {
            // "{table_id}" is left for the caller to fill in.
            return "/index.php/apps/tables/api/1/tables/{table_id}/rows?format=json";
        }

        /// <summary>
        /// Notes mappings.
        /// </summary>
        internal string GetNotesUrl() { return "/apps/notes/api/v1/notes"; }

        /// <summary>
        /// Note mappings.
        /// </summary>
        internal string GetNoteUrl() { return "/apps/notes/api/v1/notes/{note_id}"; }

        /// <summary>
        /// Deck board mappings.
        /// </summary>
        internal string GetBoardsUrl() { return "/index.php/apps/deck/api/v1.1/boards"; }

        /// <summary>
        /// Deck board mappings.
        /// </summary>
        internal string GetBoardUrl() { return "/index.php/apps/deck/api/v1.1/boards/{board_id}"; }

        /// <summary>
        /// Deck board stack mappings.
        /// </summary>
        internal string GetBoardStacksUrl() { return "/index.php/apps/deck/api/v1.1/boards/{board_id}/stacks"; }

        /// <summary>
        /// Message reaction mappings.
        /// </summary>
        internal string GetReactionUrl() { return "/ocs/v2.php/apps/spreed/api/v1/reaction/{token}/{message_id}?format=json"; }

        /// <summary>
        /// Room shares mappings.
        /// </summary>
        internal string GetChatShareUrl() { return "/ocs/v2.php/apps/spreed/api/v1/chat/{token}/share?objectType={object_type}&limit=200&format=json"; }

        /// <summary>
        /// Talk certificate expirations mappings.
        /// </summary>
        internal string GetCertificateExpirationUrl() { return "/ocs/v2.php/apps/spreed/api/v1/certificate/expiration?host={host}&format=json"; }

        /// <summary>
        /// Talk bridge room mappings.
        /// </summary>
        internal string GetBridgeUrl() => "/ocs/v2.php/apps/spreed/api/v1/bridge/{token}?format=json";

        /// <summary>
        /// Talk process state of a bridge room mappings.
        /// </summary>
        internal string GetBridgeProcessUrl() => "/ocs/v2.php/apps/spreed/api/v1/bridge/{token}/process?format=json";

        /// <summary>
        /// Talk reminders mappings.
        /// </summary>
        internal string GetReminderUrl() { return "/ocs/v2.php/apps/spreed/api/v1/chat/{token}/{messageId}/reminder?format=json"; }

        /// <summary>
        /// Talk room avatars mappings.
        /// </summary>
        internal string GetRoomAvatarUrl() { return "/ocs/v2.php/apps/spreed/api/v1/room/{token}/avatar"; }

        /// <summary>
        /// Talk proxy avatars mappings.
        /// </summary>
        internal string GetUserAvatarProxyUrl() { return "/ocs/v2.php/apps/spreed/api/v1/proxy/{token}/user-avatar/{size}?cloudId={cloudId}"; }

        /// <summary>
        /// Talk proxy avatars mappings.
        /// </summary>
        internal string GetNewUserAvatarProxyUrl() { return "/ocs/v2.php/apps/spreed/api/v1/proxy/new/user-avatar/{size}?cloudId={cloudId}"; }

        /// <summary>
        /// User in groups mappings.
        /// </summary>
        internal string GetGroupUsersDetailsUrl()
        {
            // The doubled braces leave a literal "{group_id}" placeholder in the result; the limit
            // is filled in now, e.g. "limit=100&offset=0".
            return
                $"/ocs/v2.php/cloud/groups/{{group_id}}/users/details?format=json&{"limit"}={NumberOfRowsPerPage.ToString(CultureInfo.InvariantCulture)}&{"offset"}=0";
        }

        /// <summary>
        /// Activities mappings.
        /// </summary>
        internal string GetActivityUrl() { return $"/ocs/v2.php/apps/activity/api/v2/activity?format=json&{"limit"}={NumberOfRowsPerPage.ToString(CultureInfo.InvariantCulture)}"; }

        internal string GetActivityFilterUrl()
        {
            // "{filter}" stays a literal placeholder, while the limit is filled in now from the
            // page size.
            return $"/ocs/v2.php/apps/activity/api/v2/activity/{{filter}}?format=json&{"limit"}={NumberOfRowsPerPage.ToString(CultureInfo.InvariantCulture)}";
        }

        /// <summary>
        /// Retrieval of users with which you can share.
        /// </summary>
        internal string GetShareesUrl() { return "/ocs/v2.php/apps/files_sharing/api/v1/sharees?format=json&search={search}&itemType={item_type}"; }

        /// <summary>
        /// Listing of users with which you can share.
        /// </summary>
        internal string GetRecommendedShareesUrl() { return "/ocs/v2.php/apps/files_sharing/api/v1/sharees_recommended?format=json&itemType={item_type}"; }

        /// <summary>
        /// Path for read write access.
        /// </summary>
        internal string GetDavFilesUrl(GlobalState owner, ExecutionOptions executionOptions)
        { return $"/remote.php/dav/files/{GetUserLogOnCode(owner, executionOptions)}/{{path}}"; }

        /// <summary>
        /// Derives a camel case name from a dash-separated operation identifier.
        /// </summary>
        private static string ToCamelCaseOperationName(GlobalState owner, ExecutionOptions executionOptions, string operationId)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(operationId))
            {
                return operationId;
            }

            var parts = operationId.Split('-');

            var prefix = parts[0];

            // The length guard keeps a prefix of just "api" from being emptied; "notesapi" becomes
            // "notes".
            if (prefix.EndsWith("api", StringComparison.OrdinalIgnoreCase) && prefix.Length > "api".Length)
            {
                prefix = prefix.Substring(0, prefix.Length - "api".Length);
            }

            var remainder = parts.Skip(1).ToList();

            // Only leading ignored words are dropped; the same words later in the ID are kept.
            while (remainder.Count > 0 && IgnoredNameWords.Contains(remainder[0], StringComparer.OrdinalIgnoreCase))
            {
                remainder.RemoveAt(0);
            }

            // "all" or "current" is dropped only when it is the sole remaining word, so
            // "usersapi-all" falls back to the prefix "users".
            if (remainder.Count == 1
                && (string.Equals(remainder[0], "all", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(remainder[0], "current", StringComparison.OrdinalIgnoreCase)
                   )
               )
            {
                remainder.Clear();
            }

            // With no words left, the prefix names the result; otherwise the remaining words are
            // joined with dashes.
            var name = remainder.Count == 0 ? prefix : string.Join("-", remainder);

            // Underscores become dashes so that both count as word breaks for the camel case
            // conversion.
            return name.Replace('_', '-').GetCamelCaseName(owner, executionOptions, '-');
        }

        /// <summary>
        /// Returns the plural form of an English word.
        /// </summary>
        private static string Pluralize(string word)
        {
            // Irregular forms are checked before any rule.
            if (IrregularPlurals.TryGetValue(word, out var plural))
            {
                return plural;
            }

            // Words that already end in "s" are left as they are, e.g. "status".
            if (word.EndsWith("s", StringComparison.OrdinalIgnoreCase))
            {
                return word;
            }

            // A consonant followed by "y" becomes "ies", so "activity" gives "activities", while
            // "day" gives "days". The length check guards word[^2].
            if (word.Length > 1
                && (word[^1] == 'y' || word[^1] == 'Y')
                && "aeiouAEIOU".IndexOf(word[^2]) < 0
               )
            {
                return word.Substring(0, word.Length - 1) + "ies";
            }

            // Sibilant endings take "es", e.g. "box" gives "boxes".
            if (word.EndsWith("x", StringComparison.OrdinalIgnoreCase)
                || word.EndsWith("z", StringComparison.OrdinalIgnoreCase)
                || word.EndsWith("ch", StringComparison.OrdinalIgnoreCase)
                || word.EndsWith("sh", StringComparison.OrdinalIgnoreCase)
               )
            {
                return word + "es";
            }

            return word + "s";
        }

        /// <summary>
        /// Returns whether the parameter name denotes an identifier.
        /// </summary>
        private static bool IsIdentifierParameter(string parameterName)
        {
            // Matches any name ending in "id" regardless of case, e.g. "note_id" or "messageId",
            // plus an exact "token".
            return parameterName.EndsWith("id", StringComparison.OrdinalIgnoreCase)
                || string.Equals(parameterName, "token", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the name of the parameter that identifies an item of the operation.
        /// </summary>
        private static string? FindKeyParameterName(OpenApiOperationDescription operationDescription)
        {
            var candidates = new List<OpenApiParameter>();

            // A null parameter list is treated as empty.
            foreach (var parameter in operationDescription.Operation.ActualParameters ?? Enumerable.Empty<OpenApiParameter>())
            {
                // Only path and query parameters can identify an item; headers and body are
                // skipped.
                if (parameter.Kind != OpenApiParameterKind.Path && parameter.Kind != OpenApiParameterKind.Query)
                {
                    continue;
                }

                // Optional parameters and array parameters, including names in the "name[]" style,
                // cannot key a single item.
                if (!parameter.IsRequired
                    || parameter.Type.HasFlag(JsonObjectType.Array)
                    || parameter.Name.EndsWith("[]", StringComparison.Ordinal)
                   )
                {
                    continue;
                }

                // Take(2) is enough to tell whether there is exactly one allowed value without
                // reading the whole list.
                var enumerationValues = parameter.ActualTypeSchema?.Enumeration?.Take(2).ToArray() ?? Array.Empty<object>();

                // A parameter with exactly one enum value is a constant, not a key; zero values or
                // two or more keep it as a candidate.
                if (enumerationValues.Length != 1)
                {
                    candidates.Add(parameter);
                }
            }

            // An identifier-like name wins; otherwise the first candidate in declaration order is
            // used, and null is returned when there is no candidate.
            return candidates.FirstOrDefault(p => IsIdentifierParameter(p.Name))?.Name
                ?? candidates.FirstOrDefault()?.Name;
        }
    }
}
