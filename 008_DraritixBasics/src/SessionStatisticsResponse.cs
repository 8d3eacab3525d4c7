using Newtonsoft.Json;
using System.Text.Json.Serialization;
namespace Draritix.Basics;

/// <summary>
/// A response to log of session input/output statistics.
/// Some statistics are also presented to the caller.
/// </summary>
[JsonDocumentation("Response confirming a batch of session I/O statistics was processed: the action's timing and outcome, in rows succeeded and failed.",
    Title="Session Statistics Response",
    AvailableSince="17.32")]
public sealed class SessionStatisticsResponse: BaseCustomerServiceResponse
{
    #region Public Properties

    /// <summary>
    /// Moment (UTC) of the action's start.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the action started.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ActionStart")]
    [JsonPropertyName("ActionStart")]
    public DateTime ActionStartUtc { get; set; }

    /// <summary>
    /// Moment of the action's end.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the action ended.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "ActionEnd")]
    [JsonPropertyName("ActionEnd")]
    public DateTime ActionEndUtc { get; set; }

    /// <summary>
    /// Code of the message.
    /// </summary>
    [JsonDocumentation("Code of the message accompanying the response.",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Text of the message.
    /// </summary>
    [JsonDocumentation("Text of the message accompanying the response.",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "MessageText")]
    [JsonPropertyName("MessageText")]
    public string MessageText { get; set; }

    /// <summary>
    /// Rows failed to log.
    /// </summary>
    [JsonDocumentation("Number of session statistics that failed to process.",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "RowsFailed")]
    [JsonPropertyName("RowsFailed")]
    public long RowsFailed { get; set; }

    /// <summary>
    /// Rows logged succesfully.
    /// </summary>
    [JsonDocumentation("Number of session statistics processed successfully.",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "RowsSuccessful")]
    [JsonPropertyName("RowsSuccessful")]
    public long RowsSuccessful { get; set; }

    /// <summary>
    /// Severity of the response.
    /// </summary>
    [JsonDocumentation("Severity of the response's message.",
        Example = "Debug",
        AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "LoggingLevel")]
    [JsonPropertyName("LoggingLevel")]
    public LoggingLevel LoggingLevel { get; set; }

    /// <summary>
    /// Time duration spent by the server for processing the response.
    /// </summary>
    public double ActionDurationOnServerMs => (ActionEndUtc - ActionStartUtc).TotalMilliseconds;

    /// <summary>
    /// Full name of the .NET type this object serializes; a stable discriminator for clients and agents.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.SessionStatisticsResponse, which tells a reader what shape the JSON has.",
        AvailableSince = "24.0",
        Example = "Draritix.Basics.SessionStatisticsResponse")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(SessionStatisticsResponse).FullName;

    #endregion Public Properties

    #region Constructors

    /// <summary>
    /// Instantiates a new <see cref="SessionStatisticsResponse"/>.
    /// </summary>
    public SessionStatisticsResponse()
    { }

    /// <summary>
    /// Instantiates a new <see cref="SessionStatisticsResponse"/>.
    /// </summary>
    /// <param name="loggingLevel">Log severity.</param>
    /// <param name="messageCode">Message code.</param>
    /// <param name="messageText">Message text.</param>
    /// <param name="actionStartUtc">Timestamp of start action (UTC).</param>
    /// <param name="actionEndUtc">Timestamp of end action (UTC).</param>
    /// <param name="rowsFailed">Rows which failed to log.</param>
    /// <param name="rowsSuccessful">Rows which were successfully logged.</param>
    public SessionStatisticsResponse(
       LoggingLevel loggingLevel,
       string       messageCode,
       string       messageText,
       DateTime     actionStartUtc,
       DateTime     actionEndUtc,
       long         rowsFailed,
       long         rowsSuccessful)
    {
        // Assignment order does not matter; all values are stored as given, with no check that the
        // end is after the start or that row counts are non-negative.
        LoggingLevel    = loggingLevel;
        // ActionDurationOnServerMs is derived from these two values, e.g. a start of 10:00:00.000
        // and an end of 10:00:01.250 give 1250; an end before the start yields a negative
        // duration.
        ActionStartUtc  = actionStartUtc;
        ActionEndUtc    = actionEndUtc;
        MessageCode     = messageCode;
        MessageText     = messageText;
        // RowsFailed and RowsSuccessful are independent counts; their sum is not checked against
        // the number of statistics submitted.
        RowsFailed      = rowsFailed;
        RowsSuccessful  = rowsSuccessful;
    }

    #endregion Constructors
}
