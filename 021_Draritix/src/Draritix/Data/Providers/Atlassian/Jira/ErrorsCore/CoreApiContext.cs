/*
 * Context block of a CoreApiRoot error: a message and a list of acceptable scope strings, the same
 * members as CoreApiErrorDetail but filled from the context key.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.Atlassian.Jira.ErrorsCore
{
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  [DRABEDEX.HVX(HideFlags.None)]
  public class CoreApiContext
  {
    [JsonPropertyAttribute("message")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Message
    {
      get;
      set;
    }

    /// <summary>
    /// Stays null when acceptableScopes is absent.
    /// </summary>
    [JsonPropertyAttribute("acceptableScopes")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public List<string> AcceptableScopes
    {
      get;
      set;
    }
  }
}
