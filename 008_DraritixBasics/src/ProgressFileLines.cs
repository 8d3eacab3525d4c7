using System;
using System.Collections.Generic;
using System.Globalization;

namespace Draritix.Basics;

/// <summary>
/// The lines a <see cref="ProgressOperatorKind.File"/> card reports, on top of the one line every
/// card carries: files read of how many planned, index use, bytes read of how many planned,
/// problems and the phase of choosing files. No Localization reference here; English only.
/// </summary>
public static class ProgressFileLines
{
    /// <summary>
    /// The height of a line.
    /// </summary>
    public const double LINE_HEIGHT = 13.0;

    /// <summary>
    /// The reading milliseconds needed before a remaining time is extrapolated: before that,
    /// the reading weighs too little to divide by.
    /// </summary>
    public const double MIN_READING_MS_FOR_ESTIMATE = 10000.0;

    /// <summary>
    /// A tolerable upper bound on <see cref="ProgressNode.SecondsLeft"/>: everything beyond that is an impossible value.
    /// </summary>
    public const double MAX_SECONDS_LEFT = 356400.0; // 99 hours, should give user an idea but is unrealistic.

    /// <summary>
    /// Whether a card shows a line on the bytes of the planned files: only when they have a
    /// byte total.
    /// </summary>
    public static bool HasBytesLine(ProgressNode node)
    {
        return node.BytesTotal > 0;
    }

    /// <summary>
    /// Whether a card shows a line on the filter-column index: only when the index was used,
    /// or files were unindexed or described.
    /// </summary>
    public static bool HasIndexLine(ProgressNode node)
    {
        // Every index line check needs file reads; a card without them shows none of these lines.
        return node.FileReads is not null
            && (node.FileReads.IndexUse != SqlExecutionFileIndexUse.Off
                || node.FileReads.FilesUnindexed > 0
                || node.FileReads.FilesDescribed > 0);
    }

    /// <summary>
    /// Whether a card shows a line on a planned file that went away or could not be read
    /// at all: only when one did or the statement failed on one of them.
    /// </summary>
    public static bool HasProblemLine(ProgressNode node)
    {
        return node.FileReads is not null
            && (node.FileReads.FilesGone > 0
                || node.FileReads.FilesFailed > 0
                || (node.FileReads.FailedStatement && node.FileReads.FailedFileName is not null));
    }

    /// <summary>
    /// Whether a card shows a line on the listing and choosing of files: only while the
    /// listing started and the choosing of files has not ended yet.
    /// </summary>
    public static bool HasPhaseLine(ProgressNode node)
    {
        // The phase line shows from the start of the listing until the choosing ends, then gives
        // way to the reading figures.
        return node.FileReads is not null
            && node.FileReads.ListingStartedUtc.HasValue
            && !node.FileReads.ChoosingEndedUtc.HasValue;
    }

    /// <summary>
    /// How many extra lines a card reports, counting
    /// <see cref="HasBytesLine"/>, <see cref="HasIndexLine"/>, <see cref="HasProblemLine"/> and
    /// <see cref="HasPhaseLine"/>.
    /// </summary>
    public static int GetLineCount(ProgressNode node)
    {
        // Must count the same conditions the line builders check, or the card's height will not
        // match its text.
        return (HasBytesLine(node) ? 1 : 0)
            + (HasIndexLine(node) ? 1 : 0)
            + (HasProblemLine(node) ? 1 : 0)
            + (HasPhaseLine(node) ? 1 : 0);
    }

