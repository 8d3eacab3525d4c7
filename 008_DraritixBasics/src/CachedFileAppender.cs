using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using ICSharpCode.SharpZipLib.GZip;

using ZstdSharp;

namespace Draritix.Basics
{
    /// <summary>
    /// Appends to a cached file with periodic flushes. Regularly switches to a next part.
    /// </summary>
    public class CachedFileAppender: IDisposable
    {
        /// <summary>
        /// Constant switch for DebugInternal and the constructor's debug file. While it is false,
        /// neither of them ever touches the file system.
        /// </summary>
        private static readonly bool internalDebugActive = false;
        /// <summary>
        /// Cache until one hour before debug symbol traces are deleted.
        /// </summary>
        private const int DebugSymbolTraceCacheSec = 60 * 60;

        /// <summary>
        /// Cache for four hours in total.
        /// </summary>
        private const int CacheBufferSeconds = 4 * DebugSymbolTraceCacheSec;

        /// <summary>
        /// The delay in milliseconds before an asynchronous flush of the cache contents.
        /// </summary>
        private long writeLineCacheDelayUntilFlushContentsMs = 10 * 1000;

        /// <summary>
        /// A safety margin so discrete reads move to another namefile.
        /// </summary>
        private const long SwitchFileSizeDiscrete = 1000L;

        /// <summary>
        /// A safety margin so continuous reads/writes move to another namefile.
        /// </summary>
        private const int SwitchFileSizeContinuous = 100 * 1000 * 1000;

        /// <summary>
        /// The maximum number of bytes kept in the cache buffer before a flush.
        /// Works together with WriteLineCache.
        /// </summary>
        private const int FlushMaximumNumberOfChars = 251 * 1000;

        /// <summary>
        /// The interval which triggers maintains the name.
        /// </summary>
        private const int MaintainFileNameSeconds = 300;

        /// <summary>
        /// Compression of finished trace files.
        /// </summary>
        private const string Ext_Zstd = ".zst";

        /// <summary>
        /// Magic bytes of a zstd frame.
        /// </summary>
        private static readonly byte[] ZstdMagic = [0x28, 0xB5, 0x2F, 0xFD];

        /// <summary>
        /// Directory separators; both slash and backslash.
        /// </summary>
        private static readonly char[] DirectorySeparators = [Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar];

        /// <summary>
        /// Read and incremented through Interlocked. PartNumbersUsed can then be read from any
        /// thread without taking _cachedFileLock.
        /// </summary>
        private long partNumbersUsed = 0;

        /// <summary>
        /// The number of parts used so far.
        /// </summary>
        public long PartNumbersUsed => Interlocked.Read(ref partNumbersUsed);

        /// <summary>
        /// Opens the first part straight away through a forced MaintainFileNameUnlocked call. The
        /// partNumbersUsed argument is the last number already used, so the first file opened gets
        /// partNumbersUsed + 1. For example, passing 4 makes the first file part 5.
        /// </summary>
        public CachedFileAppender(GlobalState owner,
                                  ExecutionOptions executionOptions,
                                  string fileNamePathMask,
                                  string nodeName,
                                  int traceFileDeleteAgeSec,
                                  string fileNameInternalDebugging = null,
                                  long partNumbersUsed = 0)
        {
            InitializationDateTimeUtc = DateTime.UtcNow;
            this.FileNamePathMask = fileNamePathMask;
            _nodeName = nodeName;
            _traceFileDeleteAgeSec = traceFileDeleteAgeSec;
            this.partNumbersUsed = partNumbersUsed;

            writeLineCacheInternalMessages = 0;
            writeLineCacheInternalCharactersFlushed = 0;
            nextMaintainFileName = DateTime.UtcNow.AddSeconds(MaintainFileNameSeconds);

            // Waits at most one second for the lock. If the lock is not obtained, no file is
            // opened and CachedFile stays null. Later flushes then write nothing, because
            // FlushUnlocked needs a file name to write to.
            if (Monitor.TryEnter(_cachedFileLock, TimeSpan.FromMilliseconds(1000)))
            {
                try
                {
                    MaintainFileNameUnlocked(owner, executionOptions, true);
                }
                finally
                {
                    Monitor.Exit(_cachedFileLock);
                }
            }

            // A caller-supplied debug file name takes precedence. The name is only derived from
            // the writing file when a file was actually opened.
            if (CachedFile != null && string.IsNullOrEmpty(fileNameInternalDebugging))
            {
                FileNameInternalDebugging = CachedFile.FileNameWriting + ".debug";
            }
            else
            {
                FileNameInternalDebugging = fileNameInternalDebugging;
            }

            if (internalDebugActive)
            {
                if (!string.IsNullOrEmpty(FileNameInternalDebugging))
                {
                    File.AppendAllText(FileNameInternalDebugging, null);
                }
            }
        }

