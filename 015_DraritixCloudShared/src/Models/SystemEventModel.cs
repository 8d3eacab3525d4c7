using System;
using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Model of a raised system-level event.
/// </summary>
[JsonDocumentation("A raised system-level event, carrying its message, source, deduplication settings and up to ten free parameters.", Title = "System Event", AvailableSince = "22.0")]
public class SystemEventModel
{
    /// <summary>
    /// Gets or sets a value indicating whether the audited system action completed successfully.
    /// </summary>
    [JsonDocumentation("Whether the audited system action completed successfully.", AvailableSince = "22.0")]
    [JsonProperty("Success")]
    [JsonPropertyName("Success")]
    public bool Success { get; set; }

    /// <summary>
    /// Gets or sets the UTC date and time at which this system event occurred.
    /// </summary>
    [JsonDocumentation("Date and time in UTC at which the system event occurred.", Example = "2026-09-26T10:00:00Z", AvailableSince = "22.0")]
    [JsonProperty("OccurrenceDateUtc")]
    [JsonPropertyName("OccurrenceDateUtc")]
    public DateTime OccurrenceDateUtc { get; set; }

    /// <summary>
    /// Gets or sets the message code of the event that raised this system event.
    /// </summary>
    [JsonDocumentation("Message code of the underlying event that raised this system event.", Example = "itgencld100", AvailableSince = "22.0")]
    [JsonProperty("SourceMessageCode")]
    [JsonPropertyName("SourceMessageCode")]
    public string? SourceMessageCode { get; set; }

    /// <summary>
    /// Gets or sets the message code identifying this system event.
    /// </summary>
    [JsonDocumentation("Message code identifying the kind of system event.", Example = "itgencld123", AvailableSince = "22.0")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string? MessageCode { get; set; }

    /// <summary>
    /// Gets or sets the human-readable message text of this system event.
    /// </summary>
    [JsonDocumentation("Human-readable message text describing the system event.", Example = "Scheduled task failed.", AvailableSince = "22.0")]
    [JsonProperty("MessageText")]
    [JsonPropertyName("MessageText")]
    public string? MessageText { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier of this system event.
    /// </summary>
    [JsonDocumentation("Unique identifier of this system event.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    [JsonProperty("MessageId")]
    [JsonPropertyName("MessageId")]
    public Guid? MessageId { get; set; }

    /// <summary>
    /// Gets or sets further details of this system event, such as a stack trace.
    /// </summary>
    [JsonDocumentation("Additional details of the system event, such as a stack trace or diagnostic dump.", AvailableSince = "22.0")]
    [JsonProperty("MessageDetails")]
    [JsonPropertyName("MessageDetails")]
    public string? MessageDetails { get; set; }

    /// <summary>
    /// Gets or sets the key used to detect duplicates of this system event.
    /// </summary>
    [JsonDocumentation("Key used to recognise this event as a duplicate of one already raised.", Example = "task-failed-3f2504e0", AvailableSince = "22.0")]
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
    /// Gets or sets the fully qualified name of the table this system event concerns.
    /// </summary>
    [JsonDocumentation("Fully qualified name of the table the system event concerns.", Example = "SalesInvoices", AvailableSince = "22.0")]
    [JsonProperty("TableFullQualifiedName")]
    [JsonPropertyName("TableFullQualifiedName")]
    public string? TableFullQualifiedName { get; set; }

    /// <summary>
    /// Gets or sets the URL of the request that triggered this system event.
    /// </summary>
    [JsonDocumentation("URL of the request that triggered the system event.", Format = "uri", Example = "https://service.example/api/v1/me", AvailableSince = "22.0")]
    [JsonProperty("RequestUrl")]
    [JsonPropertyName("RequestUrl")]
    public string? RequestUrl { get; set; }

    /// <summary>
    /// Gets or sets the SQL statement in which this system event occurred.
    /// </summary>
    [JsonDocumentation("SQL statement that triggered the system event.", Example = "select * from SalesInvoices", AvailableSince = "22.0")]
    [JsonProperty("SqlStatement")]
    [JsonPropertyName("SqlStatement")]
    public string? SqlStatement { get; set; }

    /// <summary>
    /// Identifier of the request that triggered this system event.
    /// </summary>
    [JsonDocumentation("Identifier of the request that triggered the system event.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string? RequestId { get; set; }

    /// <summary>
    /// Ten separate nullable parameters, each with matching Newtonsoft.Json and System.Text.Json
    /// names. Unset ones serialise as null under the default settings of both libraries.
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
    /// Get-only: written to JSON, ignored when reading. The value always equals this class's full
    /// name.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.SystemEventModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.SystemEventModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(SystemEventModel).FullName;

    /// <inheritdoc />
    public override string ToString()
    {
        // Initial capacity only. Unlike the security model, this form includes MessageId and
        // MessageDetails, so a long details text such as a stack trace makes it grow well past
        // 256.
        var result = new StringBuilder(256);

        // Writes "True" or "False" first.
        result.Append(Success);
        result.Append(": ");
        // Null strings and a null MessageId append nothing, so only the separators remain for
        // missing parts.
        result.Append(SourceMessageCode);
        result.Append(' ');
        result.Append(MessageCode);
        result.Append(' ');
        // A set Guid prints in its standard hyphenated form, for example
        // 3f2504e0-4f89-11d3-9a0c-0305e82c3301.
        result.Append(MessageId);
        result.Append(" - ");
        result.Append(MessageText);
        result.Append(" - ");
        // Details are placed inline with only a space before the key, so multi-line details make
        // this a multi-line string.
        result.Append(MessageDetails);
        result.Append(' ');
        result.Append(DeduplicationKey);
        result.Append(" - ");
        // A lifetime of 3600 prints "3600". Null prints nothing.
        result.Append(DeduplicationLifeTimeSec);
        result.Append(' ');
        // Uses the current culture's default date and time pattern, so the output is not stable
        // across machines.
        result.Append(OccurrenceDateUtc);

        return result.ToString();
    }
}
