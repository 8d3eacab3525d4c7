using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// Stores DBMS output line in a consolidated array of bytes, with a separate array of offsets to the individual lines.
/// </summary>
/// <remarks>
/// <para>
/// Lines are stored as UTF-8 without a BOM, each terminated by CRLF, in an in-memory buffer of 1 MiB.
/// Once the buffer is full, it is written to a temporary file and reused. When writing to the
/// temporary file fails, further lines are counted but left out.
/// </para>
/// <para>
/// The offsets of the lines are kept in chunks of 65,536 entries.
/// </para>
/// <para>
/// Append may be called on any thread at any time, including while the UI console copies the lines,
/// so all access to the fields below happens under '_sync'.
/// </para>
/// </remarks>
public sealed class DbmsOutputLineStore: IDbmsOutputLines, IDisposable
{
    /// <summary>
    /// Despite its name, this is the byte size of one copy chunk in CopyTo, equal to the buffer
    /// size of 1 MiB.
    /// </summary>
    private const int _lines = 1 << 20;
    /// <summary>
    /// Line index &gt;&gt; 16 picks the offset chunk and line index &amp; 0xFFFF the slot within
    /// it; shift, size and mask have to stay consistent.
    /// </summary>
    private const int _lineChunkShift = 16;
    private const int _lineChunkSize = 1 << 16;
    private const int _lineChunkMask = _lineChunkSize - 1;
    /// <summary>
    /// Every stored line ends in CR and LF, so 2 bytes are subtracted when a line is decoded.
    /// </summary>
    private const int _lineTerminatorByteLength = 2;
    private const int _bufferByteLength = 1 << 20;
    
    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;
    
    private readonly object _sync = new object();
    private readonly List<long[]> _lineChunks = new List<long[]>();
    
    private int _lineCount;
    /// <summary>
    /// This is the total across the temporary file and the buffer, so it is always
    /// _spilledByteLength + _byteCount. It is also the offset the next committed line gets.
    /// </summary>
    private long _byteLength;
    
    /// <summary>
    /// Bytes already written to the temporary file.
    /// </summary>
    
    private long _spilledByteLength;
    
    /// <summary>
    /// This holds text after the last line break. It is not yet encoded or given an offset, and
    /// appears only as a trailing line in Count, GetLines and CopyTo.
    /// </summary>
    private readonly StringBuilder _currentLine = new StringBuilder();
    /// <summary>
    /// Raised by Clear only, so filters built before a Clear can see that they are stale.
    /// </summary>
    private int _generation;
    
    /// <summary>
    /// Raised by every Append, Clear and Dispose so readers can see that the content changed.
    /// </summary>
    private long _version;
    
    private int _maximumLineLength;
    
    /// <summary>
    /// Holds the message of the first failed temporary file write. While it is set, every committed
    /// line is only counted as dropped; only Clear resets it.
    /// </summary>
    private string _createTempFileException;
    private FileStream _temporaryFile;
    private string _temporaryFileName;
    private ManagedFileContext _managedFileContext;
    
    // The buffer. UTF-8 without a BOM.
    
    private byte[] _byteBuffer = Array.Empty<byte>();
    /// <summary>
    /// The number of bytes used in _byteBuffer. They follow directly after the _spilledByteLength
    /// bytes in the file.
    /// </summary>
    private int _byteCount;
    
    /// <summary>
    /// When this is above zero, one extra notice line is shown after all other lines.
    /// </summary>
    private long _droppedLineCount;
    
    // A CR at the very end of an appended chunk could still be the first half of a CRLF: a LF at
    // the start of the next append is then skipped.
    
    private bool _skipNextNewlineInCharacter;
    
    private bool _disposed;
    
