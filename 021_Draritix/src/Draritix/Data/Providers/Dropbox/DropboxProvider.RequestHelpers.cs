/*
 * Holds helper types nested in the Dropbox provider: a body that Newtonsoft serializes with a
 * single cursor key, and a builder that turns a deserialized Dropbox user into a profile address.
 */
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Draritix.Basics;

namespace Draritix.Data.Providers.Dropbox
{
  /// <summary>
  /// Provider for <a href="https://www.dropbox.com/home" target="_blank">Dropbox</a>.
  /// </summary>
  public partial class DropboxProvider : JsonProviderFromHttpWithOAuthBase
  {
    [JsonDocumentation("Body of a request to Dropbox for the next page of a listing, identified by the cursor of the previous page.", Title = "Dropbox Continue Request", AvailableSince = "17.32")]
    private sealed class ContinueRequest
    {
      [JsonDocumentation("Cursor returned with the previous page of the listing.", AvailableSince = "17.32")]
      [JsonProperty("cursor")]
      public string Cursor { get; set; }
    }

    private sealed class ProfileLinkBuilder
    {
      /// <summary>
      /// Must be assigned before BuildProfileUrl runs, or the member access throws
      /// NullReferenceException; a null EmailAddress leaves just the fixed prefix, because string
      /// concatenation treats null as empty.
      /// </summary>
      public User.RootObject user;

      internal string BuildProfileUrl()
      {
        return "dropbox.com/" + user.EmailAddress;
      }
    }
  }
}
