using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Data
{
    public static class AsyncEnumerable
    {
        /// <summary>
        /// The items of an asynchronous sequence as a sequence that waits for each item.
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(this IAsyncEnumerable<T> source, CancellationToken cancellationToken = default)
            => source.ToBlockingEnumerable(cancellationToken);

        /// <summary>
        /// The items of a sequence as an asynchronous sequence that stops with an <see cref="OperationCanceledException"/>
        /// when the execution options, or the enumeration, are cancelled (the rows of the XML providers' reads).
        /// </summary>
        public static async IAsyncEnumerable<T> ToAsyncEnumerableCancellableThrough<T>(this IEnumerable<T> source, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            CancellationToken executionCancellationToken = executionOptions?.CancellationToken ?? default;

            foreach (T item in source)
            {
                executionCancellationToken.ThrowIfCancellationRequested();
                cancellationToken.ThrowIfCancellationRequested();

                yield return item;
            }

            await Task.CompletedTask.ConfigureAwait(false);
        }

        /// <summary>
        /// The items of <paramref name="source"/>; once the enumeration ends, by its end, a break or an exception,
        /// <paramref name="callback"/> runs with the exception, or null when there was none.
        /// </summary>
        public static IEnumerable<T> Finally<T>(this IEnumerable<T> source, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Action<Exception> callback)
        {
            Exception failure = null;

            try
            {
                using IEnumerator<T> enumerator = source.GetEnumerator();

                while (true)
                {
                    try
                    {
                        if (!enumerator.MoveNext())
                        {
                            yield break;
                        }
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        throw;
                    }

                    yield return enumerator.Current;
                }
            }
            finally
            {
                callback?.Invoke(failure);
            }
        }

        /// <summary>
        /// The items of <paramref name="source"/>; once the enumeration ends, by its end, a break or an exception,
        /// <paramref name="callback"/> runs with the exception, or null when there was none.
        /// </summary>
        public static async IAsyncEnumerable<T> Finally<T>(this IAsyncEnumerable<T> source, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Func<Exception, Task> callback, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            Exception failure = null;

            try
            {
                await using IAsyncEnumerator<T> enumerator = source.GetAsyncEnumerator(cancellationToken);

                while (true)
                {
                    try
                    {
                        if (!await enumerator.MoveNextAsync().ConfigureAwait(false))
                        {
                            yield break;
                        }
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        throw;
                    }

                    yield return enumerator.Current;
                }
            }
            finally
            {
                if (callback != null)
                {
                    await callback(failure).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// The items of <paramref name="source"/>; once the enumeration ends, <paramref name="callback"/> runs with the
        /// number of items, their estimated size and the exception, if any.
        /// </summary>
        public static IEnumerable<T> Finally<T>(this IEnumerable<T> source, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Func<FinallyResult, ValueTask> callback)
        {
            long itemCount = 0;
            long estimatedSizeBytes = 0;
            DateTime? dateExceptionUtc = null;

            foreach (T item in source.Finally(owner, executionOptions, (Action<Exception>)(ex =>
            {
                if (ex != null)
                {
                    dateExceptionUtc = DateTime.UtcNow;
                }

                callback?.Invoke(new FinallyResult(itemCount, estimatedSizeBytes, ex, dateExceptionUtc)).AsTask().GetAwaiter().GetResult();
            })))
            {
                itemCount++;
                estimatedSizeBytes += Basics.SizeUtility.GetEstimateSizeBytes(owner, executionOptions, item);
                yield return item;
            }
        }

        /// <summary>
        /// The items of <paramref name="source"/>; once the enumeration ends, <paramref name="callback"/> runs with the
        /// number of items, their estimated size and the exception, if any.
        /// </summary>
        public static async IAsyncEnumerable<T> Finally<T>(this IAsyncEnumerable<T> source, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Func<FinallyResult, ValueTask> callback, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            long itemCount = 0;
            long estimatedSizeBytes = 0;

            await foreach (T item in source.Finally(owner, executionOptions, (Func<Exception, Task>)(ex =>
                callback == null ? Task.CompletedTask : callback(new FinallyResult(itemCount, estimatedSizeBytes, ex, ex == null ? null : DateTime.UtcNow)).AsTask()), cancellationToken).ConfigureAwait(false))
            {
                itemCount++;
                estimatedSizeBytes += Basics.SizeUtility.GetEstimateSizeBytes(owner, executionOptions, item);
                yield return item;
            }
        }

        /// <summary>
        /// One shared instance per T, which is enumerable, enumerator and disposable at the same
        /// time.
        /// </summary>
        public static IAsyncEnumerable<T> Empty<T>()
            => EmptyAsyncEnumerable<T>.Instance;
        
        class EmptyAsyncEnumerable<T> : IAsyncEnumerator<T>, IAsyncDisposable, IAsyncEnumerable<T>
        {
            // This may seem strange, but the enumerator can be enumerated multiple times and can therefore be stateless
            public static readonly EmptyAsyncEnumerable<T> Instance = new EmptyAsyncEnumerable<T>();

            public T Current
            {
                get
                {
                    // For reference and nullable types default is null, so Current always throws;
                    // for non-nullable value types it returns the default value.
                    T current = default(T);
                    if (current == null)
                    {
                        throw new InvalidOperationException();
                    }
                    return current;
                }
            }

            public ValueTask DisposeAsync()
                => default;

            public IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default)
            {
                // A cancelled token throws on creation; MoveNextAsync itself never checks it.
                cancellationToken.ThrowIfCancellationRequested();
                return Instance;
            }

            public ValueTask<bool> MoveNextAsync()
                => new(false);
        }
    }
}
