using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

using Antlr4.Runtime.Tree;

using Draritix.Basics;

#nullable enable

namespace Draritix.Sql.V1;

/// <summary>
/// Process-wide, thread-safe, bounded cache of parse trees, keyed by statement checksum.
/// </summary>
/// <remarks>
/// Memory is bounded by a cap in MiB with approximate LRU eviction down to a low-water mark.
/// Optionally, an entry is only admitted when its text has been seen before.
/// </remarks>
public sealed class ParseTreeCache
{
    // Estimated bytes per token of a cached entry.
    internal const int EntryOverheadBytesPerToken = 600;

    private const int DefaultMaximumMegabytes = 256;
    private const int DefaultSeenTextsMaximumEntries = 100000;

    // Low-water percentage of the maximum to evict down to.
    private const int LowWaterPercentage = 90;

    private const int ParseLockCount = 256;

    private static long processParseCount;

    private long estimatedBytes;
    private long accessCounter;
    private long evictedCount;
    private int maximumMegabytes;
    private int seenTextsMaximumEntries;
    private bool admissionOnSecondParseEnabled;
    private int admissionOnSecondParseAfterParses;

    private readonly ConcurrentDictionary<string, Entry> entries = new(StringComparer.Ordinal);
    private readonly object[] parseLocks = Enumerable.Range(0, ParseLockCount).Select(static _
                                                                                          => new object()).ToArray();

    // Eviction runs exactly once at a time.
    private readonly object evictionLock = new();

    // Guards the hashes of seen texts used for admission.
    private readonly object seenLock = new();
    private HashSet<long> currentSeenTexts = [];
    private HashSet<long> previousSeenTexts = [];

    /// <summary>
    /// Create a cache, initialized from RuntimeSettings.
    /// </summary>
    public ParseTreeCache()
    {
        var settings = RuntimeSettings.Current.Data.ParseTreeCache;

        this.MaximumMegabytes                = settings.MaximumMegabytes;
        this.AdmissionOnSecondParseEnabled   = settings.AdmissionOnSecondParseEnabled;
        this.SeenTextsMaximumEntries         = settings.SeenTextsMaximumEntries;
        this.AdmissionOnSecondParseAfterParses = settings.AdmissionOnSecondParseAfterParses;
    }

    /// <summary>
    /// Maximum approximate size of the cache in MiB (default 256; values below 1 use the default).
    /// </summary>
    public int MaximumMegabytes
    {
        get => this.maximumMegabytes;
        set => this.maximumMegabytes = value < 1
                            ? DefaultMaximumMegabytes
                            : value;
    }

    /// <summary>
    /// Whether an entry is only admitted when its text has been seen before.
    /// </summary>
    public bool AdmissionOnSecondParseEnabled
    {
        get => this.admissionOnSecondParseEnabled;
        set => this.admissionOnSecondParseEnabled = value;
    }

    /// <summary>
    /// When larger than 0, admission on second parse becomes active once the process has parsed more than this number of statements.
    /// </summary>
    public int AdmissionOnSecondParseAfterParses
    {
        get => this.admissionOnSecondParseAfterParses;
        set => this.admissionOnSecondParseAfterParses = value;
    }

    /// <summary>
    /// Whether admission on second parse currently applies.
    /// </summary>
    public bool AdmissionOnSecondParseActive => this.AdmissionOnSecondParseEnabled
                                                || this.AdmissionOnSecondParseAfterParses > 0
                                                && ProcessParseCount > this.AdmissionOnSecondParseAfterParses;

    public static long ProcessParseCount => Interlocked.Read(ref processParseCount);

    /// <summary>
    /// Maximum number of remembered seen texts (default 100,000; values below 1 use the default).
    /// </summary>
    public int SeenTextsMaximumEntries
    {
        get => this.seenTextsMaximumEntries;
        set => this.seenTextsMaximumEntries = value < 1
                             ? DefaultSeenTextsMaximumEntries
                             : value;
    }

