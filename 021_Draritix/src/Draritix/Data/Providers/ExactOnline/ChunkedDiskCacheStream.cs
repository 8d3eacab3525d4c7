namespace Draritix.Data.Providers.ExactOnline;

using System.Diagnostics;

using Basics;

using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Caching of data using .NET stream.
/// </summary>
#pragma warning disable IDISP004
public partial class ChunkedDiskCacheStream:
    Stream
{
    /// <summary>
    /// The first read or write call fixes the mode for the instance's lifetime. Written bytes are
    /// grouped into chunks of ChunkSize bytes and handed to WriteChunk. Reads pull chunks from
    /// ReadChunk one after another.
    /// </summary>
    private GlobalState _owner;
    private ExecutionOptions _executionOptions;
    private string? _tableName;
    private string? _partitionCode;
    private ChunkedDiskCacheStreamConfig? _config;
    private StreamMode _mode;
    private MemoryStream? _writeCacheStream;
    /// <summary>
    /// Bytes pending in the current write chunk. This always equals the cache stream's Position,
    /// and zero means there is nothing to flush.
    /// </summary>
    private int _writeChunkStreamWriteBytes;
    /// <summary>
    /// Number given to the next written chunk. It starts at 0 and advances only when a chunk is
    /// actually handed to WriteChunk.
    /// </summary>
    private int _writeCacheStreamNumber;
    private byte[]? _readChunkData;
    /// <summary>
    /// Offset of the next unread byte in _readChunkData. It is reset to 0 whenever a new chunk is
    /// fetched.
    /// </summary>
    private int _readChunkData_read;
    /// <summary>
    /// Number passed to the next ReadChunk call. It advances after every call that returns,
    /// including calls that yield no data.
    /// </summary>
    private int _readChunkNumber;
    /// <summary>
    /// Chunk count and byte total for whichever direction the stream is used in. The mode lock
    /// keeps reads and writes from mixing in these figures.
    /// </summary>
    private int _streamChunks;
    private long _streamBytes;
    private int _lastChunkBytes;
    private bool _disposed;
    private const int cIntLastReadBufferSize = 4096;
    /// <summary>
    /// Next write index in _lastRead, kept within 0..4095.
    /// </summary>
    private int _lastReadCyclic;
    /// <summary>
    /// Number of valid bytes in _lastRead, from 0 up to 4096. Once it reaches 4096 the buffer is
    /// full and the oldest byte sits at _lastReadCyclic.
    /// </summary>
    private int _lastReadProcessed;
    /// <summary>
    /// Readonly snapshots taken when the instance is created.
    /// </summary>
    private readonly long _stopwatchStarted = Stopwatch.GetTimestamp();
    private readonly int _gen2_collections_at_init = GC.CollectionCount(2);
    private readonly TimeSpan _pause_duration_at_init = GC.GetTotalPauseDuration();
    private byte[] _lastRead = new byte[cIntLastReadBufferSize];

    /// <summary>
    /// Creates a new chunked disk cache stream.
    /// </summary>
    /// <param name="owner">owning global state.</param>
    /// <param name="executionOptions">Options with which the code was executed.</param>
    /// <param name="config">Chunk configuration.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="partitionCode">Partition this cache is for.</param>
#if NETFRAMEWORK
    // .NET Framework's attribute has no Justification.
    [ExcludeFromCodeCoverage]
#else
    [ExcludeFromCodeCoverage(Justification = "Impossible, only internal code can call this; code coverage prevention not working with exception throwing parameters")]
#endif
    public ChunkedDiskCacheStream(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ChunkedDiskCacheStreamConfig config,
        ObjectDefinition objectDefinition,
        string partitionCode)
    {
        // Configuration is required up front. objectDefinition may be null, in which case the
        // table name is recorded as null.
        if (config == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencdm002",
                "Missing configuration.",
                tableName: objectDefinition?.TableName,
                partitionCode: partitionCode);
        }

        _owner = owner;
        _executionOptions = executionOptions;
        _config = config;
        _tableName = objectDefinition?.TableName;
        _partitionCode = partitionCode;

        DraritixTrace.WriteLine(
            _owner,
            _executionOptions,
            $"Created chunked disk cache stream with chunk size of {_config.ChunkSize:N0} bytes.",
            "itgencdm003",
            tableName: _tableName,
            partitionCode: partitionCode,
            quantity: _config.ChunkSize);
    }

    /// <summary>
    ///  Returns a value that indicates whether the current stream supports reading.
    /// </summary>
    // ReSharper disable once ExceptionNotDocumentedOptional
    public override bool CanRead => _config?.ReadChunk != null;

    /// <summary>
    ///  Returns a value that indicates whether the current stream supports seeking.
    /// </summary>
    public override bool CanSeek => false;

    /// <summary>
    ///  Returns a value that indicates whether the current stream supports writing.
    /// </summary>
    // ReSharper disable once ExceptionNotDocumentedOptional
    public override bool CanWrite => _config?.WriteChunk != null;

    /// <summary>
    /// Returns the length in bytes of the stream.
    /// </summary>
    // ReSharper disable once ExceptionNotDocumentedOptional
    public override long Length => throw new DraritixSystemException(
        _owner,
        _executionOptions,
        "itgencdm020",
        "Length not supported.",
        tableName: _tableName,
        partitionCode: _partitionCode);

    /// <summary>
    /// Records one read byte in the ring buffer. The index is advanced before the wrap check, so
    /// _lastReadProcessed reaches 4096 exactly when the buffer first fills. It stays there, because
    /// the wrapped index is always smaller.
    /// </summary>
    private void ReadLastAppend(GlobalState globalState, ExecutionOptions executionOptions, byte b)
    {
        _lastRead[_lastReadCyclic] = b;

        _lastReadCyclic++;
        if (_lastReadCyclic >= _lastReadProcessed)
        {
            _lastReadProcessed = _lastReadCyclic;
        }

        if (_lastReadCyclic >= cIntLastReadBufferSize)
        {
            _lastReadCyclic = 0;
        }
    }

    // ReSharper disable once FunctionComplexityOverflow
    private void ReadLastAppend(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        ReadOnlySpan<byte> source)
    {
        // overwrite possible beginning in last read buffer.
        var overflow = source.Length - cIntLastReadBufferSize;
        // Only the last 4096 bytes can survive, so the surplus is skipped. The start index is
        // moved by the same amount so the final index matches writing every byte. Example: index
        // 100 and 5000 bytes give overflow 904 and start 1004. The end index is (1004 + 4096) %
        // 4096 = 1004, the same as (100 + 5000) % 4096.
        if (overflow > 0)
        {
            _lastReadCyclic = (_lastReadCyclic + overflow) % cIntLastReadBufferSize;
            _lastReadProcessed = cIntLastReadBufferSize;
            source = source.Slice(overflow);
        }

        // Copy up to the array end, then wrap the rest to the front. After trimming, the source is
        // at most 4096 bytes, so one wrap is enough.
        var firstCopyLength = Math.Min(source.Length, cIntLastReadBufferSize - _lastReadCyclic);

        source.Slice(0, firstCopyLength).CopyTo(_lastRead.AsSpan(_lastReadCyclic));

        if (firstCopyLength < source.Length)
        {
            source.Slice(firstCopyLength).CopyTo(_lastRead);
        }

        var end = _lastReadCyclic + source.Length;

        // Reaching or passing the array end means the buffer is full. Otherwise the valid count
        // only grows.
        _lastReadProcessed = end < cIntLastReadBufferSize
            ? Math.Max(_lastReadProcessed, end)
            : cIntLastReadBufferSize;

        _lastReadCyclic = end % cIntLastReadBufferSize;
    }

    private void ReadLastAppend(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        ReadOnlyMemory<byte> source)
    {
        ReadLastAppend(globalState, executionOptions, source.Span);
    }

    /// <summary>
    /// Returns the read bytes as a human readable text.
    /// </summary>
    /// <returns>Text representation of read bytes.</returns>
    public string GetLastAsText(GlobalState owner, ExecutionOptions executionOptions)
    {
        byte[] intermediateBuffer;

        var indexOffset = 0;

        // When full, the oldest byte is at _lastReadCyclic. The tail from there is copied first
        // and then the head, giving bytes in read order. Example: index 10 copies 4086 bytes from
        // 10..4095, then 10 bytes from 0..9.
        if (_lastReadProcessed >= cIntLastReadBufferSize)
        {
            intermediateBuffer = new byte[cIntLastReadBufferSize];

            Array.Copy(
                _lastRead,
                _lastReadCyclic,
                intermediateBuffer,
                indexOffset,
                cIntLastReadBufferSize - _lastReadCyclic);

            indexOffset = cIntLastReadBufferSize - _lastReadCyclic;

            Array.Copy(
                _lastRead,
                0,
                intermediateBuffer,
                indexOffset,
                _lastReadCyclic);
        }
        else
        {
            // Not yet full: the valid bytes run from 0 up to the current index and are already in
            // order. With nothing read, this yields an empty string.
            intermediateBuffer = new byte[_lastReadCyclic];

            Array.Copy(
                _lastRead,
                0,
                intermediateBuffer,
                indexOffset,
                _lastReadCyclic);
        }

        // The ring cut can split a multi-byte UTF-8 sequence at either end. If decoding throws,
        // retry without the first byte, then without the first and last byte. If that still
        // throws, fall back to hex so diagnostics still get text. For one- or two-byte buffers the
        // shorter ranges can be invalid and throw too, which also ends in hex.
        try
        {
            return EncodingUtility.Utf8NoBom.GetString(intermediateBuffer);
        }
        catch (Exception)
        {
            try
            {
                return EncodingUtility.Utf8NoBom.GetString(
                    intermediateBuffer,
                    1,
                    intermediateBuffer.Length - 1);
            }
            catch (Exception)
            {
                try
                {
                    return EncodingUtility.Utf8NoBom.GetString(
                        intermediateBuffer,
                        1,
                        intermediateBuffer.Length - 2);
                }
                catch (Exception)
                {
                    return Encryption.ByteArrayToHex(owner, executionOptions, intermediateBuffer);
                }
            }
        }
    }

    /// <summary>
    /// Returns or sets the position.
    /// </summary>
    // ReSharper disable once ExceptionNotDocumentedOptional
    public override long Position
    {
        get => throw new DraritixSystemException(
            _owner,
            _executionOptions,
            "itgencdm021",
            "Get position not supported.",
            tableName: _tableName,
            partitionCode: _partitionCode);

        // ReSharper disable once ValueParameterNotUsed
        set => throw new DraritixSystemException(
            _owner,
            _executionOptions,
            "itgencdm022",
            "Set position not supported.",
            tableName: _tableName,
            partitionCode: _partitionCode);
    }

    /// <summary>
    /// Gets a value that determines whether the current stream can time out.
    /// </summary>
    public override bool CanTimeout => false;

    /// <summary>
    /// Gets or sets a value, in miliseconds, that determines how long the stream will attempt to read before timing out.
    /// </summary>
    // ReSharper disable once ExceptionNotDocumentedOptional
    public override int ReadTimeout
    {
        get => throw new DraritixSystemException(
            _owner,
            _executionOptions,
            "itgencdm031",
            "Get read timeout not supported.",
            tableName: _tableName,
            partitionCode: _partitionCode);
        // ReSharper disable once ValueParameterNotUsed
        set => throw new DraritixSystemException(
            _owner,
            _executionOptions,
            "itgencdm032",
            "Set read timeout not supported.",
            tableName: _tableName,
            partitionCode: _partitionCode);
    }

    /// <summary>
    /// Gets or sets a value, in miliseconds, that determines how long the stream will attempt to write before timing
    /// out.
    /// </summary>
    // ReSharper disable once ValueParameterNotUsed
    // ReSharper disable once ExceptionNotDocumentedOptional
    public override int WriteTimeout
    {
        get => throw new DraritixSystemException(
            _owner,
            _executionOptions,
            "itgencdm033",
            "Get write timeout not supported.",
            tableName: _tableName,
            partitionCode: _partitionCode);
        // ReSharper disable once ValueParameterNotUsed
        set => throw new DraritixSystemException(
            _owner,
            _executionOptions,
            "itgencdm034",
            "Set write timeout not supported.",
            tableName: _tableName,
            partitionCode: _partitionCode);
    }

    /// <summary>
    /// Closes the current stream and releases any resources (such as sockets and file handles) associated with the current stream.
    /// </summary>
    public override void Close()
    {
        // Only a writer has pending bytes, so a stream that was never used or was used for reading
        // skips the flush. Stream.Dispose() calls Close, so a using block ends here. Repeat calls
        // send nothing more, since the pending count is zero after the first flush.
        if (_mode == StreamMode.Write)
        {
            FlushWriteStream(_owner, _executionOptions);
        }

        ReadStreamStatistics(_owner, _executionOptions);
    }

    /// <summary>
    /// Releases the unmanaged resources used by the Stream and optionally releases the managed resources.
    /// </summary>
    // ReSharper disable once ArgumentNameComparisonRuleViolation
    // ReSharper disable once FunctionComplexityOverflow
    protected override void Dispose(bool disposing)
    {
        // Flushes the same way as Close. A flush already done by Close sends nothing a second
        // time.
        if (_mode == StreamMode.Write)
        {
            FlushWriteStream(_owner, _executionOptions);
        }

        ReadStreamStatistics(_owner, _executionOptions);

        // Clearing the configuration makes CanRead and CanWrite false. A later ReadNextChunk then
        // sees no callback and returns 0. A write on a stream that never allocated its cache
        // buffer throws itgencdm039.
        _config = null;
        _readChunkData = null;
        _tableName = null;
        _partitionCode = null;
    }

    /// <summary>
    /// Shared by both directions. Empty read chunks are not counted, and written chunks are counted
    /// only when WriteChunk is set.
    /// </summary>
    private void RegisterChunkStatistics(int chunkBytes)
    {
        _streamChunks++;
        _streamBytes += chunkBytes;
        _lastChunkBytes = chunkBytes;
    }

    /// <summary>
    /// Asynchronously clears buffers for this stream, causes any buffered data to be written to the underlying device, and monitors cancellation requests.
    /// </summary>
