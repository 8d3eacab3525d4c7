/*
 * Holds job title, organization and location strings with no JSON name attributes, so when
 * Newtonsoft.Json reads it, keys are matched to the property names as written, underscore
 * included.
 */
using Draritix.Data.Core;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Users
{
  [DRABEDEX.HVX(HideFlags.None)]
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  public class ExtendedProfile
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string job_title
    {
      get;
      set;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string organization
    {
      get;
      set;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string location
    {
      get;
      set;
    }
  }
}