    /// <summary>
    /// Number of remembered seen texts.
    /// </summary>
    public int SeenTextsCount
    {
        get
        {
            lock (this.seenLock)
            {
                return this.currentSeenTexts.Count + this.previousSeenTexts.Count;
            }
        }
    }

    public int Count => this.entries.Count;

    public long EstimatedBytes => Interlocked.Read(ref this.estimatedBytes);

    public long EvictedCount => Interlocked.Read(ref this.evictedCount);

    /// <summary>
    /// Token counts of 0 or below are charged as one token; for example, 1000 tokens estimate to
    /// 600000 bytes.
    /// </summary>
    public static long EstimateBytes(int tokenCount) => Math.Max(1, tokenCount) * (long) EntryOverheadBytesPerToken;

    /// <summary>
    /// Try to get the parse trees for <paramref name="checksum"/> from the cache. Updates the access time used for eviction.
    /// </summary>
    /// <param name="checksum">The checksum.</param>
    /// <param name="parseTrees">The cached parse trees when found.</param>
    /// <returns>Whether or not the cache hits.</returns>
    public bool TryGet(string checksum, [NotNullWhen(true)] out IParseTree[]? parseTrees)
    {
        if (this.entries.TryGetValue(checksum, out var entry))
        {
            // Interlocked.Increment gives a unique, increasing stamp; eviction orders entries by
            // it, and no clock is needed.
            Volatile.Write(ref entry.LastAccess, Interlocked.Increment(ref this.accessCounter));
            parseTrees = entry.ParseTrees;

            return true;
        }

        parseTrees = null;
        return false;
    }

    /// <summary>
    /// Object for use as a lock guarding the parse of one checksum.
    /// </summary>
    /// <param name="checksum">The checksum.</param>
    /// <returns>Parse-lock object.</returns>
    public object GetParseLock(string checksum) => this.parseLocks[(int) ((uint) StringComparer.Ordinal.GetHashCode(checksum) % (uint) ParseLockCount)];

    /// <summary>
    /// Add <paramref name="parseTrees"/> for the requested <paramref name="checksum"/> to the cache.
    /// </summary>
    /// <param name="checksum">The checksum.</param>
    /// <param name="parseTrees">The parse trees.</param>
    /// <param name="tokenCount">Number of tokens parsed, used to estimate the size.</param>
    /// <returns>Whether the entry was added.</returns>
    public bool Add(string checksum,
                    IParseTree[] parseTrees,
                    int tokenCount)
    {
        // Counted before any admission check, so statements that are rejected or too large also
        // move AdmissionOnSecondParseActive toward true.
        Interlocked.Increment(ref processParseCount);

        var entryBytes   = EstimateBytes(tokenCount);
        var maximumBytes = this.MaximumMegabytes * 1024L * 1024L;

        // Statement larger than the cache: not admitted.
        if (entryBytes > maximumBytes)
        {
            return false;
        }

        // On the first sighting the text is only remembered, not cached, so statements parsed once
        // do not push out repeated ones.
        if (this.AdmissionOnSecondParseActive
            && !this.TryAdmit(checksum))
        {
            return false;
        }

        // When two threads add the same checksum, only the first one is stored and counted in
        // estimatedBytes; the other gets false.
        if (!this.entries.TryAdd(checksum, new Entry(parseTrees, entryBytes, Interlocked.Increment(ref this.accessCounter))))
        {
            return false;
        }

        // Eviction starts only when this add pushes the total over the maximum, and it evicts down
        // to the low-water mark so that the next few adds do not trigger it again.
        if (Interlocked.Add(ref this.estimatedBytes, entryBytes) > maximumBytes)
        {
            this.Evict(maximumBytes);
        }

        return true;
    }

