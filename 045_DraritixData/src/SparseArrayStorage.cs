using System.Collections;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Storage of the values of a <see cref="SparseArray"/>. Values are kept in a plain array indexed by position
/// (<see cref="m_"/>). After <see cref="Compress"/> only the positions holding a value are kept, as a sorted list of
/// positions with their values; the next write turns the storage back into a plain array.
/// </summary>
internal sealed class SparseArrayStorage : IEnumerable<KeyValuePair<int, object>>
{
    /// <summary>
    /// Smallest capacity handed out by <see cref="CalculateRecommendedCapacity"/>.
    /// </summary>
    private const int MinimumCapacity = 4;

    /// <summary>
    /// State of the owner that created the storage, used when values are shared.
    /// </summary>
    private readonly GlobalState owner;

    /// <summary>
    /// Options of the owner that created the storage, used when values are shared.
    /// </summary>
    private readonly ExecutionOptions executionOptions;

    /// <summary>
    /// Values by position while not compressed; null when compressed.
    /// </summary>
    internal object[] m_;

    /// <summary>
    /// Positions holding a value while compressed, ascending.
    /// </summary>
    private int[] compressedPositions;

    /// <summary>
    /// Values belonging to <see cref="compressedPositions"/> while compressed.
    /// </summary>
    private object[] compressedValues;

    /// <summary>
    /// Number of positions holding a value.
    /// </summary>
    private int usedPositionsCount;

    /// <summary>
    /// Create storage for the given number of values.
    /// </summary>
    public SparseArrayStorage(GlobalState owner, ExecutionOptions executionOptions, int capacity)
        : this(owner, executionOptions, capacity, capacity)
    {
    }

