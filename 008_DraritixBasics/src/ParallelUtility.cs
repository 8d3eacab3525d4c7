using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Basics;

/// <summary>
/// Parallel loops in which a failing element does not stop the others: the failures of all
/// elements are raised together once the loop is done.
/// </summary>
public static class ParallelUtility
{
    /// <summary>
    /// Runs <paramref name="body"/> for each element of <paramref name="source"/> in parallel. After
    /// all elements have run, the exceptions of the failed ones are thrown together in one
    /// <see cref="AggregateException"/>; a cancellation stops the loop with an
    /// <see cref="OperationCanceledException"/>.
    /// </summary>
    /// <param name="parallelOptions">Degree of parallelism and cancellation; null for the default degree and the cancellation of the execution options.</param>
    /// <param name="body">Work on one element, with the loop state and the position of the element in the order taken.</param>
    /// <param name="shuffle">Whether the elements are taken in random order, so that the same element (such as a partition) is not always served last.</param>
    /// <param name="useFullUpdateCapacity">Whether all workers that <paramref name="parallelOptions"/> allows may run; else at most one for each processor.</param>
    /// <param name="impersonate">Whether the workers run in the execution context of the caller (its identity and asynchronous local values); else the workers start without it.</param>
    public static void ForEachWithAggregatedExceptions<T>(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<T> source, ParallelOptions parallelOptions, Action<T, ParallelLoopState, long> body, bool shuffle = false, bool useFullUpdateCapacity = true, bool impersonate = true)
    {
        T[] elements = source.ToArray();

        if (shuffle)
        {
            Random.Shared.Shuffle(elements);
        }

        parallelOptions ??= new ParallelOptions { CancellationToken = executionOptions?.CancellationToken ?? CancellationToken.None };

        int maximumDegree = parallelOptions.MaxDegreeOfParallelism;

        if (!useFullUpdateCapacity && (maximumDegree <= 0 || maximumDegree > Environment.ProcessorCount))
        {
            maximumDegree = Environment.ProcessorCount;
        }

        ParallelOptions options = new()
        {
            MaxDegreeOfParallelism = maximumDegree,
            CancellationToken = parallelOptions.CancellationToken,
            TaskScheduler = parallelOptions.TaskScheduler
        };

        ConcurrentQueue<Exception> exceptions = new();

        void RunOne(T element, ParallelLoopState loopState, long index)
        {
            try
            {
                body(element, loopState, index);
            }
            catch (Exception exception)
            {
                exceptions.Enqueue(exception);
            }
        }

        AsyncFlowControl? suppressedFlow = impersonate || ExecutionContext.IsFlowSuppressed() ? null : ExecutionContext.SuppressFlow();

        try
        {
            Parallel.ForEach(elements, options, RunOne);
        }
        finally
        {
            suppressedFlow?.Undo();
        }

        if (!exceptions.IsEmpty)
        {
            throw new AggregateException(exceptions);
        }
    }

    /// <summary>
    /// Runs <paramref name="body"/> for each element of <paramref name="source"/> with at most <paramref name="maximumWorkers"/>
    /// at once and returns when all have run, as <see cref="ForEachWithAggregatedExceptions"/>. With a <paramref name="weight"/>
    /// the heaviest elements are started first (before any shuffle). With one worker and <paramref name="synchronousExecutionSingleWorker"/>
    /// the elements run one after another on the calling thread. With <paramref name="maintainTransactionContext"/> the workers keep
    /// the execution context of the caller.
    /// </summary>
    public static void ForEachBlocking<T>(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<T> source, int maximumWorkers, Action<T, long> body, Func<T, long> weight = null, bool synchronousExecutionSingleWorker = false, bool maintainTransactionContext = false, bool shufflePartitions = false)
    {
        IEnumerable<T> elements = weight == null ? source : source.OrderByDescending(weight);

        if (synchronousExecutionSingleWorker && maximumWorkers == 1)
        {
            long index = 0;

            foreach (T element in shufflePartitions ? elements.OrderBy(_ => Random.Shared.Next()) : elements)
            {
                executionOptions?.CancellationToken.ThrowIfCancellationRequested();
                body(element, index++);
            }

            return;
        }

        ForEachWithAggregatedExceptions(owner, executionOptions, elements, new ParallelOptions { MaxDegreeOfParallelism = maximumWorkers > 0 ? maximumWorkers : -1, CancellationToken = executionOptions?.CancellationToken ?? CancellationToken.None }, (element, _, index) => body(element, index), shufflePartitions, true, maintainTransactionContext);
    }
}
