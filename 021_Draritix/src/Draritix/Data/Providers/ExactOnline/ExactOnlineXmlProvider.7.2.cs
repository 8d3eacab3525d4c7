/*
 * Posts one XML payload to the service's XMLUpload endpoint for a topic and division, and repeats
 * attempts until an answer is parsed, a failure ends the upload, retrying is off, or ten attempts
 * have run. Each pass of the loop builds a new POST request and writes the UTF-8 body. It then
 * either parses the XML answer through FailOnAnswerWithErrors, which fills the response outputs
 * and counters, or sorts the failure by exception type and status code. A finally block on each
 * attempt closes the APM span, uses a rate-limit slot, and records session I/O and timing. The out
 * parameters are shared across attempts, so the caller receives what the last attempt left; an
 * exception that escapes is given upload context and rethrown.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Newtonsoft.Json.Linq;
using Draritix.Basics;

using JetBrains.Annotations;

using static Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// XML provider to the Exact Online RESTful any API.
    /// </summary>
    public partial class ExactOnlineXmlProvider
        : XmlProviderFromHttpBase
    {
        #region High-level actions None.HTTP POST

        /// <summary>
        /// Most failures come back through responseException rather than being thrown. The five
        /// counters describe the rows reported in the parsed answer. The general catch also adds
        /// one fatal error.
        /// </summary>
        public void PostXmlUpload(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string topic, string partitionCode, string payload, bool allowRetry, long? transactionId, long? fragmentNumber, string origSystemGroup, string origSystemReference, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, int? totalFragmentCount, out string responseText, out string responseErrorsOnly, out string responseXmlPayloadRetry, out Exception responseException, out long countSuccesses, out long countWarnings, out long countNormalErrors, out long countNoAccessErrors, out long countFatalErrors)
        {
            // Topic and payload are checked before the try block, so these two exceptions leave
            // without the upload context that the outer catch adds. The catch reads payload.Length
            // and relies on this check.
            if (string .IsNullOrEmpty(topic) )
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenexl061", "Topic is missing.");
            }

            if (string .IsNullOrEmpty(payload) )
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenexl062", "Payload is missing.");
            }

            // A null objectDefinition gives a null table name, which is only used in traces and
            // span labels.
            string containerTableName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // The counters are zeroed before the try, so they are assigned even when a license
            // check throws. The sum computed in the finally block also starts from zero.
            countSuccesses = 0;
            countWarnings = 0;
            countNormalErrors = 0;
            countNoAccessErrors = 0;
            countFatalErrors = 0;

            try
            {
                // Both the insert and the update license flags must be set. If either is missing,
                // the call stops before any network traffic, and the outer catch still attaches
                // the upload context.
                if (!SoftLicenseValidation.AllowDraritixSqlInsert)
                {
                    throw new DraritixLicenseException(
                        owner, executionOptions,
                        "itgenlic279", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic279_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic279_hint"));
                }

                if (!SoftLicenseValidation.AllowDraritixSqlUpdate)
                {
                    throw new DraritixLicenseException(
                        owner, executionOptions,
                        "itgenlic280", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic280_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic280_hint"));
                }

                // These outputs start as null on every call. The forbidden branch uses the current
                // responseException as its inner exception, which is still null on the first
                // attempt.
                responseException = null;
                responseText = null;
                responseErrorsOnly = null;
                responseXmlPayloadRetry = null;

                // doneUploading ends the do-while. attempt counts from 1 and is compared with 10
                // on the failure paths. With retrying allowed and every attempt failing in a
                // retryable way, attempts 1 to 9 repeat and attempt 10 stops.
                bool doneUploading = false;
                int attempt = 1;
                string dataHash = null;

                // This call-level rate-limit wait runs once before the loop. The per-request delay
                // inside the loop runs on every attempt.
                XmlUploadRateLimit.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, true, $"transaction ID {transactionId:N0}, fragment number {fragmentNumber:N0}/{totalFragmentCount:N0}");

                DateTime tsPostStart = DateTime.UtcNow;
                var sbOnePage = new StringBuilder(100);

                // The format gives five fractional-second digits. The reported length counts
                // characters, not encoded bytes.
                sbOnePage.Append($"Upload {payload.Length:N0} characters of {topic} into division {partitionCode} starts at {tsPostStart.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).");

                // Optional identifiers are appended only when present. For example, transaction 42
                // and fragment 3 of 7 add " Transaction ID 42. Fragment number 3/7."
                if (transactionId.HasValue)
                {
                    sbOnePage.Append(" Transaction ID ");
                    sbOnePage.Append(transactionId);
                    sbOnePage.Append(".");
                }

                if (fragmentNumber.HasValue)
                {
                    sbOnePage.Append(" Fragment number ");
                    sbOnePage.Append(fragmentNumber);

                    if (totalFragmentCount.HasValue)
                    {
                        sbOnePage.Append("/");
                        sbOnePage.Append(totalFragmentCount);
                    }

                    sbOnePage.Append(".");
                }

                if (!String.IsNullOrEmpty(origSystemGroup))
                {
                    sbOnePage.Append(" Original system group '");
                    sbOnePage.Append(origSystemGroup);
                    sbOnePage.Append("'.");
                }

                if (!String.IsNullOrEmpty(origSystemReference))
                {
                    sbOnePage.Append(" Original system reference '");
                    sbOnePage.Append(origSystemReference);
                    sbOnePage.Append("'.");
                }

                DraritixTrace.WriteLine(
                    owner, executionOptions, sbOnePage.ToString(),
                    "itgenexl261",
                    provider: Name,
                    dataContainerAlias: DataContainerAlias,
                    tableName: containerTableName,
                    parameter1: partitionCode);

                do
                {
                    DateTime tsRequestStarted = DateTime.UtcNow;
                    // The URL is rebuilt on each attempt from ApiBaseUrl, the topic and the
                    // division, so the trace, span labels and session log all use the same text.
                    string url = $"{ApiBaseUrl}/Docs/XMLUpload.aspx?Topic={topic}&_Division_={partitionCode}";

                    // This is reset on every attempt, so the delay subtracted in the finally block
                    // covers only this attempt's waiting.
                    long delayTotalMilliseconds = 0;

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Posting {payload.Length:N0} characters of XML to '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}', attempt {attempt:N0} starting at {tsRequestStarted} UTC.", "itgenexl262",
                        quantity: attempt,
                        parameter1: partitionCode,
                        tableName: containerTableName);

                    // ValidateUrl and the request creation below run before the per-attempt try.
                    // An exception from either one skips that attempt's finally block and goes
                    // straight to the outer catch.
                    ValidateUrl(owner, executionOptions, url);

                    HttpWebRequest httpWebRequest = HttpHelper.GetHttpPostWebRequest(
                        owner, executionOptions, Manager, url, "text/xml",
                        null,
                        HttpPostTimeoutMs, HttpPostTimeoutMaxOnRetryMs, attempt);

                    // With buffering on, HttpWebRequest keeps the written body in memory, so it
                    // can resend the body on a redirect or an authentication challenge.
                    httpWebRequest.AllowWriteStreamBuffering = true;

                    SetExactApiUserAgent(owner, executionOptions, sqlExecutionStep, httpWebRequest);

                    // RegisterSessionIO records this flag. It becomes true only when the answer
                    // was parsed and FailOnAnswerWithErrors left no exception.
                    bool successfulAttempt = false;
                    long responseSize = 0L;
                    long? fileSize = HttpHelper.GetHttpGetWebRequestEstimatedSize(httpWebRequest);
                    int countPageMss = 0;

                    // The span may be null, so it is used with null-conditional calls here and in
                    // the finally block.
                    ElasticApmSpanStartInformation span = executionOptions?.StartElasticApmSpanLocked(
                        owner,
                        $"Exact Online XML {httpWebRequest.Method}",
                        "request",
                        "http",
                        null,
                        "itgenexl336");

                    span?.SetLabel("nk", url);
                    span?.SetLabel("table", containerTableName);
                    span?.SetLabel("partition", partitionCode);

                    try
                    {
                        // The waiting time returned here is left out of the network cost computed
                        // in the finally block.
                        long delayMilliseconds = DelayBeforeRequestWhenRequired(owner, executionOptions, sqlExecutionStep, url, partitionCode, objectDefinition);

                        delayTotalMilliseconds += delayMilliseconds;

                        // Simulated errors are raised inside the try, so they take the same catch
                        // paths as real failures.
                        SimulateHttpErrors(owner, executionOptions);

                        using (Stream requestStream = httpWebRequest.GetRequestStream())
                        {
                            // UTF-8 can produce more bytes than characters. A 10-character payload
                            // containing one 'é' writes 11 bytes.
                            byte[] bytes = Encoding.UTF8.GetBytes(payload);

                            requestStream.Write(bytes, 0, bytes.Length);
                        }

                        using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                        {
                            // A 200 status is not enough on its own. If the request was
                            // redirected, ResponseUri differs from RequestUri and the answer
                            // counts as a failed post. The comparison ignores case.
                            bool didPost = httpWebResponse.StatusCode == HttpStatusCode.OK
                                           && string.Equals(
                                               httpWebResponse.ResponseUri.AbsoluteUri,
                                               httpWebRequest.RequestUri.AbsoluteUri,
                                               StringComparison.InvariantCultureIgnoreCase);

                            using (StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream()))
                            {
                                try
                                {
                                    // The whole body is read before branching, so it can be parsed
                                    // on success and logged on the failure path.
                                    responseText = reader.ReadToEnd();
                                }
                                catch (Exception)
                                {
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"Could not read XML from the whole response stream due to an error. Status code was {httpWebResponse.StatusCode}.", "itgenexl263",
                                        parameter1: partitionCode,
                                        tableName: containerTableName,
                                        loggingLevel: LoggingLevel.Warning);

                                    // Rethrowing keeps the original read error. Depending on its
                                    // type, it reaches the WebException catch or the general catch
                                    // below.
                                    throw;
                                }
                            }

                            if (didPost)
                            {
                                // An empty 200 body raises a system exception. The general catch
                                // turns it into one fatal error and stops the loop.
                                if (String.IsNullOrEmpty(responseText))
                                {
                                    throw new DraritixSystemException(owner, executionOptions, "itgenexl099", "The response on the XML upload is absent.");
                                }

                                responseSize = responseText.Length;

                                // A null XmlResolver stops the parser from fetching external DTDs
                                // or entities named in the answer.
                                XmlDocument xd = new XmlDocument()
                                {
                                    XmlResolver = null
                                };

                                // Malformed XML throws here and, like an empty body, ends in the
                                // general catch as a fatal error without a retry.
                                xd.LoadXml(responseText);

                                // This call sets every response output and all five counters from
                                // the parsed answer. It overwrites what earlier attempts left,
                                // including the reauthentication notice.
                                FailOnAnswerWithErrors(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    xd,
                                    topic,
                                    true,
                                    url,
                                    partitionCode,
                                    objectDefinition,
                                    queryObject,
                                    out responseErrorsOnly,
                                    out responseXmlPayloadRetry,
                                    out responseException,
                                    out countSuccesses,
                                    out countWarnings,
                                    out countNormalErrors,
                                    out countNoAccessErrors,
                                    out countFatalErrors);

                                if (responseException == null)
                                {
                                    // Flush result cache for tables downloaded using this request.

                                    ResultSetMemoryCache?.Purge(owner, executionOptions, true);
                                }

                                // Any parsed answer ends the loop, even one that reports row
                                // errors. Those errors go back through the counters and are not
                                // retried.
                                doneUploading = true;
                                successfulAttempt = responseException == null;
                            }
                            else
                            {
                                // A non-OK or redirected response is logged as a warning, and the
                                // raw body is logged after it.
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"HTTP request failed. Status code: {httpWebResponse.StatusCode} ({httpWebResponse.StatusDescription}). Response URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, httpWebResponse.ResponseUri.AbsoluteUri)}. Below is the returned HTTP response:", "itgenexl264",
                                    LoggingLevel.Warning,
                                    parameter1: partitionCode,
                                    tableName: containerTableName);

                                DraritixTrace.WriteLine(
                                    owner, executionOptions, responseText, "itgenexl265",
                                    LoggingLevel.Warning,
                                    parameter1: partitionCode,
                                    tableName: containerTableName);

                                // doneUploading stays false on this path unless retrying is off or
                                // the cap is reached, so another attempt follows with the same payload.
                                responseException = new ValidationException(owner, executionOptions, "itgeneox001", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_request_failed"));

                                responseErrorsOnly = null;
                                responseXmlPayloadRetry = null;
                                successfulAttempt = false;
                                responseText = null;

                                // This is the same cap as in the WebException path: ten attempts
                                // at most, or a single attempt when retrying is off.
                                if (!allowRetry || attempt >= 10)
                                {
                                    doneUploading = true;
                                }
                            }

                            // Status and headers are logged for parsed and failed answers alike.
                            // This path passes true as the last argument to LogNativeCall, while
                            // the catch blocks pass false.
                            HttpStatusCode? httpWebResponseStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, httpWebResponse);
                            string requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, httpWebRequest);
                            string responseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, httpWebResponse);

                            LogNativeCall(
                                owner, executionOptions, sqlExecutionStep,
                                null, "itgenerr137",
                                CallDirection.Outbound,
                                url,
                                tsRequestStarted, "POST",
                                $"{httpWebResponseStatusCode}", responseText, payload, requestHeaders, responseHeaders,
                                objectDefinition, partitionCode, dataHash, parameters,
                                GetRequestContents(owner, executionOptions, httpWebRequest), GetResponseContents(owner, executionOptions, httpWebResponse), null, true);
                        }
                    }
                    catch (WebException webException)
                    {
                        span?.CaptureException(owner, executionOptions, webException);

                        // Connection failures and timeouts carry no HttpWebResponse. Response is
                        // then null, and the else branch stores the WebException as it is, so the
                        // attempt can be retried.
                        HttpWebResponse httpWebResponse = webException.Response as HttpWebResponse;

                        HttpStatusCode? httpWebResponseStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, httpWebResponse);
                        string requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, httpWebRequest);
                        string responseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, httpWebResponse);

                        LogNativeCall(
                            owner, executionOptions, sqlExecutionStep,
                            null, "itgenerr155",
                            CallDirection.Outbound,
                            url,
                            tsRequestStarted, "POST",
                            $"{httpWebResponseStatusCode}", responseText, payload, requestHeaders, responseHeaders,
                            objectDefinition, partitionCode, dataHash, parameters,
                            GetRequestContents(owner, executionOptions, httpWebRequest), null, null, false);

                        successfulAttempt = false;

                        if (httpWebResponse != null)
                        {
                            // A forbidden response ends the upload at once. The hint text is
                            // formatted with the topic, and the URL is stored in the exception
                            // data. The inner exception is whatever the previous attempt left, for
                            // example the reauthentication notice.
                            if (httpWebResponse.StatusCode == HttpStatusCode.Forbidden)
                            {
                                ValidationException exception = new ValidationException(owner, executionOptions, "itgenexl030", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl030_user_message"), FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl030_hint_par1"), topic), innerException: responseException);

                                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-url", url);

                                responseException = exception;
                                responseText = null;
                                responseErrorsOnly = null;
                                responseXmlPayloadRetry = null;
                                doneUploading = true;
                            }
                            else
                            {
                                // On 401 the session is reauthenticated. If that succeeds, an
                                // informational exception is stored and the loop tries again; if
                                // it fails, the loop stops.
                                if (httpWebResponseStatusCode == HttpStatusCode.Unauthorized)
                                {
                                    if (!ReauthenticateExactOnline(owner, executionOptions, sqlExecutionStep))
                                    {
                                        doneUploading = true;
                                        responseException = new ValidationException(owner, executionOptions, "itgenexl117", "Reauthentication on Exact Online failed for XML upload.");
                                    }
                                    else
                                    {
                                        responseException = new ValidationException(owner, executionOptions, "itgenexl118", "Reauthentication on Exact Online succeeded for XML upload.");
                                    }
                                }
                                else
                                {
                                    responseException = webException;
                                }
                            }
                        }
                        else
                        {
                            responseException = webException;
                        }

                        // When retrying is off or attempt 10 is reached, the raw WebException
                        // replaces any exception chosen above, including the forbidden and
                        // reauthentication ones, and the loop ends.
                        if (!allowRetry || attempt >= 10)
                        {
                            responseException = webException;
                            doneUploading = true;
                            successfulAttempt = false;
                        }
                    }
                    catch (Exception exception)
                    {
                        span?.CaptureException(owner, executionOptions, exception);

                        string requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, httpWebRequest);

                        LogNativeCall(
                            owner, executionOptions, sqlExecutionStep,
                            null, "itgenerr156",
                            CallDirection.Outbound,
                            url,
                            tsRequestStarted, "POST",
                            null, responseText, payload, requestHeaders, null,
                            objectDefinition, partitionCode, dataHash, parameters,
                            GetRequestContents(owner, executionOptions, httpWebRequest), null, null, false);

                        // Any other exception is not retried, including parse errors and the
                        // empty-response check. It counts as one fatal error, so the counter check
                        // after the loop does not fire.
                        successfulAttempt = false;
                        responseException = exception;
                        responseText = null;
                        responseErrorsOnly = null;
                        responseXmlPayloadRetry = null;
                        countFatalErrors++;
                        doneUploading = true;
                    }
                    finally
                    {
                        // This runs after every attempt, whether it succeeded or not. Each attempt
                        // ends its span and uses one rate-limit slot, registered with the call's
                        // start time tsPostStart.
                        executionOptions?.EndElasticApmSpanLocked(owner, span);

                        XmlUploadRateLimit.RegisterSlotUse(owner, executionOptions, tsPostStart);

                        // The duration covers the whole attempt, including the delay that is
                        // subtracted next.
                        long durationMs = (long)(DateTime.UtcNow - tsRequestStarted).TotalMilliseconds;

                        // Calculate the number of CPU ticks assigned to network operations.

                        long cpuTicks = durationMs - delayTotalMilliseconds;

                        // Example: 1,200 ms in total with 200 ms of delay leaves 1,000. A
                        // multiplier of 0.3 would give 300 to cpuTicksOs and the remaining 700 to
                        // cpuTicksNk. The two parts always add up to cpuTicks.
                        long cpuTicksOs = (long)(cpuTicks * BaseSystemHelper.DurationCpuMultiplierNetwork);
                        long cpuTicksNk = cpuTicks - cpuTicksOs;

                        string upDown;

                        // Requests from GetHttpPostWebRequest are recorded as WRITE. The READ
                        // branch covers any other method.
                        if (httpWebRequest.Method == "POST")
                        {
                            upDown = "WRITE";
                        }
                        else
                        {
                            upDown = "READ";
                        }

                        string responseExceptionText;
                        string responseExceptionTextCode;

                        // When the attempt left no exception, a fixed text and code are logged.
                        // Otherwise the full message chain is logged with its code, defaulting to
                        // itgenerr191.
                        if (responseException == null)
                        {
                            responseExceptionText = "No response exception";
                            responseExceptionTextCode = "itgenerr190";
                        }
                        else
                        {
                            responseExceptionText = responseException.GetAllMessages(owner, executionOptions);
                            responseExceptionTextCode = responseException.GetMessageCode(owner, executionOptions, "itgenerr191");
                        }

                        // The sum of all counters is passed as the optional field count; for
                        // example, 8 successes and 2 normal errors give 10. On attempts that did
                        // not parse an answer the counters are still zero, apart from the fatal
                        // count added by the general catch.
                        long numberOfOptionalFields = countSuccesses + countWarnings + countNormalErrors + countNoAccessErrors + countFatalErrors;

                        RegisterSessionIO(
                            owner, executionOptions, sqlExecutionStep,
                            upDown,
                            tsRequestStarted,
                            durationMs, cpuTicksOs, cpuTicksNk, delayTotalMilliseconds, successfulAttempt,
                            httpWebRequest.RequestUri.AbsoluteUri,
                            responseExceptionText, responseExceptionTextCode, partitionCode,
                            responseSize, fileSize, countPageMss, numberOfOptionalFields,
                            null, Manager.ConcurrentActions, topic, null, null, null, null, parameters);

                        // Warn about slow responses.

                        if (durationMs > MaxDurationHttpRetrievalOnePageMsecBeforeLogging)
                        {
                            // The absolute limit is tested first, so a duration above both limits
                            // writes only this message and not the normal-limit warning. This
                            // message uses the URL without AnonymizeUrl.
                            string message =
                                $"Retrieval of URL '{url}' started at {tsRequestStarted} (UTC) took {durationMs:N0} ms which is more than the absolute maximum acceptable {MaxDurationHttpRetrievalOnePageMsecBeforeLogging:N0} ms."
                                ;

                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                message, "itgenexl267",
                                parameter1: partitionCode,
                                tableName: containerTableName,
                                durationMs: durationMs);
                        }
                        else if (durationMs > MaxDurationHttpRetrievalOnePageMsBeforeTrace)
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"Warning, {upDown} action on URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' started at {tsRequestStarted} (UTC) took {durationMs:N0} ms which is more than normal maximum acceptable {MaxDurationHttpRetrievalOnePageMsBeforeTrace:N0} ms."
                                , "itgenexl268",
                                parameter1: partitionCode,
                                tableName: containerTableName,
                                durationMs: durationMs);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"{upDown} action on URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' took {durationMs:N0} ms.", "itgenexl269",
                                parameter1: partitionCode,
                                tableName: containerTableName,
                                durationMs: durationMs);
                        }

                        // This summary is written after every attempt, so a retried upload writes
                        // it once per attempt.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Uploaded {countSuccesses + countWarnings + countNormalErrors + countNoAccessErrors + countFatalErrors:N0} rows to Exact Online: {countSuccesses:N0} success, {countWarnings:N0} warnings, {countNormalErrors:N0} normal errors, {countNoAccessErrors:N0} no-access errors, {countFatalErrors:N0} fatal errors.", "itgenexl270",
                            parameter1: partitionCode,
                            tableName: containerTableName);
                    }

                    // attempt is incremented after the finally block, so the cap checks see 1 on
                    // the first attempt.
                    attempt++;
                }
                while (!doneUploading);

                // Successes are left out of this sum. For example, if retries run out on non-OK
                // answers, all counters stay at zero while an exception is set, so this check
                // throws itgenexl164.
                long totalErrors = countWarnings + countNormalErrors + countNoAccessErrors + countFatalErrors;

                if (responseException != null && totalErrors == 0)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenexl164", "Post raised an exception, but no error counter was set to a non-zero value.");
                }
            }
            catch (Exception e)
            {
                // Context is attached to any exception that leaves the try, including license
                // failures and itgenexl164.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-topic", topic);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-allow-retry", allowRetry);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-transaction-id", transactionId);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-orig-system-group", origSystemGroup);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-orig-system-reference", origSystemReference);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-post-xml-upload-payload-length", payload.Length);

                AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, queryObject, parameters);

                // The bare throw keeps the original stack trace after the data has been added.
                throw;
            }
        }
        #endregion High-level actions None.HTTP POST
    }
}
