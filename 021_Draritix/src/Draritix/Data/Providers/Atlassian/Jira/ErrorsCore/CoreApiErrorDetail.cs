/*
 * Has the same two members as CoreApiContext, a message and acceptable scopes, but is filled from
 * the errorDetail key of CoreApiRoot; the two classes share no base type.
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
  public class CoreApiErrorDetail
  {
    [JsonPropertyAttribute("message")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Message
    {
      get;
      set;
    }

    [JsonPropertyAttribute("acceptableScopes")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public List<string> AcceptableScopes
    {
      get;
      set;
    }
  }
}
