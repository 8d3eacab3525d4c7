/*
 * Turns a progress snapshot into human-readable text and indented JSON, and hands SVG, HTML and
 * Mermaid output to their own writers. ToText writes a header of statement-wide totals, then walks
 * the operator tree depth-first from the root through AppendNode, then lists platform nodes with
 * their limiters. FormatDuration is the one duration format shared by the header, the tree lines,
 * the platform lines and the garbage-collection text. No state is kept between calls; each call
 * builds its own StringBuilder or serializer options.
 */
namespace Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Writes a progress snapshot as text — for the console or a clipboard — and as JSON.
/// </summary>
public static class ProgressWriter
{
    /// <summary>Durations below this number of milliseconds are shown in milliseconds.</summary>
    private const double MAX_MILLISECONDS_SHOWN_AS_MS = 10000d;

    /// <summary>Renders the snapshot as an indented, readable tree.</summary>
    public static string ToText(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
    {
        StringBuilder text = new StringBuilder();

        // A null statement still writes an empty line, so the header lines below keep their place.
        text.AppendLine(snapshot.Statement ?? string.Empty);
        text.AppendLine();
        text.AppendLine($"Started (UTC)  : {snapshot.StartedUtc:yyyy-MM-dd HH:mm:ss.fff}");
        // A null end time is shown as "running"; otherwise it is formatted with the invariant
        // culture.
        text.AppendLine($"Ended (UTC)    : {(snapshot.EndedUtc == null ? "running" : ((DateTime)snapshot.EndedUtc).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture))}");
        text.AppendLine($"Elapsed        : {FormatDuration(owner, executionOptions, snapshot.ElapsedMs)}");

        // The critical-path line is written only when an end node is found. It gives the path, the
        // end node's own time inside the critical window, " just now" while the statement runs,
        // and a note when the path was worked out from elapsed times instead of measured.
        ProgressNode? critical = ProgressCriticalPath.GetEnd(owner, executionOptions, snapshot);

        if (critical != null)
        {
            text.AppendLine($"Critical path  : {ProgressCriticalPath.GetPathText(owner, executionOptions, snapshot)}; {Flatten(owner, executionOptions, critical.Title)} took {FormatDuration(owner, executionOptions, ProgressCriticalPath.GetOwnInSpanMs(owner, executionOptions, snapshot, critical))} of {FormatDuration(owner, executionOptions, snapshot.CriticalWindowMs)}{(snapshot.IsRunning ? " just now" : string.Empty)}{(snapshot.IsCriticalPathMeasured ? string.Empty : " (not measured; from elapsed times)")}");
        }

        text.AppendLine($"Rows           : {snapshot.RowsOut:N0}");
        text.AppendLine($"Calls          : {snapshot.Calls:N0} ({snapshot.CallsInFlight:N0} in flight, {snapshot.CallsFailed:N0} failed)");
        text.AppendLine($"Bytes          : {snapshot.BytesReceived:N0} received, {snapshot.BytesSent:N0} sent");
        text.AppendLine($"Partitions     : {snapshot.PartitionsTotal:N0}");

        // A files total of zero leaves the line out entirely.
        if (snapshot.FilesTotal > 0)
        {
            text.AppendLine($"Files          : {snapshot.FilesTotal:N0}");
        }

        // The count of left-out nodes is added only when it is positive.
        text.AppendLine($"Nodes          : {snapshot.Nodes.Count:N0}{(snapshot.NodesLeftOut > 0 ? $" ({snapshot.NodesLeftOut:N0} left out)" : string.Empty)}");

        if (snapshot.FailureMessage != null)
        {
            text.AppendLine($"Failed         : {snapshot.FailureMessage}");
        }

        text.AppendLine();

        if (snapshot.Root != null)
        {
            // Without a root no tree is written; AppendNode recurses through the children itself.
            AppendNode(owner, executionOptions, text, snapshot.Root, 0, snapshot);
        }

        // Makes the "Platforms" heading appear once, just before the first platform node, and not
        // at all when there is none.
        bool platformHeaderSeen = false;

        foreach (ProgressNode node in snapshot.Nodes)
        {
            if (node.Kind != ProgressOperatorKind.Platform)
            {
                continue;
            }

            if (!platformHeaderSeen)
            {
                text.AppendLine();
                text.AppendLine("Platforms");
                text.AppendLine();
                platformHeaderSeen = true;
            }

            // Bytes shown are received and sent added together; the refused part appears only when
            // refusals are positive, and the subtitle only when it is not null.
            text.AppendLine($"  {node.Title}{(node.Subtitle == null ? string.Empty : " (" + node.Subtitle + ")")}: {node.Calls:N0} {CallSuffix(node.Calls)}, {node.BytesReceived + node.BytesSent:N0} bytes{(node.Refusals > 0 ? $", {node.Refusals:N0} refused" : string.Empty)}, statement waited {FormatDuration(owner, executionOptions, node.OwnMs)} of {FormatDuration(owner, executionOptions, snapshot.ElapsedMs)}{(snapshot.IsOnCriticalPath(owner, executionOptions, node.Id) ? " · CRITICAL PATH" : string.Empty)}");

            foreach (ProgressLimiter limiter in node.Limiters)
            {
                // A missing allowance reads "unknown", so the line still shows how much was used.
                string allowanceText = limiter.Allowance == null ? "unknown" : ((long)limiter.Allowance).ToString("N0", CultureInfo.InvariantCulture);
                // The waiting part appears only when the limiter slept at least once.
                text.AppendLine($"    {limiter.Label} ({limiter.Scope}): {limiter.Used:N0} of {allowanceText} per {limiter.PeriodSeconds:N0} s{(limiter.SleepCount > 0 ? $", waited {limiter.SleepCount:N0}x for {FormatDuration(owner, executionOptions, limiter.SleepMs)}" : string.Empty)}");
            }
        }

        return text.ToString();
    }

    /// <summary>Renders the snapshot as indented JSON.</summary>
    public static string ToJson(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
    {
        return ToJson(owner, executionOptions, snapshot, null);
    }

    /// <summary>
    /// Renders the snapshot as indented JSON, adding the statement's call log
    /// (<see cref="ProgressReading.CallLog"/>) when one is passed.
    /// </summary>
    public static string ToJson(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, ProgressReadingCallLog? callLog)
    {
        // JsonStringEnumConverter writes enum values by name rather than as numbers.
        JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true };
        options.Converters.Add(new JsonStringEnumConverter());

        ProgressReading reading = ProgressReading.From(snapshot);
        // The call log is attached after conversion; a null call log leaves it null in the
        // reading.
        reading.CallLog = callLog;

        return JsonSerializer.Serialize(reading, options);
    }

    /// <summary>
    /// An SVG picture of the flow.
    /// </summary>
    public static string ToSvg(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, int? columnsPerRow = null, IReadOnlyDictionary<long, ProgressLayout.Placement>? arrangement = null, ProgressOrientation orientation = ProgressOrientation.LeftToRight)
    {
        return ProgressPictureWriter.ToSvg(owner, executionOptions, snapshot, columnsPerRow, arrangement, orientation);
    }

    /// <summary>An HTML page wrapping the <see cref="ToSvg"/> picture.</summary>
    public static string ToHtml(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, int? columnsPerRow = null, IReadOnlyDictionary<long, ProgressLayout.Placement>? arrangement = null, ProgressOrientation orientation = ProgressOrientation.LeftToRight)
    {
        return ProgressPictureWriter.ToHtml(owner, executionOptions, snapshot, columnsPerRow, arrangement, orientation);
    }

    /// <summary>
    /// Mermaid source for a flowchart of the flow.
    /// </summary>
    public static string ToMermaid(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, ProgressOrientation orientation = ProgressOrientation.LeftToRight, bool rowsFlowToTheRight = false)
    {
        return ProgressMermaidWriter.ToMermaid(owner, executionOptions, snapshot, orientation, rowsFlowToTheRight);
    }

    /// <summary>
    /// Formats a duration: "870 ms" under ten seconds, "3.4 s" from there to a minute,
    /// "1:37" from there to an hour, "1:02:15" beyond.
    /// </summary>
    public static string FormatDuration(GlobalState owner, ExecutionOptions executionOptions, double milliseconds)
    {
        return FormatDuration(owner, executionOptions, milliseconds, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Formats a duration according to an explicit <paramref name="formatProvider"/>.
    /// </summary>
    public static string FormatDuration(GlobalState owner, ExecutionOptions executionOptions, double milliseconds, IFormatProvider formatProvider)
    {
        // The checks run from the largest unit down, so the millisecond threshold is reached only
        // for durations under a minute. Examples: 3,725,000 ms gives "1:02:05"; 97,000 gives
        // "1:37"; 34,000 gives "34.0 s"; 870 gives "870 ms".
        TimeSpan duration = TimeSpan.FromMilliseconds(milliseconds);

        if (duration.TotalHours >= 1)
        {
            // Hours are not wrapped into days: 25 hours reads "25:00:00".
            return string.Format(formatProvider, "{0}:{1:00}:{2:00}", (int)duration.TotalHours, duration.Minutes, duration.Seconds);
        }

        if (duration.TotalMinutes >= 1)
        {
            return string.Format(formatProvider, "{0}:{1:00}", (int)duration.TotalMinutes, duration.Seconds);
        }

        // At the threshold the format switches: 9,999 ms reads "9,999 ms" with the invariant
        // culture, while 10,000 ms reads "10.0 s". A negative duration fails both checks above and
        // also lands here.
        if (milliseconds < MAX_MILLISECONDS_SHOWN_AS_MS)
        {
            return string.Format(formatProvider, "{0:N0} ms", milliseconds);
        }

        return string.Format(formatProvider, "{0:0.0} s", duration.TotalSeconds);
    }

    /// <summary>
    /// The garbage collections counted for the step, ready for a human to read —
    /// <i>1 × gen 0, 0 × gen 1, 0 × gen 2, 2 ms pause</i> — or <c>null</c> when the counts
    /// are missing. The pause is left off when it is unknown.
    /// </summary>
    public static string? FormatGarbageCollections(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
    {
        return FormatGarbageCollections(owner, executionOptions, node, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Formats the garbage collections according to an explicit <paramref name="formatProvider"/>.
    /// </summary>
    public static string? FormatGarbageCollections(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, IFormatProvider formatProvider)
    {
        // All three generation counts must be present; the pause alone is optional.
        if (node.GcCollectionsGeneration0 == null || node.GcCollectionsGeneration1 == null || node.GcCollectionsGeneration2 == null)
        {
            return null;
        }

        string counts = string.Format(formatProvider, "{0:N0} × gen 0, {1:N0} × gen 1, {2:N0} × gen 2", node.GcCollectionsGeneration0, node.GcCollectionsGeneration1, node.GcCollectionsGeneration2);

        // The pause goes through FormatDuration with the same provider, so 2 ms reads "2 ms
        // pause".
        return node.GcPauseMs == null ? counts : counts + ", " + FormatDuration(owner, executionOptions, (double)node.GcPauseMs, formatProvider) + " pause";
    }

    /// <summary>
    /// Like <see cref="FormatGarbageCollections(GlobalState,ExecutionOptions,ProgressNode)"/>,
    /// with a clause that says the numbers are a figure for the whole process while the step
    /// ran — or while the steps it stands for ran, added up.
    /// </summary>
    public static string? DescribeGarbageCollections(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
    {
        string? formatted = FormatGarbageCollections(owner, executionOptions, node);

        if (formatted == null)
        {
            return null;
        }

        // A MergedCount of 1 or less is a single step; larger counts mean the figures of several
        // steps were added up.
        return node.MergedCount <= 1 ? formatted + ", in the process while this step ran" : formatted + ", in the process while each of these steps ran, added up";
    }

    /// <summary>
    /// Only exactly 1 takes the singular; 0 reads "0 calls".
    /// </summary>
    private static string CallSuffix(long count)
    {
        return count == 1 ? "call" : "calls";
    }

    /// <summary>
    /// Shortens every whitespace run to a single space, so a SQL statement rendered as a
    /// label reads as one unbroken line. Returns the text unchanged when there is no text.
    /// </summary>
    [return: NotNullIfNotNull("text")]
    public static string? Flatten(GlobalState owner, ExecutionOptions executionOptions, string? text)
    {
        // Null and empty text come back as they are, which is what NotNullIfNotNull promises
        // callers.
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        StringBuilder flattened = new StringBuilder(text.Length);
        bool lastWasWhitespace = false;

        foreach (char character in text)
        {
            if (char.IsWhiteSpace(character))
            {
                // A space is added only for the first whitespace character of a run and never
                // before any visible text, so leading whitespace vanishes.
                if (!lastWasWhitespace && flattened.Length > 0)
                {
                    flattened.Append(' ');
                }

                lastWasWhitespace = true;
            }
            else
            {
                flattened.Append(character);
                lastWasWhitespace = false;
            }
        }

        // TrimEnd removes the single space a trailing whitespace run leaves behind, so "
        // SELECT\n\t a " becomes "SELECT a".
        return flattened.ToString().TrimEnd();
    }

    /// <summary>
    /// Appends one line per node, indented by depth, followed by the node's children.
    /// </summary>
    private static void AppendNode(GlobalState owner, ExecutionOptions executionOptions, StringBuilder text, ProgressNode node, int depth, ProgressSnapshot snapshot)
    {
        // Two spaces per level of depth: a grandchild of the root starts after four spaces.
        text.Append(' ', depth * 2);
        text.Append(node.Title);

        if (!string.IsNullOrEmpty(node.Subtitle))
        {
            text.Append(" · ").Append(node.Subtitle);
        }

        text.Append(" · ").Append(node.State.ToString().ToLowerInvariant());
        // The rows-read text is preferred when present; otherwise RowsOut is shown, with a missing
        // value read as 0.
        text.Append(" · ").Append(ProgressFileLines.GetRowsOfRowsRead(node) ?? (node.RowsOut ?? 0).ToString("N0", CultureInfo.InvariantCulture) + " rows");
        text.Append(" · ").Append(FormatDuration(owner, executionOptions, node.ElapsedMs));
        text.Append(" · own ").Append(FormatDuration(owner, executionOptions, node.OwnMs));

        // Call and byte figures are added only for nodes that made calls.
        if (node.Calls > 0)
        {
            text.Append(" · ").Append(node.Calls.ToString("N0", CultureInfo.InvariantCulture)).Append(node.Calls == 1 ? " call" : " calls");
            text.Append(" · ").Append(node.BytesReceived.ToString("N0", CultureInfo.InvariantCulture)).Append(" bytes received");
        }

        if (node.IsOverPartitions)
        {
            // The same done/total figures are labelled files or partitions depending on
            // IsOverFiles.
            text.Append(" · ").Append(node.PartitionsDone.ToString("N0", CultureInfo.InvariantCulture)).Append(" of ").Append(node.PartitionsTotal.ToString("N0", CultureInfo.InvariantCulture)).Append(node.IsOverFiles ? " files" : " partitions");
        }

        // The extra fragments keep a fixed order, and any that come back null are skipped; the
        // bytes line is asked for only when HasBytesLine says there is one.
        foreach (string? extra in new[] { ProgressFileLines.HasBytesLine(node) ? ProgressFileLines.GetBytesLine(node) : null, ProgressFileLines.GetIndexLine(node), ProgressFileLines.GetProblemLine(node), ProgressFileLines.GetPhaseLine(owner, executionOptions, node) })
        {
            if (extra != null)
            {
                text.Append(" · ").Append(extra);
            }
        }

        string? gc = FormatGarbageCollections(owner, executionOptions, node);

        if (gc != null)
        {
            text.Append(" · GC in process ").Append(gc);
        }

        // Either a failed call or a failed partition marks the node; the message code follows only
        // when one is set.
        if (node.CallsFailed > 0 || node.PartitionsFailed > 0)
        {
            text.Append(" · FAILED");

            if (node.FailedMessageCode != null)
            {
                text.Append(' ').Append(node.FailedMessageCode);
            }
        }

        // LIMITING takes precedence, so a node shows at most one of the two markers, even when it
        // is also on the critical path.
        if (snapshot.LimitingNodeId == node.Id)
        {
            text.Append(" · LIMITING");
        }
        else if (snapshot.IsOnCriticalPath(owner, executionOptions, node.Id))
        {
            text.Append(" · CRITICAL PATH");
        }

        text.AppendLine();

        // Each child is indented one level further than its parent, so indentation mirrors the
        // depth of the tree.
        foreach (ProgressNode child in node.Children)
        {
            AppendNode(owner, executionOptions, text, child, depth + 1, snapshot);
        }
    }
}
