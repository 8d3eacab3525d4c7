/*
 * Root of a nested error description: id, title and type strings, an additionalProperties flag,
 * and a Core1Properties object that branches into errorMessages, errors and status entries, each
 * holding a type string.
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
  public class Core1ErrorRoot
  {
    [JsonPropertyAttribute("id")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Id
    {
      get;
      set;
    }

    [JsonPropertyAttribute("title")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Title
    {
      get;
      set;
    }
    
    [JsonPropertyAttribute("type")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Type
    {
      get;
      set;
    }

    /// <summary>
    /// Defaults to false when the key is missing, so an explicit false cannot be told apart from an
    /// absent key.
    /// </summary>
    [JsonPropertyAttribute("additionalProperties")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool AdditionalProperties
    {
      get;
      set;
    }

    [JsonPropertyAttribute("properties")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Core1Properties Properties
    {
      get;
      set;
    }
  }
}
