using System.IO.Compression;
using ZstdSharp;

namespace Draritix.Basics;

/// <summary>
/// Compression of bytes and files with Zstandard, and reading of files compressed with Zstandard
/// or gzip.
/// </summary>
public static class CompressionUtility
{
    /// <summary>
    /// Compression level of Zstandard when none is given.
    /// </summary>
    public const int DEFAULT_ZSTD_COMPRESSION_LEVEL = 3;

    private static readonly byte[] ZstdMagic = [0x28, 0xB5, 0x2F, 0xFD];

    private static readonly byte[] GzipMagic = [0x1F, 0x8B];

    /// <summary>
    /// Compresses bytes with gzip; <paramref name="level"/> runs from 0 (none) to 9 (smallest).
    /// </summary>
    public static byte[] CompressBytes(GlobalState owner, ExecutionOptions executionOptions, byte[] data, int level = 6)
    {
        System.IO.Compression.CompressionLevel compressionLevel = level switch
        {
            <= 0 => System.IO.Compression.CompressionLevel.NoCompression,
            <= 3 => System.IO.Compression.CompressionLevel.Fastest,
            <= 7 => System.IO.Compression.CompressionLevel.Optimal,
            _    => System.IO.Compression.CompressionLevel.SmallestSize
        };

        using MemoryStream compressed = new MemoryStream();

        using (System.IO.Compression.GZipStream gzip = new System.IO.Compression.GZipStream(compressed, compressionLevel, leaveOpen: true))
        {
            gzip.Write(data ?? []);
        }

        return compressed.ToArray();
    }

    /// <summary>
    /// Compresses bytes to keep them in a cache: one Zstandard frame at the default level, which
    /// <see cref="DecompressBytes(GlobalState, ExecutionOptions, byte[], ref bool)"/> recognises.
    /// </summary>
    public static byte[] CompressBytesForCache(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        return ZstdCompressBytes(owner, executionOptions, data, DEFAULT_ZSTD_COMPRESSION_LEVEL);
    }

    /// <summary>
    /// Compresses bytes into one Zstandard frame at the level given.
    /// </summary>
    /// <param name="returnNullOnError">Whether a failure to compress returns null, so the caller keeps the bytes as they are, instead of raising an error.</param>
    public static byte[] ZstdCompressBytes(GlobalState owner, ExecutionOptions executionOptions, byte[] data, int level = DEFAULT_ZSTD_COMPRESSION_LEVEL, bool returnNullOnError = false)
    {
        if (data == null)
        {
            return null;
        }

        try
        {
            using Compressor compressor = new Compressor(level);

            return compressor.Wrap(data).ToArray();
        }
        catch (Exception exception) when (returnNullOnError && exception is ZstdException or ArgumentException)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"{data.Length:N0} bytes could not be compressed with Zstandard at level {level}: {exception.Message}", "itgencmu002", LoggingLevel.Warning);

