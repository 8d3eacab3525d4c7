using System;
using System.Text.Json;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// One structured trace record of this process, as written by the trace: a compact JSON object
/// with, among others, <c>OccurredUtc</c>, <c>LoggingLevel</c>, <c>MessageCode</c>, <c>Message</c>,
/// <c>Uid</c>, <c>RequestId</c>, <c>TraceId</c>, <c>SessionId</c> and <c>GuiAction</c>.
/// </summary>
public sealed class TraceLine
{
    private TraceLine(string json)
    {
        Json = json;
    }

    /// <summary>The record as it was written.</summary>
    public string Json { get; }

    /// <summary>When the record was written (UTC).</summary>
    public DateTime OccurredUtc { get; private init; }

    /// <summary>The level by name, such as "Error"; empty when the record names none.</summary>
    public string Level { get; private init; } = string.Empty;

    /// <summary>The message code.</summary>
    public string MessageCode { get; private init; } = string.Empty;

    /// <summary>The message.</summary>
    public string Message { get; private init; } = string.Empty;

    /// <summary>The unique identifier of the record, as text.</summary>
    public string? MessageUid { get; private init; }

    /// <summary>The request the record was written for.</summary>
    public string? RequestId { get; private init; }

    /// <summary>The trace the record belongs to.</summary>
    public string? TraceId { get; private init; }

    /// <summary>The session the record was written for.</summary>
    public string? SessionId { get; private init; }

    /// <summary>The action of the user, for a request its path.</summary>
    public string? GuiAction { get; private init; }

    /// <summary>
    /// The record read from its JSON; null when the text is no JSON object.
    /// </summary>
    public static TraceLine? Parse(string json)
    {
        try
        {
            using JsonDocument document = JsonDocument.Parse(json);
            JsonElement root = document.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            return new TraceLine(json)
            {
                OccurredUtc = root.TryGetProperty("OccurredUtc", out JsonElement occurred) && occurred.ValueKind == JsonValueKind.String && occurred.TryGetDateTime(out DateTime moment)
                    ? DateTime.SpecifyKind(moment.Kind == DateTimeKind.Local ? moment.ToUniversalTime() : moment, DateTimeKind.Utc)
                    : DateTime.UtcNow,
                Level = Text(root, "LoggingLevel") ?? string.Empty,
                MessageCode = Text(root, "MessageCode") ?? string.Empty,
                Message = Text(root, "Message") ?? string.Empty,
                MessageUid = Text(root, "Uid"),
                RequestId = Text(root, "RequestId"),
                TraceId = Text(root, "TraceId"),
                SessionId = Text(root, "SessionId"),
                GuiAction = Text(root, "GuiAction"),
            };
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// The level of a record without reading all of it; null when it names none or is no JSON.
    /// </summary>
    public static string? PeekLevel(string json)
    {
        try
        {
            Utf8JsonReader reader = new Utf8JsonReader(System.Text.Encoding.UTF8.GetBytes(json));

            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.PropertyName && reader.CurrentDepth == 1 && reader.ValueTextEquals("LoggingLevel"))
                {
                    reader.Read();

                    return reader.TokenType == JsonTokenType.String ? reader.GetString() : null;
                }

                if (reader.TokenType == JsonTokenType.StartObject && reader.CurrentDepth > 0 || reader.TokenType == JsonTokenType.StartArray)
                {
                    reader.Skip();
                }
            }
        }
        catch (JsonException)
        {
        }

        return null;
    }

    /// <summary>
    /// Whether records of the level are events, kept by the event writer: failures, errors and
    /// warnings, the three levels an event has.
    /// </summary>
    public static bool IsEventLevel(string? level)
        => level is "Failure" or "Error" or "Warning";

    /// <summary>
    /// Whether the record carries the identifier as its unique identifier, request, trace or session.
    /// </summary>
    public bool HasId(string id)
        => !string.IsNullOrEmpty(id)
           && (string.Equals(MessageUid, id, StringComparison.OrdinalIgnoreCase)
               || string.Equals(RequestId, id, StringComparison.OrdinalIgnoreCase)
               || string.Equals(TraceId, id, StringComparison.OrdinalIgnoreCase)
               || string.Equals(SessionId, id, StringComparison.OrdinalIgnoreCase));

    private static string? Text(JsonElement root, string name)
        => root.TryGetProperty(name, out JsonElement value)
            ? value.ValueKind == JsonValueKind.String ? value.GetString() : value.ValueKind is JsonValueKind.Null ? null : value.GetRawText()
            : null;
}
