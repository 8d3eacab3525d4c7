namespace Draritix.Web.Core;

using System.Collections.Generic;

using Newtonsoft.Json;
using Draritix.Basics;

/// <summary>
/// One address list.
/// </summary>
[JsonDocumentation("One address list.", AvailableSince = "27.1")]
public sealed class IpAddressList
{
    /// <summary>
    /// What the list holds.
    /// </summary>
    [JsonDocumentation("What the list holds.", AvailableSince = "27.1")]
    [JsonProperty("description")]
    [System.Text.Json.Serialization.JsonPropertyName("description")]
    public string? Description { get; set; }

    /// <summary>
    /// Number of months a customer entry stays valid after its last successful use.
    /// </summary>
    [JsonDocumentation("Number of months a customer entry stays valid after its last successful use.", AvailableSince = "27.1")]
    [JsonProperty("lookbackMonths")]
    [System.Text.Json.Serialization.JsonPropertyName("lookbackMonths")]
    public int? LookbackMonths { get; set; }

    /// <summary>
    /// The entries.
    /// </summary>
    [JsonDocumentation("The entries.", AvailableSince = "27.1")]
    [JsonProperty("entries")]
    [System.Text.Json.Serialization.JsonPropertyName("entries")]
    public List<IpAddressListEntry> Entries { get; set; } = new();
}
