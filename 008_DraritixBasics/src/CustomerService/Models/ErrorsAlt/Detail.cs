using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics.CustomerService.Models.ErrorsAlt;

/// <summary>
/// One additional detail nested under an error in Customer Service's OData-style alternate error
/// contract: its code, the target it refers to, and its message.
/// </summary>
[JsonDocumentation(
    "One additional detail nested under an error in the OData-style alternate error contract: its code, target and message.",
    Title = "Detail",
    AvailableSince = "27.0")]
public class Detail
{
    /// <summary>
    /// Full name of the .NET type of this object, <see cref="Detail"/>, which tells a reader what shape the
    /// JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.CustomerService.Models.ErrorsAlt.Detail, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.CustomerService.Models.ErrorsAlt.Detail", AvailableSince="27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(Detail).FullName;

    /// <summary>
    /// Code.
    /// </summary>
    [JsonDocumentation("Code of the detail.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "code")]
    [JsonPropertyName("code")]
    public string Code { get; set; }

    /// <summary>
    /// Target.
    /// </summary>
    [JsonDocumentation("Target the detail refers to, such as the name of the field that failed validation.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "target")]
    [JsonPropertyName("target")]
    public string Target { get; set; }

    /// <summary>
    /// Message.
    /// </summary>
    [JsonDocumentation("Message of the detail.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "message")]
    [JsonPropertyName("message")]
    public string Message { get; set; }
}
