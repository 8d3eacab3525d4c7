using System.Collections.Concurrent;

namespace Draritix.Data;

/// <summary>
/// The accumulated figures of an execution shape.
/// </summary>
internal sealed class SlowStatementEntry
{
	public string StatementHash = string.Empty;
	public long Count;
	public long FailureCount;
	public DateTime FirstSeenUtc;
	public DateTime LastSeenUtc;
	public double MinMs;
	public double MaxMs;
	public double MeanMs;
	/// <summary>
	/// Starts with room for one hash, since most shapes have one raw text. RecordSlow caps the list
	/// at 16.
	/// </summary>
	public readonly List<ulong> RawTextHashes = new(1);
	public DateTime? ShapeSegmentWriteAttemptedUtc;

	/// <summary>
	/// Returns the point-in-time figures of the shape.
	/// </summary>
	public SlowStatementFigures ToFigures()
	{
		return new(
			StatementHash,
			Count,
			FailureCount,
			FirstSeenUtc,
			LastSeenUtc,
			MinMs,
			MaxMs,
			MeanMs);
	}

	/// <summary>
	/// Adds one execution to the accumulation.
	/// </summary>
	public void Accept(DateTime nowUtc, double durationMs, bool failed)
	{
		Count++;
		if (failed)
		{
			FailureCount++;
		}

		// The first execution seeds minimum, maximum and mean. Otherwise the zero defaults would
		// hold the minimum at zero.
		if (Count == 1)
		{
			MinMs = durationMs;
			MaxMs = durationMs;
			MeanMs = durationMs;
		}
		else
		{
			MinMs = Math.Min(MinMs, durationMs);
			MaxMs = Math.Max(MaxMs, durationMs);
			// Incremental mean without a running sum: a mean of 10 after three runs and a fourth
			// of 30 gives 10 + (30 - 10) / 4 = 15.
			MeanMs += (durationMs - MeanMs) / Count;
		}

		LastSeenUtc = nowUtc;
	}
}

/// <summary>
/// Groups the executions of the host by execution shape.
/// </summary>
public sealed class SlowStatementRegistry
{
	private const int MaximumRawTextHashesPerEntry = 16;
	private static readonly TimeSpan SweepInterval = TimeSpan.FromMinutes(1);
	private readonly TimeProvider _timeProvider;
	private readonly int _maximumEntries;
	private readonly int _entriesAfterEviction;
	private readonly TimeSpan _lifetime;
	private readonly object _changeLock = new();
	private readonly ConcurrentDictionary<string, SlowStatementEntry> _entriesByStatementHash = new();
	private readonly ConcurrentDictionary<ulong, SlowStatementEntry> _entriesByRawTextHash = new();
	private DateTime _lastSweepAtUtc = DateTime.MinValue;

	/// <summary>
	/// Creates a registry.
	/// </summary>
	public SlowStatementRegistry(
		TimeProvider timeProvider,
		int maximumEntries,
		int entriesAfterEviction,
		int lifetimeSec)
	{
		_timeProvider = timeProvider;
		_maximumEntries = maximumEntries;
		// Clamped so an eviction always removes at least one entry and leaves at most
		// maximumEntries.
		_entriesAfterEviction = Math.Min(entriesAfterEviction, maximumEntries);
		_lifetime = TimeSpan.FromSeconds(lifetimeSec);
	}

	/// <summary>
	/// Returns the number of execution shapes currently tracked.
	/// </summary>
	public int Count => _entriesByStatementHash.Count;

	/// <summary>
	/// Returns the capacity.
	/// </summary>
	public int MaximumEntries => _maximumEntries;

	/// <summary>
	/// Returns the target number of entries after an eviction.
	/// </summary>
	public int EntriesAfterEviction => _entriesAfterEviction;

	/// <summary>
	/// Returns the lifetime after which an entry is swept.
	/// </summary>
	public TimeSpan Lifetime => _lifetime;

