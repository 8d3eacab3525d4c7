/*
 * Models the root of a Postman collection file: a required info block and a required item tree,
 * plus optional events, variables, auth and protocol behaviour, with the same JSON names for both
 * serializers. The item tree is read through ItemsAndGroupsJsonConverter into an ItemsAndGroups
 * object holding items and groups. Members that match no property go to the inherited
 * extra-properties dictionary.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Collection instance
/// </summary>
public class PostmanCollection
    : Base
{
    private EventList _events;
    private VariableList _variables;
    private Auth            _auth;
    private ProtocolProfileBehavior _protocolProfileBehavior;

    /// <summary>
    /// Info, required
    /// </summary>
    [Newtonsoft.Json.JsonProperty("info", Required = Newtonsoft.Json.Required.Always)]
    [JsonPropertyName("info")]
    [Required]
    public Info Info
    {
        get => _info;
        set => _info = value;
    }

    /// <summary>
    /// Starts as an empty Info, so a collection built in code has one, though its required Name and
    /// Schema stay null until set.
    /// </summary>
    private Info _info = new Info();

    /// <summary>
    /// Items and groups here.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute("item", Required = Newtonsoft.Json.Required.Always)]
    [System.Text.Json.Serialization.JsonPropertyNameAttribute("item")]
    [Required]
    [Newtonsoft.Json.JsonConverter(typeof(ItemsAndGroupsJsonConverter))]
    public ItemsAndGroups ItemsAndGroups { 
        get => __item;        
        set => __item = value; 
    }

    /// <summary>
    /// Starts with empty item and group lists, so a new collection's tree reports "0 groups, 0
    /// items."
    /// </summary>
    private Postman.ItemsAndGroups __item = new Postman.ItemsAndGroups();

    /// <summary>
    /// Events
    /// </summary>
    [Newtonsoft.Json.JsonProperty("event")]
    [System.Text.Json.Serialization.JsonPropertyName("event")]
    public EventList Events { get => _events; set => _events = value; }

    /// <summary>
    /// Variables
    /// </summary>
    [Newtonsoft.Json.JsonProperty("variable")]
    [System.Text.Json.Serialization.JsonPropertyName("variable")]
    public VariableList Variables { get => _variables; set => _variables = value; }

    /// <summary>
    /// Auth metadata
    /// </summary>
    [Newtonsoft.Json.JsonProperty("auth")]
    [System.Text.Json.Serialization.JsonPropertyName("auth")]
    public Auth Authentications { get => _auth; set => _auth = value; }

    /// <summary>
    /// Protocol profile behavior
    /// </summary>
    [Newtonsoft.Json.JsonProperty("protocolProfileBehavior")]
    [System.Text.Json.Serialization.JsonPropertyName("protocolProfileBehavior")]
    public ProtocolProfileBehavior ProtocolProfileBehavior { get => _protocolProfileBehavior; set => _protocolProfileBehavior = value; }

    /// <inheritdoc />
    public override string ToString()
    {
        // The null-conditional makes a null Info yield null instead of throwing; otherwise this
        // returns the collection name.
        return Info?.ToString();
    }
}
