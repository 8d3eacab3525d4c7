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
    public static string ByteArrayToHex(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        return data == null ? null : Convert.ToHexString(data);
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
