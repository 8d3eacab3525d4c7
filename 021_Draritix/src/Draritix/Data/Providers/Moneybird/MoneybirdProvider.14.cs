using Draritix.Basics;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers.Json;
using Draritix.Data.Providers.OData;
using Draritix.Data.Querying.Configuration;
using Draritix.Data.Querying.DataStructure;
using Draritix.Data.Querying.Environment;
using Draritix.Data.Querying.Filtering;
using Draritix.Data.Querying.Functions;
using Draritix.Data.Querying.Security;
using Draritix.Data.Querying.Sorting;
using Draritix.Data.Querying.Sql;
using Draritix.Data.Querying.Sql.Parsing;
using Draritix.Data.Querying.Utility;
using Draritix.Data.Querying.View;
using Draritix.Data.Subsets;
using Draritix.Data.Utility;
using Draritix.Host;
using Draritix.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mime;
using System.Text.Json;
using System.Web;

namespace Draritix.Data.Providers.Moneybird
{
    /// <summary>
    /// Provider for reading and updating Moneybird using the
    /// Application Programming Interface (API) with SQL for ADO.NET.
    /// This ADO.NET driver implements OAuth2 authentication, SQL 92 reading and
    /// a little bit of standard SQL insert/update statements for HTTP.
    /// </summary>
    public partial class MoneybirdProvider : JsonProviderFromHttpWithOAuthBase,
                                     IDmlProvider,
                                     IFileManagementProvider,
                                     IFileManagementWebAddressProvider
    {
        #region Constants and statics.

        /// <summary>
        /// Name of the query parameter that carries the authorization code back on the OAuth
        /// redirect.
        /// </summary>
        private const string OAuthCodeParameterName = "code";

        private const string ProviderName = "Moneybird";

        private PredefinedDomains predefinedDomains = PredefinedDomains.Instance;

        /// <summary>
        /// Version string for the API the provider is written against.
        /// </summary>
        internal const string ApiVersion = "v2-20261125-bf0024533c";

        private const string ProviderCode = "moneybird";

        /// <summary>
        /// Name of the parameter that selects the administration each API call works on.
        /// </summary>
        private const string AdministrationIdParameterName = "administration_id";

        private static PredefinedPackages predefinedPackages;

        private const string ApiBaseUrl = "https://moneybird.com/api/v2";

        /// <summary>
        /// The API authorization website address.
        /// </summary>
        private const string AuthorizeUrl = "https://moneybird.com/oauth/authorize";

        /// <summary>
        /// The API access token website address.
        /// </summary>
        private const string TokenUrl = "https://moneybird.com/oauth/token";

        /// <summary>
        /// The default API scope for oAuth authentication.
        /// </summary>
        private const string DefaultScope = "sales_invoices documents estimates bank time_entries settings";

        /// <summary>
        /// The API key to use.
        /// </summary>
        private const string DefaultClientId = null;

        /// <summary>
        /// The API secret to use.
        /// </summary>
        private const string DefaultClientSecret = null;

        /// <summary>
        /// The redirect to use. This website makes sure the token is passed onto the localhost and the browser is closed.
        /// </summary>
        private const string RedirectUrl = "https://clientredirect.example";

        private const string AuthorizationHeaderName = "Authorization";

        private const string RequestIdHeaderName = "x-request-id";

        private const string RateLimitLimitHeaderName = "ratelimit-limit";

        /// <summary>
        /// Header with the number of calls left in the current period.
        /// </summary>
        private const string RateLimitRemainingHeaderName = "ratelimit-requestsremaining";

        /// <summary>
        /// Header carrying when the current rate limit period resets, which decides how long to
        /// wait once the remaining count runs out.
        /// </summary>
        private const string RateLimitResetHeaderName = "ratelimit-reset";

        private const string UsePersonalApiTokenSettingName = "use-personal-api-token";

        /// <summary>
        /// The number of API calls that can be made simultaneously.
        /// </summary>
        internal const int MaximumSimultaneousApiCalls = 100;

        /// <summary>
        /// True when signed in with a personal API token rather than through the OAuth flow.
        /// </summary>
        private bool usesPersonalApiToken;

        /// <summary>
        /// Simulated 5 minutes per time period.
        /// </summary>
        private const int TimePeriodMs = 300000;

        private const int RateLimitPerTimePeriod = 150;

        /// <summary>
        /// Kept below RateLimitPerTimePeriod so a few calls stay in reserve when the local count
        /// drifts from the count the service keeps.
        /// </summary>
        private const int SafeRateLimitPerTimePeriod = 145;

        private const int CompanyRateLimitPerTimePeriod = 50;

        /// <summary>
        /// Kept below CompanyRateLimitPerTimePeriod for the same reason as
        /// SafeRateLimitPerTimePeriod, leaving two calls of headroom.
        /// </summary>
        private const int SafeCompanyRateLimitPerTimePeriod = 48;

        private const int RateLimitDivider = 2;

        /// <summary>
        /// Shared by all provider instances, because the limit is counted across the whole process
        /// and not per connection.
        /// </summary>
        private static SlotbasedRateLimit libraryRateLimit;

        // Company. Usually per row.
        private static SlotbasedRateLimit companyRateLimit;

        /// <summary>
        /// Static, so a wait forced on one provider instance holds back every instance in the
        /// process sharing the same limits.
        /// </summary>
        private static long forcedWaitUntilMs;

        /// <summary>
        /// Static for the same reason as forcedWaitUntilMs; the moment the current time period ends
        /// applies to all instances.
        /// </summary>
        private static long timePeriodResetMs;

        // 5 minutes in milliseconds with 10% extra waiting time to not get in trouble due to clock lags.
        private const double TimePeriodWithMarginMs = 330000d;

        // Caching of files associated with a document.
        private Draritix.Data.Providers.FileManagement.FileManagementTree fileManagementTree
            = new Draritix.Data.Providers.FileManagement.FileManagementTree(
                Draritix.Data.Providers.FileManagement.AccessMode.Read_Write
            );

        /// <summary>
        /// Number of records requested per page when reading tables.
        /// </summary>
        private const int PageSize = 100;

        private const int FilesPageSize = 100;

        /// <summary>
        /// Maximum number of concurrent requests per provider.
        /// </summary>
        private const int MaximumConcurrentRequests = 10;

        /// <summary>
        /// User names and e-mail addresses keyed by id, compared without regard to case; the
        /// capacity of 1000 only presizes the dictionary and does not cap it.
        /// </summary>
        private Dictionary<string, (string Name, string Email)> userCache = new Dictionary<string, (string Name, string Email)>(
            1000,
            StringComparer.OrdinalIgnoreCase
        );

        /// <summary>
        /// Maximum number of records the Moneybird API returns.
        /// </summary>
        private const int MaximumRecords = 100000;

        #endregion
    }
}
