using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.ExecutionPlan;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Core functionality for OData communications.
/// </summary>
public abstract partial class ODataProvider
{
    /// <summary>
    /// POST of form with URL encoded values.
    /// </summary>
    /// <param name="owner">Connection or higher level object.</param>
    /// <param name="executionOptions">Request options controlling the execution.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="relativeUrl"></param>
    /// <param name="inHeaders"></param>
    /// <param name="postValues"></param>
    /// <param name="cacheSettings">The cache settings.</param>
    /// <param name="objectDefinition"></param>
    /// <param name="queryObject"></param>
    /// <param name="allowRetryOnConnectionLoss">When network appears to be lost, allow for retry?</param>
    /// <param name="executionStatistics">Statistics on retrieval time.</param>
    /// <param name="oDataErrorProcessingInstructions">Deviating error handling instructions.</param>
    /// <param name="authenticate">When true, authentication must be performed.</param>
    /// <param name="preventRetryOnAuthenticationFailure">When true, retries on authentication failure are prevented.</param>
    /// <param name="partitionCode">Limits the scope in case of multi-tenant queries.</param>
    /// <param name="method">Use this HTTP method instead of the default GET.</param>
    /// <param name="mimeType">Content type of response data.</param>
    /// <param name="callSafeNameOverrule">Overrule for resulting call safe name.</param>
    /// <param name="throwExceptionOnNonSuccessfulStatusCode">Throw exception if status code not indicates success?</param>
    /// <returns>Results.</returns>
    protected string PostFormUrlEncoded(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string relativeUrl,
        Dictionary<string, string> inHeaders,
        Dictionary<string, string> postValues,
        CacheSettings cacheSettings,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        bool allowRetryOnConnectionLoss,
        out ExecutionStatistics executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        bool authenticate = true,
        bool preventRetryOnAuthenticationFailure = false,
        string partitionCode = null,
        string method = null,
        string mimeType = "application/json",
        string callSafeNameOverrule = null,
        bool throwExceptionOnNonSuccessfulStatusCode = true)
    {
        // This overload has no partitioning parameters. It forwards null for them and reorders the
        // remaining arguments to match the full overload.
        ParameterList parameters = null;

        return PostFormUrlEncoded(
            owner,
            executionOptions,
            sqlExecutionStep,
            relativeUrl,
            inHeaders,
            postValues,
            cacheSettings,
            objectDefinition,
            queryObject,
            allowRetryOnConnectionLoss,
            parameters,
            partitionCode,
            out executionStatistics,
            out oDataErrorProcessingInstructions,
            mimeType,
            authenticate,
            preventRetryOnAuthenticationFailure,
            method,
            callSafeNameOverrule,
            throwExceptionOnNonSuccessfulStatusCode);
    }

