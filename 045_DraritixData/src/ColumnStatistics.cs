using System;
using System.Text;

using Draritix.Basics;
using Draritix.Sql.V1;

using Microsoft.Extensions.ObjectPool;

namespace Draritix.Data;

/// <summary>
/// Hold statistics about a single column.
/// </summary>
[Serializable]
public class ColumnStatistics
{
    /// <summary>
    /// Only the initial capacity of the value dictionary; nothing stops recording once more
    /// distinct values appear.
    /// </summary>
    private const int DistinctValuesStatisticsEndThreshold = 10;
    private int _index;
    private int _countNotNullValues;
    private int _countDistinctValues;
    private SerializableDictionary<object, int> _valueStatistics;
    private long _sumEstimateSizeBytes;

    /// <summary>
    /// Constructs a new value statistics of a column.
    /// </summary>
    public ColumnStatistics() : this(0)
    {
    }

    /// <summary>
    /// Constructs a new value statistics of a column with a specific index.
    /// </summary>
    /// <param name="index">1-based index of the column.</param>
    public ColumnStatistics(int index)
    {
        Index = index;
        CountNotNullValues = 0;
        ValueStatistics = new SerializableDictionary<object, int>(DistinctValuesStatisticsEndThreshold);
        SumEstimateSizeBytes = 0;
    }

    /// <summary>
    /// 1-based index of a column.
    /// </summary>
    public int Index { get => _index; set => _index = value; }

    /// <summary>
    /// Count not null values.
    /// </summary>
    public int CountNotNullValues { get => _countNotNullValues; set => _countNotNullValues = value; }

    /// <summary>
    /// Count distinct values.
    /// </summary>
    public int CountDistinctValues { get => _countDistinctValues; set => _countDistinctValues = value; }

    /// <summary>
    /// Value counts.
    /// </summary>
    public SerializableDictionary<object, int> ValueStatistics { get => _valueStatistics; set => _valueStatistics = value; }

    /// <summary>
    /// Sum of size of instances in bytes.
    /// </summary>
    public long SumEstimateSizeBytes { get => _sumEstimateSizeBytes; set => _sumEstimateSizeBytes = value; }

    /// <summary>
    /// Average size of instances in bytes; null-references will never add to this value.
    /// </summary>
    public long AverageEstimateSizeBytes
    {
        get
        {
            // Zero when no non-null value was seen, which avoids dividing by zero; integer
            // division truncates, so 10 bytes over 3 values gives 3.
            return CountNotNullValues == 0 ? 0 : SumEstimateSizeBytes / CountNotNullValues;
        }
    }

    /// <summary>
    /// Registers a value.
    /// </summary>
    /// <param name="owner">The owning context for this invocation.</param>
    /// <param name="executionOptions">The execution options to apply.</param>
    /// <param name="val">Value to register.</param>
    internal void RegisterValue
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        object val
    )
    {
        // Nulls do not count as not-null, but they still pass through the distinct and size steps
        // below.
        if (val != null)
        {
            CountNotNullValues++;
        }

        // Values are compared by their boxed type, so int 1 and long 1 count as two distinct
        // values.
        if (!ValueStatistics.ContainsKey(val))
        {
            CountDistinctValues++;

            ValueStatistics.AddSafe(
                owner, executionOptions, val, 1);
        }
        else
        {
            ValueStatistics[val]++;
        }

        // Adds the helper's estimate for every value, null included.
        SumEstimateSizeBytes += SizeUtility.GetEstimateSizeBytes(owner, executionOptions, val);
    }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder sb = new(64);

        sb.AppendFormat("{0:N0}", Index);
        sb.Append(": ");
        sb.AppendFormat("{0:N0}", CountNotNullValues);
        sb.Append(" not null, ");
        sb.AppendFormat("{0:N0}", CountDistinctValues);
        sb.Append(" distinct values");

        // When every non-null value is distinct the frequency summary is skipped, since each count
        // would then be 1.
        if (CountNotNullValues != CountDistinctValues)
        {
            if (ValueStatistics.Count == 0)
            {
                // No values.
            }
            else
            {
                // 1. Min, max
                long sum = 0;
                int min = int.MaxValue;
                int max = int.MinValue;

                // Values here are occurrence counts per distinct value, not the column data
                // itself.
                foreach (int value in ValueStatistics.Values)
                {
                    sum += value;

                    if (value < min)
                    {
                        min = value;
                    }

                    if (value > max)
                    {
                        max = value;
                    }
                }

                // Mean occurrences per distinct value, e.g. counts 1, 1 and 4 give 2.
                double avg =
                    (double)sum /
                    ValueStatistics.Count;

                double? sd =
                    ValueStatistics.StandardDeviation(x => (int?)x.Value, false);

                sb.Append(", frequency ");
                sb.AppendFormat("{0:N0}", min);
                sb.Append("..");
                sb.AppendFormat("{0:N0}", max);
                sb.Append(", avg ");
                sb.AppendFormat("{0:N0}", avg);
                sb.Append(", sd ");
                // A null standard deviation is written as an empty field.
                sb.AppendFormat("{0:N0}", sd);
            }
        }

        return sb.ToString();
    }
}
