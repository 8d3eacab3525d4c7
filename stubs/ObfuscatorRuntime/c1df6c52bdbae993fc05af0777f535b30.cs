// Stand-in for the obfuscator's runtime class that reads the embedded resource holding 059's hidden strings
// (called by Accessors.EmbeddedStringReader and Accessors.EmbeddedDataReader). The embedded resource and the
// obfuscator's reader of it are not part of the source, so this stand-in decodes nothing: it always throws.

/// <summary>
/// The obfuscator's resource reader, as its two callers use it (called members only).
/// </summary>
public static class c1df6c52bdbae993fc05af0777f535b30
{
    /// <summary>
    /// Would return the decoded contents of the embedded resource <paramref name="stream"/>; always throws.
    /// </summary>
    public static byte[] c9a029a1609b632afadc5c7af6845af10(long key, Stream? stream)
    {
        throw new NotSupportedException("The embedded resource with the hidden strings and the obfuscator's reader of it are not part of the source.");
    }
}
