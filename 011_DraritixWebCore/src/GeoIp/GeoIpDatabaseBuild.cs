namespace Draritix.Web.Core.GeoIp;

/// <summary>
/// Per MaxMind edition build: an immutable snapshot of a database file with its open reader.
/// </summary>
public class GeoIpDatabaseBuild : IDisposable
{
    /// <param name="reader">
    /// MaxMind reader.
    /// </param>
    /// <param name="buildDateUtc">
    /// Build date in UTC read from the database file contents.
    /// </param>
    /// <param name="filePath">
    /// Full path to the mmdb file.
    /// </param>
    /// <param name="size">
    /// Size of the file in bytes at loading.
    /// </param>
    internal GeoIpDatabaseBuild(MaxMind.Db.Reader reader, DateTime buildDateUtc, string filePath, long size)
    {
        Reader = reader;
        BuildDateUtc = buildDateUtc;
        FilePath = filePath;
        Size = size;
    }

    internal MaxMind.Db.Reader Reader { get; }

    /// <summary>
    /// Build date in UTC as written in the database file.
    /// </summary>
    public DateTime BuildDateUtc { get; }

    /// <summary>
    /// Full file path.
    /// </summary>
    public string FilePath { get; }

    /// <summary>
    /// Size of the file in bytes at loading.
    /// </summary>
    public long Size { get; }

    /// <summary>
    /// Build date as yyyyMMdd stamp.
    /// </summary>
    public string Stamp => BuildDateUtc.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Disposing the reader makes Lookup on this build unusable, so a build must not be disposed
    /// while lookups may still hold it.
    /// </summary>
    public void Dispose()
    {
        Reader.Dispose();
        GC.SuppressFinalize(this);
    }
}
