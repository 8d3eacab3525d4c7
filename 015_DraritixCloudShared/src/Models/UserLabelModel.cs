/*
 * Links one security label to a pool identity. Both Newtonsoft.Json and System.Text.Json serialize
 * it under identical names, and a read-only type marker is added to each serialized object.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

[JsonDocumentation("A security label attached to a pool identity.", Title = "User Label", AvailableSince = "20.0")]
public class UserLabelModel
{
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    [JsonDocumentation("Identifier of this label.", Example = "12345", AvailableSince = "20.0")]
    public long Id { get; set; }

    /// <summary>
    /// The ObtaRelbaseColumnName value is subject, the same as UserFunctionModel.Subject, yet the
    /// JSON name is CognitoUserId. Renaming either side changes the contract that clients read.
    /// </summary>
    [ObtaRelbaseColumnName("subject")]
    [JsonProperty("CognitoUserId")]
    [JsonPropertyName("CognitoUserId")]
    [JsonDocumentation("Identifier of this pool identity in Amazon Cognito, the identity provider.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    public string? CognitoUserId { get; set; }

    [ObtaRelbaseColumnName("security_label")]
    [JsonProperty("SecurityLabel")]
    [JsonPropertyName("SecurityLabel")]
    [JsonDocumentation("Security label attached to this pool identity.", Example = "confidential", AvailableSince = "20.0")]
    public string? SecurityLabel { get; set; }

    /// <summary>
    /// The property has no setter, so incoming JSON cannot change it, and it always reports this
    /// class's own full name.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UserLabelModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.UserLabelModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(UserLabelModel).FullName;
}
