/*
 * Keeps only the present flag of httpStatusCode; a missing key leaves it false.
 */
using Newtonsoft.Json;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.Atlassian.Jira.ErrorsCore
{
  public class Core2HttpStatusCode
  {
    [JsonPropertyAttribute("present")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Present
    {
      get;
      set;
    }
  }
}
