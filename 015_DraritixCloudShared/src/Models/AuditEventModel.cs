#nullable enable

using System.Text;
using Draritix.Basics;
using Newtonsoft.Json;
using JsonPropertyAttributeOfNewJsonConvertor = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A raised audit event, carrying its message, the actor and object it concerns and up to ten free
/// parameters, plus how it should be delivered and deduplicated.
/// </summary>
[JsonDocumentation("A raised audit event, carrying its message, the actor and object it concerns and up to ten free parameters, plus how it should be delivered and deduplicated.", Title = "Audit Event", AvailableSince = "22.0")]
public class AuditEventModel
{
    /// <summary>
    /// .NET type resulted in this object.
    /// </summary>
    [JsonProperty(nameof(MetadataType))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(MetadataType))]
    [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.AuditEventModel, which tells a reader what shape the JSON has.", Example="Draritix.Cloud.Shared.Models.AuditEventModel", AvailableSince="24.0")]
    public string MetadataType { get; } = typeof(AuditEventModel).FullName!;

    /// <summary>
    /// Indicator of success of the audited action.
    /// </summary>
    [JsonProperty(nameof(Success))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Success))]
    [JsonDocumentation ("Whether the audited action completed successfully.", AvailableSince="22.0")]
    public bool Success { get; set; }

    /// <summary>
    /// Occurrence date in UTC.
    /// </summary>
    [JsonProperty(nameof(OccurrenceDateUtc))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(OccurrenceDateUtc))]
    [JsonDocumentation ("Date and time in UTC at which the audited event occurred.", Example="2026-09-26T10:00:00Z", AvailableSince="22.0")]
    public DateTime OccurrenceDateUtc { get; set; }

    /// <summary>
    /// Message code.
    /// </summary>
    [JsonProperty(nameof(MessageCode))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(MessageCode))]
    [JsonDocumentation ("Message code identifying the kind of audit event.", Example="itgencld123", AvailableSince="22.0")]
    public string? MessageCode { get; set; }

    /// <summary>
    /// Message Text.
    /// </summary>
    [JsonProperty(nameof(MessageText))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(MessageText))]
    [JsonDocumentation ("Human-readable message text describing the audit event.", Example="User signed in.", AvailableSince="22.0")]
    public string? MessageText { get; set; }

    /// <summary>
    /// Resource key of the translatable text of the event, which Draritix Cloud renders in the language
    /// of the person the event concerns, with the values of <see cref="MessageParameters"/>.
    /// <see cref="MessageText"/> stays the text to use when the key is absent or unknown.
    /// </summary>
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(MessageResourceKey))]
    [JsonDocumentation ("Resource key of the translatable text of the event, which Draritix Cloud renders in the language of the person the event concerns, with the values of MessageParameters. MessageText stays the text to use when the key is absent or unknown.", Example="fenladex_bridge_boe077_user_message_par1", AvailableSince="27.0")]
    public string? MessageResourceKey { get; set; }

    /// <summary>
    /// Values substituted, in order of their placeholder number, into the text behind
    /// <see cref="MessageResourceKey"/>. At most ten of them.
    /// </summary>
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(MessageParameters))]
    [JsonDocumentation ("Values substituted, in order of their placeholder number, into the text behind MessageResourceKey. At most ten values.", Example="[\"user@example.com\"]", AvailableSince="27.0")]
    public string[]? MessageParameters { get; set; }

    /// <summary>
    /// Indicator whether to send a SMTP-email for this event.
    /// </summary>
    [JsonProperty(nameof(SendSmtpMail))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(SendSmtpMail))]
    [JsonDocumentation ("Whether this event should also be sent as an e-mail over SMTP.", AvailableSince="25.0")]
    public bool SendSmtpMail { get; set; }

    /// <summary>
    /// Indicator whether to send a JSON envelope to the Draritix Daemon.
    /// </summary>
    [JsonProperty(nameof(SendJsonEnvelope))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(SendJsonEnvelope))]
    [JsonDocumentation ("Whether this event should also be sent as a JSON envelope to the Draritix Daemon.", AvailableSince="25.0")]
    public bool SendJsonEnvelope { get; set; }

    /// <summary>
    /// Indicator whether this event requires approval.
    /// </summary>
    [JsonProperty(nameof(RequireApproval))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(RequireApproval))]
    [JsonDocumentation ("Whether this event requires explicit approval before it is acted upon.", AvailableSince="22.0")]
    public bool RequireApproval { get; set; }

    /// <summary>
    /// Text to detect double messages.
    /// </summary>
    [JsonProperty(nameof(DeduplicationKey))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(DeduplicationKey))]
    [JsonDocumentation ("Key used to recognise this event as a duplicate of one already raised.", Example="logon-failed-3f2504e0", AvailableSince="22.0")]
    public string? DeduplicationKey { get; set; }

    /// <summary>
    /// Number of seconds the deduplication key stays valid.
    /// </summary>
    [JsonProperty(nameof(DeduplicationLifeTimeSec))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(DeduplicationLifeTimeSec))]
    [JsonDocumentation ("Number of seconds the deduplication key remains valid before a repeat of the same event is treated as new again.", Example="3600", AvailableSince="22.0")]
    public int? DeduplicationLifeTimeSec { get; set; }

    /// <summary>
    /// Specific Cloud business field with the user name used in a failed attempt to enter the system.
    /// </summary>
    [JsonProperty("UserNameFailedLogon")]
    [JsonPropertyAttributeOfNewJsonConvertor("UserNameFailedLogon")]
    [JsonDocumentation ("E-mail address the user attempted to log on with, used when a failed log on or password reset leaves no pool identity to identify the user by.", Example="user@example.com", AvailableSince="25.0")]
    public string? UserEmailAddress { get; set; }

    /// <summary>
    /// The identity at the identity provider of the user the event concerns, as the sender has proven it,
    /// for instance by a successful log on.
    /// It is recorded as the author of the audit row when the user has no identity in the pool
    /// identities yet.
    /// </summary>
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(PoolIdentityId))]
    [JsonDocumentation ("Identity at the identity provider of the user the event concerns, as the sender has proven it, for instance by a successful log on. It is recorded as the author of the audit row when the user has no identity in the pool identities yet.", Example="72d5d434-4021-7050-9393-6fb8e069141c", AvailableSince="27.0")]
    public string? PoolIdentityId { get; set; }

    /// <summary>
    /// Specific Cloud business table for which the event is raised.
    /// </summary>
    [JsonProperty(nameof(TableFullQualifiedName))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(TableFullQualifiedName))]
    [JsonDocumentation ("Fully qualified name of the table the audit event concerns.", Example="SalesInvoices", AvailableSince="22.0")]
    public string? TableFullQualifiedName { get; set; }

    /// <summary>
    /// Specific Cloud business field with the request URL.
    /// </summary>
    [JsonProperty(nameof(RequestUrl))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(RequestUrl))]
    [JsonDocumentation ("URL of the request that triggered the audit event.", Format="uri", Example="https://cloud.example/api/v1/me", AvailableSince="22.0")]
    public string? RequestUrl { get; set; }

    /// <summary>
    /// Specific Cloud business field with the SQL statement.
    /// </summary>
    [JsonProperty(nameof(SqlStatement))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(SqlStatement))]
    [JsonDocumentation ("SQL statement that triggered the audit event.", Example="select * from SalesInvoices", AvailableSince="22.0")]
    public string? SqlStatement { get; set; }

    /// <summary>
    /// Request identifier.
    /// </summary>
    [JsonProperty(nameof(RequestId))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(RequestId))]
    [JsonDocumentation ("Identifier of the request that triggered the audit event.", Example="3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince="22.0")]
    public string? RequestId { get; set; }

    /// <summary>
    /// First free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter1))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter1))]
    [JsonDocumentation ("First free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter1 { get; set; }

    /// <summary>
    /// Second free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter2))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter2))]
    [JsonDocumentation ("Second free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter2 { get; set; }

    /// <summary>
    /// Third free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter3))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter3))]
    [JsonDocumentation ("Third free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter3 { get; set; }

    /// <summary>
    /// Fourth free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter4))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter4))]
    [JsonDocumentation ("Fourth free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter4 { get; set; }

    /// <summary>
    /// Fifth free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter5))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter5))]
    [JsonDocumentation ("Fifth free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter5 { get; set; }

    /// <summary>
    /// Sixth free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter6))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter6))]
    [JsonDocumentation ("Sixth free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter6 { get; set; }

    /// <summary>
    /// Seventh free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter7))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter7))]
    [JsonDocumentation ("Seventh free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter7 { get; set; }

    /// <summary>
    /// Eighth free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter8))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter8))]
    [JsonDocumentation ("Eighth free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter8 { get; set; }

    /// <summary>
    /// Ninth free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter9))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter9))]
    [JsonDocumentation ("Ninth free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter9 { get; set; }

    /// <summary>
    /// Tenth free parameter.
    /// </summary>
    [JsonProperty(nameof(Parameter10))]
    [JsonPropertyAttributeOfNewJsonConvertor(nameof(Parameter10))]
    [JsonDocumentation ("Tenth free parameter substituted into the message text.", AvailableSince="25.0")]
    public string? Parameter10 { get; set; }

    /// <summary>
    /// ToString value.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        // The 256 characters are an initial capacity only; long message texts or keys make the
        // builder grow.
        var builder = new StringBuilder(256);

        // A bool is appended as "True" or "False", so the text starts with the outcome of the
        // audited action.
        builder.Append(Success);
        builder.Append(": ");
        // Null strings append nothing, so absent fields leave only their separators, for instance
        // "False:  - " when both message code and text are null.
        builder.Append(MessageCode);
        builder.Append(" - ");
        builder.Append(MessageText);
        builder.Append(' ');
        // The e-mail address used in a failed log on appears here under its property name, while
        // JSON writes it as UserNameFailedLogon.
        builder.Append(UserEmailAddress);
        builder.Append(' ');
        builder.Append(DeduplicationKey);
        // A null lifetime appends nothing, leaving " - " followed directly by the space before the
        // date.
        builder.Append(" - ");
        builder.Append(DeduplicationLifeTimeSec);
        builder.Append(' ');
        // The date is formatted with the current culture of the thread, so this text differs
        // between machines and must not be parsed back; it carries no time zone marker although
        // the value is meant as UTC.
        builder.Append(OccurrenceDateUtc);
        builder.Append(' ');
        // Only the approval and e-mail flags are shown; the JSON envelope flag, the resource key,
        // its parameters, the pool identity and the ten free parameters are left out of this text.
        builder.Append(RequireApproval);
        builder.Append(' ');
        builder.Append(SendSmtpMail);

        // This text is meant for reading in logs and debuggers, not as a stable format; two events
        // with different parameters can give the same text, so it is no key for deduplication.
        return builder.ToString();
    }
}
