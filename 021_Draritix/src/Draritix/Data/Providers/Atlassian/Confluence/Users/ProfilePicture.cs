/*
 * Holds a profile picture's path, its width and height, and a flag marking it as the default.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Confluence.Users
{
  [DRABEDEX.HVX(HideFlags.None)]
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  public class ProfilePicture
  {
    [JsonPropertyAttribute("path")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string path
    {
      get;
      set;
    }

    /// <summary>
    /// Non-nullable int: a missing key leaves 0, and a JSON null makes Newtonsoft.Json throw
    /// instead of storing a value.
    /// </summary>
    [JsonPropertyAttribute("width")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int width
    {
      get;
      set;
    }

    [JsonPropertyAttribute("height")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int height
    {
      get;
      set;
    }

    [JsonPropertyAttribute("isDefault")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool isDefault
    {
      get;
      set;
    }
  }
}
