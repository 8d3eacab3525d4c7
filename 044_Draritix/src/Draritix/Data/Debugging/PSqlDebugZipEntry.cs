using System;

namespace Draritix.Data.Debugging;

/// <summary>
/// An entry of a ZIP archive shown by the PSQL debugger.
/// </summary>
public sealed class PSqlDebugZipEntry
{
    /// <summary>
    /// Full name of the entry within the archive.
    /// </summary>
    public string Name { get; init; }

    /// <summary>
    /// Length of the entry in bytes, uncompressed.
    /// </summary>
    public long Length { get; init; }

    /// <summary>
    /// Length of the entry in bytes, compressed.
    /// </summary>
    public long CompressedLength { get; init; }

    /// <summary>
    /// Moment of the last change of the entry.
    /// </summary>
    public DateTimeOffset LastWriteTime { get; init; }
}