    /// <summary>
    /// Create storage for the given number of values within a row of the given length.
    /// </summary>
    public SparseArrayStorage(GlobalState owner, ExecutionOptions executionOptions, int capacity, int length)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        m_ = new object[Math.Max(Math.Max(capacity, length), 0)];
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    private SparseArrayStorage(GlobalState owner, ExecutionOptions executionOptions, SparseArrayStorage source)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        m_ = (object[])source.m_?.Clone();
        compressedPositions = (int[])source.compressedPositions?.Clone();
        compressedValues = (object[])source.compressedValues?.Clone();
        usedPositionsCount = source.usedPositionsCount;
    }

    /// <summary>
    /// Capacity for a row of <paramref name="currentLength"/> positions that is written at <paramref name="index"/>.
    /// </summary>
    public static int CalculateRecommendedCapacity(int currentLength, int index)
    {
        return Math.Max(MinimumCapacity, Math.Max(currentLength, index + 1));
    }

    /// <summary>
    /// Number of positions holding a value.
    /// </summary>
    public int UsedPositionsCount => usedPositionsCount;

    /// <summary>
    /// Positions holding a value, ascending.
    /// </summary>
    public IList<int> UsedPositions => GetUsedPositions().ToList();

    /// <summary>
    /// Value at a position; null when none is set or the position lies beyond the storage.
    /// </summary>
    public object Get(int position)
    {
        if (m_ != null)
        {
            return (uint)position < (uint)m_.Length ? m_[position] : null;
        }

        int found = Array.BinarySearch(compressedPositions, 0, usedPositionsCount, position);

        return found >= 0 ? compressedValues[found] : null;
    }

    /// <summary>
    /// Value at a position. Values written through the indexer are replaced by their shared instance (see
    /// <see cref="SparseArraySharedObjects"/>), so equal values in many rows take one object.
    /// </summary>
    public object this[int position]
    {
        get => Get(position);
        set => Set(position, value == null ? null : SparseArraySharedObjects.GetSharedValue(owner, executionOptions, value));
    }

    /// <summary>
    /// Stores a value at a position as given.
    /// </summary>
    public void Set(int position, object value)
    {
        if (position < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(position));
        }

        Decompress();

        if (position >= m_.Length)
        {
            if (value == null)
            {
                return;
            }

            Array.Resize(ref m_, Math.Max(position + 1, m_.Length * 2));
        }

        object old = m_[position];

        if (old == null && value != null)
        {
            usedPositionsCount++;
        }
        else if (old != null && value == null)
        {
            usedPositionsCount--;
        }

        m_[position] = value;
    }

    /// <summary>
    /// Prepares the storage for a fill of <paramref name="expectedValues"/> values in a row of <paramref name="length"/>
    /// positions.
    /// </summary>
    public void Change(int expectedValues, int length)
    {
        Decompress();

        int needed = Math.Max(expectedValues, length);

        if (needed > m_.Length)
        {
            Array.Resize(ref m_, needed);
        }
    }

    /// <summary>
    /// Positions holding a value, ascending.
    /// </summary>
    public IEnumerable<int> GetUsedPositions()
    {
        foreach (var pair in this)
        {
            yield return pair.Key;
        }
    }

    /// <summary>
    /// Copies the values into <paramref name="result"/> when the storage is a plain array.
    /// </summary>
    /// <returns>Whether the values were copied; false when the caller must copy the used positions itself.</returns>
    public bool ToArray(object[] result)
    {
        if (m_ == null)
        {
            return false;
        }

        Array.Copy(m_, result, Math.Min(m_.Length, result.Length));

        return true;
    }

    /// <summary>
    /// Values by position; only positions holding a value.
    /// </summary>
    public Dictionary<int, object> ToDictionary()
    {
        var result = new Dictionary<int, object>(usedPositionsCount);

        foreach (var pair in this)
        {
            result[pair.Key] = pair.Value;
        }

        return result;
    }

    /// <summary>
    /// Copies the values into <paramref name="target"/>, each at its position plus <paramref name="offset"/>.
    /// </summary>
    public void AddTo(SparseArrayStorage target, int offset)
    {
        foreach (var pair in this)
        {
            target.Set(pair.Key + offset, pair.Value);
        }
    }

    /// <summary>
    /// A copy of the storage.
    /// </summary>
    public SparseArrayStorage Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new SparseArrayStorage(owner, executionOptions, this);
    }

    /// <summary>
    /// Keeps only the positions holding a value, when that takes less memory than the plain array.
    /// </summary>
    /// <returns>Whether the storage was compressed.</returns>
    public bool Compress()
    {
        if (m_ == null)
        {
            return false;
        }

        // A position and a value take two words against one word for a slot of the plain array.
        if (usedPositionsCount * 2 >= m_.Length)
        {
            return false;
        }

        var positions = new int[usedPositionsCount];
        var values = new object[usedPositionsCount];
        int count = 0;

        for (int i = 0; i < m_.Length && count < usedPositionsCount; i++)
        {
            if (m_[i] != null)
            {
                positions[count] = i;
                values[count] = m_[i];
                count++;
            }
        }

        compressedPositions = positions;
        compressedValues = values;
        m_ = null;

        return true;
    }

    /// <summary>
    /// Removes all values; the plain array is kept for reuse.
    /// </summary>
    public void Clear()
    {
        if (m_ == null)
        {
            m_ = new object[compressedPositions.Length == 0 ? MinimumCapacity : compressedPositions[^1] + 1];
            compressedPositions = null;
            compressedValues = null;
        }
        else
        {
            Array.Clear(m_);
        }

        usedPositionsCount = 0;
    }

    /// <summary>
    /// Turns compressed storage back into a plain array.
    /// </summary>
    private void Decompress()
    {
        if (m_ != null)
        {
            return;
        }

        var array = new object[usedPositionsCount == 0 ? MinimumCapacity : compressedPositions[usedPositionsCount - 1] + 1];

        for (int i = 0; i < usedPositionsCount; i++)
        {
            array[compressedPositions[i]] = compressedValues[i];
        }

        m_ = array;
        compressedPositions = null;
        compressedValues = null;
    }

    /// <summary>
    /// Positions holding a value with their values, ascending by position.
    /// </summary>
    public IEnumerator<KeyValuePair<int, object>> GetEnumerator()
    {
        object[] array = m_;

        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != null)
                {
                    yield return new KeyValuePair<int, object>(i, array[i]);
                }
            }
        }
        else
        {
            int[] positions = compressedPositions;
            object[] values = compressedValues;

            for (int i = 0; i < positions.Length; i++)
            {
                yield return new KeyValuePair<int, object>(positions[i], values[i]);
            }
        }
    }

    /// <inheritdoc/>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
