/*
 * Describes one grant of a function code to a pool identity. Both Newtonsoft.Json and
 * System.Text.Json read and write it under the same property names. ObtaRelbaseColumnName
 * attributes tie each property to a snake_case name such as function_code, and ToString gives a
 * short readable form of the grant.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

[JsonDocumentation("A function granted to a pool identity, and whether it allows making changes.", Title = "User Function", AvailableSince = "20.0")]
public class UserFunctionModel
{
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    [JsonDocumentation("Identifier of this function grant.", Example = "12345", AvailableSince = "20.0")]
    public long Id { get; set; }

    [ObtaRelbaseColumnName("subject")]
    [JsonProperty("Subject")]
    [JsonPropertyName("Subject")]
    [JsonDocumentation("Subject identifier of the pool identity this function was granted to.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
    public string? Subject { get; set; }

    [ObtaRelbaseColumnName("function_code")]
    [JsonProperty("FunctionCode")]
    [JsonPropertyName("FunctionCode")]
    [JsonDocumentation("Code of the function granted to this pool identity.", Example = "MANAGE_USERS", AvailableSince = "20.0")]
    public string? FunctionCode { get; set; }

    /// <summary>
    /// The flag is a non-nullable bool, so a grant deserialized from JSON that omits it gets false,
    /// meaning changes are not allowed.
    /// </summary>
    [ObtaRelbaseColumnName("changes_allowed_flag")]
    [JsonProperty("ChangesAllowedFlag")]
    [JsonPropertyName("ChangesAllowedFlag")]
    [JsonDocumentation("Whether this function grant allows making changes.", AvailableSince = "20.0")]
    public bool ChangesAllowedFlag { get; set; }

    /// <summary>
    /// Formats the grant as code plus permission: FunctionCode MANAGE_USERS with ChangesAllowedFlag
    /// false gives "MANAGE_USERS (changes NOT allowed)". A null code yields just " (changes
    /// allowed)" or its NOT form, because interpolation renders null as empty text.
    /// </summary>
    public override string ToString()
    {
        string toegestaan = ChangesAllowedFlag ? "changes allowed" : "changes NOT allowed";
        return $"{FunctionCode} ({toegestaan})";
    }

    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UserFunctionModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.UserFunctionModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(UserFunctionModel).FullName;
}
