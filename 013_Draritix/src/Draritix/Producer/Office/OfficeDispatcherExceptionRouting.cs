/*
 * Sends exceptions that escape a WPF dispatcher to a caller-supplied report action, marking them
 * handled so the dispatcher keeps processing. Attach checks its arguments, remembers the
 * dispatcher it hooked and subscribes a handler that logs each exception with thread diagnostics.
 * A static flag blocks nested reports, and failures inside the report action are logged rather
 * than rethrown.
 */
using System;
using System.Windows.Threading;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Office;

public static class OfficeDispatcherExceptionRouting
{
  /// <summary>
  /// Only the most recently attached dispatcher is remembered for the duplicate check.
  /// </summary>
  private static Dispatcher? routedDispatcher;
  /// <summary>
  /// Shared by all dispatchers; true only while report is running.
  /// </summary>
  private static bool isReporting;

  public static void Attach(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Dispatcher dispatcher,
      Action<Exception> report)
  {
    if (dispatcher is null)
    {
      throw new DraritixSystemException(
          owner,
          executionOptions,
          validationCode: "itgenouy029",
          errorMessage: "Missing dispatcher.");
    }

    if (report is null)
    {
      throw new DraritixSystemException(
          owner,
          executionOptions,
          validationCode: "itgenouy030",
          errorMessage: "Missing report action.");
    }

    // Attaching the same dispatcher as the last call adds no second handler.
    if (Equals(routedDispatcher, dispatcher))
    {
      return;
    }

    routedDispatcher = dispatcher;

    // The handler captures owner, executionOptions and report from this call.
    dispatcher.UnhandledException += (_, eventArgs) =>
    {
      ReportHandledException(owner, executionOptions, eventArgs, report);
    };

    DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Exceptions escaping WPF processing on thread {dispatcher.Thread.ManagedThreadId} are shown in the error window.",
        "itgenouy031");
  }

  private static void ReportHandledException(
      GlobalState owner,
      ExecutionOptions executionOptions,
      DispatcherUnhandledExceptionEventArgs eventArgs,
      Action<Exception> report)
  {
    Exception exception = eventArgs.Exception;
    // Marking the exception handled keeps WPF from treating it as unhandled.
    eventArgs.Handled = true;

    DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Exception with HRESULT 0x{exception.HResult:X8} escaped WPF processing on thread {Environment.CurrentManagedThreadId}" +
        $", dispatcher shutdown started {eventArgs.Dispatcher.HasShutdownStarted}, already reporting {isReporting}. " +
        $"Threads: {UiThreadDiagnostics.Describe()}. Exception: {exception}",
        "itgenouy032",
        loggingLevel: LoggingLevel.Error,
        tags: LoggingTags.ExceptionHandlingTags);

    // An exception raised while report runs is logged but not reported again.
    if (isReporting)
    {
      return;
    }

    isReporting = true;

    try
    {
      report(exception);
    }
    catch (Exception reportException)
    {
      DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Showing exception '{exception.Message}' in the error window failed: {reportException}",
          "itgenouy033",
          loggingLevel: LoggingLevel.Info,
          tags: LoggingTags.ExceptionHandlingTags);
    }
    finally
    {
      // Cleared in finally, so a throwing report does not block later reports.
      isReporting = false;
    }
  }
}
