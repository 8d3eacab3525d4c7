using Draritix.Basics;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace Draritix.Data;

/// <summary>
/// Utility functions to retrieve system information, handle system compatibility, manage processes, and perform diagnostics checks.
/// </summary>
public static class SystemUtility
{
  /// <summary>
  ///   The environment variable to set the amount of free space (in Gb) on the system volume to check when connecting.
  /// </summary>
  public const string ENVIRONMENT_VARIABLE_MIN_FREE_SPACE_SYSTEM = "DRARITIX_MIN_GB_FREE_SYSTEM";

  private static readonly object _lockGetLargeAddressAware = new();

  private static readonly object _lockFetchCheckDraritixCloudReachableDate = new();

  private static bool _isLargeAddressAware;

  private static bool _evaluatedLargeAddressAware;

  private static DateTime? _nextCheckDraritixCloudReachableDate = null;

  private static DateTime? _processStartupTime = null;

  /// <summary>
  /// Determines if the current process is large address aware.
  /// </summary>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  /// <returns>True if the current process is large address aware, false otherwise.</returns>
  public static bool GetLargeAddressAware(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Double-checked lazy evaluation: the unlocked test keeps the common path free of locking, and
    // the second test inside the lock stops two threads from both reading the executable file.
    if (!_evaluatedLargeAddressAware)
    {
      lock (_lockGetLargeAddressAware)
      {
        if (!_evaluatedLargeAddressAware)
        {
          using var process = Process.GetCurrentProcess();

          // A process without a main module cannot be examined, so this fails with an error
          // instead of reporting false.
          var processModule = process.MainModule ??
                              throw new DraritixSystemException(owner,
                                                                 executionOptions,
                                                                 "itgensuy128",
                                                                 "Missing main module of the current process.");

          using var fs =
            File.OpenRead(processModule.FileName);
          _isLargeAddressAware = IsLargeAddressAware(owner,
                                                     executionOptions,
                                                     fs);

          // The flag is set only after the result is stored, so a reader that sees true on the
          // unlocked path also finds the final value; if reading the file throws, the flag stays
          // false and the next call tries again.
          _evaluatedLargeAddressAware = true;
        }
      }
    }

    return _isLargeAddressAware;
  }

  private static bool IsLargeAddressAware(GlobalState owner,
                                          ExecutionOptions executionOptions,
                                          Stream stream)
  {
    if (stream is null)
    {
      throw new DraritixSystemException(owner,
                                         executionOptions,
                                         "itgensuy022",
                                         "Stream missing.");
    }

    var br = new BinaryReader(stream);
    // Reads the DOS header signature; a file that does not start with it is treated as not large
    // address aware rather than raising an error.
    if (br.ReadInt16() != 0x5A4D) // 'MZ'
    {
      return false;
    }

    // Offset 0x3C of the DOS header holds a 32-bit file offset to the PE signature, so the reader
    // jumps there before reading the offset.
    br.BaseStream.Position = 0x3C;
    var peOffset = br.ReadInt32();

    // The stream is positioned on the PE signature using the offset just read; the signature is
    // four bytes, 'P', 'E' and two zero bytes.
    br.BaseStream.Position = peOffset;

    if (br.ReadInt32() != 0x00004550) // 'PE'
    {
      return false;
    }

    // After the four-byte signature come Machine (2 bytes), NumberOfSections (2), TimeDateStamp
    // (4), PointerToSymbolTable (4), NumberOfSymbols (4) and SizeOfOptionalHeader (2), together
    // 0x12 bytes, so this lands on the Characteristics field of the file header.
    br.BaseStream.Position += 0x12;
    const int imageFileLargeAddressAware = 0x20;

    // Only bit 0x20 of Characteristics is tested; other flags in the field do not change the
    // result.
    return (br.ReadInt16() & imageFileLargeAddressAware) == imageFileLargeAddressAware;
  }

