/*
 * Reports whether MFA is configured for one object, as JSON whose property names are set for both
 * Newtonsoft.Json and System.Text.Json. MetadataType has no setter and always holds this class's
 * full name. Label is a short text form kept out of the JSON.
 */
using System;
using System.Text;
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The status of MFA for a given object.
/// </summary>
[JsonDocumentation(
    "Whether MFA is configured for a given object.",
    Title = "Mfa Status",
    AvailableSince = "20.0")]
public class MfaStatusModel
{
    /// <summary>
    /// Object to return status for.
    /// </summary>
    [JsonProperty("ObjectId")]
    [JsonPropertyName("ObjectId")]
    [JsonDocumentation(
        "Unique identifier of the object this MFA status concerns.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    public Guid ObjectId { get; set; }

    /// <summary>
    /// If Mfa is configured.
    /// </summary>
    [JsonProperty("IsConfigured")]
    [JsonPropertyName("IsConfigured")]
    [JsonDocumentation(
        "Whether MFA is configured for this object.",
        AvailableSince = "20.0")]
    public bool IsConfigured { get; set; }

    /// <summary>
    /// Each serializer honours only its own ignore attribute, so both are needed to keep Label out
    /// of reading and writing.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0")]
    public string Label
    {
        get
        {
            var sb = new StringBuilder(128);
            sb.Append(ObjectId);
            sb.Append(": ");
            // A bool appends as True or False. An object with MFA set up therefore gives
            // "<ObjectId>: True", with the Guid in its default hyphenated form.
            sb.Append(IsConfigured);

            return sb.ToString();
        }
    }

    /// <summary>
    /// The .NET type of this object.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.MfaStatusModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.MfaStatusModel",
        AvailableSince = "24.0")]
    public string MetadataType { get; } = typeof(MfaStatusModel).FullName;
}
