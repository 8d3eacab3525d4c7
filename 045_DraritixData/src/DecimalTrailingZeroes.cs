using System.Runtime.CompilerServices;

namespace Draritix.Data;

public static class DecimalTrailingZeroes
{
    /// <summary>
    /// Dividing by one with 28 decimal places makes decimal division return the result with the
    /// least scale, removing trailing zeroes.
    /// </summary>
    private const decimal OneWith28Decimals = 1.0000000000000000000000000000m;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static decimal Strip(
        decimal value
    )
    {
        if (value.Scale == 0)
        {
            return value;
        }

        return StripScaled(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool MayHaveTrailingZeroes(
        decimal value
    )
    {
        // A zero scale has no fractional digits to strip; any other scale might.
        if (value.Scale == 0)
        {
            return false;
        }

        return true;
    }

    private static decimal StripScaled(
        decimal value
    )
    {
        Span<int> span = stackalloc int[4];
        decimal.GetBits(value, span);

        // The 64-bit fast path below only handles significands whose high 32 bits are zero.
        if (span[2] != 0)
        {
            // The significand does not fit in 64 bits; let the decimal division normalize the scale.
            return value / OneWith28Decimals;
        }

        var ulongLow = (ulong)(uint)span[0] | (ulong)(uint)span[1] << 32;

        if (ulongLow == 0UL)
        {
            // The significand is zero, after all.
            return value / OneWith28Decimals;
        }

        // Strip trailing zeroes in base 10, starting at `scale`, stopping when significand no longer divideable.
        var maxScale = value.Scale;
        var rescale = maxScale;

        // Example: significand 12300 at scale 4 (1.2300) becomes 123 at scale 2 (1.23).
        for (; rescale > 0; rescale--)
        {
            var quotient = ulongLow / 10UL;
            if (quotient * 10UL != ulongLow)
            {
                break;
            }

            // The significand is divideable by 10.
            ulongLow = quotient;
        }

        // Nothing was divisible, so the original value is kept as is.
        if (rescale == maxScale)
        {
            return value;
        }

        // The scale is stripped, so create a new value.
        return new decimal(
            (int)(uint)ulongLow,
            (int)(uint)(ulongLow >> 32),
            0,
            span[3] < 0,
            rescale
        );
    }
}
