using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Cloud.Shared.Models;

namespace Draritix.Web.Core.Site;

/// <summary>
/// What an administration page writes into a chart: the data, and how to read it.
/// </summary>
public sealed class AdminChartScript
{
    /// <summary>
    /// The series, as the page's endpoint returned it.
    /// </summary>
    public ChartDashboardResponse? Response { get; set; }

    /// <summary>
    /// How to read them.
    /// </summary>
    public AdminChartView? View { get; set; }
}

/// <summary>
/// One bar of a floating chart: its row and the range it covers.
/// </summary>
public sealed class AdminChartFloatingBar
{
    /// <summary>
    /// The row the bar is drawn on.
    /// </summary>
    [JsonPropertyName("y")]
    public string? Y { get; set; }

    /// <summary>
    /// The start and end of the bar.
    /// </summary>
    [JsonPropertyName("x")]
    public decimal[] X { get; set; } = Array.Empty<decimal>();
}

/// <summary>
/// How one chart is read (see <see cref="AdminChartScript"/>).
/// </summary>
public sealed class AdminChartView
{
    /// <summary>
    /// Whether the series are stacked onto one another.
    /// </summary>
    public bool Stacked { get; set; }

    /// <summary>
    /// The axis along which the bars run, for horizontal bars.
    /// </summary>
    public string? IndexAxis { get; set; }

    /// <summary>
    /// The lowest value of the axis.
    /// </summary>
    public decimal? Min { get; set; }

    /// <summary>
    /// The highest value of the axis.
    /// </summary>
    public decimal? Max { get; set; }

    /// <summary>
    /// The axis' title. Absent, nothing is drawn.
    /// </summary>
    public string? AxisTitle { get; set; }

    /// <summary>
    /// Whether the axis is scaled logarithmically.
    /// </summary>
    public bool Logarithmic { get; set; }

    /// <summary>
    /// Shaded bands across the chart, and the axis they refer to.
    /// </summary>
    public AdminChartBands? Bands { get; set; }

    /// <summary>
    /// Whether each bar is coloured by its value against '<see cref="Bands"/>'.
    /// </summary>
    public bool ColourByBands { get; set; }

    /// <summary>
    /// Whether the series' values are named states drawn as floating bars (see
    /// '<see cref="AdminChartFloatingBar"/>').
    /// </summary>
    public bool Floating { get; set; }

    /// <summary>
    /// The states of a floating chart (see '<see cref="Floating"/>').
    /// </summary>
    public string[]? States { get; set; }

    /// <summary>
    /// The number of hours back the chart covers.
    /// </summary>
    public int? HoursBack { get; set; }

    /// <summary>
    /// A second axis, for series covering a different range.
    /// </summary>
    public int? SecondAxis { get; set; }

    /// <summary>
    /// Text for each point, shown when it is hovered, as lists of lines.
    /// </summary>
    public string[][]? Tooltips { get; set; }
}

/// <summary>
/// The limits a value is read against (see <see cref="AdminChartView.Bands"/>).
/// </summary>
public sealed class AdminChartBands
{
    /// <param name="axis">The series the limits refer to.</param>
    /// <param name="green">Up to and including this value, a value reads as ok.</param>
    /// <param name="orange">Up to and including this value, a value reads as a warning; above it,
    /// as bad.</param>
    public AdminChartBands(string axis, decimal green, decimal orange) : this(axis, green, orange, false)
    {
    }

    /// <summary>
    /// The two limits mean red and orange when a higher value is better, and green and orange
    /// otherwise; StateOf reads them accordingly.
    /// </summary>
    private AdminChartBands(string axis, decimal first, decimal second, bool highIsGood)
    {
        Axis = axis;
        // The limits are not sorted or checked, so they must be given in ascending order for all
        // three states to be reachable.
        Limits = new[] { first, second };
        // This constructor is private so that the reading of the limits is fixed by the
        // constructor or factory used, not by a flag passed in.
        HighIsGood = highIsGood;
    }

    /// <summary>
    /// Bands for a gauge of how much of an allotment is <b>left</b>, so high is good: below
    /// '<c>red</c>' a value reads as bad, below '<c>orange</c>' as a warning, otherwise as ok.
    /// </summary>
    public static AdminChartBands Remaining(string axis, decimal red, decimal orange) =>
        new(axis, red, orange, highIsGood: true);

    /// <summary>
    /// The series the limits refer to.
    /// </summary>
    public string Axis { get; }

    /// <summary>
    /// The two limits, in the order they were given.
    /// </summary>
    public decimal[] Limits { get; }

    /// <summary>
    /// Whether a higher value reads better rather than worse.
    /// </summary>
    public bool HighIsGood { get; }

    /// <summary>
    /// The reading of one value against both limits.
    /// </summary>
    public AdminState StateOf(decimal value) =>
        HighIsGood
            ? value < Limits[0] ? AdminState.Bad : value < Limits[1] ? AdminState.Warning : AdminState.Ok
            : value <= Limits[0] ? AdminState.Ok : value <= Limits[1] ? AdminState.Warning : AdminState.Bad;
}
