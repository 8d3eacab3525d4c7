using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Collection information, including name, id, description, version, schema.
/// </summary>
public class Info 
    : Base
{
    /// <summary>
    /// Name and Schema are required, so Newtonsoft throws when either is missing or null; the other
    /// fields stay null when absent.
    /// </summary>
    private string _name;
    /// <summary>
    /// Filled from the "_postman_id" field, not from "id".
    /// </summary>
    private string _id;
    /// <summary>
    /// Newtonsoft reads this through the DescriptionConverter declared on the Description type.
    /// </summary>
    private Description _description;
    private CollectionVersion _version;
    private string _schema;

    /// <summary>
    /// Collection name.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Always)]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    [Required]
    public string Name { get => _name; set => _name = value; }

    /// <summary>
    /// Collection identifier.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("_postman_id")]
    [System.Text.Json.Serialization.JsonPropertyName("_postman_id")]
    public string Id { get => _id; set => _id = value; }

    /// <summary>
    /// Collection description.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("description")]
    [System.Text.Json.Serialization.JsonPropertyName("description")]
    public Description Description { get => _description; set => _description = value; }

    /// <summary>
    /// Collection version.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("version")]
    [System.Text.Json.Serialization.JsonPropertyName("version")]
    public CollectionVersion Version { get => _version; set => _version = value; }

    /// <summary>
    /// Collection schema.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("schema", Required = Newtonsoft.Json.Required.Always)]
    [System.Text.Json.Serialization.JsonPropertyName("schema")]
    [Required]
    public string Schema { get => _schema; set => _schema = value; }

    /// <summary>
    /// Returns name for debug purposes.
    /// </summary>
    public override string ToString()
    {
        // May return null, since Name can be assigned null after reading.
        return Name;
    }
}
