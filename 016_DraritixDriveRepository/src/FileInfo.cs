namespace Draritix.Drive.Repository;

/// <summary>
/// A file in the cloud repository.
/// </summary>
public class FileInfo
{
    /// <summary>
    /// Gets or sets the name of the file.
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// Gets or sets the size of the file in bytes.
    /// </summary>
    public required long Size { get; set; }

    /// <summary>
    /// Gets or sets the creation date of the file.
    /// </summary>
    public required DateTime CreationDate { get; set; }

    /// <summary>
    /// Gets or sets the last modification date of the file.
    /// </summary>
    public required DateTime LastModifiedDate { get; set; }

    /// <summary>
    /// Gets or sets the contents of the file.
    /// </summary>
    public required byte[] Data { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the file.
    /// </summary>
    public required Guid Id { get; set; }
}
