namespace Draritix.Drive.Repository;

/// <summary>
/// A directory in the cloud repository.
/// </summary>
public class DirectoryInfo
{
    /// <summary>
    /// Gets or sets the name of the directory.
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the directory.
    /// </summary>
    public required int Id { get; set; }

    /// <summary>
    /// Gets or sets the subdirectories of the directory.
    /// </summary>
    public required List<DirectoryInfo> SubDirectories { get; set; }

    /// <summary>
    /// Gets or sets the files in the directory.
    /// </summary>
    public required List<FileInfo> Files { get; set; }
}
