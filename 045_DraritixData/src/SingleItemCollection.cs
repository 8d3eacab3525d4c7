using System.Collections;

namespace Draritix.Data;

/// <summary>
/// A read-only list of exactly one item, as the providers answer a single row, token or filter.
/// </summary>
public sealed class SingleItemCollection<T> : IReadOnlyList<T>
{
    private readonly T item;

    public SingleItemCollection(T item)
    {
        this.item = item;
    }

    public T this[int index] => index == 0 ? item : throw new ArgumentOutOfRangeException(nameof(index));

    public int Count => 1;

    public IEnumerator<T> GetEnumerator()
    {
        yield return item;
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
