/*
 * Describes a user reply: type and display name strings, plus nested ProfilePicture, Expandable
 * and Links objects, each deserialized by Newtonsoft.Json from the key in its attribute.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Confluence.Users
{
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  [DRABEDEX.HVX(HideFlags.None)]
  public class Myself
  {
    [JsonPropertyAttribute("type")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string type
    {
      get;
      set;
    }

    /// <summary>
    /// Stays null when profilePicture is absent; nested objects are only created when their key is
    /// present, so check for null before reading the path or size.
    /// </summary>
    [JsonPropertyAttribute("profilePicture")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ProfilePicture profilePicture
    {
      get;
      set;
    }

    [JsonPropertyAttribute("displayName")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string displayName
    {
      get;
      set;
    }

    [JsonPropertyAttribute("_expandable")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Expandable _expandable
    {
      get;
      set;
    }

    [JsonPropertyAttribute("_links")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Links _links
    {
      get;
      set;
    }
  }
}
