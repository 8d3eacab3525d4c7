using System;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// One event of a run as it happened: a run or statement which started or ended, a line written to dbms_output through
/// <c>dbms_output.put_line</c>, or a change of its <see cref="CloudRunEventKind.Held">execution clock</see>, numbered by
/// <see cref="Sequence"/> so a client which polls may ask for the events after the last number it saw.
/// </summary>
[JsonDocumentation("One event of a run of Draritix Cloud: a run or statement which started or ended, a line written to dbms_output, or a change of its execution clock.", Title="Run Event", AvailableSince="27.1")]
public sealed class CloudRunEvent
{
    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Runs.CloudRunEvent</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Runs.CloudRunEvent, which tells a reader what shape the JSON has.", Example="Draritix.Cloud.Shared.Runs.CloudRunEvent", AvailableSince="27.1")]
    [JsonPropertyName("metadataType")]
    public string MetadataType { get; } = typeof(CloudRunEvent).FullName;

    /// <summary>
    /// Every argument is stored as given; which of the nullable ones are filled depends on the kind
    /// of the event, so a reader checks the kind before trusting any of them.
    /// </summary>
    public CloudRunEvent(
        long sequence,
        DateTime occurredUtc,
        CloudRunEventKind kind,
        int? statementOrdinal,
        string? text,
        bool? newLine,
        CloudRunStatementState? statementState,
        CloudRunState? runState,
        long? rowCount,
        double? durationMs,
        string? messageCode)
    {
        // The sequence is assigned by the log which creates the event, never by the caller, so
        // numbers stay unique and in order within a run.
        Sequence = sequence;
        // The time is taken from the log's time provider under its lock, so a later sequence never
        // carries an earlier moment from that provider.
        OccurredUtc = occurredUtc;
        Kind = kind;
        StatementOrdinal = statementOrdinal;
        // Text counts toward the log's bound on characters, so a null text costs nothing and a
        // long line costs its full length.
        Text = text;
        // Only meaningful together with text written to dbms_output; null for events which carry
        // no output.
        NewLine = newLine;
        StatementState = statementState;
        RunState = runState;
        // Null when the statement returned no row count, which differs from a count of zero.
        RowCount = rowCount;
        // A double, so fractions of a millisecond survive, for example 1834.5 for a statement
        // taking just over 1.8 seconds.
        DurationMs = durationMs;
        // Null for every event that does not end a statement in error.
        MessageCode = messageCode;
    }

    /// <summary>
    /// Number of the event within its run, counting from 1 without gaps; a client asks for the events after the last number it saw.
    /// </summary>
    [JsonDocumentation("Number of the event within its run, counting from 1 without gaps; a client asks for the events after the last number it saw.", Example="17", AvailableSince="27.1")]
    [JsonPropertyName("sequence")]
    public long Sequence { get; }

    /// <summary>
    /// Moment the event happened, in UTC.
    /// </summary>
    [JsonDocumentation("Moment the event happened, in UTC.", Format="date-time", Example="2026-10-07T18:41:58.123Z", AvailableSince="27.1")]
    [JsonPropertyName("occurredUtc")]
    public DateTime OccurredUtc { get; }

    /// <summary>
    /// What the event reports: RunStarted, StatementStarted, Output, StatementEnded, Held, Resumed, CancelRequested or RunEnded.
    /// </summary>
    [JsonDocumentation("What the event reports: RunStarted, StatementStarted, Output, StatementEnded, Held, Resumed, CancelRequested or RunEnded.", Example="Output", AvailableSince="27.1")]
    [JsonPropertyName("kind")]
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public CloudRunEventKind Kind { get; }

    /// <summary>
    /// Ordinal of the statement the event concerns, counting from 1; absent for an event of the run as a whole.
    /// </summary>
    [JsonDocumentation("Ordinal of the statement the event concerns, counting from 1; absent for an event of the run as a whole.", Example="2", AvailableSince="27.1")]
    [JsonPropertyName("statementOrdinal")]
    public int? StatementOrdinal { get; }

    /// <summary>
    /// Text written to dbms_output, or the message of a statement which failed.
    /// </summary>
    [JsonDocumentation("Text written to dbms_output, or the message of a statement which failed.", Example="Checked 37 companies.", AvailableSince="27.1")]
    [JsonPropertyName("text")]
    public string? Text { get; }

    /// <summary>
    /// Whether the text written to dbms_output ends its line, as put_line does and put does not.
    /// </summary>
    [JsonDocumentation("Whether the text written to dbms_output ends its line, as put_line does and put does not.", Example="true", AvailableSince="27.1")]
    [JsonPropertyName("newLine")]
    public bool? NewLine { get; }

    /// <summary>
    /// State a statement ended in: Succeeded, Failed, Cancelled, TimedOut or Skipped.
    /// </summary>
    [JsonDocumentation("State a statement ended in: Succeeded, Failed, Cancelled, TimedOut or Skipped.", Example="Succeeded", AvailableSince="27.1")]
    [JsonPropertyName("statementState")]
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public CloudRunStatementState? StatementState { get; }

    /// <summary>
    /// State the run ended in: Succeeded, Failed, Cancelled or TimedOut.
    /// </summary>
    [JsonDocumentation("State the run ended in: Succeeded, Failed, Cancelled or TimedOut.", Example="Failed", AvailableSince="27.1")]
    [JsonPropertyName("runState")]
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public CloudRunState? RunState { get; }

    /// <summary>
    /// Number of rows a statement returned.
    /// </summary>
    [JsonDocumentation("Number of rows a statement returned.", Example="37", AvailableSince="27.1")]
    [JsonPropertyName("rowCount")]
    public long? RowCount { get; }

    /// <summary>
    /// Duration of a statement in milliseconds, from its start to its end.
    /// </summary>
    [JsonDocumentation("Duration of a statement in milliseconds, from its start to its end.", Example="1834", AvailableSince="27.1")]
    [JsonPropertyName("durationMs")]
    public double? DurationMs { get; }

    /// <summary>
    /// Message code of the error which ended a statement.
    /// </summary>
    [JsonDocumentation("Message code of the error which ended a statement.", Example="itgensql151", AvailableSince="27.1")]
    [JsonPropertyName("messageCode")]
    public string? MessageCode { get; }
}
