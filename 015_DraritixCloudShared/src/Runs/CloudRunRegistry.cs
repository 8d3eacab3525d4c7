using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Draritix.Basics;
using Draritix.Web.Core;



namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// All runs of one node: the background executions that outlive the HTTP request which started them and that a
/// client can therefore check on.
///
/// A run is only handed out to a request of the session and scope that started it: <see cref="Find"/> answers
/// nothing when the run does not exist, has expired or belongs to someone else (one answer, so as not to reveal
/// whether it exists).
///
/// Finished runs do not stay forever: a run that has ended leaves the registry after a keep period (by default
/// <see cref="DefaultKeepAfterEnd"/>), after which its complete result is no longer reachable. A result of a
/// statement that was already delivered to the client is released sooner (by default after
/// <see cref="DefaultKeepResultAfterDelivery"/>); the outcome of the statement itself stays until the run leaves.
///
/// A running run whose client has not asked about it within the abandon period of the run is cancelled, so a
/// client that disappears cannot leave a forgotten script running.
///
/// The number of runs per session and per node is bounded. When registering a new run exceeds a bound, the
/// oldest ended runs leave the registry first. Running runs never leave for the sake of a bound: when not enough
/// runs have ended, the new run is started nevertheless and a warning is traced.
///
/// A periodic sweep removes the runs that ended too long ago, cancels the abandoned runs and releases the
/// delivered results.
///
/// All time comes from a <see cref="System.TimeProvider"/> that is handed over at creation, that way the
/// expiration-behaviour of the registry is testable without sleep.
/// </summary>
public sealed class CloudRunRegistry : IDisposable
{
    /// <summary>
    /// How long a run that ended rests in the registry by default before she leaves it: from that instant her
    /// complete result is no longer reachable by her client.
    /// </summary>
    public static readonly TimeSpan DefaultKeepAfterEnd = TimeSpan.FromMinutes(10);

    /// <summary>
    /// How long the result of a statement that was already delivered to the client rests in the registry by
    /// default before the result is released.
    /// </summary>
    public static readonly TimeSpan DefaultKeepResultAfterDelivery = TimeSpan.FromMinutes(2);

    /// <summary>
    /// How long the client of a run may by default leave the time without asking about the run: after that the
    /// run is supposed to have been abandoned and it is cancelled.
    /// </summary>
    public static readonly TimeSpan DefaultAbandonAfter = TimeSpan.FromSeconds(300);

    /// <summary>
    /// The default interval between two sweeps over all runs.
    /// </summary>
    public static readonly TimeSpan DefaultSweepInterval = TimeSpan.FromSeconds(5);

    /// <summary>
    /// The default maximum number of runs that one session holds in the registry; beyond it the oldest ended
    /// runs of the session leave the registry.
    /// </summary>
    public const int MAX_RUNS_PER_SESSION = 10;

    /// <summary>
    /// The default maximum number of runs that the node holds in the registry; beyond it the oldest ended runs
    /// leave the registry.
    /// </summary>
    public const int MAX_RUNS_PER_NODE = 500;

    /// <summary>
    /// ExecutionAndPublication makes concurrent first callers of Default share one registry, so
    /// only one sweep timer is ever created for the process through this path.
    /// </summary>
    private static readonly Lazy<CloudRunRegistry> defaultInstance = new(CreateForProcess, LazyThreadSafetyMode.ExecutionAndPublication);

    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly TimeProvider timeProvider;
    private readonly object runsLock = new();
    private readonly Dictionary<Guid, CloudRun> runs = new();
    private readonly int maximumRunsPerSession;

    /// <summary>
    /// Whether a sweep started by the timer is running at the moment, so that a slowly running sweep is not
    /// overlapped by the next one.
    /// </summary>
    private int isSweeping;

    /// <summary>
    /// The maximum number of runs in the registry, also those that ended but have not left it yet.
    /// </summary>
    private readonly int maximumRunsPerNode;
    private readonly TimeSpan keepAfterEnd;
    private readonly TimeSpan keepResultAfterDelivery;

