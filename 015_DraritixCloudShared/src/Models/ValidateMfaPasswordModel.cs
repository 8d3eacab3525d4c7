/*
 * Carries a one-time MFA password to be checked for one object, with a flag asking for the
 * computer to be trusted, as JSON with names for both Newtonsoft.Json and System.Text.Json.
 * Password is a nullable int, so a request that leaves it out arrives with null rather than zero.
 * MetadataType has no setter and always names this class. Label is a short text form kept out of
 * the JSON.
 */
using System;
using System.Text;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Validation request model for MFA code.
/// </summary>
[JsonDocumentation(
    "A request to validate a one-time MFA password, optionally trusting the computer to skip future challenges.",
    Title = "Validate Mfa Password",
    AvailableSince = "20.0")]
public class ValidateMfaPasswordModel
{
    /// <summary>
    /// Object to check for.
    /// </summary>
    [JsonProperty("ObjectId")]
    [JsonPropertyName("ObjectId")]
    [JsonDocumentation(
        "Unique identifier of the object this MFA password is validated against.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    public Guid ObjectId { get; set; }

    /// <summary>
    /// The password to check for.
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
    /// Whether to trust this device. This sets a MFA cookie with a longer life.
    /// </summary>
    [JsonProperty("TrustThisComputer")]
    [JsonPropertyName("TrustThisComputer")]
    [JsonDocumentation(
        "Whether to trust this computer, so a longer-lived MFA cookie can be set to skip future challenges.",
        AvailableSince = "20.0")]
    public bool TrustThisComputer { get; set; }

    /// <summary>
    /// Each serializer honours only its own ignore attribute, so both are needed to keep Label from
    /// being written or read.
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
            // 128 is only a starting capacity; the builder grows past it when needed.
            var sb = new StringBuilder(128);
            sb.Append(ObjectId);
            sb.Append(": ");
            // The label holds only the ObjectId and the trust flag, never the password. For
            // example, "3f2504e0-4f89-11d3-9a0c-0305e82c3301: True".
            sb.Append(TrustThisComputer);

            return sb.ToString();
        }
    }

    /// <summary>
    /// The .NET type of this object.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ValidateMfaPasswordModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.ValidateMfaPasswordModel",
        AvailableSince = "24.0")]
    public string MetadataType { get; } = typeof(ValidateMfaPasswordModel).FullName;
}
