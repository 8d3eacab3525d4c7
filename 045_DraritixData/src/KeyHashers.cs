namespace Draritix.Data;

// Hash and equality of the keys of the recent stores of SparseArraySharedObjects (see TPurgableDictionary). The
// hash spreads the bits of the value over the low bits, which choose the slot.

/// <summary>Hash and equality of <see cref="int"/> keys.</summary>
public readonly struct IntKeyHasher : IEqualityComparer<int>
{
    public bool Equals(int x, int y) => x == y;

    public int GetHashCode(int obj) => KeyHash.Mix((ulong)(uint)obj);
}

/// <summary>Hash and equality of <see cref="uint"/> keys.</summary>
public readonly struct UintKeyHasher : IEqualityComparer<uint>
{
    public bool Equals(uint x, uint y) => x == y;

    public int GetHashCode(uint obj) => KeyHash.Mix(obj);
}

/// <summary>Hash and equality of <see cref="long"/> keys.</summary>
public readonly struct LongKeyHasher : IEqualityComparer<long>
{
    public bool Equals(long x, long y) => x == y;

    public int GetHashCode(long obj) => KeyHash.Mix((ulong)obj);
}

/// <summary>Hash and equality of <see cref="ulong"/> keys.</summary>
public readonly struct UlongKeyHasher : IEqualityComparer<ulong>
{
    public bool Equals(ulong x, ulong y) => x == y;

    public int GetHashCode(ulong obj) => KeyHash.Mix(obj);
}

/// <summary>Hash and equality of <see cref="decimal"/> keys. 1.0 and 1.00 are different keys, so a box keeps its scale.</summary>
public readonly struct DecimalKeyHasher : IEqualityComparer<decimal>
{
    public bool Equals(decimal x, decimal y) => x == y && x.Scale == y.Scale;

    public int GetHashCode(decimal obj) => KeyHash.Mix((ulong)obj.GetHashCode() ^ ((ulong)obj.Scale << 32));
}

/// <summary>Hash and equality of <see cref="DateTime"/> keys, including their kind.</summary>
public readonly struct DateTimeKeyHasher : IEqualityComparer<DateTime>
{
    public bool Equals(DateTime x, DateTime y) => x.Ticks == y.Ticks && x.Kind == y.Kind;

    public int GetHashCode(DateTime obj) => KeyHash.Mix((ulong)obj.Ticks ^ (ulong)obj.Kind);
}

/// <summary>Hash and equality of <see cref="double"/> keys by their bits, so 0.0 and -0.0 stay apart.</summary>
public readonly struct DoubleKeyHasher : IEqualityComparer<double>
{
    public bool Equals(double x, double y) => BitConverter.DoubleToInt64Bits(x) == BitConverter.DoubleToInt64Bits(y);

    public int GetHashCode(double obj) => KeyHash.Mix((ulong)BitConverter.DoubleToInt64Bits(obj));
}

/// <summary>Hash and equality of <see cref="float"/> keys by their bits, so 0.0 and -0.0 stay apart.</summary>
public readonly struct FloatKeyHasher : IEqualityComparer<float>
{
    public bool Equals(float x, float y) => BitConverter.SingleToInt32Bits(x) == BitConverter.SingleToInt32Bits(y);

    public int GetHashCode(float obj) => KeyHash.Mix((ulong)(uint)BitConverter.SingleToInt32Bits(obj));
}

/// <summary>Hash and equality of <see cref="Guid"/> keys.</summary>
public readonly struct GuidKeyHasher : IEqualityComparer<Guid>
{
    public bool Equals(Guid x, Guid y) => x == y;

    public int GetHashCode(Guid obj) => KeyHash.Mix((ulong)obj.GetHashCode());
}

/// <summary>Bit mixing shared by the key hashers.</summary>
internal static class KeyHash
{
    /// <summary>Spreads all bits of <paramref name="value"/> over the result (the finalizer of SplitMix64).</summary>
    public static int Mix(ulong value)
    {
        value ^= value >> 30;
        value *= 0xbf58476d1ce4e5b9UL;
        value ^= value >> 27;
        value *= 0x94d049bb133111ebUL;
        value ^= value >> 31;

        return (int)value;
    }
}
