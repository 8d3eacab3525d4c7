using System;
using System.Net;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A security-relevant event on a user account: what happened, from where, whether it succeeded and whether it requires the user's approval or a notification mail.
    /// </summary>
    [JsonDocumentation("A security-relevant event on a user account: what happened, from where, whether it succeeded and whether it requires the user's approval or a notification mail.", Title = "User Audit Event", AvailableSince = "20.0")]
    public class UserAuditEventModel
    {
        /// <summary>
        /// Identifier of this audit event. It is null until the event has an id, and Label then
        /// becomes null too.
        /// </summary>
        [JsonDocumentation("Identifier of this audit event.", AvailableSince = "20.0")]
        [JsonProperty(nameof(Id))]
        [JsonPropertyName(nameof(Id))]
        [ObtaRelbaseColumnName(new[] { "id" })]
        public long? Id { get; set; }

        /// <summary>
        /// Identifier of the pool identity this audit event concerns.
        /// </summary>
        [JsonDocumentation("Identifier of the pool identity this audit event concerns.", AvailableSince = "20.0")]
        [JsonProperty(nameof(PoolIdentityId))]
        [JsonPropertyName(nameof(PoolIdentityId))]
        [ObtaRelbaseColumnName(new[] { "piy_id" })]
        public long? PoolIdentityId { get; set; }

        /// <summary>
        /// AWS Cognito identifier of the user this audit event concerns.
        /// </summary>
        [JsonDocumentation("AWS Cognito identifier of the user this audit event concerns.", AvailableSince = "20.0")]
        [JsonProperty(nameof(UserCognitoId))]
        [JsonPropertyName(nameof(UserCognitoId))]
        [ObtaRelbaseColumnName(new[] { "piy_subject" })]
        public string UserCognitoId { get; set; }

        /// <summary>
        /// Name of the pool identity this audit event concerns.
        /// </summary>
        [JsonDocumentation("Name of the pool identity this audit event concerns.", AvailableSince = "26.0")]
        [JsonProperty(nameof(PoolIdentityName))]
        [JsonPropertyName(nameof(PoolIdentityName))]
        [ObtaRelbaseColumnName(new[] { "piy_name" })]
        public string PoolIdentityName { get; set; }

        /// <summary>
        /// Identifier of the party (organisation) this audit event concerns.
        /// </summary>
        [JsonDocumentation("Identifier of the party (organisation) this audit event concerns.", AvailableSince = "20.0")]
        [JsonProperty(nameof(PartyId))]
        [JsonPropertyName(nameof(PartyId))]
        [ObtaRelbaseColumnName(new[] { "pty_id" })]
        public long? PartyId { get; set; }

        /// <summary>
        /// Name of the party (organisation) this audit event concerns.
        /// </summary>
        [JsonDocumentation("Name of the party (organisation) this audit event concerns.", AvailableSince = "20.0")]
        [JsonProperty(nameof(PartyName))]
        [JsonPropertyName(nameof(PartyName))]
        [ObtaRelbaseColumnName(new[] { "pty_name" })]
        public string PartyName { get; set; }

        /// <summary>
        /// Message code of this audit event.
        /// </summary>
        [JsonDocumentation("Message code of this audit event.", AvailableSince = "20.0")]
        [JsonProperty(nameof(MessageCode))]
        [JsonPropertyName(nameof(MessageCode))]
        [ObtaRelbaseColumnName(new[] { "message_code" })]
        public string MessageCode { get; set; }

        /// <summary>
        /// Message text of this audit event.
        /// </summary>
        [JsonDocumentation("Message text of this audit event.", AvailableSince = "20.0")]
        [JsonProperty(nameof(MessageText))]
        [JsonPropertyName(nameof(MessageText))]
        [ObtaRelbaseColumnName(new[] { "message_text" })]
        public string MessageText { get; set; }

        /// <summary>
        /// Moment (UTC) this audit event occurred.
        /// </summary>
        [JsonDocumentation("Moment (UTC) this audit event occurred.", AvailableSince = "22.0")]
        [JsonProperty(nameof(DateOccurredUtc))]
        [JsonPropertyName(nameof(DateOccurredUtc))]
        [ObtaRelbaseColumnName(new[] { "date_occurred" })]
        public DateTime? DateOccurredUtc { get; set; }

        /// <summary>
        /// IP address this audit event occurred from, in IPv6 notation.
        /// </summary>
        [JsonDocumentation("IP address this audit event occurred from, in IPv6 notation.", Example = "2001:db8::1", Format = "ipv6", AvailableSince = "20.0")]
        [JsonProperty(nameof(IpAddress))]
        [JsonPropertyName(nameof(IpAddress))]
        [ObtaRelbaseColumnName(new[] { "ip_address" })]
        public IPAddress IpAddress { get; set; }

        /// <summary>
        /// Port number this audit event occurred from.
        /// </summary>
        [JsonDocumentation("Port number this audit event occurred from.", Example = "51823", AvailableSince = "25.0")]
        [JsonProperty(nameof(IpPort))]
        [JsonPropertyName(nameof(IpPort))]
        [ObtaRelbaseColumnName(new[] { "ip_port" })]
        public ushort? IpPort { get; set; }

        /// <summary>
        /// Whether the action this audit event concerns succeeded. As a non-nullable bool it reads
        /// as false when the JSON field is missing, so an absent value looks the same as a failure.
        /// </summary>
        [JsonDocumentation("Whether the action this audit event concerns succeeded.", AvailableSince = "20.0")]
        [JsonProperty(nameof(Successful))]
        [JsonPropertyName(nameof(Successful))]
        [ObtaRelbaseColumnName(new[] { "successful_flag" })]
        public bool Successful { get; set; }

        /// <summary>
        /// Whether a notification mail must be sent because of this audit event.
        /// </summary>
        [JsonDocumentation("Whether a notification mail must be sent because of this audit event.", AvailableSince = "20.0")]
        [JsonProperty(nameof(SendMail))]
        [JsonPropertyName(nameof(SendMail))]
        [ObtaRelbaseColumnName(new[] { "send_mail_flag" })]
        public bool SendMail { get; set; }

        /// <summary>
        /// Whether the user must approve this audit event before it is accepted.
        /// </summary>
        [JsonDocumentation("Whether the user must approve this audit event before it is accepted.", AvailableSince = "20.0")]
        [JsonProperty(nameof(ApprovalRequired))]
        [JsonPropertyName(nameof(ApprovalRequired))]
        [ObtaRelbaseColumnName(new[] { "require_approval_flag" })]
        public bool ApprovalRequired { get; set; }

        /// <summary>
        /// Approximate geographic location of the IP address this audit event occurred from.
        /// </summary>
        [JsonDocumentation("Approximate geographic location of the IP address this audit event occurred from.", AvailableSince = "20.0")]
        [JsonProperty(nameof(ApproximateLocation))]
        [JsonPropertyName(nameof(ApproximateLocation))]
        [ObtaRelbaseColumnName(new[] { "ip_approximate_location" })]
        public string ApproximateLocation { get; set; }

        /// <summary>
        /// Email address the pool identity was established from, used when no user session context is available.
        /// </summary>
        [JsonDocumentation("Email address the pool identity was established from, used when no user session context is available.", AvailableSince = "25.0")]
        [JsonProperty(nameof(UserEmailAddress))]
        [JsonPropertyName(nameof(UserEmailAddress))]
        [ObtaRelbaseColumnName(new[] { "user_email_address" })]
        public string UserEmailAddress { get; set; }

        /// <summary>
        /// Identifier of the request during which this audit event was raised, for correlation with the trace and the logging.
        /// </summary>
        [JsonDocumentation("Identifier of the request during which this audit event was raised, for correlation with the trace and the logging.", AvailableSince = "26.0")]
        [JsonProperty(nameof(RequestId))]
        [JsonPropertyName(nameof(RequestId))]
        [ObtaRelbaseColumnName(new[] { "request_id" })]
        public string RequestId { get; set; }

        /// <summary>
        /// W3C trace id of the request during which the event was raised.
        /// </summary>
        [JsonDocumentation("W3C trace id of the request during which the event was raised.", Example = "0af7651916cd43dd8448eb211c80319c", AvailableSince = "28.0")]
        [JsonProperty(nameof(TraceId))]
        [JsonPropertyName(nameof(TraceId))]
        [ObtaRelbaseColumnName(new[] { "trace_id" })]
        public string TraceId { get; set; }

        /// <summary>
        /// First of ten free-form text parameters whose meaning depends on MessageCode. The ten
        /// share one shape and map to parameter_1 through parameter_10, so adding or renumbering
        /// one means changing the property, both JSON attributes and the column name together.
        /// </summary>
        [JsonDocumentation("Value of the first free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter1))]
        [JsonPropertyName(nameof(Parameter1))]
        [ObtaRelbaseColumnName(new[] { "parameter_1" })]
        public string Parameter1 { get; set; }

        /// <summary>
        /// Second free-form parameter, mapped to parameter_2; its meaning depends on MessageCode.
        /// </summary>
        [JsonDocumentation("Value of the second free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter2))]
        [JsonPropertyName(nameof(Parameter2))]
        [ObtaRelbaseColumnName(new[] { "parameter_2" })]
        public string Parameter2 { get; set; }

        /// <summary>
        /// Third free-form parameter, mapped to parameter_3; its meaning depends on MessageCode.
        /// </summary>
        [JsonDocumentation("Value of the third free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter3))]
        [JsonPropertyName(nameof(Parameter3))]
        [ObtaRelbaseColumnName(new[] { "parameter_3" })]
        public string Parameter3 { get; set; }

        /// <summary>
        /// Fourth free-form parameter, mapped to parameter_4; its meaning depends on MessageCode.
        /// </summary>
        [JsonDocumentation("Value of the fourth free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter4))]
        [JsonPropertyName(nameof(Parameter4))]
        [ObtaRelbaseColumnName(new[] { "parameter_4" })]
        public string Parameter4 { get; set; }

        /// <summary>
        /// Fifth free-form parameter, mapped to parameter_5; its meaning depends on MessageCode.
        /// </summary>
        [JsonDocumentation("Value of the fifth free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter5))]
        [JsonPropertyName(nameof(Parameter5))]
        [ObtaRelbaseColumnName(new[] { "parameter_5" })]
        public string Parameter5 { get; set; }

        /// <summary>
        /// Sixth free-form parameter, mapped to parameter_6; its meaning depends on MessageCode.
        /// </summary>
        [JsonDocumentation("Value of the sixth free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter6))]
        [JsonPropertyName(nameof(Parameter6))]
        [ObtaRelbaseColumnName(new[] { "parameter_6" })]
        public string Parameter6 { get; set; }

        /// <summary>
        /// Seventh free-form parameter, mapped to parameter_7; its meaning depends on MessageCode.
        /// </summary>
        [JsonDocumentation("Value of the seventh free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter7))]
        [JsonPropertyName(nameof(Parameter7))]
        [ObtaRelbaseColumnName(new[] { "parameter_7" })]
        public string Parameter7 { get; set; }

        /// <summary>
        /// Eighth free-form parameter, mapped to parameter_8; its meaning depends on MessageCode.
        /// </summary>
        [JsonDocumentation("Value of the eighth free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter8))]
        [JsonPropertyName(nameof(Parameter8))]
        [ObtaRelbaseColumnName(new[] { "parameter_8" })]
        public string Parameter8 { get; set; }

        /// <summary>
        /// Ninth free-form parameter, mapped to parameter_9; its meaning depends on MessageCode.
        /// </summary>
        [JsonDocumentation("Value of the ninth free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter9))]
        [JsonPropertyName(nameof(Parameter9))]
        [ObtaRelbaseColumnName(new[] { "parameter_9" })]
        public string Parameter9 { get; set; }

        /// <summary>
        /// Tenth and last free-form parameter, mapped to parameter_10; its meaning depends on
        /// MessageCode.
        /// </summary>
        [JsonDocumentation("Value of the tenth free-form parameter of this audit event; meaning depends on the message code.", AvailableSince = "25.0")]
        [JsonProperty(nameof(Parameter10))]
        [JsonPropertyName(nameof(Parameter10))]
        [ObtaRelbaseColumnName(new[] { "parameter_10" })]
        public string Parameter10 { get; set; }

        /// <summary>
        /// Moment (UTC) this audit event was created, kept apart from DateOccurredUtc, the moment
        /// the event itself happened.
        /// </summary>
        [JsonDocumentation("Moment (UTC) this audit event was created.", AvailableSince = "22.0")]
        [JsonProperty(nameof(DateCreatedUtc))]
        [JsonPropertyName(nameof(DateCreatedUtc))]
        [ObtaRelbaseColumnName(new[] { "date_created" })]
        public DateTime? DateCreatedUtc { get; set; }

        /// <summary>
        /// Moment (UTC) this audit event was last modified.
        /// </summary>
        [JsonDocumentation("Moment (UTC) this audit event was last modified.", AvailableSince = "22.0")]
        [JsonProperty(nameof(DateModifiedUtc))]
        [JsonPropertyName(nameof(DateModifiedUtc))]
        [ObtaRelbaseColumnName(new[] { "date_modified" })]
        public DateTime? DateModifiedUtc { get; set; }

        /// <summary>
        /// Display label for this audit event, equal to its identifier. Not part of the JSON contract; kept for the application's own use.
        /// </summary>
        [JsonDocumentation("Display label for this audit event, equal to its identifier. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "26.0")]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label
        {
            // Label is read-only and ignored by both serializers, so it never appears in the JSON
            // and is never set from it.
            get
            {
                // "N0" formats the id with the current culture's digit grouping and no decimals,
                // for example 1234567 becomes "1,234,567" in en-US and "1.234.567" in nl-NL, so
                // the label is not a stable key and should not be parsed back. A null Id gives a
                // null label.
                return Id?.ToString("N0");
            }
        }

        /// <summary>
        /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.UserAuditEventModel</c>, which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UserAuditEventModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.UserAuditEventModel", AvailableSince = "24.0")]
        [JsonProperty(nameof(MetadataType))]
        [JsonPropertyName(nameof(MetadataType))]
        public string MetadataType { get; } = typeof(UserAuditEventModel).FullName;
    }
}
