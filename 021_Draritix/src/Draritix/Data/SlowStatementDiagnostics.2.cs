using System;
using System.Collections.Generic;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Assembles and writes the diagnostics records of slow statements, among which the snapshot of the
/// slowest statements and the data containers of the process.
/// </summary>
public sealed partial class SlowStatementDiagnostics
{
  /// <summary>
  /// The message for what the driver or its version does not support.
  /// </summary>
  private const string NotImplemented = "not-supported: not supported by this driver or version";

  /// <summary>
  /// The time provider of the driver.
  /// </summary>
  private readonly TimeProvider TimeProvider;

  /// <summary>
  /// The settings of the provider.
  /// </summary>
  private readonly Func<SlowStatementRuntimeSettings> SettingsProvider;

  /// <summary>
  /// The text dialect of the provider, for the fingerprint.
  /// </summary>
  private readonly StatementTextDialect Dialect;

  /// <summary>
  /// Whether a self-contained snapshot can be emitted.
  /// </summary>
  private readonly Func<GlobalState, ExecutionOptions, string, bool> CanEmitSelfContainedSnapshotProvider;

  /// <summary>
  /// The callback the driver remembers the snapshot with.
  /// </summary>
  private readonly Func<GlobalState, ExecutionOptions, object, string>? RememberSnapshotSink;

  /// <summary>
  /// The call that writes the probe record, bound by the driver.
  /// </summary>
  private readonly Action<GlobalState, ExecutionOptions, SlowStatementTraceRecord> WriteProbeRecordAction;

  /// <summary>
  /// The statement registry of the driver.
  /// </summary>
  private readonly SlowStatementRegistry Registry;

  /// <summary>
  /// The container registry of the driver.
  /// </summary>
  private readonly ContainerStatisticsRegistry ContainerStatistics;

  /// <summary>
  /// Whether the snapshot at the end of the process was already written: once per driver instance.
  /// </summary>
  private int SnapshotWritten;

  /// <summary>
  /// The limiter of the diagnostics warnings.
  /// </summary>
  private readonly SlowStatementRateLimiter RateLimiter;

  /// <summary>
  /// The limiter of the probe records.
  /// </summary>
  private readonly SlowStatementRateLimiter RecordRateLimiter;

  /// <summary>
  /// The operations the driver could not prove a permission for.
  /// </summary>
  private readonly ProbePermissionMemory ProbePermissions;

  /// <summary>
  /// The execution state of the providers of the connection.
  /// </summary>
  private long ExecutionStateValue;

  /// <summary>
  /// The maximum number of entries of one snapshot.
  /// </summary>
  public const int SNAPSHOT_MAXIMUM_ENTRIES = 20;

