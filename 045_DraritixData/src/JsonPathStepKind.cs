/*
 * Kinds of JSON path step: property, array wildcard, filter or index.
 */
namespace Draritix.Data;


public enum JsonPathStepKind
{
  Property,

  ArrayWildcard,

  ArrayFilter,

  ArrayIndex
}
