using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Shared state, checks and the smaller file operations of the file utility.
/// </summary>
public static partial class FileBasicUtility
{
    /// <summary>
    /// Maximum length of a file name segment, in bytes of UTF-8, accepted by modern file systems.
    /// </summary>
    public const int PORTABLE_FILE_NAME_MAX_LENGTH_UTF8_BYTES = 255;

    /// <summary>
    /// The search pattern followed by the same pattern for the compressed forms of the files that
    /// are decompressed when read (Zstandard and gzip), separated by commas, such as
    /// "*.txt,*.txt.zst,*.txt.gz".
    /// </summary>
    public static string GetSearchPatternWithCompressedVariants(string searchPattern)
    {
        return string.IsNullOrEmpty(searchPattern)
            ? searchPattern
            : $"{searchPattern},{searchPattern}.zst,{searchPattern}.gz";
    }

    /// <summary>
    /// Maximum number of bytes that fit in one byte array.
    /// </summary>
    public static readonly long MaximumByteArrayLength = Array.MaxLength;

    /// <summary>
    /// Extension of the JSON settings file that sits beside a settings file.
    /// </summary>
    public const string SETTINGS_JSON_FILE_EXTENSION = ".json";

    /// <summary>
    /// Fields of a file name mask, replaced by <see cref="GetFileNameWithProcessInformation"/>.
    /// </summary>
    public const string FIELD_CLOCK_DATE_MASK = "{date}";
    public const string FIELD_CLOCK_TIME_MASK = "{time}";
    public const string FIELD_PROCESS_START_DATE_MASK = "{startdate}";
    public const string FIELD_PROCESS_START_TIME_MASK = "{starttime}";
    public const string FIELD_CURRENT_PROCESS_ID_MASK = "{currentprocessid}";
    public const string FIELD_MACHINE_NAME_MASK = "{machinename}";
    public const string FIELD_NODE_NAME_MASK = "{nodename}";
    public const string FIELD_APPLICATION_VERSION_MASK = "{applicationversion}";
    public const string FIELD_LICENSE_CONTRACT_CODE_MASK = "{licensecontractcode}";
    public const string FIELD_PART_MASK = "{part}";
    public const string FIELD_CLOSE_STATUS = "{closestatus}";
    public const string FIELD_APPLICATION_NAME_MASK = "{applicationname}";
    public const string FIELD_LICENSEE_NAME_MASK = "{licenseename}";
    public const string FIELD_LICENSOR_NAME_MASK = "{licensorname}";
    public const string FIELD_SESSION_ID_MASK = "{sessionid}";
    public const string FIELD_POOL_IDENTITY_ID_MASK = "{poolidentityid}";
    public const string FIELD_DRARETRO_MASK = "{draretro}";

    /// <summary>
    /// Number of striped locks serializing access to files and directories within the process.
    /// </summary>
    private const int HASH_LOCK_COUNT = 64;

    /// <summary>
    /// Characters not allowed in a portable file name: NUL to character 31 and &lt;&gt;:"/\|?*.
    /// </summary>
    private static readonly char[] invalidFileNameChars = GetInvalidFileNameChars();

    /// <summary>
    /// Characters replaced when normalizing a file name; the same portable set.
    /// </summary>
    private static readonly char[] fileNameCharsToReplace = invalidFileNameChars;

    /// <summary>
    /// Characters a file name segment may not end with.
    /// </summary>
    private static readonly char[] fileNameSegmentTrailingChars = ['.', ' '];

    /// <summary>
    /// Characters not allowed in a portable path: NUL to character 31 and &lt;&gt;"|.
    /// </summary>
    private static readonly char[] invalidPathChars = invalidFileNameChars.Except([':', '/', '\\', '?', '*']).ToArray();

    /// <summary>
    /// Separators of the directories in a path.
    /// </summary>
    private static readonly char[] directorySeparators = ['/', '\\'];

    /// <summary>
    /// Separator of the elements of a connection string.
    /// </summary>
    private static readonly char[] connectionStringSeparators = [';'];

    /// <summary>
    /// White space and the underscore.
    /// </summary>
    private static readonly char[] whiteSpacesAndUnderscore = [' ', '\t', '\r', '\n', '\u00a0', '_'];

    /// <summary>
    /// Default encoding when appending text: UTF-8 without byte order mark.
    /// </summary>
    private static readonly Encoding defaultAppendEncoding = EncodingUtility.Utf8NoBom;

