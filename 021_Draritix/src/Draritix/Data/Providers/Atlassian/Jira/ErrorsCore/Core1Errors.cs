/*
 * Shape of the errors entry under Core1Properties: a type string and an additionalProperties flag.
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
  public class Core1Errors
  {
    [JsonPropertyAttribute("type")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Type
    {
      get;
      set;
    }

    /// <summary>
    /// A bool, so a missing key reads as false, the same as an explicit false.
    /// </summary>
    [JsonPropertyAttribute("additionalProperties")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool AdditionalProperties
    {
      get;
      set;
    }
  }
}
