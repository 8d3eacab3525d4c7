/*
 * Declares the catalog name, a few string constants and per-instance state fields for a Dropbox
 * reader built on the OAuth-enabled OData provider, and exposes the catalog through the
 * MainCatalog override.
 */
#region Using directives

using System.Data.Common;
using System.Xml.Serialization;
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Dropbox.Content;
using Draritix.Data.Providers.Dropbox.User;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Registration;
using Draritix.DataFactory.Core.BasisMetadata.ADO.Collection;
using Draritix.DataFactory.Core.BasisMetadata.ADO.Definition;
using Draritix.DataFactory.Core.BasisMetadata.ADO.Key;
using Draritix.DataFactory.Core.BasisMetadata.ADO.Member;
#endregion Using directives

namespace Draritix.Data.Providers.Dropbox
{
    /// <summary>
    /// Provider for reading Dropbox data.
    /// </summary>
    public partial class DropboxProvider : ODataWithOAuthProvider
    {
        #region Constants

        /// <summary>
        /// Returned by MainCatalog, so entity names from this provider must be unique within the
        /// catalog named Dropbox.
        /// </summary>
        private const string CAtDropboxCatalog = "Dropbox";

        private const string CAtMe = "me";

        private const string CAtAccount = "account";

        private const string CAtSpaceUsage = "space_usage";

        #endregion Constants

        private string authorization;

        /// <summary>
        /// Starts as false, the default for a bool field, until some code sets it.
        /// </summary>
        private bool successfulRun;

        private RootObject user;

        #region Properties

        /// <summary>
        /// Name of the catalog in which the entity names must be unique.
        /// </summary>
        protected override string MainCatalog
        {
            get
            {
                // Returns a constant, so every instance and every call reports the same catalog.
                return CAtDropboxCatalog;
            }
        }

        #endregion Properties
    }
}
