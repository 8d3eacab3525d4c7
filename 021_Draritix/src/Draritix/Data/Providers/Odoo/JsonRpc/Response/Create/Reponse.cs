using System.Text.Json.Serialization;

using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.Create;

/// <summary>
/// Response to a create requests.
/// </summary>
/// <typeparam name="TResult">Internal type of the resulting identifier(s).</typeparam>
public class Reponse<TResult> : Root
{
  /// <summary>
  /// Stays at the default of TResult when the reply carries no result key.
  /// </summary>
  [JsonProperty("result")]
  [JsonPropertyName("result")]
  public TResult Result
  {
    get;
    set;
  }
}
