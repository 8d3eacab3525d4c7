/*
 * Wraps a JSON-RPC reply whose result is an array; each element is deserialized into TResult, and
 * a missing result leaves the list null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.SearchRead;

public class Root<TResult> : Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared.Root
{
  [JsonProperty("result")]
  [JsonPropertyName("result")]
  public List<TResult> Result
  {
    get;
    set;
  }
}
