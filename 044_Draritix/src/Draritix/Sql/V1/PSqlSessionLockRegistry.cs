using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Sql.V1;

/// <summary>
/// Per-session registry of named locks, backing PSQL's <c>lock</c>
/// statement. Scoped to the session via the provider manager in a
/// <see cref="ConditionalWeakTable{TKey, TValue}"/>: one registry per
/// manager instance.
///
/// A blocked acquisition fails when the current owner can reach the
/// requester through lock waits or join edges.
/// </summary>
public static class PSqlSessionLockRegistry
{
    /// <summary>
    /// Upon blocking: the maximum period to wait before checking again.
    /// </summary>
    private const int WAIT_SLICE_MS = 250;

    /// <summary>
    /// Keyed weakly on the manager, so a registry lives exactly as long as its manager instance and
    /// needs no explicit teardown.
    /// </summary>
    private static readonly ConditionalWeakTable<IProviderManager, RegistryState> registries
#if NETFRAMEWORK
        = new();
#else
        = [];
#endif

    private sealed class RegistryState
    {
        /// <summary>
        /// Locking concurrent access.
        /// </summary>
        internal readonly object
            Locker
                = new ();

        /// <summary>
        /// Names are matched with the column-name comparer, so two names that this comparer treats
        /// as equal share one lock.
        /// </summary>
        internal readonly Dictionary<string, PSqlNamedLock> Locks
            = new (SqlUtility.ColumnNameComparer);

        /// <summary>
        /// Released locks, oldest first. When the queue exceeds
        /// <see cref="MAX_RETAINED_RELEASED_LOCKS"/>, the oldest are removed
        /// from <see cref="Locks"/> when still ownerless and without waiters.
        /// </summary>
        internal readonly Queue<PSqlNamedLock> ReleasedRetention
            = new ();
    }

    /// <summary>
    /// Upper bound on released locks kept for diagnostics; above it the oldest ownerless,
    /// waiter-free entries are dropped from the dictionary.
    /// </summary>
    private const int MAX_RETAINED_RELEASED_LOCKS = 10000;

    /// <summary>
    /// Get the registry state of the session of <paramref name="manager"/>,
    /// creating it when needed.
    /// </summary>
    private static RegistryState GetState(IProviderManager manager)
    {
        return registries.GetValue(manager, _ => new RegistryState());
    }

    /// <summary>
    /// Registers <paramref name="releasedLock"/> as retained after a release,
    /// and evicts the oldest retained locks when the bound is exceeded.
    /// Must only be called while holding <see cref="RegistryState.Locker"/>.
    /// </summary>
    private static void RetainReleasedLockBounded(RegistryState state, PSqlNamedLock releasedLock)
    {
        // A lock released, re-acquired and released again is queued only once, so the queue count
        // stays an upper bound on distinct retained locks.
        if (!releasedLock.QueuedForRetention)
        {
            releasedLock.QueuedForRetention = true;
            state.ReleasedRetention.Enqueue(releasedLock);
        }

        while (state.ReleasedRetention.Count > MAX_RETAINED_RELEASED_LOCKS)
        {
            PSqlNamedLock evicted = state.ReleasedRetention.Dequeue();
            // Cleared on dequeue so a later release can queue the lock again even when it stays in
            // the dictionary.
            evicted.QueuedForRetention = false;

            // Only evict when the entry for this name is truly still the
            // exact same (ownerless, waiter-free) object in the Dictionary.
            // A name that has been re-acquired by another frame, or that new
            // waiters have attached to after the release, must never be
            // removed based on its stale earlier queue entry.
            if (evicted.Owner == null
                && evicted.WaiterCount == 0
                && state.Locks.TryGetValue(evicted.Name, out PSqlNamedLock? current)
                && ReferenceEquals(current, evicted))
            {
                state.Locks.Remove(evicted.Name);
            }
        }
    }

