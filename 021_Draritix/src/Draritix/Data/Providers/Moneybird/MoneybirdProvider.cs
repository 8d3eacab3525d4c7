/*
 * Gathers the configuration constants and state for the Moneybird provider: OAuth authorization
 * and token endpoints with their scopes, the API base address, names of the request-id and
 * rate-limit response headers, rate-limit and throttle thresholds, page, batch and upload chunk
 * sizes, and a file tree plus a resource cache for file management. The static fields are shared
 * by every provider instance in the process, while the other fields belong to a single instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Moneybird
{
  /// <summary>
  /// Provider for Moneybird.
  /// </summary>
  public partial class MoneybirdProvider : Draritix.Data.Providers.OData.JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IFileManagementWebAddressProvider
  {
    private const string responseType = "code";
    private const string displayName = "Moneybird";
    private PredefinedDomains predefinedDomains;
    internal const string ApiVersion = "v2-20261125-bf0024533c";
    private const string providerKey = "moneybird";
    private const string administrationIdParameter = "administration_id";
    private static PredefinedPackages predefinedPackages;
    private const string apiBaseUrl = "https://moneybird.com/api/v2";
    private const string authorizeUrl = "https://moneybird.com/oauth/authorize";
    private const string tokenUrl = "https://moneybird.com/oauth/token";
    /// <summary>
    /// Scopes are joined by single spaces, the separator OAuth 2.0 uses in its scope parameter.
    /// </summary>
    private const string oauthScopes = "sales_invoices documents estimates bank time_entries settings";
    /// <summary>
    /// Both this and unsetValue are null, so the two constants cannot be told apart by value.
    /// </summary>
    private const string noValue = null;
    private const string unsetValue = null;
    private const string clientRedirectUrl = "https://clientredirect.example";
    private const string authorizationHeader = "Authorization";
    private const string requestIdHeader = "x-request-id";
    private const string rateLimitLimitHeader = "ratelimit-limit";
    private const string rateLimitRemainingHeader = "ratelimit-requestsremaining";
    private const string rateLimitResetHeader = "ratelimit-reset";
    private const string usePersonalApiTokenOption = "use-personal-api-token";
    internal const int DefaultPageSize = 100;
    private bool usePersonalToken;
    /// <summary>
    /// 300000 ms is a five-minute window.
    /// </summary>
    private const int rateLimitWindowMs = 300000;
    private const int primaryRateLimitThreshold = 150;
    /// <summary>
    /// 145 leaves a margin of 5 below primaryRateLimitThreshold.
    /// </summary>
    private const int safeRateLimitThreshold = 145;
    /// <summary>
    /// Start and stop differ by 2 (50 against 48), so the two thresholds are not the same value.
    /// </summary>
    private const int throttleStartThreshold = 50;
    private const int throttleStopThreshold = 48;
    private const int maxRetryCount = 2;
    /// <summary>
    /// Static, so all instances draw on the same limiters and tick counters.
    /// </summary>
    private static SlotbasedRateLimit primaryRateLimiter;
    private static SlotbasedRateLimit secondaryRateLimiter;
    private static long lastRequestTicks;
    private static long nextAllowedTicks;
    /// <summary>
    /// 330000 ms is five and a half minutes, 30 seconds longer than rateLimitWindowMs.
    /// </summary>
    private const double maxThrottleWaitMs = 330000d;
    private Draritix.Data.Providers.FileManagement.FileManagementTree fileTree;
    private const int fileBatchSize = 100;
    private const int folderBatchSize = 100;
    private const int batchRetryLimit = 10;
    private System.Collections.Generic.Dictionary<string, System.ValueTuple<string, string>> resourceCache;
    /// <summary>
    /// 100000 bytes per chunk, about 98 KiB.
    /// </summary>
    private const int uploadChunkBytes = 100000;
  }
}
