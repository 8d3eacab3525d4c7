/*
 * Holds the data block of an error reply: three bool flags and a list of SingleError entries, each
 * filled by Newtonsoft.Json from the JSON key named in its attribute.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Confluence.Errors
{
  [DRABEDEX.HVX(HideFlags.None)]
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  public class Data
  {
    [JsonPropertyAttribute("authorized")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Authorized
    {
      get;
      set;
    }

    [JsonPropertyAttribute("valid")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Valid
    {
      get;
      set;
    }

    /// <summary>
    /// Stays null when the JSON has no errors key, while an empty array gives an empty list, so
    /// callers need to check for both.
    /// </summary>
    [JsonPropertyAttribute("errors")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public List<SingleError> Errors
    {
      get;
      set;
    }

    [JsonPropertyAttribute("successful")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Successful
    {
      get;
      set;
    }
  }
}
