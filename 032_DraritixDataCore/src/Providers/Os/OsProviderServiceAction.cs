using System;
using System.IO;

using Draritix.Basics;

namespace Draritix.Data.Core.Providers.Os;

/// <summary>
/// File actions of the OS provider that retry while a file is in use.
/// </summary>
internal static class OsProviderServiceAction
{
    /// <summary>
    /// Copies a file, retrying while it is in use, and registers the copy as a managed file action.
    /// </summary>
    /// <param name="owner">Session for the executing user.</param>
    /// <param name="executionOptions">Options for execution messages.</param>
    /// <param name="sourceFilePath">File to copy.</param>
    /// <param name="targetFilePath">Path of the copy.</param>
    /// <param name="overwrite">Whether an existing target is replaced; else an existing target fails the copy.</param>
    /// <param name="numberOfRetries">Number of retries after the first try while the file is in use.</param>
    /// <param name="averageSleepMsBetweenTries">Average wait between tries.</param>
    /// <param name="maxDeviationSleepMsBetweenTries">Maximum deviation from the average wait.</param>
    public static void Copy(GlobalState owner, ExecutionOptions executionOptions, string sourceFilePath, string targetFilePath, bool overwrite, int numberOfRetries, int averageSleepMsBetweenTries, int maxDeviationSleepMsBetweenTries)
    {
        Exception copyException = null;

        try
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    File.Copy(sourceFilePath, targetFilePath, overwrite);

                    return;
                }
                // A missing source or an existing target without overwrite does not go away by
                // waiting, so only a file in use is tried again.
                catch (IOException) when (attempt < numberOfRetries && File.Exists(sourceFilePath) && (overwrite || !File.Exists(targetFilePath)))
                {
                    long sleepMs = Random.Shared.NextInt64(averageSleepMsBetweenTries - maxDeviationSleepMsBetweenTries, averageSleepMsBetweenTries + maxDeviationSleepMsBetweenTries + 1);

                    ThreadBasicUtility.Sleep(owner, executionOptions, Math.Max(0, sleepMs), "itgencor040", "retry copy of file", null, null, attempt + 1);
                }
            }
        }
        catch (Exception exception)
        {
            copyException = exception;

            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-os-copy-source", sourceFilePath);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-os-copy-target", targetFilePath);

            throw;
        }
        finally
        {
            ManagedFilesUtility.RegisterFileCopy(owner, executionOptions, ManagedFileTypes.FileTransfers, "itgencor040", sourceFilePath, targetFilePath, null, false, copyException);
        }
    }
}
