using System;
using System.Collections.Generic;
using System.Globalization;

namespace Draritix.Producer;

/// <summary>
/// The scale and the axes of the graphs of the data connection monitoring window; computes the grid lines of the delay scale and the moments on the time axis of a chart — all pure figures, kept out of the window code-behind.
/// </summary>
public static class ConnectionActivityGraphScale
{
    /// <summary>
    /// The smallest span of a time segment, in seconds.
    /// </summary>
    public const double MINIMUM_STEP_SEC = 1.0;

    /// <summary>
    /// The smallest delay scale maximum, as a multiple of the execution time (6 = 600%).
    /// </summary>
    public const double SCALE_BASE_MAXIMUM = 6.0;

    /// <summary>
    /// The step in which the delay scale maximum grows as well as the distance of the grid lines above 500%.
    /// </summary>
    public const double SCALE_STEP = 5.0;

    /// <summary>
    /// The number of pixels a selected time span must drag for it to count; an isolated click upon a chart selects no time span.
    /// </summary>
    public const int LEAST_DRAG_PIXELS = 4;

    /// <summary>
    /// The fixed grid lines of the delay scale, from 500% downwards.
    /// </summary>
    private static readonly double[] FixedGridLines = new double[] { 5.0, 2.0, 0.5, 0.2 };

    /// <summary>
    /// Tells which time per segment (see <see cref="ConnectionActivityHistory.Buckets"/>) a chart of the given span and width uses; the smallest segment lasts a second.
    /// </summary>
    public static double GetStepSeconds(double spanSeconds, int width)
    {
        // Seconds per pixel rounded up, at least one; e.g. a span of 600 s across 250 pixels gives
        // steps of 3 s. Max(1, width) avoids dividing by zero for a collapsed chart.
        return Math.Max(ConnectionActivityGraphScale.MINIMUM_STEP_SEC, Math.Ceiling(spanSeconds / Math.Max(1, width)));
    }

    /// <summary>
    /// Tells the maximum of the delay scale: <see cref="ConnectionActivityGraphScale.SCALE_BASE_MAXIMUM"/>, or the smallest multiple of <see cref="ConnectionActivityGraphScale.SCALE_STEP"/> not below the highest observed ratio; the current maximum (<paramref name="currentMaximum"/>) is only lowered when the highest ratio is clearly below it, so a minor change does not jump the scale around.
    /// </summary>
    /// <param name="highestRatio">The highest delay ratio observed within the time span.</param>
    /// <param name="currentMaximum">The maximum of the scale as last used.</param>
    public static double GetScaleMaximum(double highestRatio, double currentMaximum)
    {
        // Ratios up to 6 keep the base maximum; higher ones round up to a multiple of 5, e.g. 12.3
        // gives 15.
        var proposed = highestRatio <= ConnectionActivityGraphScale.SCALE_BASE_MAXIMUM
            ? ConnectionActivityGraphScale.SCALE_BASE_MAXIMUM
            : Math.Ceiling(highestRatio / ConnectionActivityGraphScale.SCALE_STEP) * ConnectionActivityGraphScale.SCALE_STEP;

        // Growing is never delayed, so a new peak is never drawn beyond the top of the scale.
        if (proposed >= currentMaximum)
        {
            return proposed;
        }

        // The reduced value is one step below the current maximum, but never below the base
        // maximum.
        var reduced = Math.Max(ConnectionActivityGraphScale.SCALE_BASE_MAXIMUM, currentMaximum - ConnectionActivityGraphScale.SCALE_STEP);

        // The scale shrinks only when the proposal drops more than one step, or the highest ratio
        // is at most 90% of the proposal; e.g. current 20, highest 14.8: proposed 15, reduced 15,
        // 14.8 > 13.5, so 20 is kept.
        return proposed < reduced || highestRatio <= (proposed * 0.9)
            ? proposed
            : currentMaximum;
    }

    /// <summary>
    /// Tells the highest of the given delay ratios (<see cref="ConnectionActivityBucket.DelayRatio"/>) and the given fetching ahead ratios.
    /// </summary>
    public static double GetHighestRatio(IReadOnlyList<double> ratios, IReadOnlyList<double> fetchingAheadRatios)
    {
        // Starting at zero means empty lists yield 0, and negative ratios never raise the result.
        var highestRatio = 0.0;

        foreach (var ratio in ratios)
        {
            highestRatio = Math.Max(highestRatio, ratio);
        }

        foreach (var ratio in fetchingAheadRatios)
        {
            highestRatio = Math.Max(highestRatio, ratio);
        }

        return highestRatio;
    }

