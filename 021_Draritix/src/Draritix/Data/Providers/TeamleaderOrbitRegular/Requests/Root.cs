/*
 * Top-level request body that combines filter, order and page, with the same keys under both JSON
 * libraries.
 */
using Draritix.Data.Providers.TeamleaderOrbitRegular;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular.Requests;

public class Root
{

    /// <summary>
    /// Filter and Order start non-null, so by default they serialize as {} and [].
    /// </summary>
    [JsonProperty("filter")]
    [JsonPropertyName("filter")]
    public Filter Filter { get; set; } = new();

    [JsonProperty("order")]
    [JsonPropertyName("order")]
    public List<object> Order { get; set; } = new();

    /// <summary>
    /// Page has no default, so it stays null until a caller sets it.
    /// </summary>
    [JsonProperty("page")]
    [JsonPropertyName("page")]
    public Page Page { get; set; }

}