    /// <summary>
    /// The timer that sweeps all runs periodically. <c>null</c> when no sweep interval was given or after
    /// disposal.
    /// </summary>
    private ITimer? sweepTimer;
    private bool isDisposed;

    /// <summary>
    /// Creates a registry for this process, owned by the boot state, with the default execution options, the
    /// default sweep interval and the default bounds.
    /// </summary>
    public static CloudRunRegistry CreateForProcess()
    {
        var owner = GlobalState.FromBootState();

        var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, null, "CreateForProcess", null, true, null);

        return new CloudRunRegistry(owner, executionOptions, TimeProvider.System, DefaultSweepInterval);
    }

    /// <summary>
    /// Creates a registry. A sweep interval of <c>null</c> or not positive disables the periodic sweep.
    /// </summary>
    public CloudRunRegistry(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TimeProvider timeProvider,
        TimeSpan? sweepInterval,
        int maximumRunsPerSession = MAX_RUNS_PER_SESSION,
        int maximumRunsPerNode = MAX_RUNS_PER_NODE,
        TimeSpan? keepAfterEnd = null,
        TimeSpan? keepResultAfterDelivery = null)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        this.timeProvider = timeProvider;
        // A bound below one is raised to one, so the bound checks in Start never work with zero or
        // a negative limit.
        this.maximumRunsPerSession = Math.Max(1, maximumRunsPerSession);
        this.maximumRunsPerNode = Math.Max(1, maximumRunsPerNode);
        this.keepAfterEnd = keepAfterEnd ?? DefaultKeepAfterEnd;
        this.keepResultAfterDelivery = keepResultAfterDelivery ?? DefaultKeepResultAfterDelivery;

        // A zero or negative interval leaves sweepTimer null; Sweep() can then still be called
        // directly, which is how tests drive expiry.
        if (sweepInterval is { } interval && interval > TimeSpan.Zero)
        {
            // The timer callback runs on a pool thread and may fire again before a slow sweep
            // ends; SweepWithoutOverlap drops such overlapping ticks.
            this.sweepTimer = timeProvider.CreateTimer(Sweep, state: null, interval, interval);
        }
    }

    /// <summary>
    /// The registry of this process, created on first use.
    /// </summary>
    public static CloudRunRegistry Default => defaultInstance.Value;

    public GlobalState Owner => owner;

    /// <summary>
    /// The number of runs that the registry holds at this moment, including the runs that have finished without
    /// having left the registry yet.
    /// </summary>
    public int Count
    {
        get
        {
            lock (runsLock)
            {
                return runs.Count;
            }
        }
    }

    /// <summary>
    /// Starts a run as background operation. The run executes against the <see cref="GlobalState"/> of the
    /// session of the client that defined it (<see cref="GlobalState.FromAspNetCoreSession"/>), so that it sees
    /// the state of that client. The prepare delegate, when given, is called before the run is registered.
    /// </summary>
    public CloudRun Start(
        CloudRunStartSpecification specification,
        Action<CloudRun> body,
        Action<CloudRun> cleanup,
        Action<CloudRun>? prepare = null)
    {
        var ownerExecutionState = GlobalState.FromAspNetCoreSession(
            specification.OwnerSessionId,
            "itgencrr022");

        var run = new CloudRun(ownerExecutionState, executionOptions, timeProvider, specification);

        // Prepare runs before the run is added to the registry, so Find and GetRunsOfSession
        // cannot return a run that is only partly prepared.
        if (prepare != null)
        {
            prepare(run);
        }

        var evictedRuns = new List<CloudRun>();

        int sessionRunCount;
        int nodeRunCount;

        lock (runsLock)
        {
            // The new run is added before the bounds are checked, so it counts towards both
            // bounds; it cannot be evicted itself, since it has not ended.
            runs.Add(run.Id, run);

            // Session bound first, then node bound; runs evicted by the session pass are already
            // gone when the node pass counts.
            sessionRunCount = DisposeOldestEndedRuns(r => string.Equals(r.OwnerSessionId, run.OwnerSessionId, StringComparison.Ordinal), maximumRunsPerSession, evictedRuns);
            // Example: with a node bound of 500 and 501 held runs, of which none has ended,
            // nothing is removed, 501 is returned and the warning below is traced.
            nodeRunCount = DisposeOldestEndedRuns(_ => true, maximumRunsPerNode, evictedRuns);
        }

        // The evicted runs are disposed outside the lock.
        foreach (var evictedRun in evictedRuns)
        {
            // Disposing can block on or wait for the run, so it is kept outside runsLock to keep
            // Find and Start from waiting on it.
            DisposeEndedRun(evictedRun);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Registered run {run.Id} of kind {run.Kind} in scope '{run.Scope}' with {run.Statements.Count:N0} statements; the session holds {sessionRunCount:N0} runs and the node {nodeRunCount:N0}, after removing {evictedRuns.Count:N0} ended runs.",
            "itgencrr001",
            LoggingLevel.Debug,
            null,
            run.Id.ToString(),
            null,
            run.Statements.Count);

        if (sessionRunCount > maximumRunsPerSession)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Session holds {sessionRunCount:N0} runs, more than the bound of {maximumRunsPerSession:N0}, since none of them has ended; run {run.Id} is started nevertheless.",
                "itgencrr002",
                LoggingLevel.Warning,
                null,
                run.Id.ToString(),
                null,
                sessionRunCount);
        }

        if (nodeRunCount > maximumRunsPerNode)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Node holds {nodeRunCount:N0} runs, more than the bound of {maximumRunsPerNode:N0}, since none of the others has ended; run {run.Id} is started nevertheless.",
                "itgencrr003",
                LoggingLevel.Warning,
                null,
                run.Id.ToString(),
                null,
                nodeRunCount);
        }

        // Launch comes last, after registration and tracing, so the body never runs for a run that
        // the registry does not hold.
        run.Launch(body, cleanup);

        return run;
    }

    /// <summary>
    /// Returns the run with the given identity, unless it does not exist or does not belong to the session, both
    /// emit the same answer (null): the customer should not be given a notion about whether the identities exists
    /// or belong to others.
    ///
    /// The access marks the run as still of interest to the client, the sweeping retires that way runs that
    /// nobody asks about anymore.
    /// </summary>
    public CloudRun? Find(Guid runId, string? sessionId, string? scope)
    {
        CloudRun? run;

        lock (runsLock)
        {
            runs.TryGetValue(runId, out run);
        }

        // A missing run and a foreign run take the same path and yield the same null, so the
        // caller cannot tell them apart.
        if (run == null || !run.IsOwnedBy(sessionId, scope))
        {
            return null;
        }

        // Touch only after the ownership check, so a foreign session asking about a run cannot
        // keep it from being cancelled as abandoned.
        run.Touch();

        return run;
    }

    /// <summary>
    /// All runs that the client of the given session has defined, starting with the most recent run at the
    /// front.
    /// </summary>
    public IReadOnlyList<CloudRun> GetRunsOfSession(string? sessionId)
    {
        // Null or empty session identities match no run, even runs started with a null
        // OwnerSessionId.
        if (string.IsNullOrEmpty(sessionId))
        {
            return Array.Empty<CloudRun>();
        }

        lock (runsLock)
        {
            return runs.Values
                .Where(r => string.Equals(r.OwnerSessionId, sessionId, StringComparison.Ordinal))
                .OrderByDescending(r => r.CreatedUtc)
                .ToArray();
        }
    }

    /// <summary>
    /// Removes all runs of a session that is ending (Session_End-callback of the HTTP-session), cancelling
    /// runs that are still executing: nobody can ask progress about them anymore then.
    /// </summary>
    public int EndSession(string? sessionId)
    {
        if (string.IsNullOrEmpty(sessionId))
        {
            return 0;
        }

        var removedRuns = new List<CloudRun>();

        lock (runsLock)
        {
            foreach (var run in runs.Values)
            {
                if (string.Equals(run.OwnerSessionId, sessionId, StringComparison.Ordinal))
                {
                    removedRuns.Add(run);
                }
            }

            // Runs are collected first and removed afterwards because the dictionary cannot be
            // changed while its values are enumerated.
            foreach (var run in removedRuns)
            {
                runs.Remove(run.Id);
            }
        }

        foreach (var run in removedRuns)
        {
            // Cancel is requested before disposal; a run that is still running is only disposed
            // once its Completion ends, see DisposeEndedRun.
            run.RequestCancel(CloudRunCancelReason.SessionEnded);
            DisposeEndedRun(run);
        }

        if (removedRuns.Count > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Cancelled and removed {removedRuns.Count:N0} runs of the ending session.",
                "itgencrr010",
                LoggingLevel.Debug,
                null,
                null,
                null,
                removedRuns.Count);
        }

        return removedRuns.Count;
    }

    /// <summary>
    /// Removes the oldest ended runs matching the filter while their number exceeds the bound. Returns the
    /// number of matching runs remaining. Must be called within the lock.
    /// </summary>
    private int DisposeOldestEndedRuns(Func<CloudRun, bool> matches, int bound, List<CloudRun> removedRuns)
    {
        // Returns the count of matching runs that remain; it can exceed the bound only when too
        // few matching runs have ended.
        var ownedRuns = runs.Values.Where(matches).ToList();

        var excessCount = ownedRuns.Count - bound;

        if (excessCount <= 0)
        {
            return ownedRuns.Count;
        }

        // Only ended runs are removed, the oldest first.
        foreach (var run in ownedRuns
             .Where(r => r.HasEnded)
             .OrderBy(r => r.EndedUtc)
             .Take(excessCount)
             .ToArray())
        {
            runs.Remove(run.Id);
            removedRuns.Add(run);
            excessCount--;
        }

        // Example: bound 10, 13 matching, 1 ended: excess 3 drops to 2 after removing one, and 10
        // + 2 = 12 runs remain.
        return bound + Math.Max(0, excessCount);
    }

    /// <summary>
    /// Disposes a run that left the registry: right away when it has ended, otherwise as soon as its executions
    /// have completed.
    /// </summary>
    private void DisposeEndedRun(CloudRun run)
    {
        var endedRun = run;

        if (endedRun.HasEnded)
        {
            endedRun.Dispose();
            return;
        }

        // Not ended yet: dispose as soon as the executions have ended, independent of whether a client is still
        // checking.
        _ = endedRun.Completion.ContinueWith(
            _ =>
            {
                endedRun.Dispose();
            },
            System.Threading.CancellationToken.None,
            System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously,
            System.Threading.Tasks.TaskScheduler.Default);
    }

    /// <summary>
    /// One sweep over all runs: removes the runs that ended long enough ago, cancels the running runs about which
    /// no client asked within their abandon period and releases the results of the statements that were
    /// delivered long enough ago.
    /// </summary>
    public CloudRunSweepOutcome Sweep()
    {
        // All cut-off moments of one sweep derive from this one reading, so every run is judged
        // against the same instant.
        var utcNow = timeProvider.GetUtcNow().UtcDateTime;

        var removeBeforeUtc = utcNow - keepAfterEnd;
        // Example: at 12:00 with the default two minutes, results first delivered before 11:58 are
        // released.
        var releaseResultBeforeUtc = utcNow - keepResultAfterDelivery;

        var runsToRemove = new List<CloudRun>();
        var runsToCancel = new List<CloudRun>();

        List<CloudRun> ownedRuns;
        {
            lock (runsLock)
            {
                foreach (var run in runs.Values)
                {
                    // Ended runs are only checked for removal; the abandon check applies to runs
                    // that have not ended and have no cancel requested yet.
                    if (run.EndedUtc is { } endedUtc)
                    {
                        if (endedUtc < removeBeforeUtc)
                        {
                            runsToRemove.Add(run);
                        }
                    }
                    else if (run.AbandonAfter is { } abandonAfter
                             && !run.IsCancelRequested
                             && run.LastClientContactUtc < utcNow - abandonAfter)
                    {
                        // Cancel instead of forgetting: a run that keeps the results of the statements stays
                        // reachable by the client who started it, up to her expiration.
                        runsToCancel.Add(run);
                    }
                }

                foreach (var run in runsToRemove)
                {
                    runs.Remove(run.Id);
                }

                // The remaining runs are copied while the lock is held, so releasing results
                // afterwards runs over a stable list without holding runsLock.
                ownedRuns = runs.Values.ToList();
            }
        }

        foreach (var run in runsToRemove)
        {
            DisposeEndedRun(run);
        }

        var abandonedRunCount = 0;

        foreach (var run in runsToCancel)
        {
            // Counted only when RequestCancel reports true, so a run that ended or was cancelled
            // meanwhile is not counted as abandoned.
            if (run.RequestCancel(CloudRunCancelReason.Abandoned))
            {
                abandonedRunCount++;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Cancel run {run.Id}: no client asked about it since {run.LastClientContactUtc:O}, longer than the {run.AbandonAfter?.TotalSeconds:N0} seconds it allows.",
                    "itgencrr011",
                    LoggingLevel.Info,
                    null,
                    run.Id.ToString());
            }
        }

        // The runs still held do not keep the results that were delivered to the client forever: after release
        // the outcome of each statement remains, not its result.
        var releasedResultCount = 0;

        // Result release takes only the lock of each statement, so Start and Find are not held up
        // by a long list of statements.
        foreach (var run in ownedRuns)
        {
            foreach (var statement in run.Statements)
            {
                if (statement.ReleaseDeliveredResult(releaseResultBeforeUtc))
                {
                    releasedResultCount++;
                }
            }
        }

        return new CloudRunSweepOutcome(runsToRemove.Count, abandonedRunCount, releasedResultCount, ownedRuns.Count);
    }

    /// <summary>
    /// Stops the periodic sweep.
    /// </summary>
    public void Dispose()
    {
        ITimer? timer;

        // The flag is set under the lock so that a second Dispose returns early and the timer is
        // disposed only once.
        lock (runsLock)
        {
            if (isDisposed)
            {
                return;
            }

            isDisposed = true;
            timer = sweepTimer;
            sweepTimer = null;
        }

        // Disposing the timer stops further ticks; a sweep that is already running completes. Runs
        // still held are not cancelled here.
        timer?.Dispose();
    }

    /// <summary>
    /// Called by the timer.
    /// </summary>
    private void Sweep(object? state)
    {
        SweepWithoutOverlap();
    }

    /// <summary>
    /// Sweeps unless a sweep started by the timer is still running; a failing sweep is traced and ignored, the
    /// next sweep tries again.
    /// </summary>
    private void SweepWithoutOverlap()
    {
        // Exchange sets the flag and returns its earlier value in one atomic step, so of two ticks
        // arriving together only one sweeps.
        if (Interlocked.Exchange(ref isSweeping, 1) != 0)
        {
            return;
        }

        try
        {
            _ = Sweep();
        }
        catch (Exception exception)
        {
            // A failing sweep must not escape into the timer callback; it is traced and the flag
            // is reset in finally, so the next tick can sweep.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Ignore failure of a sweep of the runs; the next sweep tries again: " + exception.ToStringWithData(owner, executionOptions),
                "itgencrr012",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                LoggingTags.ExceptionHandlingTags);
        }
        finally
        {
            Interlocked.Exchange(ref isSweeping, 0);
        }
    }
}
