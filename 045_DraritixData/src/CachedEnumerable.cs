/*
 * Lets several enumerators, possibly on different threads, share one pass over a source. Items are
 * appended to a shared list as they are read, and the source is read only past what the list
 * already holds. A usage count tracks live enumerators, and the last one to be disposed releases
 * the source enumerator. A later enumerator re-creates it and skips the cached items, which
 * requires the source to yield the same items each time. Once the source is exhausted, it and its
 * enumerator are disposed and all reads come from the list. CachedFullEnumerable instead reads the
 * whole source into a list on first enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Implements a cached enumeration, so enumeration is ensured now to be executed on the source always from the start.
    /// </summary>
    /// <typeparam name="T">Class being enumerated in the cache.</typeparam>
    public class CachedEnumerable<T> : IEnumerable<T>
    {
        private readonly GlobalState _owner;
        private readonly ExecutionOptions _executionOptions;
        /// <summary>
        /// One cache per CachedEnumerable instance; every enumerator this instance hands out shares
        /// it, so items read by one enumerator are visible to the others.
        /// </summary>
        private readonly CachedEnumerableCache _cache;

        /// <summary>
        /// The source is enumerated lazily, shared by all enumerators created from this instance,
        /// and read again only past the cached items if released before completion.
        /// </summary>
        public CachedEnumerable(
              GlobalState            owner
            , ExecutionOptions       executionOptions
            , IEnumerable<T>         enumerable
        )
        {
            if (enumerable == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgencee001", "Enumerable missing.");
            }

            this._owner = owner;
            _executionOptions = executionOptions;

            this._cache = new CachedEnumerableCache(
                owner
                , executionOptions
                , enumerable
            );
        }

        public IEnumerator<T> GetEnumerator()
            => new CachedEnumerator(
                   this._owner
                   , _executionOptions
                   , this._cache
               );

        System.Collections.IEnumerator
            System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// State shared by all enumerators of one instance: the list of items read so far, the
        /// single source enumerator, and how many enumerators are still undisposed.
        /// </summary>
        private class CachedEnumerableCache
        {
            private readonly GlobalState _owner;
            private readonly ExecutionOptions _executionOptions;
            /// <summary>
            /// Guards creation of the source enumerator in the CachedEnumerator constructor; reads
            /// from the source and its disposal lock backingCache instead.
            /// </summary>
            public readonly object enumeratorLock = new object();
            public readonly List<T> backingCache = new List<T>();
            public IEnumerator<T> enumerator;
            public IEnumerable<T> enumerable;
            /// <summary>
            /// Set once the source reports no more items; after that, enumerable and enumerator are
            /// null and all reads come from backingCache.
            /// </summary>
            public bool entireEnumerableCached = false;
            private int _usage = 0;

            public CachedEnumerableCache(
                  GlobalState            owner
                , ExecutionOptions       executionOptions
                , IEnumerable<T>         enumerable
            )
            {
                this._owner = owner;
                this._executionOptions = executionOptions;
                this.enumerable = enumerable;
            }

            public void IncrementUsage()
            {
                Interlocked.Increment(ref _usage);
            }

            /// <summary>
            /// Called by each CachedEnumerator once; when the count reaches zero, the source
            /// enumerator is disposed and set to null, so the next enumerator created re-creates
            /// it.
            /// </summary>
            public void Dispose()
            {
                int usage = Interlocked.Decrement(ref _usage);

                if (usage == 0)
                {
                    if (enumerator != null)
                    {
                        DraritixTrace.WriteLine(
                              _owner
                            , _executionOptions
                            , "Disposing the cache enumerator."
                            , "itgendsp011"
                        );
                        lock (backingCache)
                        {
                            enumerator.Dispose();
                            enumerator = null;
                        }
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                          _owner
                        , _executionOptions
                        , $"Not disposing the cache enumerator since it is still in use {usage:N0} times."
                        , "itgendsp012"
                    );
                }
            }
        }

        private class CachedEnumerator : IEnumerator<T>
        {
            private readonly GlobalState _owner;
            private readonly ExecutionOptions _executionOptions;
            private CachedEnumerableCache _cache;
            private int _currentIndex;
            private T? _current = default(T);
            private bool _isDisposed = false;

            public CachedEnumerator(
                  GlobalState _owner
                , ExecutionOptions _executionOptions
                , CachedEnumerableCache cachedEnumerable
            )
            {
                this._owner = _owner;
                this._executionOptions = _executionOptions;

                this._cache = cachedEnumerable;

                // The source enumerator is created under lock by the first enumerator, or again
                // after it was released, skipping the cached items; later ones reuse it. After full
                // caching it is null and no longer needed.
                if (!this._cache.entireEnumerableCached
                    && this._cache.enumerator == null
                   )
                {
                    lock (this._cache.enumeratorLock)
                    {
                        if (this._cache.enumerator == null)
                        {
                            if (cachedEnumerable.enumerable == null)
                            {
                                throw new DraritixSystemException(_owner, _executionOptions, "itgencee009", "Invalid condition. All data already cached.");
                            }

                            this._cache.enumerator = this._cache.enumerable.GetEnumerator();

                            // Fast-forwards the new source enumerator past the items already
                            // cached. For example, with 3 cached items it moves 3 times, so the
                            // next read returns the fourth item. The loop also stops early if the
                            // source now yields fewer items.
                            for (int i = 0; i < this._cache.backingCache.Count && this._cache.enumerator.MoveNext(); i++)
                            {
                            }
                        }
                    }
                }

                // Counted only after construction succeeds, so an enumerator that threw in the
                // constructor does not keep the source enumerator alive.
                cachedEnumerable.IncrementUsage();
            }

            public T Current
            {
                get
                {
                    T currentx = this._current;
                    // A null current value throws. For reference types, this happens before the
                    // first MoveNext, after MoveNext returns false, and for null items. For value
                    // types, default values such as 0 are not null and are returned.
                    if (currentx == null)
                    {
                        throw new DraritixSystemException(_owner, _executionOptions, "itgencee010", "Missing current value.");
                    }
                    return currentx;
                }
                private set => this._current = value;
            }

            object? System.Collections.IEnumerator.Current
            {
                get
                {
                    T currentx = this.Current;
                    if (currentx == null)
                    {
                        throw new DraritixSystemException(_owner, _executionOptions, "itgencee008", "Missing current value.");
                    }
                    return currentx;
                }
            }

            public void Dispose()
            {
                // The flag makes repeated Dispose calls decrement the shared usage count only once
                // per enumerator.
                if (!this._isDisposed)
                {
                    this._cache.Dispose();
                    this._isDisposed = true;
                }
            }

            public bool MoveNext()
            {
                if (TryGetNext(this._owner, this._executionOptions, this._currentIndex, out T next))
                {
                    this.Current = next;
                    this._currentIndex++;
                    return true;
                }

                // The current value is cleared after the end, so Current throws afterwards for
                // reference types.
                this.Current = default(T);
                return false;
            }

            /// <summary>
            /// Only the index is rewound; because all items read so far stay in the cache,
            /// enumeration restarts from the first cached item without reading the source again.
            /// </summary>
            public void Reset()
            {
                this._currentIndex = 0;
            }

            private bool TryGetNext(
                  GlobalState owner
                , ExecutionOptions executionOptions
                , int index
                , out T item
            )
            {
                if (this._cache.backingCache == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgencee002", "Backing cache not initialized.");
                }
                
                // Fast path without a lock: an index already in the list is served directly from
                // the cache.
                if (index < this._cache.backingCache.Count)
                {
                    item = this._cache.backingCache[index];
                    return true;
                }

                if (!this._cache.entireEnumerableCached)
                {
                    // Only one thread at a time advances the source and appends to the list, so
                    // each source item is added once and in order.
                    lock (this._cache.backingCache)
                    {
                        // inside lock, check again
                        if (!this._cache.entireEnumerableCached)
                        {
                            // While waiting for the lock, maybe something changed.
                            if (index < this._cache.backingCache.Count)
                            {
                                item = this._cache.backingCache[index];
                                return true;
                            }

                            if (this._cache.enumerator == null)
                            {
                                throw new DraritixSystemException(_owner, _executionOptions, "itgencee003", "Enumerator not initialized.");
                            }

                            // Each successful MoveNext appends exactly one item, so an enumerator
                            // at index n receives the item at position n. For example, an
                            // enumerator at index 5 with 5 cached items reads the sixth item from
                            // the source.
                            if (this._cache.enumerator.MoveNext())
                            {
                                item = this._cache.enumerator.Current;
                                this._cache.backingCache.Add(item);
                                return true;
                            }
                        }

                        // Reached when the source is exhausted, or when another thread already
                        // marked it complete; in the second case enumerable and enumerator are
                        // already null and the disposals below are skipped.
                        this._cache.entireEnumerableCached = true;

                        if (this._cache.enumerable is IDisposable disposableEnumerable)
                        {
                            DraritixTrace.WriteLine(
                                  owner
                                , executionOptions
                                , "Disposing the cache enumerable."
                                , "itgendsp013"
                            );
                            disposableEnumerable.Dispose();
                        }

                        // The source is released once it is fully cached, which also makes later
                        // enumerators skip creating a source enumerator.
                        this._cache.enumerable = null;

                        if (this._cache.enumerator is IDisposable disposableEnumerator)
                        {
                            DraritixTrace.WriteLine(
                                  owner
                                , executionOptions
                                , "Disposing the cache enumerator."
                                , "itgendsp014"
                            );
                            disposableEnumerator.Dispose();
                        }

                        this._cache.enumerator = null;
                    }
                }

                // The source may have been completed by another thread after the first count check.
                if (index < this._cache.backingCache.Count)
                {
                    item = this._cache.backingCache[index];
                    return true;
                }

                item = default(T);
                return false;
            }
        }
    }

    /// <summary>
    /// Ensures a cached enumeration is done in whole, so enumeration is ensured now to be executed on the source always from the start.
    /// </summary>
    /// <typeparam name="T">Class being enumerated in the cache.</typeparam>
    public class CachedFullEnumerable<T> : IEnumerable<T>
    {
        private IEnumerable<T> enumerable;
        public CachedFullEnumerable(
                  GlobalState      owner
                , ExecutionOptions executionOptions
                , IEnumerable<T>   enumerable
            )
        {
            if (enumerable == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgencee004", "Enumerable missing.");
            }

            this.enumerable = enumerable;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The first enumeration replaces the source with a list holding all its items, so
            // later enumerations reuse that list instead of reading the source again.
            enumerable = enumerable.ToList();

            foreach (T item in enumerable)
            {
                yield return item;
            }
        }

        System.Collections.IEnumerator
            System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