	/// <summary>
	/// Records an execution above the noise floor.
	/// </summary>
	public SlowStatementFigures RecordSlow(
		string statementHash,
		ulong rawTextHash,
		double durationMs,
		bool failed,
		out bool seenBefore)
	{
		DateTime nowUtc = _timeProvider.GetUtcNow().UtcDateTime;
		lock (_changeLock)
		{
			// An expired entry counts as unseen. It is removed with all its raw hashes and
			// restarted, so FirstSeenUtc and all figures begin again.
			seenBefore = _entriesByStatementHash.TryGetValue(statementHash, out SlowStatementEntry? entry)
				&& !IsExpired(entry, nowUtc);
			if (!seenBefore)
			{
				if (entry != null)
				{
					Remove(entry);
				}

				entry = new SlowStatementEntry { StatementHash = statementHash, FirstSeenUtc = nowUtc };
				_entriesByStatementHash[statementHash] = entry;
			}

			// Past 16 distinct raw texts, further texts still count toward the shape but only
			// through this slow path, because they are not indexed for the fast path.
			if (entry.RawTextHashes.Count < SlowStatementRegistry.MaximumRawTextHashesPerEntry
				&& !entry.RawTextHashes.Contains(rawTextHash))
			{
				entry.RawTextHashes.Add(rawTextHash);
				// A raw hash already indexed under another shape now routes to this one.
				_entriesByRawTextHash[rawTextHash] = entry;
			}

			// The entry lock is taken inside the registry lock because the fast path updates
			// entries holding only the entry lock.
			lock (entry)
			{
				entry.Accept(nowUtc, durationMs, failed);
				return entry.ToFigures();
			}
		}
	}

	/// <summary>
	/// Records an execution of a known execution shape; the fast path per execution.
	/// </summary>
	/// <remarks>
	/// The text is not read. One lookup, one lock of the found entry; returns <c>false</c>
	/// when the shape is not registered, expired or busy, the caller takes the slow path.
	/// </remarks>
	public bool TryRecordFast(ulong rawTextHash, double durationMs)
	{
		if (!_entriesByRawTextHash.TryGetValue(rawTextHash, out SlowStatementEntry? entry))
		{
			return false;
		}

		DateTime nowUtc = _timeProvider.GetUtcNow().UtcDateTime;
		if (nowUtc - entry.LastSeenUtc >= _lifetime)
		{
			// Expired: the slow path restarts the accumulation as new shape.
			return false;
		}

		// The fast path never waits. A contended entry sends the execution to RecordSlow instead.
		if (!Monitor.TryEnter(entry))
		{
			// Busy: the execution continues on the slow path.
			return false;
		}

		try
		{
			// The fast path always records a success; failures are recorded only through
			// RecordSlow.
			entry.Accept(nowUtc, durationMs, failed: false);
		}
		finally
		{
			Monitor.Exit(entry);
		}

		return true;
	}

	/// <summary>
	/// Returns the figures of a shape when it is known.
	/// </summary>
	public bool TryGet(string statementHash, out SlowStatementFigures figures)
	{
		if (_entriesByStatementHash.TryGetValue(statementHash, out SlowStatementEntry? entry))
		{
			lock (entry)
			{
				figures = entry.ToFigures();
				return true;
			}
		}

		figures = default;
		return false;
	}

	/// <summary>
	/// Marks a shape as written once and returns whether this call is the first to do so.
	/// </summary>
	public bool TryMarkShapeWritten(string statementHash, out DateTime writtenUtc)
	{
		writtenUtc = default;
		if (!_entriesByStatementHash.TryGetValue(statementHash, out SlowStatementEntry? entry))
		{
			return false;
		}

		lock (entry)
		{
			// Only the first caller gets true, and later callers get the first moment. A shape
			// that expires and is recorded again starts unmarked.
			if (entry.ShapeSegmentWriteAttemptedUtc.HasValue)
			{
				writtenUtc = entry.ShapeSegmentWriteAttemptedUtc.Value;
				return false;
			}

			entry.ShapeSegmentWriteAttemptedUtc = _timeProvider.GetUtcNow().UtcDateTime;
			writtenUtc = entry.ShapeSegmentWriteAttemptedUtc.Value;
			return true;
		}
	}