    /// <summary>
    /// POST of form with URL encoded values.
    /// </summary>
    /// <param name="owner">Connection or higher level object.</param>
    /// <param name="executionOptions">Request options controlling the execution.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="relativeUrl"></param>
    /// <param name="inHeaders"></param>
    /// <param name="postValues"></param>
    /// <param name="cacheSettings">The cache settings.</param>
    /// <param name="objectDefinition"></param>
    /// <param name="queryObject"></param>
    /// <param name="allowRetryOnConnectionLoss">When network appears to be lost, allow for retry?</param>
    /// <param name="parameters">Parameters to use for partitioning control.</param>
    /// <param name="executionStatistics">Statistics on retrieval time.</param>
    /// <param name="oDataErrorProcessingInstructions">Deviating error handling instructions.</param>
    /// <param name="authenticate">When true, authentication must be performed.</param>
    /// <param name="preventRetryOnAuthenticationFailure">When true, retries on authentication failure are prevented.</param>
    /// <param name="partitionCode">Limits the scope in case of multi-tenant queries.</param>
    /// <param name="method">Use this HTTP method instead of the default GET.</param>
    /// <param name="mimeType">Content type of response data.</param>
    /// <param name="callSafeNameOverrule">Overrule for resulting call safe name.</param>
    /// <param name="throwExceptionOnNonSuccessfulStatusCode">Throw exception if status code not indicates success?</param>
    /// <returns>Results.</returns>
    protected string PostFormUrlEncoded(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string relativeUrl,
        Dictionary<string, string> inHeaders,
        Dictionary<string, string> postValues,
        CacheSettings cacheSettings,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        bool allowRetryOnConnectionLoss,
        ParameterList parameters,
        string partitionCode,
        out ExecutionStatistics executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        string mimeType = "application/json",
        bool authenticate = true,
        bool preventRetryOnAuthenticationFailure = false,
        string method = null,
        string callSafeNameOverrule = null,
        bool throwExceptionOnNonSuccessfulStatusCode = true)
    {
        // The catch block reads executionStatistics, so it must be definitely assigned before the
        // try. It is still null there when the failure happens before HttpWorker.Post assigns it,
        // hence the ?. in the catch.
        executionStatistics = null;

        // This is set before the try so the catch can always log it. If encoding a key or value
        // throws, the logged body is the literal "init" and not a partial string.
        string postString = "init";

        try
        {
            // Keys and values are both URL-encoded and joined as key=value pairs separated by "&",
            // so {a: 1, b: 2} becomes "a=1&b=2". Pair order follows dictionary enumeration order.
            postString =
                StringifyFormat.JoinNull(
                    "&",
                    postValues != null
                        ? postValues
                            .Select(
                                h =>
                                    $"{HttpHelper.UrlEncode(owner, executionOptions, h.Key)}={HttpHelper.UrlEncode(owner, executionOptions, h.Value)}")
                        : null);

            #region Form the post data for the request

            // A null or empty form sends no body at all (null) rather than a zero-length byte
            // array.
            byte[] postData = !string.IsNullOrEmpty(postString)
                ? Encoding.UTF8.GetBytes(postString)
                : null;

            #endregion Form the post data for the request

            string postDataCacheKey = null;

            // The form is encoded as UTF-8 above, which matches the charset declared in this
            // default content type.
            const string defaultContentType = "application/x-www-form-urlencoded; charset=utf-8";

            return
                HttpWorker.Post(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    this,
                    relativeUrl,
                    inHeaders,
                    postData,
                    postDataCacheKey,
                    cacheSettings,
                    objectDefinition,
                    queryObject,
                    allowRetryOnConnectionLoss,
                    parameters,
                    out executionStatistics,
                    out oDataErrorProcessingInstructions,
                    mimeType: mimeType,
                    defaultContentType: defaultContentType,
                    authenticate: authenticate,
                    preventRetryOnAuthenticationFailure: preventRetryOnAuthenticationFailure,
                    partitionCode: partitionCode,
                    method: method,
                    callSafeNameOverrule: callSafeNameOverrule,
                    throwExceptionOnNonSuccessfulStatusCode: throwExceptionOnNonSuccessfulStatusCode);
        }
        catch (Exception e)
        {
            // The failure is traced and the call context is attached to e.Data before rethrowing.
            // Handlers higher up then see the MIME type, method, URL, flags and partition code.
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    $"An exception occurred during posting a form with URL encoded values.",
                    "itgenoda617",
                    remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
            
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    $"MIME type: {mimeType}",
                    "itgenoda618",
                    remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
            
            // The URL and the encoded body can carry values, so they go through the sensitive
            // trace writer. The summary and the MIME type use the normal one.
            DraritixTrace
                .WriteSensitiveLine(
                    owner,
                    executionOptions,
                    $"POST URL: {relativeUrl}",
                    "itgenoda619");

            var messagePostContent =
                $"Post URL encoded string = {postString}";

            DraritixTrace
                .WriteSensitiveLine(
                    owner,
                    executionOptions,
                    messagePostContent,
                    "itgenoda620");

            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-encoded-mime-type", mimeType);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-encoded-method", method);
            e.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-call-safe-name-overrule", callSafeNameOverrule);
            e.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-relative-url", relativeUrl);
            e.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-post-form-url-allow-retry-on-connection-loss",
                    allowRetryOnConnectionLoss);

            e.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-authenticate", authenticate);

