/*
 * Binds a user record's id, name, email, web_url and mailbox keys to string properties under both
 * Newtonsoft.Json and System.Text.Json.
 */
using Draritix.Data.Providers.TeamleaderOrbitRegular;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular.Users.Me;

public class Root
{

    /// <summary>
    /// Id is a string, so System.Text.Json by default rejects a numeric JSON id, while
    /// Newtonsoft.Json converts it.
    /// </summary>
    [JsonProperty("id")]
    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonProperty("email")]
    [JsonPropertyName("email")]
    public string Email { get; set; }

    [JsonProperty("web_url")]
    [JsonPropertyName("web_url")]
    public string WebUrl { get; set; }

    [JsonProperty("mailbox")]
    [JsonPropertyName("mailbox")]
    public string Mailbox { get; set; }

}
