using Draritix.Basics;

using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Processes chunks of data.
/// </summary>
public class ChunkedStream
    : Stream
{
    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;

    private readonly MemoryStream _secondaryStream;
    private int _chunkPosition;

    private int _chunkCounter;

    /// <summary>
    /// Handler executed to write a chunk.
    /// </summary>
    public ChunkedStreamWriteHandler ChunkWritten;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="owner">The state</param>
    /// <param name="executionOptions">The execution options</param>
    /// <param name="secondaryStream">The target stream.</param>
    /// <param name="chunkWritten">The write handler.</param>
    public ChunkedStream(
        GlobalState                    owner
        , ExecutionOptions             executionOptions
        , MemoryStream                 secondaryStream
        , ChunkedStreamWriteHandler    chunkWritten
        )
    {
        _owner = owner;
        _executionOptions = executionOptions;
        _secondaryStream = secondaryStream;

        // A null argument leaves the handler null; the public field may still be assigned after
        // construction.
        if (chunkWritten != null)
        {
            ChunkWritten = chunkWritten;
        }
    }

    /// <inheritdoc cref="Stream"/>
    public override bool CanRead => false;

    /// <inheritdoc cref="Stream"/>
    public override bool CanSeek => false;

    /// <inheritdoc cref="Stream"/>
    public override bool CanWrite => true;

    /// <inheritdoc cref="Stream"/>
    public override long Length => _secondaryStream.Length;

    /// <inheritdoc cref="Stream"/>
    public override long Position
    {
        get => _secondaryStream.Position;
        // Setting Position moves the secondary stream without changing _chunkPosition, so chunk
        // boundaries still follow bytes written, not position.
        set => _secondaryStream.Position = value;
    }

    /// <inheritdoc cref="Stream"/>
    public override void Close()
    {
        Flush();
    }

    /// <inheritdoc cref="Stream"/>
    protected override void Dispose(bool disposing)
    {
        // Pending bytes are emitted as the final partial chunk before the handler is detached;
        // base disposal is not called here.
        Flush();

        // Disconnect from external resources.
        ChunkWritten = null;
    }

    /// <inheritdoc cref="Stream"/>
    public override ValueTask DisposeAsync()
    {
        Flush();

        // Flush runs first, so the partial chunk is emitted before base disposal, which calls
        // Dispose(true) and flushes again with nothing left.
        return base.DisposeAsync();
    }

    /// <inheritdoc cref="Stream"/>
    public override Task FlushAsync(CancellationToken cancellationToken)
    {
        // Writing is synchronous into memory, so the async variants complete immediately and
        // ignore the token.
        Flush();

        return Task.CompletedTask;
    }

    /// <inheritdoc cref="Stream"/>
    public override void Flush()
    {
        // An empty buffer produces no chunk, so repeated Flush, Close and Dispose calls are
        // harmless and never emit zero-length chunks.
        if (_chunkPosition > 0)
        {
            // ToArray returns the whole underlying content up to Length, which may exceed
            // _chunkPosition after a rewind; the callback is told to use only the first
            // _chunkPosition bytes.
            var chunk = _secondaryStream.ToArray();

            // Rewinding instead of clearing keeps Capacity fixed, so the next chunk overwrites the
            // same bytes and each full chunk has exactly Capacity bytes.
            _secondaryStream.Position = 0L;

            // The counter advances even when no handler is attached, so chunk numbers stay dense
            // from zero in write order; a null handler silently drops the chunk.
            ChunkWritten?.Invoke(_chunkCounter++, chunk, 0, _chunkPosition);

            // Reset only after the callback, so if the handler throws, the same bytes are offered
            // again on the next flush.
            _chunkPosition = 0;
        }
    }

    /// <inheritdoc cref="Stream"/>
    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new DraritixSystemException(
            _owner
            , _executionOptions
            , "itgencsm002"
            , "Cannot read."
        );
    }

    /// <inheritdoc cref="Stream"/>
    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new DraritixSystemException(
            _owner
            , _executionOptions
            , "itgencsm001"
            , "Cannot seek."
        );
    }

    /// <inheritdoc cref="Stream"/>
    public override void SetLength(long value)
    {
        // Changes the secondary stream only; _chunkPosition and Capacity-based chunk sizing are
        // unaffected.
        _secondaryStream
            .SetLength(value);
    }

    /// <inheritdoc cref="Stream"/>
    public override void WriteByte(byte value)
    {
        WriteProgressive(value);
    }

    /// <inheritdoc cref="Stream"/>
    public override void Write(ReadOnlySpan<byte> buffer)
    {
        WriteProgressive(buffer);
    }

    /// <inheritdoc cref="Stream"/>
    public override void Write(byte[] buffer, int offset, int count)
    {
        WriteProgressive(buffer, offset, count);
    }

    /// <inheritdoc cref="Stream"/>
    public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
    {
        WriteProgressive(buffer, offset, count);

        return Task.CompletedTask;
    }

    /// <inheritdoc cref="Stream"/>
    public override ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = new CancellationToken())
    {
        WriteProgressive(buffer, cancellationToken);

        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// Part for progressive writing.
    /// </summary>
    /// <param name="buffer">The buffer to write.</param>
    private void WriteProgressive(ReadOnlySpan<byte> buffer)
    {
        var pos = 0;

        while (pos < buffer.Length)
        {
            // Capacity is the chunk size; with capacity 4096, _chunkPosition 4000 and 300 bytes to
            // write, 96 bytes fill the chunk, it is flushed, and 204 start the next one.
            var remainingBufferCapacity = _secondaryStream.Capacity - _chunkPosition;
            var remainingDataToWrite    = buffer.Length - pos;

            // Enough space for 'buffer' in 'secondaryStream' accounting for current position?
            if (remainingBufferCapacity >= remainingDataToWrite)
            {
                // Avoids slicing when the whole input fits on the first pass.
                var sliceToUse = pos > 0 ? buffer.Slice(pos, remainingDataToWrite) : buffer;

                _secondaryStream
                    .Write(sliceToUse);

                pos             += remainingDataToWrite;
                _chunkPosition  += remainingDataToWrite;
            }
            else
            {
                // Takes exactly the room left so the chunk ends full before flushing; when
                // remainingBufferCapacity is zero this writes nothing and only flushes.
                var lastBufferPart = buffer.Slice(pos, remainingBufferCapacity);

                _secondaryStream
                    .Write(lastBufferPart);

                pos += remainingBufferCapacity;
                _chunkPosition += remainingBufferCapacity;

                // Space in 'secondaryStream' exhausted, so flush chunk.
                Flush();
            }
        }
    }

    /// <summary>
    /// Part for progressive writing.
    /// </summary>
    /// <param name="buffer">The buffer to write.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    private void WriteProgressive(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken)
    {
        var pos = 0;

        while (pos < buffer.Length)
        {
            var remainingBufferCapacity = _secondaryStream.Capacity - _chunkPosition;
            var remainingDataToWrite    = buffer.Length - pos;

            // Enough space for 'buffer' in 'secondaryStream' accounting for current position?
            if (remainingBufferCapacity >= remainingDataToWrite)
            {
                var sliceToUse = pos > 0 ? buffer.Slice(pos, remainingDataToWrite) : buffer;

                _secondaryStream
                    .Write(sliceToUse.Span);

                pos             += remainingDataToWrite;
                _chunkPosition  += remainingDataToWrite;
            }
            else
            {
                var lastBufferPart = buffer.Slice(pos, remainingBufferCapacity);

                _secondaryStream
                    .Write(lastBufferPart.Span);

                pos += remainingBufferCapacity;
                _chunkPosition += remainingBufferCapacity;

                // Space in 'secondaryStream' exhausted, so flush chunk.
                Flush();
            }
        }
    }

    /// <summary>
    /// Part for progressive writing.
    /// </summary>
    /// <param name="buffer">The buffer to write.</param>
    /// <param name="offset">The offset to the buffer.</param>
    /// <param name="count">The maximum number of characters to write.</param>
    private void WriteProgressive(byte[] buffer, int offset, int count)
    {
        // AsMemory validates offset and count against the array and throws for out-of-range values
        // before anything is written.
        WriteProgressive(buffer.AsMemory(offset, count), default);
    }

    /// <summary>
    /// Part for progressive writing.
    /// </summary>
    /// <param name="value">The buffer to write.</param>
    private void WriteProgressive(byte value)
    {
        var remainingBufferCapacity = _secondaryStream.Capacity - _chunkPosition;
        const int remainingDataToWrite = 1;

        // Flushes before writing rather than after, so a full chunk is only emitted once a further
        // byte arrives or the stream is flushed.
        if (remainingBufferCapacity < remainingDataToWrite)
        {
            // Space in 'secondaryStream' exhausted, so flush chunk.
            Flush();
        }

        _secondaryStream
            .WriteByte(value);

        _chunkPosition  += remainingDataToWrite;
    }
}
