/*
 * Describes a JSON error body shaped {"error": {"code", "message"}}, and the paired attributes let
 * Newtonsoft.Json and System.Text.Json bind the same lowercase keys.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.TweedeKamerNl.Errors
{
  public class Error
  {
    [JsonProperty("code")]
    [JsonPropertyName("code")]
    public string Code { get; set; }

    [JsonProperty("message")]
    [JsonPropertyName("message")]
    public string Message { get; set; }
  }

  public class Root
  {
    [JsonProperty("error")]
    [JsonPropertyName("error")]
    public Error Error { get; set; }
  }
}
