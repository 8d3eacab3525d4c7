/*
 * Appends text to files with retries and bookkeeping, makes sure directories exist, and builds
 * path diagnostics for traces and exception data. AppendAllTextToFile turns file URIs into local
 * paths, creates the parent directory through EnsureDirectoryExists, and appends under a per-path
 * lock. It sleeps a randomized time between IOException retries and updates managed-file
 * registration and static counters. EnsureDirectoryExistsWithMemory keeps ensuredDirectories,
 * which maps each requested directory string to its normalized path, and ForgetEnsuredDirectory
 * removes entries under the same named per-directory lock. The remaining helpers describe
 * existence, age, Unix permissions and process identity, and all counters, memory and lock
 * collections are static and shared process-wide.
 */
using System.Text;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Diagnostics.CodeAnalysis;
using ZstdSharp; // ZStandard

namespace Draritix.Basics;

/// <summary>
/// End user file handling machinery.
/// </summary>
public static partial class FileBasicUtility
{
    /// <summary>
    /// Determines the number of bytes needed to store text in an encoding.
    /// </summary>
    /// <param name="contents">       Text to encode.</param>
    /// <param name="encoding">       Encoding to use.</param>
    /// <param name="includePreamble">True to include the length of the preamble of the encoding.</param>
    /// <returns>Number of bytes.</returns>
    private static long GetEncodedByteCount(
        string? contents,
        Encoding encoding,
        bool includePreamble)
    {
        // Starts from the preamble length only when asked. For UTF-8 with a byte order mark that
        // is 3 bytes, so "héllo" (6 bytes in UTF-8) yields 9 with the preamble and 6 without.
        long result = includePreamble ? encoding.GetPreamble().Length : 0;

        // Null and empty text add nothing, so the result is then just the preamble length or 0.
        if (!string.IsNullOrEmpty(contents))
        {
            return result + encoding.GetByteCount(contents);
        }

        return result;
    }

    /// <summary>
    /// Appends all text to a file. Does not lock.
    /// </summary>
    public static void AppendAllTextToFile(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string? fileNamePath,
        string? contents,
        bool temporaryFile,
        Encoding? encoding = null,
        bool ignoreError = false,
        int numberOfRetries = 3,
        int averageSleepMsBetweenTries = 250,
        int maxDeviationSleepMsBetweenTries = 100,
        DateTime? requestedCreationDateTimeUtc = null,
        DateTime? requestedLastModifiedDateTimeUtc = null,
        bool registerAsManagedFile = true)
    {
        // The start time feeds the duration trace and the cumulative appendMilliseconds in the
        // finally block, which runs even when the call throws.
        DateTime started = DateTime.UtcNow;
        // Counted before any validation, so even a call rejected for a missing path adds its
        // character count to appendedCharacters.
        int numberOfCharacters = contents?.Length ?? 0;

        // ReSharper disable once AccessToModifiedClosure
        bool register = false;

        try
        {
            // An empty path is rejected here and handled by the outer catch like any other
            // failure. That catch adds diagnostics and swallows the exception when ignoreError is
            // true.
            if (string.IsNullOrEmpty(fileNamePath))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenfby001",
                    "Please specify the name and path of the file to append text to.");
            }

            // defaultAppendEncoding is a shared static used when the caller passes no encoding.
            // The same encoding is used later to count the bytes written for registration.
            encoding ??= defaultAppendEncoding;
            fileNamePath = FileUriToLocalPath(
                owner,
                executionOptions,
                fileNamePath);
            // Creates missing parent directories before the first attempt. Because
            // ignoreUnexpectedException is false, a creation failure ends the call before any
            // write.
            EnsureDirectoryExists(
                owner,
                executionOptions,
                Path.GetDirectoryName(fileNamePath),
                false);

