/*
 * Wraps a list of Error entries under the JSON key "errors", readable by both JSON libraries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Odoo.Errors;

public class Message {
  [JsonProperty("errors")]
  [JsonPropertyName("errors")]
  public List<Error> Errors {
    get;
    set;
  }
}
