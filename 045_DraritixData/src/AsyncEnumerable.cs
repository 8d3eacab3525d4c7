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