        /// <summary>
        /// Must be called while holding _cachedFileLock. It ends the current part and starts the
        /// next one when forced, when more than 100,000,000 characters were flushed to the current
        /// part, or when 300 seconds have passed since the last switch.
        /// </summary>
        private void MaintainFileNameUnlocked(GlobalState owner, ExecutionOptions executionOptions, bool force)
        {
            using var _ = SessionScope.EnterProcessWork();

            DateTime now = DateTime.UtcNow;

            // The second size test adds nothing once the first one holds, since 100,000,000 is
            // already above 10,000. In practice, size and time are the only triggers that are not
            // forced.
            if (force ||
                (writeLineCacheInternalCharactersFlushed > SwitchFileSizeContinuous && writeLineCacheInternalCharactersFlushed > MaximumMessagesPerFile) ||
                now > nextMaintainFileName)
            {
                // Captured before the increment so the switch message can report both numbers. For
                // example, it logs "from 4 to 5".
                long oldPartNumber = partNumbersUsed;
                long newPartNumber = Interlocked.Increment(ref partNumbersUsed);

                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"Changed part number from {oldPartNumber:N0} to {newPartNumber:N0}.",
                                         "itgencfr036",
                                         quantity: newPartNumber,
                                         tags: LoggingTags.LoggerTags);

                List<Exception> exceptions = new();

                // Runs on every switch, but CleanUpFiles returns at once until its own randomized
                // purge time has passed. A purge failure is raised after the next part exists.
                try
                {
                    CleanUpFiles(owner, executionOptions);
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }

                string fileNamePathNext            = FileBasicUtility.GetFileNameWithProcessInformation(owner, executionOptions, null, FileNamePathMask, _nodeName, newPartNumber, false);
                string cachedFileNameWritingCurrent = CachedFile?.FileNameWriting;

                try
                {
                    if (CachedFile != null)
                    {
                        // WriteMessagesCount counts how many parts were ended here. It is not a
                        // message count.
                        WriteMessagesCount++;

                        if (!string.IsNullOrEmpty(cachedFileNameWritingCurrent))
                        {
                            // These lines go into the buffer while CachedFile still points at the
                            // old part. The flush below therefore writes them as the last records
                            // of the old file.
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr021", "End of log file '" + cachedFileNameWritingCurrent + "'.", tags: LoggingTags.LoggerTags);
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr023", $"Please continue reading in the next part #{newPartNumber:N0}: {fileNamePathNext}", tags: LoggingTags.LoggerTags);

                            // includeMaintainFileName is false here. Otherwise the flush would
                            // call back into this method in the middle of a switch.
                            FlushUnlocked(owner, executionOptions, false, false, false, false, true, "End of log.");
                        }

                        // The open writer holds a handle on the file. It is released here, before
                        // the move below renames the file.
                        CachedFile.Close(owner, executionOptions);
                        DisposeCachedFileHandle();

                        // The closed name is read after Close, because Close may be what sets it.
                        string cachedFileNameClosedCurrent = CachedFile?.FileNameClosed;
                        if (!string.IsNullOrEmpty(cachedFileNameClosedCurrent) && cachedFileNameClosedCurrent != cachedFileNameWritingCurrent)
                        {
                            try
                            {
                                // A rename or compression failure is collected rather than thrown.
                                // The next part is still created, so tracing continues, and the
                                // failure is raised in the finally block afterwards.
                                FileBasicUtility.MoveFile(owner, executionOptions, cachedFileNameWritingCurrent, cachedFileNameClosedCurrent, false, 3, 250, 100, "itgencfr033");
                                CompressClosedFile(owner, executionOptions, cachedFileNameClosedCurrent);
                            }
                            catch (Exception ex)
                            {
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cached-maintain-file-current-writing", cachedFileNameWritingCurrent, false);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cached-maintain-file-current-closed", cachedFileNameClosedCurrent, false);
                                exceptions.Add(ex);
                            }
                        }
                    }

                    // An existing next file only produces a warning. Writing then appends to it,
                    // because the writer opens with FileMode.Append.
                    if (FileBasicUtility.CheckFileExists(owner, executionOptions, fileNamePathNext, false))
                    {
                        AppendMessageToCacheString(owner, executionOptions, "itgencfr031", "WARNING! The next file '" + fileNamePathNext + "' for writing already exists.", LoggingLevel.Warning, tags: LoggingTags.LoggerTags);
                    }

                    // The archival name is the closed name the new part will be renamed to when it
                    // ends.
                    string fileNameNextArchivalPath = FileBasicUtility.GetFileNameWithProcessInformation(owner, executionOptions, null, FileNamePathMask, _nodeName, newPartNumber, true);

                    if (FileBasicUtility.CheckFileExists(owner, executionOptions, fileNameNextArchivalPath, false))
                    {
                        AppendMessageToCacheString(owner, executionOptions, "itgencfr032", "WARNING! The next archival file '" + fileNameNextArchivalPath + "' already exists.", LoggingLevel.Warning, tags: LoggingTags.LoggerTags);
                    }

                    string wDir = Path.GetDirectoryName(fileNamePathNext);

                    if (!string.IsNullOrEmpty(wDir))
                    {
                        FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, wDir, false);
                    }

                    string aDir = Path.GetDirectoryName(fileNameNextArchivalPath);

                    // The second directory is only created when it differs from the writing
                    // directory.
                    if (!string.IsNullOrEmpty(aDir) && aDir != wDir)
                    {
                        FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, aDir, false);
                    }

                    CachedFile = new CachedFile(owner, executionOptions, fileNamePathNext, fileNameNextArchivalPath, newPartNumber);

                    // fileSwitchCount is written into the header of each new part as its "File
                    // Switch" status line.
                    fileSwitchCount++;

                    // Both the size counter and the time trigger restart for the new part. Without
                    // this reset, the next flush would switch again immediately.
                    writeLineCacheInternalCharactersFlushed = 0;
                    nextMaintainFileName                    = now.AddSeconds(MaintainFileNameSeconds);

                    // Header records of the new part. They go into the buffer after CachedFile was
                    // replaced, so they are written to the new file.
                    List<Tuple<string, string, string>> statusMessages = TraceUtility.GetStatusLines(owner, executionOptions);
                    statusMessages.Add(new Tuple<string, string, string>("File Switch", $"{fileSwitchCount:N0}", "itgencfr030"));

                    foreach (Tuple<string, string, string> statusMessage in statusMessages)
                    {
                        // A status line without its own code is logged under the generic code.
                        string msgCode = string.IsNullOrEmpty(statusMessage.Item3) ? "itgencfr020" : statusMessage.Item3;

                        AppendMessageToCacheString(owner, executionOptions, msgCode, statusMessage.Item1 + ": " + statusMessage.Item2, tags: LoggingTags.LoggerTags);
                    }

