using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using Draritix.Data;

namespace Draritix.Basics;

public class TraceUtility
{
  /// <summary>
  /// 3600 * 24 * 7 = 604,800 seconds. This is used when the runtime settings give no delete age.
  /// </summary>
  public const int TRACE_FILE_DELETE_AGE_SEC_DEFAULT = 3600 * 24 * 7; // 7 Days.

  /// <summary>
  /// ReinitializeWhenNeeded does its check at most once per 500 ms, because it is also called from
  /// the first-chance exception handler, which can fire very often.
  /// </summary>
  private const long MS_MINIMUM_BETWEEN_RECHECKS = 500;
  private const string TRACE_FILE_NAME_PREFIX = "draritix-trace-";
  private const string TRACE_FILE_NAME_EXTENSION = ".ndjson";
  /// <summary>
  /// Upper bound, in milliseconds, on waiting for queued messages to reach the listeners before the
  /// trace file is switched in ApplySettings.
  /// </summary>
  private const long MS_DRAIN_TO_LISTENERS_TIMEOUT = 2000;

  private static bool logTraceToFile;
  private static bool initialized = false;
  private static bool everInitialized = false;
  private static DateTime? initializationStartedUtc = null;
  private static DateTime? firstInitializationStartedUtc = null;
  private static DateTime? initializationFinishedUtc = null;
  private static DateTime? firstInitializationFinishedUtc = null;
  private static int initializationCount;

  /// <summary>
  /// Created lazily under traceFrameLockLock and held with one slot. It serializes Initialize,
  /// Reinitialize and ApplySettings, which all replace the appender and the destination flags. It
  /// is volatile so a thread that checks it without the lock sees a fully built instance.
  /// </summary>
  private static volatile SemaphoreSlimInstrumented? traceFrameLock;
  private static object traceFrameLockLock = new object();

  private static string? nodeNameUsed;
  /// <summary>
  /// The highest part number any appender has used so far. It only grows, so a replacing appender
  /// never reuses a lower part number that file cleanup could treat as belonging to an older run.
  /// </summary>
  private static long partNumbersUsed;

  private static bool processExitHandlerAdded;
  private static readonly object processExitHandlerLock = new object();

  private static readonly object directoryCreationLock = new object();

  /// <summary>
  /// Holds messages raised during initialization, before any listener exists. Initialize replays
  /// them into the trace and then swaps in an empty list.
  /// </summary>
  private static List<TraceContext> traceContexts = new List<TraceContext>(250);

  private static bool traceDestinationDetermined = false;
  /// <summary>
  /// Raw trace lines that arrive before Initialize has chosen a destination. They are written at
  /// the top of the trace file once an appender exists.
  /// </summary>
  private static List<string> orderedReorderingMessages = new List<string>();
  private static bool hasOldReorderingMessages = false;

  private static readonly GlobalState debugTraceListenerTraceWritten = GlobalState.ForMethod("DebugTraceListener_TraceWritten");
  private static ExecutionOptions? executionOptionsTraceWritten;

  private static string? traceCacheIdPrefix;
  private static readonly object traceCacheIdLock = new object();

  public static int TraceFileDeleteAgeSec
  {
    get
    {
      return RuntimeSettings.Current.Basics.Trace.File.DeleteAgeSec ?? TRACE_FILE_DELETE_AGE_SEC_DEFAULT;
    }
  }

  private static volatile CachedFileAppender? cachedFileAppender = null;

  /// <summary>
  /// The full path name of current trace file.
  /// </summary>
  public static string TraceFileNamePath
  {
    get
    {
      // Returns null when no appender exists or it has no current file, for example when trace
      // does not go to a file.
      return cachedFileAppender == null ? null : cachedFileAppender.CachedFile?.FileNameWriting;
    }
  }

  /// <summary>
  /// Get status lines.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <returns>Status lines.</returns>
  public static List<Tuple<string, string, string>> GetStatusLines(GlobalState owner, ExecutionOptions executionOptions)
  {
    List<Tuple<string, string, string>> result = new List<Tuple<string, string, string>>();

    string processExecutable = BaseSystemHelper.GetExecutableFileName(owner, executionOptions);

    result.Add(new Tuple<string, string, string>("Customer Service API Process", $"{CustomerServiceClientUtility.GetIsCustomerServiceApi(owner, executionOptions)}", "itgentuy051"));
    result.Add(new Tuple<string, string, string>("License Service API Process", $"{CustomerServiceClientUtility.GetIsLicenseServiceApi(owner, executionOptions)}", "itgentuy111"));

    result.Add(new Tuple<string, string, string>("Process ID", $"{BaseSystemHelper.GetCurrentProcessId(owner, executionOptions)}", "itgentuy052"));
    result.Add(new Tuple<string, string, string>("Process UID", $"{GlobalState.ProcessUid}", "itgentuy088"));
    result.Add(new Tuple<string, string, string>("Parent Process ID", $"{BaseSystemHelper.GetParentProcessId(owner, executionOptions)}", "itgentuy053"));
    result.Add(new Tuple<string, string, string>("Parent Process Executable", BaseSystemHelper.GetParentExecutableFileName(owner, executionOptions), "itgentuy054"));

    result.Add(new Tuple<string, string, string>("Working Directory", Directory.GetCurrentDirectory(), "itgentuy055"));
    result.Add(new Tuple<string, string, string>("Command Line", Environment.CommandLine, "itgentuy056"));

    result.Add(new Tuple<string, string, string>("Machine Full Name", DeviceInfoUtility.MachineNameFull, "itgentuy057"));
    result.Add(new Tuple<string, string, string>("Operating system version", $"{BaseSystemHelper.GetOSVersion(owner, executionOptions)}", "itgentuy058"));
    result.Add(new Tuple<string, string, string>("Operating system platform", $"{OsPlatformUtility.GetOSPlatformName(owner, executionOptions)}", "itgentuy059"));

    bool isWindows = OsPlatformUtility.IsWindows();
    bool isLinux = OsPlatformUtility.IsLinux();
    bool isMac = OsPlatformUtility.IsMacOS();

    result.Add(new Tuple<string, string, string>("- Is Windows", $"{isWindows}", "itgentuy060"));
    result.Add(new Tuple<string, string, string>("- Is Linux", $"{isLinux}", "itgentuy061"));
    result.Add(new Tuple<string, string, string>("- Is macOS", $"{isMac}", "itgentuy062"));

    result.Add(new Tuple<string, string, string>("Operating system user", Environment.UserName, "itgentuy063"));
    result.Add(new Tuple<string, string, string>("64-bit Operating system", $"{Environment.Is64BitOperatingSystem}", "itgentuy064"));

    result.Add(new Tuple<string, string, string>("Process Executable", processExecutable, "itgentuy065"));

    int numberOfLicenseValidations = LicenseUtility.NumberOfLicenseValidations;
    result.Add(new Tuple<string, string, string>("#License Checks", $"{numberOfLicenseValidations:N0}", "itgentuy066"));

    // The first and last check moments are listed only once at least one check has run.
    if (numberOfLicenseValidations != 0)
    {
      result.Add(new Tuple<string, string, string>("First License Check", $"{LicenseUtility.FirstLicenseValidationStartUtc} (UTC)", "itgentuy067"));
      result.Add(new Tuple<string, string, string>("Last License Check", $"{LicenseUtility.LastLicenseValidationStartUtc} (UTC)", "itgentuy068"));
    }

    LicenseInfo? licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

    result.Add(new Tuple<string, string, string>("License Contract Code", licenseInfo?.LicenseContractCode, "itgentuy069"));

    result.Add(new Tuple<string, string, string>("DRARETRO", DraretroUtility.GetDraretro(owner, executionOptions), "itgentuy070"));

    result.Add(new Tuple<string, string, string>("Process Architecture", $"{RuntimeInformation.ProcessArchitecture}", "itgentuy071"));
    result.Add(new Tuple<string, string, string>("Within Power BI or Power Query", $"{BaseSystemHelper.RunsWithinMashup(owner, executionOptions, processExecutable)}", "itgentuy072"));
    result.Add(AiAgentUtility.GetStatusLine());

    result.AddRange(InstallationEnvironmentUtility.GetStatusLines(owner, executionOptions));

    if (AssemblyInfo.IsInitialized)
    {
      AssemblyInfo? ai = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions, true);

      if (ai != null)
      {
        result.Add(new Tuple<string, string, string>("Product", ai.Product, "itgentuy073"));
        result.Add(new Tuple<string, string, string>("Description", ai.Description, "itgentuy074"));

        if (!string.IsNullOrEmpty(ai.DescriptionShort))
        {
          result.Add(new Tuple<string, string, string>("Description Short", ai.DescriptionShort, "itgentuy075"));
        }

        result.Add(new Tuple<string, string, string>("Copyright", ai.Copyright, "itgentuy076"));
        result.Add(new Tuple<string, string, string>("Trademark", ai.Trademark, "itgentuy077"));
        result.Add(new Tuple<string, string, string>("Configuration", ai.Configuration, "itgentuy078"));
        result.Add(new Tuple<string, string, string>("File Location", AssemblyInfo.GetTopLevelAssemblyLocation(owner, executionOptions), "itgentuy079"));
        result.Add(new Tuple<string, string, string>("File Version", ai.GetVersionFourDigits(owner, executionOptions), "itgentuy080"));
        result.Add(new Tuple<string, string, string>("File Version Label", ai.VersionLabel, "itgentuy081"));
        if (!string.IsNullOrEmpty(ai.BuildStatus))
        {
          result.Add(new Tuple<string, string, string>("Build Status", ai.BuildStatus, "itgentuy082"));
        }

        if (ai.BuildDateUtc.HasValue)
        {
          result.Add(new Tuple<string, string, string>("Build Date (UTC)", $"{ai.BuildDateUtc}", "itgentuy083"));
        }

        if (!string.IsNullOrEmpty(ai.BuildTag))
        {
          result.Add(new Tuple<string, string, string>("Build Tag", ai.BuildTag, "itgentuy084"));
        }
      }
    }

