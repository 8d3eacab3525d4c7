namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Represents FileIndexReadReport.
/// </summary>
public sealed class FileIndexReadReport
{
    /// <summary>
    /// Gets or sets Source.
    /// </summary>

    public FileIndexReadSource Source { get; set; }
    /// <summary>
    /// Gets or sets BytesRead.
    /// </summary>

    public long BytesRead { get; set; }
    /// <summary>
    /// Gets or sets FailureMessageCode.
    /// </summary>

    public string FailureMessageCode { get; set; }
    /// <summary>
    /// Gets or sets TouchedDisk.
    /// </summary>

    public bool TouchedDisk { get; set; }
}
