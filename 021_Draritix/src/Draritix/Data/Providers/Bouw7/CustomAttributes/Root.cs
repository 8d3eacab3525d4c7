/*
 * Wraps one page of custom attribute definitions together with the count, limit and offset values
 * sent alongside it.
 */
namespace Draritix.Data.Providers.Bouw7.CustomAttributes;

using Newtonsoft.Json;
using System.Collections.Generic;
using Text = System.Text.Json.Serialization;

public class Root
{
    /// <summary>
    /// Stays null when the key is missing; nothing here checks it against Count.
    /// </summary>
    [JsonProperty("items")]
    [Text.JsonPropertyName("items")]
    public System.Collections.Generic.List<Item> Items { get; set; }

    [JsonProperty("count")]
    [Text.JsonPropertyName("count")]
    public int? Count { get; set; }

    [JsonProperty("limit")]
    [Text.JsonPropertyName("limit")]
    public int? Limit { get; set; }

    [JsonProperty("offset")]
    [Text.JsonPropertyName("offset")]
    public int? Offset { get; set; }
} // Root
