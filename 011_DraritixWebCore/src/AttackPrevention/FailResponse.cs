using System;
using System.Text.Json.Serialization;

using Newtonsoft.Json;


namespace Draritix.Web.Core.AttackPrevention;

/// <summary>
/// Response to a failed website request
/// </summary>
internal class FailResponse
{
    /// <summary>
    /// Message code corresponding to the error.
    /// </summary>
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Optional request identifier.
    /// </summary>
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string RequestId { get; set; }


    /// <summary>
    /// Unique identifier for website event.
    /// </summary>
    [JsonProperty("EventUid")]
    [JsonPropertyName("EventUid")]
    public Guid? EventUid { get; set; }

    /// <summary>
    /// Unique identifier for registration (e.g. licence).
    /// </summary>
    [JsonProperty("RegistrationUid")]
    [JsonPropertyName("RegistrationUid")]
    public Guid? RegistrationUid { get; set; }

    /// <summary>
    /// Current date and time in UTC.
    /// </summary>
    [JsonProperty("NowUtc")]
    [JsonPropertyName("NowUtc")]
    public DateTime? NowUtc { get; set; }


    /// <summary>
    /// IP-address of requester.
    /// </summary>
    [JsonProperty("IPAddressRequester")]
    [JsonPropertyName("IPAddressRequester")]
    public string IPAddressRequester { get; set; }

    /// <summary>
    /// Class of this response as interpreted by recipients.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(FailResponse).FullName;

    /// <summary>
    /// Creates an instance of <see cref="FailResponse"/>.
    /// </summary>
    public FailResponse()
    {
    }
}
