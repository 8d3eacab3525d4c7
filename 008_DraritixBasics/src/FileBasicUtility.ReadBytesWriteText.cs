/*
 * Reads a whole file into a byte array and writes a string to a file, retrying when the file
 * system raises an IOException and sleeping a randomized time between tries. Both operations trace
 * their progress, record the outcome once through RegisterManagedFileAction when asked to, and
 * decorate any failure with context entries in Exception.Data. Access-denied and I/O failures
 * leave the outer catch wrapped in a DraritixSystemException carrying the HResult; other
 * exceptions are rethrown unchanged. EnsureFileExists is a thin guard in front of the writer.
 */
using System.Runtime.ExceptionServices;
using System.Text;

namespace Draritix.Basics;

#nullable disable

/// <summary>
/// Utility for files.
/// </summary>
public static partial class FileBasicUtility
{
  /// <summary>
  /// Reads the bytes of a file, sharing it for reading only, in the call form of the screens.
  /// </summary>
  public static byte[] ReadAllBytesFromFile(GlobalState owner, ExecutionOptions executionOptions, string path)
  {
    // Uses the defaults of the full overload: no error suppression, 3 retries, sleeps around 250
    // ms, no relaxed mode, and managed-file registration on.
    return ReadAllBytesFromFile(owner, executionOptions, path, FileShare.Read);
  }

  /// <summary>
  /// Read from file.
  /// </summary>
  /// <param name="owner">Technical owner of all spawned resources.</param>
  /// <param name="executionOptions">Execution options with transaction nr, connection etc.</param>
  /// <param name="path">Filename of the file to read.</param>
  /// <param name="fileShareMode">Are other processes allow to have the file open when we read it?</param>
  /// <param name="ignoreError">Ignore an error and return null.</param>
  /// <param name="numberOfRetries">Number of retries to read the file in case of failure.</param>
  /// <param name="averageSleepMsBetweenTries">Average sleep in ms between tries.</param>
  /// <param name="maxDeviationSleepMsBetweenTries">Maximum deviation of sleep in ms between tries.</param>
  /// <param name="relaxReadModeWhenLocked">
  /// When reading with FileShare.Read keeps failing, try again with less strict file access privileges.
  /// </param>
  /// <param name="registerAsManagedFile">Register as a managed file for operations like removal.</param>
  /// <returns>Bytes of the file.</returns>
  public static byte[] ReadAllBytesFromFile(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string path,
    FileShare fileShareMode,
    bool ignoreError = false,
    int numberOfRetries = 3,
    long averageSleepMsBetweenTries = 250L,
    long maxDeviationSleepMsBetweenTries = 100L,
    bool relaxReadModeWhenLocked = false,
    bool registerAsManagedFile = true)
  {
    // Guards the RegisterManagedFileAction calls so each call records the read at most once. It is
    // cleared before registering, so a failure inside the success-path registration does not
    // register a second time in the catch below.
    var afTrack = false;

    // The inner try records and decorates the failure and honours ignoreError. The outer try maps
    // the exception that escapes into a DraritixSystemException.
    try
    {
      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Read bytes from file '{path}'.", "itgenfby029");

        if (string.IsNullOrEmpty(path))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenfby028", "Please specify the name of the file to read bytes from.");
        }

        AssertPathNameAllowed(owner, executionOptions, path, "itgenfby027", null);

        byte[] readBytes = null;

        Exception lastException = null;

        int loopCounter = 0;

        afTrack = registerAsManagedFile;

        bool rejected;

        do
        {
          try
          {
            // The converted path is stored back into path, so the registration and the exception
            // data use the local form.
            path = FileUriToLocalPath(owner, executionOptions, path);

            using var fileStream = File.Open(path, FileMode.Open, FileAccess.Read, fileShareMode);

            var nrOfBytes = fileStream.Length;

            TraceFileLength(owner, executionOptions, path, nrOfBytes, "itgenfby149");

            // The whole file is read in one call into a buffer sized from the stream length.
            var numberOfBytesToRead = (int)nrOfBytes;

            readBytes = new byte[numberOfBytesToRead];

            var numberOfBytesRead = fileStream.Read(readBytes, 0, numberOfBytesToRead);

            // A read that returns fewer bytes than the length reported is treated as an error
            // rather than returning a partly filled buffer.
            if (numberOfBytesRead != numberOfBytesToRead)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenfby127", $"Incorrect number of bytes read. Read {numberOfBytesRead:N0} bytes when {numberOfBytesToRead:N0} bytes were expected to be read.");
            }

            rejected = false;
          }
          // File already open with write.
          catch (IOException ioException)
          {
            // Only IOException, such as a sharing violation, leads to another attempt. Any other
            // exception leaves the loop and reaches the catch below.
            rejected = true;
            loopCounter++;
            lastException = ioException;

            // The sleep is drawn between average minus deviation and average plus deviation. With
            // the defaults 250 and 100, that is between 150 and 350 ms.
            var sleepDurationInMilliseconds = RandomizeSleepTimeBetweenTries(averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries, averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries);

            DraritixTrace.WriteLine(owner, executionOptions, $"Reading from file failed. Sleep for {sleepDurationInMilliseconds:N0} ms and try again until maximum number {numberOfRetries:N0} of retries reached.", "itgenfby026", LoggingLevel.Warning, value: sleepDurationInMilliseconds, argumentNames: ioException.GetNoExecutionOptionsHandlerId());

            ThreadBasicUtility.Sleep(owner, executionOptions, sleepDurationInMilliseconds, "itgenfby067", "retry read from file", null, null, loopCounter);
          }
        }
        while (rejected && numberOfRetries >= loopCounter);

