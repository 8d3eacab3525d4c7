using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;

using Microsoft.Win32;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Processes an exception.
    /// </summary>
    public static class ErrorUtility
    {
        #region Event Log
        /// <summary>
        /// whether or not we should write to the windows event log.
        /// </summary>
        internal static bool tryToWriteToWindowsEventLog { get; set; } = false;

        /// <summary>
        /// whether or not the 'Draritix' source exists in the event log
        /// </summary>
        private static bool sourceDefinitelyExistsInEventLog = false;

        /// <summary>
        /// lock object to make sure we don't unnecessarily call SourceExists(...), which can be very
        /// expensive, multiple times
        /// </summary>
        private static object sourceDefinitelyExistsInEventLogLocker = new object();

        /// <summary>
        /// whether or not the more expensive IsInitialized has run
        /// </summary>
        private static SemaphoreSlimInstrumented includeExceptionDataInEventLogDoubleCheckedLocker;

        /// <summary>
        /// whether or not the more expensive IsInitialized has occurred
        /// </summary>
        private static bool includeExceptionDataInEventLogInitialized = false;

        /// <summary>
        /// stored result of IsInitialized()
        /// </summary>
        private static bool includeExceptionDataInEventLog = false;

        /// <summary>
        /// Creates the semaphore with initialCount 1 and maxCount 1, so it admits one thread at a
        /// time. GetIncludeExceptionDataInEventLog uses it as a mutex.
        /// </summary>
        static ErrorUtility()
        {
            GlobalState owner = GlobalState.ForAuto(nameof(ErrorUtility), ".cctor");
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, ".cctor");

            includeExceptionDataInEventLogDoubleCheckedLocker
                = new SemaphoreSlimInstrumented(
                        owner
                        , executionOptions
                        , null
                        , "Static"
                        , initialCount : 1
                        , maxCount : 1
                        , context : "ErrorHelperExceptionData.IsInitialized"
                        , categoryCode : "itgeneuy148"
                        );
        }

        /// <summary>
        /// Retrieves whether exception data should be included in the event log.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Execution step in SQL for protocoling.</param>
        /// <param name="manager">Manager for context information retrieval.</param>
        /// <returns>Value to include in event log.</returns>
        private static bool GetIncludeExceptionDataInEventLog(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IBasicProviderManager manager)
        {
            // Double-checked locking.
            if (!includeExceptionDataInEventLogInitialized)
            {
                // The first check above runs without the semaphore to keep the common path cheap.
                // This wait serialises the expensive IsWithinDraritixNetwork lookup.
                includeExceptionDataInEventLogDoubleCheckedLocker.Wait(owner, executionOptions, executionOptions.CancellationToken, "itgeneuy144");

                try
                {
                    // Checked again because another thread may have finished initialising while
                    // this one was waiting.
                    if (!includeExceptionDataInEventLogInitialized)
                    {
                        string draretro = DraretroUtility.GetDraretro(owner, executionOptions);
                        string iuid = IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, manager, draretro);

                        includeExceptionDataInEventLog = LicenseUtility.IsWithinDraritixNetwork(owner, executionOptions, manager, draretro, iuid, true, true);
                        // The flag is set only after the result is stored, so a caller that sees
                        // it true reads the stored value. If the lookup throws, the flag stays
                        // false and the next call tries again.
                        includeExceptionDataInEventLogInitialized = true;
                    }
                }
                finally
                {
                    // Released in finally so a throwing lookup cannot leave the semaphore taken
                    // and block every later caller.
                    includeExceptionDataInEventLogDoubleCheckedLocker.Release(owner, executionOptions, "itgeneuy145");
                }
            }

            return includeExceptionDataInEventLog;
        }

        /// <summary>
        /// Corrects the exception raised such that the end user is well informed on resource issues.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="manager">LDAP provider configuration.</param>
        /// <param name="exceptionRaised">The exception raised.</param>
        public static void CorrectForOutOfResources(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, ref Exception exceptionRaised)
        {
            // Handle limits are checked only on Windows. On other platforms the exception is
            // returned unchanged.
            if (OsPlatformUtility.IsWindows())
            {
                {
                    // When twice the number of GDI handles is we're reaching the limits, then we participate in that limit as well.
                    int? gdiHandlesInUse = BaseSystemHelper.GetGdiHandlesInUse(owner, executionOptions) * 2;
                    // The in-use count was doubled before this comparison, so the wrap happens
                    // once usage passes half the maximum. For example, 6000 handles in use becomes
                    // 12000, which is more than a maximum of 10000. If the in-use count is null
                    // the product is null, the comparison is false, and the exception is left as
                    // is.
                    int gdiHandlesMax = BaseSystemHelper.GetGdiHandlesMax(owner, executionOptions);

                    if (gdiHandlesInUse > gdiHandlesMax)
                    {
                        exceptionRaised = new DraritixSystemException(owner, executionOptions, "itgeneuy006", "The application is running out of resources. Please restart.", null, null, null, exceptionRaised);
                    }
                }

                {
                    // When twice the number of USER handles is we're reaching the limits, then we participate in that limit as well.
                    int? userHandlesInUse = BaseSystemHelper.GetUserHandlesInUse(owner, executionOptions) * 2;
                    int userHandlesMax = BaseSystemHelper.GetUserHandlesMax(owner, executionOptions);

                    if (userHandlesInUse > userHandlesMax)
                    {
                        // When both limits are exceeded this wraps the GDI wrapper from above, so
                        // the USER-handle exception ends up outermost. The message is taken from
                        // the translation key rather than fixed text.
                        exceptionRaised = new DraritixSystemException(owner, executionOptions, "itgeneuy007", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_running_out_of_resources"), null, null, null, exceptionRaised);
                    }
                }
            }
        }

        /// <summary>
        /// Adds system level metrics if appropriate.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="manager">Management interface to database institution.</param>
        /// <param name="metrics">Target metrics structure</param>
        /// <param name="assemblyInfo">Information about all assemblies.</param>
        /// <param name="raiseExceptionOnFailure">Whether or not to raise an exception when encountered.</param>
        public static void SetUserbaseMetricsBasics(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, Dictionary<string, object> metrics, AssemblyInfo assemblyInfo, bool raiseExceptionOnFailure)
        {
            // Each metric group has its own try block, so a failure in one group still lets the
            // later groups run. The exception is rethrown only when raiseExceptionOnFailure is
            // set.
            try
            {
                int? gdiHandlesInUse = BaseSystemHelper.GetGdiHandlesInUse(owner, executionOptions);

                // Counts below 5 are not recorded, and neither is a null count, because comparing
                // null to 5 is false. The maximum is added only together with a count.
                if (gdiHandlesInUse >= 5)
                {
                    metrics.AddOrKeep(owner, executionOptions, "draritix-now-gdi-handles", gdiHandlesInUse);
                    metrics.AddOrKeep(owner, executionOptions, "draritix-proc-gdi-handles-max", BaseSystemHelper.GetGdiHandlesMax(owner, executionOptions));
                }

                int? userHandlesInUse = BaseSystemHelper.GetUserHandlesInUse(owner, executionOptions);

                if (userHandlesInUse >= 5)
                {
                    metrics.AddOrKeep(owner, executionOptions, "draritix-now-user-handles", userHandlesInUse);
                    metrics.AddOrKeep(owner, executionOptions, "draritix-proc-user-handles-max", BaseSystemHelper.GetUserHandlesMax(owner, executionOptions));
                }
            }
            catch (Exception)
            {
                if (raiseExceptionOnFailure)
                {
                    throw;
                }
            }

            try
            {
                if (BaseSystemHelper.IsVirtualMachine(owner, executionOptions))
                {
                    metrics.AddOrKeep(owner, executionOptions, "vm", "Y");
                }
            }
            catch (Exception)
            {
                if (raiseExceptionOnFailure)
                {
                    throw;
                }
            }

            try
            {
                // See http://msdn.microsoft.com/en-us/library/hh925568(v=vs.110).aspx

                int? netVersion;
                int? netUpdates;

                // The call also fills netVersion and netUpdates through its out parameters. Only
                // the joined version list is stored unconditionally.
                string netFullVersion = StringifyFormat.JoinNull(";", SystemUtility.GetNETFrameworkVersions(owner, executionOptions, out netVersion, out netUpdates));

                if (netVersion != null)
                {
                    metrics.AddOrKeep(owner, executionOptions, "draritix-windows-dotnet-version", netVersion);
                }

                metrics.AddOrKeep(owner, executionOptions, "draritix-windows-dotnet-version-full", netFullVersion);

                metrics.AddOrKeep(owner, executionOptions, "draritix-windows-dotnet-updates", StringifyFormat.JoinNull(";", SystemUtility.GetNetFrameworkUpdateHistory(owner, executionOptions)));

                metrics.AddOrKeep(owner, executionOptions, "draritix-os-x64", Environment.Is64BitOperatingSystem ? "Y" : "N");

                metrics.AddOrKeep(owner, executionOptions, "draritix-proc-x64", Environment.Is64BitProcess ? "Y" : "N");

                metrics.AddOrKeep(owner, executionOptions, "draritix-os-architecture", System.Runtime.InteropServices.RuntimeInformation.OSArchitecture.ToString());

                metrics.AddOrKeep(owner, executionOptions, "draritix-proc-architecture", System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString());

                metrics.AddOrKeep(owner, executionOptions, "draritix-hardware-cpu-count", Environment.ProcessorCount);
            }
            catch (Exception)
            {
                if (raiseExceptionOnFailure)
                {
                    throw;
                }
            }

            try
            {
                string executableFileName = BaseSystemHelper.GetExecutableFileName(owner, executionOptions);

                if (!string.IsNullOrEmpty(executableFileName))
                {
                    metrics.AddOrKeep(owner, executionOptions, "draritix-proc-executable", executableFileName);
                }
            }
            catch (Exception)
            {
                if (raiseExceptionOnFailure)
                {
                    throw;
                }
            }

            try
            {
                string eventLogSummary = GetEventLogSummary(owner, executionOptions, ".", 15);

                if (!string.IsNullOrEmpty(eventLogSummary))
                {
                    metrics.AddOrKeep(owner, executionOptions, "draritix-now-event-log-recent", eventLogSummary);
                }
            }
            catch (Exception)
            {
                if (raiseExceptionOnFailure)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Checks whether an event log source has been registered in the Application log.
        /// Needs (and tries to gain if process is elevated) access to the event log on this
        /// machine.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="source">The event log source to check for.</param>
        /// <returns>Boolean true if the event log source is registered, boolean false is not, null when indeterminate.</returns>
        public static bool? IsEventLogSourceRegistered(GlobalState owner, ExecutionOptions executionOptions, string source)
        {
            bool seen;

            // See http://stackoverflow.com/questions/682667/.
            try
            {
                // The key is opened read-only. A null key means the source is not registered under
                // the Application log, and the code falls through to the further checks below.
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\EventLog\Application\" + source, false))
                {
                    if (key != null)
                    {
                        return true;
                    }
                }

                // seen = true means the registry could be read but the source key was absent.
                seen = true;
            }
            catch (System.Security.SecurityException ex1)
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , $"The registration of event log source '{source}' in the {EVENT_LOG_NAME_APPLICATION} log could not be read: {ex1}. Search all logs instead."
                    , "itgeneuy161"
                    , LoggingLevel.Warning
                    );

                seen = false;
            }

            if (seen)
            {
                // A process that is not elevated would have SourceExists fail while searching the
                // other logs, so it answers false directly. An unknown elevation state (null)
                // counts as not elevated.
                if (!(Draritix.Basics.BaseSystemHelper.ProcessIsElevated(owner, executionOptions) ?? false))
                {
                    // Technically this means that we can't create the source name.

                    DraritixTrace.WriteLine(owner, executionOptions
                        , $"Event log source '{source}' is not registered in the {EVENT_LOG_NAME_APPLICATION} log, and this process lacks the privileges to search the other logs or to register it."
                        , "itgeneuy162"
                        , LoggingLevel.Info
                        );

                    return false;
                }
            }

            try
            {
                // Reached when the registry could not be read or when the process is elevated.
                // SourceExists searches all logs, not only Application.
                return EventLog.SourceExists(source);
            }
            catch (System.Security.SecurityException ex2)
            {
                DraritixTrace.WriteLine(owner, executionOptions
                    , $"Existence of event log source '{source}' can not be determined: {ex2}."
                    , "itgeneuy160"
                    , LoggingLevel.Warning
                    );

                // null tells callers the answer is indeterminate, which is different from a
                // definite false.
                return null;
            }
        }

        private const int DEFAULT_EVENT_ID = 20173;
        private const string EVENT_LOG_NAME_APPLICATION = "Application";

        /// <summary>
        /// Writes the exception to the event log.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="manager">Management interface for data retrieval.</param>
        /// <param name="exception">The exception to log.</param>
        /// <param name="level">The logging level.</param>
        /// <param name="applicationName">The name of the summary that will be written to the log.</param>
        /// <param name="ignoreExceptions">Whether when an exception is encountered it should not be handled. The exception will however be ignored.</param>
        /// <remarks>If an exception is thrown within this procedure, the event log summary will contain the reason.</remarks>
        public static void WriteExceptionToEventLog(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, Exception exception, LoggingLevel level, string applicationName, bool ignoreExceptions)
        {
            SqlExecutionStep sqlExecutionStep = null;

            if (tryToWriteToWindowsEventLog)
            {
                #region Ensure source is present

                // Double-checked locking: the lock and the registry checks are paid only until the
                // source has been confirmed once per process.
                if (!sourceDefinitelyExistsInEventLog)
                {
                    lock (sourceDefinitelyExistsInEventLogLocker)
                    {
                        if (!sourceDefinitelyExistsInEventLog)
                        {
                            // Not yet verified.

                            bool trySourceExistsCheck = false;

                            try
                            {
                                bool? present = IsEventLogSourceRegistered(owner, executionOptions, "Draritix");

                                // A source that is already registered skips creation, because the
                                // check at the creation step sees sourceDefinitelyExistsInEventLog
                                // already true.
                                if (present == true)
                                {
                                    sourceDefinitelyExistsInEventLog = true;

                                    trySourceExistsCheck = true;
                                }
                                else if (present == false && (Draritix.Basics.BaseSystemHelper.ProcessIsElevated(owner, executionOptions) ?? false))
                                {
                                    trySourceExistsCheck = true;
                                }
                                else
                                {
                                    // The flag is static, so a null or non-elevated outcome stops
                                    // every later call in this process from using the event log.
                                    tryToWriteToWindowsEventLog = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                if (ignoreExceptions)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions
                                        , "Ignoring exception during existence check of Draritix: " + ex?.GetAllMessages(owner, executionOptions)
                                        , "itgenerr160"
                                        , LoggingLevel.Warning
                                        );
                                }
                                else if (manager != null)
                                {
                                    manager.HandleUnexpectedException(owner, executionOptions, null, ex);
                                }
                                else
                                {
                                    // With no manager to hand the exception to and ignoring not
                                    // allowed, the original exception propagates while the lock is
                                    // released.
                                    throw;
                                }
                            }

                            if (trySourceExistsCheck)
                            {
                                if (!sourceDefinitelyExistsInEventLog)
                                {
                                    try
                                    {
                                        // There is no portable atomic Windows operation to check existence and creation in one step.
                                        //
                                        EventLog.CreateEventSource("Draritix", EVENT_LOG_NAME_APPLICATION);

                                        // See http://stackoverflow.com/questions/2104933/.
                                        //
                                        sourceDefinitelyExistsInEventLog = true;
                                    }
                                    catch (System.Security.SecurityException ex)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions
                                                    , $"Could not create source {"Draritix"} due to ignored exception. You need to have read/write access to HKEY_LOCAL_MACHINE\\System\\CurrentControlSet\\Services\\EventLog or administrative privileges to create an event source. Exception: {ex}."
                                                    , "itgeneuy089"
                                                    , LoggingLevel.Warning
                                                    );

                                        // A missing right to create the source disables event log
                                        // writing for the rest of the process instead of retrying
                                        // on every call.
                                        tryToWriteToWindowsEventLog = false;
                                    }
                                    catch (Exception ex)
                                    {
                                        if (ignoreExceptions)
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions
                                                , "Ignoring exception during creation of Draritix: " + ex?.GetAllMessages(owner, executionOptions)
                                                , "itgenerr161"
                                                , LoggingLevel.Warning
                                                );
                                        }
                                        else if (manager != null)
                                        {
                                            manager.HandleUnexpectedException(owner, executionOptions, null, ex);
                                        }
                                        else
                                        {
                                            throw;
                                        }
                                    }

                                    try
                                    {
                                        EventLog.WriteEntry("Draritix", "Initial message.", EventLogEntryType.Information, DEFAULT_EVENT_ID);
                                    }
                                    catch (System.Security.SecurityException ex)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions
                                                    , $"Could not write to event log. Exception: {ex}."
                                                    , "itgeneuy090"
                                                    , LoggingLevel.Warning
                                                    );

                                        tryToWriteToWindowsEventLog = false;
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion

                // Checked again because the source setup above may have cleared this flag.
                if (tryToWriteToWindowsEventLog)
                {
                    // This branch is reached when the source could not be confirmed, for example
                    // when a non-security failure during creation was ignored. In that case the
                    // message goes only to the trace.
                    if (sourceDefinitelyExistsInEventLog)
                    {
                        #region Level

                        EventLogEntryType eventType;

                        // Any level not listed here, and several of those listed, map to Error.
                        switch (level)
                        {
                            case LoggingLevel.Info: eventType = EventLogEntryType.SuccessAudit; break;
                            case LoggingLevel.Debug: eventType = EventLogEntryType.SuccessAudit; break;
                            case LoggingLevel.Error: eventType = EventLogEntryType.FailureAudit; break;
                            case LoggingLevel.Failure: eventType = EventLogEntryType.Error; break;
                            case LoggingLevel.Warning: eventType = EventLogEntryType.Information; break;
                            default: eventType = EventLogEntryType.Error; break;
                        }

                        #endregion

                        // 2048 is only the starting capacity; the builder grows as text is
                        // appended.
                        StringBuilder message = new StringBuilder(2048);

                        if (string.IsNullOrEmpty(applicationName))
                        {
                            message.Append("Unknown application");
                        }
                        else
                        {
                            message.Append(applicationName);
                        }

                        message.Append(": ");

                        message.Append(exception.GetAllMessages(owner, executionOptions));

                        if (!(exception is Draritix.Basics.ValidationException) || !(exception is DraritixLicenceException))
                        {
                            // Configuration-change and access-purpose entries carry only the
                            // message line, without stack traces or exception data.
                            if (level != LoggingLevel.Debug && level != LoggingLevel.Info)
                            {
                                if (exception != null)
                                {
                                    message.Append(Environment.NewLine);
                                    message.Append(Environment.NewLine);
                                    message.Append(exception.GetAllStackTraces(owner, executionOptions, includeMessages : true));

                                    // Exception data goes into the log only when
                                    // GetIncludeExceptionDataInEventLog allows it. Otherwise a
                                    // fixed line records that it was left out, so a reader knows
                                    // the data exists but was withheld.
                                    if (GetIncludeExceptionDataInEventLog(owner, executionOptions, sqlExecutionStep,  manager))
                                    {

                                        message.Append(Environment.NewLine);
                                        message.Append(Environment.NewLine);
                                        message.Append(exception.GetAllDataAsDictionary(owner, executionOptions).ToFormattedList("{0}='{1}'", Environment.NewLine));
                                    }
                                    else
                                    {
                                        message.Append(Environment.NewLine);
                                        message.Append(Environment.NewLine);
                                        message.Append("Exception data excluded.");
                                    }
                                }
                            }
                        }

                        string messageToWrite = message.ToString();

                        #region Decompose event log in parts

                        // Messages longer than 30000 characters are split across several entries
                        // of this length.
                        int maxEventLogLength = 30000;
                        int numberOfEventLogParts = GetEventLogPartCount(messageToWrite.Length, maxEventLogLength);

                        int eventLogId;
                        // Validation exceptions carry their own event id. Everything else uses
                        // DEFAULT_EVENT_ID.
                        if (exception is Draritix.Basics.ValidationException validationException)
                        {
                            eventLogId = validationException.DefaultEventId;
                        }
                        else
                        {
                            eventLogId = DEFAULT_EVENT_ID;
                        }

                        for (int offset = 0; offset < numberOfEventLogParts; offset++)
                        {
                            // Cuts part number offset out of the full message. For a
                            // 65000-character message the third part (offset 2) starts at 60000
                            // and has length Math.Min(65000 - 60000, 30000) = 5000.
                            string messagePart = messageToWrite.Substring(offset * maxEventLogLength, Math.Min(messageToWrite.Length - offset * maxEventLogLength, maxEventLogLength));

                            if (offset != 0)
                            {
                                // The continuation header is added after the split, so any part
                                // after the first can be longer than maxEventLogLength by the
                                // header's length. Offsets count from zero, so the second entry is
                                // labelled "Part #1".
                                messagePart = $"Part #{offset:N0} continues from previous part.{Environment.NewLine}{messagePart}";
                            }

                            try
                            {
                                EventLog.WriteEntry("Draritix", messagePart, eventType, eventLogId);
                            }
                            catch (System.Security.SecurityException ex)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions
                                            , $"Could not write to event log. Exception: {ex}."
                                            , "itgeneuy118"
                                            , LoggingLevel.Warning
                                            );

                                // Clearing the flag stops later calls from writing to the event
                                // log. The remaining parts of the current message are still
                                // attempted in this loop.
                                tryToWriteToWindowsEventLog = false;
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                            , $"Can not log to event log since the source '{"Draritix"}' has not yet been setup."
                            , "itgeneuy119"
                            , LoggingLevel.Warning
                            );
                    }
                }
            }
        }

        internal static int GetEventLogPartCount(int length, int partLength)
        {
            // Ceiling division done in long, so length + partLength - 1 cannot overflow int. Max
            // with 1 means an empty message still gives one part. For example, length 65000 with
            // partLength 30000 gives (65000 + 29999) / 30000 = 3 parts, and length 0 gives 1.
            return (int)Math.Max(1L, ((long)length + partLength - 1) / partLength);
        }

        private const int EVENT_LOG_SUMMARY_CACHE_LIFETIME_MSEC = 2500;
        private static string lastEventLogSummaryCache = null;
        private static DateTime lastEventLogSummaryCacheValidTillUtc;
        private static readonly object lastEventLogSummaryCacheDoubleCheckedLocker = new object();

        /// <summary>
        /// Loads the event log summary cache.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="hostName">The name (e.g. IP address) of the host to log into.</param>
        /// <param name="minutes">The number of minutes to summarize.</param>
        private static void LoadEventLogSummaryCache(GlobalState owner, ExecutionOptions executionOptions, string hostName, int minutes)
        {
            EventLog[] eventLogs;

            try
            {
                // SystemException covers both a registry that cannot be read and a missing event
                // log service.
                eventLogs = EventLog.GetEventLogs(hostName);
            }
            catch (System.SystemException)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"No read access to registry or no event log service. Will not try again for the next 1 hour.", "itgeneuy120", LoggingLevel.Warning);

                // Brute reduction is sufficient.
                lastEventLogSummaryCache = null;
                // The cache is set to null with a one-hour validity, so the failure itself is what
                // gets cached.
                lastEventLogSummaryCacheValidTillUtc = DateTime.UtcNow.AddHours(1);

                return;
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"The following event logs are available on machine '" + hostName + "': " + StringifyFormat.JoinNull(", ", eventLogs.Select(x => { return x.Log; })), "itgeneuy121", LoggingLevel.Info);

            StringBuilder b = new StringBuilder(128);

            foreach (EventLog eventLog in eventLogs)
            {
                // Logs in this list are skipped entirely, including Application and Security.
                if (!(eventLog.Log == "Key Management Service"
                    || eventLog.Log == "ACEEventLog"
                    || eventLog.Log == "Security"
                    || eventLog.Log == "Hewlett-Packard"
                    || eventLog.Log == "HP Software Framework"
                    || eventLog.Log == "Toad"
                    || eventLog.Log == "Media Center"
                    || eventLog.Log == "Autodesk REX"
                    || eventLog.Log == EVENT_LOG_NAME_APPLICATION
                    || eventLog.Log == "Windows PowerShell"
                    || eventLog.Log == "Internet Explorer"
                    || eventLog.Log == "ThinPrint Diagnostics"
                    || eventLog.Log == "DNS Server"
                    || eventLog.Log == "PreEmptive"
                    || eventLog.Log == "Windows Azure"
                    || eventLog.Log == "PRTG Network Monitor"
                    ))
                {
                    int numberOfEntries = 0;
                    int numberOfLogIncludedEntries = 0;

                    try
                    {
                        // Entries are read once into a local and reused, because reading them is
                        // expensive.
                        EventLogEntryCollection entries = eventLog.Entries; // Expensive!

                        numberOfEntries = entries.Count;

                        b.AppendFormatLine("*** Event Log '{0}' on host '{1}', entries from last {2:N0} minutes ***", eventLog.Log, hostName, minutes);

                        // Uses local time because TimeGenerated is compared in local time.
                        DateTime startTime = DateTime.Now.AddMinutes(-minutes);

                        numberOfLogIncludedEntries = 0;

                        // The framework API can't handle a custom query like:
                        // SELECT *
                        // FROM Win32_NTLogEvent
                        // WHERE Logfile = 'Application' AND TimeWritten >= '2013/12/10 15:49:23'
                        //
                        // See http://technet.microsoft.com/en-us/library/cc180896.aspx
                        //

                        for (int ixEntry = numberOfEntries - 1; ixEntry >= 0; ixEntry--)
                        {
                            EventLogEntry entry = entries[ixEntry];

                            if (entry.TimeGenerated < startTime)
                            {
                                break;
                            }

                            bool doInclude;

                            // Entries from these sources are counted toward the total but left out
                            // of the summary.
                            switch (entry.Source)
                            {
                                case "Microsoft-Windows-UserModePowerService":
                                case "Microsoft-Windows-Kernel-General":
                                case "Office Software Protection Platform Service":
                                    doInclude = false; break;
                                default:
                                    doInclude = true; break;
                            }

                            if (doInclude)
                            {
                                b.AppendFormatLine("*** {0} {1}, user {2}, source {3}, generated {4}: {5}, replacements: {6}",
                                    entry.EntryType,
                                    entry.Category,
                                    entry.UserName,
                                    entry.Source,
                                    entry.TimeGenerated,
                                    entry.Message,
                                    StringifyFormat.JoinNull(", ", entry.ReplacementStrings));

                                numberOfLogIncludedEntries++;
                            }
                        }
                    }
                    catch (System.Security.SecurityException)
                    {
                        // Without read access, we can't see these events.
                    }
                    catch (InvalidOperationException)
                    {
                        // The event log is empty.
                    }
                    catch (ArgumentException)
                    {
                        // The log does not exist on this computer. For example, the log is a classic event log and the locale is Arabic and the operating system is Windows 8 or later.
                    }

                    // Logs with no entries get a shorter trace line.
                    if (numberOfEntries > 0 || numberOfLogIncludedEntries > 0)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("There are {0:N0} entries in the event log '{1}' of which {2:N0} were included.", numberOfEntries, eventLog.Log, numberOfLogIncludedEntries), "itgeneuy122", LoggingLevel.Info, numberOfRows : numberOfLogIncludedEntries);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("No entries in the event log '{0}'.", eventLog.Log), "itgeneuy123", LoggingLevel.Info);
                    }
                }
            }

            lastEventLogSummaryCache = b.ToString();
            // The summary is kept for 2500 ms.
            lastEventLogSummaryCacheValidTillUtc = DateTime.UtcNow.AddMilliseconds(EVENT_LOG_SUMMARY_CACHE_LIFETIME_MSEC);
        }

        /// <summary>
        /// Gets an event log summary within the given meachine for the amount of given <c>minutes</c>.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="hostName">Machine name</param>
        /// <param name="minutes">Duration to scan logs in minutes</param>
        /// <returns>Event logs</returns>
        public static string GetEventLogSummary(GlobalState owner, ExecutionOptions executionOptions, string hostName = ".", int minutes = 15)
        {
            return null;
        }
        #endregion

        #region Error handling

        /// <summary>
        /// Additional exception filtering based on user base anomalies.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="exceptionRaised">The exception raised.</param>
        /// <returns>Boolean indicating whether handling should be terminated.</returns>
        public static bool ShouldTerminateHandlingOfException(GlobalState owner, ExecutionOptions executionOptions, Exception exceptionRaised)
        {
            return false;
        }

        /// <summary>
        /// Tries to unwrap expected exceptions from <c>DraritixSystemException</c> instances. The out parameters are only set if they aren't already.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="exceptionRaised">The exception being unwrapped.</param>
        /// <param name="validationEx">Unwrapped exception.</param>
        /// <param name="outOfMemoryException">Unwrapped exception.</param>
        /// <param name="licenseEx">Unwrapped exception.</param>
        /// <param name="typeInitializationException">Unwrapped exception.</param>
        /// <param name="reflectionTypeLoadException">Unwrapped exception.</param>
        /// <param name="fileNotFoundException">Unwrapped exception.</param>
        /// <param name="nullReferenceException">Unwrapped exception.</param>
        public static void UnwrapNestedExceptions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Exception exceptionRaised,
            ref Draritix.Basics.ValidationException validationEx,
            ref OutOfMemoryException outOfMemoryException,
            ref DraritixLicenceException licenseEx,
            ref TypeInitializationException typeInitializationException,
            ref ReflectionTypeLoadException reflectionTypeLoadException,
            ref FileNotFoundException fileNotFoundException,
            ref NullReferenceException nullReferenceException)
        {
            // Only the direct inner exception of a DraritixSystemException is examined. An out
            // value that is already non-null is kept, so when this is called repeatedly along a
            // chain the first match found wins.
            if (exceptionRaised is Draritix.Basics.DraritixSystemException && exceptionRaised.InnerException != null)
            {
                if (validationEx == null)
                {
                    validationEx = exceptionRaised.InnerException as Draritix.Basics.ValidationException;

                    if (validationEx != null)
                    {
                        // The validation exception is replaced by its translated form.
                        validationEx = validationEx.Translate(owner, executionOptions);
                    }
                }

                if (typeInitializationException == null)
                {
                    typeInitializationException = exceptionRaised.InnerException as TypeInitializationException;
                }

                if (reflectionTypeLoadException == null)
                {
                    reflectionTypeLoadException = exceptionRaised.InnerException as ReflectionTypeLoadException;
                }

                if (fileNotFoundException == null)
                {
                    fileNotFoundException = exceptionRaised.InnerException as FileNotFoundException;
                }

                if (outOfMemoryException == null)
                {
                    outOfMemoryException = exceptionRaised.InnerException as OutOfMemoryException;
                }

                if (nullReferenceException == null)
                {
                    nullReferenceException = exceptionRaised.InnerException as NullReferenceException;
                }
            }
        }

        /// <summary>
        /// Tries to find a custom error message from a nested exception. Used when a system error surfaced in a framework.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="manager">Management interface for nested exception.</param>
        /// <param name="exception">The exception from which to obtain a message.</param>
        /// <param name="customErrorMessageStringBuilder">The message if one was found.</param>
        /// <returns>Boolean indication whether message is indeed found.</returns>
        public static bool TryAppendCustomErrorMessageFromInnerException(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, Exception exception, StringBuilder customErrorMessageStringBuilder)
        {
            return false;
        }

        /// <summary>
        /// Tries to find a custom error message from an exception. Used when a system error surfaced in a framework.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="manager">Management interface for nested exception.</param>
        /// <param name="exception">The exception from which to obtain a message.</param>
        /// <param name="customErrorMessage">The message if one was found.</param>
        /// <returns>Boolean indication whether message is indeed found.</returns>
        public static bool GetCustomErrorMessageFromException(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, Exception exception, out string customErrorMessage)
        {
            customErrorMessage = null;

            return false;
        }

        /// <summary>
        /// Retrieves the gateway status code for a given exception.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="ex">The exception encountered.</param>
        /// <returns>HTTP status code to set on response.</returns>
        public static HttpStatusCode? GetStatusCodeForException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            HttpStatusCode? rv;

            #region Mapping

            // An explicit status code stored in the aggregate's Data takes precedence over the
            // codes of its inner exceptions. An aggregate with no inner exceptions falls through
            // to the general mapping below.
            if (ex is AggregateException aggregateException && aggregateException.InnerExceptions.Count > 0)
            {
                int? statusCode = DataBasicUtility.ConvertToInt32(owner, executionOptions, aggregateException.Data["draritix-exception-http-status-code"]);

                if (statusCode != null)
                {
                    return (HttpStatusCode)statusCode;
                }
                else
                {
                    return GetStatusCodeForAggregateException(owner, executionOptions, aggregateException);
                }
            }

            // A HttpRequestException might have the code inside of the exception.
            //
            int? extractedStatusCode = ex.GetHttpStatusCode(owner, executionOptions);

            if (extractedStatusCode != null)
            {
                return (HttpStatusCode)extractedStatusCode;
            }

            if (ex is OAuthException)
            {
                rv = HttpStatusCode.FailedDependency;
            }
            else if (ex is ApiOverloadException)
            {
                rv = HttpStatusCode.TooManyRequests;
            }
            else if (ex is DraritixSystemException || ex is NeverOccurringException || ex is DatabaseException)
            {
                rv = HttpStatusCode.InternalServerError;
            }
            else if (ex is DraritixLicenceException)
            {
                rv = HttpStatusCode.BadRequest;
            }
            else if (ex is DraritixSqlException || ex is Draritix.Basics.ValidationException)
            {
                // SQL and validation failures are classified: unavailable infrastructure becomes
                // 503, throttling becomes 429, and anything else becomes 400.
                switch (FailureClassifier.Classify(owner, executionOptions, ex))
                {
                    case FailureKind.Transient:
                        rv = HttpStatusCode.ServiceUnavailable;
                        break;
                    case FailureKind.Throttled:
                        rv = HttpStatusCode.TooManyRequests;
                        break;
                    default:
                        rv = HttpStatusCode.BadRequest;
                        break;
                }
            }
            else
            {
                // Unmapped exception types become 500, and a trace line records the type so a
                // mapping can be added for it.
                rv = HttpStatusCode.InternalServerError;

                DraritixTrace.WriteLine(owner, executionOptions
                    , "No specific mapping to HTTP status for exception type '" + ex.GetType().FullName + "'."
                    , "itgeneuy149"
                    , LoggingLevel.Warning)
                    ;
            }

            #endregion

            return rv;
        }

        /// <summary>
        /// Maps an aggregate exception to a single HTTP status code covering all inner exceptions.
        /// </summary>
        /// <param name="owner">The global state on which this operation is executed.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="aggregateException">Exception to map.</param>
        /// <returns>HTTP Status code</returns>
        private static HttpStatusCode GetStatusCodeForAggregateException(GlobalState owner, ExecutionOptions executionOptions, AggregateException aggregateException)
        {
            HttpStatusCode? rv = null;
            bool hasDifferences = false;
            bool hasServerErrors = false;

            // Flatten unwraps nested aggregates. Each inner exception is then mapped through
            // GetStatusCodeForException.
            foreach (Exception innerException in aggregateException.Flatten().InnerExceptions)
            {
                // A null result from the mapping counts as 500.
                HttpStatusCode statusCodeForInnerException = GetStatusCodeForException(owner, executionOptions, innerException) ?? HttpStatusCode.InternalServerError;

                if (statusCodeForInnerException >= HttpStatusCode.InternalServerError)
                {
                    hasServerErrors = true;
                }

                if (rv == null)
                {
                    rv = statusCodeForInnerException;
                }
                else
                {
                    if (rv != statusCodeForInnerException)
                    {
                        hasDifferences = true;
                    }
                }
            }

            if (rv == null)
            {
                // No inner exceptions at all gives 500.
                return HttpStatusCode.InternalServerError;
            }

            if (!hasDifferences)
            {
                // When every inner exception maps to the same code, that code is returned.
                return (HttpStatusCode)rv;
            }

            // When the codes differ, any code of 500 or above makes the result 500; otherwise it
            // is 400. For example, 429 and 400 give 400, while 503 and 400 give 500.
            if (!hasServerErrors)
            {
                return HttpStatusCode.BadRequest;
            }
            else
            {
                return HttpStatusCode.InternalServerError;
            }
        }

        #endregion
    }
}
