// net48 polyfills: ReferenceEqualityComparer (.NET 5), Enumerable.Shuffle (.NET 10) and ToBlockingEnumerable (.NET 7).
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace System.Collections.Generic
{
    /// <summary>
    /// Compares objects by reference only.
    /// </summary>
    internal sealed class ReferenceEqualityComparer : IEqualityComparer<object>, IEqualityComparer
    {
        private ReferenceEqualityComparer()
        {
        }

        /// <summary>The one instance.</summary>
        public static ReferenceEqualityComparer Instance { get; } = new ReferenceEqualityComparer();

        /// <summary>Whether both are the same object.</summary>
        public new bool Equals(object x, object y) => ReferenceEquals(x, y);

        /// <summary>The hash of the object's identity.</summary>
        public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
    }
}

namespace System.Linq
{
    internal static class EnumerablePolyfills
    {
        /// <summary>The elements in a random order.</summary>
        public static IEnumerable<TSource> Shuffle<TSource>(this IEnumerable<TSource> source)
        {
            TSource[] elements = source.ToArray();
            var random = new Random();

            for (int index = elements.Length - 1; index > 0; index--)
            {
                int other = random.Next(index + 1);
                (elements[index], elements[other]) = (elements[other], elements[index]);
            }

            return elements;
        }
    }
}

namespace System.Threading.Tasks
{
    internal static class TaskAsyncEnumerableExtensions
    {
        /// <summary>Enumerates the asynchronous sequence, blocking on each element.</summary>
        public static IEnumerable<T> ToBlockingEnumerable<T>(this IAsyncEnumerable<T> source, CancellationToken cancellationToken = default)
        {
            IAsyncEnumerator<T> enumerator = source.GetAsyncEnumerator(cancellationToken);

            try
            {
                while (enumerator.MoveNextAsync().AsTask().GetAwaiter().GetResult())
                {
                    yield return enumerator.Current;
                }
            }
            finally
            {
                enumerator.DisposeAsync().AsTask().GetAwaiter().GetResult();
            }
        }
    }
}
