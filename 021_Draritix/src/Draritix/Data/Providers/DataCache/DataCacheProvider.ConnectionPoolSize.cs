/*
 * Validates a requested connection pool size and stores it in connectionPoolSize. Sizes above one
 * need the connection pooling licence, and sizes of zero or less are rejected; each failure throws
 * a DraritixLicenceException with translated messages.
 */
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// DataCache provider.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        private void SetConnectionPoolSize(GlobalState gs, ExecutionOptions xo, int? poolConnectionCount)
        {
            // Short-circuit evaluation skips the licence lookup for null or 1, so a single
            // connection needs no licence.
            if (poolConnectionCount > 1 &&
                !FunctionLicenseRequirementsBase.GetCurrent(gs, xo).IsLicensed(gs, xo, Application.GetMyApp(gs, xo, false, null), "fenladex_connection_pooling"))
            {
                throw new DraritixLicenceException(gs, xo, 
                                                    "itgenlic455",
                                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(gs, xo, "fenladex_sql_lic455_user_message"),
                                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(gs, xo, "fenladex_sql_lic455_hint"));
            }

            // Zero or negative counts never reach the licence check above, so they always fail
            // here; an unlicensed 5 fails above instead.
            if (poolConnectionCount <= 0)
            {
                throw new DraritixLicenceException(gs, xo, 
                                                    "itgendcr010",
                                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(gs, xo, "fenladex_sql_dcr010_user_message"));
            }

            // Null passes both checks because lifted comparisons with null are false, so null is
            // stored as is.
            connectionPoolSize = poolConnectionCount;
        }
    }
}
