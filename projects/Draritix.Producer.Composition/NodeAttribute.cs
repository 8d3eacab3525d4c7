// NodeAttribute, in no file of 054: written from its callers (TreeUtilities' NodeElement): one attribute of a node of the
// document's WordprocessingML, its qualified name (Key, such as w:val) and its value.
using System;

namespace Draritix.Producer.Composition
{
  public class NodeAttribute
  {
    public NodeAttribute(String key, String value)
    {
      Key = key;
      Value = value;
    }

    public String Key { get; private set; }

    public String Value { get; private set; }
  }
}
