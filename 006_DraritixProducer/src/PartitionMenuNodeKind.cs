/*
 * Lists nine menu node kinds; Group comes first, so it is the default value.
 */
namespace Draritix.Producer;

public enum PartitionMenuNodeKind
{
    Group,
    Provider,
    Truncated,
    All,
    Default,
    Separator,
    Submenu,
    AddAll,
    Partition,
}
