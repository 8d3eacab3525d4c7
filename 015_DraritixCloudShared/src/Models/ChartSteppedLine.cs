namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Stepped line settings of a chart data set.
/// </summary>
public static class ChartSteppedLine
{
    /// <summary>
    /// These are the values for ChartDataSet.SteppedLine.
    /// </summary>
    public const string Before = "before";

    public const string After = "after";

    public const string Middle = "middle";
}
