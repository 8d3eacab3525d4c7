// ScopeInformation, in no file of 054: written from its callers (ParserHelperBase's SetValueOfVariable family, ModelCache's
// Variables, Utility's EvaluateField). The values of the variables of one scope (a group or a block at a depth) by their
// lower-case names, with the alias of the block that opened it.
using System.Collections.Generic;

namespace Draritix.Producer.Composition
{
  public class ScopeInformation : Dictionary<string, object>
  {
    public ScopeInformation(string alias, int scopeDepth)
    {
      Alias = alias;
      ScopeDepth = scopeDepth;
    }

    public string Alias { get; private set; }

    public int ScopeDepth { get; private set; }

    public void AddOrReplace(string name, object value)
    {
      this[name] = value;
    }
  }
}
