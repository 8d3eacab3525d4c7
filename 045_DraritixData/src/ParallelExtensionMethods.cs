/*
 * Wraps a source sequence, or a YieldedResultSet's partitions, in a lazy iterator that fans each
 * item out through a selector across several parallel readers and merges the results into one
 * sequence. The public overloads only adapt their arguments: they fill in shuffle, the reader
 * limit and the selector shape, then build a ParallelSelectManyIterator. Its constructor checks
 * the arguments, picks the cancellation token and records trace codes for where that token came
 * from. No work runs until GetEnumerator, which reads the source into a list on every call and
 * passes it to ParallelSelectManyEnumerator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data
{
    // ReSharper disable once UnusedMember.Global

    // ReSharper disable once UnusedType.Global
    /// <summary>
    /// Parallel extension methods.
    /// </summary>
    // ReSharper disable once UnusedType.Global
    public static class ParallelExtensionMethods
    {
        // ReSharper disable once UnusedMember.Global

        /// <summary>
        /// Indicate. NotRecommended.
        /// </summary>
        [Obsolete("Use the signature with cancellation token instead.")]
        public static IEnumerable<ISparseArray> SelectManyParallel(
            this YieldedResultSet source,
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, 
            bool? shuffle,
            [System.Runtime.CompilerServices.CallerMemberName] string origin = null,
            int? outputCacheSizeMinOverride = null,
            int? outputCacheSizeMaxOverride = null)
        {
            // Passes null as the token, so the iterator uses the execution options' token, or none
            // if that is default. A null shuffle falls back to YieldedResultSet.Shuffle. A null
            // partition limit becomes 1, which the constructor keeps as a single reader rather
            // than widening it to 256.
            return
                new ParallelSelectManyIterator<PartitionData, ISparseArray>(
                    owner, executionOptions, sqlExecutionStep, 
                    shuffle ?? YieldedResultSet.Shuffle,
                    source.Data,
                    (data, cancellationToken) => data.Data.ToEnumerable(cancellationToken),
                    source.MaximumNumberOfParallelPartitions ?? 1,
                    null,
                    origin,
                    outputCacheSizeMinOverride,
                    outputCacheSizeMaxOverride);
        }

        /// <summary>
        /// Indicate. DefaultMethodForTrino.
        /// </summary>
        public static IEnumerable<ISparseArray> SelectManyParallel(
            this YieldedResultSet source, GlobalState owner, 
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, 
                bool shuffle, CancellationToken cancellationToken, 
                [System.Runtime.CompilerServices.CallerMemberName] string origin = null,
                int? outputCacheSizeMinOverride = null,
                int? outputCacheSizeMaxOverride = null)
        {
            // Each partition's Data is turned into a sequence with the token the selector is
            // given. If cancellationToken equals executionOptions.CancellationToken, the iterator
            // traces it as coming from the execution options rather than from the caller.
            return new ParallelSelectManyIterator<PartitionData, ISparseArray>(
                owner, executionOptions, sqlExecutionStep, 
                shuffle, source.Data, (data, ct) => data.Data.ToEnumerable(ct),
                source.MaximumNumberOfParallelPartitions ?? 1,
                cancellationToken,
                origin,
                outputCacheSizeMinOverride,
                outputCacheSizeMaxOverride);
        }

        /// <summary>
        /// Indicate. NotRecommended.
        /// </summary>
        [Obsolete("Use the signature with cancellation token instead.")]
        public static IEnumerable<TResult> SelectManyParallel<TSource, TResult>(
            this IEnumerable<TSource> source,
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool shuffle,
            Func<TSource, IEnumerable<TResult>> selector,
            int? maxParallelReaders,
            [System.Runtime.CompilerServices.CallerMemberName] string origin = null,
            int? outputCacheSizeMinOverride = null,
            int? outputCacheSizeMaxOverride = null)
        {
            // The selector must be checked here because the lambda below wraps it. The wrapper is
            // never null, so the iterator's own check cannot catch a missing selector. Without
            // this check, a null selector would only fail inside the lambda once enumeration
            // starts.
            if (selector == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenemd048", "Selector is missing.");
            }

            // The adapter drops the token, so this selector cannot react to cancellation itself.
            // Null is passed as the token, so the iterator falls back to the execution options'
            // token.
            return new ParallelSelectManyIterator<TSource, TResult>(
                owner, executionOptions, sqlExecutionStep,shuffle, source,
                (a, cancel) => selector(a), maxParallelReaders, null, origin,
                outputCacheSizeMinOverride,
                outputCacheSizeMaxOverride);
        }

        /// <summary>
        /// Indicate. DefaultMethodForTrino.
        /// </summary>
        public static IEnumerable<TResult> SelectManyParallel<TSource, TResult>(
            this IEnumerable<TSource> source,
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool shuffle,
            Func<TSource, CancellationToken, IEnumerable<TResult>> selector,
            int? maxParallelReaders,
            [System.Runtime.CompilerServices.CallerMemberName] string origin = null,
            int? outputCacheSizeMinOverride = null,
            int? outputCacheSizeMaxOverride = null)
        {
            // The selector is passed through unchanged. The token argument is null here as well,
            // so the resolution in the constructor decides which token applies.
            return new ParallelSelectManyIterator<TSource, TResult>(
                owner, executionOptions, sqlExecutionStep, shuffle, source, 
                selector,maxParallelReaders, null, origin,
                outputCacheSizeMinOverride,
                outputCacheSizeMaxOverride); ;
        }

        /// <summary>
        /// Reusable, lazy sequence that holds the settings for one parallel select-many. It can be
        /// enumerated more than once, and each enumeration builds a new enumerator over a fresh
        /// copy of the source.
        /// </summary>
        private class ParallelSelectManyIterator<TSource, TResult> : IEnumerable<TResult>, IDisposable
        {
            private readonly IEnumerable<TSource> source;
            private readonly bool shuffle;
            private readonly Func<TSource, CancellationToken, IEnumerable<TResult>> selector;
            private readonly int maxParallelReaders;

            private readonly GlobalState owner;
            private readonly ExecutionOptions executionOptions;
            private readonly SqlExecutionStep sqlExecutionStep;

            /// <summary>
            /// Resolved in the constructor from the explicit token, the execution options' token,
            /// or default, in that order of preference.
            /// </summary>
            private readonly CancellationToken externalCancellationToken;
            /// <summary>
            /// Trace code recording which of the three resolution branches chose the token; it is
            /// forwarded to the enumerator.
            /// </summary>
            private readonly string externalCancellationTokenCategory;
            /// <summary>
            /// Execution options Id when the token came from there, otherwise null.
            /// </summary>
            private readonly string externalCancellationTokenSource;
            /// <summary>
            /// A static field in a generic class is separate for each closed TSource/TResult pair.
            /// Ids are therefore unique only among iterators of the same type arguments.
            /// </summary>
            private static long enumeratorIdCounter;
            private long enumeratorId;
            private string origin;
            private readonly int? outputCacheSizeMinOverride;
            private readonly int? outputCacheSizeMaxOverride;

            public ParallelSelectManyIterator(
                GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                bool shuffle,
                IEnumerable<TSource> source,
                Func<TSource, CancellationToken, IEnumerable<TResult>> selector, int? calculatedMaxParallelReaders,
                CancellationToken? cancellationToken,
                string origin,
                int? outputCacheSizeMinOverride = null,
                int? outputCacheSizeMaxOverride = null
                )
            {
                this.outputCacheSizeMinOverride = outputCacheSizeMinOverride;
                this.outputCacheSizeMaxOverride = outputCacheSizeMaxOverride;

                // Checks raise DraritixSystemException with a fixed code so failures can be traced
                // to this spot; they run before any field but the cache overrides is set.
                if (source == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenemd010", "Source is missing.");
                }

                if (selector == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenemd011", "Selector is missing.");
                }

                this.owner = owner;
                this.executionOptions = executionOptions;
                this.sqlExecutionStep = sqlExecutionStep;

                // Interlocked keeps ids distinct when iterators are built concurrently; the first
                // iterator of each type pair gets 1.
                enumeratorId = Interlocked.Increment(ref enumeratorIdCounter);
                this.shuffle = shuffle;
                this.source = source;
                this.selector = selector;
                this.origin = origin;

                // Null means the overload supplied no token. An explicit token is kept even when
                // it matches the execution options' token; only its trace code differs.
                if (cancellationToken != null)
                {
                    externalCancellationToken = (CancellationToken)cancellationToken;
                    // CancellationToken equality compares the underlying source. A token obtained
                    // separately from the same source still counts as coming from the execution
                    // options.
                    if (cancellationToken == executionOptions.CancellationToken)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"PI #{enumeratorId:N0}: Initializing parallel reader with cancellation token from execution options.", "itgenpmr115", LoggingLevel.Debug, null, origin);
                        externalCancellationTokenCategory = "itgenpmr020";
                        externalCancellationTokenSource = executionOptions.Id.ToString();
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"PI #{enumeratorId:N0}: Initializing parallel reader with cancellation token passed to here.", "itgenpmr116", LoggingLevel.Debug, null, origin);
                        externalCancellationTokenCategory = "itgenpmr021";
                        externalCancellationTokenSource = null;
                    }
                }
                else if (executionOptions.CancellationToken != default(CancellationToken))
                {
                    externalCancellationToken = executionOptions.CancellationToken;
                    DraritixTrace.WriteLine(owner, executionOptions, $"PI #{enumeratorId:N0}: Initializing parallel reader with cancellation token from execution options.", "itgenpmr117", LoggingLevel.Debug, null, origin);
                    externalCancellationTokenCategory = "itgenpmr022";
                    externalCancellationTokenSource = executionOptions.Id.ToString();
                }
                else // default(CancellationToken)
                {
                    // Default means cancellation is never requested from outside.
                    externalCancellationToken = default(CancellationToken);
                    DraritixTrace.WriteLine(owner, executionOptions, $"PI #{enumeratorId:N0}: Initializing parallel reader with the default cancellation token.", "itgenpmr118", LoggingLevel.Debug, null, origin);
                    externalCancellationTokenCategory = "itgenpmr023";
                    externalCancellationTokenSource = null;
                }

                // A null limit compares false here under lifted comparison, so it skips this check
                // and reaches the defaulting step below.
                if (calculatedMaxParallelReaders < 0)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenemd024", "maxParallelReaders should be a non-negative number.");
                }

                // Null and zero both mean no limit was given. For example, a maxParallelReaders of
                // 0 or null becomes 256 readers, while the partition path's 1 is kept as is.
                if (calculatedMaxParallelReaders == null || calculatedMaxParallelReaders == 0)
                {
                    calculatedMaxParallelReaders = 256;
                }

                this.maxParallelReaders = (int)calculatedMaxParallelReaders;
            }

            #region IEnumerable<TResult> Members

            /// <summary>
            /// Builds a new enumerator on every call, so settings stay fixed while the source is
            /// re-read each time.
            /// </summary>
            public IEnumerator<TResult> GetEnumerator()
            {
                // The whole source is read up front, both to count the producers and to give the
                // enumerator an indexed list. A lazy or expensive source is fully evaluated before
                // any result is produced.
                var sources = source.ToList();

                // An empty source returns an empty enumerator without tracing or starting any
                // reader.
                if (sources.Count == 0)
                {
                    return Enumerable.Empty<TResult>().GetEnumerator();
                }

                // The producer count is also passed as a separate trailing argument to the trace
                // call.
                DraritixTrace.WriteLine(owner, executionOptions, $"PI #{enumeratorId:N0}: Use parallelization. Number of producers: {sources.Count:N0}, max. number of parallel readers: {maxParallelReaders:N0}.", "itgenpmr083", LoggingLevel.Debug, null, null, null, sources.Count);

                // The enumerator receives the resolved token together with its trace category and
                // source.
                return new ParallelSelectManyEnumerator<TSource, TResult>
                (
                    owner, executionOptions, sqlExecutionStep,
                    shuffle,
                    sources,
                    selector, maxParallelReaders, externalCancellationToken, 
                    externalCancellationTokenCategory,externalCancellationTokenSource,
                    outputCacheSizeMinOverride,outputCacheSizeMaxOverride
                );
            }

            #endregion

            #region IEnumerable Members

            /// <summary>
            /// The non-generic interface forwards to the generic GetEnumerator, so both routes
            /// behave the same.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion

            /// <summary>
            /// Disposes only the source, and only when it implements IDisposable; enumerators
            /// returned earlier are not touched. It is private and reachable only through the
            /// explicit interface implementation below.
            /// </summary>
            private void Dispose()
            {
                if (source is IDisposable disposable)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Disposing the enumerable.", "itgendsp021", LoggingLevel.Debug);

                    disposable.Dispose();
                }
            }

            /// <summary>
            /// Disposing through IDisposable is the only way callers can reach the cleanup above.
            /// </summary>
            void IDisposable.Dispose()
            {
                Dispose();
            }

        }
    }
}
