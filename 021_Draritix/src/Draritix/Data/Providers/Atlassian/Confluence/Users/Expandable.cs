/*
 * Carries the _expandable object of a user reply; its single operations string is read from the
 * JSON key of the same name.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Confluence.Users
{
  [DRABEDEX.HVX(HideFlags.None)]
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  public class Expandable
  {
    [JsonPropertyAttribute("operations")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string operations
    {
      get;
      set;
    }
  }
}
