/*
 * Collects installer log lines and sends each one to up to four places: the Trace listeners, an
 * in-memory list returned by Contents, a buffered file, and the MSI or WixSharp session log. Each
 * place is switched by an environment variable that is read once and defaults to on. LogLine is
 * the hub: its first call adds a header, each call takes in lines queued by LogLineSuspended, and
 * each call ends by asking WriteUnwrittenLogEntries to flush the file buffer, which writes only
 * after ConfigureLogging has set a folder and file name. All shared state is static and guarded by
 * per-item locks, and IgnoreLoggingExceptions decides whether sink failures are reported or
 * gathered and rethrown. The other helpers read session properties, optionally suppressing errors,
 * and build the error report that HandleException sends to customer service.
 */
namespace Draritix.Deploy.Runtime
{
    using Draritix.Deploy.Runtime;
    using Microsoft.Deployment.WindowsInstaller;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    using WixSharp;
    using File = System.IO.File;

    /// <summary>
    /// Tracing for installation using Draritix.Deploy.
    /// 
    /// This class must not depend on other database specific classes.
    /// </summary>
    public class LogUtility
    {
        /// <summary>
        /// Target of the file sink. Both stay null until ConfigureLogging sets them, and while
        /// either is null or empty WriteUnwrittenLogEntries writes nothing, so queued lines just
        /// build up in memory.
        /// </summary>
        private static string? _logFileFolder;
        private static string? _logFileName;

        /// <summary>
        /// Environment variable to decide whether local log must be done or not.
        /// </summary>
        public const string ENVIRONMENT_VARIABLE_LOG_ACTIVE = "DRARITIX_MSI_LOG_ACTIVE";

        /// <summary>
        /// Environment variable to decide whether file log must be done or not.
        /// </summary>
        public const string ENVIRONMENT_VARIABLE_LOG_TO_FILE = "DRARITIX_MSI_LOG_TO_FILE";

        /// <summary>
        /// Environment variable to decide whether log must to be added to the session.
        /// </summary>
        public const string ENVIRONMENT_VARIABLE_LOG_TO_MSI_SESSION = "DRARITIX_MSI_LOG_TO_SESSION";

        /// <summary>
        /// Environment variable to decide whether CS log must be done or not.
        /// </summary>
        public const string ENVIRONMENT_VARIABLE_CS_LOG_ACTIVE = "DRARITIX_MSI_CS_LOG_ACTIVE";

        /// <summary>
        /// Environment variable to determine whether exceptions during logging must be ignored. 
        /// Intended for production and to prevent overkill of installation attempts.
        /// </summary>
        public const string ENVIRONMENT_VARIABLE_LOG_IGNORE_EXCEPTIONS = "DRARITIX_MSI_LOG_IGNORE_EXCEPTIONS";

        /// <summary>
        /// Each setting is a pair: the cached value and a flag telling whether its environment
        /// variable has been read. No code in this class resets a flag, so once it is true a later
        /// change to the variable has no effect for the life of the process.
        /// </summary>
        private static bool _logTraceToFileEnabled;
        private static bool _logTraceToFileEnabledRetrieved;
        private static bool _logToMsiSession;
        private static bool _logToMsiSessionRetrieved;
        private static bool _logIgnoreLoggingExceptions;
        private static bool _logIgnoreLoggingExceptionsRetrieved;
        private static bool _logLocalToTrace;
        private static bool _logLocalToTraceRetrieved;
        private static bool _customerServiceLog;
        private static bool _logCustomerServiceRetrieved;

        /// <summary>
        /// Sessions remembered by LogToSession. The ToLog fields hold the first WixSharp and MSI
        /// sessions that were logged to, and the Logged fields hold the most recent ones, so a
        /// later call without a usable session can still reach a session log.
        /// </summary>
        private static ISession? _wixSessionToLog;
        private static ISession? _wixSessionLogged;
        private static Session? _msiSessionToLog;
        private static Session? _msiSessionLogged;

        /// <summary>
        /// File flushing happens on a LogLine call when more than 5 seconds have passed since the
        /// last flush attempt, or when more than 10 lines are queued. For example, the 11th
        /// unwritten line triggers a write even inside the 5 seconds.
        /// </summary>
        private const int WRITE_TO_DISK_LIMIT_SECONDS = 5;
        private const int WRITE_TO_DISK_AFTER_MAX_QUEUED_ITEMS = 10;

        /// <summary>
        /// Starts at DateTime.MinValue, so the first flush check that passes the folder and name
        /// test writes at once. After that it is moved 5 seconds past each attempt, whether the
        /// attempt wrote anything or not.
        /// </summary>
        private static DateTime _nextTimedTraceFileWriteForce;

        /// <summary>
        /// Plain wrapper over the backing field; the setter is used only by ConfigureLogging.
        /// </summary>
        private static string? LogFileFolder
        {
            get => _logFileFolder;

            set => _logFileFolder = value;
        }

        private static string? LogFileName
        {
            get => _logFileName;

            set => _logFileName = value;
        }

        /// <summary>
        /// Guards the one-time read of DRARITIX_MSI_LOG_TO_FILE. Each setting has its own lock, so
        /// the five reads do not block one another.
        /// </summary>
        private static readonly object _logTraceToFileEnabledLock = new();

        // Keep in the lock when writing or adding/replacing.
        private static readonly List<string> UnwrittenLogEntries = new(500);
        /// <summary>
        /// True while UnwrittenLogEntries holds lines not yet appended to the file. LogLine sets it
        /// when it queues a line, and it is cleared only after a successful append, which lets
        /// WriteUnwrittenLogEntries skip flushes with nothing to write.
        /// </summary>
        private static bool _unwrittenLogEntriesContainOpenEntries = false;
        private static readonly object UnwrittenLogEntriesLock = new();

        private static readonly object _logIgnoreLoggingExceptionsLock = new();

        /// <summary>
        /// Set once, by the first LogLine that finishes building the startup header, so the header
        /// appears only once per process.
        /// </summary>
        private static bool _loggingInitialized = false;
        private static readonly object _loggingInitializeLock = new();

        private static readonly object _customerServiceTraceContextsListLock = new();
        /// <summary>
        /// Every routed TraceContext while customer service logging is on. Nothing in this class
        /// removes entries, so Contents returns everything logged since the process started.
        /// </summary>
        private static readonly List<TraceContext> _customerServiceTraceContextsList = [];

        private static readonly object _suspendedTraceContextListLock = new();
        /// <summary>
        /// Lines from LogLineSuspended waiting for the next LogLine. It is not readonly because
        /// LogLine replaces it with a fresh empty list after taking its contents.
        /// </summary>
        private static List<TraceContext> _suspendedTraceContextList = [];

