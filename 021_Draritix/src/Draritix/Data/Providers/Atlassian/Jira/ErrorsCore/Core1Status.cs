/*
 * Holds the type string of the status entry under Core1Properties, mapped from the JSON key type.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.Atlassian.Jira.ErrorsCore
{
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  [DRABEDEX.HVX(HideFlags.None)]
  public class Core1Status
  {
    [JsonPropertyAttribute("type")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Type
    {
      get;
      set;
    }
  }
}
