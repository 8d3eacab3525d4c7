/*
 * Which way an object relation is followed: what it references or what references it.
 */
namespace Draritix.Data;


public enum ObjectRelationDirection
{
  References,

  ReferencedBy
}
