using System;
using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Model of a raised security-relevant event.
/// </summary>
[JsonDocumentation("A raised security-relevant event, carrying its message, source, deduplication settings and up to ten free parameters.", Title = "Security Event", AvailableSince = "22.0")]
public class SecurityEventModel
{
    /// <summary>
    /// Gets or sets a value indicating whether this security event describes a successful action.
    /// </summary>
    [JsonDocumentation("Whether the audited security action completed successfully.", AvailableSince = "22.0")]
    [JsonProperty("Success")]
    [JsonPropertyName("Success")]
    public bool Success { get; set; }

    /// <summary>
    /// Gets or sets the UTC date and time at which this security event occurred.
    /// </summary>
    [JsonDocumentation("Date and time in UTC at which the security event occurred.", Example = "2026-09-26T10:00:00Z", AvailableSince = "22.0")]
    [JsonProperty("OccurrenceDateUtc")]
    [JsonPropertyName("OccurrenceDateUtc")]
    public DateTime OccurrenceDateUtc { get; set; }

    /// <summary>
    /// Gets or sets the message code of the event that raised this security event.
    /// </summary>
    [JsonDocumentation("Message code of the underlying event that raised this security event.", Example = "itgencld100", AvailableSince = "22.0")]
    [JsonProperty("SourceMessageCode")]
    [JsonPropertyName("SourceMessageCode")]
    public string? SourceMessageCode { get; set; }

