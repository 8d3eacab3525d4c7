namespace Draritix.Data;

/// <summary>
/// A small cache of boxed values by key with a fixed number of slots (<see cref="SlotCount"/>). A key always goes
/// to the same slot, chosen by <typeparamref name="THasher"/>; a key that lands on a slot taken by another key
/// replaces it (a purge). Used by <see cref="SparseArraySharedObjects"/> to share boxes of values that are too
/// varied for its permanent stores.
/// </summary>
/// <typeparam name="TKey">Type of the unboxed value.</typeparam>
/// <typeparam name="THasher">Hash and equality of the keys.</typeparam>
public sealed class TPurgableDictionary<TKey, THasher>
    where THasher : struct, IEqualityComparer<TKey>
{
    /// <summary>
    /// Number of slots; a power of two.
    /// </summary>
    public const int SlotCount = 4096;

    /// <summary>
    /// A key with its box; replaced as a whole so readers never see a half-written slot.
    /// </summary>
    private sealed class Entry
    {
        public Entry(TKey key, object value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; }

        public object Value { get; }
    }

    /// <summary>
    /// The slots.
    /// </summary>
    private readonly Entry[] slots = new Entry[SlotCount];

    /// <summary>
    /// Hash and equality of the keys.
    /// </summary>
    private readonly THasher hasher = default;

    private long hits;
    private long purges;
    private long cachedValues;

    /// <summary>
    /// Number of lookups answered with a stored box.
    /// </summary>
    public long Hits => Interlocked.Read(ref hits);

    /// <summary>
    /// Number of stored boxes replaced by a box of another key.
    /// </summary>
    public long Purges => Interlocked.Read(ref purges);

    /// <summary>
    /// Number of slots holding a box.
    /// </summary>
    public long GetCachedValues() => Interlocked.Read(ref cachedValues);

    /// <summary>
    /// Returns the stored box of a key equal to <paramref name="key"/>, or stores <paramref name="value"/> as the box
    /// of <paramref name="key"/> and returns it.
    /// </summary>
    public object GetOrStore(TKey key, object value)
    {
        int slot = hasher.GetHashCode(key) & (SlotCount - 1);
        Entry existing = Volatile.Read(ref slots[slot]);

        if (existing != null && hasher.Equals(existing.Key, key))
        {
            Interlocked.Increment(ref hits);

            return existing.Value;
        }

        Volatile.Write(ref slots[slot], new Entry(key, value));

        if (existing == null)
        {
            Interlocked.Increment(ref cachedValues);
        }
        else
        {
            Interlocked.Increment(ref purges);
        }

        return value;
    }
}
