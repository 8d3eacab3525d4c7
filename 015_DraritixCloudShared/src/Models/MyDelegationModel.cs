/*
 * Carries one delegation row for the current user: the party, the invited pool identity, selection
 * flags and expiry data. Each property is tied to a database column by ObtaRelbaseColumnName and
 * given the same JSON name for both Newtonsoft.Json and System.Text.Json, so either serializer
 * writes identical field names. The class holds no logic. DaysUntilExpiration and ExpiresSoon are
 * stored column values, not computed here from DateDelegationEndUtc, so setting one property does
 * not update the others. MetadataType has no setter and is fixed at construction to the type's
 * full name, so incoming JSON cannot change it.
 */
using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A delegation of the current user into a party, from the current user's own point of view, including its expiry countdown.
    /// </summary>
    [JsonDocumentation("A delegation of the current user into a party, from the current user's own point of view, including its expiry countdown.", Title = "My Delegation", AvailableSince = "22.0")]
    public class MyDelegationModel
    {
        /// <summary>
        /// Read from the pty_id column. It is nullable, so an absent value stays null in JSON
        /// instead of turning into 0.
        /// </summary>
        [JsonDocumentation("Identifier of the party this delegation invites the pool identity to join.", Example = "12345", AvailableSince = "22.0")]
        [JsonProperty(nameof(PartyId))]
        [JsonPropertyName(nameof(PartyId))]
        [ObtaRelbaseColumnName(new[] { "pty_id" })]
        public long? PartyId { get; set; }

        /// <summary>
        /// Read from the pty_uid column as a second key for the same party as PartyId. It is
        /// nullable, so an absent value is not mistaken for Guid.Empty.
        /// </summary>
        [JsonDocumentation("Unique identifier of the party this delegation invites the pool identity to join.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
        [JsonProperty(nameof(PartyUid))]
        [JsonPropertyName(nameof(PartyUid))]
        [ObtaRelbaseColumnName(new[] { "pty_uid" })]
        public Guid? PartyUid { get; set; }

        /// <summary>
        /// Read from pty_name. It is a plain string that can be null when the column gives no
        /// value.
        /// </summary>
        [JsonDocumentation("Name of the party this delegation invites the pool identity to join.", Example = "Draritix B.V.", AvailableSince = "22.0")]
        [JsonProperty(nameof(PartyName))]
        [JsonPropertyName(nameof(PartyName))]
        [ObtaRelbaseColumnName(new[] { "pty_name" })]
        public string PartyName { get; set; }

        /// <summary>
        /// Read from the piy_id column, the same column that IpAddressUsageModel.Id and
        /// UserAuditEventModel.PoolIdentityId map. Joining on this value links a delegation to
        /// those records.
        /// </summary>
        [JsonDocumentation("Identifier of the pool identity invited by this delegation.", Example = "6789", AvailableSince = "22.0")]
        [JsonProperty(nameof(PoolIdentityId))]
        [JsonPropertyName(nameof(PoolIdentityId))]
        [ObtaRelbaseColumnName(new[] { "piy_id" })]
        public long? PoolIdentityId { get; set; }

        /// <summary>
        /// Read from piy_uid. It is nullable for the same reason as PartyUid, and it pairs with
        /// PoolIdentityId as a second key for the same identity.
        /// </summary>
        [JsonDocumentation("Unique identifier of the pool identity invited by this delegation.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
        [JsonProperty(nameof(PoolIdentityUid))]
        [JsonPropertyName(nameof(PoolIdentityUid))]
        [ObtaRelbaseColumnName(new[] { "piy_uid" })]
        public Guid? PoolIdentityUid { get; set; }

        /// <summary>
        /// Read from piy_email_address, the same column that IpAddressUsageModel.EmailAddress maps.
        /// </summary>
        [JsonDocumentation("E-mail address of the pool identity invited by this delegation.", Example = "user@example.com", AvailableSince = "22.0")]
        [JsonProperty(nameof(PoolIdentityEmailAddress))]
        [JsonPropertyName(nameof(PoolIdentityEmailAddress))]
        [ObtaRelbaseColumnName(new[] { "piy_email_address" })]
        public string PoolIdentityEmailAddress { get; set; }

        /// <summary>
        /// Read from piy_name, the same column that UserAuditEventModel.PoolIdentityName maps.
        /// </summary>
        [JsonDocumentation("Full name of the pool identity invited by this delegation.", Example = "Jane Doe", AvailableSince = "22.0")]
        [JsonProperty(nameof(PoolIdentityName))]
        [JsonPropertyName(nameof(PoolIdentityName))]
        [ObtaRelbaseColumnName(new[] { "piy_name" })]
        public string PoolIdentityName { get; set; }

        /// <summary>
        /// Read from is_my_company_flag. Unlike the nullable members above, this is a plain bool,
        /// so an instance that is never filled reports false rather than null, and the same holds
        /// for IsSelected and ExpiresSoon.
        /// </summary>
        [JsonDocumentation("Whether this party is the current user's own organisation.", AvailableSince = "22.0")]
        [JsonProperty(nameof(IsOwnOrganisation))]
        [JsonPropertyName(nameof(IsOwnOrganisation))]
        [ObtaRelbaseColumnName(new[] { "is_my_company_flag" })]
        public bool IsOwnOrganisation { get; set; }

        /// <summary>
        /// Whether this party is currently selected by the user.
        /// </summary>
        [JsonDocumentation("Whether this party is currently selected by the user.", AvailableSince = "22.0")]
        [JsonProperty(nameof(IsSelected))]
        [JsonPropertyName(nameof(IsSelected))]
        [ObtaRelbaseColumnName(new[] { "is_selected_flag" })]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Date and time in UTC until which the invited pool identity is allowed to join.
        /// </summary>
        [JsonDocumentation("Date and time in UTC until which the invited pool identity is allowed to join.", Example = "2026-12-31T23:59:59Z", AvailableSince = "22.0")]
        [JsonProperty(nameof(DateDelegationEndUtc))]
        [JsonPropertyName(nameof(DateDelegationEndUtc))]
        [ObtaRelbaseColumnName(new[] { "date_delegation_end" })]
        public DateTime? DateDelegationEndUtc { get; set; }

        /// <summary>
        /// Number of days remaining before this delegation expires.
        /// </summary>
        [JsonDocumentation("Number of days remaining before this delegation expires.", Example = "14", AvailableSince = "22.0")]
        [JsonProperty(nameof(DaysUntilExpiration))]
        [JsonPropertyName(nameof(DaysUntilExpiration))]
        [ObtaRelbaseColumnName(new[] { "days_until_expiration" })]
        public int? DaysUntilExpiration { get; set; }

        /// <summary>
        /// Whether this delegation is close enough to its expiry date to warn the user.
        /// </summary>
        [JsonDocumentation("Whether this delegation is close enough to its expiry date to warn the user.", AvailableSince = "22.0")]
        [JsonProperty(nameof(ExpiresSoon))]
        [JsonPropertyName(nameof(ExpiresSoon))]
        [ObtaRelbaseColumnName(new[] { "expires_soon" })]
        public bool ExpiresSoon { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.MyDelegationModel</c>, which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.MyDelegationModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.MyDelegationModel", AvailableSince = "24.0")]
        [JsonProperty(nameof(MetadataType))]
        [JsonPropertyName(nameof(MetadataType))]
        public string MetadataType { get; } = typeof(MyDelegationModel).FullName;
    }
}
