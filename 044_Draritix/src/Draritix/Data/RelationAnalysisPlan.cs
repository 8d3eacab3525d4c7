namespace Draritix.Data;

/// <summary>
/// What a relation analysis would cost for one table: how big it is and how many calls reading it takes.
/// </summary>
public sealed class RelationTablePlan
{
    /// <summary>
    /// Name of the table this plan sizes.
    /// </summary>
    public string TableName { get; set; } = string.Empty;

    /// <summary>
    /// Code of the partition the table is sized in.
    /// </summary>
    public string Partition { get; set; } = string.Empty;

    /// <summary>
    /// How many rows the table has, or <see langword="null"/> when the size is not known.
    /// An unknown size is never written as zero.
    /// </summary>
    public long? Rows { get; set; }

    /// <summary>
    /// The number of rows the table has at least, when only an estimate of the size is known.
    /// </summary>
    public long? RowsLowerBound { get; set; }

    /// <summary>
    /// How many rows one call returns.
    /// </summary>
    public int RowsPerCall { get; set; }

    /// <summary>
    /// Whether the number of rows per call is an estimate.
    /// </summary>
    public bool RowsPerCallIsEstimate { get; set; }

    /// <summary>
    /// How many calls reading the relation's columns would take.
    /// </summary>
    public long Calls { get; set; }

    /// <summary>
    /// How many calls are needed to count the rows of the table.
    /// </summary>
    public long CountCalls { get; set; }

    /// <summary>
    /// The name of the table which is read through this one, or <see langword="null"/> when this one is read on its own.
    /// </summary>
    public string ReadsThrough { get; set; }

    /// <summary>
    /// The name of the table the relation's side is read under.
    /// </summary>
    public string HolderTableName { get; set; }

    /// <summary>
    /// How many relations run against this table.
    /// </summary>
    public int RelationCount { get; set; }

    /// <summary>
    /// Position of the table within its partition plan.
    /// </summary>
    public int Order { get; set; }
}

/// <summary>
/// One of the windows an analysis plan estimates: the limit which was assumed and how long reading every table at that size takes.
/// </summary>
public sealed class RelationWindowEstimate
{
    /// <summary>
    /// The allowance window this estimate assumes.
    /// </summary>
    public AllowanceWindow Window { get; set; }
    /// <summary>
    /// Limit assumed for that window.
    /// </summary>
    public long Limit { get; set; }
    /// <summary>
    /// Calls allowed within one window under that limit.
    /// </summary>
    public long AllowedCalls { get; set; }
    /// <summary>
    /// How many such windows reading every table takes.
    /// </summary>
    public long WindowsNeeded { get; set; }
    /// <summary>
    /// Clock time those windows take together.
    /// </summary>
    public TimeSpan Duration { get; set; }
}

/// <summary>
/// What the analysis costs within one partition: one plan per table and one estimate per allowance
/// window.
/// </summary>
public sealed class RelationPartitionPlan
{
    public string Partition { get; set; } = string.Empty;
    /// <summary>
    /// Tables and Windows have getters only, so callers fill these lists in place instead of
    /// replacing them.
    /// </summary>
    public List<RelationTablePlan> Tables { get; } = new();

    /// <summary>
    /// The estimates per allowance window.
    /// </summary>
    public List<RelationWindowEstimate> Windows { get; } = new();

    /// <summary>
    /// The most calls the analysis has to make.
    /// </summary>
    public long TotalCalls => Tables.Sum(c => c.Calls + c.CountCalls);

    /// <summary>
    /// Only tables of known size count here, so with an unknown size this is a lower bound rather
    /// than a total. For example, sizes of 100, 50 and unknown give 150.
    /// </summary>
    public long KnownRows => Tables.Sum(c => c.Rows ?? 0);

    /// <summary>
    /// Whether any table's size is not known yet, so that <see cref="TotalCalls"/> is a number of calls on the way down rather
    /// than one the analysis will make.
    /// </summary>
    public bool HasUnknownSizes => Tables.Any(c => c.Rows == null);

    /// <summary>
    /// The longest duration of the windows, or <see langword="null"/> when there are none.
    /// </summary>
    public TimeSpan? EstimatedClockTime => Windows.Count != 0 ? Windows.Max(c => c.Duration) : null;
}

/// <summary>
/// What a relation analysis is expected to cost over all partitions.
/// </summary>
public sealed class RelationAnalysisPlan
{
    /// <summary>
    /// One plan per partition that is analysed.
    /// </summary>
    public List<RelationPartitionPlan> Partitions { get; } = new();
    /// <summary>
    /// Number of relations per kind across the analysis.
    /// </summary>
    public Dictionary<RelationKind, int> RelationsByKind { get; } = new();

    /// <summary>
    /// Sums the partition totals, which each add reading calls and counting calls per table, so
    /// with unknown sizes this total is only as reliable as the partition totals.
    /// </summary>
    public long TotalCalls => Partitions.Sum(c => c.TotalCalls);

    /// <summary>
    /// Whether any partition's size is not known yet, so that <see cref="TotalCalls"/> may be wrong.
    /// </summary>
    public bool HasUnknownSizes => Partitions.Any(c => c.HasUnknownSizes);

    /// <summary>
    /// Whether the number of rows per call of any table is an estimate, so that the analysis may take longer than predicted.
    /// </summary>
    public bool HasEstimatedCalls =>
        Partitions.Any(c => c.Tables.Any(d => d.RowsPerCallIsEstimate));

    /// <summary>
    /// The longest estimated clock time of the partitions, or <see langword="null"/> when none is known.
    /// </summary>
    public TimeSpan? EstimatedClockTime
    {
        get
        {
            // Starts as null, so that partitions without windows do not count as zero time.
            TimeSpan? longest = null;

            foreach (var partition in Partitions)
            {
                var clockTime = partition.EstimatedClockTime;

                // Partitions with no estimate are skipped. The result is the maximum of the known
                // values, which assumes the partitions run side by side; with two partitions of 2
                // h and 5 h the result is 5 h, not 7 h. When no partition has an estimate, the
                // result stays null.
                if (clockTime.HasValue && (!longest.HasValue || clockTime.Value > longest.Value))
                {
                    longest = clockTime;
                }
            }

            return longest;
        }
    }
}
