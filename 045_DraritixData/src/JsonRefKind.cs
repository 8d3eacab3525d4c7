/*
 * Kinds of JSON value; Other is the first member and therefore the enum's default value.
 */
namespace Draritix.Data;


public enum JsonRefKind
{
  Other,

  Object,

  Array,

  Text,

  Integer,

  Float,

  Boolean,

  Date,

  Null
}