    /// <summary>
    /// Tells the grid lines of the delay scale from high to low: the multiples of <see cref="ConnectionActivityGraphScale.SCALE_STEP"/> up to the maximum and above 500%, followed by the fixed grid lines of 500%, 200%, 50% and 20%.
    /// </summary>
    /// <param name="scaleMaximum">The maximum of the scale, as supplied by <see cref="ConnectionActivityGraphScale.GetScaleMaximum"/>.</param>
    public static IEnumerable<double> GetGridLines(double scaleMaximum)
    {
        var cheapRatios = ConnectionActivityGraphScale.FixedGridLines;

        // Starts at the largest multiple of 5 not above the maximum and goes down while above
        // 500%, e.g. a maximum of 17 gives 15 and 10, followed by the fixed lines; 500% itself
        // comes only from the fixed lines, so it is never listed twice.
        for (var ratio = Math.Floor(scaleMaximum / ConnectionActivityGraphScale.SCALE_STEP) * ConnectionActivityGraphScale.SCALE_STEP; ratio > cheapRatios[0]; ratio -= ConnectionActivityGraphScale.SCALE_STEP)
        {
            yield return ratio;
        }

        foreach (var ratio in cheapRatios)
        {
            yield return ratio;
        }
    }

    /// <summary>
    /// Tells the label of a grid line towards the delay scale, e.g. 250% for a ratio of 2.5; in whole percentages.
    /// </summary>
    /// <param name="ratio">The ratio of the grid line, as supplied by <see cref="ConnectionActivityGraphScale.GetGridLines"/>.</param>
    public static string GetGridLabel(double ratio)
    {
        // Rounded to whole percentages and grouped in the user's culture, e.g. 0.2 as "20%" and 15
        // as "1,500%" in English.
        return $"{((long)Math.Round(ratio * 100.0)).ToString("N0", CultureInfo.CurrentCulture)}%";
    }

    /// <summary>
    /// Tells the y coordinate of a ratio upon the delay scale, a ratio beyond <paramref name="scaleMaximum"/> shows at its maximum.
    /// </summary>
    public static int GetYOfRatio(double ratio, double scaleMaximum, int height)
    {
        // The fraction is clamped to 0..1, so a negative ratio sits on the bottom edge and an
        // excess on the top edge; y grows downwards, hence 1 minus the fraction.
        var fraction = Math.Max(0.0, Math.Min(1.0, ratio / scaleMaximum));

        return (int)Math.Round(height * (1.0 - fraction));
    }

    /// <summary>
    /// Tells which moment on the time axis of a chart corresponds to an x coordinate, clamped to that axis.
    /// </summary>
    public static DateTime GetMomentOfX(int x, int width, DateTime endUtc, double spanSeconds)
    {
        // The right edge is endUtc and the left edge endUtc minus the span; x is clamped to the
        // chart, e.g. x 50 of width 200 over 60 s is 45 s before endUtc. A width of zero or less
        // gives endUtc.
        return width <= 0
            ? endUtc
            : endUtc.AddSeconds(-spanSeconds * (1.0 - Math.Max(0.0, Math.Min(1.0, x / (double)width))));
    }

    /// <summary>
    /// Tells the x coordinate a moment has on the time axis of a chart; a moment before the axis is at its left edge.
    /// </summary>
    public static int GetXOfMoment(DateTime momentUtc, int width, DateTime endUtc, double spanSeconds)
    {
        var secondsAgo = (endUtc - momentUtc).TotalSeconds;

        // A span of zero or less puts every moment at the left edge; moments after endUtc are
        // clamped to the right edge.
        var fraction = spanSeconds <= 0
            ? 0
            : 1.0 - (secondsAgo / spanSeconds);

        return (int)Math.Round(width * Math.Max(0.0, Math.Min(1.0, fraction)));
    }

    /// <summary>
    /// Tells the span a drag from <paramref name="dragFromX"/> to <paramref name="dragToX"/> (x coordinates) selects; <c>False</c> for an isolated click.
    /// </summary>
    public static bool TryGetSelection(int dragFromX, int dragToX, int width, DateTime endUtc, double spanSeconds, out DateTime fromUtc, out DateTime toUtc)
    {
        fromUtc = endUtc;
        toUtc = endUtc;

        // Movements under 4 pixels count as a click, so a trembling hand does not select a tiny
        // span.
        if (Math.Abs(dragToX - dragFromX) < ConnectionActivityGraphScale.LEAST_DRAG_PIXELS)
        {
            return false;
        }

        // The smaller x becomes the start, so a drag towards the left gives the same span as one
        // towards the right.
        fromUtc = ConnectionActivityGraphScale.GetMomentOfX(Math.Min(dragFromX, dragToX), width, endUtc, spanSeconds);
        toUtc = ConnectionActivityGraphScale.GetMomentOfX(Math.Max(dragFromX, dragToX), width, endUtc, spanSeconds);

        return true;
    }
}
