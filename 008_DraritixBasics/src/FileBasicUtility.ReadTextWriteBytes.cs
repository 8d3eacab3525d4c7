/*
 * Reads a whole file as text and writes byte arrays to files. Each I/O step that fails with an
 * IOException is retried after a randomized sleep, and each outcome is recorded in the
 * managed-file registry. In both methods, an inner catch adds the path and retry settings to the
 * exception and then either rethrows or, with ignoreError, gives up quietly; an outer catch wraps
 * access-denied and I/O failures in a DraritixSystemException. The atomic writers build on these:
 * they write a uniquely named sibling file, read it back and compare, optionally run a caller
 * check, copy Unix permissions, then swap it over the target and keep the old content as a ".bak"
 * file.
 */
using System;

namespace Draritix.Basics
{
    public static partial class FileBasicUtility
    {
        /// <summary>
        /// Reads the whole file into a string. With the default numberOfRetries of 3, it makes up
        /// to four attempts in strict mode. When relaxReadModeWhenLocked applies, it makes up to
        /// four more in relaxed mode.
        /// </summary>
        public static string ReadAllTextFromFile(GlobalState owner, ExecutionOptions executionOptions, string path, System.IO.FileShare fileShareMode = System.IO.FileShare.Read, System.Text.Encoding encoding = null, bool ignoreError = false, int numberOfRetries = 3, int averageSleepMsBetweenTries = 250, int maxDeviationSleepMsBetweenTries = 100, bool relaxReadModeWhenLocked = false, bool registerAsManagedFile = true)
        {
            // Stays false until validation has passed, so an empty or disallowed path is never
            // registered. Later it is cleared right before each registration, so a read is
            // registered at most once. The catch below records a failure only if the success path
            // has not already done so.
            var managedFileWasRegistered = false;

            try
            {
                try
                {
                    // The exception thrown here goes to the catch below like any other. With
                    // ignoreError, an empty path therefore yields null rather than an error.
                    if (string.IsNullOrEmpty(path))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenfby045",
                            "Please specify the name of the file to read text from.");
                    }

                    AssertPathNameAllowed(
                        owner,
                        executionOptions,
                        path,
                        "itgenfby044",
                        null);

                    // With no encoding given, UTF-8 without a byte order mark is used. A
                    // StreamReader built with an encoding still detects a byte order mark at the
                    // start of the file, and that mark then takes precedence.
                    if (encoding == null)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Default encoding use for reading to UTF8.",
                            "itgenfby043",
                            LoggingLevel.Debug);

                        encoding = EncodingUtility.Utf8NoBom;
                    }

                    string text = null;
                    // Length in bytes of the opened stream, registered next to the text's
                    // character count. The two differ whenever characters take more than one byte.
                    long? fileLength = null;
                    // Keeps the last IOException from the retry loops so it can be rethrown once
                    // they give up.
                    Exception processingException = null;

                    bool errorOccurred;

                    var retryNumber = 0;

                    // Start time for the duration trace at the end, so the reported time includes
                    // all retries and sleeps.
                    var started = DateTime.UtcNow;

                    managedFileWasRegistered = registerAsManagedFile;

                    // retryNumber counts failures, and the loop goes on while it does not exceed
                    // numberOfRetries. With 3, failures 1 to 3 each lead to another attempt. The
                    // fourth failure makes retryNumber 4 and ends the loop.
                    do
                    {
                        try
                        {
                            // The conversion runs inside the loop and overwrites path. The traces,
                            // the registration and the exception data below therefore all use the
                            // local form.
                            path = FileUriToLocalPath(owner, executionOptions, path);

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Read all text from '{path}' using encoding '{encoding}'.",
                                "itgenfby042",
                                LoggingLevel.Debug);

                            // The default FileShare.Read lets other readers in, but the open fails
                            // while another handle holds the file for writing. That failure
                            // surfaces as the IOException caught below.
                            using (var fs = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, fileShareMode))
                            {
                                fileLength = fs.Length;

                                using (var sr = new System.IO.StreamReader(fs, encoding))
                                {
                                    text = sr.ReadToEnd();
                                }
                            }