    /// <summary>
    /// Gets or sets the message code identifying this security event.
    /// </summary>
    [JsonDocumentation("Message code identifying the kind of security event.", Example = "itgencld123", AvailableSince = "22.0")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string? MessageCode { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier of this security event.
    /// </summary>
    [JsonDocumentation("Unique identifier of this security event.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    [JsonProperty("MessageUid")]
    [JsonPropertyName("MessageUid")]
    public Guid? MessageUid { get; set; }

    /// <summary>
    /// Gets or sets the human-readable message text of this security event.
    /// </summary>
    [JsonDocumentation("Human-readable message text describing the security event.", Example = "Log on rejected: unknown IP address.", AvailableSince = "22.0")]
    [JsonProperty("MessageText")]
    [JsonPropertyName("MessageText")]
    public string? MessageText { get; set; }

    /// <summary>
    /// Gets or sets further details of this security event, such as the rejected credentials' context.
    /// </summary>
    [JsonDocumentation("Additional details of the security event, such as the rejected credentials' context.", AvailableSince = "22.0")]
    [JsonProperty("MessageDetails")]
    [JsonPropertyName("MessageDetails")]
    public string? MessageDetails { get; set; }

    /// <summary>
    /// Gets or sets the key used to detect duplicates of this security event.
    /// </summary>
    [JsonDocumentation("Key used to recognise this event as a duplicate of one already raised.", Example = "logon-rejected-3f2504e0", AvailableSince = "22.0")]
    [JsonProperty("DeduplicationKey")]
    [JsonPropertyName("DeduplicationKey")]
    public string? DeduplicationKey { get; set; }

    /// <summary>
    /// Gets or sets the number of seconds the deduplication key remains valid.
    /// </summary>
    [JsonDocumentation("Number of seconds the deduplication key remains valid before a repeat of the same event is treated as new again.", Example = "3600", AvailableSince = "22.0")]
    [JsonProperty("DeduplicationLifeTimeSec")]
    [JsonPropertyName("DeduplicationLifeTimeSec")]
    public int? DeduplicationLifeTimeSec { get; set; }

    /// <summary>
    /// Gets or sets the fully qualified name of the table this security event concerns.
    /// </summary>
    [JsonDocumentation("Fully qualified name of the table the security event concerns.", Example = "SalesInvoices", AvailableSince = "22.0")]
    [JsonProperty("TableFullQualifiedName")]
    [JsonPropertyName("TableFullQualifiedName")]
    public string? TableFullQualifiedName { get; set; }

    /// <summary>
    /// Gets or sets the URL of the request that triggered this security event.
    /// </summary>
    [JsonDocumentation("URL of the request that triggered the security event.", Format = "uri", Example = "https://service.example/api/v1/me", AvailableSince = "22.0")]
    [JsonProperty("RequestUrl")]
    [JsonPropertyName("RequestUrl")]
    public string? RequestUrl { get; set; }

    /// <summary>
    /// Gets or sets the SQL statement in which this security event occurred.
    /// </summary>
    [JsonDocumentation("SQL statement that triggered the security event.", Example = "select * from SalesInvoices", AvailableSince = "22.0")]
    [JsonProperty("SqlStatement")]
    [JsonPropertyName("SqlStatement")]
    public string? SqlStatement { get; set; }

    /// <summary>
    /// Identifier of the request that triggered this security event.
    /// </summary>
    [JsonDocumentation("Identifier of the request that triggered the security event.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string? RequestId { get; set; }

    /// <summary>
    /// The ten parameters are independent nullable strings with both serialiser attributes. Their
    /// documentation marks them as newer than the rest of the model, so older payloads simply leave
    /// them null.
    /// </summary>
    [JsonDocumentation("First free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter1")]
    [JsonPropertyName("Parameter1")]
    public string? Parameter1 { get; set; }

    [JsonDocumentation("Second free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter2")]
    [JsonPropertyName("Parameter2")]
    public string? Parameter2 { get; set; }

    [JsonDocumentation("Third free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter3")]
    [JsonPropertyName("Parameter3")]
    public string? Parameter3 { get; set; }

    [JsonDocumentation("Fourth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter4")]
    [JsonPropertyName("Parameter4")]
    public string? Parameter4 { get; set; }

    [JsonDocumentation("Fifth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter5")]
    [JsonPropertyName("Parameter5")]
    public string? Parameter5 { get; set; }

    [JsonDocumentation("Sixth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter6")]
    [JsonPropertyName("Parameter6")]
    public string? Parameter6 { get; set; }

    [JsonDocumentation("Seventh free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter7")]
    [JsonPropertyName("Parameter7")]
    public string? Parameter7 { get; set; }

    [JsonDocumentation("Eighth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter8")]
    [JsonPropertyName("Parameter8")]
    public string? Parameter8 { get; set; }

    [JsonDocumentation("Ninth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter9")]
    [JsonPropertyName("Parameter9")]
    public string? Parameter9 { get; set; }

    [JsonDocumentation("Tenth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter10")]
    [JsonPropertyName("Parameter10")]
    public string? Parameter10 { get; set; }

    /// <summary>
    /// Get-only, so it is serialised but never read back. Deserialising JSON with a different
    /// MetadataType still yields this class's full name.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.SecurityEventModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.SecurityEventModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(SecurityEventModel).FullName;

    /// <inheritdoc />
    public override string ToString()
    {
        // Initial capacity only. Details, SQL statement, URL and parameters are not part of this
        // text, so its length grows with message text and key alone.
        var result = new StringBuilder(256);

        // Append(bool) writes "True" or "False", so the line starts with the outcome.
        result.Append(Success);
        result.Append(": ");
        // A null SourceMessageCode appends nothing, which leaves the line beginning "True:  "
        // followed by the message code.
        result.Append(SourceMessageCode);
        result.Append(' ');
        result.Append(MessageCode);
        result.Append(" - ");
        result.Append(MessageText);
        result.Append(" - ");
        // A null key and a null lifetime append nothing, giving adjacent separators such as " -  -
        // ".
        result.Append(DeduplicationKey);
        result.Append(" - ");
        // The nullable int is appended as an object. A value of 3600 prints "3600", and null
        // prints nothing.
        result.Append(DeduplicationLifeTimeSec);
        result.Append(' ');
        // Formatted with the current culture's default DateTime pattern, so the text differs
        // between machines. Use it for reading, not parsing.
        result.Append(OccurrenceDateUtc);

        return result.ToString();
    }
}
