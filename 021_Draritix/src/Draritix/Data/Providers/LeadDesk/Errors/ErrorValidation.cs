/*
 * Nested error_validation object whose per_page key maps to a string array under both serializers.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.LeadDesk.Errors
{
  public class ErrorValidation
  {
    [JsonProperty("per_page")]
    [JsonPropertyName("per_page")]
    public string[] PerPage { get; set; }
  }
}