    /// <summary>
    /// Without a BOM, so the byte offsets start at the first character. Invalid input is replaced
    /// instead of throwing.
    /// </summary>
    private static readonly UTF8Encoding UTF8Encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: false);

    public DbmsOutputLineStore(GlobalState owner, ExecutionOptions executionOptions)
    {
        _owner            = owner;
        _executionOptions = executionOptions;
    }
    
    public int Count
    {
        get
        {
            lock (_sync)
            {
                // Counts the committed lines, plus the unfinished line if there is one, plus one
                // notice line if lines were dropped. GetLines uses the same formula.
                return _lineCount + (_currentLine.Length > 0 ? 1   : 0) + (_droppedLineCount > 0 ? 1 : 0);
            }
        }
    }

    public int CommittedCount
    {
        get
        {
            lock (_sync)
            {
                return _lineCount;
            }
        }
    }

    public long Version
    {
        get
        {
            // Read without the lock; Interlocked.Read keeps the 64-bit read whole on 32-bit
            // platforms.
            return Interlocked.Read(ref _version);
        }
    }
    
    public int Generation
    {
        get
        {
            return Volatile.Read(ref _generation);
        }
    }
    
    public int MaximumLineLength
    {
        get
        {
            return Volatile.Read(ref _maximumLineLength);
        }
    }

    /// <summary>The bytes currently stored: the temporary file plus the in-memory buffer.</summary>
    
    public long ByteLength
    {
        get
        {
            lock (_sync)
            {
                return _byteLength;
            }
        }
    }

    /// <summary>
    /// Appends text, with '\r', '\n' or '\r\n' starting a new line. The text may contain several lines.
    /// </summary>

    public void Append(string text)
    {
        if (String.IsNullOrEmpty(text))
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
            int index          = 0;

            // The previous call ended on a CR, so a LF at the start here completes that CRLF and
            // must not make an empty line.
            if (_skipNextNewlineInCharacter && text[0] == '\n')
            {
                lineStartIndex = 1;
                index          = 1;
            }

            _skipNextNewlineInCharacter = false;

            for (; index < text.Length; index++)
            {
                char c = text[index];

                if (c == '\r' || c == '\n')
                {
                    AppendLine(text, lineStartIndex, index - lineStartIndex);

                    if (c == '\r')
                    {
                        // A CRLF inside the text is taken as one break. A CR at the very end is
                        // remembered, because its LF may come in the next call.
                        if (index + 1 < text.Length)
                        {
                            if (text[index + 1] == '\n')
                            {
                                index++;
                            }
                        }
                        else
                        {
                            _skipNextNewlineInCharacter = true;
                        }
                    }

                    lineStartIndex = index + 1;
                }
            }

            // A trailing fragment without a break is held until a later break commits it, possibly
            // across several Append calls.
            if (lineStartIndex < text.Length)
            {
                _currentLine.Append(text, lineStartIndex, text.Length - lineStartIndex);
            }

            _version++;
        }
    }

    public void Clear()
    {
        lock (_sync)
        {
            // The offset chunks are dropped along with their memory; the byte buffer is kept and
            // reused.
            _lineChunks.Clear();
            _currentLine.Clear();
            
            _lineCount  = 0;
            _byteLength = 0;
            
            _spilledByteLength = 0;
            _byteCount = 0;
            _skipNextNewlineInCharacter = false;
            _maximumLineLength = 0;
            _droppedLineCount = 0;
            // Clearing the error lets the next spill try the temporary file again.
            _createTempFileException = null;

            try
            {
                // The file stays open with DeleteOnClose, so it is only truncated. Writes always
                // seek to _spilledByteLength, which is now 0.
                _temporaryFile?.SetLength(0);
            }
            catch (IOException ioException)
            {
                DraritixTrace.WriteLine(
                    _owner,
                    _executionOptions,
                    $"Could not empty the temporary file '{_temporaryFileName}' holding DBMS output: {ioException}",
                    "itgenqtl286",
                    LoggingLevel.Error,
                    tags: LoggingTags.ExceptionHandlingTags);
            }
            
            _version++;
            // Increasing the generation makes existing DbmsOutputLineFilter instances stale.
            _generation++;
        }
    }
    
    public string[] GetLines(int first, int count)
    {
        string[] result;
        int sliceLength;
        long startIndex, endIndex;

        byte[] bytes;
        int displayedIndex;

        lock (_sync)
        {
            int availableCount = _lineCount + (_currentLine.Length > 0 ? 1 : 0) + (_droppedLineCount > 0 ? 1 : 0);

            // An empty result covers a disposed store, a negative or past-the-end first index, and
            // a count of zero or less.
            if (_disposed || first < 0 || first >= availableCount || count <= 0)
            {
                result = Array.Empty<string>();
            }
            else
            {
                sliceLength = Math.Min(count, availableCount - first);
                result      = new string[sliceLength];

                displayedIndex = 0;

                // Committed lines, read as one range of bytes from the temporary file and the buffer.

                long sliceEndIndex = Math.Min(first + sliceLength, _lineCount);
                int rangeLastIndex = (int)sliceEndIndex - 1;

                if (first <= rangeLastIndex)
                {
                    startIndex = GetLineOffset(first);
                    endIndex   = GetLineEndOffset(rangeLastIndex);

                    // One read over the whole range. Each line is then decoded from its offset
                    // relative to startIndex.
                    bytes   = GetBytes(startIndex, endIndex);

                    for (int index = first; index <= rangeLastIndex; index++)
                    {
                        long lineStart    = GetLineOffset(index);
                        int  byteStart    = (int)(lineStart - startIndex);

                        int byteLength = (int)(GetLineEndOffset(index) - lineStart - _lineTerminatorByteLength);

                        // A corrupt discarded sequence decodes to U+FFFD's rather then throwing.

                        result[displayedIndex++] = UTF8Encoding.GetString(bytes, byteStart, byteLength);
                    }
                }
                
                // The line still being appended to and the notice on the lines left out.

                int firstUncommittedIndex = Math.Max(first, _lineCount);

                while (displayedIndex < sliceLength)
                {
                    // The unfinished line always comes directly after the committed lines; any
                    // further slot is the dropped-lines notice.
                    if (firstUncommittedIndex == _lineCount && _currentLine.Length > 0)
                    {
                        result[displayedIndex++] = _currentLine.ToString();
                    }
                    else
                    {
                        result[displayedIndex++] = StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_querytool_dbms_output_lines_dropped_par2, (object)_droppedLineCount.ToString("N0"), (object)_createTempFileException);
                    }
                    
                    firstUncommittedIndex++;
                }
            } 
        }

        return result;
    }

    /// <summary>
    /// The store holds all lines at all times.
    /// </summary>

    public void CatchUp(int budgetMs)
    {
        // Nothing to catch up.
    }

    /// <summary>
    /// Copies all lines to a destination in chunks of 1 MiB, taking the lock per chunk so appenders
    /// can continue in between.
    /// </summary>

    public long CopyTo(Stream destination, System.Threading.CancellationToken cancellationToken)
    {
        long totalBytesCopied;
        
        byte[] trailingLine = null;

        long memoryByteCount;
        byte[] readBuffer = null;

        lock (_sync)
        {
            // Taken as a snapshot: lines appended later are not copied, while the trailing line is
            // captured now.
            totalBytesCopied = _byteLength;
            
            if (_currentLine.Length > 0)
            {
                trailingLine = UTF8Encoding.GetBytes(_currentLine.ToString() + "\r\n");
            }
        }

        memoryByteCount = 0;
        
        while (memoryByteCount < totalBytesCopied)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Example: 2.5 MiB gives chunks of 1 MiB, 1 MiB and 0.5 MiB.
            int remainingByteCount = (int)(Math.Min(totalBytesCopied, memoryByteCount + (long) _lines) - memoryByteCount);

            if (readBuffer == null)
            {
                readBuffer = new byte[_bufferByteLength];
            }

            lock (_sync)
            {
                // A smaller _byteLength means Clear ran while copying, so the earlier offsets no
                // longer hold and copying stops with what was written.
                if (_disposed ||
                    _byteLength < totalBytesCopied /* Clear called while copying */)
                {
                    break;
                }

                GetBytes(memoryByteCount, memoryByteCount + remainingByteCount, readBuffer);
            }

            // Written outside the lock, so slow destinations do not block Append.
            destination.Write(readBuffer, 0, remainingByteCount);
            
            memoryByteCount += remainingByteCount;
        }

        if (trailingLine != null)
        {
            destination.Write(trailingLine, 0, trailingLine.Length);
            memoryByteCount += trailingLine.Length;
        }

        // The return value counts the bytes actually written, which is less than the snapshot if
        // copying stopped early.
        return memoryByteCount;
    }

    public void Dispose()
    {
        lock (_sync)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (_temporaryFile != null)
            {
                // The file was opened with DeleteOnClose, so disposing it also removes it.
                _temporaryFile.Dispose();
                    
                ReportManagedFile(ManagedFileStoreAction.Delete);
            }

            _temporaryFile      = null;
            _byteBuffer         = Array.Empty<byte>();
            
            _lineChunks.Clear();
            _currentLine.Clear();
            _version++;
        }
    }

    private void AppendLine(string text, int startIndex, int length)
    {
        // Without a pending fragment, the slice is encoded directly, which avoids building a
        // string.
        if (_currentLine.Length == 0)
        {
            AppendCommitted(text, startIndex, length);

            return;
        }

        _currentLine.Append(text, startIndex, length);

        string line = _currentLine.ToString();
            
        _currentLine.Clear();

        AppendCommitted(line, 0, line.Length);
    }

    private void AppendCommitted(string text, int startIndex, int length)
    {
        if (_createTempFileException != null)
        {
            _droppedLineCount++;

            return;
        }

        // The worst case is used for the space check, so GetBytes can never run past the end of
        // the buffer.
        int maximumEncodedByteCount = UTF8Encoding.GetMaxByteCount(length) + _lineTerminatorByteLength; // Including CRLF.

        if (_byteBuffer.Length == 0)
        {
            _byteBuffer = new byte[_bufferByteLength];
        }

        // A line that does not fit first spills the buffer. If spilling fails, the line is dropped
        // and no offset is recorded.
        if (_byteCount + maximumEncodedByteCount > _byteBuffer.Length
            && !SpillBuffer())
        {
            _droppedLineCount++;

            return;
        }
        
        // The offset is taken before writing, so it points to the first byte of this line.
        long lineOffset = _byteLength;

        // This check is made after any spill. A line whose worst-case size is over 1 MiB never
        // fits and goes straight to the file.
        if (maximumEncodedByteCount <= _byteBuffer.Length)
        {
            int encodedByteCount = UTF8Encoding.GetBytes(text, startIndex, length, _byteBuffer, _byteCount);
                
            _byteBuffer[_byteCount + encodedByteCount]     = (byte)'\r';
            _byteBuffer[_byteCount + encodedByteCount + 1] = (byte)'\n';
                
            _byteCount  += encodedByteCount + 2;
            _byteLength += encodedByteCount + 2;
        }
        else
        {
            // A line exceeding the buffer is written directly to the temporary file.
            
            byte[] bytes = UTF8Encoding.GetBytes(text.Substring(startIndex, length) + "\r\n");

            // The buffer was emptied by the spill above, so writing at _spilledByteLength keeps
            // the file bytes in order.
            if (!WriteBytes(bytes, bytes.Length))
            {
                _droppedLineCount++;

                return;
            }
            
            _spilledByteLength += bytes.Length;
            _byteLength        += bytes.Length;
        }
        
        // Only lines actually stored get an offset, so line indexes stay dense.
        SetLineOffset(_lineCount, lineOffset);
            
        _lineCount++;

        // This is measured in UTF-16 characters, not bytes.
        if (length > _maximumLineLength)
        {
            _maximumLineLength = length;
        }
    }
    
    /// <summary>
    /// Writes the buffered bytes to the temporary file and empties the buffer.
    /// </summary>

    private bool SpillBuffer()
    {
        // Nothing is buffered, so there is nothing to write and no file is created.
        if (_byteCount == 0)
        {
            return true;
        }

        if (!WriteBytes(_byteBuffer, _byteCount))
        {
            return false;
        }

        _spilledByteLength += _byteCount;
        _byteCount          = 0;

        return true;
    }

    private bool WriteBytes(byte[] bytes, int byteCount)
    {
        try
        {
            if (_temporaryFile == null)
            {
                _temporaryFileName = FileLocations.CreateTempFileName(_owner, _executionOptions, "txt", "dbms-output");

                // No 'Asynchronous': writes and the byte-range reads happen under the lock anyway,
                // an async handle would add an event and task per IO.
                
                _temporaryFile = new FileStream(
                    _temporaryFileName,
                    FileMode.Create,
                    FileAccess.ReadWrite,
                    FileShare.None,
                    bufferSize: 4096,
                    options: FileOptions.DeleteOnClose | FileOptions.RandomAccess);

                DraritixTrace.WriteLine(
                    _owner,
                    _executionOptions,
                    $"Keeping DBMS output in temporary file '{_temporaryFileName}', since it outgrew {_bufferByteLength:N0} bytes.",
                    "itgenqtl287",
                    LoggingLevel.Debug);
            }

            // Reads in GetBytes move the position, so every write seeks back to the end of the
            // written data first.
            _temporaryFile.Position = _spilledByteLength;
            _temporaryFile.Write(bytes, 0, byteCount);
            
            ReportManagedFile(ManagedFileStoreAction.Write, writeByteCount: byteCount);

            return true;
        }
        catch (Exception ex)
            when (ex is IOException || ex is UnauthorizedAccessException)
        {
            // The failure reaches the user in place of the lines left out.
            
            ReportManagedFile(ManagedFileStoreAction.Write, writeByteCount: null, exceptionOrNull: ex);

            // Setting this makes AppendCommitted drop all later lines without trying the file
            // again.
            _createTempFileException = ex.Message;
            
            DraritixTrace.WriteLine(
                _owner,
                _executionOptions,
                $"Could not write DBMS output to the temporary file '{_temporaryFileName}'; further output is left out: {ex}",
                "itgenqtl288",
                LoggingLevel.Error,
                tags: LoggingTags.ExceptionHandlingTags);

            return false;
        }
    }

    private byte[] GetBytes(long first, long last)
    {
        byte[] result = new byte[last - first];

        GetBytes(first, last, result);

        return result;
    }

    private void GetBytes(long first, long last, byte[] result)
    {
        int read = 0;
            
        // The requested range can span both stores: the file part is read first, then the buffer
        // part is appended at 'read'.
        if (first < _spilledByteLength
            && _temporaryFile != null)
        {
            // Lines spilt to the temporary file, with one seek and one read.

            long fileEnd = Math.Min(last, _spilledByteLength);

            Exception tempFileException = null;

            try
            {
                _temporaryFile.Position = first;

                while (read < fileEnd - first)
                {
                    int oneRead = _temporaryFile.Read(result, read, (int)(fileEnd - first - read));

                    if (oneRead <= 0)
                    {
                        // Can't be a legitimate end of input, the file holds everything up to '_spilledByteLength'.
                        
                        throw new DraritixSystemException(
                            _owner,
                            _executionOptions,
                            "itgenqtl289",
                            $"The temporary file '{_temporaryFileName}' holding DBMS output ended at {first + read:N0} bytes, where {_spilledByteLength:N0} bytes were written.");
                    }
                    
                    read += oneRead;
                }
            }
            catch (Exception ex)
            {
                tempFileException = ex;

                // The exception is rethrown after it is noted, so the finally block can report the
                // failed read with its cause.
                throw;
            }
            finally
            {
                ReportManagedFile(ManagedFileStoreAction.Read, readByteCount: read, exceptionOrNull: tempFileException);
            }
        }

        if (last > _spilledByteLength)
        {
            // Bytes still in the in-memory buffer.

            long bufferFirst = Math.Max(first, _spilledByteLength) - _spilledByteLength;
                
            Buffer.BlockCopy(_byteBuffer, (int)bufferFirst, result, read, (int)(last - _spilledByteLength - bufferFirst));
        }
    }

    /// <summary>
    /// Registers the use of the temporary file for the statistics on managed files.
    /// </summary>

    private void ReportManagedFile(ManagedFileStoreAction managedFileStoreAction, long? readByteCount = null, long? writeByteCount = null, Exception exceptionOrNull = null)
    {
        string tempFileName = _temporaryFileName;
        
        if (tempFileName == null)
        {
            return;
        }
        
        if (_managedFileContext == null)
        {
            _managedFileContext = new ManagedFileContext(
                _owner,
                _executionOptions,
                _executionOptions.PoolIdentityId,
                "itgenqtl305",
                ManagedFileTypes.Log,
                ManagedFileLifeCycle.Temporary(_owner, _executionOptions));
        }
        
        switch (managedFileStoreAction)
        {
            case ManagedFileStoreAction.Read:
                ManagedFilesUtility.RegisterRead(
                    _owner,
                    _executionOptions,
                    sqlExecutionStep: null,
                    _managedFileContext,
                    tempFileName,
                    readByteCount,
                    null,
                    exceptionOrNull,
                    null, null, null, null, null, null, null, null);
                
                break;
            
            case ManagedFileStoreAction.Write:
                ManagedFilesUtility.RegisterWrite(
                    _owner,
                    _executionOptions,
                    sqlExecutionStep: null,
                    _managedFileContext,
                    tempFileName,
                    writeByteCount,
                    null,
                    exceptionOrNull,
                    null, null, null, null, null, null, null, null);
                
                break;
            
            default:
                ManagedFilesUtility.RegisterDelete(
                    _owner,
                    _executionOptions,
                    sqlExecutionStep: null,
                    _managedFileContext,
                    tempFileName,
                    exceptionOrNull,
                    null, null, null, null, null, null, null, null);
                
                break;
        }
    }

    /// <summary>
    /// A line's byte offset, kept in chunks of 65,536 entries.
    /// </summary>

    private long GetLineOffset(int lineIndex)
    {
        return _lineChunks[lineIndex >> _lineChunkShift][lineIndex & _lineChunkMask];
    }
    
    /// <summary>
    /// The offset of the next line, or the end of the written bytes for the last one.
    /// </summary>

    private long GetLineEndOffset(int lineIndex)
    {
        if (lineIndex + 1 >= _lineCount)
        {
            return _byteLength;
        }
        
        return GetLineOffset(lineIndex + 1);
    }

    private void SetLineOffset(int lineIndex, long byteOffset)
    {
        int lineChunkIndex = lineIndex >> _lineChunkShift;

        // Lines are only added one after another, so a new chunk is needed exactly when the index
        // enters the next chunk.
        if (lineChunkIndex == _lineChunks.Count)
        {
            _lineChunks.Add(new long[_lineChunkSize]);
        }

        _lineChunks[lineChunkIndex][lineIndex & _lineChunkMask] = byteOffset;
    }
}
