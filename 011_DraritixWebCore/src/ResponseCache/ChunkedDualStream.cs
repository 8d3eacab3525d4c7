/*
 * Forwards every read, write and stream property to a wrapped primary stream, while written bytes
 * are also copied into a caller-supplied memory stream used as a fixed-size chunk buffer. When
 * that buffer's capacity is reached, or on flush, close or dispose, the buffered bytes are handed
 * to the ChunkWritten handler with an increasing sequence number. _bufferedCount and
 * _sequenceNumber are the state shared by the write paths and FlushWriteBuffer. Reads, copies and
 * seeks never touch the secondary buffer.
 */
using Draritix.Basics;

using System;
using System.IO;
using System.Threading.Tasks;
using System.IO.Compression;
using System.Threading;

namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Stream that passes all operations to a primary stream and additionally collects written data
/// in a secondary memory stream, handing it out in chunks of at most the capacity of that memory stream.
/// </summary>
public class ChunkedDualStream : Stream
{
  /// <summary>
  /// Receives each completed chunk as sequence number, byte array, offset and count; it is set to
  /// null on synchronous dispose, which stops further delivery.
  /// </summary>
  public ChunkedDualStreamWriteHandler ChunkWritten;

  private readonly GlobalState _owner;
  private readonly ExecutionOptions _executionOptions;

  private readonly Stream _primaryStream;
  /// <summary>
  /// Its Capacity fixes the maximum chunk size; its Position is reset to zero after each chunk so
  /// the next chunk overwrites the same bytes.
  /// </summary>
  private MemoryStream _secondaryStream;

  /// <summary>
  /// Number of valid bytes currently in the secondary stream, from its start; this, not the
  /// stream's Length, is the count passed to the handler.
  /// </summary>
  private int _bufferedCount;
  /// <summary>
  /// Starts at zero and is incremented after each delivered chunk, so handlers can order chunks.
  /// </summary>
  private int _sequenceNumber;

  public ChunkedDualStream(GlobalState owner, ExecutionOptions executionOptions, Stream stream, MemoryStream secondaryStream, ChunkedDualStreamWriteHandler chunkWritten)
  {
    _owner = owner;
    _executionOptions = executionOptions;

    _primaryStream = stream;

    _secondaryStream = secondaryStream;

    if (chunkWritten != null)
    {
      ChunkWritten = chunkWritten;
    }
  }

  public override bool CanRead
  {
    get { return _primaryStream.CanRead; }
  }

  public override bool CanSeek
  {
    get { return false; }
  }

  public override bool CanWrite
  {
    get { return _primaryStream.CanWrite; }
  }

  public override long Length
  {
    get { return _primaryStream.Length; }
  }

  public override long Position
  {
    get { return _primaryStream.Position; }
    set { _primaryStream.Position = value; }
  }

  public override bool CanTimeout
  {
    get { return _primaryStream.CanTimeout; }
  }

  public override int ReadTimeout
  {
    get { return _primaryStream.ReadTimeout; }
    set { _primaryStream.ReadTimeout = value; }
  }

  public override int WriteTimeout
  {
    get { return _primaryStream.WriteTimeout; }
    set { _primaryStream.WriteTimeout = value; }
  }

  public override void Close()
  {
    _primaryStream.Close();

    // Any partial chunk is delivered after the primary stream is closed.
    FlushWriteBuffer();
  }

  public override void CopyTo(Stream destination, int bufferSize)
  {
    _primaryStream.CopyTo(destination, bufferSize);
  }

  public override Task CopyToAsync(Stream destination, int bufferSize, CancellationToken cancellationToken)
  {
    return _primaryStream.CopyToAsync(destination, bufferSize, cancellationToken);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      _primaryStream.Dispose();
    }

    FlushWriteBuffer();

