using System.Text.Json.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Freshdesk;

/// <summary>
/// GET api/v2/admin/ticket_fields
/// </summary>
public class FreshdeskFieldMetadata
{
  /// <summary>
  /// whether the customers can edit this field in the portal
  /// </summary>
  [JsonPropertyName("editable_in_signup")]
  [JsonProperty("editable_in_signup")]
  public bool EditableInSignup { get; set; }


  /// <summary>
  /// Unique Id of the ticket field
  /// </summary>
  [JsonPropertyName("id")]
  [JsonProperty("id")]
  public long Id { get; set; }


  /// <summary>
  /// Name of the ticket field
  /// </summary>
  [JsonPropertyName("name")]
  [JsonProperty("name")]
  public string Name { get; set; }


  /// <summary>
  /// Value of the ticket field shown to agents
  /// </summary>
  [JsonPropertyName("label")]
  [JsonProperty("label")]
  public string Label { get; set; }


  /// <summary>
  /// Text describing the ticket field
  /// </summary>
  [JsonPropertyName("description")]
  [JsonProperty("description")]
  public string Description { get; set; }


  /// <summary>
  /// Position of the ticket field in the form
  /// </summary>
  [JsonPropertyName("position")]
  [JsonProperty("position")]
  public int Position { get; set; }


  /// <summary>
  /// Mandatory to be entered when an agent updates a ticket
  /// </summary>
  [JsonPropertyName("required_for_agents")]
  [JsonProperty("required_for_agents")]
  public bool RequiredForAgents { get; set; }


  /// <summary>
  /// Type of the ticket field that specifies the kind of data captured by the field
  /// </summary>
  [JsonPropertyName("type")]
  [JsonProperty("type")]
  public string Type { get; set; }


  /// <summary>
  /// 	Indicates whether the field is a system field.
  /// </summary>
  [JsonPropertyName("default")]
  [JsonProperty("default")]
  public bool IsDefault { get; set; }


  /// <summary>
  /// Indicates if the customer can add more people to be kept informed about the ticket via their email(s)
  /// </summary>
  [JsonPropertyName("portal_cc")]
  [JsonProperty("portal_cc")]
  public bool PortalCc { get; set; }


  /// <summary>
  /// 	Comma separated email addresses to which the CC is sent when a customer adds cc on the portal.
  /// </summary>
  [JsonPropertyName("portal_cc_to")]
  [JsonProperty("portal_cc_to")]
  public string PortalCcTo { get; set; }


  /// <summary>
  /// Customers can edit this field in the portal
  /// </summary>
  [JsonPropertyName("customers_can_edit")]
  [JsonProperty("customers_can_edit")]
  public bool CustomersCanEdit { get; set; }


  /// <summary>
  /// Customers can filter tickets using this field in the portal
  /// </summary>
  [JsonPropertyName("customers_can_filter")]
  [JsonProperty("customers_can_filter")]
  public bool CustomersCanFilter { get; set; }


  /// <summary>
  /// Label of the ticket field visible to agents and customers
  /// </summary>
  [JsonPropertyName("label_for_customers")]
  [JsonProperty("label_for_customers")]
  public string LabelForCustomers { get; set; }


  /// <summary>
  /// Mandatory to be entered when an customer updates a ticket
  /// </summary>
  [JsonPropertyName("required_for_customers")]
  [JsonProperty("required_for_customers")]
  public bool RequiredForCustomers { get; set; }


  /// <summary>
  /// Mandatory to be entered to close a ticket via both portal and dashboard
  /// </summary>
  [JsonPropertyName("required_for_closure")]
  [JsonProperty("required_for_closure")]
  public bool RequiredForClosure { get; set; }


  /// <summary>
  /// Indicates whether the field must be shown to customers or not
  /// </summary>
  [JsonPropertyName("displayed_to_customers")]
  [JsonProperty("displayed_to_customers")]
  public bool DisplayedToCustomers { get; set; }


  /// <summary>
  /// Timestamp that denotes when the ticket field was created
  /// </summary>
  [JsonPropertyName("created_at")]
  [JsonProperty("created_at")]
  public string CreatedAt { get; set; }


  /// <summary>
  /// Timestamp that denotes when the ticket field was last updated
  /// </summary>
  [JsonPropertyName("updated_at")]
  [JsonProperty("updated_at")]
  public string UpdatedAt { get; set; }


  /// <summary>
  /// 	Applicable only to custom fields of the type custom_dropdown. Dropdown choices may be segregated into separate key value pairs where the key is the valid values of any configured choices in the field configurations and value has another array containing the corresponding nested values
  /// </summary>
  [JsonPropertyName("choices")]
  [JsonProperty("choices")]
  public object Choices { get; set; }


  /// <summary>
  /// Different values of nested ticket fields, if any
  /// </summary>
  [JsonPropertyName("nested_ticket_fields")]
  [JsonProperty("nested_ticket_fields")]
  public List<FreshdeskFieldMetadataNestedTicketCustomField> NestedTicketFields { get; set; }
}

/// <summary>
/// One level of a nested (dependent) field, listed under the parent's NestedTicketFields. Unlike
/// the parent model, CreatedAt and UpdatedAt here are DateTime rather than string, so a value that
/// neither serializer can parse as a timestamp fails the whole payload. Id, Level, TicketFieldId
/// and both timestamps are non-nullable value types. When a key is absent they keep their defaults
/// (0, or DateTime.MinValue). An explicit JSON null for any of them throws in both Newtonsoft.Json
/// and System.Text.Json. The paired attributes let either serializer map the same names, so a
/// rename has to change both.
/// </summary>
public class FreshdeskFieldMetadataNestedTicketCustomField
{
  /// <summary>
  /// Unique Id of the nested ticket field
  /// </summary>
  [JsonPropertyName("id")]
  [JsonProperty("id")]
  public long Id { get; set; }

  /// <summary>
  /// Name of the nested ticket field
  /// </summary>
  [JsonPropertyName("name")]
  [JsonProperty("name")]
  public string Name { get; set; }

  /// <summary>
  /// Text describing the nested ticket field
  /// </summary>
  [JsonPropertyName("description")]
  [JsonProperty("description")]
  public string Description { get; set; }

  /// <summary>
  /// Value of the nested ticket field shown to agents
  /// </summary>
  [JsonPropertyName("label")]
  [JsonProperty("label")]
  public string Label { get; set; }

  /// <summary>
  /// Value of the nested ticket field visible to agents and customers
  /// </summary>
  [JsonPropertyName("label_in_portal")]
  [JsonProperty("label_in_portal")]
  public string LabelInPortal { get; set; }

  /// <summary>
  /// Denotes at what level of the ticket field, the current field lies.
  /// </summary>
  [JsonPropertyName("level")]
  [JsonProperty("level")]
  public int Level { get; set; }

  /// <summary>
  /// 	Unique Id of the immediate parent ticket field in which the current ticket field is nested in.
  /// </summary>
  [JsonPropertyName("ticket_field_id")]
  [JsonProperty("ticket_field_id")]
  public long TicketFieldId { get; set; }

  /// <summary>
  /// Timestamp that denotes when the ticket field was created
  /// </summary>
  [JsonPropertyName("created_at")]
  [JsonProperty("created_at")]
  public DateTime CreatedAt { get; set; }

  /// <summary>
  /// Timestamp that denotes when the ticket field was last updated
  /// </summary>
  [JsonPropertyName("updated_at")]
  [JsonProperty("updated_at")]
  public DateTime UpdatedAt { get; set; }
}
