using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Dashboard card containing a chart.
/// </summary>
[JsonDocumentation("Dashboard card showing a chart: its title, type, axis labels and one or more data sets.", Title = "Chart Dashboard Response", AvailableSince = "20.0")]
public class ChartDashboardResponse : DashboardResponseBase
{
    /// <summary>
    /// Title.
    /// </summary>
    [JsonPropertyName("Title")]
    [JsonDocumentation("Title.", AvailableSince = "23.0")]
    public string? Title { get; set; }

    /// <summary>
    /// Chart type.
    /// </summary>
    [JsonPropertyName("Type")]
    [JsonDocumentation("Chart type.", AvailableSince = "20.0")]
    public string? Type { get; set; }

    /// <summary>
    /// Labels.
    /// </summary>
    [JsonPropertyName("Labels")]
    [JsonDocumentation("Labels.", AvailableSince = "20.0")]
    public string[]? Labels { get; set; }

    /// <summary>
    /// Data sets.
    /// </summary>
    [JsonPropertyName("DataSets")]
    [JsonDocumentation("Data sets.", AvailableSince = "20.0")]
    public ChartDataSet[]? DataSets { get; set; }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ChartDashboardResponse()
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="type">Chart type.</param>
    /// <param name="labels">Labels.</param>
    /// <param name="dataSets">Data sets.</param>
    /// <param name="title">Title.</param>
    public ChartDashboardResponse(string? type, string[]? labels, ChartDataSet[]? dataSets, string? title)
    {
        // The arrays are stored by reference, so later changes by the caller appear in the
        // response. Show keeps its default of true.
        Type = type;
        Title = title;
        Labels = labels;
        DataSets = dataSets;
    }
}
