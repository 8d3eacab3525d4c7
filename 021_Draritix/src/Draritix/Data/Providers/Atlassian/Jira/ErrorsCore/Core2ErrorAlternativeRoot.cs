/*
 * Alternative error shape: lists of error and warning strings, an errors object read into an empty
 * class, and an httpStatusCode object carrying a present flag.
 */
using Draritix.Data.Core;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.Atlassian.Jira.ErrorsCore
{
  [DRABEDEX.HVX(HideFlags.None)]
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  public class Core2ErrorAlternativeRoot
  {
    /// <summary>
    /// Attributes are fully qualified because this file does not import the Newtonsoft.Json
    /// namespace.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute("errorMessages")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public List<string> ErrorMessages
    {
      get;
      set;
    }

    [Newtonsoft.Json.JsonPropertyAttribute("warningMessages")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public List<string> WarningMessages
    {
      get;
      set;
    }

    [Newtonsoft.Json.JsonPropertyAttribute("errors")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Core2ErrorSomethingsInner ErrorSomethings
    {
      get;
      set;
    }

    /// <summary>
    /// The property name keeps the JSON casing, but only the attribute decides the key, so renaming
    /// the property does not change the key that is read.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute("httpStatusCode")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Core2HttpStatusCode httpStatusCode
    {
      get;
      set;
    }
  }
}
