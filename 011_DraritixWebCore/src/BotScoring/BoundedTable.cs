#nullable enable

using System;
using System.Numerics;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// A bounded open addressing table without locks, where eviction takes place by overwriting the least recently
/// seen of the entries in the probe window of a new key.
/// </summary>
/// <typeparam name="TEntry"> The stored entry type, a class holding a <see cref="BoundedTableEntry.Key" />. </typeparam>
public sealed class BoundedTable<TEntry>
    where TEntry : BoundedTableEntry
{
    private const int BucketSize = 4;

    private readonly TEntry[] entries;

    private readonly int bucketMask;

    /// <summary>
    /// Constructs a table which will never hold more than <paramref name="capacity" /> entries (rounded up to the
    /// next power of two).
    /// </summary>
    /// <param name="capacity"> The maximum number of entries. </param>
    public BoundedTable(
        int capacity)
    {
        // Clamped before rounding so the cast to uint never sees a negative value and the size
        // stays a power of two, for example 1000 gives 1024.
        int size = (int)BitOperations.RoundUpToPowerOf2(
            (uint)Math.Clamp(capacity, 16, 16_777_216));

        entries = new TEntry[size];
        // With 1024 entries and buckets of 4 this gives 256 buckets and a mask of 255, which only
        // works because the size is a power of two of at least 16.
        bucketMask = (size / BucketSize) - 1;
    }

    /// <summary>
    /// The maximum number of entries.
    /// </summary>
    public int Capacity => entries.Length;

    /// <summary>
    /// The entry of the key, marked as seen now; when the key is absent a new entry from
    /// <paramref name="create" /> takes an empty place in the probe window of the key, or else the
    /// place of the least recently seen entry there. Two threads adding the same key at once may
    /// each create an entry; one of them stays.
    /// </summary>
    /// <param name="key"> The key, a well distributed hash. </param>
    /// <param name="nowTicks"> The current moment in ticks. </param>
    /// <param name="create"> Creates the entry of a key. </param>
    /// <param name="created"> Whether the entry was created by this call. </param>
    public TEntry GetOrAdd(
        ulong key,
        long nowTicks,
        Func<ulong, TEntry> create,
        out bool created)
    {
        int start = (int)(key & (ulong)bucketMask) * BucketSize;
        int victim = start;
        bool victimIsEmpty = false;
        long oldestTicks = long.MaxValue;

        for (int i = start; i < start + BucketSize; i++)
        {
            TEntry? entry = System.Threading.Volatile.Read(ref entries[i]);

            if (entry is null)
            {
                if (!victimIsEmpty)
                {
                    victim = i;
                    victimIsEmpty = true;
                }

                continue;
            }

            if (entry.Key == key)
            {
                entry.Touch(nowTicks);
                created = false;

                return entry;
            }

            if (!victimIsEmpty && entry.LastSeenTicks < oldestTicks)
            {
                oldestTicks = entry.LastSeenTicks;
                victim = i;
            }
        }

        TEntry fresh = create(key);
        fresh.Touch(nowTicks);
        System.Threading.Volatile.Write(ref entries[victim], fresh);
        created = true;

        return fresh;
    }
}
