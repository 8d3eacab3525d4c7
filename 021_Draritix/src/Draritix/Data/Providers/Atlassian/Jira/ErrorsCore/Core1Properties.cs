/*
 * Links Core1ErrorRoot to its three child descriptions, errorMessages, errors and status, each a
 * separate class holding a type string.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.Atlassian.Jira.ErrorsCore
{
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  [DRABEDEX.HVX(HideFlags.None)]
  public class Core1Properties
  {
    /// <summary>
    /// Each of these three stays null when its key is absent from the properties object.
    /// </summary>
    [JsonPropertyAttribute("errorMessages")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Core1ErrorMessages ErrorMessages
    {
      get;
      set;
    }

    [JsonPropertyAttribute("errors")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Core1Errors Errors
    {
      get;
      set;
    }

    [JsonPropertyAttribute("status")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Core1Status Status
    {
      get;
      set;
    }
  }
}
