using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Statistic about a partition.
/// </summary>
public class PartitionStatistic
{
    /// <summary>
    /// Stamps CreatedUtc with the current UTC time; Clone overwrites it afterwards so a copy keeps
    /// the original creation moment.
    /// </summary>
    public PartitionStatistic(
        string        code,
        string        description,
        long?         value,
        bool          reportToCustomerService,
        bool          reduceAccuracyForCustomerService,
        bool          isStandard      = false
    )
    {
        Code      = code;
        Description = description;
        Value     = value;
        CreatedUtc = DateTime.UtcNow;
        IsStandard = isStandard;
        ReportToCustomerService = reportToCustomerService;
        ReduceAccuracyForCustomerService = reduceAccuracyForCustomerService;
    }

    /// <summary>
    /// True when this statistic can be reported to the customer service of the provider
    /// and is automatically processed to enhance the support.
    /// </summary>
    public bool ReportToCustomerService { get; set; }

    /// <summary>
    /// True when this statistic needs to be degraded in accuracy.
    /// </summary>
    public bool ReduceAccuracyForCustomerService { get; set; }

    /// <summary>
    /// Short code for the statistic.
    /// </summary>
    public string? Code { get; set; }

    /// <summary>
    /// Description of the statistic for human readers.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Optional value of the statistic.
    /// </summary>
    public long? Value { get; set; }

    /// <summary>
    /// Value with correct accuracy when needed to anonymize the statistic.
    /// </summary>
    public long? ValueCorrectAccuracy
    {
        // Only the flag decides which value is shared, so a statistic flagged for reduction never
        // exposes its exact Value through this property.
        get
        {
            return ReduceAccuracyForCustomerService
                ?           ValueReducedAccuracy
                :           Value;
        }
    }

    /// <summary>
    /// Creates a deep copy.
    /// </summary>
    /// <param name="owner">Draritix Basics context.</param>
    /// <param name="executionOptions">Draritix Basics options for this execution.</param>
    public PartitionStatistic Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Every field is immutable or a value type, so a fresh instance with the same values is a
        // full copy; CreatedUtc is set after construction because the constructor would otherwise
        // stamp the copy time.
        return
            new PartitionStatistic(
                Code,
                Description,
                Value,
                ReportToCustomerService,
                ReduceAccuracyForCustomerService,
                IsStandard
            )
            {
                CreatedUtc = CreatedUtc
            };
    }

    /// <summary>
    /// Coarsens Value to the count of binary digits it needs, keeping the sign: 0 =&gt; 0, 1 =&gt;
    /// 1, 6 =&gt; 3, 1000 =&gt; 10, -1000 =&gt; -10.
    /// </summary>
    public long? ValueReducedAccuracy
    {
        get
        {
            // Absent input stays absent rather than becoming zero.
            if (Value == null)
            {
                return null;
            }

            // Reduce to the position of the highest set bit, keeping the sign.
            var value = Value;
            // Works on the magnitude so the bit scan sees the same pattern for a value and its
            // negation.
            var positive =
                (value < 0)
                ?           ((ulong)-value)
                :           ((ulong)value);
            var negative =
                value < 0;

            // Position of the highest set bit: 1 => 1, 3 => 2, 6 => 3 and so on.
            long highestBit = 0;

            // Each pass tests the lowest bit and then shifts, so the last iteration that saw a 1
            // is the highest set bit position.
            for (var iteration = 1; iteration <= 64; iteration++)
            {
                // Evaluate rightmost bit.
                if ((positive & 1) == 1)
                {
                    highestBit = iteration;
                }

                // Slide the value to the right.
                positive >>= 1;
            }

            // Restores the sign taken off before the scan, so -6 yields -3.
            return
                negative
                    ?           -highestBit
                    :           highestBit;
        }
    }

    /// <summary>
    /// Point in time in UTC (Coordinated Universal Time) when this statistic was created.
    /// </summary>
    public DateTime? CreatedUtc { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// True when this is a standard defined and versioned statistic.
    /// </summary>
    public bool IsStandard { get; set; }
}
