using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;


namespace Draritix.Basics;

/// <summary>
///     <para>English     : Holds one exclusive lock on a physical file until disposed</para>
///     <para>Nederlands  : Houdt een exclusieve lock op een fysiek bestand vast tot vrijgave</para>
/// </summary>
public sealed class FileLock : IDisposable
{
    /// <summary>
    ///     <para>English     : File name extension of the lock file next to a guarded file</para>
    ///     <para>Nederlands  : Bestandsextensie van het lockbestand naast een beschermd bestand</para>
    /// </summary>
    public const string LOCK_FILE_EXTENSION = ".lock";

    /// <summary>
    ///     <para>English     : File name extension of the holder note of a lock file, placed in the same folder</para>
    ///     <para>Nederlands  : Bestandsextensie van de aantekening bij een lockbestand, in dezelfde map</para>
    /// </summary>
    public const string HOLDER_FILE_EXTENSION = ".info";

    /// <summary>
    /// This is an int rather than a bool so that Interlocked.Exchange can set it atomically. 0
    /// means not yet warned, 1 means warned.
    /// </summary>
    private static int _lockingWarningIssued;

    /// <summary>
    ///     <para>English     : Default maximum wait while another Draritix product holds the lock</para>
    ///     <para>Nederlands  : Standaard maximum wachttijd terwijl een ander Draritix-product de lock heeft</para>
    /// </summary>
    public const int DEFAULT_TIMEOUT_MS = 10000;

    /// <summary>
    ///     <para>English     : Pause between two attempts to take the lock, in milliseconds</para>
    ///     <para>Nederlands  : Pauze tussen twee pogingen om de lock te nemen, in milliseconden</para>
    /// </summary>
    private const int WAIT_BETWEEN_ATTEMPTS_MS = 25;

    /// <summary>
    ///     <para>English     : Time during which a refusal to create the lock file is tolerated before it is reported as missing rights</para>
    ///     <para>Nederlands  : Tijd waarin een weigering om het lockbestand aan te maken getolereerd wordt voordat die als ontbrekende rechten gemeld wordt</para>
    /// </summary>
    private const int MIN_TIMEOUT_MS_BETWEEN_PRODUCTS = 500;

    private readonly GlobalState _globalState;
    private readonly ExecutionOptions _executionOptions;
    private readonly FileStream _guardStream;
    private readonly string _fileNamePath;
    private readonly string _lockFileNamePath;
    private readonly DateTime _acquiredUtc;

    /// <summary>
    ///     <para>English     : Path of the protected file, as the caller named it</para>
    ///     <para>Nederlands  : Pad van het beschermde bestand, zoals de aanroeper het noemde</para>
    /// </summary>
    public string FileNamePath => _fileNamePath;

    /// <summary>
    ///     <para>English     : Path of the lock file next to the protected file</para>
    ///     <para>Nederlands  : Pad van het lockbestand naast het beschermde bestand</para>
    /// </summary>
    public string LockFileNamePath => _lockFileNamePath;

    /// <summary>
    ///     <para>English     : Path of the holder note of this lock; on Windows the lock file itself</para>
    ///     <para>Nederlands  : Pad van de aantekening bij deze lock; op Windows het lockbestand zelf</para>
    /// </summary>
    public string HolderFileNamePath => HolderFileNamePathFor(LockFileNamePath);

    /// <summary>
    ///     <para>English     : Moment in UTC at which the lock was taken</para>
    ///     <para>Nederlands  : Moment in UTC waarop de lock werd genomen</para>
    /// </summary>
    public DateTime AcquiredUtc => _acquiredUtc;

    /// <summary>
    /// Only Acquire creates instances, so every FileLock owns an open guard stream.
    /// </summary>
    private FileLock(
        GlobalState         globalState,
        ExecutionOptions  executionOptions,
        string              fileNamePath,
        string              lockFileNamePath,
        FileStream          guardStream)
    {
        _globalState      = globalState;
        _executionOptions = executionOptions;
        _fileNamePath     = fileNamePath;
        _lockFileNamePath = lockFileNamePath;
        _guardStream      = guardStream;
        // Taken after the lock file was opened, so the note and AcquiredUtc give the moment the
        // lock was actually obtained.
        _acquiredUtc  = DateTime.UtcNow;
    }

