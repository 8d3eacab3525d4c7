using System;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The texts of a progress card's figures (rows and pace, calls and bytes, partitions, buffer, file reads), as the progress
/// drawer's graph (ProgressGraphViewModel, which calls them under the hidden names of the obfuscated build, A.i.*) and its
/// help (ProgressHelpWindow) read them. The formatters are in no file: they are declared absent.
/// </summary>
public static class ProgressDescriptor
{
    public static string FormatRowsAndPace(GlobalState owner, ExecutionOptions executionOptions, long rows, double elapsedMs) => throw Absent();

    public static string FormatRowsAndPace(GlobalState owner, ExecutionOptions executionOptions, long rowsOut, long rowsRead, double elapsedMs) => throw Absent();

    public static string FormatFileRows(GlobalState owner, ExecutionOptions executionOptions, long rowsRead, double elapsedMs) => throw Absent();

    public static string FormatCallsAndBytes(GlobalState owner, ExecutionOptions executionOptions, long calls, string bytes) => throw Absent();

    public static string FormatPartitions(GlobalState owner, ExecutionOptions executionOptions, long total) => throw Absent();

    public static string FormatPartitions(GlobalState owner, ExecutionOptions executionOptions, long done, long total, long active) => throw Absent();

    public static string FormatPartitions(GlobalState owner, ExecutionOptions executionOptions, long done, long active, long queued, long total) => throw Absent();

    public static string FormatBuffer(GlobalState owner, ExecutionOptions executionOptions, long rowsBuffered, long rowsBufferedMax) => throw Absent();

    public static string FormatFileBytes(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node) => throw Absent();

    public static string FormatFileIndex(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node) => throw Absent();

    public static string FormatFileProblems(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node) => throw Absent();

    public static string FormatFilePhase(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node) => throw Absent();

    private static NotSupportedException Absent() => new("The formatters of the progress figures are not part of the source.");
}
