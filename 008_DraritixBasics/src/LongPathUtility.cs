/*
 * Builds a one-time text report on whether this process accepts long file paths, at both the .NET
 * level and the Windows level, and caches it for the life of the process. EnableLongPaths makes
 * callers take turns on a lock and runs AssureLongPathStartup only while no report is cached. That
 * method probes path handling with IsLongPathAcceptedByDotNet and adds the Windows status from
 * AssureWindowsLongPathStatus, the process name and the application domain's target framework. No
 * setting is changed, so the action part of the report is always "none". An exception while
 * building the first report becomes a failure report, which is cached like a success and never
 * retried.
 */
using System;
using System.Diagnostics;
using System.IO;


namespace Draritix.Basics
{
    /// <summary>
    /// Establishes .NET long path support.
    /// </summary>
    public static class LongPathUtility
    {
        private const string LegacyCompatSwitch = "Switch.System.IO.UseLegacyPathHandling";
        private const string BlockLongPathsSwitch = "Switch.System.IO.BlockLongPaths";

        /// <summary>
        /// Guards the read and the single write of _startupReport.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Null until the first EnableLongPaths call finishes; after that it is never reset.
        /// </summary>
        private static string _startupReport;

        /// <summary>
        /// Establishes .NET long path support. Idempotent. Returns an if- and how-report.
        /// </summary>
        public static string EnableLongPaths(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Threads that arrive while the report is being built wait here and then return the
            // same cached string.
            lock (LockObject)
            {
                if (_startupReport == null)
                {
                    try
                    {
                        _startupReport = AssureLongPathStartup(owner, executionOptions);
                    }
                    catch (Exception exceptionStartup)
                    {
                        // For example, an InvalidOperationException with message "x" yields "Long
                        // paths: could not be established: InvalidOperationException: x".
                        _startupReport = "Long paths: could not be established: " + exceptionStartup.GetType().Name + ": " + exceptionStartup.Message;
                    }
                }

                return _startupReport;
            }
        }

        /// <summary>
        /// See whether this process accepts long paths without the extended-length prefix.
        /// </summary>
        public static bool IsLongPathAcceptedByDotNet()
        {
            // The temp directory plus two 150-character segments gives a path of more than 300
            // characters, which is beyond the classic 260-character Windows MAX_PATH limit.
            string probePath = Path.Combine(Path.GetTempPath(), new string('p', 150), new string('q', 150));

            try
            {
                // Only PathTooLongException counts as a refusal; any other exception propagates,
                // and during startup it ends up in the failure report.
                Path.GetFullPath(probePath);
                return true;
            }
            catch (PathTooLongException)
            {
                return false;
            }
        }

        /// <summary>
        /// Executes the establishment and produces the report.
        /// </summary>
        private static string AssureLongPathStartup(GlobalState owner, ExecutionOptions executionOptions)
        {
            bool acceptedBeforeAction = IsLongPathAcceptedByDotNet();

            string actionReport = "none";

            // Nothing is done between the two probes, so the second probe runs only when the first
            // one refused.
            bool acceptedAfterAction = acceptedBeforeAction || IsLongPathAcceptedByDotNet();

            string hostName;

            // Disposing the Process object releases its handle once the name has been read.
            using (Process currentProcess = Process.GetCurrentProcess())
            {
                hostName = currentProcess.ProcessName;
            }

            // Example: "Long paths in .NET: accepted at start, action: none, now accepted. Without
            // the \\?\ prefix in Windows: accepted. Host 'app', target framework of the
            // application domain 'unknown'."
            return "Long paths in .NET: " + (acceptedBeforeAction ? "accepted" : "refused") + " at start, action: " + actionReport +
                   ", now " + (acceptedAfterAction ? "accepted" : "refused") +
                   ". Without the \\\\?\\ prefix in Windows: " + AssureWindowsLongPathStatus(owner, executionOptions) + ". Host '" +
                   hostName + "', target framework of the application domain '" +
                   (AppDomain.CurrentDomain.SetupInformation.TargetFrameworkName ?? "unknown") + "'.";
        }

        /// <summary>
        /// Reports the Windows-level acceptance status, without requesting any change.
        /// </summary>
        private static string AssureWindowsLongPathStatus(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns before the native call, so non-Windows hosts never look up the entry point.
            if (!OsPlatformUtility.IsWindows())
            {
                return "not applicable";
            }

            try
            {
                // Any nonzero return value counts as enabled.
                return BaseSystemHelper.NativeMethods.IsLongPathsEnabled() != 0 ? "accepted" : "refused";
            }
            catch (EntryPointNotFoundException)
            {
                // A missing entry point in the native library is reported as a refusal and does
                // not surface as an error.
                return "refused, Windows predates version 1607";
            }
        }
    }
}