        // This is a second round with a fresh retry budget. It runs only when every strict attempt
        // failed, the caller asked for exactly FileShare.Read, and relaxing is enabled. Any other
        // share mode skips straight to the rethrow.
        if (rejected && fileShareMode == FileShare.Read && relaxReadModeWhenLocked)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ty reading relaxed with less strict file access privileges.", "itgenfby025");

          // Resetting the counter gives the relaxed round the same number of attempts as the first
          // round.
          loopCounter = 0;

          do
          {
            try
            {
              path = FileUriToLocalPath(owner, executionOptions, path);

              // FileShare.ReadWrite | FileShare.Delete lets the open succeed while another process
              // still has the file open for writing or deleting.
              using var fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);

              var nrOfBytes = fileStream.Length;

              TraceFileLength(owner, executionOptions, path, nrOfBytes, "itgenfby150");

              var numberOfBytesToRead = (int)nrOfBytes;

              readBytes = new byte[numberOfBytesToRead];

              var numberOfBytesRead = fileStream.Read(readBytes, 0, numberOfBytesToRead);

              if (numberOfBytesRead != numberOfBytesToRead)
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenfby128", $"Incorrect number of bytes read. Read {numberOfBytesRead:N0} bytes when {numberOfBytesToRead:N0} bytes were expected to be read.");
              }

