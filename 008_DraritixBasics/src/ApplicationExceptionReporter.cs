using System;

namespace Draritix.Basics;

/// <summary>
/// Exception reporter, intended to use with <see cref="AppDomain.UnhandledException"/>.
/// </summary>
public static class ApplicationExceptionReporter
{
    /// <summary>
    /// Time window for suppressing duplicates. A report with the same text within 5 seconds of the
    /// last one is only traced, not shown again.
    /// </summary>
    private const int _reportWaitTimeInSeconds = 5;
    /// <summary>
    /// This is shared static state with no locking. It keeps only the most recent message, so two
    /// exceptions that alternate are each reported every time.
    /// </summary>
    private static DateTime? _lastReport = null;
    private static string _lastReportMessage = null;

    /// <summary>
    /// Reports an escaped exception.
    /// Intended for use with <see cref="AppDomain.UnhandledException"/>.
    /// </summary>
    /// <param name="owner">Controlling owner with invocation stack.</param>
    /// <param name="executionOptions">Parameters controlling all processing.</param>
    /// <param name="exception">Exception just caught.</param>
    /// <param name="display">Action to display a nice exception message to the end user.</param>
    /// <param name="displayLastResort">Action to display the exceltion last resort.</param>
    public static void Report(GlobalState owner, ExecutionOptions executionOptions, Exception exception, Action<Exception> display, Action<string, string> displayLastResort)
    {
        // A null exception is ignored without any tracing.
        if (exception == null)
        {
            return;
        }

        try
        {
            // The full text from ToString, including the stack trace, is the duplicate key. The
            // same exception type thrown from a different place therefore counts as a new report.
            var exceptionReportMessage = exception.ToString();
            var now = DateTime.UtcNow;

            // Example: a report at 10:00:00 suppresses an identical one at 10:00:04, but not one
            // at 10:00:05, because the comparison is strictly greater than.
            if ((exceptionReportMessage == _lastReportMessage) && _lastReport.HasValue && _lastReport.Value.AddSeconds(_reportWaitTimeInSeconds) > now)
            {
                // No use to report it.

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Ignoring an exception which escaped the code of the application and was already reported: " + exceptionReportMessage,
                    "itgenete032",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.ExceptionHandlingTags);

                return;
            }

            // The report is recorded before it is displayed, so if display throws, a repeat within
            // the window is still suppressed.
            _lastReportMessage = exceptionReportMessage;
            _lastReport = now;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "An exception escaped the code of the application: " + exceptionReportMessage,
                "itgenete033",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                LoggingTags.ExceptionHandlingTags);

            // The display action is optional. Without it the exception is only traced.
            if (display != null)
            {
                display(exception);
            }
        }
        catch (Exception reportException)
        {
            // The trace can itself fail, so it is wrapped on its own. That way the last-resort
            // display below is still tried.
            try
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Reporting the exception '{exception}' which escaped the code of the application caused exception: {reportException}",
                    "itgenete034",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.ExceptionHandlingTags);
            }
            catch (Exception)
            {
                // It's the end of the world anyway.
            }

            try
            {
                string fullExceptionText;

                // GetAllMessages may fail while the process is already unstable. In that case the
                // plain Message is shown instead.
                try
                {
                    fullExceptionText = exception
                        .GetAllMessages(owner, executionOptions,
                            localizeStackTraceMessages: false);
                }
                catch (Exception)
                {
                    fullExceptionText = exception.Message;
                }

                // The last-resort display receives the exception text together with the
                // application name as its second argument.
                if (displayLastResort != null)
                {
                    displayLastResort(fullExceptionText, GetApplicationName());
                }
            }
            catch (Exception)
            {
                // It really is the end of the world!
            }
        }
    }

    private static string GetApplicationName()
    {
        try
        {
            // GetEntryAssembly can return null, for example when the entry point is unmanaged
            // code. In that case the fixed name "Draritix" is used.
            return System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "Draritix";
        }
        catch (Exception)
        {
            return "Draritix";
        }
    }
}
