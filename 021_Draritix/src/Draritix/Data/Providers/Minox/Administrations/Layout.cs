/*
 * Names a layout and its string id, read from the JSON keys "name" and "layout_id" under both
 * Newtonsoft and System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class Layout
    {
        [JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonProperty("layout_id")]
        [System.Text.Json.Serialization.JsonPropertyName("layout_id")]
        public string LayoutId { get; set; }
    }
}
