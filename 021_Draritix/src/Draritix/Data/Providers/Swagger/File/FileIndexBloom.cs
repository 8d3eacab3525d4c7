/*
 * Builds and queries Bloom filters over strings. Each value is hashed with XxHash64 (seed 0) from
 * its UTF-8 bytes, and five bit positions are derived from the two 32-bit halves of that hash.
 * Build hashes the values and passes them to BuildFromHashes, which sets their bits and stores
 * them base64-encoded along with the hash parameters. MayContain checks those parameters, decodes
 * the bits and caches them on the record. GetBitsText and GetBitsSet read whichever bit form, text
 * or bytes, the record carries.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Text;
using System.IO.Hashing;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Represents FileIndexBloom.
/// </summary>
    public static class FileIndexBloom
    {
        public const string HASH_NAME = "xxh64";
        public const int HASH_SEED = 0;
        public const int HASH_COUNT = 5;
        public const int BITS_PER_VALUE = 16;

        public static FileIndexBloomRecord Build(ICollection<string> values)
        {
            var hashes = new List<ulong>(values.Count);
            foreach (var value in values)
            {
                hashes.Add(GetHash(value));
            }

            return BuildFromHashes(hashes);
        }

        public static FileIndexBloomRecord BuildFromHashes(ICollection<ulong> hashes)
        {
            // Sixteen bits per value, never fewer than 64: three values give 64 bits and ten give
            // 160.
            var bitCount = Math.Max(64, hashes.Count * BITS_PER_VALUE);
            // Keeps bitCount an exact multiple of 8, so bitCount / 8 bytes cover every index that
            // GetBitIndexes can return.
            bitCount = ((bitCount + 7) / 8) * 8; // round up to byte boundary

            var bits = new byte[bitCount / 8];
            foreach (var hash in hashes)
            {
                foreach (var index in GetBitIndexes(hash, bitCount))
                {
                    // Bits are packed least-significant first within each byte, so index 13 sets
                    // mask 0x20 in byte 1. MayContain reads them back the same way.
                    bits[index / 8] |= (byte)(1 << (index % 8));
                }
            }

            return new FileIndexBloomRecord
            {
                Hash = HASH_NAME,
                Seed = HASH_SEED,
                BitCount = bitCount,
                HashCount = HASH_COUNT,
                Bits = Convert.ToBase64String(bits)
            };
        }

        public static string GetBitsText(FileIndexBloomRecord bloom)
        {
            if (bloom == null)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(bloom.Bits))
            {
                 return bloom.Bits;
            }

            if (bloom.BitBytes == null)
            {
                 return null;
            }

            return Convert.ToBase64String(bloom.BitBytes);
        }

        public static int? GetBitsSet(FileIndexBloomRecord bloom)
        {
            var bits = bloom?.BitBytes;
            if (bits == null && !string.IsNullOrEmpty(bloom?.Bits))
            {
                try
                {
                    bits = Convert.FromBase64String(bloom.Bits);
                }
                catch (FormatException)
                {
                    return null;
                }
            }

            if (bits == null)
            {
                return null;
            }

            var count = 0;
            // Reinterprets the bytes as whole ulongs so that each PopCount counts 64 bits at once.
            // The loop below counts any leftover bytes; for 10 bytes, that is one ulong plus bytes
            // 8 and 9.
            var ulongSpan = MemoryMarshal.Cast<byte, ulong>((ReadOnlySpan<byte>)bits);
            foreach (var value in ulongSpan)
            {
                count += BitOperations.PopCount(value);
            }

            for (var i = ulongSpan.Length * 8; i < bits.Length; i++)
            {
                count += BitOperations.PopCount(bits[i]);
            }

            return count;
        }

        public static bool MayContain(FileIndexBloomRecord bloom, string value)
        {
            // A missing record, different hash settings or a non-positive bit count make the
            // filter unusable. Answering true means the value is never wrongly excluded.
            if (bloom == null || bloom.Hash != HASH_NAME || bloom.Seed != HASH_SEED || bloom.HashCount != HASH_COUNT || bloom.BitCount <= 0)
            {
                return true;
            }

            var bits = bloom.BitBytes;
            if (bits == null)
            {
                if (string.IsNullOrEmpty(bloom.Bits))
                {
                    return true;
                }

                try
                {
                    bits = Convert.FromBase64String(bloom.Bits);
                }
                catch (FormatException)
                {
                    return true;
                }

                // Stores the decoded bytes on the record, so later calls skip base64 decoding.
                bloom.BitBytes = bits;
            }

            // The bytes must match BitCount exactly, or a bit index could fall outside the array.
            if (bits.Length * 8 != bloom.BitCount)
            {
                return true;
            }

            foreach (var bitIndex in GetBitIndexes(value, bloom.BitCount))
            {
                if ((bits[bitIndex / 8] & (1 << (bitIndex % 8))) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        private static IEnumerable<int> GetBitIndexes(string value, int bitCount)
        {
            return GetBitIndexes(GetHash(value), bitCount);
        }

        public static ulong GetHash(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            return XxHash64.HashToUInt64(bytes, HASH_SEED);
        }

        private static IEnumerable<int> GetBitIndexes(ulong hash, int bitCount)
        {
            var h1 = (uint)(hash & 0xFFFFFFFF);
            // The OR makes the step odd and therefore nonzero, so the probes never all land on h1.
            // For hash 0x0000000300000005 with 64 bits, h1 is 5 and h2 is 3, giving indexes 5, 8,
            // 11, 14 and 17.
            var h2 = (uint)(hash >> 32) | 1U;
            for (var i = 0; i < HASH_COUNT; i++)
            {
                // The product is computed in 64 bits, so it cannot wrap before the modulo.
                var h = h1 + (ulong)i * h2;
                yield return (int)(h % (ulong)bitCount);
            }
        }
    }
