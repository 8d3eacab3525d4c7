using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Cancel Request Request
/// </summary>
[JsonDocumentation(
    "A request to cancel a monitored request, sent to the centralised monitoring by its identifier.",
    Title = "Cancel Request Request",
    AvailableSince = "25.0")]
public class CancelRequestRequest
{
    /// <summary>
    /// Read once per instance from the type itself, so renaming or moving the class changes the
    /// MetadataType that receivers match on.
    /// </summary>
    private readonly string _MetadataType = typeof(CancelRequestRequest).FullName;

    /// <summary>
    /// The parameterless constructor lets the JSON serializers build an instance before filling
    /// RequestId.
    /// </summary>
    public CancelRequestRequest()
    {
    }

    /// <summary>
    /// No check is made here: a null or empty requestId is kept as given.
    /// </summary>
    public CancelRequestRequest(string requestId)
    {
        RequestId = requestId;
    }

    /// <summary>
    /// Gets the full name of this request type, which tells a receiving end what shape the JSON has.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.CancelRequestRequest, which tells a reader what shape the JSON has.",
        Example = "Draritix.Web.Core.CentralizedMonitoring.CancelRequestRequest",
        AvailableSince = "25.0")]
    public string MetadataType => _MetadataType;

    /// <summary>
    /// Gets or sets the identifier of the request to cancel.
    /// </summary>
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    [JsonDocumentation(
        "Identifier of the request to cancel.",
        AvailableSince = "25.0")]
    public string RequestId { get; set; }
}
