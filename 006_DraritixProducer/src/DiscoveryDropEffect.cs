/*
 * Four drop outcomes: none, group move, tile into group, tile beside tile.
 */
namespace Draritix.Producer;

public enum DiscoveryDropEffect
{
    None,
    MoveGroup,
    MoveTileIntoGroup,
    MoveTileBesideTile,
}
