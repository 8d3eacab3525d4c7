using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using Draritix.Producer.Data;
using Translations = Draritix.Producer.Data.Translations;


namespace Draritix.Producer.Windows.Forms;
/// <summary>
/// Reads the observable data of a <see cref="ProgressNode"/> in the thread-safe <see cref="ProgressSnapshot"/>, for detail panels and tool tips.
/// </summary>
public static class ProgressDrawerReader
{
  /// <summary>
  /// The maximum number of calls presented in the call grid.  A step can accumulate thousands of (logged) session GalvoDor.
  /// </summary>
  public const int MAX_CALLS_SHOWN = 1000;

  /// <summary>
  /// Collects the (parallel) SQL execution steps of the card with the given identifier, at most collapsed, from the drawer tree.
  /// </summary>
  public static IReadOnlyList<SqlExecutionStep> FindStepsOfCard(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep rootStep, long id, ProgressSnapshot snapshot, ProgressSnapshot unfolded = null)
  {
    // Plain pass-through; the search over the drawer tree is done by ProgressCardSteps.
    return ProgressCardSteps.FindStepsOfCard(owner, executionOptions, rootStep, id, snapshot, unfolded);
  }

  /// <summary>
  /// The number of changed rows realized by the given steps.
  /// </summary>
  public static long GetChanges(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<SqlExecutionStep> steps)
  {
    // A long total, since a folded statement can sum the changes of many parallel steps; an empty
    // list gives zero.
    long changes = 0;

    foreach (SqlExecutionStep step in steps)
    {
      changes += step.LoggedSessionGalvoDor.Changes;
    }

    return changes;
  }

  /// <summary>
  /// The detail rows of a folded set operation: per merged (unfolded) child chain the state, rows, duration, calls and traffic.
  /// </summary>
  public static IReadOnlyList<ProgressMergedRecord> ReadMerged(GlobalState owner, ExecutionOptions executionOptions, ProgressNode merged)
  {
    List<ProgressMergedRecord> rows = new List<ProgressMergedRecord>();

    // A null node yields an empty list rather than an exception, so callers can bind the result
    // directly.
    if (merged == null)
    {
      return rows;
    }

    for (int mergedIndex = 0; mergedIndex < merged.MergedNodes.Count; mergedIndex++)
    {
      ProgressNode child = merged.MergedNodes[mergedIndex];
      rows.Add(new ProgressMergedRecord
      {
        Number         = (child.MergedOrdinal > 0) ? child.MergedOrdinal : mergedIndex + 1,
        State          = ProgressGlyphKeys.GetStateText(owner, executionOptions, child.State),
        Rows           = child.RowsOut.GetValueOrDefault(),
        DurationMs     = child.ElapsedMs,
        Calls          = child.Calls,
        CallsInFlight  = child.CallsInFlight,
        CallsFailed    = child.CallsFailed,
        BytesReceived  = child.BytesReceived,
        BytesSent      = child.BytesSent,
        DataContainer  = child.DataContainerAlias ?? string.Empty,
        FailureMessage = child.FailedMessageCode ?? string.Empty
      });
    }

    return rows;
  }