    /// <summary>
    /// Striped locks on file paths.
    /// </summary>
    private static readonly object[] filePathLocks = CreateHashLocks();

    /// <summary>
    /// Striped locks on directories.
    /// </summary>
    private static readonly object[] directoryLocks = CreateHashLocks();

    /// <summary>
    /// Total sleep time in milliseconds between retries of appending text.
    /// </summary>
    private static long appendSleepMilliseconds;

    /// <summary>
    /// Total time in milliseconds spent appending text.
    /// </summary>
    private static double appendMilliseconds;

    /// <summary>
    /// Number of calls appending text.
    /// </summary>
    private static long appendCalls;

    /// <summary>
    /// Number of characters appended.
    /// </summary>
    private static long appendedCharacters;

    /// <summary>
    /// Named locks of the directories being created; made on first use.
    /// </summary>
    private static NamedAsyncReadLock? locksForDirectoryCreation;

    private static readonly object locksForDirectoryCreationLock = new();

    /// <summary>
    /// Directories ensured to exist, as passed, with their normalized name.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> ensuredDirectories = new(StringComparer.Ordinal);

    /// <summary>
    /// Start time of the process (UTC), read once.
    /// </summary>
    private static DateTime? processStartTimeUtc;

    private static readonly object processStartTimeLock = new();

    /// <summary>
    /// File name of the executable, determined once.
    /// </summary>
    private static string? executableFileName;

    /// <summary>
    /// Name of the application used in file names.
    /// </summary>
    private static string? applicationNameForFileNames;

    /// <summary>
    /// Description of the source of the application name.
    /// </summary>
    private static string applicationNameSource = "unknown source";

    /// <summary>
    /// Files written as temporary, removed when the process exits.
    /// </summary>
    private static readonly ConcurrentDictionary<string, byte> TemporaryFiles = new(StringComparer.Ordinal);

    private static int temporaryFilesCleanupRegistered;

    /// <summary>
    /// Minimum age of a left-behind temporary copy of an atomic write before it is removed.
    /// </summary>
    private static readonly TimeSpan OldVersionMinimumAge = TimeSpan.FromHours(1);

    private static object[] CreateHashLocks()
    {
        object[] result = new object[HASH_LOCK_COUNT];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new object();
        }

