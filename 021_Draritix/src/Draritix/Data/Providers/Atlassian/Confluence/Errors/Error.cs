/*
 * Top-level shape of an error reply: an optional status code, the nested Data block and a message
 * string.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Confluence.Errors
{
  [DRABEDEX.HVX(HideFlags.None)]
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  public class Error
  {
    /// <summary>
    /// Nullable, so a missing or null statusCode stays null instead of reading as 0.
    /// </summary>
    [JsonPropertyAttribute("statusCode")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int? HttpStatusCode
    {
      get;
      set;
    }

    [JsonPropertyAttribute("data")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Data Data
    {
      get;
      set;
    }

    [JsonPropertyAttribute("message")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Message
    {
      get;
      set;
    }
  }
}
