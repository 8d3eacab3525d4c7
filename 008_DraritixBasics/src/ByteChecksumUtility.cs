/*
 * Folds a byte span into a one-byte XOR checksum seeded with the caller's value, handling whole
 * hardware vectors first and the leftover bytes one at a time.
 */
using System.Runtime.InteropServices;
using System.Numerics;

namespace Draritix.Basics;

/// <summary>
/// Utility to calculate byte checksums.
/// </summary>
public static class ByteChecksumUtility
{
    /// <summary>
    /// Xor all bytes in the span with the given checksum.
    /// </summary>
    public static byte XorChecksum(
        byte                 checksum,
        ReadOnlySpan<byte>   data)
    {
        var index = 0;

        if (Vector.IsHardwareAccelerated &&
            data.Length >= Vector<byte>.Count)
        {
            ReadOnlySpan<Vector<byte>> nibbleVector =
                MemoryMarshal.Cast<byte, Vector<byte>>(data);

            Vector<byte> accumulator = Vector<byte>.Zero;

            foreach (Vector<byte> packed in nibbleVector)
            {
                accumulator ^= packed;
            }

            for (var i = 0; i < Vector<byte>.Count; i++)
            {
                checksum ^= accumulator[i];
            }

            // XOR gives the same result in any order, so folding lanes matches a plain byte loop.
            // With 16-byte vectors and 40 bytes, two vectors cover 32 bytes and the tail loop
            // handles the last 8.
            index = nibbleVector.Length * Vector<byte>.Count;
        }

        while (index < data.Length)
        {
            checksum ^= data[index];
            index++;
        }

        return checksum;
    }
}
