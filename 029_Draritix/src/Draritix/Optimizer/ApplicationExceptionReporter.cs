/*
 * Reports an exception that escaped the application by tracing its full text and showing its
 * message in an error box, skipping any repeat with identical text within five seconds. The last
 * reported text and time are static and shared by all calls.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Draritix.Optimizer;


namespace Draritix.Optimizer
{
    static class ApplicationExceptionReporter
    {
        /// <summary>
        /// A repeat of the same text within this many seconds of the last shown report is only
        /// traced.
        /// </summary>
        private const int REPEAT_SUPPRESSION_SECONDS = 5;

        private static DateTime? lastReportedUtc;
        private static string    lastReportedMessage;

        internal static void Report(Exception exception)
        {
            if (exception is null)
            {
                return;
            }

            try
            {
                string exceptionText = exception.ToString();
                DateTime utcNow   = DateTime.UtcNow;

                // The comparison uses the full ToString text, stack trace included, so the same
                // message thrown from elsewhere is still shown.
                if (exceptionText == lastReportedMessage &&
                    lastReportedUtc != null)
                {
                    if (lastReportedUtc.Value.AddSeconds(REPEAT_SUPPRESSION_SECONDS) > utcNow)
                    {
                        Trace.WriteLine($"Ignoring an exception which escaped the code of Draritix Optimizer and was already reported: {exceptionText}");

                        return ;
                    }
                }

                // The time is recorded before the box opens, so the window counts from this
                // report, not from closing the box.
                lastReportedMessage = exceptionText;
                lastReportedUtc     = utcNow;

                Trace.WriteLine($"An exception escaped the code of Draritix Optimizer: {exceptionText}");

                MessageBox.Show(exception.Message, "Draritix Optimizer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception secondException)
            {
                // Failures while reporting are only traced, and a failing trace is swallowed, so
                // Report never throws.
                try
                {
                    Trace.WriteLine($"Reporting the exception '{exception}' which escaped the code of Draritix Optimizer caused exception: {secondException}");
                }
                catch (Exception)
                {
                    // NOP.
                }
            }
        }
    }
}
