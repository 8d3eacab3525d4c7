/*
 * Limits how many requests run at the same time within one cap group, using an instrumented
 * counting semaphore whose starting and maximum counts both equal the configured maximum. Wait is
 * the entry point: it picks a translated status line from the throttle name and current free
 * slots, traces it and reports it to monitoring, polls the semaphore once a second up to the
 * time-out, records the request in ActiveRequests under its trace identifier, and runs the work
 * against a deadline of whatever time-out is left. Afterwards it removes the record, releases the
 * slot and reports the release, then rethrows any error from the work. A failed acquire, a
 * cancelled wait and a deadline overrun each become an exception carrying throttle details in its
 * Data. The last-touch timestamp and IsIdle let the owner judge whether the throttle is still in
 * use.
 */
#nullable enable
using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Web.Core.CentralizedMonitoring;
using Draritix.Web.Core.RequestStatistics;
using Draritix.Web.Core.Translations;

namespace Draritix.Web.Core.RequestThrottling.ConcurrentRequests
{
    /// <summary>
    /// Manages maximum number of active requests.
    /// </summary>
    public class ConcurrentRequestThrottle : IThrottle
    {
        /// <summary>
        /// Time-out in seconds used when an invalid (negative) time-out is passed.
        /// </summary>
        private const int DEFAULT_SEMAPHORE_TIME_OUT_SEC = 600;

        #region IThrottle
        /// <summary>
        /// Configuration whose Name selects the status messages, the monitoring wait field and the
        /// throttle name written to traces and exception data; set only in the constructor and
        /// checked there for null.
        /// </summary>
        public RequestThrottleConfiguration RequestThrottleConfiguration { get; private set; }

        /// <summary>
        /// Cap group this throttle serves; never null or empty because the constructor rejects
        /// both, and it also names the semaphore as "Throttle.{capGroup}".
        /// </summary>
        public string CapGroup { get; private set; }

        /// <summary>
        /// Code of the license contract from which <see cref="MaxActiveRequestCount"/> was derived.
        /// </summary>
        public string? LicenseContractCode { get; private set; }

        /// <summary>
        /// Semaphore holding the slots of this throttle.
        /// </summary>
        private SemaphoreSlimInstrumented Semaphore { get; set; }

        /// <summary>
        /// Number of slots, at least 1; int.MaxValue is matched separately and gets the "unlimited"
        /// wording in the pre-wait messages.
        /// </summary>
        public int MaxActiveRequestCount { get; private set; }

        /// <summary>
        /// Requests currently holding a slot, keyed by HttpContext.TraceIdentifier; an entry is
        /// added right after a slot is acquired and removed just before the slot is released.
        /// </summary>
        public ConcurrentDictionary<string, ThrottleActiveRequest> ActiveRequests { get; private set; }

        /// <summary>
        /// Creation moment in UTC, taken once in the constructor and written to every status trace
        /// as timestamp1.
        /// </summary>
        public DateTime CreatedUtc { get; private set; }

        /** <summary>Moment the throttle was last used, in UTC ticks.</summary> */
        private long lastTouchUtcTicks = DateTime.UtcNow.Ticks;

        /// <summary>
        /// Reads the ticks with Interlocked.Read so that a 64-bit value written by Touch on another
        /// thread is never seen half-written, even on 32-bit platforms.
        /// </summary>
        internal DateTime LastTouchUtc => new(Interlocked.Read(ref lastTouchUtcTicks));

        /** <summary>Registers the throttle as used now.</summary> */
        private void Touch() => Interlocked.Exchange(ref lastTouchUtcTicks, DateTime.UtcNow.Ticks);

        /** <summary>Deregisters the semaphore of the throttle.</summary> */
        internal void UnregisterSemaphore(GlobalState owner, ExecutionOptions executionOptions)
            => Semaphore.Deregister(owner, executionOptions);

        /// <summary>
        /// The capacity is at its baseline: no request is in flight and every configured
        /// slot is free.
        /// </summary>
        public bool IsIdle => ActiveRequests.IsEmpty && Semaphore.FreeCount == MaxActiveRequestCount;
        #endregion

        /// <summary>
        /// Checks the cap group, then the configuration, then the slot count, throwing on the first
        /// that fails, so a call with several bad arguments reports only the first; then creates an
        /// empty ActiveRequests and a semaphore with all maxActiveRequestCount slots free.
        /// </summary>
        public ConcurrentRequestThrottle(
            GlobalState owner, ExecutionOptions executionOptions,

            RequestThrottleConfiguration requestThrottleConfiguration,
            string capGroup, int maxActiveRequestCount, string semaphoreStyle,
            string? licenseContractCode)
        {
            if (string.IsNullOrEmpty(capGroup))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentmm012", "Missing cap group.");
            }

            if (requestThrottleConfiguration == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentmm010",
                    "Missing configuration.");
            }

