/*
 * Wraps another stream and forwards each operation to it, keeping running totals of bytes read and
 * written that are exposed through LengthRead and LengthWritten. The counters are updated with
 * Interlocked, so concurrent reads or writes do not lose increments. Read totals come from the
 * counts the inner stream returns, and write totals come from the requested buffer lengths.
 */
namespace Draritix.Web.Core;

public class TrackingStream : Stream
{
  /// <summary>
  /// Close and DisposeAsync close and dispose this stream as well, so the wrapper controls its
  /// lifetime.
  /// </summary>
  private readonly Stream _innerStream;
  /// <summary>
  /// Reads add the returned byte count, so an end-of-stream read that returns 0 leaves this total
  /// unchanged.
  /// </summary>
  private long _lengthRead = 0;
  private long _lengthWritten = 0;

  public TrackingStream(Stream stream)
  {
    _innerStream = stream;
  }

  public override bool CanRead => _innerStream.CanRead;

  public override bool CanSeek => _innerStream.CanSeek;

  public override bool CanWrite => _innerStream.CanWrite;

  public override long Length => _innerStream.Length;

  public override long Position
  {
    get
    {
      return _innerStream.Position;
    }
    set
    {
      _innerStream.Position = value;
    }
  }

  public override bool CanTimeout => _innerStream.CanTimeout;

  public override int ReadTimeout
  {
    get
    {
      return _innerStream.ReadTimeout;
    }
    set
    {
      _innerStream.ReadTimeout = value;
    }
  }

  public override int WriteTimeout
  {
    get
    {
      return _innerStream.WriteTimeout;
    }
    set
    {
      _innerStream.WriteTimeout = value;
    }
  }

  public override void Close()
  {
    _innerStream.Close();
  }

  public override ValueTask DisposeAsync()
  {
    return _innerStream.DisposeAsync();
  }

  /// <summary>
  /// Equality, hash code and string form are delegated to the inner stream.
  /// </summary>
  public override bool Equals(object obj)
  {
    return _innerStream.Equals(obj);
  }

  public override Task FlushAsync(CancellationToken cancellationToken)
  {
    return _innerStream.FlushAsync(cancellationToken);
  }

  public override int GetHashCode()
  {
    return _innerStream.GetHashCode();
  }

  [Obsolete]
  public override object InitializeLifetimeService()
  {
    return _innerStream.InitializeLifetimeService();
  }

  public override string ToString()
  {
    return _innerStream.ToString();
  }

  public override void Flush()
  {
    _innerStream.Flush();
  }

  /// <summary>
  /// Nothing is counted here; EndRead adds the bytes once the completed count is known.
  /// </summary>
  public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
  {
    return _innerStream.BeginRead(buffer, offset, count, callback, state);
  }

  public override int EndRead(IAsyncResult asyncResult)
  {
    int readCount = _innerStream.EndRead(asyncResult);

    _ = Interlocked.Add(ref _lengthRead, readCount);

    return readCount;
  }

  public override int Read(Span<byte> buffer)
  {
    int readCount = _innerStream.Read(buffer);

    _ = Interlocked.Add(ref _lengthRead, readCount);

    return readCount;
  }

  /// <summary>
  /// ReadByte returns -1 at end of stream, and that case is not counted.
  /// </summary>
  public override int ReadByte()
  {
    int result = _innerStream.ReadByte();

    if (result >= 0)
    {
      Interlocked.Increment(ref _lengthRead);
    }

    return result;
  }

  public override int Read(byte[] buffer, int offset, int count)
  {
    int readCount = _innerStream.Read(buffer, offset, count);

    _ = Interlocked.Add(ref _lengthRead, readCount);

    return readCount;
  }

  public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
  {
    int readCount = await _innerStream.ReadAsync(buffer, offset, count, cancellationToken).ConfigureAwait(false);

    _ = Interlocked.Add(ref _lengthRead, readCount);

    return readCount;
  }

  public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
  {
    int readCount = await _innerStream.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);

    _ = Interlocked.Add(ref _lengthRead, readCount);

    return readCount;
  }

  public override long Seek(long offset, SeekOrigin origin)
  {
    return _innerStream.Seek(offset, origin);
  }

  public override void SetLength(long value)
  {
    _innerStream.SetLength(value);
  }

  /// <summary>
  /// Adds the requested count when the inner write completes, inside a wrapper callback that then
  /// invokes the caller's callback if one was given. EndWrite adds nothing more.
  /// </summary>
  public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
  {
    var trackedCallback = new AsyncCallback((result) =>
    {
      Interlocked.Add(ref _lengthWritten, count);

      callback?.Invoke(result);
    });

    return _innerStream.BeginWrite(buffer, offset, count, trackedCallback, state);
  }

  public override void EndWrite(IAsyncResult asyncResult)
  {
    _innerStream.EndWrite(asyncResult);
  }

  public override void WriteByte(byte value)
  {
    // Write paths add to the total before delegating, so the count includes the bytes handed over
    // even if the inner write then throws.
    Interlocked.Increment(ref _lengthWritten);

    _innerStream.WriteByte(value);
  }

  public override void Write(ReadOnlySpan<byte> buffer)
  {
    Interlocked.Add(ref _lengthWritten, buffer.Length);

    _innerStream.Write(buffer);
  }

  public override void Write(byte[] buffer, int offset, int count)
  {
    Interlocked.Add(ref _lengthWritten, count);

    _innerStream.Write(buffer, offset, count);
  }

  public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
  {
    // Counted when the call starts, not when the returned task finishes.
    _ = Interlocked.Add(ref _lengthWritten, count);

    return _innerStream.WriteAsync(buffer, offset, count, cancellationToken);
  }

  public override ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
  {
    _ = Interlocked.Add(ref _lengthWritten, buffer.Length);

    return _innerStream.WriteAsync(buffer, cancellationToken);
  }

  /// <summary>
  /// These are totals since construction; no member resets them.
  /// </summary>
  public long LengthRead => _lengthRead;

  public long LengthWritten => _lengthWritten;
}