    /// <summary>
    /// Acquires (or re-entrantly increments) <paramref name="name"/> for
    /// <paramref name="frame"/>. Blocks, in <see cref="WAIT_SLICE_MS"/>
    /// slices, until the lock is granted; a blocked frame registers itself
    /// as a waiter and publishes which lock it waits for while blocked.
    ///
    /// On each blocked slice, a validation exception is raised when the
    /// current owner can reach the requesting frame (deadlock), when the
    /// timeout expired or when execution was cancelled.
    /// </summary>
    public static void Request(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        PSqlLockFrame frame,
        string name,
        decimal? timeoutSec)
    {
        RegistryState state
            = GetState(manager);

        //
        // Time spent paused in the debugger does not count towards the timeout.
        //
        TimeSpan pausedAtStart
            = PSqlDebugRuntime.GetPausedTime(executionOptions);

        // Bounds the timeout to plus or minus one hundred years in seconds (3,153,600,000), so the
        // millisecond conversion and the AddMilliseconds below stay in range.
        if (timeoutSec.HasValue
            && (timeoutSec.Value > 1M * 100 * 365 * 24 * 3600
                || timeoutSec.Value < -1M * 100 * 365 * 24 * 3600))
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpsp034",
                StringifyFormat.FormatSafe("Timeout {0:N0} seconds of the lock request is outside the range -{1:N0} to {1:N0} seconds.", timeoutSec.Value, 1M * 100 * 365 * 24 * 3600));
        }

        // A negative or zero timeout gives a deadline already passed, so a blocked request fails
        // on its first slice; no timeout means waiting without a deadline. It is wall-clock UTC
        // despite the name.
        DateTime? deadlineMonotonic
            = timeoutSec.HasValue
                ? DateTime.UtcNow.AddMilliseconds((double)(timeoutSec.Value * 1000))
                : null;

        lock (state.Locker)
        {
            // A lock entry is created on first request, even when the request later fails, so it
            // then stays in the dictionary until it is released and evicted.
            if (!state.Locks.TryGetValue(name, out PSqlNamedLock? namedLock))
            {
                namedLock
                    = new PSqlNamedLock(name);

                state.Locks[name]
                    = namedLock;
            }

            //
            // Re-entrant for the owning frame.
            //
            if (ReferenceEquals(namedLock.Owner, frame))
            {
                namedLock.HoldCount++;

                return;
            }

            // Wait timestamps are stamped only when the request actually has to block.
            if (namedLock.Owner != null)
            {
                DateTime blockedUtc
                    = DateTime.UtcNow;

                namedLock.FirstWaiterUtc ??= blockedUtc;

                namedLock.LastWaiterUtc
                    = blockedUtc;
            }

            // Counted before the wait and undone in the finally, so eviction never drops a lock
            // that a frame is still waiting for, even after a throw.
            namedLock.WaiterCount++;
            frame.WaitingForLockName
                = name;

            try
            {
                // Rechecked in a loop because PulseAll wakes every waiter and another frame may
                // take the lock first; the slice timeout also reruns the checks below when no
                // pulse comes.
                while (namedLock.Owner != null)
                {
                    // Checked before each wait: the owner reaching this frame through waits or
                    // joins means a cycle that would otherwise never end.
                    if (IsReachable(state, namedLock.Owner, frame))
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenpsp011",
                            StringifyFormat.FormatSafe(
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp011_msg_par3"),
                                name,
                                namedLock.Owner.Description,
                                frame.Description),
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp011_hint"));
                    }

                    // The deadline is shifted by the debugger pause time added since the request
                    // began, so time spent paused does not consume the timeout.
                    if (deadlineMonotonic.HasValue
                        && DateTime.UtcNow - (PSqlDebugRuntime.GetPausedTime(executionOptions) - pausedAtStart) >= deadlineMonotonic.Value)
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenpsp010",
                            StringifyFormat.FormatSafe(
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp010_msg_par4"),
                                timeoutSec,
                                name,
                                namedLock.Owner.Description,
                                namedLock.CurrentAcquiredUtc),
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp010_hint"));
                    }

                    if (executionOptions.CancellationToken.IsCancellationRequested)
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenpsp032",
                            String.Join(
                                " ",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp020_msg_par2"), name, namedLock.Owner.Description),
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp020_not_acquired")),
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp020_hint_2"));
                    }

                    // Releases the monitor while waiting; Release, SweepFrame and UnregisterJoin
                    // pulse it.
                    Monitor.Wait(state.Locker, WAIT_SLICE_MS);
                }

                DateTime acquiredUtc
                    = DateTime.UtcNow;

                namedLock.Owner
                    = frame;

                namedLock.HoldCount
                    = 1;

                namedLock.CurrentAcquiredUtc
                    = acquiredUtc;

                namedLock.FirstAcquiredUtc ??= acquiredUtc;

                namedLock.LastAcquiredUtc
                    = acquiredUtc;

                // Recorded on the frame so that SweepFrame can force-release it if the frame exits
                // still holding it.
                frame.HeldLocks.Add(namedLock);
            }
            finally
            {
                // Runs whether the lock was granted or an exception was thrown, keeping the waiter
                // count and the published wait consistent for eviction and cycle detection.
                namedLock.WaiterCount--;

                frame.WaitingForLockName
                    = null;
            }
        }
    }

    /// <summary>
    /// Releases one hold on <paramref name="name"/>. Fails if it is not
    /// held by this frame. When the hold count reaches zero the lock is
    /// released and the waiters are woken.
    /// </summary>
    public static void Release(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        PSqlLockFrame frame,
        string name)
    {
        RegistryState state
            = GetState(manager);

        lock (state.Locker)
        {
            // Releasing a lock that is unknown, ownerless or owned by another frame fails; a lock
            // is never released on another frame's behalf.
            if (!state.Locks.TryGetValue(name, out PSqlNamedLock? namedLock)
                || !ReferenceEquals(namedLock.Owner, frame))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenpsp012",
                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp012_msg_par2"), name, frame.Description),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp012_hint"));
            }

            namedLock.HoldCount--;

            // Only the last hold frees the lock; until then waiters stay blocked and nothing is
            // pulsed.
            if (namedLock.HoldCount == 0)
            {
                namedLock.Owner
                    = null;

                namedLock.CurrentAcquiredUtc
                    = null;

                frame.HeldLocks.Remove(namedLock);

                RetainReleasedLockBounded(state, namedLock);

                // Wakes every waiter because each one waits on the same monitor for a different
                // name.
                Monitor.PulseAll(state.Locker);
            }
        }
    }

    /// <summary>
    /// Whether <paramref name="name"/> is currently held by
    /// <paramref name="frame"/> — backs the <c>locked()</c> function.
    /// </summary>
    public static bool IsAcquired(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        PSqlLockFrame frame,
        string name)
    {
        RegistryState state
            = GetState(manager);

        lock (state.Locker)
        {
            return state.Locks.TryGetValue(name, out PSqlNamedLock? namedLock)
                && ReferenceEquals(namedLock.Owner, frame);
        }
    }

    /// <summary>
    /// The locks currently held by <paramref name="frame"/>, with their
    /// hold counts — for messages and diagnostics.
    /// </summary>
    public static List<(string Name, int HoldCount, DateTime? CurrentAcquiredUtc)> GetHeldLocks(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        PSqlLockFrame frame)
    {
        lock (GetState(manager).Locker)
        {
            return frame.HeldLocks
                .Select(l => (l.Name, l.HoldCount, l.CurrentAcquiredUtc))
                .ToList();
        }
    }

    /// <summary>
    /// A snapshot of all registered lock names, their current owner frame
    /// (or null when ownerless), hold count, waiter count, and first/last
    /// acquired and waited timestamps — for diagnostics.
    /// </summary>
    public static List<(
        string Name,
        string? OwnerDescription,
        int HoldCount,
        int WaiterCount,
        DateTime? FirstAcquiredUtc,
        DateTime? LastAcquiredUtc,
        DateTime? FirstWaiterUtc,
        DateTime? LastWaiterUtc)> GetAllLocks(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager)
    {
        RegistryState state = GetState(manager);

        lock (state.Locker)
        {
            return state.Locks.Values
                .Select(l => (
                    l.Name,
                    l.Owner?.Description,
                    l.HoldCount,
                    l.WaiterCount,
                    l.FirstAcquiredUtc,
                    l.LastAcquiredUtc,
                    l.FirstWaiterUtc,
                    l.LastWaiterUtc))
                .ToList();
        }
    }

    /// <summary>
    /// Records that <paramref name="parent"/> joins <paramref name="children"/>,
    /// so the cycle detector (<see cref="IsReachable"/>) follows the join
    /// edges from the parent to its children.
    /// </summary>
    public static void RegisterJoin(
        IProviderManager manager,
        PSqlLockFrame parent,
        IEnumerable<PSqlLockFrame> children)
    {
        RegistryState state
            = GetState(manager);

        lock (state.Locker)
        {
            // Called under the registry monitor because IsReachable reads these lists while
            // holding it.
            parent.JoiningChildren.AddRange(children);
        }
    }

    /// <summary>
    /// Clears the parent/child join edges registered by
    /// <see cref="RegisterJoin"/> and notifies waiters.
    /// </summary>
    public static void UnregisterJoin(IProviderManager manager, PSqlLockFrame parent)
    {
        RegistryState state
            = GetState(manager);

        lock (state.Locker)
        {
            parent.JoiningChildren.Clear();
            // Pulsed so blocked requests recheck the cycle condition once the join edges are gone.
            Monitor.PulseAll(state.Locker);
        }
    }

    /// <summary>
    /// Force-releases every lock still held by <paramref name="frame"/> and
    /// wakes the waiters. When the frame completed normally, the still-held
    /// locks are reported as a validation exception; otherwise they are
    /// recorded on <paramref name="propagatingException"/> and traced.
    /// </summary>
    public static void SweepFrame(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager, PSqlLockFrame frame,
        bool completedNormally,
        Exception? propagatingException)
    {
        RegistryState state
            = GetState(manager);

        List<(string Name, int HoldCount, DateTime? CurrentAcquiredUtc)> released;

        lock (state.Locker)
        {
            // A frame holding nothing returns early, with no trace, no exception and no
            // annotation.
            if (frame.HeldLocks.Count == 0)
            {
                return;
            }

            // Snapshotted before the reset, so the report still shows the hold counts and acquire
            // times as they were.
            released
                = frame.HeldLocks
                    .Select(l => (l.Name, l.HoldCount, l.CurrentAcquiredUtc))
                    .ToList();

            foreach (PSqlNamedLock heldLock in frame.HeldLocks)
            {
                heldLock.Owner
                    = null;

                heldLock.HoldCount
                    = 0;

                heldLock.CurrentAcquiredUtc
                    = null;

                RetainReleasedLockBounded(state, heldLock);
            }

            frame.HeldLocks.Clear();

            Monitor.PulseAll(state.Locker);
        }

        // Built outside the monitor from the snapshot so that formatting does not hold up other
        // frames.
        string heldLockLabel
            = StringifyFormat.JoinNull(", ", released.Select(l => $"'{l.Name}' (hold count {l.HoldCount:N0}, acquired {l.CurrentAcquiredUtc:yyyy-MM-dd HH:mm:ss} UTC)"));

        // Even when this throws, the locks are already released, so a reported clean exit never
        // leaves other frames blocked.
        if (completedNormally)
        {
            //
            // A clean frame exit must leave no still-held locks; they have
            // been released above and are reported here.
            //
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpsp013",
                String.Join(
                    " ",
                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp013_msg_par3"), frame.Description, released.Count, heldLockLabel),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp013_released")),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp013_hint"));
        }

        if (propagatingException != null)
        {
            // The final false argument is passed through unchanged; the label goes on the
            // propagating exception so the force release shows up with the failure.
            propagatingException.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-psql-locks-force-released",
                heldLockLabel,
                false);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Force-released {released.Count:N0} PSQL lock(s) held by failing frame '{frame.Description}': {heldLockLabel}.",
            "itgenpsp014",
            LoggingLevel.Warning,
            null,
            null,
            null,
            released.Count);
    }

    /// <summary>
    /// Whether <paramref name="target"/> is reachable from
    /// <paramref name="start"/> through lock-wait edges (a frame waiting for
    /// a lock leads to that lock's owner) and join edges (a joining frame
    /// leads to its children) — deadlock detection.
    /// </summary>
    private static bool IsReachable(RegistryState state, PSqlLockFrame start, PSqlLockFrame target)
    {
        // Breadth-first search; the target test comes before the visited check, so meeting the
        // target again still counts, and the visited set stops the search on cycles that do not
        // include the target.
        HashSet<PSqlLockFrame> visited
            = [];

        Queue<PSqlLockFrame> queue
            = new ([start]);

        while (queue.Count > 0)
        {
            PSqlLockFrame frame
                = queue.Dequeue();

            if (ReferenceEquals(frame, target))
            {
                return true;
            }

            if (!visited.Add(frame))
            {
                continue;
            }

            // Only the wait edge whose lock currently has an owner leads anywhere; a wait for a
            // lock that is not yet owned adds no edge.
            if (frame.WaitingForLockName != null
                && state.Locks.TryGetValue(frame.WaitingForLockName, out PSqlNamedLock? waitedLock)
                && waitedLock.Owner != null)
            {
                queue.Enqueue(waitedLock.Owner);
            }

            foreach (PSqlLockFrame child in frame.JoiningChildren)
            {
                queue.Enqueue(child);
            }
        }

        return false;
    }
}