#if NETFRAMEWORK
    // .NET Framework's Stream has no DisposeAsync to override.
    public ValueTask DisposeAsync()
#else
    public override ValueTask DisposeAsync()
#endif
    {
        // Runs the same synchronous flush as Dispose, and the returned task is already completed.
        Dispose(false);

        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// When overridden in a derived class, asynchronously clears all buffers for this stream, causes any buffered data to be written to the underlying device, and monitors cancellation requests.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that represents the asynchronous flush operation.</returns>
    public override Task FlushAsync(CancellationToken cancellationToken)
    {
        // In read mode nothing is pending, so this sends nothing. In write mode a partial chunk is
        // handed over here, so flushing mid-stream produces chunks shorter than ChunkSize.
        FlushWriteStream(_owner, _executionOptions);

        return Task.CompletedTask;
    }

    /// <summary>
    /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    public override void Flush()
    {
        FlushWriteStream(_owner, _executionOptions);
    }

    /// <summary>
    /// Sets the position within the current stream.
    /// </summary>
    // ReSharper disable once ExceptionNotDocumentedOptional
    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new DraritixSystemException(
            _owner,
            _executionOptions,
            "itgencdm023",
            "Seek not supported.",
            tableName: _tableName,
            partitionCode: _partitionCode);
    }

    /// <summary>
    /// Sets the length of the current stream.
    /// </summary>
    // ReSharper disable once ExceptionNotDocumentedOptional
    public override void SetLength(long value)
    {
        throw new DraritixSystemException(
            _owner,
            _executionOptions,
            "itgencdm036",
            "Set length not supported.",
            tableName: _tableName,
            partitionCode: _partitionCode);
    }

    /// <summary>
    /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">A region of memory to fill with the bytes read.</param>
    /// <returns>Number of bytes read.</returns>
