/*
 * Collects the totals of a relation analysis in settable counters, with a count per verdict kept
 * in a dictionary that callers fill through Verdicts.
 */
namespace Draritix.Data;

/// <summary>
/// Summarises the costs of a relation analysis.
/// </summary>
public sealed class RelationAnalysisSummary
{
    /// <summary>
    /// Created once and exposed by Verdicts without a setter, so callers add or increment entries
    /// in place but cannot replace the dictionary.
    /// </summary>
    private readonly Dictionary<RelationVerdict, int> _verdicts = new();

    public int Tables { get; set; }

    public int ListTables { get; set; }

    public long Rows { get; set; }

    public long Calls { get; set; }

    public bool CallsAreApproximate { get; set; }

    public TimeSpan? ClockTime { get; set; }

    public int Relations { get; set; }

    public Dictionary<RelationVerdict, int> Verdicts => _verdicts;

    public long FilledValues { get; set; }

    public long Exceptions { get; set; }

    /// <summary>
    /// A verdict never entered counts as zero instead of throwing. For example, if only one verdict
    /// has been stored, with a count of 3, every other verdict returns 0.
    /// </summary>
    public int Count(RelationVerdict verdict)
    {
        return _verdicts.TryGetValue(verdict, out var count)
                   ? count
                   : 0;
    }
}
