namespace CodeBarcode;

/// <summary>
/// The bit stream of the data of a QR code: bits are appended most significant first and read
/// back in the same order from a read position that starts at the first bit.
/// </summary>
public sealed class QRCodeBitBuffer
{
    private readonly List<bool> bits = new List<bool>();

    private int readPosition;

    /// <summary>
    /// Appends the lowest <paramref name="bitCount"/> bits of <paramref name="value"/>, most
    /// significant first; a count of 0 appends nothing.
    /// </summary>
    public void Append(int value, int bitCount)
    {
        for (int bit = bitCount - 1; bit >= 0; bit--)
        {
            bits.Add(((value >> bit) & 1) == 1);
        }
    }

    /// <summary>
    /// Number of bits appended.
    /// </summary>
    public int GetLength()
    {
        return bits.Count;
    }

    /// <summary>
    /// Reads the next <paramref name="bitCount"/> bits as a number; bits past the end read as 0.
    /// </summary>
    public int Read(int bitCount)
    {
        int value = 0;

        for (int bit = 0; bit < bitCount; bit++)
        {
            value = (value << 1) | (readPosition < bits.Count && bits[readPosition] ? 1 : 0);
            readPosition++;
        }

        return value;
    }
}
