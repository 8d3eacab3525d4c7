#nullable enable

using System;
using System.Numerics;
using System.Threading;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// A count min sketch with a fixed memory usage, counting the observations per fingerprint. The counters can be
/// halved periodically, which gives more weight to recently seen fingerprints. Estimates never underestimate the
/// count of a single fingerprint.
/// </summary>
public sealed class CountMinSketch
{
    private readonly int[] cells;

    private readonly int rowWidth;

    private readonly int rowCount;

    private readonly int columnMask;

    /// <summary>
    /// Constructs the sketch.
    /// </summary>
    /// <param name="width">
    /// The number of counters per row, rounded up to the next power of two and clamped to 64 .. 16 777 216.
    /// </param>
    /// <param name="depth"> The number of rows with independent hashes, clamped to 2 .. 8. </param>
    public CountMinSketch(
        int width,
        int depth)
    {
        rowWidth = ( int ) BitOperations.RoundUpToPowerOf2(
            (uint)Math.Clamp(
                width,
                64,
                16_777_216));

        rowCount = Math.Clamp(
            depth,
            2,
            8);

        columnMask = rowWidth - 1;

        cells = new int[rowWidth * rowCount];
    }

    /// <summary>
    /// The memory usage of the counters.
    /// </summary>
    public long SizeBytes => cells.Length * 4L;

    /// <summary>
    /// Add increments the counters of a fingerprint and returns the estimate after the addition.
    /// </summary>
    /// <param name="key"> The 64-bit fingerprint. </param>
    public int Add(
        ulong key
    )
    {
        int estimate = int.MaxValue;

        for (int r = 0; r < rowCount; r++)
        {
            int cell = r * rowWidth + ComputeColumn(
                key,
                r);

            // Every row is incremented, even once a smaller estimate is found, so that later
            // estimates from any row stay upper bounds.
            int value = Interlocked.Increment(
                ref cells[cell]);

            // The smallest row is the tightest bound, since collisions only ever add to a counter.
            estimate = Math.Min(
                estimate,
                value);
        }

        return estimate;
    }

    /// <summary>
    /// Estimate returns the estimated count without incrementation.
    /// </summary>
    /// <param name="key"> The 64-bit fingerprint. </param>
    public int Estimate(
        ulong key
    )
    {
        int estimate = int.MaxValue;

        for (int r = 0; r < rowCount; r++)
        {
            int cell = r * rowWidth + ComputeColumn(
                key,
                r);

            // A reader may see some rows before and some after a concurrent addition; the minimum
            // stays an upper bound of the count at some moment.
            estimate = Math.Min(
                estimate,
                Volatile.Read(
                    ref cells[cell]));
        }

        return estimate;
    }

    /// <summary>
    /// Halves all counters, rounding down.
    /// </summary>
    public void Halve()
    {
        int[] counters = cells;

        // Not atomic with Add, so an increment racing with the shift may be lost, which the
        // periodic decay tolerates.
        for (int i = 0; i < counters.Length; i++)
        {
            counters[i] >>= 1;
        }
    }

    /// <summary>
    /// An independent hash per row by double hashing.
    /// </summary>
    private int ComputeColumn(
        ulong key,
        int row
    )
    {
        uint a = ( uint ) key;

        // Forcing b odd makes each row step a different distance through the power of two width.
        uint b = ( uint ) ( key >> 32 ) | 1u;

        // Column = (low half + row * odd high half) masked to the width; for row 0 this is simply
        // the low bits of the key.
        return ( int ) (a + ( uint ) row * b & columnMask);
    }
}
