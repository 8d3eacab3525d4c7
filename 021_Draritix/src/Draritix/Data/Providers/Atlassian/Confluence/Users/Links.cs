/*
 * Keeps the _links object of a user reply as two strings.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Confluence.Users
{
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  [DRABEDEX.HVX(HideFlags.None)]
  public class Links
  {
    /// <summary>
    /// Maps the JSON key base onto _base; base is a C# keyword, so the identifier differs from the
    /// key.
    /// </summary>
    [JsonPropertyAttribute("base")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string _base
    {
      get;
      set;
    }

    [JsonPropertyAttribute("context")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string context
    {
      get;
      set;
    }
  }
}