            e.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-post-form-url-prevent-retry-on-authentication-failure",
                    preventRetryOnAuthenticationFailure);

            e.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-partition-code", partitionCode);

            // throw; rethrows the same exception with its original stack trace and the data added
            // above.
            throw;
        }
    }

    /// <summary>
    /// POST of form with multi-part form encoded values.
    /// </summary>
    /// <param name="owner">Connection or higher level object.</param>
    /// <param name="executionOptions">Request options controlling the execution.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="relativeUrl"></param>
    /// <param name="postValues"></param>
    /// <param name="cacheSettings">The cache settings.</param>
    /// <param name="objectDefinition"></param>
    /// <param name="queryObject"></param>
    /// <param name="allowRetry">When network appears to be lost, allow for retry?</param>    
    /// <param name="parameters">Parameters to use for partitioning control.</param>
    /// <param name="executionStatistics">Statistics on retrieval time.</param>
    /// <param name="oDataErrorProcessingInstructions">Deviating error handling instructions.</param>
    /// <param name="authenticate">When true, authentication must be performed.</param>
    /// <param name="preventRetryOnAuthenticationFailure">When true, retries on authentication failure are prevented.</param>
    /// <param name="partitionCode">Limits the scope in case of multi-tenant queries.</param>
    /// <param name="method">Use this HTTP method instead of the default GET.</param>
    /// <param name="mimeType">Content type of response data.</param>
    /// <param name="callSafeNameOverrule">Overrule for resulting call safe name.</param>
    /// <returns>Results.</returns>
    protected string PostFormMultipartFormData(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string relativeUrl,
        Dictionary<string, string> postValues,
        CacheSettings cacheSettings,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        bool allowRetry,
        ParameterList parameters,
        out ExecutionStatistics executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        string mimeType = "application/json",
        bool authenticate = true,
        bool preventRetryOnAuthenticationFailure = false,
        string partitionCode = null,
        string method = null,
        string callSafeNameOverrule = null)
    {
        // postValues is not checked for null, so a null dictionary makes Select throw
        // ArgumentNullException before any request is sent. Each value becomes its own block that
        // opens with the delimiter line. The blocks are concatenated with no separator, and a single
        // closing delimiter ending in "--" follows the last block.
        string postString =
            StringifyFormat.JoinNull(
                string.Empty,
                postValues
                    .Select(
                        h =>
                            $"--{"---------------------------DRARITIX"}\r\nContent-Disposition: form-data; name=\"{HttpHelper.UrlEncode(owner, executionOptions, h.Key)}\"\r\n\r\n{h.Value}\r\n")) + $"--{"---------------------------DRARITIX"}--\r\n";

        #region Form the message body for the request

        byte[] postData = Encoding.UTF8.GetBytes(postString);

        #endregion Form the message body for the request

        string postDataCacheKey = null;

        // This boundary must stay identical to the marker written into every part above. If one is
        // changed without the other, the body no longer matches the declared boundary.
        const string contentType =
            "multipart/form-data; boundary=---------------------------DRARITIX";

        // No extra headers are sent with a multipart post, and a non-success status always throws.
        Dictionary<string, string> inHeaders = null;

        return
            HttpWorker.Post(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                relativeUrl,
                inHeaders,
                postData,
                postDataCacheKey,
                cacheSettings,
                objectDefinition,
                queryObject,
                allowRetry,
                parameters,
                out executionStatistics,
                out oDataErrorProcessingInstructions,
                mimeType: mimeType,
                defaultContentType: contentType,
                authenticate: authenticate,
                preventRetryOnAuthenticationFailure: preventRetryOnAuthenticationFailure,
                partitionCode: partitionCode,
                method: method,
                callSafeNameOverrule: callSafeNameOverrule,
                throwExceptionOnNonSuccessfulStatusCode: true);
    }

    /// <summary>
    /// POST of form with URL encoded and parsing result to type T.
    /// </summary>
    /// <param name="owner">Connection or higher level object.</param>
    /// <param name="executionOptions">Request options controlling the execution.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="relativeUrl"></param>
    /// <param name="postData">Data to post.</param>
    /// <param name="inHeaders"></param>
    /// <param name="anonymizedPostText">Text to log in case of errors.</param>
    /// <param name="cacheSettings">The cache settings.</param>
    /// <param name="objectDefinition"></param>
    /// <param name="queryObject"></param>
    /// <param name="allowRetry">When network appears to be lost, allow for retry?</param>    
    /// <param name="parameters">Parameters to use for partitioning control.</param>
    /// <param name="executionStatistics">Statistics on retrieval time.</param>
    /// <param name="oDataErrorProcessingInstructions">Deviating error handling instructions.</param>
    /// <param name="partitionCode">Limits the scope in case of multi-tenant queries.</param>
    /// <param name="method">Use this HTTP method instead of the default GET.</param>
    /// <param name="acceptMimeType">Mime type to retrieve.</param>
    /// <param name="contentType">Content type of post data.</param>
    /// <param name="callSafeNameOverrule">Overrule for resulting call safe name.</param>
    /// <returns>Object of type T with results.</returns>
    protected T PostTyped<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string relativeUrl,
        Dictionary<string, string> inHeaders,
        byte[] postData,
        string anonymizedPostText,
        CacheSettings cacheSettings,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        bool allowRetry,
        ParameterList parameters,
        out ExecutionStatistics executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        string partitionCode = null,
        string method = null,
        string acceptMimeType = "application/json",
        string contentType = "application/json; charset=utf-8",
        string callSafeNameOverrule = null,
        bool preventRetryOnAuthenticationFailure = false,
        string publicQueryParameters = null
    )
    {
        // Sends the POST and parses the reply into T. Only a reply that cannot be read as JSON is
        // resent, after growing, randomized pauses.
        try
        {
            var providerSettings = HttpWorkerConfig;

            // Both out values are overwritten by every attempt in the loop, so after the call they
            // describe the last request sent.
            executionStatistics = null;
            oDataErrorProcessingInstructions = null;

            string resultString;
            T result = default;

            // tryNr counts the attempts already made, starting at 0, and is incremented at the end
            // of every pass.
            var tryNr = 0;

            var repeat = false;

            // The delay starts at the configured initial value for each call and only grows after
            // a failed parse, so separate calls never share a grown delay.
            long invalidJsonOnPostSleepMs = providerSettings.invalidJsonOnPostSleepInitialMs;

            var objectName =
                objectDefinition?
                    .GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // Each retry resends the whole POST with the same body and headers, so the server sees
            // the request again and not just a re-read of the earlier reply.
            do
            {
                resultString =
                    HttpWorker
                        .Post(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            this,
                            relativeUrl,
                            inHeaders,
                            postData,
                            anonymizedPostText,
                            cacheSettings,
                            objectDefinition,
                            queryObject,
                            allowRetry,
                            parameters,
                            out executionStatistics,
                            out oDataErrorProcessingInstructions,
                            mimeType: acceptMimeType,
                            defaultContentType: contentType,
                            authenticate: true,
                            preventRetryOnAuthenticationFailure: preventRetryOnAuthenticationFailure,
                            partitionCode: partitionCode,
                            method: method,
                            callSafeNameOverrule: callSafeNameOverrule,
                            throwExceptionOnNonSuccessfulStatusCode: true,
                            publicQueryParameters: publicQueryParameters,
                            postDataCacheKey: null
                        );

                var sw = DateTime.UtcNow;

                // The body is only parsed when a response string exists and the status is 200 OK,
                // or when no statistics came back and the status is unknown. Any other status,
                // including other 2xx codes such as 201 or 204, returns default(T) without a
                // retry.
                if (resultString != null && (executionStatistics?.ResponseStatusCode ?? HttpStatusCode.OK) == HttpStatusCode.OK)
                {
                    // JsonReaderException must be caught before the general Exception clause; C#
                    // rejects the reverse order because the general clause would already match.
                    // Other deserialization failures, such as a JsonSerializationException for
                    // JSON that parses but does not fit T, are not retried.
                    try
                    {
                        result =
                            DeserializeJson<T>(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                relativeUrl,
                                resultString,
                                relativeUrl: relativeUrl,
                                objectDefinition: objectDefinition,
                                queryObject: queryObject,
                                partitionCode: partitionCode,
                                parameters: parameters);

                        repeat = false;
                    }
                    catch (JsonReaderException e)
                    {
                        // Only a reply that cannot be read as JSON is retried. tryNr starts at 0
                        // and is checked before it is incremented, so with
                        // invalidJsonOnPostMaxTries = 3 the request is sent up to 4 times. Retries
                        // follow attempts 0, 1 and 2, and the failure of attempt 3 is rethrown.
                        if (tryNr < providerSettings.invalidJsonOnPostMaxTries)
                        {
                            var solutionCorrelationId = Guid.NewGuid();

                            var messageText =
                                $"Try again on receiving invalid JSON: try #{tryNr:N0}, maximum tries {providerSettings.invalidJsonOnPostMaxTries:N0}.";

                            var warningOnRetry =
                                new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenoda338",
                                    messageText,
                                    details: tryNr.ToString(),
                                    innerException: e,
                                    solutionCorrelationId: solutionCorrelationId);

                            // The retry is reported as a handled exception but is not thrown. The
                            // loop carries on after the pause, and each warning gets its own
                            // correlation id.
                            Manager.HandleUnexpectedException(owner, executionOptions, exception: warningOnRetry);

                            // The pause is the current base delay times a factor in [1, 2),
                            // because NextDouble returns a value in [0, 1). With a base of 1000 ms
                            // the pause falls between 1000 and 1999 ms, so concurrent callers do
                            // not retry in step.
                            ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep,
                                (int)(invalidJsonOnPostSleepMs * (1 + rndTimeVariationsOnException.NextDouble())),
                                "itgenoda794",
                                "invalid json rate limit odata api",
                                partitionCode: partitionCode,
                                objectName: objectName);

                            // The base delay grows geometrically and is capped at the maximum.
                            // With an initial 1000 ms, multiplicator 2 and maximum 5000 ms, the
                            // bases used are 1000, 2000 and 4000, then 5000 for every later retry.
                            // The cast drops any fraction, so 1001 with a multiplicator of 1.5
                            // gives 1501.
                            invalidJsonOnPostSleepMs = (int)(invalidJsonOnPostSleepMs * providerSettings.invalidJsonOnPostSleepMultiplicator);

                            if (invalidJsonOnPostSleepMs > providerSettings.invalidJsonOnPostSleepMaxMs)
                            {
                                invalidJsonOnPostSleepMs = providerSettings.invalidJsonOnPostSleepMaxMs;
                            }

                            repeat = true;
                        }
                        else
                        {
                            repeat = false;

                            // The raw reply is attached to the exception so the invalid JSON can
                            // be inspected after the last try has failed.
                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-json", resultString);

                            throw;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any other failure while turning the reply into T is rethrown at once,
                        // with the raw reply attached, and is not retried.
                        e.Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-odata-post-json",
                                resultString);

                        // We don't retry when an exception occurs.
                        repeat = false;

                        throw;
                    }
                }
                else
                {
                    result = default;

                    repeat = false;
                }

                // This is logged after every attempt that returned a body, including attempts
                // whose JSON failed and will be retried, but not before a rethrow. The URL is
                // anonymized before it is written.
                if (resultString != null)
                {
                    DraritixTrace
                        .WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieved {resultString.Length:N0} characters of JSON-formatted data for type '{typeof(T).Name}' from URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrl)}'.",
                            "itgenoda621",
                            remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
                }

                tryNr++;
            }
            while (repeat);

            return
                result;
        }
        catch (Exception e)
        {
            // This catches failures from both the request and the parsing, and adds the URL and
            // partition details before rethrowing.
            e.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);

            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, queryObject, parameters);

            throw;
        }
    }

    /// <summary>
    /// POST of JSON with JSON-formatted result.
    /// </summary>
    /// <param name="owner">Connection or higher level object.</param>
    /// <param name="executionOptions">Request options controlling the execution.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="relativeUrl"></param>
    /// <param name="postValues"></param>
    /// <param name="cacheSettings">The cache settings.</param>
    /// <param name="objectDefinition"></param>
    /// <param name="queryObject"></param>
    /// <param name="allowRetry">When network appears to be lost, allow for retry?</param>    
    /// <param name="parameters">Parameters to use for partitioning control.</param>
    /// <param name="executionStatistics">Statistics on retrieval time.</param>
    /// <param name="oDataErrorProcessingInstructions">Deviating error handling instructions.</param>
    /// <param name="authenticate">When true, authentication must be performed.</param>
    /// <param name="preventRetryOnAuthenticationFailure">When true, retries on authentication failure are prevented.</param>
    /// <param name="partitionCode">Limits the scope in case of multi-tenant queries.</param>
    /// <param name="method">Use this HTTP method instead of the default GET.</param>
    /// <param name="mimeType">Content type of response data.</param>
    /// <param name="callSafeNameOverrule">Overrule for resulting call safe name.</param>
    /// <param name="publicQueryParameters">Query parameters which may be logged in cleartext.</param>
    /// <param name="postDataCacheKey">If specified is used to key the post data in the file based cache.</param>
    /// <returns>Results.</returns>
    protected string PostJson(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string relativeUrl,
        Dictionary<string, object> postValues,
        CacheSettings cacheSettings,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        bool allowRetry,
        ParameterList parameters,
        out ExecutionStatistics executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        string mimeType = "application/json",
        bool authenticate = true,
        bool preventRetryOnAuthenticationFailure = false,
        string partitionCode = null,
        string method = null,
        string callSafeNameOverrule = null,
        string publicQueryParameters = null,
        string postDataCacheKey = null)
    {
        #region Form the message body for the request

        // JsonConvert.SerializeObject(null) yields the text "null". A null postValues is therefore
        // sent as the body "null" rather than as no body, unlike the string overload below.
        string postString =
            JsonConvert.SerializeObject(postValues);

        byte[] postData = Encoding.UTF8.GetBytes(postString);

        #endregion Form the message body for the request

        const string contentType = "application/json; charset=utf-8";

        string anonymizedPostText = null;

        Dictionary<string, string> inHeaders = null;

        return
            HttpWorker.Post(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                relativeUrl,
                inHeaders,
                postData,
                anonymizedPostText,
                cacheSettings,
                objectDefinition,
                queryObject,
                allowRetry,
                parameters,
                out executionStatistics,
                out oDataErrorProcessingInstructions,
                mimeType: mimeType,
                defaultContentType: contentType,
                authenticate: authenticate,
                preventRetryOnAuthenticationFailure: preventRetryOnAuthenticationFailure,
                partitionCode: partitionCode,
                method: method,
                callSafeNameOverrule: callSafeNameOverrule,
                throwExceptionOnNonSuccessfulStatusCode: true,
                publicQueryParameters: publicQueryParameters,
                postDataCacheKey: postDataCacheKey
               );
    }

    /// <summary>
    /// POST of JSON.
    /// </summary>
    /// <param name="owner">Connection or higher level object.</param>
    /// <param name="executionOptions">Request options controlling the execution.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="relativeUrl"></param>
    /// <param name="postString">Post data.</param>
    /// <param name="cacheSettings">The cache settings.</param>
    /// <param name="objectDefinition"></param>
    /// <param name="queryObject"></param>
    /// <param name="allowRetry">When network appears to be lost, allow for retry?</param>    
    /// <param name="parameters">Parameters to use for partitioning control.</param>
    /// <param name="executionStatistics">Statistics on retrieval time.</param>
    /// <param name="oDataErrorProcessingInstructions">Deviating error handling instructions.</param>
    /// <param name="authenticate">When true, authentication must be performed.</param>
    /// <param name="preventRetryOnAuthenticationFailure">When true, retries on authentication failure are prevented.</param>
    /// <param name="partitionCode">Limits the scope in case of multi-tenant queries.</param>
    /// <param name="method">Use this HTTP method instead of the default GET.</param>
    /// <param name="mimeType">Content type of response data.</param>
    /// <param name="callSafeNameOverrule">Overrule for resulting call safe name.</param>
    /// <param name="postDataCacheKey">If specified is used to key the post data in the file based cache.</param>
    /// <param name="publicQueryParameters">Query parameters which may be logged in cleartext.</param>
    /// <returns>Results.</returns>
    protected string PostJson(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string relativeUrl,
        string postString,
        CacheSettings cacheSettings,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        bool allowRetry,
        ParameterList parameters,
        out ExecutionStatistics executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        string mimeType = "application/json",
        bool authenticate = true,
        bool preventRetryOnAuthenticationFailure = false,
        string partitionCode = null,
        string method = null,
        string callSafeNameOverrule = null,
        string postDataCacheKey = null,
        string publicQueryParameters = null)
    {
        #region Form the post data for the request

        // The string is sent as given, with no check that it is JSON. A null or empty string sends
        // no body.
        byte[] postData = !string.IsNullOrEmpty(postString)
            ? Encoding.UTF8.GetBytes(postString)
            : null;

        #endregion Form the post data for the request

        const string contentType = "application/json; charset=utf-8";

        string anonymizedPostText = null;

        Dictionary<string, string> inHeaders = null;

        return
            HttpWorker.Post(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                relativeUrl,
                inHeaders,
                postData,
                anonymizedPostText,
                cacheSettings,
                objectDefinition,
                queryObject,
                allowRetry,
                parameters,
                out executionStatistics,
                out oDataErrorProcessingInstructions,
                mimeType: mimeType,
                defaultContentType: contentType,
                authenticate: authenticate,
                preventRetryOnAuthenticationFailure: preventRetryOnAuthenticationFailure,
                partitionCode: partitionCode,
                method: method,
                callSafeNameOverrule: callSafeNameOverrule,
                throwExceptionOnNonSuccessfulStatusCode: true,
                publicQueryParameters: publicQueryParameters,
                postDataCacheKey: postDataCacheKey);
    }

    /// <summary>
    /// POST of object and parsing result to type TResponse
    /// </summary>
    /// <typeparam name="TRequest">Type of post object.</typeparam>
    /// <typeparam name="TResponse">Type of additional response payload after POST.</typeparam>
    /// <param name="owner">Connection or higher level object.</param>
    /// <param name="executionOptions">Request options controlling the execution.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="relativeUrl"></param>
    /// <param name="postObject">Additional response payload after POST.</param>
    /// <param name="cacheSettings">The cache settings.</param>
    /// <param name="allowRetry">When network appears to be lost, allow for retry?</param>    
    /// <param name="parameters">Parameters to use for partitioning control.</param>
    /// <param name="executionStatistics">Statistics on retrieval time.</param>
    /// <param name="oDataErrorProcessingInstructions">Deviating error handling instructions.</param>
    /// <param name="partitionCode">Limits the scope in case of multi-tenant queries.</param>
    /// <param name="callSafeNameOverrule">Overrule for resulting call safe name.</param>
    /// <param name="contentType">MIME type for encoding of post data.</param>
    /// <returns>Object of type TResponse with results.</returns>
    protected TResponse PostTyped<TRequest, TResponse>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string relativeUrl,
        TRequest postObject,
        CacheSettings cacheSettings,
        bool allowRetry,
        ParameterList parameters,
        out ExecutionStatistics executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        string partitionCode = null,
        string callSafeNameOverrule = null,
        string contentType = null)
    {
        executionStatistics = null;

        #region Form the post data for the request

        DateTime start;
        string json;

        // A null object sends no body at all, rather than the JSON text "null" that the dictionary
        // overload of PostJson would send.
        if (postObject != null)
        {
            start = DateTime.UtcNow;

            json =
                JsonConvert
                    .SerializeObject(postObject);

            // Serialization time and size are traced only when an object was actually serialized.
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    $"Serialization of object to JSON-data took {(DateTime.UtcNow - start).TotalMilliseconds:N0} ms. Serialized size is {json.Length:N0} characters.",
                    "itgenoda622");
        }
        else
        {
            json = null;
        }

        byte[] postData;

        if (!string.IsNullOrEmpty(json))
        {
            postData = Encoding.UTF8.GetBytes(json);
        }
        else
        {
            postData = null;
        }

        #endregion Form the post data for the request

        var postDataString =
            null as string;

        var inHeaders =
            null as Dictionary<string, string>;

        // contentType is passed explicitly, so a null here overrides the "application/json;
        // charset=utf-8" default of PostTyped<T> and reaches HttpWorker.Post as null. No object
        // definition or query object is passed, and the HTTP method is left at its default.
        return
            PostTyped<TResponse>(
                owner,
                executionOptions,
                sqlExecutionStep,
                relativeUrl,
                inHeaders,
                postData,
                postDataString,
                cacheSettings,
                null,
                queryObject: null,
                allowRetry,
                parameters,
                out executionStatistics,
                out oDataErrorProcessingInstructions,
                partitionCode,
                acceptMimeType: "application/json",
                contentType: contentType,
                callSafeNameOverrule: callSafeNameOverrule);
    }
}
