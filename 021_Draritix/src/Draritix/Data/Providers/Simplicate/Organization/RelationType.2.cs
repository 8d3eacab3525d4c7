/*
 * Maps a relation type's JSON id, label and color onto properties through Newtonsoft.Json
 * attribute names.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Simplicate.Organization;

public class RelationType
{
    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName = "label")]
    public string Label { get; set; }

    [JsonProperty(PropertyName = "color")]
    public string Color { get; set; }
}
