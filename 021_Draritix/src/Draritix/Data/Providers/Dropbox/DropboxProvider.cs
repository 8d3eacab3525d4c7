/*
 * Declares part of a Dropbox data provider that builds on the JSON-over-HTTP OAuth provider base,
 * holding four fixed string constants plus a string, a flag and a RootObject kept per instance.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

using Draritix.Account;
using Draritix.Data.Interfaces;
using Draritix.Data.Communications;
using Draritix.Data.Mediators;
using Draritix.Data.Providers.File;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Dropbox.Files;
using Draritix.Data.Providers.Dropbox.User;
using Draritix.Data.Useful;

using System.Net.Http;
using System.Data.Common;



namespace Draritix.Data.Providers.Dropbox
{
    public partial class DropboxProvider
      : JsonProviderFromHttpWithOAuthBase
    {
        private const string InDropbox = "Dropbox";
        private const string InMe      = "me";
        private const string InAccount = "account";
        private const string IpSpaceUsage = "space_usage";

        string sinScopes;

        /// <summary>
        /// Starts as false, the default for a bool field, until code sets it.
        /// </summary>
        bool inServicesLoaded;



        RootObject irCurrentAccount;
    }
}
