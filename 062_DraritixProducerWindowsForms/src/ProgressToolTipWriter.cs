using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// One line of the tool tip about a progress node: the name of the quantity, and its value.
/// See <see cref="ProgressToolTipWriter.GetLines"/>.
/// </summary>
public sealed class ProgressToolTipLine
{
    public ProgressToolTipLine(string key, string value)
    {
        Key = key;
        Value = value;
    }

    /// <summary>The name of the quantity: <c>Started</c>, <c>Duration</c>, <c>Rows</c>.</summary>
    public string Key { get; }

    /// <summary>
    /// The value of the quantity. May span several lines; a longer value is cut in
    /// <c>ProgressToolTipWriter.StayWithinToolTipSize</c>.
    /// </summary>
    public string Value { get; }
}

/// <summary>
/// Everything known about one step of a progress plan as readable lines: the name of the step,
/// its state, the time it took, the rows and columns, the calls, the partitions, the files read,
/// the problems it met, and whether it is the one being waited on.
/// </summary>
public static class ProgressToolTipWriter
{
    /// <summary>
    /// The most lines a tool tip value holds. Past this, the middle makes way for an
    /// <c>"..."</c> line and the start and end of the lines are kept.
    /// </summary>
    internal const int MaximumLinesInToolTip = 20;

    /// <summary>
    /// The most characters of one line of a tool tip value; a longer line is cut with an ellipsis.
    /// </summary>
    internal const int MaximumToolTipLineLength = 160;

    /// <summary>
    /// The state glyph leads the state text; any state not listed, such as one not yet started,
    /// gets the empty circle.
    /// </summary>
    private static string StateGlyph(GlobalState owner, ExecutionOptions executionOptions, ProgressNodeState state)
        => state switch
        {
            ProgressNodeState.Running => "▶",
            ProgressNodeState.Done => "✓",
            ProgressNodeState.Failed => "✗",
            _ => "○"
        };

    /// <summary>
    /// Every line of the tool tip of a step, in reading order: the name of the step, its state,
    /// the time it took and how that time went, the rows and columns, the calls, the partitions,
    /// the files read, the problems it met, and whether it is the one being waited on. Each is a
    /// name and a value. Only the knowledge the step actually gave off is listed.
    /// </summary>
    public static IReadOnlyList<ProgressToolTipLine> GetLines(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ProgressNode node,
        ProgressSnapshot snapshot)
    {
        var lines = new List<ProgressToolTipLine>();

        // The name of the step first.
        AddLine(lines, "Description", node.Description);
        // AddLine drops null or empty values, so a step without parameters or alias simply has no
        // such line.
        AddLine(lines, "Parameters", node.Parameters);
        AddLine(lines, "Table alias", node.TableAlias);

        // What the step is doing at this moment.
        AddLine(lines, "State", $"{StateGlyph(owner, executionOptions, node.State)} {ProgressGlyphKeys.GetStateText(owner, executionOptions, node.State)}");

        // Times are written in the invariant culture with milliseconds, so the same instant reads
        // the same on every machine.
        if (node.StartedUtc != null)
            AddLine(lines, "Started (UTC)", node.StartedUtc.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));

