#nullable enable

using System;
using System.Numerics;
using System.Threading;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// A HyperLogLog cardinality estimator with a vector of 1 byte registers. With a precision of 12 the memory usage
/// is 4 KB and the standard error is 1.04 / sqrt(4096) = 1.6 %. Concurrent additions and reads are lock free.
/// </summary>
public sealed class HyperLogLog
{
    private readonly int[] registers;

    private readonly int precision;

    private readonly int registerCount;

    /// <summary>
    /// Constructs the estimator.
    /// </summary>
    /// <param name="precision"> The number of index bits, clamped to 4 .. 14. </param>
    public HyperLogLog(
        int precision)
    {
        this.precision = Math.Clamp(
            precision,
            4,
            14);

        // Precision 12 gives 4096 registers.
        registerCount = 1 << this.precision;

        // Four registers are packed per integer.
        registers = new int[(registerCount + 3) / 4];
    }

    /// <summary>
    /// The memory usage of the registers.
    /// </summary>
    public long SizeBytes => registers.Length * 4L;

    /// <summary>
    /// Adds a key to the set of observed keys.
    /// </summary>
    /// <param name="key"> The 64-bit key. </param>
    public void Add(
        ulong key
    )
    {
        key = Mix(
            key);

        // The top precision bits choose the register, the remaining bits give the rank.
        int index = (int)(key >> (64 - precision));

        // The guard bit stops the count of leading zeros at the bits that remain, so the rank
        // never exceeds 64 - precision + 1.
        int rank = BitOperations.LeadingZeroCount(
            (key << precision) | (1ul << (precision - 1))) + 1;

        int slot = index >> 2;

        // Each register takes one byte of its integer, at bits 0, 8, 16 or 24.
        int shift = (index & 3) * 8;

        int current;
        int updated;

        do
        {
            current = Volatile.Read(
                ref registers[slot]);

            int existing = (current >> shift) & 255;

            // Registers only grow, so a rank no larger than the stored one needs no write and ends
            // the retry.
            if (rank <= existing)
            {
                return;
            }

            updated = (current & ~(255 << shift)) | (rank << shift);
        }
        // Retried when another thread changed any of the four registers packed in this integer
        // between the read and the write.
        while (Interlocked.CompareExchange(
                   ref registers[slot],
                   updated,
                   current)
               != current);
    }

    /// <summary>
    /// Estimates the number of distinct keys added.
    /// </summary>
    public long Estimate()
    {
        double sum = 0.0;
        int zeroRegisters = 0;

        for (int i = 0; i < registerCount; i++)
        {
            int value = (Volatile.Read(
                             ref registers[i >> 2])
                         >> ((i & 3) * 8))
                        & 255;

            sum += InversePowersOfTwo[Math.Min(
                value,
                64)];

            if (value == 0)
            {
                zeroRegisters++;
            }
        }

        // Bias constants of HyperLogLog, fixed for 16, 32 and 64 registers and given by formula
        // above.
        double alpha = registerCount switch
        {
            16 => 0.673,
            32 => 0.697,
            64 => 0.709,
            _ => 0.7213 / (1.0 + 1.079 / registerCount)
        };

        double estimate = alpha * registerCount * registerCount / sum;

        // Linear counting for small cardinalities.
        if (estimate <= 2.5 * registerCount && zeroRegisters > 0)
        {
            // For example 4096 registers with 2048 still zero give 4096 * ln 2, about 2839.
            estimate = registerCount * Math.Log(
                (double)registerCount / zeroRegisters);
        }

        return (long)Math.Round(
            estimate);
    }

    private static double[] BuildInversePowersOfTwo()
    {
        double[] powers = new double[65];

        for (int i = 0; i < powers.Length; i++)
        {
            powers[i] = Math.Pow(
                2.0,
                -i);
        }

        return powers;
    }

    /// <summary>
    /// Mixes the bits of a key into a well distributed hash.
    /// </summary>
    internal static ulong Mix(
        ulong value
    )
    {
        value ^= value >> 33;
        value *= 18397679294719823053ul;
        value ^= value >> 33;
        value *= 14181476777654086739ul;
        value ^= value >> 33;

        return value;
    }

    private static readonly double[] InversePowersOfTwo = BuildInversePowersOfTwo();
}