    /// <summary>
    /// The line on the planned files under a card, as the block and operator progress
    /// reports carry it.
    /// </summary>
    /// <example>
    /// 1 of 2 files · 0 active
    /// </example>
    public static string GetFilesLine(ProgressNode node)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0:N0} of {1:N0} files · {2:N0} active", node.PartitionsDone, node.PartitionsTotal, node.PartitionsActive);
    }

    /// <summary>
    /// The line on the bytes under a card's planned files, with the estimated remaining time
    /// and the reading speed when known.
    /// </summary>
    /// <example>
    /// 18.2 MB of 33.2 MB · about 5 min left
    /// </example>
    public static string GetBytesLine(ProgressNode node)
    {
        string line = FormatBytes(node.BytesDone) + " of " + FormatBytes(node.BytesTotal);

        if (node.SecondsLeft.HasValue)
        {
            line += " · " + FormatTimeLeft(node.SecondsLeft.Value);
        }

        // Speeds under one byte per second are left out, since they would print as 0 B/s.
        if (node.BytesDonePerSecond >= 1)
        {
            line += " · " + FormatBytes((long)node.BytesDonePerSecond) + "/s";
        }

        return line;
    }

    /// <summary>
    /// The line on the filter-column index, as the block and operator progress reports carry
    /// it; null when no index line is meant for the card.
    /// </summary>
    /// <example>
    /// Index: off · 6 described
    /// </example>
    public static string? GetIndexLine(ProgressNode node)
    {
        SqlExecutionFileReads? fileReads = node.FileReads;

        if (fileReads is null
            || !HasIndexLine(node))
        {
            return null;
        }

        List<string> parts = new List<string>();

        // Consulted reports the files the index let the read skip; an unknown value still gives a
        // bare label.
        switch (fileReads.IndexUse)
        {
            case SqlExecutionFileIndexUse.Consulted:
                parts.Add(string.Format(CultureInfo.InvariantCulture, "Index: {0:N0} skipped", fileReads.FilesSkippedByIndex));
                break;
            case SqlExecutionFileIndexUse.NoFilter:
                parts.Add("Index: no filter to skip files on");
                break;
            case SqlExecutionFileIndexUse.Off:
                parts.Add("Index: off");
                break;
            case SqlExecutionFileIndexUse.Aggregate:
                parts.Add("Index: answers aggregate");
                break;
            default:
                parts.Add("Index");
                break;
        }

        if (fileReads.FilesUnindexed > 0)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "{0:N0} unindexed", fileReads.FilesUnindexed));
        }

        if (fileReads.FilesDescribed > 0)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "{0:N0} described", fileReads.FilesDescribed));
        }

        return string.Join(" · ", parts);
    }

    /// <summary>
    /// The line on the planned files a card could not read, as the block and operator
    /// progress reports carry them; null when no read ran into trouble.
    /// </summary>
    /// <example>
    /// 1 gone, skipped
    /// </example>
    public static string? GetProblemLine(ProgressNode node)
    {
        SqlExecutionFileReads? fileReads = node.FileReads;

        if (fileReads is null
            || !HasProblemLine(node))
        {
            return null;
        }

        List<string> parts = new List<string>();

        if (fileReads.FailedStatement
            && fileReads.FailedFileName is not null)
        {
            parts.Add("Failed on " + fileReads.FailedFileName);
        }

        if (fileReads.FilesGone > 0)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "{0:N0} gone, skipped", fileReads.FilesGone));
        }

        if (fileReads.FilesFailed > 0)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "{0:N0} failed, skipped", fileReads.FilesFailed));
        }

        return string.Join(" · ", parts);
    }

    /// <summary>
    /// The line on the phase of choosing files, as the block and operator progress reports carry
    /// it: the listing while still running, the file choosing once the listing ended.
    /// </summary>
    /// <example>
    /// Choosing from 412 files · 45 ms
    /// </example>
    public static string? GetPhaseLine(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
    {
        SqlExecutionFileReads? fileReads = node.FileReads;

        if (fileReads is null
            || !HasPhaseLine(node))
        {
            return null;
        }

        if (fileReads.ListingEndedUtc.HasValue)
        {
            return string.Format(CultureInfo.InvariantCulture, "Choosing from {0:N0} files · {1}",
                fileReads.FilesListed, ProgressWriter.FormatDuration(owner, executionOptions, node.ChoosingMs.GetValueOrDefault()));
        }

        return "Listing files · " + ProgressWriter.FormatDuration(owner, executionOptions, node.ListingMs.GetValueOrDefault());
    }

    /// <summary>
    /// The line on a card's rows, as the block and operator progress reports carry
    /// it: the rows the step has out of the rows read, or just the rows read; null when
    /// no rows were read.
    /// </summary>
    /// <example>
    /// 3 of 100 rows
    /// </example>
    public static string? GetRowsOfRowsRead(ProgressNode node)
    {
        return GetRowsOfRowsRead(node, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The line on a card's rows, as the file operation card reports
    /// it: the rows the step has out of the rows read, or just the rows read; null when
    /// no rows were read.
    /// </summary>
    /// <example>
    /// 3 of 100 rows
    /// </example>
    public static string? GetRowsOfRowsRead(ProgressNode node, IFormatProvider formatProvider)
    {
        if (node.FileReads is null
            || node.FileReads.RowsRead <= 0)
        {
            return null;
        }

        // RowsOut comes from the node, RowsRead from the file reads; without RowsOut only the rows
        // read are shown.
        return (node.RowsOut.HasValue
            ? string.Format(formatProvider, "{0:N0} of {1:N0} rows", node.RowsOut, node.FileReads.RowsRead)
            : string.Format(formatProvider, "{0:N0} rows read", node.FileReads.RowsRead));
    }

    /// <summary>
    /// The seconds the remaining bytes are estimated to take at the reading speed so far, with
    /// the active partitions counted as half read.
    /// </summary>
    /// <returns>
    /// Null when not reading over files, without a byte total, with no partition done, with
    /// nothing left, with too little reading time, or when the estimate exceeds
    /// <see cref="MAX_SECONDS_LEFT"/>.
    /// </returns>
    public static double? EstimateSecondsLeft(ProgressNode node, double readingMs)
    {
        // With no partition left or none done there is nothing to extrapolate from, so no estimate
        // is given.
        long partitionsLeft = node.PartitionsTotal - node.PartitionsDone;

        if (!node.IsOverFiles
            || node.BytesTotal <= 0
            || node.PartitionsDone <= 0
            || partitionsLeft <= 0
            || readingMs < MIN_READING_MS_FOR_ESTIMATE)
        {
            return null;
        }

        double bytesLeft = Math.Max(0, node.BytesTotal - node.BytesDone);
        // Active partitions count as half read of an even share of the remaining bytes; e.g. 100
        // MB left over 4 partitions with 2 active gives 0.5 × 2 × 25 = 25 MB.
        double bytesOpen = 0.5 * Math.Min(node.PartitionsActive, partitionsLeft) * bytesLeft / partitionsLeft;
        double bytesDonePlusOpen = node.BytesDone + bytesOpen;

        if (bytesDonePlusOpen <= 0)
        {
            return null;
        }

        // Remaining time scales the reading time by remaining over done bytes; e.g. 20 s read for
        // 40 MB of 100 MB gives 20 × 60 / 40 = 30 s.
        double secondsLeft = (readingMs / 1000.0) * Math.Max(0, node.BytesTotal - bytesDonePlusOpen) / bytesDonePlusOpen;

        //
        // Filter out impossible large values.
        //
        if (secondsLeft > MAX_SECONDS_LEFT)
        {
            return null;
        }

        return secondsLeft;
    }

    /// <summary>
    /// Rounds a remaining time: whole minutes up to an hour, whole five minutes beyond so an
    /// estimate does not read down to the minute.
    /// </summary>
    /// <returns>
    /// Hours and minutes, with (0,0) marking a remainder below a minute.
    /// </returns>
    public static (int HoursLeft, int MinutesLeft) RoundTimeLeft(double secondsLeft)
    {
        if (secondsLeft < 60)
        {
            return (0, 0);
        }

        // Midpoints round away from zero: 90 s gives 2 min, 89 s gives 1 min.
        int minutesLeft = (int)Math.Round(secondsLeft / 60.0, MidpointRounding.AwayFromZero);

        // A value rounding to 60 minutes passes to the five-minute rounding and reads as 1 h.
        if (minutesLeft < 60)
        {
            return (0, minutesLeft);
        }

        // Beyond the hour, 3870 s rounds to 13 × 5 = 65 minutes, which returns (1, 5).
        int roundedMinutes = (int)Math.Round(secondsLeft / 300.0, MidpointRounding.AwayFromZero) * 5;

        return (roundedMinutes / 60, roundedMinutes % 60);
    }

    /// <summary>
    /// The rounded remaining time, as the byte line reads it.
    /// </summary>
    /// <example>
    /// about 5 min left
    /// </example>
    public static string FormatTimeLeft(double secondsLeft)
    {
        var (hoursLeft, minutesLeft) = RoundTimeLeft(secondsLeft);

        if (hoursLeft == 0)
        {
            return minutesLeft == 0
                ? "under 1 min left"
                : string.Format(CultureInfo.InvariantCulture, "about {0} min left", minutesLeft);
        }

        if (minutesLeft != 0)
        {
            return string.Format(CultureInfo.InvariantCulture, "about {0} h {1} min left", hoursLeft, minutesLeft);
        }

        return string.Format(CultureInfo.InvariantCulture, "about {0} h left", hoursLeft);
    }

    /// <summary>
    /// A byte count, in human units, the way Windows Explorer carries one.
    /// </summary>
    /// <example>
    /// 18.2 MB
    /// </example>
    public static string FormatBytes(long bytes)
    {
        return FormatBytes(bytes, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A byte count, in human units, the way Windows Explorer carries one.
    /// </summary>
    /// <example>
    /// 18.2 MB
    /// </example>
    public static string FormatBytes(long bytes, IFormatProvider formatProvider)
    {
        if (bytes >= 1024L * 1024 * 1024)
        {
            return string.Format(formatProvider, "{0:0.0} GB", bytes / (1024.0 * 1024 * 1024));
        }

        if (bytes >= 1024L * 1024)
        {
            return string.Format(formatProvider, "{0:0.0} MB", bytes / (1024.0 * 1024));
        }

        if (bytes >= 1024L)
        {
            // Kilobytes carry no decimals, unlike MB and GB; e.g. 1536 bytes read as 2 KB with the
            // usual rounding of the format.
            return string.Format(formatProvider, "{0:0} KB", bytes / 1024.0);
        }

        return string.Format(formatProvider, "{0:N0} B", bytes);
    }

    /// <summary>
    /// Derives the listing, choosing, bytes-per-second and remaining-time figures from the marks
    /// on a <see cref="ProgressOperatorKind.File"/> card's file reads: the durations of listing
    /// and choosing files, the reading speed since the choosing ended and, while running, an
    /// estimate of the remaining time. While a marked phase still runs, <paramref name="until"/>
    /// is its end so far.
    /// </summary>
    public static void FillDerivedFigures(ProgressNode node, DateTime until, bool isRunning)
    {
        SqlExecutionFileReads? fileReads = node.FileReads;

        if (fileReads is null)
        {
            return;
        }

        if (fileReads.ListingStartedUtc.HasValue)
        {
            // A listing still running is measured up to until; a clock running backwards gives 0,
            // not a negative duration.
            node.ListingMs = Math.Max(0, ((fileReads.ListingEndedUtc
                    ?? until)
                    - fileReads.ListingStartedUtc.Value).TotalMilliseconds);
        }

        if (fileReads.ListingEndedUtc.HasValue)
        {
            node.ChoosingMs = Math.Max(0, ((fileReads.ChoosingEndedUtc
                    ?? until)
                    - fileReads.ListingEndedUtc.Value).TotalMilliseconds);
        }

        if (fileReads.ChoosingEndedUtc.HasValue)
        {
            // The reading speed averages all bytes done over the time since the choosing ended.
            double readingMs = (until - fileReads.ChoosingEndedUtc.Value).TotalMilliseconds;

            node.BytesDonePerSecond = readingMs > 0
                    ? node.BytesDone * 1000.0 / readingMs
                    : 0;

            // A finished statement has nothing left to estimate, so any earlier estimate is
            // cleared.
            node.SecondsLeft = isRunning
                ? EstimateSecondsLeft(node, readingMs)
                : null;
        }
    }
}
