using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Dashboard card containing marketplace applications.
/// </summary>
[JsonDocumentation("The list of marketplace applications shown to the user on the apps dashboard.", Title = "Apps Dashboard Response", AvailableSince = "22.0")]
public class AppsDashboardResponse : DashboardResponseBase
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="apps">Marketplace applications.</param>
    public AppsDashboardResponse(AppsAppResponse?[]? apps)
    : this()
    {
        // Apps has no setter, so only this constructor assigns it. The array and its entries may
        // be null, and the array is kept by reference.
        Apps = apps;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public AppsDashboardResponse()
        : base()
    {
    }

    /// <summary>
    /// Marketplace applications shown on the dashboard.
    /// </summary>
    [JsonProperty(PropertyName = "Apps")]
    [JsonPropertyName("Apps")]
    [JsonDocumentation("Marketplace applications shown on the dashboard.", AvailableSince = "22.0")]
    public AppsAppResponse?[]? Apps { get; }

    /// <summary>
    /// Full name of the type, telling a reader the shape of the JSON.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.AppsDashboardResponse, which tells a reader what shape the JSON has.", AvailableSince = "24.0", Example = "Draritix.Cloud.Shared.Models.AppsDashboardResponse")]
    public string MetadataType { get; } = typeof(AppsDashboardResponse).FullName!;
}

/// <summary>
/// Marketplace application.
/// </summary>
[JsonDocumentation("A single marketplace application shown on the apps dashboard, its label and launch URL.", Title = "Apps App Response", AvailableSince = "22.0")]
public class AppsAppResponse
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="label">Label of the application.</param>
    /// <param name="url">Address launching the application.</param>
    public AppsAppResponse(string label, string url)
        : this()
    {
        // Label and Url have no setters, so only this constructor sets them. Through the
        // parameterless constructor both remain null despite their non-nullable types.
        Label = label;
        Url = url;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public AppsAppResponse()
        : base()
    {
    }

    /// <summary>
    /// Label shown for the application.
    /// </summary>
    [JsonProperty(PropertyName = "Label")]
    [JsonPropertyName("Label")]
    [JsonDocumentation("Human-readable label shown for this application.", AvailableSince = "22.0", Example = "Sales Dashboard")]
    public string Label { get; }

    /// <summary>
    /// Address launching the application.
    /// </summary>
    [JsonProperty(PropertyName = "Url")]
    [JsonPropertyName("Url")]
    [JsonDocumentation("URL to launch this application.", AvailableSince = "22.0", Format = "uri", Example = "https://apps.example/app/sales-dashboard")]
    public string Url { get; }
}