    result.Add(new Tuple<string, string, string>("Environment variable DRARITIX_TRACE_TO_FILE", BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_TRACE_TO_FILE"), "itgentuy085"));
    result.Add(new Tuple<string, string, string>("Environment variable DRARITIX_TRACE_ACTIVE", BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_TRACE_ACTIVE"), "itgentuy086"));

    return result;
  }

  /// <summary>
  /// Creates the default folder only when no folder variable is set and the environment is
  /// resolved. A failure adds a warning to the buffer instead of throwing, so initialization
  /// continues.
  /// </summary>
  private static void EnsureDefaultTraceFolderExists(GlobalState owner, ExecutionOptions executionOptionsPackage)
  {
    // The default location is only available once the environment is resolved, so this also
    // returns early when it is not.
    if (!string.IsNullOrEmpty(BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptionsPackage, "DRARITIX_TRACE_FOLDER")) ||
        !string.IsNullOrEmpty(BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptionsPackage, "DRARITIX_CONFIGURATION_TRACE_FOLDER")) ||
        !Helpers.EnvironmentIsResolved)
    {
      // Explicit folder settings: no implicit creation.
      return;
    }

    string defaultTraceFolder = Helpers.Environment.GetTraceLogFolder(owner, executionOptionsPackage);

    try
    {
      if (!Directory.Exists(defaultTraceFolder))
      {
        Directory.CreateDirectory(defaultTraceFolder);

        addTraceContextToTraceBuffer(owner, executionOptionsPackage, "Created default trace folder '" + defaultTraceFolder + "'.", "itgentuy100", LoggingLevel.Debug, LoggingTags.LoggerTags);
      }
    }
    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is NotSupportedException || e is ArgumentException)
    {
      addTraceContextToTraceBuffer(owner, executionOptionsPackage, "The default trace folder '" + defaultTraceFolder + "' could not be created: " + e.Message, "itgentuy101", LoggingLevel.Warning, LoggingTags.LoggerTags);
    }
  }

