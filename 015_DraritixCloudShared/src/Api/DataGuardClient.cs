/*
 * ExecuteAsync runs one HTTP call as a retry loop. Each try gets a fresh HttpClient from
 * GetHttpClient, an authorized and initialized request, and a send through the caller's
 * requestHandler. The response status then decides whether to finish, sleep and retry, or throw an
 * exception built by the call's ErrorMapper. Busy statuses (503/429), recoverable statuses,
 * network errors and client timeouts each follow their own limit or stop rule, and
 * SleepBeforeRetryAsync picks the delay, preferring a service-advised wait over exponential
 * backoff. Every try is recorded, and on failure these records and the retry settings are attached
 * to the exception's Data before it is rethrown.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Http;

namespace Draritix.Cloud.Shared.Api;

/// <summary>
/// Client for HTTP-based APIs with a Draritix Data Guard in front. It provides authorization, retries, general exception handling,
/// and a lot of other conveniences.
///
/// For each call you can configure less or more details to enable that functionality what you need:
///
/// - Authorization via provider chains.
/// - Additional initializazion of the request handler.
/// - HTTP request handling.
/// - Content mapping for both successful and failed HTTP calls.
/// - Retry criteria.
///
/// Not all parameterization needs to be defines.
/// </summary>
public sealed class DataGuardClient
{
    /// <summary>
    /// Maximum number of milliseconds to sleep as delay if the busy service advises a longer wait.
    /// </summary>
    public const int MAX_RETRY_AFTER_MS = 120_000;

    /// <summary>
    /// Supplies the try limits, the base sleep interval, the shared statistics counters, the
    /// optional HttpClient factory, the interactive flag, the IP header switch and the span name
    /// used by every call.
    /// </summary>
    private readonly DataGuardClientSettings _settings;

    // Tolerance for early cancellation before treating a canceled request as a real client-side timeout.
    private static readonly TimeSpan hardTimeoutToleranceTimespan = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Constructs a DataGuard client for executing HTTP-based calls.
    /// </summary>
    /// <param name="settings">Settings to configure the client with.</param>
    public DataGuardClient(DataGuardClientSettings settings)
    {
        _settings = settings;
    }

    /// <summary>
    /// Executes a call to the data guard service.
    /// </summary>
    /// <param name="call">Overview of the request.</param>
    /// <param name="initializeHandler">Task to execute to initialize the HTTP request.</param>
    /// <param name="requestHandler">Task to execute to acquire an HTTO response.</param>
    /// <param name="responseHandler">Task to execute to handle a succesfull response.</param>
    /// <typeparam name="TResult">Type of the return value.</typeparam>
    public async Task<TResult> ExecuteAsync<TResult>(
        DataGuardCall call,
        Func<HttpRequestMessage, Task> initializeHandler,
        Func<HttpClient, HttpRequestMessage, Task<HttpResponseMessage>> requestHandler,
        Func<HttpResponseMessage, Task<TResult>> responseHandler)
    {
        GlobalState owner = call.Owner;
        ExecutionOptions executionOptions = call.ExecutionOptions;
        HttpContext httpContext = call.HttpContext;
        string url = call.Url;

        // When the call may not be retried, network errors, timeouts and recoverable statuses stop
        // after one try. Busy statuses ignore CanRetry and are bounded only by maxTriesHttp503.
        int maxTries = (call.CanRetry ? _settings.MaxTries : 1);
        int maxTriesHttp503 = _settings.MaxTriesHttp503;

        // Base interval that SleepBeforeRetryAsync doubles per try, unless a busy service advises
        // its own wait.
        int baseSleepIntervalMs = _settings.DeriveInterval();

        bool finished = false;

        HttpResponseMessage? response = null;

        int tryCount = 0;

        // Gets one entry per try, written in the finally block whether the try succeeds or throws.
        // The list is read only when the call fails, to describe each try in the exception's Data.
        List<(DateTime StartUtc, DateTime EndUtc, HttpStatusCode? StatusCode, string? ErrorMessage)> requestTries = new(1);

        // Counted once per call. CountAttempt runs once per try, CountFailedAttempt once per
        // failed try, and CountFailedRequest once when the whole call fails.
        _settings.Statistics.CountRequest();

        try
        {
            // Passed to and returned by SleepBeforeRetryAsync, which raises it after a real sleep
            // and resets it to zero when no time was slept.
            int consecutiveSleeps = 0;

            do
            {
                _settings.Statistics.CountAttempt();

                DateTime startUtc = DateTime.UtcNow;

                HttpStatusCode? responseStatusCode = null;

                string? errorMessage = null;

                // These three are declared outside the using block so the timeout catch below can
                // still read the client timeout, the send start and the request method after the
                // HttpClient has been disposed.
                TimeSpan clientTimeout = Timeout.InfiniteTimeSpan;
                long? sendStartTimestamp = null;
                HttpRequestMessage? sentRequest = null;

                // Each try gets its own span, which the finally block ends whether the try
                // succeeded or threw.
                SpanInformation? apiCallSpanStartInformation =
                    executionOptions.StartActivitySpanLocked(owner, httpContext, _settings.ApmSpanName, "request", "http", null, "itgencac023");

                apiCallSpanStartInformation?.SetLabel("url", url);

                try
                {
                    // A new client is created and disposed for each try. tryCount has not been
                    // incremented yet, so the factory sees 0 on the first try, 1 on the second,
                    // and so on.
                    using (HttpClient httpClient = GetHttpClient(owner, executionOptions, tryCount))
                    {
                        clientTimeout = httpClient.Timeout;

                        try
                        {
                            // Incremented before authorization, so a try that fails while
                            // authorizing or initializing still counts against the limits and
                            // appears in the try records.
                            tryCount++;

                            HttpRequestMessage httpRequest = new();

                            // The authorizer adds credentials to the fresh request. AllowAnonymous
                            // is passed along so the authorizer can decide what to do when no
                            // credentials are available.
                            await call.Authorizer.AuthorizeAsync(
                                owner,
                                executionOptions,
                                httpContext,
                                httpRequest,
                                call.AllowAnonymous);

                            if (_settings.AddEndUserIpAddressHeader)
                            {
                                EndUserIpAddressForwarding.AddHeader(owner, executionOptions, httpRequest);
                            }

                            if (initializeHandler != null)
                            {
                                try
                                {
                                    await initializeHandler(httpRequest);
                                }
                                catch (Exception e)
                                {
                                    // Tags the exception with the failing step before rethrowing,
                                    // so the outer catch can show which caller-supplied delegate
                                    // failed.
                                    AddDataGuardExecutionSupportUntyped(owner, executionOptions, e, "initializeHandler");

                                    throw;
                                }
                            }

                            // JSON is requested only when initializeHandler set no Accept header
                            // of its own.
                            if (0 == httpRequest.Headers.Accept.Count)
                            {
                                httpRequest.Headers.Accept.Add(
                                    new MediaTypeWithQualityHeaderValue("application/json"));
                            }

                            try
                            {
                                // Taken just before the send, so IsLikelyHardClientTimeout
                                // measures the time spent waiting on the network and not the time
                                // spent on authorization or setup.
                                sendStartTimestamp = Stopwatch.GetTimestamp();
                                sentRequest = httpRequest;

                                response = await requestHandler(httpClient, httpRequest);
                            }
                            catch (Exception e)
                            {
                                AddDataGuardExecutionSupportUntyped(owner, executionOptions, e, "requestHandler");

                                throw;
                            }

                            // Statuses are classified in order: success ends the loop; 503 and 429
                            // are treated as a busy service; statuses that DataGuardHelper calls
                            // recoverable may be retried; anything else throws at once.
                            responseStatusCode = response.StatusCode;

                            if (response.IsSuccessStatusCode)
                            {
                                finished = true;

                                errorMessage = null;
                            }
                            else if (responseStatusCode == HttpStatusCode.ServiceUnavailable ||
                                responseStatusCode == HttpStatusCode.TooManyRequests)
                            {
                                errorMessage = "Service unavailable or busy.";

                                // tryCount counts every try of this call, not only busy ones, and
                                // the test is strictly greater. With maxTriesHttp503 = 3, tries 1
                                // to 3 sleep and retry, and a fourth busy answer throws the mapped
                                // response.
                                if (tryCount > maxTriesHttp503)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"The service remains unavailable after maximum number of {maxTriesHttp503:N0} tries.",
                                        traceCode: "itgencac002",
                                        loggingLevel: LoggingLevel.Error,
                                        count: maxTriesHttp503,
                                        url: url,
                                        tags: LoggingTags.DataGuardTags);

                                    throw await call.ErrorMapper.MapResponseAsync(owner, executionOptions, response);
                                }

                                // The Retry-After advice, capped at MAX_RETRY_AFTER_MS, replaces
                                // the exponential delay when the response carries it. Otherwise
                                // the delay falls back to base × 2^tryCount.
                                consecutiveSleeps = await SleepBeforeRetryAsync(
                                    owner, executionOptions,
                                    baseSleepIntervalMs,
                                    tryCount,
                                    consecutiveSleeps,
                                    url,
                                    a => $"Retrieval of data failed since service unavailable or busy on try #{tryCount:N0}. Sleep {a:N0} ms and try again: HTTP status {response.StatusCode}",
                                    "itgencac003",
                                    "itgencac004",
                                    retryAfterMs: GetRetryAfterMs(response));
                            }
                            else if (DataGuardHelper.IsHttpStatusCodeRecoverable(owner, executionOptions, responseStatusCode))
                            {
                                string? requestUrl = response.RequestMessage?.RequestUri?.ToString();

                                // The body is read once as a string and passed both to the logger
                                // and to the error mapper.
                                string content = await response.Content.ReadAsStringAsync();

                                // Despite its name, this call throws a ValidationException
                                // whenever the body parses into one of the known error models. The
                                // code below only runs when no such model was found.
                                LogReceivedRecoverableHttpError(
                                    owner,
                                    executionOptions,
                                    responseStatusCode.Value,
                                    content);

                                errorMessage = "Recoverable status.";

                                // The mapper decides whether this status and body still allow a
                                // retry, and supplies the exception to throw if not.
                                DataGuardMappedError recoverableInfo =
                                    call.ErrorMapper.MapRecoverableStatus(owner, executionOptions, response.StatusCode, content, response.ReasonPhrase, requestUrl);

                                if (!recoverableInfo.IsRecoverable)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"The error on the service is non-recoverable. Last error has HTTP status code {responseStatusCode}.",
                                        traceCode: "itgencac009",
                                        loggingLevel: LoggingLevel.Error,
                                        url: url,
                                        tags: LoggingTags.DataGuardTags);

                                    throw recoverableInfo.Exception;
                                }

                                // Here the test is greater-or-equal: with maxTries = 3, the third
                                // recoverable failure throws instead of sleeping.
                                if (tryCount >= maxTries)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"The service could not be queried even after maximum number of {maxTries:N0} tries. Last error has HTTP status code {responseStatusCode}.",
                                        traceCode: "itgencac010",
                                        loggingLevel: LoggingLevel.Error,
                                        count: maxTries,
                                        url: url,
                                        tags: LoggingTags.DataGuardTags);

                                    throw recoverableInfo.Exception;
                                }

                                consecutiveSleeps = await SleepBeforeRetryAsync(
                                    owner,
                                    executionOptions,
                                    baseSleepIntervalMs,
                                    tryCount,
                                    consecutiveSleeps,
                                    url,
                                    a => $"Retrieval of data failed on try #{tryCount:N0}. Sleep {a:N0} ms and try again: HTTP status {responseStatusCode}",
                                    "itgencac011",
                                    "itgencac012");
                            }
                            else
                            {
                                errorMessage = "Non-recoverable status.";

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"The service returned a non-recoverable HTTP status {responseStatusCode}.",
                                    traceCode: "itgencac013",
                                    loggingLevel: LoggingLevel.Error,
                                    url: url,
                                    tags: LoggingTags.DataGuardTags);

                                throw await call.ErrorMapper.MapResponseAsync(owner, executionOptions, response);
                            }

                            // Reaching this point without finishing means a sleep was taken and
                            // another try follows.
                            if (!finished)
                            {
                                _settings.Statistics.CountFailedAttempt();
                            }
                        }
                        catch (HttpRequestException e)
                        {
                            _settings.Statistics.CountFailedAttempt();

                            if (tryCount >= maxTries)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"The service could not be queried even after maximum number of {maxTries:N0} tries. Last error has HTTP error {e.Message}.",
                                    traceCode: "itgencac014",
                                    loggingLevel: LoggingLevel.Error,
                                    count: maxTries,
                                    url: url,
                                    tags: LoggingTags.DataGuardTags);

                                throw call.ErrorMapper.MapConnectionFailure(owner, executionOptions, e);
                            }

                            consecutiveSleeps = await SleepBeforeRetryAsync(
                                owner,
                                executionOptions,
                                baseSleepIntervalMs,
                                tryCount,
                                consecutiveSleeps,
                                url,
                                a => $"Retrieval of data failed on try #{tryCount:N0}. Sleep {a:N0} ms and try again: HTTP error {e.GetMessageWithData(owner, executionOptions)}",
                                "itgencac015",
                                "itgencac016");
                        }
                        catch (Exception e)
                        {
                            _settings.Statistics.CountFailedAttempt();

                            errorMessage = "Error: " + e.GetAllMessages(owner, executionOptions, false, null, true, true, true, true);

                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-http-timeout-sec", httpClient.Timeout.TotalSeconds);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-response-status", responseStatusCode);

                            throw;
                        }
                    }
                }
                catch (TaskCanceledException e) when (e.InnerException is not TimeoutException)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieval of data failed on try #{tryCount:N0} with canceled task.",
                        traceCode: "itgencac017",
                        loggingLevel: LoggingLevel.Warning,
                        count: tryCount,
                        url: url,
                        tags: LoggingTags.DataGuardTags);

                    throw;
                }
                catch (TaskCanceledException e)
                {
                    errorMessage = e.Message;

                    if (tryCount >= maxTries)
                    {
                        throw MapHardTimeout(
                            owner,
                            executionOptions,
                            e,
                            sentRequest?.Method,
                            url,
                            clientTimeout);
                    }

                    // If the wait lasted about as long as the full client timeout, the request
                    // probably reached the service and may still be running. Retrying could repeat
                    // a change, so the loop stops here instead.
                    if (IsLikelyHardClientTimeout(sendStartTimestamp, clientTimeout))
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"No retry after the answer did not arrive within {clientTimeout.TotalSeconds:N0} seconds on try #{tryCount:N0}: Draritix Data Guard may still be working on the request.",
                            traceCode: "itgencac041",
                            loggingLevel: LoggingLevel.Warning,
                            count: tryCount,
                            url: url,
                            tags: LoggingTags.DataGuardTags);

                        throw MapHardTimeout(
                            owner,
                            executionOptions,
                            e,
                            sentRequest?.Method,
                            url,
                            clientTimeout);
                    }

                    // The cancellation came well before the client timeout, so the request is
                    // retried after the usual backoff.
                    consecutiveSleeps = await SleepBeforeRetryAsync(
                        owner,
                        executionOptions,
                        baseSleepIntervalMs,
                        tryCount,
                        consecutiveSleeps,
                        url,
                        a => $"Retrieval of data failed on try #{tryCount:N0} with canceled task. Sleep {a:N0} ms and try again.",
                        "itgencac018",
                        "itgencac019");
                }
                finally
                {
                    // Runs for every try, successful or not, so the failure Data covers all tries
                    // including the one that threw.
                    requestTries.Add((startUtc, DateTime.UtcNow, responseStatusCode, errorMessage));

                    executionOptions.EndActivitySpanLocked(owner, apiCallSpanStartInformation, httpContext);
                }

                errorMessage = null;
                sentRequest = null;
            }
            while (!finished);

            if (response == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencac001",
                    errorMessage: "Response missing.");
            }

            // Exceptions from the caller's response handler are tagged with their step and then
            // reach the outer catch, which counts the request as failed.
            if (response.IsSuccessStatusCode)
            {
                try
                {
                    return await responseHandler(response);
                }
                catch (Exception e)
                {
                    AddDataGuardExecutionSupportUntyped(owner, executionOptions, e, "responseHandler");
                    throw;
                }
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieval of data failed after the maximum number of tries: last HTTP status is {response.StatusCode}.",
                traceCode: "itgencac020",
                loggingLevel: LoggingLevel.Error,
                url: url,
                tags: LoggingTags.DataGuardTags);

            throw await call.ErrorMapper.MapResponseAsync(owner, executionOptions, response);
        }
        catch (Exception e)
        {
            // Every exception leaving the call passes through here exactly once, including mapped
            // HTTP errors, timeouts and response handler failures.
            _settings.Statistics.CountFailedRequest();

            // Retry settings and loop state go into the exception's Data so a failure report shows
            // how far the loop got.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-max-tries", maxTries);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-can-retry", call.CanRetry);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-max-tries-503", maxTriesHttp503);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-finished", finished);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-url", url);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-try-count", tryCount);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-allow-anonymous", call.AllowAnonymous);

            int tryIndex = 0;

            // Keys are numbered from 0 in try order. The times are formatted as 17-digit UTC
            // stamps down to the millisecond.
            foreach ((DateTime startDateTime, DateTime endDateTime, HttpStatusCode? statusCode, string? tryErrorMessage) in requestTries)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-execute-try-{tryIndex}-start-utc",
                    startDateTime.ToString("yyyyMMddHHmmssfff"));
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-execute-try-{tryIndex}-end-utc",
                    endDateTime.ToString("yyyyMMddHHmmssfff"));

                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-execute-try-{tryIndex}-status-code",
                    statusCode);
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-execute-try-{tryIndex}-error-message",
                    tryErrorMessage);

                tryIndex++;
            }

            // Lets the authorizer add its own view of the failure, such as the authorization used,
            // before the exception is rethrown with its stack intact.
            call.Authorizer.DescribeFailure(owner, executionOptions, e);

            throw;
        }
    }

    /// <summary>
    /// A configured factory takes precedence and also receives the number of tries already made, so
    /// it can vary the client per retry. Otherwise the shared Data Guard helper builds the client.
    /// </summary>
    private HttpClient GetHttpClient(GlobalState owner, ExecutionOptions executionOptions, int tryCount)
    {
        if (_settings.HttpClientFactory != null)
        {
            return _settings.HttpClientFactory(owner, executionOptions, _settings.IsInteractive, tryCount);
        }

        return DataGuardHelper.GetHttpClientDataGuard(owner, executionOptions, _settings.IsInteractive);
    }

    /// <summary>
    /// Returns true only when the send had started, the timeout is finite, and the elapsed time
    /// reached the timeout minus one second. With a 100 s timeout, 99.4 s elapsed counts as a hard
    /// timeout, while 30 s does not and allows a retry.
    /// </summary>
    private static bool IsLikelyHardClientTimeout(
        long? sendStartTimestamp,
        TimeSpan clientTimeout)
    {
        return sendStartTimestamp != null
            && clientTimeout != Timeout.InfiniteTimeSpan
            && Stopwatch.GetElapsedTime(sendStartTimestamp.Value) >= clientTimeout - hardTimeoutToleranceTimespan;
    }

    /// <summary>
    /// Builds a recoverable ValidationException carrying HTTP status 504 for a request that
    /// outlived the client timeout. The method name, path and timeout seconds are added to its
    /// Data.
    /// </summary>
    private static ValidationException MapHardTimeout(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TaskCanceledException innerException,
        HttpMethod? method,
        string url,
        TimeSpan clientTimeout)
    {
        string methodDisplay = method?.Method ?? "?";

        // Only the path is shown, without host or query. An absolute URL keeps its AbsolutePath,
        // while a relative value such as "api/items?id=5" is cut at the first '?' to "api/items".
        string pathDisplay = Uri.TryCreate(url, UriKind.Absolute, out Uri? uri)
            ? uri.AbsolutePath
            : url.Split('?')[0];

        // A 100 s timeout is shown as "100", and an infinite timeout as "?".
        string timeoutDisplay = (clientTimeout == Timeout.InfiniteTimeSpan)
            ? "?"
            : clientTimeout.TotalSeconds.ToString("N0");

        string message = StringifyFormat.FormatSafe(
            TranslationsBase.GetTranslationOfKeyOrSourceText(
                owner,
                executionOptions,
                "fenladex_cloud_cac042_user_message_par1",
                "Draritix Data Guard did not answer within {0} seconds."),
            timeoutDisplay);

        // Reads (GET, HEAD, or an unknown method) get a plain try-again hint. Any other method
        // gets a hint to check whether the change already took effect, since the service may still
        // complete it.
        string hintTranslation = (method == null || method == HttpMethod.Get || method == HttpMethod.Head)
            ? TranslationsBase.GetTranslationOfKeyOrSourceText(
                owner,
                executionOptions,
                "fenladex_cloud_cac042_hint_read",
                "Please try again in a few minutes.")
            : TranslationsBase.GetTranslationOfKeyOrSourceText(
                owner,
                executionOptions,
                "fenladex_cloud_cac042_hint_change",
                "Draritix Data Guard may still complete the change. Please check in a few minutes whether it took effect before trying again.");

        ValidationException exception = new(
            owner,
            executionOptions,
            "itgencac042",
            message,
            hintTranslation,
            url: pathDisplay,
            innerException: innerException,
            isRecoverable: true);

        exception.WithHttpStatusCode(owner, executionOptions, 504);

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-http-timeout-sec", clientTimeout.TotalSeconds);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-http-method", methodDisplay);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-http-path", pathDisplay);

        return exception;
    }

    /// <summary>
    /// Non-validation exceptions get their execution option data completed without overwriting
    /// existing entries. Every exception, validation or not, is tagged with the step name.
    /// </summary>
    private static void AddDataGuardExecutionSupportUntyped(GlobalState owner, ExecutionOptions executionOptions, Exception exception, string step)
    {
        if (exception is not ValidationException)
        {
            DraritixTrace.CompleteExecutionOptionData(
                owner,
                executionOptions,
                exception.GetNoExecutionOptionsHandlerId(),
                overwrite: false);
        }

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-http-step", step);
    }

    /// <summary>
    /// Returns the number of milliseconds advised by a busy service to wait before retrying, limited to the maximum.
    /// </summary>
    /// <param name="response">HTTP response of the busy service.</param>
    /// <returns>Number of milliseconds to wait, when advised.</returns>
    public static int? GetRetryAfterMs(HttpResponseMessage response)
    {
        // The wait is capped at MAX_RETRY_AFTER_MS (120 s), so a service advising a longer pause
        // still gets retried after two minutes.
        return BusyServiceRetry.GetRetryAfterMs(response, MAX_RETRY_AFTER_MS);
    }

    /// <summary>
    /// Logs and sleeps before the next try, then returns the updated count of consecutive sleeps
    /// for the caller to pass back in on the next retry.
    /// </summary>
    private static async Task<int> SleepBeforeRetryAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int baseSleepIntervalMs,
        int tryCount,
        int consecutiveSleeps,
        string url,
        Func<int, string> message,
        string traceCode,
        string delayCode,
        int? retryAfterMs = null)
    {
        // With a base of 500 ms, try 1 sleeps 1000 ms, try 2 sleeps 2000 ms and try 3 sleeps 4000
        // ms. An advised retryAfterMs replaces this value entirely.
        int sleepMs = retryAfterMs ?? baseSleepIntervalMs * (1 << tryCount);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message(sleepMs),
            traceCode,
            LoggingLevel.Warning,
            null,
            url,
            sleepMs,
            tryCount,
            LoggingTags.DataGuardTags);

        double sleptMs = await ThreadUtility.Delay(
            owner,
            executionOptions,
            null,
            sleepMs,
            delayCode,
            "retry failed cloud api",
            null,
            null,
            consecutiveSleeps,
            LoggingTags.DataGuardTags);

        // The count grows only when time was actually slept; a zero-length delay resets it to 0.
        return (sleptMs != 0) ? consecutiveSleeps + 1 : 0;
    }

    /// <summary>
    /// Parses an error body and throws a ValidationException when it matches a known error model.
    /// Only when the body does not match, or parsing fails, does it log and return so the caller
    /// can go on with retry handling.
    /// </summary>
    private static void LogReceivedRecoverableHttpError(GlobalState owner, ExecutionOptions executionOptions, HttpStatusCode httpStatusCode, string content)
    {
        try
        {
            System.Text.Json.JsonSerializerOptions jsonSerializerOptions = AspNetCoreHelper.GetDefaultJsonSerializerOptions(owner, executionOptions);

            AspNetCoreValidationErrorMessageModel? validationErrorMessageModel =
                System.Text.Json.JsonSerializer.Deserialize<AspNetCoreValidationErrorMessageModel>(content, jsonSerializerOptions);

            // A non-empty TraceId is what marks the body as an ASP.NET Core validation response;
            // without it, the body is tried as the API's own error model.
            if (validationErrorMessageModel != null && !string.IsNullOrEmpty(validationErrorMessageModel.TraceId))
            {
                // The title serves as the message code, falling back to the translated
                // unknown-error text when it is empty.
                string validationMessageCode = validationErrorMessageModel.Title;

                if (string.IsNullOrEmpty(validationMessageCode))
                {
                    validationMessageCode =
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_error_message");
                }

                // Each field becomes "key=value1; value2" and fields are joined with ", ". For
                // example, Name with errors "required" and "too long" gives "Name=required; too
                // long".
                string details =
                    StringifyFormat.JoinNull(
                        ", ",
                        validationErrorMessageModel.Errors?.Select(
                            m => $"{m.Key}={string.Join("; ", m.Value)}"));

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Found proper ASP.NET Core validation error response on HTTP status {httpStatusCode}: {validationErrorMessageModel.FullMessage}",
                    traceCode: "itgencac005",
                    loggingLevel: Draritix.Basics.LoggingLevel.Error,
                    tags: LoggingTags.DataGuardTags);

                throw
                    new ValidationException(
                        owner,
                        executionOptions,
                        "itgencac021",
                        validationMessageCode,
                        details,
                        url: $"{validationErrorMessageModel.Uid}",
                        uid: validationErrorMessageModel.Uid,
                        isRecoverable: SharedUtility.IsDataGuardExceptionRecoverable(owner, executionOptions, "itgencac021"));
            }

            Models.ApiErrorResponse? apiErrorResponse =
                System.Text.Json.JsonSerializer.Deserialize<Models.ApiErrorResponse>(content, jsonSerializerOptions);

            // A null model, for example from a body that is the JSON literal null, is only logged,
            // and the caller continues with MapRecoverableStatus.
            if (apiErrorResponse == null)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Could not extract proper API error response on HTTP status {httpStatusCode} from: {content}",
                    traceCode: "itgencac007",
                    loggingLevel: Draritix.Basics.LoggingLevel.Warning,
                    tags: LoggingTags.DataGuardTags);

                return;
            }

            // Empty remote values fall back to a local message code and to the translated
            // unknown-error text.
            string remoteMessageCode =
                (string.IsNullOrEmpty(apiErrorResponse.MessageCode)) ? "itgencac022" : apiErrorResponse.MessageCode;

            string remoteMessage =
                (string.IsNullOrEmpty(apiErrorResponse.Message))
                    ? ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_error_message")
                    : apiErrorResponse.Message;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Found proper API error response on HTTP status {httpStatusCode}: {apiErrorResponse.FullMessage} (remote request '{apiErrorResponse.RequestId}')",
                traceCode: "itgencac006",
                loggingLevel: Draritix.Basics.LoggingLevel.Debug,
                tags: LoggingTags.DataGuardTags);

            ValidationException remoteException = new(
                owner,
                executionOptions,
                remoteMessageCode,
                remoteMessage,
                apiErrorResponse.KindRequest,
                url: $"{apiErrorResponse.Uid}",
                uid: apiErrorResponse.Uid);

            // The remote request id goes into the Data so a failure can be matched to the
            // service's own records.
            remoteException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-remote-request-id", apiErrorResponse.RequestId);

            throw
                remoteException;
        }
        catch (ValidationException)
        {
            throw;
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Extraction of API error response on HTTP status {httpStatusCode} raised exception {e.ToStringWithData(owner, executionOptions)}: {content}",
                traceCode: "itgencac008",
                loggingLevel: LoggingLevel.Warning,
                tags: LoggingTags.DataGuardTags);
        }
    }
}
