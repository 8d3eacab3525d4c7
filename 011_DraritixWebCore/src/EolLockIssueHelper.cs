/*
 * Finds locks whose Context starts with a fixed prefix and that are still held after the request
 * that last acquired them has ended or dropped out of local monitoring, and publishes counts plus
 * sample details. GetProblematicLocksCountCached serves a shared cached result until its expiry
 * passes, then lets one caller at a time rebuild it through GetProblematicLocksCountUncached. That
 * method builds its data through GetPossibleProblematicLocks, which matches the lock registries
 * against a snapshot of monitored requests. Static fields carry the cache, its expiry, duration
 * statistics and last-seen samples across runs. ReleaseLocks stands apart: after a delay it
 * releases prefixed semaphores still held on behalf of one request.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.CentralizedMonitoring;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Web.Core;

/// <summary>
/// Holds all state in static fields, so every caller in the process shares one cache, one refresh
/// gate and one set of statistics.
/// </summary>
public static class EolLockIssueHelper
{
    /// <summary>
    /// Starts as an empty instance rather than null because its CalculationNumber is read for
    /// tracing before the first refresh. After each refresh it is replaced as a whole, and callers
    /// all receive that same object.
    /// </summary>
    private static EolProblematicLocks ActualProblematicLocks = new EolProblematicLocks();

    /// <summary>
    /// Guards only the lazy creation of the refresh semaphore below.
    /// </summary>
    private static readonly object AccessProblematicLockCountSyncObject = new object();

    /// <summary>
    /// Created on first use with an initial and maximum count of 1, so at most one refresh of the
    /// counts can run at a time.
    /// </summary>
    private static SemaphoreSlimInstrumented ProblematicLocksSemaphore;

    /// <summary>
    /// Double-checked creation: the outer null test skips the monitor on the common path, and the
    /// inner test stops two threads that both saw null from each creating a semaphore. The owner
    /// and options of whichever caller gets there first are the ones bound into the semaphore.
    /// </summary>
    public static SemaphoreSlimInstrumented GetProblematicLocksSemaphore(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (ProblematicLocksSemaphore == null)
        {
            lock (AccessProblematicLockCountSyncObject)
            {
                if (ProblematicLocksSemaphore == null)
                {
                    ProblematicLocksSemaphore = new SemaphoreSlimInstrumented(owner, executionOptions, null, "Static", 1, 1, "ProblematicLocks.Cache.", "itgeneli001");
                }
            }
        }

        return ProblematicLocksSemaphore;
    }

    /// <summary>
    /// Null means no calculation has finished yet, so the first call always refreshes.
    /// </summary>
    private static DateTime? ProblematicLocksValidUntil = null;

    /// <summary>
    /// Refreshes when the expiry is unset or already past, otherwise returns the stored result
    /// unchanged. The expiry counts from the moment this call began, before any wait. Example: with
    /// an interval of 30 and a 5 second wait on the semaphore, the new result is treated as fresh
    /// for only about 25 seconds after it is stored.
    /// </summary>
    public static async Task<EolProblematicLocks> GetProblematicLocksCountCached(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, int problematicLockCalculationIntervalSec, int? startForcedReleaseAfterSec)
    {
        DateTime currentUtc = DateTime.UtcNow;

        // The explicit null test is needed because a lifted comparison of null with a DateTime
        // yields false, so without it an unset expiry would read as still valid.
        if (ProblematicLocksValidUntil == null || ProblematicLocksValidUntil < currentUtc)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Needs refresh problematic lock counts: expiry {ProblematicLocksValidUntil} versus now {currentUtc}.", "itgeneli002", LoggingLevel.Debug, null, null, null, null, null, null, null, null, null, null, ActualProblematicLocks.CalculationNumber);

            SemaphoreSlimInstrumented problematicLocksSemaphore = EolLockIssueHelper.GetProblematicLocksSemaphore(owner, executionOptions);

            // The wait sits outside the try, so a cancelled or failed wait never reaches the
            // Release in finally. That matters because releasing a slot that was never taken would
            // unbalance the semaphore.
            await problematicLocksSemaphore.WaitAsync(owner, executionOptions, executionOptions.CancellationToken, "itgeneli003");

            try
            {
                // Checked again after the wait, because a caller that held the semaphore before
                // this one may already have stored a fresh result.
                if (ProblematicLocksValidUntil == null || ProblematicLocksValidUntil < currentUtc)
                {
                    DateTime calculationStartUtc = DateTime.UtcNow;

                    // Errors inside the uncached body's try come back as a result with a different
                    // message code and null counts. That error result is cached for the full
                    // interval like any other.
                    ActualProblematicLocks = await GetProblematicLocksCountUncached(owner, executionOptions, httpContext, startForcedReleaseAfterSec);

                    // Set only after the new result is assigned, so a caller that sees a future
                    // expiry on the fast path also sees the result belonging to it.
                    ProblematicLocksValidUntil = currentUtc.AddSeconds(problematicLockCalculationIntervalSec);

                    DateTime calculationFinishUtc = DateTime.UtcNow;

                    // The first value covers the calculation alone. The second runs from entry and
                    // so also includes the semaphore wait.
                    int lockAcquiredMs = (int)(calculationFinishUtc - calculationStartUtc).TotalMilliseconds;
                    int calculationMs = (int)(calculationFinishUtc - currentUtc).TotalMilliseconds;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Problematic lock counts were refreshed in {lockAcquiredMs:N0} ms ({calculationMs:N0} ms including acquire lock).", "itgeneli035", LoggingLevel.Debug, null, null, lockAcquiredMs, null, null, null, null, null, null, null, ActualProblematicLocks.CalculationNumber);
                }
                else
                {
                    // Here the elapsed time is essentially the semaphore wait, since no
                    // calculation ran.
                    int lockAcquiredMs = (int)(DateTime.UtcNow - currentUtc).TotalMilliseconds;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Problematic lock counts were calculated by another thread. Lock took {lockAcquiredMs} ms.", "itgeneli034", LoggingLevel.Debug, null, null, lockAcquiredMs, null, null, null, null, null, null, null, ActualProblematicLocks.CalculationNumber);
                }
            }
            finally
            {
                // Runs on success and on exceptions from the calculation, so later callers are
                // never left blocked.
                problematicLocksSemaphore.Release(owner, executionOptions, "itgeneli004");
            }
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"No need to refresh problematic lock counts: expires at {ProblematicLocksValidUntil}.", "itgeneli033", LoggingLevel.Debug, null, null, null, null, null, null, null, null, null, null, ActualProblematicLocks.CalculationNumber);
        }

        // Both the refresh path and the fast path return the shared static instance.
        return ActualProblematicLocks;
    }

    /// <summary>
    /// Incremented with Interlocked so each uncached run gets a distinct number, even if runs were
    /// to overlap.
    /// </summary>
    private static long ProblematicLocksCalculationNumber = 0;

    /// <summary>
    /// Sum of all run durations, updated under the lock below and copied into every result.
    /// </summary>
    private static double TotalProblematicLocksCalculationDurationMilliseconds = 0;

    private static readonly object ProblematicLocksCalculationSyncObject = new object();

    /// <summary>
    /// This field, together with the two following fields, records the longest run so far, when it
    /// started and which request ran it.
    /// </summary>
    private static double MaxProblematicLocksCalculationDurationMilliseconds = 0;

    private static DateTime? MaxPostProblematicLocksCalculationUtc = null;

    private static string MaxPostProblematicLocksCalculationRequestId = null;

    /// <summary>
    /// These last-seen fields outlive a single run. A result computed when no lock is flagged still
    /// reports the most recent earlier sample.
    /// </summary>
    private static DateTime? LastPossibleProblematicLockOccurrenceUtc = null;

    private static DateTime? LastAlreadyProblematicLockOccurrenceUtc = null;

    private static string LastPossibleProblematicLockRequestId = null;

    private static string LastPossibleProblematicLockUserId = null;

    private static string LastPossibleProblematicLockReasonCode = null;

    private static string LastAlreadyProblematicLockRequestId = null;

    private static string LastAlreadyProblematicLockUserId = null;

    private static string LastAlreadyProblematicLockReasonCode = null;

    /// <summary>
    /// Builds a fresh result: it pulls flagged locks, counts them overall and by distinct request,
    /// and picks a sample for each of two severities. It also updates the last-seen statics and
    /// adds duration statistics. It does not touch the cache fields; the cached getter owns those.
    /// </summary>
    private static async Task<EolProblematicLocks> GetProblematicLocksCountUncached(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, int? startForcedReleaseAfterSec)
    {
        // Captured locally so the result carries this run's own number.
        long calculationNumber = Interlocked.Increment(ref ProblematicLocksCalculationNumber);
        
        CancellationToken cancellationToken = executionOptions.CancellationToken;

        DraritixTrace.WriteLine(owner, executionOptions, "Refresh problematic lock counts.", "itgeneli005", LoggingLevel.Debug, null, null, null, null, null, null, null, null, null, null, ProblematicLocksCalculationNumber); 

        EolProblematicLocks result = new EolProblematicLocks();

        // One timestamp serves three purposes: the result's calculation time, the last-seen
        // occurrence time, and the start of the duration measurement.
        DateTime utcNow = DateTime.UtcNow;

        result.CalculatedUtc = utcNow;
        result.CalculationNumber = calculationNumber;

        try
        {
            (ISemaphoreInstrumented semaphore, string reasonCode)[] possibleProblematicLocks;
            ((ISemaphoreInstrumented semaphore, string reasonCode)[] possibleProblematicLocks, long allLocksCnt, Dictionary<string, MonitoredRequest> requests, long requestsCnt) countPossibleProblematicLocks = await GetPossibleProblematicLocks(owner, executionOptions, httpContext, cancellationToken, startForcedReleaseAfterSec, ProblematicLocksCalculationNumber);

            long allLocksCnt = countPossibleProblematicLocks.allLocksCnt;

            var requests = countPossibleProblematicLocks.requests;

            possibleProblematicLocks = countPossibleProblematicLocks.possibleProblematicLocks;

            long requestsCnt = countPossibleProblematicLocks.requestsCnt;

            result.AllLocksCnt = allLocksCnt;
            result.RequestsCnt = requestsCnt;
            // Counts flagged locks, then distinct acquiring requests. Example: three flagged
            // locks, two held by request A and one by B, give 3 and 2.
            result.PossibleProblematicLockCnt = possibleProblematicLocks.Count();
            result.PossibleProblematicLockRequestCnt = possibleProblematicLocks.DistinctBy(x => x.semaphore.RequestId).Count();

            // A flagged lock counts as already causing trouble when something is waiting on it.
            // Continuing the example, if one of A's locks has waiters both counts here are 1.
            result.AlreadyCausingProblemProblematicLockCnt = possibleProblematicLocks.Count(x => x.semaphore.CurrentWaitingCount != 0);
            result.AlreadyCausingProblematicLockRequestCnt = possibleProblematicLocks.Where(x => x.semaphore.CurrentWaitingCount != 0).DistinctBy(x => x.semaphore.RequestId).Count();

            DraritixTrace.WriteLine(owner, executionOptions, $"There are {allLocksCnt:N0} locks in total and {requestsCnt:N0} requests. There are {result.AlreadyCausingProblemProblematicLockCnt:N0} that should have been released and are causing problems. And {result.PossibleProblematicLockCnt:N0} should have been released but are not yet causing issues.", "itgeneli006", LoggingLevel.Debug, null, null, null, null, null, null, null, null, null, null, ProblematicLocksCalculationNumber);

            // Success code. The catch replaces it, so callers can tell a failed calculation from a
            // clean zero.
            result.MessageCode = "itgeneli014";

            if (result.PossibleProblematicLockCnt != 0)
            {
                // The sample is simply the first flagged lock, in the order the semaphore list and
                // the reader-writer list were concatenated.
                var possibleProblematicLock = possibleProblematicLocks.FirstOrDefault();

                var possibleProblematicLockObject = possibleProblematicLock.semaphore;
                var possibleProblematicLockReason = possibleProblematicLock.reasonCode;

                if (possibleProblematicLockObject != null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Sample possible problematic lock: {possibleProblematicLockObject.GetLabel(owner, executionOptions)}", "itgeneli029", LoggingLevel.Warning, null, null, null, null, null, null, null, null, null, null, ProblematicLocksCalculationNumber);

                    // Recent actions are joined with commas to help trace how the lock came to be
                    // held.
                    string actions = StringifyFormat.JoinNull(", ", possibleProblematicLockObject.GetLastActions(owner, executionOptions).Select(d => d.ToString()));

                    DraritixTrace.WriteLine(owner, executionOptions, $"Sample possible problematic lock actions: {actions}", "itgeneli030", LoggingLevel.Warning, null, null, null, null, null, null, null, null, null, null, ProblematicLocksCalculationNumber);
                }

                // Copies the sample into the result and stamps the static last-seen fields, so
                // later runs with nothing flagged still report it.
                if (possibleProblematicLockObject != null)
                {
                    result.SamplePossibleProblematicLockRequestId = possibleProblematicLockObject.RequestId;
                    result.SamplePossibleProblematicLockUserId = possibleProblematicLockObject.PoolIdentityId;
                    result.SamplePossibleProblematicLockContext = possibleProblematicLockObject.Context;
                    result.SamplePossibleProblematicLockPartitionCode = possibleProblematicLockObject.PartitionCode;
                    result.SamplePossibleProblematicLockUid = possibleProblematicLockObject.Uid;

                    LastPossibleProblematicLockOccurrenceUtc = utcNow;
                    LastPossibleProblematicLockRequestId = possibleProblematicLockObject.RequestId;
                    LastPossibleProblematicLockUserId = possibleProblematicLockObject.PoolIdentityId;
                    LastPossibleProblematicLockReasonCode = possibleProblematicLockReason;

                    result.SamplePossibleProblematicLockReasonCode = possibleProblematicLockReason;
                }

                // Start and end times come from the request snapshot. When the acquiring request
                // is absent from that snapshot, the lookup fails and both times keep their
                // defaults.
                if (!string.IsNullOrEmpty(result.SamplePossibleProblematicLockRequestId))
                {
                    if (requests.TryGetValue(result.SamplePossibleProblematicLockRequestId, out MonitoredRequest requestStart))
                    {
                        result.SamplePossibleProblematicLockStartUtc = requestStart.StartUtc;
                        result.SamplePossibleProblematicLockEndUtc = requestStart.EndUtc;
                    }
                }
                else
                {
                    // Clears the times when the sample carries no request ID.
                    result.SamplePossibleProblematicLockStartUtc = null;
                    result.SamplePossibleProblematicLockEndUtc = null;
                }
            }
            else
            {
                // Nothing is flagged, so the current-sample fields are cleared. The last-seen
                // fields further down are still filled from the statics.
                result.SamplePossibleProblematicLockRequestId = null;
                result.SamplePossibleProblematicLockUserId = null;
                result.SamplePossibleProblematicLockContext = null;
                result.SamplePossibleProblematicLockPartitionCode = null;
                result.SamplePossibleProblematicLockUid = null;
                result.SamplePossibleProblematicLockStartUtc = null;
                result.SamplePossibleProblematicLockEndUtc = null;
            }

            // Copied unconditionally, so a result always reports the latest earlier sample, if
            // any.
            result.LastPossibleProblematicLockOccurrenceUtc = LastPossibleProblematicLockOccurrenceUtc;

            result.LastPossibleProblematicLockRequestId    = LastPossibleProblematicLockRequestId;
            result.LastPossibleProblematicLockUserId       = LastPossibleProblematicLockUserId;
            result.LastPossibleProblematicLockReasonCode   = LastPossibleProblematicLockReasonCode;

            if (result.AlreadyCausingProblemProblematicLockCnt != 0)
            {
                // The first flagged lock with waiters. It may differ from the possible-lock sample
                // picked above.
                var alreadyProblematicLock = possibleProblematicLocks.FirstOrDefault(x => x.semaphore.CurrentWaitingCount != 0);

                var alreadyProblematicLockObject = alreadyProblematicLock.semaphore;
                var alreadyProblematicLockReason = alreadyProblematicLock.reasonCode;

                if (alreadyProblematicLockObject != null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Sample already problematic lock: {alreadyProblematicLockObject.GetLabel(owner, executionOptions)}", "itgeneli031", LoggingLevel.Warning, null, null, null, null, null, null, null, null, null, null, ProblematicLocksCalculationNumber);

                    string actions = StringifyFormat.JoinNull(", ", alreadyProblematicLockObject.GetLastActions(owner, executionOptions).Select(d => d.ToString()));

                    DraritixTrace.WriteLine(owner, executionOptions, $"Sample already problematic lock actions: {actions}", "itgeneli032", LoggingLevel.Warning, null, null, null, null, null, null, null, null, null, null, ProblematicLocksCalculationNumber);
                }

                // Mirrors the possible-lock branch, writing the separate already-problematic
                // fields and statics.
                if (alreadyProblematicLockObject != null)
                {
                    result.SampleAlreadyProblematicLockRequestId = alreadyProblematicLockObject.RequestId;
                    result.SampleAlreadyProblematicLockUserId = alreadyProblematicLockObject.PoolIdentityId;
                    result.SampleAlreadyProblematicLockContext = alreadyProblematicLockObject.Context;
                    result.SampleAlreadyProblematicLockPartitionCode = alreadyProblematicLockObject.PartitionCode;
                    result.SampleAlreadyProblematicLockUid = alreadyProblematicLockObject.Uid;

                    LastAlreadyProblematicLockOccurrenceUtc = utcNow;
                    LastAlreadyProblematicLockRequestId     = alreadyProblematicLockObject.RequestId;
                    LastAlreadyProblematicLockUserId        = alreadyProblematicLockObject.PoolIdentityId;
                    LastAlreadyProblematicLockReasonCode    = alreadyProblematicLockReason;

                    result.SampleAlreadyProblematicLockReasonCode = alreadyProblematicLockReason;
                }

                // Same request lookup as above, for the already-problematic sample.
                if (!string.IsNullOrEmpty(result.SampleAlreadyProblematicLockRequestId))
                {
                    if (requests.TryGetValue(result.SampleAlreadyProblematicLockRequestId, out MonitoredRequest requestStart))
                    {
                        result.SampleAlreadyProblematicLockStartUtc = requestStart.StartUtc;
                        result.SampleAlreadyProblematicLockEndUtc = requestStart.EndUtc;
                    }
                }
                else
                {
                    result.SampleAlreadyProblematicLockStartUtc = null;
                    result.SampleAlreadyProblematicLockEndUtc = null;
                }
            }
            else
            {
                // Clears the already-problematic sample when no flagged lock has waiters.
                result.SampleAlreadyProblematicLockRequestId = null;
                result.SampleAlreadyProblematicLockUserId = null;
                result.SampleAlreadyProblematicLockContext = null;
                result.SampleAlreadyProblematicLockPartitionCode = null;
                result.SampleAlreadyProblematicLockUid = null;
                result.SampleAlreadyProblematicLockStartUtc = null;
                result.SampleAlreadyProblematicLockEndUtc = null;
            }

            // As with the possible-lock fields, this always copies the latest earlier
            // already-problematic sample.
            result.LastAlreadyProblematicLockOccurrenceUtc = LastAlreadyProblematicLockOccurrenceUtc;

            result.LastAlreadyProblematicLockRequestId  = LastAlreadyProblematicLockRequestId;
            result.LastAlreadyProblematicLockUserId     = LastAlreadyProblematicLockUserId;
            result.LastAlreadyProblematicLockReasonCode = LastAlreadyProblematicLockReasonCode;

            // Summary warning. A start or end time that could not be found prints as empty through
            // the null-conditional ToString.
            if (result.PossibleProblematicLockCnt > 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"A possible problematic lock '{result.SamplePossibleProblematicLockContext}' is request ID '{result.SamplePossibleProblematicLockRequestId}' of '{result.SamplePossibleProblematicLockUserId}', start {result.SamplePossibleProblematicLockStartUtc?.ToString("yyyyMMddHHmmss")}, end {result.SamplePossibleProblematicLockEndUtc?.ToString("yyyyMMddHHmmss")}.", "itgeneli026", LoggingLevel.Warning, null, result.SamplePossibleProblematicLockUid?.ToString(), null, null, null, null, null, result.SamplePossibleProblematicLockPartitionCode, null, null, ProblematicLocksCalculationNumber);
            }

            // Same summary for the lock that already has waiters.
            if (result.AlreadyCausingProblemProblematicLockCnt > 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"A lock '{result.SampleAlreadyProblematicLockContext}' causing problems already is request ID '{result.SampleAlreadyProblematicLockRequestId}' of '{result.SampleAlreadyProblematicLockUserId}', start {result.SampleAlreadyProblematicLockStartUtc?.ToString("yyyyMMddHHmmss")}, end {result.SampleAlreadyProblematicLockEndUtc?.ToString("yyyyMMddHHmmss")}.", "itgeneli027", LoggingLevel.Warning, null, result.SampleAlreadyProblematicLockUid?.ToString(), null, null, null, null, null, result.SampleAlreadyProblematicLockPartitionCode, null, null, ProblematicLocksCalculationNumber);
            }
        }
        catch (Exception ex)
        {
            // On failure both problem counts become null, meaning unknown rather than zero, and
            // both samples are cleared. AllLocksCnt, RequestsCnt and any last-seen values already
            // set before the exception stay as they were.
            DraritixTrace.WriteLine(owner, executionOptions, "Could not get the number of problematic locks. Exception: " + ex.ToStringWithData(owner, executionOptions), "itgentte008", LoggingLevel.Warning, null, null, null, null, null, null, null, null, null, null, ProblematicLocksCalculationNumber);

            result.PossibleProblematicLockCnt = null;
            result.AlreadyCausingProblemProblematicLockCnt = null;

            result.MessageCode = "itgeneli015";

            result.SampleAlreadyProblematicLockRequestId = null;
            result.SampleAlreadyProblematicLockUserId = null;
            result.SampleAlreadyProblematicLockContext = null;
            result.SampleAlreadyProblematicLockPartitionCode = null;
            result.SampleAlreadyProblematicLockUid = null;
            result.SampleAlreadyProblematicLockStartUtc = null;
            result.SampleAlreadyProblematicLockEndUtc = null;

            result.SamplePossibleProblematicLockRequestId = null;
            result.SamplePossibleProblematicLockUserId = null;
            result.SamplePossibleProblematicLockContext = null;
            result.SamplePossibleProblematicLockPartitionCode = null;
            result.SamplePossibleProblematicLockUid = null;
            result.SamplePossibleProblematicLockStartUtc = null;
            result.SamplePossibleProblematicLockEndUtc = null;
        }

        // Measured after the try and catch, so failed runs also feed the duration statistics.
        double runDurationMs = (DateTime.UtcNow - utcNow).TotalMilliseconds;

        result.CalculationDurationMs = runDurationMs;

        // The running total is updated under a lock so concurrent additions are not lost.
        lock (ProblematicLocksCalculationSyncObject)
        {
            TotalProblematicLocksCalculationDurationMilliseconds += runDurationMs;
        }

        result.TotalCalculationDurationMs = TotalProblematicLocksCalculationDurationMilliseconds;

        // Records a new maximum together with this run's start time and the request that triggered
        // it.
        if (runDurationMs > MaxProblematicLocksCalculationDurationMilliseconds)
        {
            MaxProblematicLocksCalculationDurationMilliseconds = runDurationMs;

            MaxPostProblematicLocksCalculationUtc = utcNow;
            MaxPostProblematicLocksCalculationRequestId = executionOptions.RequestId;
        }

        result.MaxCalculationDurationMs = MaxProblematicLocksCalculationDurationMilliseconds;
        result.MaxCalculationDurationOccurrenceUtc = MaxPostProblematicLocksCalculationUtc;
        result.MaxCalculationDurationRequestId = MaxPostProblematicLocksCalculationRequestId;

        return result;
    }

    /// <summary>
    /// Gathers prefixed locks from both lock registries and a snapshot of local monitored requests
    /// keyed by request ID. It returns the locks judged problematic with a reason code, plus both
    /// totals and the snapshot for later lookups.
    /// </summary>
    private static async Task<(
        (ISemaphoreInstrumented semaphore, string reasonCode)[] possibleProblematicLocks, long allLocksCnt,
        Dictionary<string, MonitoredRequest> requests, long requestsCnt)
        > GetPossibleProblematicLocks(
            GlobalState owner, 
            ExecutionOptions executionOptions, 
            HttpContext httpContext, 
            CancellationToken cancellationToken, 
            int? startForcedReleaseAfterSec, 
            long problematicLocksCalculationNumber)
    {
        // Resolved from the request's service provider. GetRequiredService throws if the
        // monitoring service is not registered.
        IDraritixCentralizedMonitoring monitoring = httpContext.RequestServices.GetRequiredService<IDraritixCentralizedMonitoring>();

        MonitoredRequest[] monitoredRequests = await monitoring.GetLocalMonitoredRequests(owner, executionOptions, httpContext, true, null, cancellationToken);

        // Clones every request concurrently through Task.WhenAll. Later checks work on these
        // copies rather than on the live requests.
        MonitoredRequest[] monitoredRequestsBound = await Task.WhenAll(monitoredRequests.Select(d => d.CloneWithoutPhases(owner, executionOptions)));

        // Requests without an ID are filtered out first, so the throwing key selector cannot fire
        // on this input.
        Dictionary<string, MonitoredRequest> requests = monitoredRequestsBound.Where(d => d.RequestId != null).ToDictionarySafe(
            owner, executionOptions,
            d => d.RequestId ?? throw new DraritixSystemException(owner, executionOptions, "itgeneli450", "Missing request ID of the monitored request."),
            d => d
        );

        // Combines instrumented semaphores and reader-writer locks, and keeps only those whose
        // Context starts with the fixed prefix. A null Context is dropped through the
        // null-coalescing to false.
        ISemaphoreInstrumented[] locks = SemaphoreSlimInstrumented.GetSystemLocks(owner, executionOptions).Cast<ISemaphoreInstrumented>().
            Concat(ReaderWriterLockSlimInstrumented.GetSystemLocks(owner, executionOptions)).
            Where(d => d.Context?.StartsWith("Named.ExactOnline.Incremental.") ?? false).ToArray();

        // Counts only the prefixed locks, not every lock in the system.
        long allLocksCnt = locks.Length;
        long requestsCnt = requests.Count;

        DateTime utcNow = DateTime.UtcNow;

        // Holds seconds: 15 when the setting is unset, with negative values clamped to 0. Sixty
        // seconds of extra grace are then added. Example: unset gives 15 + 60 = 75 seconds after a
        // request ends before its held lock is flagged.
        int forcedReleaseMs = Math.Max(startForcedReleaseAfterSec ?? 15, 0);

        int possiblyStillReleasingLocksSec = forcedReleaseMs + 60;

        (ISemaphoreInstrumented semaphore, string reasonCode)[] possibleProblematicLocks = locks.Select(d =>
        {
            // A lock never acquired under a request ID cannot be matched to a request, so it is
            // not flagged.
            if (string.IsNullOrEmpty(d.RequestIdLastAcquisition))
            {
                return (d, false, reasonCode: "itgeneli036");
            }

            // An acquiring request that is no longer in the local monitoring list is reported only
            // while the lock is still in use.
            if (!requests.TryGetValue(d.RequestIdLastAcquisition, out MonitoredRequest req) && d.UsedReadCount != 0)
            {
                return (d, true, reasonCode: "itgeneli037");
            }

            // A lock nobody holds is not a problem.
            if (d.UsedReadCount == 0)
            {
                return (d, false, reasonCode: "itgeneli044");
            }

            // Reached only when the request was found and the lock is held, so req is set here.
            if (req.IsCompleted)
            {
                // The lifted comparison is false when EndUtc is null, so a completed request
                // without an end time is not flagged. Example: end at 10:00:00 with 75 seconds of
                // grace flags the lock at 10:01:20 but not at 10:01:10.
                if (req.EndUtc?.AddSeconds(possiblyStillReleasingLocksSec) < utcNow)
                {
                    return (d, true, reasonCode: "itgeneli038");
                }
            }

            // Lock held by a request that is still running, or that ended within the grace period.
            return (d, false, reasonCode: "itgeneli043");
        }).Where(lg => lg.Item2).Select(lg => (lg.Item1, lg.Item3)).ToArray();

        // Also returns the request dictionary, so the caller can look up sample start and end
        // times without a second snapshot.
        return (possibleProblematicLocks, allLocksCnt, requests, requestsCnt);
    }

    /// <summary>
    /// Unlike GetPossibleProblematicLocks, this looks only at instrumented semaphores, not
    /// reader-writer locks. It returns those that are held, have a Context with the fixed prefix,
    /// and were last acquired by the given request. The Context null test comes before StartsWith
    /// so that call cannot see null.
    /// </summary>
    private static ISemaphoreInstrumented[] GetAllExactOnlineIncrementalLocksForRequest(GlobalState owner, ExecutionOptions executionOptions, string requestId, CancellationToken cancellationToken)
    {
        return SemaphoreSlimInstrumented.GetSystemLocks(owner, executionOptions).Cast<ISemaphoreInstrumented>().
            Where(d =>
            {
                if (d.UsedReadCount == 0)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(d.RequestIdLastAcquisition))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(d.Context))
                {
                    return false;
                }

                if (d.RequestIdLastAcquisition != requestId)
                {
                    return false;
                }

                if (!d.Context.StartsWith("Named.ExactOnline.Incremental."))
                {
                    return false;
                }

                return true;
            }).ToArray();
    }

    /// <summary>
    /// Waits startForcedReleaseAfterSec seconds, then releases locks still held for the request.
    /// Zero runs the check at once. A negative value, or one large enough to overflow the
    /// millisecond product, gives Task.Delay an out-of-range argument. Awaiting the continuation
    /// task means an exception rethrown inside it reaches the caller.
    /// </summary>
    public static async Task ReleaseLocks(GlobalState owner, ExecutionOptions executionOptions, string requestId, int startForcedReleaseAfterSec)
    {
        await Task.Delay(startForcedReleaseAfterSec * 1000).ContinueWith(_ =>
        {
            try
            {
                // The lookup happens only after the delay, so locks released normally in the
                // meantime are no longer found.
                ISemaphoreInstrumented[] allExactOnlineIncrementalLocksForRequest = GetAllExactOnlineIncrementalLocksForRequest(owner, executionOptions, requestId, CancellationToken.None);

                if (allExactOnlineIncrementalLocksForRequest.Length == 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"There are no locks to release for the request.", "itgeneli008", LoggingLevel.Debug);
                }
                else
                {
                    // Logs the single candidate by Uid and Context, or just the count when there
                    // are several.
                    if (allExactOnlineIncrementalLocksForRequest.Length == 1)
                    {
                        ISemaphoreInstrumented allExactOnlineIncrementalLocksForRequestFirst = allExactOnlineIncrementalLocksForRequest.FirstOrDefault();

                        DraritixTrace.WriteLine(owner, executionOptions, $"Study whether to release the lock '{allExactOnlineIncrementalLocksForRequestFirst?.Uid} - {allExactOnlineIncrementalLocksForRequestFirst?.Context}' for the request.", "itgeneli019", LoggingLevel.Warning);
                     }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Study whether to release {allExactOnlineIncrementalLocksForRequest.Length:N0} locks for the request.", "itgeneli009", LoggingLevel.Warning, null, null, null, allExactOnlineIncrementalLocksForRequest.Length);
                    }

                    // For each lock, counts this request's recent actions with code itgeneor805
                    // and subtracts those with code itgeneor804. Only a positive difference is
                    // kept. Example: 3 and 1 give 2, so up to two releases are attempted.
                    var notTriedButUntriedLocks = allExactOnlineIncrementalLocksForRequest.Select(d =>
                    {
                        var actionsTried = d.GetLastActions(owner, executionOptions).ToArray();
                        var actionsTriedWatching = actionsTried.Count(d => d.RequestId == requestId && d.MessageCode == "itgeneor804");
                        var actionsTriedReleasing = actionsTried.Count(d => d.RequestId == requestId && d.MessageCode == "itgeneor805");

                        return (untriedLockCnt: actionsTriedReleasing - actionsTriedWatching, lock1: d);
                    }).Where(d => d.untriedLockCnt > 0).ToArray();

                    // Candidates exist, but none has a positive difference, so nothing is
                    // released.
                    if (notTriedButUntriedLocks.Length == 0)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"There are no locks to release for the request.", "itgeneli028", LoggingLevel.Warning, null, null, null, notTriedButUntriedLocks.Length);
                    }
                    else
                    {
                        // Logs either the single lock to release or the number of locks.
                        if (notTriedButUntriedLocks.Length == 1)
                        {
                            ISemaphoreInstrumented lock1 = notTriedButUntriedLocks.FirstOrDefault().lock1;

                            DraritixTrace.WriteLine(owner, executionOptions, $"Release the lock '{lock1.Uid} - {lock1.Context}' for the request.", "itgeneli020", LoggingLevel.Warning, null, null, null, notTriedButUntriedLocks.Length);
                         }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Release {notTriedButUntriedLocks.Length:N0} locks for the request.", "itgeneli021", LoggingLevel.Warning, null, null, null, notTriedButUntriedLocks.Length);
                        }

                        foreach (var notTriedButUntriedLock in notTriedButUntriedLocks)
                        {
                            int lockCounter = notTriedButUntriedLock.untriedLockCnt;

                            ISemaphoreInstrumented ongoingLock = notTriedButUntriedLock.lock1;

                            // Repeats up to the computed difference. UsedReadCount is checked
                            // again on every pass, so once the lock is free the remaining passes
                            // only log and do not release.
                            while (lockCounter-- > 0)
                            {
                                if (ongoingLock.UsedReadCount > 0)
                                {
                                    // Only the semaphore type is released here. Any other lock
                                    // type is reported and left alone.
                                    if (ongoingLock is SemaphoreSlimInstrumented ongoingLockSemaphoreSlim)
                                    {
                                        int? currentUsedCountAfterRelease = null;

                                        try
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Releasing lock '{ongoingLock.Uid} - {ongoingLock.Context}'.", "itgeneli022", LoggingLevel.Debug);

                                            // Each release has its own try, so an error on one
                                            // lock is logged and the loop goes on to the next pass
                                            // and the next lock.
                                            currentUsedCountAfterRelease = ongoingLockSemaphoreSlim.Release(owner, executionOptions, "itgeneli007");

                                            DraritixTrace.WriteLine(owner, executionOptions, $"Released lock '{ongoingLock.Uid} - {ongoingLock.Context}'.", "itgeneli023", LoggingLevel.Debug);
                                        }
                                        catch (Exception ex)
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Lock '{ongoingLock.Uid} - {ongoingLock.Context}' release triggered error: {ex.ToStringWithData(owner, executionOptions)}", "itgeneli013", LoggingLevel.Warning);
                                        }
                                        finally
                                        {
                                            // Logs the count the release returned, covering both
                                            // the zero case and any other value.
                                            if (currentUsedCountAfterRelease == 0)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $"Lock '{ongoingLock.Uid} - {ongoingLock.Context}' was released; previous count 0 again.", "itgeneli012", LoggingLevel.Debug);
                                            }
                                            else
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $"Lock '{ongoingLock.Uid} - {ongoingLock.Context}' was released; previous count back to {currentUsedCountAfterRelease:N0}.", "itgeneli024", LoggingLevel.Debug, null, null, null, currentUsedCountAfterRelease);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Release not supported for a lock '{ongoingLock.Uid} - {ongoingLock.Context}' of type {ongoingLock.GetType().FullName} (with used read count of {ongoingLock.UsedReadCount:N0}).", "itgeneli010", LoggingLevel.Warning, null, null, null, ongoingLock.UsedReadCount);
                                    }
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Lock '{ongoingLock.Uid} - {ongoingLock.Context}' of type {ongoingLock.GetType().FullName} has no used read count; no need to release.", "itgeneli011", LoggingLevel.Debug);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows, which faults the continuation task and so the task returned
                // by ReleaseLocks.
                DraritixTrace.WriteLine(owner, executionOptions, $"Release locks failed with an error: {ex}", "itgeneli025", LoggingLevel.Error);

                throw;
            }
        });
    }
}