        /// <summary>
        /// Reads DRARITIX_MSI_LOG_TO_FILE once with double-checked locking. The unlocked test
        /// avoids taking the lock on every later call, and the second test inside the lock keeps
        /// two threads that both saw false from parsing twice.
        /// </summary>
        public static bool IsLogTraceToFileEnabled
        {
            get
            {
                if (!_logTraceToFileEnabledRetrieved)
                {
                    lock (_logTraceToFileEnabledLock)
                    {
                        if (!_logTraceToFileEnabledRetrieved)
                        {
                            // bool.TryParse accepts only true or false, ignoring case and
                            // surrounding white space. An unset variable, or text such as 1 or
                            // yes, fails and falls back to true, so file logging stays on unless
                            // the variable says false.
                            if (!bool.TryParse(Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_LOG_TO_FILE),
                                               out _logTraceToFileEnabled))
                            {
                                // By default, in line with Draritix.Search.
                                _logTraceToFileEnabled = true;
                            }

                            _logTraceToFileEnabledRetrieved = true;
                        }
                    }
                }

                return _logTraceToFileEnabled;
            }
        }

        private static readonly object _logToMsiSessionLock = new();

        /// <summary>
        /// Same one-time pattern for DRARITIX_MSI_LOG_TO_SESSION: only the text false, in any case,
        /// turns session logging off.
        /// </summary>
        public static bool IsLogToMsiSession
        {
            get
            {
                if (!_logToMsiSessionRetrieved)
                {
                    lock (_logToMsiSessionLock)
                    {
                        if (!_logToMsiSessionRetrieved)
                        {
                            if (!bool.TryParse(Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_LOG_TO_MSI_SESSION),
                                               out _logToMsiSession))
                            {
                                _logToMsiSession = true;
                            }

                            _logToMsiSessionRetrieved = true;
                        }
                    }
                }

                return _logToMsiSession;
            }
        }

        /// <summary>
        /// Well maintained environments do not require ignore exceptions for logging. Actually, the exceptions will provide
        /// some context for problems that would otherwise have been unclear.
        /// </summary>
        public static bool IgnoreLoggingExceptions
        {
            // Same one-time pattern for DRARITIX_MSI_LOG_IGNORE_EXCEPTIONS, defaulting to true.
            // When true, LogLine reports each failing sink through LogLoggingIssue and carries on.
            // When false, it gathers those failures and throws them after every sink has been
            // tried.
            get
            {
                if (!_logIgnoreLoggingExceptionsRetrieved)
                {
                    lock (_logIgnoreLoggingExceptionsLock)
                    {
                        if (!_logIgnoreLoggingExceptionsRetrieved)
                        {
                            if (!bool.TryParse(Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_LOG_IGNORE_EXCEPTIONS),
                                               out _logIgnoreLoggingExceptions))
                            {
                                _logIgnoreLoggingExceptions = true;
                            }

                            _logIgnoreLoggingExceptionsRetrieved = true;
                        }
                    }
                }

                return _logIgnoreLoggingExceptions;
            }
        }

        private static readonly object _logLocalToTraceLock = new();

        /// <summary>
        /// Reads DRARITIX_MSI_LOG_ACTIVE, which switches the Trace.WriteLine output, and defaults
        /// to true like the other settings.
        /// </summary>
        public static bool IsLocalLogToTraceEnabled
        {
            get
            {
                if (!_logLocalToTraceRetrieved)
                {
                    lock (_logLocalToTraceLock)
                    {
                        if (!_logLocalToTraceRetrieved)
                        {
                            if (!bool.TryParse(Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_LOG_ACTIVE), out _logLocalToTrace))
                            {
                                _logLocalToTrace = true;
                            }

                            _logLocalToTraceRetrieved = true;
                        }
                    }
                }

                return _logLocalToTrace;
            }
        }

        private static readonly object _logCustomerServiceLock = new();

        /// <summary>
        /// Reads DRARITIX_MSI_CS_LOG_ACTIVE. When true, LogLine keeps each TraceContext in the list
        /// that Contents and AddTraceToData return.
        /// </summary>
        public static bool IsCustomerServiceLogEnabled
        {
            get
            {
                if (!_logCustomerServiceRetrieved)
                {
                    lock (_logCustomerServiceLock)
                    {
                        if (!_logCustomerServiceRetrieved)
                        {
                            if (!bool.TryParse(Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_CS_LOG_ACTIVE), out _customerServiceLog))
                            {
                                _customerServiceLog = true;
                            }

                            _logCustomerServiceRetrieved = true;
                        }
                    }
                }

                return _customerServiceLog;
            }
        }

        /// <summary>
        /// Logs a line of text added it to the list of unwritten log entries. No file 
        /// writing occurs until a call of WriteUnwrittenLogEntries.
        /// </summary>
        public static void LogLineSuspended(SessionState? sessionState, string txt, string? messageCode)
        {
            // Only queues the line: no sink sees it until the next LogLine call, which routes it
            // after that call's own message. Nothing here reads the settings or touches sessions
            // or files.
            try
            {
                // Both message and type are requered and of type string; not defined as optional nor nullable.
                TraceContext context = new TraceContext(txt, messageCode!, DateTime.UtcNow);

                // Uses the same lock that LogLine holds while it takes and replaces the list, so a
                // line is always added to the list that the next LogLine will drain.
                lock (_suspendedTraceContextListLock)
                {
                    _suspendedTraceContextList.Add(context);
                }
            }
            catch (Exception ex)
            {
                // Records the inputs in the exception's Data before rethrowing; throw; without an
                // operand keeps the original stack trace.
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-linesusp-txt", txt);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-linesusp-message-code", messageCode);

                throw;
            }
        }

        /// <summary>
        /// Logs a line of text added it to the list of unwritten log entries. No file 
        /// writing occurs until a call of WriteUnwrittenLogEntries.
        /// </summary>
        public static void LogLineIf(SessionState? sessionState, bool condition, string txt, string? messageCode)
        {
            // A false condition logs nothing and returns. A true one behaves exactly like LogLine,
            // including its exceptions, which also gain the condition and inputs as extra Data.
            try
            {
                if (condition)
                {
                    // Both message and type are requered and of type string; not defined as optional nor nullable.
                    LogLine(sessionState, txt, messageCode!);
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-lineif-condition", condition);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-lineif-txt", txt);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-lineif-message-code", messageCode);

                throw;
            }
        }

        /// <summary>
        /// Logs a line of text added it to the list of unwritten log entries. No file 
        /// writing occurs until a call of WriteUnwrittenLogEntries.
        /// </summary>
        public static void LogLine(SessionState? sessionState, string txt, string? messageCode)
        {
            // Sink failures gathered while IgnoreLoggingExceptions is false. The finally block
            // logs and throws them only after every message has gone to every enabled sink, so one
            // broken sink does not stop the others.
            List<(string, Exception)> exceptions = [];

            try
            {
                // Both message and type are requered and of type string; not defined as optional nor nullable.
                var localMessage = new TraceContext(txt, messageCode!, DateTime.UtcNow);

                List<TraceContext> wasLines;

                // The settings are copied once, so the header, this message and any drained
                // suspended lines all take the same route within one call.
                bool lWasLogTraceToFileEnabled = IsLogTraceToFileEnabled;
                bool lIsLocalLogToTraceEnabled = IsLocalLogToTraceEnabled;
                bool lIsCustomerServiceLogEnabled = IsCustomerServiceLogEnabled;
                bool lIsLogToMsiSession =IsLogToMsiSession;
                bool lIgnoreLoggingExceptions = IgnoreLoggingExceptions;

                // Double-checked, so that only one caller builds the header. A caller that loses
                // the race inside the lock takes the else branch and logs only its own message.
                if (!_loggingInitialized)
                {
                    lock (_loggingInitializeLock)
                    {
                        // Continued double checked locking.
                        if (!_loggingInitialized)
                        {
                            // Four header entries come first: a start line with the UTC time,
                            // machine name and Windows version, then one line each for the file,
                            // trace and customer service settings. This call's message follows.
                            // For example, the very first call LogLine(state, "Begin", code)
                            // routes five entries in that order.
                            wasLines =
                            [
                                // First the log startup header.
                                new($"Trace starts at {DateTime.UtcNow} on {Environment.MachineName} with Windows {SystemUtility.GetOperatingSystemVersionText(sessionState)}.", "itgenmsi808", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null),
                                IsLogTraceToFileEnabled
                                    ? new TraceContext("Logging to file ENABLED.", "itgenmsi805", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
                                    : new TraceContext("Logging to file DISABLED.", "itgenmsj114", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null),
                                IsLocalLogToTraceEnabled
                                    ? new TraceContext("Logging to trace ENABLED through environment variable " + ENVIRONMENT_VARIABLE_LOG_ACTIVE + ".", "itgenmsi806", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
                                    : new TraceContext("Logging to trace DISABLED through environment variable " + ENVIRONMENT_VARIABLE_LOG_ACTIVE + ".", "itgenmsj115", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null),
                                IsCustomerServiceLogEnabled
                                    ? new TraceContext("Logging to Customer Service ENABLED through environment variable " + ENVIRONMENT_VARIABLE_CS_LOG_ACTIVE + ".", "itgenmsi807", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
                                    : new TraceContext("Logging to Customer Service DISABLED through environment variable " + ENVIRONMENT_VARIABLE_CS_LOG_ACTIVE + ".", "itgenmsj116", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null),
                                // Additional content follows.
                                localMessage
                            ];

                            // Set inside the lock after the header list is built. If building it
                            // throws, for example while reading the Windows version, the flag
                            // stays false and the next call tries the header again.
                            _loggingInitialized = true;
                        }
                        else
                        {
                            wasLines =
                            [
                                // Base case.
                                localMessage
                            ];
                        }
                    }
                }
                else
                {
                    wasLines =
                    [
                        // Base case.
                        localMessage
                    ];
                }

                // Suspended lines are placed after the header and the current message, so they
                // reach the sinks in their own order but behind the newer line.
                IEnumerable<TraceContext> contextsToStore = wasLines;

                // The suspended list is copied with ToArray while the lock is held and then
                // replaced, so the loop below works on a snapshot even while other threads suspend
                // new lines.
                lock (_suspendedTraceContextListLock)
                {
                    // Previously suspended.
                    if (_suspendedTraceContextList.Any())
                    {
                        // Copy the entire list.
                        contextsToStore = contextsToStore.Concat(_suspendedTraceContextList).ToArray();

                        // Clear the others.
                        _suspendedTraceContextList = [];
                    }
                }
                
                // Collect all outgoing log traces.
                foreach (TraceContext message in contextsToStore)
                {
                    // The JSON text goes to the trace and file sinks. The customer service list
                    // keeps the TraceContext itself, and the session sink formats code and message
                    // on its own.
                    string toMsiSession;

                    try
                    {
                        toMsiSession = message.ToJson();
                    }
                    catch (Exception ex) when (lIgnoreLoggingExceptions)
                    {
                        // When ToJson fails and exceptions are ignored, an error description with
                        // the stack, message code and text takes the place of the JSON, and it is
                        // also reported as a logging issue.
                        toMsiSession = "Error: " + ex.Message + " on " + ex.StackTrace + " on: " + message.MessageCode + ": " + message.Message;

                        LogLoggingIssue(sessionState, toMsiSession, ignoreException: false);
                    }
                    catch (Exception ex)
                    {
                        // When exceptions are not ignored, a fixed code string is sent to the
                        // trace and file sinks in place of the JSON, and the failure is kept for
                        // the throw at the end.
                        toMsiSession = "itgenmsj691";

                        exceptions.Add(new("itgenmsj690", ex));
                    }

                    ///////////////////////////////////////////////////////////////////////
                    // The opportunity to store a log item in multiple ways is activated //
                    // separately for:                                                   //
                    // - File                                                            //
                    // - Trace (for perhaps Raygun based installer tracing)              //
                    // - Customer Service (CS) also for monitoring of deploy tasks       //
                    // - MSI Session                                                     //
                    ///////////////////////////////////////////////////////////////////////

                    // The following trace might be captured by an external tool like Raygun.
                    if (lIsLocalLogToTraceEnabled)
                    {
                        try
                        {
                            // Trace.WriteLine passes the text to every registered trace listener.
                            Trace.WriteLine(toMsiSession);
                        }
                        catch (Exception ex) when (lIgnoreLoggingExceptions)
                        {
                            LogLoggingIssue(sessionState, "Log to trace failed with: " + ex + Environment.NewLine + toMsiSession,
                                            ignoreException: false);
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(("itgenmsj692", ex));
                        }
                    }

                    if (lIsCustomerServiceLogEnabled)
                    {
                        try
                        {
                            // Stores the object rather than its JSON, so Contents serializes it
                            // again each time it is read.
                            lock (_customerServiceTraceContextsListLock)
                            {
                                _customerServiceTraceContextsList.Add(message);
                            }
                        }
                        catch (Exception ex) when (lIgnoreLoggingExceptions)
                        {
                            LogLoggingIssue(sessionState, "Log to Customer Service failed with: " + ex + Environment.NewLine + message,
                                            ignoreException: false);
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(("itgenmsj693", ex));
                        }
                    }

                    if (lWasLogTraceToFileEnabled)
                    {
                        try
                        {
                            lock (UnwrittenLogEntriesLock)
                            {
                                // Queued in memory only; the file is written later by
                                // WriteUnwrittenLogEntries, so lines still queued when the process
                                // ends are not on disk.
                                UnwrittenLogEntries.Add(toMsiSession);
                                _unwrittenLogEntriesContainOpenEntries = true;
                            }
                        }
                        catch (Exception ex) when (lIgnoreLoggingExceptions)
                        {
                            LogLoggingIssue(sessionState, "Add to unwritten log entries failed with: " + ex + Environment.NewLine +
                                            toMsiSession, ignoreException: false);
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(("itgenmsj694", ex));
                        }
                    }

                    if (lIsLogToMsiSession)
                    {
                        try
                        {
                            // With ignoring on, an InstallerException from the session is dropped
                            // without any report, while any other failure becomes a logging issue.
                            // With ignoring off, both kinds are gathered, each under its own code.
                            LogToSession(sessionState, message);
                        }
                        catch (InstallerException) when (lIgnoreLoggingExceptions)
                        {
                            /////////////////////////////////////////////////////////////////////////////////////
                            // Ignore as... session logging fails regularly with these exceptions (1620, 1619) //
                            // while the rest of the installation does not get affected.                       //
                            /////////////////////////////////////////////////////////////////////////////////////
                        }
                        catch (Exception ex) when (lIgnoreLoggingExceptions)
                        {
                            LogLoggingIssue(sessionState, "Log to MSI session failed with: " + ex + Environment.NewLine + message,
                                            ignoreException: false);
                        }
                        catch (InstallerException ex)
                        {
                            exceptions.Add(("itgenmsj695", ex));
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(("itgenmsj696", ex));
                        }
                    }
                }

                if (lWasLogTraceToFileEnabled)
                {
                    // Try on each message; but does not guarantee write on active message.
                    try
                    {
                        // Called with forceWrite false, so the flush happens only if the 5 second
                        // window has passed or more than 10 lines wait. Otherwise the lines stay
                        // queued for a later call or a forced flush.
                        WriteUnwrittenLogEntries(sessionState, forceWrite: false, maxTries: 10);
                    }
                    catch (Exception ex) when (lIgnoreLoggingExceptions)
                    {
                        LogLoggingIssue(sessionState, "Log to file failed with: " + ex, ignoreException: false);
                    }
                    catch (Exception ex)
                    {
                        exceptions.Add(("itgenmsj697", ex));
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-line-txt", txt);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-line-message-code", messageCode);

                throw;
            }
            finally
            {
                // Runs even after the outer catch rethrows. Each gathered failure is first
                // reported through LogLoggingIssue; then a single failure is rethrown as it is,
                // and several are wrapped in one AggregateException. An exception thrown here
                // replaces any exception already leaving the try block.
                if (exceptions.Count > 0)
                {
                    try
                    {
                        foreach (var tExceptionData in exceptions)
                        {
                            // The true argument asks LogLoggingIssue not to surface its own
                            // failures, and the surrounding catch drops anything that still
                            // escapes, so the gathered failures are what get thrown.
                            LogLoggingIssue(sessionState, tExceptionData.Item1 + ": " + tExceptionData.Item2.ToString(), true);
                        }
                    }
                    catch (Exception)
                    {
                        // Ignored. All is doomed due to some logging problems.
                    }

                    Exception exceptionToThrow;

                    if (exceptions.Count == 1)
                    {
                        exceptionToThrow = exceptions.First().Item2;
                    }
                    else
                    {
                        // For example, a trace failure and a file failure in one call give an
                        // AggregateException whose InnerExceptions hold both, in the order they
                        // happened.
                        exceptionToThrow = new AggregateException(exceptions.Select(x => x.Item2));
                    }

                    // The call's text and code are attached to the thrown exception, so the caller
                    // can see which log line failed.
                    exceptionToThrow.Data.AddOrKeepUntyped(sessionState, "draritix-log-line-txt", txt);
                    exceptionToThrow.Data.AddOrKeepUntyped(sessionState, "draritix-log-line-message-code", messageCode);

                    throw exceptionToThrow;
                }
            }
        }

        /// <summary>
        /// Sends each context to the single-context overload in list order; a null list does
        /// nothing.
        /// </summary>
        private static void LogToSession(SessionState? sessionState, List<TraceContext> traceContexts)
        {
            if (traceContexts is not null)
            {
                foreach (var context in traceContexts)
                {
                    LogToSession(sessionState, context);
                }
            }
        }

        private static void LogToSession(SessionState? sessionState, TraceContext traceContext)
        {
            try
            {
                // Formats the entry as the code, a colon and the message; the time stamp is added
                // by the string overload.
                LogToSession(sessionState, traceContext.MessageCode + ": " + traceContext.Message);
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-session-message-txt", traceContext?.Message);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-session-message-code", traceContext?.MessageCode);

                throw;
            }
        }

        private static void LogToSession(SessionState? sessionState, string txt)
        {
            try
            {
                // Prefixes the UTC time in year-month-day hour:minute:second form on a 24 hour
                // clock, then a colon and the text.
                string textToLog = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + ": " + txt;

                // Stays true when the state is null or holds neither session, which sends the text
                // to a remembered session instead.
                bool viaMsiSessionMissed = true;

                if (sessionState is null)
                {
                }
                else if (sessionState.WixSession is not null)
                {
                    // The WixSharp session is preferred when both are present. An error here is
                    // not caught locally: it leaves the method with the text attached.
                    sessionState.WixSession.Log(textToLog);
                    viaMsiSessionMissed = false;

                    // Each successful direct log updates the most recent session, while the first
                    // session is stored only once.
                    _wixSessionLogged = sessionState.WixSession;
                    if (_wixSessionToLog is null)
                    {
                        _wixSessionToLog = sessionState.WixSession;
                    }
                }
                else if (sessionState.MsiSession is not null)
                {
                    // Used only when the state has no WixSharp session, and remembered as first
                    // and most recent in the same way.
                    sessionState.MsiSession.Log(textToLog);
                    viaMsiSessionMissed = false;

                    _msiSessionLogged = sessionState.MsiSession;
                    if (_msiSessionToLog is null)
                    {
                        _msiSessionToLog = sessionState.MsiSession;
                    }
                }
                else
                {
                    // Missing.
                }

                // Tries the remembered sessions in this order: the most recent WixSharp session,
                // then the most recent MSI session, then the first ones seen. Failures here are
                // swallowed, and if no session was ever seen the text goes nowhere.
                if (viaMsiSessionMissed)
                {
                    try
                    {
                        /////////////////////////////////////////////////////////////////
                        // Session state not provided, logging to prevailing session.  //
                        /////////////////////////////////////////////////////////////////
                        if (_wixSessionLogged is not null)
                        {
                            // Most prevailing.
                            _wixSessionLogged.Log(textToLog);
                        }
                        else if (_msiSessionLogged is not null)
                        {
                            // Second most prevailing.
                            _msiSessionLogged.Log(textToLog);
                        }
                        else if (_wixSessionToLog is not null)
                        {
                            _wixSessionToLog.Log(textToLog);
                        }
                        else if (_msiSessionToLog is not null)
                        {
                            _msiSessionToLog.Log(textToLog);
                        }
                    }
                    catch (Exception)
                    {
                        // Ignore missing MSI session.
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-session-message-txt", txt);

                throw;
            }
        }

        /// <summary>
        /// Writes a message about a logging problem to the session and to trace.
        /// </summary>
        public static void LogLoggingIssue(SessionState? sessionState, string txt, bool ignoreException)
        {
            try
            {
                try
                {
                    // Goes through LogToSession rather than LogLine, so a logging issue does not
                    // re-enter LogLine or reach the file or customer service sinks. Each of the
                    // two attempts swallows its own errors.
                    LogToSession(sessionState, "!!!LOGGING ISSUE -> " + txt);
                }
                catch (Exception)
                {
                    // Ignore, to prevent recursive.
                }

                try
                {
                    // Written to trace whatever DRARITIX_MSI_LOG_ACTIVE says.
                    Trace.WriteLine("!!!LOGGING ISSUE -> " + txt);
                }
                catch (Exception)
                {
                    // Ignore, to prevent recursive.
                }
            }
            catch (Exception) when (ignoreException)
            {
                // Ignore as failure of logging for logging purposes. 
            }
            catch (Exception ex) when (!ignoreException)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-issue-message-txt", txt);

                throw;
            }
        }

        /// <summary>
        /// Serializes flushes. It is taken before UnwrittenLogEntriesLock, and that is the only
        /// order in which this class holds both.
        /// </summary>
        private static readonly object _logFileWriteLock = new();

        /// <summary>
        /// Writes the unwritten log entries to disk if a last write is too 
        /// long ago and there is something to write.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="forceWrite">If set to <c>true</c> writes regardless of time passed and number of items available.</param>
        /// <param name="maxTries">Maximal retries in case writing is blocked.</param>
        /// <param name="sleepBetweenTries">Time to sleep for next try (in ms).</param>
        public static void WriteUnwrittenLogEntries(SessionState? sessionState,
                                                    bool forceWrite = false, int maxTries = 10, int sleepBetweenTries = 250)
        {
            try
            {
                // Nothing happens while file logging is off or before ConfigureLogging has
                // supplied a folder and name. The timer is not advanced in that case either, so
                // the first flush after configuration writes straight away.
                if (IsLogTraceToFileEnabled &&
                    !string.IsNullOrEmpty(LogFileFolder) && !string.IsNullOrEmpty(LogFileName))
                {
                    // The count is read without the lock as a cheap pre-check; the real test for
                    // pending lines happens under both locks. The timer is advanced after every
                    // attempt made here, even one that found nothing to write or failed.
                    if (forceWrite || DateTime.UtcNow > _nextTimedTraceFileWriteForce || UnwrittenLogEntries.Count > WRITE_TO_DISK_AFTER_MAX_QUEUED_ITEMS)
                    {
                        var to = Path.Combine(LogFileFolder, LogFileName);

                        lock (_logFileWriteLock)
                        {
                            // Checked again under the entries lock, which is the lock LogLine
                            // holds when it sets the flag.
                            if (_unwrittenLogEntriesContainOpenEntries)
                            {
                                lock (UnwrittenLogEntriesLock)
                                {
                                    // Double checked.
                                    if (_unwrittenLogEntriesContainOpenEntries)
                                    {
                                        // The whole retry loop, sleeps included, runs while
                                        // UnwrittenLogEntriesLock is held, so any LogLine that
                                        // queues a file line in the meantime waits until this
                                        // returns.
                                        var wasWritten = AppendAllLinesWithRetry(sessionState, to,  UnwrittenLogEntries, maxTries, sleepBetweenTries);

                                        // Lines are removed only after a successful append. On
                                        // failure they stay queued, and the next flush tries them
                                        // again together with newer lines.
                                        if (wasWritten)
                                        {
                                            UnwrittenLogEntries.Clear();
                                            _unwrittenLogEntriesContainOpenEntries = false;
                                        }
                                        else
                                        {
                                            // Entries stay marked for write.
                                            LogLoggingIssue(sessionState, $"Could not write {UnwrittenLogEntries.Count:N0} messages to '{to}' in {maxTries:N0} tries.", ignoreException: false);
                                        }
                                    }
                                }
                            }
                        }

                        // Next round/
                        _nextTimedTraceFileWriteForce = DateTime.UtcNow.AddSeconds(WRITE_TO_DISK_LIMIT_SECONDS);
                    }
                }
            }
            catch (Exception ex)
            {
                // The flush parameters are attached to any failure before it is rethrown.
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-writeunwritten-force", forceWrite);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-writeunwritten-tries-ms", maxTries);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-writeunwritten-sleep-ms", sleepBetweenTries);

                throw;
            }
        }

        /// <summary>
        /// Loops until File.AppendAllLines succeeds, which also creates the file if it does not
        /// exist. The counter is raised before each attempt and tested only after the sleep. So
        /// maxTries 10 with 250 ms sleeps allows 11 attempts and about 2.75 seconds of sleeping
        /// before returning false, and maxTries 0 still makes one attempt.
        /// </summary>
        private static bool AppendAllLinesWithRetry(SessionState? sessionState, string path, List<string> lines, int maxTries, int sleepBetweenTries)
        {
            try
            {
                int tryCounter = 0;

                bool hasBeenWritten = false;

                while (!hasBeenWritten)
                {
                    try
                    {
                        tryCounter++;

                        File.AppendAllLines(path, lines);

                        hasBeenWritten = true;
                    }
                    catch (Exception ex)
                    {
                        // Each failed attempt is reported to the session and to trace, not queued
                        // for the file.
                        LogLoggingIssue(sessionState, $"Could not write {lines.Count:N0} lines to '{path}' on try {tryCounter:N0}: {ex}", ignoreException: false);

                        // Ok. Try again later.
                        Thread.Sleep(sleepBetweenTries);

                        // Reached only after a failure, so this attempt's sleep has already
                        // happened.
                        if (tryCounter > maxTries)
                        {
                            // Do not retry forever.
                            return false;
                        }
                    }
                }

                return hasBeenWritten;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-append-path", path);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-append-tries-max", maxTries);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-append-sleep-ms", sleepBetweenTries);

                throw;
            }
        }
        
        /// <summary>
        /// Retrieves the full current contents of the log.
        /// </summary>
        public static string Contents
        {
            get
            {
                // The closing line is built fresh on each read and never stored, so each read ends
                // with its own time.
                var endLiner = new TraceContext($"Trace upto {DateTime.UtcNow} on {Environment.MachineName}.", "itgenluy002", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

                lock (_customerServiceTraceContextsListLock)
                {
                    // Joins one JSON text per stored context, in the order they were added, with
                    // the platform newline. ToJson runs while the lock is held, so LogLine cannot
                    // add entries during serialization.
                    var response = string.Join(Environment.NewLine, _customerServiceTraceContextsList
                                                .Concat([endLiner])
                                                .Select(x => x.ToJson()));

                    return response;
                }
            }
        }

        /// <summary>
        /// Adds the trace to the metrics.
        /// </summary>
        /// <param name="attr">The attributes.</param>
        public static void AddTraceToData(SessionState? sessionState, Dictionary<string, object?> attr)
        {
            try
            {
                // Dictionary.Add throws ArgumentException when attr already has a trace key, so
                // each dictionary can receive the trace only once.
                attr.Add("trace", Contents);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the value of an MSI session property.
        /// </summary>
        /// <param name="name">The property to get.</param>
        /// <param name="ignoreError">if set to <c>true</c> no exception on errors retrieving the value.</param>
        /// <param name="sessionState">Session state.</param>
        /// <returns>The string value or null.</returns>
        public static string? GetMsiSessionPropertyValue(SessionState? sessionState, string name, bool ignoreError)
        {
            // Three outcomes: no state, or no MSI session, logs a line and returns null. Otherwise
            // the MSI session value is returned, and a read error is logged and turned into null
            // only when ignoreError is true.
            try
            {
                if (sessionState == null)
                {
                    LogUtility.LogLine(sessionState,
                                       $"Could not get value of session property 2 \'{name}\', returning null instead. Session state missing.",
                                       "itgenmsj403");

                    return null;
                }

                if (sessionState.MsiSession is null)
                {
                    string? wixPropertyValue;

                    // The WixSharp value is only put into the log line for diagnosis and is not
                    // returned, even when present. When there is no WixSharp session either, the
                    // text none is logged instead.
                    if (sessionState.WixSession is not null)
                    {
                        wixPropertyValue = sessionState.WixSession.Property(name);
                    }
                    else
                    {
                        wixPropertyValue = "none";
                    }

                    LogUtility.LogLine(sessionState,
                                       $"Could not get value of session property 2 \'{name}\', returning null instead. MSI session missing. Wix property value was '{wixPropertyValue}'.",
                                       "itgenmsj404");

                    return null;
                }

                string? value;

                try
                {
                    // With ignoreError false, any exception from this read leaves the method with
                    // the name and flag attached.
                    value = sessionState.MsiSession.Property(name);
                }
                catch (Exception ex) when (ignoreError)
                {
                    LogUtility.LogLine(sessionState, $"Could not get value of session property 2 \'{name}\', returning null instead. Error: {ex}",
                                       "itgenmsj112");

                    value = null;
                }

                return value;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getmsispvalue-name", name);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getmsispvalue-ignore", ignoreError);

                throw;
            }
        }

        /// <summary>
        /// Gets the value of an MSI session property 2. Used to capture extended errors and messages from Custom Actions.
        /// </summary>
        /// <param name="name">The property to get.</param>
        /// <param name="ignoreError">if set to <c>true</c> no exception on errors retrieving the value.</param>
        /// <param name="sessionState">Session state.</param>
        /// <returns>The string value or null.</returns>
        public static string? GetMsiSessionProperty2Value(SessionState? sessionState, string name, bool ignoreError = false)
        {
            try
            {
                // A null state or a missing MSI session returns null without a log line, unlike
                // GetMsiSessionPropertyValue, which logs that case.
                if (sessionState?.MsiSession == null)
                {
                    return null; // On first installation these values are not known.
                }

                string? value;

                try
                {
                    // A failure of this read becomes null plus a log line only when ignoreError is
                    // true; with the default false it propagates.
                    value = sessionState.MsiSession.Property2(name);
                }
                catch (Exception ex) when (ignoreError)
                {
                    LogUtility.LogLine(sessionState, $"Could not get value of session property 2 \'{name}\', returning null instead. Error: {ex}",
                                       "itgenmsi785");

                    value = null;
                }

                return value;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getmsisp2value-name", name);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getmsisp2value-ignore", ignoreError);

                throw;
            }
        }

        /// <summary>
        /// Gets the value of an MSI session variable.
        /// </summary>
        /// <param name="name">The variable to get.</param>
        /// <param name="ignoreError">if set to <c>true</c> no exception on errors retrieving the value.</param>
        /// <param name="sessionState">Session state.</param>
        /// <returns>The string value or null.</returns>
        public static string? GetMsiSessionVariableValue(SessionState? sessionState, string name, bool ignoreError)
        {
            try
            {
                // Same null handling as GetMsiSessionProperty2Value, but the value comes from the
                // session indexer.
                if (sessionState?.MsiSession == null)
                {
                    return null; // On first installation these values are not known.
                }

                string? value;

                try
                {
                    value = sessionState.MsiSession[name];
                }
                catch (Exception ex) when (ignoreError)
                {
                    LogUtility.LogLine(sessionState, $"Could not get value of session property \'{name}\', returning null instead. Error: {ex}",
                                       "itgenmsi784");

                    value = null;
                }

                return value;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getmsisvvalue-name", name);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getmsisvvalue-ignore", ignoreError);

                throw;
            }
        }

        /// <summary>
        /// Gets the value of an MSI or WIX session variable.
        /// </summary>
        /// <param name="name">The variable to get.</param>
        /// <param name="ignoreError">if set to <c>true</c> no exception on errors retrieving the value.</param>
        /// <param name="sessionState">Session state.</param>
        /// <returns>The string value or null.</returns>
        internal static string? GetMsiOrWixSessionVariableValue(SessionState? sessionState, string name, bool ignoreError)
        {
            try
            {
                if (sessionState == null)
                {
                    return null; // On first installation these values are not known.
                }

                // No state, or neither session, returns null without logging.
                if (sessionState.MsiSession is null && sessionState.WixSession is null)
                {
                    return null; // On first installation these values are not known (note that 'Installing = false' could not always be relied upon!).
                }

                string? value = null;

                // The MSI session is asked first. If an ignored failure happens, value stays null
                // and the WixSharp session gets a chance.
                if (sessionState.MsiSession is not null)
                {
                    try
                    {
                        value = sessionState.MsiSession[name];
                    }
                    catch (Exception ex) when (ignoreError)
                    {
                        LogUtility.LogLine(sessionState,
                                           $"Could not get value of session property \'{name}\', returning null instead. Error: {ex}",
                                           "itgenmsj111");
                    }
                }

                // Additional retrieval attempt.
                if (sessionState.WixSession is not null &&
                    string.IsNullOrEmpty(value))
                {
                    // The WixSharp session is tried only when the MSI result is null or empty. For
                    // example, an empty MSI value with a WixSharp value of abc returns abc, while
                    // an MSI value of xyz is returned without asking WixSharp. If both are empty,
                    // the WixSharp result is returned.
                    try
                    {
                        value = sessionState.WixSession?[name];
                    }
                    catch (Exception ex) when (ignoreError)
                    {
                        LogUtility.LogLine(sessionState,
                                           $"Could not get value of session property \'{name}\', returning null instead. Error: {ex}",
                                           "itgenmsj110");
                    }
                }

                return value;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getwixsvvalue-name", name);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getwixsvvalue-ignore", ignoreError);

                throw;
            }
        }

        /// <summary>
        /// Gets the value of an Wix session variable.
        /// </summary>
        /// <param name="name">The variable to get.</param>
        /// <param name="ignoreError">if set to <c>true</c> no exception on errors retrieving the value.</param>
        /// <param name="sessionState">Session state.</param>
        /// <returns>The string value or null.</returns>
        internal static string? GetWixSharpSessionVariableValue(SessionState? sessionState, string name, bool ignoreError)
        {
            try
            {
                // The early null return applies only when ignoreError is true. With ignoreError
                // false, a missing state or session still yields null through the null-conditional
                // access, so the flag only decides whether indexer exceptions are logged or
                // propagated.
                if (ignoreError)
                {
                    if (sessionState?.WixSession == null)
                    {
                        return null; // On first installation these values are not known (note that 'Installing = false' could not always be relied upon!).
                    }
                }

                string? value;

                try
                {
                    value = sessionState?.WixSession?[name];
                }
                catch (Exception ex) when (ignoreError)
                {
                    LogUtility.LogLine(sessionState,
                                       $"Could not get value of session property \'{name}\', returning null instead. Error: {ex}",
                                       "itgenmsi787");

                    value = null;
                }

                return value;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getwixsvvalue-name", name);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-getwixsvvalue-ignore", ignoreError);

                throw;
            }
        }

        /// <summary>
        /// Logs an exception and reports it to customer service.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="ex">The ex.</param>
        public static void HandleException(SessionState? sessionState, StaticValues staticValues, Exception ex)
        {
            // Logs the exception and gathers the installing user's identity and the support
            // contact from session properties. It then passes everything, plus the exception's own
            // Data, to CustomerServiceUtility.LogMessage at error level. Every property read here
            // ignores errors, so missing sessions give null fields rather than failures.
            try
            {
                string exceptionText = ex.ToString();
                
                string? stackTrace;

                // StackTrace is read in its own guard, so a failure there is logged and the report
                // goes on with null.
                try
                {
                    stackTrace = ex.StackTrace;
                }
                catch (Exception ex2)
                {
                    LogUtility.LogLine(sessionState,
                                       $"Could not get stack trace, using null instead. Error: {ex2}", "itgenmsi786");

                    stackTrace = null;
                }
                
                // Both lines go through LogLine, so they reach every enabled sink before the
                // report is built; a null stack trace is passed on as the message text.
                LogUtility.LogLine(sessionState, exceptionText, "itgenmsi101");
                LogUtility.LogLine(sessionState, stackTrace, "itgenmsi102");

                // The user name falls through three sources in order: the INSTALL_USERNONELEVATED
                // session variable, StaticValues.NonElevatedUserName, and finally the process
                // environment. The first check always passes, because the name starts out null.
                string? statedUserName = null;

                if (string.IsNullOrEmpty(statedUserName))
                {
                    statedUserName = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USERNONELEVATED", ignoreError: true);
                }

                if (string.IsNullOrEmpty(statedUserName))
                {
                    statedUserName = staticValues.NonElevatedUserName;
                }

                if (string.IsNullOrEmpty(statedUserName))
                {
                    // Well, did not want to use environment in favour of the session user information.
                    string? domainName = Environment.UserDomainName?.ToLower();
                    string? userName   = Environment.UserName?.ToLower();
                    // For example, domain BUILD and user Setup give build\setup, because both
                    // parts are lower-cased; a null part leaves the backslash next to the other
                    // part.
                    statedUserName = domainName + "\\" + userName;
                }

                // The office user fields are passed on as read, so any of them can be null.
                string? emailAddress = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_EMAIL",
                                                                         ignoreError: true);
                string? firstName = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_FIRST_NAME",
                                                                      ignoreError: true);
                string? lastName = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_LAST_NAME",
                                                                      ignoreError: true);

                OfficeUserInformation officeUserInformation = new()
                {
                    EmailAddress = emailAddress,
                    FirstName    = firstName,
                    LastName     = lastName,
                };

                // Holds up to five discovered addresses, taken from session variables numbered 1
                // to 5. A slot is added only when both its source and its email are non-empty, so
                // empty slots are skipped and the list keeps slot order.
                List<DiscoveredEmailAddress> discoveredEmailAddresses = [];

                string? discovered1Source = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_SOURCE",
                                                                               ignoreError: true);

                if (discovered1Source is not null && !string.IsNullOrEmpty(discovered1Source))
                {
                    var email = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_EMAIL", ignoreError: true);

                    if (email is not null && !string.IsNullOrEmpty(email))
                    {
                        discoveredEmailAddresses.Add(new(discovered1Source, email));
                    }
                }

                string? discovered2Source = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_SOURCE",
                                                                               ignoreError: true);

                if (discovered2Source is not null && !string.IsNullOrEmpty(discovered2Source))
                {
                    var email = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_EMAIL", ignoreError: true);

                    if (email is not null && !string.IsNullOrEmpty(email))
                    {
                        discoveredEmailAddresses.Add(new(discovered2Source, email));
                    }
                }

                string? discovered3Source = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_SOURCE",
                                                                               ignoreError: true);

                if (discovered3Source is not null && !string.IsNullOrEmpty(discovered3Source))
                {
                    var email = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_EMAIL", ignoreError: true);

                    if (email is not null && !string.IsNullOrEmpty(email))
                    {
                        discoveredEmailAddresses.Add(new(discovered3Source, email));
                    }
                }

                string? discovered4Source = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_SOURCE",
                                                                               ignoreError: true);

                if (discovered4Source is not null && !string.IsNullOrEmpty(discovered4Source))
                {
                    var email = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_EMAIL", ignoreError: true);

                    if (email is not null && !string.IsNullOrEmpty(email))
                    {
                        discoveredEmailAddresses.Add(new(discovered4Source, email));
                    }
                }

                string? discovered5Source = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_SOURCE",
                                                                               ignoreError: true);

                if (discovered5Source is not null && !string.IsNullOrEmpty(discovered5Source))
                {
                    var email = GetMsiOrWixSessionVariableValue(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL", ignoreError: true);

                    if (email is not null && !string.IsNullOrEmpty(email))
                    {
                        discoveredEmailAddresses.Add(new(discovered5Source, email));
                    }
                }

                // Fixed values: the report always names msiexec.exe, version 0.0.0 and
                // installation flag 0.
                string appName = "msiexec.exe";
                string appVersion = "0.0.0";
                int wasInstallation = 0;

                // Fetched through CustomerServiceUtility, with this method's name as a label, and
                // passed unchanged to LogMessage.
                string tiid = CustomerServiceUtility.GetCurrentDraretro(sessionState, staticValues, "HandleException");

                // Keys must be unique, because Dictionary.Add throws on a repeat. A Data key whose
                // text equals one of the seven fixed keys, or two Data keys with the same text,
                // makes the report fail and sends control to the catch below.
                Dictionary<string, object> data = [];

                // The support person's details come through GetMsiSessionProperty2Value, so they
                // are found only when an MSI session is present.
                string? supportPersonEmailAddress = GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_EMAIL_ADDRESS", ignoreError: true);
                string? supportPersonFirstName    = GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_FIRST_NAME",    ignoreError: true);
                string? supportPersonLastName     = GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_LAST_NAME",     ignoreError: true);
                string? supportPersonPhoneWork    = GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_PHONE_NUMBER",  ignoreError: true);
                string? supportPersonLanguageCode = GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_LANGUAGE_CODE", ignoreError: true);

                data.Add("draritix-support-person-email-address",   supportPersonEmailAddress);
                data.Add("draritix-support-person-first-name",      supportPersonFirstName);
                data.Add("draritix-support-person-last-name",       supportPersonLastName);
                data.Add("draritix-support-person-phone-work",      supportPersonPhoneWork);
                data.Add("draritix-support-person-language-code",   supportPersonLanguageCode);

                data.Add("exception-msg",      ex.ToString());
                data.Add("exception-stack",    stackTrace);

                // Add the data attached to the exception.
                if (ex.Data is not null)
                {
                    foreach (DictionaryEntry dictionaryEntry in ex.Data)
                    {
                        // Data keys are turned into text with ToString, and values are kept as
                        // objects.
                        data.Add(dictionaryEntry.Key.ToString(), dictionaryEntry.Value);
                    }
                }

                // The report carries the exception text and the message code itgenmsi019 alongside
                // the data dictionary.
                CustomerServiceUtility.LogMessage(sessionState, staticValues, LoggingLevel.Error, statedUserName, officeUserInformation,
                                                  discoveredEmailAddresses, appName, appVersion, wasInstallation, tiid, "itgenmsi019", exceptionText, data);
            }
            catch (Exception ex2)
            {
                // On failure, the original exception's Data is passed to
                // StaticValues.DecorateLogData when staticValues is not null. The original message
                // is attached to the new failure, and that new failure is the one rethrown.
                staticValues?.DecorateLogData(sessionState, ex.Data);
                
                ex2.Data.AddOrKeepUntyped(sessionState, "draritix-log-handleex-exception-text", ex?.Message);

                throw;
            }
        }

        public static void ConfigureLogging(SessionState? sessionState, string logFileFolder, string logFileName,
                                            string msiLogFileFolder, string msiLogFileName)
        {
            try
            {
                // Logged before the folder and name are set, so on the first configuration this
                // line and everything before it stay queued. The next LogLine then flushes the
                // whole backlog, header included, because the flush timer has not started yet.
                LogUtility.LogLine(sessionState, "Logging start on '" + logFileName + "' in folder '" + logFileFolder + "'.", "itgenmsi343");

                // Nothing else in this class changes these, so a second call sends later flushes
                // to the new file, while lines already written stay in the old one.
                LogFileFolder = logFileFolder;
                LogFileName   = logFileName;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-configure-file-folder", logFileFolder);
                ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-configure-file-name", logFileName);

                throw;
            }
        }

        /// <summary>
        /// Logs each line as its own entry with linePrefix in front; a null or empty array does
        /// nothing. The first failing line stops the loop, and its exception carries that line, its
        /// zero-based position and the message code.
        /// </summary>
        public static void LogLines(SessionState? sessionState, string linePrefix, string[] lines, string messageCode)
        {
            if (lines is not null && lines.Any())
            {
                try
                {
                    int lineCount = 0;

                    foreach (var line in lines)
                    {
                        try
                        {
                            LogUtility.LogLine(sessionState, linePrefix + line, messageCode);
                        }
                        catch (Exception ex)
                        {
                            ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-message-txt", line);
                            ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-message-code", messageCode);
                            ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-position", lineCount);

                            throw;
                        }

                        lineCount++;
                    }
                }
                catch (Exception ex)
                {
                    // The outer catch adds the array length to the same exception, so together
                    // with the position it shows how far the batch got.
                    ex.Data.AddOrKeepUntyped(sessionState, "draritix-log-line-count", lines.Length);

                    throw;
                }
            }
        }

        /// <summary>
        /// Writes each ex.Data entry as a separate key: value line under the same message code; a
        /// null exception logs nothing. For example, a Data entry draritix-log-append-path holding
        /// a path becomes one line with that key, a colon and the path.
        /// </summary>
        public static void LogData(SessionState? sessionState, Exception ex, string messageCode)
        {
            if (ex is not null &&
                ex.Data is not null)
            {
                foreach (DictionaryEntry dictionaryEntry in ex.Data)
                {
                    LogLine(sessionState, dictionaryEntry.Key + ": " + dictionaryEntry.Value, messageCode);
                }
            }
        }
    }
}
