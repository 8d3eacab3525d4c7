using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// The events of a run after the one a client asked for, with what the run reports about the log itself.
/// Polling with the latest number seen reads the event stream in order.
/// </summary>
[JsonDocumentation("The events of a run after a number, with what the log still holds.", Title="Run Event Page", AvailableSince="27.1")]
public sealed class CloudRunEventPage
{
    /// <summary>
    /// The page holds the list as given; Read builds a fresh list for every call, so the page does
    /// not share state with the log.
    /// </summary>
    public CloudRunEventPage(IReadOnlyList<CloudRunEvent> events, long firstAvailableSequence, long lastSequence, bool isCompleted, bool isGap)
    {
        // Empty when nothing newer is held, which together with IsCompleted false tells a client
        // to ask again with the same number.
        Events = events;
        // One beyond LastSequence when the log is empty, so a client can compare it with the
        // number it holds without a special case.
        FirstAvailableSequence = firstAvailableSequence;
        // A client that saw this number has seen everything so far; zero means no event was
        // recorded yet.
        LastSequence = lastSequence;
        // Once true with an empty page, a client can stop polling.
        IsCompleted = isCompleted;
        // When true, the client learns that events between its number and FirstAvailableSequence
        // are lost and should resume from the events given.
        IsGap = isGap;
    }

    /// <summary>
    /// The events after the number asked, oldest first.
    /// </summary>
    [JsonDocumentation("The events after the number asked, oldest first.", AvailableSince="27.1")]
    [JsonPropertyName("events")]
    public IReadOnlyList<CloudRunEvent> Events { get; }

    /// <summary>
    /// Number of the oldest event still held.
    /// </summary>
    [JsonDocumentation("Number of the oldest event still held.", Example="1", AvailableSince="27.1")]
    [JsonPropertyName("firstAvailableSequence")]
    public long FirstAvailableSequence { get; }

    /// <summary>
    /// Number of the newest event.
    /// </summary>
    [JsonDocumentation("Number of the newest event.", Example="17", AvailableSince="27.1")]
    [JsonPropertyName("lastSequence")]
    public long LastSequence { get; }

    /// <summary>
    /// Whether the run has ended, so no further events follow.
    /// </summary>
    [JsonDocumentation("Whether the run has ended, so no further events follow.", Example="false", AvailableSince="27.1")]
    [JsonPropertyName("isCompleted")]
    public bool IsCompleted { get; }

    /// <summary>
    /// Whether events after the number asked were dropped, the log being bounded.
    /// </summary>
    [JsonDocumentation("Whether events after the number asked were dropped, the log being bounded.", Example="false", AvailableSince="27.1")]
    [JsonPropertyName("isGap")]
    public bool IsGap { get; }
}
