/*
 * Maps a JSON-RPC reply whose result is a boolean; a missing or null result reads as null.
 */
using System.Text.Json.Serialization;

using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.Delete;

public class Reponse : Root
{
  [JsonProperty("result")]
  [JsonPropertyName("result")]
  public bool? Result
  {
    get;
    set;
  }
}
