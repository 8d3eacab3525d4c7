/*
 * One search result: a path, empty by default, and whether it names a folder.
 */
namespace Draritix.Drive.Repository;

public sealed class DriveSearchHit
{
    public string Path { get; set; } = string.Empty;

    public bool IsFolder { get; set; }
}
