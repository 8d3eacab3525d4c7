namespace Draritix.Basics;

/// <summary>
/// Wall clock intervals of a SQL execution step and its tree, each with a kind and a weight, to
/// find how much of the wall clock some kinds of intervals take together, overlaps counted once.
/// </summary>
public sealed class WallClockIntervals
{
    private readonly List<(DateTime StartUtc, DateTime EndUtc, double WeightMs, WallClockIntervalKinds Kinds)> intervals = new List<(DateTime StartUtc, DateTime EndUtc, double WeightMs, WallClockIntervalKinds Kinds)>();

    /// <summary>
    /// Adds an interval. The weight is the time it takes in milliseconds, which is less than the
    /// span from start to end for an interval that stands for several shorter ones, such as folded
    /// steps; it is capped at that span.
    /// </summary>
    public void Add(DateTime startUtc, DateTime endUtc, double weightMs, WallClockIntervalKinds kinds)
    {
        if (endUtc < startUtc)
        {
            endUtc = startUtc;
        }

        double spanMs = (endUtc - startUtc).TotalMilliseconds;

        intervals.Add((startUtc, endUtc, double.IsNaN(weightMs) ? 0d : Math.Clamp(weightMs, 0d, spanMs), kinds));
    }

    /// <summary>
    /// The milliseconds covered by the intervals of any of the kinds in <paramref name="included"/>
    /// and none of the kinds in <paramref name="excluded"/>. Overlapping intervals are joined into
    /// one stretch, which counts as its span, or as the sum of the weights when that is less.
    /// </summary>
    public double GetUnionMs(WallClockIntervalKinds included, WallClockIntervalKinds excluded)
    {
        List<(DateTime StartUtc, DateTime EndUtc, double WeightMs)> selected = intervals
            .Where(interval => (interval.Kinds & included) != 0 && (interval.Kinds & excluded) == 0)
            .Select(interval => (interval.StartUtc, interval.EndUtc, interval.WeightMs))
            .OrderBy(interval => interval.StartUtc)
            .ToList();

        double totalMs = 0d;
        int index = 0;

        while (index < selected.Count)
        {
            DateTime stretchStartUtc = selected[index].StartUtc;
            DateTime stretchEndUtc = selected[index].EndUtc;
            double weightMs = selected[index].WeightMs;

            // Intervals that start before the stretch ends belong to it; touching intervals too.
            for (index++; index < selected.Count && selected[index].StartUtc <= stretchEndUtc; index++)
            {
                if (selected[index].EndUtc > stretchEndUtc)
                {
                    stretchEndUtc = selected[index].EndUtc;
                }

                weightMs += selected[index].WeightMs;
            }

            totalMs += Math.Min((stretchEndUtc - stretchStartUtc).TotalMilliseconds, weightMs);
        }

        return totalMs;
    }
}