            return null;
        }
    }

    /// <summary>
    /// Decompresses bytes holding Zstandard frames; bytes that are not Zstandard raise a
    /// <see cref="ZstdException"/>.
    /// </summary>
    public static byte[] ZstdDecompressBytes(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        if (data == null)
        {
            return null;
        }

        using MemoryStream compressed = new MemoryStream(data);
        using DecompressionStream decompression = new DecompressionStream(compressed);
        using MemoryStream decompressed = new MemoryStream();

        decompression.CopyTo(decompressed);

        return decompressed.ToArray();
    }

    /// <summary>
    /// Compresses bytes into the zlib format (RFC 1950).
    /// </summary>
    public static byte[] ZlibCompressBytes(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        if (data == null)
        {
            return null;
        }

        using MemoryStream compressed = new MemoryStream();

        using (ZLibStream compression = new ZLibStream(compressed, CompressionLevel.Optimal, leaveOpen: true))
        {
            compression.Write(data, 0, data.Length);
        }

        return compressed.ToArray();
    }

    /// <summary>
    /// Decompresses bytes in the zlib format (RFC 1950); other bytes raise an
    /// <see cref="InvalidDataException"/>.
    /// </summary>
    public static byte[] ZlibDecompressBytes(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        if (data == null)
        {
            return null;
        }

        using MemoryStream compressed = new MemoryStream(data);
        using ZLibStream decompression = new ZLibStream(compressed, CompressionMode.Decompress);
        using MemoryStream decompressed = new MemoryStream();

        decompression.CopyTo(decompressed);

        return decompressed.ToArray();
    }

    /// <summary>
    /// Decompresses bytes compressed with Zstandard or gzip, told by their first bytes; other
    /// bytes are returned as they are. Null for null.
    /// </summary>
    public static byte[] DecompressBytes(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        bool wasCompressed = false;

        return DecompressBytes(owner, executionOptions, data, ref wasCompressed);
    }

    /// <summary>
    /// Decompresses bytes compressed with Zstandard or gzip, told by their first bytes; other
    /// bytes are returned as they are. Null for null.
    /// </summary>
    /// <param name="wasCompressed">Set to whether the bytes were compressed.</param>
    public static byte[] DecompressBytes(GlobalState owner, ExecutionOptions executionOptions, byte[] data, ref bool wasCompressed)
    {
        wasCompressed = data != null && (StartsWith(data, ZstdMagic) || StartsWith(data, GzipMagic));

        if (!wasCompressed)
        {
            return data;
        }

        using MemoryStream compressed = new MemoryStream(data);
        using Stream decompression = StartsWith(data, ZstdMagic)
            ? new DecompressionStream(compressed)
            : new GZipStream(compressed, CompressionMode.Decompress);
        using MemoryStream decompressed = new MemoryStream();

        decompression.CopyTo(decompressed);

        return decompressed.ToArray();
    }

    /// <summary>
    /// Decompresses a segment as <see cref="DecompressBytes(GlobalState, ExecutionOptions, byte[], ref bool)"/> does; null for null.
    /// </summary>
    public static byte[] DecompressSegment(GlobalState owner, ExecutionOptions executionOptions, ArraySegment<byte>? segment, ref bool wasCompressed)
    {
        return DecompressBytes(owner, executionOptions, segment?.ToArray(), ref wasCompressed);
    }

    /// <summary>
    /// A stream reading a segment decompressed, see <see cref="DecompressSegment"/>; null for null.
    /// </summary>
    /// <param name="bytesDecompressed">Set to the length of the decompressed bytes.</param>
    public static Stream OpenReadDecompressedSegment(GlobalState owner, ExecutionOptions executionOptions, ArraySegment<byte>? segment, ref bool wasCompressed, ref long? bytesDecompressed)
    {
        byte[] decompressed = DecompressSegment(owner, executionOptions, segment, ref wasCompressed);
        bytesDecompressed = decompressed?.LongLength;

        return decompressed == null ? null : new MemoryStream(decompressed, false);
    }

    /// <summary>
    /// A stream reading a stream decompressed when it starts with the bytes of Zstandard or gzip, else the
    /// stream itself; told by its first bytes, after which the stream is read from where it stood.
    /// </summary>
    public static Stream OpenReadDecompressed(GlobalState owner, ExecutionOptions executionOptions, Stream stream, int bufferSize)
    {
        Stream source = stream;
        if (!source.CanSeek)
        {
            source = new MemoryStream();
            stream.CopyTo(source);
            source.Position = 0;
        }

        long start = source.Position;
        byte[] head = new byte[ZstdMagic.Length];
        int headLength = source.ReadAtLeast(head, head.Length, throwOnEndOfStream: false);
        source.Position = start;
        byte[] read = head.AsSpan(0, headLength).ToArray();

        return StartsWith(read, ZstdMagic)
            ? new DecompressionStream(source, bufferSize)
            : StartsWith(read, GzipMagic)
                ? new GZipStream(source, CompressionMode.Decompress)
                : source;
    }

    /// <summary>
    /// Compresses a file with Zstandard into a new file, replacing that file when it exists.
    /// </summary>
    public static void ZstdCompressFile(GlobalState owner, ExecutionOptions executionOptions, string sourceFileNamePath, string targetFileNamePath, int level = DEFAULT_ZSTD_COMPRESSION_LEVEL)
    {
        try
        {
            using (FileStream source = File.OpenRead(sourceFileNamePath))
            using (FileStream target = File.Create(targetFileNamePath))
            using (CompressionStream compression = new CompressionStream(target, level))
            {
                source.CopyTo(compression);
            }

            ManagedFilesUtility.RegisterFileCopy(owner, executionOptions, ManagedFileTypes.Other, "itgencmu001", sourceFileNamePath, targetFileNamePath);
        }
        catch (Exception exception)
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-compression-source", sourceFileNamePath);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-compression-target", targetFileNamePath);
            throw;
        }
    }

    /// <summary>
    /// Reads the text of a file that may be compressed with Zstandard or gzip, told by its first
    /// bytes; an uncompressed file is read as it is. A byte order mark sets the encoding, else
    /// UTF-8 is used.
    /// </summary>
    public static string ReadAllTextFromFileDecompressed(GlobalState owner, ExecutionOptions executionOptions, string path, FileShare fileShareMode)
    {
        byte[] bytes = FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, path, fileShareMode) ?? [];

        using MemoryStream compressed = new MemoryStream(bytes);
        using Stream decompressed = StartsWith(bytes, ZstdMagic)
            ? new DecompressionStream(compressed)
            : StartsWith(bytes, GzipMagic)
                ? new GZipStream(compressed, CompressionMode.Decompress)
                : compressed;
        using StreamReader reader = new StreamReader(decompressed, EncodingUtility.Utf8NoBom, detectEncodingFromByteOrderMarks: true);

        return reader.ReadToEnd();
    }

    private static bool StartsWith(byte[] bytes, byte[] magic)
    {
        return bytes.Length >= magic.Length && bytes.AsSpan(0, magic.Length).SequenceEqual(magic);
    }
}
