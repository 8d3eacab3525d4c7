namespace Draritix.Basics;

using System;
using System.Security.Cryptography;

/// <summary>
/// Creates and decodes RFC 4122 style identifiers; all byte work happens in network (big-endian)
/// order and is converted to .NET order only at the edges.
/// </summary>
public static class UuidUtility
{
    /// <summary>
    /// http://en.wikipedia.org/wiki/UUID
    /// </summary>
    public static readonly Guid NamespaceDns = new("6ba7b810-9dad-11d1-80b4-00c04fd430c8");

    /// <summary>
    /// http://en.wikipedia.org/wiki/UUID
    /// </summary>
    public static readonly Guid NamespaceUrl = new("6ba7b811-9dad-11d1-80b4-00c04fd430c8");

    /// <summary>
    /// http://en.wikipedia.org/wiki/UUID
    /// </summary>
    public static readonly Guid NamespaceOid = new("6ba7b812-9dad-11d1-80b4-00c04fd430c8");

    /// <summary>
    /// http://en.wikipedia.org/wiki/UUID
    /// </summary>
    public static readonly Guid NamespaceX500 = new("6ba7b814-9dad-11d1-80b4-00c04fd430c8");

    /// <summary>
    /// Number of 100ns ticks from the start of the calendar up to the Gregorian reform date.
    /// </summary>
    private static readonly long GregorianEpochTicks;

    /// <summary>
    /// Last timestamp handed out.
    /// </summary>
    private static long lastTimestamp;

