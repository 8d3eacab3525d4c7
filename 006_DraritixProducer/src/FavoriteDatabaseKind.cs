/*
 * Two kinds of favorite database entry: pinned or recently used.
 */
namespace Draritix.Producer;

public enum FavoriteDatabaseKind
{
    Pinned,
    RecentlyUsed,
}
