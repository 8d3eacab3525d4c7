using System;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System.Text;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// An invitation for a pool identity to join a party within a time window, with its join history and request context.
/// </summary>
[JsonDocumentation(
    "An invitation for a pool identity to join a party within a time window, with its join history and request context.",
    Title = "Delegation",
    AvailableSince = "22.0")]
public class DelegationModel
{
    /// <summary>
    /// Unique identifier of this delegation.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of this delegation.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    [ObtaRelbaseColumnName("uid")]
    public Guid Uid
    {
        // Not nullable, unlike the Uid on ConceptInvoiceLineModel, so every delegation carries a
        // Guid value here.
        get; set;
    }

    /// <summary>
    /// Identifier of the party this delegation invites the pool identity to join.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the party this delegation invites the pool identity to join.",
        Example = "12345",
        AvailableSince = "22.0")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    [ObtaRelbaseColumnName("pty_id")]
    public long? PartyId
    {
        // PartyId and PartyUid are both nullable and set separately; nothing here requires either,
        // or checks they name the same party.
        get; set;
    }

    /// <summary> 
    /// Unique identifier of the party this delegation invites the pool identity to join.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the party this delegation invites the pool identity to join.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [JsonProperty("PartyUid")]
    [JsonPropertyName("PartyUid")]
    [ObtaRelbaseColumnName("pty_uid")]
    public Guid? PartyUid
    {
        get; set;
    }

    /// <summary>
    /// Name of the party this delegation invites the pool identity to join.
    /// </summary>
    [JsonDocumentation(
        "Name of the party this delegation invites the pool identity to join.",
        Example = "Draritix B.V.",
        AvailableSince = "22.0")]
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    [ObtaRelbaseColumnName("pty_name")]
    public string PartyName
    {
        get; set;
    }

    /// <summary>
    /// Identifier of the pool identity invited by this delegation.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the pool identity invited by this delegation.",
        Example = "6789",
        AvailableSince = "22.0")]
    [JsonProperty("PoolIdentityId")]
    [JsonPropertyName("PoolIdentityId")]
    [ObtaRelbaseColumnName("piy_id")]
    public long? PoolIdentityId
    {
        // The same applies to the pool identity: Id, Uid and e-mail are independent columns.
        get; set;
    }

    /// <summary>
    /// Unique identifier of the pool identity invited by this delegation.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the pool identity invited by this delegation.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [JsonProperty("PoolIdentityUid")]
    [JsonPropertyName("PoolIdentityUid")]
    [ObtaRelbaseColumnName("piy_uid")]
    public Guid? PoolIdentityUid
    {
        get; set;
    }

    /// <summary>
    /// E-mail address of the pool identity invited by this delegation.
    /// </summary>
    [JsonDocumentation(
        "E-mail address of the pool identity invited by this delegation.",
        Example = "user@example.com",
        AvailableSince = "22.0")]
    [JsonProperty("PoolIdentityEmailAddress")]
    [JsonPropertyName("PoolIdentityEmailAddress")]
    [ObtaRelbaseColumnName("piy_email_address")]
    public string PoolIdentityEmailAddress
    {
        get; set;
    }

    /// <summary>
    /// Full name of the pool identity invited by this delegation.
    /// </summary>
    [JsonDocumentation(
        "Full name of the pool identity invited by this delegation.",
        Example = "Jane Doe",
        AvailableSince = "22.0")]
    [JsonProperty("PoolIdentityName")]
    [JsonPropertyName("PoolIdentityName")]
    [ObtaRelbaseColumnName("piy_name")]
    public string PoolIdentityName
    {
        get; set;
    }


    /// <summary>
    /// Language code of the pool identity invited by this delegation.
    /// </summary>
    [JsonDocumentation(
        "Language code of the pool identity invited by this delegation.",
        Example = "nl-NL",
        AvailableSince = "22.0")]
    [JsonProperty("PoolIdentityLanguage")]
    [JsonPropertyName("PoolIdentityLanguage")]
    [ObtaRelbaseColumnName("piy_language_code")]
    public string PoolIdentityLanguage
    {
        get; set;
    }

    /// <summary>
    /// Free-text comments about this delegation.
    /// </summary>
    [JsonDocumentation(
        "Free-text comments about this delegation.",
        AvailableSince = "22.0")]
    [JsonProperty("Comments")]
    [JsonPropertyName("Comments")]
    [ObtaRelbaseColumnName("comments")]
    public string Comments
    {
        get; set;
    }

    /// <summary>
    /// Date and time in UTC from which the invited pool identity is allowed to join.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC from which the invited pool identity is allowed to join.",
        Example = "2026-09-01T00:00:00Z",
        AvailableSince = "22.0")]
    [JsonProperty("DateDelegationStartUtc")]
    [JsonPropertyName("DateDelegationStartUtc")]
    [ObtaRelbaseColumnName("date_delegation_start")]
    public DateTime DateDelegationStartUtc
    {
        // The "Utc" in the name is not enforced; a DateTime of any kind can be assigned. The
        // column name drops the suffix.
        get; set;
    }

    /// <summary>
    /// Date and time in UTC until which the invited pool identity is allowed to join.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC until which the invited pool identity is allowed to join.",
        Example = "2026-12-31T23:59:59Z",
        AvailableSince = "22.0")]
    [JsonProperty("DateDelegationEndUtc")]
    [JsonPropertyName("DateDelegationEndUtc")]
    [ObtaRelbaseColumnName("date_delegation_end")]
    public DateTime DateDelegationEndUtc
    {
        // Start and end are not checked against each other. The documented examples give an end of
        // 2026-12-31T23:59:59Z, the last second of the year.
        get; set;
    }

    /// <summary>
    /// Date and time in UTC at which the invited pool identity joined for the first time.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC at which the invited pool identity joined for the first time.",
        Example = "2026-09-05T09:00:00Z",
        AvailableSince = "22.0")]
    [JsonProperty("DateFirstJoinUtc")]
    [JsonPropertyName("DateFirstJoinUtc")]
    [ObtaRelbaseColumnName("date_first_join")]
    public DateTime? DateFirstJoinUtc
    {
        // Nullable and unchecked against DateLastJoinUtc or the delegation window; the examples
        // keep first <= last within the window.
        get; set;
    }

    /// <summary>
    /// Date and time in UTC at which the invited pool identity joined most recently.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC at which the invited pool identity joined most recently.",
        Example = "2026-09-20T09:00:00Z",
        AvailableSince = "22.0")]
    [JsonProperty("DateLastJoinUtc")]
    [JsonPropertyName("DateLastJoinUtc")]
    [ObtaRelbaseColumnName("date_last_join")]
    public DateTime? DateLastJoinUtc
    {
        get; set;
    }

    /// <summary>
    /// Number of times the invited pool identity has joined through this delegation.
    /// </summary>
    [JsonDocumentation(
        "Number of times the invited pool identity has joined through this delegation.",
        Example = "3",
        AvailableSince = "22.0")]
    [JsonProperty("JoinCount")]
    [JsonPropertyName("JoinCount")]
    [ObtaRelbaseColumnName("join_count")]
    public long JoinCount
    {
        // A long, kept separately from the join dates, so a count above 0 with null dates is not
        // prevented.
        get; set;
    }

    /// <summary>
    /// Date and time in UTC at which this record was created.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC at which this record was created.",
        Example = "2026-08-25T10:00:00Z",
        AvailableSince = "22.0")]
    [JsonProperty("DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    [ObtaRelbaseColumnName("date_created")]
    public DateTime DateCreatedUtc
    {
        get; set;
    }

    /// <summary>
    /// Date and time in UTC at which this record was last modified.
    /// </summary>
    [JsonDocumentation(
        "Date and time in UTC at which this record was last modified.",
        Example = "2026-09-20T09:00:00Z",
        AvailableSince = "22.0")]
    [JsonProperty("DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    [ObtaRelbaseColumnName("date_modified")]
    public DateTime DateModifiedUtc
    {
        get; set;
    }

    /// <summary>
    /// Identifier of the request that produced or last touched this delegation.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the request that produced or last touched this delegation.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "24.0")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string RequestId
    {
        // Unlike the other persisted fields, this has no database column name, so it is only
        // carried in JSON and memory.
        get; set;
    }

    /// <summary>
    /// Not part of the JSON contract; kept for the application's own use.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label
    {
        // Ignored by both JSON serializers, so the e-mail address in this label does not appear in
        // serialized output.
        get
        {
            var lrSb = new StringBuilder(128);
            lrSb.Append(Uid);
            lrSb.Append(": ");
            lrSb.Append(PartyName);
            lrSb.Append(' ');
            lrSb.Append(PoolIdentityEmailAddress);

            // Null PartyName or e-mail append nothing, leaving only the separators.
            return lrSb.ToString();
        }
    }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DelegationModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DelegationModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.DelegationModel",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(DelegationModel).FullName;
}
