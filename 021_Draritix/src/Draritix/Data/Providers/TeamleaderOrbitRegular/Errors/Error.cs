/*
 * Maps an error reply's "MSG" and "err" keys under both Newtonsoft.Json and System.Text.Json.
 */
using Draritix.Data.Providers.TeamleaderOrbitRegular;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular.Errors;

public class Error
{

    [JsonProperty("MSG")]
    [JsonPropertyName("MSG")]
    public string MessageText { get; set; }

    /// <summary>
    /// Nullable, so a reply without "err" leaves this null rather than zero.
    /// </summary>
    [JsonProperty("err")]
    [JsonPropertyName("err")]
    public long? ErrorNumber { get; set; }

}