            // Zero or negative counts are rejected because a semaphore with no slots could never
            // be acquired; for example -3 is reported with the hint "Use a value different from
            // -3."
            if (maxActiveRequestCount < 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentmm009",
                    "Maximum number of active requests must be at least 1.",
                    $"Use a value different from {maxActiveRequestCount:N0}.");
            }

            CapGroup = capGroup;
            RequestThrottleConfiguration = requestThrottleConfiguration;
            LicenseContractCode = licenseContractCode;
            MaxActiveRequestCount = maxActiveRequestCount;

            // Taken after validation, so a rejected construction records no creation time.
            CreatedUtc = DateTime.UtcNow;

            // Starts empty, so together with the fully free semaphore a new throttle reports
            // IsIdle as true.
            ActiveRequests = new ConcurrentDictionary<string, ThrottleActiveRequest>();

            // Initial and maximum count are both maxActiveRequestCount, which means every slot
            // starts free and releases cannot raise the count above the configured maximum.
            Semaphore = new SemaphoreSlimInstrumented(owner, executionOptions,
                null, semaphoreStyle,
                maxActiveRequestCount, maxActiveRequestCount,
                $"Throttle.{capGroup}", "itgentmm050");
        }

        /// <summary>
        /// Writes one debug trace per active request, preceded by a single header trace with the
        /// semaphore statistics; with no active requests nothing at all is written.
        /// </summary>
        private void ReportActiveRequests(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Counts the entries already written; the header is emitted only while it is still
            // zero, i.e. just before the first entry.
            int seqNo = 0;
            // One snapshot of the current time for the whole loop, so every entry's elapsed time
            // is measured against the same moment; for a request that started at 10:00:00.000 and
            // a snapshot at 10:00:02.500, value1 is 2500 ms.
            DateTime currentUtc = DateTime.UtcNow;

            // Enumerating a ConcurrentDictionary does not lock it, so requests added or removed
            // during the loop may or may not show up in the report.
            foreach (var activeRequestPair in ActiveRequests)
            {
                try
                {
                    if (seqNo == 0)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Active requests on throttle '{RequestThrottleConfiguration.Name}' with cap group '{CapGroup}':",
                            "itgentmm019", LoggingLevel.Debug,
                            text3: CapGroup,
                            value2: Semaphore.FreeCount,
                            value3: RequestThrottleConfiguration.Name,
                            short0: MaxActiveRequestCount,
                            short1: ActiveRequests.Count,
                            timestamp1: CreatedUtc,
                            value4: Semaphore.ActiveAverage,
                            value5: Semaphore.CurrentWaitingCount,
                            value6: Semaphore.WaitAverageDurationMs);
                    }

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"#{seqNo}. Request ID {activeRequestPair.Key}: {activeRequestPair.Value.Label}",
                        "itgentmm018", LoggingLevel.Debug,
                        text3: CapGroup,
                        value1: (currentUtc - activeRequestPair.Value.StartTaskUtc).TotalMilliseconds,
                        value2: Semaphore.FreeCount,
                        value3: RequestThrottleConfiguration.Name);

                    seqNo++;
                }
                catch (Exception ex)
                {
                    // Adds the trace identifier of the entry being written to the exception before
                    // rethrowing, so a failure in the trace call can be tied to a specific
                    // request.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-trace-active-requests-name", activeRequestPair.Key);

                    throw;
                }
            }
        }

        /// <summary>
        /// Enriches an exception with the billing identifier from the license contract code, the
        /// throttle name, the cap group and the label of every request holding a slot at that
        /// moment.
        /// </summary>
        private void AddExceptionData(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            ValidationException.SetExceptionBillingId(owner, executionOptions, ex, LicenseContractCode);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-requests-throttle-name",
                RequestThrottleConfiguration.Name);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-requests-cap-group",
                CapGroup);

            // Adds one Data entry per active request, keyed by "draritix-active-requests-" plus
            // its trace identifier, so each key is distinct; with no active requests only the
            // three fixed entries are added.
            foreach (var activeRequestPair in ActiveRequests)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-active-requests-{activeRequestPair.Key}",
                    activeRequestPair.Value.Label);
            }
        }

        /// <summary>
        /// Runs innerTaskFunc while holding one slot, waiting up to semaphoreTimoutSec seconds for
        /// a slot and then giving the work only the part of that time-out left over. The slot is
        /// released after the work ends or fails, and any error from the work is rethrown
        /// afterwards with its original stack trace.
        /// </summary>
        public async Task Wait(
            GlobalState owner, ExecutionOptions executionOptions,
            HttpContext? httpContext, IDraritixCentralizedMonitoring? monitoring,
            Func<Task> innerTaskFunc, int semaphoreTimoutSec)
        {
            // Touches before validation, so even a call rejected for a missing context or task
            // counts as use of the throttle.
            Touch();

            if (httpContext == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentmm013", "Missing context accessor.");
            }

            if (innerTaskFunc == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentmm014", "Missing inner task accessor.");
            }

            // Read once up front; the same URL goes into the active-request record, the trace
            // entries and all exception data.
            string requestUrl = httpContext.Request.GetDisplayUrl();

            // Key of this request in ActiveRequests, used both for the insertion after acquiring
            // and for the removal before the release.
            string traceIdentifier = httpContext.TraceIdentifier;

            // Null for throttle names other than the three known to GetThrottleWaitAction, which
            // turns off every wait-time update sent to monitoring below.
            Action<MonitoredRequest, double>? monitoringAddWaitMsAction = GetThrottleWaitAction(owner, executionOptions);

            // The pre-wait switch fills the phase code, translation key and up to three format
            // arguments; the same values are passed to monitoring, so arguments not set by a
            // branch stay null.
            string phaseCode;
            string translationKey;
            object? arg0 = null;
            object? arg1 = null;
            object? arg2 = null;

            string oneAtATimeLine;
            // Guarded cases are tried top to bottom, so the most specific condition for each name
            // comes first. For IdenticalRequests: max 1 with no free slot gives itgentmm022, max 1
            // with the slot free gives itgentmm031, max 3 with 0 free gives itgentmm032, max 3
            // with 2 free gives itgentmm033. FreeCount is a snapshot and may change before the
            // wait starts.
            switch (RequestThrottleConfiguration.Name)
            {
                case "IdenticalRequests"
                    when MaxActiveRequestCount == 1 && Semaphore.FreeCount == 0:

                    phaseCode = "itgentmm022";
                    translationKey = "fenladex_web_another_identical_active_request";
                    oneAtATimeLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey);
                    break;

                case "IdenticalRequests"
                    when MaxActiveRequestCount == 1:

                    phaseCode = "itgentmm031";
                    translationKey = "fenladex_web_there_is_currently_no_identical";
                    oneAtATimeLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey);
                    break;

                case "IdenticalRequests"
                    when Semaphore.FreeCount == 0:

                    phaseCode = "itgentmm032";
                    translationKey = "fenladex_web_there_can_be_identical_requests_active_par1";
                    arg0 = MaxActiveRequestCount;
                    oneAtATimeLine = StringifyFormat.FormatSafe(
                        await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey),
                        arg0);
                    break;

                case "IdenticalRequests":

                    phaseCode = "itgentmm033";
                    translationKey = "fenladex_web_there_can_be_identical_requests_active_par2";
                    arg0 = MaxActiveRequestCount;
                    arg1 = Semaphore.FreeCount;
                    oneAtATimeLine = StringifyFormat.FormatSafe(
                        await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey),
                        arg0, arg1);
                    break;

                // These four names share one set of messages; int.MaxValue is tested first so an
                // unlimited throttle never gets a "taken up" message even when its free count
                // reads zero.
                case "EndpointWithoutThrottling" or "ThrottlingBasedOnLicense" or "MonitoringRequests" or "GeneralRequests"
                    when MaxActiveRequestCount == int.MaxValue:

                    phaseCode = "itgentmm044";
                    translationKey = "fenladex_web_the_subscription_allows_parallel_downloads_unlimited";
                    oneAtATimeLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey);
                    break;

                // Builds the line from two translations, the main sentence followed by a space and
                // the waiting suffix formatted with the maximum count.
                case "EndpointWithoutThrottling" or "ThrottlingBasedOnLicense" or "MonitoringRequests" or "GeneralRequests"
                    when Semaphore.FreeCount == 0 && MaxActiveRequestCount == 1:

                    phaseCode = "itgentmm034";
                    translationKey = "fenladex_web_another_request_is_currently_taking_up";
                    arg0 = MaxActiveRequestCount;
                    oneAtATimeLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey);
                    string waitingSuffixSingle = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_waiting_requests_par1");

                    oneAtATimeLine = oneAtATimeLine + " " + StringifyFormat.FormatSafe(waitingSuffixSingle, arg0);
                    break;

                case "EndpointWithoutThrottling" or "ThrottlingBasedOnLicense" or "MonitoringRequests" or "GeneralRequests"
                    when Semaphore.FreeCount == 0:

                    phaseCode = "itgentmm035";
                    translationKey = "fenladex_web_other_requests_are_currently_taking_up";
                    arg0 = MaxActiveRequestCount;
                    oneAtATimeLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey);
                    string waitingSuffix = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_waiting_requests_par1");

                    oneAtATimeLine = oneAtATimeLine + " " + StringifyFormat.FormatSafe(waitingSuffix, arg0);
                    break;

                case "EndpointWithoutThrottling" or "ThrottlingBasedOnLicense" or "MonitoringRequests" or "GeneralRequests":

                    phaseCode = "itgentmm036";
                    translationKey = "fenladex_web_the_subscription_allows_parallel_downloads_par2";
                    arg0 = MaxActiveRequestCount;
                    arg1 = Semaphore.FreeCount;
                    oneAtATimeLine = StringifyFormat.FormatSafe(
                        await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey),
                        arg0, arg1);
                    break;

                // Same order of checks as the shared names above: unlimited first, then single
                // slot taken, then all slots taken, then the free-slot counts.
                case "InstanceMaxActiveRequests"
                    when MaxActiveRequestCount == int.MaxValue:

                    phaseCode = "itgentmm043";
                    translationKey = "fenladex_web_the_instance_allows_parallel_downloads_unlimited";
                    oneAtATimeLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey);
                    break;

                case "InstanceMaxActiveRequests"
                    when Semaphore.FreeCount == 0
                         && MaxActiveRequestCount == 1:

                    phaseCode = "itgentmm040";
                    translationKey = "fenladex_web_another_request_is_currently_taking_up_instance";
                    oneAtATimeLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey);
                    break;

                case "InstanceMaxActiveRequests"
                    when Semaphore.FreeCount == 0:

                    phaseCode = "itgentmm041";
                    translationKey = "fenladex_web_other_requests_are_currently_taking_up_instance";
                    oneAtATimeLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey);
                    break;

                case "InstanceMaxActiveRequests":

                    phaseCode = "itgentmm042";
                    translationKey = "fenladex_web_the_instance_allows_parallel_downloads_par2";
                    arg0 = MaxActiveRequestCount;
                    arg1 = Semaphore.FreeCount;
                    oneAtATimeLine = StringifyFormat.FormatSafe(
                        await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey),
                        arg0, arg1);
                    break;

                // Any other throttle name lands here and its messages include the configuration
                // name as an argument; each early break leaves the block, so exactly one of the
                // four assignments runs, giving for example itgentmm038 with arguments (5, name)
                // when all 5 slots are taken.
                default:
                    {
                        // int.MaxValue is treated as unlimited, so no free-slot counts are shown.
                        if (MaxActiveRequestCount == int.MaxValue)
                        {
                            phaseCode = "itgentmm045";
                            translationKey = "fenladex_web_the_throttle_allows_parallel_unlimited_par1";
                            arg0 = RequestThrottleConfiguration.Name;
                            oneAtATimeLine = StringifyFormat.FormatSafe(
                                await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey),
                                arg0);
                            break;
                        }

                        // With a single slot and none free, the line names only the throttle; with
                        // more slots the next check includes the maximum.
                        if (Semaphore.FreeCount == 0 && MaxActiveRequestCount == 1)
                        {
                            phaseCode = "itgentmm037";
                            translationKey = "fenladex_web_another_request_is_currently_taking_up_par1";
                            arg0 = RequestThrottleConfiguration.Name;
                            oneAtATimeLine = StringifyFormat.FormatSafe(
                                await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey),
                                arg0);
                            break;
                        }

                        if (Semaphore.FreeCount == 0)
                        {
                            phaseCode = "itgentmm038";
                            translationKey = "fenladex_web_other_requests_are_currently_taking_up_all_par2";
                            arg0 = MaxActiveRequestCount;
                            arg1 = RequestThrottleConfiguration.Name;
                            oneAtATimeLine = StringifyFormat.FormatSafe(
                                await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey),
                                arg0, arg1);
                            break;
                        }

                        phaseCode = "itgentmm039";
                        translationKey = "fenladex_web_the_throttle_allows_parallel_par3";
                        arg0 = RequestThrottleConfiguration.Name;
                        arg1 = MaxActiveRequestCount;
                        arg2 = Semaphore.FreeCount;
                        oneAtATimeLine = StringifyFormat.FormatSafe(
                            await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, translationKey),
                            arg0, arg1, arg2);
                        break;
                    }
            }

            // Logs the pre-wait status at Info level together with the semaphore statistics (free
            // count, active average, waiting count, average wait) before any wait happens.
            DraritixTrace.WriteLine(owner, executionOptions,
                oneAtATimeLine,
                phaseCode, LoggingLevel.Info,
                text3: CapGroup,
                value2: Semaphore.FreeCount,
                value3: RequestThrottleConfiguration.Name,
                short0: MaxActiveRequestCount,
                short1: ActiveRequests.Count,
                timestamp1: CreatedUtc,
                value4: Semaphore.ActiveAverage,
                value5: Semaphore.CurrentWaitingCount,
                value6: Semaphore.WaitAverageDurationMs,
                value9: "itgentmm026");

            // Records the pre-wait phase on the monitored request when monitoring is supplied,
            // passing the chosen key and its format arguments so the line can be translated again
            // later.
            monitoring?.AddMonitoredRequestPhase(owner, executionOptions,
                phaseCode, httpContext, "Throttle", oneAtATimeLine,
                translationKey, arg0, arg1, arg2,
                null, null, null, null, null, null, null,
                arg0, arg1, arg2);

            // A negative time-out is replaced by DEFAULT_SEMAPHORE_TIME_OUT_SEC (600) after a
            // warning; zero is kept, which skips the polling loop entirely and leads straight to
            // the cannot-acquire exception.
            if (semaphoreTimoutSec < 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Invalid semaphore time-out of {semaphoreTimoutSec:N0} seconds corrected to {DEFAULT_SEMAPHORE_TIME_OUT_SEC} seconds.",
                    "itgentmm027", LoggingLevel.Warning,
                    text3: CapGroup,
                    value2: Semaphore.FreeCount,
                    value3: RequestThrottleConfiguration.Name,
                    short0: MaxActiveRequestCount,
                    short1: ActiveRequests.Count,
                    timestamp1: CreatedUtc,
                    value4: Semaphore.ActiveAverage,
                    value5: Semaphore.CurrentWaitingCount,
                    value6: Semaphore.WaitAverageDurationMs);

                semaphoreTimoutSec = DEFAULT_SEMAPHORE_TIME_OUT_SEC;
            }

            // Start of the wait; it serves as the base for every reported wait duration, for the
            // remaining deadline of the work and for the start-acquire value in exception data.
            DateTime semaphoreWaitStartUtc = DateTime.UtcNow;

            // This token cancels the semaphore polling; the work itself later runs under a
            // separate token linked to httpContext.RequestAborted.
            CancellationToken cancellationToken = AspNetCoreHelper.GetDefaultCancellationToken(owner, executionOptions, httpContext);

            // Stays false unless a WaitAsync call returns true; both the time-out path and a
            // cancellation not requested on this token leave it false.
            bool countedSemaphoreAcquired = false;
            try
            {
                //
                // Poll the semaphore once a second, so that the time spent waiting can be
                // reported to the monitoring while waiting.
                //
                for (int attemptNo = 0; attemptNo < semaphoreTimoutSec; attemptNo++)
                {
                    // Each attempt waits at most 1000 ms, so the loop makes at most
                    // semaphoreTimoutSec attempts; a time-out of 5 gives up to 5 attempts and
                    // roughly 5 seconds of waiting before giving up.
                    countedSemaphoreAcquired = await Semaphore.WaitAsync(owner, executionOptions,
                        "itgentmm048", 1000, cancellationToken);

                    if (countedSemaphoreAcquired)
                    {
                        break;
                    }

                    // Both the monitoring and the wait action are needed; for throttle names
                    // without a wait field nothing is reported while waiting.
                    if (monitoring != null && monitoringAddWaitMsAction != null)
                    {
                        // Elapsed time since the wait began, not the length of the last attempt;
                        // the action assigns rather than adds, so the monitored value grows, e.g.
                        // about 1000, 2000, 3000 ms after the first three failed attempts.
                        TimeSpan throttleWaitDelta = DateTime.UtcNow - semaphoreWaitStartUtc;

                        // Uses CancellationToken.None so that the monitoring lookup is not stopped
                        // by the same cancellation the wait is reacting to.
                        MonitoredRequest monitoredRequest =
                            await monitoring.GetOrAddMonitoredRequest(owner, executionOptions,
                               httpContext, "itgentmm051", CancellationToken.None);

                        monitoringAddWaitMsAction(monitoredRequest, throttleWaitDelta.TotalMilliseconds);
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Only a cancellation requested on this request's token is treated as an abandoned
                // wait and rethrown; any other OperationCanceledException falls through and is
                // handled like a time-out.
                if (cancellationToken.IsCancellationRequested)
                {
                    //
                    // The request was cancelled; it was not starved of a slot.
                    //
                    double waitedMs = (DateTime.UtcNow - semaphoreWaitStartUtc).TotalMilliseconds;

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Abandoning the wait for a slot on throttle '{RequestThrottleConfiguration.Name}' for cap group '{CapGroup}' after {waitedMs:N0} ms: the request was cancelled, not starved. Capacity: {MaxActiveRequestCount:N0}, free: {Semaphore.FreeCount:N0}.",
                        "itgentmm082", LoggingLevel.Warning,
                        text3: requestUrl,
                        value1: waitedMs,
                        value2: Semaphore.FreeCount,
                        value3: RequestThrottleConfiguration.Name,
                        short0: CapGroup);

                    // The cancellation line is translated so the monitoring phase itgentmm079
                    // carries readable text as well as the key.
                    string cancelledKey = "fenladex_web_ire116_cancellations_message";
                    string cancelledLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, cancelledKey);

                    monitoring?.AddMonitoredRequestPhase(owner, executionOptions,
                        "itgentmm079", httpContext, "Throttle", cancelledLine,
                        cancelledKey,
                        null, null, null, null, null, null, null, null, null, null,
                        RequestThrottleConfiguration.Name,
                        CapGroup,
                        semaphoreTimoutSec,
                        semaphoreWaitStartUtc,
                        MaxActiveRequestCount,
                        Semaphore.FreeCount);

                    // Records the time already waited even on cancellation, so the monitored
                    // request still shows how long it was blocked.
                    if (monitoring != null && monitoringAddWaitMsAction != null)
                    {
                        TimeSpan throttleWaitDelta = DateTime.UtcNow - semaphoreWaitStartUtc;

                        MonitoredRequest monitoredRequest =
                            await monitoring.GetOrAddMonitoredRequest(owner, executionOptions,
                                httpContext, "itgentmm052", CancellationToken.None);

                        monitoringAddWaitMsAction(monitoredRequest, throttleWaitDelta.TotalMilliseconds);
                    }

                    // Throttle details are written to the exception's Data before it is rethrown;
                    // AddExceptionData then adds the billing identifier and the labels of the
                    // requests holding slots.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-throttle-name", RequestThrottleConfiguration.Name);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-throttle-cap-group", CapGroup);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-throttle-timeout-sec", semaphoreTimoutSec);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-throttle-count-max", MaxActiveRequestCount);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-throttle-count-free", Semaphore.FreeCount);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-throttle-request-url", requestUrl);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-throttle-start-acquire", semaphoreWaitStartUtc.ToString("yyyyMMddHHmmssfff"));

                    AddExceptionData(owner, executionOptions, ex);

                    // A bare throw keeps the original stack trace of the cancellation.
                    throw;
                }

                // Turns an unrequested cancellation into a failed acquire, so the code below
                // raises the cannot-acquire exception instead.
                countedSemaphoreAcquired = false;
            }

            // Reached after the time-out ran out, after a time-out of zero, or after an
            // unrequested cancellation; no slot is held here, so nothing needs releasing before
            // the throw.
            if (!countedSemaphoreAcquired)
            {
                // The monitoring line takes six arguments: throttle name, cap group, time-out,
                // wait start, maximum count and current free count.
                string cantWaitKey = "fenladex_web_cant_acquire_free_slot_on_throttle_par6";

                string cantWaitLine = StringifyFormat.FormatSafe(
                    await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, cantWaitKey),
                    RequestThrottleConfiguration.Name, CapGroup, semaphoreTimoutSec, semaphoreWaitStartUtc, MaxActiveRequestCount, Semaphore.FreeCount);

                monitoring?.AddMonitoredRequestPhase(owner, executionOptions,
                    "itgentmm023", httpContext, "Throttle", cantWaitLine,
                    cantWaitKey,
                    RequestThrottleConfiguration.Name,
                    CapGroup,
                    semaphoreTimoutSec,
                    semaphoreWaitStartUtc,
                    MaxActiveRequestCount,
                    Semaphore.FreeCount,
                    null, null, null, null,
                    RequestThrottleConfiguration.Name,
                    CapGroup,
                    semaphoreTimoutSec,
                    semaphoreWaitStartUtc,
                    MaxActiveRequestCount,
                    Semaphore.FreeCount);

                // Reports the full time waited before giving up, so the monitored value ends near
                // the time-out, e.g. about 30000 ms for a 30-second time-out.
                if (monitoring != null && monitoringAddWaitMsAction != null)
                {
                    TimeSpan throttleWaitDelta = DateTime.UtcNow - semaphoreWaitStartUtc;

                    MonitoredRequest monitoredRequest =
                        await monitoring.GetOrAddMonitoredRequest(owner, executionOptions,
                            httpContext, "itgentmm053", CancellationToken.None);

                    monitoringAddWaitMsAction(monitoredRequest, throttleWaitDelta.TotalMilliseconds);
                }

                // The user message shows the wait start as dd-MM-yyyy HH:mm:ss, while the Data
                // entry below uses the compact yyyyMMddHHmmssfff form that keeps milliseconds.
                string cantAcquireMessage = StringifyFormat.FormatSafe(
                    await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_tmm007_user_message_par6"),
                    RequestThrottleConfiguration.Name, CapGroup, semaphoreTimoutSec, semaphoreWaitStartUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"), MaxActiveRequestCount, Semaphore.FreeCount);

                // The failure is raised as a DraritixSqlException with code itgentmm007 and the
                // request URL as its first parameter.
                DraritixSqlException ex = new(owner, executionOptions,
                    "itgentmm007",
                    cantAcquireMessage,
                    parameter1: requestUrl);

                ex.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-throttle-name", RequestThrottleConfiguration.Name);
                ex.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-throttle-cap-group", CapGroup);
                ex.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-throttle-timeout-sec", semaphoreTimoutSec);
                ex.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-throttle-count-max", MaxActiveRequestCount);
                ex.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-throttle-count-free", Semaphore.FreeCount);
                ex.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-throttle-request-url", requestUrl);
                ex.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-throttle-start-acquire", semaphoreWaitStartUtc.ToString("yyyyMMddHHmmssfff"));

                AddExceptionData(owner, executionOptions, ex);

                // Throws the newly created exception; since it was never thrown before, no earlier
                // stack trace is lost.
                throw ex;
            }

            // End of the wait; the span from the wait start is both the value sent to request
            // statistics and the part subtracted from the time-out for the work's deadline.
            DateTime semaphoreWaitEndUtc = DateTime.UtcNow;
            TimeSpan semaphoreWaitInvocationDelta = semaphoreWaitEndUtc - semaphoreWaitStartUtc;

            // Request statistics are optional: when no IDraritixRequestStatistics is registered in
            // the request services the wait time is simply not recorded there.
            httpContext.RequestServices.GetService<IDraritixRequestStatistics>()
                ?.AddThrottleWaitMs(semaphoreWaitInvocationDelta.TotalMilliseconds);

            // Final wait-time update to monitoring, now with the exact span up to the moment the
            // slot was acquired.
            if (monitoring != null && monitoringAddWaitMsAction != null)
            {
                MonitoredRequest monitoredRequest =
                    await monitoring.GetOrAddMonitoredRequest(owner, executionOptions,
                        httpContext, "itgentmm054", CancellationToken.None);

                monitoringAddWaitMsAction(monitoredRequest, semaphoreWaitInvocationDelta.TotalMilliseconds);
            }

            // The record stores the wait end as the start of the task, no end time yet, the URL as
            // label and the wait start; EndTaskUtc is filled in at removal.
            ThrottleActiveRequest activeRequest =
                new(semaphoreWaitEndUtc,
                    null,
                    requestUrl,
                    semaphoreWaitStartUtc);

            // GetOrAdd keeps an existing entry, so when two requests share a trace identifier only
            // the first one's record is stored, and the later removal by that key takes out
            // whichever entry is present.
            ActiveRequests.GetOrAdd(traceIdentifier, activeRequest);

            // Holds any failure from the work or from the status messages so the slot is released
            // and the release reported before the failure is rethrown.
            Exception? lastException = null;

            // Everything from here until the catch runs with the slot held; any exception in this
            // block, including from translation lookups, is caught so the release below always
            // happens.
            try
            {
                string acquiredPhaseCode;
                string acquiredTranslationKey;
                object? acquiredArg = null;

                string acquiredLine;
                // FreeCount is read after this request took its slot, so zero means it took the
                // last one; names other than IdenticalRequests, LicenseMaxActiveRequests and
                // InstanceMaxActiveRequests use the default branch, which names the throttle.
                switch (RequestThrottleConfiguration.Name)
                {
                    // For IdenticalRequests a maximum of 1 is checked before the free count, so a
                    // single-slot throttle always reports its one slot as taken.
                    case "IdenticalRequests"
                        when MaxActiveRequestCount == 1:

                        acquiredPhaseCode = "itgentmm025";
                        acquiredTranslationKey = "fenladex_web_acquired_the_single_slot_available_for";
                        acquiredLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey);
                        break;

                    case "IdenticalRequests"
                        when Semaphore.FreeCount == 0:

                        acquiredPhaseCode = "itgentmm055";
                        acquiredTranslationKey = "fenladex_web_acquired_the_last_slot";
                        acquiredLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey);
                        break;

                    case "IdenticalRequests":

                        acquiredPhaseCode = "itgentmm056";
                        acquiredTranslationKey = "fenladex_web_acquired_a_slot_available";
                        acquiredLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey);
                        break;

                    // Both conditions are tested together; with a maximum of 1, a free count of
                    // zero always holds right after acquiring, so the next case covers larger
                    // maximums.
                    case "LicenseMaxActiveRequests"
                        when Semaphore.FreeCount == 0 && MaxActiveRequestCount == 1:

                        acquiredPhaseCode = "itgentmm057";
                        acquiredTranslationKey = "fenladex_web_acquired_the_single_slot";
                        acquiredLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey);
                        break;

                    case "LicenseMaxActiveRequests"
                        when Semaphore.FreeCount == 0:

                        acquiredPhaseCode = "itgentmm058";
                        acquiredTranslationKey = "fenladex_web_acquired_the_last_slot_par1";
                        acquiredArg = MaxActiveRequestCount;
                        acquiredLine = StringifyFormat.FormatSafe(
                            await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey),
                            acquiredArg);
                        break;

                    case "LicenseMaxActiveRequests":

                        acquiredPhaseCode = "itgentmm059";
                        acquiredTranslationKey = "fenladex_web_acquired_a_slot_from_par1";
                        acquiredArg = MaxActiveRequestCount;
                        acquiredLine = StringifyFormat.FormatSafe(
                            await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey),
                            acquiredArg);
                        break;

                    case "InstanceMaxActiveRequests"
                        when Semaphore.FreeCount == 0 && MaxActiveRequestCount == 1:

                        acquiredPhaseCode = "itgentmm060";
                        acquiredTranslationKey = "fenladex_web_acquired_the_single_slot_instance";
                        acquiredLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey);
                        break;

                    case "InstanceMaxActiveRequests"
                        when Semaphore.FreeCount == 0:

                        acquiredPhaseCode = "itgentmm061";
                        acquiredTranslationKey = "fenladex_web_acquired_the_last_slot_instance_par1";
                        acquiredArg = MaxActiveRequestCount;
                        acquiredLine = StringifyFormat.FormatSafe(
                            await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey),
                            acquiredArg);
                        break;

                    case "InstanceMaxActiveRequests":

                        acquiredPhaseCode = "itgentmm062";
                        acquiredTranslationKey = "fenladex_web_acquired_a_slot_from_instance_par1";
                        acquiredArg = MaxActiveRequestCount;
                        acquiredLine = StringifyFormat.FormatSafe(
                            await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey),
                            acquiredArg);
                        break;

                    // Unlike the other cases this block has no braces, but each break still leaves
                    // the switch after its branch; e.g. a throttle with 4 slots and 2 free after
                    // acquiring reaches itgentmm065.
                    default:
                        if (Semaphore.FreeCount == 0 && MaxActiveRequestCount == 1)
                        {
                            acquiredPhaseCode = "itgentmm063";
                            acquiredTranslationKey = "fenladex_web_acquired_the_single_slot_on_throttle_par1";
                            acquiredArg = RequestThrottleConfiguration.Name;
                            acquiredLine = StringifyFormat.FormatSafe(
                                await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey),
                                acquiredArg);
                            break;
                        }

                        if (Semaphore.FreeCount == 0)
                        {
                            acquiredPhaseCode = "itgentmm064";
                            acquiredTranslationKey = "fenladex_web_acquired_the_last_free_slot_on_throttle_par1";
                            acquiredArg = RequestThrottleConfiguration.Name;
                            acquiredLine = StringifyFormat.FormatSafe(
                                await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey),
                                acquiredArg);
                            break;
                        }

                        acquiredPhaseCode = "itgentmm065";
                        acquiredTranslationKey = "fenladex_web_acquired_a_slot_on_throttle_par1";
                        acquiredArg = RequestThrottleConfiguration.Name;
                        acquiredLine = StringifyFormat.FormatSafe(
                            await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, acquiredTranslationKey),
                            acquiredArg);

                        break;
                }

                // Logs the acquired line under phase itgentmm028 for every branch, while
                // monitoring receives the branch's own phase code.
                DraritixTrace.WriteLine(owner, executionOptions,
                    acquiredLine,
                    "itgentmm028", LoggingLevel.Info,
                    text3: CapGroup,
                    value2: Semaphore.FreeCount,
                    value3: RequestThrottleConfiguration.Name,
                    short0: MaxActiveRequestCount,
                    short1: ActiveRequests.Count,
                    timestamp1: CreatedUtc,
                    value4: Semaphore.ActiveAverage,
                    value5: Semaphore.CurrentWaitingCount,
                    value6: Semaphore.WaitAverageDurationMs);

                // Only one optional argument exists for the acquired messages, so the remaining
                // argument positions are passed as null.
                monitoring?.AddMonitoredRequestPhase(owner, executionOptions,
                    acquiredPhaseCode, httpContext, "Throttle", acquiredLine,
                    acquiredTranslationKey, acquiredArg, null, null,
                    null, null, null, null, null, null, null,
                    acquiredArg);

                //
                // The work gets the time-out minus the time already spent waiting for a slot.
                //
                TimeSpan remainingWait = TimeSpan.FromSeconds(semaphoreTimoutSec) - semaphoreWaitInvocationDelta;

                // Clamped because the wait may outlast the time-out by part of the last one-second
                // attempt; e.g. a 5-second time-out with a 5.3-second wait gives -0.3 s, which
                // becomes zero.
                if (remainingWait < TimeSpan.Zero)
                {
                    remainingWait = TimeSpan.Zero;
                }

                // The original token is kept so it can be put back on the context in the finally
                // block.
                CancellationToken requestAborted = httpContext.RequestAborted;
                // Linked to the original token, so the deadline token is cancelled either when the
                // client aborts or when the remaining time runs out.
                CancellationTokenSource deadlineCts =
                    CancellationTokenSource.CreateLinkedTokenSource(requestAborted);
                // With a zero remaining time the deadline token is cancelled at once, so the work
                // starts already past its deadline.
                deadlineCts.CancelAfter(remainingWait);

                // Swapping the context's RequestAborted lets the work, which reads it from the
                // same HttpContext, stop at the deadline without any change to its own code.
                httpContext.RequestAborted = deadlineCts.Token;

                // Set when the deadline wins, so the finally block leaves disposing the deadline
                // source to the continuation that observes the abandoned task.
                bool operationAbandoned = false;

                try
                {
                    // Invoking the factory here means a synchronous throw from it is also caught
                    // by the outer catch and the slot is still released.
                    Task innerTask = innerTaskFunc();
                    // The delay races the work; whichever finishes first decides the outcome, and
                    // the work is not stopped when the delay wins, only cancelled through its
                    // deadline token.
                    Task completedTask = await Task.WhenAny(innerTask, Task.Delay(remainingWait));

                    // Reference comparison identifies the winner, because WhenAny returns the
                    // completed task itself.
                    if (!ReferenceEquals(completedTask, innerTask))
                    {
                        // From here on the work may still be running while its slot is released
                        // below, so the count of slots in use can briefly understate the real
                        // load.
                        operationAbandoned = true;

                        //
                        // The abandoned task is no longer awaited; observe its late outcome
                        // and dispose the deadline source once it has ended.
                        //
                        innerTask.ContinueWith(abandonedTask =>
                        {
                            // The finally makes sure the deadline source is disposed whatever the
                            // late outcome turns out to be.
                            try
                            {
                                // Reading abandonedTask.Exception for the trace also marks the
                                // exception as observed, so the late failure is logged at Warning
                                // instead of going unnoticed.
                                if (abandonedTask.IsFaulted)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Operation abandoned after exceeding its throttle deadline eventually failed: {abandonedTask.Exception}",
                                        "itgentmm078", LoggingLevel.Warning,
                                        text3: requestUrl);

                                    return;
                                }

                                DraritixTrace.WriteLine(owner, executionOptions,
                                    "Operation abandoned after exceeding its throttle deadline eventually "
                                    + (abandonedTask.IsCanceled ? "was canceled" : "completed") + ".",
                                    "itgentmm077", LoggingLevel.Warning,
                                    text3: requestUrl);
                            }
                            finally
                            {
                                // Disposed only here on this path, after the work has ended,
                                // because the work may still be using the deadline token until
                                // then.
                                deadlineCts.Dispose();
                            }
                        }, TaskScheduler.Default);

                        // The message is formatted with the throttle name, cap group and time-out
                        // in seconds, followed below by a separate translated hint.
                        string abandonedMessage = StringifyFormat.FormatSafe(
                            await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_tmm076_msg_par3"),
                            RequestThrottleConfiguration.Name, CapGroup, semaphoreTimoutSec);

                        string abandonedHint = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, "fenladex_web_tmm076_hint");

                        // Raised as code itgentmm076 with the request URL; it is caught by the
                        // outer catch, so the slot is released before it reaches the caller.
                        DraritixSqlException abandonedException = new(owner, executionOptions,
                            "itgentmm076",
                            abandonedMessage,
                            abandonedHint,
                            parameter1: requestUrl);

                        abandonedException.Data.AddOrKeepUntyped(owner, executionOptions,
                            "draritix-throttle-name", RequestThrottleConfiguration.Name);
                        abandonedException.Data.AddOrKeepUntyped(owner, executionOptions,
                            "draritix-throttle-cap-group", CapGroup);
                        abandonedException.Data.AddOrKeepUntyped(owner, executionOptions,
                            "draritix-throttle-timeout-sec", semaphoreTimoutSec);
                        abandonedException.Data.AddOrKeepUntyped(owner, executionOptions,
                            "draritix-throttle-request-url", requestUrl);
                        abandonedException.Data.AddOrKeepUntyped(owner, executionOptions,
                            "draritix-throttle-start-acquire", semaphoreWaitStartUtc.ToString("yyyyMMddHHmmssfff"));

                        // Throws to the outer catch below, which stores it as lastException so the
                        // slot is released before it is rethrown.
                        throw abandonedException;
                    }

                    // Awaited only when the work finished first; any exception from it propagates
                    // to the outer catch.
                    await innerTask;
                }
                finally
                {
                    // Restored on every path so code running after the throttle sees the client's
                    // own abort token again, not the deadline token.
                    httpContext.RequestAborted = requestAborted;

                    // When the work finished before the deadline nothing else uses the deadline
                    // source, so it is disposed right away.
                    if (!operationAbandoned)
                    {
                        deadlineCts.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches every exception, cancellations included, so the removal and release
                // below run before the failure is rethrown.
                lastException = ex;
            }

            // Captured before removal so the end time on the record does not include the release
            // and its messages.
            DateTime endTaskUtc = DateTime.UtcNow;

            // The record is removed before the slot is released, so once the free count is back at
            // the maximum this request no longer counts against IsIdle.
            bool activeRequestRemoved = ActiveRequests.TryRemove(traceIdentifier, out ThrottleActiveRequest? removedActiveRequest);

            // Runs on every path that acquired a slot: success, failure of the work, deadline
            // overrun and failures in the status messages.
            Semaphore.Release(owner, executionOptions, "itgentmm049");

            // The release is only reported when this call removed a record; a missing entry, for
            // example one removed by another request with the same trace identifier, skips the
            // report but not the release.
            if (activeRequestRemoved && removedActiveRequest != null)
            {
                // Stamps the end time on the removed record, which no longer appears in
                // ActiveRequests.
                removedActiveRequest.EndTaskUtc = endTaskUtc;

                string releasedPhaseCode;
                string releasedTranslationKey;
                object? releasedArg = null;

                string releasedLine;
                // FreeCount is read after Release, so a zero here reflects the count after this
                // slot was handed back, i.e. another waiter had already taken it.
                switch (RequestThrottleConfiguration.Name)
                {
                    case "IdenticalRequests" when MaxActiveRequestCount == 1:

                        releasedPhaseCode = "itgentmm024";
                        releasedTranslationKey = "fenladex_web_released_the_single_slot";
                        releasedLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey);
                        break;

                    case "IdenticalRequests":

                        releasedPhaseCode = "itgentmm066";
                        releasedTranslationKey = "fenladex_web_made_a_slot_available";
                        releasedLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey);
                        break;

                    // With a maximum of 1, a zero free count after the release means the single
                    // slot went straight to a waiting request.
                    case "LicenseMaxActiveRequests" when Semaphore.FreeCount == 0 && MaxActiveRequestCount == 1:

                        releasedPhaseCode = "itgentmm067";
                        releasedTranslationKey = "fenladex_web_released_the_single_slot_available_on";
                        releasedLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey);
                        break;

                    case "LicenseMaxActiveRequests" when Semaphore.FreeCount == 0:

                        releasedPhaseCode = "itgentmm068";
                        releasedTranslationKey = "fenladex_web_released_a_subscription_slot_another_request";
                        releasedLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey);
                        break;

                    case "LicenseMaxActiveRequests":

                        releasedPhaseCode = "itgentmm069";
                        releasedTranslationKey = "fenladex_web_released_a_subscription_slot";
                        releasedLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey);
                        break;

                    case "InstanceMaxActiveRequests" when Semaphore.FreeCount == 0 && MaxActiveRequestCount == 1:

                        releasedPhaseCode = "itgentmm070";
                        releasedTranslationKey = "fenladex_web_released_the_single_slot_available_on_instance";
                        releasedLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey);
                        break;

                    case "InstanceMaxActiveRequests" when Semaphore.FreeCount == 0:

                        releasedPhaseCode = "itgentmm071";
                        releasedTranslationKey = "fenladex_web_released_instance_slot_another_request";
                        releasedLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey);
                        break;

                    case "InstanceMaxActiveRequests":

                        releasedPhaseCode = "itgentmm072";
                        releasedTranslationKey = "fenladex_web_released_instance_slot";
                        releasedLine = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey);
                        break;

                    default:
                        // Same order as the acquired messages: single slot first, then no free
                        // slot, then the general case, each naming the throttle.
                        if (Semaphore.FreeCount == 0 && MaxActiveRequestCount == 1)
                        {
                            releasedPhaseCode = "itgentmm073";
                            releasedTranslationKey = "fenladex_web_released_the_single_slot_on_throttle_par1";
                            releasedArg = RequestThrottleConfiguration.Name;
                            releasedLine = StringifyFormat.FormatSafe(
                                await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey),
                                releasedArg);
                            break;
                        }

                        if (Semaphore.FreeCount == 0)
                        {
                            releasedPhaseCode = "itgentmm074";
                            releasedTranslationKey = "fenladex_web_made_a_slot_available_on_throttle_par1";
                            releasedArg = RequestThrottleConfiguration.Name;
                            releasedLine = StringifyFormat.FormatSafe(
                                await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey),
                                releasedArg);
                            break;
                        }

                        releasedPhaseCode = "itgentmm075";
                        releasedTranslationKey = "fenladex_web_released_a_slot_on_throttle_par1";
                        releasedArg = RequestThrottleConfiguration.Name;
                        releasedLine = StringifyFormat.FormatSafe(
                            await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, releasedTranslationKey),
                            releasedArg);
                        break;
                }

                // Logs the release under phase itgentmm029 with the statistics as they are after
                // the release.
                DraritixTrace.WriteLine(owner, executionOptions,
                    releasedLine,
                    "itgentmm029", LoggingLevel.Info,
                    text3: CapGroup,
                    value2: Semaphore.FreeCount,
                    value3: RequestThrottleConfiguration.Name,
                    short0: MaxActiveRequestCount,
                    short1: ActiveRequests.Count,
                    timestamp1: CreatedUtc,
                    value4: Semaphore.ActiveAverage,
                    value5: Semaphore.CurrentWaitingCount,
                    value6: Semaphore.WaitAverageDurationMs);

                // Monitoring receives the branch's own phase code, with the throttle name as the
                // only argument for the default branches.
                monitoring?.AddMonitoredRequestPhase(owner, executionOptions,
                    releasedPhaseCode, httpContext, "Throttle", releasedLine,
                    releasedTranslationKey, releasedArg, null, null,
                    null, null, null, null, null, null, null,
                    releasedArg);
            }

            // Reached with a non-null value only if the work or the status messages failed; a
            // successful run simply returns here.
            if (lastException != null)
            {
                // ExceptionDispatchInfo rethrows the stored exception with its original stack
                // trace, which a plain throw of the variable would replace.
                ExceptionDispatchInfo.Capture(lastException).Throw();
            }
        }

        /// <summary>
        /// Picks which field of the monitored request receives the wait time, based on the throttle
        /// name; the milliseconds are truncated to a long, so 1999.9 becomes 1999.
        /// </summary>
        private Action<MonitoredRequest, double>? GetThrottleWaitAction(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (RequestThrottleConfiguration.Name == "IdenticalRequests")
            {
                return (v, w) => v.ThrottleIdenticalRequestsWaitMs = (long)w;
            }

            if (RequestThrottleConfiguration.Name == "ThrottlingBasedOnLicense")
            {
                return (v, w) => v.ThrottleLicenseWaitMs = (long)w;
            }

            if (RequestThrottleConfiguration.Name == "InstanceMaxActiveRequests")
            {
                return (v, w) => v.ThrottleActiveRequestsWaitMs = (long)w;
            }

            // Any other name gets no wait field, which turns off every wait-time update in Wait.
            return null;
        }
    }
}
