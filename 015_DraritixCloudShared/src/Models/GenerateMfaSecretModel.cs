/*
 * Carries a newly generated MFA secret key, its algorithm and the object it was made for, as JSON
 * with the same property names under Newtonsoft.Json and System.Text.Json. MetadataType has no
 * setter and is filled from typeof when the object is built, so it always names this class. Label
 * is a short text form for the application's own use.
 */
using System;
using System.Text;
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The generated MFA secret key.
/// </summary>
[JsonDocumentation(
    "A newly generated MFA secret key and its algorithm, for a user to enrol in an authenticator app.",
    Title = "Generate Mfa Secret",
    AvailableSince = "20.0")]
public class GenerateMfaSecretModel
{
    /// <summary>
    /// Object to generate for.
    /// </summary>
    [JsonProperty("ObjectId")]
    [JsonPropertyName("ObjectId")]
    [JsonDocumentation(
        "Unique identifier of the object this MFA secret was generated for.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    public Guid ObjectId { get; set; }

    /// <summary>
    /// Newly generated MFA secret key.
    /// </summary>
    [JsonProperty("MfaSecretKey")]
    [JsonPropertyName("MfaSecretKey")]
    [JsonDocumentation(
        "Newly generated MFA secret key.",
        Format = "password",
        AvailableSince = "20.0")]
    public string MfaSecretKey { get; set; }
 
    /// <summary>
    /// Algorithm of the MFA secret key.
    /// </summary>
    [JsonProperty("Algorithm")]
    [JsonPropertyName("Algorithm")]
    [JsonDocumentation(
        "Algorithm this MFA secret key uses.",
        Example = "SHA1",
        AvailableSince = "20.0")]
    public string Algorithm { get; set; }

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
            // 128 is only a starting capacity; the builder grows if the text is longer.
            var sb = new StringBuilder(128);
            // A Guid appends in its default hyphenated form, so ObjectId
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301 with Algorithm SHA1 gives
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301: SHA1".
            sb.Append(ObjectId);
            sb.Append(": ");
            // A null Algorithm appends nothing, so the text then ends in ": ". MfaSecretKey is
            // never put into the label.
            sb.Append(Algorithm);

            return sb.ToString();
        }
    }

    /// <summary>
    /// The .NET type of this object.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.GenerateMfaSecretModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.GenerateMfaSecretModel",
        AvailableSince = "24.0")]
    public string MetadataType { get; } = typeof(GenerateMfaSecretModel).FullName;
}
