using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace Draritix.Data;

/// <summary>
/// In-memory store of read estimates.
/// Evicts the entry of earliest count when the maximum is exceeded.
/// </summary>
public sealed class ReadEstimateStore
{
    /// <summary>
    /// A cached number of rows and/or failure, valid until the expiry time.
    /// </summary>
    public sealed record Entry(long? Rows, bool FullPage, DateTime CountedAtUtc, DateTime ExpiresAtUtc, string FailedCode = null);

    /// <summary>
    /// Keys compare ordinally, so keys differing only in case are separate entries.
    /// </summary>
    private readonly ConcurrentDictionary<string, Entry> _entries = new(StringComparer.Ordinal);

    /// <summary>
    /// Reads in flight. There is at most one read per key at a time.
    /// </summary>
    private readonly ConcurrentDictionary<string, Task> _inFlight = new(StringComparer.Ordinal);

    /// <summary>
    /// Scopes on which the next count is made without limits.
    /// </summary>
    private readonly ConcurrentDictionary<string, DateTime> _withoutLimits = new(StringComparer.Ordinal);

    private readonly int _maximumEntries;

    public ReadEstimateStore(int maximumEntries)
    {
        // A value below one is raised to one, so the store always keeps at least the newest entry.
        _maximumEntries = Math.Max(1, maximumEntries);
    }

    /// <summary>
    /// Maximum number of entries before some entries are erased.
    /// </summary>
    public int MaximumEntries
    {
        get => _maximumEntries;
    }

    /// <summary>
    /// Current number of entries in this store.
    /// </summary>
	public int Count
    {
        get => _entries.Count;
    }

    /// <summary>
    /// Entry at the moment, returns null when not found or expired; an expired entry is removed.
    /// </summary>
    public Entry Get(string key, DateTime nowUtc)
    {
        // An entry expiring exactly at nowUtc counts as expired, since the comparison is strict.
        if (_entries.TryGetValue(key, out var entry))
        {
            if (entry.ExpiresAtUtc > nowUtc)
            {
                return entry;
            }

            // Another thread may replace the entry between the read and this removal, so a fresh
            // entry under the same key can be removed here too.
            _entries.TryRemove(key, out _);
        }

        return null;
    }

    /// <summary>
    /// Adds an entry and clears the earliest counted, mindful of the maximum.
    /// </summary>
    public void Set(string key, Entry entry)
    {
        // The new entry is stored before eviction, so if it has the earliest CountedAtUtc it can
        // be the one evicted.
        _entries[key] = entry;

        if (_entries.Count > MaximumEntries)
        {
            // The snapshot is materialized with ToList before removing, so removals do not run
            // while the dictionary is still being enumerated by the ordering.
            foreach (var stale in _entries
                         .OrderBy(c => c.Value.CountedAtUtc)
                         .Take(_entries.Count - MaximumEntries)
                         .Select(c => c.Key)
                         .ToList())
            {
                _entries.TryRemove(stale, out _);
            }
        }
    }

    /// <summary>
    /// Removes all entries and administration.
    /// </summary>
    public void Clear()
    {
	    // In-flight reads are not cleared; running refreshes still finish and remove themselves.
	    _entries.Clear();
	    _withoutLimits.Clear();
    }

    /// <summary>
    /// Starts a new background read when there is none in flight for this key.
    /// </summary>
    public Task ClaimRefresh(string key, Func<Task> start, out bool started)
    {
        bool startedHere = false;

        // GetOrAdd may run the factory on more than one thread, but only the value it stores is
        // returned; the flag is captured per call, so started may be true for a task that was
        // discarded.
        var task = _inFlight.GetOrAdd(key, _ =>
        {
            startedHere = true;

            // Task.Run starts the work on the thread pool, so start runs off the caller's thread
            // even if it completes synchronously.
            return Task.Run(start);
        });

        started = startedHere;

        if (startedHere)
        {
            // Read ended, also with an exception, again clear.
            _ = task.ContinueWith(
	            _ => _inFlight.TryRemove(key, out _), TaskScheduler.Default);
	    }

        return task;
    }

    /// <summary>
    /// Marks the next read of a scope without limitations.
    /// </summary>
    public void SetWithoutLimits(string key, DateTime nowUtc)
    {
	    // The stored time is not read by this store; the marking stays until Clear, since nothing
	    // here removes a single key.
	    _withoutLimits[key] = nowUtc;
    }

    /// <summary>
    /// Checks if the next read of a scope is marked without limitations (and keeps the marking).
    /// </summary>
    public bool IsWithoutLimits(string key)
    {
	    // Reading the marking does not consume it, so every later check returns true until Clear.
	    return _withoutLimits.ContainsKey(key);
    }
}
