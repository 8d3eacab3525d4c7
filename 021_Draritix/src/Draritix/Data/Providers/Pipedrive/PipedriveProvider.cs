using System.Globalization;
using System.Net;
using System.Text.Json.Nodes;

using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

using CultureInfo = System.Globalization.CultureInfo;
using DateTime = System.DateTime;
using Encoding = System.Text.Encoding;
using FileAccess = System.IO.FileAccess;
using File = System.IO.File;
using NetworkCredential = System.Net.NetworkCredential;
using WebResponse = System.Net.WebResponse;
using Path = System.IO.Path;

namespace Draritix.Data.Providers.Pipedrive;

/// <summary>
/// Provides access to the Pipedrive API.
/// </summary>
/// <remarks>
/// <example>
/// <para>
/// Provider "Pipedrive" is a provider to query and manage data in "Pipedrive".
/// </para>
/// <para>
/// Abilities:
/// <ul>
///   <li>IsSelectSupported = true</li>
///   <li>IsInsertSupported = true</li>
///   <li>IsUpdateSupported = true</li>
///   <li>IsDeleteSupported = true</li>
/// </ul>
/// </para>
/// </example>
/// </remarks>
public partial class PipedriveProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider
  {
  private const string ProviderName = 
    "Pipedrive";

  /// <summary>
  /// Column name with a double-underscore prefix so it does not clash with field names returned by
  /// the service.
  /// </summary>
  internal const string LabelsColumnName = "__labels";

  private const string ProviderKey = 
    "pipedrive";

  /// <summary>
  /// Shared by all instances, so any change to it is seen by every provider.
  /// </summary>
  private static PredefinedPackages predefinedPackages;

  /// <summary>
  /// API access URI.
  /// </summary>
  private const string ApiBaseUrl = 
    "https://api.pipedrive.com";

  /// <summary>
  /// OAuth URI for authorization.
  /// </summary>
  private const string OAuthAuthorizeUrl = 
    "https://oauth.pipedrive.com/oauth/authorize";

  /// <summary>
  /// OAuth URI for accessing a token.
  /// </summary>
  private const string OAuthTokenUrl = 
    "https://oauth.pipedrive.com/oauth/token";

  /// <summary>
  /// The client identifier.
  /// </summary>
  private const string OAuthClientId = 
    "YOUR_CLIENT_ID";

  /// <summary>
  /// The client secret value.
  /// </summary>
  private const string OAuthClientSecret = 
    "YOUR_CLIENT_SECRET";
  
  /// <summary>
  /// Redirection URI registered for the client ID.
  /// </summary>
  private const string OAuthRedirectUrl = 
    "https://oauth-redirect.example";

  /// <summary>
  /// API legacy header for the API token: https://developers.pipedrive.com/docs/api/v1/Authentication
  /// </summary>
  private const string ApiTokenHeader = 
    "x-api-token";

  /// <summary>
  /// Correlation header for providing a unique request identifier to be able to track its progress from start to finish.
  /// </summary>
  private const string CorrelationIdHeader = 
    "x-correlation-id";

  /// <summary>
  /// Header containing the remaining token in this specific rate limit window.
  /// </summary>
  private const string DailyRateLimitRemainingHeader = 
    "x-daily-ratelimit-token-remaining";

  /// <summary>
  /// Header containing the remaining requests allowed in this company for the next 24 hours.
  /// </summary>
  private const string DailyRequestsLeftHeader = 
    "x-daily-requests-left";
  
  /// <summary>
  /// Cloudflare header https://developers.cloudflare.com/support/troubleshooting/cloudflare-errors/troubleshooting-cloudflare-5xx-errors/#identify-the-error-and-basic-troubleshooting.
  /// </summary>
  private const string CfRayHeader = 
    "cf-ray";

  /// <summary>
  /// If in DataSink string, replaces the use of OAuth by an API (user) token.
  /// </summary>
  private const string UsePersonalApiTokenHeader = 
    "use-personal-api-token";

  private const string ServerHeader = 
    "server";

  /// <summary>
  /// Key under which the API domain is looked up; the value is kept in apiDomain, which stays null
  /// until it has been read.
  /// </summary>
  private const string ApiDomainKey = 
    "api_domain";

  /// <summary>
  /// Requests allowed in one rate-limit window; lowering it only slows throughput, while raising it
  /// above the service's limit invites throttled responses.
  /// </summary>
  private const int MaxRequestsPerWindow = 
    2000;

  /// <summary>
  /// Cap on requests in flight at once, applied alongside the per-window limit.
  /// </summary>
  private const int MaxConcurrentRequests = 
    20;

  /// <summary>
  /// Upper bound on retries for one request, so a request that keeps failing ends with an error
  /// instead of looping.
  /// </summary>
  private const int MaxRetryCount = 
    19;

  private bool isConnected;

  private string? apiDomain;

  /// <summary>
  /// Parsed JSON kept between calls; null until a response has been read.
  /// </summary>
  private JsonNode? jsonRoot;

  private FileManagementTree fileTree;

  /// <summary>
  /// Largest number of records sent in one batch; larger sets must be split into several batches of
  /// at most this size.
  /// </summary>
  private const int MaxBatchSize = 
    500;

  /// <summary>
  /// Page size used when the query gives none; kept no larger than MaxItemsPerPage.
  /// </summary>
  private const int DefaultPageLimit = 
    100;

  /// <summary>
  /// Most items one page may hold; a requested page size above this is not honoured.
  /// </summary>
  private const int MaxItemsPerPage = 
    100;
  }