  /// <summary>
  /// Writes one snapshot of the statement and container registries. Once per driver instance; does
  /// nothing while the diagnostics are off or nothing is registered.
  /// </summary>
  public bool WriteSnapshot(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The flag is claimed before any other check, so a call made while the diagnostics are off, or
    // with empty registries, still uses up the one snapshot of this driver instance, and a later
    // call writes nothing.
    if (Interlocked.CompareExchange(ref SnapshotWritten, 1, 0) != 0)
    {
      return false;
    }

    if (!SettingsProvider().Enabled)
    {
      return false;
    }

    // At most SNAPSHOT_MAXIMUM_ENTRIES (20) statements are listed. Statements.Count may be larger,
    // so the summary reads, for example, "20 of 137 entries".
    IReadOnlyList<SlowStatementFigures> slowest = Statements.GetSlowest(SNAPSHOT_MAXIMUM_ENTRIES);
    IReadOnlyList<(string? Provider, string? Alias, ContainerFigures Figures)> containers = Containers.GetAll();
    // With no statement and no container there is nothing to report, and no record is written.
    if (slowest.Count == 0 && containers.Count == 0)
    {
      return false;
    }

    List<Dictionary<string, object?>> entries = new List<Dictionary<string, object?>>(slowest.Count);
    System.Text.StringBuilder summary = new System.Text.StringBuilder();
    // The invariant formatting keeps the record the same in every culture: N0 always uses a comma
    // as the group separator, so 1234 becomes "1,234".
    summary.Append(slowest.Count == 0
      ? FormattableString.Invariant($"Slow statements at the end of the process: none in the registry; {containers.Count:N0} data containers.")
      : FormattableString.Invariant($"Slow statements at the end of the process: {slowest.Count:N0} of {Statements.Count:N0} entries, slowest first; {containers.Count:N0} data containers."));

    foreach (SlowStatementFigures figures in slowest)
    {
      Dictionary<string, object?> entry = new Dictionary<string, object?>();
      // Each entry keeps the figures in the order GetSlowest returns them, slowest first, to match
      // the summary lines.
      Set(entry, figures);
      entries.Add(entry);

      summary.Append(FormattableString.Invariant($"\n  {figures.StatementHash}: {figures.Count:N0} times ({figures.FailureCount:N0} failed) between {figures.FirstSeenUtc:yyyy-MM-dd HH:mm:ss} and {figures.LastSeenUtc:yyyy-MM-dd HH:mm:ss} UTC, from {figures.MinMs:N0} to {figures.MaxMs:N0} ms, mean {figures.MeanMs:N0} ms"));
    }

    List<Dictionary<string, object?>> containerEntries = new List<Dictionary<string, object?>>(containers.Count);

    foreach ((string? provider, string? alias, ContainerFigures figures) in containers)
    {
      Dictionary<string, object?> entry = new Dictionary<string, object?>();
      entry["Provider"] = provider;
      entry["Alias"] = alias;
      entry["ContainerStatementCount"] = figures.Count;
      // The pool wait, first row, fetch, duration and row figures go through Set. The count is
      // stored directly.
      Set(entry, "PoolWaitMeanMs", figures.PoolWaitMeanMs);
      Set(entry, "PoolWaitStdDevMs", figures.PoolWaitStandardDeviationMs);
      Set(entry, "ToFirstRowMeanMs", figures.ToFirstRowMeanMs);
      Set(entry, "ToFirstRowStdDevMs", figures.ToFirstRowStandardDeviationMs);
      Set(entry, "FetchWaitMeanMs", figures.FetchWaitMeanMs);
      Set(entry, "DurationMeanMs", figures.DurationMeanMs);
      Set(entry, "DurationStdDevMs", figures.DurationStandardDeviationMs);
      Set(entry, "RowsMean", figures.RowsMean);
      containerEntries.Add(entry);

      // A null provider or alias prints as an empty string, so such a line starts with "@alias" or
      // ends in "@".
      summary.Append(FormattableString.Invariant($"\n  {provider}@{alias}: {figures.Count:N0} statements, mean {figures.DurationMeanMs:N0} ms (standard deviation {figures.DurationStandardDeviationMs:N0} ms), pool wait mean {figures.PoolWaitMeanMs:N1} ms"));
    }

    Dictionary<string, object?> values = new Dictionary<string, object?>();
    // EntryCount is the size of the whole registry. EntriesWritten is the number listed, at most
    // 20.
    values["EntryCount"] = Statements.Count;
    values["EntriesWritten"] = slowest.Count;
    values["Entries"] = entries;
    values["Containers"] = containerEntries;
    // A snapshot covers many statements, so it carries an empty text and an empty hash.
    // rowsFetched carries the number of statements listed.
    WriteProbeRecord(owner, executionOptions, new SlowStatementTraceRecord(
      SlowStatementRecordKind.Snapshot, summary.ToString(),
      parseDeferralMs: null, rowsFetched: slowest.Count, durationMs: null,
      normalizedText: string.Empty, statementHash: string.Empty, failureMessage: null, values: values));
    return true;
  }
}