                    AppendMessageToCacheString(owner, executionOptions, "itgencfr017", "Start of trace messages.", tags: LoggingTags.LoggerTags);
                    string ts = DateTime.UtcNow.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss");
                    AppendMessageToCacheString(owner, executionOptions, "itgencfr018", "Current time " + ts + " (UTC).", tags: LoggingTags.LoggerTags);
                    AppendMessageToCacheString(owner, executionOptions, "itgencfr019", $"Log file part {newPartNumber:N0}.", tags: LoggingTags.LoggerTags);
                    AppendMessageToCacheString(owner, executionOptions, "itgencfr027", "File name sources: " + FileBasicUtility.GetFileNameWithProcessInformationSource(owner, executionOptions) + ".", tags: LoggingTags.LoggerTags);
                    AppendMessageToCacheString(owner, executionOptions, "itgencfr051", "Garbage collector: " + BaseSystemHelper.GetGarbageCollectorDescription(owner, executionOptions) + ".", tags: LoggingTags.LoggerTags);
                    // Writes the header at once, again without maintenance, so the switch cannot
                    // recurse.
                    FlushUnlocked(owner, executionOptions, false, false, false, false, true, "Start of log.");
                }
                finally
                {
                    // Runs after the new part exists. Failures to rename or compress the old part
                    // therefore surface without leaving the appender without a file.
                    if (exceptions.Any())
                    {
                        ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, exceptions);
                    }
                }
            }
        }

        /// <summary>
        /// Compresses a closed trace file with zstd and deletes the uncompressed file.
        /// </summary>
        private void CompressClosedFile(GlobalState owner,
                                        ExecutionOptions executionOptions,
                                        string closedFileNamePath)
        {
            // The compressed name is the closed name with ".zst" added. For example, "a.log"
            // becomes "a.log.zst". Files named this way are picked up by the purge's second search
            // pattern.
            string compressedFileNamePath = closedFileNamePath + Ext_Zstd;

            // The uncompressed file is only deleted after compression returned without throwing. A
            // failed compression therefore keeps the closed file.
            CompressionUtility.ZstdCompressFile(owner, executionOptions, closedFileNamePath, compressedFileNamePath, 12);
            FileBasicUtility.EnsureFileDeleted(owner, executionOptions, closedFileNamePath, false, 3, 250, 100, null, true);
        }

        /// <summary>
        /// Reads the occurrence time stored in the first record of a trace file; uncompressed or zstd compressed.
        /// </summary>
        /// <param name="fileNamePath">File to read the first record from.</param>
        /// <param name="occurredUtc">When found, the time; else undefined.</param>
        /// <returns>true when the time could be determined.</returns>
        private static bool TryGetTraceFileOccurredUtc(string fileNamePath,
                                                       out DateTime occurredUtc)
        {
            // Stays default whenever false is returned.
            occurredUtc = default;
            
            string firstLine;

            // Compressed parts are recognized by name only. Their content is then checked against
            // the zstd frame magic before any decompression is attempted.
            if (fileNamePath.EndsWith(Ext_Zstd))
            {
                using FileStream fileStream = File.OpenRead(fileNamePath);

                byte[] magic = new byte[ZstdMagic.Length];

                // A file shorter than four bytes, or one that does not start with the magic, is
                // rejected without creating a decompressor.
                if (fileStream.Read(magic, 0, magic.Length) < magic.Length ||
                    !magic.AsSpan().SequenceEqual(ZstdMagic))
                {
                    // Not a zstd frame; do not consider the file a readable log.
                    return false;
                }

                // The magic belongs to the frame itself, so the decompressor has to start reading
                // from offset 0.
                fileStream.Position = 0;

                using DecompressionStream decompressionStream = new(fileStream);
                using StreamReader streamReader               = new(decompressionStream);

                firstLine = streamReader.ReadLine();
            }
            else
            {
                // File.ReadLines reads lazily, so only the first line of a possibly large log is
                // read.
                firstLine = File.ReadLines(fileNamePath).FirstOrDefault();
            }

            // Null means the file, or the decompressed stream, has no line at all.
            if (firstLine == null)
            {
                // Every record starts with a line; an empty zstd frame or empty file has no record.
                return false;
            }

            try
            {
                using JsonDocument jsonDocument = JsonDocument.Parse(firstLine);

                // The first record must be a JSON object with an "OccurredUtc" string in a format
                // System.Text.Json can read as a DateTime. Anything else yields false.
                if (jsonDocument.RootElement.TryGetProperty("OccurredUtc", out JsonElement property) &&
                    property.TryGetDateTime(out DateTime fileDateTime))
                {
                    occurredUtc = fileDateTime;
                    return true;
                }
            }
            catch (JsonException)
            {
                // The first record is no JSON document; ignore the file for deletion.
            }

            return false;
        }

        /// <summary>
        /// Directory component of the fully qualified file name mask before the time stamp field space.
        /// </summary>
        private static string GetFileNameMaskRootDirectory(string maskFileNamePath)
        {
            // Everything from the first '{' onward is treated as variable. The root is the text up
            // to and including the last separator before it. For example,
            // "D:\logs\trace\{date}\x.log" gives "D:\logs\trace\". A mask with no separator before
            // the first '{' gives null.
            int multipleSpaceStart = maskFileNamePath.IndexOf('{');
            string beforeTimeStampSpace = multipleSpaceStart == -1 ? maskFileNamePath : maskFileNamePath.Substring(0, multipleSpaceStart);
            int lastDirectorySeparator = beforeTimeStampSpace.LastIndexOfAny(DirectorySeparators);

            return lastDirectorySeparator == -1 ? null : beforeTimeStampSpace.Substring(0, lastDirectorySeparator + 1);
        }

        /// <summary>
        /// Deletes old trace files below the mask's root directory, at most once per randomized
        /// interval of one to four hours. The first call only schedules the first real purge.
        /// </summary>
        private void CleanUpFiles(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The extension and the regex mask are taken from the mask itself. Only files with the
            // same extension, or that extension plus ".zst", are considered.
            string fileNameMaskRootDirectory          = GetFileNameMaskRootDirectory(FileNamePathMask);
            string fileNameExtension                  = Path.GetExtension(FileNamePathMask);
            string fileNameMask                       = FileBasicUtility.GetFileNameMaskWithProcessInformation(owner, executionOptions, FileNamePathMask);

            DateTime now = DateTime.UtcNow;

            // A configured age of one hour or less is replaced by seven days, which is 604,800
            // seconds. For example, 3,600 becomes 604,800, while 7,200 stays 7,200.
            int traceFileDeleteAge = _traceFileDeleteAgeSec <= DebugSymbolTraceCacheSec ? (24 * 60 * 60 * 7) : _traceFileDeleteAgeSec;

            // Returns early when a purge has already happened and the next purge time has not yet
            // passed.
            if (_cachedFileLastPurge.HasValue &&
                !(now > _cachedFileNextPurge))
            {
                return;
            }

            // The first call never deletes anything. It only sets the purge times, so the first
            // deletion waits between one and four hours.
            bool firstPurge = !_cachedFileLastPurge.HasValue;

            _cachedFileLastPurge = now;

            if (!firstPurge)
            {
                try
                {
                    int removedCount = 0;
                    int notRemovedAccessDenied = 0;
                    int notRemovedOther = 0;

                    // Caps one purge at five seconds of wall time. The check happens after each
                    // candidate, so a single slow delete can overrun it.
                    DateTime stopAt = now.AddSeconds(5);

                    // Without a fixed root, the search would have no base directory, so the purge
                    // stops with an exception instead.
                    if (string.IsNullOrEmpty(fileNameMaskRootDirectory))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencfr026", "The root directory without fields could not be determined.");
                    }
                    
                    int numberOfFilesFound = 0;

                    // Two recursive searches, one for plain parts and one for compressed ones.
                    // Access errors are counted per file in the catch block below.
                    foreach (string fileName in FileBasicUtility.GetDirectoryFiles(owner, executionOptions, fileNameMaskRootDirectory, "*" + fileNameExtension, SearchOption.AllDirectories, true, false)
                                          .Concat(FileBasicUtility.GetDirectoryFiles(owner, executionOptions, fileNameMaskRootDirectory, "*" + fileNameExtension + Ext_Zstd, SearchOption.AllDirectories, true, false)))
                    {
                        try
                        {
                            // The full path is matched against the mask as a regular expression.
                            if (Regex.IsMatch(fileName, fileNameMask))
                            {
                                FileInfo fileInfo = new FileInfo(fileName);

                                if (fileInfo.Exists)
                                {
                                    // The cheap last-write-time test comes first. Only files
                                    // passing it are opened to read their first record.
                                    TimeSpan fileAge = now - fileInfo.LastWriteTimeUtc;
                                    double ageSec    = fileAge.TotalSeconds;

                                    // Only files older than one hour and older than the delete age
                                    // are candidates for removal.
                                    if (ageSec > DebugSymbolTraceCacheSec &&
                                        ageSec > traceFileDeleteAge)
                                    {
                                        // This check and the next two throw inside the per-file
                                        // try block. They are not access-denied errors, so the
                                        // catch rethrows them and the purge ends at that file.
                                        if (!fileName.EndsWith(fileNameExtension) &&
                                            !fileName.EndsWith(fileNameExtension + Ext_Zstd))
                                        {
                                            throw new DraritixSystemException(owner,
                                                                               executionOptions,
                                                                               "itgencfr002",
                                                                               $"Expected file extension '{fileNameExtension}' or '{fileNameExtension}{Ext_Zstd}'.",
                                                                               null,
                                                                               null,
                                                                               LicenseUtility.AnonymizeFilePath(owner, executionOptions, fileName));
                                        }

                                        if (!fileName.Contains("draritix"))
                                        {
                                            throw new DraritixSystemException(owner,
                                                                               executionOptions,
                                                                               "itgencfr003",
                                                                               "Expected file name to contain 'draritix'.",
                                                                               null,
                                                                               null,
                                                                               LicenseUtility.AnonymizeFilePath(owner, executionOptions, fileName));
                                        }

                                        if (!TryGetTraceFileOccurredUtc(fileName, out DateTime fileDateTime))
                                        {
                                            throw new DraritixSystemException(owner,
                                                                               executionOptions,
                                                                               "itgencfr049",
                                                                               "Expected file content to look like a trace file.",
                                                                               null,
                                                                               null,
                                                                               LicenseUtility.AnonymizeFilePath(owner, executionOptions, fileName));
                                        }

                                        // The wall clock time of the file occurrence is the time of
                                        // the first record, not the last modification time.
                                        fileAge = now - fileDateTime;

                                        if (fileAge.TotalSeconds > traceFileDeleteAge)
                                        {
                                            try
                                            {
                                                FileBasicUtility.EnsureFileDeleted(owner, executionOptions, fileName, false, 3, 250, 100, null, true);

                                                removedCount++;
                                            }
                                            catch (Exception ex)
                                            {
                                                if (FileBasicUtility.IsAccessDeniedException(owner, executionOptions, ex))
                                                {
                                                    notRemovedAccessDenied++;
                                                }
                                                else
                                                {
                                                    notRemovedOther++;
                                                }
                                            }
                                        }

                                        // Stops after 100 deletions, so one purge removes at most
                                        // that many files.
                                        if (removedCount >= 100)
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Purge of trace files ended since limit {100:N0} reached on number of deleted files.", "itgencfr014", quantity: 100, tags: LoggingTags.LoggerTags);
                                            break;
                                        }

                                        // Stops after 1,000 failed deletions, counting
                                        // access-denied and other failures together.
                                        if (notRemovedAccessDenied + notRemovedOther >= 1000)
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Purge of trace files ended since on limit {1000:N0} reached on number of problems with deleting files.", "itgencfr015", quantity: 1000, tags: LoggingTags.LoggerTags);
                                            break;
                                        }

                                        if (DateTime.UtcNow > stopAt)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            if (FileBasicUtility.IsAccessDeniedException(owner, executionOptions, ex))
                            {
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cached-maintain-file-name", fileName, false);
                                notRemovedAccessDenied++;
                            }
                            else
                            {
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cached-maintain-file-name", fileName, false);
                                notRemovedOther++;

                                throw;
                            }
                        }

                        // Counts every file the searches returned, matching the mask or not. A
                        // break above exits the loop before the count is incremented.
                        numberOfFilesFound++;
                    }

                    if (numberOfFilesFound > 0)
                    {
                        DraritixTrace.WriteLine(owner,
                                                 executionOptions,
                                                 $"Studied {numberOfFilesFound:N0} trace files for deletion, removed {removedCount:N0} trace files older than {traceFileDeleteAge:N0} seconds, {notRemovedAccessDenied:N0} trace files were inaccessible for this process, {notRemovedOther:N0} trace files could not be deleted due to another reason.",
                                                 "itgencfr016",
                                                 tags: LoggingTags.LoggerTags);
                    }
                }
                catch
                {
                    _cachedFileNextPurge = now.AddSeconds(Random.Shared.Next(DebugSymbolTraceCacheSec, CacheBufferSeconds));
                    throw;
                }
            }

            // Random.Next excludes its upper bound, so the delay is 3,600 to 14,399 seconds.
            // Spreading the purges this way keeps processes that share a directory from purging at
            // the same moment.
            int delaySec = Random.Shared.Next(DebugSymbolTraceCacheSec, CacheBufferSeconds);

            _cachedFileNextPurge = now.AddSeconds(delaySec);

            DraritixTrace.WriteLine(owner, executionOptions, $"Next trace file delete scheduled for {_cachedFileNextPurge}.", "itgencfr035", tags: LoggingTags.LoggerTags);
        }

        /// <summary>
        /// Delayed disposal.
        /// </summary>
        ~CachedFileAppender()
        {
            // A finalizer cannot rely on a caller's context, so it builds its own owner and
            // options. Shutdown returns at once when Dispose already ran.
            GlobalState owner                    = GlobalState.ForDestructor("CachedFileAppender");
            ExecutionOptions executionOptions    = ExecutionOptions.GetDefaultExecutionOptions(owner, operation: $"Finalize");

            Shutdown(owner, executionOptions);
        }

        /// <summary>
        /// Disposal.
        /// </summary>
        public void Dispose()
        {
            GlobalState owner                    = GlobalState.ForDestructor("CachedFileAppender");
            ExecutionOptions executionOptions    = ExecutionOptions.GetDefaultExecutionOptions(owner, operation: $"Dispose");

            Shutdown(owner, executionOptions);
        }

        /// <summary>
        /// Flush the log information.
        /// </summary>
        public void Flush(GlobalState owner,
                          ExecutionOptions executionOptions,
                          string contextExplanation)
        {
            FlushWithLocking(owner, executionOptions, false, false, false, false, false, contextExplanation);
        }

        /// <summary>
        /// Ordinary shutdown. The closed file is renamed and compressed.
        /// </summary>
        public void Shutdown(GlobalState owner, ExecutionOptions executionOptions)
        {
            Shutdown(owner, executionOptions, isProcessExiting: false);
        }

        /// <param name="isProcessExiting">
        /// When true the process is terminating from CAppDomain.ProcessExit; the trace file is
        /// still closed cleanly and set read-only, but the compression of the closed file is
        /// skipped. A subprocess running the external gateway GUI is killed on destruction of the
        /// parent process; a compression waiting for a kill would be abandoned and the stale file
        /// write lock would block what is started next.
        /// </param>
        public void Shutdown(GlobalState owner,
                             ExecutionOptions executionOptions,
                             bool isProcessExiting)
        {
            Shutdown(owner, executionOptions, isProcessExiting, null);
        }

        /// <param name="closingReason">
        /// The reason the trace was closed down, or null for the generic process shutdown reason.
        /// When closing the trace only renames the file and continues with the next part (Owner
        /// closing result, database re-connect, sandbox cycle, restarting log), the reason is
        /// written as a message at the trace level shortly before closing so the reader sees
        /// why the trace file ended.
        /// </param>
        public void Shutdown(GlobalState owner,
                             ExecutionOptions executionOptions,
                             bool isProcessExiting,
                             string closingReason)
        {
            // Only the first caller proceeds. Any later Shutdown, Dispose or finalizer call
            // returns immediately.
            lock (_closingDownLock)
            {
                if (_closingDown)
                {
                    return;
                }

                _closingDown = true;
            }

            using var _ = SessionScope.EnterProcessWork();

            // Without a file there is nothing to close. The flag is still set so that later Writes
            // stop scheduling delayed flushes.
            if (CachedFile == null)
            {
                _cachedFileVolumeClosed = true;

                return;
            }

            try
            {
                // Append an unconditional, informational shutdown message.
                AppendMessageToCacheString(owner, executionOptions, "itgencfr037", closingReason ?? $"End of trace logging to file; the process is closing down.", tags: LoggingTags.LoggerTags);

                // Stopwatch, processor and memory statistics of the process ending.
                using Process process = Process.GetCurrentProcess();

                // Process.StartTime is in local time, so local now is used to compute the run
                // time.
                TimeSpan processRunTime     = DateTime.Now - process.StartTime;
                double   runTimeMsec        = processRunTime.TotalMilliseconds;

                double? userProcessorTimeMs        = BaseSystemHelper.GetProcessUserProcessorTime        (owner, executionOptions, process)?.TotalMilliseconds;
                double? privilegedProcessorTimeMs  = BaseSystemHelper.GetProcessPrivilegedProcessorTime  (owner, executionOptions, process)?.TotalMilliseconds;
                double? totalProcessorTimeMs       = BaseSystemHelper.GetProcessTotalProcessorTime       (owner, executionOptions, process)?.TotalMilliseconds;
                long?   peakWorkingSet64           = BaseSystemHelper.GetProcessPeakWorkingSet64         (owner, executionOptions, process);
                long?   peakVirtualMemorySize64    = BaseSystemHelper.GetProcessPeakVirtualMemorySize64  (owner, executionOptions, process);

                // Null statistics are printed as empty text by the format string.
                AppendMessageToCacheString(owner,  executionOptions,  "itgencfr038",  $"Clock run time (ms): {runTimeMsec                  :N0}", durationMs: runTimeMsec, tags: LoggingTags.LoggerTags);
                AppendMessageToCacheString(owner, executionOptions, "itgencfr039", $"User processor time (ms): {userProcessorTimeMs                        :N0}", durationMs: userProcessorTimeMs, tags: LoggingTags.LoggerTags);
                AppendMessageToCacheString(owner, executionOptions, "itgencfr040",  $"Privileged processor time (ms): {privilegedProcessorTimeMs     :N0}", durationMs: privilegedProcessorTimeMs, tags: LoggingTags.LoggerTags);
                AppendMessageToCacheString(owner, executionOptions, "itgencfr041", $"Total processor time (ms): {totalProcessorTimeMs                     :N0}", durationMs: totalProcessorTimeMs, tags: LoggingTags.LoggerTags);
                AppendMessageToCacheString(owner, executionOptions, "itgencfr042", $"Peak physical memory size (bytes): {peakWorkingSet64                   :N0}", quantity: peakWorkingSet64, tags: LoggingTags.LoggerTags);
                AppendMessageToCacheString(owner, executionOptions, "itgencfr043", $"Peak virtual memory size (bytes): {peakVirtualMemorySize64            :N0}", quantity: peakVirtualMemorySize64, tags: LoggingTags.LoggerTags);
            }
            catch (Exception e)
            {
                AppendMessageToCacheStringIgnoringErrors(owner, executionOptions, "itgencfr044", $"Registration of the process statistics when closing down failed with: {e}. Continue closing the trace file.", LoggingLevel.Warning);
            }

            // Names are captured before CachedFile is replaced further down.
            string cachedFileNameWritingCurrent = CachedFile.FileNameWriting;
            string cachedFileNameClosedCurrent = CachedFile.FileNameClosed;

            bool renameToClosed =
                !string.IsNullOrEmpty(cachedFileNameClosedCurrent) &&
                cachedFileNameClosedCurrent != cachedFileNameWritingCurrent;

            try
            {
                if (renameToClosed)
                {
                    // This line is written as the last record under the writing name. The rename
                    // follows right after the flush.
                    AppendMessageToCacheString(owner, executionOptions, "itgencfr045", "Renaming the trace file to its closed form '" + cachedFileNameClosedCurrent + "' directly after this line.", naturalKey: LicenseUtility.AnonymizeFilePath(owner, executionOptions, cachedFileNameClosedCurrent), tags: LoggingTags.LoggerTags);
                }

                // calledFromDestructor is true, so the flush also writes a record with the count
                // of characters that had not been flushed.
                FlushWithLocking(owner, executionOptions, false, true, false, false, false, "Shutdown.");
            }
            catch (Exception e)
            {
                AppendMessageToCacheStringIgnoringErrors(owner, executionOptions, "itgencfr046", $"The final flush of the trace cache failed with: {e}. Continue closing the trace file.", LoggingLevel.Warning);
            }

            // FlushWithLocking could not have acquired the lock; the shutdown must not block other threads.
            bool closureLockAcquired = Monitor.TryEnter(_cachedFileLock, TimeSpan.FromMilliseconds(1000));

            // Time keeping of the closure for the report message.
            DateTime closingStartedUtc = DateTime.UtcNow;
            long? closedFileSizeBytes = null;
            double? compressionDurationMs = null;

            try
            {
                // The writer handle must be released before the move, so the file can be renamed.
                CachedFile.Close(owner, executionOptions);
                DisposeCachedFileHandle();

                if (renameToClosed)
                {
                    FileBasicUtility.MoveFile(owner, executionOptions, cachedFileNameWritingCurrent, cachedFileNameClosedCurrent, false, 3, 250, 100, "itgencfr034");
                    // Called after the move so the CachedFile starts again from the renamed state.
                    CachedFile.Initialize(owner, executionOptions);

                    try
                    {
                        // The size is only used in the report. Failing to read it leaves it null,
                        // which is reported as "unknown size".
                        closedFileSizeBytes = new FileInfo(cachedFileNameClosedCurrent).Length;
                    }
                    catch (Exception)
                    {
                        // ignore the file size
                    }

                    if (!isProcessExiting)
                    {
                        // Compression is slow on large files; skipped when the process is dying
                        // and the kill could abandon the compression.
                        DateTime compressionStartedUtc = DateTime.UtcNow;

                        CompressClosedFile(owner, executionOptions, cachedFileNameClosedCurrent);

                        compressionDurationMs = (DateTime.UtcNow - compressionStartedUtc).TotalMilliseconds;
                    }

                    // Switch writing to a new file.
                    long newPartNumber = Interlocked.Increment(ref partNumbersUsed);

                    string fileNameNextDirect  = FileBasicUtility.GetFileNameWithProcessInformation(owner, executionOptions, null, FileNamePathMask, _nodeName, newPartNumber, false);
                    string fileNameNextArchive = FileBasicUtility.GetFileNameWithProcessInformation(owner, executionOptions, null, FileNamePathMask, _nodeName, newPartNumber, true);

                    CachedFile = new CachedFile(owner, executionOptions, fileNameNextDirect, fileNameNextArchive, newPartNumber);
                }
            }
            catch (Exception e)
            {
                // Can be ignored; the process is closing down.
                AppendMessageToCacheStringIgnoringErrors(owner, executionOptions, "itgencfr047", $"Closing the trace file '{cachedFileNameWritingCurrent}' failed with: {e}. The file keeps the name it is written under.", LoggingLevel.Warning);
            }
            finally
            {
                // Set in finally so that a failed close still switches Write to immediate
                // flushing.
                _cachedFileVolumeClosed = true;

                if (closureLockAcquired)
                {
                    Monitor.Exit(_cachedFileLock);
                }
            }

            // The report is written through DraritixTrace after the lock is released. It is not
            // part of the file it describes.
            if (renameToClosed)
            {
                // Report the closure; the log file the report refers to is closed now.
                double closingDurationMs = (DateTime.UtcNow - closingStartedUtc).TotalMilliseconds;

                string sizeSummary = closedFileSizeBytes.HasValue
                    ? $"{closedFileSizeBytes.Value:N0} bytes"
                    : $"unknown size";

                // Compression is skipped when the process is exiting; a subprocess running the
                // external gateway GUI may not outlive the parent process.
                string compressionSummary = compressionDurationMs.HasValue
                    ? $"{compressionDurationMs.Value:N0} ms"
                    : (isProcessExiting ? "skipped since the process is exiting" : "not measured");

                DraritixTrace.WriteLine(owner, executionOptions, $"Trace file closed: {sizeSummary}, compression took {compressionSummary}, closing took {closingDurationMs:N0} ms in total.", "itgencfr050", durationMs: closingDurationMs, quantity: closedFileSizeBytes, tags: LoggingTags.LoggerTags);
            }

            // Clean up the statuses.
            Flush(owner, executionOptions, "Sweep after the trace file was closed.");
        }

        /// <summary>
        /// The file the trace is written to.
        /// </summary>
        public CachedFile CachedFile { get; private set; }

        /// <summary>
        /// The number of switches to a next file.
        /// </summary>
        private int fileSwitchCount = 0;

        /// <summary>
        /// The number of times a cached file was ended for a switch.
        /// </summary>
        private int WriteMessagesCount { get; set; }

        /// <summary>
        /// The pattern for a file with fields.
        /// </summary>
        public string FileNamePathMask { get; set; }

        /// <summary>
        /// The node name used in the file names.
        /// </summary>
        private string _nodeName;

        /// <summary>
        /// Age in seconds after which old trace files are deleted.
        /// </summary>
        private int _traceFileDeleteAgeSec;

        /// <summary>
        /// When old trace files were last purged.
        /// </summary>
        private DateTime? _cachedFileLastPurge;

        /// <summary>
        /// When to next purge old trace files.
        /// </summary>
        private DateTime? _cachedFileNextPurge;

        /// <summary>
        /// True when a shutdown is ongoing.
        /// </summary>
        private bool _closingDown;

        /// <summary>
        /// Locking object for closing down.
        /// </summary>
        private readonly object _closingDownLock = new object();

        /// <summary>
        /// True when the cached file has been closed by the shutdown.
        /// </summary>
        private volatile bool _cachedFileVolumeClosed;

        /// <summary>
        /// Date/time the instance was initialized.
        /// For monitoring purposes.
        /// </summary>
        public DateTime InitializationDateTimeUtc { get; private set; }

        /// <summary>
        /// Locking object for write line.
        /// </summary>
        private readonly object _cachedFileLock = new object();

        /// <summary>
        /// Debugging information.
        /// </summary>
        public string FileNameInternalDebugging { get; set; }

        /// <summary>
        /// True when an asynchronous delayed flush has been started.
        /// </summary>
        private bool asyncDelayInProgress;

        /// <summary>
        /// The number of asynchronous delayed flushes started.
        /// </summary>
        private int writeLineCacheCounter;

        /// <summary>
        /// Locking object for the flush delay.
        /// </summary>
        private readonly object _writeLineLock = new object();

        /// <summary>
        /// The number of characters currently in the cache for the next flush to file.
        /// </summary>
        long writeLineCacheInternalCharacters = 0;

        /// <summary>
        /// The write line cache work-in-progress memory buffer.
        /// </summary>
        StringBuilder writeLineCacheInternal = new StringBuilder(FlushMaximumNumberOfChars);

        /// <summary>
        /// The number of characters flushed to the current file.
        /// </summary>
        long writeLineCacheInternalCharactersFlushed = 0;

        /// <summary>
        /// The number of messages in the work in progress memory buffer.
        /// </summary>
        int writeLineCacheInternalMessages = 0;

        /// <summary>
        /// The minimum number of flushed characters before a switch to a next file.
        /// </summary>
        private const int MaximumMessagesPerFile = 10000;

        /// <summary>
        /// Date/time after which maintaining the file name needs to be done; else next switch is postponed by time.
        /// </summary>
        DateTime nextMaintainFileName;

        /// <summary>
        /// The opened writer for a sequence of appends to the cached file.
        /// </summary>
        private StreamWriter _appendWriter;

        /// <summary>
        /// The path the opened writer appends to; null when nothing is opened.
        /// </summary>
        private string _appendWriterFileNameWriting;

        /// <summary>
        /// Appends one fully rendered trace record to the cached file.
        /// </summary>
        /// <param name="owner">Account owning the process performing the write.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="fileNameWriting">The file to append to.</param>
        /// <param name="jsonText">The rendered trace text.</param>
        private void AppendToCachedFileUnlocked(GlobalState owner,
                                                ExecutionOptions executionOptions,
                                                string fileNameWriting,
                                                StringBuilder jsonText)
        {
            // An open writer belongs to exactly one path. A different path closes it before a new
            // one is opened.
            if (_appendWriter != null &&
                !string.Equals(_appendWriterFileNameWriting, fileNameWriting, StringComparison.Ordinal))
            {
                DisposeCachedFileHandle();
            }

            if (_appendWriter == null)
            {
                // Buffered writer; filestream not to disk with every write.
                FileStream fileStream = new FileStream(fileNameWriting,
                                                       FileMode.Append,
                                                       FileAccess.Write,
                                                       FileShare.Read | FileShare.Write | FileShare.Delete,
                                                       bufferSize: 65536);

                _appendWriter = new StreamWriter(fileStream, EncodingUtility.Utf8NoBom, bufferSize: 65536);
                _appendWriterFileNameWriting = fileNameWriting;
            }

            try
            {
                // Flush after every write pushes the whole record batch to the operating system.
                // The writer is still kept open between batches.
                _appendWriter.Write(jsonText);
                _appendWriter.Flush();
            }
            catch (Exception)
            {
                // A failed write drops the writer, so the next flush opens the file anew.
                DisposeCachedFileHandle();
                throw;
            }

            // After shutdown no handle is kept between writes, so nothing stays locked when the
            // process ends.
            if (_cachedFileVolumeClosed)
            {
                DisposeCachedFileHandle();
            }
        }

        /// <summary>
        /// Disposes the opened writer so the file system handle is released.
        /// </summary>
        private void DisposeCachedFileHandle()
        {
            // The fields are cleared before Dispose. Even if Dispose throws, no stale writer is
            // reused.
            StreamWriter writer = _appendWriter;
            _appendWriter = null;
            _appendWriterFileNameWriting = null;

            try
            {
                writer?.Dispose();
            }
            catch (Exception)
            {
                // The handle is probably already released.
            }
        }

        /// <summary>
        /// Flush the log information.
        /// </summary>
        public void FlushWithLocking(GlobalState owner,
                                     ExecutionOptions executionOptions,
                                     bool includeMaintainFileName,
                                     bool calledFromDestructor,
                                     bool calledFromTimeBasedTrigger,
                                     bool calledFromSizeBasedTrigger,
                                     bool calledFromSwitchFile,
                                     string contextExplanation)
        {
            DebugInternal("Flush buffers due to otherwise exceeding time limit or when explicitly requested.");

            try
            {
                if (Monitor.TryEnter(_cachedFileLock, TimeSpan.FromMilliseconds(1000)))
                {
                    try
                    {
                        FlushUnlocked(
                            owner,
                            executionOptions,
                            includeMaintainFileName,
                            calledFromDestructor,
                            calledFromTimeBasedTrigger,
                            calledFromSizeBasedTrigger,
                            calledFromSwitchFile,
                            contextExplanation);
                    }
                    finally
                    {
                        Monitor.Exit(_cachedFileLock);
                    }
                }
            }
            finally
            {
                // Reset even when the lock was not obtained. The next Write can then schedule
                // another delayed flush.
                asyncDelayInProgress = false;
            }
        }

        /// <summary>
        /// Appends a text to the buffer for the next flush.
        /// </summary>
        /// <param name="owner">Account owning the process writing the lines.</param>
        /// <param name="executionOptions">The options for execution.</param>
        /// <param name="txt">The text to write.</param>
        /// <param name="addNewLine">Add a new line after the text.</param>
        /// <param name="allowFlush">
        /// Whether a flush is allowed. Can be controlled to enhance throughput.
        /// </param>
        public void Write(GlobalState owner,
                          ExecutionOptions executionOptions,
                          string txt,
                          bool addNewLine = false,
                          bool allowFlush = true,
                          string lineSeparator = null)
        {
            // Records end with "\n" unless a separator is given.
            string lineSeparatorUsed = lineSeparator ?? "\n";

            // Null or empty text is ignored entirely. It neither counts nor schedules a flush.
            if (!string.IsNullOrEmpty(txt))
            {
                int len = txt.Length;

                if (addNewLine)
                {
                    len += lineSeparatorUsed.Length;
                }

                // Text is silently dropped when the lock is not obtained within one second.
                if (Monitor.TryEnter(_cachedFileLock, TimeSpan.FromMilliseconds(1000)))
                {
                    try
                    {
                        // The size check runs before the new text is appended, so the flush
                        // empties what was already buffered. For example, 250,000 buffered plus
                        // 2,000 new is 252,000, which is over 251,000. The 250,000 are flushed
                        // first and the 2,000 start the next batch.
                        writeLineCacheInternalCharacters += len;

                        // The number of characters
                        if (writeLineCacheInternalCharacters > FlushMaximumNumberOfChars)
                        {
                            // File too large.
                            if (allowFlush)
                            {
                                DebugInternal($"Flush buffers due to otherwise exceeding maximum buffer size of {FlushMaximumNumberOfChars:N0} characters.");
                                // includeMaintainFileName is true here, so a size-triggered flush
                                // can also switch to the next part.
                                FlushUnlocked(owner, executionOptions, true, false, false, true, false, $"Buffer of {FlushMaximumNumberOfChars} characters overflows.");
                            }
                        }

                        writeLineCacheInternal.Append(txt);
                        writeLineCacheInternalMessages++;

                        if (addNewLine)
                        {
                            writeLineCacheInternal.Append(lineSeparatorUsed);
                        }

                        // When the shutdown already completed, the trace flush timer is stopped and no
                        // time-based flush would pick up this line; flush immediately instead.
                        if (_cachedFileVolumeClosed && allowFlush)
                        {
                            FlushUnlocked(owner, executionOptions, false, false, false, false, false, "Write after the trace file was closed.");
                        }
                    }
                    finally
                    {
                        Monitor.Exit(_cachedFileLock);
                    }
                }
                else
                {
                    DebugInternal($"Could not acquire lock on flushing.");
                }

                // Initialize asynchronous write to file in another thread.
                if (!asyncDelayInProgress &&
                    !_cachedFileVolumeClosed)
                {
                    lock (_writeLineLock)
                    {
                        if (!asyncDelayInProgress)
                        {
                            asyncDelayInProgress = true;

                            var delayMs = this.writeLineCacheDelayUntilFlushContentsMs;

                            DebugInternal($"Started delay of {delayMs:N0} ms before asynchronous flushing contents.");

                            // LongRunning gives the delay its own thread. Unwrap turns the async
                            // delegate's result into the inner task.
                            Task.Factory.StartNew(async delegate
                            {
                                using var _ = SessionScope.EnterProcessWork();

                                await ThreadBasicUtility
                                      .Delay(owner,
                                             executionOptions,
                                             TimeSpan.FromMilliseconds(delayMs),
                                             CancellationToken.None,
                                             messageCodeOrigin: "itgencfr025",
                                             descriptionOrigin: "flush file",
                                             partitionCode: null,
                                             tableName: null,
                                             consecutiveSleeps: ++writeLineCacheCounter)
                                      .ConfigureAwait(false);

                                // The time-based flush may also switch parts. asyncDelayInProgress
                                // is reset in FlushWithLocking's finally block.
                                FlushWithLocking(owner,
                                                 executionOptions,
                                                 true,
                                                 false,
                                                 true,
                                                 false,
                                                 false,
                                                 $"Delay of {delayMs:N0} ms before async flush contents.");
                            },
                            CancellationToken.None,
                            TaskCreationOptions.LongRunning,
                            TaskScheduler.Default).Unwrap();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Internal debugging of the log cache.
        /// </summary>
        /// <param name="txt"></param>
        private void DebugInternal(string txt)
        {
            if (internalDebugActive)
            {
                if (!string.IsNullOrEmpty(FileNameInternalDebugging))
                {
                    File.AppendAllText(FileNameInternalDebugging, $"{DateTime.UtcNow}: {txt}{Environment.NewLine}");
                }
            }
        }

        /// <summary>
        /// Flush the log information.
        /// </summary>
        public void FlushUnlocked(GlobalState owner,
                                  ExecutionOptions executionOptions,
                                  bool includeMaintainFileName,
                                  bool calledFromDestructor,
                                  bool calledFromTimeBasedTrigger,
                                  bool calledFromSizeBasedTrigger,
                                  bool calledFromSwitchFile,
                                  string contextExplanation)
        {
            using var _ = SessionScope.EnterProcessWork();

            try
            {
                string fileNameWritingCurrent = CachedFile?.FileNameWriting;

                // With an empty buffer or no writing file, nothing happens. In that case the
                // counters and the file switch are left untouched too.
                if (writeLineCacheInternal.Length > 0 &&
                    !string.IsNullOrEmpty(fileNameWritingCurrent))
                {
                    DebugInternal($"Flush buffers with {writeLineCacheInternalCharacters:N0} characters to disk. Number of writes since previous flush is {writeLineCacheInternalMessages:N0}.");

                    // These explanation records are appended to the buffer before the write, so
                    // they land in the same batch. They go through AppendMessageToCacheString,
                    // which never flushes.
                    if (calledFromDestructor)
                    {
                        if (writeLineCacheInternalCharacters != 0)
                        {
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr006", $"Trace cache had {writeLineCacheInternalCharacters:N0} unflushed characters which have been flushed now directly before this text: {contextExplanation}", quantity: writeLineCacheInternalCharacters, tags: LoggingTags.LoggerTags);
                        }
                        else
                        {
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr007", "Trace cache had no unflushed characters: " + contextExplanation, tags: LoggingTags.LoggerTags);
                        }
                    }
                    if (calledFromTimeBasedTrigger)
                    {
                        if (writeLineCacheInternalCharacters != 0)
                        {
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr008", $"Time-based flush of trace cache with {writeLineCacheInternalCharacters:n0} unflushed characters which have been flushed now directly before this text: {contextExplanation}", quantity: writeLineCacheInternalCharacters, tags: LoggingTags.LoggerTags);
                        }
                        else
                        {
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr009", "Trace cache had no unflushed characters on time-based flush: " + contextExplanation, tags: LoggingTags.LoggerTags);
                        }
                    }

                    if (calledFromSizeBasedTrigger)
                    {
                        if (writeLineCacheInternalCharacters != 0)
                        {
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr010", $"Size-based flush of trace cache with {writeLineCacheInternalCharacters:N0} unflushed characters which have been flushed now directly before this text: {contextExplanation}", quantity: writeLineCacheInternalCharacters, tags: LoggingTags.LoggerTags);
                        }
                        else
                        {
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr011", "Trace cache had no unflushed characters on size-based flush: " + contextExplanation, tags: LoggingTags.LoggerTags);
                        }
                    }

                    if (calledFromSwitchFile)
                    {
                        if (writeLineCacheInternalCharacters != 0)
                        {
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr012", $"Flush trace cache on switch file with {writeLineCacheInternalCharacters:N0} unflushed characters which have been flushed now directly before this text: {contextExplanation}", quantity: writeLineCacheInternalCharacters, tags: LoggingTags.LoggerTags);
                        }
                        else
                        {
                            AppendMessageToCacheString(owner, executionOptions, "itgencfr013", "Trace cache had no unflushed characters on flush for switch file: " + contextExplanation, tags: LoggingTags.LoggerTags);
                        }
                    }

                    // The length is captured after the explanation records were appended and
                    // before Clear.
                    int writeLineCacheInternalCharactersFlushedThisTime
                          = writeLineCacheInternal.Length;

                    AppendToCachedFileUnlocked(owner, executionOptions, fileNameWritingCurrent, writeLineCacheInternal);
                    writeLineCacheInternal.Clear();

                    // This running total per part drives the size-based switch in
                    // MaintainFileNameUnlocked.
                    writeLineCacheInternalCharactersFlushed    += writeLineCacheInternalCharactersFlushedThisTime;
                    writeLineCacheInternalCharacters            = 0;
                    writeLineCacheInternalMessages              = 0;

                    // Maintenance runs after the counters are updated, so the switch sees the
                    // characters just written.
                    if (includeMaintainFileName)
                    {
                        MaintainFileNameUnlocked(owner, executionOptions, false);
                    }
                }
            }
            catch (Exception e)
            {
                // Ignore; likely some file system issue not relevant to continued functioning.
                DebugInternal($"Exception of type {e.GetType().FullName} when flushing the logging: {e.Message}.");
            }
        }

        /// <summary>
        /// Appends message to cache string.
        /// Not exceptionally safe to use inside constructor because of access to this.CachedFile
        /// and therefore not visible external.
        /// </summary>
        /// <param name="owner">Account owning the process appending the message.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="msgCode">The message code.</param>
        /// <param name="msg">The message.</param>
        /// <param name="loggingLevel">Level of logging.</param>
        /// <param name="occurredUtc">When; default is 'now'.</param>
        /// <param name="naturalKey">Business key.</param>
        /// <param name="durationMs">Duration.</param>
        /// <param name="quantity">Affected records.</param>
        /// <param name="tags">Log file tags.</param>
        /// <param name="providerName">Provider name within item scope.</param>
        /// <param name="tableName">Table name within item scope.</param>
        /// <param name="partitionCode">Partition code within item scope.</param>
        /// <param name="providerAlias">Provider alias within item scope.</param>
        /// <param name="parameter1">First parameter.</param>
        /// <param name="parameter2">Second parameter.</param>
        /// <param name="parameter3">Third parameter.</param>
        /// <param name="parameter4">Fourth parameter.</param>
        /// <param name="parameter5">Fifth parameter.</param>
        /// <param name="parameter6">Sixth parameter.</param>
        /// <param name="parameter7">Seventh parameter.</param>
        /// <param name="parameter8">Eighth parameter.</param>
        /// <param name="parameter9">Ninth parameter.</param>
        /// <param name="parameter10">Tenth parameter.</param>
        /// <param name="userEmailAddress">Actively logged in user.</param>
        /// <param name="remoteCorrelationIds">Comma separated list of remote session IDs.</param>
        /// <param name="stackTrace">Stack trace.</param>
        /// <param name="billingId">Billing Guid.</param>
        /// <param name="guiExternalIpV6Address">Client IPv6 address.</param>
        private void AppendMessageToCacheString(GlobalState owner,
                                                ExecutionOptions executionOptions,
                                                string msgCode,
                                                string msg,
                                                LoggingLevel loggingLevel = LoggingLevel.Info,
                                                DateTime? occurredUtc = null,
                                                string naturalKey = null,
                                                double? durationMs = null,
                                                long? quantity = null,
                                                string[] tags = null, string providerName = null, string tableName = null, string partitionCode = null, string providerAlias = null, object parameter1 = null, object parameter2 = null, object parameter3 = null, object parameter4 = null, object parameter5 = null, object parameter6 = null, object parameter7 = null, object parameter8 = null, object parameter9 = null, object parameter10 = null, string userEmailAddress = null, string remoteCorrelationIds = null, string stackTrace = null, string billingId = null, IPAddress guiExternalIpV6Address = null)
        {
            // The record is built before the null check. It is only serialized once a file exists,
            // because it carries that file's Uid.
            var traceContext =
                new TraceContext(owner,
                                 executionOptions,
                                 msg,
                                 msgCode, loggingLevel, occurredUtc, naturalKey, durationMs, quantity, tags, providerName, tableName, partitionCode, providerAlias, parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, parameter8, parameter9, parameter10, userEmailAddress, remoteCorrelationIds, stackTrace, billingId, guiExternalIpV6Address);

            // Needed because the record is stamped with the Uid of the current file.
            if (CachedFile == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgencfr024", "Missing cached file.");
            }

            traceContext.MetadataUid = CachedFile.Uid;

            CachedFile.RegisterTraceContextForStatus(owner, executionOptions, traceContext);

            string cacheString = traceContext.ToJson(owner, executionOptions);

            // allowFlush false means appending never triggers a flush. Callers such as the part
            // switch and Shutdown therefore control exactly when the batch is written.
            Write(owner, executionOptions, cacheString, addNewLine: true, allowFlush: false);
        }

        /// <summary>
        /// Appends message to cache string ignoring errors with a warning level.
        /// Not exceptionally safe to use inside constructor because of access to this.CachedFile
        /// and therefore not visible external.
        /// </summary>
        /// <param name="owner">Account owning the process appending the message.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="msgCode">The message code.</param>
        /// <param name="msg">The message.</param>
        /// <param name="loggingLevel">Level of logging.</param>
        private void AppendMessageToCacheStringIgnoringErrors(GlobalState owner,
                                                              ExecutionOptions executionOptions,
                                                              string msgCode,
                                                              string msg,
                                                              LoggingLevel loggingLevel)
        {
            try
            {
                // Logged under the exception-handling tags rather than the logger tags.
                AppendMessageToCacheString(owner, executionOptions, msgCode, msg, loggingLevel, tags: LoggingTags.ExceptionHandlingTags);
            }
            catch (Exception e)
            {
                // Ignore; likely some file system issue not relevant to continued functioning.
                DebugInternal($"Exception of type {e.GetType().FullName} when appending message {msgCode} to the cache: {e.Message}.");
            }
        }

        /// <summary>
        /// Public line writer. It appends "\n" and allows a size-triggered flush.
        /// </summary>
        public void WriteLine(GlobalState owner,
                              ExecutionOptions executionOptions,
                              string txt)
        {
            Write(owner, executionOptions, txt, true);
        }
    }
}
