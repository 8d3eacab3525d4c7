using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;


namespace Draritix.Data;

/// <summary>
/// Helper methods to seamlessly integrate <see cref="IAsyncEnumerable{T}"/> with <code>.NET</code> Language INtegrated Query  (<code>LINQ</code>).
/// </summary>
public static class ParallelAsyncExtensionMethods
{
    /// <summary>
    /// Projects IAsyncEnumerables resulting from each element in a sequence of a YieldedResultSet and then flattening the resulting
    /// IAsyncEnumerables into one IAsyncEnumerable reading the enumerables in separate tasks.
    /// </summary>
    /// <param name="source">A sequence of YieldedResultSet to project.</param>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">sqlExecutionStep.</param>
    /// <param name="shuffle">Should the partitions be read in a random order? This helps minimizing processing time if partitions needs to execute something like a <code>COUNT(*)</code>.</param>
    /// <param name="cancellationToken">Token to listen to for cancellation requests. When progress isn't feasible, <see cref="OperationCanceledException"/> will be thrown.</param>
    /// <param name="origin">The method from where the call came, if called from another method.</param>
    /// <returns>
    /// An <see cref="IAsyncEnumerable{T}"/> whose elements are the result of invoking the one-to-many transform
    /// function on each element of an input sequence.
    /// </returns>
    /// <remarks>
    /// Differences with the implmentation in the .NET Framework 4.8:
    /// <ul>
    /// <li>Results are returned in order; no AsParallel, but Task to parallelize.</li>
    /// </ul>
    /// </remarks>
    public static IAsyncEnumerable<ISparseArray> SelectManyParallelAsync(
        this YieldedResultSet source,
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool shuffle,
        CancellationToken cancellationToken,
        [CallerMemberName]
        string? origin = null)
    {
        // Single-source reading on the consumer is always off in this overload.
        return
            source.SelectManyParallelAsync(
                owner,
                executionOptions,
                sqlExecutionStep,
                shuffle,
                false,
                cancellationToken,
                origin);
    }

    /// <summary>
    /// Projects IAsyncEnumerables resulting from each element in a sequence of a YieldedResultSet and then flattening the resulting
    /// IAsyncEnumerables into one IAsyncEnumerable reading the enumerables in separate tasks.
    /// </summary>
    /// <param name="source">A sequence of YieldedResultSet to project.</param>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">sqlExecutionStep.</param>
    /// <param name="shuffle">Should the partitions be read in a random order? This helps minimizing processing time if partitions needs to execute something like a <code>COUNT(*)</code>.</param>
    /// <param name="readSingleSourceOnConsumer">Should a single source be read on the consumer thread?</param>
    /// <param name="cancellationToken">Token to listen to for cancellation requests. When progress isn't feasible, <see cref="OperationCanceledException"/> will be thrown.</param>
    /// <param name="origin">The method from where the call came, if called from another method.</param>
    /// <returns>
    /// An <see cref="IAsyncEnumerable{T}"/> whose elements are the result of invoking the one-to-many transform
    /// function on each element of an input sequence.
    /// </returns>
    /// <remarks>
    /// Differences with the implmentation in the .NET Framework 4.8:
    /// <ul>
    /// <li>Results are returned in order; no AsParallel, but Task to parallelize.</li>
    /// </ul>
    /// </remarks>
    public static IAsyncEnumerable<ISparseArray> SelectManyParallelAsync(
        this YieldedResultSet source,
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool shuffle,
        bool readSingleSourceOnConsumer,
        CancellationToken cancellationToken,
        [CallerMemberName]
        string? origin = null)
    {
        // When the result set gives no maximum, one partition is read at a time. The partitions
        // are then consumed in sequence, though still through the iterator.
        return
            new ParallelAsyncSelectManyIterator<PartitionData, ISparseArray>(
                owner,
                executionOptions,
                sqlExecutionStep,
                shuffle,
                source.Data,
                partitionData => partitionData.Data,
                source.MaximumNumberOfParallelPartitions ?? 1,
                cancellationToken,
                origin,
                readSingleSourceOnConsumer);
    }

    /// <summary>
    /// Enumerates a number of added <see cref="IAsyncEnumerable{T}"/> simultaneously using a specified number of parallel operations.
    /// </summary>
    /// <typeparam name="TSource">Type of element to retrieve.</typeparam>
    /// <typeparam name="TResult">Type of element to return.</typeparam>
    private class ParallelAsyncSelectManyIterator<TSource, TResult> : IAsyncEnumerable<TResult>
    {
        private readonly IEnumerable<TSource> source;
        private readonly bool shuffle;
        /// <summary>
        /// This maps each partition to its own row stream. Each stream is enumerated by a separate
        /// reader.
        /// </summary>
        private readonly Func<TSource, IAsyncEnumerable<TResult>> selector;
        private readonly int maxParallelReaders;
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly SqlExecutionStep sqlExecutionStep;
        private readonly CancellationToken externalCancellationToken;
        private readonly string? externalCancellationTokenCategory;
        private readonly string? externalCancellationTokenSource;
        private readonly bool readSingleSourceOnConsumer;


