using System;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Utility for creating UUID / GUID expressions according to version 3 or 5 of <see href="https://www.ietf.org/rfc/rfc4122.html">RFC 4122</see>.
/// Same algorithm as PostgreSQL contrib uuid-ossp.
/// </summary>
public static class GuidUtility
{
    /// <summary>
    ///     Namespace identifier for fully-qualified domain names.
    /// </summary>
    public static readonly Guid DnsNamespace =
        new Guid("6ba7b810-9dad-11d1-80b4-00c04fd430c8");

    /// <summary>
    ///     Namespace identifier for URLs.
    /// </summary>
    public static readonly Guid UrlNamespace =
        new Guid("6ba7b811-9dad-11d1-80b4-00c04fd430c8");

    /// <summary>
    ///     Namespace identifier for ISO Object Identifiers, often abbreviated as OID.
    /// </summary>
    public static readonly Guid IsoOidNamespace =
        new Guid("6ba7b812-9dad-11d1-80b4-00c04fd430c8");

    /// <summary>
    ///     Namespace identifier for X.500 Distinguished Names, often abbreviated as DN.
    /// </summary>
    public static readonly Guid X500Namespace =
        new Guid("6ba7b814-9dad-11d1-80b4-00c04fd430c8");
    
    /// <summary>
    ///     Namespace identifier for Draritix.
    /// </summary>
    public static readonly Guid DraritixNamespace =
        new Guid("6ba7b815-9dad-11d1-80b4-00c04fd430c8");
    
    /// <summary>
    /// Makes a new guid starting from a non-random unique <paramref name="name"/> that can be referred to using the specified <paramref name="namespaceId"/>.
    /// Thus, the GUID will depend on both the identifier and its namespace.
    /// The GIUID will also be the same if generated multiple times.
    /// </summary>
    /// <param name="owner">The tenant.</param>
    /// <param name="executionOptions">The execution options to use.</param>
    /// <param name="name">The text to use for the name based UUID.</param>
    /// <param name="namespaceId">The namespace to use for the name based UUID.</param>
    /// <returns>A new guid.</returns>
    /// <exception cref="DraritixSystemException">Thrown when the <paramref name="name"/> is empty.</exception>
    public static Guid Create(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        Guid            namespaceId,
        string          name)
    {
        // Version 5 (SHA-1) is the default, so the same namespace and name always give the same
        // GUID through this overload.
        return Create(owner, executionOptions, namespaceId, name, 5);
    }

    /// <summary>
    /// Makes a new guid starting from a non-random unique <paramref name="name"/> of a specified <paramref name="version"/> that can be referred to using the specified <paramref name="namespaceId"/>.
    /// Thus, the GUID will depend on both the identifier and its namespace as well as used algorithm.
    /// The GIUID will also be the same if generated multiple times.
    /// </summary>
    /// <param name="owner">The tenant.</param>
    /// <param name="executionOptions">The execution options to use.</param>
    /// <param name="name">The text to use for the name based UUID.</param>
    /// <param name="namespaceId">The namespace to use for the name based UUID.</param>
    /// <param name="version"> Indicating the version (<c>3</c> or <c>5</c>).</param> 
    /// <returns>A new version UUID / GUID 3 (based on MD-5 identifiers) or 5 (based on SHA-1 identifiers).</returns>
    /// <exception cref="DraritixSystemException">Thrown when the <paramref name="name"/> is empty.</exception>
    /// <exception cref="DraritixSystemException">Thrown when the <paramref name="version"/> value is not 3 or 5.</exception>
    public static Guid Create(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        Guid            namespaceId,
        string          name,
        Int32           version)
    {
        // Null and empty names are both rejected before any hashing, so an empty string never
        // yields a GUID.
        if (string.IsNullOrEmpty(name))
            throw new DraritixSystemException(owner, executionOptions, "itgensql089", "Name must have a value.");

        switch (version)
        {
            case 3:
            case 5:
                byte[] nameBytes           = EncodingUtility.Utf8NoBom.GetBytes(name);
                byte[] namespaceIdentifier = namespaceId.ToByteArray();

                // Guid.ToByteArray stores the first three fields little-endian; swapping puts them
                // in network byte order so the hash input matches the big-endian layout used by
                // other UUID implementations.
                Swap(namespaceIdentifier);

                System.Security.Cryptography.HashAlgorithm hash = version == 3
                                  ? System.Security.Cryptography.MD5.Create()
                                  : (System.Security.Cryptography.HashAlgorithm)
                                  System.Security.Cryptography.SHA1.Create();

                using (hash)
                {
                    // The namespace bytes are hashed first and the name bytes last; swapping this
                    // order gives a different GUID.
                    hash.TransformBlock(namespaceIdentifier, 0, namespaceIdentifier.Length, null, 0);
                    hash.TransformFinalBlock(nameBytes, 0, nameBytes.Length);

                    byte[]? hashResult = hash.Hash;
                    if (hashResult is null)
                        throw new DraritixSystemException(owner, executionOptions, "itgenguy001", "Missing hash.");

                    var newGuid = new byte[16];
                    // Only the first 16 bytes of the digest are kept: MD5 yields exactly 16, SHA-1
                    // yields 20 and its last 4 are dropped.
                    Array.Copy(hashResult, 0, newGuid, 0, 16);

                    // The high nibble of byte 6 becomes the version, e.g. version 5 turns 0xA7
                    // into 0x57.
                    newGuid[6] = (byte)((newGuid[6] & 0x0F) | (version << 4));
                    // The top two bits of byte 8 are set to binary 10 (the variant), e.g. 0xE3
                    // becomes 0xA3.
                    newGuid[8] = (byte)((newGuid[8] & 0x3F) | 0x80);

                    // The layout is swapped back to little-endian because the Guid byte-array
                    // constructor reads the first three fields that way.
                    Swap(newGuid);

                    return new Guid(newGuid);
                }
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgensql090", "Version must be either 3 or 5.");
        }
    }

    /// <summary>
    /// Reverses bytes 0-3, 4-5 and 6-7 in place; it is its own inverse, so calling it twice
    /// restores the input. The array must have at least 8 bytes.
    /// </summary>
    internal static void Swap(byte[] guidData)
    {
        Swap(guidData, 0, 3);
        Swap(guidData, 1, 2);
        Swap(guidData, 4, 5);
        Swap(guidData, 6, 7);
    }

    private static void Swap(byte[] guidData, int source, int destination)
    {
        (guidData[destination], guidData[source]) = (guidData[source], guidData[destination]);
    }
}
