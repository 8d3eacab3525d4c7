/*
 * Holds the Dropbox provider's constant names and per-instance state, and reports the provider
 * name as its main catalog.
 */
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Dropbox;

public partial class DropboxProvider : JsonProviderFromHttpWithOAuthBase
{
    private const string ProviderName = "Dropbox";
    private const string CurrentUserPath = "me";
    private const string AccountPath = "account";
    private const string SpaceUsagePath = "space_usage";
    private string authToken;
    private bool isInitialized;
    private Draritix.Data.Providers.Dropbox.User.RootObject cachedUser;
    /// <summary>
    /// Returns the fixed ProviderName constant, so every instance reports the same catalog name.
    /// </summary>
    protected override string MainCatalog
    {
        get
        {
            return ProviderName;
        }
    }
}