        /// <summary>
        /// The constructor validates its arguments, settles which external cancellation token to
        /// use, and normalises the reader cap. No partition is touched until enumeration starts.
        /// </summary>
        public ParallelAsyncSelectManyIterator(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            bool shuffle,
            IEnumerable<TSource> source,
            Func<TSource, IAsyncEnumerable<TResult>> selector,
            int calculatedMaxParallelReaders,
            CancellationToken? cancellationToken,
            string? origin,
            bool readSingleSourceOnConsumer)
        {
            this.readSingleSourceOnConsumer = readSingleSourceOnConsumer;
            // This is stored before validation. It has no effect if a check below throws.
            if (source == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenemd038", "Source is missing.");
            }

            if (selector == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenemd039", "Selector is missing.");
            }

            this.owner = owner;
            this.executionOptions = executionOptions;
            this.sqlExecutionStep = sqlExecutionStep;
            this.shuffle = shuffle;
            this.source = source;
            this.selector = selector;

            CancellationToken autoCancellationToken;
            string autoCancellationTokenCategory;
            string? autoCancellationTokenSource;

            // The public overloads always pass a value here, so the else branch runs only when a
            // caller constructs the iterator with null.
            if (cancellationToken != null)
            {
                autoCancellationToken = cancellationToken.Value;

                // The nullable-to-token comparison is lifted. It is true only when a token was
                // given and it equals the options token.
                if (cancellationToken == executionOptions.CancellationToken)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Initializing parallel reader with cancellation token from execution options.", "itgenpmr119");

                    autoCancellationTokenCategory = "itgenpmr047";
                    autoCancellationTokenSource = executionOptions.Id.ToString();
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Initializing parallel reader with cancellation token passed to here.", "itgenpmr120");

                    autoCancellationTokenCategory = "itgenpmr048";
                    autoCancellationTokenSource = null;
                }
            }
            else
            {
                // With no token given, the execution options token is used if it is set. Otherwise
                // the default token is used, and it never cancels.
                if (executionOptions.CancellationToken != default)
                {
                    autoCancellationToken = executionOptions.CancellationToken;

                    DraritixTrace.WriteLine(owner, executionOptions, "Initializing parallel reader with cancellation token from execution options.", "itgenpmr121");

                    autoCancellationTokenCategory = "itgenpmr049";
                    autoCancellationTokenSource = executionOptions.Id.ToString();
                }
                else
                {
                    autoCancellationToken = default;

                    DraritixTrace.WriteLine(owner, executionOptions, "Initializing parallel reader with the default cancellation token.", "itgenpmr122");

                    autoCancellationTokenCategory = "itgenpmr050";
                    autoCancellationTokenSource = null;
                }
            }

            // These are kept only to be handed to each enumerator. The category and source values
            // tag its log output.
            externalCancellationToken = autoCancellationToken;
            externalCancellationTokenCategory = autoCancellationTokenCategory;
            externalCancellationTokenSource = autoCancellationTokenSource;

            // Zero is allowed and means unlimited. Negative values are rejected.
            if (calculatedMaxParallelReaders < 0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpmr051", "maxParallelReaders should be a non-negative number.");
            }

            if (calculatedMaxParallelReaders == 0)
            {
                // Zero becomes a cap of 256 concurrent readers. For example, 1000 partitions with
                // a cap of 0 are read at most 256 at a time.
                calculatedMaxParallelReaders = 256;
            }

 
            maxParallelReaders = calculatedMaxParallelReaders;
        }
        
        /// <inheritdoc />
        public IAsyncEnumerator<TResult> GetAsyncEnumerator(CancellationToken cancellationToken = default)
        {
            // The source is copied into a list once for each enumerator. Every GetAsyncEnumerator
            // call enumerates the source again, and the count and the shuffle work on this
            // snapshot.
            List<TSource> listOfSources = source.ToList();
            // With no partitions, an empty enumerator is returned straight away. No token is
            // resolved and nothing is traced.
            if (listOfSources.Count == 0)
            {
                return
                    AsyncEnumerable
                        .Empty<TResult>()
                        .GetAsyncEnumerator(cancellationToken);
            }

            string parallelCancellationTokenLogId;
            string? parallelCancellationTokenSource;

            // This picks the enumerator-level token. If the caller passes the execution options
            // token itself, it is logged with the execution id as its source.
            if (cancellationToken == executionOptions.CancellationToken)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Initializing parallel enumerator with cancellation token from execution options.", "itgenpmr123");

                parallelCancellationTokenLogId = "itgenpmr071";
                parallelCancellationTokenSource = executionOptions.Id.ToString();
                }
            else if (cancellationToken == default && executionOptions.CancellationToken != default)
            {
                cancellationToken = executionOptions.CancellationToken;

                DraritixTrace.WriteLine(owner, executionOptions, "Initializing parallel enumerator with cancellation token from execution options.", "itgenpmr125");

                parallelCancellationTokenLogId = "itgenpmr073";
                parallelCancellationTokenSource = executionOptions.Id.ToString();
            }
            else
            {
                // cancellationToken passed to this method may be the default cancellation token as well.
                DraritixTrace.WriteLine(owner, executionOptions, "Initializing parallel enumerator with cancellation token passed to here.", "itgenpmr124");

                parallelCancellationTokenLogId = "itgenpmr072";
                parallelCancellationTokenSource = null;
            }
            
            // Reading on the consumer is enabled only when the caller asked for it, there is
            // exactly one source, and StatementFixedCostControl.DisableSingleSourceOnConsumer is
            // not set. With two or more sources the parallel path is always used, whatever the
            // flag says. Both the constructor's token and the enumerator's token are passed on, so
            // either one can cancel the read.
            return
                new ParallelAsyncSelectManyEnumerator<TSource, TResult>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    shuffle,
                    listOfSources,
                    selector,
                    maxParallelReaders,
                    externalCancellationToken,
                    externalCancellationTokenCategory,
                    externalCancellationTokenSource,
                    cancellationToken,
                    parallelCancellationTokenLogId,
                    parallelCancellationTokenSource,
                    readSingleSourceOnConsumer
                    && listOfSources.Count == 1 // When not read single source on consumer, PeGeOx would not work since the connection is closed when the source is complete, even if not all data is read in PeGeOx.
                    && !StatementFixedCostControl.DisableSingleSourceOnConsumer);
        }
    }
}
