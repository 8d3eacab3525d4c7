/*
 * Keeps process-wide trace state for the default context and the helpers around it: an optional
 * file appender, flags and UTC timestamps for initialization, and a queue of pending trace
 * entries. GetStatusLines gathers label/value pairs describing the process, OS, license and
 * top-level assembly for status output. ReinitializeWhenNeeded runs at most once per 500 ms
 * window, and only after tracing was ever initialized and a listener reset is flagged does it call
 * Reinitialize. Reinitialize clears Initialized under a lock and then calls Initialize again. All
 * state is static and shared across threads, so folder creation, the reset and the queue each
 * guard their shared data with a lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Utility methods for traces in a default context.
    /// 
    /// See also <see cref="DraritixTrace"/>.
    /// </summary>
    public partial class TraceUtility
    {
        /// <summary>
        /// Appender for the current trace file; null when not tracing to a file, which
        /// TraceFileNamePath reports as null.
        /// </summary>
        private static CachedFileAppender _logFile = null;
        /// <summary>
        /// Serializes folder creation in EnsureFolder so concurrent callers do not both trace and
        /// create the same folder.
        /// </summary>
        private static readonly object MainLock = new object();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static bool _logToFile = false;

        /// <summary>
        /// Names of the environment variables for trace settings; GetStatusLines reports the
        /// current values of the first two.
        /// </summary>
        private const string LogToFileName            = "DRARITIX_TRACE_TO_FILE";
        private const string LogFolderName            = "DRARITIX_TRACE_FOLDER";
        private const string LogDeleteAgeName         = "DRARITIX_TRACE_DELETE_AGE_SEC";
        private const string LogToCloudWatchName      = "DRARITIX_TRACE_TO_CLOUDWATCH";

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static bool _initialized = false;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static bool _everInitialized = false;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static DateTime? _initializationStartedUtc = null;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static DateTime? _firstInitializationStartedUtc = null;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static DateTime? _initializationFinishedUtc = null;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static DateTime? _firstInitializationFinishedUtc = null;

        /// <summary>
        /// Backs InitializationCount; it has a private setter, so only members of this class change
        /// it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static int _initializationCount = 0;

        /// <summary>
        /// Has a single slot; Reinitialize uses this object as the target of a lock statement
        /// rather than through Wait/Release.
        /// </summary>
        private static SemaphoreSlim _initializeSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// UTC time of the last throttled check in ReinitializeWhenNeeded; null until the first
        /// check, which always runs.
        /// </summary>
        private static DateTime? _reinitializeWhenNeededLast = null;
        /// <summary>
        /// Width of the throttle window; e.g. last check at 12:00:00.000, a call at .400 gives 400
        /// &gt; 500 false and is skipped, a call at .600 runs.
        /// </summary>
        private const int ReinitializeWhenNeededMilliseconds = 500;

        /// <summary>
        /// Prefix and extension used to build trace file names; the extension marks
        /// newline-delimited JSON.
        /// </summary>
        private const string TraceFileNamePrefix = "draritix-trace-";
        private const string TraceFileNameExtension = ".ndjson";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly string _prefixDisableListener = ConnectionDebugListener.PrefixDisableListener;

        private static bool _isSetUp = false;
        private static List<string> _registeredNames = new List<string>();
        private static bool _isRegistered = false;
        /// <summary>
        /// Owner object created for this class's name, shared by the static members of this class.
        /// </summary>
        private static readonly GlobalState _owner = GlobalState.ForMethod(nameof(TraceUtility));
        private static readonly ExecutionOptions _executionOptions = null;
        private static string _currentTraceFolder;
        private static readonly object _fileLock = new object();

        /// <summary>
        /// Path of the file currently traced to, if any.
        /// </summary>
        public static string TraceFileNamePath
        {
            get
            {
                // Two-level null check: an appender can exist without an open cached file, and
                // both cases yield null.
                if (_logFile == null)
                {
                    return null;
                }
                else
                {
                    CachedFile cachedFile = _logFile.CachedFile;

                    return cachedFile == null ? null : cachedFile.FileName;
                }
            }
        }

        /// <summary>
        /// Builds an ordered list of label/value pairs; some entries appear only when their
        /// subsystem is resolved or the value is present, so the count and positions of lines vary
        /// between calls.
        /// </summary>
        public static List<Tuple<string, string>> GetStatusLines(GlobalState owner, ExecutionOptions executionOptions)
        {
            List<Tuple<string, string>> statusLines = new List<Tuple<string, string>>();

            string executableFileName = BaseSystemHelper.ExecutableFileName;

            statusLines.Add(new Tuple<string, string>("Customer service API", string.Format("{0}", CustomerServiceClientUtility.GetIsCustomerServiceApi(owner, executionOptions))));
            statusLines.Add(new Tuple<string, string>("Process ID", string.Format("{0}", BaseSystemHelper.CurrentProcessId)));
            statusLines.Add(new Tuple<string, string>("Parent process ID", string.Format("{0}", BaseSystemHelper.ParentProcessId)));
            statusLines.Add(new Tuple<string, string>("Parent executable", BaseSystemHelper.ParentExecutableFileName));
            statusLines.Add(new Tuple<string, string>("Current directory", Directory.GetCurrentDirectory()));
            statusLines.Add(new Tuple<string, string>("Command line", Environment.CommandLine));
            statusLines.Add(new Tuple<string, string>("Machine name", DeviceInfoUtility.MachineNameFull));
            statusLines.Add(new Tuple<string, string>("OS version", string.Format("{0}", BaseSystemHelper.OSVersion)));
            statusLines.Add(new Tuple<string, string>("OS platform", OsPlatformUtility.OSPlatformName ?? ""));

            // The helper platform line is added only once the system helper is resolved, so it is
            // absent early in startup.
            if (Helpers.SystemIsResolved)
            {
                statusLines.Add(new Tuple<string, string>("Helper platform", Helpers.System.HelperPlatform ?? ""));
            }

            statusLines.Add(new Tuple<string, string>("Is Windows", string.Format("{0}", OsPlatformUtility.IsWindows)));
            statusLines.Add(new Tuple<string, string>("Is Linux", string.Format("{0}", OsPlatformUtility.IsLinux)));
            statusLines.Add(new Tuple<string, string>("Is OSX", string.Format("{0}", OsPlatformUtility.IsOSX)));
            statusLines.Add(new Tuple<string, string>("User name", Environment.UserName));
            statusLines.Add(new Tuple<string, string>("64-bit operating system", string.Format("{0}", Environment.Is64BitOperatingSystem)));
            statusLines.Add(new Tuple<string, string>("Executable", executableFileName));

            int numberOfLicenseValidations = SoftLicenseValidation.NumberOfLicenseValidations;

            statusLines.Add(new Tuple<string, string>("Number of license validations", string.Format("{0}", numberOfLicenseValidations)));

            // First and last validation times are listed only after at least one license
            // validation has happened.
            if (numberOfLicenseValidations != 0)
            {
                statusLines.Add(new Tuple<string, string>("First license validation (UTC)", string.Format("{0}", SoftLicenseValidation.FirstLicenseValidationStartUtc)));
                statusLines.Add(new Tuple<string, string>("Last license validation (UTC)", string.Format("{0}", SoftLicenseValidation.LastLicenseValidationStartUtc)));
            }

            if (Helpers.LicenseIsResolved)
            {
                // The license contract code is queried only when the license helper is resolved.
                statusLines.Add(new Tuple<string, string>("License contract code", DraritixLicenseManager.GetCurrentLicenseContractCode(owner, executionOptions, true, false)));
            }

            if (Helpers.DraretroIsResolved)
            {
                statusLines.Add(new Tuple<string, string>("DRARETRO", Helpers.Draretro.Draretro));
            }

            statusLines.Add(new Tuple<string, string>("64-bit process", string.Format("{0}", Environment.Is64BitProcess)));
            statusLines.Add(new Tuple<string, string>("Runs within mashup", string.Format("{0}", BaseSystemHelper.RunsWithinMashup(owner, executionOptions, executableFileName))));

            // The assembly block is skipped entirely until AssemblyInfo is initialized; inside it,
            // short description, build status, build date and build tag are added only when set.
            if (AssemblyInfo.IsInitialized)
            {
                AssemblyInfo assemblyInfo = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions, true);

                statusLines.Add(new Tuple<string, string>("Product", assemblyInfo.Product));
                statusLines.Add(new Tuple<string, string>("Description", assemblyInfo.Description));

                if (!string.IsNullOrEmpty(assemblyInfo.DescriptionShort))
                {
                    statusLines.Add(new Tuple<string, string>("Short description", assemblyInfo.DescriptionShort));
                }

                statusLines.Add(new Tuple<string, string>("Copyright", assemblyInfo.Copyright));
                statusLines.Add(new Tuple<string, string>("Trademark", assemblyInfo.Trademark));
                statusLines.Add(new Tuple<string, string>("Configuration", assemblyInfo.Configuration));
                statusLines.Add(new Tuple<string, string>("Location", AssemblyInfo.GetTopLevelAssemblyLocation(owner, executionOptions)));
                statusLines.Add(new Tuple<string, string>("Version", assemblyInfo.GetVersionFourDigits(owner, executionOptions)));
                statusLines.Add(new Tuple<string, string>("Version label", assemblyInfo.VersionLabel));

                if (!string.IsNullOrEmpty(assemblyInfo.BuildStatus))
                {
                    statusLines.Add(new Tuple<string, string>("Build status", assemblyInfo.BuildStatus));
                }

                if (assemblyInfo.BuildDateUtc.HasValue)
                {
                    statusLines.Add(new Tuple<string, string>("Build date (UTC)", string.Format("{0}", assemblyInfo.BuildDateUtc)));
                }

                if (!string.IsNullOrEmpty(assemblyInfo.BuildTag))
                {
                    statusLines.Add(new Tuple<string, string>("Build tag", assemblyInfo.BuildTag));
                }
            }

            // Values come from GetMostAccurateValueOfEnvironmentVariable and may be null when a
            // variable is not set.
            statusLines.Add(new Tuple<string, string>("Environment variable " + LogToFileName, BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(LogToFileName)));
            statusLines.Add(new Tuple<string, string>("Environment variable " + LogFolderName, BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(LogFolderName)));

            return statusLines;
        }

        /// <summary>
        /// No-op for null or empty paths; otherwise creates the folder if it is missing, and on
        /// failure tags the exception and rethrows it.
        /// </summary>
        private static void EnsureFolder(GlobalState owner, ExecutionOptions executionOptions, string folder)
        {
            try
            {
                if (!string.IsNullOrEmpty(folder))
                {
                    // Double-checked creation: the outer check avoids taking the lock on the
                    // common path, and the inner re-check under MainLock keeps a second thread
                    // from tracing and creating the same folder again.
                    if (!Directory.Exists(folder))
                    {
                        lock (MainLock)
                        {
                            if (!Directory.Exists(folder))
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Create parent folders for file path '{0}'.", folder), "ensureParentFolder.Create", null, null, (int?)null, (long?)null, (string)null, (string)null, (string)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null);

                                // CreateDirectory also creates any missing parent folders on the
                                // path.
                                DirectoryInfo dirInfo = Directory.CreateDirectory(folder);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Attaches the folder and its directory information to the exception's Data before
                // the bare throw, which keeps the original stack trace.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "folderToCreate", folder, false);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "directoryInfo", FileUtility.GetDirectoryInfo(owner, executionOptions, folder), false);

                throw;
            }
        }

        /// <summary>
        /// Writes only a start-of-cleanup trace line; if that write throws, the error is traced
        /// once more, and that second write is not guarded.
        /// </summary>
        public static void Cleanup(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Trace cleanup initiated.", "Cleanup.start", null, null, (int?)null, (long?)null, (string)null, (string)null, (string)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null);
            }
            catch (Exception x)
            {
                DraritixTrace.WriteLine(owner, executionOptions, string.Format("Failed to start Draritix Trace Cleanup: '{0}'.", x), "Cleanup.failed", null, null, (int?)null, (long?)null, (string)null, (string)null, (string)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null);
            }
        }

        private static bool LogToFile
        {
            get => _logToFile;
            set => _logToFile = value;
        }

        public static bool Initialized
        {
            get => _initialized;
            private set => _initialized = value;
        }

        public static bool EverInitialized
        {
            get => _everInitialized;
            private set => _everInitialized = value;
        }

        public static DateTime? InitializationStartedUtc
        {
            get => _initializationStartedUtc;
            private set => _initializationStartedUtc = value;
        }

        public static DateTime? FirstInitializationStartedUtc
        {
            get => _firstInitializationStartedUtc;
            private set => _firstInitializationStartedUtc = value;
        }

        public static DateTime? InitializationFinishedUtc
        {
            get => _initializationFinishedUtc;
            private set => _initializationFinishedUtc = value;
        }

        public static DateTime? FirstInitializationFinishedUtc
        {
            get => _firstInitializationFinishedUtc;
            private set => _firstInitializationFinishedUtc = value;
        }

        /// <summary>
        /// Number of times the trace was initialized. Highly relevant for timestamps.
        /// </summary>
        public static int InitializationCount
        {
            get => _initializationCount;
            private set => _initializationCount = value;
        }

        /// <summary>
        /// Throttled check run by callers to bring tracing back up when a listener reset is
        /// flagged; the caller's member name becomes the context.
        /// </summary>
        public static void ReinitializeWhenNeeded(GlobalState owner,
                                                  ExecutionOptions executionOptions,
                                                  IBasicProviderManager manager,
                                                  [CallerMemberName] string context = null)
        {
            // Runs only on the first call or when more than ReinitializeWhenNeededMilliseconds
            // have passed since the last check.
            if (_reinitializeWhenNeededLast == null || DateTime.UtcNow.Subtract(_reinitializeWhenNeededLast.Value).TotalMilliseconds > ReinitializeWhenNeededMilliseconds)
            {
                string usedContext;
                // The context "ProcessRemoteValue" is shown as "Remote 32" in the trace message
                // only; Reinitialize still receives the raw context.
                if (string.Equals(context, "ProcessRemoteValue"))
                {
                    usedContext = "Remote 32";
                }
                else 
                    usedContext = context;

                // After any initialization, a reset happens only when ErrorToTrace flags it;
                // before the first initialization the call only traces the LogToFile setting.
                if (EverInitialized)
                {
                    if (ErrorToTrace.ReinitializeDebugTraceListenerIsNeeded)
                    {
                        Reinitialize(owner, executionOptions, manager, context);
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, string.Format("DraritixTrace not yet initialized: Setting LogToFile = '{0}' at '{1}'.", LogToFile, usedContext), "TraceUtility.ReinitializeWhenNeeded.Initalize", null, null, (int?)null, (long?)null, (string)null, (string)null, (string)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null);
                }

                // Stamped whether or not a reset happened, so the throttle limits checks, not
                // reinitializations.
                _reinitializeWhenNeededLast = DateTime.UtcNow;
            }
        }

        public static void Reinitialize(GlobalState owner,
                                        ExecutionOptions executionOptions,
                                        IBasicProviderManager manager,
                                        [CallerMemberName] string context = null)
        {
            // When not initialized, nothing is reset; only the LogToFile setting is traced.
            if (Initialized)
            {
                // Re-checks Initialized under the lock so concurrent callers see a consistent flag
                // before it is cleared.
                lock (_initializeSemaphore)
                {
                    if (Initialized)
                    {
                        Initialized = false;
                    }
                }

                // Initialize is called outside the lock with null and true, after Initialized has
                // been cleared.
                Initialize(owner, executionOptions, manager, null, true);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, string.Format("DraritixTrace not yet initialized: Setting LogToFile = '{0}' at '{1}'.", LogToFile, context), "TraceUtility.Reinitialize", null, null, (int?)null, (long?)null, (string)null, (string)null, (string)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null, (object)null);
            }
        }

        /// <summary>
        /// Appends a trace entry to the shared queue; the lock on the list itself keeps concurrent
        /// adds from corrupting it.
        /// </summary>
        private static void addToTraceQueue(GlobalState owner, ExecutionOptions executionOptions, string message, string category)
        {
            lock (TraceQueue)
            {
                TraceQueue.Add(new TraceContext(owner, executionOptions, message, category));
            }
        }

        /// <summary>
        /// Initial capacity of 250 only presizes the list; it does not limit the number of queued
        /// entries.
        /// </summary>
        private static List<TraceContext> TraceQueue = new List<TraceContext>(250);

        /// <summary>
        /// The prefix that if present removes an object.
        /// </summary>
        public static string PrefixDisableListener => _prefixDisableListener;

        /// <summary>
        /// Describes callers from the current stack: frame 0 is this method and frame 1 is its
        /// caller, so output starts at the caller's caller; numberOfLevels 1 gives one frame, 3
        /// gives frames 2 to 4. JIT inlining can drop or shift frames.
        /// </summary>
        public static string GetOriginDescription(GlobalState owner, ExecutionOptions executionOptions, int numberOfLevels = 1)
        {
            StackTrace st = new StackTrace(true);
            StackFrame[] stackFrames = st.GetFrames();

            // Presizes the builder at about 100 characters per requested level.
            StringBuilder sb = new StringBuilder(100 * numberOfLevels);

            // With two or fewer frames there is no frame to describe and the result is empty.
            if (stackFrames.Length > 2)
                for (int i = 2; i <= 1 + numberOfLevels && i < stackFrames.Length; i++) // skip us, start at caller
                {
                    StackFrame stackFrame = stackFrames[i];

                    string fileName = stackFrame.GetFileName();

                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // Shortens the path to the part after the first "/src/", e.g.
                        // "/build/app/src/Data/X.cs" becomes "Data/X.cs"; paths with backslashes
                        // only are kept whole.
                        int idxDriverSource = fileName.IndexOf("/src/");

                        if (idxDriverSource >= 0)
                        {
                            fileName = fileName.Substring(idxDriverSource + "/src/".Length);
                        }
                    }

                    var method = stackFrame.GetMethod();

                    // Yields "SimplifiedType.Method", the bare method name when there is no
                    // declaring type, or null, which prints as "[]: ".
                    string classMethodFullName = method != null
                                                     ? (method.DeclaringType != null
                                                            ? $"{DataUtility.GetSimplifiedTypeName(owner, executionOptions, method.DeclaringType)}.{method.Name}"
                                                            : method.Name)
                                                     : null;

                    sb.Append(string.Format("[{0}]: ", classMethodFullName));

                    int lineNumber = stackFrame.GetFileLineNumber();

                    if (lineNumber != 0 || !string.IsNullOrEmpty(fileName))
                    {
                        // Format arguments are reversed: {1} is the file name and {0} the line
                        // number.
                        sb.Append(string.Format("in file '{1}' on line {0}", lineNumber, fileName ?? ""));
                    }
                }
            else
                sb = new StringBuilder();

            return sb.ToString();
        }
    }
}