  /// <summary>
  /// An empty or null name is ignored. A creation failure is rethrown as a user-facing error with a
  /// hint naming DRARITIX_TRACE_FOLDER and DRARITIX_TRACE_TO_FILE, with the folder and its
  /// directory information attached to the original exception data.
  /// </summary>
  private static void EnsureFolderExists(GlobalState owner, ExecutionOptions executionOptions, string folderName)
  {
    if (!string.IsNullOrEmpty(folderName))
    {
      try
      {
        if (!Directory.Exists(folderName))
        {
          // The lock only serializes creation inside this process; the outer check keeps the
          // common case, an existing folder, free of locking.
          lock (directoryCreationLock)
          {
            // Double-checked within the lock to serialize the creation.
            if (!Directory.Exists(folderName))
            {
              DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Create required directory '{0}'.", folderName), "itgentuy039", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);

              Directory.CreateDirectory(folderName);
            }
          }
        }
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-traceutility-ensure-directory-name", folderName);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-traceutility-ensure-directory-info", FileBasicUtility.GetDirectoryInfo(owner, executionOptions, folderName));

        throw new DraritixSqlException(owner, executionOptions
                              , "itgentuy097"
                              , StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_sql_tuy097_user_message_par2", "The trace folder '{0}' cannot be created due to the error '{1}'."), folderName, e.Message)
                              , StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_sql_tuy097_hint_par2", "Set the environment variable '{0}' to a folder which can be written, or set '{1}' to false."), "DRARITIX_TRACE_FOLDER", "DRARITIX_TRACE_TO_FILE")
                              , null, null, e);
      }
    }
  }

  /// <summary>
  /// Cleanup since the end-of-trace has been sent.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  public static void Cleanup(GlobalState owner, ExecutionOptions? executionOptions)
  {
    try
    {
      DraritixTrace.WriteLine(owner, executionOptions, "End of trace logging.", "itgentuy018", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
    }
    catch (Exception e)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when exiting application: {e}.", "itgentuy019", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
    }
  }

  /// <summary>
  /// Is trace shipped to a file or not?
  /// </summary>
  public static bool LogToFile
  {
    get => logTraceToFile;
    private set => logTraceToFile = value;
  }

  /// <summary>
  /// Is the trace utility initialized?
  /// </summary>
  public static bool Initialized
  {
    get => initialized;
    private set => initialized = value;
  }


  /// <summary>
  /// Has the trace utility ever been initialized?
  /// </summary>
  public static bool EverInitialized
  {
    get => everInitialized;
    private set => everInitialized = value;
  }

  /// <summary>
  /// Moment initialization has been started, or after the last reinitialize.
  /// </summary>
  public static DateTime? InitializationStartedUtc
  {
    get => initializationStartedUtc;
    private set => initializationStartedUtc = value;
  }

  /// <summary>
  /// Moment first initialization has been started.
  /// </summary>
  public static DateTime? FirstInitializationStartedUtc
  {
    get => firstInitializationStartedUtc;
    private set => firstInitializationStartedUtc = value;
  }

  /// <summary>
  /// Moment initialization has been finished, or after the last reinitialize.
  /// </summary>
  public static DateTime? InitializationFinishedUtc
  {
    get => initializationFinishedUtc;
    private set => initializationFinishedUtc = value;
  }

  /// <summary>
  /// Moment first initialization has been finished.
  /// </summary>
  public static DateTime? FirstInitializationFinishedUtc
  {
    get => firstInitializationFinishedUtc;
    private set => firstInitializationFinishedUtc = value;
  }

  /// <summary>
  /// #Initializations during the process lifetime.
  /// </summary>
  public static int InitializationCount
  {
    get => initializationCount;
    private set => initializationCount = value;
  }

  /// <summary>
  /// Moment of the last check whether reinitialization is needed.
  /// </summary>
  private static DateTime? lastReinitializeCheckUtc = null;

  private static LoggingLevel reinitializeLoggingLevel = LoggingLevel.Debug;

  private static string[] reinitializeTags = LoggingTags.LoggerTags;

  /// <summary>
  /// Reinitialize the trace when the trace listener requires so, checked at most once per interval.
  /// </summary>
  public static void ReinitializeWhenNeeded(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, [CallerMemberName] string context = null)
  {
    // The first call always checks; after that, calls that arrive within
    // MS_MINIMUM_BETWEEN_RECHECKS of the last check do nothing. The moment is stored only after
    // the check, so a slow reinitialize does not extend the window.
    if (!lastReinitializeCheckUtc.HasValue || (DateTime.UtcNow - lastReinitializeCheckUtc.Value).TotalMilliseconds > MS_MINIMUM_BETWEEN_RECHECKS)
    {
      string readableContext = context == "CurrentDomain_FirstChanceException"
                                 ? "domain first chance exception handler"
                                 : context;

      // Reinitialization happens only after a first Initialize and only when the listener reports
      // it is needed. Otherwise only the skip message is logged.
      if (EverInitialized)
      {
        if (ErrorToTrace.ReinitializeDebugTraceListenerIsNeeded)
        {
          Reinitialize(owner, executionOptions, manager, context);
        }
      }
      else
      {
        string id;
        string message;

        if (!EverInitialized)
        {
          id = "itgentuy016";
          message = $"Reinitialization of trace utility skipped since not yet ever initialized, log to file {LogToFile}, context '{readableContext}'.";
        }
        else
        {
          id = "itgentuy017";
          message = $"Reinitialization of trace utility not necessary, log to file {LogToFile}, context '{readableContext}'.";
        }

        string[] tags = reinitializeTags;

        try
        {
          // If writing the skip message fails, the context is written directly as a last chance.
          // Both failures are swallowed, because this path can run inside an exception handler.
          DraritixTrace.WriteLine(owner, executionOptions, message, id, reinitializeLoggingLevel, null, null, null, null, tags, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        catch (Exception)
        {
          // Ignore log exceptions.

          // Last chance.
          try
          {
            DraritixTrace.WriteTraceContext(owner, executionOptions, new TraceContext(owner, executionOptions, message, id, reinitializeLoggingLevel, null, null, null, null, tags, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, true));
          }
          catch (Exception)
          {
          }
        }
      }

      lastReinitializeCheckUtc = DateTime.UtcNow;
    }
  }


  /// <summary>
  /// Write the message available in a memory cache to a file.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  public static void FlushToFile(GlobalState owner, ExecutionOptions? executionOptions, string contextExplanation)
  {
    cachedFileAppender?.Flush(owner, executionOptions, contextExplanation);
  }

  /// <summary>
  /// Close the trace file.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  public static void Shutdown(GlobalState owner, ExecutionOptions? executionOptions)
  {
    Shutdown(owner, executionOptions, false);
  }

  /// <summary>
  /// Close the trace file.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="isProcessExiting"> Indicates whether the process is exiting. Unmanaged threads should not be joined when this argument is false.
  /// </param>
  public static void Shutdown(GlobalState owner, ExecutionOptions? executionOptions, bool isProcessExiting)
  {
    cachedFileAppender?.Shutdown(owner, executionOptions, isProcessExiting);
  }

  private static string BuildTraceFileNameMask()
  {
    // The placeholders are filled by the appender. Both Initialize and ApplySettings build the
    // same mask, and ApplySettings compares masks to decide whether the file must change.
    return TRACE_FILE_NAME_PREFIX + "{licensecontractcode}-{machinename}-{nodename}-{applicationname}-{applicationversion}-{draretro}-{currentprocessid}-{poolidentityid}-{starttime}-{part}{closestatus}" + TRACE_FILE_NAME_EXTENSION;
  }

  public static string GetTraceFolder(GlobalState owner, ExecutionOptions executionOptions)
  {
    // A non-empty DRARITIX_TRACE_FOLDER always wins over the default folder. The default can be
    // null when the environment is not resolved.
    string traceLogFolderInEnvironmentVariable = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_TRACE_FOLDER");

    if (!string.IsNullOrEmpty(traceLogFolderInEnvironmentVariable))
    {
      return traceLogFolderInEnvironmentVariable;
    }

    return GetDefaultTraceFolder(owner, executionOptions);
  }

  /// <summary>
  /// Get the default trace folder which is used in case the environment variable 'DRARITIX_TRACE_FOLDER' has not a value.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <returns></returns>
  public static string? GetDefaultTraceFolder(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The environment may not be resolved in every host.
    if (!Helpers.EnvironmentIsResolved)
    {
      return null;
    }

    return Helpers.Environment.GetTraceLogFolder(owner, executionOptions);
  }

  /// <summary>
  /// Apply trace settings received while the process runs. Before the first initialization the settings are only stored in the environment variables, to be picked up by the next initialization. Afterwards, the trace file is switched when the destination changes; messages written earlier are delivered to the listeners before the switch.
  /// </summary>
  /// <param name="owner">State of the service instance (logging, elevation etc).</param>
  /// <param name="executionOptions">Settings for the execution of an action.</param>
  /// <param name="traceActive">Trace activation setting, independent of the destination.</param>
  /// <param name="logToFile">True in case trace is written to a file.</param>
  /// <param name="traceFolder">Folder in which the trace files are written. Empty or NULL reverts to the default trace folder.</param>
  public static void ApplySettings(GlobalState owner, ExecutionOptions executionOptions, bool traceActive, bool logToFile, string? traceFolder)
  {
    // Normalize the folder: empty means the default trace folder.
    string? normalizedFolder = traceFolder?.Trim();

    if (string.IsNullOrEmpty(normalizedFolder))
    {
      normalizedFolder = null;
    }

    // Trace initialization lock, which serializes with Initialize and Reinitialize.
    var traceFrameLocker = traceFrameLock;

    // Before the first initialization the new settings are applied to the environment only: the next Initialize picks them up.
    if (!EverInitialized || traceFrameLocker == null)
    {
      ApplyTraceEnvironmentVariables(traceActive, logToFile, normalizedFolder);

      if (traceActive)
      {
        DraritixTrace.SetActive(owner, executionOptions, true);
      }
    }
    else
    {
      // Serialize with Initialize and Reinitialize.
      traceFrameLocker.Wait(owner, executionOptions, "itgentuy104");

      try
      {
        CachedFileAppender? existingCachedFile = cachedFileAppender;

        CachedFileAppender? newCachedFile = null;
        string? newFileNameMask = null;

        if (logToFile)
        {
          // Normalized above: never empty.
          string traceLogFolder = normalizedFolder;

          if (string.IsNullOrEmpty(traceLogFolder))
          {
            if (!Helpers.EnvironmentIsResolved)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgentuy105", "The environment must be configured to retrieve the default location.", "Please set environment variable 'DRARITIX_TRACE_FOLDER'.");
            }

            traceLogFolder = Helpers.Environment.GetTraceLogFolder(owner, executionOptions);
          }

          // The "{date}" segment places each day's files in its own subfolder below the trace
          // folder.
          newFileNameMask = Path.Combine(traceLogFolder, "{date}", BuildTraceFileNameMask());

          // A new appender is built only when no appender exists or the mask differs. An unchanged
          // destination keeps the current file open.
          if (existingCachedFile == null || !string.Equals(existingCachedFile.FileNamePathMask, newFileNameMask, StringComparison.Ordinal))
          {
            // Create the required folders.
            EnsureFolderExists(owner, executionOptions, traceLogFolder);

            // The OpenAPI specification of the trace files is written once per folder.
            var specificationOutcome = TraceContext.EnsureOpenApiSpecification(owner, executionOptions, traceLogFolder, Path.Combine("{date}", BuildTraceFileNameMask()));

            if (specificationOutcome.Result == NdjsonOpenApiWriteResult.Failed)
            {
              DraritixTrace.WriteLine(owner, executionOptions, "The OpenAPI specification of the trace files could not be written in '" + traceLogFolder + "': " + specificationOutcome.Exception?.Message, "itgentuy106", LoggingLevel.Warning, null, null, null, null, LoggingTags.LoggerTags);
            }

            // The new configuration shall take over the part number sequence of the previous file, to not let file cleanup delete yet 'future' files.
            long newPartNumbersUsed = Math.Max(Interlocked.Read(ref partNumbersUsed), existingCachedFile == null ? 0 : existingCachedFile.PartNumbersUsed + 1);

            try
            {
              // Called for its side effect before the appender is built, since the file name mask
              // contains {draretro}.
              DraretroUtility.GetDraretro(owner, executionOptions);

              newCachedFile = new CachedFileAppender(owner, executionOptions, newFileNameMask, nodeNameUsed, TraceFileDeleteAgeSec, null, newPartNumbersUsed);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is NotSupportedException)
            {
              throw new DraritixSqlException(owner, executionOptions
                                    , "itgentuy107"
                                    , StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_sql_tuy098_user_message_par2", "The trace file '{0}' cannot be written due to the error '{1}'."), newFileNameMask, e.Message)
                                    , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_sql_tuy107_hint", "Choose a trace folder which can be written, or switch trace to file off.")
                                    , null, null, e);
            }

            ensureProcessExitAddedOrKept();
          }
        }

        if (traceActive)
        {
          DraritixTrace.SetActive(owner, executionOptions, true);
        }

        // This branch runs when a new appender was made, or when file logging is switched off
        // while an appender exists; in both cases the old file must be closed.
        if (newCachedFile != null || (existingCachedFile != null && !logToFile))
        {
          // A switch between no trace file and trace file.
          string? previousFilePath = existingCachedFile?.CachedFile?.FileNameWriting;
          string? nextFilePath = newCachedFile?.CachedFile?.FileNameWriting;

          if (existingCachedFile != null)
          {
            DraritixTrace.WriteLine(owner, executionOptions, nextFilePath == null ? "The trace settings were changed: trace logging to file ends here." : "The trace settings were changed: trace logging continues in '" + nextFilePath + "'.", "itgentuy108", LoggingLevel.Info, null, null, null, null, LoggingTags.LoggerTags);

            // Messages written before this call are delivered to the listeners before the switch.
            DraritixTrace.DrainToListeners(owner, executionOptions, MS_DRAIN_TO_LISTENERS_TIMEOUT);
          }

          // Environment, flag and field are updated together while the lock is held, so
          // Reinitialize reads settings that match the active appender.
          ApplyTraceEnvironmentVariables(traceActive, logToFile, normalizedFolder);

          LogToFile = logToFile;
          cachedFileAppender = newCachedFile;

          if (existingCachedFile != null)
          {
            try
            {
              // The old appender is closed after the swap, so no line is lost between the two
              // files.
              existingCachedFile.Shutdown(owner, executionOptions, false, "End of trace logging to this file; the trace settings were changed while the process runs on.");
            }
            finally
            {
              // This runs in finally so the part counter still advances when closing the old file
              // throws, and a later appender cannot reuse its part numbers.
              long existingPartNumbersUsed = existingCachedFile.PartNumbersUsed;

              if (existingPartNumbersUsed > Interlocked.Read(ref partNumbersUsed))
              {
                Interlocked.Exchange(ref partNumbersUsed, existingPartNumbersUsed);
              }
            }
          }

          if (newCachedFile != null)
          {
            // The start marker is written after the swap, so it is the first line in the new file.
            DraritixTrace.WriteLine(owner, executionOptions, previousFilePath == null ? "The trace settings were changed: trace logging to file starts here." : "The trace settings were changed: trace logging continues here, after '" + previousFilePath + "'.", "itgentuy109", LoggingLevel.Info, null, null, null, null, LoggingTags.LoggerTags);
          }
        }
        else
        {
          // Trace file appenders unchanged, or no trace file both before and after.
          ApplyTraceEnvironmentVariables(traceActive, logToFile, normalizedFolder);

          LogToFile = logToFile;
        }
      }
      finally
      {
        traceFrameLocker.Release(owner, executionOptions, "itgentuy110");
      }
    }

    // Switching off happens last for both paths, so the switch messages above are still written
    // while trace is active.
    if (!traceActive)
    {
      DraritixTrace.SetActive(owner, executionOptions, false);
    }
  }

  /// <summary>
  /// Mirrors the explicit settings to the environment variables the trace code reads. Reinitialize re-reads those after a session has been initialized.
  /// </summary>
  /// <param name="traceActive">Trace activation setting, independent of the destination.</param>
  /// <param name="logToFile">True in case trace is written to a file.</param>
  /// <param name="normalizedFolder">Absolute folder path, or NULL in case of the default trace folder.</param>
  private static void ApplyTraceEnvironmentVariables(bool traceActive, bool logToFile, string? normalizedFolder)
  {
    // The variables are set for this process only, and a null folder removes
    // DRARITIX_TRACE_FOLDER, so the default folder applies next time.
    Environment.SetEnvironmentVariable("DRARITIX_TRACE_ACTIVE", traceActive ? "true" : "false");
    Environment.SetEnvironmentVariable("DRARITIX_TRACE_TO_FILE", logToFile ? "true" : "false");
    Environment.SetEnvironmentVariable("DRARITIX_TRACE_FOLDER", normalizedFolder);
  }

  /// <summary>
  /// Adds the process exit handler at most once during a process lifetime, also after the trace file has been switched away and created again.
  /// </summary>
  private static void ensureProcessExitAddedOrKept()
  {
    // Checked twice around the lock so the handler is subscribed only once, even when several
    // appenders are created over the process lifetime.
    if (!processExitHandlerAdded)
    {
      lock (processExitHandlerLock)
      {
        if (!processExitHandlerAdded)
        {
          AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;

          processExitHandlerAdded = true;
        }
      }
    }
  }


  /// <summary>
  /// Event handler for exiting the process.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
  private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
  {
    // Creates its own state and options, because at process exit no caller context is available.
    // Exceptions are swallowed because the trace itself may be what failed.
    GlobalState owner = GlobalState.ForMethod("CurrentDomain_ProcessExit");
    ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "CurrentDomain_ProcessExit");

    try
    {
      Shutdown(owner, executionOptions);
    }
    catch (Exception)
    {
      // We can't write this problem to the trace.
    }
  }

  /// <summary>
  /// Reinitialize the log.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="manager"></param>
  /// <param name="context"> A short explanation why the reinitialization takes place.
  /// </param>
  public static void Reinitialize(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, [CallerMemberName] string context = null)
  {
    // Does nothing but log while Initialize has not completed; otherwise it runs Initialize again
    // with no node name and no forced destination, so the environment variables decide.
    if (Initialized)
    {
      Initialize(owner, executionOptions, manager, null, null, true);
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Reinitialization of trace utility skipped since not yet ever initialized, log to file {LogToFile}, context '{context}'.", "itgentuy040", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
    }
  }

  /// <summary>
  /// Initialize the log.
  /// </summary>
  /// <remarks>
  /// Can't check for previously initialized: may be reinitialized after configuration has changed.
  /// </remarks>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="manager"></param>
  /// <param name="nodeName">
  /// Node name to append to the host name, useful for pools with >= 2 nodes, as common with
  ///     applications, e.g. on AWS.
  /// </param>
  /// <param name="forcedLogTraceToFile">
  /// Forced log destination to file name mask. Keep NULL to let the system check the environment
  ///     variables.
  /// </param>
  /// <param name="reinitialize">
  /// Can't check for previously initialized: may be reinitialized after configuration has
  ///     changed.
  /// </param>
  public static void Initialize(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, string? nodeName, bool? forcedLogTraceToFile = null, bool reinitialize = false)
  {
    // The unlocked check avoids taking the semaphore on repeat calls; the same check is repeated
    // under the semaphore because another thread may have finished initializing in the meantime.
    if (!Initialized || reinitialize)
    {
      if (traceFrameLock == null)
      {
        // Double-checked creation so that all callers share a single semaphore.
        lock (traceFrameLockLock)
        {
          if (traceFrameLock == null)
          {
            traceFrameLock = new SemaphoreSlimInstrumented(owner, executionOptions, null, "Static", 1, 1, "Trace.Initialization", "itgentuy087");
          }
        }
      }

      traceFrameLock.Wait(owner, executionOptions, "itgentuy049");

      try
      {
        if (!Initialized || reinitialize)
        {
          InitializationStartedUtc = DateTime.UtcNow;

          if (!EverInitialized)
          {
            FirstInitializationStartedUtc = DateTime.UtcNow;
          }

          List<Exception> exceptions = new List<Exception>();

          // Preferably at the top of the stack.
          addTraceContextToTraceBuffer(owner, executionOptions, LongPathUtility.EnableLongPaths(owner, executionOptions), "itgenlpy001", LoggingLevel.Debug, LoggingTags.LoggerTags);

          addTraceContextToTraceBuffer(owner, executionOptions, $".NET runtime: '{RuntimeInformation.FrameworkDescription}', environment version {Environment.Version}, process architecture {RuntimeInformation.ProcessArchitecture}.", "itgentuy096", LoggingLevel.Info, LoggingTags.LoggerTags);

          // This code block determines whether or not the trace shall be logged to a file.
          string forceTraceLogToFileInEnvironmentVariable = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_TRACE_TO_FILE");

          // A forced value from the caller takes precedence; otherwise DRARITIX_TRACE_TO_FILE
          // decides, and when it is unset trace does not go to a file.
          if (forcedLogTraceToFile == null)
          {
            // undecided
            if (!string.IsNullOrEmpty(forceTraceLogToFileInEnvironmentVariable))
            {
              addTraceContextToTraceBuffer(owner, executionOptions, "Environment variable 'DRARITIX_TRACE_TO_FILE' controls trace logging to file.", "itgentuy007", LoggingLevel.Debug, LoggingTags.LoggerTags);
              try
              {
                forcedLogTraceToFile = DataBasicUtility.ConvertToBoolean(owner, executionOptions, forceTraceLogToFileInEnvironmentVariable);
              }
              catch (Exception e)
              {
                string userMessage;
                string hint;

                // Without a manager the translations may not be loaded, so fixed English texts are
                // used as defaults.
                if (manager == null)
                {
                  userMessage = StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_sql_tuy003_user_message_par2", "Could not determine whether to trace to file based upon value '{0}' of environment variable '{1}'."), forceTraceLogToFileInEnvironmentVariable, "DRARITIX_TRACE_TO_FILE");
                  hint = StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_sql_tuy003_hint_par1", "Please assign the environment variable '{0}' either 'true' or 'false'."), "DRARITIX_TRACE_TO_FILE");
                }
                else
                {
                  userMessage = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tuy003_user_message_par2"), forceTraceLogToFileInEnvironmentVariable, "DRARITIX_TRACE_TO_FILE");
                  hint = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tuy003_hint_par1"), "DRARITIX_TRACE_TO_FILE");
                }

                throw new DraritixSqlException(owner, executionOptions, "itgentuy003", userMessage, hint, null, null, e);
              }

              addTraceContextToTraceBuffer(owner, executionOptions, $"Trace logging to file due to environment variable, status: {forcedLogTraceToFile}", "itgentuy008", LoggingLevel.Debug, LoggingTags.LoggerTags);
            }
            else
            {
              forcedLogTraceToFile = null;

              addTraceContextToTraceBuffer(owner, executionOptions, $"Trace logging to file, status: {forcedLogTraceToFile}", "itgentuy009", LoggingLevel.Debug, LoggingTags.LoggerTags);
            }
          }
          else
          {
            addTraceContextToTraceBuffer(owner, executionOptions, $"Trace logging to file due to provided value, forced status: {forcedLogTraceToFile}", "itgentuy010", LoggingLevel.Debug, LoggingTags.LoggerTags);
          }

          LogToFile = forcedLogTraceToFile ?? false;

          var cacheInfo = DraritixTrace.InitializeTraceCache();
          addTraceContextToTraceBuffer(owner, executionOptions, cacheInfo, "itgentuy011", LoggingLevel.Debug, LoggingTags.LoggerTags);
          // This runs whether or not trace goes to a file, so the default folder exists if file
          // logging is switched on later.
          EnsureDefaultTraceFolderExists(owner, executionOptions);

          string fileNameMaskBeingUsed = null;
          string firstFileNameUsed = null;

          if (LogToFile)
          {
            // logFolder always starts as null here, so DRARITIX_TRACE_FOLDER is always read and
            // the default is used when it is empty.
            string logFolder = null;

            if (string.IsNullOrEmpty(logFolder))
            {
              logFolder = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_TRACE_FOLDER");
              addTraceContextToTraceBuffer(owner, executionOptions, $"Log folder set to location '{logFolder}' as specified by environment variable 'DRARITIX_TRACE_FOLDER'.", "itgentuy012", LoggingLevel.Debug, LoggingTags.LoggerTags);
            }

            if (string.IsNullOrEmpty(logFolder))
            {
              if (!Helpers.EnvironmentIsResolved)
              {
                throw new DraritixSystemException(owner, executionOptions, "itgentuy041", "The environment must be configured to retrieve the default location.", "Please set environment variable 'DRARITIX_TRACE_FOLDER'.");
              }

              logFolder = Helpers.Environment.GetTraceLogFolder(owner, executionOptions);
              addTraceContextToTraceBuffer(owner, executionOptions, $"Log folder set to default location '{logFolder}'. To change, set environment variable 'DRARITIX_TRACE_FOLDER'.", "itgentuy013", LoggingLevel.Debug, LoggingTags.LoggerTags);
            }

            EnsureFolderExists(owner, executionOptions, logFolder);

            string subFolderName = "{date}";
            DraretroUtility.GetDraretro(owner, executionOptions);
            string traceFileName = BuildTraceFileNameMask();
            fileNameMaskBeingUsed = Path.Combine(logFolder, subFolderName, traceFileName);

            // Write the OpenAPI specification once per configured trace folder, before first use.
            var specificationOutcome = TraceContext.EnsureOpenApiSpecification(owner, executionOptions, logFolder, Path.Combine(subFolderName, traceFileName));

            if (specificationOutcome.Result == NdjsonOpenApiWriteResult.Failed)
            {
              addTraceContextToTraceBuffer(owner, executionOptions, "The OpenAPI specification of the trace files could not be written in '" + logFolder + "': " + specificationOutcome.Exception?.Message, "itgenoas002", LoggingLevel.Warning, LoggingTags.LoggerTags);
            }
            else if (specificationOutcome.Result == NdjsonOpenApiWriteResult.Written)
            {
              addTraceContextToTraceBuffer(owner, executionOptions, "Wrote the OpenAPI specification of the trace files to '" + specificationOutcome.Path + "'.", "itgenoas001", LoggingLevel.Debug, LoggingTags.LoggerTags);
            }

            int deleteTraceFileAges = TraceFileDeleteAgeSec;

            // A second appender would write every message twice, so an existing one makes
            // initialization fail. The detailed message, with file names and listeners, is only
            // used in the customer and license service API processes.
            if (cachedFileAppender != null)
            {
              var activeTraceListenerNames = StringifyFormat.JoinNull(", ", Trace.Listeners.Cast<TraceListener>().Select(d => d.Name));
              Exception eFirstTry;

              if (CustomerServiceClientUtility.GetIsCustomerServiceApi(owner, executionOptions) || CustomerServiceClientUtility.GetIsLicenseServiceApi(owner, executionOptions))
              {
                eFirstTry = new DraritixSystemException(owner, executionOptions, "itgentuy001", $"The cached trace file appender can be defined only once to avoid duplicate messages. The old trace file is {cachedFileAppender.CachedFile?.FileNameWriting}, initialized at {cachedFileAppender.InitializationDateTimeUtc} UTC. The new trace file is {fileNameMaskBeingUsed}, to be initialized at {DateTime.UtcNow} UTC. Currently active listeners are: {activeTraceListenerNames}");
              }
              else
              {
                eFirstTry = new DraritixSystemException(owner, executionOptions, "itgentuy002", "The cached trace file appender can be defined only once to avoid duplicate messages.");
              }

              eFirstTry.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-traceutility-initialize-old-filename-path", cachedFileAppender.CachedFile?.FileNameWriting);
              eFirstTry.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-traceutility-initialize-new-filename-path-mask", fileNameMaskBeingUsed);
              eFirstTry.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-traceutility-initialize-active-listeners", activeTraceListenerNames);
              eFirstTry.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-traceutility-initialize-previous-time-utc", $"{cachedFileAppender.InitializationDateTimeUtc:yyyyMMddHHmmssfff}");
              eFirstTry.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-traceutility-initialize-trace-file-delete-age-sec", deleteTraceFileAges);

              throw eFirstTry;
            }

            // On reinitialize no new appender is built; the existing one, if any, keeps writing.
            if (!reinitialize)
            {
              try
              {
                // The node name is stored so that ApplySettings can build later appenders with the
                // same node name.
                nodeNameUsed = nodeName;
                cachedFileAppender = new CachedFileAppender(owner, executionOptions, fileNameMaskBeingUsed, nodeName, deleteTraceFileAges, null, Interlocked.Read(ref partNumbersUsed));
              }
              catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is NotSupportedException)
              {
                throw new DraritixSqlException(owner, executionOptions
                                      , "itgentuy098"
                                      , StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_sql_tuy098_user_message_par2", "The trace file '{0}' cannot be written due to the error '{1}'."), fileNameMaskBeingUsed, e.Message)
                                      , StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_sql_tuy097_hint_par2", "Set the environment variable '{0}' to a folder which can be written, or set '{1}' to false."), "DRARITIX_TRACE_FOLDER", "DRARITIX_TRACE_TO_FILE")
                                      , null, null, e);
              }

              ensureProcessExitAddedOrKept();
            }

            firstFileNameUsed = cachedFileAppender?.CachedFile?.FileNameWriting;
          }
          else
          {
            fileNameMaskBeingUsed = null;
            firstFileNameUsed = null;
          }

          // An unset variable switches CloudWatch off, so a reinitialize after the variable is
          // removed also stops CloudWatch logging.
          string forceTraceLogToCloudWatchEnvironmentVariable = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_TRACE_TO_CLOUDWATCH");

          if (!string.IsNullOrEmpty(forceTraceLogToCloudWatchEnvironmentVariable))
          {
            addTraceContextToTraceBuffer(owner, executionOptions, "Environment variable 'DRARITIX_TRACE_TO_CLOUDWATCH' controls trace logging to AWS CloudWatch.", "itgentuy014", LoggingLevel.Debug, LoggingTags.AwsLoggerTags);

            bool? forcedLogTraceToAwsCloudWatch;

            try
            {
              forcedLogTraceToAwsCloudWatch = DataBasicUtility.ConvertToBoolean(owner, executionOptions, forceTraceLogToCloudWatchEnvironmentVariable);
              DraritixTrace.LogTraceToAwsCloudWatch = forcedLogTraceToAwsCloudWatch.GetValueOrDefault();
            }
            catch (Exception e)
            {
              throw new DraritixSqlException(owner, executionOptions, "itgentuy005", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tuy005_user_message_par2"), forceTraceLogToCloudWatchEnvironmentVariable, "DRARITIX_TRACE_TO_CLOUDWATCH"), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tuy005_hint_par1"), "DRARITIX_TRACE_TO_CLOUDWATCH"), null, null, e);
            }

            addTraceContextToTraceBuffer(owner, executionOptions, $"Trace logging to AWS CloudWatch due to environment variable, status: {DraritixTrace.LogTraceToAwsCloudWatch}", "itgentuy015", LoggingLevel.Debug, LoggingTags.AwsLoggerTags);
          }
          else
          {
            DraritixTrace.LogTraceToAwsCloudWatch = false;
          }

          // The trace is no longer sent to Elastic APM; spans reach a monitoring product over OTLP.
          if (!string.IsNullOrEmpty(BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_TRACE_TO_ELASTIC_APM")))
          {
            addTraceContextToTraceBuffer(owner, executionOptions, "Environment variable 'DRARITIX_TRACE_TO_ELASTIC_APM' is ignored: the trace is no longer sent to Elastic APM. Spans reach a monitoring product over OTLP.", "itgentuy046", LoggingLevel.Warning, LoggingTags.TracingTags);
          }

          // An unset variable switches the counters off, for the same reason as CloudWatch.
          string onLogTraceToEventCountersEnvironmentVariable = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_TRACE_TO_EVENT_COUNTERS");

          if (!string.IsNullOrEmpty(onLogTraceToEventCountersEnvironmentVariable))
          {
            addTraceContextToTraceBuffer(owner, executionOptions, "Environment variable 'DRARITIX_TRACE_TO_EVENT_COUNTERS' controls trace logging to Microsoft event counters.", "itgentuy043", LoggingLevel.Debug, LoggingTags.LoggerTags);

            bool? forcedLogTraceToMeters;

            try
            {
              forcedLogTraceToMeters = DataBasicUtility.ConvertToBoolean(owner, executionOptions, onLogTraceToEventCountersEnvironmentVariable);
              DraritixTrace.LogTraceToMeters = forcedLogTraceToMeters.GetValueOrDefault();
            }
            catch (Exception e)
            {
              throw new DraritixSqlException(owner, executionOptions, "itgentuy045", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tuy045_user_message_par2"), onLogTraceToEventCountersEnvironmentVariable, "DRARITIX_TRACE_TO_EVENT_COUNTERS"), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tuy045_hint_par1"), "DRARITIX_TRACE_TO_EVENT_COUNTERS"), null, null, e);
            }

            addTraceContextToTraceBuffer(owner, executionOptions, $"Trace logging to Microsoft event counters due to environment variable, status: {DraritixTrace.LogTraceToMeters}", "itgentuy044", LoggingLevel.Debug, LoggingTags.LoggerTags);
          }
          else
          {
            DraritixTrace.LogTraceToMeters = false;
          }

          // From here on, WriteOnTraceWritten stops buffering lines that have no appender to go
          // to.
          traceDestinationDetermined = true;

          if (!reinitialize)
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Start of trace logging.", "itgentuy020", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Start of trace logging after reinitialize.", "itgentuy021", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
            DraritixTrace.WriteLine(owner, executionOptions, $"Previously initialized at {InitializationFinishedUtc}.", "itgentuy022", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
          }

          if (LogToFile)
          {
            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Logging to file name path mask '{0}'.", fileNameMaskBeingUsed), "itgentuy023", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("First file name used is '{0}'.", firstFileNameUsed), "itgentuy024", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Not logging to file, file name mask path would have been '" + fileNameMaskBeingUsed + "'.", "itgentuy025", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
          }

          DraritixTrace.WriteLine(owner, executionOptions, $"Trace initialization #{InitializationCount:N0}.", "itgentuy026", LoggingLevel.Debug, null, null, null, InitializationCount, LoggingTags.LoggerTags);

          // Write memory cache to file.
          foreach (var traceContextDefinedBefore in traceContexts)
          {
            DraritixTrace.WriteLine(owner, executionOptions, traceContextDefinedBefore.Message, traceContextDefinedBefore.MessageCode, LoggingLevel.Debug, traceContextDefinedBefore.OccurredUtc, null, null, null, LoggingTags.LoggerTags);
          }

          // Replaced with an empty list instead of cleared. The iteration above takes no lock, so
          // a message added during the replay is not written.
          traceContexts = new List<TraceContext>(0);

          DraritixTrace.SendTraceListenersToTrace(owner, executionOptions);

          if (string.IsNullOrEmpty(forceTraceLogToFileInEnvironmentVariable))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Environment variable 'DRARITIX_TRACE_TO_FILE' for force trace logging to file is not set.", "itgentuy028", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Environment variable for force trace logging to file: 'DRARITIX_TRACE_TO_FILE'.", "itgentuy029", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
            DraritixTrace.WriteLine(owner, executionOptions, "Environment variable value for force trace logging to file: " + forceTraceLogToFileInEnvironmentVariable + ".", "itgentuy030", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
          }

          DraritixTrace.WriteLine(owner, executionOptions, $"Forced log to file mode: {forcedLogTraceToFile}", "itgentuy031", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);

          Trace.Flush();

          if (AwsLogger.IsActive)
          {
            AwsLogger.AddMessage(owner, executionOptions, new TraceContext(owner, executionOptions, "AWS log started."
              , "itgentuy006"
              , LoggingLevel.Debug
              , null
              , null
              , null
              , null
              , LoggingTags.AwsLoggerTags));

            AwsLogger.Flush(owner, executionOptions);
          }

          // Set only after every destination has been decided and the buffer replayed. An
          // exception earlier leaves Initialized false, so the next call runs again.
          Initialized = true;

          InitializationFinishedUtc = DateTime.UtcNow;
          // The count is raised after the #{n} message above, so that message shows the number of
          // earlier initializations; the first run logs #0.
          InitializationCount++;

          if (!EverInitialized)
          {
            EverInitialized = true;

            FirstInitializationFinishedUtc = DateTime.UtcNow;
          }


          // Both values were set during this run, so .Value cannot fail here.
          double durationMs = (InitializationFinishedUtc.Value - InitializationStartedUtc.Value).TotalMilliseconds;
          DraritixTrace.WriteLine(owner, executionOptions, $"Duration of trace utility initialization: {durationMs:N0} ms.", "itgentuy032", LoggingLevel.Debug, null, null, durationMs, null, LoggingTags.LoggerTags);

          if (exceptions.Any())
          {
            ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, exceptions);
          }
        }
      }
      finally
      {
        traceFrameLock.Release(owner, executionOptions, "itgentuy050");
      }
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Trace utility already initialized.", "itgentuy033", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
    }
  }

  /// <summary>
  /// Traces a context where the trace listeners are not defined. Can be called only before the init.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="message"></param>
  /// <param name="messageCode"></param>
  /// <param name="level"></param>
  private static void addTraceContextToTraceBuffer(GlobalState owner, ExecutionOptions executionOptions, string message, string messageCode, LoggingLevel level, string[] tags)
  {
    // Locks on the list itself. Initialize swaps in a new list, so a caller holding the old
    // instance may add to a list that is no longer replayed.
    lock (traceContexts)
    {
      traceContexts.Add(new TraceContext(owner, executionOptions, message, messageCode, level, null, null, null, null, tags));
    }
  }

  /// <summary>
  /// Prefix of messages which are not sent to this listener.
  /// </summary>
  public static string PrefixDisableListener { get; } = "!!";

  /// <summary>
  /// Built lazily through the ref field so the TraceWritten handler reuses one options instance and
  /// never blocks while obtaining it; this handler runs on every trace line.
  /// </summary>
  private static ExecutionOptions getExecutionOptionsPackageTraceWritten => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(debugTraceListenerTraceWritten, ref executionOptionsTraceWritten, "ExecutionOptionsTraceWritten");

  internal static void WriteOnTraceWritten(object sender, TraceWrittenEventArgs e)
  {
    try
    {
      string? messageToSend = e.Message;

      // The check runs before any buffering or file write, so a message starting with the prefix
      // is neither written to the file nor added to the trace cache.
      if (messageToSend != null && messageToSend.StartsWith(PrefixDisableListener))
      {
        // Messages starting with '!!' are excluded from sending to this listener.
        return;
      }

      var currentCachedFile = cachedFileAppender;

      if (currentCachedFile != null)
      {
        // Messages queued before a trace file existed are written first, framed by start and end
        // markers, so the file keeps them ahead of the current line. The flag is set after the
        // list is filled, so a reader seeing it true finds the messages already queued.
        if (hasOldReorderingMessages)
        {
          lock (orderedReorderingMessages)
          {
            // Double-checked locking to avoid lock contention.
            if (hasOldReorderingMessages)
            {
              ExecutionOptions executionOptionsPackage = getExecutionOptionsPackageTraceWritten;

              currentCachedFile.Write(debugTraceListenerTraceWritten, executionOptionsPackage, new TraceContext(debugTraceListenerTraceWritten, executionOptionsPackage, "Start of messages buffered for later write to trace file.", "itgentuy042", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags).ToJson(debugTraceListenerTraceWritten, executionOptionsPackage), true, true, null);

              foreach (var m in orderedReorderingMessages)
              {
                currentCachedFile.Write(debugTraceListenerTraceWritten, executionOptionsPackage, m, false, true, null);
              }

              currentCachedFile.Write(debugTraceListenerTraceWritten, executionOptionsPackage, new TraceContext(debugTraceListenerTraceWritten, executionOptionsPackage, "End of messages buffered for later write to trace file.", "itgentuy089", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags).ToJson(debugTraceListenerTraceWritten, executionOptionsPackage), true, true, null);

              // A new list replaces the old one instead of clearing it. Together with resetting
              // the flag under the lock, this makes sure the buffered messages are written only
              // once.
              orderedReorderingMessages = new List<string>();
              hasOldReorderingMessages = false;
            }
          }
        }

        // A message without a line separator is written as a continuation of the current line; the
        // separator is passed along so the appender can end the line itself.
        currentCachedFile.Write(debugTraceListenerTraceWritten, getExecutionOptionsPackageTraceWritten, messageToSend, e.LineSeparator != null, true, e.LineSeparator);
      }
      else if (!traceDestinationDetermined)
      {
        lock (orderedReorderingMessages)
        {
          // The separator is appended now because buffered entries are later written as raw text,
          // without the separator argument.
          orderedReorderingMessages.Add(messageToSend + e.LineSeparator);
        }

        hasOldReorderingMessages = true;
      }

      // Internally generated events such as TraceRecord must not end up in the generated traceRecord themselves.
      if (messageToSend != null && !DraritixTrace.IsDeliveringRecordInTraceCache)
      {
        DraritixTrace.UpdateTraceCache(messageToSend, e.LineSeparator != null);
      }
    }
    catch (Exception ex)
    {
      // Default trace listener or file can't be written. Internal errors can not be resolved.
      // 'internal-error-8' may recurse in HandleTraceWrittenException, keeping the original exception message available.
      bool? exceptionFromTrace = (bool?)ex.Data["exception-from-trace"];
      ex.Data["exception-from-trace"] = true;

      if (!exceptionFromTrace.GetValueOrDefault(false))
      {
        string? currentTraceFile = cachedFileAppender == null ? null : cachedFileAppender.CachedFile?.FileNameWriting;
        ex.Data.AddOrKeepUntyped(debugTraceListenerTraceWritten, getExecutionOptionsPackageTraceWritten, "draritix-error-internal-error-8-file", currentTraceFile);
        ex.Data.AddOrKeepUntyped(debugTraceListenerTraceWritten, getExecutionOptionsPackageTraceWritten, "draritix-error-internal-error-8-fileinfo", FileBasicUtility.GetFileInfo(debugTraceListenerTraceWritten, getExecutionOptionsPackageTraceWritten, currentTraceFile));
        // Only the first pass rethrows; the original exception and its stack are kept for the
        // caller.
        throw;
      }
    }
  }


  /// <summary>
  /// Is the current environment directly on the Draritix network?
  /// True: checked OK; true.
  /// False: checked OK; false.
  /// NULL: no network check done.
  /// </summary>
  public static bool? IsWithinDraritixNetworkDetected { get; set; } = null;

  /// <summary>
  /// True on Draritix cloud machines, or when a network check has confirmed Draritix network; a
  /// check that was never done (null) counts as false.
  /// </summary>
  public static bool IsOnDeviceWithOwnTraceLogging()
  {
    if (DeviceInfoUtility.MachineOnDraritixCloud)
    {
      return true;
    }
    else
    {
      return IsWithinDraritixNetworkDetected == true;
    }
  }

  /// <summary>
  /// Matches the exit-trace key and the keys AddTraceCache builds from the trace file prefix and
  /// machine prefix. Before AddTraceCache has set the prefix, only the exit-trace key matches.
  /// </summary>
  public static bool IsTraceCacheDataKey(string? key)
  {
    if (string.IsNullOrEmpty(key))
    {
      return false;
    }

    if (key.EndsWith("draritix-exit-trace", StringComparison.Ordinal))
    {
      return true;
    }

    string? prefix = traceCacheIdPrefix;

    if (prefix != null && key.Contains(TRACE_FILE_NAME_PREFIX + prefix + "-", StringComparison.Ordinal))
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Add the last 50 KB of trace output to the exception.
  /// Contexts in which this call can be made: within the general exception handler, also including expetions raised during run due to network connection retries.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="exceptionRaised"></param>
  public static void AddTraceCache(GlobalState owner, ExecutionOptions executionOptions, Exception? exceptionRaised, string? preferredDataName = null, int? preferredMaxSize = null)
  {
    // Returns without attaching anything on devices that have their own trace logging, so
    // exceptions stay small there.
    if (IsOnDeviceWithOwnTraceLogging())
    {
      // No use to capture trace output for processes writing their own trace data or within the Draritix network.
      return;
    }

    var pid = BaseSystemHelper.GetCurrentProcessId(owner, executionOptions);

    if (traceCacheIdPrefix == null)
    {
      lock (traceCacheIdLock)
      {
        // Double-checked locking pattern.
        if (traceCacheIdPrefix == null)
        {
          traceCacheIdPrefix = FileBasicUtility.GetNormalizedFileName(owner, executionOptions, DeviceInfoUtility.MachineNameFullLower, 100, false, "_", true, "", true, "");
        }
      }
    }

    // Example: prefix "draritix-trace-", machine prefix "host1" and PID 4321 give the key
    // "draritix-trace-host1-4321", which IsTraceCacheDataKey recognizes.
    string traceCacheDataName = !string.IsNullOrEmpty(preferredDataName) ? preferredDataName : $"{TRACE_FILE_NAME_PREFIX}{traceCacheIdPrefix}-{pid}";

    if (exceptionRaised != null)
    {
      // An existing entry is kept, so a repeated call while the exception is rethrown does not
      // replace the earlier snapshot. Size defaults to 50,000 characters.
      if (!exceptionRaised.Data.Contains(traceCacheDataName))
      {
        exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, traceCacheDataName, DraritixTrace.GetTraceCache(owner, executionOptions, preferredMaxSize ?? 50_000));
      }
    }
  }

  /// <summary>
  /// Obtain a description of the code stack where the relevant code is.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="numberOfLevels">Reporting level, 1 is the direct caller.</param>
  /// <returns></returns>
  public static string GetOriginDescription(GlobalState owner, ExecutionOptions executionOptions, int numberOfLevels = 1)
  {
    StackTrace stackTrace = new StackTrace(true);

    StackFrame[] frames = stackTrace.GetFrames();

    StringBuilder sb = new StringBuilder(100 * numberOfLevels);

    // Frame 0 is this method and frame 1 its caller, so reporting starts at frame 2. Example:
    // numberOfLevels 2 reports frames 2 and 3. A stack of two frames or fewer returns null.
    if (frames.Length > 2)
    {
      for (int i = 2; i <= 1 + numberOfLevels && i < frames.Length; i++)
      {
        var frame = frames[i];

        string? fileName = frame.GetFileName();

        if (!string.IsNullOrEmpty(fileName))
        {
          // Paths are shortened to the part after "\dotnet\"; this matches only backslash
          // separators.
          int i1 = fileName.IndexOf(@"\dotnet\");

          if (i1 >= 0)
          {
            fileName = fileName.Substring(i1 + @"\dotnet\".Length);
          }
        }

        var methodInfo = frame.GetMethod();

        string? methodName;

        if (methodInfo != null)
        {
          if (methodInfo.DeclaringType != null)
          {
            methodName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, methodInfo.DeclaringType) + "." + methodInfo.Name;
          }
          else
          {
            methodName = methodInfo.Name;
          }
        }
        else
        {
          methodName = null;
        }

        sb.Append(" by '" + methodName + "'");

        int lineNumber = frame.GetFileLineNumber();

        // A frame with neither line number nor file name shows only the method name.
        if (lineNumber != 0 || !string.IsNullOrEmpty(fileName))
        {
          sb.Append($" (line #{lineNumber:N0} of '{fileName}')");
        }
      }
    }
    else
    {
      sb = null;
    }

    if (sb == null)
    {
      return null;
    }

    return sb.ToString();
  }

  /// <summary>
  /// Writes all running threads to the trace listeners.
  /// </summary>
  /// <param name="owner"></param>
  public static void WriteRunningThreads(GlobalState owner, ExecutionOptions executionOptions)
  {
    using (var currentProcess = Process.GetCurrentProcess())
    {
      if (currentProcess != null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Running threads:", "itgentuy034", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);

        // Some threads do not have the StartTime set.
        List<(ProcessThread processThread, DateTime? startDateTime)> sortedThreads = new List<(ProcessThread processThread, DateTime? startDateTime)>();

        foreach (ProcessThread t in currentProcess.Threads)
        {
          sortedThreads.Add(new(t, BaseSystemHelper.GetThreadStartTime(owner, executionOptions, t)));
        }

        // Sort by process thread start and Thread Id.
        sortedThreads.Sort((a, b) =>
        {
          // Chronological order with thread id if NULL.
          int startDateTimeComparisonResult = Comparer<DateTime?>.Default.Compare(a.startDateTime, b.startDateTime);

          if (startDateTimeComparisonResult == 0)
          {
            return Comparer<int>.Default.Compare(a.processThread.Id, b.processThread.Id);
          }
          else
          {
            return startDateTimeComparisonResult;
          }
        });

        foreach ((ProcessThread t, DateTime? startDateTime) in sortedThreads)
        {
          // The CPU time can be null; the message then shows an empty value for it.
          double? totalTimeMs = BaseSystemHelper.GetThreadTotalProcessorTime(owner, executionOptions, t)?.TotalMilliseconds;

          DraritixTrace.WriteLine(owner, executionOptions, $"Thread {t.Id:N0} started at {(startDateTime == null ? "an unknown moment" : startDateTime.ToString())}, state {t.ThreadState}, used {totalTimeMs:N0} CPU ms.", "itgentuy035", LoggingLevel.Debug, null, null, totalTimeMs, null, LoggingTags.LoggerTags);
        }
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Process has already ended. Can not list threads.", "itgentuy036", LoggingLevel.Debug, null, null, null, null, LoggingTags.LoggerTags);
      }
    }
  }
}
