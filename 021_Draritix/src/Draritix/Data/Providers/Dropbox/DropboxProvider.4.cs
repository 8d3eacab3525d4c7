/*
 * Fixed names and per-instance fields for the account and space-usage part of a Dropbox provider
 * built on the OAuth HTTP JSON provider base.
 */
using System.Data.Common;
using System.Text.Json;

using Draritix.Data.Providers.Dropbox.User;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Dropbox;

public partial class DropboxProvider : JsonProviderFromHttpWithOAuthBase
{
    private const string userAccount = "Dropbox";
    private const string userMe = "me";

    private const string databaseUser = "account";
    private const string tableSpaceUsage = "space_usage";

    /// <summary>
    /// Per-instance state that starts unset: accountType and user are null and change is false
    /// until assigned.
    /// </summary>
    private string accountType;
    private bool change;
    private RootObject user;
}
