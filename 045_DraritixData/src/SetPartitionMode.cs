/*
 * How partitions are chosen: the default, all of them, or a specific list.
 */
namespace Draritix.Data;


public enum SetPartitionMode
{
  Default,

  All,

  SpecificList
}
