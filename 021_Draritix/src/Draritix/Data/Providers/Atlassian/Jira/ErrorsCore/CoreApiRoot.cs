/*
 * An error reply carrying a key and an error key string, plus context and errorDetail objects that
 * share one shape but are kept as separate classes.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.Atlassian.Jira.ErrorsCore
{
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  [DRABEDEX.HVX(HideFlags.None)]
  public class CoreApiRoot
  {
    [JsonPropertyAttribute("key")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Key
    {
      get;
      set;
    }

    /// <summary>
    /// Context and ErrorDetail are filled independently, and either one stays null when its key is
    /// missing.
    /// </summary>
    [JsonPropertyAttribute("context")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CoreApiContext Context
    {
      get;
      set;
    }

    [JsonPropertyAttribute("errorKey")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string ErrorKey
    {
      get;
      set;
    }

    [JsonPropertyAttribute("errorDetail")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CoreApiErrorDetail ErrorDetail
    {
      get;
      set;
    }
  }
}