	/// <summary>
	/// Returns the shapes, slowest by worst duration first.
	/// </summary>
	public IReadOnlyList<SlowStatementFigures> GetSlowest(int count)
	{
		lock (_changeLock)
		{
			var all = new List<SlowStatementFigures>(_entriesByStatementHash.Count);
			foreach (SlowStatementEntry entry in _entriesByStatementHash.Values)
			{
				lock (entry)
				{
					all.Add(entry.ToFigures());
				}
			}

			// Ties on MaxMs are ordered by hash so the result does not depend on dictionary order.
			return all
				.OrderByDescending(t => t.MaxMs)
				.ThenBy(t => t.StatementHash, StringComparer.Ordinal)
				.Take(count)
				.ToList();
		}
	}

	/// <summary>
	/// Removes the shapes whose last execution is older than the lifetime.
	/// </summary>
	/// <returns>The figures of the removed shapes.</returns>
	public IReadOnlyList<SlowStatementFigures> SweepIfDue()
	{
		DateTimeOffset nowOffset = _timeProvider.GetUtcNow();
		DateTime nowUtc = nowOffset.UtcDateTime;
		lock (_changeLock)
		{
			// Sweeps at most once a minute. The first call always sweeps because the last sweep
			// starts at DateTime.MinValue.
			if (nowUtc - _lastSweepAtUtc < SweepInterval)
			{
				return Array.Empty<SlowStatementFigures>();
			}

			_lastSweepAtUtc = nowUtc;
			var removed = new List<SlowStatementFigures>();
			// Expired entries are snapshotted before removal so the dictionary is not changed
			// while it is being enumerated.
			foreach (SlowStatementEntry entry in _entriesByStatementHash.Values.Where(e => IsExpired(e, nowUtc)).ToArray())
			{
				lock (entry)
				{
					// Figures are taken before removal so the caller can report the final values
					// of each removed shape.
					removed.Add(entry.ToFigures());
				}

				Remove(entry);
			}

			return removed;
		}
	}

	/// <summary>
	/// Removes the shapes with the smallest worst durations while the registry is above capacity.
	/// </summary>
	public SlowStatementEviction? EvictWhenTooLarge()
	{
		lock (_changeLock)
		{
			if (_entriesByStatementHash.Count <= _maximumEntries)
			{
				return null;
			}

			// Always positive here, since the count exceeds maximumEntries, which is at least
			// entriesAfterEviction. With 12 entries and a target of 8, 4 are removed.
			int toRemove = _entriesByStatementHash.Count - _entriesAfterEviction;
			// Shapes with the smallest worst duration go first. Among equal ones, the least
			// recently seen go first.
			SlowStatementEntry[] evicted = _entriesByStatementHash.Values
				.OrderBy(e => e.MaxMs)
				.ThenBy(e => e.LastSeenUtc)
				.Take(toRemove)
				.ToArray();
			foreach (SlowStatementEntry entry in evicted)
			{
				Remove(entry);
			}

			// Sorted ascending, so the last evicted entry holds the highest worst duration that
			// was dropped.
			return new(evicted.Length, evicted[^1].MaxMs);
		}
	}

	/// <summary>
	/// Runs <paramref name="action"/> while holding the entry of the raw text, when it is known.
	/// </summary>
	public void RunWhileEntryIsBusy(ulong rawTextHash, Action action)
	{
		if (_entriesByRawTextHash.TryGetValue(rawTextHash, out SlowStatementEntry? entry))
		{
			lock (entry)
			{
				action();
			}
		}
	}

	private bool IsExpired(SlowStatementEntry entry, DateTime nowUtc)
	{
		return nowUtc - entry.LastSeenUtc >= _lifetime;
	}

	private void Remove(SlowStatementEntry entry)
	{
		// Both indexes are cleared so the fast path cannot reach an entry that left the registry.
		_entriesByStatementHash.TryRemove(entry.StatementHash, out _);
		foreach (ulong rawTextHash in entry.RawTextHashes)
		{
			_entriesByRawTextHash.TryRemove(rawTextHash, out _);
		}
	}
}
