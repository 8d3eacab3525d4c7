/*
 * Holds one record that Newtonsoft.Json reads or writes. Each public property is tied to a
 * snake_case JSON key by JsonProperty and stored in its own private field. The accessors only pass
 * values through, with no checks or conversions, so whatever the JSON carries is kept unchanged.
 * Keys missing from the JSON leave fields at their type defaults.
 */
using System;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshservice;

/// <summary>
/// Nested Ticket Custom Field 
/// </summary>
public class FreshserviceFieldMetadataNestedTicketCustomField
{

    /// <summary>
    /// Stays 0 when the JSON has no id key; a JSON null here makes Newtonsoft.Json throw, because
    /// long is not nullable.
    /// </summary>
    private long _id;

    /// <summary>
    /// Id
    /// </summary>
    [JsonProperty("id")]
    public long Id
    {
        get => _id;

        set => _id = value;
    }

    /// <summary>
    /// Name, Description, Label and LabelInPortal stay null when their keys are absent.
    /// </summary>
    private string _name;

    /// <summary>
    /// Name
    /// </summary>
    [JsonProperty("name")]
    public string Name
    {
        get => _name;

        set => _name = value;
    }

    private string _description;

    /// <summary>
    /// Description
    /// </summary>
    [JsonProperty("description")]
    public string Description
    {
        get => _description;

        set => _description = value;
    }

    private string _label;

    /// <summary>
    /// Label
    /// </summary>
    [JsonProperty("label")]
    public string Label
    {
        get => _label;

        set => _label = value;
    }

    private string _labelInPortal;

    /// <summary>
    /// Label In Portal
    /// </summary>
    [JsonProperty("label_in_portal")]
    public string LabelInPortal
    {
        get => _labelInPortal;

        set => _labelInPortal = value;
    }

    /// <summary>
    /// No range is enforced, so any int from the JSON is accepted.
    /// </summary>
    private int _level;

    /// <summary>
    /// Level
    /// </summary>
    [JsonProperty("level")]
    public int Level
    {
        get => _level;

        set => _level = value;
    }

    private long _ticketFieldId;

    /// <summary>
    /// Ticket Field Id
    /// </summary>
    [JsonProperty("ticket_field_id")]
    public long TicketFieldId
    {
        get => _ticketFieldId;

        set => _ticketFieldId = value;
    }

    /// <summary>
    /// Left at DateTime.MinValue when created_at is absent.
    /// </summary>
    private DateTime _createdAt;

    /// <summary>
    /// Created At
    /// </summary>
    [JsonProperty("created_at")]
    public DateTime CreatedAt
    {
        get => _createdAt;

        set => _createdAt = value;
    }

    private DateTime _updatedAt;

    /// <summary>
    /// Updated At
    /// </summary>
    [JsonProperty("updated_at")]
    public DateTime UpdatedAt
    {
        get => _updatedAt;

        set => _updatedAt = value;
    }


}