        if (node.EndedUtc != null)
            AddLine(lines, "Ended (UTC)", node.EndedUtc.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));

        // One line: the clock time, then how it was spent: CPU, I/O and the various waits.
        StringBuilder durationLine = new();

        // The clock time is always shown, even at zero; the other parts only when the step
        // reported them or they are above zero.
        durationLine.Append($"{ProgressWriter.FormatDuration(owner, executionOptions, node.ElapsedMs)} clock");

        if (node.DurationCpuMs != null)
            durationLine.Append($" · {ProgressWriter.FormatDuration(owner, executionOptions, node.DurationCpuMs.Value)} CPU");

        if (node.DurationIoMs != null)
            durationLine.Append($" · {ProgressWriter.FormatDuration(owner, executionOptions, node.DurationIoMs.Value)} I/O");

        if (node.DurationSleepLimiterMs > 0.0)
            durationLine.Append(
                $" · {ProgressWriter.FormatDuration(owner, executionOptions, node.DurationSleepLimiterMs)} held by our limiter");

        if (node.DurationSleepRefusedMs > 0.0)
            durationLine.Append(
                $" · {ProgressWriter.FormatDuration(owner, executionOptions, node.DurationSleepRefusedMs)} after a refusal");

        if (node.DurationSleepBufferMs > 0.0)
            durationLine.Append(
                $" · {ProgressWriter.FormatDuration(owner, executionOptions, node.DurationSleepBufferMs)} waiting on the buffer");

        // The time held back by the pacing of the user.
        if (node.DurationSleepPacedMs > 0.0)
            durationLine.Append(
                $" · {ProgressWriter.FormatDuration(owner, executionOptions, node.DurationSleepPacedMs)} held by you");

        // The whole duration is one line, its parts joined by a middot, to keep the tool tip
        // short.
        AddLine(lines, "Duration", durationLine.ToString());

        // One line for the rows, 'in' and 'out' joined with the middot as every other line of
        // the tool tip.
        AddLine(lines, "Rows", $"{node.RowsIn ?? 0:N0} in · {node.RowsOut ?? 0:N0} out");

        // What the step does to the flow it is given: what it holds back on purpose, where it
        // stops, and what it copies aside.
        if (node.Pace != ProgressPace.Inherited)
            AddLine(lines, "Pace",
                node.Pace == ProgressPace.Frozen
                    ? "frozen: this step hands on nothing until it is released"
                    : node.Pace.ToString());

        // A negative StopAfterRows means no limit was set; zero is shown as a limit of zero rows.
        if (node.StopAfterRows >= 0)
            AddLine(lines, "Stop after", $"{node.StopAfterRows:N0} rows; the statement finishes with what it has and says it was cut short");

        if (node.FreezeOnValue != null)
            AddLine(lines, "Freeze at", node.FreezeOnValue);

        if (node.IsPeeking)
            AddLine(lines, "Peeking", "a copy of the rows this step hands on is being kept");

        // The records read from the files, before the statement's filters turn anything away.
        if (node.FileReads is { RowsRead: > 0 } readFileReads)
        {
            // File records are shown in place of the rows received, never both; the rows handed on
            // stay unknown until RowsOut is set.
            AddLine(lines, "Rows read",
                $"{readFileReads.RowsRead:N0} from the records of the files read, before any filter; " +
                (node.RowsOut == null
                    ? "the rows handed on are known when the step ends"
                    : $"{node.RowsOut:N0} handed on"));
        }
        // Otherwise, how many rows the calls of this node brought back in all.
        else if (node.RowsReceived > 0)
            AddLine(lines, "Rows received",
                $"{node.RowsReceived:N0} brought back by the calls of this step, which is not the same as the rows it has handed on");

        // The nodes of the plan which did no work of their own and were passed on through this one.
        if (node.FoldedNodes > 0)
            AddLine(lines, "Folded in",
                $"{node.FoldedNodes:N0} node(s) of the plan which passed these rows on without doing work of their own");

        // Columns per node, where the node reports them.
        if (node.ColumnsIn is not null || node.ColumnsOut is not null)
            AddLine(lines, "Columns",
                $"{node.ColumnsIn ?? 0:N0} in · {node.ColumnsOut ?? 0:N0} out");

        // Bytes and rate are only meaningful for a step that made calls, so all three lines hang
        // on Calls being above zero.
        if (node.Calls > 0)
        {
            AddLine(lines, "Calls",
                $"{node.Calls:N0} · {node.CallsInFlight:N0} in flight · {node.CallsFromCache:N0} from cache");
            AddLine(lines, "Bytes",
                $"{ProgressGraphViewModel.FormatBytes(owner, executionOptions, node.BytesReceived)} received · {ProgressGraphViewModel.FormatBytes(owner, executionOptions, node.BytesSent)} sent · {node.RoundTrips:N0} round trips");
            AddLine(lines, "Rate",
                $"{ProgressGraphViewModel.FormatBytes(owner, executionOptions, (long)node.BytesPerSecond)}/s · {node.RowsPerSecond:N0} rows/s");
        }

        // The partitions of a node which runs once per selected one: how many were selected,
        // how many are done, active, queued or failed.
        if (node.IsOverPartitions)
        {
            // A parallel aggregate shows only the total, since its queue and reader counts do not
            // apply.
            if (node.Kind == ProgressOperatorKind.ParallelAggregate)
            {
                // A parallel aggregate has no queue and no reader limit, only how many partitions there are.
                AddLine(lines, "Partitions", $"{node.PartitionsTotal:N0} chosen");
            }
            else
            {
                // A node over files uses the same counters but names them files.
                AddLine(lines, node.IsOverFiles ? "Files" : "Partitions",
                    $"{node.PartitionsTotal:N0} selected · {node.PartitionsDone:N0} done · " +
                    $"{node.PartitionsActive:N0} active · {node.PartitionsQueued:N0} queued · " +
                    $"{node.PartitionsFailed:N0} failed");

                // Active partitions are shown against the reader limit only when a limit is set.
                if (node.ReadersMax > 0)
                    AddLine(lines, "Parallel readers", $"{node.PartitionsActive:N0} of at most {node.ReadersMax:N0}");
            }

            if (node.RowsBufferedMax > 0)
                AddLine(lines, "Buffer",
                    $"{node.RowsBuffered:N0} rows waiting · at most {node.RowsBufferedMax:N0}");
        }

        // The files the scan reads.
        AddFileReadLines(owner, executionOptions, lines, node);

        // The provider name is added only when it differs from the alias, as its name says.
        if (node.DataContainerAlias != null)
            AddLine(lines, "Data container", node.DataContainerAlias + (node.ProviderNameUnlessSameAsAlias == null ? "" : $" · {node.ProviderNameUnlessSameAsAlias}"));

        if (node.CallsFailed > 0)
            AddLine(lines, "Failed", $"{node.CallsFailed:N0} calls{(node.FailedMessageCode == null ? "" : $" · {node.FailedMessageCode}")}");

        // Only one node of a snapshot can be the limiting one, so at most one tool tip carries
        // this line.
        if (snapshot.LimitingNodeId == node.Id)
            AddLine(lines, "Limiting", "this step is what holds the statement back at this moment");

        return lines;
    }

    /// <summary>
    /// The tool tip as text: each line of <see cref="GetLines"/> with its name padded to a
    /// fixed width, followed by its value.
    /// </summary>
    public static string Write(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ProgressNode node,
        ProgressSnapshot snapshot)
    {
        StringBuilder sb = new();

        foreach (ProgressToolTipLine line in GetLines(owner, executionOptions, node, snapshot))
            sb.Append(line.Key.PadRight(18)).Append(line.Value).AppendLine();

        // TrimEnd drops the line break after the last line, so the tool tip has no empty row at
        // the bottom.
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// The lines of a step about the bytes and files it reads: the bytes read so far, the time
    /// left, the listing, the use of the file index, and the files gone, skipped or failed.
    /// </summary>
    private static void AddFileReadLines(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ICollection<ProgressToolTipLine> lines,
        ProgressNode node)
    {
        // Without a known total, bytes read cannot be set against anything, so the line is left
        // out.
        if (node.BytesTotal > 0)
        {
            // The rate is only shown once it reaches at least one byte per second.
            string rate = node.BytesDonePerSecond >= 1
                ? $" · {ProgressGraphViewModel.FormatBytes(owner, executionOptions, (long)node.BytesDonePerSecond)}/s since the reading began"
                : "";

            AddLine(lines, "On disk",
                $"{ProgressGraphViewModel.FormatBytes(owner, executionOptions, node.BytesDone)} read of {ProgressGraphViewModel.FormatBytes(owner, executionOptions, node.BytesTotal)}{rate}");
        }

        if (node.SecondsLeft is { } seconds)
            AddLine(lines, "Time left",
                $"{ProgressFileLines.FormatTimeLeft(seconds)}, an estimate: the bytes still to read at the rate so far, the files being read counted as half read");

        SqlExecutionFileReads fileReads = node.FileReads;

        // Every line below reads the file statistics; a step that reads no files stops here.
        if (fileReads is null)
            return;

        // The listing: how many files were found, their size and how long the listing took.
        if (fileReads.ListingStartedUtc != null)
        {
            string leftOut = fileReads.FilesLeftOutByName > 0
                ? $" · {fileReads.FilesLeftOutByName:N0} left out on partition or name"
                : "";

            AddLine(lines, "Listing",
                $"{fileReads.FilesListed:N0} files · {ProgressGraphViewModel.FormatBytes(owner, executionOptions, fileReads.BytesListed)} · {ProgressWriter.FormatDuration(owner, executionOptions, node.ListingMs.GetValueOrDefault())}{leftOut}");
        }

        // The use of the file index: the files read in full because their description is out of
        // date, the files described by this read, and the time spent choosing.
        string unindexed = fileReads.FilesUnindexed > 0
            ? $" · {fileReads.FilesUnindexed:N0} files ({ProgressGraphViewModel.FormatBytes(owner, executionOptions, fileReads.BytesUnindexed)}) not described as they are now, read in full"
            : "";

        string described = fileReads.FilesDescribed > 0
            ? $" · {fileReads.FilesDescribed:N0} described by this read"
            : "";

        string choosing = node.ChoosingMs is null
            ? ""
            : $" · {ProgressWriter.FormatDuration(owner, executionOptions, node.ChoosingMs.Value)}";

        // Any index use not listed here adds no Index line, and with it the unindexed, described
        // and choosing parts are not shown either.
        switch (fileReads.IndexUse)
        {
            case SqlExecutionFileIndexUse.Consulted:
                AddLine(lines, "Index",
                    $"{fileReads.FilesSkippedByIndex:N0} files ({ProgressGraphViewModel.FormatBytes(owner, executionOptions, fileReads.BytesSkippedByIndex)}) skipped, as they cannot hold a matching row{unindexed}{described}{choosing}");
                break;

            case SqlExecutionFileIndexUse.NoFilter:
                AddLine(lines, "Index", $"no filter of the statement can rule a file out{unindexed}{described}{choosing}");
                break;

            case SqlExecutionFileIndexUse.Off:
                AddLine(lines, "Index", $"switched off{unindexed}{described}{choosing}");
                break;

            case SqlExecutionFileIndexUse.Aggregate:
                AddLine(lines, "Index", $"answers the aggregate{unindexed}{described}{choosing}");
                break;
        }

        // The files the listing named and the scan no longer found when it came to read them.
        if (fileReads.FilesGone > 0)
            AddLine(lines, "Gone",
                $"{fileReads.FilesGone:N0} {(fileReads.FilesGone == 1 ? "file" : "files")} gone since the listing, skipped; the last {fileReads.LastGoneFileName}");

        // The files the scan could not read, skipped because 'max-erroneous-files' allows it.
        if (fileReads.FilesFailed > 0)
            AddLine(lines, "Skipped",
                $"{fileReads.FilesFailed:N0} {(fileReads.FilesFailed == 1 ? "file" : "files")} which could not be read, as 'max-erroneous-files' allows");

        // The file the reading failed on, and whether the statement failed on it.
        if (fileReads.FailedFileName is not null)
            AddLine(lines, fileReads.FailedStatement ? "Failed on" : "Last failed",
                fileReads.FailedFileName + (fileReads.FailedMessageCode == null ? "" : $" · {fileReads.FailedMessageCode}"));
    }

    private static void AddLine(
        ICollection<ProgressToolTipLine> lines,
        string key,
        string value)
    {
        // Empty values are dropped here, so callers may pass optional texts without checking them.
        if (string.IsNullOrEmpty(value))
            return;

        lines.Add(new ProgressToolTipLine(key, StayWithinToolTipSize(value)));
    }

    /// <summary>
    /// <paramref name="value"/> no longer than a tool tip stays within: at most
    /// <see cref="MaximumLinesInToolTip"/> lines, each at most <see cref="MaximumToolTipLineLength"/>
    /// characters. A long value is cut, not wrapped.
    /// </summary>
    internal static string StayWithinToolTipSize(string value)
    {
        // Line breaks are made uniform first so both styles count as one break each.
        string[] lines = value
            .Replace("\r\n", "\n")
            .Split('\n');

        if (lines.Length > MaximumLinesInToolTip)
        {
            // With 20 lines: the first 10 are kept, an ellipsis line, then the last 9, so the
            // result is exactly 20 lines.
            int shown = MaximumLinesInToolTip / 2;
            int kept = MaximumLinesInToolTip - shown - 1;

            lines = Enumerable
                .Take(lines, shown)
                .Append("...")
                .Concat(Enumerable.Skip(lines, lines.Length - kept))
                .ToArray();
        }

        // Each line is cut on its own after the lines are counted, so the ellipsis line itself is
        // never cut.
        return string.Join(Environment.NewLine, lines.Select(l => l.CutOutWithEllipsis(MaximumToolTipLineLength)));
    }
}
