using Draritix.Data.Providers.OData;
using System.Data.Common;

namespace Draritix.Data.Providers.Rdw
{
    /// <summary>
    /// Information about RDW data known by RDW.
    /// </summary>
    public sealed partial class RdwNlProvider
        : ODataProvider
    {
        /// <summary>
        /// Name of the single catalog this provider exposes.
        /// </summary>
        private const string CatalogName = "RDW";
        private const int DefaultPageSize = 1000;
        private const string AppToken = "YOUR_APP_TOKEN";

        private string applicationToken;

        /// <summary>
        /// Main catalog or schema, useful in a cross-database context.
        /// </summary>
        protected override
        string MainCatalog
        {
            get
            {
                // Returns the same text as CatalogName; change both together so the catalog name
                // stays consistent.
                return "RDW";
            }
        }
    }
}
