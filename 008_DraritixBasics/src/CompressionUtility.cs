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
    /// Compresses bytes into one Zstandard frame.
    /// </summary>
    public static byte[] CompressBytes(GlobalState owner, ExecutionOptions executionOptions, byte[] data, int level = DEFAULT_ZSTD_COMPRESSION_LEVEL)
    {
        using Compressor compressor = new Compressor(level);

        return compressor.Wrap(data ?? []).ToArray();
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
