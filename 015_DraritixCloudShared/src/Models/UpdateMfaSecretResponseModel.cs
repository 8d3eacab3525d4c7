/*
 * Carries the outcome of an MFA secret update: a success flag, a message, and on success the new
 * secret key and its algorithm. Every JSON property has names for both Newtonsoft.Json and
 * System.Text.Json, so both produce the same shape. MetadataType has no setter and always holds
 * this class's full name. Label joins the flag, algorithm and message into one line for the
 * application's own use.
 */
using System.Text;
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

[JsonDocumentation(
    "The result of updating a user's MFA secret: whether it succeeded, and, on success, the new secret key and its algorithm.",
    Title = "Update Mfa Secret Response",
    AvailableSince = "20.0")]
public class UpdateMfaSecretResponseModel
{
    /// <summary>
    /// Whether update was succesful.
    /// </summary>
    [JsonProperty("IsSuccess")]
    [JsonPropertyName("IsSuccess")]
    [JsonDocumentation(
        "Whether updating the MFA secret succeeded.",
        AvailableSince = "20.0")]
    public bool IsSuccess { get; set; }

    /// <summary>
    /// Message for update.
    /// </summary>
    [JsonProperty("Message")]
    [JsonPropertyName("Message")]
    [JsonDocumentation(
        "Human-readable message describing the outcome.",
        Example = "MFA secret updated.",
        AvailableSince = "20.0")]
    public string Message { get; set; }

    /// <summary>
    /// MFA secret key returned when succesfull.
    /// </summary>
    [JsonProperty("MfaSecretKey")]
    [JsonPropertyName("MfaSecretKey")]
    [JsonDocumentation(
        "The new MFA secret key, present on success.",
        Format = "password",
        AvailableSince = "20.0")]
    public string MfaSecretKey { get; set; }
    
    /// <summary>
    /// Method used to hash the key.
    /// </summary>
    [JsonProperty("Algorithm")]
    [JsonPropertyName("Algorithm")]
    [JsonDocumentation(
        "Algorithm the new MFA secret key uses.",
        Example = "SHA1",
        AvailableSince = "20.0")]
    public string Algorithm { get; set; }

    /// <summary>
    /// Each serializer honours only its own ignore attribute, so both are needed to keep Label out
    /// of the JSON in either direction.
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
            // 128 is only a starting capacity; a long Message makes the builder grow past it.
            var sb = new StringBuilder(128);
            sb.Append(IsSuccess);
            sb.Append(' ');
            // A null Algorithm appends nothing. A failed update with Message "Invalid code"
            // therefore reads "False : Invalid code", while a success with SHA1 and "MFA secret
            // updated." reads "True SHA1: MFA secret updated.".
            sb.Append(Algorithm);
            sb.Append(": ");
            // A null Message likewise appends nothing. MfaSecretKey is never part of the label.
            sb.Append(Message);

            return sb.ToString();
        }
    }

    /// <summary>
    /// The .NET type of this object.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UpdateMfaSecretResponseModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.UpdateMfaSecretResponseModel",
        AvailableSince = "24.0")]
    public string MetadataType { get; } = typeof(UpdateMfaSecretResponseModel).FullName;
}
