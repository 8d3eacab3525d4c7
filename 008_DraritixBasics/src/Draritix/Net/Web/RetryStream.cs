namespace Draritix.Net.Web
{
    using System;
    using System.IO;

    /// <summary>
    /// Read-only stream that wraps an inner stream and holds a disposable guard
    /// (typically an HttpContent) for the lifetime of the wrapper.
    /// 
    /// This is used when converting HTTP responses to stream-based result sets for ODBC/ADO.NET.
    /// Returning the original response stream would dispose the HttpContent too early, causing 
    /// ObjectDisposedException on subsequent reads. This wrapper ensures the HttpContent remains
    /// alive until the stream is actually disposed by the consumer.
    /// </summary>
    internal sealed class RetryStream : Stream
    {
        /// <summary>
        /// Owned by the wrapper and disposed with it.
        /// </summary>
        private readonly Stream inner;
        private readonly IDisposable guard;

        internal RetryStream(Stream inner, IDisposable guard)
        {
            this.inner = inner ?? throw new ArgumentNullException(nameof(inner));
            // Guard may be null; it is then skipped at disposal.
            this.guard = guard;
        }

        #region Delegating implementation

        public override bool CanRead => this.inner.CanRead;
        public override bool CanSeek => this.inner.CanSeek;
        public override bool CanWrite => this.inner.CanWrite;
        public override long Length => this.inner.Length;
        public override long Position { get => this.inner.Position; set => this.inner.Position = value; }

        public override void Flush()
        {
            this.inner.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return this.inner.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return this.inner.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            this.inner.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            this.inner.Write(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The inner stream is disposed before the guard, so it is never left reading
                // content already released.
                this.inner.Dispose();
                this.guard?.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
