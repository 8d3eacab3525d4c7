/*
 * Carries the settings for one request: a name and an authenticated flag fixed at construction,
 * plus a header map and a list of CollectionField items. The getters return the live collections,
 * so callers fill them in place.
 */
namespace ArgumentAccess
{
  internal sealed class RequestOptions
  {
    private readonly string name;
    private readonly bool authenticated;
    /// <summary>
    /// The ordinal comparer makes header keys case-sensitive, so "Accept" and "accept" would be
    /// stored as two separate entries.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal);
    private readonly System.Collections.Generic.List<CollectionField> items = new System.Collections.Generic.List<CollectionField>();

    internal RequestOptions(string name, bool authenticated)
    {
      this.name = name;
      this.authenticated = authenticated;
    }

    internal string Name => this.name;

    internal bool Authenticated => this.authenticated;

    internal System.Collections.Generic.Dictionary<string, string> Headers => this.headers;

    internal System.Collections.Generic.List<CollectionField> Items => this.items;
  }
}
