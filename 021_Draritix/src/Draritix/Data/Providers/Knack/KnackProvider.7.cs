/*
 * Part of the Knack provider, which derives from the OData provider. It holds the catalog and
 * column names, the HTTP header names and instance fields for the application id, API key, loaded
 * application and base URL. It also overrides a few base-class settings so that no system columns
 * and no OAuth sign-in are offered.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;

using Draritix.Basics;
using Draritix.Collections.Pooling;
using Draritix.Collections.Sets;
using Draritix.Data.Api.Provider;
using Draritix.Data.Erm.Helpers;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers.Knack.Applications;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Rest;
using Draritix.Host;
using Draritix.Json;
using Draritix.Logging;
using Draritix.Net.Http;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Knack
{
    /// <summary>
    /// Provider for Knack supporting SQL as a query language.
    /// </summary>
    public partial class KnackProvider : ODataProvider
    {
        #region constants

        /// <summary>
        /// Returned by MainCatalog below, so the base class treats this as the main catalog.
        /// </summary>
        private const string KnackCatalogName = "Knack";
        private const string DataDictionaryCatalogName = "DataDictionary";
        private const string RecordIdColumnName = "record_id";

        #endregion

        #region privates

        private string applicationId;
        private string apiKey;

        /// <summary>
        /// Starts as null and stays so until something assigns it.
        /// </summary>
        private Application application;

        private string baseUrl;

        #endregion

        #region constants

        /// <summary>
        /// These header names sit beside the plan-limit header names below.
        /// </summary>
        private const string HeaderApplicationId = "X-Knack-Application-Id";
        private const string HeaderRestApiKey = "X-Knack-REST-API-Key";

        // Described in https://forum.knack.com/t/any-plan-to-limit-access-to-read-only-when-exceeding-plan-record-limit/21540/8

        // Normal plan limit is defined by the servers.
        private const string HeaderPlanLimitLimit = "X-PlanLimit-Limit";

        // Remaining calls.
        private const string HeaderPlanLimitRemaining = "X-PlanLimit-Remaining";

        // Unix timestamp counting down to the next reset event.
        private const string HeaderPlanLimitReset = "X-PlanLimit-Reset";

        #endregion

        protected override bool UseNewJsonPathSyntax => true;

        protected override string MainCatalog => KnackCatalogName;

        /// <summary>
        /// False means the base class's OAuth sign-in path is not offered for Knack connections.
        /// </summary>
        public override bool SupportsOAuthAuthentication => false;

        /// <inheritdoc />
        public override IEnumerable<ISparseArray>
            GetSystemColumnsLive(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep
        )
        {
            // The arguments are ignored, and an empty sequence means no system columns are
            // reported for any table.
            return Enumerable.Empty<ISparseArray>();
        }        
    }
}