        return result;
    }

    /// <summary>
    /// The lock of the stripe a name falls in. Names that differ only in case share a lock.
    /// </summary>
    private static object GetHashLock(object[] locks, string name)
    {
        int hash = StringComparer.OrdinalIgnoreCase.GetHashCode(name ?? string.Empty);

        return locks[(hash & int.MaxValue) % locks.Length];
    }

    /// <summary>
    /// A random sleep time in milliseconds between the minimum and the maximum, both included, so
    /// parallel retries do not all happen at the same moment.
    /// </summary>
    private static long RandomizeSleepTimeBetweenTries(long minimumMs, long maximumMs)
    {
        long minimum = Math.Max(0, Math.Min(minimumMs, maximumMs));
        long maximum = Math.Max(0, Math.Max(minimumMs, maximumMs));

        return Random.Shared.NextInt64(minimum, maximum + 1);
    }

    /// <summary>
    /// Adds the name of the method of the file utility that failed to an exception.
    /// </summary>
    private static void DecorateException(GlobalState owner, ExecutionOptions? executionOptions, Exception exception, string? methodName = null)
    {
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-method", methodName ?? "unknown");
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-platform", OsPlatformUtility.IsWindows() ? "Windows" : "Unix");
    }

    /// <summary>
    /// Whether an exception, or one of its inner exceptions, tells that access to a file or folder
    /// was denied.
    /// </summary>
    public static bool IsAccessDeniedException(GlobalState owner, ExecutionOptions? executionOptions, Exception? exception)
    {
        const int ERROR_ACCESS_DENIED = 5;
        const int EACCES = 13;

        for (Exception? current = exception; current != null; current = current.InnerException)
        {
            if (current is UnauthorizedAccessException)
            {
                return true;
            }

            // On Windows the low word of the HResult holds the Win32 error; on Unix it holds the
            // error number.
            if (current is IOException
                && (current.HResult & 0xFFFF) == (OsPlatformUtility.IsWindows() ? ERROR_ACCESS_DENIED : EACCES))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks that a path can be used as the name of a file on this platform and traces it.
    /// </summary>
    private static void AssertPathNameAllowed(GlobalState owner, ExecutionOptions executionOptions, string path, string messageCodeTooLong, string? messageCodeDirectoryToCreate)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"File path '{path}'.", messageCodeTooLong, LoggingLevel.Debug);

        EnsureCanBeFileName(owner, executionOptions, path, messageCodeTooLong, messageCodeDirectoryToCreate);
    }

    /// <summary>
    /// Traces the length of a file to be read as a whole and checks that it fits in one byte array.
    /// </summary>
    private static void TraceFileLength(GlobalState owner, ExecutionOptions executionOptions, string path, long length, string messageCode)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"File '{path}' has {length:N0} bytes.", messageCode, LoggingLevel.Debug);

        EnsureMaximumByteArrayLength(owner, executionOptions, path, length, messageCode);
    }

    /// <summary>
    /// Registers an action on a file with the managed files.
    /// </summary>
    private static void RegisterManagedFileAction(GlobalState owner, ExecutionOptions executionOptions, ManagedFileStoreAction action, string path, long? sizeBytes, long? sizeCharacters, bool temporaryFile, Exception? fileException, string messageCode)
    {
        ManagedFilesUtility.RegisterFileAction(owner, executionOptions, action, ManagedFileTypes.Other, messageCode, path, sizeBytes, sizeCharacters, temporaryFile, fileException);
    }

    /// <summary>
    /// Registers a file to be removed when the process exits.
    /// </summary>
    public static void RegisterTemporaryFile(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        if (Interlocked.Exchange(ref temporaryFilesCleanupRegistered, 1) == 0)
        {
            AppDomain.CurrentDomain.ProcessExit += (_, _) => RemoveTemporaryFiles();
        }

        TemporaryFiles[Path.GetFullPath(path)] = 0;

        DraritixTrace.WriteLine(owner, executionOptions, $"Registered temporary file '{path}' for removal at the end of the process.", "itgenfby161", LoggingLevel.Debug);
    }

    /// <summary>
    /// Removes the temporary files still present; a file that cannot be removed is left.
    /// </summary>
    private static void RemoveTemporaryFiles()
    {
        foreach (string path in TemporaryFiles.Keys)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception)
            {
                // The process is ending; a file in use stays behind.
            }

            TemporaryFiles.TryRemove(path, out _);
        }
    }

    /// <summary>
    /// Sets the creation time (UTC) of a file.
    /// </summary>
    public static void SetCreationTimeUtc(GlobalState owner, ExecutionOptions executionOptions, string path, DateTime creationTimeUtc)
    {
        try
        {
            File.SetCreationTimeUtc(path, creationTimeUtc);
        }
        catch (Exception exception)
        {
            DecorateException(owner, executionOptions, exception, nameof(SetCreationTimeUtc));
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-set-creation-time-file", path);
            throw;
        }
    }

    /// <summary>
    /// Sets the last write time (UTC) of a file.
    /// </summary>
    public static void SetLastWriteTimeUtc(GlobalState owner, ExecutionOptions executionOptions, string path, DateTime lastWriteTimeUtc)
    {
        try
        {
            File.SetLastWriteTimeUtc(path, lastWriteTimeUtc);
        }
        catch (Exception exception)
        {
            DecorateException(owner, executionOptions, exception, nameof(SetLastWriteTimeUtc));
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-set-last-write-time-file", path);
            throw;
        }
    }

    /// <summary>
    /// The Windows identity of the user running the process; null on other platforms.
    /// </summary>
    internal static WindowsIdentity? GetUserWindowsIdentity(GlobalState owner, ExecutionOptions executionOptions)
    {
        return OsPlatformUtility.IsWindows() ? WindowsIdentity.GetCurrent() : null;
    }

    /// <summary>
    /// Describes the Unix mode, owner and group of a path and the identity of the process. Null on
    /// Windows.
    /// </summary>
    private static string? GetUnixOwnershipInformation(GlobalState owner, ExecutionOptions executionOptions, string? path, bool ignoreErrors)
    {
        if (OsPlatformUtility.IsWindows())
        {
            return null;
        }

        try
        {
            string? description = DescribePathAccess(owner, executionOptions, path);
            string[]? groups = GetSupplementaryGroupIdentifiers(owner, executionOptions);

            if (description == null || groups == null || groups.Length == 0)
            {
                return description;
            }

            return $"{description} Supplementary groups: {string.Join(", ", groups)}.";
        }
        catch (Exception exception) when (ignoreErrors)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the Unix ownership of '{path}' failed with: {exception.Message}", "itgenfby162", LoggingLevel.Warning);

            return null;
        }
    }

    /// <summary>
    /// Fills the fields of a file name mask. Empty fields leave their dashes, which are collapsed
    /// in the file name part.
    /// </summary>
    private static string DetermineFileName(
        string fileNameMask,
        string? nodeName,
        string? startDateText,
        string? startTimeText,
        string? nowDateUtc,
        string? nowTimeUtc,
        string? currentProcessId,
        string? licenseContractCode,
        string? applicationVersion,
        string? partNumber,
        string? closeStatus,
        string? applicationName,
        string? sessionId,
        string? poolIdentityId,
        string? licenseeName,
        string? licensorName,
        string? draretro,
        string? machineName)
    {
        StringBuilder result = new StringBuilder(fileNameMask)
            .Replace(FIELD_CLOCK_DATE_MASK, nowDateUtc)
            .Replace(FIELD_CLOCK_TIME_MASK, nowTimeUtc)
            .Replace(FIELD_PROCESS_START_DATE_MASK, startDateText)
            .Replace(FIELD_PROCESS_START_TIME_MASK, startTimeText)
            .Replace(FIELD_CURRENT_PROCESS_ID_MASK, currentProcessId)
            .Replace(FIELD_MACHINE_NAME_MASK, ToFileNameField(machineName))
            .Replace(FIELD_NODE_NAME_MASK, ToFileNameField(nodeName))
            .Replace(FIELD_APPLICATION_VERSION_MASK, ToFileNameField(applicationVersion))
            .Replace(FIELD_LICENSE_CONTRACT_CODE_MASK, ToFileNameField(licenseContractCode))
            .Replace(FIELD_PART_MASK, partNumber)
            .Replace(FIELD_CLOSE_STATUS, closeStatus)
            .Replace(FIELD_APPLICATION_NAME_MASK, ToFileNameField(applicationName))
            .Replace(FIELD_SESSION_ID_MASK, ToFileNameField(sessionId))
            .Replace(FIELD_POOL_IDENTITY_ID_MASK, ToFileNameField(poolIdentityId))
            .Replace(FIELD_LICENSEE_NAME_MASK, ToFileNameField(licenseeName))
            .Replace(FIELD_LICENSOR_NAME_MASK, ToFileNameField(licensorName))
            .Replace(FIELD_DRARETRO_MASK, ToFileNameField(draretro));

        return CutOutNodeName(result.ToString());
    }

    /// <summary>
    /// A field value that cannot break the path: separators and invalid characters become '_'.
    /// </summary>
    private static string? ToFileNameField(string? value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        char[] characters = value.ToCharArray();

        for (int i = 0; i < characters.Length; i++)
        {
            if (Array.IndexOf(invalidFileNameChars, characters[i]) >= 0)
            {
                characters[i] = '_';
            }
        }

        return new string(characters);
    }

    /// <summary>
    /// Whether a file exists; a file URI is accepted.
    /// </summary>
    /// <param name="owner">Calling environment.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="fileNamePath">Name of the file.</param>
    /// <param name="checkSupervisionLookup">Callers that register their access themselves pass false; an existence check registers no file action.</param>
    public static bool CheckFileExists(GlobalState owner, ExecutionOptions executionOptions, string? fileNamePath, bool checkSupervisionLookup = true)
    {
        if (string.IsNullOrEmpty(fileNamePath))
        {
            return false;
        }

        bool result = File.Exists(FileUriToLocalPath(owner, executionOptions, fileNamePath));

        DraritixTrace.WriteLine(owner, executionOptions, $"File '{fileNamePath}' exists: {result}.", "itgenfby163", LoggingLevel.Debug);

        return result;
    }

    /// <summary>
    /// Makes sure a file no longer exists, retrying while it is in use.
    /// </summary>
    /// <returns>True when the file was deleted, false when it did not exist or an ignored error occurred.</returns>
    public static bool EnsureFileDeleted(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? fileNamePath,
        bool ignoreError = false,
        int numberOfRetries = 3,
        int averageSleepMsBetweenTries = 250,
        int maxDeviationSleepMsBetweenTries = 100,
        string? reason = null,
        bool registerAsManagedFile = true)
    {
        if (string.IsNullOrEmpty(fileNamePath))
        {
            return false;
        }

        string path = FileUriToLocalPath(owner, executionOptions, fileNamePath);
        Exception? lastException = null;

        try
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    if (!File.Exists(path))
                    {
                        return false;
                    }

                    lock (GetHashLock(filePathLocks, path))
                    {
                        File.Delete(path);
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, $"Deleted file '{path}'{(reason == null ? "" : " for " + reason)}.", "itgenfby164", LoggingLevel.Debug);

                    if (registerAsManagedFile)
                    {
                        RegisterManagedFileAction(owner, executionOptions, ManagedFileStoreAction.Delete, path, null, null, false, null, "itgenfby164");
                    }

                    return true;
                }
                catch (IOException ioException) when (attempt < numberOfRetries)
                {
                    lastException = ioException;

                    long sleepMs = RandomizeSleepTimeBetweenTries(averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries, averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Deleting file '{path}' failed. Sleep for {sleepMs:N0} ms and try again until maximum number {numberOfRetries:N0} of retries reached.", "itgenfby165", LoggingLevel.Warning);

                    ThreadBasicUtility.Sleep(owner, executionOptions, sleepMs, "itgenfby165", "retry delete of file", null, null, attempt + 1);
                }
            }
        }
        catch (Exception exception)
        {
            if (registerAsManagedFile)
            {
                RegisterManagedFileAction(owner, executionOptions, ManagedFileStoreAction.Delete, path, null, null, false, exception, "itgenfby164");
            }

            DecorateException(owner, executionOptions, exception, nameof(EnsureFileDeleted));
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-delete-file", path);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-delete-reason", reason);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-delete-previous-error", lastException?.Message);

            if (!ignoreError)
            {
                throw;
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Ignore failure to delete file '{path}': {exception.Message}", "itgenfby166", LoggingLevel.Warning);

            return false;
        }
    }

    /// <summary>
    /// Moves a file to a new name that does not exist yet, retrying while it is in use.
    /// </summary>
    public static void MoveFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string sourceFileNamePath,
        string targetFileNamePath,
        bool ignoreError = false,
        int numberOfRetries = 3,
        int averageSleepMsBetweenTries = 250,
        int maxDeviationSleepMsBetweenTries = 100,
        string messageCode = "itgenfby167")
    {
        Exception? fileException = null;

        try
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    File.Move(sourceFileNamePath, targetFileNamePath);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Moved file '{sourceFileNamePath}' to '{targetFileNamePath}'.", messageCode, LoggingLevel.Debug);

                    return;
                }
                catch (IOException ioException) when (attempt < numberOfRetries && File.Exists(sourceFileNamePath) && !File.Exists(targetFileNamePath))
                {
                    long sleepMs = RandomizeSleepTimeBetweenTries(averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries, averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Moving file '{sourceFileNamePath}' failed with: {ioException.Message} Sleep for {sleepMs:N0} ms and try again.", messageCode, LoggingLevel.Warning);

                    ThreadBasicUtility.Sleep(owner, executionOptions, sleepMs, messageCode, "retry move of file", null, null, attempt + 1);
                }
            }
        }
        catch (Exception exception)
        {
            fileException = exception;

            DecorateException(owner, executionOptions, exception, nameof(MoveFile));
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-move-source", sourceFileNamePath);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-move-target", targetFileNamePath);

            if (!ignoreError)
            {
                throw;
            }
        }
        finally
        {
            ManagedFilesUtility.RegisterFileMove(owner, executionOptions, ManagedFileTypes.Other, messageCode, sourceFileNamePath, targetFileNamePath, fileException);
        }
    }

    /// <summary>
    /// Moves a file to a name that must not exist; false when a file appeared there meanwhile.
    /// </summary>
    private static bool TryMoveFileNoReplace(GlobalState owner, ExecutionOptions executionOptions, ManagedFileTypes type, string messageCode, string sourceFileNamePath, string targetFileNamePath)
    {
        try
        {
            File.Move(sourceFileNamePath, targetFileNamePath, false);
        }
        catch (IOException) when (File.Exists(targetFileNamePath))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"File '{targetFileNamePath}' appeared while '{sourceFileNamePath}' was to be moved there.", messageCode, LoggingLevel.Warning);

            return false;
        }

        ManagedFilesUtility.RegisterFileMove(owner, executionOptions, type, messageCode, sourceFileNamePath, targetFileNamePath);

        return true;
    }

    /// <summary>
    /// Removes the temporary copies of a file left behind by atomic writes that did not finish,
    /// once they are older than an hour, so a write still running keeps its copy.
    /// </summary>
    private static void CleanUpOldVersionsOfFile(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        try
        {
            string? directory = Path.GetDirectoryName(Path.GetFullPath(path));

            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }

            DateTime removeBeforeUtc = DateTime.UtcNow - OldVersionMinimumAge;

            foreach (string oldVersion in Directory.EnumerateFiles(directory, Path.GetFileName(path) + ".tmp-*"))
            {
                if (File.GetLastWriteTimeUtc(oldVersion) < removeBeforeUtc)
                {
                    EnsureFileDeleted(owner, executionOptions, oldVersion, true, 0, 0, 0, "clean up of an unfinished atomic write");
                }
            }
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Clean up of old versions of file '{path}' failed with: {exception.Message}", "itgenfby168", LoggingLevel.Warning);
        }
    }

    /// <summary>
    /// The files in a directory matching a pattern.
    /// </summary>
    /// <param name="silentIfMissing">True to return no files for a missing directory instead of failing.</param>
    /// <param name="includeDirectories">True to include the matching directories too.</param>
    /// <param name="omitAccessDenied">True to leave out what cannot be accessed instead of failing on it.</param>
    /// <param name="omitOutOfTree">True to leave out what lies outside the directory through a link, such as a symbolic link or junction.</param>
    public static string[] GetDirectoryFiles(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string directory,
        string searchPattern,
        SearchOption searchOption = SearchOption.TopDirectoryOnly,
        bool silentIfMissing = false,
        bool includeDirectories = false,
        bool omitAccessDenied = false,
        bool omitOutOfTree = false)
    {
        try
        {
            if (silentIfMissing && !Directory.Exists(directory))
            {
                return [];
            }

            if (omitAccessDenied || omitOutOfTree)
            {
                return ListDirectoryEntries(directory, searchPattern, searchOption, includeDirectories, true, omitAccessDenied, omitOutOfTree);
            }

            return includeDirectories
                ? Directory.GetFileSystemEntries(directory, searchPattern, searchOption)
                : Directory.GetFiles(directory, searchPattern, searchOption);
        }
        catch (Exception exception)
        {
            DecorateException(owner, executionOptions, exception, nameof(GetDirectoryFiles));
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-list-directory", directory);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-list-pattern", searchPattern);
            throw;
        }
    }

    /// <summary>
    /// The files in a directory matching any of a list of patterns separated by commas, such as
    /// "*.txt,*.txt.zst,*.txt.gz" (see <see cref="GetSearchPatternWithCompressedVariants"/>), each
    /// file once. The booleans are those of <see cref="GetDirectoryFiles"/>.
    /// </summary>
    public static string[] GetDirectoryFilesForSearchPatterns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string directory,
        string searchPatterns,
        SearchOption searchOption = SearchOption.TopDirectoryOnly,
        bool silentIfMissing = false,
        bool includeDirectories = false)
    {
        return searchPatterns.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Distinct(StringComparer.Ordinal)
            .SelectMany(searchPattern => GetDirectoryFiles(owner, executionOptions, directory, searchPattern, searchOption, silentIfMissing, includeDirectories))
            .Distinct(StringComparer.Ordinal)
            .ToArray();
    }

    /// <summary>
    /// The directories in a directory matching a pattern.
    /// </summary>
    /// <param name="omitAccessDenied">True to leave out what cannot be accessed instead of failing on it.</param>
    /// <param name="omitOutOfTree">True to leave out what lies outside the directory through a link, such as a symbolic link or junction.</param>
    public static string[] GetDirectoryDirectories(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string directory,
        string searchPattern,
        SearchOption searchOption = SearchOption.TopDirectoryOnly,
        bool omitAccessDenied = false,
        bool omitOutOfTree = false)
    {
        try
        {
            return ListDirectoryEntries(directory, searchPattern, searchOption, true, false, omitAccessDenied, omitOutOfTree);
        }
        catch (Exception exception)
        {
            DecorateException(owner, executionOptions, exception, nameof(GetDirectoryDirectories));
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-list-directory", directory);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileutility-list-pattern", searchPattern);
            throw;
        }
    }

    /// <summary>
    /// The directories and/or files in a directory matching a pattern, as Directory.GetFiles lists
    /// them (hidden and system ones included).
    /// </summary>
    private static string[] ListDirectoryEntries(string directory, string searchPattern, SearchOption searchOption, bool directories, bool files, bool omitAccessDenied, bool omitOutOfTree)
    {
        EnumerationOptions options = new EnumerationOptions
        {
            RecurseSubdirectories = searchOption == SearchOption.AllDirectories,
            IgnoreInaccessible    = omitAccessDenied,
            AttributesToSkip      = 0,
            MatchType             = MatchType.Win32
        };

        IEnumerable<string> entries = directories && files
            ? Directory.EnumerateFileSystemEntries(directory, searchPattern, options)
            : directories
                ? Directory.EnumerateDirectories(directory, searchPattern, options)
                : Directory.EnumerateFiles(directory, searchPattern, options);

        if (omitOutOfTree)
        {
            string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(directory));

            entries = entries.Where(entry => IsInTree(root, entry));
        }

        return entries.ToArray();
    }

    /// <summary>
    /// Whether the entry, and each directory between it and the root, lies within the root after
    /// following links.
    /// </summary>
    private static bool IsInTree(string root, string entry)
    {
        StringComparison comparison = OsPlatformUtility.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

        for (string? path = Path.GetFullPath(entry); path != null && path.Length > root.Length; path = Path.GetDirectoryName(path))
        {
            FileSystemInfo info = Directory.Exists(path) ? new DirectoryInfo(path) : new FileInfo(path);

#if NETFRAMEWORK
            // .NET Framework cannot read a link's target: a link is taken as leading out of the root.
            if ((info.Attributes & FileAttributes.ReparsePoint) != 0)
#else
            if (info.LinkTarget != null)
#endif
            {
#if NETFRAMEWORK
                string? target = null;
#else
                string? target = info.ResolveLinkTarget(true)?.FullName;
#endif

                if (target == null
                    || !(string.Equals(target, root, comparison) || target.StartsWith(root + Path.DirectorySeparatorChar, comparison)))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Whether a directory exists; a file URI is accepted.
    /// </summary>
    public static bool CheckDirectoryExists(GlobalState owner, ExecutionOptions executionOptions, string? directoryPath)
    {
        if (string.IsNullOrEmpty(directoryPath))
        {
            return false;
        }

        bool result = Directory.Exists(FileUriToLocalPath(owner, executionOptions, directoryPath));

        DraritixTrace.WriteLine(owner, executionOptions, $"Directory '{directoryPath}' exists: {result}.", "itgenfby170", LoggingLevel.Debug);

        return result;
    }

    /// <summary>
    /// The path of a file that does not exist yet: <paramref name="fileName"/> with
    /// <paramref name="extension"/> in <paramref name="directory"/>, followed by "-1", "-2" and so on
    /// before the extension until the name is free. It only de facto makes the name unique.
    /// </summary>
    /// <param name="directory">Directory of the file; null for the directory of temporary files.</param>
    /// <param name="extension">Extension of the file, with or without its dot; null for ".tmp", empty for none.</param>
    /// <param name="fileName">Name of the file without extension; null for a new unique name.</param>
    /// <param name="forceRequestedFileName">Whether the requested name is used even when such a file exists.</param>
    public static string GetNonExistingFileName(GlobalState owner, ExecutionOptions executionOptions, string? directory, string? extension, string? fileName, bool forceRequestedFileName = false)
    {
        directory = string.IsNullOrEmpty(directory) ? Path.GetTempPath() : directory;
        extension = extension == null ? ".tmp" : extension.Length == 0 || extension.StartsWith('.') ? extension : "." + extension;

        if (string.IsNullOrEmpty(fileName))
        {
            return Path.Combine(directory, Guid.NewGuid().ToString("N") + extension);
        }

        string result = Path.Combine(directory, fileName + extension);

        for (int suffix = 1; !forceRequestedFileName && (File.Exists(result) || Directory.Exists(result)); suffix++)
        {
            result = Path.Combine(directory, $"{fileName}-{suffix}{extension}");
        }

        return result;
    }

    /// <summary>
    /// The home directory of the user: environment variable HOME, else the profile directory
    /// given by the operating system.
    /// </summary>
    public static string GetUserHomeDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        string? result = Environment.GetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_HOME);

        if (string.IsNullOrWhiteSpace(result))
        {
            result = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        }

        if (string.IsNullOrWhiteSpace(result))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenfby171", "The home directory of the user could not be determined.", "Please set environment variable 'HOME'.");
        }

        return result.Trim();
    }

    /// <summary>
    /// The pictures directory of the user; empty when the platform has none.
    /// </summary>
    public static string UserPicturesDirectory => Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

    /// <summary>
    /// The favorites directory of the user; empty when the platform has none.
    /// </summary>
    public static string UserFavoritesDirectory => Environment.GetFolderPath(Environment.SpecialFolder.Favorites);

    /// <summary>
    /// The desktop directory of the user; empty when the platform has none.
    /// </summary>
    public static string UserDesktopDirectory => Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

    /// <summary>
    /// The documents directory of the user; empty when the platform has none.
    /// </summary>
    public static string UserDocumentsDirectory => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

    /// <summary>
    /// The profile directory of the user; environment variable DRARITIX_CONFIGURATION_USER_PROFILE_FOLDER
    /// takes precedence.
    /// </summary>
    public static string GetUserProfileDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        string? result = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, EnvironmentVariableNames.ENVIRONMENT_VARIABLE_USER_PROFILE_FOLDER);

        if (string.IsNullOrWhiteSpace(result))
        {
            result = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        }

        if (string.IsNullOrEmpty(result))
        {
            result = Environment.GetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_HOME);
        }

        if (string.IsNullOrEmpty(result))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenfby169", "The profile directory of the user could not be determined.", "Please set environment variable 'DRARITIX_CONFIGURATION_USER_PROFILE_FOLDER'.");
        }

        return result.Trim();
    }

    /// <summary>
    /// One line describing a file for a trace or message: its path, size and last change, for
    /// example "'/data/a.csv' (1,024 bytes, changed 2026-01-31 10:00:00Z)"; "'path' (missing)" when the
    /// file does not exist.
    /// </summary>
    /// <param name="displayName">Name to show instead of the path; null for the path.</param>
    /// <param name="purpose">What the file is for, added to the description; null for none.</param>
    /// <param name="includeHash">Whether to add the MD5 hash of the contents.</param>
    /// <param name="includeVersion">Whether to add the file version of an executable or library.</param>
    public static string FormatFileDescription(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath, string? displayName, string? purpose, bool includeHash, bool includeVersion)
    {
        var description = new StringBuilder();

        description.Append('\'').Append(displayName ?? fileNamePath).Append('\'');

        var file = new FileInfo(FileUriToLocalPath(owner, executionOptions, fileNamePath));

        if (!file.Exists)
        {
            return description.Append(" (missing)").ToString();
        }

        description.Append(" (").Append(file.Length.ToString("N0", System.Globalization.CultureInfo.InvariantCulture)).Append(" bytes, changed ").Append(file.LastWriteTimeUtc.ToString("u", System.Globalization.CultureInfo.InvariantCulture));

        if (!string.IsNullOrEmpty(purpose))
        {
            description.Append(", for ").Append(purpose);
        }

        if (includeHash)
        {
            using var stream = file.OpenRead();

            description.Append(", MD5 ").Append(Convert.ToHexString(System.Security.Cryptography.MD5.HashData(stream)));
        }

        if (includeVersion)
        {
            description.Append(", version ").Append(System.Diagnostics.FileVersionInfo.GetVersionInfo(file.FullName).FileVersion ?? "unknown");
        }

        return description.Append(')').ToString();
    }

    /// <summary>
    /// The path of the one file named like the given path: the path itself when it exists, else,
    /// when <paramref name="ignoreCase"/>, the only file in the folder whose name differs in case
    /// only. Null when there is no such single file.
    /// </summary>
    public static string? GetUniqueFileWhenExists(GlobalState owner, ExecutionOptions executionOptions, string path, bool ignoreCase)
    {
        if (File.Exists(path))
        {
            return path;
        }

        string? directory = Path.GetDirectoryName(path);

        if (!ignoreCase || string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
        {
            return null;
        }

        string fileName = Path.GetFileName(path);

        string[] matches = Directory.EnumerateFiles(directory)
            .Where(candidate => string.Equals(Path.GetFileName(candidate), fileName, StringComparison.OrdinalIgnoreCase))
            .Take(2)
            .ToArray();

        return matches.Length == 1 ? matches[0] : null;
    }
}
