/*
 * A tree node with a nullable key and value, whose children come as pairs of a key and a child
 * node.
 */
namespace Draritix.Data;


public interface
  ITree
{
  object?
    Key
  {
    get;
  }

  object?
    Value
  {
    get;
  }

  IEnumerable <KeyValuePair <object?, ITree>>
    Items
  {
    get;
  }
}