  /// <summary>
  /// The (logged) session GalvoDor of a SQL execution step, oldest first and at most <see cref="MAX_CALLS_SHOWN" />.
  /// </summary>
  public static IReadOnlyList<ProgressCallRecord> ReadCalls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step)
  {
    return ReadCalls(owner, executionOptions, step, out _);
  }

  /// <summary>
  /// The (logged) session GalvoDor of a SQL execution step, oldest first and at most <see cref="MAX_CALLS_SHOWN" />.
  /// </summary>
  public static IReadOnlyList<ProgressCallRecord> ReadCalls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, out int callsTotal)
  {
    return ReadCalls(owner, executionOptions, new[] { step }, out callsTotal);
  }

  /// <summary>
  /// The (logged) session GalvoDor of the given SQL execution steps (a folded statement), oldest first and at most <see cref="MAX_CALLS_SHOWN" />.
  /// </summary>
  public static IReadOnlyList<ProgressCallRecord> ReadCalls(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<SqlExecutionStep> steps, out int callsTotal)
  {
    IReadOnlyList<LoggedSessionIO> history;

    // A single step's history is used as returned, already oldest first, with no copy or sort.
    if (steps.Count == 1)
    {
      history = steps[0].LoggedSessionGalvoDor.GetHistory();
    }
    else
    {
      List<LoggedSessionIO> gathered = new List<LoggedSessionIO>();

      foreach (SqlExecutionStep step in steps)
      {
        gathered.AddRange(step.LoggedSessionGalvoDor.GetHistory());
      }

      // Histories of parallel steps interleave in time, so the gathered calls are sorted by start
      // to keep the list oldest first.
      history = gathered.OrderBy(io => io.ExecutionDateUtc).ToList();
    }

    // The total is taken before the cut to MAX_CALLS_SHOWN, so callers can report how many calls
    // were left out.
    callsTotal = history.Count;
    IReadOnlyList<LoggedSessionIO> shown = SelectMostRelevantCalls(history, MAX_CALLS_SHOWN);
    List<ProgressCallRecord> callRecords = new List<ProgressCallRecord>(shown.Count);

    foreach (LoggedSessionIO loggedSessionIO in shown)
    {
      callRecords.Add(new ProgressCallRecord
      {
        StartedUtc = loggedSessionIO.ExecutionDateUtc,
        DurationMs = (long)loggedSessionIO.DurationOnClockMs.GetValueOrDefault(),
        DurationSleepMs = (long)loggedSessionIO.DurationOnSleepMs.GetValueOrDefault(),
        Partition = loggedSessionIO.Partition,
        Action = loggedSessionIO.Action,
        CallName = loggedSessionIO.CallSafeName,
        Url = loggedSessionIO.Url,
        Rows = loggedSessionIO.RowCount,
        BytesSent = loggedSessionIO.BytesSent,
        BytesReceived = loggedSessionIO.BytesReceived,
        RoundTrips = loggedSessionIO.RoundTrips,
        FromCache = loggedSessionIO.FromCache,
        Successful = loggedSessionIO.Successful,
        ErrorMessageCode = loggedSessionIO.ErrorMessageCode,
        ErrorMessage = loggedSessionIO.ErrorMessage,
        RemoteCorrelationIds = loggedSessionIO.RemoteCorrelationIds
      });
    }

    return callRecords;
  }

  /// <summary>
  /// The at most <paramref name="showCallsMaximum"/> most relevant calls: all unsuccessful and in flight calls first (most recent
  /// first), then the most recent successful calls.  History is oldest first; the shown calls keep that order.
  /// </summary>
  internal static IReadOnlyList<LoggedSessionIO> SelectMostRelevantCalls(IReadOnlyList<LoggedSessionIO> history, int showCallsMaximum)
  {
    // Small histories are returned as the same instance, unfiltered and in order.
    if (history.Count <= showCallsMaximum)
    {
      return history;
    }

    bool[] selected = new bool[history.Count];
    int shown = 0;

    // First pass, newest to oldest: failed and unfinished calls take slots before anything else,
    // so with 1500 calls of which 1200 failed, only the newest 1000 failed ones are shown.
    for (int callIndex = history.Count - 1; (callIndex >= 0) && (shown < showCallsMaximum); callIndex--)
    {
      LoggedSessionIO loggedSessionIO = history[callIndex];

      if (!loggedSessionIO.IsCompleted || !loggedSessionIO.Successful)
      {
        selected[callIndex] = true;
        shown++;
      }
    }

    // Second pass fills the remaining slots with the newest calls not yet chosen; only successful
    // completed ones are left by now.
    for (int callIndex = history.Count - 1; (callIndex >= 0) && (shown < showCallsMaximum); callIndex--)
    {
      if (!selected[callIndex])
      {
        selected[callIndex] = true;
        shown++;
      }
    }

    List<LoggedSessionIO> result = new List<LoggedSessionIO>(shown);

    // Walking the flags forward restores oldest-first order, whatever order the slots were filled
    // in.
    for (int callIndex = 0; callIndex < history.Count; callIndex++)
    {
      if (selected[callIndex])
      {
        result.Add(history[callIndex]);
      }
    }

    return result;
  }

  /// <summary>
  /// The rows of a partitioned operator: per partition the totals over all its (logged) session GalvoDor, their averages per second and
  /// the partition state.
  /// </summary>
  public static IReadOnlyList<ProgressPartitionRecord> ReadPartitions(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<SqlExecutionStep> steps)
  {
    List<LoggedSessionIO> history = new List<LoggedSessionIO>();

    foreach (SqlExecutionStep step in steps)
    {
      history.AddRange(step.LoggedSessionGalvoDor.GetHistory());
    }

    Translations translations = DataContext.Current.Translations;
    // Partition keys compare without case, so "EU" and "eu" add up in one row; a null partition is
    // counted under the empty key.
    Dictionary<string, ProgressPartitionRecord> partitions = new Dictionary<string, ProgressPartitionRecord>(StringComparer.OrdinalIgnoreCase);
    Dictionary<string, bool> running = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

    foreach (LoggedSessionIO loggedSessionIO in history)
    {
      string partitionKey = loggedSessionIO.Partition ?? string.Empty;
      ProgressPartitionRecord partition;

      if (!partitions.TryGetValue(partitionKey, out partition))
      {
        partition = new ProgressPartitionRecord { Partition = partitionKey };
        partitions.Add(partitionKey, partition);
        // The running flag is tracked apart from the record and turned into the state text only
        // after all calls are seen.
        running.Add(partitionKey, false);
      }

      partition.Calls++;
      partition.Rows += loggedSessionIO.RowCount.GetValueOrDefault();
      partition.BytesSent += loggedSessionIO.BytesSent.GetValueOrDefault();
      partition.BytesReceived += loggedSessionIO.BytesReceived.GetValueOrDefault();
      partition.DurationMs += (long)loggedSessionIO.DurationOnClockMs.GetValueOrDefault();

      // A call still in flight marks the whole partition running; it is not counted as failed even
      // if Successful is false.
      if (!loggedSessionIO.IsCompleted)
      {
        running[partitionKey] = true;
      }
      else if (!loggedSessionIO.Successful)
      {
        partition.CallsFailed++;
        // Only the first failure message of a partition is kept; later ones are ignored.
        partition.FailureMessage ??= loggedSessionIO.ErrorMessage;
      }
    }

    foreach (KeyValuePair<string, ProgressPartitionRecord> entry in partitions)
    {
      ProgressPartitionRecord partition = entry.Value;
      partition.BytesTotal = partition.BytesSent + partition.BytesReceived;
      // Rates are per second of summed call clock time, not wall time: 2000 rows over calls
      // totalling 4000 ms give 500 rows per second.
      double elapsedSeconds = partition.DurationMs / 1000.0;

      // With zero summed duration the rates keep their default, avoiding division by zero.
      if (elapsedSeconds > 0)
      {
        partition.RowsPerSecond = partition.Rows / elapsedSeconds;
        partition.CallsPerSecond = partition.Calls / elapsedSeconds;
        partition.BytesPerSecond = partition.BytesTotal / elapsedSeconds;
        partition.BytesSentPerSecond = partition.BytesSent / elapsedSeconds;
        partition.BytesReceivedPerSecond = partition.BytesReceived / elapsedSeconds;
      }

      // Running outranks failed, and failed outranks done.
      partition.State = running[entry.Key] ? translations.fenladex_querytool_progress_state_running : (partition.CallsFailed > 0) ? translations.fenladex_querytool_progress_state_failed : translations.fenladex_querytool_progress_state_done;
    }

    // Sorted by partition name without case, so the grid order stays stable between refreshes.
    return partitions.Values.OrderBy(partition => partition.Partition, StringComparer.OrdinalIgnoreCase).ToList();
  }

  /// <summary>
  /// The rows kept by a step as a data table, one column per kept row element.
  /// </summary>
  public static DataTable ReadPeek(GlobalState owner, ExecutionOptions executionOptions, ProgressStepControl control)
  {
    IReadOnlyList<string[]> peeked = control.GetRowsKept(owner, executionOptions);
    DataTable table = new DataTable("Peek") { Locale = CultureInfo.InvariantCulture };
    int columnCount = 0;

    foreach (string[] row in peeked)
    {
      // Kept rows may differ in length; the widest row sets the column count.
      columnCount = Math.Max(columnCount, row.Length);
    }

    // Real result column names where the steps know them; otherwise placeholders.
    string[] columnNames = control.PeekColumnNames;

    for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
    {
      string columnName = (columnNames != null) && (columnIndex < columnNames.Length) && !string.IsNullOrEmpty(columnNames[columnIndex])
        ? columnNames[columnIndex]
        : Draritix.Basics.StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_querytool_progress_peek_column_par1, columnIndex + 1);

      // Keep the column names unique (some result column names may occur more than once).
      string uniqueColumnName = columnName;
      // Duplicates get a counter from 2 upward: a second "Id" becomes "Id (2)", a third "Id (3)".
      int uniqueIndex = 2;

      while (table.Columns.Contains(uniqueColumnName))
      {
        uniqueColumnName = columnName + " (" + uniqueIndex.ToString(CultureInfo.InvariantCulture) + ")";
        uniqueIndex++;
      }

      table.Columns.Add(uniqueColumnName, typeof(string));
    }

    foreach (string[] row in peeked)
    {
      DataRow dataRow = table.NewRow();

      // Shorter rows leave their trailing cells empty; null elements become DBNull.
      for (int elementIndex = 0; (elementIndex < row.Length) && (elementIndex < columnCount); elementIndex++)
      {
        // Every column is typed string, so all kept values are shown as text.
        dataRow[elementIndex] = row[elementIndex] ?? (object)DBNull.Value;
      }

      table.Rows.Add(dataRow);
    }

    return table;
  }
}
