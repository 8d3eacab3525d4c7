/*
 * Models one Freshdesk ticket-field metadata record and its nested ticket-field entries as plain
 * property bags. Json.NET fills them by matching each JsonProperty name against the JSON keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk
{
  /// <summary>
  /// Keys absent from the JSON leave the property defaults: false for the flags, zero for Id and
  /// Position, and null for the strings, Choices and NestedTicketFields, so readers must handle a
  /// null list.
  /// </summary>
  public class FreshdeskFieldMetadata
  {
    [JsonProperty("editable_in_signup")]
    public bool EditableInSignup { get; set; }

    [JsonProperty("id")]
    public long Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("label")]
    public string Label { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }

    [JsonProperty("position")]
    public  int Position  { get; set; }

    [JsonProperty("required_for_agents")]
    public bool RequiredForAgents  { get; set; }

    [JsonProperty("type")]
    public string Type { get; set; }

    [JsonProperty("default")]
    public bool IsDefault  { get; set; }

    [JsonProperty("portal_cc")]
    public bool PortalCc  { get; set; }

    [JsonProperty("portal_cc_to")]
    public string PortalCcTo { get; set; }

    [JsonProperty("customers_can_edit")]
    public bool CustomersCanEdit  { get; set; }

    [JsonProperty("customers_can_filter")]
    public bool CustomersCanFilter  { get; set; }

    [JsonProperty("label_for_customers")]
    public  string LabelForCustomers  { get; set; }

    [JsonProperty("required_for_customers")]
    public bool RequiredForCustomers  { get; set; }

    [JsonProperty("required_for_closure")]
    public bool RequiredForClosure  { get; set; }

    [JsonProperty("displayed_to_customers")]
    public bool DisplayedToCustomers  { get; set; }

    /// <summary>
    /// Both timestamps here are kept as raw strings, unlike the nested type. No date parsing or
    /// time-zone conversion happens for them, and a malformed value never makes deserialization
    /// fail.
    /// </summary>
    [JsonProperty("created_at")]
    public string  CreatedAt  { get; set; }

    [JsonProperty("updated_at")]
    public string UpdatedAt  { get; set; }

    /// <summary>
    /// Typed as object so any JSON shape is accepted; Json.NET then stores a JToken such as a
    /// JObject or JArray, or a primitive, rather than a typed collection, so callers must inspect
    /// what they got.
    /// </summary>
    [JsonProperty("choices")]
    public  object  Choices  { get; set; }

    [JsonProperty("nested_ticket_fields")]
    public List<FreshdeskFieldMetadataNestedTicketCustomField>  NestedTicketFields  { get; set; }
  }
  
  public class FreshdeskFieldMetadataNestedTicketCustomField
  {
    [JsonProperty("id")]
    public long Id { get; set; }

    [JsonProperty("name")]
    public  string  Name  { get; set; }

    [JsonProperty("description")]
    public string  Description  { get; set; }

    [JsonProperty("label")]
    public string  Label  { get; set; }

    [JsonProperty("label_in_portal")]
    public  string  LabelInPortal  { get; set; }

    [JsonProperty("level")]
    public  int  Level  { get; set; }

    [JsonProperty("ticket_field_id")]
    public long  TicketFieldId  { get; set; }

    /// <summary>
    /// Parsed into DateTime by Json.NET, so a value that is not a readable date makes
    /// deserialization of the whole record fail, while a missing key leaves DateTime.MinValue.
    /// </summary>
    [JsonProperty("created_at")]
    public DateTime  CreatedAt  { get; set; }

    [JsonProperty("updated_at")]
    public  DateTime UpdatedAt  { get; set; }
  }
}