#if NETFRAMEWORK
    // .NET Framework's Stream has no Span<byte> and Memory<byte> overloads to override.
    public int Read(Span<byte> buffer)
#else
    public override int Read(Span<byte> buffer)
#endif
    {
        _IntermixReadWrite(StreamMode.Read);

        return ReadFromReadStream(_owner, _executionOptions, buffer);
    }

    /// <summary>
    /// Performs the same operation as Read(Span{Byte}), but returns a completed ValueTask(Int32) instead of using Task as the return type to return the number of bytes read from the current source.
    /// </summary>
    /// <param name="buffer">A region of memory. When the task completes successfully, the memory contains the data that was read from the current source.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
#if NETFRAMEWORK
    public ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
#else
    public override ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
#endif
    {
        _IntermixReadWrite(StreamMode.Read);

        // Runs synchronously, and the cancellation token is not consulted.
        return ValueTask.FromResult(ReadFromReadStream(_owner, _executionOptions, buffer));
    }

    /// <summary>
    /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
    /// </summary>
    public override int ReadByte()
    {
        _IntermixReadWrite(StreamMode.Read);

        return ReadByteFromReadStream(_owner, _executionOptions);
    }

    /// <summary>
    /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
    /// <param name="offset">The byte offset in buffer at which to begin reading.</param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
    public override int Read(byte[] buffer, int offset, int count)
    {
        try
        {
            _IntermixReadWrite(StreamMode.Read);

            return ReadFromReadStream(_owner, _executionOptions, buffer, offset, count);
        }
        catch (Exception e)
        {
            // Attach the request arguments to the exception before rethrowing. The bare throw
            // keeps the original stack trace.
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-exact-chunk-read-buffer-size", buffer?.Length);
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-exact-chunk-read-offset", offset);
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-exact-chunk-read-count", count);
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-exception-partition", _partitionCode);

            throw;
        }
    }

    /// <summary>
    /// Asynchronously reads a sequence of bytes from the current stream, advances the position within the stream by the number of bytes read, and monitors cancellation requests
    /// </summary>
    /// <param name="buffer">The buffer to write the data into.</param>
    /// <param name="offset">The byte offset in buffer at which to begin writing data</param>
    /// <param name="count">The maximum number of bytes to read.</param>
    /// <param name="cancellationToken">The token to monitor for cancellation requests.</param>
    public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
    {
        _IntermixReadWrite(StreamMode.Read);

        return Task.FromResult(ReadFromReadStream(_owner, _executionOptions, buffer, offset, count));
    }

    /// <summary>
    /// Fills buffer[offset..offset+count) across as many chunks as needed. It returns count when
    /// the request is satisfied. It returns fewer bytes only when a fetched chunk is empty or null,
    /// and 0 at the end of data. A count of 0 returns 0 without fetching.
    /// </summary>
    private int ReadFromReadStream(
        GlobalState owner,
        ExecutionOptions executionOptions,
        byte[] buffer,
        int offset,
        int count)
    {
        var maxSize = count;
        var bytesRead = 0;

        try
        {
            while (bytesRead < maxSize)
            {
                var readChunkAvailable = _readChunkData != null
                    ? _readChunkData.Length - _readChunkData_read
                    : 0;

                var remainingCountRequired = maxSize - bytesRead;

                // more in chunk data
                if (readChunkAvailable >= remainingCountRequired)
                {
                    // Inside the loop the remaining count is positive, so available is positive
                    // here and _readChunkData is non-null. When the chunk holds exactly the rest,
                    // it is left drained and the next chunk is fetched only by the next call.
                    var readMemory = _readChunkData.AsMemory(_readChunkData_read, remainingCountRequired);
                    var writeMemory = buffer.AsMemory(offset + bytesRead, remainingCountRequired);

                    readMemory.CopyTo(writeMemory);

                    bytesRead += remainingCountRequired;
                    _readChunkData_read += remainingCountRequired;

                    ReadLastAppend(owner, executionOptions, readMemory);

                    // done due to finishing chunk buffer with enough to supply request.
                    return count;
                }

                // The rest of the chunk is too small, so take all of it. The read offset is not
                // advanced here because ReadNextChunk resets it to 0.
                if (readChunkAvailable > 0)
                {
                    var readMemory = _readChunkData.AsMemory(_readChunkData_read, readChunkAvailable);
                    var writeMemory = buffer.AsMemory(offset + bytesRead, readChunkAvailable);

                    readMemory.CopyTo(writeMemory);

                    ReadLastAppend(owner, executionOptions, readMemory);

                    bytesRead += readChunkAvailable;

                    // An empty next chunk ends this call with a short count. The following call
                    // asks ReadChunk for the next chunk number.
                    if (ReadNextChunk(owner, executionOptions) == 0)
                    {
                        return bytesRead;
                    }

                    // else: work yourself to read a next chunk after this chunk was processed.
                    continue;
                }

                // no chunk data left; read from source.
                if (ReadNextChunk(owner, executionOptions) == 0)
                {
                    // done due to not having received new data.
                    return bytesRead;
                }

                // else: work yourself to read a next chunk after this chunk was processed.
            }

            return bytesRead;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-buffer-size", buffer?.Length);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-offset", offset);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-count", count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-written", bytesRead);

            throw;
        }
    }

    /// <summary>
    /// Returns -1 when the current chunk is drained and the next chunk is empty or missing. A
    /// non-zero return from ReadNextChunk means the buffer is non-null, so the null checks below
    /// only guard that contract.
    /// </summary>
    private int ReadByteFromReadStream(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        var readChunkAvailable = 0;

        try
        {
            readChunkAvailable = _readChunkData != null
                ? _readChunkData.Length - _readChunkData_read
                : 0;

            if (readChunkAvailable == 0)
            {
                if (ReadNextChunk(owner, executionOptions) == 0)
                {
                    // done due to not having received new data.
                    return -1;
                }

                var nextChunkData = _readChunkData;
                if (nextChunkData == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgencdm037",
                        "Missing read cache buffer after reading next chunk.");
                }

                readChunkAvailable = nextChunkData.Length - _readChunkData_read;
            }

            if (readChunkAvailable > 0)
            {
                var readChunkData = _readChunkData;
                if (readChunkData == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgencdm038",
                        "Missing read cache buffer while bytes are able to be read.");
                }

                var by = readChunkData[_readChunkData_read];

                ReadLastAppend(owner, executionOptions, by);

                _readChunkData_read++;

                return by;
            }

            return -1;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-byte-able", readChunkAvailable);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", _partitionCode);

            throw;
        }
    }

    /// <summary>
    /// Same algorithm as the array overload, over a span. Offset is always 0.
    /// </summary>
    private int ReadFromReadStream(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Span<byte> buffer)
    {
        var offset = 0;
        var count = buffer.Length;
        var maxSize = count;
        var bytesRead = 0;
        var readChunkAvailable = 0;

        try
        {
            while (bytesRead < maxSize)
            {
                readChunkAvailable = _readChunkData != null
                    ? _readChunkData.Length - _readChunkData_read
                    : 0;

                var remainingCountRequired = maxSize - bytesRead;

                // more in chunk data
                if (readChunkAvailable >= remainingCountRequired)
                {
                    var readSpan = _readChunkData.AsSpan(_readChunkData_read, remainingCountRequired);
                    var writeSpan = buffer.Slice(offset + bytesRead, remainingCountRequired);

                    readSpan.CopyTo(writeSpan);
                    ReadLastAppend(owner, executionOptions, readSpan);

                    bytesRead += remainingCountRequired;
                    _readChunkData_read += remainingCountRequired;

                    return count;
                }

                if (readChunkAvailable > 0)
                {
                    var readSpan = _readChunkData.AsSpan(_readChunkData_read, readChunkAvailable);
                    var writeSpan = buffer.Slice(offset + bytesRead, readChunkAvailable);

                    readSpan.CopyTo(writeSpan);
                    ReadLastAppend(owner, executionOptions, readSpan);

                    bytesRead += readChunkAvailable;

                    if (ReadNextChunk(owner, executionOptions) == 0)
                    {
                        return bytesRead;
                    }

                    // else: work yourself to read a next chunk after this chunk was processed.
                    continue;
                }

                // no chunk data left; read from source.
                if (ReadNextChunk(owner, executionOptions) == 0)
                {
                    // done due to not having received new data.
                    return bytesRead;
                }

                // else: work yourself to read a next chunk after this chunk was processed.
            }

            return bytesRead;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-offset", offset);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-count", count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-written", bytesRead);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-able", readChunkAvailable);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", _partitionCode);

            throw;
        }
    }

    /// <summary>
    /// Same algorithm as the array overload, over memory. Offset is always 0.
    /// </summary>
    private int ReadFromReadStream(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Memory<byte> buffer)
    {
        var offset = 0;
        var count = buffer.Length;
        var maxSize = count;
        var bytesRead = 0;
        var readChunkAvailable = 0;

        try
        {
            while (bytesRead < maxSize)
            {
                readChunkAvailable = _readChunkData != null
                    ? _readChunkData.Length - _readChunkData_read
                    : 0;

                var remainingCountRequired = maxSize - bytesRead;

                // more in chunk data
                if (readChunkAvailable >= remainingCountRequired)
                {
                    var readMemory = _readChunkData.AsMemory(_readChunkData_read, remainingCountRequired);
                    var writeMemory = buffer.Slice(offset + bytesRead, remainingCountRequired);

                    readMemory.CopyTo(writeMemory);
                    ReadLastAppend(owner, executionOptions, readMemory);

                    bytesRead += remainingCountRequired;
                    _readChunkData_read += remainingCountRequired;

                    return count;
                }

                if (readChunkAvailable > 0)
                {
                    var readMemory = _readChunkData.AsMemory(_readChunkData_read, readChunkAvailable);
                    var writeMemory = buffer.Slice(offset + bytesRead, readChunkAvailable);

                    readMemory.CopyTo(writeMemory);
                    ReadLastAppend(owner, executionOptions, readMemory);

                    bytesRead += readChunkAvailable;

                    if (ReadNextChunk(owner, executionOptions) == 0)
                    {
                        return bytesRead;
                    }

                    // else: work yourself to read a next chunk after this chunk was processed.
                    continue;
                }

                // no chunk data left; read from source.
                if (ReadNextChunk(owner, executionOptions) == 0)
                {
                    // done due to not having received new data.
                    return bytesRead;
                }

                // else: work yourself to read a next chunk after this chunk was processed.
            }

            return bytesRead;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-offset", offset);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-count", count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-written", bytesRead);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-able", readChunkAvailable);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", _partitionCode);

            throw;
        }
    }

    /// <summary>
    /// Get the execution statistics of the last chunk read.
    /// </summary>
    public ExecutionStatistics? CurrentChunkExecutionStatistics { get; private set; }

    /// <summary>
    /// Traces the figures of the stream when it closes: its chunks and bytes, the time since it was
    /// created, and the full garbage collections and collection pauses in that time.
    /// </summary>
    private void ReadStreamStatistics(GlobalState owner, ExecutionOptions executionOptions)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Chunked disk cache stream ({_mode}) handled {_streamChunks:N0} chunks of {_streamBytes:N0} bytes in total; {GC.CollectionCount(2) - _gen2_collections_at_init:N0} generation 2 collections took {(GC.GetTotalPauseDuration() - _pause_duration_at_init).TotalMilliseconds:N0} ms of pauses.",
            "itgencdm041",
            LoggingLevel.Debug,
            durationMs: (Stopwatch.GetTimestamp() - _stopwatchStarted) * 1000.0 / Stopwatch.Frequency,
            quantity: _streamBytes,
            tableName: _tableName,
            partitionCode: _partitionCode);
    }

    /// <summary>
    /// Fetches chunk _readChunkNumber and replaces the current buffer. Callers call it only once
    /// that buffer is drained. If the callback throws, the number and buffer stay unchanged and a
    /// retry asks for the same chunk. With no configuration or no ReadChunk callback, the result is
    /// null and is reported as 0.
    /// </summary>
    private int ReadNextChunk(GlobalState owner, ExecutionOptions executionOptions)
    {
        var numberToRead = _readChunkNumber;

        try
        {
            var chunkReadData = new ReadChunkData(owner, executionOptions, numberToRead);

            var data = _config?.ReadChunk?.Invoke(chunkReadData);

            _readChunkData = data;
            _readChunkData_read = 0;

            if (data != null && data.Length > 0)
            {
                RegisterChunkStatistics(data.Length);
            }

            // Keeps the previous chunk's statistics when the callback supplies none.
            if (chunkReadData.ExecutionStatistics != null)
            {
                CurrentChunkExecutionStatistics = chunkReadData.ExecutionStatistics;
            }

            _readChunkNumber++;

            return data?.Length ?? 0;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-number-toread", numberToRead);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-number-read", _readChunkNumber);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", _partitionCode);

            throw;
        }
    }

    /// <summary>
    /// Allocated once, on the first write, and reused for every chunk. A MemoryStream over a fixed
    /// array cannot grow, so Capacity equals ChunkSize and the write loops must split at that
    /// boundary. ChunkSize must be positive, because at zero capacity the write loops make no
    /// progress.
    /// </summary>
    private MemoryStream GetWriteCacheStream(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (_writeCacheStream == null)
        {
            var config = _config;
            if (config == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencdm039",
                    "Missing configuration of chunked disk cache stream.");
            }
            _writeCacheStream = new MemoryStream(new byte[config.ChunkSize]);
        }

        return _writeCacheStream;
    }

    /// <summary>
    /// Writes a byte to the current stream and advances the current position within this stream by one byte.
    /// </summary>
    public override void WriteByte(byte value)
    {
        _IntermixReadWrite(StreamMode.Write);

        WriteToWriteStream(_owner, _executionOptions, value);
    }

    /// <summary>
    /// Writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">The memory to write.</param>
