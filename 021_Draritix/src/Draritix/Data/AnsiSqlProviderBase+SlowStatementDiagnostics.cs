/*
 * Holds an optional slow-statement diagnostics aggregator on the provider and arranges for its
 * snapshot to be written. Initialization disposes any earlier instance, creates a new one only
 * when an aggregation configuration can be created, and hooks process exit to write that
 * instance's snapshot and flush tracing. Snapshot failures, whether at exit or on an explicit
 * call, are traced as warnings and not rethrown.
 */
using System;
using System.Runtime.CompilerServices;
using Draritix.Basics;

namespace Draritix.Data
{
  public partial class AnsiSqlProviderBase : ISlowStatementProbes
  {
    /// <summary>
    /// Current webdiff-style slow-statement diagnostics controller, or null if disabled or not yet created.
    /// </summary>
    public SlowStatementDiagnostics? SlowStatementDiagnosticsController { get; set; }

    /// <summary>
    /// Pointer to the diagnostics instance for use by inner classes (e.g. ODBC driver).
    /// </summary>
    internal SlowStatementDiagnostics? SlowStatement => SlowStatementDiagnosticsController;

    /// <summary>
    /// Initializes slow-statement diagnostics aggregation from connection/run options.
    /// </summary>
    protected void InitializeSlowStatementDiagnostics(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // Disposing and clearing first means that when no configuration can be created, the provider
      // is left with no controller rather than the previous one.
      SlowStatementDiagnosticsController?.Dispose();
      SlowStatementDiagnosticsController = null;

      if (!SlowStatementDiagnosticsConfig.TryCreateAggregationConfig(out SlowStatementDiagnosticsConfig.SlowStatementDiagnosticConfiguration config))
      {
        return;
      }

      var diagnostics = new SlowStatementDiagnostics(owner, executionOptions, Manager, providerAbbreviation, config);

      SlowStatementDiagnosticsController = diagnostics;

      // This local helper captures the instance created by this call, so the exit handler writes
      // that instance's snapshot even if the property is replaced later.
      void WriteSnapshotSafely(GlobalState snapshotOwner, ExecutionOptions snapshotExecutionOptions)
      {
        try
        {
          diagnostics.WriteSnapshot(snapshotOwner, snapshotExecutionOptions);
        }
        catch (Exception exception)
        {
          DraritixTrace.WriteLine(snapshotOwner, snapshotExecutionOptions,
            $"The snapshot of the slow statements at the end of the process failed and is ignored: {exception.Message}",
            "itgenase648",
            loggingLevel: LoggingLevel.Warning);
        }
      }

      // The exit handler builds its own owner and default execution options instead of reusing the
      // caller's, writes the snapshot, then force-flushes trace output and swallows any flush
      // failure.
      AppDomain.CurrentDomain.ProcessExit += (w, x) =>
      {
        var processExitOwner = GlobalState.ForMethod("SlowStatementSnapshotAtProcessExit");
        var processExitExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(processExitOwner, null, null, false, "RegisterSlowStatementSnapshotAtExit");

        WriteSnapshotSafely(processExitOwner, processExitExecutionOptions);

        try
        {
          DraritixTrace.ForceFlush(processExitOwner, processExitExecutionOptions, true, 2000);
        }
        catch (Exception)
        {
          // during exit it can be too late; ignore
        }
      };
    }

    public void WriteSlowStatementDiagnosticsSnapshot(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      try
      {
        // Does nothing when diagnostics are disabled or not yet initialized.
        SlowStatementDiagnosticsController?.WriteSnapshot(owner, executionOptions);
      }
      catch (Exception exception)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"The snapshot of the slow statements at the end of the process failed and is ignored: {exception.Message}",
          "itgenase648",
          loggingLevel: LoggingLevel.Warning);
      }
    }
  }
}
