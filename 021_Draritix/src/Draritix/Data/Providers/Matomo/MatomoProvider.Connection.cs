/*
 * Connects a JSON-over-HTTP provider to one Matomo server and maps inserts, updates and deletes
 * onto form-encoded posts. CheckUrls turns the configured server name into the API base URL. After
 * open, OnAfterOpenInternal requires the token, then loads and checks the server version (major 5
 * or higher), loads the segment catalogue and derives the data container id from the server name.
 * Writes look up the object definition and fall back to the base class when it has no Matomo
 * service URL. Otherwise BuildPostValues flattens the parameters into form fields beside
 * token_auth, and BuildUpdateUrl appends the single primary-key filter to the URL.
 */
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draritix.Data.Providers.Matomo
{
    /// <summary>
    /// Provider for Matomo.
    /// </summary>
    public partial class MatomoProvider : JsonProviderFromHttpBase
    {
        readonly object psqlPackagesLock = new();

        public MatomoProvider(GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        #region Provider properties & attributes

        public override string Name => MatomoApiName;

        public override string DisplayName => "{res:fenladex_matomo}";

        public override string ShortName => "matomo";

        public override string Abbreviation => "mat";

        public override string ShortNameResource => "mat";

        public override string Description => "{res:fenladex_matomo_provider_description_text}";

        public override string Documentation =>
            "The password is an auth token generated under Administration, Personal, Security of " +
            "the Matomo account - never the account password. Create it with 'Only allow secure " +
            "requests' switched off: this driver sends the token in the body of every request, " +
            "never as a URL parameter, but the platform itself still has to accept that transport " +
            "for the token to be honoured.";

        public override string PlatformTechnicalDocumentationURL => "https://developer.matomo.org/api-reference/reporting-api";
        public override string PlatformTechnicalSupportEmailAddress => null;
        public override string PlatformTechnicalSupportUrl => "https://forum.matomo.org/";
        public override string PlatformTechnicalSupportPhoneNumber => null;
        public override string PlatformTechnicalSupportDiscordCommunity => null;
        public override string PlatformFunctionalDocumentationURL => "https://matomo.org/docs/";
        public override string PlatformFunctionalSupportEmailAddress => null;
        public override string PlatformFunctionalSupportUrl => "https://forum.matomo.org/";
        public override string PlatformFunctionalSupportPhoneNumber => null;
        public override string PlatformFunctionalSupportDiscordCommunity => null;
        public override string PlatformMarketplaceUrl => "https://plugins.matomo.org/";

        public override string DocumentationURL => null;
        public override string DownloadImplementationURL => null;

        public override bool IsProductionUseAllowed => true;

        public override bool IsPublicDataSource => false;

        public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes =>
            null;

        /// <summary>
        ///     'Matomo' is available for free.
        /// </summary>
        public override bool IsCommunityEdition => true;

        public override bool IsInfluencerMaximumNumberOfJoins => true;

        public override int? SupportedEdmVersion => null;

        /// <summary>
        /// Every object is reported as licensed, whatever definition or query is passed.
        /// </summary>
        public override bool IsObjectUseLicensed(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject)
        {
            return true;
        }

        /// <summary>
        /// No request is made here; the token is first tested by the version call in
        /// OnAfterOpenInternal, so a wrong token only surfaces after open.
        /// </summary>
        protected override bool Login(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            Credentials credentials)
        {
            return true;
        }

        /// <summary>
        /// General database provider must return info which indicates that partitions are not supported.
        /// </summary>
        public override bool SupportsPartitions => false;

        /// <summary>
        /// General database provider must return info which indicates that no selected partitions are not supported.
        /// </summary>
        public override bool SupportsNoSelectedPartitions => false;

        /// <summary>
        /// General database provider must return info which indicates that multiple selected partitions are not supported.
        /// </summary>
        public override bool SupportsMultipleSelectedPartitions => false;

        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Reports success with a partition info whose last two arguments are null, in line with
        /// the three Supports…Partitions flags that all return false.
        /// </summary>
        public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            bool failWhenPartitionListNotAvailable)
        {
            return (
                ActionResultStatus.Successful,
                new PartitionInfo(owner, executionOptions, Manager, this, null, null));
        }

        public override string DefaultUserLogonCode => null;

        public override string DefaultPassword => null;

        public override Editability UserLogonCodeMode => Editability.Hidden;

        public override Editability PasswordMode => Editability.Hidden;

        public override Guid DefaultConnectionId => new("353D9CCD-B16B-4DB2-A88C-269F2B1DE130");


        public override string UserLogOnCodeLabel => null;

        public override string UserLogonCodeHint => null;

        public override string PasswordLabel => "{res:fenladex_matomo_token}";

        public override string PasswordHint => "{res:fenladex_matomo_token_hint}";

        public override string IconResourceName16 => "matomo_16.png";

        public override string IconResourceName32 => "matomo_32.png";

        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";
        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;
        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";
        public override int DiscoveryGroupSortingOrder => 3000;
        public override int DiscoveryDatabaseSortingOrder => 4600;

        public string ServerVersion { get => apiToken; private set => apiToken = value; }

        /// <summary>
        /// Returns the value as stored by SetServerName, without the scheme or slash handling that
        /// CheckUrls applies; the attribute getter and the data container id both read it from
        /// here.
        /// </summary>
        protected string GetServerName(GlobalState owner, ExecutionOptions executionOptions)
        {
            return siteUrl;
        }

        /// <summary>
        /// Surrounding whitespace is removed on every write, and null stays null, which CheckUrls
        /// later rejects as a missing server.
        /// </summary>
        protected void SetServerName(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            siteUrl = value?.Trim();
        }

        /// <summary>
        /// The figures of a single day explicitly requested that ended at least two days ago
        /// are complete, so they may be cached as unchangeable. Relative periods such as
        /// 'yesterday' or 'year' name no single stored day, so they keep the default settings.
        /// </summary>
        protected override CacheSettings GetCacheSettingsForFetch(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            ParameterList parameters,
            Draritix.Data.Providers.Http.HttpWorkerConfig config)
        {
            // Only a single day that was asked for qualifies; a month or a year may still change.
            if (parameters != null &&
                string.Equals(
                    parameters.GetValueOrDefault<string>(owner, executionOptions, PeriodParameter),
                    "day",
                    StringComparison.OrdinalIgnoreCase) &&
                DateTime.TryParseExact(
                    parameters.GetValueOrDefault<string>(owner, executionOptions, "date"),
                    "yyyy-MM-dd",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out DateTime day) &&
                DateTime.UtcNow.Date >= day.Date.AddDays(2))
            {
                // Reached only when the period is exactly 'day' (any case), the date parses as
                // yyyy-MM-dd and today's UTC date is at least two days later. For a requested day
                // D, a fetch on D+1 still takes the default settings, while from D+2 onward the
                // result is cached permanently.
                return PredefinedCacheSettings.AllUserInmutableSettings.ClonePredefinedAndMerge(
                    owner, executionOptions, CacheType.Permanent, IsPublicDataSource);
            }

            // Null parameters, other periods, relative or comma-separated dates and days less than
            // two days old all arrive here.
            return base.GetCacheSettingsForFetch(owner, executionOptions, objectDefinition, queryObject, parameters, config);
        }


        public override ProviderAttributes GetProviderAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep)
        {
            // The base attribute list is kept and one server attribute is added under the
            // ServerSource name.
            var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            // Its getter and setter go through GetServerName and SetServerName, so a value edited
            // through the attribute is the one CheckUrls and the data container id later read; the
            // first lambda always returns null.
            result.Add(owner, executionOptions, new ProviderAttribute<string>(
                owner, executionOptions, sqlExecutionStep,
                typeof(MatomoProvider), ServerSource,
                "{res:fenladex_matomo_server}",
                "{res:fenladex_matomo_server_description}",
                null,
                (owner, executionOptions, _sqlExecutionStep) => null,
                (owner, executionOptions, _sqlExecutionStep) => GetServerName(owner, executionOptions),
                (owner, executionOptions, _sqlExecutionStep, value) => SetServerName(owner, executionOptions, value)));

            return result;
        }

        public override void CheckUrls(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep)
        {
            var serverName = GetServerName(owner, executionOptions);

            // An empty or null server stops the connection with itgenmat001, whose message names
            // the ServerSource field.
            if (String.IsNullOrEmpty(serverName))
            {
                throw new DraritixSqlException(owner, executionOptions, "itgenmat001",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_field_required_par1"), ServerSource));
            }

            if (!serverName.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                !serverName.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                serverName = "https://" + serverName;
            }

            // All trailing slashes are removed, so relative paths that begin with a slash, such as
            // the version call's /index.php path, join without a double slash.
            serverName = serverName.TrimEnd('/');

            // Only the API base URL receives the normalised form; the stored server name keeps the
            // text as entered. The base check runs after this call.
            SetApiBaseUrl(owner, executionOptions, serverName);

            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        protected override void OnAfterOpenInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            string context)
        {
            // The base open logic runs first, and the Matomo-specific checks follow it.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Matomo provider.", "itgenmat002");

            // An empty token fails here with a validation error, before any request is sent to the
            // server.
            if (String.IsNullOrEmpty(Password))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenmat003",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe005_user_message"),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe005_hint"));
            }

            // Throws if the server cannot be reached, reports an error or is older than major
            // version 5, so the segment catalogue is loaded only for a server that passed this
            // check.
            LoadServerVersion(owner, executionOptions, sqlExecutionStep);

            // The container id set next is built from the server name as entered, so two spellings
            // of the same server, with and without a scheme, give different ids.
            LoadSegmentCatalogue(owner, executionOptions, sqlExecutionStep);

            // Delay creation until a determination of the service url can be executed.
            SetDataContainerId(
                owner,
                executionOptions,
                () => $"matomo/{GetServerName(owner, executionOptions)}");
        }

        #endregion


        protected override bool UseNewJsonPathSyntax { get => true; }

        /// <summary>
        /// Results are fetched 100 rows per page.
        /// </summary>
        public override int PageSize => 100;


        /// <summary>
        /// Builds the write URL from the query's filters on the primary key field, compared with
        /// the column-name comparer, and returns the URL together with the raw key value. Exactly
        /// one such filter must exist: none throws itgenodr011, more than one throws itgenodr018.
        /// Because the pair is appended with '&amp;', the service base URL must already carry a
        /// query string.
        /// </summary>
        private (string, string) BuildUpdateUrl(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string serviceBaseUrl)
        {
            var simpleFilters = queryObject.GetAllFilters()
                                           .Where(f => SqlUtility.ColumnNameComparer.Equals(
                                               f.Field?.Name,
                                               objectDefinition.PrimaryKeyField))
                                           .ToArray();

            if (simpleFilters.Length < 1)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenodr011",
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odr011_user_message"));
            }

            if (simpleFilters.Length > 1)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenodr018",
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odr018_user_message"));
            }

            // URL format for updates: {base}&{key}={value}.
            var value = $"{simpleFilters[0].Value}";

            // The JSON column's UpdatePath wins when it is set; otherwise the primary key field's
            // name is used. When both are missing, the code throws itgenodr047.
            var key = (
                (simpleFilters[0].Field is JsonDatabaseColumnDefinition jsonDatabaseColumnDefinition &&
                 !String.IsNullOrEmpty(jsonDatabaseColumnDefinition.UpdatePath))
                    ? jsonDatabaseColumnDefinition.UpdatePath
                    : objectDefinition.PrimaryKeyField
                ) ?? throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodr047",
                    "Missing primary key field.");

            // Escaped, so that the value is passed as a single query parameter value.
            var url = $"{serviceBaseUrl}&{key}={Uri.EscapeDataString(value)}";

            // For a filter idsite = 7 on a base URL ending in '?module=API&method=X', the URL ends
            // in '&idsite=7', and the value '7' is returned unescaped. UpdateReturningMessage
            // attaches that value to errors.
            return (url, value);
        }

        /// <summary>
        /// Delegates to BuildUpdateUrl, so updates and deletes locate their row in the same way.
        /// </summary>
        protected override (string, string) GetUpdateUrlFromFilter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string serviceBaseUrl)
        {
            return BuildUpdateUrl(
                owner,
                executionOptions,
                objectDefinition,
                queryObject,
                serviceBaseUrl);
        }

        /// <summary>
        /// Deletes use the same key-filtered URL; the key value is dropped because the delete path
        /// returns only the URL.
        /// </summary>
        protected override string GetDeleteUrlFromFilter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string serviceBaseUrl)
        {
            return BuildUpdateUrl(
                owner,
                executionOptions,
                objectDefinition,
                queryObject,
                serviceBaseUrl)
                .Item1;
        }

        /// <summary>
        /// Builds the form body for inserts and updates. token_auth always comes first, then one
        /// entry per parameter, or several when a value holds JSON. With null parameters only the
        /// token is sent. A later parameter that resolves to the same name overwrites the earlier
        /// entry.
        /// </summary>
        private Dictionary<string, string> BuildPostValues(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JsonDatabaseColumnDefinitionCollection fieldsJson,
            ParameterList parameters)
        {
            var postValues = new Dictionary<string, string>
            {
                // Fixed fields.
                ["token_auth"] = Password
            };

            foreach (var parameter in parameters ?? Enumerable.Empty<Parameter>())
            {
                // The update path takes precedence over the column name.
                var fieldJson = fieldsJson.GetDatabaseColumnDefinitionByColumnNameSafe(
                    owner,
                    executionOptions,
                    parameter.Name,
                    true);

                // Name resolution order: the matched column's UpdatePath, then the matched
                // column's name, then the parameter's own name when no column matches.
                var parameterNameEscaped = !String.IsNullOrEmpty(fieldJson?.UpdatePath)
                    ? fieldJson.UpdatePath
                    : fieldJson?.Name ?? parameter.Name;

                // A null parameter value stays null, so ParseJsonOrNull returns null and the field
                // is stored with a null value.
                var parameterValueString = parameter.Value?.ToString();

                // A form post is flat: JSON objects and arrays are sent in bracket notation,
                // such as 'itemsName[0]=name&linkedVisitAction[type]=outlink'.
                var value = ParseJsonOrNull(parameterValueString);

                // For example, linkedVisitAction with the value {"type":"outlink"} becomes the
                // single field linkedVisitAction[type]=outlink instead of the raw JSON text.
                if (value != null)
                {
                    AddJsonPostValues(postValues, parameterNameEscaped, value);
                }
                else
                {
                    postValues[parameterNameEscaped] = parameterValueString;
                }
            }

            return postValues;
        }

        /// <summary>
        /// Returns <em>value</em> parsed as a JSON object or array, and <c>null</c> when it is
        /// not one - including the common case of an ordinary string that merely begins with
        /// a bracketed token.
        /// </summary>
        private static JToken ParseJsonOrNull(string value)
        {
            if (value == null)
            {
                return null;
            }

            var trimmed = value.TrimStart();

            // A cheap check on the first non-blank character: plain text or numbers such as
            // 'hello' or '42' return null without a parse attempt or a caught exception.
            if (trimmed.Length == 0 || (trimmed[0] != '{' && trimmed[0] != '['))
            {
                return null;
            }

            try
            {
                // The untrimmed value is parsed, because the JSON parser skips leading whitespace.
                // Text such as '[draft] notes' passes the bracket check but fails here and is sent
                // as plain text.
                return JToken.Parse(value);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes a parsed JSON object or array back to Matomo's bracket notation, recursing
        /// until each leaf is a form field of its own: an object property becomes
        /// <em>parent[name]</em>, an array element becomes <em>parent[0]</em>.
        /// </summary>
        private static void AddJsonPostValues(
            Dictionary<string, string> postValues,
            string parameter,
            JToken value)
        {
            // For the parent p and the value {"a":{"b":[1,2]}}, recursion yields p[a][b][0]=1 and
            // p[a][b][1]=2. An empty object or array adds no field at all.
            switch (value)
            {
                case JObject obj:
                    foreach (var property in obj.Properties())
                    {
                        AddJsonPostValues(postValues, $"{parameter}[{property.Name}]", property.Value);
                    }
                    break;

                case JArray array:
                    for (var i = 0; i < array.Count; i++)
                    {
                        AddJsonPostValues(postValues, $"{parameter}[{i}]", array[i]);
                    }
                    break;

                default:
                    // Any leaf that is neither an object nor an array is written under the full
                    // bracketed name. A leaf that repeats an existing name replaces the earlier
                    // entry.
                    postValues[parameter] = value?.ToString();
                    break;
            }
        }

        /// <summary>
        /// Inserts one row by posting form fields to the object's insert service URL and returns
        /// the response text. Objects without that URL keep the base insert behaviour.
        /// </summary>
        protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            bool allowRetryOnConnectionLoss,
            ParameterList parameters,
            object identifiedBy = null,
            object attachTo = null)
        {
            var entity       = entityFields.GetFullQualifiedName(owner, executionOptions);

            var metadata       = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
            var objectMetadata = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entity);

            // Both a definition of another type and an empty ServiceUrlForInsert lead to the base
            // implementation, so only objects that declare an insert URL are posted here.
            if (!(objectMetadata is ODataObjectDefinition oDataObjectDefinition) ||
                String.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForInsert))
            {
                return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
            }

            // The column definitions let BuildPostValues turn parameter names into each column's
            // UpdatePath or column name.
            var fieldsJson = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, entity);

            var postValues = BuildPostValues(owner, executionOptions, fieldsJson, parameters);

            var partition  = GetPartitionCodeNotNull(null, objectMetadata);

            // The write uses the predefined disabled cache settings with a temporary cache type,
            // as the update and delete paths also do.
            var cloneCache = PredefinedCacheSettings
                .AllUserDisabledSettings
                .ClonePredefinedAndMerge(
                    owner, executionOptions,
                    CacheType.Temporary, IsPublicDataSource);

            // The caller's retry flag is passed through unchanged, and the response text is kept
            // for the result.
            var response = PostFormUrlEncoded(
                owner,
                executionOptions,
                sqlExecutionStep,
                "WRITE",
                oDataObjectDefinition.ServiceUrlForInsert,
                null,
                postValues,
                cloneCache,
                objectMetadata,
                null, // queryObject
                allowRetryOnConnectionLoss,
                parameters,
                partition,
                out _,
                out _,
                "application/json",
                true, // expectToContainData
                false,
                null,
                null,
                true);

            // Reports one affected row and carries the raw response; no generated id is returned
            // (the first argument is null).
            return (ActionResultStatus.Successful, new InsertResponse(null, 1, response));
        }

        /// <summary>
        /// Updates the single row chosen by the primary-key filter. The key goes into the URL and
        /// the new values into the form body.
        /// </summary>
        protected override (ActionResultStatus, long) UpdateReturningMessage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList parameters,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            string partition)
        {
            var entity       = entityFields.GetFullQualifiedName(owner, executionOptions);

            var metadata       = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
            var objectMetadata = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entity);

            // Uses the same fallback rule as the insert path, this time keyed on
            // ServiceUrlForUpdate.
            if (!(objectMetadata is ODataObjectDefinition oDataObjectDefinition) ||
                String.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForUpdate))
            {
                return base.UpdateReturningMessage(
                    owner,
                    executionOptions,
                    entityFields,
                    queryObject,
                    parameters,
                    sqlExecutionStep,
                    partition);
            }

            // Throws before any request when the query has no primary-key filter or more than one.
            var (serviceUrl, naturalKey) = GetUpdateUrlFromFilter(
                owner,
                executionOptions,
                objectMetadata,
                queryObject,
                oDataObjectDefinition.ServiceUrlForUpdate);

            var fieldsJson = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, entity);

            var postValues = BuildPostValues(owner, executionOptions, fieldsJson, parameters);

            var cloneCache = PredefinedCacheSettings
                .AllUserDisabledSettings
                .ClonePredefinedAndMerge(
                    owner, executionOptions,
                    CacheType.Temporary, IsPublicDataSource);

            try
            {
                // Unlike the insert path, retry on connection loss is always on here, whatever the
                // caller asked.
                PostFormUrlEncoded(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "WRITE",
                    serviceUrl,
                    null,
                    postValues,
                    cloneCache,
                    objectMetadata,
                    queryObject,
                    true, // retryOnConnectionLoss
                    parameters,
                    partition,
                    out var responseHeadersDictionary,
                    out var odataErrorProcessingInstructions,
                    "application/json",
                    true, // expectToContainData
                    false,
                    null,
                    null,
                    true);
            }
            catch (Exception ex)
            {
                // Register the natural key of the updated row with the error.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", naturalKey);

                // The plain rethrow keeps the original exception type and stack trace, with the
                // key value now added to its Data.
                throw;
            }

            // One affected row is reported whenever the post returns without throwing.
            return (ActionResultStatus.Successful, 1);
        }

        /// <summary>
        /// Deletes by posting to the given service URL with only token_auth in the form body, and
        /// returns the response text.
        /// </summary>
        protected override string DeleteDataOnePartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            string serviceUrl,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            bool allowRetryOnConnectionLoss,
            string partitionCode,
            string callSafeNameOverrule,
            ParameterList parameters)
        {
            // Despite the variable name, this dictionary goes in the same argument position as the
            // form values of the insert and update posts, so the token travels in the body.
            var callHeaders = new Dictionary<string, string>
            {
                ["token_auth"] = Password
            };

            var cloneCache = PredefinedCacheSettings
                .AllUserDisabledSettings
                .ClonePredefinedAndMerge(
                    owner, executionOptions,
                    CacheType.Temporary, IsPublicDataSource);

            return
                PostFormUrlEncoded(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "WRITE",
                    serviceUrl,
                    null,
                    callHeaders,
                    cloneCache,
                    objectDefinition,
                    queryObject,
                    allowRetryOnConnectionLoss,
                    parameters,
                    partitionCode,
                    out var responseHeadersDictionary,
                    out var odataErrorProcessingInstructions,
                    "application/json",
                    true, // expectToContainData
                    false,
                    null,
                    callSafeNameOverrule,
                    true);
        }

        /// <summary>
        /// Asks the server for its version with a form-encoded POST, stores the answer in
        /// ServerVersion and rejects servers whose major version is below 5.
        /// </summary>
        private void LoadServerVersion(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep)
        {
            // A null token fails here with a system error; OnAfterOpenInternal already rejects an
            // empty token before this point.
            var _token_auth = Password
                ?? throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenmat016",
                    "Missing token.");

            // The token is sent in the form-encoded body, never in the URL.
            var payload = System.Text.Encoding.UTF8.GetBytes(
                "token_auth=" + Uri.EscapeDataString(_token_auth));

            string result;

            // Cache settings come from the execution options, unlike the write paths, which always
            // use the disabled settings.
            var cacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

            try
            {
                result =
                    HttpWorker.Post(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        this,
                        "READ",
                        "/index.php?module=API&method=API.getMatomoVersion&format=json",
                        null,
                        payload,
                        // Rendering of the body with the token masked.
                        "token_auth=***",
                        cacheSettings,
                        null,
                        null,
                        true, // expectToContainData
                        null,
                        out _, out _,
                        "application/json",
                        "application/x-www-form-urlencoded",
                        true,
                        false,
                        null,
                        "POST",
                        "getMatomoVersion",
                        true,
                        null,
                        null);
            }
            catch (Exception ex)
            {
                // Any failure of the request is wrapped as itgenmat004, with the original
                // exception kept as the inner exception.
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenmat004",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_mat004_msg"),
                    null, null, null, ex);
            }

            // An empty response leaves obj null, so the error check below is skipped and the code
            // ends at itgenmat006.
            var obj = string.IsNullOrEmpty(result)
                ? null
                : JToken.Parse(result);

            // An error reply such as {"result":"error","message":"…"} becomes itgenmat005 and
            // carries the server's message text.
            if (String.Equals(obj?["result"]?.Value<string>(), "error", StringComparison.OrdinalIgnoreCase))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenmat005",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_mat005_msg_par1"),
                        obj?["message"]?.Value<string>()));
            }

            // A successful reply carries the version text under "value".
            var version = obj?["value"]?.Value<string>();

            if (String.IsNullOrEmpty(version))
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgenmat006",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_mat006_msg"));
            }

            // The version is stored before the minimum check, so ServerVersion is set even for a
            // server that is then rejected.
            ServerVersion = version;

            // Only the text before the first dot counts: '12.3' gives 12 and passes, '4.7' gives 4
            // and fails, and text that is not a number gives 0 and fails.
            var majorString = version.Split('.')[0];

            var major = int.TryParse(majorString, NumberStyles.Integer, CultureInfo.InvariantCulture, out var mj)
                ? mj
                : 0;

            if (major < 5)
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgenmat007",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_mat007_msg_par2"),
                        version,
                        5.ToString(CultureInfo.InvariantCulture)));
            }
        }
    }
}