#if NETFRAMEWORK
    public void Write(ReadOnlySpan<byte> buffer)
#else
    public override void Write(ReadOnlySpan<byte> buffer)
#endif
    {
        _IntermixReadWrite(StreamMode.Write);

        WriteToWriteStream(_owner, _executionOptions, buffer);
    }

    /// <summary>
    /// Asynchronously writes a sequence of bytes to the current stream, advances the current position within this stream by the number of bytes written, and monitors cancellation requests.
    /// </summary>
    /// <param name="buffer">The memory to write.</param>
    /// <param name="cancellationToken">The token to monitor for cancellation requests.</param>
#if NETFRAMEWORK
    public ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
#else
    public override ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
#endif
    {
        _IntermixReadWrite(StreamMode.Write);

        WriteToWriteStream(_owner, _executionOptions, buffer, cancellationToken);

        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">The buffer to write data from.</param>
    /// <param name="offset">The zero-based byte offset in buffer from which to begin copying bytes to the stream.</param>
    /// <param name="count">The maximum number of bytes to write.</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
        _IntermixReadWrite(StreamMode.Write);

        WriteToWriteStream(_owner, _executionOptions, buffer, offset, count);
    }

    /// <summary>
    /// Asynchronously writes a sequence of bytes to the current stream, advances the current position within this stream by the number of bytes written, and monitors cancellation requests.
    /// </summary>
    /// <param name="buffer">The buffer to write data from.</param>
    /// <param name="offset">The zero-based byte offset in buffer from which to begin copying bytes to the stream.</param>
    /// <param name="count">The maximum number of bytes to write.</param>
    /// <param name="cancellationToken">The token to monitor for cancellation requests.</param>
    public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
    {
        _IntermixReadWrite(StreamMode.Write);

        WriteToWriteStream(_owner, _executionOptions, buffer, offset, count);

        return Task.CompletedTask;
    }

    private void FlushWriteStream(GlobalState owner, ExecutionOptions executionOptions)
    {
        var ws = _writeCacheStream;

        // With nothing pending there is nothing to send. Repeated flushes are therefore no-ops,
        // and a flush never sends an empty chunk.
        if (_writeChunkStreamWriteBytes > 0)
        {
            if (ws == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencdm040",
                    "Missing write cache stream.");
            }

            // Position equals the pending byte count. The bytes are copied to a new array so the
            // callback owns its data while the cache buffer is overwritten by the next chunk.
            var bytesToWrite = (int)ws.Position;

            var data = new byte[bytesToWrite];

            ws.Position = 0;

            ws.Read(data, 0, bytesToWrite);
            // Rewinding lets the next chunk fill the fixed buffer from the start.
            ws.Position = 0;

            // Chunks are numbered from 0 in hand-over order. Without a WriteChunk callback the
            // pending bytes are dropped and no number is used.
            if (_config?.WriteChunk != null)
            {
                _config.WriteChunk(
                    new WriteChunkData(
                        owner,
                        executionOptions,
                        _writeCacheStreamNumber++,
                        data));

                RegisterChunkStatistics(bytesToWrite);
            }
            _writeChunkStreamWriteBytes = 0;
        }
    }

    /// <summary>
    /// A chunk is handed over only when more bytes arrive than fit. A chunk filled exactly
    /// therefore stays pending until the next write, Flush or Close. Example: ChunkSize 1000 with
    /// 900 pending and 250 written stores 100, sends a 1000-byte chunk, then stores 150 in the next
    /// one.
    /// </summary>
    private void WriteToWriteStream(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ReadOnlySpan<byte> buffer)
    {
        var wcs = GetWriteCacheStream(owner, executionOptions);

        var bytesWritten = 0;
        while (bytesWritten < buffer.Length)
        {
            var availableInStream = wcs.Capacity - _writeChunkStreamWriteBytes;

            var leftToWrite = buffer.Length - bytesWritten;

            if (availableInStream >= leftToWrite)
            {
                var memory = bytesWritten > 0
                    ? buffer.Slice(bytesWritten, leftToWrite)
                    : buffer;

                wcs.Write(memory);

                bytesWritten += leftToWrite;

                _writeChunkStreamWriteBytes += leftToWrite;
            }
            else
            {
                var memory = buffer.Slice(bytesWritten, availableInStream);

                wcs.Write(memory);

                _writeChunkStreamWriteBytes += availableInStream;

                FlushWriteStream(owner, executionOptions);

                bytesWritten += availableInStream;
            }
        }
    }

    /// <summary>
    /// Same splitting as the span overload. The cancellation token is not consulted.
    /// </summary>
    private void WriteToWriteStream(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ReadOnlyMemory<byte> buffer,
        CancellationToken cancellationToken)
    {
        var wcs = GetWriteCacheStream(owner, executionOptions);

        var bytesWritten = 0;
        while (bytesWritten < buffer.Length)
        {
            var availableInStream = wcs.Capacity - _writeChunkStreamWriteBytes;

            var leftToWrite = buffer.Length - bytesWritten;

            if (availableInStream >= leftToWrite)
            {
                var memory = bytesWritten > 0
                    ? buffer.Slice(bytesWritten, leftToWrite)
                    : buffer;

                wcs.Write(memory.Span);

                bytesWritten += leftToWrite;

                _writeChunkStreamWriteBytes += leftToWrite;
            }
            else
            {
                var memory = buffer.Slice(bytesWritten, availableInStream);

                wcs.Write(memory.Span);

                _writeChunkStreamWriteBytes += availableInStream;

                FlushWriteStream(owner, executionOptions);

                bytesWritten += availableInStream;
            }
        }
    }

    private void WriteToWriteStream(
        GlobalState owner,
        ExecutionOptions executionOptions,
        byte[] buffer,
        int offset,
        int count)
    {
        // AsMemory checks offset and count against the array, so an out-of-range pair throws
        // before any byte is stored.
        WriteToWriteStream(owner, executionOptions, buffer.AsMemory(offset, count), default);
    }

    /// <summary>
    /// A full chunk is flushed before the byte is stored. A chunk filled byte by byte is therefore
    /// also held until the next byte or flush.
    /// </summary>
    private void WriteToWriteStream(GlobalState owner, ExecutionOptions executionOptions, byte value)
    {
        var wcs = GetWriteCacheStream(owner, executionOptions);

        var availableInStream = wcs.Capacity - _writeChunkStreamWriteBytes;

        const int memoryNeeed = 1;

        if (availableInStream < memoryNeeed)
        {
            FlushWriteStream(owner, executionOptions);
        }

        wcs.WriteByte(value);

        _writeChunkStreamWriteBytes += memoryNeeed;
    }

    /// <summary>
    /// The first read or write fixes the mode, and it never resets, so mixing reads and writes on
    /// one instance throws itgencdm001. Close and Dispose rely on this mode to decide whether to
    /// flush.
    /// </summary>
    private void _IntermixReadWrite(StreamMode modeToCheck)
    {
        if (_mode == StreamMode.None)
        {
            _mode = modeToCheck;
        }

        if (_mode != modeToCheck)
        {
            throw new DraritixSystemException(
                _owner,
                _executionOptions,
                "itgencdm001",
                $"Can't change mode from {_mode} to {modeToCheck}.",
                tableName: _tableName,
                partitionCode: _partitionCode);
        }
    }

    private enum StreamMode
    {
        None,

        Read,

        Write
    }
}

#pragma warning restore IDISP006
#pragma warning restore IDISP004
