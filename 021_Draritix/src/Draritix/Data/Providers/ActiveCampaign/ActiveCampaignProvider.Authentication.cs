/*
 * Connects an HTTP JSON provider to the ActiveCampaign API. It turns error response bodies into
 * OData-style errors, puts the API token on each request, and checks the connection after opening
 * by reading the current user. It also reads rows from JSON pages, works out offset-based paging,
 * and decides when a failed call may be retried. Login does no network work: the token kept in
 * Password is checked for presence and sent by AddAuthenticationToRequest. OnAfterOpenInternal
 * rejects the connection when the /users/me response carries no user, and otherwise fills
 * CachedMe, the user language and the user information. ReadDataFromJsonToken returns a flag plus
 * the next URL, built from the limit and offset query parameters of the current URL.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.ActiveCampaign.Errors;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.ActiveCampaign
{
    /// <summary>
    /// ActiveCampaign database provider.
    /// </summary>
    public partial class ActiveCampaignProvider
        : JsonProviderFromHttpBase
    {
        /// <summary>
        /// Tries two JSON error shapes in order. The first is a body with an Errors list, mapped by
        /// the first error's code. The second is a body with a single Message, mapped by matching
        /// the message text. Returns null when the text is empty, does not look like JSON, or
        /// matches neither shape. Empty and non-JSON text are traced; a shape mismatch is not.
        /// JSON-like text that fails to deserialize rethrows the serializer exception instead of
        /// returning null.
        /// </summary>
        public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
            GlobalState              owner,
            ExecutionOptions         executionOptions,
            SqlExecutionStep         sqlExecutionStep,
            string                   responseText,
            ObjectDefinition         objectDefinition,
            QueryObject              queryObject,
            string                   partitionCode,
            HttpWebResponsePayload httpWebResponse,
            ParameterList            parameters,
            string                   url,
            DateTime                 occurredUtc
        )
        {
            // Do not add a chain reference from the error to the provider or onwards: it will blow up memory.

            if (!String.IsNullOrEmpty(responseText)
             && DataUtility.IsTextPossiblyJson(responseText)
               )
            {
                // The name is null when no object definition is passed; it is only carried into
                // the resulting OData error to identify the object.
                var fullQualifiedName
                    = objectDefinition
                         ?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                // First shape: a list of errors, each read here for its code, title and formatted
                // message.
                Message message;

                try
                {
                    // Uses the shared default serializer settings, so property matching follows
                    // those settings rather than per-call options.
                    message
                        = JsonConvert
                            .DeserializeObject<Message>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
                }
                catch (Exception ex)
                {
                    // The response text, cut to 4096 characters, is attached to the exception data
                    // under a fixed key so the failing body travels with the error; the original
                    // exception is then rethrown as is.
                    ex?.Data?
                       .AddOrKeepUntyped
                        (
                         owner,
                         executionOptions,
                         "draritix-activecampaign-error-json",
                         responseText?.CutOutWithEllipsis(4096)
                        );

                    throw;
                }

                // Only a non-empty Errors list takes this branch; an empty or missing list falls
                // through to the second shape even though deserialization succeeded.
                if (message?.Errors != null && message.Errors != null && message.Errors.Count > 0)
                {
                    // With a single error the text is just that error's formatted message; with
                    // several, a translated prefix, a translated colon separator and a space come
                    // first.
                    var messageFromTextBld = new StringBuilder(128);

                    if (message.Errors.Count > 1)
                    {
                        messageFromTextBld
                           .Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_all_messages"))
                           .Append(
                                   Translations
                                      .GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator")
                                  )
                           .Append(" ");
                    }

                    // All formatted messages are joined with comma and space; for two errors "A"
                    // and "B" the text ends in "A, B" after the prefix and separator.
                    messageFromTextBld
                       .Append(
                               StringifyFormat.JoinNull(
                                                        ", ",
                                                        message.Errors
                                                               .Select(aw => aw.FormattedErrorMessage)
                                                       )
                              );

                    // Only the first error's code picks the resulting code; later errors add their
                    // messages to the text but never influence the code.
                    var firstCode
                        = message.Errors
                                 .Select(aw => aw.Code)
                                 .FirstOrDefault();

                    // Known provider codes are swapped for this product's own message codes. The
                    // string switch compares exactly and case-sensitively, so a code with other
                    // casing falls to the default branch.
                    switch (firstCode)
                    {
                        // Field Missing - required - locations/locationid
                        case "field_missing":
                            firstCode = "itgenacn043";
                            break;
                        // 'Birthdate' must be a date. Format YYYY-MM-DD should be used.
                        case "field_invalid":
                            firstCode = "itgenacn044";
                            break;
                        case "duplicate":
                            firstCode = "itgenacn045";
                            break;
                        case "email_invalid":
                            firstCode = "itgenacn074";
                            break;
                        default:
                            // For unknown codes, the first error's title is checked; only the
                            // exact title "Account expired" gets a dedicated code.
                            var secondErrorText
                                = message.Errors
                                         .Select(aw => aw.Title)
                                         .FirstOrDefault();

                            if (secondErrorText == "Account expired")
                            {
                                firstCode = "itgenacn070";
                            }
                            else
                            {
                                // Unmapped cases keep the provider's raw code as the error code
                                // and are traced at error level with the response cut to 512
                                // characters.
                                DraritixTrace.WriteLine(
                                                         owner
                                                         , executionOptions
                                                         , $"Could not map error with code '{firstCode}' and first error text '{secondErrorText}', from {responseText?.CutOutWithEllipsis(512)}"
                                                         , "itgenacn073"
                                                         , LoggingLevel.Error
                                                        );
                            }

                            break;
                    }

                    // The error carries the mapped code, the combined text, the time of
                    // occurrence, the provider name, the qualified object name and the partition
                    // code; the three null arguments are left unset.
                    var odataError
                        = new OData3Error(
                                          owner
                                          , executionOptions
                                          , firstCode
                                          , messageFromTextBld.ToString()
                                          , null
                                          , null
                                          , null
                                          , occurredUtc
                                          , Name
                                          , fullQualifiedName
                                          , partitionCode
                                         );

                    // The instructions carry only the error, with no other settings changed.
                    var result
                        = new ODataErrorProcessingInstructions(odataError)
                          {
                          };

                    // Every mapped response is traced at error level with its label; the trace
                    // code differs from the second-shape path so the two routes can be told apart
                    // in logs.
                    DraritixTrace.WriteLine(
                                             owner
                                             , executionOptions
                                             , $"Mapped ActiveCampaign error to {odataError.Label}, from {responseText?.CutOutWithEllipsis(512)}"
                                             , "itgenacn064"
                                             , LoggingLevel.Error
                                            );

                    return result;
                }

                // Second shape: a body carrying a single Message string instead of an Errors list.
                // It is reached only when the first shape yielded no errors.
                ErrorMessageFormatAlternative message2;

                try
                {
                    // The same text is deserialized a second time into the other type; a failure
                    // here is tagged and rethrown exactly like the first attempt.
                    message2
                        = JsonConvert
                            .DeserializeObject<ErrorMessageFormatAlternative>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
                }
                catch (Exception ex)
                {
                    ex?.Data?
                       .AddOrKeepUntyped
                        (
                         owner,
                         executionOptions,
                         "draritix-activecampaign-error-json",
                         responseText?.CutOutWithEllipsis(4096)
                        );

                    throw;
                }

                // A missing or empty Message ends this path, and the method returns null at the
                // end without any trace.
                if (message2 != null && !String.IsNullOrEmpty(message2.Message))
                {
                    var messageFromText
                        = message2.Message;

                    string erroCodeToUse;

                    if (String.IsNullOrEmpty(messageFromText))
                    {
                        erroCodeToUse
                            = "itgenacn049";
                    }
                    else
                    {
                        // The message is matched by prefix or substring in this order; the first
                        // match wins and anything else gets the generic code.
                        if (messageFromText.StartsWith("Error executing \"GetQueueUrl\" on"))
                        {
                            erroCodeToUse
                                = "itgenacn047";
                        }
                        else if (messageFromText.StartsWith("cURL error 6: getaddrinfo() thread failed to start"))
                        {
                            erroCodeToUse
                                = "itgenacn048";
                        }
                        else if
                            (
                             messageFromText.Contains("2006")
                          && messageFromText.Contains("MySQL server has gone away")
                            )
                        {
                            erroCodeToUse
                                = "itgenacn068";
                        }
                        else
                        {
                            erroCodeToUse
                                = "itgenacn042";
                        }
                    }

                    // Unlike the first shape, the provider's message is used as the error text
                    // directly, without a translated prefix.
                    var odataError
                        = new OData3Error(
                                          owner
                                          , executionOptions
                                          , erroCodeToUse
                                          , messageFromText
                                          , null
                                          , null
                                          , null
                                          , occurredUtc
                                          , Name
                                          , fullQualifiedName
                                          , partitionCode
                                         );

                    var result
                        = new ODataErrorProcessingInstructions(odataError)
                          {
                          };

                    DraritixTrace.WriteLine(
                                             owner
                                             , executionOptions
                                             , $"Mapped ActiveCampaign error to {odataError.Label}, from {responseText?.CutOutWithEllipsis(512)}"
                                             , "itgenacn065"
                                             , LoggingLevel.Error
                                            );

                    return result;
                }
            }
            else if (String.IsNullOrEmpty(responseText))
            {
                DraritixTrace.WriteLine(
                                         owner
                                         , executionOptions
                                         , "There is no text to map to an ActiveCampaign error."
                                         , "itgenacn069"
                                         , LoggingLevel.Debug
                                        );
            }
            else
            {
                DraritixTrace.WriteLine(
                                         owner
                                         , executionOptions
                                         , $"Could not map text to ActiveCampaign error: {responseText?.CutOutWithEllipsis(512)}"
                                         , "itgenacn066"
                                         , LoggingLevel.Error
                                        );
            }

            // Null tells the caller that no ActiveCampaign-specific error could be derived from
            // the body.
            return null;
        }

        /// <summary>
        /// Check whether the provider can be used at all.
        /// </summary>
        /// <param name="owner">The owning object.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="objectDefinition">The metadata object in a query.</param>
        /// <param name="queryObject">The query level information about the object referenced from an expression.</param>
        /// <returns>
        /// Boolean indicating whether the provider can be targeted by the current connection.
        /// </returns>
        public override bool IsObjectUseLicensed(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject      queryObject
        )
        {
            // Every object is reported as usable, whatever the object or query.
            return true;
        }

        /// <summary>
        /// Login to ActiveCampaign.
        /// </summary>
        /// <param name="owner">The owning object.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Execution step associated with this operation.</param>
        /// <param name="credentials">The credentials to use for the connection.</param>
        /// <returns></returns>
        protected override bool Login(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Credentials      credentials
        )
        {
            // Succeeds for any credentials without a network call; the token is sent per request
            // and checked only through the /users/me call after opening.
            return true;
        }

        /// <summary>
        /// Adds authentication to a http request.
        /// </summary>
        /// <param name="owner">The owning object.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">Execution step associated with this operation.</param>
        /// <param name="request">The request.</param>
        protected override void AddAuthenticationToRequest(
            GlobalState         owner,
            ExecutionOptions    executionOptions,
            SqlExecutionStep    sqlExecutionStep,
            IDraritixHttpRequest request
        )
        {
            // Password holds the API token here. When it is null or empty, a validation error with
            // a translated message is thrown before the request is touched.
            if (String.IsNullOrEmpty(Password))
            {
                throw
                    new ValidationException(
                                            owner,
                                            executionOptions,
                                            "itgenacn011",
                                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn011_user_message"));
            }

            // The token goes into the Api-Token header; no other authentication is added to the
            // request.
            request.Headers.Add("Api-Token", Password);
        }

        /// <summary>
        /// Executed after opening the connection.
        /// </summary>
        /// <param name="owner">The owning object.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The execution step.</param>
        /// <param name="context">The initial context for the connection.</param>
        protected override void OnAfterOpenInternal(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           context)
        {
            // Base opening logic runs first, before any ActiveCampaign-specific lookup.
            base.OnAfterOpenInternal(
                                     owner,
                                     executionOptions,
                                     sqlExecutionStep,
                                     context
                                    );

            // Retrieve some user information.
            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve post login info on ActiveCampaign provider.", "itgenacn051");

            // The data container id is set before the user request; its value is traced only after
            // a user was found.
            SetDataContainerId(owner, executionOptions, GetAccountStoragePath);

            Me.RootObject oMe;

            ParameterList            parameters
                = null;
            QueryObject              queryObject
                = null;
            // Caching for the user lookup starts from the settings with all user caching disabled,
            // merged to a temporary cache type, and passes IsPublicDataSource through.
            var cacheSettings
                = PredefinedCacheSettings
                  .AllUserDisabledSettings
                  .ClonePredefinedAndMerge(
                                           owner
                                         , executionOptions
                                         , CacheType.Temporary
                                         , IsPublicDataSource
                                          );

            try
            {
                // Requests /users/me under the MeObjectName call name and deserializes it into
                // Me.RootObject; the statistics out value is not used afterwards.
                oMe
                    = GetAndDeserializeJson<Me.RootObject>(
                                                           owner
                                                         , executionOptions
                                                         , sqlExecutionStep
                                                         , $"/users/me"
                                                         , null
                                                         , queryObject
                                                         , "DEFAULT"
                                                         , cacheSettings
                                                         , true
                                                         , false
                                                         , parameters
                                                         , out ExecutionStatistics executionStatistics
                                                         , callSafeNameOverrule: MeObjectName
                                                          );
            }
            catch (ValidationException validationException) when (validationException.MessageCode == "itgenoda220")
            {
                // A validation error with code itgenoda220 is replaced by an ActiveCampaign one
                // with translated message and hint. The original becomes the inner exception and
                // the requested path is stored in the data; other exceptions propagate unchanged.
                var transformed
                    = new ValidationException(
                                              owner, executionOptions,
                                              "itgenacn017",
                                              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn017_user_message"),
                                              Translations.
                                                  GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn017_hint")
                                              , innerException: validationException
                                             );

                transformed.Data
                           .AddOrKeepUntyped(
                                             owner
                                             , executionOptions
                                             , "draritix-active-campaign-get-version-path"
                                             , "/users/me"
                                            );

                throw transformed;
            }

            // Only a response with a user counts as a successful open; otherwise control falls
            // through to the authentication exception at the end.
            if (null != oMe?.User)
            {
                // CachedMe is set first; every step below reads the user from it.
                CachedMe = oMe;

                DraritixTrace.WriteLine(
                                         owner,
                                         executionOptions,
                                         $"User: logon code '{GetUserLogOnCode(owner, executionOptions)}'.",
                                         "itgenacn052");

                // Both branches set "en", so the interface language is English for every user;
                // only the exact value "english" avoids the trace about an unmapped language.
                if (CachedMe.User.Language == "english")
                {
                    SetUserLanguageCode(owner, executionOptions, "en");
                }
                else
                {
                    DraritixTrace.WriteLine(
                                             owner,
                                             executionOptions,
                                             $"The language '{CachedMe.User.Language}' can not be mapped to a user interface language."
                                             , "itgenacn072"
                                            );

                    SetUserLanguageCode(owner, executionOptions, "en");
                }

                // The display name falls back to the logon code when the user name is null or
                // empty.
                var userDisplayName
                    = CachedMe.User.UserName;

                if (String.IsNullOrEmpty(userDisplayName))
                {
                    userDisplayName
                        = GetUserLogOnCode(owner, executionOptions);
                }

                // Combines the logon code, the display name and the language code just set with
                // name, phone, email and id from the cached user.
                SetUserInformation(
                                   owner,
                                   executionOptions,
                                   new UserInformation(
                                                       owner, executionOptions,
                                                       GetUserLogOnCode(owner, executionOptions),
                                                       userDisplayName,
                                                       GetUserLanguageCode(owner, executionOptions))
                                       {
                                           FirstName     = CachedMe.User.FirstName,
                                           LastName      = CachedMe.User.LastName,
                                           PhoneNumber   = CachedMe.User.Phone,
                                           EmailAddress  = CachedMe.User.Email,
                                           Id            = CachedMe.User.Id
                                       });

                DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{DataContainerId}'.", "itgenacn053");
                return;
            }

            // Reached only when the response had no user. The message uses the key from
            // GetInvalidPasswordMessage, so the failure reads as a wrong API key rather than a
            // generic error.
            throw CreateAuthenticationException(
                                          owner
                                        , executionOptions
                                        , sqlExecutionStep
                                        , "itgenacn002"
                                        , null
                                        , Translations.GetTranslationOfKey(owner, executionOptions, GetInvalidPasswordMessage())
                                        , null
                                        , null
                                        , null
                                        , null
                                       );
        }

        /// <summary>
        /// Translation key for the invalid-credentials message, used by the authentication failure
        /// in OnAfterOpenInternal.
        /// </summary>
        protected override string GetInvalidPasswordMessage()
        {
            return "fenladex_incorrect_api_key";
        }

        protected override bool UseNewJsonPathSyntax => true;

        /// <summary>
        /// Read data from JSON source.
        /// </summary>
        /// <param name="owner">The owning object.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The execution step.</param>
        /// <param name="token">JSON part to read.</param>
        /// <param name="executionStatistics">Statistics to fill while processing.</param>
        /// <param name="basePath">The base path in the JSON to retrieve the attributes from.</param>
        /// <param name="allFieldTypes">All discovered field types (especially regarding arrays).</param>
        /// <param name="rows">Rows to fill.</param>
        /// <param name="objectDefinition">The metadata object in a query.</param>
        /// <param name="fields">Definition of the fields to retrieve for the object.</param>
        /// <param name="queryObject">The query level information about the object referenced from an expression.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="rowsRetrieved">Number of rows retrieved in this step, to increase.</param>
        /// <param name="url">URL at which the retrieved data was found.</param>
        /// <param name="additionalResultInformation">Information resulting from the operation.</param>
        /// <param name="partitionCode">The partition code.</param>
        /// <param name="selectFields">Contains the columns used explicitly in the SELECT.</param>
        /// <param name="fullQualifiedNameOverrule">Overruling full qualified name.</param>
        /// <param name="namedArrayPool">The row pool to re-use row instances.</param>
        /// <returns>Indicator additional records exist and the URL to retrieve the next set.</returns>
        protected override (
            bool
          , string
        ) ReadDataFromJsonToken(
            GlobalState                     owner,
            ExecutionOptions                executionOptions,
            SqlExecutionStep                sqlExecutionStep,
            JsonValueRef                    token,
            ExecutionStatistics             executionStatistics,
            string                          basePath,
            List<JsonWalkInfo>              allFieldTypes,
            List<NamedArray>                rows,
            ObjectDefinition                objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject                     queryObject,
            ParameterList                   parameters,
            ref long rowsRetrieved,
            AdditionalResultInformation additionalResultInformation,
            string url,
            string partitionCode,
            HashSet<string> selectFields,
            string fullQualifiedNameOverrule,
            NamedArrayPool namedArrayPool
        )
        {
            // Picks the path whose match count measures a page. For the listed combined objects
            // the page is measured by the top-level accounts, contacts or deals entries instead of
            // basePath, so the number of rows produced does not decide paging.
            var fullQualifiedName
                = objectDefinition
                     ?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            string pathForCount;

            switch (fullQualifiedName)
            {
                case "ActiveCampaign.V3.AccountWithCustomFieldValues":
                    pathForCount
                        = "accounts[*]";
                    break;
                case "ActiveCampaign.V3.ContactWithCustomFieldValues":
                case "ActiveCampaign.V3.ContactWithBounceLogs":
                case "ActiveCampaign.V3.ContactWithTags":
                    pathForCount
                        = "contacts[*]";
                    break;
                case "ActiveCampaign.V3.DealWithActivities":
                case "ActiveCampaign.V3.DealWithContacts":
                case "ActiveCampaign.V3.DealWithNotes":
                case "ActiveCampaign.V3.DealWithTasks":
                    pathForCount
                        = "deals[*]";
                    break;
                default:
                    pathForCount
                        = basePath;
                    break;
            }

            try
            {
                // Each row is added to rows, counted in the session IO statistics and added to
                // rowsRetrieved, which is passed by ref so the total accumulates across pages.
                foreach (var row in GetNamedArrays(
                                                   owner,
                                                   executionOptions,
                                                   sqlExecutionStep,
                                                   basePath,
                                                   allFieldTypes,
                                                   token,
                                                   objectDefinition,
                                                   url,
                                                   fullQualifiedNameOverrule,
                                                   namedArrayPool
                                                  )
                        )
                {
                    rows.Add(row);
                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                    rowsRetrieved = rowsRetrieved + 1;
                }

                // Both values are set on every branch below before the return.
                string nextUrl;
                bool   hasNext;

                // An empty count path, which happens only when basePath itself is empty, disables
                // paging and yields a single page.
                if (!String.IsNullOrEmpty(pathForCount))
                {
                    // The base URL is needed to build an absolute URI from which the current query
                    // string can be parsed; without it a system exception is thrown.
                    if (String.IsNullOrEmpty(ApiBaseUrl))
                    {
                        throw
                            new DraritixSystemException(
                                                         owner, executionOptions,
                                                         "itgenacn067",
                                                         "Missing API base URL.");
                    }

                    Uri? requestUri;

                    // The leading slash is trimmed so url resolves below the base URL's path
                    // instead of from the host root; with no url, the base URL's own query
                    // supplies limit and offset.
                    if (!String.IsNullOrEmpty(url))
                    {
                        requestUri
                            = new Uri(new Uri(ApiBaseUrl), url.TrimStart('/'));
                    }
                    else
                    {
                        requestUri
                            = new Uri(ApiBaseUrl);
                    }

                    // Counts matches of the count path in this page's JSON, not rows produced; a
                    // null token gives 0 and therefore ends paging.
                    var countRetrieved
                        = token
                         ?.SelectAll(pathForCount)
                          .Count()
                       ?? 0;

                    NameValueCollection
                        queryParameters
                            = HttpHelper
                             .ParseQueryString(owner, executionOptions, requestUri.Query);

                    // Only the parameters of the current url are read; nothing is remembered
                    // between pages besides what is in the url.
                    var limitParameter = queryParameters["limit"];

                    // When the limit parameter yields no number, 20 is assumed; offset likewise
                    // defaults to 0.
                    var limit
                        = DataUtility.ConvertToInt32(owner, executionOptions, limitParameter) ?? 20;

                    var offsetParameter = queryParameters["offset"];

                    var offset
                        = DataUtility.ConvertToInt32(owner, executionOptions, offsetParameter) ?? 0;

                    // A full page signals there may be more: the offset moves on by the limit.
                    // Example: "contacts?limit=100&offset=200" returning 100 contacts gives offset
                    // 300 in the next url. A page with 99 or 0 contacts ends paging. A last page
                    // of exactly limit size costs one more request that returns nothing.
                    if (countRetrieved > 0 && countRetrieved == limit)
                    {
                        // We might have more

                        offset += limit;

                        // A null url becomes an empty string so the next url can still be built
                        // from the offset parameter alone.
                        if (url == null)
                        {
                            url = "";
                        }

                        nextUrl
                            = HttpHelper.AddQueryParameterToUrl(url, "offset", offset.ToString());

                        hasNext
                            = true;
                    }
                    else
                    {
                        nextUrl
                            = null;

                        hasNext
                            = false;
                    }
                }
                else
                {
                    nextUrl
                        = null;

                    hasNext
                        = false;
                }

                // Returns true with the next url, or false with null.
                return
                    hasNext
                        ? (
                            hasNext
                          , withOutNextUrl: nextUrl
                        )
                        : (
                            hasNext
                          , null
                        );
            }
            catch (Exception ex)
            {
                // Any failure gets basePath and the count path attached to its data before being
                // rethrown unchanged; pathForCount is always assigned here because the switch runs
                // before the try.
                ex.Data.AddOrKeepUntyped(
                                         owner
                                       , executionOptions
                                       , "draritix-active-campaign-read-data-from-json-token-base-path"
                                       , basePath
                                        );

                ex.Data.AddOrKeepUntyped(
                                         owner
                                       , executionOptions
                                       , "draritix-active-campaign-read-data-from-json-token-base-path-for-count"
                                       , pathForCount
                                        );

                throw;
            }
        }

        /// <summary>
        /// Determine processing instructions to recover from an exception.
        /// </summary>
        /// <param name="owner">The owning object.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="ex">The exception which occurred.</param>
        /// <param name="allowRetryOnConnectionLoss">Allow retry attempt after a connection loss e.g. because of a timeout?</param>
        /// <returns>
        /// Tuple with allowRetry (true: the operation may be tried again) and the exception to report (null = no retry or no other exception).
        /// </returns>
        /// <remarks>
        /// To be overridden by an implementation in case retry/other exception is possible.
        /// </remarks>
        public override (bool retryPossible, Exception exceptionToRecover) GetRecoveryInformationFromException(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            Exception        ex,
            bool             allowRetryOnConnectionLoss
        )
        {
            // Only applies when retry after a connection loss is allowed; otherwise the base class
            // decides.
            if (allowRetryOnConnectionLoss)
            {
                var exceptionsInTree
                    = ex.GetExceptionsInTree(owner, executionOptions);

                // Only the first DraritixHttpException found in the exception tree decides; later
                // ones are ignored.
                var firstHttpException
                    = exceptionsInTree
                     ?.OfType<DraritixHttpException>()
                      .FirstOrDefault();

                if (firstHttpException != null)
                {
                    // The status comes from the exception's StatusCode, or else from the numeric
                    // status stored in its data. When neither yields a value, statusCode is null
                    // and the comparison below fails.
                    var statusCode
                        = firstHttpException.StatusCode
                       ?? (HttpStatusCode?)DataUtility.ConvertToInt32(
                                                owner
                                              , executionOptions
                                              , firstHttpException.Data["draritix-http-response-status-code-number"]
                                             );

                    // Only status 590 is treated as retryable here; any other status goes to the
                    // base rules.
                    if (statusCode == (HttpStatusCode)590)
                    {
                        // The first exception in the tree for which IsRecoverable gives a non-null
                        // answer is passed on. When none exists, the HTTP exception itself is
                        // used.
                        var exceptionToPassOn
                            = exceptionsInTree
                               ?.Where(aw => ExtensionMethods.IsRecoverable(aw) != null)
                                .FirstOrDefault()
                              ?? firstHttpException;

                        return (
                                   true,
                                   exceptionToPassOn
                               );
                    }
                }
            }

            // Every case not handled above uses the base class's recovery rules unchanged.
            return base.GetRecoveryInformationFromException(owner, executionOptions, ex, allowRetryOnConnectionLoss);
        }
    }
}
