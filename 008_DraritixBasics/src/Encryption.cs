using System.Security.Cryptography;

namespace Draritix.Basics;

/// <summary>
/// Conversions between bytes and text, and hashes of data.
/// </summary>
public static class Encryption
{
    /// <summary>
    /// Returns the MD5 checksum of the UTF-8 bytes of a text, as upper case hexadecimal digits.
    /// </summary>
    public static string DetermineChecksum(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        if (text == null)
        {
            return null;
        }

        return Convert.ToHexString(MD5.HashData(EncodingUtility.Utf8NoBom.GetBytes(text)));
    }

    /// <summary>
    /// Returns the SHA-256 hash of data, as upper case hexadecimal digits.
    /// </summary>
    public static string DetermineSha256Hash(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        if (data == null)
        {
            return null;
        }

        return Convert.ToHexString(SHA256.HashData(data));
    }

    /// <summary>
    /// Returns the bytes as upper case hexadecimal digits, two a byte; null for no bytes.
    /// </summary>
    /// <summary>
    /// The MD5 checksum of bytes in hexadecimal; null for null.
    /// </summary>
    public static string DetermineChecksum(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        return data == null ? null : Convert.ToHexString(MD5.HashData(data));
    }

    /// <summary>
    /// The SHA-1 hash of bytes in hexadecimal; null for null.
    /// </summary>
    public static string DetermineSha1Hash(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        return data == null ? null : Convert.ToHexString(SHA1.HashData(data));
    }

    /// <summary>
    /// The SHA-384 hash of bytes in hexadecimal; null for null.
    /// </summary>
    public static string DetermineSha384Hash(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        return data == null ? null : Convert.ToHexString(SHA384.HashData(data));
    }

    /// <summary>
    /// The SHA-512 hash of bytes in hexadecimal; null for null.
    /// </summary>
    public static string DetermineSha512Hash(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        return data == null ? null : Convert.ToHexString(SHA512.HashData(data));
    }

    /// <summary>
    /// The bytes written in hexadecimal, two digits a byte, in upper or lower case; null for null.
    /// A text of an odd length or with other characters raises a <see cref="FormatException"/>.
    /// </summary>
    public static byte[] HexToByteArray(GlobalState owner, ExecutionOptions executionOptions, string hex)
    {
        return hex == null ? null : Convert.FromHexString(hex);
    }

    public static string ByteArrayToHex(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        return data == null ? null : Convert.ToHexString(data);
    }

    /// <summary>
    /// The bytes as lower case hexadecimal digits, two a byte; null for null.
    /// </summary>
    public static string ByteArrayToHexLower(byte[] data)
    {
        return data == null ? null : Convert.ToHexStringLower(data);
    }

    /// <summary>
    /// The identifier made of the 16 bytes of an MD5 checksum in hexadecimal, as given by
    /// <see cref="DetermineChecksum(GlobalState, ExecutionOptions, string)"/>.
    /// </summary>
    public static Guid ChecksumToGuid(GlobalState owner, ExecutionOptions executionOptions, string checksum)
    {
        return new Guid(Convert.FromHexString(checksum));
    }

    /// <summary>
    /// Returns the bytes of a Base64 text; null for a missing or empty text.
    /// </summary>
    public static byte[] FromBase64String(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        try
        {
            return Convert.FromBase64String(text);
        }
        catch (FormatException e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-base64-length", text.Length);

            throw;
        }
    }

    /// <summary>
    /// Returns the bytes as Base64 text; null for no bytes.
    /// </summary>
    public static string ToBase64String(byte[] data)
    {
        return data == null ? null : Convert.ToBase64String(data);
    }
}
