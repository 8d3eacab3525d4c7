using System;
using System.Text;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Request model for disabling MFA.
/// </summary>
public class DisableMfaModel
{
    /// <summary>
    /// Only System.Text.Json names this property, and it is get-only, so it is written on output
    /// and never read back from input.
    /// </summary>
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(DisableMfaModel).FullName;

    /// <summary>
    /// A fresh instance gets a new random ObjectId, never the empty Guid. A deserialiser that sets
    /// ObjectId replaces this value afterwards.
    /// </summary>
    public DisableMfaModel()
    {
        ObjectId = Guid.NewGuid();
    }

    /// <summary>
    /// The object identifier where MFA is being disabled.
    /// </summary>
    [JsonPropertyName("ObjectId")]
    public Guid ObjectId { get; set; }

    /// <summary>
    /// The password to disable MFA.
    /// </summary>
    [JsonPropertyName("Password")]
    public int? Password { get; set; }

    /// <summary>
    /// The decision to disable MFA.
    /// </summary>
    [JsonPropertyName("Confirm")]
    public bool Confirm { get; set; }

    /// <summary>
    /// Kept out of JSON so the Password value never appears in this text.
    /// </summary>
    [JsonIgnore]
    public string Label
    {
        get
        {
            var sb = new StringBuilder(128);
            sb.Append(ObjectId);
            sb.Append(": ");
            sb.Append(Confirm);

            return sb.ToString();
        }
    }
}
