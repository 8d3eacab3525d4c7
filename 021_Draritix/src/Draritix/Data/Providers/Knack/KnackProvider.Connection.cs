/*
 * Connection side of the Knack data provider: it names and describes the provider, exposes the
 * application ID and API key as editable settings, and sets the API base URL and request rate
 * limit. When a connection opens, it loads the application's metadata. It also opens a user
 * session when a logon code and password are given. Every request then carries the application ID,
 * API key and any session token as headers, and error bodies are turned into OData-style errors.
 * The loaded application is shared state: OnAfterOpenInternal sets it, LoadObjectsByKey builds a
 * key index from it, and ResetCache drops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Draritix.Data.Providers.Knack.Applications;
using Draritix.Data.Providers.OData;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using Draritix.Data.Providers.Knack.Errors;
using System.Text;
using Draritix.Data.Providers.Knack.Session;

namespace Draritix.Data.Providers.Knack
{
    /// <summary>
    /// Provides access to a Knack system.
    /// 
    /// https://docs.knack.com/docs/using-the-api
    /// </summary>
    public partial class KnackProvider : JsonProviderFromHttpBase, IFileManagementProvider
    {
        /// <summary>
        /// Runs the base cache reset, then drops the loaded application metadata so the next open
        /// fetches it again. The debug trace is written only when there was an application to drop,
        /// so repeated resets on an already empty cache stay silent.
        /// </summary>
        protected override void ResetCache(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep
            )
        {
            base
                .ResetCache(owner, executionOptions, sqlExecutionStep);

            // Tracks whether anything was actually cleared, so the trace message reflects a real
            // change.
            bool isReset = false;

            if (LoadedApplication != null)
            {
                isReset           = true;
                LoadedApplication = null;
            }

            if (isReset)
            {
                DraritixTrace
                    .WriteLine(
                        owner,
                        executionOptions,
                        "Reset Knack caches.",
                        "itgenknk026",
                        LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Guards the one-time build of the object index in LoadObjectsByKey, so concurrent callers
        /// do not build it twice.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Returns the application's objects indexed by their key, building the index once and
        /// reusing it afterwards. It uses double-checked locking: a fast unlocked read, then a
        /// second check under the lock before building. The index is assigned only after it is
        /// fully filled, so other threads never see a partly built dictionary. It requires
        /// OnAfterOpenInternal to have loaded the application first; otherwise it throws.
        /// </summary>
        private Dictionary<string, Applications.Object> LoadObjectsByKey(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions
            )
        {
            // Fast path without taking the lock once the index exists.
            if (objectsByKey != null)
            {
                return objectsByKey;
            }

            lock (lockObject)
            {
                // Another thread may have finished the build while this one waited for the lock.
                if (objectsByKey != null)
                {
                    return objectsByKey;
                }

                // Without loaded metadata there is nothing to index, which usually means the
                // connection was not opened yet.
                if (this.LoadedApplication?.Objects == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenknk010",
                        "No metadata loaded from application.");
                }

                var loadedObjectsByKey =
                    new Dictionary<string, Applications.Object>();

                // Objects with a null or empty key are skipped, so they cannot be looked up by key
                // at all.
                foreach (
                    var appObject in
                    this.LoadedApplication.Objects.Where(k => !string.IsNullOrEmpty(k.Key)))
                {
                    loadedObjectsByKey
                        .AddSafe(
                        owner,
                        executionOptions,
                        appObject.Key ?? throw new DraritixSystemException(owner, executionOptions, "itgenknk058", "Missing key of object."),
                        appObject);
                }

                // Publishes the finished dictionary in a single assignment, which is what makes
                // the unlocked read above consistent.
                objectsByKey = loadedObjectsByKey;
            }

            return objectsByKey;
        }

        /// <summary>
        /// Together with the slot count below, this sets the base class's slot-based limiter to 10
        /// slots per 1000 ms. That matches the limit of 10 calls per second stated in the
        /// documentation text.
        /// </summary>
        public override long DefaultSlotbasedRateLimitLengthMs
            => 1000L;

        public override long DefaultSlotbasedRateLimitLengthSpecificationMs
            => 1000L;

        public override int? DefaultSlotbasedRateLimitSlots
            => 10;

        /// <summary>
        /// Private aliases over inherited storage members; the rest of this file reads and writes
        /// configuration only through these names.
        /// </summary>
        private string ApplicationIdValue
        {
            get => ApplicationId;
            set => ApplicationId = value;
        }

        private string ApiKeyValue
        {
            get => RestApiKey;
            set => RestApiKey = value;
        }

        /// <summary>
        /// The application metadata fetched in OnAfterOpenInternal; ResetCache sets it back to
        /// null.
        /// </summary>
        private Application LoadedApplication
        {
            get => CurrentApplication;
            set => CurrentApplication = value;
        }

        /// <summary>
        /// The Knack user session token is kept in the ApplicationName member.
        /// AddAuthenticationToRequest reads it back, and it stays null when the connection uses
        /// only the API key.
        /// </summary>
        private string SessionToken
        {
            get => ApplicationName;
            set => ApplicationName = value;
        }

        /// <summary>
        /// Passes construction straight to the base; all Knack-specific state is filled in later,
        /// when the connection opens.
        /// </summary>
        public KnackProvider(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep
            )
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Places the provider in the business apps group in discovery lists, with a fixed sort
        /// order inside that group.
        /// </summary>
        public override Guid DiscoveryGroupId
            => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        public override string DiscoveryGroupName
            => "{res:fenladex_business_apps}";

        public override int DiscoveryGroupSortingOrder
            => 3000;

        public override string DiscoveryGroupIconResourceName16
            => "business_apps_16.png";

        public override string DiscoveryGroupIconResourceName32
            => "business_apps_32.png";

        public override int DiscoveryDatabaseSortingOrder
        => 2510;

        /// <summary>
        /// Fixes the API base URL before the base class checks URLs, so the base check sees the
        /// Knack endpoint rather than an unset value.
        /// </summary>
        public override void CheckUrls(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep
        )
        {
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    "Configure URLs of Knack provider.",
                    "itgenknk028",
                    LoggingLevel.Debug);

            // All relative paths used later, such as "applications/{id}" and its "/session" path,
            // are resolved against this base.
            SetApiBaseUrl(owner, executionOptions, "https://api.knack.com/v1");

            base
                .CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Adds two string settings to the base attributes: the application ID at display order 10
        /// and the API key at order 20. Each setting reads and writes its value through the private
        /// aliases via the getter and setter delegates.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep
        )
        {
            var result = base
                .GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            // The application ID setting; OnAfterOpenInternal rejects opening when it is empty.
            result
                .Add(
                    owner,
                    executionOptions,
                    new ProviderAttribute<string>(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        typeof(KnackProvider),
                        "application-id",
                        "{res:fenladex_knack_application_id}",
                        "{res:fenladex_knack_application_id_description}",
                        null,
                        null,
                        delegate(
                            GlobalState                owner,
                            ExecutionOptions           executionOptions,
                            SqlExecutionStep           sqlExecutionStep
                        )
                        {
                            return ApplicationIdValue;
                        },
                        delegate(
                            GlobalState                owner,
                            ExecutionOptions           executionOptions,
                            SqlExecutionStep           sqlExecutionStep,
                            string                   value
                        )
                        {
                            ApplicationIdValue = value;
                        },
                        false,
                        true,
                        true,
                        true,
                        displayOrder: 10
                        ));

            // The API key setting. Its display security level is Hide, so its value is not shown
            // in plain text wherever that level is honoured.
            result
                .Add(
                    owner,
                    executionOptions,
                    new ProviderAttribute<string>(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        typeof(KnackProvider),
                        "api-key",
                        "{res:fenladex_knack_api_key}",
                        "{res:fenladex_knack_api_key_description}",
                        null,
                        null,
                        delegate(
                            GlobalState                owner,
                            ExecutionOptions           executionOptions,
                            SqlExecutionStep           sqlExecutionStep
                        )
                        {
                            return ApiKeyValue;
                        },
                        delegate(
                               GlobalState                owner,
                               ExecutionOptions           executionOptions,
                               SqlExecutionStep           sqlExecutionStep,
                               string                   value
                        )
                        {
                            ApiKeyValue = value;
                        },
                        false,
                        true,
                        true,
                        true,
                        ProviderAttributeValueDisplaySecurityLevel.Hide,
                        null,
                        20
                        ));

            // The returned list holds the base attributes followed by the two Knack settings.
            return result;
        }

        public override string Name
            => "Knack";

        public override string DisplayName
            => "Knack";

        public override string ShortName
            => "knack";

        public override string Abbreviation
            => "knk";

        public override string Description
            => "{res:fenladex_knack_provider_description_text}";

        /// <summary>
        /// User-facing help text on the two ways to sign in and on call limits; the limiter values
        /// above enforce the per-second part.
        /// </summary>
        public override string Documentation
            => @"Authentication
Authentication can be done using one of the following two alternatives:
1. Using the user log on code and password to access Knack views.
2. Using an API key to access Knack objects.
The API key can be found on the 'API & Code' page in Knack available through the settings gear on the top-left corner next to the word 'Integration'. The URL for the API key is https://builder.knack.com/SAMPLE/integration#settings/api, with 'SAMPLE' replaced by your slug. The slug is the word before 'knack.com' when running your app.

Usage Limits
Draritix SQL executes API calls to retrieve and upload data. The number of API calls allowed per hour depends on your Knack plan. The default usage limits vary depending on plan between 1.000 and 25.000 calls per day, with a limit of 10 calls per second. Draritix SQL ensures that within your session the number of calls allowed per hour is not exceeded.
To get an impression of how Draritix SQL translates into API calls, please query the data dictionary view 'sessionios', such as with 'select * from sessionios@datadictionary'.";

        public override string PlatformTechnicalDocumentationURL
            => "https://docs.knack.com/docs/using-the-api";

        public override string PlatformTechnicalSupportEmailAddress
        => null;

        public override string PlatformTechnicalSupportUrl
            => null;

        public override string PlatformTechnicalSupportPhoneNumber
        => null;

        public override string PlatformTechnicalSupportDiscordCommunity
            => null;

        public override string PlatformFunctionalDocumentationURL
        => null;

        public override string PlatformFunctionalSupportEmailAddress
        => null;

        public override string PlatformFunctionalSupportUrl
            => null;

        public override string PlatformFunctionalSupportPhoneNumber
            => null;

        public override string PlatformFunctionalSupportDiscordCommunity
            => null;

        public override string PlatformMarketplaceUrl
            => null;

        public override string DefaultUserLogonCode
            => null;

        public override string DefaultPassword
        => null;

        /// <summary>
        /// Logon code and password are never editable through the standard fields, and no defaults
        /// or labels are offered for them.
        /// </summary>
        public override Editability UserLogonCodeMode
            => Editability.Never;

        public override Editability PasswordMode
            => Editability.Never;

        /// <summary>
        /// Fixed identifier for the default Knack connection; it must stay stable so stored
        /// references to that connection keep resolving.
        /// </summary>
        public override Guid DefaultConnectionId
            => new Guid("A4D0006A-DE08-4DC7-845A-CA8C59925AC6");

        public override string UserLogOnCodeLabel
            => null;

        public override string PasswordLabel
            => null;

        public override string PasswordHint
            => null;

        public override string IconResourceName16
            => "knack_16.png";

        public override string IconResourceName32
            => "knack_32.png";

        public override string UserLogonCodeHint
            => null;

        public override string DocumentationURL
            => null;

        public override string DownloadImplementationURL
            => null;

        public override bool IsProductionUseAllowed
            => true;

        public override bool IsPublicDataSource
        => false;

        /// <summary>
        /// Uses a shared discretion type map rather than one built for this provider.
        /// </summary>
        public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes
            => global::Discretion.DiscretionTypes3.DiscretionTypeMap;

        public override bool IsCommunityEdition
            => false;

        public override bool IsInfluencerMaximumNumberOfJoins
            => true;

        public override int? SupportedEdmVersion
            => null;

        /// <summary>
        /// Updates and deletes driven only by a simple filter are declared unsupported for this
        /// provider.
        /// </summary>
        public override bool SupportsSimpleFilterUpdate
            => false;

        public override bool SupportsSimpleFilterDelete
            => false;

        /// <summary>
        /// Maps an HTTP error body to an OData-style error when the body looks like JSON and holds
        /// at least one error. Otherwise it traces a warning and returns null, so the caller falls
        /// back to its own handling. Two body shapes are accepted: a list of error objects, and a
        /// list of plain strings that are wrapped into error objects. Any parse failure is rethrown
        /// with up to 4096 characters of the body attached under "draritix-knack-error-json" for
        /// diagnosis.
        /// </summary>
        public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep,
            string                   responseText,
            ObjectDefinition         objectDefinition,
            QueryObject              queryObject,
            string                   partitionCode,
            HttpWebResponsePayload   httpWebResponse,
            ParameterList            parameters,
            string                   url,
            DateTime                 occurredUtc
        )
        {
            // Non-JSON bodies, such as HTML error pages, skip parsing and go straight to the
            // warning and null result.
            if (DataUtility.IsTextPossiblyJson(responseText))
            {
                string objectName;

                if (objectDefinition != null)
                {
                    objectName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
                }
                else
                {
                    objectName = null;
                }

                Message message;

                // First tries the shape whose errors are objects with a message and a field.
                try
                {
                    message =
                        JsonConvert.DeserializeObject<Message>(
                            responseText,
                            BasicJsonUtility.DefaultJsonSerializerSettings);
                }
                catch (JsonSerializationException)
                {
                    // Retries with the shape whose errors are plain strings; each string becomes
                    // an Error with only its Message set. For example, two strings "X" and "Y"
                    // become two errors with messages "X" and "Y".
                    try
                    {
                        var message2 =
                            JsonConvert.DeserializeObject<Message2>(
                                responseText,
                                BasicJsonUtility.DefaultJsonSerializerSettings);

                        // A null result from the second shape is treated as a parse failure, and
                        // the original serialization exception is rethrown.
                        if (message2 != null)
                        {
                            message =
                                new Message
                                {
                                    Errors =
                                        message2.Errors
                                            ?.Select(j => new Errors.Error
                                            {
                                                Message = j
                                            })
                                            .ToList()
                                };
                        }
                        else
                        {
                            throw;
                        }
                    }
                    catch (Exception exceptionStructure)
                    {
                        // Attaches the raw body to the exception before rethrowing;
                        // AddOrKeepUntyped is used so data already under that key is kept.
                        exceptionStructure
                            .Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-knack-error-json",
                                responseText?.CutOutWithEllipsis(4096)
                            );

                        throw;
                    }
                }
                catch (Exception exceptionStructure)
                {
                    // Covers any other exception from the first parse attempt with the same
                    // diagnostic attachment.
                    exceptionStructure
                        .Data
                        .AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-knack-error-json",
                            responseText?.CutOutWithEllipsis(4096)
                        );

                    throw;
                }

                // A body that parses but has an empty or missing error list is not mapped and ends
                // in the warning below.
                if (message?.Errors != null && message.Errors.Count > 0)
                {
                    var totalMessage = new StringBuilder(256);

                    if (message.Errors != null)
                    {
                        // Joins all error messages with ", ". For example, errors with messages
                        // "A" and "B" give the total message "A, B".
                        totalMessage
                            .Append(
                                StringifyFormat.JoinNull(
                                    ", ",
                                    message
                                        .Errors
                                        .Select(FormatErrorMessage)
                                )
                            );
                    }

                    // Only the first error's Field is reported as details, even when it is null
                    // and later errors have fields.
                    var details = message
                        .Errors?
                        .Select(i => i.Field)
                        .FirstOrDefault();

                    // Builds the error with the joined message, the provider name, the qualified
                    // object name when a definition was given, and the partition code.
                    var error =
                        new OData3Error(
                            owner,
                            executionOptions,
                            details,
                            totalMessage.ToString(),
                            null, 
                            null,
                            null,
                            occurredUtc,
                            providerName:         Name,
                            objectName:           objectName,
                            partitionCode:        partitionCode);

                    DraritixTrace
                        .WriteLine(
                            owner,
                            executionOptions,
                            "Mapped Knack error to " + error.Label + ", from " + responseText?.CutOutWithEllipsis(512),
                            "itgenknk033",
                            LoggingLevel.Debug);

                    return new ODataErrorProcessingInstructions(error);
                }
            }

            // Reached for non-JSON text and for JSON without errors; the logged text is cut to 512
            // characters.
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    "Could not map text to Knack error: " + responseText?.CutOutWithEllipsis(512),
                    "itgenknk032",
                    LoggingLevel.Warning);

            return null;
        }

        /// <summary>
        /// Each error contributes only its Message text to the joined message.
        /// </summary>
        private string FormatErrorMessage(Errors.Error error)
        {
            return error.Message;
        }

        /// <summary>
        /// Every object is reported as licensed; no check is made against the object or query.
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
        {
            return true;
        }

        /// <summary>
        /// Reports success without contacting the service. The keys travel as headers on each
        /// request, and the optional user session is set up in OnAfterOpenInternal.
        /// </summary>
        protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
        {
            return true;
        }

        /// <summary>
        /// Adds the application ID and API key headers to every request. The Authorization header
        /// is added only when a session token exists, and it carries the raw token with no scheme
        /// prefix.
        /// </summary>
        protected override void AddAuthenticationToRequest(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep,
            IDraritixHttpRequest              request)
        {
            // An empty or null ID or key is still added as a header here; only opening the
            // connection validates the application ID.
            request.Headers.Add("X-Knack-Application-Id", ApplicationIdValue);
            request.Headers.Add("X-Knack-REST-API-Key"  , ApiKeyValue);

            // With API-key-only access SessionToken is null, so no Authorization header is sent.
            if (!string.IsNullOrEmpty(SessionToken))
            {
                request.Headers.Add(HeaderNames.Authorization, SessionToken);
            }
        }

        /// <summary>
        /// Completes opening in a fixed order. It validates the application ID, loads application
        /// metadata, and optionally opens a user session. It then stores the token, sets the
        /// language to "en", and records user and company information. The metadata request is sent
        /// before the session token is stored, so its headers depend on whatever SessionToken holds
        /// at that moment.
        /// </summary>
        protected override void OnAfterOpenInternal(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep,
            string                             context)
        {
            base
                .OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    "Retrieve post login info on Knack provider.",
                    "itgenknk029",
                    LoggingLevel.Debug);

            // Nothing can be addressed without an application ID, so opening stops with a
            // validation error that has a translated message.
            if (string.IsNullOrEmpty(ApplicationIdValue))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenknk013",
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_knk013_user_message")
                );
            }

            // The data container ID is supplied as a delegate that reads the application ID, so it
            // follows later changes to that setting.
            SetDataContainerId(owner, executionOptions, () => ApplicationIdValue);

            ParameterList parameters    = null;
            QueryObject   queryObject   = null;
            // The metadata response is cached permanently but for at most one hour, using the
            // all-user predefined settings adjusted by IsPublicDataSource, which is false here.
            CacheSettings cacheSettings = PredefinedCacheSettings.AllUserEnabledMax1HourSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);

            // Fetches "applications/{id}" and deserializes it into Root; the execution statistics
            // returned are not used further.
            var root = GetAndDeserializeJson<Root>(owner, executionOptions, sqlExecutionStep, "applications/" + ApplicationIdValue, null, queryObject, null, cacheSettings, true, false, parameters, out ExecutionStatistics executionStatistics, "Application");

            // A null result means no application metadata came back for this ID; the error carries
            // the ID as its natural key.
            if (root == null)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenknk034",
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_knk034_msg"),
                    naturalKey:        ApplicationIdValue);
            }

            // This is what LoadObjectsByKey and the company information below depend on.
            LoadedApplication = root.Application;

            DraritixTrace
                .WriteLine(
                owner,
                executionOptions,
                "User: logon code '" + GetUserLogOnCode(owner, executionOptions) + "' (null when using API key).",
                "itgenknk030",
                LoggingLevel.Debug);

            // The same logon code is read again here and kept for the session request and the
            // final user information.
            var userLogonName = GetUserLogOnCode(owner,  executionOptions);

            string sessionToken;

            // A session is requested only when both a logon code and a password are present;
            // otherwise access relies on the API key alone.
            if (!string.IsNullOrEmpty(userLogonName) && !string.IsNullOrEmpty(Password))
            {
                Dictionary<string, object> requestData =
                    new Dictionary<string, object>(2)
                    {
                        { "email", userLogonName },
                        { "password", Password }
                    };

                String sessionResultText;
                ExecutionStatistics httpWebResponseExecutionData;

                // Posts the logon code as "email" plus the password to the application's session
                // path.
                try
                {
                    sessionResultText =
                        PostJson(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "READ",
                            "applications/" + ApplicationIdValue + "/session",
                            requestData,
                            cacheSettings,
                            null,
                            queryObject,
                            true,
                            parameters,
                            out httpWebResponseExecutionData,
                            out ODataErrorProcessingInstructions _,
                            "application/json",
                            true,
                            false,
                            null,
                            null,
                            "Session"
                        );
                }
                catch (Exception ex)
                {
                    // Any failure of the session request is reported as a validation error naming
                    // the loaded application, with a translated hint and the original exception
                    // kept as inner exception.
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenknk035",
                        Draritix.Basics.StringifyFormat.FormatSafe(
                        Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_knk035_user_message_par1"),
                            LoadedApplication?.Name),
                        kindRequest: Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_knk035_hint"),
                        innerException: ex);
                }

                RootObject sessionObject;

                // The response is parsed only when it has text and the status is OK. Missing
                // statistics count as OK, so an empty or non-OK response leaves the session object
                // null.
                if (!string.IsNullOrEmpty(sessionResultText)
                    && (httpWebResponseExecutionData?.ResponseStatusCode ?? HttpStatusCode.OK) == HttpStatusCode.OK)
                {
                    try
                    {
                        sessionObject =
                            JsonConvert.DeserializeObject<RootObject>(
                                sessionResultText,
                                BasicJsonUtility.DefaultJsonSerializerSettings);
                    }
                    catch (Exception exceptionStructure)
                    {
                        // A malformed session body is rethrown with up to 4096 characters of it
                        // attached for diagnosis.
                        exceptionStructure
                            .Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-knack-error-json",
                                sessionResultText?.CutOutWithEllipsis(4096)
                            );

                        throw;
                    }
                }
                else
                {
                    sessionObject = null;
                }

                // The token is read from the session's user; any missing level along that path
                // yields null.
                sessionToken = sessionObject?.Session?.User?.Token;

                // A login attempt that yields no token fails opening with a message naming the
                // logon code, rather than falling back to API-key access.
                if (string.IsNullOrEmpty(sessionToken))
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenknk012",
                        Draritix.Basics.StringifyFormat.FormatSafe(
                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_knk012_user_message_par1"),
                            GetUserLogOnCode(owner, executionOptions)
                        )
                    );
                }
            }
            else
            {
                // Clearing the token here means an earlier session token is not reused when
                // credentials are absent.
                sessionToken = null;
            }

            // Stored before any later request, so every following request carries the
            // Authorization header when a session exists.
            SessionToken = sessionToken;

            // The language is fixed to "en" and read back just below for the user information.
            SetUserLanguageCode(owner, executionOptions, "en");

            // The logon code is read once more when the earlier read was empty.
            if (string.IsNullOrEmpty(userLogonName))
            {
                userLogonName = GetUserLogOnCode(owner, executionOptions);
            }

            // Without any logon code, the application ID becomes the reported logon name. For
            // example, API-key-only access to application ID "abc" reports logon code "abc".
            if (string.IsNullOrEmpty(userLogonName))
            {
                userLogonName = ApplicationIdValue;
            }

            // Company ID and name come from the loaded application's account and stay null when
            // the metadata has no account.
            SetUserInformation(
                owner,
                executionOptions,
                new UserInformation(
                    owner,
                    executionOptions,
                    fullName:              null,
                    logonCode:             userLogonName,
                    language:              GetUserLanguageCode(owner, executionOptions))
                {
                    CompanyId    = this.LoadedApplication?.Account?.Id,
                    CompanyName  = this.LoadedApplication?.Account?.Name
                });

            DraritixTrace
                .WriteLine(
                owner,
                executionOptions,
                "Data container ID is '" + DataContainerId + "'.",
                "itgenknk031",
                LoggingLevel.Debug);
        }

        /// <summary>
        /// Returns a translation key for the invalid password message, not the message text itself.
        /// </summary>
        protected override string GetInvalidPasswordMessage()
            => "fenladex_incorrect_user_pwd";

        private void HandleContainerMetadata(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            DataContainerMetadata                dataContainerMetadata
        )
        {
        }

        /// <summary>
        /// Registers a field on the object definition through AddUniqueField with the given
        /// provider type name, source and update paths, and the fixed type "datetime".
        /// </summary>
        private void ProcessFieldWithType(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep,
            ObjectDefinition                     knackObjectDefinition,
            Field              knackField,
            string                           providerTypeName,
            bool                             startupTypeIsObject,
            string                           sourcePath,
            string                           updatePath,
            bool?                            isUpdatePath = null,
            JsonGetValueDelegate             getValue     = null)
        {
            AddUniqueField(
                owner,
                executionOptions,
                sqlExecutionStep,
                knackObjectDefinition,
                providerTypeName,
                "datetime",
                startupTypeIsObject,
                getValue,
                sourcePath,
                updatePath,
                null,
                null,
                isUpdatePath,
                null,
                null,
                null);
        }

        /// <summary>
        /// Registers a field through AddUniqueField with the given provider type name and paths and
        /// the type "decimal". The optional update flag and value getter are passed through
        /// unchanged.
        /// </summary>
        private void ProcessDecimalField(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep,
            ObjectDefinition                     knackObjectDefinition,
            Field               knackField,
            string                           providerTypeName,
            bool                             startupTypeIsObject,
            string                           sourcePath,
            string                           updatePath,
            bool?                            isUpdatePath = null,
            JsonGetValueDelegate             getValue     = null)
        {
            AddUniqueField(
                owner,
                executionOptions,
                sqlExecutionStep,
                knackObjectDefinition,
                providerTypeName,
                "decimal",
                startupTypeIsObject,
                getValue,
                sourcePath,
                updatePath,
                null,
                null,
                isUpdatePath,
                null,
                null,
                null);
        }
    }
}
