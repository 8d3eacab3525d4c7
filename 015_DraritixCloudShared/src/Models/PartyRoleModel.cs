/*
 * Carries one role row for a party, mapped both to database columns through ObtaRelbaseColumnName
 * and to JSON keys that are identical under Newtonsoft.Json and System.Text.Json. It holds state
 * only, with no methods or validation, so callers fill and read the auto-properties directly. Ids,
 * uid and dates are nullable and serialize as null when unset. MetadataType is get-only and set
 * once from typeof, so it is fixed to the class's full name.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A row of the administration screen Roles.
/// </summary>
[JsonDocumentation(
   "A row of the administration screen Roles.",
   Title = "Roles",
   AvailableSince = "27.1"
   )]
public class PartyRoleModel
{
    /// <summary>
    /// Identifier of the row..
    /// </summary>
    [JsonDocumentation("Identifier of the row..", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long?
        Id
    {
        // Nullable, so an unset id stays null rather than 0.
        get;
        set;
    }

    /// <summary>
    /// Unique ID.
    /// </summary>
    [JsonDocumentation("Unique ID.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid?
        Uid
    {
        get;
        set;
    }

    /// <summary>
    /// Organisation ID.
    /// </summary>
    [JsonDocumentation("Organisation ID.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    public long?
        PartyId
    {
        // The doc text says Organisation ID, but the JSON key is PartyId and the column is pty_id;
        // clients see the key, not the label.
        get;
        set;
    }

    /// <summary>
    /// Organisation.
    /// </summary>
    [JsonDocumentation("Organisation.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("pty_name")]
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    public string
        PartyName
    {
        // Held next to PartyId with no check that the two match, so both are copied exactly as
        // read.
        get;
        set;
    }

    /// <summary>
    /// Code.
    /// </summary>
    [JsonDocumentation("Code.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("code")]
    [JsonProperty("Code")]
    [JsonPropertyName("Code")]
    public string
        Code
    {
        // A plain string with no uniqueness, case or format check in this class.
        get;
        set;
    }

    /// <summary>
    /// Description.
    /// </summary>
    [JsonDocumentation("Description.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("description")]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    public string
        Description
    {
        get;
        set;
    }

    /// <summary>
    /// Created (UTC).
    /// </summary>
    [JsonDocumentation("Created (UTC).", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty("DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    public DateTime?
        DateCreatedUtc
    {
        // UTC only by name, because DateTime does not enforce it. Nothing here orders it before
        // DateModifiedUtc.
        get;
        set;
    }

    /// <summary>
    /// Modified (UTC).
    /// </summary>
    [JsonDocumentation("Modified (UTC).", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("date_modified")]
    [JsonProperty("DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    public DateTime?
        DateModifiedUtc
    {
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object.", Example = "Draritix.Cloud.Shared.Models.PartyRoleModel", AvailableSince = "27.1")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string
        MetadataType { get; } =
        typeof(PartyRoleModel).FullName;

}