    /// <summary>
    ///     <para>English     : Waits until this process holds the exclusive lock on the file</para>
    ///     <para>Nederlands  : Wacht tot dit proces de exclusieve lock op het bestand heeft</para>
    /// </summary>
    public static FileLock Acquire(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string fileNamePath,
        int timeoutMs = DEFAULT_TIMEOUT_MS)
    {
        if (string.IsNullOrEmpty(fileNamePath))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenflk001",
                "Please specify the name of the file to guard.");
        }

        // For example "settings.json" guards with "settings.json.lock". On Linux and macOS the
        // holder note is then "settings.json.lock.info".
        string lockFileNamePath      = GetLockFileNamePath(fileNamePath);

        string? folderNamePath = Path.GetDirectoryName(lockFileNamePath);
        // The lock file is created next to the guarded file, so its folder must exist before the
        // first open attempt.
        FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, folderNamePath);

        // This runs once before the wait, so a process that cannot really lock is reported even
        // when every attempt succeeds.
        WarnWhenFileLockingIsTurnedOff(owner, executionOptions);

        DateTime startedUtc = DateTime.UtcNow;

        Exception?  lastTransientException = null;
        DateTime?   sincePermissionDeniedUtc = null;
        int         attempts        = 0;

        do
        {
            attempts++;

            try
            {
                FileStream guardStream = OpenLockFile(lockFileNamePath);

                // The stream is handed to the instance before the note is written. If writing the
                // note fails, the lock is still returned and held.
                FileLock result = new FileLock(owner, executionOptions, fileNamePath, lockFileNamePath, guardStream);
                result.WriteHolderInformation(owner, executionOptions);

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Acquired the lock on file '{fileNamePath}' after {(DateTime.UtcNow - startedUtc).TotalMilliseconds:N0} ms.",
                    "itgenflk002",
                    LoggingLevel.Debug,
                    duration: (DateTime.UtcNow - startedUtc).TotalMilliseconds);

                return result;
            }
            catch (IOException exception)
            {
                //  IOException is what .NET raises for an exclusive lock held by another process or thread.

                lastTransientException      = exception;
                // A sharing conflict breaks a run of refusals, so the 500 ms window counts only
                // refusals that follow one another without interruption.
                sincePermissionDeniedUtc    = null;
            }
            catch (UnauthorizedAccessException exception)
            {
                //  On Windows a lock file that is present belongs to another holder, and the refusal
                //  clears the moment that holder closes it.
                //  A lasting refusal otherwise is really about the folder, so the wait ends after a
                //  short time rather than at the timeout, with the folder rights named in the message.

                lastTransientException = exception;

                // On Windows a lock file that is present while the open is refused counts as held
                // by another process, so the wait goes on until the timeout. On Linux and macOS
                // the lock file stays after release, so its presence says nothing and a refusal
                // there is treated as missing rights.
                bool heldByOtherProcess = File.Exists(lockFileNamePath) && !IsNotWindows;

                if (!heldByOtherProcess)
                {
                    // The first refusal in a row is the start of the refusal window. On that
                    // attempt refusedMs is 0, so throwing needs refusals that go on for 500 ms. At
                    // 25 ms between attempts that is about twenty refused attempts in a row.
                    DateTime refusedSinceUtc = sincePermissionDeniedUtc ?? DateTime.UtcNow;
                    sincePermissionDeniedUtc ??= refusedSinceUtc;

                    double refusedMs = (DateTime.UtcNow - refusedSinceUtc).TotalMilliseconds;

                    if (refusedMs >= MIN_TIMEOUT_MS_BETWEEN_PRODUCTS)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenflk007",
                            $"The file '{fileNamePath}' can not be guarded: the process is not allowed to create the lock file '{lockFileNamePath}'.",
                            ("Give the user the product runs as write access to the folder, or keep the file in a folder it can write. "
                                + FileBasicUtility.DescribePathAccess(owner, executionOptions, folderNamePath ?? string.Empty)).TrimEnd(),
                            null,
                            fileNamePath,
                            exception);
                    }
                }
                else
                {
                    // Here the refusal is blamed on the holder, not the folder rights, so the
                    // refusal window starts again.
                    sincePermissionDeniedUtc = null;
                }
            }

            ThreadBasicUtility.Sleep(
                owner,
                executionOptions,
                WAIT_BETWEEN_ATTEMPTS_MS,
                "itgenflk003",
                "wait for the lock on a file",
                null,
                null,
                attempts);
        }
        while ((DateTime.UtcNow - startedUtc).TotalMilliseconds < timeoutMs);

        // The holder note is read only now, so the message names whoever held the lock at the
        // moment of giving up.
        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenflk004",
            $"The file '{fileNamePath}' is in use by another Draritix product and did not become available within {timeoutMs:N0} ms.",
            $"Please try again. The holder is registered in '{HolderFileNamePathFor(lockFileNamePath)}': "
                + ReadHolderInformationForDiagnostics(owner, executionOptions, HolderFileNamePathFor(lockFileNamePath)),
            null,
            fileNamePath,
            lastTransientException);
    }

    /// <summary>
    ///     <para>English     : Path of the lock file which guards another file</para>
    ///     <para>Nederlands  : Pad van het lockbestand dat een ander bestand beschermt</para>
    /// </summary>
    public static string GetLockFileNamePath(string fileNamePath)
        => fileNamePath + LOCK_FILE_EXTENSION;

    /// <summary>
    /// On Windows the note is written inside the lock file itself. Elsewhere it sits beside it,
    /// with ".info" appended to the lock file path.
    /// </summary>
    private static string HolderFileNamePathFor(string lockFileNamePath)
        => IsNotWindows ? lockFileNamePath + HOLDER_FILE_EXTENSION : lockFileNamePath;

    /// <summary>
    ///     <para>English     : True when not on Windows, where the holder note is a separate file next to the lock file</para>
    ///     <para>Nederlands  : True wanneer niet op Windows, waar de aantekening een apart bestand naast het lockbestand is</para>
    /// </summary>
    private static bool IsNotWindows => !OsPlatformUtility.IsWindows();

    /// <summary>
    /// Opening the lock file is the whole act of locking. The returned stream must stay open for as
    /// long as the lock is held.
    /// </summary>
    private static FileStream OpenLockFile(string lockFileNamePath)
    {
        if (IsNotWindows)
        {
            //  On Linux and macOS the lock is the file itself, and a lock file which is present
            //  while its holder is gone must remain possible to take again.

            return new FileStream(
                lockFileNamePath,
                FileMode.OpenOrCreate,
                FileAccess.ReadWrite,
                FileShare.None,
                bufferSize: 1,
                FileOptions.None);
        }

        //  FileOptions.DeleteOnClose removes the lock file together with the last handle on it,
        //  including when the .NET process is killed after a crash.

        return new FileStream(
            lockFileNamePath,
            FileMode.Create,
            FileAccess.ReadWrite,
            FileShare.Read | FileShare.Delete,
            bufferSize: 1024,
            FileOptions.DeleteOnClose);
    }

    private static void WarnWhenFileLockingIsTurnedOff(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (!IsNotWindows)
        {
            //  On Windows the lock is a sharing denial of the file itself, not a setting of the .NET file
            //  stream. Nothing on the process can turn it off.

            return;
        }

        // The first caller in the process sets the flag and does the check. Every later caller
        // returns at once.
        if (Interlocked.Exchange(ref _lockingWarningIssued, 1) != 0)
        {
            //  One message per process suffices: the setting does not change while a process runs.

            return;
        }

        string? variableValue = Environment.GetEnvironmentVariable("DOTNET_SYSTEM_IO_DISABLEFILELOCKING");

        // Locking counts as off when the AppContext switch is true, or when the environment
        // variable is "1" or "true" in any letter case.
        bool lockingIsOff =
               (AppContext.TryGetSwitch("System.IO.DisableFileLocking", out bool switchValue) && switchValue)
            || string.Equals(variableValue, "1",    StringComparison.Ordinal)
            || string.Equals(variableValue, "true", StringComparison.OrdinalIgnoreCase);

        if (lockingIsOff)
        {
            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                "File locking of .NET is turned off by DOTNET_SYSTEM_IO_DISABLEFILELOCKING or System.IO.DisableFileLocking, "
                    + "so two Draritix products can change the keychain, a settings file or an index at the same moment "
                    + "and drop each other's change. Remove the setting unless the file system refuses flock.",
                "itgenflk008",
                LoggingLevel.Warning);
        }
    }

    /// <summary>
    ///     <para>English     : Records who holds this lock in a note next to the lock file</para>
    ///     <para>Nederlands  : Legt in een aantekening naast het lockbestand vast wie deze lock heeft</para>
    /// </summary>
    private void WriteHolderInformation(GlobalState globalState, ExecutionOptions executionOptions)
    {
        try
        {
            StringBuilder note = new StringBuilder(512);

            note.AppendLine("Draritix file lock");
            note.AppendLine($"File: {FileNamePath}");
            note.AppendLine($"User: {DetermineOrUnknown(() => DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(globalState, executionOptions))}");
            note.AppendLine($"Machine: {DetermineOrUnknown(() => DeviceInfoUtility.GetMachineNameFullWhenAccessible(globalState, executionOptions))}");
            note.AppendLine($"Product: {DetermineOrUnknown(() => Application.GetApplicationName(globalState, executionOptions, true))} {DetermineOrUnknown(() => AssemblyInfo.GetTopLevelFileVersion(globalState, executionOptions))}");
            // When the process ID is null, the result is null and shows as "unknown".
            note.AppendLine($"Process ID: {DetermineOrUnknown(() => BaseSystemHelper.GetCurrentProcessId(globalState, executionOptions)?.ToString(CultureInfo.InvariantCulture))}");
            note.AppendLine($"Process started (UTC): {DetermineOrUnknown(() => BaseSystemHelper.ProcessStartupTimeUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture))}");
            note.AppendLine($"Acquired (UTC): {AcquiredUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)}");
            note.AppendLine("Message code: itgenflk004");

            if (IsNotWindows)
            {
                // On Linux and macOS the note file is left behind after release, so it names the
                // last holder and not necessarily a current one.
                note.AppendLine("Hint: this file names the last Draritix product which read and wrote the file named above, which takes milliseconds. Whether the lock is still held is not in this file: the operating system releases it when the process above ends.");
            }
            else
            {
                note.AppendLine("Hint: this file exists only while an Draritix product is reading and writing the file named above, which takes milliseconds. Is it still here, then check whether the process ID above is still running and was started at the moment stated; when it is not, this is a left-over and the file may be removed.");
            }

            byte[] content = EncodingUtility.Utf8NoBom.GetBytes(note.ToString());

            if (IsNotWindows)
            {
                //  The lock file itself is opened without any sharing here, so other processes could not
                //  read a note written into it.

                File.WriteAllBytes(HolderFileNamePath, content);
            }
            else
            {
                // The Windows lock file was just created empty with FileMode.Create, so the note
                // starts at its beginning. Flush makes it visible to readers, which FileShare.Read
                // lets open the file.
                _guardStream.Write(content, 0, content.Length);
                _guardStream.Flush();
            }
        }
        catch (Exception exception)
        {
            //  A missing note is no reason to deny the lock itself: writing it is for explaining why the
            //  next attempt fails.

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"The holder of the lock on file '{FileNamePath}' could not be registered. " + exception.Message,
                "itgenflk005",
                LoggingLevel.Warning,
                handlerId: ExtensionMethods.GetNoExecutionOptionsHandlerId(exception));
        }
    }

    private static string DetermineOrUnknown(Func<string?> determine)
    {
        try
        {
            string? result = determine();

            // An empty or null value is shown as "unknown", so each line of the note always has a
            // value.
            return string.IsNullOrEmpty(result) ? "unknown" : result;
        }
        catch (Exception exception)
        {
            //  Taking the lock is no reason to fail because a device name or a product version
            //  could not be found: the note is an explanation, not a precondition.

            return "unknown (" + exception.GetType().Name + ")";
        }
    }

    private static string ReadHolderInformationForDiagnostics(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        string holderFileNamePath)
    {
        try
        {
            using FileStream stream = new FileStream(
                holderFileNamePath,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read | FileShare.Write | FileShare.Delete);

            using StreamReader reader = new StreamReader(stream, EncodingUtility.Utf8NoBom);

            string content = reader.ReadToEnd();

            // Environment.NewLine is replaced first, so on Windows "\r\n" becomes one space. A
            // remaining lone "\n" also becomes a space, which keeps the note on one line of the
            // message.
            return string.IsNullOrEmpty(content)
                ? "the holder did not register itself"
                : content.Replace(Environment.NewLine, " ").Replace("\n", " ");
        }
        catch (FileNotFoundException)
        {
            //  On Windows the note vanishes with the lock: both go when the last holder handle closes.

            return "the lock file is gone, so the holder released it after the last attempt";
        }
        catch (Exception exception)
        {
            // Reading the note is only for diagnostics. Any failure becomes text in the message
            // rather than replacing the timeout exception.
            return "the holder could not be read (" + exception.Message + ")";
        }
    }

    /// <summary>
    ///     <para>English     : Releases the lock, so that other processes on this file may proceed</para>
    ///     <para>Nederlands  : Geeft de lock vrij, zodat andere processen op dit bestand verder kunnen</para>
    /// </summary>
    public void Dispose()
    {
        // On Linux and macOS the ".info" note is not removed here and stays until the next holder
        // overwrites it.
        try
        {
            //  Closing the handle is what releases the OS lock, whichever platform.

            _guardStream.Dispose();
        }
        catch (Exception exception)
        {
            //  Releasing the lock must not hide a failure of the work it protected.

            DraritixTrace.WriteLine(
                _globalState,
                _executionOptions,
                $"The lock on file '{FileNamePath}' could not be released cleanly. " + exception.Message,
                "itgenflk006",
                LoggingLevel.Warning,
                handlerId: ExtensionMethods.GetNoExecutionOptionsHandlerId(exception));
        }
    }
}