    /// <summary>
    /// Reference date for calculations.
    /// </summary>
    private static readonly DateTime GregorianEpoch = new(1582, 10, 15, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Synchronization admin.
    /// </summary>
    private static readonly object SyncRoot = new();

    /// <summary>
    /// Clock sequence and node.
    /// </summary>
    private static readonly byte[] ClockSequenceAndNode;

    /// <summary>
    /// Static constructor to create references during runtime.
    /// </summary>
    static UuidUtility()
    {
        // Ticks are 100 ns units, so subtracting this from UtcNow.Ticks gives the UUID time base
        // counted from the Gregorian reform date.
        GregorianEpochTicks = new DateTime(1582, 10, 15, 0, 0, 0, DateTimeKind.Utc).Ticks;
        // Generated once per process, so every v1 and v6 identifier from this process shares the
        // same clock sequence and node.
        ClockSequenceAndNode = CreateNodeId(); // Random node ID
    }

    /// <summary>
    /// Creates a UUID as specified in http://www.ietf.org/rfc/rfc4122.txt.
    /// </summary>
    /// <returns>The created GUID.</returns>
    public static Guid CreateVersion1()
    {
        // Strictly increasing across threads, so two calls in the same tick still yield different
        // identifiers.
        var timestamp = CreateTimestamp();

        var bytes = new byte[16]; // 128 bits total

        // time_low (first 4 bytes): lowest 32 bits of timestamp
        WriteBigEndian(bytes, 0, 4, timestamp & 0xFFFFFFFF);

        // time_mid (next 2 bytes): bits 32–47
        WriteBigEndian(bytes, 4, 2, (timestamp >> 32) & 0xFFFF);

        // time_hi_and_version (next 2 bytes): bits 48–59, upper 4 bits set to version 1
        WriteBigEndian(bytes, 6, 2, ((timestamp >> 48) & 0x0FFF) | 0x1000);

        // clock_seq_hi_and_reserved, clock_seq_low and node: the RFC 4122 variant is already set.
        Array.Copy(ClockSequenceAndNode, 0, bytes, 8, 8); // Copy clock sequence + node

        // The bytes were built in network order; FromNetworkBytes swaps the first three fields
        // into Guid's little-endian layout.
        return FromNetworkBytes(bytes);
    }

    /// <summary>
    /// Creates an unordered UUID with the design specified in draft-ietf-uuidrev-rfc4122bis-08.
    /// </summary>
    /// <returns>The created GUID.</returns>
    public static Guid CreateVersion6()
    {
        // Same monotonic 60-bit timestamp as v1, but laid out high bits first so identifiers sort
        // by creation time.
        long timestamp = CreateTimestamp();

        var bytes = new byte[16]; // 128 bits total

        // group_1: first 32 bits from UUID timestamp field 'time_low'
        WriteBigEndian(bytes, 0, 4, timestamp >> 28);

        // group_2: next 16 bits from UUID timestamp field 'time_mid'
        WriteBigEndian(bytes, 4, 2, timestamp >> 12);

        // group_3: bit 0–3 (version) + bit 4–15 rest of timestamp field 'time_low'
        WriteBigEndian(bytes, 6, 2, (timestamp & 0xFFF) | (6 << 12));

        // group_4: clock sequence and node, including the RFC-4122 variant.
        Array.Copy(ClockSequenceAndNode, 0, bytes, 8, 8);

        // v1 and v6 differ only in timestamp layout; GetCreatedOnUtc reverses both.
        return FromNetworkBytes(bytes);
    }

    /// <summary>
    /// Creates a UUID based on the given name as specified in http://www.ietf.org/rfc/rfc4122.txt (4.3).
    /// </summary>
    /// <param name="version">The version number of the UUID to create; this value must be either 3 (for MD5 hash) or 5 (for SHA1 hash)</param>
    /// <param name="namespaceId">The ID of the namespace.</param>
    /// <param name="name">The name (within that namespace).</param>
    /// <returns>The created GUID.</returns>
    /// <exception cref="ArgumentOutOfRangeException">The Parameter 'version' is not 3 or 5.</exception>
    public static Guid CreateNameBased(int version, Guid namespaceId, string name)
    {
        // Only versions 3 and 5 are accepted; any other value skips to the exception after the
        // switch.
        switch (version)
        {
            case 3:
            case 5:

                // Convert namespace and name into byte-arrays.
                var namespaceBytes = ToNetworkBytes(namespaceId);
                // Null name makes GetBytes throw ArgumentNullException; an empty name hashes the
                // namespace bytes alone.
                var nameBytes = System.Text.Encoding.UTF8.GetBytes(name);

                // Concat both the namespace-byte-array and the name-byte-array.
                var buffer = new byte[namespaceBytes.Length + nameBytes.Length];
                // The namespace must be in network order before hashing, or the result would not
                // match other RFC 4122 implementations.
                Array.Copy(namespaceBytes, 0, buffer, 0, namespaceBytes.Length);
                Array.Copy(nameBytes, 0, buffer, namespaceBytes.Length, nameBytes.Length);

                // Create a hash.
                byte[] hash;
                if (version == 3)
                {
                    using var md5 = MD5.Create();
                    hash = md5.ComputeHash(buffer);
                }
                else
                {
                    using var sha1 = SHA1.Create();
                    hash = sha1.ComputeHash(buffer);
                }

                // Prepare bytes.
                var bytes = new byte[16];
                // SHA1 yields 20 bytes and MD5 16; only the first 16 are used either way.
                Array.Copy(hash, 0, bytes, 0, 16);

                // Force version.
                return FromNetworkBytes(ForceVersion(bytes, version));
        }

        throw new ArgumentOutOfRangeException("version", version, "Only the versions 3 and 5 are name-based.");
    }

    /// <summary>
    /// Create a UUID from binary data and sets the specific bits for this version.
    /// </summary>
    /// <param name="data">The source that contains the UUID data.</param>
    /// <returns>The created GUID.</returns>
    /// <remarks>
    /// More information on this algorithm is available from the IETF.
    /// </remarks>
    public static Guid CreateVersion8(Guid data)
    {
        // Create GUID from its bytes.
        return FromNetworkBytes(ForceVersion(ToNetworkBytes(data), 8));
    }

    /// <summary>
    /// Gets the UUID version out of the given UUID.
    /// </summary>
    /// <param name="uid">The UUID to get the version from.</param>
    /// <returns>The version number, or null when the UUID variant is invalid.</returns>
    public static int? GetVersion(Guid uid)
    {
        // Network order places the version nibble in the high half of byte 6 and the variant in
        // byte 8.
        var bytes = ToNetworkBytes(uid);

        // Some bits should always be set to 0 and 1
        // to conform with the UUID variant defined in
        // ITU-T Rec. X.667(revised)
        if ((bytes[8] & 0xC0) != 0x80)
        {
            return null; // Invalid UUID
        }

        // The remaining 12 bits are split in blocks to 
        // indicate the UUID version and the 4 left bits
        // of the UUID provided (in byte 7)
        return bytes[6] >> 4;
    }

    /// <summary>
    /// Returns a UTC time for v1, v6 and v7, and null for every other version or an invalid
    /// variant.
    /// </summary>
    public static DateTime? GetCreatedOnUtc(Guid uid)
    {
        var version = GetVersion(uid);

        if (version == 7)
        {
            return Uuid7Utility.GetCreatedOnUtc(uid);
        }
        else if (version is not (1 or 6))
        {
            return null;
        }

        var uidBytes = ToNetworkBytes(uid);

        long time_low = ReadBigEndian(uidBytes, 0, 4);
        long time_mid = ReadBigEndian(uidBytes, 4, 2);
        // The mask drops the 4 version bits, leaving the top 12 bits of the 60-bit timestamp.
        long time_hi = ReadBigEndian(uidBytes, 6, 2) & 0xFFF;

        // v1 stores the timestamp low field first, v6 high field first, so the same three fields
        // are recombined in opposite orders.
        long timestamp = version == 1
            ? time_hi << 48 | time_mid << 32 | time_low
            : time_low << 28 | time_mid << 12 | time_hi;

        return GregorianEpoch.AddTicks(timestamp);
    }

    /// <summary>
    /// Creates the system-dependent timestamp for UUID.
    /// </summary>
    /// <returns>The timestamp.</returns>
    private static long CreateTimestamp()
    {
        // Actual system time as 100 ns ticks result (10,000 ticks/ms).
        var timestamp = DateTime.UtcNow.Ticks - GregorianEpochTicks;

        // Only allow this method to be called by one thread at a time.
        lock (SyncRoot)
        {
            // Ensure actual value is higher than the last one.
            if (timestamp <= lastTimestamp)
            {
                // When the clock stalls or goes backwards, the value is bumped one tick past the
                // last one handed out.
                timestamp = lastTimestamp + 1;
            }

            lastTimestamp = timestamp;
        }

        return timestamp;
    }

    /// <summary>
    /// Creates a random 'node ID'. That value must be created anew as system node identifier
    /// shall not be available to reduce the chances for correlation between UUIDs.
    /// </summary>
    /// <returns>The node id.</returns>
    private static byte[] CreateNodeId()
    {
        // Eight bytes cover the 2-byte clock sequence and the 6-byte node.
        var buffer = new byte[8];

        // Generate random values for the other 8 bytes.
        using var randomGenerator = RandomNumberGenerator.Create();
        randomGenerator.GetBytes(buffer);

        // The clock sequence is randomly generated. The node id is a random value
        // with the multicast bit set so that it never may match an actual MAC
        // address (see IEEE 802).
        buffer[0] = (byte)((buffer[0] & 0x3F) | 0x80); // Variant: RFC 4122
        // buffer[2] is the first node byte; its lowest bit is the multicast bit.
        buffer[2] |= 0x01; // Indicate random multicast address

        return buffer;
    }

    /* Converts an UUID to its bytes (forward or backward).

        BIN STR UUID
        00 01 02 03 -04 05 -06 07 -08 -09 -10 11 12 13 14 15
        00 01 02 03 -05 04 -07 06 -08 -09 -10 11 12 13 14 15

     */

    /// <summary>
    /// Forces version for the given pseudo-randomly generated part of a UUID.
    /// </summary>
    /// <param name="bytes">The UUID as bytes, excluding timestamp start.</param>
    /// <param name="version">The specific version to force.</param>
    /// <returns>The bytes parameter.</returns>
    private static byte[] ForceVersion(byte[] bytes, int version)
    {
        // Keeps the low nibble of byte 6 and writes the version into the high nibble; byte 8 gets
        // variant bits 10.
        bytes[6] = (byte)((bytes[6] & 0x0F) | version << 4);
        bytes[8] = (byte)((bytes[8] & 0x3F) | 0x80);

        return bytes;
    }

    private static void WriteBigEndian(byte[] bytes, int index, int length, long value)
    {
        // Writes from the last byte backwards so the most significant byte ends up first; bits
        // above length*8 are dropped.
        for (var i = length - 1; i >= 0; i--)
        {
            bytes[index + i] = (byte)(value & 0xFF);
            value >>= 8;
        }
    }

    private static long ReadBigEndian(byte[] bytes, int index, int length)
    {
        long value = 0;
        for (int i = 0; i < length; i++)
        {
            value = (value << 8) | bytes[index + i];
        }

        return value;
    }

    /// <summary>
    /// Converts a UUID from binary to a byte[] in such a way that it is ready for net.
    /// </summary>
    /// <param name="guid">The uuid to convert.</param>
    /// <returns>The byte[].</returns>
    private static byte[] ToNetworkBytes(Guid guid)
    {
        var bytes = guid.ToByteArray();
        Array.Reverse(bytes, 0, 4); // time_low (big endian)
        Array.Reverse(bytes, 4, 2); // time_mid (big endian)
        Array.Reverse(bytes, 6, 2); // time_hi_and_version (big endian)

        return bytes;
    }

    /// <summary>
    /// Converts a UUID from net binary to .NET binary in such a way that it is ready for .Net.
    /// </summary>
    /// <param name="bytes">The System.GUID in net format.</param>
    /// <returns>The System.GUID in .Net format.</returns>
    private static Guid FromNetworkBytes(byte[] bytes)
    {
        // Cloned so the caller's network-order array is left unchanged.
        var bytesConverted = (byte[])bytes.Clone();
        Array.Reverse(bytesConverted, 0, 4); // time_low (big endian)
        Array.Reverse(bytesConverted, 4, 2); // time_mid (big endian)
        Array.Reverse(bytesConverted, 6, 2); // time_hi_and_version (big endian)

        return new Guid(bytesConverted);
    }
}
