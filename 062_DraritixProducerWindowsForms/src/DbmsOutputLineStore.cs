using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Memory-properly implementation of the <see cref="IDbmsOutputLines"/> interface.
    /// </summary>
    /// <remarks>
    /// Until a memory limit is reached, all bytes are kept in one in-memory buffer which can be written directly, preserving the performance when the output is small.
    /// When the buffer is about to go beyond <see cref="FileSpillThresholdBytes"/>, its bytes are spilled to a temporary file, and appended to that file ever since.
    /// The buffer restarts after each spill. The start bytes of the lines are stored in blocks, so that their count is not limited by the size of a single array.
    /// <para>
    /// The text is kept as UTF-8 bytes, reaching a file in that same layout. They are not decoded back to strings in the middle, since
    /// surrogate pairs may be split by that round trip; they are decoded back at reading.
    /// </para>
    /// This class is thread-safe.
    /// </remarks>
    public sealed class DbmsOutputLineStore : IDbmsOutputLines, IDisposable
    {
        /// <summary>
        /// The byte size of the memory buffer <see cref="_outputBuffer"/>. Once it is full, its contents are spilled to the <see cref="_outputFile"/>.
        /// </summary>
        private const int OutputBufferBytes = 1024 * 1024;

        /// <summary>
        /// The number of bits in a block of line boundaries.
        /// </summary>
        private const int OutputBlockBits = 16;

        /// <summary>
        /// The number of line boundaries in a block of line boundaries.
        /// </summary>
        private const int OutputBlockLength = 1 << OutputBlockBits;

        /// <summary>
        /// The index bits in a block of line boundaries.
        /// </summary>
        private const int OutputBlockIndexMask = OutputBlockLength - 1;

        /// <summary>
        /// The number of bytes terminating each stored line: carriage return and line feed.
        /// </summary>
        private const int LineTerminatorBytes = 2;

        /// <summary>
        /// The size in bytes beyond which the output is kept in a temporary file.
        /// </summary>
        private const int FileSpillThresholdBytes = 1024 * 1024;

        /// <summary>
        /// UTF-8 encoding which does not replace invalid bytes with replacement characters (what <see cref="Encoding.UTF8"/> would do), thereby keeping the ability to re-encode the bytes.
        /// </summary>
        private static readonly UTF8Encoding Utf8NoReplacement = new UTF8Encoding(false, false);

        /// <summary>
        /// The owner and execution options are passed on to tracing, temporary file naming and the
        /// file registration.
        /// </summary>
        private readonly GlobalState _owner;
        private readonly ExecutionOptions _executionOptions;
        /// <summary>
        /// Every mutable field is guarded by this lock. Version, Generation and MaximumLineLength
        /// can also be read without it.
        /// </summary>
        private readonly object _sync = new object();

        /// <summary>
        /// The start byte of each complete line, in blocks of <see cref="OutputBlockLength"/> entries.
        /// </summary>
        private readonly List<long[]> _lineStarts = new List<long[]>();

        /// <summary>
        /// The number of complete lines, therefore the number of entries in <see cref="_lineStarts"/>.
        /// </summary>
        private int _committedLineCount;

        /// <summary>
        /// The total length of the complete lines in bytes, including their terminators.
        /// </summary>
        private long _committedByteLength;

        /// <summary>
        /// The number of characters of the longest line committed so far.
        /// </summary>
        private int _maximumLineLength;

        /// <summary>
        /// The text of the incomplete line at the end of what was appended so far, which may still be extended by a subsequent fragment.
        /// </summary>
        private readonly StringBuilder _pendingText = new StringBuilder();

        /// <summary>
        /// The bytes of the complete lines not yet spilled to the file.
        /// </summary>
        private byte[] _outputBuffer = new byte[OutputBufferBytes];

        /// <summary>
        /// The number of bytes used in the buffer.
        /// </summary>
        private int _outputBufferCount;

        /// <summary>
        /// The stream for the file, when directly addressed.
        /// </summary>
        private FileStream _outputFile;

        /// <summary>
        /// The path of the temporary file used to spill the incoming text over to beyond the memory limit.
        /// </summary>
        private string _temporaryFilePath;

        /// <summary>
        /// The registration of the temporary file in feature-basics.
        /// </summary>
        private ManagedFileContext _temporaryFileContext;

        /// <summary>
        /// <c>true</c> when <see cref="Append"/> received a carriage return at the end of an added fragment. Whether a line is terminated by a carriage return only, or by a carriage return and a line feed, is not known at that time.
        /// A line feed at the start of the next fragment while this flag is set is neglected.
        /// </summary>
        private bool _lineTerminationPending;

        /// <summary>
        /// The bytes of output written to the temporary file in total.
        /// </summary>
        private long _spilledByteLength;

        /// <summary>
        /// The number of lines whose contents were left out.
        /// Once contents are left out, no further contents are kept at all.
        /// </summary>
        private long _droppedLineCount;

        /// <summary>
        /// The message accompanying <see cref="_droppedLineCount"/> in case contents were left out.
        /// </summary>
        private string _dropReason;

        /// <summary>
        /// Has <see cref="Dispose"/> run?
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The number of times the lines were <see cref="Clear">cleared</see>. A paginating consumer could reset its line count when this changes.
        /// </summary>
        private int _generation;

        /// <summary>
        /// The total number of changes of the available lines.
        /// </summary>
        private long _version;

        /// <summary>
        /// Creates an initially empty store for lines.
        /// </summary>
        /// <param name="owner">Context in which we work.</param>
        /// <param name="executionOptions">Session bound context in which we work.</param>
        public DbmsOutputLineStore(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            _owner = owner;
            _executionOptions = executionOptions;
        }

        /// <summary>
        /// The total number of available lines, including a line still being appended to and a line describing the left out contents.
        /// </summary>
        public int Count
        {
            get
            {
                lock (_sync)
                {
                    // Two extra lines can be counted besides the committed ones: the pending
                    // incomplete line, and one line summarizing dropped contents. Example: 5
                    // committed lines, pending text and dropped lines give 7.
                    return _committedLineCount + (_pendingText.Length > 0 ? 1 : 0) + (_droppedLineCount > 0 ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// The number of lines committed so far as complete lines. A line still being appended to and the line describing the left out contents are not included.
        /// </summary>
        public int CommittedCount
        {
            get
            {
                lock (_sync)
                {
                    return _committedLineCount;
                }
            }
        }

        /// <summary>
        /// The total number of changes of the available lines, whether <see cref="Append">appended to</see>, <see cref="Clear">cleared</see> or disposed.
        /// </summary>
        public long Version 
        { 
            get 
            { 
                // Interlocked.Read gives an untorn 64-bit read without taking the lock, also in a
                // 32-bit process.
                return Interlocked.Read(ref _version); 
            } 
        }

        /// <summary>
        /// The number of times the lines were <see cref="Clear">cleared</see>.
        /// </summary>
        public int Generation
        {
            get 
            {
                // This is a volatile read without the lock. A reader may see the new generation
                // before the cleared counts or after them.
                return Thread.VolatileRead(ref _generation);
            }
        }

        /// <summary>
        /// The number of characters of the longest committed line.
        /// </summary>
        public int MaximumLineLength
        {
            get 
            {
                return Thread.VolatileRead(ref _maximumLineLength);
            }
        }

        /// <summary>
        /// The bytes of the complete lines committed so far.
        /// </summary>
        public long ByteLength
        {
            get
            {
                lock (_sync)
                {
                    return _committedByteLength;
                }
            }
        }

        /// <summary>
        /// Appends a fragment of output. A line terminated by a carriage return, a line feed or both is recognized across fragment borders.
        /// </summary>
        /// <param name="text">Fragment to append; nothing at all in case of <c>null</c>, empty, or after <see cref="Dispose"/>.</param>
        public void Append(string text)
        {
            // This check runs before the lock. Null or empty input does not change Version.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            lock (_sync)
            {
                if (_disposed)
                {
                    return;
                }

                int lineStartIndex = 0;
                int scanStartIndex = 0;

                // A fragment that ended in a carriage return may be followed by a fragment that
                // starts with a line feed. Both belong to one terminator, so the line feed is
                // skipped and no empty line is committed.
                if (_lineTerminationPending && text[0] == '\n')
                {
                    //// The second character of a carriage return - line feed terminator arrived in the next fragment to be appended.
                    lineStartIndex = 1;
                    scanStartIndex = 1;
                }

                // The pending flag counts only for the first character of this fragment. After
                // that it is reset, and it is set again below only when this fragment also ends in
                // a carriage return.
                _lineTerminationPending = false;

                for (int scanIndex = scanStartIndex; scanIndex < text.Length; scanIndex++)
                {
                    char terminationCharacter = text[scanIndex];

                    if (terminationCharacter != '\r' && terminationCharacter != '\n')
                    {
                        continue;
                    }

                    // The line is committed before it is known whether a carriage return is
                    // followed by a line feed. Each of '\r', '\n' and "\r\n" ends exactly one
                    // line. Example: "a\rb\nc\r\nd" commits a, b and c, and leaves d pending.
                    AppendToLine(
                        text,
                        lineStartIndex,
                        scanIndex - lineStartIndex);

                    if (terminationCharacter == '\r')
                    {
                        // A carriage return as the last character cannot be checked against the
                        // next character yet. So the line is committed now, and a leading line
                        // feed in the next fragment is ignored.
                        if (scanIndex + 1 < text.Length)
                        {
                            char nextCharacter = text[scanIndex + 1];

                            if (nextCharacter == '\n')
                            {
                                //// The second character of a carriage return - line feed terminator, so no separate line, just skip it.
                                scanIndex++;
                            }
                        }
                        else
                        {
                            //// Could be the start of a carriage return - line feed terminator, to be verified in the next fragment to be appended.
                            _lineTerminationPending = true;
                        }
                    }

                    lineStartIndex = scanIndex + 1;
                }

                // The text after the last terminator is kept as characters, not bytes. A later
                // fragment may extend it, and then it is encoded as one whole line.
                if (lineStartIndex < text.Length)
                {
                    //// The last and incomplete line is only in memory, since it may still be changed by a subsequent fragment.
                    _pendingText.Append(text, lineStartIndex, text.Length - lineStartIndex);
                }

                // Version also goes up when a fragment only extends the pending line, because the
                // text returned for the last line changes.
                Interlocked.Increment(ref _version);
            }
        }

        /// <summary>
        /// Empties the collection.
        /// </summary>
        public void Clear()
        {
            lock (_sync)
            {
                // The line start blocks are released, but the memory buffer keeps its allocated
                // size, so later output is written into the same array.
                _lineStarts.Clear();
                _pendingText.Clear();

                _committedLineCount = 0;
                _committedByteLength = 0;
                // Resetting the spilled length makes the next write to the file start at position
                // 0. SetLength below then truncates the stale bytes.
                _spilledByteLength = 0;
                _outputBufferCount = 0;
                _lineTerminationPending = false;
                _maximumLineLength = 0;

                _droppedLineCount = 0;
                // Clearing the drop reason lets output be kept again after an earlier file
                // failure.
                _dropReason = null;

                try
                {
                    // The file stays open after Clear, so later spills use the same temporary file
                    // without creating a new one.
                    _outputFile?.SetLength(0);
                }
                catch (IOException ex)
                {
                    DraritixTrace.WriteLine(
                        _owner,
                        _executionOptions,
                        $"Could not empty the temporary file '{_temporaryFilePath}' holding DBMS output: {ex}",
                        "itgenqtl286",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Warning,
                        LoggingTags.ExceptionHandlingTags);
                }

                // Generation changes only here, so a consumer can tell a Clear apart from a plain
                // append by comparing it.
                _generation++;

                Interlocked.Increment(ref _version);
            }
        }

        /// <summary>
        /// Lines from <paramref name="first"/> on, in order, at most <paramref name="count"/> lines.
        /// </summary>
        /// <param name="first">Number of the first line to return.</param>
        /// <param name="count">Number of lines to return.</param>
        /// <returns>The requested lines and down to lesser when fewer remain.</returns>
        public string[] GetLines(
            int first,
            int count)
        {
            string[] linesToReturn;

            lock (_sync)
            {
                // This is the same total as Count, worked out inside this lock so it agrees with
                // the data read below.
                int totalLineCount = _committedLineCount + (_pendingText.Length > 0 ? 1 : 0) + (_droppedLineCount > 0 ? 1 : 0);

                // A request outside the range gives an empty array, not an exception. The same
                // goes for a disposed store or a count of zero or less.
                if (_disposed || first < 0 || first >= totalLineCount || count <= 0)
                {
                    linesToReturn = Array.Empty<string>();
                }
                else
                {
                    int actualCount = Math.Min(count, totalLineCount - first);
                    string[] returnedLines = new string[actualCount];
                    int second = 0;

                    // This is the last committed line in the requested range. It is -1 or less
                    // than first when the range starts at the pending line or at the dropped lines
                    // summary.
                    int completeLineLast = Math.Min(first + actualCount, _committedLineCount) - 1;

                    if (first <= completeLineLast)
                    {
                        long lineBound1 = GetLineStart(first);
                        long lineBound2 = GetLineEnd(completeLineLast);

                        // All committed bytes of the range are fetched in one call, so the file is
                        // read once rather than once per line.
                        byte[] bytes = GetBytes(lineBound1, lineBound2);

                        for (int lineNumber = first; lineNumber <= completeLineLast; lineNumber++)
                        {
                            long bound1 = GetLineStart(lineNumber);
                            // A line's length is the distance to the next line start, minus the CR
                            // LF terminator. Example: starts at 10 and 17 give 17 - 10 - 2 = 5
                            // bytes of text.
                            int lineByteCount = (int)(GetLineEnd(lineNumber) - bound1 - LineTerminatorBytes);

                            // Positions are taken relative to lineBound1, since the array holds
                            // only the bytes of this range. Example: a range starting at 1000
                            // finds the line at 1010 at offset 10.
                            returnedLines[second++] = DbmsOutputLineStore.Utf8NoReplacement.GetString(bytes, (int)(bound1 - lineBound1), lineByteCount);
                        }
                    }

                    // Lines after the committed ones are numbered in this order: the pending line
                    // first, if there is one, and then the dropped lines summary.
                    int lineNumberBeyond = Math.Max(first, _committedLineCount);

                    while (second < actualCount)
                    {
                        if (lineNumberBeyond == _committedLineCount && _pendingText.Length > 0)
                        {
                            returnedLines[second++] = _pendingText.ToString();
                        }
                        else
                        {
                            // The summary line is built each time from the current count and
                            // reason, so it grows as more lines are dropped.
                            returnedLines[second++] = StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_querytool_dbms_output_lines_dropped_par2,
                                _droppedLineCount.ToString("N0"),
                                _dropReason);
                        }

                        lineNumberBeyond++;
                    }

                    linesToReturn = returnedLines;
                }
            }

            return linesToReturn;
        }

        /// <summary>
        /// Commits lines within <paramref name="budgetMs"/> of milliseconds.
        /// </summary>
        /// <param name="budgetMs">The maximum time spent, to prevent losing the UI thread in a long operation.</param>
        public void CatchUp(int budgetMs)
        {
            //// Intentionally nothing: everything already appended is committed at <see cref="Append"/>.
        }

        /// <summary>
        /// Copies the complete output to <paramref name="destination"/>, in the order and exact values which were appended, each line followed by carriage return and line feed.
        /// </summary>
        /// <param name="destination">Where to copy to.</param>
        /// <param name="cancellationToken">Detection of cancellation.</param>
        /// <returns>The number of bytes copied.</returns>
        public long CopyTo(
            Stream destination,
            CancellationToken cancellationToken)
        {
            long bytesToCopy;

            byte[] pendingBytes = null;

            long chunkOffset;

            lock (_sync)
            {
                // The snapshot is taken under the lock. Lines committed later are not copied, and
                // the pending text is taken as it was at this moment.
                bytesToCopy = _committedByteLength;

                if (_pendingText.Length > 0)
                {
                    //// The incomplete last line has no terminator, so one is supplemented.
                    pendingBytes = DbmsOutputLineStore.Utf8NoReplacement.GetBytes(_pendingText.ToString() + "\r\n");
                }
            }

            chunkOffset = 0;

            // Copying goes in chunks of at most OutputBufferBytes. The lock is taken for each
            // chunk, so appends can go on between chunks and no single array grows with the whole
            // output.
            while (chunkOffset < bytesToCopy)
            {
                cancellationToken.ThrowIfCancellationRequested();

                byte[] bytes;

                lock (_sync)
                {
                    // After a Clear, the committed length drops below the snapshot, and copying
                    // stops with only part of the output written. The return value then counts
                    // only what was written.
                    if (_disposed || _committedByteLength < bytesToCopy)
                    {
                        //// Cleared or disposed in between, the snapshot taken is beyond the current contents.
                        break;
                    }

                    bytes = GetBytes(chunkOffset, Math.Min(bytesToCopy, chunkOffset + OutputBufferBytes));
                }

                // Writing happens outside the lock, so a slow destination does not block Append.
                destination.Write(bytes, 0, bytes.Length);

                chunkOffset += bytes.Length;
            }

            // The pending bytes are written even when copying stopped early because of a Clear or
            // Dispose.
            if (pendingBytes != null)
            {
                destination.Write(pendingBytes, 0, pendingBytes.Length);

                chunkOffset += pendingBytes.Length;
            }

            return chunkOffset;
        }

        /// <summary>
        /// Releases the temporary file and the buffers.
        /// </summary>
        public void Dispose()
        {
            lock (_sync)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;

                if (_outputFile != null)
                {
                    // The file was opened with DeleteOnClose, so disposing the stream also removes
                    // the file. The call below only registers that deletion.
                    _outputFile.Dispose();

                    RegisterTemporaryFileAction(ManagedFileStoreAction.Delete, null, null);
                }

                _outputFile = null;
                // The buffer is replaced by an empty array rather than null. A later GetBytes then
                // reads from an empty array and does not dereference null.
                _outputBuffer = Array.Empty<byte>();

                _lineStarts.Clear();

                _pendingText.Clear();

                // Dispose has no Interlocked here; it runs inside the lock like every other write
                // to _version.
                _version++;
            }
        }

        /// <summary>
        /// Completes a line with the text which came without carriage return or line feed, prefixed by any pending text.
        /// </summary>
        /// <param name="text">The text to append.</param>
        /// <param name="index">The index of the first character of <paramref name="text"/> to append.</param>
        /// <param name="count">The number of characters of <paramref name="text"/> to append.</param>
        private void AppendToLine(
            string text,
            int index,
            int count)
        {
            // When there is no pending text, the part of the fragment is encoded directly, without
            // copying it into a string first.
            if (_pendingText.Length == 0)
            {
                AppendFragmentOfLineInBuffer(text, index, count);
            }
            else
            {
                _pendingText.Append(text, index, count);

                // The pending text and this part together make one line. They are encoded as one
                // string, so a surrogate pair split across fragments is encoded as a pair.
                string lineText = _pendingText.ToString();

                _pendingText.Clear();

                AppendFragmentOfLineInBuffer(lineText, 0, lineText.Length);
            }
        }

        /// <summary>
        /// Appends the bytes of a complete line to the buffer, or to the file in case it does not fit into the buffer, and commits the line.
        /// </summary>
        /// <param name="text">The text to append.</param>
        /// <param name="index">The index of the first character of <paramref name="text"/> to append.</param>
        /// <param name="count">The number of characters of <paramref name="text"/> to append.</param>
        private void AppendFragmentOfLineInBuffer(
            string text,
            int index,
            int count)
        {
            // Once a write has failed, every later line is only counted. Nothing is stored again
            // until Clear resets the reason.
            if (_dropReason != null)
            {
                //// Left out already, so whatever additional text comes along is left out too.
                _droppedLineCount++;

                return;
            }

            // This is the worst-case byte size before encoding. GetMaxByteCount is (count + 1) *
            // 3, so 10 characters reserve 33 + 2 = 35 bytes, even if they encode to fewer.
            int maximumByteCount = DbmsOutputLineStore.Utf8NoReplacement.GetMaxByteCount(count) + LineTerminatorBytes;

            // The buffer is spilled only when the worst case would not fit. Spilling can fail, and
            // then this line is counted as dropped.
            if (_outputBufferCount + maximumByteCount > _outputBuffer.Length && !FlushBuffer())
            {
                _droppedLineCount++;

                return;
            }

            // The line starts at the committed length, before the bytes are added, no matter
            // whether it ends up in the buffer or in the file.
            long lineStart = _committedByteLength;

            // A line whose worst-case size is larger than the whole buffer goes straight to the
            // file, after the buffer was flushed above.
            if (maximumByteCount <= _outputBuffer.Length)
            {
                int byteCount = DbmsOutputLineStore.Utf8NoReplacement.GetBytes(text, index, count, _outputBuffer, _outputBufferCount);

                // CR and LF are written as the bytes 13 and 10, the same terminator that GetLines
                // subtracts and CopyTo passes on.
                _outputBuffer[_outputBufferCount + byteCount] = 13;
                _outputBuffer[_outputBufferCount + byteCount + 1] = 10;

                _outputBufferCount += byteCount + LineTerminatorBytes;
                _committedByteLength += byteCount + LineTerminatorBytes;
            }
            else
            {
                // The buffer was flushed just above, so this large line is appended to the file
                // after all earlier bytes. File order then matches line order.
                string fragmentToWrite = text.Substring(index, count) + "\r\n";
                byte[] bytes = DbmsOutputLineStore.Utf8NoReplacement.GetBytes(fragmentToWrite);

                if (!WriteToFile(bytes, bytes.Length))
                {
                    _droppedLineCount++;

                    return;
                }

                _spilledByteLength += bytes.Length;
                _committedByteLength += bytes.Length;
            }

            // The line start is recorded only after the bytes were stored. A dropped line leaves
            // no entry, and the committed count is not changed.
            SetLineStart(_committedLineCount, lineStart);
            _committedLineCount++;

            // The maximum is counted in UTF-16 characters, not bytes, and only over committed
            // lines.
            if (count > _maximumLineLength)
            {
                _maximumLineLength = count;
            }
        }

        /// <summary>
        /// Spills the buffer to the file, and empties it.
        /// </summary>
        /// <returns><c>true</c> in case of success; otherwise <c>false</c> in case the file could not be written.</returns>
        private bool FlushBuffer()
        {
            // An empty buffer counts as flushed, so no file is created until there is something to
            // write.
            if (_outputBufferCount == 0)
            {
                return true;
            }

            if (!WriteToFile(_outputBuffer, _outputBufferCount))
            {
                return false;
            }

            // The spilled length moves forward only after a successful write. After a failure, the
            // buffered bytes are still readable from memory.
            _spilledByteLength += _outputBufferCount;
            _outputBufferCount = 0;

            return true;
        }

        /// <summary>
        /// Opens the <see cref="_outputFile">file</see> if not done so already, writes the specified bytes at its end, and registers it with feature-basics.
        /// </summary>
        /// <param name="bytes">Bytes to write.</param>
        /// <param name="byteCount">Number of bytes to write.</param>
        /// <returns><c>true</c> in case of success; otherwise <c>false</c> in case the file can no longer be addressed.</returns>
        private bool WriteToFile(
            byte[] bytes,
            int byteCount)
        {
            try
            {
                // The file is created lazily on the first spill, so output that stays in memory
                // never touches the disk.
                if (_outputFile == null)
                {
                    _temporaryFilePath = FileLocations.CreateTempFileName(
                        _owner,
                        _executionOptions,
                        "txt",
                        "dbms-output");

                    // FileShare.None keeps other processes out of the file. DeleteOnClose removes
                    // it when the stream is disposed.
                    _outputFile = new FileStream(
                        _temporaryFilePath,
                        FileMode.Create,
                        FileAccess.ReadWrite,
                        FileShare.None,
                        4096,
                        FileOptions.RandomAccess | FileOptions.DeleteOnClose);

                    DraritixTrace.WriteLine(
                        _owner,
                        _executionOptions,
                        $"Keeping DBMS output in temporary file '{_temporaryFilePath}', since it outgrew {DbmsOutputLineStore.FileSpillThresholdBytes:N0} bytes.",
                        "itgenqtl287",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Info);
                }

                // The position is set explicitly, because GetBytes moves it when reading, and
                // Clear truncates the file to 0.
                _outputFile.Position = _spilledByteLength;
                _outputFile.Write(bytes, 0, byteCount);

                // Every write is registered with its byte count, so the registration follows the
                // file's growth.
                RegisterTemporaryFileAction(ManagedFileStoreAction.Write, byteCount, null);

                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                RegisterTemporaryFileAction(ManagedFileStoreAction.Write, null, ex);

                // Setting the reason stops all later storing. The exception message appears in the
                // summary line.
                _dropReason = ex.Message;

                DraritixTrace.WriteLine(
                    _owner,
                    _executionOptions,
                    $"Could not write DBMS output to the temporary file '{_temporaryFilePath}'; further output is left out: {ex}",
                    "itgenqtl288",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Warning,
                    LoggingTags.ExceptionHandlingTags);

                return false;
            }
        }

        /// <summary>
        /// The bytes from <paramref name="first"/> up to, but not including, <paramref name="last"/>, independent of whether they are in the file or in the buffer.
        /// </summary>
        /// <param name="first">The byte index of the first byte to return.</param>
        /// <param name="last">The byte index of the last byte to return, exclusive.</param>
        /// <returns>The requested bytes.</returns>
        private byte[] GetBytes(
            long first,
            long last)
        {
            // Bytes in [first, last) may lie partly in the file and partly in the buffer. The file
            // holds bytes 0 to _spilledByteLength, and the buffer holds what follows. Example:
            // with 3,000,000 spilled, the range [2,999,990, 3,000,010) reads 10 bytes from the
            // file and 10 from the buffer.
            byte[] bytes = new byte[last - first];

            int offset = 0;

            if (first < _spilledByteLength && _outputFile != null)
            {
                //// The part already spilled is read from the file.
                long higherBound = Math.Min(last, _spilledByteLength);

                Exception ioException = null;

                try
                {
                    _outputFile.Position = first;

                    // FileStream.Read may return fewer bytes than asked for, so the read is
                    // repeated until the spilled part of the range is filled.
                    while (offset < higherBound - first)
                    {
                        int read = _outputFile.Read(bytes, offset, (int)(higherBound - first - offset));

                        // A read of zero bytes before the expected end means the file is shorter
                        // than what was written. This throws instead of looping forever.
                        if (read <= 0)
                        {
                            throw new DraritixSystemException(_owner, _executionOptions, "itgenqtl289", $"The temporary file '{_temporaryFilePath}' holding DBMS output ended at {first + offset:N0} bytes, where {_spilledByteLength:N0} bytes were written.");
                        }

                        offset += read;
                    }
                }
                catch (Exception ex)
                {
                    ioException = ex;

                    throw;
                }
                finally
                {
                    // The read is registered with the bytes actually read, also when it failed,
                    // and then with the error.
                    RegisterTemporaryFileAction(ManagedFileStoreAction.Read, offset, ioException);
                }
            }

            if (last > _spilledByteLength)
            {
                // The offset into the buffer is relative to the spilled length. Example: with
                // 2,000,000 spilled, byte 2,000,100 is at buffer offset 100.
                long bufferStart = Math.Max(first, _spilledByteLength) - _spilledByteLength;

                //// The buffer never holds more than OutputBufferBytes, so these sizes fit in 32-bit integers.
                int bufferOffset = (int)bufferStart;
                int bufferCount = (int)(last - _spilledByteLength - bufferStart);

                Buffer.BlockCopy(_outputBuffer, bufferOffset, bytes, offset, bufferCount);
            }

            return bytes;
        }

        /// <summary>
        /// Registers a read from, or write to, or deletion of, the temporary file with the feature-basics administration, against the context allocated for it.
        /// </summary>
        /// <param name="action">What happened to the file.</param>
        /// <param name="bytes">Bytes involved, in case of reading or writing.</param>
        /// <param name="error">Error which occurred, if any.</param>
        private void RegisterTemporaryFileAction(
            ManagedFileStoreAction action,
            long? bytes,
            Exception error)
        {
            // Without a path, no file was ever created. Nothing is registered then, including on
            // Dispose.
            string filePath = _temporaryFilePath;

            if (filePath == null)
            {
                //// Nothing has been opened for this output; there is no writing to register, and no file to delete.
                return;
            }

            // The registration context is created once, on the first registered action, and used
            // again for the life of the store.
            if (_temporaryFileContext == null)
            {
                _temporaryFileContext = new ManagedFileContext(
                    _owner,
                    _executionOptions,
                    _executionOptions.PoolIdentityId,
                    "itgenqtl305",
                    ManagedFileTypes.TemporaryFile,
                    ManagedFileLifeCycle.Temporary(
                        _owner,
                        _executionOptions));
            }

            switch (action)
            {
                case ManagedFileStoreAction.Read:
                    {
                        ManagedFilesUtility.RegisterRead(
                            _owner,
                            _executionOptions,
                            null,
                            _temporaryFileContext,
                            filePath,
                            bytes,
                            null,
                            error);

                        break;
                    }
                case ManagedFileStoreAction.Write:
                    {
                        ManagedFilesUtility.RegisterWrite(
                            _owner,
                            _executionOptions,
                            null,
                            _temporaryFileContext,
                            filePath,
                            bytes,
                            null,
                            error);

                        break;
                    }

                // Every action other than Read and Write is registered as a deletion. Dispose is
                // the only caller that uses it.
                default:
                    {
                        ManagedFilesUtility.RegisterDelete(
                            _owner,
                            _executionOptions,
                            null,
                            _temporaryFileContext,
                            filePath,
                            error);

                        break;
                    }
            }
        }

        /// <summary>
        /// The byte index of the start byte of the line with <paramref name="lineNumber"/>.
        /// </summary>
        /// <param name="lineNumber">The number of the line, zero based.</param>
        /// <returns>The line start byte index.</returns>
        private long GetLineStart(int lineNumber)
        {
            // The upper bits choose the block and the low 16 bits the entry. Example: line 70,000
            // is in block 1, entry 70,000 - 65,536 = 4,464.
            return _lineStarts[lineNumber >> OutputBlockBits][lineNumber & OutputBlockIndexMask];
        }

        /// <summary>
        /// The byte index of the end byte, exclusive, of the line with <paramref name="lineNumber"/>.
        /// </summary>
        /// <param name="lineNumber">The number of the line, zero based.</param>
        /// <returns>The line end byte index.</returns>
        private long GetLineEnd(int lineNumber)
        {
            // The last committed line has no next start, so its end is the committed length.
            if (lineNumber + 1 >= _committedLineCount)
            {
                return _committedByteLength;
            }

            return GetLineStart(lineNumber + 1);
        }

        /// <summary>
        /// Stores <paramref name="value"/> as the start byte index of the line with <paramref name="lineNumber"/>.
        /// </summary>
        /// <param name="lineNumber">The number of the line, zero based.</param>
        /// <param name="value">The start byte index.</param>
        private void SetLineStart(
            int lineNumber,
            long value)
        {
            int startIndex = lineNumber >> OutputBlockBits;

            // Lines are set in increasing order, one at a time. So a new block is needed exactly
            // when the index reaches the block count, and blocks are never skipped.
            if (startIndex == _lineStarts.Count)
            {
                _lineStarts.Add(new long[OutputBlockLength]);
            }

            _lineStarts[startIndex][lineNumber & OutputBlockIndexMask] = value;
        }
    }
}
