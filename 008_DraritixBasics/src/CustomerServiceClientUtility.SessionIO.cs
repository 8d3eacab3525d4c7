/*
 * Sends issue reports and data replicator message retrievals to the customer service, and keeps
 * the process-wide state for session I/O and license monitoring. Session I/O registered through
 * RegisterSessionIO always goes into the sessionIOToDeliver bag. Depending on two environment
 * variables read once, it is also appended at once to a per-process local file or kept in a second
 * bag for that file. Each registration then calls BoundUndeliveredSessionIO, which at most once
 * per housekeeping interval bundles the oldest messages and, on trusted-network nodes with an age
 * or count limit, replaces both bags with trimmed copies. The Register methods for DRARETRO, IUID,
 * data container ID and GUI module keep first-registration times in locked dictionaries and trace
 * each new value once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Operational utilities for sending messages to the Draritix customer service service.
/// </summary>
public static partial class CustomerServiceClientUtility
{
    /// <summary>
    /// Sends an AI issue report to the customer service.
    /// </summary>
    /// <param name="owner">Owner global state.</param>
    /// <param name="executionOptions">Execution options for this action.</param>
    /// <param name="manager">Manager to use for community authentication.</param>
    /// <param name="request">Issue registration request.</param>
    /// <param name="timeoutMs">Maximum time the request may take in milliseconds.</param>
    /// <param name="cancellationToken">Cancellation token to abort the request.</param>
    /// <returns>The deserialized response and the HTTP status code the customer service answered with.</returns>
    /// <exception cref="DraritixSystemException"> When the issue report is missing.</exception>
    public static async Task<(AiIssueReportResponseV1, int)> SendAiIssueReportToCustomerServiceAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        AiIssueReportRequestV1 request,
        long timeoutMs,
        CancellationToken cancellationToken)
    {
        // A null request fails before any path is built or any payload is serialized; the
        // exception carries the owner and execution options for reporting.
        if (request == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsy322",
                "Missing issue report.");
        }

        // The request's own DRARETRO takes precedence. The process DRARETRO is used only when the request
        // does not set one.
        string servicePath = ConstructPath(
            owner,
            executionOptions,
            AI_ISSUE_PATH,
            request.Draretro ?? DraretroUtility.GetDraretro(owner, executionOptions));

        // Serialization uses the shared default settings and UTF-8 without a byte order mark, so
        // the posted bytes start directly with the JSON text.
        string requestAsJson = JsonConvert.SerializeObject(request, BasicJsonUtility.DefaultJsonSerializerSettings);
        byte[] requestPayload = EncodingUtility.Utf8NoBom.GetBytes(requestAsJson);

        // On this path the post yields only the body text and no status code, so a successful post
        // is always reported as 200.
        try
        {
            string responsePayload = await PostMessageToCustomerServiceUrlAsync(
                owner,
                executionOptions,
                manager,
                servicePath,
                requestPayload,
                request.Iuid,
                request.DataContainerId,
                GetUserAgent(owner, executionOptions),
                true,
                false,
                cancellationToken,
                null,
                false,
                timeoutMs,
                "application/json",
                sharedCookies).ConfigureAwait(false);

            // A null or empty body gives a null response, so callers must be ready to receive
            // (null, 200) and check the response for null.
            AiIssueReportResponseV1 deserialized = string.IsNullOrEmpty(responsePayload)
                ? null
                : _deserializeObjectWithErrorDetail<AiIssueReportResponseV1>(
                    owner,
                    executionOptions,
                    responsePayload,
                    BasicJsonUtility.DefaultJsonSerializerSettings);

            // An empty body is a success acknowledgement without response details.
            //
            return (deserialized, 200);
        }
        catch (Exception any)
        when (!cancellationToken.IsCancellationRequested)
        {
            // The customer service can answer the issue report with meaningful output wrapped in an exception. Walk the
            // exception and its inner exceptions to find the HTTP status code and the response payload it returned.
            //
            string responseBody = null;
            // The catch filter lets exceptions pass unchanged once the token is cancelled, so a
            // cancellation is never turned into a service answer.
            int? responseHttpStatusCode = null;

            // Depth-first walk with an explicit stack. The loop ends at the first exception that
            // yields a non-empty body. Because it is a stack, the inner exceptions of an aggregate
            // are examined in reverse order, last one first.
            var pending = new Stack<Exception>();
            pending.Push(any);
            while (responseBody == null && pending.Count > 0)
            {
                Exception current = pending.Pop();

                // An HTTP exception counts only when it carries both a status code and a non-empty
                // payload. Otherwise its Data entries and inner exceptions are still examined
                // below.
                if (current is DraritixHttpException httpException
                    && httpException.ResponsePayload?.StatusCode is { } statusCode
                    && !string.IsNullOrEmpty(httpException.ResponsePayload.Payload))
                {
                    responseBody = httpException.ResponsePayload.Payload;
                    responseHttpStatusCode = (int)statusCode;
                    // With responseBody set, continue ends the loop, since the while condition
                    // requires responseBody to be null.
                    continue;
                }

                // Status and body can also be recorded in the exception's Data dictionary. Both
                // entries must have the expected types, int and string, and the body must be
                // non-empty; otherwise they are ignored.
                if (current.Data[EXCEPTION_KEY_ANSWERED_HTTP_STATUS] is int recordedCode
                    && current.Data[EXCEPTION_KEY_ANSWERED_BODY] is string recordedBody
                    && !string.IsNullOrEmpty(recordedBody))
                {
                    responseBody = recordedBody;
                    responseHttpStatusCode = recordedCode;
                    continue;
                }

                // An aggregate contributes all of its inner exceptions. Its own InnerException,
                // which is the first of them, is not pushed a second time, because the continue
                // skips the check below.
                if (current is AggregateException aggregateException)
                {
                    foreach (Exception inner in aggregateException.InnerExceptions)
                    {
                        pending.Push(inner);
                    }

                    continue;
                }

                // Any other exception is followed along its single InnerException chain.
                if (current.InnerException != null)
                {
                    pending.Push(current.InnerException);
                }
            }

            // Without a recorded answer, the original exception is rethrown with its stack trace
            // intact, so transport failures keep their type.
            if (responseBody == null || responseHttpStatusCode == null)
            {
                throw;
            }

            // A body that is plain text or not a response object ends up null here, which leads to
            // the rethrow below.
            AiIssueReportResponseV1 deserializedResponse;
            try
            {
                deserializedResponse = _deserializeObjectWithErrorDetail<AiIssueReportResponseV1>(
                    owner,
                    executionOptions,
                    responseBody,
                    BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception any2)
            when (any2 is JsonException
                  or ValidationException)
            {
                // The answer body is not a JSON object with details.
                //
                deserializedResponse = null;
            }

            // An answer is returned only when it deserializes to a response with a non-empty
            // MessageCode; a parsed body without one still rethrows the original exception.
            if (string.IsNullOrEmpty(deserializedResponse?.MessageCode))
            {
                throw;
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Customer Service answered the issue report with HTTP {responseHttpStatusCode} and {deserializedResponse.MessageCode}: {deserializedResponse.Message}",
                reportingMetricString: "itgencsy321");

            // The returned status comes from the exception. For example, a recorded 409 with a
            // JSON body holding a MessageCode gives (response, 409) instead of an exception.
            return (deserializedResponse, responseHttpStatusCode.Value);
        }
    }

    /// <summary>
    /// Posts a data replicator messages retrieval to the customer service, like
    /// <see cref="SendPackagedMessageToCustomerService{I,O}" />: the messages are retrieved from the
    /// <c>/api/datareplicator/messages/v2</c> endpoint below <c>draretro</c> when the envelope does not specify an explicit
    /// addressee URL.
    /// </summary>
    public static RetrieveDataReplicatorMessagesResponse SendRetrieveDataReplicatorMessagesToCustomerService(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        CustomerServiceEnvelope<RetrieveDataReplicatorMessagesRequest> envelope)
    {
        // An explicit addressee URL is used as is. Only an empty one is replaced by the default
        // messages path below the request's or the process's DRARETRO. The envelope itself is changed.
        if (string.IsNullOrEmpty(envelope.AddresseeUrl))
        {
            // The null-conditional on Message lets an envelope without a message still get the
            // path below the process DRARETRO.
            string servicePath = ConstructPath(
                owner,
                executionOptions,
                "/api/datareplicator/messages/v2",
                envelope.Message?.Draretro ?? DraretroUtility.GetDraretro(owner, executionOptions));

            envelope.AddresseeUrl = servicePath;
        }

        // The synchronous call passes 300000L as its last argument, while the asynchronous variant
        // passes a cancellation token instead.
        return SendPackagedMessageToCustomerService<RetrieveDataReplicatorMessagesRequest, RetrieveDataReplicatorMessagesResponse>(
            owner,
            executionOptions,
            manager,
            envelope,
            300000L);
    }

    /// <summary>
    /// Asynchronous version of <see cref="SendRetrieveDataReplicatorMessagesToCustomerService" />.
    /// </summary>
    public static async Task<RetrieveDataReplicatorMessagesResponse> SendRetrieveDataReplicatorMessagesToCustomerServiceAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        CustomerServiceEnvelope<RetrieveDataReplicatorMessagesRequest> envelope,
        CancellationToken cancellationToken)
    {
        // This is the same addressee defaulting as the synchronous version, including the change
        // to the caller's envelope. An envelope reused for a later call keeps the URL filled in
        // here, so that call skips the defaulting.
        if (string.IsNullOrEmpty(envelope.AddresseeUrl))
        {
            string servicePath = ConstructPath(
                owner,
                executionOptions,
                "/api/datareplicator/messages/v2",
                envelope.Message?.Draretro ?? DraretroUtility.GetDraretro(owner, executionOptions));

            envelope.AddresseeUrl = servicePath;
        }

        // Delivered through PostEnvelopeMessageToCustomerServiceManagerAsync rather than
        // SendPackagedMessageToCustomerService; ConfigureAwait(false) avoids resuming on the
        // caller's context.
        return await PostEnvelopeMessageToCustomerServiceManagerAsync<RetrieveDataReplicatorMessagesRequest, RetrieveDataReplicatorMessagesResponse>(
                owner,
                executionOptions,
                manager,
                envelope,
                cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Optional maximum age of undelivered session I/O messages on a node within the Draritix trusted network. Older
    /// session I/O messages are forgotten to cap the memory usage of long-running processes like GUIs.
    /// </summary>
    public static TimeSpan? UndeliveredSessionIOMaximumAgeOnTrustedNode
    {
        // Plain field accessor with no validation. Null disables the age limit, because
        // BoundUndeliveredSessionIO then uses DateTime.MinValue as the cutoff.
        get => undeliveredSessionIOMaximumAge;

        set => undeliveredSessionIOMaximumAge = value;
    }

    /// <summary>
    /// Optional maximum number of undelivered session I/O messages to keep on a node within the Draritix trusted
    /// network, regardless of their age. Once exceeded, the oldest messages are forgotten.
    /// </summary>
    public static int UndeliveredSessionIOMaximumCountOnTrustedNode
    {
        // Zero or less disables the count limit: ForgetUndeliveredSessionIO ignores it and, with
        // no age set either, BoundUndeliveredSessionIO returns at once.
        get => undeliveredSessionIOMaximumCount;

        set => undeliveredSessionIOMaximumCount = value;
    }

    /// <summary>
    /// True when the deliver bag exists and holds at least one message old enough; a null bag gives
    /// false through the comparison with true.
    /// </summary>
    private static bool HasDeliverableSessionIO
    {
        get
        {
            // Messages executed in the last five seconds are held back. For example, at 12:00:10 a
            // message executed at 12:00:05 counts, but one executed at 12:00:06 does not.
            DateTime executionDateTimeSafetyMargin = DateTime.UtcNow.AddSeconds(-5);

            return
                sessionIOToDeliver?
                    .Any(
                        newSesssionIO => newSesssionIO.ExecutionDateUtc <= executionDateTimeSafetyMargin) == true;
        }
    }

    private static IEnumerable<LoggedSessionIO> GetDeliverableSessionIO(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DateTime nowUtc)
    {
        // Returns null for a null bag. Otherwise it returns a deferred filter that runs against
        // the bag only when enumerated, with the five-second margin taken from nowUtc.
        DateTime executionDateTimeSafetyMargin = nowUtc.AddSeconds(-5);

        return
            sessionIOToDeliver?
                .Where(
                    newSessionIO => newSessionIO.ExecutionDateUtc <= executionDateTimeSafetyMargin);
    }

    private static IEnumerable<LoggedSessionIO> GetNotYetDeliverableSessionIO(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DateTime nowUtc)
    {
        // This is the complement of GetDeliverableSessionIO: <= there and > here. For the same bag
        // and nowUtc, each message falls into exactly one of the two results.
        DateTime executionDateTimeSafetyMargin = nowUtc.AddSeconds(-5);

        return
            sessionIOToDeliver?
                .Where(
                    newSesssionIO => newSesssionIO.ExecutionDateUtc > executionDateTimeSafetyMargin);
    }

    private static bool IsLogIOToFileRealtime(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The unlocked check skips the lock once the value is known. The second check inside the
        // lock keeps concurrent first callers from reading the environment variable twice.
        if (!logIOToFileRealtimeDetermined)
        {
            // Only inspect the environment variable once.
            //
            lock (logIOToFileRealtimeLock)
            {
                if (!logIOToFileRealtimeDetermined)
                {
                    // A null result from the helper becomes false, so real-time file logging is
                    // off unless the variable is set.
                    logIOToFileRealtime = BaseEnvironmentHelper
                              .GetMostAccurateValueOfEnvironmentVariableAsBoolean(
                                  owner,
                                  executionOptions,
                                  "DRARITIX_LOG_IO_TO_FILE_REALTIME",
                                  false,
                                  true)
                          ?? false;
                    logIOToFileRealtimeDetermined = true;
                }
            }
        }

        // ReSharper disable once InconsistentlySynchronizedField
        return logIOToFileRealtime;
    }

    private static bool IsLogIOToFile(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Same once-only pattern as IsLogIOToFileRealtime, here for the switch that queues
        // messages for the local file.
        if (!logIOToFileDetermined)
        {
            // Only inspect the environment variable once.
            //
            lock (logIOToFileLock)
            {
                if (!logIOToFileDetermined)
                {
                    logIOToFile = BaseEnvironmentHelper
                              .GetMostAccurateValueOfEnvironmentVariableAsBoolean(
                                  owner,
                                  executionOptions,
                                  "DRARITIX_LOG_IO_TO_FILE",
                                  false,
                                  true)
                          ?? false;
                    logIOToFileDetermined = true;
                }
            }
        }

        return logIOToFile;
    }

    private static string GetLogIOToFileNamePath(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Resolved once under a lock. The determined flag is also set when the variable is empty,
        // so an unset variable is not looked up again and the empty value keeps being returned.
        if (!logIOToFileNamePathDetermined)
        {
            lock (logIOToFileNamePathLock)
            {
                if (!logIOToFileNamePathDetermined)
                {
                    logIOToFileNamePath = BaseEnvironmentHelper
                        .GetMostAccurateValueOfEnvironmentVariable(
                            owner,
                            executionOptions,
                            "DRARITIX_LOG_IO_TO_FILE_NAME_PATH");

                    if (!string.IsNullOrEmpty(logIOToFileNamePath))
                    {
                        // Make file specific for the current process to prevent conflicts due to locking and sharing.
                        //
                        const string fileNameDateTimeFormat = null;
                        const bool fileNameProcessNameReplacement = false;
                        // location keeps the configured path, and its file name goes to the
                        // OpenAPI writer. logIOToFileNamePath is replaced by the process-specific
                        // name.
                        string location = logIOToFileNamePath;
                        logIOToFileNamePath = FileBasicUtility.GetFileNameWithProcessInformation(
                            owner,
                            executionOptions,
                            null,
                            logIOToFileNamePath,
                            fileNameDateTimeFormat,
                            null,
                            fileNameProcessNameReplacement);

                        // Document the NDJSON format of the session I/O file in its directory. Failures are non-fatal.
                        //
                        string filePathDirectory = Path.GetDirectoryName(logIOToFileNamePath);
                        // The specification is written into the directory of the process-specific
                        // file; a path without a directory part skips that step.
                        if (!string.IsNullOrEmpty(filePathDirectory))
                        {
                            NdjsonOpenApiWriteOutcome openApiWriteOutcome =
                                LoggedSessionIO.EnsureOpenApiSpecification(owner, executionOptions, filePathDirectory, Path.GetFileName(location));
                            // Failed is traced as a warning and Written as debug. Any other
                            // outcome is not traced, and no outcome stops the path from being
                            // resolved.
                            if (openApiWriteOutcome.Result == NdjsonOpenApiWriteResult.Failed)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"The OpenAPI specification of the session I/O file could not be written in '{filePathDirectory}': {openApiWriteOutcome.Exception?.Message}",
                                    reportingMetricString: "itgenoas004",
                                    reportingLevel: LoggingLevel.Warning);
                            }
                            else if (openApiWriteOutcome.Result == NdjsonOpenApiWriteResult.Written)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Wrote the OpenAPI specification of the session I/O file to '{openApiWriteOutcome.Path}'.",
                                    reportingMetricString: "itgenoas003",
                                    reportingLevel: LoggingLevel.Debug);
                            }
                        }
                    }

                    // Set last, so the unlocked check only skips the lock once the final path,
                    // including the process-specific name, has been stored.
                    logIOToFileNamePathDetermined = true;
                }
            }
        }

        return logIOToFileNamePath;
    }

    private static void AppendToLocalSessionIOFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string text)
    {
        // An empty path means there is no file target, and the text is dropped.
        string targetFilePath = GetLogIOToFileNamePath(owner, executionOptions);
        if (string.IsNullOrEmpty(targetFilePath))
        {
            return;
        }

        bool writeSuccess = false;
        int writeAttempts = 0;

        // Allows up to eleven attempts, counted 0 through 10. After the last failure the text is
        // discarded without an exception.
        while (!writeSuccess && writeAttempts <= 10)
        {
            // The lock serializes writers within this process. Since the sleep after a failure
            // happens inside it, other writers also wait for the retry.
            lock (localSessionIOFileLock)
            {
                try
                {
                    FileBasicUtility
                        .AppendAllTextToFile(
                            owner,
                            executionOptions,
                            targetFilePath,
                            text,
                            false);

                    writeSuccess = true;
                }
                catch (Exception)
                {
                    // Happens when other processes need to read, wait a moment and retry.
                    //
                    ThreadBasicUtility
                        .Sleep(
                            owner,
                            executionOptions,
                            200,
                            messageCodeOrigin: "itgencsy258",
                            descriptionOrigin: "append local session I/O", partitionCode: null, tableName: null, consecutiveSleeps: writeAttempts);
                }
                finally
                {
                    // Counted in finally, so both success and failure advance the attempt count,
                    // which bounds the loop.
                    writeAttempts++;
                }
            }
        }
    }

    /// <summary>
    /// Register session IO for bundling on session IO registration.
    /// </summary>
    public static void RegisterSessionIO(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        LoggedSessionIO newSessionIO,
        bool? delaySend)
    {
        // Every message goes into the deliver bag, whatever the file settings are.
        sessionIOToDeliver.Add(
            newSessionIO);

        // Real-time logging takes precedence: when both switches are on, the message is written
        // now and not queued for the file.
        if (IsLogIOToFileRealtime(owner, executionOptions))
        {
            // The newline comes before the JSON, so each record starts on a fresh line and the
            // file holds one JSON document per line.
            string forLocalTarget =
                Environment.NewLine
                + newSessionIO.ToJson(
                    owner,
                    executionOptions);

            AppendToLocalSessionIOFile(
                owner,
                executionOptions,
                forLocalTarget);
        }
        else if (IsLogIOToFile(owner, executionOptions))
        {
            // Queued in a second bag instead of being written now; BoundUndeliveredSessionIO trims
            // this bag as well.
            sessionIOForLocalFile
                .Add(
                    newSessionIO);
        }

        // Count the newly added message so the overflow forget is considered on the very next check.
        //
        Interlocked.Increment(ref sessionIORegisteredSinceBound);

        // Bound the undelivered session I/O on every registration.
        //
        BoundUndeliveredSessionIO(owner, executionOptions, manager, DateTime.UtcNow);

        // Deliver directly when delaying is explicitly disabled.
        //
        if (delaySend == false)
        {
            // Reached only for false, so !delaySend.Value always passes true; null or true leaves
            // delivery to the delayed path.
            EnsureCustomerServiceThreadStarted(
                owner,
                executionOptions,
                manager,
                !delaySend.Value,
                false,
                null);
        }
    }

    // Sorts the messages in the bag by execution date and bundles the oldest ones when the bag holds more than
    // LoggedSessionIOStrings.BundleThreshold messages.
    //
    private static void BundleOldestSessionIO(
        ConcurrentBag<LoggedSessionIO> bag)
    {
        // Nothing happens for a null bag or for one at or below the threshold.
        if (bag == null
            || bag.Count <= LoggedSessionIOStrings.BundleThreshold)
        {
            return;
        }

        // Only the snapshot array is sorted, ascending by ExecutionDateUtc, so index 0 holds the
        // oldest message; the bag itself is left as it is.
        LoggedSessionIO[] sorted = bag.ToArray();
        Array.Sort(
            sorted,
            (whole, other) =>
                whole.ExecutionDateUtc.CompareTo(other.ExecutionDateUtc));
        LoggedSessionIOStrings
            .BundleOldest(
                sorted);
    }

    // Forgets undelivered session I/O beyond the configured maximum age or count. The check runs at most once per
    // interval, unless an overflow of the maximum count is expected.
    //
    private static void BoundUndeliveredSessionIO(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        DateTime nowUtc)
    {
        // Fast path: no guard configured (the default), i.e. no memory or resource contention protection at all.
        //
        TimeSpan? maximumAge = UndeliveredSessionIOMaximumAgeOnTrustedNode;
        int maximumCount = UndeliveredSessionIOMaximumCountOnTrustedNode;

        if (maximumAge == null
            && maximumCount <= 0)
        {
            return;
        }

        // The tick count after which the next check may run; the value read here is also the
        // comparand of the exchange below.
        long nextCheckDueAtTicks = Interlocked.Read(ref nextSessionIOBoundCheckTicks);

        // Re-check as soon as the number of registered messages could exceed the cap.
        //
        bool overflowExpected = maximumCount > 0 && Volatile.Read(ref sessionIORegisteredSinceBound) >= Math.Max(1000, maximumCount / 2);

        // Skips while the interval has not passed, unless enough messages arrived since the last
        // check. For example, a cap of 5000 expects overflow after 2500 registrations, and a cap
        // of 800 after 1000, since that threshold never goes below 1000.
        if (nowUtc.Ticks < nextCheckDueAtTicks && !overflowExpected)
        {
            return;
        }

        // Only one caller performs the check and schedules the next one.
        //
        if (Interlocked.CompareExchange(
                ref nextSessionIOBoundCheckTicks,
                nowUtc.Add(housekeepingInterval).Ticks,
                nextCheckDueAtTicks)
            != nextCheckDueAtTicks)
        {
            // Another caller changed the due time between the read and the exchange and performs
            // the check instead, so this caller just returns.
            return;
        }

        // The messages registered from here on are counted again.
        //
        Interlocked.Exchange(ref sessionIORegisteredSinceBound, 0);

        // Bundling runs every time the check runs, also on nodes outside the trusted network.
        BundleOldestSessionIO(
            sessionIOToDeliver);
        BundleOldestSessionIO(
            sessionIOForLocalFile);

        // Only nodes within the trusted network forget undelivered session I/O.
        //
        string draretro = DraretroUtility.GetDraretro(owner, executionOptions);
        // Outside the trusted network, the forgetting below is skipped even when limits are
        // configured.
        if (!LicenseUtility.IsWithinDraritixNetwork(
                owner,
                executionOptions,
                manager,
                draretro,
                "UNKNOWN",
                true,
                true))
        {
            return;
        }

        // For example, with a maximum age of one hour at 12:00, messages executed before 11:00 are
        // dropped. Without an age the cutoff is DateTime.MinValue, so nothing is dropped by age.
        DateTime currentExecutionDeliveryAllowedAfter = maximumAge != null
            ? nowUtc - maximumAge.Value
            : DateTime.MinValue;
        int previousUndeliveredCount;

        // The static fields are replaced by the returned bags, which may be new instances. The
        // count limit applies to each bag separately.
        sessionIOToDeliver = ForgetUndeliveredSessionIO(
            sessionIOToDeliver,
            currentExecutionDeliveryAllowedAfter,
            maximumCount,
            out previousUndeliveredCount);
        sessionIOForLocalFile = ForgetUndeliveredSessionIO(
            sessionIOForLocalFile,
            currentExecutionDeliveryAllowedAfter,
            maximumCount,
            out int previousUndeliveredCountAllPublishedMessages);

        // The traced total adds both bags, so a message held in both bags and dropped from each is
        // counted twice.
        int totalForgotMessages = previousUndeliveredCount + previousUndeliveredCountAllPublishedMessages;

        if (totalForgotMessages > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Forgot {totalForgotMessages:N0} session I/O statistics which were not delivered within {(maximumAge != null ? maximumAge.Value.ToString() : "any time")} or beyond {maximumCount:N0}, since this node is within the Draritix trusted network.",
                reportingMetricString: "itgencsy313",
                reportingLevel: LoggingLevel.Warning,
                secondsSpentOnTask: totalForgotMessages,
                metricTags: LoggingTags.CustomerServiceLoggerTags);
        }
    }

    // Returns 'bag' when nothing is forgotten. Otherwise returns a new bag without the messages executed before
    // 'cutoffUtc' and without the oldest messages beyond the maximum count (when positive).
    //
    private static ConcurrentBag<LoggedSessionIO> ForgetUndeliveredSessionIO(
        ConcurrentBag<LoggedSessionIO> bag,
        DateTime cutoffUtc,
        int maximumForgottenCount,
        out int forgotCount)
    {
        // A null bag is returned as a new empty bag, so the caller's field becomes non-null.
        if (bag == null
            || bag.IsEmpty)
        {
            forgotCount = 0;
            return bag ?? new ConcurrentBag<LoggedSessionIO>();
        }

        // Works on a snapshot array. Messages whose ExecutionDateUtc equals the cutoff are kept.
        LoggedSessionIO[] snapshot = bag.ToArray();
        var retained = snapshot
            .Where(
                whole => whole.ExecutionDateUtc >= cutoffUtc)
            .ToArray();

        // For example, with 10 messages, 3 of them older than the cutoff and a maximum of 5, the
        // age filter keeps 7, this step keeps the 5 newest, and forgotCount is 5.
        if (maximumForgottenCount > 0
            && retained.Length > maximumForgottenCount)
        {
            retained = retained
                .OrderByDescending(
                    whole => whole.ExecutionDateUtc)
                .Take(
                    maximumForgottenCount)
                .ToArray();
        }

        // forgotCount covers messages removed by age and by count together.
        forgotCount = snapshot.Length - retained.Length;
        if (forgotCount == 0)
        {
            // The original instance is returned when nothing was removed, so the caller's
            // assignment leaves the field unchanged.
            return bag;
        }

        // If an item was forgotten, remove the references and replace the container so all clients receive a new
        // reference directly.
        //
        return new ConcurrentBag<LoggedSessionIO>(retained);
    }

    private static void TrimRegisteredValues(
        Dictionary<string, DateTime> dictionary)
    {
        // Keep the number of known values bounded to the most recent ones.
        //
        if (dictionary.Count <= registeredValuesMaximumCount)
        {
            return;
        }

        // For example, 3100 entries above the limit lead to 28 removals, leaving 3072. The value
        // is the first registration time, so the earliest registered keys go first.
        int excessCount = dictionary.Count - 3072;
        var oldest = dictionary
            .OrderBy(
                whole => whole.Value)
            .Take(
                excessCount)
            .Select(
                whole => whole.Key)
            .ToList();

        // The keys are collected into a list first, so the dictionary is not changed while the
        // query still enumerates it.
        foreach (string key in oldest)
        {
            dictionary.Remove(key);
        }
    }

    /// <summary>
    /// Register DRARETRO for license monitoring.
    /// </summary>
    public static void RegisterDraretro(GlobalState owner,
        ExecutionOptions executionOptions,
        string draretro)
    {
        // Null or empty values are ignored without any trace.
        if (string.IsNullOrEmpty(draretro))
        {
            return;
        }

        // Repeating the most recent value returns without taking the lock. A value seen earlier
        // but not most recently still goes through the lock and ContainsKey.
        if (draretro == lastRegisteredDraretro)
        {
            return;
        }

        bool registered;
        lock (registeredDraretrosLock)
        {
            if (!registeredDraretros.ContainsKey(draretro))
            {
                // Only new keys are added, so the stored time is the first registration and later
                // repeats never refresh it; that time decides what TrimRegisteredValues removes.
                registeredDraretros.AddOrKeep(
                    owner,
                    executionOptions,
                    draretro,
                    DateTime.UtcNow);

                lastRegisteredDraretro = draretro;
                registered = true;

                // Trimming runs inside the lock right after the add. A trimmed value that comes
                // back later is added and traced again.
                TrimRegisteredValues(registeredDraretros);
            }
            else
            {
                registered = false;
            }
        }

        // The trace is written after the lock is released, so tracing does not hold up other
        // registrations.
        if (registered)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Registered DRARETRO '" + draretro + "'.",
                reportingMetricString: "itgenlic759",
                metricTags: LoggingTags.CustomerServiceLoggerTags);
        }
    }

    /// <summary>
    /// Register data container identifier for license monitoring.
    /// </summary>
    public static void RegisterDataContainerId(GlobalState owner,
        ExecutionOptions executionOptions,
        string dataContainerId)
    {
        if (string.IsNullOrEmpty(dataContainerId))
        {
            return;
        }

        // Unlike the DRARETRO and IUID registrations, there is no last-value shortcut, so every
        // non-empty call takes the lock.
        bool registered;
        lock (registeredDataContainerIdsLock)
        {
            if (!registeredDataContainerIds.ContainsKey(dataContainerId))
            {
                registeredDataContainerIds.AddOrKeep(
                    owner,
                    executionOptions,
                    dataContainerId,
                    DateTime.UtcNow);

                registered = true;

                TrimRegisteredValues(registeredDataContainerIds);
            }
            else
            {
                registered = false;
            }
        }

        if (registered)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Registered data container ID '" + dataContainerId + "'.",
                reportingMetricString: "itgenlic758",
                metricTags: LoggingTags.CustomerServiceLoggerTags);
        }
    }

    /// <summary>
    /// Register IUID for license monitoring.
    /// </summary>
    public static void RegisterIuid(GlobalState owner,
        ExecutionOptions executionOptions,
        string iuid)
    {
        if (string.IsNullOrEmpty(iuid))
        {
            return;
        }

        // Same fast path as for the DRARETRO: a repeat of the last IUID never takes the lock.
        if (iuid == lastRegisteredIuid)
        {
            return;
        }

        bool registered;
        // Same steps as RegisterDraretro, using the IUID dictionary and its own lock object.
        lock (registeredIuidsLock)
        {
            if (!registeredIuids.ContainsKey(iuid))
            {
                registeredIuids.AddOrKeep(
                    owner,
                    executionOptions,
                    iuid,
                    DateTime.UtcNow);

                lastRegisteredIuid = iuid;
                registered = true;

                TrimRegisteredValues(registeredIuids);
            }
            else
            {
                registered = false;
            }
        }

        if (registered)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Registered IUID '" + iuid + "'.",
                reportingMetricString: "itgenlic757",
                metricTags: LoggingTags.CustomerServiceLoggerTags);
        }
    }

    /// <summary>
    /// Register GUI module for license monitoring.
    /// </summary>
    public static void RegisterGuiModule(GlobalState owner,
        ExecutionOptions executionOptions,
        string guiModule,
        string guiModuleName,
        string guiModuleVersion)
    {
        // Module, name and version are handled independently; an empty value skips only its own
        // part.
        if (!string.IsNullOrEmpty(guiModule)
            && guiModule != lastRegisteredGuiModule)
        {
            bool register;
            // The lock is taken on the dictionary itself, while the other registrations lock
            // separate objects.
            lock (registeredGuiModules)
            {
                if (!registeredGuiModules.ContainsKey(guiModule))
                {
                    registeredGuiModules.AddOrKeep(
                        owner,
                        executionOptions,
                        guiModule,
                        DateTime.UtcNow);
                    lastRegisteredGuiModule = guiModule;

                    register = true;
                }
                else
                {
                    register = false;
                }
            }

            if (register)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Registered GUI module '" + guiModule + "'.",
                    reportingMetricString: "itgenlic850",
                    metricTags: LoggingTags.CustomerServiceLoggerTags);
            }
        }

        // Same pattern as the module: last-value shortcut, lock on the dictionary, add only when
        // new.
        if (!string.IsNullOrEmpty(guiModuleName)
            && guiModuleName != lastRegisteredGuiModuleName)
        {
            bool register;
            lock (registeredGuiModuleNames)
            {
                if (!registeredGuiModuleNames.ContainsKey(guiModuleName))
                {
                    registeredGuiModuleNames.AddOrKeep(
                        owner,
                        executionOptions,
                        guiModuleName,
                        DateTime.UtcNow);
                    register = true;
                    lastRegisteredGuiModuleName = guiModuleName;
                }
                else
                {
                    register = false;
                }
            }

            if (register)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Registered GUI module name '" + guiModuleName + "'.",
                    reportingMetricString: "itgenlic851",
                    metricTags: LoggingTags.CustomerServiceLoggerTags);
            }
        }

        if (!string.IsNullOrEmpty(guiModuleVersion))
        {
            // A repeated version returns from the method; since this is the last part, no other
            // registration is skipped.
            if (guiModuleVersion == lastRegisteredGuiModuleVersion)
            {
                return;
            }

            bool register;
            lock (registeredGuiModuleVersions)
            {
                if (!registeredGuiModuleVersions.ContainsKey(guiModuleVersion))
                {
                    registeredGuiModuleVersions.AddOrKeep(
                        owner,
                        executionOptions,
                        guiModuleVersion,
                        DateTime.UtcNow);
                    lastRegisteredGuiModuleVersion = guiModuleVersion;
                    register = true;
                }
                else
                {
                    register = false;
                }
            }

            if (register)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Registered GUI module version '" + guiModuleVersion + "'.",
                    reportingMetricString: "itgenlic852",
                    metricTags: LoggingTags.CustomerServiceLoggerTags);
            }
        }
    }
}
