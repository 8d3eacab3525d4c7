/*
 * Carries one row that ties a function to a role and a party, in the same shape as the other
 * models here. Each data property names its database column through ObtaRelbaseColumnName and gets
 * one JSON key shared by Newtonsoft.Json and System.Text.Json. The class has no methods or checks,
 * and callers set and read the auto-properties directly. Ids, uid and dates are nullable, so unset
 * values serialize as null. MetadataType is get-only and fixed to the class's full name at
 * construction.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A row of the administration screen Functions.
/// </summary>
[JsonDocumentation(
   "A row of the administration screen Functions.",
   Title = "Functions",
   AvailableSince = "27.1"
   )]
public class PartyRoleFunctionModel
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
        // Nullable, so an unset id is null rather than 0.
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
    /// RoleId.
    /// </summary>
    [JsonDocumentation("RoleId.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("pre_id")]
    [JsonProperty("RoleId")]
    [JsonPropertyName("RoleId")]
    public long?
        RoleId
    {
        // The column pre_id differs from the JSON key RoleId. The attributes alone set each name,
        // so renaming the property changes neither.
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
        // Nullable like the other ids. Nothing here checks that RoleId, PartyId and FunctionId
        // refer to existing rows.
        get;
        set;
    }

    /// <summary>
    /// Function ID.
    /// </summary>
    [JsonDocumentation("Function ID.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("ftn_id")]
    [JsonProperty("FunctionId")]
    [JsonPropertyName("FunctionId")]
    public long?
        FunctionId
    {
        // FunctionCode and FunctionDescription sit alongside this id with no check that they match
        // it.
        get;
        set;
    }

    /// <summary>
    /// Function.
    /// </summary>
    [JsonDocumentation("Function.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("ftn_code")]
    [JsonProperty("FunctionCode")]
    [JsonPropertyName("FunctionCode")]
    public string
        FunctionCode
    {
        get;
        set;
    }

    /// <summary>
    /// Description.
    /// </summary>
    [JsonDocumentation("Description.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("ftn_description")]
    [JsonProperty("FunctionDescription")]
    [JsonPropertyName("FunctionDescription")]
    public string
        FunctionDescription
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
        // UTC only by name, because DateTime does not enforce it. Nothing here keeps
        // DateModifiedUtc at or after this value.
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
    [JsonDocumentation("Full name of the .NET type of this object.", Example = "Draritix.Cloud.Shared.Models.PartyRoleFunctionModel", AvailableSince = "27.1")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string
        MetadataType { get; } =
        typeof(PartyRoleFunctionModel).FullName;

}
