using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary> Dashboard card showing a chart: title, type, axis labels and one or more data sets. </summary>
[JsonDocumentation(
    "Dashboard card showing a chart: its title, type, axis labels and one or more data sets.",
    AvailableSince = "20.0",
    Title = "Chart Dashboard Response")]
public class ChartDashboardResponse : DashboardResponseBase
{
    /// <summary> Creates an empty dashboard card response; every member is set afterwards. </summary>
    public ChartDashboardResponse()
    {
    }

    /// <summary> Creates a chart dashboard card response. </summary>
    /// <param name="type"> Chart type. </param>
    /// <param name="labels"> Labels. </param>
    /// <param name="dataSets"> Data sets. </param>
    /// <param name="title"> Title. </param>
    public ChartDashboardResponse(
        string type,
        string[] labels,
        ChartDataSet[] dataSets,
        string title)
    {
        // The arrays are stored by reference, so later changes to the caller's arrays show up in
        // this card. Show is not set here and stays true from the base class. The parameter order
        // (type, labels, dataSets, title) differs from the property order, so check positional
        // calls.
        Type = type;
        Title = title;
        Labels = labels;
        DataSets = dataSets;
    }

    /// <summary> Title. </summary>
    [JsonDocumentation("Title.", AvailableSince = "23.0")]
    [JsonPropertyName("Title")]
    public string Title { get; set; }

    /// <summary> Chart type. </summary>
    [JsonDocumentation("Chart type.", AvailableSince = "20.0")]
    [JsonPropertyName("Type")]
    public string Type { get; set; }

    /// <summary> Labels. </summary>
    [JsonDocumentation("Labels.", AvailableSince = "20.0")]
    [JsonPropertyName("Labels")]
    public string[] Labels { get; set; }

    /// <summary> Data sets. </summary>
    [JsonDocumentation("Data sets.", AvailableSince = "20.0")]
    [JsonPropertyName("DataSets")]
    public ChartDataSet[] DataSets { get; set; }
}

/// <summary>
/// Single data series of a chart, with its values, labels and any stacking or stepping presentation.
/// </summary>
[JsonDocumentation(
    "Single data series of a chart, with its values, labels and optional stacking/stepping presentation.",
    AvailableSince = "20.0",
    Title = "Chart Data Set")]
public class ChartDataSet
{
    /// <summary> Creates a chart dataset with the given values and optional labels. </summary>
    /// <param name="description"> Description. </param>
    /// <param name="data"> Data. </param>
    /// <param name="labels"> Labels, default to <c> null </c>. </param>
    /// <param name="additionalData"> Additional data. </param>
    public ChartDataSet(
            string description,
            decimal[] data,
            string[] labels = null,
            object additionalData = null)
    {
        // This is the only public constructor, so System.Text.Json calls it when deserializing and
        // matches parameters to properties by name. Renaming a parameter away from its property's
        // name breaks that. Stack and SteppedLine are not set here and stay null until assigned.
        // Like the card's arrays, data and labels are stored by reference, not copied.
        Description = description;
        Data = data;
        Labels = labels;
        AdditionalData = additionalData;
    }

    /// <summary> Description. </summary>
    [JsonDocumentation("Description.", AvailableSince = "20.0")]
    [JsonPropertyName("Description")]
    public string Description { get; set; }

    /// <summary> Data. </summary>
    [JsonDocumentation("Data.", AvailableSince = "20.0")]
    [JsonPropertyName("Data")]
    public decimal[] Data { get; set; }

    /// <summary> Labels. </summary>
    [JsonDocumentation("Labels.", AvailableSince = "23.0")]
    [JsonPropertyName("Labels")]
    public string[] Labels { get; set; }

    /// <summary> Additional data. </summary>
    [JsonDocumentation("Additional data.", AvailableSince = "23.0")]
    [JsonPropertyName("AdditionalData")]
    public object AdditionalData { get; set; }

    /// <summary> Chart stack when using stacked bar charts. </summary>
    [JsonDocumentation("Chart stack when using stacked bar charts.", AvailableSince = "20.0")]
    [JsonPropertyName("Stack")]
    public string Stack { get; set; }

    /// <summary> Stepped line setting. </summary>
    [JsonDocumentation("Stepped line setting.", AvailableSince = "20.0")]
    [JsonPropertyName("SteppedLine")]
    public string SteppedLine { get; set; }
}