  private static int GetNetFullCLRVersionFromRegistryInt(int? releaseKey)
  {
    // A missing Release value maps to 0, which callers read as an unknown version.
    if (!releaseKey.HasValue)
    {
      return 0;
    }

    // Microsoft Corporation. 2018. "How to: Determine Which .NET Framework Version Is Installed""
    // https://learn.microsoft.com/en-us/dotnet/framework/migration-guide/how-to-determine-which-versions-are-installed

    if (releaseKey >= 461808)
    {
      return 4007002;
    }

    if (releaseKey >= 461308)
    {
      return 4007001;
    }

    if (releaseKey >= 460798)
    {
      return 4007000;
    }

    if (releaseKey >= 394747)
    {
      return 4006002;
    }

    if (releaseKey >= 394254)
    {
      return 4006001;
    }

    if (releaseKey >= 393295)
    {
      return 4006000;
    }

    if (releaseKey >= 379893)
    {
      return 4005002;
    }

    if (releaseKey >= 378675)
    {
      return 4005001;
    }

    if (releaseKey >= 378389)
    {
      return 4005000;
    }

    // Unknown version may still be older than 4005000.

    return 0;
  }

  /// <summary>
  /// Determines if the net background optimizer is available.
  /// </summary>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  public static bool GetNetBackgroundOptimizerAvailable(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (OsPlatformUtility.IsWindows())
    {
      using RegistryKey optimizerSettleKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\clr_optimization_v4.0.30319_32");

      if (optimizerSettleKey is null)
      {
        return false;
      }

      var startValue = optimizerSettleKey.GetValue("Start");
      // A Start value that is not stored as a DWORD, or is missing, counts as not available.
      if (startValue is int startInt)
      {
        // Start values 2 and 3 both count as available; every other value, including a disabled
        // service, returns false.
        if (startInt == 2)
        {
          return true;
        }

        if (startInt == 3)
        {
          return true;
        }

        return false;
      }

      return false;
    }

