using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A data serie of one dataset.
/// </summary>
/// <param name="description">Description.</param>
/// <param name="data">Values for chart</param>
/// <param name="labels">Labels.</param>
/// <param name="additionalData">Additional data.</param>
[JsonDocumentation("Single data series of a chart, with its values, labels and optional stacking/stepping presentation.", Title = "Chart Data Set", AvailableSince = "20.0")]
public class ChartDataSet(
    string? description,
    decimal[]? data,
    string[]? labels = null,
    object? additionalData = null)
{
    /// <summary>
    /// Description.
    /// </summary>
    [JsonPropertyName("Description")]
    [JsonDocumentation("Description.", AvailableSince = "20.0")]
    public string? Description { get; set; } = description;

    /// <summary>
    /// Data.
    /// </summary>
    [JsonPropertyName("Data")]
    [JsonDocumentation("Data.", AvailableSince = "20.0")]
    public decimal[]? Data { get; set; } = data;

    /// <summary>
    /// Labels.
    /// </summary>
    [JsonPropertyName("Labels")]
    [JsonDocumentation("Labels.", AvailableSince = "23.0")]
    public string[]? Labels { get; set; } = labels;

    /// <summary>
    /// Additional data.
    /// </summary>
    [JsonPropertyName("AdditionalData")]
    [JsonDocumentation("Additional data.", AvailableSince = "23.0")]
    public object? AdditionalData { get; set; } = additionalData;

    /// <summary>
    /// Chart stack when using stacked bar charts.
    /// </summary>
    [JsonPropertyName("Stack")]
    [JsonDocumentation("Chart stack when using stacked bar charts.", AvailableSince = "20.0")]
    public string? Stack { get; set; }

    /// <summary>
    /// Stepped line
    /// </summary>
    [JsonPropertyName("SteppedLine")]
    [JsonDocumentation("Stepped line setting.", AvailableSince = "20.0")]
    public string? SteppedLine { get; set; }
}
