/*
 * Models one request entry of a Postman collection, with the same JSON names mapped for both
 * Newtonsoft.Json and System.Text.Json. The request is mandatory and is read through its own
 * converter, while description, variables, events and protocol behaviour are optional and stay
 * null when absent. Members that match no property land in the inherited extra-properties
 * dictionary, and ToString builds a debug label from the name and id.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Single item of a Postman collection.
/// </summary>
public class Item
    : Base
{
    private string _id;
    private string _name;
    private Description _description;
    private VariableList _variable;
    private EventList _event;
    /// <summary>
    /// Required both by Newtonsoft (Required.Always) and by data annotations, and deserialized
    /// through RequestJsonConverter on the property.
    /// </summary>
    private Request _request;
    /// <summary>
    /// Starts as an empty list, unlike the other collection fields, so Response is not null when
    /// the JSON omits "response" or the item is built in code.
    /// </summary>
    private System.Collections.Generic.List<Response> _response = new System.Collections.Generic.List<Response>();
    private ProtocolProfileBehavior _protocolProfileBehavior;

    /// <summary>
    /// Item identifier.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("id")]
    [System.Text.Json.Serialization.JsonPropertyName("id")]
    public string Id { get => _id; set => _id = value; }

    /// <summary>
    /// Item name.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name { get => _name; set => _name = value; }

    /// <summary>
    /// Description of item.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("description")]
    [System.Text.Json.Serialization.JsonPropertyName("description")]
    public Description Description { get => _description; set => _description = value; }

    /// <summary>
    /// Optional variables for this item.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("variable")]
    [System.Text.Json.Serialization.JsonPropertyName("variable")]
    public VariableList Variables { get => _variable; set => _variable = value; }

    /// <summary>
    /// Optional events for this item.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("event")]
    [System.Text.Json.Serialization.JsonPropertyName("event")]
    public EventList Events { get => _event; set => _event = value; }
    
    /// <summary>
    /// Request for this item.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("request", Required = Newtonsoft.Json.Required.Always)]
    [System.Text.Json.Serialization.JsonPropertyName("request")]
    [Required]
    [Newtonsoft.Json.JsonConverter(typeof(RequestJsonConverter))]
    public Request Request { get => _request; set => _request = value; }

    /// <summary>
    /// Responses to this item.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("response")]
    [System.Text.Json.Serialization.JsonPropertyName("response")]
    public System.Collections.Generic.List<Response> Response { get => _response; set => _response = value; }

    /// <summary>
    /// Protocol behaviour.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("protocolProfileBehavior")]
    [System.Text.Json.Serialization.JsonPropertyName("protocolProfileBehavior")]
    public ProtocolProfileBehavior ProtocolProfileBehavior { get => _protocolProfileBehavior; set => _protocolProfileBehavior = value; }

    /// <summary>
    /// For debugging purposes.
    /// </summary>
    public override string ToString()
    {
        // A label is chosen in order: both set gives "Name (Id)", for example Name "Login" with Id
        // "42" gives "Login (42)"; only Id gives the Id alone; otherwise the Name.
        if (!string.IsNullOrEmpty(Id) && !string.IsNullOrEmpty(Name))
        {
            return Name + " (" + Id + ")";
        }
        // Reached when Name or Id is null or empty.
        if (!string.IsNullOrEmpty(Id))
        {
            return Id;
        }
        // Name may itself be null or empty here, so ToString can return null.
        return Name;
    }
}
