/*
 * Carries one log-on code row for a party, mapped both to database columns through
 * ObtaRelbaseColumnName and to JSON keys that are identical under Newtonsoft.Json and
 * System.Text.Json. It has no methods or checks, so callers set and read the auto-properties
 * directly. Ids, uid and dates are nullable and serialize as null when unset. MetadataType is
 * get-only and set once from typeof, so it is fixed to the class's full name.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A row of the administration screen Log-on Codes.
/// </summary>
[JsonDocumentation(
   "A row of the administration screen Log-on Codes.",
   Title = "Log-on Codes",
   AvailableSince = "27.1"
   )]
public class PartyUserModel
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
    /// PartyId.
    /// </summary>
    [JsonDocumentation("PartyId.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    public long?
        PartyId
    {
        // Nullable, and nothing here checks that it refers to an existing party row.
        get;
        set;
    }

    /// <summary>
    /// Log-on Code.
    /// </summary>
    [JsonDocumentation("Log-on Code.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("log_on_code")]
    [JsonProperty("LogOnCode")]
    [JsonPropertyName("LogOnCode")]
    public string
        LogOnCode
    {
        // A plain string with no uniqueness, length or case check in this class, so duplicates or
        // empty values pass through.
        get;
        set;
    }

    /// <summary>
    /// First Name.
    /// </summary>
    [JsonDocumentation("First Name.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("first_name")]
    [JsonProperty("FirstName")]
    [JsonPropertyName("FirstName")]
    public string
        FirstName
    {
        // Free text. FirstName and LastName are kept apart, and nothing here joins or trims them.
        get;
        set;
    }

    /// <summary>
    /// Last Name.
    /// </summary>
    [JsonDocumentation("Last Name.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("last_name")]
    [JsonProperty("LastName")]
    [JsonPropertyName("LastName")]
    public string
        LastName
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
        // UTC only by name, because DateTime does not enforce it. The Kind of a stored value
        // depends on whoever sets it.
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
        // Nothing here keeps it at or after DateCreatedUtc.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object.", Example = "Draritix.Cloud.Shared.Models.PartyUserModel", AvailableSince = "27.1")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string
        MetadataType { get; } =
        typeof(PartyUserModel).FullName;

}
