namespace Draritix.Drive.Repository.InMemory;

/// <summary>
/// Contains the available file versions.
/// </summary>
public class VersionAwareFileInfo:FileInfo
{
    /// <summary>
    /// Get File versions.
    /// </summary>
    public IDictionary<Guid, VersionAwareFileInfo> FileVersions { get; set; }
}
