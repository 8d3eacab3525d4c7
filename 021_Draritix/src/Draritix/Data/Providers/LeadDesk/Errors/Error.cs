/*
 * Maps a JSON error body with the keys error, error_description and error_validation. Each
 * property carries matching Newtonsoft and System.Text.Json names, so either serializer reads the
 * same keys.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.LeadDesk.Errors
{
  public class Error
  {
    [JsonProperty("error")]
    [JsonPropertyName("error")]
    public string ErrorCode { get; set; }

    [JsonProperty("error_description")]
    [JsonPropertyName("error_description")]
    public string ErrorDescription { get; set; }

    [JsonProperty("error_validation")]
    [JsonPropertyName("error_validation")]
    public ErrorValidation ErrorValidation { get; set; }
  }
}
