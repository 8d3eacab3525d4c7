/*
 * Installs process-wide exception logging once: first-chance exceptions, unhandled app domain
 * exceptions, unobserved task exceptions and assembly resolve requests all go to LogUtility.
 * Initialize must run first; it subscribes all four handlers under a lock and a flag, so repeated
 * calls add nothing. The first-chance handler records an exception only when its type differs from
 * the last one recorded. It stores the exception, its UTC time and a running count in static
 * state, then logs the message, the Data entries and, unless the case is judged non-critical, the
 * current stack. A reentry flag stops exceptions thrown while logging from re-entering the
 * handler, and the resolve handler only logs and returns null.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Deploy.Runtime;
using System.Linq;

namespace Draritix.Deploy
{
    /// <summary>
    /// Handling of errors.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public static class Error
    {
        /// <summary>
        /// Most recent first chance exception.
        /// </summary>
        static Exception? firstChanceExceptionBeforeHandling;

        /// <summary>
        /// Registration moment of first chance exception.
        /// </summary>
        static DateTime? firstChanceExceptionBeforeHandlingRegistrationMomentUtc;

        /// <summary>
        /// Locker for initialisation.
        /// </summary>
        static object initialisationLocker = new object();

        /// <summary>
        /// Flag for having initialized.
        /// </summary>
        static bool initialized = false;

        /// <summary>
        /// Locker for registering a first chance exception.
        /// </summary>
        static object firstChanceExceptionBeforeHandlingLocker = new object();

        /// <summary>
        /// Flag to stop reentering a first chance exception.
        /// </summary>
        static bool firstChanceExceptionBeforeHandlingAlreadyActive;

        /// <summary>
        /// Timestamp of registration of most recent first change exception.
        /// </summary>
        public static DateTime DateTimeFirstChanceExceptionBeforeHandlingUtc { get; private set; }

        /// <summary>
        /// Number of first change exceptions properly registered, also if handled.
        /// </summary>
        public static long NumberFirstChanceExceptionsRegistered { get; private set; }

        /// <summary>
        /// Session state.
        /// </summary>
        static SessionState? sessionStateStatic = null;

        /// <summary>
        /// First change exception.
        /// </summary>
        public static Exception? FirstChanceExceptionBeforeHandling
        {
            get
            {
                return firstChanceExceptionBeforeHandling;
            }

            // Every assignment stamps the current UTC time and raises the counter, so the count
            // tracks registrations, meaning type changes, not every thrown exception.
            private set
            {
                firstChanceExceptionBeforeHandling = value;
                DateTimeFirstChanceExceptionBeforeHandlingUtc = DateTime.UtcNow;
                NumberFirstChanceExceptionsRegistered++;
            }
        }

        /// <summary>
        /// Handles the first chance exception event.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, System.Security.SecurityCritical]
        [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true)]
        private static void CurrentDomain_FirstChanceException(object? sender, FirstChanceExceptionEventArgs e)
        {
            // The flag is first read without the lock as a cheap exit. An exception thrown by
            // logging inside this handler raises a nested first-chance event on the same thread,
            // which sees the flag set and returns at once instead of recursing. An exception on
            // another thread while one is being handled may be skipped the same way.
            Exception? exception = e.Exception;

            if (exception != null && !firstChanceExceptionBeforeHandlingAlreadyActive)
            {
                lock (firstChanceExceptionBeforeHandlingLocker)
                {
                    // Checked again under the lock, because another thread may have set the flag
                    // between the first check and taking the lock.
                    if (!firstChanceExceptionBeforeHandlingAlreadyActive)
                    {
                        firstChanceExceptionBeforeHandlingAlreadyActive = true;

                        try
                        {
                            // Only a change of exception type is registered. For example, a second
                            // IOException right after an IOException is ignored with no logging at
                            // all, while an ArgumentException after it is logged.
                            if (FirstChanceExceptionBeforeHandling == null || FirstChanceExceptionBeforeHandling.GetType() != exception.GetType())
                            {
                                FirstChanceExceptionBeforeHandling = exception;
                                // The private timestamp is written separately from the public one,
                                // which the property setter filled an instant earlier.
                                firstChanceExceptionBeforeHandlingRegistrationMomentUtc = DateTime.UtcNow;

                                #region Handling of the exception.

                                string exceptionType = exception.GetType().Name;

                                LogUtility.LogLine(sessionStateStatic, $"First chance exception handling of type '" + exceptionType + "':", "itgenmsi501");

                                var detailsWritten = false;

                                // The current thread's stack is captured once and used both for
                                // the WixSharp pattern test and for the stack output further down.
                                var tempStackTrace = Environment.StackTrace;

                                // Every branch below assigns both flags before they are read. The
                                // first flag suppresses the message line, and the second
                                // suppresses the stack trace output.
                                bool doNotLogLoggerProblems;
                                bool noCriticalErrorOccurred;

                                if (exception is System.Reflection.ReflectionTypeLoadException rtlException)
                                {
                                    StringBuilder loaderSb = new StringBuilder(1024);
                                    loaderSb.Append("Faulting references:");

                                    int loaderExceptionCount = 0;

                                    // LoaderExceptions can hold null entries; they are filtered
                                    // out, so the count covers real loader failures only.
                                    foreach (var loaderException in rtlException.LoaderExceptions.Where(x => x != null))
                                    {
                                        // Every loader exception is collected, counted and described.
                                        loaderExceptionCount++;

                                        loaderSb.AppendLine();
                                        // Numbering starts at 1, and the N0 format adds digit
                                        // grouping, e.g. #1,234.
                                        loaderSb.AppendFormat("Messages of loader exception #{0:N0}: ", loaderExceptionCount);
                                        loaderSb.AppendLine(loaderException.Message);

                                        loaderSb.AppendLine();
                                        loaderSb.AppendFormat("Stack trace of loader exception #{0:N0}: ", loaderExceptionCount);
                                        loaderSb.AppendLine(loaderException.StackTrace);
                                    }

                                    // With no loader exception the result counts as
                                    // non-critical, and only the generic message is logged.
                                    noCriticalErrorOccurred = loaderExceptionCount == 0;

                                    // With loader exceptions present, the whole collected text
                                    // decides between the detailed log line and the ignore note.
                                    if (loaderExceptionCount > 0)
                                    {
                                        var loaderMessage = loaderSb.ToString();

                                        // Loader problems not mentioning AWSSDK.Core are logged;
                                        // those mentioning it can be ignored.
                                        if (!loaderMessage.Contains("AWSSDK.Core"))
                                        {
                                            LogUtility.LogLine(sessionStateStatic, $"Reflection loader problems: " + loaderMessage, "itgenmsj292");
                                            doNotLogLoggerProblems = false;
                                        }
                                        else
                                        {
                                            LogUtility.LogLine(sessionStateStatic, $"Reflection loader problem can be ignored.", "itgenmsj417");
                                            // A match makes the case non-critical even though
                                            // loader exceptions exist, so its message and stack
                                            // trace are both skipped.
                                            noCriticalErrorOccurred = true;
                                            doNotLogLoggerProblems = true;
                                        }
                                    }
                                    else
                                    {
                                        // An empty loader list still logs the exception message,
                                        // but noCriticalErrorOccurred is true, so the stack is
                                        // skipped.
                                        doNotLogLoggerProblems = false;
                                    }
                                }
                                else
                                {
                                    // All three substrings must occur in the captured stack text;
                                    // if any one is missing, the common-exception test below
                                    // applies instead.
                                    if (tempStackTrace.Contains("at WixSharp.UIShell.<>c__DisplayClass46") &&
                                        tempStackTrace.Contains("ArgumentNullException") && // Null reference.
                                        tempStackTrace.Contains("at System.Windows.Forms.Application.ThreadContext.RunMessageLoopInner")) // Application stops.
                                    {
                                        // Known cause by the WiX UI builder.
                                        doNotLogLoggerProblems = true;
                                        noCriticalErrorOccurred = true;
                                    }
                                    else
                                    {
                                        // Exceptions matched by this test still get their message
                                        // and Data entries logged; only the stack trace is
                                        // skipped. A FileNotFoundException counts only when its
                                        // message mentions XmlSerializers.
                                        doNotLogLoggerProblems = false;

                                        // Common exceptions not to log.
                                        noCriticalErrorOccurred =
                                            exception is System.ObjectDisposedException ||
                                            exception is System.Threading.Tasks.TaskCanceledException ||
                                            exception is System.OperationCanceledException ||
                                            exception is ThreadAbortException ||
                                            exception is AppDomainUnloadedException ||
                                            (exception is System.IO.FileNotFoundException && exception.Message.Contains("XmlSerializers"));
                                    }
                                }

                                if (!doNotLogLoggerProblems)
                                {
                                    LogUtility.LogLine(sessionStateStatic, exception.Message + " (type: " + exception.GetType().Name + ")", "itgenmsi502");
                                }
                                else
                                {
                                    LogUtility.LogLine(sessionStateStatic, "Skip message logging.", "itgenmsj682");
                                }

                                if (!detailsWritten)
                                {
                                    if (exception.Data != null && exception.Data.Count > 0)
                                    {
                                        // Each Data key/value pair is written as its own "key:
                                        // value" line.
                                        foreach (DictionaryEntry dataElement in exception.Data)
                                        {
                                            LogUtility.LogLine(sessionStateStatic, $"{dataElement.Key}: {dataElement.Value}", "itgenmsj676");
                                        }
                                    }
                                    else
                                    {
                                        LogUtility.LogLine(sessionStateStatic, $"No exception data to register.", "itgenmsj681");
                                    }
                                }
                                else
                                {
                                    LogUtility.LogLine(sessionStateStatic, "Skip data logging.", "itgenmsj680");
                                }

                                #region Handling of the stack trace. Never leave this area of code without doing so!

                                // Stack output is the last step; non-critical cases log one skip
                                // note instead.
                                if (!noCriticalErrorOccurred)
                                {
                                    // Any failure while writing the stack is caught here and
                                    // logged, so it does not escape this block.
                                    try
                                    {
                                        if (!String.IsNullOrEmpty(tempStackTrace))
                                        {
                                            LogUtility.LogLine(sessionStateStatic, "Stack trace:", "itgenmsi504");

                                            // CRLF is listed first so a Windows line break splits
                                            // once rather than leaving an empty line.
                                            // StringSplitOptions.None keeps genuinely empty lines,
                                            // and each piece becomes a separate log entry.
                                            foreach (var line in tempStackTrace.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None))
                                            {
                                                LogUtility.LogLine(sessionStateStatic, line, "itgenmsi505");
                                            }
                                        }
                                        else
                                        {
                                            LogUtility.LogLine(sessionStateStatic, "Stack trace unavailable.", "itgenmsi506");
                                        }
                                    }
                                    catch (Exception stackTraceException)
                                    {
                                        LogUtility.LogLine(sessionStateStatic, $"Stack trace unavailable: {stackTraceException}", "itgenmsi789");
                                    }
                                }
                                else
                                {
                                    LogUtility.LogLine(sessionStateStatic, "Skip stacktrace logging.", "itgenmsj683");
                                }

                                #endregion

                                #endregion
                            }
                        }
                        finally
                        {
                            // The flag is reset even when logging throws, so later exceptions are
                            // handled again.
                            firstChanceExceptionBeforeHandlingAlreadyActive = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the unhandled exception event.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, System.Security.SecurityCritical]
        [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true)]
        private static void CurrentDomain_UnhandledException(object? sender, UnhandledExceptionEventArgs e)
        {
            // The two header lines appear only when the runtime reports termination, so the second
            // line always prints True.
            if (e.IsTerminating)
            {
                LogUtility.LogLine(sessionStateStatic, "Handle unhandled exception on current domain.", "itgenmsi507");
                LogUtility.LogLine(sessionStateStatic, $"CLR is terminating: {e.IsTerminating}", "itgenmsi508");
            }

            LogUtility.LogLine(sessionStateStatic, "Exception details:", "itgenmsi509");

            // ExceptionObject can be any object. When it is not an Exception, only the "Exception
            // details:" header is logged.
            var exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                LogUtility.LogLine(sessionStateStatic, "Message of exception:", "itgenmsi510");
                LogUtility.LogLine(sessionStateStatic, exception.Message, "itgenmsi511");

                LogUtility.LogLine(sessionStateStatic, "Stack trace of exception:", "itgenmsi512");
                try
                {
                    // The stack stored in the exception, not the handler's own stack.
                    var st = exception.StackTrace;

                    // A null or empty stored stack is logged as unavailable rather than as a blank
                    // line.
                    if (!String.IsNullOrEmpty(st))
                    {
                        LogUtility.LogLine(sessionStateStatic, st, "itgenmsi513");
                    }
                    else
                    {
                        LogUtility.LogLine(sessionStateStatic, "Stack trace unavailable.", "itgenmsi514");
                    }
                }
                catch (Exception stackTraceException)
                {
                    LogUtility.LogLine(sessionStateStatic, $"Stack trace unavailable: {stackTraceException}", "itgenmsi790");
                }

                LogUtility.LogLine(sessionStateStatic, "End of exception details", "itgenmsi515");
            }
        }

        /// <summary>
        /// Initializes exception handling.
        /// </summary>
        public static void Initialize(SessionState? sessionState)
        {
            // Double-checked locking: the unlocked read skips the lock once set up, and the locked
            // re-check stops two racing callers from subscribing twice.
            if (!initialized)
            {
                lock (initialisationLocker)
                {
                    if (!initialized)
                    {
                        // AppDomain events are subscribed on the current domain only; each handler
                        // logs through the static session value, not this method's argument.
                        AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
                        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                        AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

                        // TaskScheduler.UnobservedTaskException is a static event, so this covers
                        // tasks from every scheduler in the process.
                        TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

                        // The sessionState argument is used only for this confirmation line.
                        LogUtility.LogLine(sessionState, $"Initialized exception handling.", "itgenmsi330");

                        // The flag is set only after every subscription, so a caller waiting on
                        // the lock finds it true and subscribes nothing.
                        initialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Default handling of task exceptions that were not observed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Arguments describing the exception diagnostics.</param>
        [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true)]
        private static void TaskScheduler_UnobservedTaskException(object? sender, UnobservedTaskExceptionEventArgs e)
        {
            if (e.Exception != null)
            {
                // The exception is logged in full through its string form, with no session. Its
                // stack then follows as a separate line, with an empty string when it is null.
                LogUtility.LogLine((SessionState?) null, $"A task has an exception that was not checked for and optionally handled: {e.Exception}", "itgenmsj161");
                LogUtility.LogLine((SessionState?) null, e.Exception.StackTrace ?? "", "itgenmsj160");
            }
        }

        /// <summary>
        /// Logs assembly resolution requests to debug reflection loading problems.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Arguments describing the exception diagnostics.</param>
        [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true)]
        private static Assembly? CurrentDomain_AssemblyResolve(object? sender, ResolveEventArgs e)
        {
            SessionState? sessionState = null;

            // The simple name is the text before the first comma, e.g. "AWSSDK.Core,
            // Culture=neutral" gives "AWSSDK.Core". A name with no comma is taken whole.
            int index = e.Name.IndexOf(",");

            string assemblyName = index == -1 ? e.Name : e.Name.Substring(0, index);

            #region Registryy for debugging reflektion loader problems.

            // Resolve requests for AWSSDK.Core are silenced here, matching how its loader failures
            // are treated in the first-chance handler.
            var doLog = assemblyName != "AWSSDK.Core";

            // Log but do not (can not do) anything.
            if (e.RequestingAssembly != null)
            {
                // Log for debugging.
                if (doLog)
                {
                    // RequestingAssembly is null-checked just above, so its location and full name
                    // can be read here.
                    LogUtility.LogLine(sessionState, $"Resolve assembly {assemblyName}: {e.Name} from location '{e.RequestingAssembly!.Location}' of '{e.RequestingAssembly.FullName}'.", "itgenmsj162");
                }
            }
            else
            {
                // Log for debugging.
                if (doLog)
                {
                    LogUtility.LogLine(sessionState, $"Resolve assembly {assemblyName}: {e.Name}.", "itgenmsj172");
                }
            }

            #endregion

            // Returning null supplies no assembly, so resolution proceeds as if this handler were
            // absent and the load may still fail.
            return null;
        }
    }
}
