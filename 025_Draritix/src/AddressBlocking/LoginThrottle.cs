using System.Collections.Concurrent;

namespace AddressBlocking;

// Per-username backoff after failed logon attempts. An entry that has seen
// no failure during EntryLifetime starts counting again from zero.

internal static class LoginThrottle
{
	/// <summary>
	/// When the count of tracked names reaches this limit, the next attempt purges entries first.
	/// </summary>
	internal const int MaxTrackedUsers = 10000;

	private const int MaxUserNameLength = 128;

	// Attempts up to this count get a short delay.
	private const int ShortDelayAttempts = 5;

	internal static readonly TimeSpan EntryLifetime = TimeSpan.FromMinutes(30);

	internal static readonly TimeSpan MaxBackoffDelay = TimeSpan.FromMinutes(5);

	/// <summary>
	/// Keys are already normalized, so an ordinal comparison is enough.
	/// </summary>
	private static readonly ConcurrentDictionary<string, AttemptRecord> users
		= new(StringComparer.Ordinal);

	// Backoff delay = 0, 1 s, 5 s (up to 5 previous attempts), then
	// 15 s, 30 s, 60 s, 120 s, 240 s and finally MaxBackoffDelay.
	internal static TimeSpan GetBackoffDelay(int previousAttempts)
	{
		if (previousAttempts <= ShortDelayAttempts)
		{
			if (previousAttempts <= 0)
			{
				return TimeSpan.Zero;
			}

			return previousAttempts == 1 ? TimeSpan.FromSeconds(1) : TimeSpan.FromSeconds(5);
		}

		// Counts 6 to 10 double from 15 s: 15 << (6-6) = 15 s, and 15 << (10-6) = 240 s. From 11
		// on the delay is the fixed cap.
		if (previousAttempts < 11)
		{
			return TimeSpan.FromSeconds(15 << (previousAttempts - 6));
		}

		return MaxBackoffDelay;
	}

	/// <summary>
	/// Maps blank or null names to the empty string, so all such attempts share one entry. The trim
	/// and lower-casing make "Bob " and "bob" count together. Names are cut to 128 characters.
	/// </summary>
	internal static string NormalizeUserName(string userName)
	{
		if (string.IsNullOrWhiteSpace(userName))
		{
			return String.Empty;
		}

		var norm = userName.Trim().ToLowerInvariant();
		return norm.Length <= MaxUserNameLength ? norm
				: norm.Substring(0, MaxUserNameLength);
	}

	// Records a failed attempt and returns the number of failures including
	// this one plus the delay, based on the failures before this one, that the
	// caller should apply before responding.
	internal static (int attemptCount, TimeSpan delay) RegisterAttempt(string userName, DateTime nowUtc)
	{
		var key = NormalizeUserName(userName);
		// Purging runs before the lookup, so a record may be dropped by a concurrent purge while
		// it is being updated here.
		PurgeIfTooMany(nowUtc);

		var entry = users.GetOrAdd(key, _ => new AttemptRecord());
		// The record is mutable, so reads and writes of its two fields happen under its own lock.
		lock (entry)
		{
			// A gap of EntryLifetime or more since the last failure restarts the count. The first
			// failure after the gap gets no delay.
			if (entry.AttemptCount > 0 && nowUtc - entry.LastAttemptUtc >= EntryLifetime)
			{
				entry.AttemptCount = 0;
			}

			var previous = entry.AttemptCount;
			// The count saturates at int.MaxValue instead of wrapping negative.
			if (entry.AttemptCount < int.MaxValue)
			{
				entry.AttemptCount++;
			}
			entry.LastAttemptUtc = nowUtc;

			return (entry.AttemptCount, GetBackoffDelay(previous));
		}
	}

	internal static int TrackedUserCount
	{
		get { return users.Count; }
	}

	internal static void ResetAll()
	{
		users.Clear();
	}

	private static void PurgeIfTooMany(DateTime nowUtc)
	{
		if (users.Count < MaxTrackedUsers)
		{
			return;
		}

		// Expired entries are removed first. If the dictionary is still full, the entries with the
		// fewest failures are dropped until it is below the limit.
		foreach (var kv in users.Where(kv => nowUtc - kv.Value.LastAttemptUtc >= EntryLifetime).ToList())
		{
			users.TryRemove(kv);
		}

		if (users.Count >= MaxTrackedUsers)
		{
			foreach (var kv in users.OrderBy(kv => kv.Value.AttemptCount).ThenBy(kv => kv.Value.LastAttemptUtc)
				.Take(users.Count - MaxTrackedUsers + 1).ToList())
			{
				users.TryRemove(kv);
			}
		}
	}

	internal sealed class AttemptRecord
	{
		public int AttemptCount { get; set; }

		public DateTime LastAttemptUtc { get; set; }
	}
}
