/*
 * Holds a translation string and its argument list, read from the message object inside each
 * SingleError.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Confluence.Errors
{
  [DRABEDEX.HVX(HideFlags.None)]
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  public class Message
  {
    [JsonPropertyAttribute("translation")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Translation
    {
      get;
      set;
    }
    /// <summary>
    /// object array
    /// </summary>

    [JsonPropertyAttribute("args")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public List<object> Arguments
    {
      // Elements are typed object, so Newtonsoft.Json yields primitives for scalar arguments and
      // JToken instances for nested objects or arrays.
      get;
      set;
    }
  }
}
