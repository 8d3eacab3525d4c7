/*
 * Counts API requests and attempts, both total and failed, over a time window. Callers increment
 * the counters from any thread through the four Count methods, which use Interlocked operations.
 * Peek reads the counters without changing them. FetchAndReset returns the totals with the window
 * start, then zeroes the counters and opens a new window.
 */
using System;
using System.Threading;

namespace Draritix.Cloud.Shared.Api;

public sealed class CloudApiStatistics
{
    private long requestsDone = 0;
    private long requestAttempts = 0;
    private long requestsFailed = 0;
    private long requestAttemptsFailed = 0;

    /// <summary>
    /// Set at construction and renewed by FetchAndReset. Unlike the counters, it is read and
    /// written without Interlocked.
    /// </summary>
    private DateTime startOfStatistics = DateTime.UtcNow;

    public void CountRequest()
    {
        Interlocked.Increment(ref requestsDone);
    }

    public void CountAttempt()
    {
        Interlocked.Increment(ref requestAttempts);
    }

    public void CountFailedRequest()
    {
        Interlocked.Increment(ref requestsFailed);
    }

    public void CountFailedAttempt()
    {
        Interlocked.Increment(ref requestAttemptsFailed);
    }

    public (long requestsDone, long requestAttempts, long requestsFailed, long requestAttemptsFailed, DateTime startOfStatistics) Peek()
    {
        // Interlocked.Read gives whole 64-bit values even on 32-bit platforms. Each counter is
        // read on its own, so the tuple is not one joint snapshot.
        return (
            Interlocked.Read(ref requestsDone),
            Interlocked.Read(ref requestAttempts),
            Interlocked.Read(ref requestsFailed),
            Interlocked.Read(ref requestAttemptsFailed),
            startOfStatistics);
    }

    public (long requestsDone, long requestAttempts, long requestsFailed, long requestAttemptsFailed, DateTime startOfStatistics) FetchAndReset()
    {
        // Each counter is swapped to zero separately. An increment that lands between two swaps
        // shows up in one result for one counter and in the next result for another.
        var myRequestsDone   = Interlocked.Exchange(ref requestsDone, 0);
        var myRequestAttempts = Interlocked.Exchange(ref requestAttempts, 0);
        var myRequestsFailed = Interlocked.Exchange(ref requestsFailed, 0);
        var myAttemptsFailed = Interlocked.Exchange(ref requestAttemptsFailed, 0);

        var myStartOfStatistics = startOfStatistics;
        startOfStatistics = DateTime.UtcNow;

        return (myRequestsDone, myRequestAttempts, myRequestsFailed, myAttemptsFailed, myStartOfStatistics);
    }
}
