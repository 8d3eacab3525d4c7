/*
 * Presents numbered byte chunks as a forward-only stream. Writes fill a fixed buffer of ChunkSize
 * bytes, and each full or flushed buffer goes to the WriteChunk callback of
 * ChunkedDiskCacheStreamConfig as WriteChunkData numbered from 0. Reads request ReadChunkData
 * numbered from 0 through ReadChunk until it returns null or an empty array. The first read or
 * write fixes the instance's direction through EnsureMode. Bytes copied out by reads also pass
 * through a 4096-byte ring that GetLastAsText turns into text, and read failures carry position
 * details in the exception's Data.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Data.Providers.ExactOnline;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Stream which uses an intermediate disk cache to ensure no huge amount of memory is used when writing/reading data. 
    /// </summary>
    /// <remarks>Ensure to not use this stream directly for writing but wrap it in a deflate stream.</remarks>
    public class ChunkedDiskCacheStream
      : Stream
    {
        /// <summary>
        /// Ring buffer of the most recently read bytes. RememberByte fills it and GetLastAsText
        /// unrolls it in order; no write path adds to it, so it only reflects data read back.
        /// </summary>
        private readonly byte[] lastBytesBuffer = new byte[4096];

        /// <summary>
        /// Used only for exceptions, trace output and the exception-tagging calls, not for chunk
        /// handling.
        /// </summary>
        private Basics.GlobalState owner;
        private Basics.ExecutionOptions executionOptions;

        /// <summary>
        /// Holds the chunk size and the read and write callbacks. Dispose(bool) sets it to null,
        /// after which CanRead and CanWrite report false and the chunk callbacks are no longer
        /// reached.
        /// </summary>
        private ChunkedDiskCacheStreamConfig config;

        /// <summary>
        /// Starts as Undetermined, the enum's default, and is fixed by the first read or write
        /// through EnsureMode.
        /// </summary>
        private StreamMode
          streamMode
          ;

        /// <summary>
        /// Created lazily by GetWriteStream over a fixed array, so its Capacity is exactly
        /// ChunkSize. It is reused for every chunk, with its Position reset to 0 after each flush.
        /// </summary>
        private MemoryStream writeStream;

        /// <summary>
        /// Number of bytes buffered since the last flush. It tracks writeStream.Position, and
        /// FlushWriteStream checks it to decide whether a chunk is pending.
        /// </summary>
        private int bytesInWriteStream;
        /// <summary>
        /// Number given to the next chunk handed to WriteChunk. FlushWriteStream post-increments
        /// it, so chunks are numbered 0, 1, 2 in write order.
        /// </summary>
        private int nextWriteChunkNumber;

        /// <summary>
        /// Chunk last returned by ReadChunk, or null before the first load and after the callback
        /// signals the end. currentReadChunkPosition is the index of the next unread byte in it.
        /// </summary>
        private byte[] currentReadChunk;
        private int
          currentReadChunkPosition;

        /// <summary>
        /// Number passed in the next ReadChunkData. It advances on every callback that returns,
        /// including one that returns no data, so reading again after the end asks for ever higher
        /// numbers.
        /// </summary>
        private int nextReadChunkNumber;

        private const int LastBytesBufferSize = 4096;
        /// <summary>
        /// Index in lastBytesBuffer where the next remembered byte goes. It wraps to 0 at 4096, so
        /// once the buffer has filled it also marks the oldest byte.
        /// </summary>
        private int lastBytesPosition;
        /// <summary>
        /// How many slots of lastBytesBuffer hold data. It grows with lastBytesPosition until it
        /// reaches 4096 and then stays there.
        /// </summary>
        private int lastBytesCount;

        /// <summary>
        /// Creates a chunked disk cache stream.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="config">Configuration of the chunks.</param>
        public ChunkedDiskCacheStream(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, ChunkedDiskCacheStreamConfig config)
        {
            // The chunk size and both callbacks come from the configuration, so a missing one is
            // rejected here with the owner and options attached to the exception.
            if (config == null)
            {
                throw new Basics.DraritixSystemException(owner, executionOptions, "itgencdm002", "Missing configuration.");
            }

            this.owner = owner;
            this.executionOptions = executionOptions;
            this.config = config;

            // Traces the configured chunk size once per instance. The size itself is only used
            // later, when the first write creates the buffer.
            Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Created chunked disk cache stream with chunk size of {this.config.ChunkSize:N0} bytes.", "itgencdm003");
        }

        /// <summary>Gets a value indicating whether the current stream supports reading.</summary>
        /// <returns>true if the stream supports reading; otherwise, false.</returns>
        public override bool CanRead { get => config?.ReadChunk != null; }
        /// <summary>Gets a value indicating whether the current stream supports seeking.</summary>
        /// <returns>true if the stream supports seeking; otherwise, false.</returns>
        public override bool CanSeek { get => false; }
        /// <summary>Gets a value indicating whether the current stream supports writing.</summary>
        /// <returns>true if the stream supports writing; otherwise, false.</returns>
        public override bool CanWrite { get => config?.WriteChunk != null; }
        /// <summary>
        /// Gets the length in bytes of the stream.
        /// </summary>
        /// <returns>A long value representing the length of the stream in bytes.</returns>
        /// <exception cref="NotSupportedException">A class derived from Stream does not support seeking.</exception>
        public override long Length => throw new NotSupportedException();

        /// <summary>
        /// Stores one byte in the ring. Example: after 4100 bytes have been read, slots 0–3 hold
        /// the last four, lastBytesPosition is 4 and lastBytesCount is 4096.
        /// </summary>
        private void RememberByte(byte d)
        {
            lastBytesBuffer[lastBytesPosition] = d;
            ++lastBytesPosition;

            if (lastBytesPosition >= lastBytesCount)
            {
                lastBytesCount = lastBytesPosition;
            }

            // The wrap comes after the increment, so the position never indexes past slot 4095.
            if (lastBytesPosition >= LastBytesBufferSize)
            {
                lastBytesPosition = 0;
            }
        }

        /// <summary>
        /// Feeds every byte through RememberByte one at a time, keeping the ring's position and
        /// count rules in one place.
        /// </summary>
        private void RememberBytes(Span<byte>
           d)
        {
            if (d != null)
            {
            foreach (var i in d)
            {
                this.RememberByte(i);
            }
          }
        }

        private void RememberBytes(ReadOnlySpan<byte>
           d)
        {
            if (d != null)
            {
            foreach (var i in d)
            {
                this.RememberByte(i);
            }
          }
        }

        /// <summary>
        /// ToArray copies the memory into a new array before the bytes are remembered. The
        /// byte-array and Memory read paths use this overload.
        /// </summary>
        private void RememberBytes(ReadOnlyMemory<byte>
           d)
        {
            foreach (var i in d.ToArray())
            {
                this.RememberByte(i);
            }
        }

        /// <summary>
        /// Gets the last transferred bytes in UTF8-encoding.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>String with the last bytes that are transferred.</returns>
        public string GetLastAsText(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            byte[] lastBytes;
            int offset = 0;

            // Once lastBytesCount has reached 4096, the ring has wrapped or is exactly full, so
            // the oldest byte sits at lastBytesPosition. The tail from there is copied first and
            // the head after it. Example: with position 4, slots 4–4095 go to 0–4091, then slots
            // 0–3 go to 4092–4095.
            if (lastBytesCount >= LastBytesBufferSize)
            {
                lastBytes = new byte[LastBytesBufferSize];

                Array.Copy(lastBytesBuffer, lastBytesPosition, lastBytes, offset, LastBytesBufferSize - lastBytesPosition);
                offset = LastBytesBufferSize - lastBytesPosition;

                Array.Copy(lastBytesBuffer, 0, lastBytes, offset, lastBytesPosition);
            }
            else
            {
                // Before the ring fills, lastBytesPosition equals lastBytesCount and the bytes sit
                // in order from slot 0, so a plain prefix copy is enough. With nothing read yet,
                // the array is empty and decoding gives an empty string.
                lastBytes = new byte[lastBytesPosition];

                Array.Copy(lastBytesBuffer, 0, lastBytes, offset, lastBytesPosition);
            }

            // Decoding falls back in steps: first the whole array, then without its first byte,
            // then without its first and last byte. Only when every decode throws does the result
            // become hexadecimal text from Basics.Encryption.ByteArrayToHex.
            try
            {
                return System.Text.Encoding.UTF8.GetString(lastBytes);
            }
            catch (Exception)
            {
                try
                {
                    return System.Text.Encoding.UTF8.GetString(lastBytes, 1, lastBytes.Length - 1 /* Remove Byte Order Mark */);
                }
                catch (Exception)
                {
                    try
                    {
                        return System.Text.Encoding.UTF8.GetString(lastBytes, 1, lastBytes.Length - 2 /* Remove Byte Order Mark + 1 */);
                    }
                    catch (Exception)
                    {
                        return Basics.Encryption.ByteArrayToHex(owner, executionOptions, lastBytes);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the position within the current stream.
        /// </summary>
        /// <returns>The current position within the stream.</returns>
        public override long Position
        {
            // Position is unsupported in both directions: data arrives as callback chunks, and no
            // overall offset is kept.
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Gets a value indicating whether the stream supports timeouts.
        /// </summary>
        /// <returns>Always returns false.</returns>
        public override bool CanTimeout { get => false; }

        /// <summary>
        /// Stream does not support read timeouts.
        /// </summary>
        /// <returns>current read timeout.</returns>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        public override int ReadTimeout
        {
            get => throw new InvalidOperationException();
            set => throw new InvalidOperationException();
        }

        /// <summary>
        /// Stream does not support write timeouts.
        /// </summary>
        /// <returns>current write timeout.</returns>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        public override int WriteTimeout
        {
            get => throw new InvalidOperationException();
            set => throw new InvalidOperationException();
        }

        /// <summary>
        /// Method Close
        /// </summary>
        public override void Close()
        {
            // Only a write-mode stream has buffered bytes to push out, and a partly filled buffer
            // becomes the last, shorter chunk. Unlike Dispose(bool), this leaves config and the
            // read state intact.
            if (streamMode == StreamMode.Write)
            {
                this.FlushWriteStream();
            }

            // Do not destroy as stream can be read afterwards.
        }

        /// <summary>
        /// Method Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Stream.Dispose() calls Close, and the Close override here does not call
            // Dispose(bool), so within this class this method is reached through DisposeAsync.
            // Flushing must come before config is cleared, because FlushWriteStream reaches
            // WriteChunk through config.
            if (streamMode == StreamMode.Write)
            {
                this.FlushWriteStream();
            }

            // With config null, ReadNextChunk gets no data, so any later read that needs a new
            // chunk reports the end of the stream.
            config = null;
            currentReadChunk = null;
        }

        /// <summary>
        /// Method DisposeAsync
        /// </summary>
        /// <returns></returns>
        public override ValueTask DisposeAsync()
        {
            // Runs synchronously. Dispose(bool) does not look at its flag, so passing false has
            // the same effect as true.
            this.Dispose(false);

            return ValueTask.CompletedTask;
        }

        /// <summary>
        /// Method FlushAsync
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override Task FlushAsync(CancellationToken cancellationToken)
        {
            // Pushes any buffered bytes out as a chunk even when it is not full, so each flush can
            // produce a chunk shorter than ChunkSize under its own number. In read mode nothing is
            // buffered and this does nothing.
            this.FlushWriteStream();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Method Flush
        /// </summary>
        public override void Flush()
        {
            this.FlushWriteStream();
        }

        /// <summary>
        /// Method Seek
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="origin"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException">Class does not support this method.</exception>
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Method SetLength
        /// </summary>
        /// <param name="value"></param>
        /// <exception cref="NotSupportedException">Class does not support this method.</exception>
        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Method Read
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public override int Read(Span<byte>
          buffer)
        {
            // Every read entry point goes through EnsureMode first, so a read after any write on
            // this instance throws rather than mixing directions.
            this.EnsureMode(StreamMode.Read);

            return ReadFromReadStream(buffer);
        }

        /// <summary>
        /// Method ReadAsync
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override ValueTask<int> ReadAsync(Memory<byte>
          buffer, CancellationToken cancellationToken = new CancellationToken())
        {
            this.EnsureMode(StreamMode.Read);

            // The read completes synchronously, and its result is wrapped in an already completed
            // task.
            return ValueTask.FromResult(ReadFromReadStream(buffer));
        }

        /// <summary>
        /// Method ReadByte
        /// </summary>
        /// <returns></returns>
        public override int ReadByte()
        {
            this.EnsureMode(StreamMode.Read);

            return ReadByteFromReadStream();
        }

        /// <summary>
        /// Method Read
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns>Bytes read.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // On failure, the caller's buffer length, offset and count are attached to the
            // exception's Data. The bare throw then rethrows the same exception with its original
            // stack trace.
            try
            {
                this.EnsureMode(StreamMode.Read);

                return ReadFromReadStream(buffer, offset, count);
            }
            catch (Exception x)
            {
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-buffer-size", buffer?.Length);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-offset", offset);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-count", count);

                throw;
            }
        }

        /// <summary>
        /// Method ReadAsync
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            this.EnsureMode(StreamMode.Read);

            return Task.FromResult(ReadFromReadStream(buffer, offset, count));
        }

        /// <summary>
        /// Copies up to count bytes into buffer from offset onward, pulling a new chunk from
        /// ReadChunk each time the current one runs out. It returns fewer than count only when the
        /// callback signals the end. Example: a 10-byte chunk with 6 already read and count 8 gives
        /// 4 bytes copied, the next 10-byte chunk loaded, 4 more copied, position left at 4, and a
        /// result of 8.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private int ReadFromReadStream(byte[] buffer, int offset, int count)
        {
            // Bytes already copied into the caller's buffer; it is also the distance past offset
            // where the next copy lands.
            int read = 0;

            try
            {
                while (read < count)
                {
                    int available = currentReadChunk != null
                      ? currentReadChunk.Length - currentReadChunkPosition
                      : 0;

                    var needed = count - read;

                    // Enough available?
                    if (available >= needed)
                    {
                        // The current chunk covers the rest of the request, so this copy ends the
                        // call. If it ends exactly at the chunk's end, the next call finds 0
                        // available and loads the next chunk.
                        var source = currentReadChunk.AsMemory(currentReadChunkPosition, needed);
                        var target = buffer.AsMemory(offset + read, needed);

                        source.CopyTo(target);

                        read += needed;

                        currentReadChunkPosition += needed;
                        // Only bytes actually copied out are remembered, so GetLastAsText matches
                        // what callers received.
                        this.RememberBytes(source);

                        return count;
                    }

                    // If at least something available copy that.
                    if (available > 0)
                    {
                        // The chunk is drained here. Its position is not advanced because
                        // ReadNextChunk replaces the chunk and resets the position to 0.
                        var source = currentReadChunk.AsMemory(currentReadChunkPosition, available);
                        var target = buffer.AsMemory(offset + read, available);

                        source.CopyTo(target);
                        this.RememberBytes(source);

                        read += available;

                        // A zero length means ReadChunk returned null or an empty array. That
                        // counts as the end of data, so the partial count is returned.
                        if (0 == ReadNextChunk())
                        {
                            // No new available.
                            return read;
                        }

                        continue;
                    }

                    // No chunk loaded.
                    if (0 == ReadNextChunk())
                    {
                        // Success as nothing new available.
                        return read;
                    }
                }

                // Reached only when count is 0 or less: the loop never runs then, and no chunk is
                // loaded.
                return read;
            }
            catch (Exception x)
            {
                // The read count is added alongside the arguments, showing how many bytes had
                // already reached the buffer before the failure.
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-buffer-size", buffer?.Length);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-offset", offset);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-count", count);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-written", read);

                throw;
            }
        }

        /// <summary>
        /// Returns the next byte as a value from 0 to 255, loading a new chunk when the current one
        /// is used up. It returns -1 when ReadChunk signals the end.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private int ReadByteFromReadStream()
        {
            int available = 0;

            try
            {
                available = currentReadChunk != null
                  ? currentReadChunk.Length - currentReadChunkPosition
                  : 0;

                // At least one byte available.
                if (0 == available)
                {
                    // As in the block reads, a null or empty chunk from the callback ends the
                    // stream here.
                    if (0 == ReadNextChunk())
                    {
                        // No more chunks so done.
                        return -1;
                    }

                    // After a successful load the position is 0, so available is the new chunk's
                    // full length.
                    available = currentReadChunk.Length - currentReadChunkPosition;
                }

                // Enough available?
                if (available > 0)
                {
                    var read = currentReadChunk[currentReadChunkPosition];

                    this.RememberByte(read);

                    currentReadChunkPosition++;

                    return read;
                }

                return -1;
            }
            catch (Exception x)
            {
                // available is recorded as it stood at the failure, which is 0 when the chunk load
                // itself threw.
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-byte-able", available);

                throw;
            }
        }

        /// <summary>
        /// Same loop as the byte-array overload, writing into a span whose length is the request
        /// size. bufferStreamCount stays 0, so each copy lands at index read of the buffer.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private int ReadFromReadStream(Span<byte>
          buffer)
        {
            int bufferStreamCount = 0;
            var count = buffer.Length;
            int read = 0;
            int able = 0;

            try
            {
                while (read < count)
                {
                    // When chunk exhausted or no chunk available.
                    if (currentReadChunk != null)
                    {
                        able = currentReadChunk.Length - currentReadChunkPosition;
                    }
                    else
                    {
                        able = 0;
                    }

                    var needed = count - read;

                    // Enough available?
                    if (able >= needed)
                    {
                        var source = currentReadChunk.AsSpan(currentReadChunkPosition, needed);
                        var target = buffer.Slice(bufferStreamCount + read, needed);

                        source.CopyTo(target);

                        this.RememberBytes(source);
                        read += needed;

                        currentReadChunkPosition += needed;

                        return count;
                    }

                    // If at least something available copy that.
                    if (able > 0)
                    {
                        var source = currentReadChunk.AsSpan(currentReadChunkPosition, able);
                        var target = buffer.Slice(bufferStreamCount + read, able);

                        source.CopyTo(target);

                        this.RememberBytes(source);

                        read += able;

                        if (0 == ReadNextChunk())
                        {
                            // No new available.
                            return read;
                        }

                        continue;
                    }

                    // No chunk loaded.
                    if (0 == ReadNextChunk())
                    {
                        // Success as nothing new available.
                        return read;
                    }
                }

                return read;
            }
            catch (Exception x)
            {
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-offset", bufferStreamCount);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-count", count);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-written", read);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-able", able);

                throw;
            }
        }

        /// <summary>
        /// Memory-based counterpart of the span overload, used by ReadAsync. The copies and
        /// RememberBytes calls go through Memory slices instead of spans.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private int ReadFromReadStream(Memory<byte>
          buffer)
        {
            int bufferStreamCount = 0;
            var count = buffer.Length;
            int read = 0;
            int able = 0;

            try
            {
                while (read < count)
                {
                    // When chunk exhausted or no chunk available.
                    if (currentReadChunk != null)
                    {
                        able = currentReadChunk.Length - currentReadChunkPosition;
                    }
                    else
                    {
                        able = 0;
                    }

                    var needed = count - read;

                    // Enough available?
                    if (able >= needed)
                    {
                        var source = currentReadChunk.AsMemory(currentReadChunkPosition, needed);
                        var target = buffer.Slice(bufferStreamCount + read, needed);

                        source.CopyTo(target);

                        this.RememberBytes(source);
                        read += needed;

                        currentReadChunkPosition += needed;

                        return count;
                    }

                    // If at least something available copy that.
                    if (able > 0)
                    {
                        var source = currentReadChunk.AsMemory(currentReadChunkPosition, able);
                        var target = buffer.Slice(bufferStreamCount + read, able);

                        source.CopyTo(target);

                        this.RememberBytes(source);

                        read += able;

                        if (0 == ReadNextChunk())
                        {
                            // No new available.
                            return read;
                        }

                        continue;
                    }

                    // No chunk loaded.
                    if (0 == ReadNextChunk())
                    {
                        // Success as nothing new available.
                        return read;
                    }
                }

                return read;
            }
            catch (Exception x)
            {
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-offset", bufferStreamCount);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-count", count);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-written", read);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-stream-able", able);

                throw;
            }
        }

        /// <summary>
        /// Fetches the chunk numbered nextReadChunkNumber from ReadChunk, makes it current with the
        /// position reset to 0, and returns its length. The number only advances after the callback
        /// returns, so a throwing callback leaves it unchanged and the exception is tagged with
        /// that number.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private int ReadNextChunk()
        {
            int chunkNumberWillRead = nextReadChunkNumber;

            try
            {
                var data = config?.ReadChunk?.Invoke(new ReadChunkData(chunkNumberWillRead));
                currentReadChunk = data;

                currentReadChunkPosition = 0;

                // Advances even when no data came back, so the next load asks for the following
                // number.
                nextReadChunkNumber++;

                return data != null
                  ? data.Length
                  : 0;
            }
            catch (Exception x)
            {
                // Attaching the chunk number lets a failing callback be matched to the chunk it
                // was asked for.
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-number", chunkNumberWillRead);

                throw;
            }
        }

        /// <summary>
        /// Allocates the chunk buffer on the first write only, so a stream used for reading never
        /// allocates ChunkSize bytes. A MemoryStream over a caller array cannot grow, which is why
        /// the write loops split data at Capacity.
        /// </summary>
        private MemoryStream GetWriteStream()
        {
            if (writeStream == null)
            {
                writeStream = new MemoryStream(new byte[config.ChunkSize]);
            }

            return writeStream;
        }

        /// <summary>
        /// Method WriteByte
        /// </summary>
        /// <param name="value"></param>
        public override void WriteByte(byte value)
        {
            // Every write entry point goes through EnsureMode first. Once writing has begun, reads
            // on this instance throw.
            this.EnsureMode(StreamMode.Write);

            this.WriteByteToWriteStream(value);
        }

        /// <summary>
        /// Method Write
        /// </summary>
        /// <param name="buffer"></param>
        public override void Write(ReadOnlySpan<byte>
          buffer)
        {
            this.EnsureMode(StreamMode.Write);

            this.WriteToWriteStream(buffer);
        }

        /// <summary>
        /// Method WriteAsync
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override ValueTask WriteAsync(ReadOnlyMemory<byte>
          buffer, CancellationToken cancellationToken = new CancellationToken())
        {
            this.EnsureMode(StreamMode.Write);

            // Synchronous: any chunk callback triggered by this write runs before the completed
            // ValueTask is returned.
            this.WriteToWriteStream(buffer, cancellationToken);

            return ValueTask.CompletedTask;
        }

        /// <summary>
        /// Method Write
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            this.EnsureMode(StreamMode.Write);

            this.WriteToWriteStream(buffer, offset, count);
        }

        /// <summary>
        /// Method WriteAsync
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            this.EnsureMode(StreamMode.Write);

            this.WriteToWriteStream(buffer, offset, count);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Hands the buffered bytes to WriteChunk as the next numbered chunk and rewinds the
        /// buffer. It does nothing when no bytes are buffered, so flushing twice, or flushing an
        /// empty stream, creates no empty chunk.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void FlushWriteStream()
        {
            var stream = writeStream;

            if (bytesInWriteStream > 0)
            {
                byte[] data;

                // The MemoryStream was built over a full array, so its Length is always ChunkSize
                // and Position is the number of bytes written. Example: ChunkSize 8 with 5 bytes
                // written gives Position 5, so only the first 5 bytes are sent; a full buffer is
                // sent whole.
                if (stream.Position == stream.Length)
                {
                    data = stream.ToArray();
                }
                else
                {
                    data = stream.ToArray().AsSpan().Slice(0, (int)stream.Position).ToArray();
                }

                // Rewinding lets the next chunk overwrite the same array. data is a separate array
                // made by ToArray, so the bytes passed to the callback are not overwritten.
                stream.Position = 0;

                // Numbering is post-incremented, so the first chunk handed to WriteChunk is 0 and
                // each flush uses the next number.
                config?.WriteChunk?.Invoke(new WriteChunkData(nextWriteChunkNumber++, data));

                bytesInWriteStream = 0;
            }
        }

        /// <summary>
        /// Splits the data across chunks: it fills the buffer up to Capacity, flushes, and repeats
        /// until every byte is written. Example: ChunkSize 8 with 5 buffered and 10 incoming: 3
        /// bytes fill the buffer, which is flushed as an 8-byte chunk, and the remaining 7 are
        /// buffered.
        /// </summary>
        private void WriteToWriteStream(ReadOnlySpan<byte>
           buffer)
        {
            var stream = this.GetWriteStream();

            int read = 0;

            while (read < buffer.Length)
            {
                var canWrite = stream.Capacity - bytesInWriteStream;
                var willWrite = buffer.Length - read;

                // A buffer filled exactly here is not flushed yet. It goes out on the next write,
                // Flush, Close or Dispose.
                if (canWrite >= willWrite)
                {
                    // Slicing is skipped when nothing has been written yet, since the whole buffer
                    // is then the remainder.
                    var dataToWrite = read > 0
                      ? buffer.Slice(read, willWrite)
                      : buffer;

                    stream.Write(dataToWrite);

                    read = read + willWrite;

                    bytesInWriteStream = bytesInWriteStream + willWrite;

                    continue;
                }

                // Write to current capacity.
                var dataChunk = buffer.Slice(read, canWrite);

                stream.Write(dataChunk);

                bytesInWriteStream = bytesInWriteStream + canWrite;

                // Flushing resets bytesInWriteStream to 0 and rewinds the buffer, so the next pass
                // has a full ChunkSize of room.
                FlushWriteStream();

                read = read + canWrite;
            }
        }

        /// <summary>
        /// Same splitting loop as the span overload, reached from WriteAsync and from the
        /// byte-array writes.
        /// </summary>
        private void WriteToWriteStream(ReadOnlyMemory<byte>
           buffer, CancellationToken cancellationToken)
        {
            var stream = this.GetWriteStream();

            int read = 0;

            while (read < buffer.Length)
            {
                var canWrite = stream.Capacity - bytesInWriteStream;
                var willWrite = buffer.Length - read;

                if (canWrite >= willWrite)
                {
                    var dataToWrite = read > 0
                      ? buffer.Slice(read, willWrite)
                      : buffer;

                    stream.Write(dataToWrite.Span);

                    read = read + willWrite;

                    bytesInWriteStream = bytesInWriteStream + willWrite;

                    continue;
                }

                // Write to current capacity.
                var dataChunk = buffer.Slice(read, canWrite);

                stream.Write(dataChunk.Span);

                bytesInWriteStream = bytesInWriteStream + canWrite;

                FlushWriteStream();

                read = read + canWrite;
            }
        }

        private void WriteToWriteStream(byte[] buffer, int offset, int count)
        {
            // AsMemory checks offset and count against the array and throws when they fall outside
            // it.
            this.WriteToWriteStream(buffer.AsMemory(offset, count), CancellationToken.None);
        }

        /// <summary>
        /// Flushes before the write rather than after, so a byte that exactly fills the buffer
        /// stays buffered until the next write or flush.
        /// </summary>
        private void WriteByteToWriteStream(byte value)
        {
            var stream = this.GetWriteStream();

            var canWrite = stream.Capacity - bytesInWriteStream;
            var willWrite = 1;

            if (canWrite < willWrite)
            {
                FlushWriteStream();
            }

            stream.WriteByte(value);

            bytesInWriteStream = bytesInWriteStream + willWrite;
        }

        /// <summary>
        /// Locks the stream into the direction of its first data call. A later call in the other
        /// direction throws an exception whose message names both the current and the requested
        /// mode.
        /// </summary>
        private void EnsureMode(StreamMode mode)
        {
            if (streamMode == StreamMode.Undetermined)
            {
                streamMode = mode;
            }

            if (streamMode != mode)
            {
                throw new Basics.DraritixSystemException(owner, executionOptions, "itgencdm001", $"Can't change mode from {streamMode} to {mode}.");
            }
        }

        /// <summary>
        /// Undetermined is declared first, so it is the value a new instance's field starts with.
        /// </summary>
        private enum StreamMode
        {
            Undetermined,
            Read,

            Write
        }
    }

    /// <summary>
    /// Configuration of a chunked disk cache stream.
    /// </summary>
    public class ChunkedDiskCacheStreamConfig
    {
        /// <summary>
        /// Get/Set ChunkSize
        /// </summary>
        public int ChunkSize { get; set; }
        /// <summary>
        /// Get/Set Context
        /// </summary>
        public string Context { get; set; }
        /// <summary>
        /// Get/Set ReadChunk
        /// </summary>
        public Func<ReadChunkData, byte[]> ReadChunk { get; set; }
        /// <summary>
        /// Get/Set WriteChunk
        /// </summary>
        public Action<WriteChunkData> WriteChunk { get; set; }
    }
    /// <summary>
    /// Request to read a chunk.
    /// </summary>
    public class ReadChunkData
    {
        /// <summary>
        /// The chunk number being requested. ReadNextChunk numbers requests from 0 in read order,
        /// the same numbering FlushWriteStream gives chunks when writing.
        /// </summary>
        private readonly int chunk;

        /// <summary>
        /// Creates a request to read a chunk.
        /// </summary>
        /// <param name="chunk"></param>
        public ReadChunkData(int chunk)
        {
            this.chunk = chunk;
        }

        /// <summary>
        /// Gets the Chunk.
        /// </summary>
        public int Chunk { get => chunk; }
    }
    /// <summary>
    /// Request to write a chunk.
    /// </summary>
    public class WriteChunkData
    {
        private readonly int chunk;
        /// <summary>
        /// The chunk's bytes: a new array from FlushWriteStream, sized to the buffered bytes and at
        /// most ChunkSize long.
        /// </summary>
        private readonly byte[] data;

        /// <summary>
        /// Creates a request to write a chunk.
        /// </summary>
        /// <param name="chunk"></param>
        /// <param name="data"></param>
        public WriteChunkData(int chunk, byte[] data)
        {
            this.chunk = chunk;
            this.data = data;
        }

        /// <summary>
        /// Gets the Chunk.
        /// </summary>
        public int Chunk { get => chunk; }
        /// <summary>
        /// Gets the Data.
        /// </summary>
        public byte[] Data { get => data; }
    }
}
