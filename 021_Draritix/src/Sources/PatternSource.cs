/*
 * Produces bytes on demand from their position and a seed, without storing any, so every read of
 * the same range returns the same bytes.
 */
using System;

using Discretion2;

namespace Sources
{
    /// <summary>
    /// Byte source of a given length whose bytes follow a computed pattern.
    /// </summary>
    internal sealed class PatternSource : IByteSource
    {
        private readonly int seed;

        private readonly long length;

        public PatternSource(long length, int seed)
        {
            this.length = length;
            this.seed = seed;
        }

        public long Length => length;

        public static byte PatternByte(long position, int seed)
        {
            // Example: position 10 with seed 3 gives 313 % 251 = 62. For a non-negative position
            // and seed the result lies between 0 and 250.
            return (byte)((position * 31L + seed) % 251L);
        }

        public byte[] Read(long offset, int count)
        {
            if (offset >= Length || count <= 0)
            {
                return Array.Empty<byte>();
            }

            // Clamps to the remaining length: with length 100, offset 98 and count 10, two bytes
            // are returned.
            byte[] result = new byte[(int)Math.Min(count, Length - offset)];

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = PatternByte(offset + i, seed);
            }

            return result;
        }
    }
}
