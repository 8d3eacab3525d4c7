/*
 * Serves byte ranges from an array that the factory builds on the first Length or Read call; the
 * array is kept afterwards.
 */
using System;

using Discretion2;

namespace Sources
{
    /// <summary>
    /// Byte source over a buffer that is created on first use.
    /// </summary>
    internal sealed class ByteBufferSource : IByteSource
    {
        private readonly Lazy<byte[]> buffer;

        public ByteBufferSource(Func<byte[]> factory)
        {
            buffer = new Lazy<byte[]>(factory);
        }

        public long Length => buffer.Value.Length;

        public byte[] Read(long offset, int count)
        {
            byte[] data = buffer.Value;

            // An offset at or past the end, or a count of zero or less, yields an empty array.
            if (offset >= data.Length || count <= 0)
            {
                return Array.Empty<byte>();
            }

            // Clamps to the bytes left: with length 10, offset 8 and count 5, two bytes are
            // copied.
            byte[] result = new byte[(int)Math.Min(count, data.Length - offset)];

            Array.Copy(data, offset, result, 0L, result.Length);

            return result;
        }
    }
}