                            errorOccurred = false;
                        }
                        catch (System.IO.IOException ioe)
                        {
                            // Only IOException is retried. Other exceptions, such as
                            // UnauthorizedAccessException, which does not derive from IOException,
                            // leave the loop at once and reach the outer-level catch of this try.
                            errorOccurred = true;

                            ++retryNumber;

                            processingException = ioe;

                            // The sleep bounds are the average minus and plus the deviation. With
                            // the defaults of 250 and 100, the call gets 150 and 350.
                            var sleepMs = RandomizeSleepTimeBetweenTries(averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries, averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries);

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Reading text from file '{path}' failed. Sleep for {sleepMs:N0} ms and try again until maximum number {numberOfRetries:N0} of retries reached.",
                                "itgenfby041",
                                LoggingLevel.Warning,
                                noExecutionOptionsHandlerId: ioe.GetNoExecutionOptionsHandlerId(),
                                delayInMs: sleepMs);

                            // The sleep also runs after the final failed attempt, before the loop
                            // condition ends the loop.
                            ThreadBasicUtility.Sleep(owner, executionOptions, sleepMs, "itgenfby070", "read text from file", null, null, retryNumber);
                        }
                    }
                    while (errorOccurred && numberOfRetries >= retryNumber);

                    // The relaxed pass runs only when all of these hold: every strict attempt
                    // failed, the caller asked for exactly FileShare.Read, and
                    // relaxReadModeWhenLocked is set. Any other share mode skips it.
                    if (errorOccurred
                        & fileShareMode == System.IO.FileShare.Read
                        & relaxReadModeWhenLocked)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Ty reading text relaxed with less strict file access privileges.",
                            "itgenfby040",
                            LoggingLevel.Debug);

                        // Resetting the counter gives the relaxed pass its own budget of
                        // numberOfRetries plus one attempts.
                        retryNumber = 0;

                        do
                        {
                            try
                            {
                                path = FileUriToLocalPath(owner, executionOptions, path);

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Read all text relaxed from '{path}' using encoding '{encoding}'.",
                                    "itgenfby039",
                                    LoggingLevel.Debug);

                                // Sharing ReadWrite and Delete lets the open succeed while another
                                // handle writes to or deletes the file. The text read may then be
                                // a snapshot of content that is still changing.
                                using (var fs = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite | System.IO.FileShare.Delete))
                                {
                                    fileLength = fs.Length;

                                    using (var sr = new System.IO.StreamReader(fs, encoding))
                                    {
                                        text = sr.ReadToEnd();
                                    }
                                }

                                errorOccurred = false;
                            }
                            catch (System.IO.IOException ioe)
                            {
                                errorOccurred = true;

                                ++retryNumber;

                                processingException = ioe;

                                var sleepMs = RandomizeSleepTimeBetweenTries(averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries, averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries);

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Reading text relaxed from file '{path}' failed. Sleep for {sleepMs:N0} ms and try again until maximum number {numberOfRetries:N0} of retries reached.",
                                    "itgenfby038",
                                    LoggingLevel.Warning,
                                    noExecutionOptionsHandlerId: ioe.GetNoExecutionOptionsHandlerId(),
                                    delayInMs: sleepMs);

                                ThreadBasicUtility.Sleep(owner, executionOptions, sleepMs, "itgenfby071", "retry read from file", null, null, retryNumber);
                            }
                        }
                        while (errorOccurred && numberOfRetries >= retryNumber);
                    }

                    // Reached when every attempt of the last pass failed. ExceptionDispatchInfo
                    // rethrows the last IOException with its original stack trace, and it then
                    // goes through the catch below.
                    if (processingException != null
                        & errorOccurred)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(processingException)
                            .Throw();
                    }

                    // Registers the success with the file length in bytes, the text length in
                    // characters and no exception.
                    if (managedFileWasRegistered)
                    {
                        managedFileWasRegistered = false;

                        RegisterManagedFileAction(
                            owner,
                            executionOptions,
                            ManagedFileStoreAction.Read,
                            path,
                            fileLength,
                            text?.Length,
                            false,
                            null,
                            "itgenfby152");
                    }

                    var millisecondsTook = (DateTime.UtcNow - started).TotalMilliseconds;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Read {text?.Length ?? 0:N0} characters from file in {millisecondsTook:N0} ms from '{path}'.",
                        "itgenfby037",
                        LoggingLevel.Debug,
                        delayInMs: millisecondsTook);

                    return text;
                }
                catch (Exception e)
                {
                    // Registers the failure with no lengths and with the exception, unless the
                    // success path already registered. This keeps one registration per call, even
                    // when a later step such as the final trace throws.
                    if (managedFileWasRegistered)
                    {
                        managedFileWasRegistered = false;

                        RegisterManagedFileAction(
                            owner,
                            executionOptions,
                            ManagedFileStoreAction.Read,
                            path,
                            null,
                            null,
                            false,
                            e,
                            "itgenfby152");
                    }

                    DecorateException(owner, executionOptions, e, nameof(ReadAllTextFromFile));

                    // The recorded path is the converted local form if the conversion already ran,
                    // and otherwise the argument as given.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-name", path);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-delay-average-ms", averageSleepMsBetweenTries);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-delay-deviation-ms", maxDeviationSleepMsBetweenTries);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-delay-retries", numberOfRetries);
                    // File info is looked up only for a non-empty path, so the empty-path error
                    // still gets its other data entries.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-file-info", string.IsNullOrEmpty(path) ? null : GetFileInfo(owner, executionOptions, path));

                    // Without ignoreError, the same exception object, now carrying the added data,
                    // goes on to the outer catch.
                    if (!ignoreError)
                    {
                        throw;
                    }

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        StringifyFormat.FormatSafe("Could not read from file {0} after {1:N0} retries due to IO exception {2}. Return null.", path, numberOfRetries, e.GetAllMessages(owner, executionOptions)),
                        "itgenfby036",
                        LoggingLevel.Warning);

                    // With ignoreError, any failure ends here with null, including a missing file
                    // or an empty path. Callers must tell this apart from an empty file, which
                    // returns an empty string.
                    return null;
                }
            }
            catch (Exception e)
            {
                // This catch also receives exceptions thrown inside the inner catch. Access-denied
                // failures are tested first and get their own code, and other IOExceptions get a
                // second code. Both carry the HResult as text, and anything else passes through
                // unchanged.
                if (IsAccessDeniedException(owner, executionOptions, e))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenfby115",
                        "I/O error when ensuring text read.",
                        null,
                        null,
                        path,
                        e,
                        parameter1: $"{e.HResult}");
                }
                else if (e is System.IO.IOException)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenfby122",
                        "I/O error when ensuring text read.",
                        null,
                        null,
                        path,
                        e,
                        parameter1: $"{e.HResult}");
                }

                throw;
            }
        }

        /// <summary>
        /// Writes the bytes to a file that is kept (no temporary file), in the call form of the screens.
        /// </summary>
        public static void WriteAllBytesToFile(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] contents)
        {
            // Passes temporaryFile as false and keeps every other default. The file is registered
            // as managed but not as temporary, and failures throw.
            WriteAllBytesToFile(owner, executionOptions, path, contents, false);
        }

        /// <summary>
        /// Writes the bytes to the specified physical file, contains retries to bolster resilience under high-concurrency scenarios.
        /// </summary>
        /// <param name="owner">Stateful information </param>
        /// <param name="executionOptions">Options important at the start and end of the main processing loop, for instance during the start-up and shutdown.</param>
        /// <param name="path">Name of the file to be written to, maybe a URI.</param>
        /// <param name="contents">Contents to save.</param>
        /// <param name="temporaryFile">Whether the file is expected to be removed at the end of the program.</param>
        /// <param name="ignoreError">Whether to ignore errors.</param>
        /// <param name="numberOfRetries">Number of retries when errors occur.</param>
        /// <param name="averageSleepMsBetweenTries">Number of milliseconds in average to delay after an erroneous try to write.</param>
        /// <param name="requestedCreationDateTimeUtc">If specified, saves the specified UTC time as the creation UTC time.</param>
        /// <param name="requestedLastModifiedDateTimeUtc">If specified, saves the specified UTC time as the last modified UTC time.</param>
        /// <param name="registerAsManagedFile">Whether to register this file as managed.</param>
        public static void WriteAllBytesToFile(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] contents, bool temporaryFile, bool ignoreError = false, int numberOfRetries = 3, int averageSleepMsBetweenTries = 250, int maxDeviationSleepMsBetweenTries = 100, System.DateTime? requestedCreationDateTimeUtc = null, System.DateTime? requestedLastModifiedDateTimeUtc = null, bool registerAsManagedFile = true)
        {
            // Works as in the read: set just before the loop and cleared before registering. The
            // catch below therefore only records failures that have not been registered yet.
            var managedFileWasRegistered = false;

            try
            {
                try
                {
                    // The length is taken before validation, so even a call with an empty path
                    // traces a size. Null contents count as 0.
                    var contentLength = contents?.Length ?? 0;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        StringifyFormat.FormatSafe("Write {0:N0} bytes to file '{1}'.", contentLength, path),
                        "itgenfby019",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        contentLength);

                    // This exception is caught by the catch below. With ignoreError, the method
                    // then simply returns.
                    if (string.IsNullOrEmpty(path))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenfby020",
                            "Please specify the name of the file to write bytes to.");
                    }

                    AssertPathNameAllowed(
                        owner,
                        executionOptions,
                        path,
                        "itgenfby021",
                        "itgenfby145");

                    // Null contents become an empty array, so the call creates or truncates the
                    // file to zero bytes instead of failing.
                    if (contents == null)
                    {
                        contents = [];
                    }

                    path = FileUriToLocalPath(owner, executionOptions, path);

                    var directory = System.IO.Path.GetDirectoryName(path);

                    // The parent directory is ensured once, outside the retry loop, so a failure
                    // there is not retried.
                    EnsureDirectoryExists(
                        owner,
                        executionOptions,
                        directory);

                    Exception processingException = null;

                    bool errorOccurred;

                    var retryNumber = 0;

                    managedFileWasRegistered = registerAsManagedFile;

                    // The loop ends after the first success, or once failures exceed
                    // numberOfRetries. With the default of 3, that is at most four writes, and
                    // each failed one is followed by a randomized sleep.
                    do
                    {
                        try
                        {
                            // The lock object comes from GetHashLock for this path, so writers in
                            // this process that get the same object take turns. It does not hold
                            // back other processes, whose interference shows up as the IOException
                            // retried below.
                            lock (GetHashLock(filePathLocks, path))
                            {
                                System.IO.File.WriteAllBytes(path, contents);
                            }

                            errorOccurred = false;
                        }
                        catch (System.IO.IOException ioe)
                        {
                            errorOccurred = true;

                            ++retryNumber;

                            processingException = ioe;

                            // Pseudo-random sleep length to reduce a burst of parallel writers.

                            var sleepMs = RandomizeSleepTimeBetweenTries(averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries, averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries);

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Writing bytes to file '{path}' failed. Sleep for {sleepMs:N0} ms and try again until maximum number {numberOfRetries:N0} of retries reached.",
                                "itgenfby023",
                                LoggingLevel.Warning,
                                noExecutionOptionsHandlerId: ioe.GetNoExecutionOptionsHandlerId(),
                                delayInMs: sleepMs);

                            ThreadBasicUtility.Sleep(owner, executionOptions, sleepMs, "itgenfby072", "write bytes to file", null, null, retryNumber);
                        }
                    }
                    while (errorOccurred && numberOfRetries >= retryNumber);

                    // Registration happens before the rethrow. On success it records the byte
                    // count; after exhausted retries it records the last IOException and no
                    // length. Clearing the flag first keeps the catch below from registering the
                    // same write again.
                    if (managedFileWasRegistered)
                    {
                        managedFileWasRegistered = false;

                        RegisterManagedFileAction(
                            owner,
                            executionOptions,
                            ManagedFileStoreAction.Write,
                            path,
                            !errorOccurred ? contents.Length : null,
                            null,
                            temporaryFile,
                            errorOccurred ? processingException : null,
                            "itgenfby153");
                    }

                    // After the final failure, the last IOException is rethrown with its original
                    // stack trace. The catch below then decorates it, and unless ignoreError is
                    // set, the outer catch wraps it.
                    if (errorOccurred
                        && processingException != null)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(processingException)
                            .Throw();
                    }

                    // Only a successful write is marked temporary, so a file whose write failed is
                    // never scheduled for removal.
                    if (temporaryFile)
                    {
                        RegisterTemporaryFile(owner, executionOptions, path);
                    }

                    // The time stamps are set after the write, because writing the bytes updates
                    // the file's times. If set earlier, they would be overwritten.
                    if (requestedCreationDateTimeUtc.HasValue)
                    {
                        SetCreationTimeUtc(
                            owner,
                            executionOptions,
                            path,
                            requestedCreationDateTimeUtc.GetValueOrDefault(System.DateTime.UtcNow)
                        );
                    }

                    if (requestedLastModifiedDateTimeUtc.HasValue)
                    {
                        SetLastWriteTimeUtc(
                            owner,
                            executionOptions,
                            path,
                            requestedLastModifiedDateTimeUtc.GetValueOrDefault(System.DateTime.UtcNow)
                        );
                    }
                }
                catch (Exception e)
                {
                    if (managedFileWasRegistered)
                    {
                        managedFileWasRegistered = false;

                        RegisterManagedFileAction(
                            owner,
                            executionOptions,
                            ManagedFileStoreAction.Write,
                            path,
                            null,
                            null,
                            temporaryFile,
                            e,
                            "itgenfby153");
                    }

                    DecorateException(owner, executionOptions, e, nameof(WriteAllBytesToFile));

                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-write-name", path);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-write-delay-average-ms", averageSleepMsBetweenTries);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-write-delay-deviation-ms", maxDeviationSleepMsBetweenTries);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-write-delay-retries", numberOfRetries);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-write-file-info", string.IsNullOrEmpty(path) ? null : GetFileInfo(owner, executionOptions, path));

                    // With ignoreError, the method returns normally once the exception has been
                    // registered and decorated. The failure is left only in the registration and
                    // the earlier warnings.
                    if (!ignoreError)
                    {
                        throw;
                    }
                }
            }
            catch (Exception e)
            {
                // Same wrapping as for reading, with separate codes for access-denied failures and
                // other IOExceptions.
                if (IsAccessDeniedException(owner, executionOptions, e))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenfby111",
                        "I/O error when ensuring bytes written.",
                        null,
                        null,
                        path,
                        e,
                        parameter1: $"{e.HResult}");
                }
                else if (e is System.IO.IOException)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenfby116",
                        "I/O error when ensuring bytes written.",
                        null,
                        null,
                        path,
                        e,
                        parameter1: $"{e.HResult}");
                }

                throw;
            }
        }

        /// <summary>
        /// Gets the path to the JSON settings file belonging to the specified path.
        /// </summary>
        public static string GetSettingsJsonFileNamePath(string path)
        {
            // Plain concatenation: the SETTINGS_JSON_FILE_EXTENSION value is appended after the
            // whole path and does not replace an existing extension.
            return path + SETTINGS_JSON_FILE_EXTENSION;
        }

        /// <summary>
        /// Writes the bytes to the specified file as a single 'all or nothing' operation.
        /// </summary>
        /// <param name="owner">Stateful information</param>
        /// <param name="executionOptions">Options important at the start and end of the main processing loop, for instance during the start-up and shutdown.</param>
        /// <param name="path">Name of the file to be written to.</param>
        /// <param name="contents">Contents to write.</param>
        /// <param name="ignoreError">Whether to ignore errors while writing.</param>
        /// <param name="verifyWrittenFile">Optional verification of the file written, for instance a reader of a stored set of versions.</param>
        public static void WriteAllBytesToFileAtomic(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] contents, bool ignoreError = false, System.Action<GlobalState, ExecutionOptions, string> verifyWrittenFile = null)
        {
            // For null contents, the read-back is compared with an empty array, which matches what
            // WriteAllBytesToFile writes for null.
            var contentsExpected = contents ?? [];

            // The write lambda passes temporaryFile as false, because the temporary copy is moved
            // onto the target rather than left for removal.
            WriteFileAtomic(
                owner,
                executionOptions,
                path,
                ignoreError,
                verifyWrittenFile,
                (temporaryPath) => WriteAllBytesToFile(owner, executionOptions, temporaryPath, contents, false),
                (temporaryPath) =>
                {
                    // A null read-back, a different length or any differing byte counts as a
                    // mismatch. For example, 5 bytes written but 4 read back fails on the length
                    // test.
                    var written = ReadAllBytesFromFile(owner, executionOptions, temporaryPath, System.IO.FileShare.Read);

                    return written != null
                        && written.Length == contentsExpected.Length
                        && System.MemoryExtensions.SequenceEqual<byte>(written, contentsExpected);
                });
        }

        /// <summary>
        /// Writes the contents to the specified file as a single 'all or nothing' operation.
        /// </summary>
        public static void WriteAllTextToFileAtomic(GlobalState owner, ExecutionOptions executionOptions, string path, string contents, System.Text.Encoding encoding = null, bool ignoreError = false, System.Action<GlobalState, ExecutionOptions, string> verifyWrittenFile = null)
        {
            // The temporary file is read back with the same encoding argument and compared
            // ordinally. Null contents are expected to read back as an empty string.
            WriteFileAtomic(
                owner,
                executionOptions,
                path,
                ignoreError,
                verifyWrittenFile,
                (temporaryPath) => WriteAllTextToFile(owner, executionOptions, temporaryPath, contents, false, encoding),
                (temporaryPath) =>
                {
                    // ignoreError keeps its default of false here, so a failed read throws into
                    // WriteFileAtomic's catch rather than returning null.
                    var written = ReadAllTextFromFile(owner, executionOptions, temporaryPath, System.IO.FileShare.Read, encoding);

                    return string.Equals(written, contents ?? string.Empty, StringComparison.Ordinal);
                });
        }

        /// <summary>
        /// Runs the atomic write in order. writeAction fills a temporary sibling, verifyAction must
        /// confirm it, verifyWrittenFile may reject it by throwing, Unix permissions are copied,
        /// and the swap puts it in place. Any exception deletes the temporary file and is rethrown
        /// unless ignoreError is set; old versions are cleaned up afterwards.
        /// </summary>
        private static void WriteFileAtomic(GlobalState owner, ExecutionOptions executionOptions, string path, bool ignoreError, System.Action<GlobalState, ExecutionOptions, string> verifyWrittenFile, System.Action<string> writeAction, System.Func<string, bool> verifyAction)
        {
            // The empty-path check sits outside the try, so it throws even when ignoreError is
            // set.
            if (string.IsNullOrEmpty(path))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenfby133",
                    "Please specify the name of the file to write.");
            }

            // For example, "out/data.json" becomes "out/data.json.tmp-" followed by the 32 hex
            // digits of a new GUID. The random part keeps parallel atomic writes to the same
            // target from sharing one temporary file.
            var temporaryPath = path + ".tmp-" + Guid.NewGuid().ToString("N");

            try
            {
                // First write the complete content to a temporary file in the same directory as the target, to
                // guarantee the rename is not performed across file systems and hence stays atomic.
                writeAction(temporaryPath);

                // A false result is turned into an exception so that it takes the same cleanup
                // path as a thrown failure. The target has not been touched at this point.
                if (!verifyAction(temporaryPath))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenfby134",
                        "The contents of file '" + path + "' read back differ from the contents written.",
                        "Please check the free space and the health of the storage. The file was left unchanged.",
                        null,
                        path);
                }

                // Optional, extra verification of the file written, for instance a reader of a stored set of versions. Any
                // problem makes the whole operation fail and leaves the target file unchanged.
                if (verifyWrittenFile != null)
                {
                    verifyWrittenFile(
                        owner,
                        executionOptions,
                        temporaryPath);
                }

                // Runs before the swap, so the new file carries the existing target's permissions
                // from the moment it takes its place.
                CopyFileAccessRights(
                    owner,
                    executionOptions,
                    path,
                    temporaryPath);

                // Last, promote the temporary file into place. A new file is moved without replacing anything; an
                // existing file is swapped out by the file replace method instead.
                SwapTemporaryFileIntoPlace(owner, executionOptions, path, temporaryPath);
            }
            catch (Exception exception)
            {
                // The temporary file is removed on any failure, including one raised by the swap
                // itself. After a successful swap, no file remains under the temporary name.
                EnsureFileDeleted(
                    owner,
                    executionOptions,
                    temporaryPath,
                    true,
                    3,
                    250,
                    100,
                    "clean up after a failed atomic write",
                    true);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Writing file '" + path + "' failed and the file was left unchanged. " + exception.Message,
                    "itgenfby135",
                    LoggingLevel.Warning,
                    noExecutionOptionsHandlerId: exception.GetNoExecutionOptionsHandlerId());

                // With ignoreError, execution continues to the cleanup below, and the target keeps
                // its previous content.
                if (!ignoreError)
                {
                    throw;
                }
            }

            // Runs after a successful swap and after an ignored failure, but not when the
            // exception was rethrown.
            CleanUpOldVersionsOfFile(
                owner,
                executionOptions,
                path);
        }

        /// <summary>
        /// Moves the verified temporary file onto path. A missing target is filled by a move that
        /// replaces nothing. An existing target is swapped with File.Replace, which keeps the
        /// previous content under the single name path plus ".bak", so each swap's backup takes the
        /// place of the last one.
        /// </summary>
        private static void SwapTemporaryFileIntoPlace(GlobalState owner, ExecutionOptions executionOptions, string path, string temporaryPath)
        {
            // Another process may create the file between this check and the move. The no-replace
            // move then fails, and the exception below reports it; the other writer's file stays
            // in place, and the caller deletes the temporary copy.
            if (!CheckFileExists(owner, executionOptions, path))
            {
                if (!TryMoveFileNoReplace(owner, executionOptions, ManagedFileTypes.Other, "itgenfby157", temporaryPath, path))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenflk011",
                        "The file '" + path + "' was created by somebody else while it was being written, so it was left as they wrote it.",
                        null,
                        null,
                        path);
                }

                return;
            }

            var backupPath = path + ".bak";

            try
            {
                // Passing true for ignoreMetadataErrors lets the replace go ahead even if
                // attributes or access lists of the replaced file cannot be merged onto the new
                // one.
                System.IO.File.Replace(
                    temporaryPath,
                    path,
                    backupPath,
                    true);

                // Both the move of the temporary file and the backup written by the replace are
                // recorded in the managed-file registry.
                ManagedFilesUtility.RegisterFileMove(owner, executionOptions, ManagedFileTypes.Other, "itgenfby158", temporaryPath, path);
                ManagedFilesUtility.RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.Write, ManagedFileTypes.Other, "itgenfby158", backupPath);
            }
            catch (PlatformNotSupportedException exception)
            {
                // Fall back to the 'move' method with the backup made beforehand.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Replacing the file with a backup is not supported by the file system with: {exception}. Fall back to a rename over the file with the backup made beforehand.",
                    "itgenfby142",
                    LoggingLevel.Warning,
                    messageTags: LoggingTags.ExceptionHandlingTags);

                // Holds a copy failure so that the registration in finally can record it. The
                // exception is still rethrown and ends the swap before the move.
                Exception copyException = null;

                try
                {
                    // The backup is copied first, overwriting any older one, so the previous
                    // content survives even though the following move overwrites path directly.
                    System.IO.File.Copy(path, backupPath, true);
                }
                catch (Exception ioException)
                {
                    copyException = ioException;

                    throw;
                }
                finally
                {
                    ManagedFilesUtility.RegisterFileCopy(owner, executionOptions, ManagedFileTypes.Other, "itgenfby159", path, backupPath, fileException: copyException);
                }

                // The move with overwrite set to true puts the temporary file over the target.
                // Unlike File.Replace, it makes no backup itself, which is why the copy above is
                // needed.
                System.IO.File.Move(temporaryPath, path, true);

                ManagedFilesUtility.RegisterFileMove(owner, executionOptions, ManagedFileTypes.Other, "itgenfby160", temporaryPath, path);
            }
        }

        /// <summary>
        /// Copies the Unix file mode of an existing target onto the temporary file. On Windows, or
        /// when the target does not exist, nothing is copied. Failures are only traced as warnings,
        /// so they never stop the atomic write.
        /// </summary>
        private static void CopyFileAccessRights(GlobalState owner, ExecutionOptions executionOptions, string path, string temporaryPath)
        {
            try
            {
                if (!OsPlatformUtility.IsWindows()
                    && CheckFileExists(owner, executionOptions, path))
                {
                    System.IO.File.SetUnixFileMode(
                        temporaryPath,
                        System.IO.File.GetUnixFileMode(path));
                }
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The access rights of file '" + path + "' could not be taken over. " + exception.Message,
                    "itgenfby136",
                    LoggingLevel.Warning,
                    noExecutionOptionsHandlerId: exception.GetNoExecutionOptionsHandlerId());
            }
        }
    }
}