    /// <summary>
    /// Empties the cache and the seen texts.
    /// </summary>
    public void Clear()
    {
        lock (this.evictionLock)
        {
            foreach (var pair in this.entries)
            {
                // Entries added while Clear runs can remain, and their bytes stay counted.
                if (this.TryRemove(pair))
                {
                    Interlocked.Add(ref this.estimatedBytes, -pair.Value.Bytes);
                }
            }

            Interlocked.Exchange(ref this.evictedCount, 0);
        }

        lock (this.seenLock)
        {
            this.currentSeenTexts = [];
            this.previousSeenTexts = [];
        }
    }

    /// <summary>
    /// Registers the text as seen and returns whether it had been seen before.
    /// </summary>
    private bool TryAdmit(string text)
    {
        var hash = ComputeHash(text);

        lock (this.seenLock)
        {
            // Texts are compared by 64-bit hash only, so two different texts with the same hash
            // count as seen.
            if (this.currentSeenTexts.Contains(hash) || this.previousSeenTexts.Contains(hash))
            {
                return true;
            }

            // Two generations keep memory bounded: once the current set holds half the maximum, it
            // becomes the previous set and the older previous set is dropped. A text is therefore
            // remembered for at least half and at most all of SeenTextsMaximumEntries hashes.
            if (this.currentSeenTexts.Count >= Math.Max(1, this.SeenTextsMaximumEntries / 2))
            {
                this.previousSeenTexts = this.currentSeenTexts;

                this.currentSeenTexts = [];
            }

            this.currentSeenTexts.Add(hash);

            return false;
        }
    }

    /// <summary>
    /// Evicts least recently used entries until the estimated size is at or below the low-water mark.
    /// </summary>
    private void Evict(long maximumBytes)
    {
        // If another thread is already evicting, this call returns at once instead of waiting;
        // that thread keeps removing entries until the low-water mark, so the total can briefly
        // stay above the maximum.
        if (!Monitor.TryEnter(this.evictionLock))
        {
            return;
        }

        try
        {
            // Divides before multiplying, so the mark rounds down to a multiple of 90; with the
            // default 256 MiB (268435456 bytes) it comes to 241591860 bytes.
            var lowWaterBytes = maximumBytes / 100L * LowWaterPercentage;

            if (Interlocked.Read(ref this.estimatedBytes) <= lowWaterBytes)
            {
                return;
            }

            // Works on a copy, so entries added or touched during the sort are left alone until
            // the next eviction; a removed pair that another thread already dropped is skipped.
            var snapshot = this.entries.ToArray();

            // Sorts the copy by last access, oldest first, using a separate key array, because the
            // access stamps can change while the sort runs.
            Array.Sort(snapshot.Select(static pair => Volatile.Read(ref pair.Value.LastAccess)).ToArray(), snapshot);

            foreach (var pair in snapshot)
            {
                if (Interlocked.Read(ref this.estimatedBytes) <= lowWaterBytes)
                {
                    return;
                }

                // Removes only when key and entry both still match, so an entry that was already
                // removed is never subtracted twice.
                if (this.TryRemove(pair))
                {
                    Interlocked.Add(ref this.estimatedBytes, -pair.Value.Bytes);
                    Interlocked.Increment(ref this.evictedCount);
                }
            }
        }
        finally
        {
            Monitor.Exit(this.evictionLock);
        }
    }

    private bool TryRemove(KeyValuePair<string, Entry> pair)
        => ((ICollection<KeyValuePair<string, Entry>>) this.entries).Remove(pair);

    /// <summary>
    /// FNV-1a hash of the text.
    /// </summary>
    private static long ComputeHash(string text)
    {
        ulong hash = 14695981039346656037ul;

        foreach (var character in text)
        {
            hash ^= character;
            hash *= 1099511628211ul;
        }

        return (long) hash;
    }

    private sealed class Entry
    {
        public long LastAccess;

        public Entry(IParseTree[] parseTrees, long bytes, long lastAccess)
        {
            this.ParseTrees = parseTrees;
            this.Bytes      = bytes;
            this.LastAccess = lastAccess;
        }

        public IParseTree[] ParseTrees { get; }

        public long Bytes { get; }
    }
}
