using System.Collections.Concurrent;
using System.Net.Http.Headers;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;
using Microsoft.Win32;

using Newtonsoft.Json.Linq;

using NSwag;

using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;


namespace Draritix.Data.Providers.NmbrsRest
{
  /// <summary>
  /// Provides access to [Nmbrs?]-data through REST API 'v3':
  /// https://github.com/Nmbrs/PublicDocs/wiki.
  /// </summary>
  public partial class NmbrsRestProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider
  {
    #region Constants

    /// <summary>
    /// This is the largest page size the provider requests per call. Combined with the main-request
    /// page cap, one main request reads at most 300 * 100 = 30000 rows.
    /// </summary>
    internal const    int    MaximumPaginationPageSize             = 300;
    /// <summary>
    /// This is the connection property name that holds the document wait limit. Its name says
    /// seconds, while DocumentWaitMaxSecond is compared in the same units as the millisecond
    /// sleeps.
    /// </summary>
    private const     string PROP_DOCWAIT                          = "document-wait-max-sec";
    /// <summary>
    /// This extension name is used for code metadata entries. Changing it alters the keys under
    /// which those entries are stored.
    /// </summary>
    private const     string EXT_METAC                             = "code";

    /// <summary>
    /// This prefix differs in case from providerName, so code that compares the two must decide
    /// whether the comparison ignores case.
    /// </summary>
    private const string PROVIDER_PREFIX = "NmbrsRest";

    /// <summary>
    /// This instance field also starts as null. Every access has to allow for it not having been
    /// built yet.
    /// </summary>
    private PredefinedDomains _privatePredefinedDomains = null;

    /// <summary>
    /// This revision string is constant and identical for every build of this file. Change it
    /// together with the code it identifies.
    /// </summary>
    internal const string BRANCH_REVISION = "20261124-72677be7";

    /// <summary>
    /// Name of provider on prefix of connectstrings.
    /// </summary>
    private const string providerName = "nmbrsrest";

    /// <summary>
    /// The static field is shared by all instances. It starts as null until it is first assigned,
    /// so readers must handle the null case.
    /// </summary>
    private static PredefinedPackages _privatePredefinedPackages = null;

    /// <summary>
    /// The base URL to Nmbrs backend
    /// </summary>
    private const string url_prod = "https://api.nmbrsapp.com";

    /// <summary>
    /// The base URL to Nmbrs identity backend for request authorization
    /// </summary>
    private const string authurl_prod = "https://identityservice.nmbrs.com/connect/authorize";

    /// <summary>
    /// The URL to retrieve the JWT access token. Note that this is a different URL than the main Nmbrs API URL
    /// </summary>
    private const string tokenurl_prod = "https://identityservice.nmbrs.com/connect/token";

    /// <summary>
    /// Scope offered by provider for explicit data access authorization.
    /// </summary>
    private const string scope = "offline_access employee.employment employee.employment.read employee.info employee.info.read employee.payment employee.payment.read company.info company.info.read company.payrollsettings.read employee.orgstructure employee.orgstructure.read employee.bankaccount employee.bankaccount.read user.info.read debtor.info.read employee.document.read company.document.read document.read employee.document company.leave.read employee.leave employee.leave.read company.payrollsettings employee.payrollsettings employee.payrollsettings.read";

    /// <summary>
    /// The OAuth client SQL
    /// </summary>
    private const string client_id_sql = "YOUR_CLIENT_ID_SQL";

    /// <summary>
    /// The OAuth client Cloud
    /// </summary>
    private const string client_id_cloud = "YOUR_CLIENT_ID_CLOUD";

    /// <summary>
    /// We provide our own OAuth client secret here, not the one of the user, to prevent misuse for other
    /// services (authentication 'and' authorization).
    /// </summary>
    private const string client_secret_sql = null;
    /// <summary>
    /// Both client secrets are null, so the token exchange sends only the client id for the SQL and
    /// the Cloud client.
    /// </summary>
    private const string client_secret_cloud = null;

    /// <summary>
    /// Redirect URL.
    /// </summary>
    private const string redirect_uri = "https://clientredirect.example";

    /// <summary>
    /// Key for the secret that authorizes Nmbrs usage.
    /// </summary>
    private const string subscription_key_id = "X-Subscription-Key";

    /// <summary>
    /// Key for the HTTP header to trace calls together; see https://docs.microsoft.com/en-us/dotnet/api/system.diagnostics.activity.id.
    /// </summary>
    private const string http_header_correlation_key = "X-Correlation-ID";

    /// <summary>
    /// Key for the request identifier.
    /// </summary>
    private const string http_header_request_key = "x-request-id";

    /// <summary>
    /// These values are kept as strings and are exposed internally so that other parts of the
    /// provider can compare them without parsing.
    /// </summary>
    internal const string patchKB3033929 = "40081";
    internal const string patchADV3177813 = "40077";

    /// <summary>
    /// Header used by API Management
    /// </summary>
    private const string api_subscription_key_header_name = "api-subscription-key";

    /// <summary>
    /// The maximum number of result pages to include in the main request.
    /// </summary>
    internal const int _maximumNumberOfResultPagesInMainRequest = 100;

    #endregion

    #region Members

    /// <summary>
    /// Subscription key to access REST API.
    /// </summary>
    private string _subscriptionKey;

    /// <summary>
    /// Maxmium time to wait for Nmbrs Rest API to come out of bed.
    /// </summary>
    private const int DocumentWaitMaxSecond = 60000;

    /// <summary>
    /// Initial sleep when waiting for response on API.
    /// </summary>
    private const int DocumentWaitFirstSleepMilliseconds = 500;

    /// <summary>
    /// Estimated time in minutes for a document to be prepared.
    /// </summary>
    private const int DocumentEstimatedCreationMinutes = 8 * 60;

    /// <summary>
    /// Every instance shares this static limiter. The third argument works out to 8 * 60 * 60000 /
    /// 100 = 288000 ms, so the estimated document preparation time in milliseconds is split into a
    /// hundredth.
    /// </summary>
    private static SlotbasedRateLimit _rateLimiter = new(60000, 500, DocumentEstimatedCreationMinutes * 60000 / 100);

    /// <summary>
    /// Same as static rate limiter but for this specific instance.
    /// </summary>
    private SlotbasedRateLimit _instanceRateLimiter;

    /// <summary>
    /// Indicates whether a response was retrieved since connecting.
    /// </summary>
    private volatile bool _functioning;

    /// <summary>
    /// Our shared document metadata storage, mostly for 'dictionary'-caching.
    /// </summary>
    private FileManagementTree _fileManagementRoot;

    /// <summary>
    /// Maximumn number of companies to optimize of.
    /// </summary>
    private const int ValueOptimizeLimit = 100;

    /// <summary>
    /// When to switch to alternative retrieval method in API.
    /// </summary>
    private const int SizeInByteForSimplifiedApi = 10;

    /// <summary>
    /// Maximum supported is 100000.
    /// </summary>
    private const int TopIfNotSet = 100000;

    /// <summary>
    /// Unique identifier of a company.
    /// </summary>
    private const string cCompanyId = "company_id";

    /// <summary>
    /// Unique identifier of an employee.
    /// </summary>
    private const string cEmployeeId = "employee_id";

    /// <summary>
    /// Maximum number of expected roots in concurrent engine invocations.
    /// </summary>
    private const int DocumentExpectedRoots = 100;

    /// <summary>
    /// Daily category on wage component.
    /// </summary>
    private const string CAT_PER_DAY = "EmployeeVariableWageComponents";

    #endregion
  }
}