              rejected = false;
            }
            // File already open with write.
            catch (IOException ioException)
            {
              rejected = true;
              loopCounter++;
              lastException = ioException;

              var sleepDurationInMilliseconds = RandomizeSleepTimeBetweenTries(averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries, averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries);

              DraritixTrace.WriteLine(owner, executionOptions, $"Reading from file failed in relaxed mode. Sleep for {sleepDurationInMilliseconds:N0} ms and try again until maximum number {numberOfRetries:N0} of retries reached.", "itgenfby024", LoggingLevel.Warning, value: sleepDurationInMilliseconds, argumentNames: ioException.GetNoExecutionOptionsHandlerId());

              ThreadBasicUtility.Sleep(owner, executionOptions, sleepDurationInMilliseconds, "itgenfby068", "read bytes from file", null, null, loopCounter);
            }
          }
          while (rejected && numberOfRetries >= loopCounter);
        }

        // This point is reached after the last allowed failure. ExceptionDispatchInfo rethrows the
        // last IOException with its original stack trace, so the catch below sees it as if it were
        // thrown here.
        if (rejected && lastException != null)
        {
          ExceptionDispatchInfo.Capture(lastException).Throw();
        }

        if(afTrack)
        {
          afTrack = false;

          // On success the byte count recorded is the length of the buffer just read.
          RegisterManagedFileAction(owner, executionOptions, ManagedFileStoreAction.Read, path, readBytes?.Length, null, false, null, "itgenfby151");
        }

        return readBytes;
      }
      catch (Exception exception)
      {
        // This path also covers failures before any attempt, such as an empty path or a rejected
        // path name. Registration happens only if the flag was already set at that point.
        if (afTrack)
        {
          afTrack = false;

          RegisterManagedFileAction(owner, executionOptions, ManagedFileStoreAction.Read, path, null, null, false, exception, "itgenfby151");
        }

        DecorateException(owner, executionOptions, exception, "ReadAllBytesFromFile");

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-name", path);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-delay-average-ms", averageSleepMsBetweenTries);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-delay-deviation-ms", maxDeviationSleepMsBetweenTries);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-delay-retries", numberOfRetries);
        // GetFileInfo is only called for a non-empty path, so the empty-path exception still gets
        // its other entries.
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-read-file-info", string.IsNullOrEmpty(path) ? null : GetFileInfo(owner, executionOptions, path));

        // With ignoreError the caller gets null instead of an exception, and the outer catch is
        // never reached.
        if (!ignoreError)
        {
          throw;
        }

        return null;
      }
    }
    catch (Exception exception)
    {
      // Access denied is tested before the plain IOException check, so an exception matching both
      // gets code itgenfby113. Both wrappers keep the original exception and its HResult.
      if (IsAccessDeniedException(owner, executionOptions, exception))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenfby113", "I/O error when ensuring bytes read.", null, null, path, exception, false, parameter1: $"{exception.HResult}");
      }

      if (exception is IOException)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenfby120", "I/O error when ensuring bytes read.", null, null, path, exception, false, parameter1: $"{exception.HResult}");
      }

      throw;
    }
  }

  /// <summary>
  /// Write a text to a file.
  /// </summary>
  /// <param name="owner">Technical owner of all spawned resources.</param>
  /// <param name="executionOptions">Execution options with transaction nr, connection etc.</param>
  /// <param name="path">Filename of the file to write to.</param>
  /// <param name="contents">Text to write.</param>
  /// <param name="temporaryFile">If true, register the file as a temporary file.</param>
  /// <param name="encoding">Encoding to use.</param>
  /// <param name="ignoreError">Ignore any errors thrown.</param>
  /// <param name="numberOfRetries">Number of retries to write the file in case of failure.</param>
  /// <param name="averageSleepMsBetweenTries">Average number of milliseconds to sleep between write tries.</param>
  /// <param name="maxDeviationSleepMsBetweenTries">Maximum deviation of sleep in ms between write tries.</param>
  /// <param name="requestedCreationDateTimeUtc">When should the file indicate it as created?</param>
  /// <param name="requestedLastModifiedDateTimeUtc">When should the file indicate to be last modified?</param>
  /// <param name="registerAsManagedFile">Register as a managed file for operations like removal.</param>
  public static void WriteAllTextToFile(GlobalState owner, ExecutionOptions executionOptions, string path, string contents, bool temporaryFile = false, Encoding encoding = null, bool ignoreError = false, int numberOfRetries = 3, int averageSleepMsBetweenTries = 250, int maxDeviationSleepMsBetweenTries = 100, DateTime? requestedCreationDateTimeUtc = null, DateTime? requestedLastModifiedDateTimeUtc = null, bool registerAsManagedFile = true)
  {
    // Taken before any validation, so the duration traced in the finally block covers retries and
    // sleeps.
    var writeStartDateTimeUtc = DateTime.UtcNow;

    var afTrack = false;

    try
    {
      try
      {
        try
        {
          // A null contents is traced as 0 characters; it is passed to File.WriteAllText as given.
          var nrOfChars = contents?.Length ?? 0;

          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Write {nrOfChars:N0} characters to file '{path}'.",
            "itgenfby030", argument0: nrOfChars);

          if (string.IsNullOrEmpty(path))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenfby031", "Please specify the name of the file to write text to.");
          }

          AssertPathNameAllowed(owner, executionOptions, path, "itgenfby032", "itgenfby144");

          // Callers that pass no encoding get EncodingUtility.Utf8NoBom.
          encoding ??= EncodingUtility.Utf8NoBom;

          path = FileUriToLocalPath(owner, executionOptions, path);

          var directoryPathName = Path.GetDirectoryName(path);

          // The parent directory is created if needed before the write loop, so a missing folder
          // does not use up retries.
          EnsureDirectoryExists(owner, executionOptions, directoryPathName, false);

          Exception lastException = null;

          bool rejected;

          bool retry;

          int numberOfUnsuccessfulTries = 0;

          afTrack = registerAsManagedFile;

          do
          {
            try
            {
              // Writers in this process that use the lock returned for the path are serialized.
              // Other processes are not covered by the lock, which is why the IOException retry
              // still exists.
              lock (GetHashLock(filePathLocks, path))
              {
                File.WriteAllText(path, contents, encoding);
              }

              rejected = false;
              // On success the loop ends here. retry is otherwise set only in the catch, so it
              // always has a value when the while condition is checked.
              retry = false;
            }
            // Another thread still busy or the file is read more strictly than we expect.
            catch (IOException ioException)
            {
              rejected = true;
              numberOfUnsuccessfulTries++;

              // With numberOfRetries = 3, the fourth failure gives 3 >= 4 = false. That makes at
              // most four attempts and three sleeps. Unlike the read loop, no sleep follows the
              // final failure.
              retry = rejected && numberOfRetries >= numberOfUnsuccessfulTries;

              lastException = ioException;

              if (retry)
              {
                var sleepDurationInMilliseconds = RandomizeSleepTimeBetweenTries(averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries, averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries);

                DraritixTrace.WriteLine(owner, executionOptions, $"Writing text to file '{path}' failed. Sleep for {sleepDurationInMilliseconds:N0} ms and try again until maximum number {numberOfRetries:N0} of retries reached.", "itgenfby033", LoggingLevel.Warning, value: sleepDurationInMilliseconds, argumentNames: ioException.GetNoExecutionOptionsHandlerId());

                ThreadBasicUtility.Sleep(owner, executionOptions, sleepDurationInMilliseconds, "itgenfby069", "retry write to file", null, null, numberOfUnsuccessfulTries);
              }
            }
          }
          while (retry);

          if (numberOfUnsuccessfulTries != 0)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Writing text to file successful after {numberOfUnsuccessfulTries:N0} failed tries.", "itgenfby034");
          }

          if (afTrack)
          {
            afTrack = false;

            // Registration happens before the rethrow below, so a failed write is still recorded:
            // no byte count, plus the last IOException. A successful write records the encoded
            // byte count and the character count.
            RegisterManagedFileAction(owner, executionOptions, ManagedFileStoreAction.Write, path, rejected ? null : GetEncodedByteCount(contents, encoding, true), contents?.Length ?? 0, temporaryFile, rejected ? lastException : null, "itgenfby154");
          }

          if (lastException != null && rejected)
          {
            // Rethrows with the original stack trace. The catch below then skips registration,
            // because afTrack was already cleared.
            ExceptionDispatchInfo.Capture(lastException).Throw();
          }

          if (temporaryFile)
          {
            // A file is registered as temporary only after the write succeeded.
            RegisterTemporaryFile(owner, executionOptions, path);
          }

          if (requestedCreationDateTimeUtc.HasValue)
          {
            // Timestamps are applied after writing, because the write itself updates the file
            // times and would replace a requested last-modified value set earlier.
            SetCreationTimeUtc(owner, executionOptions, path, requestedCreationDateTimeUtc.GetValueOrDefault(DateTime.UtcNow));
          }

          if (requestedLastModifiedDateTimeUtc.HasValue)
          {
            SetLastWriteTimeUtc(owner, executionOptions, path, requestedLastModifiedDateTimeUtc.GetValueOrDefault(DateTime.UtcNow));
          }
        }
        catch (Exception exception)
        {
          if (afTrack)
          {
            afTrack = false;

            RegisterManagedFileAction(owner, executionOptions, ManagedFileStoreAction.Write, path, null, contents?.Length ?? 0, temporaryFile, exception, "itgenfby154");
          }

          DecorateException(owner, executionOptions, exception, "WriteAllTextToFile");

          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-write-file-number-retries", numberOfRetries);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-write-file-sleep-between-tries", averageSleepMsBetweenTries);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-write-file-info", string.IsNullOrEmpty(path) ? null : GetFileInfo(owner, executionOptions, path));

          // With ignoreError the method returns normally after a failed write. The finally block
          // still traces the duration.
          if (!ignoreError)
          {
            throw;
          }
        }
      }
      finally
      {
        // This runs on success, on a suppressed error and on a thrown error alike.
        var writeDurationInMilliseconds = (DateTime.UtcNow - writeStartDateTimeUtc).TotalMilliseconds;

        DraritixTrace.WriteLine(owner, executionOptions, $"Writing to file took {writeDurationInMilliseconds:N0} ms.", "itgenfby035", value: writeDurationInMilliseconds);
      }
    }
    catch (Exception exception)
    {
      // Uses the same mapping as the reader, with the write codes itgenfby109 for access denied
      // and itgenfby121 for other I/O errors.
      if (IsAccessDeniedException(owner, executionOptions, exception))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenfby109", "I/O error when ensuring text written.", null, null, path, exception, false, parameter1: $"{exception.HResult}");
      }

      if (exception is IOException)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenfby121", "I/O error when ensuring text written.", null, null, path, exception, false, parameter1: $"{exception.HResult}");
      }

      throw;
    }
  }

  /// <summary>
  /// Ensure the file exists with the contents.
  /// </summary>
  /// <param name="owner">Technical owner of all spawned resources.</param>
  /// <param name="executionOptions">Execution options with transaction nr, connection etc.</param>
  /// <param name="targetSignatureFilePath">Path to the destination.</param>
  /// <param name="contents">Contents to write.</param>
  public static void EnsureFileExists(GlobalState owner, ExecutionOptions executionOptions, string targetSignatureFilePath, string contents)
  {
    // A null or empty path is silently ignored. Otherwise the file is written every time,
    // replacing any existing contents, as a non-temporary file with all writer defaults.
    if (!string.IsNullOrEmpty(targetSignatureFilePath))
    {
      WriteAllTextToFile(owner, executionOptions, targetSignatureFilePath, contents, false);
    }
  }
}