            // Retry state: lastIoException keeps only the most recent IOException, which is the
            // one rethrown when all attempts fail.
            Exception? lastIoException = null;
            var currentNumberOfRetries = 0;
            // register is switched on only after validation and directory creation succeeded, so a
            // rejected path or a failed directory creation is never registered as a managed file
            // action.
            register = registerAsManagedFile;
            bool ioException;
            bool sleepAndWait;
            do
            {
                try
                {
                    // Prevent unsynchronized access to lock array; should be full protection.
                    lock (GetHashLock(filePathLocks, fileNamePath))
                    {
                        // The lock object comes from GetHashLock on filePathLocks for this path,
                        // so appends to the same path through this method do not overlap within
                        // the process. A file held elsewhere surfaces as IOException and is
                        // retried below.
                        File.AppendAllText(fileNamePath, contents, encoding);
                    }

                    // Success clears both flags, so the loop ends and the post-loop checks see no
                    // failure.
                    ioException = false;
                    sleepAndWait = false;
                }
                catch (IOException ioEx)
                {
                    ioException = true;
                    // With the default numberOfRetries of 3, the fourth consecutive failure makes
                    // currentNumberOfRetries 4, 3 >= 4 is false, and the loop exits with
                    // ioException still true. That gives at most numberOfRetries + 1 attempts, and
                    // with 0 exactly one.
                    currentNumberOfRetries++;
                    sleepAndWait = ioException && numberOfRetries >= currentNumberOfRetries;
                    lastIoException = ioEx;

                    // Only IOException is retried; any other exception leaves the loop at once
                    // through the outer catch.
                    if (sleepAndWait)
                    {
                        // Determine a random extra minimum sleep time between write retries (irregular intervals).
                        long sleepInMilliseconds = RandomizeSleepTimeBetweenTries(
                            (averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries),
                            (averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries));

                        // With the defaults, the bounds passed to RandomizeSleepTimeBetweenTries
                        // are 250 - 100 = 150 and 250 + 100 = 350 ms. The chosen value is traced,
                        // slept and added to appendSleepMilliseconds.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Appending text to file '{fileNamePath}' failed. Sleep for {sleepInMilliseconds:N0} ms and try again until maximum number {numberOfRetries:N0} of retries reached.",
                            "itgenfby014",
                            LoggingLevel.Debug,
                            null,
                            null,
                            sleepInMilliseconds);
                        ThreadBasicUtility.Sleep(
                            owner,
                            executionOptions,
                            // Increase sleep time by minimum determined value
                            sleepInMilliseconds,
                            "itgenfby066",
                            "retry append to file",
                            null,
                            null,
                            currentNumberOfRetries);
                        // appendSleepMilliseconds is a shared running total of retry waits only.
                        // The same waits are also part of the wall-clock duration added to
                        // appendMilliseconds in the finally block.
                        appendSleepMilliseconds += sleepInMilliseconds;
                    }
                }
            } while (sleepAndWait);

            // Records the outcome once after the loop. On success it passes the encoded byte count
            // without preamble; on exhausted retries it passes no byte count and the last
            // IOException.
            if (register)
            {
                // Cleared before registering, so when the exhausted IOException is rethrown below,
                // or the registration call itself throws, the outer catch does not record the same
                // write a second time.
                register = false;

                RegisterManagedFileAction(
                    owner,
                    executionOptions,
                    ManagedFileStoreAction.Write,
                    fileNamePath,
                    !ioException ? GetEncodedByteCount(contents, encoding, false) : null,
                    numberOfCharacters,
                    temporaryFile,
                    ioException ? lastIoException : null,
                    "itgenfby155");
            }

            // Rethrows only when the loop ended on a failure. ExceptionDispatchInfo keeps the
            // original stack trace of the last IOException, and the outer catch then decorates it.
            if (lastIoException != null & ioException)
            {
                // ReSharper disable once PossibleUnintendedReferenceComparison
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(lastIoException)
                       .Throw();
            }

            // Reached only after a successful append, so a temporary file is registered for
            // cleanup only once it actually holds the text.
            if (temporaryFile)
            {
                RegisterTemporaryFile(
                    owner,
                    executionOptions,
                    fileNamePath);
            }

            // The creation timestamp is applied only when the caller supplies it, after the write
            // has succeeded.
            if (requestedCreationDateTimeUtc != null)
            {
                SetCreationTimeUtc(
                    owner,
                    executionOptions,
                    fileNamePath,
                    requestedCreationDateTimeUtc ?? DateTime.UtcNow);
            }

            // The last write time is set after the append because appending updates that
            // timestamp, so a value set earlier would be overwritten.
            if (requestedLastModifiedDateTimeUtc != null)
            {
                SetLastWriteTimeUtc(
                    owner,
                    executionOptions,
                    fileNamePath,
                    requestedLastModifiedDateTimeUtc ?? DateTime.UtcNow);
            }
        }
        catch (Exception ex)
        {
            // Reached for validation errors, directory creation failures, non-IO exceptions from
            // the write and the rethrown last IOException. register is still true only for
            // failures after it was set and before the post-loop registration.
            if (register)
            {
                RegisterManagedFileAction(
                    owner,
                    executionOptions,
                    ManagedFileStoreAction.Write,
                    fileNamePath!,
                    null,
                    numberOfCharacters,
                    temporaryFile,
                    ex,
                    "itgenfby155");
            }

            // Adds context to the exception object itself, including the retry settings and a file
            // report, so a caller that catches it later sees them.
            DecorateException(
                owner,
                executionOptions,
                ex,
                nameof(AppendAllTextToFile));

            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datautility-append-file-number-retries",
                numberOfRetries);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datautility-append-file-sleep-between-tries",
                averageSleepMsBetweenTries);
            // The file report is skipped for an empty path. Otherwise it is gathered at failure
            // time and reflects the file state after the last attempt.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datautility-append-file-info",
                string.IsNullOrEmpty(fileNamePath)
                    ? null
                    : GetFileInfo(
                        owner,
                        executionOptions,
                        fileNamePath));

            // With ignoreError true the exception is swallowed after being decorated and
            // registered, and the method returns normally; the finally block still counts the
            // call.
            if (!ignoreError)
            {
                throw;
            }
        }
        finally
        {
            // The shared static totals are updated for every call, successful or failed.
            appendCalls++;
            appendedCharacters += numberOfCharacters;

            double timeForAppendingMilliseconds =
                (DateTime.UtcNow - started).TotalMilliseconds;
            appendMilliseconds += timeForAppendingMilliseconds;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Appending {numberOfCharacters:N0} characters in {timeForAppendingMilliseconds:N0} ms to file '{fileNamePath}'.",
                "itgenfby002",
                LoggingLevel.Debug,
                null,
                null,
                timeForAppendingMilliseconds);

            // Fires when a single call took over 10 seconds or when the running total crossed a
            // multiple of 10,000 ms. For example, 9,800 plus a 400 ms call gives 10,200, and on
            // the remainders 200 < 9,800 signals the crossing.
            if (timeForAppendingMilliseconds > 10_000 ||
                (appendMilliseconds % 10_000) <
                ((appendMilliseconds - timeForAppendingMilliseconds) % 10_000))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Cumulative time spent appending is now {appendMilliseconds:N0} ms in {appendCalls:N0} calls for {appendedCharacters:N0} characters.",
                    "itgenfby048",
                    LoggingLevel.Debug);
            }
        }
    } // synchronous function AppendAllTextToFile-7

    /// <summary>
    /// Gets the named locks for directory creations, creating them on first use.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <returns>Named locks for directory creations.</returns>
    private static NamedAsyncReadLock GetLocksForDirectoryCreation(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        // Lazy creation checked outside and inside locksForDirectoryCreationLock. The outer check
        // avoids locking once the instance exists; the inner one stops two threads that both saw
        // null from each creating an instance.
        if (locksForDirectoryCreation == null)
        {
            lock (locksForDirectoryCreationLock)
            {
                if (locksForDirectoryCreation == null)
                {
                    locksForDirectoryCreation = new NamedAsyncReadLock(
                        owner,
                        executionOptions,
                        "itgenfby096",
                        "DirectoryCreation");
                }
            }
        }

        // Later calls return the same instance, so every caller in the process shares one set of
        // named per-directory locks.
        return locksForDirectoryCreation;
    }

    /// <summary>
    /// Normalize a directory name for memory key purposes.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="directory">       Directory to normalize.</param>
    /// <returns>Normalized directory name for memory caching name</returns>
    private static string NormalizeDirectoryForMemoryKey(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string directory)
    {
        string result;

        try
        {
            // Path.GetFullPath resolves a path to a fully qualified path
            // and filters off any trailing directory or alt-directory separators
            result = Path.GetFullPath(directory);
        }
        catch (Exception e) when (
            e is ArgumentException or NotSupportedException or PathTooLongException or System.Security.SecurityException)
        {
            // Sometimes it is about the resulting directory, not about the input 'directory'.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Determination of the full path of directory '{directory}' failed with: {e}. Compare the directory as passed.",
                "itgenfby146",
                LoggingLevel.Debug,
                additionalUniqueTags: LoggingTags.ExceptionHandlingTags);

            // On the listed failures the directory string is used as given, so the key may stay
            // relative or unresolved. Other exception types are not caught and reach the caller.
            result = directory;
        }

        // Trailing separators are trimmed from either result, so "/data/out/" and "/data/out"
        // normalize alike. A relative "logs" first becomes the full path under the current
        // directory.
        return result.TrimEnd(
            Path.DirectorySeparatorChar,
            Path.AltDirectorySeparatorChar);
    }

    /// <summary>
    /// Removes memory for a directory and optionally all nested (non-canonical) paths.
    /// </summary>
    /// <param name="owner">            Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="directory">           Directory whose memory must be removed.</param>
    /// <param name="deleteNestedMemory">  True when cleanup must include nested directories.</param>
    private static void ForgetEnsuredDirectory(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string directory,
        bool deleteNestedMemory)
    {
        // Without nested cleanup only the exact key is forgotten, as given and without
        // normalization, so "/data/out/" does not remove an entry stored under "/data/out".
        if (!deleteNestedMemory)
        {
            ForgetEnsuredDirectoryMemoryForDirectory(
                owner,
                executionOptions,
                directory);

            return;
        }

        // Nested cleanup compares the stored normalized values instead of the raw keys, so entries
        // stored under different spellings of the same path are all found.
        string normalizedForget = NormalizeDirectoryForMemoryKey(
            owner,
            executionOptions,
            directory);

        // Appending the separator keeps prefix matches on directory boundaries: for "/data/out"
        // the prefix "/data/out/" matches "/data/out/a" but not "/data/outer".
        string nestedPrefix = normalizedForget + Path.DirectorySeparatorChar;
        var removedNestedDirectories = 0;

        foreach (var entry in
                 ensuredDirectories)
        {
            // Matching ignores case, so on case-sensitive file systems, directories that differ
            // only in case are forgotten together.
            if (string.Equals(entry.Value, normalizedForget, StringComparison.OrdinalIgnoreCase) ||
                entry.Value.StartsWith(nestedPrefix, StringComparison.OrdinalIgnoreCase))
            {
                // Each match is removed by its raw key, which is how entries are stored, and each
                // removal takes that key's named lock.
                ForgetEnsuredDirectoryMemoryForDirectory(
                    owner,
                    executionOptions,
                    entry.Key);
                removedNestedDirectories++;
            }
        }

        // Traces only when at least one entry was removed.
        if (removedNestedDirectories > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Forgot {removedNestedDirectories:N0} ensured directories at or below '{directory}'.",
                "itgenfby147",
                LoggingLevel.Debug,
                null,
                null,
                null,
                removedNestedDirectories);
        }
    }

    /// <summary>
    /// Removes memory for one exact directory name and cleans up lock bookkeeping.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="directory">       Directory whose memory must be removed.</param>
    private static void ForgetEnsuredDirectoryMemoryForDirectory(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string directory)
    {
        // Returning early for unknown keys avoids requesting a named lock for a directory that was
        // never remembered.
        if (!ensuredDirectories.ContainsKey(directory))
        {
            return;
        }

        NamedAsyncReadLock staticLocks = GetLocksForDirectoryCreation(
            owner,
            executionOptions);

        // This is the same "Static" named lock that EnsureDirectoryExistsWithMemory takes for this
        // key, so forgetting cannot interleave with an ensure for the same directory string.
        SemaphoreSlimInstrumented directoryLock = staticLocks.GetLock(
            owner,
            executionOptions,
            null,
            "Static",
            directory);

        directoryLock.Wait(
            owner,
            executionOptions,
            "itgenfby082");

        try
        {
            // The entry and the named lock are both removed while the lock is still held. The
            // instance obtained above is released in the finally block even if removal throws.
            ensuredDirectories.TryRemove(
                directory,
                out _);
            staticLocks.RemoveLock(
                owner,
                executionOptions,
                directory);
        }
        finally
        {
            directoryLock.Release(
                owner,
                executionOptions,
                "itgenfby083");
        }
    }

    /// <summary>
    /// Removes the read-only attribute from all files and directories below a directory, skipping reparse points.
    /// </summary>
    /// <param name="path">      Name of the directory.</param>
    private static void FreeReadOnlyAttribute(
        string path)
    {
        // Enumerates only the entries inside the given directory; the directory passed in keeps
        // its own attributes.
        var directory = new DirectoryInfo(path);
        foreach (var fileSystemInfo in
                 directory.EnumerateFileSystemInfos())
        {
            // Reparse points such as symbolic links and junctions are skipped before both the
            // attribute change and the recursion, so their targets are never modified or
            // traversed.
            if ((fileSystemInfo.Attributes & FileAttributes.ReparsePoint) != 0)
            {
                continue;
            }

            // The read-only bit is cleared while all other attributes are kept.
            if ((fileSystemInfo.Attributes & FileAttributes.ReadOnly) != 0)
            {
                fileSystemInfo.Attributes &= ~FileAttributes.ReadOnly;
            }

            // Recursion goes depth-first into each real subdirectory after that subdirectory's own
            // attribute was cleared.
            if (fileSystemInfo is DirectoryInfo childDirectory)
            {
                FreeReadOnlyAttribute(childDirectory.FullName);
            }
        }
    }

    /// <summary>
    /// Makes sure a directory exists ("mkdir -p"). Prefer this interface above export using the External Process because the memory of the
    /// successful results is preserved and available for relative exists checks.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="directory">    Name of the directory to confirm whether it exists.</param>
    /// <param name="ignoreUnexpectedException">True c.q. false to ignore, or not, unexpected IO exceptions such as too long filenames.</param>
    /// <returns>True when the directory was newly created, otherwise false - i.e. when it already existed.</returns>
    public static bool EnsureDirectoryExistsWithMemory(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string? directory,
        bool ignoreUnexpectedException)
    {
        // Fast path without locking: empty names and directories already remembered return false
        // at once, without touching the disk.
        if (!string.IsNullOrEmpty(directory) &&
         !ensuredDirectories.ContainsKey(
             directory))
        {
            // A named lock per raw directory string serializes concurrent ensures of the same
            // path, while different paths proceed in parallel.
            SemaphoreSlimInstrumented directoryLock = GetLocksForDirectoryCreation(owner, executionOptions).GetLock(
                owner,
                executionOptions,
                null,
                "Static",
                directory);

            directoryLock.Wait(
                owner,
                executionOptions,
                "itgenfby084");

            try
            {
                // Rechecked under the lock because another thread may have created and remembered
                // the directory while this one waited. In that case control falls through and the
                // method returns false.
                if (!ensuredDirectories.ContainsKey(
                        directory))
                {
                    // When ignoreUnexpectedException is true, failures come back as false here,
                    // and the existence check below then keeps them out of memory.
                    bool created = EnsureDirectoryExists(
                        owner,
                        executionOptions,
                        directory,
                        ignoreUnexpectedException);

                    // Remembered only once the directory exists, so a failed creation is tried
                    // again on a later call.
                    if (created || Directory.Exists(directory))
                    {
                        // The key is the directory exactly as given and the value its normalized
                        // form, which ForgetEnsuredDirectory uses for nested matching. "/a/b" and
                        // "/a/b/" therefore become two separate keys.
                        ensuredDirectories.AddOrKeep(
                            owner,
                            executionOptions,
                            directory,
                            NormalizeDirectoryForMemoryKey(
                                owner,
                                executionOptions,
                                directory));
                    }

                    // True only when this call created the directory; false when it already
                    // existed on disk but was not yet remembered.
                    return created;
                }
            }
            finally
            {
                directoryLock.Release(
                    owner,
                    executionOptions,
                    "itgenfby085");
            }
        }

        return false;
    }

    /// <summary>
    /// Makes sure a directory exists ("mkdir -p").
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="directory">    Name of the directory to confirm whether it exists.</param>
    /// <param name="ignoreUnexpectedException">True c.q. false to ignore, or not, unexpected IO exceptions such as too long filenames.</param>
    /// <returns>True when the directory was newly created, otherwise false - i.e. when it already existed.</returns>
    public static bool EnsureDirectoryExists(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string? directory,
        bool ignoreUnexpectedException = false)
    {
        try
        {
            // An empty name returns false without tracing, locking or throwing.
            if (string.IsNullOrEmpty(directory))
            {
                return false;
            }

            try
            {
                // An unlocked existence check comes first, so the common case of an existing
                // directory takes no lock.
                if (!Directory.Exists(
                        directory))
                {
                    // The lock object is chosen by GetHashLock from directoryLocks for this path.
                    // Existence is checked again inside because another thread may have created
                    // the directory while this one waited.
                    lock (GetHashLock(directoryLocks, directory))
                    {
                        if (!Directory.Exists(directory))
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                StringifyFormat.FormatSafe(
                                    "Create required directory '{0}'.",
                                    directory),
                                "itgenfby049",
                                LoggingLevel.Debug);

                            // This creates, if necessary, all non-existing intermediate directories.
                            try
                            {
                                Directory.CreateDirectory(
                                    directory);

                                // True: new.
                                return true;
                            }
                            catch (IOException ioex)
                            {
                                // Access-denied failures are wrapped with code itgenfby074 and the
                                // remaining IOExceptions with itgenfby119. Both carry the original
                                // as inner exception, its HResult as first parameter and the
                                // directory as natural key.
                                if (IsAccessDeniedException(
                                        owner,
                                        executionOptions,
                                        ioex))
                                {
                                    throw new DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgenfby074",
                                        "The folder '" + directory + "' can not be created: " + ioex.Message,
                                        parameter1: ioex.HResult + "",
                                        innerException: ioex,
                                        naturalKey: directory);
                                }

                                // ReSharper disable once HeuristicUnreachableCode for OS specific handling.
                                if (ioex is not null)
                                {
                                    throw new DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgenfby119",
                                        "The folder '" + directory + "' can not be created: " + ioex.Message,
                                        parameter1: ioex.HResult + "",
                                        innerException: ioex,
                                        naturalKey: directory);
                                }

                                throw;
                            }
                        }
                    } // lock
                }
            }
            catch (Exception ex)
            {
                // Catches the wrapped exceptions above and any other failure, such as a non-IO
                // exception from Directory.Exists or CreateDirectory. It attaches the directory
                // and a GetDirectoryInfo report.
                DecorateException(
                    owner,
                    executionOptions,
                    ex,
                    nameof(EnsureDirectoryExists));

                if (!string.IsNullOrEmpty(directory))
                {
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-exception-natural-key",
                        directory);
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-fileutility-ensure-directory-name",
                        directory);
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-fileutility-ensure-directory-info",
                        GetDirectoryInfo(
                            owner,
                            executionOptions,
                            directory));
                }

                // With ignoreUnexpectedException true, every failure, access denied included, is
                // only logged as a warning, and the method returns false as if the directory had
                // already existed.
                if (ignoreUnexpectedException)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        StringifyFormat.FormatSafe(
                            "Ignore unexpected exception {0}",
                            ex.GetAllMessages(
                                owner,
                                executionOptions)),
                        "itgenfby050",
                        LoggingLevel.Warning);
                }
                else
                {
                    throw;
                }
            }

            // false: already existed.
            return false;
        }
        catch (Exception ex)
        {
            // Outer handler for exceptions rethrown by the inner one or thrown while decorating
            // there. It decorates again and adds the directory under a second key before
            // rethrowing.
            DecorateException(
                owner,
                executionOptions,
                ex,
                nameof(EnsureDirectoryExists));
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datautility-ensure-directory-name",
                directory);

            throw;
        }
    }

    /// <summary>
    /// For a file URI: returns the local path.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="fileName">File name or file URI.</param>
    /// <returns>Local path to file when a file URI, otherwise as-is.</returns>
    [return: NotNullIfNotNull(
        nameof(fileName))]
    public static string? FileUriToLocalPath(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string? fileName)
    {
        string? result;
        try
        {
            // An empty string maps to null, just like null itself.
            if (string.IsNullOrEmpty(
                    fileName))
            {
                result = null;
            }

            else
            {
                Uri? uri = null;
                // The case-insensitive "file:" prefix check runs before parsing, so Windows paths
                // like C:\data and relative names are never parsed as URIs. Input that fails to
                // parse or is not a file URI is returned as given.
                if (fileName.StartsWith(
                        Uri.UriSchemeFile + ":",
                        StringComparison.OrdinalIgnoreCase) &&
                    Uri.TryCreate(
                        fileName,
                        UriKind.Absolute,
                        out uri) &&
                    uri != null &&
                    uri.IsFile &&
                    uri != null)
                {
                    result = uri.LocalPath;
                }
                else
                {
                    result = fileName;
                }
            }
        }
        catch (Exception ex)
        {
            // Failures, for instance from the URI parser, are decorated with the input name and
            // rethrown.
            DecorateException(
                owner,
                executionOptions,
                ex,
                nameof(FileUriToLocalPath));

            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-fileutility-uri2local-filename",
                fileName);

            throw;
        }

        return result;
    }

    /// <summary>
    /// Returns an array of whitespaces and the underscore.
    /// </summary>
    public static char[] WhiteSpacesAndUnderscoreArray
    {
        // The getter returns the field's own array instance rather than a copy, so every caller
        // shares the same array.
        get => whiteSpacesAndUnderscore;
    }

    /// <summary>
    /// Information about a directory to resolve issues.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="path">            Name of the directory.</param>
    public static string? GetDirectoryInfo(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string? path)
    {
        string? result;
        try
        {
            // Null or empty input yields null rather than a report.
            if (string.IsNullOrEmpty(
                    path))
            {
                result = null;
            }
            else
            {
                // The report is a text block whose first line names the path; each check below
                // appends its findings.
                var sb = new StringBuilder(128);

                sb.AppendFormatSeparated(
                    "Directory info for '{0}'.",
                    Environment.NewLine,
                    path);
                bool invalidPath = false;

                try
                {
                    // Only the parent directory is listed. A path without a parent, such as a
                    // root, skips the sibling scan entirely.
                    string? parentDirectory = Path.GetDirectoryName(
                        path);
                    if (!string.IsNullOrEmpty(parentDirectory))
                    {
                        var di = Directory.GetDirectories(
                            parentDirectory);
                        for (int fiIndex = 0; fiIndex < di.Length; fiIndex++)
                        {
                            // Only sibling directories in the parent are scanned for the
                            // characters in invalidPathChars; the path itself is not checked.
                            if (di[fiIndex].IndexOfAny(
                                    invalidPathChars) <
                                0)
                            {
                                continue;
                            }

                            invalidPath = true;

                            sb.AppendSeparated(
                                "Path contains invalid characters.",
                                Environment.NewLine);
                            break;
                        }
                    }
                }
                catch (DirectoryNotFoundException dnfe)
                {
                    // A missing parent is noted but invalidPath stays false, so the existence
                    // check below still runs and then reports the directory as missing.
                    sb.AppendSeparated(
                        "A part of the path does not exist: " + dnfe.Message,
                        Environment.NewLine);
                }
                catch (ArgumentException ane)
                {
                    // An ArgumentException from the path handling marks the path as invalid, which
                    // suppresses the existence, age and access sections.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Determination of the directory information failed on an invalid path with: {ane}. Report the path as invalid.",
                        "itgenfby138",
                        LoggingLevel.Info,
                        additionalUniqueTags: LoggingTags.ExceptionHandlingTags);

                    sb.AppendSeparated(
                        "The path is invalid.",
                        Environment.NewLine);
                    invalidPath = true;
                }
                catch (Exception e)
                {
                    // Any other failure, for instance a denied listing of the parent, is only
                    // noted in the text, and the remaining sections still run.
                    sb.AppendFormatSeparated(
                        "Unexpected error: {0}.",
                        Environment.NewLine,
                        e.Message);
                }

                // The sections below run only when no sibling held an invalid character and the
                // path itself was not rejected.
                if (!invalidPath)
                {
                    if (!Directory.Exists(
                            path))
                    {
                        sb.AppendLine(
                            "Directory doesn't exist or is inaccessible.");
                    }
                    else
                    {
                        sb.AppendLine(
                            "Directory exists.");

                        var directoryInfo = new DirectoryInfo(
                            path);

                        // Ages are shown in the largest unit that reaches 1, rounded by N0.
                        // Created 30 hours ago gives TotalDays 1.25 and "1 days ago"; created 100
                        // minutes ago gives TotalHours 1.67 and "2 hours ago".
                        TimeSpan createdAgo = DateTime.UtcNow - directoryInfo.CreationTimeUtc;

                        if (createdAgo.TotalDays >= 1)
                        {
                            sb.AppendFormatSeparated(
                                "Directory created {0:N0} days ago.",
                                Environment.NewLine,
                                createdAgo.TotalDays);
                        }
                        else if (createdAgo.TotalHours >= 1)
                        {
                            sb.AppendFormatSeparated(
                                "Directory created {0:N0} hours ago.",
                                Environment.NewLine,
                                createdAgo.TotalHours);
                        }
                        else if (createdAgo.TotalMinutes >= 1)
                        {
                            sb.AppendFormatSeparated(
                                "Directory created {0:N0} minutes ago.",
                                Environment.NewLine,
                                createdAgo.TotalMinutes);
                        }
                        else
                        {
                            // Below one minute, the creation age is shown in seconds with three
                            // decimals, while the last-change age below uses two.
                            sb.AppendFormatSeparated(
                                "Directory created {0:N3} seconds ago.",
                                Environment.NewLine,
                                createdAgo.TotalSeconds);
                        }

                        // The last-write age uses the same unit ladder as the creation age.
                        TimeSpan lastWriteAgo = DateTime.UtcNow - directoryInfo.LastWriteTimeUtc;

                        if (lastWriteAgo.TotalDays >= 1)
                        {
                            sb.AppendFormatSeparated(
                                "Directory last changed {0:N0} days ago.",
                                Environment.NewLine,
                                lastWriteAgo.TotalDays);
                        }
                        else if (lastWriteAgo.TotalHours >= 1)
                        {
                            sb.AppendFormatSeparated(
                                "Directory last changed {0:N0} hours ago.",
                                Environment.NewLine,
                                lastWriteAgo.TotalHours);
                        }
                        else if (lastWriteAgo.TotalMinutes >= 1)
                        {
                            sb.AppendFormatSeparated(
                                "Directory last changed {0:N0} minutes ago.",
                                Environment.NewLine,
                                lastWriteAgo.TotalMinutes);
                        }
                        else
                        {
                            sb.AppendFormatSeparated(
                                "Directory last changed {0:N2} seconds ago.",
                                Environment.NewLine,
                                lastWriteAgo.TotalSeconds);
                        }

                        // Access details come from GetFileAccessInformation with its three out
                        // values discarded, and owner details from GetUnixOwnershipInformation.
                        // Both are added only when the directory exists.
                        sb.AppendSeparated(
                            GetFileAccessInformation(
                                owner,
                                executionOptions,
                                path,
                                null,
                                true,
                                out _,
                                out _,
                                out _),
                            Environment.NewLine);
                        sb.AppendSeparated(
                            GetUnixOwnershipInformation(
                                owner,
                                executionOptions,
                                path,
                                true),
                            Environment.NewLine);
                    }
                }

                result = sb.ToString();
            }
        }
        catch (Exception ex)
        {
            // Failures outside the inner handlers, such as from the age or access sections, get
            // the path as natural key and as a data entry and are rethrown.
            DecorateException(
                owner,
                executionOptions,
                ex,
                nameof(GetDirectoryInfo));
            ValidationException.SetNaturalKey(
                owner,
                executionOptions,
                ex,
                path,
                true);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-dirinfo-path",
                path);

            throw;
        }

        return result;
    }


    /// <summary>
    /// Reads the Unix file permissions, owner and group for a path. On Windows this returns null values.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="fileNamePath">Name of the file to inspect.</param>
    /// <returns>
    /// Tuple with permissions, owner and group names. Names are null when unavailable.
    /// </returns>
    private static (
            string? FilePermissions,
            string? FileOwner,
            string? FileGroup) GetUnixPathOwnershipParts(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string? fileNamePath)
    {
        // An empty path yields three nulls, the same as on Windows.
        if (string.IsNullOrEmpty(
                fileNamePath))
        {
            return (null, null, null);
        }

        // File.GetUnixFileMode is not supported on Windows, so Windows returns nulls without
        // probing the path.
        if (!OsPlatformUtility.IsWindows())
        {
            try
            {
                string? fileOwner = null;
                string? fileGroup = null;

                // UnixFileStatus.TryGet gives the mode and the numeric owner and group IDs
                // together. When it returns null, only the mode is read and owner and group stay
                // null.
                var status = UnixFileStatus.TryGet(
                    fileNamePath);
                System.IO.UnixFileMode filePermissions;
                if (status is not null)
                {
                    filePermissions = status.Permissions;
                    fileOwner = UnixAccountUtility.FormatUser(
                        status.OwnerId);
                    fileGroup = UnixAccountUtility.FormatGroup(
                        status.GroupId);
                }
                else
                {
                    filePermissions = File.GetUnixFileMode(
                        fileNamePath);
                }

                // Builds the nine-character form user, group, other, each as read, write, execute,
                // so mode 0750 gives "rwxr-x---". Setuid, setgid and sticky bits are not shown.
                var sb = new StringBuilder(16);

                AppendUnixFilePermission(
                    sb,
                    filePermissions,
                    System.IO.UnixFileMode.UserRead,
                    'r');

                AppendUnixFilePermission(
                    sb,
                    filePermissions,
                    System.IO.UnixFileMode.UserWrite,
                    'w');

                AppendUnixFilePermission(
                    sb,
                    filePermissions,
                    System.IO.UnixFileMode.UserExecute,
                    'x');

                AppendUnixFilePermission(
                    sb,
                    filePermissions,
                    System.IO.UnixFileMode.GroupRead,
                    'r');

                AppendUnixFilePermission(
                    sb,
                    filePermissions,
                    System.IO.UnixFileMode.GroupWrite,
                    'w');

                AppendUnixFilePermission(
                    sb,
                    filePermissions,
                    System.IO.UnixFileMode.GroupExecute,
                    'x');

                AppendUnixFilePermission(
                    sb,
                    filePermissions,
                    System.IO.UnixFileMode.OtherRead,
                    'r');

                AppendUnixFilePermission(
                    sb,
                    filePermissions,
                    System.IO.UnixFileMode.OtherWrite,
                    'w');

                AppendUnixFilePermission(
                    sb,
                    filePermissions,
                    System.IO.UnixFileMode.OtherExecute,
                    'x');

                return (
                    sb.ToString(),
                    fileOwner,
                    fileGroup);
            }
            catch (Exception ex)
            {
                // Any failure in this branch is logged as a warning and turned into three nulls,
                // so the method does not throw while other code is decorating an exception.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"File permissions requested failed on: {ex}",
                    "itgenfby101",
                    LoggingLevel.Warning);

                return (
                    null,
                    null,
                    null);
            }
        }

        return (
            null,
            null,
            null);
    }

    /// <summary>
    /// Appends one file permission character when the corresponding permission flag is present.
    /// </summary>
    /// <param name="builder">      StringBuilder to append to.</param>
    /// <param name="permissions">  Source permission flags.</param>
    /// <param name="permission">   Permission flag to inspect.</param>
    /// <param name="permissionChar">Character corresponding to this permission.</param>
    private static void AppendUnixFilePermission(
        StringBuilder builder,
        System.IO.UnixFileMode permissions,
        System.IO.UnixFileMode permission,
        char permissionChar)
    {
        // A single-bit flag is present when masking leaves it intact; otherwise the position shows
        // '-', so each call appends exactly one character.
        if ((permissions & permission) == permission)
        {
            builder.Append(permissionChar);
        }
        else
        {
            builder.Append('-');
        }
    }

    /// <summary>
    /// Gets the identity of the current process on Unix-like systems.
    /// </summary>
    /// <param name="owner">            Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <returns>Tuple with account and group of the current process, or null on Windows.</returns>
    public static (string Account, string Group)? GetOperatingSystemProcessIdentity(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        if (OsPlatformUtility.IsWindows())
        {
            return null;
        }

        // Effective IDs are used rather than real ones, because they are what the operating system
        // checks for file access.
        uint? accountId = UnixAccountUtility.GetEffectiveUserId();
        uint? groupId = UnixAccountUtility.GetEffectiveGroupId();

        // If either ID cannot be read, the whole identity is null rather than partly filled.
        if (accountId is null ||
            groupId is null)
        {
            return null;
        }

        // The names come from UnixAccountUtility.FormatUser and FormatGroup applied to the numeric
        // IDs.
        return
        (
            UnixAccountUtility.FormatUser(accountId.Value),
            UnixAccountUtility.FormatGroup(groupId.Value)
        );
    }

    /// <summary>
    /// Adds Unix ownership diagnostics to an existing exception.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="ex">           Exception to decorate.</param>
    /// <param name="path">         File or directory path.</param>
    public static void DecorateExceptionForPathOwner(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        Exception ex,
        string? path)
    {
        // Adds the common decoration first, then the path, permission string, owner, group and
        // HOME. On Windows or on failure, the permission, owner and group entries are added with
        // null values.
        DecorateException(
            owner,
            executionOptions,
            ex,
            nameof(DecorateExceptionForPathOwner));

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-fileutil-os-file-name",
            path);

        (
            string? filePermissions,
            string? fileOwner,
            string? fileGroup) = GetUnixPathOwnershipParts(
            owner,
            executionOptions,
            path);

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-fileutil-os-file-permissions",
            filePermissions);
        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-fileutil-os-file-owner",
            fileOwner);
        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-fileutil-os-file-group",
            fileGroup);
        // HOME is recorded as read from the environment and may be null.
        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-fileutil-os-home",
            Environment.GetEnvironmentVariable(
                "HOME"));
    }

    /// <summary>
    /// Describes why access to a path was denied, based on Unix permissions and process identity.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <param name="path">         File or directory path.</param>
    /// <returns>Readable description or null when not available.</returns>
    public static string? DescribePathAccess(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string? path)
    {
        (
            string? filePermissions,
            string? fileOwner,
            string? fileGroup) = GetUnixPathOwnershipParts(
            owner,
            executionOptions,
            path);

        // Both the path mode and the process identity must be available. On Windows both are null,
        // so the method returns null there.
        var processIdentity = GetOperatingSystemProcessIdentity(
            owner,
            executionOptions);

        // Owner and group may still be null when only the mode fallback was used; in that case
        // they print as "unknown" in the sentence below.
        if (filePermissions is null ||
            processIdentity is null)
        {
            return null;
        }

        return
            $"The folder '{path}' has mode {filePermissions}, owner {fileOwner ?? "unknown"} and group {fileGroup ?? "unknown"}. The process runs as user {processIdentity.Value.Account} and group {processIdentity.Value.Group}.";
    }

    /// <summary>
    /// Gets the supplementary group identifiers of the current process on Unix-like systems.
    /// </summary>
    /// <param name="owner">        Calling environment.</param>
    /// <param name="executionOptions"></param>
    /// <returns>Array with the group identifiers as text; null on Windows or on failure.</returns>
    private static string[]? GetSupplementaryGroupIdentifiers(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        if (OsPlatformUtility.IsWindows())
        {
            return null;
        }

        // The first call passes 0 and no buffer and uses the return value as the count to
        // allocate; a negative return is treated as failure.
        int numberOfGroups = UnixNativeMethods.GetGroups(0, null);
        if (numberOfGroups < 0)
        {
            return null;
        }

        uint[] groupIds = new uint[numberOfGroups];
        // The second call fills the array, and a negative result again yields null. The IDs are
        // returned as decimal text, not as group names.
        numberOfGroups = UnixNativeMethods.GetGroups(numberOfGroups, groupIds);
        if (numberOfGroups < 0)
        {
            return null;
        }

        return groupIds.
               Select(id => id.ToString()).
               ToArray();
    }
}
