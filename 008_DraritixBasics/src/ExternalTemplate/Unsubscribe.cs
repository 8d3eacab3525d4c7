namespace Draritix.Basics.ExternalTemplate;

using Newtonsoft.Json;

using global::System.Text.Json;
using global::System.Text.Json.Serialization;

/// <summary>
/// The unsubscribe details of an external template notification: the email address to
/// unsubscribe.
/// </summary>
[JsonDocumentation("The unsubscribe details of an external template notification: the email address to unsubscribe.", AvailableSince = "27.0", Title = "Unsubscribe")]
public sealed class Unsubscribe
{
    /// <summary>
    /// Email address to unsubscribe.
    /// </summary>
    [JsonDocumentation("Email address to unsubscribe.", AvailableSince = "27.0", Example = "user@example.com")]
    [JsonProperty(PropertyName = "email")]
    [JsonPropertyName("email")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string EmailAddress { get; set; }
}
