using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>   Usage details to display on the dashboard. </summary>
/// <remarks>   Use via JSON API, not .NET binding. </remarks>
[JsonDocumentation("Pre-formatted, ready-to-display usage counters for the dashboard: users, partitions, devices, traffic and agreements, plus a balance HTML fragment and per-agreement intensity indicators.", Title = "Usage Statistics Dashboard Response", AvailableSince = "22.0")]
public class UsageStatisticsDashboardResponse
    : DashboardResponseBase
{
    /// <summary>   Constructor. </summary>
    public UsageStatisticsDashboardResponse()
    {

    } 
    
    /// <summary>   Constructor. </summary>
    /// <param name="usersText">        Users as currently used. </param>
    /// <param name="partitionsText">   Partitions as currently used. </param>
    /// <param name="devicesText">      Devices as currently used. </param>
    /// <param name="trafficText">      Traffic as currently used. </param>
    /// <param name="agreementsText">   Agreements as currently used. </param>
    /// <param name="balanceHtml">      HTML report of the balance of resources based on historical resources. </param>
    /// <param name="agreements">       The agreements to display. </param>
    public UsageStatisticsDashboardResponse(
        string? usersText, 
        string? partitionsText, 
        string? devicesText, 
        string? trafficText, 
        string? agreementsText, 
        string? balanceHtml, 
        UsageStatisticsDashboardLicenseResponse[]? agreements
        )
    {
        // All figures arrive already formatted as text, e.g. "1.2 GB" for traffic, so changes in
        // units or culture belong to the caller.
        UsersText      = usersText;
        PartitionsText = partitionsText;
        DevicesText    = devicesText;
        TrafficText    = trafficText;
        AgreementsText = agreementsText;
        // BalanceHtml is passed on as markup and is meant to be inserted into the page as HTML, so
        // its producer is responsible for its content.
        BalanceHtml    = balanceHtml;
        // The array is stored by reference and may be null; a null array and an empty array both
        // give a heatmap with no cells.
        Agreements     = agreements;
    }

    /// <summary>   Full name of the .NET type of this object. </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UsageStatisticsDashboardResponse, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.UsageStatisticsDashboardResponse",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(UsageStatisticsDashboardResponse).FullName!;

    /// <summary>   Gets the users. </summary>
    /// <value> The users. </value>
    [JsonDocumentation("Pre-formatted number of users.", Example = "1,234", AvailableSince = "22.0")]
    [JsonProperty(nameof(UsersText))]
    [JsonPropertyName(nameof(UsersText))]
    public string? UsersText { get; }

    /// <summary>   Gets the partitions text. </summary>
    /// <value> The partitions text. </value>
    [JsonDocumentation("Pre-formatted number of partitions.", Example = "42", AvailableSince = "22.0")]
    [JsonProperty(nameof(PartitionsText))]
    [JsonPropertyName(nameof(PartitionsText))]
    public string? PartitionsText { get; }

    /// <summary>   Gets the devices. </summary>
    /// <value> The devices. </value>
    [JsonDocumentation("Pre-formatted number of devices.", Example = "321", AvailableSince = "22.0")]
    [JsonProperty(nameof(DevicesText))]
    [JsonPropertyName(nameof(DevicesText))]
    public string? DevicesText { get; }

    /// <summary>   Gets the traffic. </summary>
    /// <value> The traffic. </value>
    [JsonDocumentation("Pre-formatted amount of traffic.", Example = "1.2 GB", AvailableSince = "22.0")]
    [JsonProperty(nameof(TrafficText))]
    [JsonPropertyName(nameof(TrafficText))]
    public string? TrafficText { get; }

    /// <summary>   Gets the agreements. </summary>
    /// <value> The agreements. </value>
    [JsonDocumentation("Pre-formatted number of agreements.", Example = "5", AvailableSince = "22.0")]
    [JsonProperty(nameof(AgreementsText))]
    [JsonPropertyName(nameof(AgreementsText))]
    public string? AgreementsText { get; }

    /// <summary>   Gets the balance html. </summary>
    /// <value> The balance html. </value>
    [JsonDocumentation("Pre-rendered HTML fragment showing the usage balance.", AvailableSince = "22.0")]
    [JsonProperty(nameof(BalanceHtml))]
    [JsonPropertyName(nameof(BalanceHtml))]
    public string? BalanceHtml { get; }

    /// <summary>   Gets the agreements. </summary>
    /// <value> The agreements. </value>
    [JsonDocumentation("Per-agreement usage-intensity heatmap cells.", AvailableSince = "22.0")]
    [JsonProperty(nameof(Agreements))]
    [JsonPropertyName(nameof(Agreements))]
    public UsageStatisticsDashboardLicenseResponse[]? Agreements { get; }
}
