using System;
using System.Collections.Concurrent;
using System.Data.Odbc;
using System.Net.Http;

using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NJsonSchema;

using NSwag;

namespace Draritix.Data.Providers.NmbrsRest
{
  /// <summary>
  /// Database provider for Nmbrs API.
  /// </summary>
  public partial class NmbrsRestProvider: JsonProviderFromHttpWithOAuthBase, IFileManagementProvider
  {
    /// <summary>
    /// Assumption in seconds: the provider does not issue any HTTP request which lasts longer than this duration.
    /// </summary>
    internal const int DocumentWaitMaxSeconds = 300;

    /// <summary>
    /// Preference key to obtain the maximum wait time for HTTP document requests.
    /// </summary>
    private const string DocumentWaitMaxSecondsKey = "document-wait-max-sec";

    /// <summary>
    /// OAuth response type of the authorization code flow.
    /// </summary>
    private const string CodeResponseType = "code";

    /// <summary>
    /// Name of this provider.
    /// </summary>
    private const string ProviderName = "NmbrsRest";

    /// <summary>
    /// Supported domains.
    /// </summary>
    private PredefinedDomains predefinedDomains;

    /// <summary>
    /// Version number of this real-time provider.
    /// </summary>
    internal const string ProviderVersion = "20261124-72677be7";

    /// <summary>
    /// Provider code.
    /// </summary>
    private const string ProviderKey = "nmbrsrest";

    /// <summary>
    /// Supported predefined packages.
    /// </summary>
    private static PredefinedPackages predefinedPackages;

    /// <summary>
    /// Base URL of the API.
    /// </summary>
    private const string ApiBaseUrl = "https://api.nmbrsapp.com";

    /// <summary>
    /// OAuth authorize endpoint.
    /// </summary>
    private const string AuthorizeEndpoint = "https://identityservice.nmbrs.com/connect/authorize";

    /// <summary>
    /// OAuth token endpoint.
    /// </summary>
    private const string TokenEndpoint = "https://identityservice.nmbrs.com/connect/token";

    /// <summary>
    /// OAuth scopes requested.
    /// </summary>
    private const string OAuthScopes = "offline_access employee.employment employee.employment.read employee.info employee.info.read employee.payment employee.payment.read company.info company.info.read company.payrollsettings.read employee.orgstructure employee.orgstructure.read employee.bankaccount employee.bankaccount.read user.info.read debtor.info.read employee.document.read company.document.read document.read employee.document company.leave.read employee.leave employee.leave.read company.payrollsettings employee.payrollsettings employee.payrollsettings.read";

    /// <summary>
    /// The client ID of the partner app for SQL use.
    /// </summary>
    private const string SqlPartnerAppId = "YOUR_SQL_PARTNER_APP_ID";

    /// <summary>
    /// The client ID of the partner app for cloud use.
    /// </summary>
    private const string CloudPartnerAppId = "YOUR_CLOUD_PARTNER_APP_ID";

    /// <summary>
    /// Setting of the SQL partner app which is not set.
    /// </summary>
    private const string UnsetSqlPartnerSetting = null;

    /// <summary>
    /// Setting of the cloud partner app which is not set.
    /// </summary>
    private const string UnsetCloudPartnerSetting = null;

    /// <summary>
    /// Fixed redirect URL for OAuth.
    /// </summary>
    private const string ClientRedirectBaseUrl = "https://clientredirect.example";

    /// <summary>
    /// Header key for subscription keys.
    /// </summary>
    private const string SubscriptionKeyHeader = "X-Subscription-Key";

    /// <summary>
    /// Header key for correlation id.
    /// </summary>
    private const string CorrelationIdHeader = "X-Correlation-ID";

    /// <summary>
    /// Header key of request id in response header.
    /// </summary>
    private const string RequestIdHeader = "x-request-id";

    /// <summary>
    /// First product code of this real-time provider.
    /// </summary>
    internal const string FirstProductCode = "40081";

    /// <summary>
    /// Second product code of this real-time provider.
    /// </summary>
    internal const string SecondProductCode = "40077";

    /// <summary>
    /// Name of the subscription key setting.
    /// </summary>
    private const string SubscriptionKeySettingName = "api-subscription-key";

    /// <summary>
    /// Maximum number of concurrent requests.
    /// </summary>
    internal const int MaxConcurrentRequests = 100;

    /// <summary>
    /// Subscription key.
    /// </summary>
    private string subscriptionKey;

    /// <summary>
    /// Rate limit window in milliseconds.
    /// </summary>
    private const int RateLimitWindowMilliseconds = 1000 * 60;

    /// <summary>
    /// Number of slots in the rate limit window.
    /// </summary>
    private const int RateLimitSlotCount = 500;

    /// <summary>
    /// Number of tokens in the rate limit window.
    /// </summary>
    private const int RateLimitTokenCount = 480;

    /// <summary>
    /// Rate limiter shared by all instances in the process.
    /// </summary>
    private static SlotbasedRateLimit sharedRateLimiter;

    /// <summary>
    /// Rate limiter of this instance.
    /// </summary>
    private SlotbasedRateLimit rateLimiter;

    /// <summary>
    /// Whether the provider has been initialized.
    /// </summary>
    private volatile bool isInitialized;

    /// <summary>
    /// The Nmbrs file management tree.
    /// </summary>
    private FileManagementTree fileTree;

    /// <summary>
    /// The maximum page size per API call.
    /// </summary>
    private const int MaxPageSize = 100;

    /// <summary>
    /// Maximum number of retries.
    /// </summary>
    private const int MaxRetryCount = 10;

    /// <summary>
    /// Maximum number of records.
    /// </summary>
    private const int MaxRecordCount = 100000;

    /// <summary>
    /// The company identifier.
    /// </summary>
    private const string CompanyIdParameterName = "company_id";

    /// <summary>
    /// The employee identifier.
    /// </summary>
    private const string EmployeeIdParameterName = "employee_id";

    /// <summary>
    /// Chunk size of resource identifiers (employee, payslide, ...).
    /// </summary>
    private const int MaxBatchSize = 100;

    /// <summary>
    /// Name of the employee variable wage components entity.
    /// </summary>
    private const string EmployeeVariableWageComponentsEntity = "EmployeeVariableWageComponents";
  }
}