    // Clearing the handler means any later FlushWriteBuffer call buffers nothing to anyone.
    ChunkWritten = null;
  }

  public override async ValueTask DisposeAsync()
  {
    await _primaryStream.DisposeAsync();

    FlushWriteBuffer();
  }

  public override bool Equals(object obj)
  {
    return _primaryStream.Equals(obj);
  }

  public override async Task FlushAsync(CancellationToken cancellationToken)
  {
    var flushTask = _primaryStream.FlushAsync(cancellationToken);
    // The continuation runs whether the primary flush succeeded or failed; awaiting flushTask
    // afterwards rethrows any exception from the primary flush.
    await flushTask.ContinueWith(FlushWriteBuffer);
    await flushTask;
  }

  public override int GetHashCode()
  {
    return _primaryStream.GetHashCode();
  }

  [Obsolete]
  public override object InitializeLifetimeService()
  {
    return _primaryStream.InitializeLifetimeService();
  }

  public override string ToString()
  {
    return _primaryStream.ToString();
  }

  public override void Flush()
  {
    _primaryStream.Flush();
    FlushWriteBuffer();
  }

  // Read operations only use the primary stream.

  public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
  {
    return _primaryStream.BeginRead(buffer, offset, count, callback, state);
  }

  public override int EndRead(IAsyncResult asyncResult)
  {
    return _primaryStream.EndRead(asyncResult);
  }

  public override int Read(Span<byte> buffer)
  {
    return _primaryStream.Read(buffer);
  }

  public override int ReadByte()
  {
    return _primaryStream.ReadByte();
  }


  public override int Read(byte[] buffer, int offset, int count)
  {
    return _primaryStream.Read(buffer, offset, count);
  }


  public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
  {
    return await _primaryStream.ReadAsync(buffer, offset, count, cancellationToken);
  }

  public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
  {
    return await _primaryStream.ReadAsync(buffer, cancellationToken);
  }

  public override long Seek(long offset, SeekOrigin origin)
  {
    // Seeking is refused because chunks are a strictly sequential copy of the written bytes.
    throw new DraritixSystemException(_owner, _executionOptions, "itgencdm025", "Cannot seek.");
  }

  // Write operations go to both streams.

  public override void SetLength(long value)
  {
    _primaryStream.SetLength(value);
  }

  public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
  {
    // Bytes are copied into the chunk buffer only when the primary write completes, before the
    // caller's callback runs.
    AsyncCallback function = delegate(IAsyncResult asyncResult)
    {
      WriteToChunkStreams(buffer, offset, count);
      callback?.Invoke(asyncResult);
    };

    return _primaryStream.BeginWrite(buffer, offset, count, function, state);
  }

  public override void EndWrite(IAsyncResult asyncResult)
  {
    _primaryStream.EndWrite(asyncResult);
  }

  public override void WriteByte(byte value)
  {
    // The chunk copy happens before the primary write, so bytes are buffered even if the primary
    // write then throws.
    WriteToChunkStreams(value);
    _primaryStream.WriteByte(value);
  }

  public override void Write(ReadOnlySpan<byte> buffer)
  {
    WriteToChunkStreams(buffer);
    _primaryStream.Write(buffer);
  }

  public override void Write(byte[] buffer, int offset, int count)
  {
    WriteToChunkStreams(buffer, offset, count);
    _primaryStream.Write(buffer, offset, count);
  }

  public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
  {
    WriteToChunkStreams(buffer, offset, count);
    return _primaryStream.WriteAsync(buffer, offset, count, cancellationToken);
  }

  public override ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
  {
    WriteToChunkStreams(buffer, cancellationToken);
    return _primaryStream.WriteAsync(buffer, cancellationToken);
  }

  // Auxiliary

  private void FlushWriteBuffer()
  {
    if (_bufferedCount > 0)
    {
      // ToArray copies the stream's whole Length, which may exceed _bufferedCount after earlier
      // larger chunks; the handler must use the count argument.
      var buffer = _secondaryStream.ToArray();
      _secondaryStream.Position = 0;
      // The sequence number is used and then incremented, so the first chunk is numbered 0.
      ChunkWritten?.Invoke(_sequenceNumber++, buffer, 0, _bufferedCount);

      _bufferedCount = 0;
    }
  }

  private void WriteToChunkStreams(ReadOnlySpan<byte> buffer)
  {
    var processed = 0;
    while (processed < buffer.Length)
    {
      // Write in chunks of at most the capacity of the secondary stream.
      var available = _secondaryStream.Capacity - _bufferedCount;
      var remaining = buffer.Length - processed;
      // Example with capacity 4, 3 bytes buffered and 6 written: 1 byte fills the buffer and is
      // flushed, then 4 bytes are flushed, then the last byte stays buffered with _bufferedCount
      // 1.
      if (available >= remaining)
      {
        _secondaryStream.Write(processed > 0 ? buffer.Slice(processed, remaining) : buffer);

        processed += remaining;
        _bufferedCount += remaining;
      }
      else
      {
        // When the buffer is already full, available is zero, the slice is empty and the loop only
        // flushes.
        var chunk = buffer.Slice(processed, available);
        _secondaryStream.Write(chunk);

        processed += available;
        _bufferedCount += available;

        // Flushing resets _bufferedCount, so the next iteration sees the full capacity again.
        FlushWriteBuffer();
      }
    }
  }

  /// <summary>
  /// Same splitting as the span overload; the cancellation token is not consulted.
  /// </summary>
  private void WriteToChunkStreams(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken)
  {
    var processed = 0;
    while (processed < buffer.Length)
    {
      // Write in chunks of at most the capacity of the secondary stream.
      var available = _secondaryStream.Capacity - _bufferedCount;
      var remaining = buffer.Length - processed;
      if (available >= remaining)
      {
        var segment = processed > 0 ? buffer.Slice(processed, remaining) : buffer;
        _secondaryStream.Write(segment.Span);

        processed += remaining;
        _bufferedCount += remaining;
      }
      else
      {
        var segment = buffer.Slice(processed, available);
        _secondaryStream.Write(segment.Span);

        processed += available;
        _bufferedCount += available;

        FlushWriteBuffer();
      }
    }
  }

  private void WriteToChunkStreams(byte[] buffer, int offset, int count)
  {
    // AsMemory validates offset and count against the array before any byte is buffered.
    WriteToChunkStreams(buffer.AsMemory(offset, count), default);
  }

  private void WriteToChunkStreams(byte value)
  {
    var available = _secondaryStream.Capacity - _bufferedCount;
    var remaining = 1;
    // Unlike the span overloads, a single byte flushes before writing when the buffer is full, so
    // a chunk is delivered only once another byte arrives.
    if (available < remaining)
    {
      FlushWriteBuffer();
    }

    _secondaryStream.WriteByte(value);

    _bufferedCount += remaining;
  }

  /// <summary>
  /// Signature matching Task.ContinueWith, used by FlushAsync.
  /// </summary>
  private void FlushWriteBuffer(Task _)
  {
    FlushWriteBuffer();
  }
}
