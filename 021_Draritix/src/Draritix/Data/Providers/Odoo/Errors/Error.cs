/*
 * Maps one error entry's "message" and "field" JSON keys for both Newtonsoft.Json and
 * System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Odoo.Errors;

public class Error {
  [JsonProperty("message")]
  [JsonPropertyName("message")]
  public string Message {
    get;
    set;
  }

  [JsonProperty("field")]
  [JsonPropertyName("field")]
  public string Field {
    get;
    set;
  }
}
