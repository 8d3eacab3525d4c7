using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Description of a postman collection
/// </summary>
[Newtonsoft.Json.JsonConverter(typeof(DescriptionConverter))]
public class Description
{
    /// <summary>
    /// Newtonsoft reads this type through DescriptionConverter. It does not derive from Base, so
    /// unknown fields are not kept. _value backs Content.
    /// </summary>
    private string _value;
    private string _type;
    private string _version;

    /// <summary>
    /// Description
    /// </summary>
    [Newtonsoft.Json.JsonProperty("content")]
    [System.Text.Json.Serialization.JsonPropertyName("content")]
    public string Content { get => _value; set => _value = value; }

    /// <summary>
    /// Set to text/markdown if description contains markdown.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("type")]
    [System.Text.Json.Serialization.JsonPropertyName("type")]
    public string Type { get => _type; set => _type = value; }

    /// <summary>
    /// Version of Postman collection.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("version")]
    [System.Text.Json.Serialization.JsonPropertyName("version")]
    public string Version { get => _version; set => _version = value; }


    /// <summary>
    /// Description for debug purposes.
    /// </summary>
    public override string ToString()
    {
        // Returns null when Content is unset.
        return Content;
    }
}
