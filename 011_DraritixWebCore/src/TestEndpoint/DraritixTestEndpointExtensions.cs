/*
 * Serves two HTTP diagnostics endpoints, a heartbeat at /heartbeat and an extended test at /test.
 * Each can be attached either as an IApplicationBuilder.Map branch or as an endpoint-routing
 * route. Per request, a handler builds a response object, adds timing figures and writes it as
 * JSON. Each endpoint keeps its own static counters (request number, failure count, summed and
 * maximum duration) that are shared across all requests of the process. The test endpoint adds
 * process, product and session data only when the request presents the configured preshared
 * secret. An optional app delegate can adjust the test response, after which DetermineTestOutcome
 * settles its health fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core.Translations;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Draritix.Web.Core.TestEndpoint;

/// <summary>
/// Extension methods.
/// </summary>
public static class DraritixTestEndpointExtensions
{
  /// <summary>
  /// The endpoint where the test is made available.
  /// </summary>
  public const string EXTENDED_TEST_ENDPOINT_PATH = "/test";

  /// <summary>
  /// The endpoint where the heartbeat is made available.
  /// </summary>
  public const string HEARTBEAT_ENDPOINT_PATH = "/heartbeat";

  /// <summary>
  /// The application data key where the app can indicate a healthiness issue.
  /// </summary>
  public const string TEST_ENDPOINT_APPDATA_HEALTH_INDICATOR_KEY = "HasHealthIssue";

  /// <summary>
  /// The trailing space is part of the prefix; GetRequestSecret matches it case-insensitively and
  /// cuts the token off at its length.
  /// </summary>
  private const string BearerPrefix = "Bearer ";

  /// <summary>
  /// Each map and run method uses its own GlobalState, created once, as the first argument to its
  /// tracing, exception and helper calls.
  /// </summary>
  private static readonly GlobalState ComMapTestEndpoint      = GlobalState.ForMethod(nameof(MapDraritixTestEndpoint));
  private static readonly GlobalState ComMapHeartbeatEndpoint = GlobalState.ForMethod(nameof(MapDraritixHeartbeatEndpoint));
  private static readonly GlobalState ComRunHeartbeatEndpoint = GlobalState.ForMethod(nameof(RunHeartbeatEndpoint));
  private static readonly GlobalState ComRunTestEndpoint      = GlobalState.ForMethod(nameof(RunTestEndpoint));

  /// <summary>
  /// Indicates whether a path is the extended test endpoint.
  /// </summary>
  /// <param name="owner">Owner for global variables and behavior.</param>
  /// <param name="executionOptions">Options for the execution.</param>
  /// <param name="path">Path to check completely.</param>
  public static bool IsExtendedTestEndPoint(GlobalState owner, ExecutionOptions executionOptions, string path)
  {
    // A null or empty path never matches.
    if (string.IsNullOrEmpty(path))
    {
      return false;
    }
    
    // The bare path matches exactly.
    if (path == EXTENDED_TEST_ENDPOINT_PATH)
    {
      return true;
    }
    
    // Only a query string may follow the path: "/test?source=x" matches, while "/tests" and
    // "/test/sub" do not.
    return path.StartsWith(EXTENDED_TEST_ENDPOINT_PATH + "?");
  }
  
  /// <summary>
  /// Indicates whether a path is the heartbeat endpoint.
  /// </summary>
  /// <param name="owner">Owner for global variables and behavior.</param>
  /// <param name="executionOptions">Options for the execution.</param>
  /// <param name="path">Path to check completely.</param>
  public static bool IsHeartbeatEndPoint(GlobalState owner, ExecutionOptions executionOptions, string path)
  {
    if (string.IsNullOrEmpty(path))
    {
      return false;
    }
    
    if (path == HEARTBEAT_ENDPOINT_PATH)
    {
      return true;
    }
    
    return path.StartsWith(HEARTBEAT_ENDPOINT_PATH + "?");
  }
  
  /// <summary>
  /// Indicates whether a path is the heartbeat or the extended test endpoint.
  /// </summary>
  /// <param name="owner">Owner for global variables and behavior.</param>
  /// <param name="executionOptions">Options for the execution.</param>
  /// <param name="path">Path to check completely.</param>
  public static bool IsAnyTestEndPoint(GlobalState owner, ExecutionOptions executionOptions, string path)
  {
    // The heartbeat is checked first; a match on either endpoint returns true.
    if (IsHeartbeatEndPoint(owner, executionOptions, path))
    {
      return true;
    }

    if (IsExtendedTestEndPoint(owner, executionOptions, path))
    {
      return true;
    }
    
    return false;
  }
  
  /// <summary>
  /// Exposes the heartbeat endpoint.
  /// </summary>
  public static IApplicationBuilder MapDraritixHeartbeatEndpoint(this IApplicationBuilder app, string nodeName, HeartbeatEndpointConfig config)
  {
    GlobalState com = ComMapHeartbeatEndpoint;
    ExecutionOptions com1 = AspNetCoreHelper.GetDefaultExecutionOptions(com);
    
    // The trace is written before the null check, so it also appears when the builder is missing
    // and the method then throws.
    DraritixTrace.WriteLine(com, com1, "Enable Draritix hearbeat endpoint.", "itgentte032", LoggingLevel.Debug, default, default, default, default, LoggingTags.Heartbeat);

    if (app == null)
    {
      throw new DraritixSystemException(com, com1, "itgentte017", "Missing application builder.");
    }

    // Map branches the pipeline for requests under /heartbeat, and Run ends that branch. The node
    // name and config are captured by the closure and reused for every request.
    return app.Map(HEARTBEAT_ENDPOINT_PATH, c => c.Run(d => RunHeartbeatEndpoint(d, nodeName, config)));
  }

  /// <summary>
  /// Exposes the test endpoint.
  /// </summary>
  public static IApplicationBuilder MapDraritixTestEndpoint(this IApplicationBuilder app, string nodeName, ExtendedTestEndpointConfig config, TestEndpointDelegate appSpecificTest)
  {
    GlobalState com = ComMapTestEndpoint;
    ExecutionOptions com1 = AspNetCoreHelper.GetDefaultExecutionOptions(com);
    
    DraritixTrace.WriteLine(com, com1, "Enable Draritix test endpoint.", "itgentte031", LoggingLevel.Debug, default, default, default, default, LoggingTags.Heartbeat);

    if (app == null)
    {
      throw new DraritixSystemException(com, com1, "itgentte001", "Missing application builder.");
    }

    // The test endpoint branch works the same way as the heartbeat branch, with the app-specific
    // test delegate also captured.
    return app.Map(EXTENDED_TEST_ENDPOINT_PATH, c => c.Run(d => RunTestEndpoint(d, nodeName, config, appSpecificTest)));
  }

  /// <summary>
  /// Exposes the test endpoint.
  /// </summary>
  public static IEndpointConventionBuilder MapDraritixTestEndpoint(this IEndpointRouteBuilder builder, string nodeName, ExtendedTestEndpointConfig config, ForwardedHeadersConfig forwardedHeadersConfig, TestEndpointDelegate appSpecificTest)
  {
    GlobalState com = ComMapTestEndpoint;
    ExecutionOptions com1 = AspNetCoreHelper.GetDefaultExecutionOptions(com);
    
    if (builder == null)
    {
      throw new DraritixSystemException(com, com1, "itgentte002", "Missing application builder.");
    }

    // This is the endpoint-routing variant. It returns the convention builder so the caller can
    // chain further endpoint conventions onto the route.
    return builder.Map(EXTENDED_TEST_ENDPOINT_PATH, c => RunTestEndpoint(c, nodeName, config, appSpecificTest));
  }

  /// <summary>
  /// These heartbeat counters are only changed through Interlocked.Increment, so concurrent
  /// requests never lose an increment.
  /// </summary>
  private static long _totalCalculationNumberHeartbeat = 0;
  private static long _totalRequestsFailedHeartbeat    = 0;

  /// <summary>
  /// Exposes the heartbeat endpoint.
  /// </summary>
  public static IEndpointConventionBuilder MapDraritixHeartbeatEndpoint(this IEndpointRouteBuilder builder, string nodeName, HeartbeatEndpointConfig config, ForwardedHeadersConfig forwardedHeadersConfig)
  {
    GlobalState com = ComMapHeartbeatEndpoint;
    ExecutionOptions com1 = AspNetCoreHelper.GetDefaultExecutionOptions(com);
    
    if (builder == null)
    {
      throw new DraritixSystemException(com, com1, "itgentte018", "Missing application builder.");
    }

    return builder.Map(HEARTBEAT_ENDPOINT_PATH, c => RunHeartbeatEndpoint(c, nodeName, config));
  }

  /// <summary>
  /// The inner try turns failures while building the response into a failed
  /// HeartbeatEndpointResponse, which is still timed and written as JSON. Only failures after that,
  /// such as in serializing or writing, reach the outer catch. Those are logged and rethrown, and
  /// they are not added to the failure counter.
  /// </summary>
  private static async Task RunHeartbeatEndpoint(HttpContext context, string nodeName, HeartbeatEndpointConfig config)
  {
    GlobalState com = ComRunHeartbeatEndpoint;
    ExecutionOptions com1 = AspNetCoreHelper.GetExecutionOptions(com, context);

    DateTime startTestUtc = DateTime.UtcNow;
    
    try
    {
      AspNetCoreHelper.GetDefaultCancellationToken(com, com1, context);

      Guid eventGuid            = Guid.NewGuid();
      IPAddress? ipV6Address    = com1.GuiExternalIpV6Address;
      ushort?   ipV6Port        = com1.GuiExternalIpV6Port;
      string?   source          = context.Request.Query["source"];
      
      if (string.IsNullOrEmpty(source))
      {
        // The counter is read before it is incremented below, so the first request logs "#0" but
        // receives calculation number 1.
        DraritixTrace.WriteLine(com, com1, $"Start heartbeat #{_totalCalculationNumberHeartbeat} from unspecified source.", "itgentte037", LoggingLevel.Debug, Tags: LoggingTags.Heartbeat);
      }
      else
      {
        DraritixTrace.WriteLine(com, com1, $"Start heartbeat #{_totalCalculationNumberHeartbeat} from source '{source}'.", "itgentte035", LoggingLevel.Debug, Tags: LoggingTags.Heartbeat);
      }
      
      // Interlocked.Increment returns the new value atomically, so each concurrent request gets a
      // distinct number.
      long currentCalculationNumber = Interlocked.Increment(ref _totalCalculationNumberHeartbeat);

      DateTime? processStartUtc = BaseSystemHelper.ProcessStartupTimeUtc;
      string?   productName     = com1.GuiModuleName;
      string?   productVersion  = com1.GuiModuleVersion;

      HeartbeatEndpointResponse testResponse;

      try
      {
        bool requestIdIsValid;

        // The request ID is read only to see whether that throws; the outcome is reported as
        // requestIdIsValid. When RequestId is null, the code falls back to the context's
        // TraceIdentifier.
        try
        {
          // ReSharper disable once UnusedVariable
          string? requestIdNotUsed = com1.RequestId ?? context.TraceIdentifier;

          requestIdIsValid = true;
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(com, com1, $"Could not get the request ID on #{_totalCalculationNumberHeartbeat}. Exception: {ex.ToStringWithData(com, com1)}", "itgentte024", LoggingLevel.Warning, Tags: LoggingTags.Heartbeat, Data: source);
          
          requestIdIsValid = false;
        }

        IpValidationOutcome? ipValidationOutcome = new IpValidationOutcome(com, com1, 
                                                                           ipV6Address ?? new IPAddress(1), "unknown", "itgentte034")
                                                   {
                                                     IsAccepted = true
                                                   };
        
        // A rejection throws a ValidationException with translated text and the rejection reason
        // code. The catch below turns it into a failed heartbeat response.
        if (ipValidationOutcome.IsAccepted == false)
        {
          string messageText  = await TranslationsHelper.GetTranslationUsingTranslatorService(com, com1, context, "fenladex_cloud_tte033_msg");
          string messageHint  = await TranslationsHelper.GetTranslationUsingTranslatorService(com, com1, context, "fenladex_cloud_tte033_hint");

          throw new ValidationException(com, com1, "itgentte033", messageText, messageHint, parameter1: ipValidationOutcome.RejectionReasonCode);
        }

        ipValidationOutcome = null;
        
        // The success response carries this request's number and the failure count as read at this
        // moment.
        testResponse = new HeartbeatEndpointResponse(com, com1, "itgentte019", source, "itgentte021", requestIdIsValid, null, true, DateTime.UtcNow, eventGuid, ipV6Address, ipV6Port, productName, productVersion, processStartUtc, nodeName, currentCalculationNumber, _totalRequestsFailedHeartbeat, GlobalState.ProcessUid);
      }
      catch (Exception ex)
      {
        // The failure number is taken atomically. The response then reports the shared request
        // counter, which by now can include requests that started later.
        long currentTotalRequestsFailed = Interlocked.Increment(ref _totalRequestsFailedHeartbeat);

        DraritixTrace.WriteLine(com, com1, $"Heartbeat endpoint started #{_totalCalculationNumberHeartbeat} at {startTestUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} fail #{currentTotalRequestsFailed:N0}: {ex.ToStringWithData(com, com1)}", "itgentte020", LoggingLevel.Warning, Tags: LoggingTags.Heartbeat, Data: source, RecordsProcessed: currentTotalRequestsFailed);

        testResponse = new HeartbeatEndpointResponse(com, com1, ex.GetMessageCode(com, com1, "itgentte023"), source, "itgentte022", false, null, true, DateTime.UtcNow, eventGuid, ipV6Address, ipV6Port, productName, productVersion, processStartUtc, nodeName, _totalCalculationNumberHeartbeat, currentTotalRequestsFailed, GlobalState.ProcessUid);
      }

      // Timing starts before the outer try, so the duration includes tracing, translation lookups
      // and building the response.
      TimeSpan duration              = DateTime.UtcNow - startTestUtc;
      double   totalMillisecondsUsed = duration.TotalMilliseconds;

      // The cast truncates, so 12.7 ms is reported as 12.
      testResponse.CalculationDurationMs = (long)totalMillisecondsUsed;

      // ReSharper disable once InconsistentlySynchronizedField
      lock (_totalCalculationDurationMsHeartbeat_lock)
      {
        // The sum is a double and Interlocked.Add has no double overload, so the addition is
        // guarded by a lock.
        _totalCalculationDurationMsHeartbeat += totalMillisecondsUsed;
      }
        
      testResponse.TotalCalculationDurationMs = (long)_totalCalculationDurationMsHeartbeat;

      // Keeps the longest single duration seen in this process; durations of 5, 20 and 8 ms leave
      // 20.
      if (totalMillisecondsUsed > _maxCalculationDurationMsHeartbeat)
      {
        _maxCalculationDurationMsHeartbeat = totalMillisecondsUsed;
      }
        
      testResponse.MaxCalculationDurationMs = (long)_maxCalculationDurationMsHeartbeat;

      // The content type is set before the first body write, because headers go out with that
      // write.
      context.Response.ContentType = "application/json";
       
      var serializerOptions = AspNetCoreHelper.GetDefaultJsonSerializerOptions(com, com1);
      // The shared default serializer options decide the property names and formatting of the
      // JSON.
      var serialized        = JsonSerializer.Serialize(testResponse, serializerOptions);
      
      await context.Response.WriteAsync(serialized);

      // The logged JSON is cut to 512 characters, with an ellipsis when it is longer.
      DraritixTrace.WriteLine(com, com1, $"Sucessful output heartbeat #{_totalCalculationNumberHeartbeat} JSON: {serialized.CutOutWithEllipsis(512)}", "itgentte026", LoggingLevel.Debug, Tags : LoggingTags.Heartbeat);

      ipV6Address = null;
      source = null;
      productName = null;
      productVersion = null;
      serialized = null;
    }
    catch (Exception ex)
    {
      // The full exception is logged at error level and rethrown, so the ASP.NET Core pipeline
      // handles the failed request.
      DraritixTrace.WriteLine(com, com1, $"Heartbeat endpoint started #{_totalCalculationNumberHeartbeat} at {startTestUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} failed: {ex}", "itgentte027", LoggingLevel.Error, Tags : LoggingTags.Heartbeat);

      throw;
    }
  }

  #region Request secret and IP validation configuration

  /// <summary>
  /// Sha based constant time equals.
  /// </summary>
  public static bool IsSecretMatch(string expected, string actual)
  {
    // Hashing both strings gives 32-byte digests of equal length. FixedTimeEquals then compares
    // them in a time that depends neither on where the inputs differ nor on their lengths. A null
    // argument would throw in GetBytes, so callers pass non-empty values.
    byte[] expectedHash = SHA256.HashData(Encoding.UTF8.GetBytes(expected));
    byte[] actualHash = SHA256.HashData(Encoding.UTF8.GetBytes(actual));

    return CryptographicOperations.FixedTimeEquals(expectedHash, actualHash);
  }

  /// <summary>
  /// Reads the provided secret from request: HTTP Bearer header preferred,
  /// optional 'secret' Query fallback.
  /// </summary>
  public static string? GetRequestSecret(HttpRequest request)
  {
    // A missing header gives an empty string here, so the Bearer check below is false and the
    // query is tried.
    string? authorizationHeader = request.Headers.Authorization.ToString();

    if (authorizationHeader.StartsWith(BearerPrefix, StringComparison.OrdinalIgnoreCase))
    {
      // The token after the prefix is trimmed: "bearer abc " yields "abc", while "Bearer   "
      // yields an empty token and falls through to the query.
      string bearerSecret = authorizationHeader.Substring(BearerPrefix.Length).Trim();

      if (bearerSecret.Length > 0)
      {
        return bearerSecret;
      }
    }
    // The query is used when the header is absent, is not a Bearer header, or carries an empty
    // token. Several "secret" values convert to one comma-joined string.
    string? querySecret = request.Query["secret"];

    if (!string.IsNullOrEmpty(querySecret))
    {
      return querySecret;
    }
    return null;
  }
  #endregion

  #region Test execution

  /// <summary>
  /// The heartbeat duration figures share one lock object; the test endpoint keeps a separate set
  /// of figures with its own lock below.
  /// </summary>
  private static double  _totalCalculationDurationMsHeartbeat = 0;
  private static double  _maxCalculationDurationMsHeartbeat    = 0;
  private static object  _totalCalculationDurationMsHeartbeat_lock      = new();

  private static long    _totalCalculationNumber     = 0;
  private static long    _totalRequestsFailed        = 0;
  private static double  _totalCalculationDurationMs = 0;
  private static double  _maxCalculationDurationMs   = 0;
  private static object  _totalCalculationDurationMs_lock = new();

  /// <summary>
  /// The response counts as unhealthy when IsHealthy is explicitly false, or when any AppData value
  /// is an IDictionary&lt;string, object?&gt; containing the HasHealthIssue key. Only the key's
  /// presence matters, not its value. A null AppData yields null from Any, which does not equal
  /// true. HealthCode is only overwritten when IsHealthy is not false, so a code set by the app
  /// alongside false is kept. Example: IsHealthy null with AppData {"db": {"HasHealthIssue":
  /// false}} ends unhealthy with code itgentte011.
  /// </summary>
  internal static void DetermineTestOutcome(TestEndpointResponse result)
  {
    bool? isHealthy = result.IsHealthy;
    
    bool appIndicatedUnhealthy =
      isHealthy == false ||
      result.AppData?.Any(c => c.Value is IDictionary<string, object?> && ((IDictionary<string, object?>)c.Value!).ContainsKey(TEST_ENDPOINT_APPDATA_HEALTH_INDICATOR_KEY)) == true;
    
    if (isHealthy != false)
    {
      result.HealthCode = appIndicatedUnhealthy
                            ? "itgentte011"
                            : "itgentte010";
    }

    result.IsHealthy = !appIndicatedUnhealthy;
  }
  
  /// <summary>
  /// The request number is taken and the secret checked first. The response is then built, handed
  /// to the optional app test, timed and written as JSON. Failures in building or in the app test
  /// become a failed response, while a secret mismatch or a write failure goes to the outer catch
  /// and is rethrown.
  /// </summary>
  private static async Task RunTestEndpoint(HttpContext context, string nodeName, ExtendedTestEndpointConfig? config, TestEndpointDelegate? appSpecificTest)
  {
    GlobalState  com = ComRunTestEndpoint;
    ExecutionOptions com1 = AspNetCoreHelper.GetExecutionOptions(com, context);

    DateTime startTestUtc = DateTime.UtcNow;
    
    try
    {
      AspNetCoreHelper.GetDefaultCancellationToken(com, com1, context);

      // The number is taken before the secret check, so a request rejected for a wrong secret
      // still uses up a number.
      long currentCalculationNumber = Interlocked.Increment(ref _totalCalculationNumber);      

      string? source          = context.Request.Query["source"];
      string? requestSecret   = GetRequestSecret(context.Request);
      
      DraritixTrace.WriteLine(com, com1, $"Start test from source '{source}'.", "itgentte036", LoggingLevel.Debug, Tags: LoggingTags.Heartbeat);

      bool includeSensitiveData;
      // Sensitive data needs both a configured secret and a request secret. If either is missing,
      // the test runs without sensitive data. If both are present but differ, the exception skips
      // the JSON output and ends in the outer catch.
      if (!string.IsNullOrEmpty(config?.PresharedSecret) && !string.IsNullOrEmpty(requestSecret))
      {
        includeSensitiveData = IsSecretMatch(config!.PresharedSecret!, requestSecret!);

        if (!includeSensitiveData)
        {
          throw new DraritixSystemException(com, com1, "itgentte025", "Invalid secret for sensitive data.");
        }
      }
      else
      {
        includeSensitiveData = false;
      }

      Guid eventGuid            = Guid.NewGuid();
      IPAddress ipV6Address     = com1.GuiExternalIpV6Address;
      ushort?   ipV6Port        = com1.GuiExternalIpV6Port;
      // Process start, product name, version and session count stay null unless the secret
      // matched.
      DateTime? processStartUtc = includeSensitiveData
        ? BaseSystemHelper.ProcessStartupTimeUtc
        : null;
      string?   productName     = includeSensitiveData
          ? Application.GetApplicationName(com, com1)
          : null;
      string?   productVersion  = includeSensitiveData
          ? Application.GetApplicationVersion(com, com1)
          : null;

      int? numberOfSessions;
      if (includeSensitiveData)
      {
        // Counting sessions is timed on its own, and a failure only logs a warning and leaves the
        // count null instead of failing the test.
        DateTime startRetrieveNumberOfSessionsUtc = DateTime.UtcNow;
        try
        {
          numberOfSessions = Helpers.State.GetSessions(com, com1).Count();
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(com, com1, $"Could not get the number of sessions. Exception: {ex.ToStringWithData(com, com1)}", "itgentte005", LoggingLevel.Warning, Tags: LoggingTags.Heartbeat, Data: source);
          
          numberOfSessions = null; 
        }
        TimeSpan durationRequestNumberOfSessions              = DateTime.UtcNow - startRetrieveNumberOfSessionsUtc;
        double   durationRequestNumberOfSessionsMilliseconds = durationRequestNumberOfSessions.TotalMilliseconds;
        // A null count prints as an empty string in the interpolated message.
        DraritixTrace.WriteLine(com, com1, $"There are {numberOfSessions:N0} sessions.", "itgentte040", LoggingLevel.Debug, Tags : LoggingTags.Heartbeat, Data: source, CalculationDurationMs: durationRequestNumberOfSessionsMilliseconds, RecordsProcessed: numberOfSessions);
      }
      else
      {
        numberOfSessions = null;
      }

      // These exception figures go into the success response only; the failure response below
      // passes null for them.
      double? withinExceptionIntervalMs = DraritixExceptionLoggerMiddleware.GetExceptionIntervalMs(5, 1000);
      double? withinExceptionRatio      = DraritixExceptionLoggerMiddleware.GetExceptionRatio(5, 25);
      
      // The trace identifier is only probed; a failure is logged and not recorded in the response.
      try
      {
        // ReSharper disable once UnusedVariable
        string? requestIdNotUsed = context.TraceIdentifier;
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(com, com1, $"Could not get the request ID. Exception: {ex.ToStringWithData(com, com1)}", "itgentte006", LoggingLevel.Warning, Tags: LoggingTags.Heartbeat, Data: source);

      }

      TestEndpointResponse? testResponse;
      try 
      {
        // The response starts out as connected, and the app delegate receives this same instance
        // to change in place.
        testResponse = new TestEndpointResponse(com, com1, "itgentte003", source, null, null, "Connected.", true, startTestUtc, eventGuid, ipV6Address, ipV6Port, productName, productVersion, processStartUtc, nodeName, numberOfSessions, includeSensitiveData, currentCalculationNumber, _totalRequestsFailed, null, null, withinExceptionIntervalMs, withinExceptionRatio, GlobalState.ProcessUid);

        // Exceptions from the delegate are caught below, and the response it may have changed is
        // replaced by a failure response.
        if (appSpecificTest != null)
        {
          await appSpecificTest(com, com1, context, testResponse);
          
          DetermineTestOutcome(testResponse);
        }
        else
        {
          // Without an app test the endpoint always reports healthy.
          testResponse.HealthCode = "itgentte010";
          testResponse.IsHealthy  = true;
        }
      }
      catch (Exception ex)
      {
        // This counter is shared with the outer catch, so both kinds of failure add to one total.
        long currentTotalRequestsFailed = Interlocked.Increment(ref _totalRequestsFailed);
        
        DraritixTrace.WriteLine(com, com1, $"Test endpoint started at {startTestUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} fail #{currentTotalRequestsFailed:N0}: {ex.ToStringWithData(com, com1)}", "itgentte007", LoggingLevel.Warning, Tags: LoggingTags.Heartbeat, Data: source, RecordsProcessed: currentTotalRequestsFailed);

        testResponse = new TestEndpointResponse(com, com1, ex.GetMessageCode(com, com1, "itgentte004"), "itgentte013", source, false, "Failed.", false, startTestUtc, eventGuid, ipV6Address, ipV6Port, productName, productVersion, processStartUtc, nodeName, numberOfSessions, includeSensitiveData, _totalCalculationNumber, currentTotalRequestsFailed, null, null, null, null, GlobalState.ProcessUid);
      }

      // The duration covers the secret check, the session count and the app test.
      TimeSpan duration              = DateTime.UtcNow - startTestUtc;
      double   totalMillisecondsUsed = duration.TotalMilliseconds;

      testResponse.CalculationDurationMs = (long)totalMillisecondsUsed;

      // ReSharper disable once InconsistentlySynchronizedField
      lock (_totalCalculationDurationMs_lock)
      {
        // The double sum is updated under its own lock, as in the heartbeat.
        _totalCalculationDurationMs += totalMillisecondsUsed;
      }

      testResponse.TotalCalculationDurationMs = (long)_totalCalculationDurationMs;

      // Keeps the longest single test duration in this process.
      if (totalMillisecondsUsed > _maxCalculationDurationMs)
      {
        _maxCalculationDurationMs = totalMillisecondsUsed;
      }

      testResponse.MaxCalculationDurationMs = (long)_maxCalculationDurationMs;

      // The content type must be set before the body write sends the headers.
      context.Response.ContentType = "application/json";
       
      var serializerOptions = AspNetCoreHelper.GetDefaultJsonSerializerOptions(com, com1);
      var serialized        = JsonSerializer.Serialize(testResponse, serializerOptions);
      
      // Unlike the heartbeat, the result is logged before it is written. The message holds the
      // first 256 characters, and the full JSON is passed to the trace call as well.
      DraritixTrace.WriteLine(com, com1, $"Test endpoint completed in {totalMillisecondsUsed:N0} ms for calculation #{currentCalculationNumber:N0}: {serialized.CutOutWithEllipsis(256)}", "itgentte041", LoggingLevel.Debug, default, default, testResponse.CalculationDurationMs, currentCalculationNumber, LoggingTags.Heartbeat, default, default, default, default, default, source, serialized);

      await context.Response.WriteAsync(serialized);
    }
    catch (Exception ex)
    {
      // Failures from the secret check, serialization or writing are counted here, logged at error
      // level and rethrown to the pipeline.
      long currentTotalRequestsFailed = Interlocked.Increment(ref _totalRequestsFailed);
      
      DraritixTrace.WriteLine(com, com1, $"Test endpoint started at {startTestUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} fail #{currentTotalRequestsFailed:N0}: {ex}", "itgentte028", LoggingLevel.Error, Tags: LoggingTags.Heartbeat, RecordsProcessed: currentTotalRequestsFailed);

      throw;
    }

  }
  #endregion
}
