namespace Draritix.Basics;

/*
 * This file contains the JSON envelope returned by a retrieve user messages request made via REpresentationl State Transfer (REST).
 * In particular, it carries the messages to show and the updated licence key.
 */

using JetBrains.Annotations;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Response to a retrieve user messages request.
/// </summary>

[JsonDocumentation(

    "Response to a retrieve user messages request: the messages to show, an optional licence key update, and the caller's own information.",
    Title = "Retrieve User Messages Response",
    AvailableSince = "17.32"

    )
]

[PublicAPI]
public sealed class RetrieveUserMessagesResponse: BaseCustomerServiceResponse
{
    /// <summary>
    /// User messages to show.
    /// </summary>
    [JsonDocumentation(
        "User messages to show to the caller.",
        AvailableSince = "17.32")]
    [JsonProperty("UserMessages")]
    [JsonPropertyName("UserMessages")]
    public required List<UserMessage> UserMessages { get; set; }

    /// <summary>
    /// Updated licence key.
    /// </summary>
    [JsonDocumentation(
        "Updated licence key, when the caller's licence key needs to be replaced.",
        AvailableSince = "17.32")]
    [JsonProperty("CryptoLicenseKeyUpdate")]
    [JsonPropertyName("CryptoLicenseKeyUpdate")]
    public CryptoLicenseKeyUpdate? CryptoLicenseKeyUpdate { get; set; }

    /// <summary>
    /// Own information.
    /// </summary>
    [JsonDocumentation(
        "The caller's own information, such as its external IP address and the server's clock.",
        AvailableSince = "17.32")]
    [JsonProperty("MyInformation")]
    [JsonPropertyName("MyInformation")]
    public MyInformation? MyInformation { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, so the JSON tells a reader what shape it has.
    /// </summary>
    [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Basics.RetrieveUserMessagesResponse, which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.RetrieveUserMessagesResponse",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RetrieveUserMessagesResponse).FullName!;
}
