/*
 * Keeps a dictionary from source strings to composed translation entries, guarded by a
 * ReaderWriterLockSlim that the constructor's caller supplies. Lookups take a read lock. Stores
 * take an upgradeable read lock and upgrade to a write lock only when the key is absent. Purge
 * clears everything under a write lock unless the caller opts out of locking. Owner and execution
 * options are only passed on to entry creation and AddSafe.
 */
using Draritix.Basics;

using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Caching definitions.
/// </summary>
public class ComposedTranslationCache
{
    /// <summary>
    /// Cache lock.
    /// </summary>
    private ReaderWriterLockSlim _cacheLock;

    /// <summary>
    /// Collection of memorized translations.
    /// </summary>
    private Dictionary<string, ComposedTranslationCacheEntry> transformations;


    public ComposedTranslationCache(ReaderWriterLockSlim cacheLock)
    {
        // Pre-sized for 1,000 entries so early inserts avoid repeated resizing; the dictionary
        // still grows past that.
        transformations = new Dictionary<string, ComposedTranslationCacheEntry>(capacity: 1_000);
        _cacheLock = cacheLock;
    }

    /// <summary>
    /// Purge the caches.
    /// </summary>
    public void Purge(bool applyLock)
    {
        // With applyLock false no lock is taken here, so the clear is synchronized only by
        // whatever lock the caller already holds.
        if (applyLock)
        {
            _cacheLock.EnterWriteLock();
        }

        try
        {
            if (transformations.Count > 0)
            {
                transformations.Clear();
            }
        }
        finally
        {
            if (applyLock)
            {
                _cacheLock.ExitWriteLock();
            }
        }
    }

    /// <summary>
    /// Try to find a memorized translation.
    /// </summary>
    public bool TryGetTranslation(
        GlobalState owner, ExecutionOptions executionOptions, 
        string source, 
        [NotNullWhen(true)] out string? translation,
        bool increaseCacheHits = true)
    {
        _cacheLock.EnterReadLock();

        ComposedTranslationCacheEntry? memorized;

        try
        {
            // The read lock covers only the lookup; a found entry is read and updated after the
            // lock is released.
            if (!transformations.TryGetValue(source, out memorized))
            {
                translation = null;
                return false;
            }
        }
        finally
        {
            _cacheLock.ExitReadLock();
        }

        // Passing false reads the translation without changing the entry's hit count.
        if (increaseCacheHits)
        {
            memorized.CacheHits++;
        }

        translation = memorized.Translation;
        return true;
    }

    /// <summary>
    /// Memorize a transformation.
    /// </summary>
    public void MemorizeTranslation(GlobalState owner, ExecutionOptions executionOptions, string source, string translation)
    {
        // An upgradeable read lock keeps the existence check and the insert together, so no other
        // writer can add the same key in between, while plain readers can still run during the
        // check.
        _cacheLock.EnterUpgradeableReadLock();

        try
        {
            if (!transformations.ContainsKey(source))
            {
                // The write lock is taken only for a missing key; an existing entry is kept and
                // the new translation is dropped, so the first stored translation for a source
                // wins.
                _cacheLock.EnterWriteLock();

                try
                {
                    transformations.AddSafe(owner, executionOptions, source, new ComposedTranslationCacheEntry(owner, executionOptions, translation));
                }
                finally
                {
                    _cacheLock.ExitWriteLock();
                }
            }
        }
        finally
        {
            _cacheLock.ExitUpgradeableReadLock();
        }
    }
}