    return false;
  }

  /// <summary>
  /// Checks that the Draritix Cloud can be reached from the current server and port.
  /// </summary>
  /// <remarks>
  /// Use this once an application is started to determine if the Draritix cloud can be reached. This will prevent cryptic errors later in an application.
  /// </remarks>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  /// <param name="manager">The manager.</param>
  /// <param name="numberOfSecondsValidPositiveAnswer">The number of seconds to stay in check once the check has been positive.</param>
  public static void CheckDraritixCloudReachable(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, int numberOfSecondsValidPositiveAnswer = 3600)
  {
    // The check runs again only once the cached expiry has passed; after a success the expiry
    // moves forward, while a failure leaves it unchanged, so the next call checks again.
    if (!_nextCheckDraritixCloudReachableDate.HasValue ||
        DateTime.UtcNow > _nextCheckDraritixCloudReachableDate)
    {
      lock (_lockFetchCheckDraritixCloudReachableDate)
      {
        // Checked a second time inside the lock so that threads queued behind a successful check
        // do not repeat it.
        if (!_nextCheckDraritixCloudReachableDate.HasValue ||
            DateTime.UtcNow > _nextCheckDraritixCloudReachableDate)
        {
          var urlsToVerify =
            new Uri[]
            {
              new Uri("https://customerservice.example" + "/test")
            };

          // A concurrent bag is used because the loop body may add to it from several threads at
          // once.
          var unreachableUrls =
            new ConcurrentBag<Tuple<string, Exception>>();

          DraritixTrace.WriteLine(owner,
                                   executionOptions,
                                   $"Check reachability of {urlsToVerify.Length:N0} URLs using {8:N0} parallel connections.",
                                   "itgensuy037",
                                   LoggingLevel.Debug,
                                   null,
                                   null,
                                   null,
                                   urlsToVerify.Length);

          try
          {
            ParallelUtility.ForEachWithAggregatedExceptions(
                                               owner,
                                               executionOptions,
                                               urlsToVerify,
                                               new ParallelOptions
                                               {
                                                 MaxDegreeOfParallelism = 8
                                               },
                                               (uri,
                                                parallelLoopState,
                                                _) =>
                                               {
                                                 byte[] byteResult;
                                                 string stringFailureReason;

                                                 try
                                                 {
                                                   const long timeoutInMilliseconds = 5000;

                                                   DraritixTrace.WriteLine(owner,
                                                                            executionOptions,
                                                                            $"Check URL '{uri.AbsoluteUri}' reachable within {timeoutInMilliseconds:N0} ms.",
                                                                            "itgensuy038",
                                                                            loggingLevel: LoggingLevel.Debug,
                                                                            timeoutMs: timeoutInMilliseconds);

                                                   // The download is given 30000 ms, while the trace
                                                   // message above and the timeout attached to the
                                                   // raised error both state 5000 ms.
                                                   byteResult =
                                                     HttpHelper.DownloadUrlToByteArray(owner,
                                                                                       executionOptions,
                                                                                       uri.AbsoluteUri,
                                                                                       out stringFailureReason,
                                                                                       timeoutMilliseconds:
                                                                                       30000);

                                                   // A null or empty response counts as unreachable,
                                                   // the same as a thrown error, so it is caught below
                                                   // and recorded instead of stopping the loop.
                                                   if (byteResult is null ||
                                                       byteResult.Length == 0)
                                                   {
                                                     throw new DraritixSystemException(owner, executionOptions, "itgensuy015", "Cannot download information from the requested URL '" + uri.Host + "'.");
                                                   }
                                                 }
                                                 catch (Exception e)
                                                 {
                                                   DraritixTrace.WriteLine(owner,
                                                                            executionOptions,
                                                                            "Check on URL '" + uri.AbsoluteUri + "' failed due to " + e,
                                                                            "itgensuy039");
                                                   unreachableUrls.Add(new Tuple<string, Exception>(uri.AbsoluteUri, e));
                                                 }
                                               },
                                               true,
                                               true,
                                               true
                                              );
          }
          catch (AggregateException ae)
          {
            // Capturing before throwing keeps the stack trace of the simplified exception instead
            // of starting a new one at this line.
            ExceptionDispatchInfo.Capture(ErrorConstants.SimplifyAggregateException(owner, executionOptions, ae)).Throw();
          }

          // Any unreachable URL fails the whole check; the exceptions for all URLs are combined
          // into the inner exception.
          if (unreachableUrls.Any())
          {
            var sUnreachable =
              StringifyFormat.JoinNull(", ", unreachableUrls.Select(c => c.Item1));

            var ex =
              ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, unreachableUrls.Select(c => c.Item2));

            const long timeoutInMilliseconds = 5000;

            var newEx =
              new ValidationException(owner, executionOptions, "itgensuy025", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_suy025_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_suy025_hint_par1").FormatSafe(sUnreachable), innerException: ex);

            newEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-check-urls-timeout", timeoutInMilliseconds);
            newEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-check-urls-unreachable", sUnreachable);

            throw newEx;
          }

          // No errors: so don't check again for a while.
          _nextCheckDraritixCloudReachableDate =
            DateTime.UtcNow.AddSeconds(numberOfSecondsValidPositiveAnswer);
        }
      }
    }
  }

  /// <summary>
  /// Checks system compatibility with Microsoft .NET Framework.
  /// </summary>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  public static void CheckCompatibility(GlobalState owner, ExecutionOptions executionOptions)
  {
    DraritixTrace.WriteLine(owner, executionOptions,
                             $"Check compatibility with Microsoft .NET Framework  version {4007002}.",
                             "itgensuy040",
                             loggingLevel: LoggingLevel.Debug);

    GetNETFrameworkVersions(owner, executionOptions, out var probableVersion, out _);

    // When no Full entry with a Release value was found, the version is null and the check passes
    // with only a trace message, so machines without the older framework are not rejected.
    if (probableVersion is not null)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"Microsoft .NET Framework version {probableVersion} is installed.",
                               "itgensuy041",
                               loggingLevel: LoggingLevel.Debug);

      // The comparison works on the encoded form, so 4006002 (4.6.2) is below 4007002 (4.7.2) and
      // is rejected.
      if (probableVersion < 4007002)
      {
        throw new DraritixSystemException(owner,
                                           executionOptions,
                                           "itgensuy120",
                                           $"Software requires Microsoft .NET Framework version {4007002} to be installed. This device runs version {probableVersion}.");
      }
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               "No Microsoft .NET Framework found.",
                               "itgensuy096",
                               loggingLevel: LoggingLevel.Debug);
    }
  }

  /// <summary>
  /// Checks the free disk space in the specified folder to ensure that it meets the minimum required space.
  /// </summary>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  /// <param name="manager">The manager.</param>
  /// <param name="folder">The folder to check for free disk space.</param>
  /// <param name="minFreeSpaceGb">The minimum required free space in gigabytes.</param>
  /// <exception cref="ValidationException">Throws an exception if the free disk space in the specified folder is below the required minimum.</exception>
  public static void CheckFreeDiskspaceFolder(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, string folder, int minFreeSpaceGb)
  {
    BaseSystemHelper.GetDiskFreeSpace(owner, executionOptions, folder, out var freeBytes, out _, out _);

    // Gigabytes here are decimal, 10^9 bytes. For example, a minimum of 5 means 5000000000 bytes,
    // and 4200000000 free bytes is reported as 4.2. When free space is unknown, the check passes.
    if (freeBytes.HasValue &&
        freeBytes < (minFreeSpaceGb * 1000000000.0))
    {
      var availableGb = freeBytes.Value / 1.0e9;

      throw new ValidationException(owner, executionOptions, "itgensuy026", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_suy026_user_message_par3").FormatSafe(folder, minFreeSpaceGb, availableGb), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_suy026_hint"));
    }
  }

  /// <summary>
  /// Checks if the system folder has sufficient free disk space and throws a ValidationException if the free space is less than the specified minimum.
  /// </summary>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  /// <param name="manager">The manager.</param>
  /// <param name="minFreeSpaceGb">The minimum required free space in GB on the system drive.</param>
  /// <exception cref="ValidationException">Thrown when the free space on the system folder is less than the specified minimum.</exception>
  public static void CheckFreeDiskspaceSystemFolder(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, int minFreeSpaceGb)
  {
    var sFolder =
      Environment.GetFolderPath(Environment.SpecialFolder.System);

    // When no system folder is available, the root of the temp path is used instead, or the temp
    // path itself if it has no root.
    if (string.IsNullOrEmpty(sFolder))
    {
      var sRoot = Path.GetPathRoot(Path.GetTempPath());

      sFolder = string.IsNullOrEmpty(sRoot)
        ? Path.GetTempPath()
        : sRoot;
    }

    CheckFreeDiskspaceFolder(owner, executionOptions, manager, sFolder, minFreeSpaceGb);
  }

  // https://learn.microsoft.com/en-us/previous-versions/visualstudio/visual-studio-2012/hh925568(v=vs.110)
  // https://learn.microsoft.com/en-us/dotnet/framework/migration-guide/how-to-determine-which-versions-are-installed
  /// <summary>
  /// Gets the versions of the Microsoft .NET Framework installed.
  /// </summary>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  /// <param name="highestVersionNumber">The highest version number.</param>
  /// <param name="highestReleaseNumber">The highest release number.</param>
  /// <returns>The versions.</returns>
  public static List<string> GetNETFrameworkVersions(GlobalState owner,
                                                     ExecutionOptions executionOptions,
                                                     out int? highestVersionNumber,
                                                     out int? highestReleaseNumber)
  {
    // Computed once per process under a double-checked lock; later calls return the cached list
    // and highest values, even though the registry may have changed since.
    if (_versions is null)
    {
      lock (_getNETFrameworkVersions)
      {
        if (_versions is null)
        {
          var result = new List<string>(8);

          // On other platforms the list is empty and both highest values stay null.
          if (!OsPlatformUtility.IsWindows())
          {
            result = new List<string>(); // Empty at the moment.
          }
          else
          {
            _highestVersionNumber = null;
            _highestReleaseNumber = null;

            using (RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP"))
            {
              if (ndpKey is not null)
              {
                string[] subkeys = ndpKey.GetSubKeyNames();

                for (int i = 0; i < subkeys.Length; i++)
                {
                  using (RegistryKey subkey = ndpKey.OpenSubKey(subkeys[i]))
                  {
                    if (subkey is null)
                    {
                      continue;
                    }

                    string version = subkey.GetValue("Version") as string;
                    // Entries with a Version of their own are listed directly and their Client and
                    // Full subkeys are skipped.
                    if (!string.IsNullOrEmpty(version))
                    {
                      result.Add(".NET CLR {0}".FormatSafe(version));
                      continue;
                    }

                    foreach (var s in new[] { "Client", "Full" })
                    {
                      using (RegistryKey clientSubKey = subkey.OpenSubKey(s))
                      {
                        if (clientSubKey is null)
                        {
                          continue;
                        }

                        version = clientSubKey.GetValue("Version") as string;
                        if (!string.IsNullOrEmpty(version))
                        {
                          if (s == "Full")
                          {
                            // Full entries get the suffix "E" and Client entries get "C".
                            result.Add(".NET CLR {0}{1}".FormatSafe(version, "E"));

                            // The cast expects Release to be stored as a DWORD or to be missing;
                            // any other stored type would make this cast fail.
                            var releaseVersion = (int?)clientSubKey.GetValue("Release");
                            var translatedVersion = GetNetFullCLRVersionFromRegistryInt(releaseVersion);

                            result.Add(".NET Framework {0}".FormatSafe(translatedVersion));

                            // The highest values follow the highest Release number found, and the
                            // version is translated from that same release. Entries without
                            // Release never replace them.
                            if (releaseVersion.HasValue &&
                                (!_highestReleaseNumber.HasValue || releaseVersion > _highestReleaseNumber))
                            {
                              _highestReleaseNumber = releaseVersion;
                              _highestVersionNumber = translatedVersion;
                            }
                          }
                          else
                          {
                            result.Add(".NET CLR {0}{1}".FormatSafe(version, "C"));
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }

          // The list is published only when complete, so a thread that sees it non-null on the
          // unlocked path never sees a list still being filled.
          _versions = result;
        }
      }
    }

    highestVersionNumber = _highestVersionNumber;
    highestReleaseNumber = _highestReleaseNumber;

    return _versions;
  }

  /// <summary>
  /// Fetches the windows update history for the .NET Framework.
  /// </summary>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  /// <returns>The history.</returns>
  public static List<string> GetNetFrameworkUpdateHistory(GlobalState owner, ExecutionOptions executionOptions)
  {
    // On other platforms the shared list is returned as it stands, without any registry read,
    // which leaves it empty.
    if (!OsPlatformUtility.IsWindows())
    {
      return _netFrameworkUpdateHistory;
    }

    if (!_evaluatedNetFrameworkUpdateHistory)
    {
      lock (_lockEvaluatedNetFrameworkUpdateHistoryYesNo)
      {
        if (!_evaluatedNetFrameworkUpdateHistory)
        {
          // The 32-bit registry view is opened explicitly, so a 64-bit process reads the same
          // updates key that a 32-bit one would.
          using (var updatesKey = RegistryKey
                                  .OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                                  .OpenSubKey(@"SOFTWARE\Microsoft\Updates"))
          {
            if (updatesKey is not null)
            {
              foreach (var updateName in updatesKey.GetSubKeyNames())
              {
                // Only names that look like .NET Framework updates, or any name starting with
                // "KB", are listed.
                if (updateName.Contains(".NET Framework") ||
                    updateName.StartsWith("KB") ||
                    updateName.Contains(".NETFramework"))
                {
                  using (var updateKey = updatesKey.OpenSubKey(updateName))
                  {
                    if (updateKey is not null)
                    {
                      var packageName = (string)updateKey.GetValue("PackageName", "");
                      // Indentation shows depth: no spaces for updates, two for their subkeys and
                      // four for the third level.
                      _netFrameworkUpdateHistory.Add(updateName + "  " + packageName);

                      foreach (var updateSubName in updateKey.GetSubKeyNames())
                      {
                        using (var updateSubKey = updateKey.OpenSubKey(updateSubName))
                        {
                          if (updateSubKey is not null)
                          {
                            packageName = (string)updateSubKey.GetValue("PackageName", "");
                            _netFrameworkUpdateHistory.Add("  " + updateSubName + "  " + packageName);

                            if (updateSubKey.SubKeyCount > 0)
                            {
                              foreach (var updateSubSubName in updateSubKey.GetSubKeyNames())
                              {
                                using (var updateSubSubKey = updateSubKey.OpenSubKey(updateSubSubName))
                                {
                                  if (updateSubSubKey is not null)
                                  {
                                    packageName = (string)updateSubSubKey.GetValue("PackageName", "");

                                    // At the third level, an empty PackageName falls back to
                                    // Description.
                                    if (string.IsNullOrEmpty(packageName))
                                    {
                                      packageName = (string)updateSubSubKey.GetValue("Description", "");
                                    }

                                    _netFrameworkUpdateHistory.Add("    " + updateSubSubName + "  " + packageName);
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }

          // Entries are added straight into the shared list while the lock is held, so a caller on
          // another platform or racing the first call may see a partly filled list.
          _evaluatedNetFrameworkUpdateHistory = true;
        }
      }
    }

    return _netFrameworkUpdateHistory;
  }

  private static List<string> _versions = null;

  private static int? _highestVersionNumber = null;

  private static int? _highestReleaseNumber = null;

  private static readonly List<string> _netFrameworkUpdateHistory = new();

  private static readonly object _getNETFrameworkVersions = new();

  private static object _lockEvaluatedNetFrameworkUpdateHistoryYesNo = new();

  private static bool _evaluatedNetFrameworkUpdateHistory = false;

  private static readonly object _lockFetchProcessStartupTime = new();

  /// <summary>
  /// Gets the process startup time.
  /// </summary>
  public static System.DateTime ProcessStartupTime
  {
    get
    {
      if (!_processStartupTime.HasValue)
      {
        lock (_lockFetchProcessStartupTime)
        {
          if (!_processStartupTime.HasValue)
          {
            using var process = Process.GetCurrentProcess();

            // If the process is somehow unavailable, the current local time is used as the start
            // time.
            if (process is not null)
            {
              _processStartupTime = process.StartTime;
            }
            else
            {
              _processStartupTime = DateTime.Now;
            }
          }
        }
      }

      return _processStartupTime.Value;
    }
  }

  /// <summary>
  /// Gets the escaped cmd text for the specified text.
  /// </summary>
  /// <param name="text">The text.</param>
  /// <returns>The escaped text.</returns>
  [return: NotNullIfNotNull(nameof(text))]
  [Localizable(false)]
  public static string GetEscapedCmdText(string text)
  {
    // Null and empty input are returned unchanged, as the NotNullIfNotNull attribute states. The
    // caret is escaped first so that the carets added for the other characters are not doubled
    // again.
    return (text == null) || (text.Length <= 0)
      ? text
      : text.Replace("^", "^^").Replace("&", "^&").Replace("|", "^|").Replace("<", "^<").Replace(">", "^>")
            .Replace("%", "%%");
  }

  /// <summary>
  /// Gets the escaped ksh text for the specified text.
  /// </summary>
  /// <param name="text">The text.</param>
  /// <returns>The escaped text.</returns>
  public static string GetEscapedKshText(string text)
  {
    // The text is wrapped in single quotes and each inner quote becomes '\'' (close quote, escaped
    // quote, reopen). Null becomes '', for example "it's" turns into 'it'\''s'.
    return "'" + (text ?? string.Empty).Replace("'", "'\\''") + "'";
  }

  /// <summary>
  /// Determines if the program has multiple instances running.
  /// </summary>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  /// <param name="currentUserOnly">True if the current user should be checked for instances, false otherwise.</param>
  /// <param name="processName">The name of the process (optional, will be current process if not provided).</param>
  /// <returns>The number of running instances of the application.</returns>
  public static int GetNumberOfExecutableProcessInstances(GlobalState owner, ExecutionOptions executionOptions, bool currentUserOnly, string processName = null)
  {
    return GetNumberOfExecutableProcessInstances(owner, executionOptions, currentUserOnly, processName, out _, out _);
  }

  /// <summary>
  /// Determines if the program has multiple instances running.
  /// </summary>
  /// <param name="owner">The global state holding session specifics like bound providers for the optional active statement.</param>
  /// <param name="executionOptions">The execution options influencing execution like timeout, logging options and suppressing errors.</param>
  /// <param name="currentUserOnly">True if the current user should be checked for instances, false otherwise.</param>
  /// <param name="processName">The name of the process (optional, will be current process if not provided).</param>
  /// <returns>The number of running instances of the application.</returns>
  public static int GetNumberOfExecutableProcessInstances(GlobalState owner, ExecutionOptions executionOptions, bool currentUserOnly, string processName, out string idsList, out string sessionIdsList)
  {
    try
    {
      Process[] otherProcesses;
      Process[] processes;

      using (var currentProcess = Process.GetCurrentProcess())
      {
        if (string.IsNullOrEmpty(processName))
        {
          processName = currentProcess.ProcessName;
        }

        // Filtering on the current user compares terminal session IDs, not user accounts.
        var currentSessionId = currentProcess.SessionId;

        processes = Process.GetProcessesByName(processName);

        if (currentUserOnly)
        {
          // The count includes the current process itself, so a single running instance gives 1.
          otherProcesses =
            processes.Where(c => c.SessionId == currentSessionId).ToArray();
        }
        else
        {
          otherProcesses = processes;
        }
      }

      try
      {
        var processIds = otherProcesses.Select(c => c.Id).ToArray();
        Array.Sort(processIds);

        idsList = StringifyFormat.JoinNull(", ", processIds);

        var sessionIds = otherProcesses.Select(c => c.SessionId).Distinct().ToArray();
        Array.Sort(sessionIds);

        sessionIdsList = StringifyFormat.JoinNull(", ", sessionIds);

        return otherProcesses.Length;
      }
      finally
      {
        // Every process returned by name is disposed, including those filtered out; the filtered
        // array only refers to the same objects.
        foreach (var otherProcess in processes)
        {
          otherProcess.Dispose();
        }
      }
    }
    catch (Exception ex)
    {
      // The arguments are attached to the exception for diagnostics, then the same exception is
      // rethrown with its stack intact.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-number-of-executable-process-instances-current-user-only", currentUserOnly);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-number-of-executable-process-instances-process-name", processName);

      throw;
    }
  }

  /// <summary>
  /// Gets the name of the calling method.
  /// </summary>
  /// <returns>The calling method.</returns>
  public static string GetCallingMethod()
  {
    var trace = new StackTrace();

    var frames = trace.GetFrames();

    // Frame 0 is this method and frame 1 is its caller, so frame 2 is the caller's caller. With
    // three frames or fewer, an empty string is returned.
    if (frames.Length > 3)
    {
      return frames[2]
        .GetMethod()?
        .Name;
    }
    else
    {
      return string.Empty;
    }
  }
}
