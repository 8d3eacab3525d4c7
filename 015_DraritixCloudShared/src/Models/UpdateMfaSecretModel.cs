using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Validation request model for MFA secret key update.
/// </summary>
[JsonDocumentation(
    "A request to validate a one-time MFA password before an MFA secret is updated.",
    Title = "Update Mfa Secret",
    AvailableSince = "20.0")]
public class UpdateMfaSecretModel
{
    /// <summary>
    /// The password needed to update MFA.
    /// </summary>
    [JsonProperty("Password")]
    [JsonPropertyName("Password")]
    [JsonDocumentation(
        "One-time MFA password entered by the user.",
        Format = "password",
        Example = "123456",
        AvailableSince = "20.0")]
    public int? Password { get; set; }

    /// <summary>
    /// The .NET type of this object.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UpdateMfaSecretModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.UpdateMfaSecretModel",
        AvailableSince = "24.0")]
    public string MetadataType { get; } = typeof(UpdateMfaSecretModel).FullName;
}
