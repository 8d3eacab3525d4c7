namespace Draritix.Basics;

using System;
using System.Security.Cryptography;

/// <summary>
/// Static helpers for time-ordered v7 identifiers; the 48-bit Unix-millisecond timestamp sits in
/// the Guid's first two fields so it can be read back.
/// </summary>
public static class Uuid7Utility
{
    // The version number for a UUID v7 (0111).
    private const int UuidVersion = 7;

    // Epoch: 1970-01-01T00:00:00Z. RFC 9562 uses the Unix epoch for v7, not the Gregorian epoch.
    private static readonly DateTime UnixEpoch = new(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    // Random generator: reuse and thread-safe.
    private static readonly RandomNumberGenerator RandomGenerator = RandomNumberGenerator.Create();

    // Local storage for 10 bytes of random data per thread (rand_a + rand_b).
    [ThreadStatic]
    private static byte[] randomBuffer;

    /// <summary>
    /// Creates a new full random UUID (v7) based on the current time.
    /// </summary>
    public static Guid CreateNew()
    {
        return Guid.CreateVersion7();
    }

    /// <summary>
    /// Creates a new UUID v7 with the specified Unix timestamp (milliseconds).
    /// </summary>
    public static Guid CreateFromUnixMilliseconds(long unixMilliseconds)
    {
        // Local random buffer (per thread).
        byte[] rand = randomBuffer ?? (randomBuffer = new byte[10]);
        // The buffer is per thread, so overwriting it here never races with another thread; only
        // its 10 bytes are consumed below.
        RandomGenerator.GetBytes(rand);

        // Timestamp: 48 bits.
        var tsHigh = (int)((unixMilliseconds >> 16) & 0xFFFFFFFF);
        // Guid stores this field little-endian, so tsHigh and tsLow land in the byte order that
        // GetCreatedOnUtc reassembles from bytes 0 to 5.
        var tsLow = (short)(unixMilliseconds & 0xFFFF);

        // Version in the 4 highest bits of byte 6 → 0x7000
        var verBitsAndRandHigh = (short)(UuidVersion << 12 | ((rand[0] & 0x0F) << 8 | rand[1]));

        // Variant in the 2 highest bits of byte 8 → 10xxxxxx
        var variantBitsAndRandLow = (byte)((rand[2] & 0x3F) | 0x80);

        // Compose Guid
        return new Guid(
            tsHigh,
            tsLow,
            verBitsAndRandHigh,
            variantBitsAndRandLow,
            rand[3], // randb
            rand[4],
            rand[5],
            rand[6],
            rand[7],
            rand[8],
            rand[9]
        );
    }

    /// <summary>
    /// Returns null when the version nibble is not 7 or the variant bits are not 10; otherwise the
    /// millisecond timestamp as UTC.
    /// </summary>
    public static DateTime? GetCreatedOnUtc(Guid uid)
    {
        // ToByteArray keeps .NET field order, so the version nibble is in byte 7 here, not byte 6
        // as in network order.
        var bytes = uid.ToByteArray();

        // Check version and variant bits
        if (bytes[7] >> 4 != UuidVersion || (bytes[8] & 0xC0) != 0x80)
            return null;

        // First 6 bytes represent the Unix timestamp in milliseconds
        var unixMillisHigh = (ulong)bytes[0] |
                             ((ulong)bytes[1] << 8) |
                             ((ulong)bytes[2] << 16) |
                             ((ulong)bytes[3] << 24);

        // Example: bytes 4 and 5 of 0x34 and 0x12 give 0x1234, the low 16 bits of the millisecond
        // count.
        var unixMillisLow = (bytes[4] << 0) |
                            (bytes[5] << 8);

        // The high 32 bits shift up by 16, rebuilding the 48-bit value that
        // CreateFromUnixMilliseconds split apart.
        var unixMillis = ((long)unixMillisHigh << 16) | (long)unixMillisLow;

        // Convert to UTC DateTime
        var created = UnixEpoch.AddMilliseconds(unixMillis);
        return created;
    }
}
