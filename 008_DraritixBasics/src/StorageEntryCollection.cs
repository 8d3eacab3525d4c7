using System.Collections.Concurrent;

namespace Draritix.Basics;

/// <summary>
/// A process-wide cache of entries by key. Each stored entry gets the lifetime of the collection
/// unless it has its own; entries past their lifetime are purged now and then when purging is
/// automatic.
/// </summary>
/// <typeparam name="TKey">Type of the key.</typeparam>
/// <typeparam name="TEntry">Type of the entries.</typeparam>
/// <typeparam name="TValue">Type of the values of the entries.</typeparam>
public class StorageEntryCollection<TKey, TEntry, TValue>
    where TEntry : StorageEntry<TValue>
{
    private readonly ConcurrentDictionary<TKey, TEntry> entries = new ConcurrentDictionary<TKey, TEntry>();

    private readonly int lifetimeSec;

    private readonly bool autoPurge;

    private readonly long? autoPurgeIntervalCount;

    private readonly long? autoPurgeIntervalSec;

    private long storesSincePurge;

    private long lastPurgeTicksUtc = DateTime.UtcNow.Ticks;

    /// <summary>
    /// Construct a collection.
    /// </summary>
    /// <param name="lifetimeSec">Lifetime of an entry that has no lifetime of its own.</param>
    /// <param name="autoPurge">Whether entries past their lifetime are purged when storing.</param>
    /// <param name="autoPurgeIntervalCount">Number of stores after which to purge; null for no limit.</param>
    /// <param name="autoPurgeIntervalSec">Seconds after which to purge again; null for no limit.</param>
    protected StorageEntryCollection(int lifetimeSec, bool autoPurge, long? autoPurgeIntervalCount, long? autoPurgeIntervalSec)
    {
        this.lifetimeSec = lifetimeSec;
        this.autoPurge = autoPurge;
        this.autoPurgeIntervalCount = autoPurgeIntervalCount;
        this.autoPurgeIntervalSec = autoPurgeIntervalSec;
    }

    /// <summary>
    /// Number of entries.
    /// </summary>
    public int Count => entries.Count;

    /// <summary>
    /// Whether <see cref="Store"/> stores; when off, storing does nothing.
    /// </summary>
    public bool StoreEnabled { get; set; } = true;

    /// <summary>
    /// Whether <see cref="LookupEntry"/> looks up; when off, it finds nothing.
    /// </summary>
    public bool LookupEnabled { get; set; } = true;

    /// <summary>
    /// Looks up the entry stored under the key, also when it is past its lifetime.
    /// </summary>
    /// <returns>The entry, or null when none is stored.</returns>
    public TEntry LookupEntry(TKey key)
    {
        return LookupEnabled && entries.TryGetValue(key, out TEntry entry) ? entry : null;
    }

    /// <summary>
    /// Stores the entry under the key, replacing an entry stored earlier.
    /// </summary>
    public void Store(GlobalState owner, ExecutionOptions executionOptions, TKey key, TEntry entry)
    {
        if (!StoreEnabled)
        {
            return;
        }

        entry.PurgeableAfterUtc ??= DateTime.UtcNow.AddSeconds(lifetimeSec);

        entries[key] = entry;

        long stores = Interlocked.Increment(ref storesSincePurge);

        if (autoPurge
            && ((autoPurgeIntervalCount.HasValue && stores >= autoPurgeIntervalCount.Value)
                || (autoPurgeIntervalSec.HasValue && DateTime.UtcNow.Ticks - Interlocked.Read(ref lastPurgeTicksUtc) >= TimeSpan.FromSeconds(autoPurgeIntervalSec.Value).Ticks)))
        {
            Purge(owner, executionOptions);
        }
    }

    /// <summary>
    /// Removes the entries past their lifetime.
    /// </summary>
    /// <returns>Number of entries removed.</returns>
    public int Purge(GlobalState owner, ExecutionOptions executionOptions)
    {
        Interlocked.Exchange(ref storesSincePurge, 0);
        Interlocked.Exchange(ref lastPurgeTicksUtc, DateTime.UtcNow.Ticks);

        int removed = 0;

        foreach (KeyValuePair<TKey, TEntry> pair in entries)
        {
            if (pair.Value.IsPurgeable() && ((ICollection<KeyValuePair<TKey, TEntry>>)entries).Remove(pair))
            {
                removed++;
            }
        }

        if (removed > 0)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Purged {removed:N0} entries of '{GetType().Name}', {entries.Count:N0} left.", "itgensec001", LoggingLevel.Debug);
        }

        return removed;
    }
}
