using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Group within a postman collection
/// </summary>
public class ItemGroup
    : Base
{
    /// <summary>
    /// Unlike Item, a group has no id, request or responses; "item" is its only required field.
    /// </summary>
    private string _name;

    /// <summary>
    /// Stays null when absent, as do variables, events, auth and protocol behavior.
    /// </summary>
    private Description _description;
    private VariableList _variable;
    /// <summary>
    /// Starts empty; "item" is required and read through ItemsAndGroupsJsonConverter.
    /// ItemsAndGroups holds ItemGroup lists, so groups can contain groups.
    /// </summary>
    private ItemsAndGroups _item = new ItemsAndGroups();
    private EventList _event;
    private Auth         _auth;
    private ProtocolProfileBehavior _protocolProfileBehavior;

    /// <summary>
    /// Group name.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name { get => _name; set => _name = value; }

    /// <summary>
    /// Description in postman format.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("description")]
    [System.Text.Json.Serialization.JsonPropertyName("description")]
    public Description Description { get => _description; set => _description = value; }

    /// <summary>
    /// Variables within this group.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("variable")]
    [System.Text.Json.Serialization.JsonPropertyName("variable")]
    public VariableList Variables { get => _variable; set => _variable = value; }
    
    /// <summary>
    /// Items and nested groups.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("item", Required = Newtonsoft.Json.Required.Always)]
    [System.Text.Json.Serialization.JsonPropertyName("item")]
    [Required]
    [Newtonsoft.Json.JsonConverter(typeof(ItemsAndGroupsJsonConverter))]
    public ItemsAndGroups ItemsAndGroups { get => _item; set => _item = value; }

    /// <summary>
    /// Event in group.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("event")]
    [System.Text.Json.Serialization.JsonPropertyName("event")]
    public EventList Events { get => _event; set => _event = value; }

    /// <summary>
    /// Authorization applicable to this group.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("auth")]
    [System.Text.Json.Serialization.JsonPropertyName("auth")]
    public Auth Auth { get => _auth; set => _auth = value; }

    /// <summary>
    /// Protocol behavior in this group.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("protocolProfileBehavior")]
    [System.Text.Json.Serialization.JsonPropertyName("protocolProfileBehavior")]
    public ProtocolProfileBehavior ProtocolProfileBehavior { get => _protocolProfileBehavior; set => _protocolProfileBehavior = value; }

    /// <summary>
    /// For debug purposes.
    /// </summary>
    public override string ToString()
    {
        // Shows counts, not the name, e.g. "2 groups, 5 items."; throws if ItemsAndGroups was set
        // to null.
        return ItemsAndGroups.ToString();
    }
}
