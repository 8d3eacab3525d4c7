using System.Text;

using Draritix.Basics;

using Microsoft.Extensions.ObjectPool;

namespace Draritix.Data;

/// <summary>
/// A row of values by column name, as read from a JSON object before it is placed in column order (see
/// <see cref="NamedArrayRowConverter"/>). Instances can be reused through a <see cref="NamedArrayPool"/>.
/// </summary>
public class NamedArray : Dictionary<string, object>, IResettable
{
    /// <summary>
    /// Create an empty row.
    /// </summary>
    public NamedArray()
        : base(StringComparer.Ordinal)
    {
    }

    /// <summary>
    /// Create an empty row for the given number of values.
    /// </summary>
    public NamedArray(int capacity)
        : base(capacity, StringComparer.Ordinal)
    {
    }

    /// <summary>
    /// An empty row, from the pool when one is given.
    /// </summary>
    public static NamedArray CreateWithPooling(GlobalState owner, ExecutionOptions executionOptions, NamedArrayPool namedArrayPool, int capacity = 0)
    {
        if (namedArrayPool == null)
        {
            return new NamedArray(capacity);
        }

        NamedArray result = namedArrayPool.Get(owner, executionOptions);
        result.EnsureCapacity(capacity);

        return result;
    }

    /// <summary>
    /// Short description for traces: the number of values and the first names with their values.
    /// </summary>
    public string GetLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        var sb = new StringBuilder(64);
        sb.Append($"Named array of {Count:N0} values.");

        foreach (var pair in this)
        {
            if (sb.Length > 128)
            {
                break;
            }

            sb.Append(' ');
            sb.Append(pair.Key);
            sb.Append('=');
            sb.Append(pair.Value);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Clears what a derived row adds when the row goes back to the pool.
    /// </summary>
    protected virtual void OnReset()
    {
    }

    /// <inheritdoc/>
    bool IResettable.TryReset()
    {
        Clear();
        OnReset();

        return true;
    }
}
