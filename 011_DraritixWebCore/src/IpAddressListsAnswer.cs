namespace Draritix.Web.Core;

using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Draritix.Basics;

/// <summary>
/// The address lists of Draritix Customer Service: the customer addresses and the blocks of attack
/// prevention, complete or changed since a watermark.
/// </summary>
[JsonDocumentation("The address lists of Draritix Customer Service: the customer addresses and the blocks of attack prevention, complete or changed since a watermark.", AvailableSince = "27.1")]
public sealed class IpAddressListsAnswer
{
    /// <summary>
    /// Full name of the .NET type of this object.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object.", AvailableSince = "27.1")]
    [JsonProperty("metadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("metadataType")]
    public string MetadataType { get; set; } = typeof(IpAddressListsAnswer).FullName ?? nameof(IpAddressListsAnswer);

    /// <summary>
    /// Moment the lists were last built, in UTC.
    /// </summary>
    [JsonDocumentation("Moment the lists were last built, in UTC.", AvailableSince = "27.1")]
    [JsonProperty("generatedUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("generatedUtc")]
    public DateTime GeneratedUtc { get; set; }

    /// <summary>
    /// Whether the answer holds every entry, so the receiver replaces its lists instead of merging.
    /// </summary>
    [JsonDocumentation("Whether the answer holds every entry, so the receiver replaces its lists instead of merging.", AvailableSince = "27.1")]
    [JsonProperty("complete")]
    [System.Text.Json.Serialization.JsonPropertyName("complete")]
    public bool Complete { get; set; }

    /// <summary>
    /// Highest change time in the lists, in UTC, which the receiver sends back as since.
    /// </summary>
    [JsonDocumentation("Highest change time in the lists, in UTC, which the receiver sends back as since.", AvailableSince = "27.1")]
    [JsonProperty("watermarkUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("watermarkUtc")]
    public DateTime WatermarkUtc { get; set; }

    /// <summary>
    /// The lists by name, today 'customers' and 'blocked'; a receiver ignores a name it does not know.
    /// </summary>
    [JsonDocumentation("The lists by name, today 'customers' and 'blocked'; a receiver ignores a name it does not know.", AvailableSince = "27.1")]
    [JsonProperty("lists")]
    [System.Text.Json.Serialization.JsonPropertyName("lists")]
    public Dictionary<string, IpAddressList> Lists { get; set; } = new();

}
