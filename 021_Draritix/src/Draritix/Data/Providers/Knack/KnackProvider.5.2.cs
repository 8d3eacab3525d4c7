/*
 * Connects to the Knack REST API through the OData provider base. It declares the provider's
 * metadata and rate limit, and exposes two settable attributes: the application id and the API
 * key. Opening the connection requires an application id and fetches the application record
 * through a cache that holds it for up to an hour. When both a logon code and a password are set,
 * the open also posts them to the session endpoint and keeps the returned user token in
 * _authorization. AddAuthenticationToRequest then adds the application id, the API key and that
 * token to each request it is given, so the token is only sent once the open has completed. Knack
 * JSON error bodies are mapped to OData3Error. Each page read enriches any exception with request
 * context before rethrowing it.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Knack.Applications;
using Draritix.Data.Providers.Knack.Bearers;
using Draritix.Data.Providers.Knack.Errors;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.RateLimit;
using Draritix.Data.Providers.Requests;
using Draritix.GlobalResources;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using Draritix.Data.Providers.Knack.Session;

namespace Draritix.Data.Providers.Knack
{
    public partial class KnackProvider : ODataProvider
    {
        private void LoadDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata)
        {
        }

        /// <summary>
        /// Window length in milliseconds for slot-based rate limiting, here 1 * 1000 = 1,000 ms.
        /// Combined with the 10 slots below, this allows up to 10 calls per window, which is the
        /// per-second limit stated in Documentation.
        /// </summary>
        public override Int64 DefaultSlotbasedRateLimitLengthMs => 1 * 1000; // one second.

        /// <summary>
        /// Number of calls allowed within one rate limit window of
        /// DefaultSlotbasedRateLimitLengthMs.
        /// </summary>
        public override Int32? DefaultSlotbasedRateLimitSlots => 10;

        /// <summary>
        /// Places the provider in the business apps discovery group. The group sorts at 3000 and
        /// this database sorts at 2510 within discovery lists.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

        public override int DiscoveryGroupSortingOrder => 3000;

        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

        public override int DiscoveryDatabaseSortingOrder => 2510;

        /// <summary>
        /// Both flags are false, so the provider reports that it cannot apply simple filter-based
        /// updates or deletes itself.
        /// </summary>
        public override bool SupportsSimpleFilterUpdate => false;

        public override bool SupportsSimpleFilterDelete => false;

        protected override void ResetCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The base caches are cleared first; only then is the Knack-specific state dropped.
            base.ResetCache(
                owner
                , executionOptions
                , sqlExecutionStep);

            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , "Reset Knack caches."
                , "itgenknk026");

            // Dropping the application record means it is only filled again when
            // OnAfterOpenInternal runs.
            _application = null;
        }

        /// <summary>
        /// Written by the "application-id" attribute setter. It is required by OnAfterOpenInternal,
        /// sent as a header on each authenticated request, and used to build the applications/{id}
        /// paths.
        /// </summary>
        private string ApplicationId { get; set; }

        /// <summary>
        /// Written by the "api-key" attribute setter and sent in the X-Knack-REST-API-Key header by
        /// AddAuthenticationToRequest.
        /// </summary>
        private string ApiKey { get; set; }

        /// <summary>
        /// Connects to an Knack.Provider source.
        /// </summary>
        /// <param name="owner">Owner to which to log.</param>
        /// <param name="executionOptions">Execution Options controlling the execution.</param>
        /// <param name="sqlExecutionStep">Execution step for logging.</param>
        public KnackProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        protected override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , "Configure URLs of Knack provider."
                , "itgenknk028");

            // Fixed before base.CheckUrls runs, so the base checks see the Knack endpoint. The
            // relative paths used below, such as applications/{id}, are passed relative to this
            // base.
            this.ApiBaseUrl = $"https://api.knack.com/v1";

            base.CheckUrls(
                owner
                , executionOptions
                , sqlExecutionStep);
        }

        public override ProviderAttributes GetProviderAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Starts from the base attribute list and appends the two Knack attributes to it.
            var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            // The getter and setter lambdas read and write ApplicationId directly, so setting this
            // attribute configures the provider. The value is shown as plain text or hidden, and
            // its order value 10 places it before the API key at 20.
            result.Add(
                owner
                , executionOptions
                , new ProviderAttribute<string>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(KnackProvider),
                    "application-id",
                    "{res:fenladex_knack_application_id}",
                    "{res:fenladex_knack_application_id_description}",
                    null,
                    null,
                    (a_owner, a_executionOptions, a_sqlExecutionStep) =>
                        ApplicationId,
                    (a_owner, a_executionOptions, a_sqlExecutionStep, newValue) =>
                    {
                        // Stores the new value as it is; OnAfterOpenInternal is what rejects a
                        // null or empty application id.
                        ApplicationId = newValue;
                    },
                    false,
                    true,
                    true,
                    true,
                    ProviderAttributeValueDisplaySecurityLevel.AsPlainTextOrHidden,
                    null,
                    10,
                    null,
                    true,
                    false,
                    false));

            // Maps "api-key" onto ApiKey in the same way, but the value is displayed as a password
            // field.
            result.Add(
                owner
                , executionOptions
                , new ProviderAttribute<string>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(KnackProvider),
                    "api-key",
                    "{res:fenladex_knack_api_key}",
                    "{res:fenladex_knack_api_key_description}",
                    null,
                    null,
                    (a_owner, a_executionOptions, a_sqlExecutionStep) =>
                        ApiKey,
                    (a_owner, a_executionOptions, a_sqlExecutionStep, newValue) =>
                    {
                        ApiKey= newValue;
                    },
                    false,
                    true,
                    true,
                    true,
                    ProviderAttributeValueDisplaySecurityLevel.AsPasswordField,
                    null,
                    20,
                    null,
                    true,
                    false,
                    false));

            return result;
        }

        /// <summary>
        /// Application record from the most recent successful open. It is null before the open and
        /// after ResetCache.
        /// </summary>
        private Application _application;

        /// <summary>
        /// User token returned by the session login. It is null when only the API key is used, and
        /// it is added as the Authorization header only when non-empty.
        /// </summary>
        private string _authorization;

        private const string HeaderKnackApiKey = "X-Knack-REST-API-Key";


        public override string Name => "Knack";

        public override string DisplayName => "Knack";

        public override string ShortName => "knack";

        public override string Abbreviation => "knk";

        public override string Description => "{res:fenladex_knack_provider_description_text}";

        public override string Documentation =>
            "Authentication\n"
            + "Authentication can be done using one of the following two alternatives:\n"
            + "1. Using the user log on code and password to access Knack views.\n"
            + "2. Using an API key to access Knack objects.\n"
            + "The API key can be found on the 'API & Code' page in Knack available through the settings gear on the top-left corner next to the word 'Integration'. The URL for the API key is https://builder.knack.com/SAMPLE/integration#settings/api, with 'SAMPLE' replaced by your slug. The slug is the word before 'knack.com' when running your app.\n"
            + "\n"
            + "Usage Limits\n"
            + "Draritix SQL executes API calls to retrieve and upload data. The number of API calls allowed per hour depends on your Knack plan. The default usage limits vary depending on plan between 1.000 and 25.000 calls per day, with a limit of 10 calls per second. Draritix SQL ensures that within your session the number of calls allowed per hour is not exceeded.\n"
            + "To get an impression of how Draritix SQL translates into API calls, please query the data dictionary view 'sessionios', such as with 'select * from sessionios@datadictionary'.";

        public override string TechnicalDocumentationURL => @"https://www.knack.com/developer-documentation";

        public override string DefaultUserLogonCode => null;

        public override string DefaultPassword => null;

        public override Editability UserLogonCodeMode => Editability.Yes;

        public override Editability PasswordMode => Editability.Yes;

        /// <summary>
        /// The same GUID string is parsed on every call, so each call returns an equal value.
        /// </summary>
        public override Guid DefaultConnectionId => new Guid("A4D0006A-DE08-4DC7-845A-CA8C59925AC6");

        public override string UserLogOnCodeLabel => null;

        public override string PasswordLabel => null;

        public override string PasswordHint => null;

        public override string IconResourceName16 => "knack_16.png";

        public override string IconResourceName32 => "knack_32.png";

        public override string UserLogonCodeHint => null;

        public override string DocumentationURL => null;

        public override string DownloadImplementationURL => null;

        public override bool IsProductionUseAllowed => true;

        public override Boolean IsPublicDataSource => false;

        public override bool IsCommunityEdition => false;

        public override bool IsInfluencerMaximumNumberOfJoins => true;

        public override Int32? SupportedEdmVersion => null;


        /// <summary>
        /// Returns null when the text does not look like JSON or contains no errors, leaving the
        /// caller to handle the response some other way. For errors with the messages "A" and "B",
        /// the title becomes "A" and the detail becomes "A, B".
        /// </summary>
        public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , string responseText
            , ObjectDefinition objectDefinition
            , QueryObject queryObject
            , string partitionCode
            , HttpWebResponse httpWebResponse
            , ParameterList parameters
            , string url
            , DateTime occurredUtc)
        {
            if (DataUtility.IsTextPossiblyJson(responseText))
            {
                // Stays null when no object definition is given, and the error is then built
                // without a call-safe name.
                var dataContainerCallSafeName =
                    objectDefinition
                        ?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                // The body is expected to hold an Errors list, each entry carrying a Message.
                var messageContainer = JsonConvert.DeserializeObject<Message>(responseText);

                if (messageContainer != null
                    && messageContainer.Errors != null
                    && messageContainer.Errors != null
                    && messageContainer.Errors.Count > 0)
                {
                    var detail = new System.Text.StringBuilder(256);

                    // Each error is turned into text through ToDetail, and the results are joined
                    // with ", " into a single detail string.
                    detail
                        .Append(
                            StringifyFormat.JoinNull(
                                ", ",
                                messageContainer
                                    .Errors
                                    .Select(ToDetail)));

                    // Only the first error's message becomes the title; the full list stays in the
                    // detail.
                    var title =
                        messageContainer
                            .Errors
                            .Select(o => o.Message)
                            .FirstOrDefault();

                    // The provider Name, the call-safe name and the partition code are passed so
                    // the error can be traced back to its source.
                    var errorToReturn =
                        new OData3Error(
                            owner,
                            executionOptions,
                            title,
                            detail.ToString(),
                            null,
                            null,
                            null,
                            occurredUtc,
                            Name,
                            dataContainerCallSafeName,
                            partitionCode);

                    // The response text is cut to 512 characters with an ellipsis so large bodies
                    // do not flood the trace.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Mapped Knack error to {errorToReturn.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                        "itgenknk033");

                    return new ODataErrorProcessingInstructions(errorToReturn);
                }
            }

            // Reached both for non-JSON text and for JSON without any errors.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Could not map text to Knack error: {responseText?.CutOutWithEllipsis(512)}",
                "itgenknk032");

            return null;
        }

        /// <summary>
        /// Used as a method group in the Select above. Each error contributes only its message to
        /// the detail.
        /// </summary>
        private string ToDetail(Error cur)
        {
            return cur.Message;
        }

        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
        {
            // Returns true for every object and query, so no Knack object is refused as
            // unlicensed.
            return true;
        }

        protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
        {
            // Succeeds without any network call. The actual user login against the session
            // endpoint happens in OnAfterOpenInternal.
            return true;
        }

        protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, HttpWebRequest request)
        {
            // The application id and the API key are added on every call, even when they are
            // empty.
            request.Headers.Add("X-Knack-Application-Id", ApplicationId);
            request.Headers.Add(HeaderKnackApiKey, ApiKey);

            // The bearer token is only sent after a successful user login in OnAfterOpenInternal.
            if (!string.IsNullOrEmpty(_authorization))
            {
                request.Headers.Add(HeaderNames.Authorization, _authorization);
            }
        }

        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The base open runs first; the Knack-specific steps that follow depend on it having
            // completed.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Retrieve post login info on Knack provider.",
                "itgenknk029");

            // Checked before any call is made, because every path used below contains the
            // application id.
            if (string.IsNullOrEmpty(ApplicationId))
            {
                throw new ValidationException(
                    owner, executionOptions, "itgenknk013",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_knk013_user_message"));
            }

            // Passed as a delegate. For an application id "abc" it yields "Knack abc".
            SetDataContainerId(owner, executionOptions, () => $"Knack {this.ApplicationId}");

            // Both stay null because these calls are not tied to a query.
            ParameterList parameters = null;
            QueryObject queryObject = null;

            // Predefined settings that enable all caches for at most one hour, merged with the
            // execution options for data container information. They are reused for the session
            // post below.
            var maxDaysToCacheSettings = PredefinedCacheSettings.AllEnabledMax1HourSettings.ClonePredefinedAndMerge(
                executionOptions, CacheType.DataContainerInformation);

            // GET applications/{id}, recorded under the call-safe name "Application" and
            // deserialized into Applications.Root.
            var applicationsRoot = GetAndDeserializeJson<Applications.Root>(owner, executionOptions, sqlExecutionStep, $"applications/{ApplicationId}", null, queryObject, null, maxDaysToCacheSettings, true, false, parameters, out _, callSafeNameOverrule: "Application");

            if (applicationsRoot is null)
            {
                // The application id is attached to the exception so the failing value is visible.
                throw new ValidationException(owner, executionOptions, "itgenknk034", "Could not retrieve Knack application.", null, null, ApplicationId);
            }

            _application = applicationsRoot.Application;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"User: logon code '{GetUserLogOnCode(owner, executionOptions)}' (null when using API key).",
                "itgenknk030");

            string authorization;

            // A user login happens only when both the logon code and the password are non-empty.
            // Otherwise only the API key authenticates.
            if (!string.IsNullOrEmpty(GetUserLogOnCode(owner, executionOptions))
                && !string.IsNullOrEmpty(Password))
            {
                // The JSON body sends the logon code as "email" together with the password.
                var postParameters =
                    new Dictionary<string, object>(2)
                    {
                        { "email", GetUserLogOnCode(owner, executionOptions) },
                        { "password", Password }
                    };

                string responseBody;
                ExecutionStatistics executionStatistics;

                try
                {
                    // Posts the credentials to applications/{id}/session under the call-safe name
                    // "Session", capturing statistics so the status code can be checked.
                    responseBody = PostJson(owner, executionOptions, sqlExecutionStep, $"applications/{ApplicationId}/session", postParameters, maxDaysToCacheSettings, null, queryObject, true, parameters, out executionStatistics, out _, callSafeNameOverrule: "Session");
                }
                catch (Exception e)
                {
                    // Any failure of the post is rewrapped as itgenknk035, naming the application
                    // and keeping the original exception as the inner one.
                    throw new ValidationException(owner, executionOptions, "itgenknk035", ((string)((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_knk035_user_message_par1")).FormatSafe(applicationsRoot.Application?.Name), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_knk035_hint"), null, null, e);
                }

                // The body is only parsed when it is non-empty and the status is OK. Missing
                // statistics count as OK.
                var sessionObjectOrNull =
                    !string.IsNullOrEmpty(responseBody)
                    && (executionStatistics?.ResponseStatusCode
                        ?? System.Net.HttpStatusCode.OK) == System.Net.HttpStatusCode.OK
                        ? JsonConvert.DeserializeObject<RootObject>(responseBody)
                        : null;

                // A missing session, user or token at any level yields null.
                authorization = sessionObjectOrNull?.Session?.User?.Token;

                if (string.IsNullOrEmpty(authorization))
                {
                    // A login that returns no token is reported with the logon code, as
                    // itgenknk012.
                    throw new ValidationException(owner, executionOptions, "itgenknk012", ((string)((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_knk012_user_message_par1")).FormatSafe(GetUserLogOnCode(owner, executionOptions)));
                }
            }
            else
            {
                // API key mode: no token is sent.
                authorization = null;
            }

            // Assigned in both branches, so a reopen without credentials clears any token left
            // from an earlier login.
            _authorization = authorization;

            this.UserLanguageCode = "en";

            // Overule the username when encapsulated in the login; this is often better readable.
            var userCode =
                null
                ?? this.GetUserLogOnCode(owner, executionOptions);

            // In API key mode the logon code is empty, so the application id becomes the display
            // code. For application id "abc" that gives "abc".
            if (string.IsNullOrEmpty(userCode))
            {
                userCode = this.ApplicationId;
            }

            // The logon code is passed as it is, which may be null, alongside the display code and
            // the fixed language "en".
            SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), userCode, this.UserLanguageCode));

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Data container ID is '{DataContainerId}'.",
                "itgenknk031");
        }

        protected override string GetInvalidPasswordMessage()
        {
            // Returns a translation key, not the message text itself.
            return "fenladex_incorrect_user_pwd";
        }

        /// <summary>
        /// Fetches one page per call and increments pagesRetrieved. It returns the (EndPaging,
        /// Basepath) tuple from ReadDataFromJsonToken; a null token yields (false, null) without
        /// reading any rows.
        /// </summary>
        protected override (bool EndPaging, string Basepath) GetAndReadTextFromServiceResponse(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<NamedArray> rows, string basePath, List<JsonWalkInfo> allFieldTypes, string url, string partitionCode, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, ref int pagesRetrieved, ref long rowsRetrieved, AdditionalResultInformation additionalInfo, string callSafeNameOverrule, bool allowRetry, bool preventRetryOnAuthenticationFailure, HashSet<string> selectFields, out ExecutionStatistics executionStatistics, out ODataErrorProcessingInstructions oDataErrorProcessingInstructions)
        {
            try
            {
                try
                {
                    // Start time used only for the elapsed milliseconds in the trace.
                    var startedOnUtc = System.DateTime.UtcNow;

                    // Cache settings come from the execution options here, unlike the one-hour
                    // settings used while opening.
                    var cacheSettings = GetCacheSettingsFromExecutionOptions(owner, executionOptions);

                    var jToken = GetAndDeserializeJson<JToken>(owner, executionOptions, sqlExecutionStep, url, parameters, out executionStatistics, out oDataErrorProcessingInstructions, objectDefinition, queryObject, partitionCode, cacheSettings, allowRetry, preventRetryOnAuthenticationFailure, "application/json", callSafeNameOverrule);

                    // The page is counted even when the response deserialized to null.
                    pagesRetrieved++;

                    // Two trace variants: the partition name only appears when a partition code is
                    // present.
                    if (string.IsNullOrEmpty(partitionCode))
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieved page {pagesRetrieved:N0} in {(DateTime.UtcNow - startedOnUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition.CallSafeName}'.",
                            "itgenoda397");
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {(DateTime.UtcNow - startedOnUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition.CallSafeName}'.",
                            "itgenoda398");
                    }

                    // A missing partition code is passed on as "DEFAULT". The trace below still
                    // logs the original value.
                    var readMoreAvailable =
                        jToken is not null
                            ? ReadDataFromJsonToken(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                jToken,
                                executionStatistics,
                                basePath,
                                allFieldTypes,
                                rows,
                                objectDefinition,
                                fields,
                                queryObject,
                                parameters,
                                ref rowsRetrieved,
                                additionalInfo,
                                url,
                                partitionCode ?? "DEFAULT",
                                selectFields,
                                callSafeNameOverrule)
                            : (EndPaging: false, Basepath: null);

                    // rowsRetrieved has by now been updated by reference inside
                    // ReadDataFromJsonToken.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
                        "itgenoda399");

                    return readMoreAvailable;
                }
                catch (WebException webException)
                {
                    if (webException.Response != null)
                    {
                        if (webException.Response is HttpWebResponse webResponse)
                        {
                            // Only HTTP 403 is replaced, with the translated itgenknk018 message
                            // and the original exception kept as the inner one.
                            if (webResponse.StatusCode == HttpStatusCode.Forbidden)
                            {
                                var forbidden =
                                    new ValidationException(
                                        owner
                                        , executionOptions
                                        , "itgenknk018"
                                        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_knk018_user_message")
                                        , null
                                        , null
                                        , null
                                        , webException);

                                // The request url is stored in the exception's Data so the
                                // forbidden call can be identified.
                                forbidden
                                    .Data
                                    .AddOrKeepUntyped(owner, executionOptions, "draritix-knack-url", url);

                                throw forbidden;
                            }

                            // Other statuses, non-HTTP responses and responses without a body are
                            // rethrown unchanged with throw, keeping the original stack trace.
                            throw;
                        }

                        throw;
                    }

                    throw;
                }
            }
            catch (Exception e)
            {
                // Every exception reaches this point, including the itgenknk018 one, and gets the
                // base path, url and call-safe name override added to its Data.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-knack-get-and-read-data-from-service-response-base-path", basePath);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-knack-get-and-read-data-from-service-response-url", url);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-knack-get-and-read-data-from-service-response-call-safe-name-overrule", callSafeNameOverrule);
                // The natural key and partition properties of the current query are added as well
                // before rethrowing.
                AddNaturalKeyToException(owner, executionOptions, e, partitionCode, objectDefinition, queryObject, parameters);
                AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, queryObject, parameters);

                throw;
            }
        }
    }
}
