/*
 * Two origins for a recent file entry; Dms comes first, so it is the default.
 */
namespace Draritix.Producer;

public enum RecentFileOrigin
{
    Dms,
    FileSystem
}
