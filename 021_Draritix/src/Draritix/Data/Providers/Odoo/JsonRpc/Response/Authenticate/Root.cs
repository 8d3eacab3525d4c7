/*
 * Maps a JSON-RPC reply whose result is a nullable 64-bit integer; the base is named in full
 * because a bare Root here would mean this class itself.
 */
using System.Text.Json.Serialization;

using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.Authenticate;

public class Root : Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared.Root
{
  [JsonProperty("result")]
  [JsonPropertyName("result")]
  public long? Result
  {
    get;
    set;
  }
}
