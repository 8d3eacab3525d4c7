/*
 * Models a reply with an id, a result holding a success flag, an optional numeric error code and
 * an error text that the JSON key error fills into Message.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.GrippCrm.Errors2;

public class Result
{
    [JsonProperty("success")]
    [JsonPropertyName("success")]
    public bool success { get; set; }
}

public class Root
{
    [JsonProperty("id")]
    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonProperty("result")]
    [JsonPropertyName("result")]
    public Result Result { get; set; }

    /// <summary>
    /// Nullable, so a reply without error_code stays null instead of becoming 0.
    /// </summary>
    [JsonProperty("error_code")]
    [JsonPropertyName("error_code")]
    public int? ErrorCode { get; set; }

    [JsonProperty("error")]
    [JsonPropertyName("error")]
    public string Message { get; set; }
}
