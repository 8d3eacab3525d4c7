/*
 * Sends HTTP POST requests for an OData provider through HttpWorker.Post and returns or parses the
 * response. It builds the request body in one of three ways: URL-encoded form fields, multipart
 * form data, or raw bytes. PostTyped<TRequest, TResponse> serializes a request object to JSON and
 * passes it to PostTyped<T>. PostTyped<T> posts, deserializes the JSON reply into T, and posts
 * again when the reply cannot be parsed, waiting a randomized, growing delay up to a configured
 * cap. On failure, request details are added to the exception's Data before it is rethrown, so
 * callers further up still see the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Draritix.Basics;
using Draritix.Cloud.Client;
using Draritix.Data.Providers.Http;
using Draritix.Data.Streaming;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

public abstract partial class ODataProvider : HttpBasedProvider,
                                              IJsonConsumingProvider
{
    /// <summary>
    /// Joins postValues into a URL-encoded form body and returns HttpWorker.Post's response text
    /// unchanged. The caller's headers, partitionCode and status-code handling flag are forwarded
    /// as given.
    /// </summary>
    protected String PostFormUrlEncoded(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep              sqlExecutionStep,
        string                        relativeUrl,
        Dictionary<string, String>    inHeaders,
        Dictionary<string, String>    postValues,
        CacheSettings                 cacheSettings,
        ObjectDefinition              objectDefinition,
        QueryObject                   queryObject,
        bool                          allowRetryOnConnectionLoss,
        ParameterList                 parameters,
        string                        partitionCode,
        out ExecutionStatistics       executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        String                        mimeType                               = "application/json",
        bool                          authenticate                           = true,
        bool                          preventRetryOnAuthenticationFailure    = false,
        String                        method                                 = null,
        string                        callSafeNameOverrule                   = null,
        bool                          throwExceptionOnNonSuccessfulStatusCode = true)
    {
        // The out parameter must be definitely assigned before the catch block reads its
        // correlation IDs. This matters when Post throws before it sets the statistics.
        executionStatistics = null;

        // Gives the sensitive trace in the catch block a value even if the join or encoding throws
        // before the body text is built.
        string virtualPostText = "init";
            
        try
        {
            // Each pair becomes key=value, with both sides URL-encoded, and the pairs are joined
            // with "&". For example, {a:"1", b:"2"} gives "a=1&b=2". The ?. lets a null postValues
            // reach JoinNull instead of throwing here.
            virtualPostText =
                StringifyFormat.JoinNull("&", postValues?.Select(h => HttpHelper.UrlEncode(owner, executionOptions, h.Key) + "=" + HttpHelper.UrlEncode(owner, executionOptions, h.Value)));

            // An empty or null body is sent as null bytes rather than a zero-length array.
            byte[] postData = !String.IsNullOrEmpty(virtualPostText)
                                  ? Encoding.UTF8.GetBytes(virtualPostText)
                                  : null;

            string? postTextAnonymized = null;

            // The content type is fixed to form-urlencoded UTF-8, which matches the UTF8 encoding
            // of the body above. mimeType is only the accepted response type.
            return HttpWorker.Post(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                relativeUrl,
                inHeaders,
                postData,
                postTextAnonymized,
                cacheSettings,
                objectDefinition,
                queryObject,
                allowRetryOnConnectionLoss,
                parameters,
                out executionStatistics,
                out oDataErrorProcessingInstructions,
                mimeType,
                "application/x-www-form-urlencoded; charset=utf-8",
                authenticate,
                preventRetryOnAuthenticationFailure,
                partitionCode,
                method,
                callSafeNameOverrule,
                throwExceptionOnNonSuccessfulStatusCode
            );
        }
        catch (Exception ex)
        {
            // Correlation IDs are attached only if Post got far enough to fill
            // executionStatistics; otherwise they are null.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "An exception occurred during posting a form with URL encoded values.",
                "itgenoda617",
                correlationIds:
                executionStatistics?.RemoteCorrelationIds
            );

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"MIME type: {mimeType}",
                "itgenoda618",
                correlationIds:
                executionStatistics?.RemoteCorrelationIds
            );

            // The URL and the encoded form body go through WriteSensitiveLine, separate from the
            // plain trace lines above.
            DraritixTrace.WriteSensitiveLine(
                owner,
                executionOptions,
                $"POST URL: {relativeUrl}",
                "itgenoda619"
            );

            DraritixTrace.WriteSensitiveLine(
                owner,
                executionOptions,
                $"Post URL encoded string = {virtualPostText}",
                "itgenoda620"
            );

            // The request settings are attached under fixed keys so they travel with the exception
            // to outer handlers. The AddOrKeep call is used for each key.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-encoded-mime-type", mimeType);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-encoded-method", method);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-call-safe-name-overrule", callSafeNameOverrule);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-relative-url", relativeUrl);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-allow-retry-on-connection-loss", allowRetryOnConnectionLoss);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-authenticate", authenticate);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-prevent-retry-on-authentication-failure", preventRetryOnAuthenticationFailure);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-partition-code", partitionCode);

            // A bare throw rethrows the same exception with its original stack trace and the Data
            // entries added above.
            throw;
        }
    }

    // https://stackoverflow.com/questions/34362051/multipart-form-data/41958716#41958716
    // https://stackoverflow.com/questions/53671976/multipart-requests-with-restsharp-and-attached-files-produce-error-unexpected-e
    protected String PostFormMultipartFormData(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep              sqlExecutionStep,
        string                        relativeUrl,
        Dictionary<string, String>    postValues,
        CacheSettings                 cacheSettings,
        ObjectDefinition              objectDefinition,
        QueryObject                   queryObject,
        bool                          allowRetry,
        ParameterList                 parameters,
        out ExecutionStatistics       executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        String                        mimeType                            = "application/json",
        bool                          authenticate                        = true,
        bool                          preventRetryOnAuthenticationFailure = false,
        string                        partitionCode                       = null,
        String                        method                                 = null,
        string                        callSafeNameOverrule                   = null
    )
    {
        // Every field starts with its own boundary line and one closing marker ends the body; the
        // boundary must match the one in the content type passed below. Names and values are
        // sent raw. postValues must not be null here, unlike the form-encoded variant.
        string postText =
            StringifyFormat.JoinNull(
                string.Empty,
                postValues
                    .Select(h =>
                                "\n-----------------------------DRARITIX\n" +
                                $"Content-Disposition: form-data; name=\"{h.Key}\"\n\n" +
                                $"{h.Value}"
                           )
            );

        // The closing marker is appended only when at least one field was written, so an empty
        // dictionary produces an empty body.
        if (!string.IsNullOrEmpty(postText))
        {
            postText += "\n-----------------------------DRARITIX--\n";
        }

        // Unlike the other two senders, an empty body here becomes a zero-length array, not null.
        byte[] postData = Encoding.UTF8.GetBytes(postText);

        string? postTextAnonymized = null;

        Dictionary<string, string>? httpHeadersOutgoingExtra = null;

        // throwExceptionOnNonSuccessfulStatusCode is not passed, so HttpWorker's own default for
        // it applies. Caller headers are not supported; the extra header dictionary is always
        // null.
        return HttpWorker.Post(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            relativeUrl,
            httpHeadersOutgoingExtra,
            postData,
            postTextAnonymized,
            cacheSettings,
            objectDefinition,
            queryObject,
            allowRetry,
            parameters,
            out executionStatistics,
            out oDataErrorProcessingInstructions,
            mimeType,
            "multipart/form-data; boundary=---------------------------DRARITIX",
            authenticate,
            preventRetryOnAuthenticationFailure,
            partitionCode,
            method,
            callSafeNameOverrule
        );
    }

    /// <summary>
    /// Posts postData and deserializes a 200 response into T. It returns default(T) when there is
    /// no text or the status is not OK. When the reply is malformed JSON, the whole POST is sent
    /// again.
    /// </summary>
    protected T PostTyped<T>(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep              sqlExecutionStep,
        string                        relativeUrl,
        Dictionary<string, String>    inHeaders,
        Byte[]?                       postData,
        string?                       anonymizedPostText,
        CacheSettings                 cacheSettings,
        ObjectDefinition?             objectDefinition,
        QueryObject?                  queryObject,
        bool                          allowRetry,
        ParameterList                 parameters,
        out ExecutionStatistics?      executionStatistics,
        out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
        string? partitionCode  = null,
        string? method         = null,
        string? acceptMimeType = "application/json",
        string? contentType    = "application/json; charset=utf-8",
        string? callSafeNameOverrule = null,
        bool    preventRetryOnAuthenticationFailure = false,
        string  publicQueryParameters = null)
    {
        try
        {
            // Read once, so every try in this call uses the same retry limits and delays.
            HttpWorkerConfig httpWorkerConfig = HttpWorkerConfig;

            String resultText;
            T      resultObject;

            // Stays default(T) unless a parse succeeds; this is what a null or non-OK response
            // returns.
            resultObject = default(T);

            executionStatistics = null;
            oDataErrorProcessingInstructions = null;

            // nrTries counts completed tries and is incremented at the end of each loop pass.
            int  nrTries    = 0;
            bool doneTrying = false;

            // The first wait after invalid JSON starts at the configured initial delay and grows
            // from there.
            long invalidJsonDelayMs = httpWorkerConfig.invalidJsonOnPostSleepInitialMs;

            // Used only to label the wait below. It is null when no objectDefinition is given, as
            // in the TRequest/TResponse overload.
            string objectIdentifier = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            while (!doneTrying)
            {
                // Each try reposts the same bytes. Authentication is always requested and
                // non-success statuses throw. HttpWorker receives a null partition code even
                // though this method's partitionCode is still used for parsing, waiting and
                // exception details.
                resultText = HttpWorker.Post(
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
                    acceptMimeType,
                    contentType,
                    true,
                    preventRetryOnAuthenticationFailure,
                    null,
                    method,
                    callSafeNameOverrule,
                    true,
                    publicQueryParameters: publicQueryParameters
                );

                // A missing status is treated as OK. Any other status, such as 201 or 204, skips
                // parsing and yields default(T).
                if (resultText != null
                    && (executionStatistics?.ResponseStatusCode ?? HttpStatusCode.OK) == HttpStatusCode.OK
                   )
                {
                    try
                    {
                        // Only a JsonReaderException leads to a retry; any other deserialization
                        // error is rethrown right away by the second catch.
                        resultObject = DeserializeJson<T>(owner, executionOptions, sqlExecutionStep, relativeUrl, resultText, relativeUrl, objectDefinition, queryObject, partitionCode, parameters);

                        doneTrying = true;
                    }
                    catch (JsonReaderException ex)
                    {
                        // With invalidJsonOnPostMaxTries = 3, parse failures when nrTries is 0, 1
                        // and 2 lead to another post. A failure when nrTries is 3 rethrows, so up
                        // to four posts are made in total.
                        if (nrTries < httpWorkerConfig.invalidJsonOnPostMaxTries)
                        {
                            // A new correlation ID is created for each warning, so repeated
                            // retries can be told apart.
                            Guid insightsCorrelationId = Guid.NewGuid();
                            string message = $"Try again on receiving invalid JSON: try #{nrTries:N0}, maximum tries {httpWorkerConfig.invalidJsonOnPostMaxTries:N0}.";

                            Exception warningException = new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenoda338",
                                message,
                                null,
                                null,
                                nrTries.ToString(),
                                ex,
                                false,
                                insightsCorrelationId
                            );

                            // The parse failure is reported as a warning rather than thrown, and
                            // the loop then continues.
                            Manager.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                warningException
                            );

                            // The wait is the delay times (1 + NextDouble()), so it falls between
                            // the delay and just under twice the delay. For example, a 1000 ms
                            // delay waits 1000 to 1999 ms.
                            ThreadUtility.Sleep(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                (int)(invalidJsonDelayMs * (1d + rndTimeVariationsOnException.NextDouble())),
                                "itgenoda794",
                                "invalid json rate limit odata api",
                                partitionCode,
                                objectIdentifier,
                                0
                            );

                            // Cast to int for output after overflow 2^31.
                            invalidJsonDelayMs = (int)(invalidJsonDelayMs * httpWorkerConfig.invalidJsonOnPostSleepMultiplicator);

                            // This caps the growth. With an initial delay of 500, a multiplicator
                            // of 2 and a maximum of 3000, the base waits are 500, 1000, 2000,
                            // 3000, 3000.
                            if (invalidJsonDelayMs > httpWorkerConfig.invalidJsonOnPostSleepMaxMs)
                            {
                                invalidJsonDelayMs = httpWorkerConfig.invalidJsonOnPostSleepMaxMs;
                            }

                            // Keeps the loop running so the same request is posted again after the
                            // wait.
                            doneTrying = false;
                        }
                        else
                        {
                            doneTrying = true;

                            // Once retries are used up, the unparseable text is attached before
                            // rethrowing so the bad payload can be inspected.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-json", resultText);

                            throw;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors other than malformed JSON are never retried; the response text is
                        // attached and the exception is rethrown.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-json", resultText);

                        doneTrying = true;

                        throw;
                    }
                }
                else
                {
                    // A null response or a non-OK status ends the loop after a single post, with
                    // no retry.
                    resultObject = default(T);
                    doneTrying   = true;
                }

                // Logged for every try that returned text, including tries whose parse failed. The
                // URL is anonymized before tracing.
                if (resultText != null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieved {resultText.Length:N0} characters of JSON-formatted data for type '{typeof(T).Name}' from URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrl)}'.",
                        "itgenoda621",
                        correlationIds:
                        executionStatistics?.RemoteCorrelationIds
                    );
                }

                // This increment runs after the retry check, so the check in the
                // JsonReaderException handler compares the number of tries completed before the
                // current one.
                nrTries++;
            }

            return resultObject;
        }
        catch (Exception ex)
        {
            // The outer catch also receives exceptions already rethrown from the inner catches. It
            // adds the URL and partition details to them as well.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);

            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, partitionCode, objectDefinition, queryObject, parameters);

            throw;
        }
    }

    /// <summary>
    /// Serializes postObject with JsonConvert's default settings and posts it through
    /// PostTyped&lt;TResponse&gt;, which handles parsing and invalid-JSON retries.
    /// </summary>
    protected TResponse PostTyped<TRequest, TResponse>(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep              sqlExecutionStep,
        string                        relativeUrl,
        TRequest                      postObject,
        CacheSettings                 cacheSettings,
        bool                          allowRetry,
        ParameterList                 parameters,
        out ExecutionStatistics?      executionStatistics,
        out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
        string? partitionCode = null,
        string? callSafeNameOverrule = null,
        string? contentType = null
    )
    {
        executionStatistics = null;

        string      postText;
        byte[]      postData;

        if (postObject != null)
        {
            // Serialization is timed so its duration and character count can be traced.
            DateTime startSerialize = DateTime.UtcNow;

            postText = JsonConvert.SerializeObject(postObject);
            DateTime stopSerialize = DateTime.UtcNow;
                        
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Serialization of object to JSON-data took {(stopSerialize - startSerialize).TotalMilliseconds:N0} ms. Serialized size is {postText.Length:N0} characters.",
                "itgenoda622"
            );
        }
        else
        {
            // A null request object produces no body rather than the JSON literal null.
            postText = null;
        }

        if (!String.IsNullOrEmpty(postText))
        {
            postData = Encoding.UTF8.GetBytes(postText);
        }
        else
        {
            postData = null;
        }

        string?      anonymizedPostText = null;

        Dictionary<string, string>? httpHeadersOutgoingExtra = null;

        // No object definition, query object or method is passed, so the wait label is null and
        // HttpWorker's default method applies. Accept is set to application/json. contentType is
        // passed as given, so a null value stays null instead of falling back to PostTyped's
        // default.
        return PostTyped<TResponse>(
            owner,
            executionOptions,
            sqlExecutionStep,
            relativeUrl,
            httpHeadersOutgoingExtra,
            postData,
            anonymizedPostText,
            cacheSettings,
            null,
            null,
            allowRetry,
            parameters,
            out executionStatistics,
            out oDataErrorProcessingInstructions,
            partitionCode,
            null,
            "application/json",
            contentType,
            callSafeNameOverrule
        );
    }
}
