/*
 * Builds and reads per-request ASP.NET Core state for the rest of the program. GetRequestContext
 * and GetDefaultExecutionOptions turn an HttpContext into an ExecutionOptions by reading headers,
 * the IWID cookie, the signed-in principal and the connection address, and GetLanguageCode picks a
 * display language from several ranked candidates. Other helpers mask sensitive headers, query
 * keys and form keys before copying request data into logs and exception data, and classify
 * callers by the user agent stored in the options. AddDefaultRequestHeaders carries the same
 * options onto outbound HTTP requests. Warning throttles, JSON option singletons and a background
 * look-up counter are static fields shared by all requests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Web.Core.ExecutionOptionsResolver;
using Draritix.Web.Core.GeoIp;
using Draritix.Web.Core.TestEndpoint;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;

using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;

using Draritix.Data;

namespace Draritix.Web.Core;

/// <summary>
/// Every static field below is shared by all requests and threads. The lazily built ones use
/// double-checked locking, and the dictionaries are concurrent collections, so no caller needs to
/// lock.
/// </summary>
public static class AspNetCoreHelper
{

    /// <summary>
    /// itemsLock guards the one-time build of the token character table in IsValidTokenChar.
    /// productCacheLock guards the one-time build of the User-Agent product value in
    /// GetProductInfoHeaderValue.
    /// </summary>
    private static readonly object itemsLock      = new();
    private static readonly object productCacheLock = new();

    /// <summary>
    /// Key under which GetDefaultExecutionOptions stores the raw X-Draritix-Request-Id header value
    /// in ExecutionOptions.Data.
    /// </summary>
    public const string ExecutionOptionsTagAspNetCoreExternalRequestId = "Draritix.Web.Core.AspNetCoreExternalRequestId";

    /// <summary>
    /// Keys in HttpContext.Items for values a request offers before it is authenticated. Each key
    /// is written and read only through its Set/Get...Offered pair below.
    /// </summary>
    public const string PoolIdentityIdOfferedItemKey     = "draritix-pool-identity-id-offered";
    public const string EmailAddressOfferedItemKey       = "draritix-email-address-offered";
    /// <summary>
    /// GetEmailAddressOfferedShape rejects any address longer than this after trimming.
    /// </summary>
    public const int    EMAIL_ADDRESS_OFFERED_MAX_LENGTH = 240;
    /// <summary>
    /// Name of the cookie that GetIwidFromCookie parses as a JSON object with a string "id"
    /// property.
    /// </summary>
    public const string IWID_COOKIE_NAME                 = "Draritix.Iwid";

    /// <summary>
    /// Size caps for the two static dictionaries warnedClientIps and iwidSchismsIgnored. Once a cap
    /// is passed, the whole dictionary is cleared rather than trimmed, so a warning or conflict
    /// line that was already written can appear again after a clear.
    /// </summary>
    private const int WarnedClientIpsMaxCount = 10_000;
    private const int IwidSchismsMaxCount     = 10_000;

    /// <summary>
    /// Durations in seconds that IsLikelyPowerBIOdataFeedDefaultTimeout matches, using a window
    /// from 10 seconds below to 30 seconds above each value.
    /// </summary>
    private const int PowerBiOdataFeedTimeoutDefaultSec = 600;
    private const int PowerBiOdataFeedTimeoutDoubledSec = 1200;
    private const int PowerBiOdataFeedTimeoutTripledSec = 1800;

    /// <summary>
    /// Scanned in this order and the first match wins. The windows 590–630, 1190–1230 and 1790–1830
    /// do not overlap, so at most one value can match.
    /// </summary>
    private static readonly int[] KnownPowerBiOdataFeedTimeouts = [PowerBiOdataFeedTimeoutDefaultSec, PowerBiOdataFeedTimeoutDoubledSec, PowerBiOdataFeedTimeoutTripledSec];

    /// <summary>
    /// Asks for tips without auto-extend first. Only when that call returns null, or returns no
    /// entry that has an answer and is not a question, does it ask again with auto-extend. The
    /// second result replaces the first entirely and may itself be null or lack answers.
    /// </summary>
    public static List<OnlineHelpTip> GetTipsWithAutoExtend(GlobalState                      owner
                                                          , ExecutionOptions                 executionOptions
                                                          , SqlExecutionStep?                sqlExecutionStep
                                                          , IProviderManager?                manager
                                                          , string?                          messageCode
                                                          , string?                          guiLanguageCode
                                                          , string?                          preferredTipLanguageCode
                                                          , string?                          ultimateFallbackTipLanguageCode
                                                          , int?                             maximumNumberOfTips
                                                          , bool                             internallyControlled
                                                          , bool                             needsRecentTips
                                                          , bool                             ignoreErrors
                                                          , string[]?                        tags
                                                          , string?                          category
                                                          , string?                          sortingOrder
                                                          , string?                          sourceCode
                                                          , string?                          userEmailAddress
                                                          )
    {
        // The null here is overwritten at once by the first call below.
        List<OnlineHelpTip>? tips = null;

        // Find the tips.
        tips = GetTipsOrCached(owner
                              , executionOptions
                              , sqlExecutionStep
                              , manager
                              , messageCode
                              , guiLanguageCode
                              , preferredTipLanguageCode
                              , ultimateFallbackTipLanguageCode
                              , false
                              , maximumNumberOfTips
                              , internallyControlled
                              , needsRecentTips
                              , ignoreErrors
                              , tags
                              , category
                              , sortingOrder
                              , sourceCode
                              , userEmailAddress
                              );

        // The property pattern also fails for null entries. Example: a list that holds only
        // questions, or only unanswered tips, triggers the second, auto-extended call.
        if (tips == null || !tips.Any(e => e is { HasAnswer: true, IsQuestion: false }))
        {
          // The results of the first call are discarded, not merged with these.
          tips = GetTipsOrCached(owner
                                , executionOptions
                                , sqlExecutionStep
                                , manager
                                , messageCode
                                , guiLanguageCode
                                , preferredTipLanguageCode
                                , ultimateFallbackTipLanguageCode
                                , true
                                , maximumNumberOfTips
                                , internallyControlled
                                , needsRecentTips
                                , ignoreErrors
                                , tags
                                , category
                                , sortingOrder
                                , sourceCode
                                , userEmailAddress
                                );
        }

        // Can be null when both calls return null.
        return tips;
    }

    /// <summary>
    /// Resolves draretro and iuid from the owner and options, then hands every filter through to
    /// CustomerServiceClientUtility.GetOnlineHelpTips. The only difference between the two calls in
    /// GetTipsWithAutoExtend is the withAutoExtend flag.
    /// </summary>
    private static List<OnlineHelpTip>? GetTipsOrCached(GlobalState                      owner
                                                      , ExecutionOptions                 executionOptions
                                                      , SqlExecutionStep?                sqlExecutionStep
                                                      , IProviderManager?                manager
                                                      , string?                          messageCode
                                                      , string?                          guiLanguageCode
                                                      , string?                          preferredTipLanguageCode
                                                      , string?                          ultimateFallbackTipLanguageCode
                                                      , bool                             withAutoExtend
                                                      , int?                             maximumNumberOfTips
                                                      , bool                             internallyControlled
                                                      , bool                             needsRecentTips
                                                      , bool                             ignoreErrors
                                                      , string[]?                        tags
                                                      , string?                          category
                                                      , string?                          sortingOrder
                                                      , string?                          sourceCode
                                                      , string?                          userEmailAddress
                                                      )
  {
    // draretro is resolved first because GetIuid needs it as input.
    var draretro = Basics.DraretroUtility.GetDraretro(owner, executionOptions);
    var iuid = IuidUtility.GetIuid(owner, executionOptions, null, manager, draretro);
    // No party iuid is passed on this path.
    var partyIuid = null as string;

    var onlineHelpTips = CustomerServiceClientUtility.GetOnlineHelpTips(owner
                                                                       , executionOptions
                                                                       , sqlExecutionStep
                                                                       , manager
                                                                       , draretro
                                                                       , iuid
                                                                       , partyIuid
                                                                       , messageCode
                                                                       , guiLanguageCode
                                                                       , preferredTipLanguageCode
                                                                       , ultimateFallbackTipLanguageCode
                                                                       , withAutoExtend
                                                                       , maximumNumberOfTips
                                                                       , internallyControlled
                                                                       , needsRecentTips
                                                                       , ignoreErrors
                                                                       , tags
                                                                       , category
                                                                       , sortingOrder
                                                                       , sourceCode
                                                                       );

    // Returns null when the client returns no result, and otherwise the inner tip list.
    return onlineHelpTips?.OnlineHelpTips;
  }

    /// <summary>
    /// Maximum length of the rendered query string in the access log, in characters.
    /// </summary>
    public const int MaskedQueryStringMaxLength = 500;

    /// <summary>
    /// Maximum length of an HTTP Accept-Encoding or Content-Encoding header value as logged, in characters.
    /// </summary>
    public const int EncodingHeaderMaxLength    = 100;

    /// <summary>
    /// Renders each request header on its own line, masking the value as "***" when HttpHelper
    /// judges the header name security sensitive. When an exception is given, each header is also
    /// stored in its Data under a prefixed key. The attribute promises a non-null string whenever
    /// ctx is non-null.
    /// </summary>
    [return: NotNullIfNotNull(nameof(ctx))]
    public static string? GetHeadersAsString(GlobalState        owner,
                                             ExecutionOptions   executionOptions,
                                             HttpContext?       ctx,
                                             Exception?         exception)
    {
        // A null context gives null, which matches the NotNullIfNotNull contract.
        if (ctx == null)
        {
            return null;
        }

        var sb = new StringBuilder(512);

        foreach (var headerKey in ctx.Request.Headers.Keys)
        {
            // Sensitivity is decided from the header name alone, never from the value.
            var isSensitive = HttpHelper.IsHttpHeaderNameSecuritySensitive(owner, executionOptions, headerKey);
            var headerValue = isSensitive ? "***" : ctx.Request.Headers[headerKey].ToString();

            if (exception != null)
            {
                // Masked headers get their own key prefix. Example: a header X-Token that is
                // judged sensitive is stored as draritix-cloud-request-header-sensitive-X-Token
                // with the value ***.
                var databaseKey = isSensitive ? $"draritix-cloud-request-header-sensitive-{headerKey}" : $"draritix-cloud-request-header-{headerKey}";

                exception.Data.AddOrKeepUntyped(owner, executionOptions, databaseKey, headerValue);
            }

            // A header sent with several values is rendered by StringValues.ToString, which joins
            // the values with commas.
            sb.AppendLine($"HTTP request header {headerKey} = {headerValue}");
        }

        return sb.ToString();
    }

    /// <summary>
    /// A resolver registered in dependency injection takes precedence. GetService returns null when
    /// none is registered, and then the defaults built from the request are used.
    /// </summary>
    public static ExecutionOptions GetExecutionOptions(GlobalState   owner,
                                                       HttpContext   httpContext)
    {
        var provider = httpContext.RequestServices.GetService<IDraritixExecutionOptionsResolver>();

        if (provider != null)
        {
            return provider.GetExecutionOptions(owner, httpContext);
        }
        else
        {
            return GetDefaultExecutionOptions(owner, httpContext);
        }
    }

    /// <summary>
    /// Key of the request context cached in the items of the HTTP context.
    /// </summary>
    private static readonly object requestContextItemKey = new object();

    /// <summary>
    /// Request context cached per request; reused only while the principal, path base and path remain the same.
    /// </summary>
    private sealed class RequestContextKey
    {
        public RequestContextKey(GlobalState owner, ExecutionOptions executionOptions, ClaimsPrincipal? user, PathString pathBase, PathString requestPath)
        {
            Owner            = owner;
            ExecutionOptions = executionOptions;
            User             = user;
            PathBase         = pathBase;
            RequestPath      = requestPath;
        }

        public GlobalState Owner { get; }
        public ExecutionOptions ExecutionOptions { get; }
        public ClaimsPrincipal? User { get; }
        public PathString PathBase { get; }
        public PathString RequestPath { get; }
    }

    /// <summary>
    /// Returns the cached owner and options while the principal instance, path base and path are
    /// unchanged. If any of them changes, for example when authentication replaces httpContext.User
    /// or re-execution rewrites the path, the options are built again but the first owner of the
    /// request is kept.
    /// </summary>
    public static (GlobalState, ExecutionOptions) GetRequestContext(HttpContext httpContext)
    {
        var claimsPrincipal = httpContext.User;
        var pathBase        = httpContext.Request.PathBase;
        var requestPath     = httpContext.Request.Path;

        // Anything other than a RequestContextKey under this key is treated as no cache.
        var cached = httpContext.Items.TryGetValue(requestContextItemKey, out var value) ? value as RequestContextKey : null;

        // The principal is compared by reference, so a new ClaimsPrincipal with identical claims
        // still forces a rebuild. PathString equality ignores case, so "/Orders" and "/orders"
        // count as the same path.
        if (cached != null
            && ReferenceEquals(cached.User,  claimsPrincipal)
            && cached.PathBase              == pathBase
            && cached.RequestPath           == requestPath
           )
        {
            return (cached.Owner, cached.ExecutionOptions);
        }

        // A GlobalState is created only on the first call of a request. Later rebuilds reuse it,
        // so all options of one request share one owner.
        var owner          = cached?.Owner ?? GlobalState.FromAspNetCore("GetRequestContext");
        var executionOptions = GetExecutionOptions(owner, httpContext);

        // Replaces any earlier entry, so the next call compares against the state as it is now.
        httpContext.Items[requestContextItemKey] = new RequestContextKey(owner, executionOptions, claimsPrincipal, pathBase, requestPath);

        return (owner, executionOptions);
    }

    /// <summary>
    /// Starts from the library defaults and, when a context is given, fills the request-specific
    /// fields. PoolIdentityId must be set before GuiUser copies it. GuiLanguage is checked last and
    /// an invalid value throws. InboundCorrelationIds is assigned with or without a context.
    /// </summary>
    public static ExecutionOptions GetDefaultExecutionOptions(GlobalState     owner,
                                                              HttpContext?    httpContext = null,
                                                              [CallerMemberName] string? origin = null,
                                                              Assembly?       assembly = null,
                                                              bool            excludeIpV6AddressLookup = false,
                                                              string?         inboundCorrelationIds = null)
    {
        var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, assembly, excludeIpV6AddressLookup);

        if (httpContext != null)
        {
            executionOptions.RequestId                  = httpContext.TraceIdentifier;
            // GetPoolIdentityId keeps the principal's name only when it is exactly 36 characters,
            // so GuiUser is also null for other names.
            executionOptions.PoolIdentityId             = GetPoolIdentityId(owner, executionOptions, httpContext.User);
            executionOptions.GuiUser                    = executionOptions.PoolIdentityId; 
            // Reads the value that SetPoolIdentityIdOffered may have stored earlier in the same
            // request. It is null when nothing was offered.
            executionOptions.PoolIdentityIdUnauthenticated
                                                        = GetPoolIdentityIdOffered(owner, executionOptions, httpContext);
            // Null when the cookie is missing or not a JSON object with a string id.
            executionOptions.Iwid                       = GetIwidFromCookie(httpContext.Request);
            // The last argument fills the origin parameter of GetRemoteIpV6Address explicitly, so
            // CallerMemberName does not apply there. The caller's origin is folded into the call
            // context code instead.
            executionOptions.GuiExternalIpV6Address     = GetRemoteIpV6Address(owner, executionOptions, null, httpContext, "itgenach069-" + origin, "itgenach079");
            // The port is taken from X-Forwarded-Port only when the connection port is 0 and the
            // checks in GetRemotePortFiguringForward all pass.
            executionOptions.GuiExternalIpV6Port        = GetRemoteIpV6Port(owner, executionOptions, null, httpContext);
            // The User-Agent is kept as CallerClientIdentifier. The Is...UserAgent classifiers and
            // GetFullDeduplicationKey read it from the options, not from the request.
            executionOptions.CallerClientIdentifier     = GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, HeaderNames.UserAgent, true);
            // An empty header falls back to the calling member name, so every request built here
            // has some GuiAction.
            executionOptions.GuiAction                  = GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, "X-Draritix-Action", true);

            if (string.IsNullOrEmpty(executionOptions.GuiAction))
            {
                executionOptions.GuiAction              = origin;
            }

            // A missing header falls back to the version of this application.
            executionOptions.GuiModuleVersion           = GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, "X-Draritix-Module-Version", true);

            if (string.IsNullOrEmpty(executionOptions.GuiModuleVersion))
            {
                executionOptions.GuiModuleVersion       = Application.GetApplicationVersion(owner, executionOptions, true);
            }

            // A missing header falls back to the name of this application.
            executionOptions.GuiModuleName              = GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, "X-Draritix-Module-Name", true);

            if (string.IsNullOrEmpty(executionOptions.GuiModuleName))
            {
                executionOptions.GuiModuleName          = Application.GetApplicationName(owner, executionOptions, true);
            }

            // ignoreErrors is true, so a failure to read the header yields null instead of an
            // exception.
            var externalRequestId = GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, "X-Draritix-Request-Id", true);

            executionOptions.Data.AddSafe(owner, executionOptions, ExecutionOptionsTagAspNetCoreExternalRequestId, externalRequestId);

            // Stamp the service-to-service caller's request id into every diagnostics message, so a line logged against an id assigned inside this service can still be tied to the id by which the caller logged its call.
            inboundCorrelationIds ??= GetCallerRequestCorrelationId(externalRequestId);

            // Decoded with HttpHelper.FromHeaderSafeValue. AddDefaultRequestHeaders writes the
            // same header through HttpHelper.ToHeaderSafeValue.
            executionOptions.GuiOsUser                  = HttpHelper.FromHeaderSafeValue(GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, "X-Draritix-Os-User", true));

            if (string.IsNullOrEmpty(executionOptions.GuiOsUser))
            {
                // Without the header, the logon code of the account running this process is used.
                executionOptions.GuiOsUser           = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
            }

            // An empty or unparsable value leaves PartyUid null without an error. Example: "abc"
            // gives null, while a valid GUID text is parsed.
            var partyUidAsString                        = GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, "X-Draritix-PartyUid", true);
            executionOptions.PartyUid                   = string.IsNullOrEmpty(partyUidAsString) ? null
                                                        : Guid.TryParse(partyUidAsString, out var parsedGuid) ? parsedGuid
                                                        : null;

            // A header value takes precedence over any language derived from the request.
            executionOptions.GuiLanguage                = GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, "X-Draritix-Language", true);

            if (string.IsNullOrEmpty(executionOptions.GuiLanguage))
            {
                // The fallback accepts only "en" or "nl" and uses "en" as the default.
                // intensiveLogging is false, so the per-request cache in GetLanguageCode is used.
                executionOptions.GuiLanguage = GetLanguageCode(owner, executionOptions, ["en", "nl"], "en", httpContext, null, null, false, true);
            }

            // Both a header value and a derived value are checked. A header value that
            // KnownLanguages rejects throws itgenach023, which aborts the whole options build.
            if (!string.IsNullOrEmpty(executionOptions.GuiLanguage) && !KnownLanguages.IsValidDisplayLanguage(owner, executionOptions, executionOptions.GuiLanguage))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenach023", $"Invalid user interface language '{executionOptions.GuiLanguage}'.");
            }
        }

        // A value passed in by the caller wins over one derived from X-Draritix-Request-Id,
        // because of the ??= above.
        executionOptions.InboundCorrelationIds = inboundCorrelationIds;

        return executionOptions;
    }

    /// <summary>
    /// Lifts the caller's tracking id for inner service-to-service calls into the correlation ids.
    /// Draritix Cloud assigns its own request ids, so a line logged against an id assigned inside the service could not otherwise be connected to the id by which the caller logged its call for the same client request.
    /// </summary>
    public static string? GetCallerRequestCorrelationId(string? callerRequestId)
        => string.IsNullOrWhiteSpace(callerRequestId) ? null : $"caller-request: {callerRequestId.Trim()}";

    /// <summary>
    /// Never throws: every failure is traced as a warning. When customer-service calls are
    /// disabled, the message is only traced locally and written to the event log before returning.
    /// Otherwise it goes to Error.WriteMessageToCentralLoggingInternal, and a false result is
    /// traced.
    /// </summary>
    public static void WriteMessageToCentralLogging(GlobalState              owner,
                                                    ExecutionOptions         executionOptions,
                                                    SqlExecutionStep?        sqlExecutionStep,
                                                    DataContextBase?         dataContext,
                                                    IProviderManager?        manager,
                                                    CustomerServiceLoggingMessage loggingMessage)
    {
        try
        {
            // pm stays null when no data context is given, and is passed on that way.
            var pm = dataContext?.GetConnectionManager(owner, executionOptions);

            // This check comes before any central call, so the disabled path never reaches
            // Error.WriteMessageToCentralLoggingInternal.
            if (CustomerServiceClientUtility.GetNeverCallsCustomerService(owner, executionOptions))
            {
                // Do not use logger tags to prevent loop.
                DraritixTrace.WriteLine(owner, executionOptions, $"Not sending message with code '{loggingMessage.MessageCode}' and message UID '{loggingMessage.MessageUid}' to central logging to avoid loops: {loggingMessage.UserMessageWithoutCode}.", loggingMessage.MessageCode, LoggingLevel.Debug, tags: LoggingTags.CustomerServiceLoggerTags);
                // The details line uses the customer-service tags as well, like the line above it.
                DraritixTrace.WriteLine(owner, executionOptions, $"Error code: {loggingMessage.MessageCode}, Data Container ID: {loggingMessage.DataContainerId}, Natural Key: {loggingMessage.LastNK}, provider: {loggingMessage.ProviderName}, client ID: {loggingMessage.ClientId}, application: {loggingMessage.ApplicationNameVersion}, SQL: {loggingMessage.SqlStatement}, parameters: {loggingMessage.Parameters}", "itgenach011", LoggingLevel.Debug, tags: LoggingTags.CustomerServiceLoggerTags);

                try
                {
                    // This has its own try, so an event-log failure is traced and the method still
                    // reaches the return below instead of falling through to central logging.
                    ErrorUtility.WriteExceptionToEventLog(owner, executionOptions, pm, loggingMessage.ExceptionRaised, loggingMessage.Level, loggingMessage.ApplicationNameVersion, true);
                }
                catch (Exception e)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Could not write exception to event log due to {e.ToStringWithData(owner, executionOptions)}.", "itgenach012", LoggingLevel.Warning, tags: LoggingTags.CustomerServiceLoggerTags);
                }

                return;
            }

            try
            {
                // A false result means the message was not logged; only a warning is traced and
                // nothing is retried.
                if (!Error.WriteMessageToCentralLoggingInternal(owner, executionOptions, sqlExecutionStep, dataContext, pm, loggingMessage))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Message with code '{loggingMessage.MessageCode}' and message UID '{loggingMessage.MessageUid}' not logged.", "itgenach013", LoggingLevel.Warning, tags: LoggingTags.LoggerTags);
                }
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Could not register unlogged message due to {e.ToStringWithData(owner, executionOptions)}.", "itgenach014", LoggingLevel.Warning, tags: LoggingTags.LoggerTags);
            }
        }
        catch (Exception e)
        {
            // The outer catch covers GetConnectionManager and GetNeverCallsCustomerService, which
            // run outside the inner try blocks.
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not register unlogged message due to {e.ToStringWithData(owner, executionOptions)}.", "itgenach015", LoggingLevel.Warning, tags: LoggingTags.LoggerTags);
        }
    }

    /// <summary>
    /// Runs once during startup. Access to OS properties is disabled first, then generic messages
    /// are preloaded. A failed preload is traced at Error level and does not stop startup.
    /// </summary>
    public static void ConfigureDraritixBase(GlobalState        owner
                                           ,  ExecutionOptions   executionOptions
                                           ,  IApplicationBuilder app
                                           ,  IHostEnvironment   env
                                           )
    {
        LicenseUtility.DisableAccessToOsProperties(owner, executionOptions);

        var draretro                = Basics.DraretroUtility.GetDraretro (owner, executionOptions);
        var iuid                = IuidUtility       .GetIuid (owner, executionOptions, null, null, draretro);

        try
        {
            // Only preloads the messages; the return value is not used here.
            CustomerServiceClientUtility.GetGenericMessagesCached(owner, executionOptions, draretro, iuid);
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not pre-empty load generic messages due to {e.ToStringWithData(owner, executionOptions)}.", "itgenach055", LoggingLevel.Error, tags: LoggingTags.LoggerTags);
        }
    }

    /// <summary>
    /// Throws itgenach001 without an environment. Example: ApplicationName "Shop.Web" with
    /// productName "Portal" gives "Shop.Web Portal".
    /// </summary>
    public static string GetApplicationNameWithSite(GlobalState owner, ExecutionOptions executionOptions, IHostEnvironment env, string productName)
    {
        if (env == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenach001", "Missing hosting environment.");
        }

        return $"{env.ApplicationName} {productName}";
    }

    /// <summary>
    /// Matches action and controller with ordinal string equality, so case matters. Then every
    /// modelValues entry must equal the route value with the same key. A key missing from the route
    /// values reads as null and matches only a null expected value.
    /// </summary>
    public static bool IsActionSelected(GlobalState owner, ExecutionOptions executionOptions, RouteData routeData, string controllerName, string actionName, Dictionary<string, object>? modelValues)
    {
        var action     = routeData.Values["action"]     as string;
        var controller = routeData.Values["controller"] as string;

        bool ret = action == actionName && controllerName == controller;

        if (ret && modelValues != null)
        {
            foreach (var pair in modelValues)
            {
                // The values are compared with value equality, so a route value of equal content
                // in a separate instance still matches.
                if (!object.Equals(routeData.Values[pair.Key], pair.Value))
                {
                    // The first mismatch decides the result; the remaining pairs are not checked.
                    ret = false;
                    break;
                }
            }
        }

        return ret;
    }

    public static IPAddress? GetRemoteIpV6Address(GlobalState owner
                                                , ExecutionOptions executionOptions
                                                , IProviderManager? manager
                                                , HttpContext httpContext
                                                , string? callContextCode
                                                , [CallerMemberName]string? origin = null
                                                )
    {
      if (httpContext == null)
      {
        return null;
      }

      var ipAddr = httpContext.Connection.RemoteIpAddress;

      if (ipAddr == null)
      {
        return null;
      }

      // IPv6 addresses are returned unchanged; only IPv4 needs mapping.
      if ( ipAddr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork )
      {
        // convert from IPv4 to IPv6
        ipAddr = ipAddr.MapToIPv6();
      }

      // Only logs. The address returned is never altered by the header checks.
      WarnIfClientIpHeaderCannotBeTrusted(owner, executionOptions, httpContext.Request, ipAddr);

      return ipAddr;
    }

    /// <summary>
    /// Moment of the last warning per header and client address; one warning per hour is enough.
    /// </summary>
    private static readonly ConcurrentDictionary<string, DateTime> warnedClientIps  = new(StringComparer.Ordinal);
    /// <summary>
    /// A header and address pair warned within this hour is not warned again.
    /// </summary>
    private static readonly TimeSpan                               warningTimeout   = TimeSpan.FromHours(1);

    /// <summary>
    /// Runs two checks: whether CF-Connecting-IP is present at all, and whether X-Forwarded-For
    /// still holds entries while X-Original-For is present, the header in which ASP.NET Core's
    /// forwarded headers middleware keeps the value it consumed.
    /// </summary>
    private static void WarnIfClientIpHeaderCannotBeTrusted(GlobalState owner, ExecutionOptions executionOptions, HttpRequest request, IPAddress clientAddress)
    {
        /*
         * Log only: writes at most one message per header per remote address per hour. The client address itself is not altered.
         */
        var cfHeader = request.Headers["CF-Connecting-IP"].ToString();

        // ConsiderOnce is evaluated only when the header is present, so requests without the
        // header never use up the throttle.
        if (!string.IsNullOrEmpty(cfHeader) && ConsiderOnce("cf", clientAddress))
        {
            // Truncated to HeaderValueLoggingMaxLength before logging.
            var cloudflare = SanitizeHeader(cfHeader);

            DraritixTrace.WriteLine(owner, executionOptions, $"Request from '{clientAddress}' carries header '{"CF-Connecting-IP"}' with '{cloudflare}', which no proxy of ours sets; it is ignored for the client address.", "itgenach088", LoggingLevel.Warning, tag1: cloudflare, ipAddress: clientAddress);
        }

        var hasOriginalFor = request.Headers.ContainsKey(ForwardedHeadersDefaults.XOriginalForHeaderName);
        var xffHeader      = request.Headers[ForwardedHeadersDefaults.XForwardedForHeaderName].ToString();

        // The X-Forwarded-For values are logged only when X-Original-For is also present; without
        // it, this check logs nothing.
        if (hasOriginalFor && !string.IsNullOrEmpty(xffHeader) && ConsiderOnce("xff", clientAddress))
        {
            var xffValue = SanitizeHeader(xffHeader);

            DraritixTrace.WriteLine(owner, executionOptions, $"Request from '{clientAddress}' carries X-Forwarded-For entries '{xffValue}' before the one the load balancer added; they are ignored for the client address.", "itgenach089", LoggingLevel.Warning, tag1: xffValue, ipAddress: clientAddress);
        }

        static bool ConsiderOnce(string headerTag, IPAddress remoteAddress)
        {
            var now             = DateTime.UtcNow;
            var headerAndClient = $"{headerTag}|{remoteAddress}";

            // Entries are only overwritten, never removed one by one, so the whole dictionary is
            // cleared once it holds more than 10,000 entries.
            if (warnedClientIps.Count > WarnedClientIpsMaxCount)
            {
                warnedClientIps.Clear();
            }

            // Example: an entry written at 10:00 makes a request at 10:30 return false, while a
            // request at 11:05 returns true and stores 11:05.
            if (warnedClientIps.TryGetValue(headerAndClient, out var warnedAt) && now - warnedAt < warningTimeout)
            {
                return false;
            }

            warnedClientIps[headerAndClient] = now;

            return true;
        }

        // Keeps at most the first 200 characters of the header value.
        static string SanitizeHeader(string value)
            => value.Length <= HeaderValueLoggingMaxLength ? value : value[..HeaderValueLoggingMaxLength];
    }

    private const int HeaderValueLoggingMaxLength = 200;

    /// <summary>Returns the User-Name of any presented Basic authentication header, yet never the password in it.</summary>
    public static string? GetBasicAuthenticationUserName(HttpRequest request)
    {
        // ToString joins several Authorization values with commas, so only a first value starting
        // with "Basic " can match.
        var authorization = request.Headers[HeaderNames.Authorization].ToString();

        // The scheme is matched without regard to case, so "basic ..." is accepted while "Bearer
        // ..." returns null.
        if (!authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        try
        {
            // Invalid base64 throws FormatException, which is caught below. Invalid UTF-8 does not
            // throw; such bytes decode to replacement characters.
            var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization["Basic ".Length..].Trim()));
            var separator   = credentials.IndexOf(':');

            // Splits at the first colon, so a password containing colons never leaks into the
            // result. Example: "user:se:cret" gives "user". Credentials without any colon give
            // null.
            return separator < 0 ? null : credentials[..separator];
        }
        catch (FormatException)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the request query string with the value of every form key which is security sensitive masked.
    /// </summary>
    /// <remarks>
    /// Values of a form key such as 'token' or 'apikey' would otherwise survive in the access log. The rendered string is capped at <see cref="MaskedQueryStringMaxLength"/>.
    /// </remarks>
    public static string GetMaskedQueryString(GlobalState owner, ExecutionOptions executionOptions, HttpRequest request)
    {
        // No query string, or one with no parsed keys, gives an empty string rather than "?".
        if (!request.QueryString.HasValue || request.Query.Count == 0)
        {
            return string.Empty;
        }

        // Starts with "?", so a length above 1 means a pair has already been written and needs a
        // separating '&'.
        var rendered = new StringBuilder("?");

        // The parsed query collection holds URL-decoded values, and they are appended without
        // encoding them again.
        foreach (var (key, values) in request.Query)
        {
            if (rendered.Length > 1)
            {
                rendered.Append('&');
            }

            rendered.Append(key);
            rendered.Append('=');
            // Repeated keys are merged by StringValues.ToString. Example: "?a=1&a=2&token=x"
            // renders as "?a=1,2&token=***" if token is judged sensitive.
            rendered.Append(HttpHelper.IsFormKeyNameSecuritySensitive(owner, executionOptions, key) ? "***" : values.ToString());

            // The loop stops after the first pair that crosses the limit. The return below then
            // cuts the string to exactly 500 characters, possibly in the middle of that pair.
            if (rendered.Length > MaskedQueryStringMaxLength)
            {
                break;
            }
        }

        return rendered.Length > MaskedQueryStringMaxLength
             ? rendered.ToString(0, MaskedQueryStringMaxLength)
             : rendered.ToString();
    }

    /// <summary>
    /// Retrieves the encoding headers of the current request and response for logging, each capped at <see cref="EncodingHeaderMaxLength"/>.
    /// </summary>
    public static (string acceptEncoding, string contentEncoding) GetEncodingsForLog(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
    {
        // A missing header reads as an empty string, so neither result is ever null.
        var rawAccept  = httpContext.Request.Headers.AcceptEncoding. ToString();
        var rawContent = httpContext.Response.Headers.ContentEncoding.ToString();

        return (
            rawAccept.Length  > EncodingHeaderMaxLength ? rawAccept [..EncodingHeaderMaxLength] : rawAccept,
            rawContent.Length > EncodingHeaderMaxLength ? rawContent[..EncodingHeaderMaxLength] : rawContent
            );
    }

    /// <summary>
    /// Logs txt at Error level with tag itgenach075, then fails token validation with a
    /// ValidationException carrying the same message code and text.
    /// </summary>
    public static void LoggedFail(GlobalState owner, ExecutionOptions executionOptions, TokenValidatedContext ctx, string messageCode, string txt)
    {
      string msg = txt;
      string? naturalKey = null;

      DraritixTrace.WriteLine(owner, executionOptions, "Return failure: " + msg, messageCode, LoggingLevel.Error, naturalKey: naturalKey, tag1: "itgenach075");

      // After Fail, the authentication handler treats the token as rejected.
      ctx.Fail(new ValidationException(owner, executionOptions, messageCode, msg));
    }

    /// <summary>
    /// A 128-entry lookup table indexed by ASCII code. It is built once and published only after it
    /// is fully filled.
    /// </summary>
    private static bool[]? validFormUrlEncodedChars;

    /// <summary>
    /// A character is valid when it is visible ASCII from 0x21 to 0x7E and not one of the
    /// separators listed below. Space, control characters, DEL and every character above 127 are
    /// invalid.
    /// </summary>
    private static bool IsValidTokenChar(char c)
    {
        if (validFormUrlEncodedChars == null)
        {
            lock (itemsLock)
            {
                if (validFormUrlEncodedChars == null)
                {
                    // Mark all visible ASCII characters as valid.
                    var isValid = new bool[128];

                    int idx;
                    // The loop stops before 0x7F, so both space (0x20) and DEL (0x7F) stay false.
                    for (idx = 0x21; idx < 0x7F; ++idx)
                    {
                        isValid[idx] = true;
                    }

                    // Except the separators.
                    isValid['(' ] = false;
                    isValid[')' ] = false;
                    isValid['<' ] = false;
                    isValid['>' ] = false;
                    isValid['@' ] = false;
                    isValid[',' ] = false;
                    isValid[';' ] = false;
                    isValid[':' ] = false;
                    isValid['\\'] = false;
                    isValid['\"'] = false;
                    isValid['/' ] = false;
                    isValid['[' ] = false;
                    isValid[']' ] = false;
                    isValid['?' ] = false;
                    isValid['=' ] = false;
                    isValid['{' ] = false;
                    isValid['}' ] = false;

                    // Assigned last, so other threads see either null or the complete table, never
                    // a partly filled one.
                    validFormUrlEncodedChars = isValid;
                }
            }
        }

        // char is unsigned, so this single upper bound keeps the index within 0..127.
        if (c > 127)
        {
            return false;
        }

        return validFormUrlEncodedChars[c];
    }

    [return: NotNullIfNotNull(nameof(txt))]
    public static string? MakeStringTokenValid(string? txt)
    {
        if (string.IsNullOrEmpty(txt))
        {
            return (txt);
        }

        // The capacity equals the input length because the result has exactly one character per
        // input character.
        var builder = new StringBuilder(txt.Length);
        var txtSpan = txt.AsSpan();

        foreach (var c in txtSpan)
        {
            if (!IsValidTokenChar(c))
            {
                // Each invalid character is replaced one for one, so the length is kept. Example:
                // "Draritix Web/1.0" becomes "Draritix_Web_1.0".
                builder.Append('_');
            }
            else
            {
                builder.Append(c);
            }
        }
        
        // The result contains only token characters and underscores.
        return builder.ToString();
    }

    /// <summary>
    /// Built once per process by GetProductInfoHeaderValue and then shared by all outbound
    /// requests.
    /// </summary>
    private static ProductInfoHeaderValue? productCache;

    /// <summary>
    /// Takes the product and file version of the top-level assembly. An empty product falls back to
    /// "Draritix". Both parts are passed through MakeStringTokenValid so the header value can be
    /// constructed.
    /// </summary>
    private static ProductInfoHeaderValue GetProductInfoHeaderValue(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (productCache == null)
        {
            lock (productCacheLock)
            {
                if (productCache == null)
                {
                    var product = AssemblyInfo.GetTopLevelProduct    (owner, executionOptions);
                    var version = AssemblyInfo.GetTopLevelFileVersion(owner, executionOptions);

                    if (string.IsNullOrEmpty(product))
                    {
                        product = "Draritix";
                    }

                    // Example: a product "My Product" with version "2.1.0" becomes the header
                    // value My_Product/2.1.0.
                    productCache = new(new ProductHeaderValue(MakeStringTokenValid(product), MakeStringTokenValid(version)));
                }
            }
        }

        return productCache;
    }

    /// <summary>
    /// Adds client-hint style headers to the client's default headers, which every request sent by
    /// this client carries. DefaultRequestHeaders.Add appends, so calling this twice on the same
    /// client sends each header with two values.
    /// </summary>
    public static void AddDefaultRequestHeaders(GlobalState owner, ExecutionOptions executionOptions, HttpClient httpClient)
    {
        httpClient.DefaultRequestHeaders.Add("Sec-CH-UA-Platform", OsPlatformUtility.GetClientHintOSPlatformName(owner, executionOptions));
        httpClient.DefaultRequestHeaders.Add("Sec-Ch-Ua"         , Application          .GetApplicationNameWithVersion(owner, executionOptions, false));
        httpClient.DefaultRequestHeaders.Add("Sec-Ch-Ua-Model"   , BaseSystemHelper     .GetComputerSystemModel(owner, executionOptions));
        // Integer division gives whole GiB, formatted with N0 in the current culture. Example:
        // 17,179,869,184 bytes gives "16", and 1,099,511,627,776 bytes gives "1,024".
        httpClient.DefaultRequestHeaders.Add("Device-Memory"     , $"{BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions) / (1024UL*1024UL*1024UL):N0}");
    }

    /// <summary>
    /// Prepares an outbound request from the current options: a bearer token when given, HTTP/2,
    /// the client address and port unless already present, the product User-Agent once, and the
    /// X-Draritix-* headers. An invalid language throws; a missing one only logs a warning.
    /// </summary>
    public static void AddDefaultRequestHeaders(GlobalState owner, ExecutionOptions executionOptions, HttpRequestMessage httpRequest, HttpContext? httpContext, string? accessToken, string nodeName)
    {
        if (!string.IsNullOrEmpty(accessToken))
        {
            httpRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        }

        // With HttpClient's default version policy this is a request for HTTP/2; the handler may
        // still fall back to a lower version.
        httpRequest.Version = new (2, 0);

        // These values only test whether the headers should be added. The forwarded address is
        // written below in its database form, not with ToString.
        var forwardedFor    = httpRequest.Headers.Any(e => e.Key == "X-Forwarded-For") ? null : executionOptions.GuiExternalIpV6Address?.ToString();
        var forwardedPort   = httpRequest.Headers.Any(e => e.Key == "X-Forwarded-Port") ? null : executionOptions.GuiExternalIpV6Port;

        if (forwardedFor != null)
        {
            httpRequest.Headers.Add("X-Forwarded-For", executionOptions.GuiExternalIpV6Address?.GetDatabaseString());
        }

        // Skipped when the caller already set X-Forwarded-Port or no client port is known.
        if (forwardedPort != null)
        {
            httpRequest.Headers.Add("X-Forwarded-Port", $"{forwardedPort}");
        }

        var productInfoHeaderValue = GetProductInfoHeaderValue(owner, executionOptions);

        // ProductInfoHeaderValue compares by value, so calling this method again on the same
        // message adds the product only once.
        if (!httpRequest.Headers.UserAgent.Contains(productInfoHeaderValue))
        {
            httpRequest.Headers.UserAgent.Add(productInfoHeaderValue);
        }

        var guiActionClean = !string.IsNullOrEmpty(executionOptions.GuiAction) ? executionOptions.GuiAction : null;
        var guiLanguage    = !string.IsNullOrEmpty(executionOptions.GuiLanguage) ? executionOptions.GuiLanguage : null;

        // Throws itgenach024 with the display URL as natural key, so an invalid language is never
        // sent onward.
        if (!string.IsNullOrEmpty(guiLanguage) && !KnownLanguages.IsValidDisplayLanguage(owner, executionOptions, guiLanguage))
        {
            var requestPath = httpContext != null ? httpContext.Request.GetDisplayUrl() : null;

            throw new DraritixSystemException(owner, executionOptions, "itgenach024", $"Invalid user interface language '{guiLanguage}'.", naturalKey: requestPath);
        }

        // A missing language is only warned about; the request is still prepared.
        if (string.IsNullOrEmpty(guiLanguage))
        {
            var requestPath = httpContext != null ? httpContext.Request.GetDisplayUrl() : null;

            DraritixTrace.WriteLine(owner, executionOptions, $"The user interface language is missing. Please set it first at all times.", "itgenach025", LoggingLevel.Warning, naturalKey: requestPath, tags: LoggingTags.I18n);
        }

        // Without values in the options, the name and version of this application are sent.
        var guiModuleName       = !string.IsNullOrEmpty(executionOptions.GuiModuleName   ) ? executionOptions.GuiModuleName    : Application.GetApplicationName   (owner, executionOptions, false);
        var guiModuleVersion    = !string.IsNullOrEmpty(executionOptions.GuiModuleVersion) ? executionOptions.GuiModuleVersion : Application.GetApplicationVersion(owner, executionOptions, false);
        var guiOsUser           = !string.IsNullOrEmpty(executionOptions.GuiOsUser       ) ? executionOptions.GuiOsUser        : null;

        var partyUidClean       = executionOptions.PartyUid != null ? executionOptions.PartyUid                            : null as Guid?;
        // Falls back to the context's trace identifier when the options carry no request id.
        var requestId           = executionOptions.RequestId ?? httpContext?.TraceIdentifier;

        // HttpHeaders.Add appends, so preparing the same message twice sends these X-Draritix
        // headers twice.
        httpRequest.Headers.Add("X-Draritix-PartyUid"                 , partyUidClean?.ToString());
        httpRequest.Headers.Add("X-Draritix-Action"                   , guiActionClean);
        httpRequest.Headers.Add("X-Draritix-Language"                 , guiLanguage);
        httpRequest.Headers.Add("X-Draritix-Module-Name"              , guiModuleName);
        httpRequest.Headers.Add("X-Draritix-Module-Version"           , guiModuleVersion);
        httpRequest.Headers.Add("X-Draritix-Os-User"                  , HttpHelper.ToHeaderSafeValue(guiOsUser));
        httpRequest.Headers.Add("X-Draritix-Request-Id"               , requestId);
        httpRequest.Headers.Add("X-Served-By"                          , nodeName);

        // forwardedFor is passed as the first argument of LogConditionally and is null when
        // X-Forwarded-For was already set by the caller.
        LoggingMaps.LogConditionally(owner, executionOptions, forwardedFor, null
                                    , $"Configured headers for remote IP address '{forwardedFor}:{forwardedPort}' with access token."
                                    , "itgenach003"
                                    , LoggingLevel.Debug
                                    );
    }

    /// <summary>
    /// One global lock, so calls to AddWebMetricsToException from all requests run one after
    /// another.
    /// </summary>
    private static readonly object adlLock = new();

    /// <summary>
    /// Copies request facts into exceptionRaised.Data: trace id, anonymized URL, method, client
    /// address and port, user name and an authenticated flag. Does nothing without a context.
    /// </summary>
    public static void AddWebMetricsToException(GlobalState      owner,
                                                ExecutionOptions executionOptions,
                                                HttpContext?     httpContext,
                                                Exception        exceptionRaised)
    {
        if (httpContext != null)
        {
            lock (adlLock)
            {
                exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-web-trace-identifier", httpContext.TraceIdentifier);

                var retrieveIpInformation = true;

                if (httpContext.Request != null)
                {
                    try
                    {
                        var unfilterdUrl = httpContext.Request.GetDisplayUrl();
                        // When the anonymizer returns "***", the URL is left out entirely, while
                        // the method is still recorded.
                        var anonymized   = HttpHelper.AnonymizeUrl(owner, executionOptions, unfilterdUrl, false);

                        if (anonymized != "***")
                        {
                            exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-web-url"        , anonymized             );
                        }

                        exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-web-method"     , httpContext.Request.Method);
                    }
                    catch (Exception e) when (retrieveIpInformation)
                    {
                        // retrieveIpInformation is true at this point, so any failure while
                        // building the URL is caught, traced, and the remaining metrics are still
                        // added.
                        DraritixTrace.WriteLine(owner, executionOptions, $"Adding the web metrics of the request to the exception failed with: {e.ToStringWithData(owner, executionOptions)}. Continue without the web metrics.", "itgenach081", LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags);
                    }
                }

                // The address and port come from the execution options, not from the connection,
                // so they are the values GetDefaultExecutionOptions stored.
                if (httpContext.Connection != null)
                {
                    var guiExternalIpV6Address = executionOptions.GuiExternalIpV6Address;
                    var guiExternalIpV6Port    = executionOptions.GuiExternalIpV6Port;

                    exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-web-ip-address", guiExternalIpV6Address != null ? guiExternalIpV6Address.GetDatabaseString() : null);
                    exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-web-ip-port"   , guiExternalIpV6Port                                                       );
                }

                // GetUserName gives null for an empty name. The flag is "Y" or "N".
                if (httpContext.User?.Identity != null)
                {
                    exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-web-user-name"             , GetUserName(owner, executionOptions, httpContext.User)               );
                    exceptionRaised.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-web-user-is-authenticated"  , httpContext.User.Identity.IsAuthenticated ? "Y" : "N"                );
                }
            }
        }
    }

    /// <summary>
    /// Matches when the stored User-Agent contains "Microsoft.Data.Mashup" as an ordinal,
    /// case-sensitive substring. The four classifiers below follow the same pattern with their own
    /// marker.
    /// </summary>
    public static bool IsPowerBiUserAgent(GlobalState owner, ExecutionOptions executionOptions)
    {
        var callerClientIdentifier = executionOptions.CallerClientIdentifier;

        if (!string.IsNullOrEmpty(callerClientIdentifier) && callerClientIdentifier.Contains("Microsoft.Data.Mashup"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The marker includes a version, so "azure-data-factory/3.0" would not match.
    /// </summary>
    public static bool IsAzureDataFactoryUserAgent(GlobalState owner, ExecutionOptions executionOptions)
    {
        var callerClientIdentifier = executionOptions.CallerClientIdentifier;

        if (!string.IsNullOrEmpty(callerClientIdentifier) && callerClientIdentifier.Contains("azure-data-factory/2.0"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Also version-bound: only "azure-logic-apps/1.0" matches.
    /// </summary>
    public static bool IsAzureLogicAppsUserAgent(GlobalState owner, ExecutionOptions executionOptions)
    {
        var callerClientIdentifier = executionOptions.CallerClientIdentifier;

        if (!string.IsNullOrEmpty(callerClientIdentifier) && callerClientIdentifier.Contains("azure-logic-apps/1.0"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Case-sensitive, so "qlik sense" does not match.
    /// </summary>
    public static bool IsQlikSenseUserAgent(GlobalState owner, ExecutionOptions executionOptions)
    {
        var callerClientIdentifier = executionOptions.CallerClientIdentifier;

        if (!string.IsNullOrEmpty(callerClientIdentifier) && callerClientIdentifier.Contains("Qlik Sense"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Case-sensitive, so "tableau server" does not match.
    /// </summary>
    public static bool IsTableauServerUserAgent(GlobalState owner, ExecutionOptions executionOptions)
    {
        var callerClientIdentifier = executionOptions.CallerClientIdentifier;

        if (!string.IsNullOrEmpty(callerClientIdentifier) && callerClientIdentifier.Contains("Tableau Server"))
        {
            return true;
        }

        return false;
    }

  /// <summary>
  /// Unlike the classifiers above, this compares without regard to case and matches on any one of
  /// the tokens. Example: "Mozilla/5.0 ... AppleWebKit/537.36" is a browser.
  /// </summary>
  public static bool IsBrowserUserAgent(GlobalState owner, ExecutionOptions executionOptions)
    {
        var callerClientIdentifier = executionOptions.CallerClientIdentifier;

        if (string.IsNullOrEmpty(callerClientIdentifier))
        {
            return false;
        }

        foreach (var textToLookFor in BrowserTokens)
        {
            if (callerClientIdentifier.Contains(textToLookFor, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tokens found in the User-Agent of common browsers.
    /// </summary>
    private static readonly string[] BrowserTokens =
    [
        "Gecko/",
        "like Gecko",
        "AppleWebKit/",
        "Chrome/",
        "Firefox/",
        "Safari/",
        "Edg/",
        "Trident/"
    ];

    /// <summary>
    /// The context only gates the result: without it the answer is false; with it the User-Agent
    /// stored in the options is checked, not the request's header.
    /// </summary>
    public static bool IsBrowserUserAgent(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext)
    {
        if (httpContext == null)
        {
            return false; 
        }

        return IsBrowserUserAgent(owner, executionOptions);
    }

    /// <summary>
    /// Always logs a warning for the timeout first. Returns true only when there is a context, the
    /// stored User-Agent is the one IsPowerBiUserAgent matches, and the duration lies within 10
    /// seconds below to 30 seconds above 600, 1200 or 1800 seconds.
    /// </summary>
    public static bool IsLikelyPowerBIOdataFeedDefaultTimeout(GlobalState owner, ExecutionOptions executionOptions, HttpContext? context, TimeSpan requestDuration)
    {
        // This header value is used only in the log lines; the classification below reads the user
        // agent from the options.
        var userAgent = context != null ? GetHttpRequestHeaderValue(owner, executionOptions, context.Request, HeaderNames.UserAgent, true) : null;

        var durationMilliseconds = requestDuration.TotalMilliseconds;
        var durationSeconds      = requestDuration.TotalSeconds;

        // Durations under one second are logged in milliseconds, so they do not show as "0
        // seconds".
        if (durationMilliseconds < 1000)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Timeout after {durationMilliseconds:N0} ms by user agent '{userAgent}'.", "itgenach031", LoggingLevel.Warning
                                    , executionMilliSeconds : durationMilliseconds
                                    , executionMilliSecondsAsLong : (long)durationMilliseconds
                                    , tag1 : userAgent
                                    );
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Timeout after {durationSeconds:N0} seconds by user agent '{userAgent}'.", "itgenach026", LoggingLevel.Warning
                                    , executionMilliSecondsAsLong: (long)durationMilliseconds
                                    , tag1: userAgent
                                    );
        }

        if (context != null && AspNetCoreHelper.IsPowerBiUserAgent(owner, executionOptions, context))
        {
            foreach (var odataFeedTimeout in KnownPowerBiOdataFeedTimeouts)
            {
                // Example: 1205 seconds falls in 1190–1230 and returns true, while 650 seconds
                // matches no window and returns false.
                if (
                     durationSeconds >= odataFeedTimeout - 10
                     &&
                     durationSeconds <= odataFeedTimeout + 30
                   )
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Considered a timeout after {durationSeconds:N0} seconds to be from Power BI since close match to {odataFeedTimeout:N0} seconds.", "itgenach028", LoggingLevel.Debug, executionMilliSecondsAsLong: (long)durationSeconds, tag1: userAgent);

                    return true;
                }
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Considered a timeout after {durationSeconds:N0} seconds to be from a user action on Power BI.", "itgenach027", LoggingLevel.Debug, executionMilliSecondsAsLong: (long)durationSeconds, tag1: userAgent);

            return false;
        }

        // The browser check only chooses the debug text; the result is false either way.
        if (AspNetCoreHelper.IsBrowserUserAgent(owner, executionOptions, context))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Considered a timeout after {durationSeconds:N0} seconds to be from a user action by user agent '{userAgent}'.", "itgenach029", LoggingLevel.Debug, executionMilliSecondsAsLong: (long)durationSeconds, tag1: userAgent);
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Considered a timeout after {durationSeconds:N0} seconds to be the programmatic client '{userAgent}' giving up, not a person.", "itgenach085", LoggingLevel.Debug, executionMilliSecondsAsLong: (long)durationSeconds, tag1: userAgent);
        }

        return false;
    }

    /// <summary>
    /// Like the four overloads after it, returns false without a context and otherwise reads the
    /// user agent from the options, not from the context.
    /// </summary>
    public static bool IsPowerBiUserAgent(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext)
    {
        if (httpContext == null)
        {
            return false;
        }

        return IsPowerBiUserAgent(owner, executionOptions);
    }

    public static bool IsAzureDataFactoryUserAgent(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext)
    {
        if (httpContext == null)
        {
            return false;
        }

        return IsAzureDataFactoryUserAgent(owner, executionOptions);
    }

    public static bool IsAzureLogicAppsUserAgent(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext)
    {
        if (httpContext == null)
        {
            return false;
        }

        return IsAzureLogicAppsUserAgent(owner, executionOptions);
    }

    public static bool IsQlikSenseUserAgent(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext)
    {
        if (httpContext == null)
        {
            return false;
        }

        return IsQlikSenseUserAgent(owner, executionOptions);
    }

    public static bool IsTableauServerUserAgent(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext)
    {
        if (httpContext == null)
        {
            return false;
        }

        return IsTableauServerUserAgent(owner, executionOptions);
    }

    /// <summary>
    /// Returns the principal's identity name, with an empty name turned into null.
    /// </summary>
    public static string? GetUserName(GlobalState owner, ExecutionOptions executionOptions, ClaimsPrincipal user)
    {
      if (user == null)
      {
        return null;
      }

      var userName = user.Identity?.Name;

      if (string.IsNullOrEmpty(userName))
      {
        return (null);
      }

      return (userName);
    }
    /// <summary>
    /// Treats the identity name as an email address when it contains '@'. No further format check
    /// is made here, unlike GetEmailAddressOfferedShape.
    /// </summary>
    public static string? GetEmailAddress(GlobalState owner, ExecutionOptions executionOptions, ClaimsPrincipal? user)
    {
      if (user == null)
      {
        return null;
      }

      var emailAddress = user.Identity?.Name;

      if (string.IsNullOrEmpty(emailAddress) || !emailAddress.Contains('@'))
      {
        return (null);
      }

      return (emailAddress);
    }

    /// <summary>
    /// The identity name counts as a pool identity id only when it is exactly 36 characters long.
    /// Example: a 35-character name gives null.
    /// </summary>
    public static string? GetPoolIdentityId(GlobalState owner, ExecutionOptions executionOptions, ClaimsPrincipal? claimsPrincipal)
    {
        if (claimsPrincipal == null)
        {
            return null;
        }

        var poolIdentityId = claimsPrincipal.Identity?.Name;

        if (string.IsNullOrEmpty(poolIdentityId))
        {
            return (null);
        }

        if (poolIdentityId.Length != 36)
        {
            poolIdentityId = null;
        }

        return poolIdentityId;
    }

    /// <summary>
    /// No shape check is made when storing; the 36-character rule is applied when the value is
    /// read. A later call overwrites an earlier value, while an empty value is ignored.
    /// </summary>
    public static void SetPoolIdentityIdOffered(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext, string? poolIdentityId)
    {
        if (httpContext == null || string.IsNullOrEmpty(poolIdentityId))
        {
            return;
        }

        httpContext.Items[PoolIdentityIdOfferedItemKey] = poolIdentityId;
    }

    /// <summary>
    /// The Items indexer gives null for a missing key, so an absent value and a value of the wrong
    /// length both give null.
    /// </summary>
    public static string? GetPoolIdentityIdOffered(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext)
        => httpContext?.Items[PoolIdentityIdOfferedItemKey] is string value && value.Length == 36 ? value : null;

    /// <summary>
    /// The first valid address stored in a request wins. An invalid offer stores nothing, so a
    /// later valid call can still set the value.
    /// </summary>
    public static void SetEmailAddressOffered(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext, string? emailAddress)
    {
        if (httpContext == null || httpContext.Items.ContainsKey(EmailAddressOfferedItemKey))
        {
            return;
        }

        var shapedEmailAddress = GetEmailAddressOfferedShape(owner, executionOptions, emailAddress);

        if (shapedEmailAddress == null)
        {
            return;
        }

        httpContext.Items[EmailAddressOfferedItemKey] = shapedEmailAddress;
    }

    /// <summary>
    /// Values stored here have already been shaped, so they are trimmed and lower case.
    /// </summary>
    public static string? GetEmailAddressOffered(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext)
        => httpContext?.Items[EmailAddressOfferedItemKey] as string;

    /// <summary>
    /// Returns the offered email address trimmed and in lower case, or null when it does not look like a single valid email address.
    /// </summary>
    public static string? GetEmailAddressOfferedShape(GlobalState owner, ExecutionOptions executionOptions, string? value)
    {
        // Trimmed before the length check, so surrounding spaces do not count towards the 240
        // characters.
        var trimmed = value?.Trim();

        if (string.IsNullOrEmpty(trimmed) || trimmed.Length > EMAIL_ADDRESS_OFFERED_MAX_LENGTH)
        {
            return null;
        }

        var atIndex = trimmed.IndexOf('@');

        if (atIndex <= 0 || atIndex != trimmed.LastIndexOf('@') || atIndex == trimmed.Length - 1 || trimmed.Any(char.IsWhiteSpace))
        {
            return null;
        }

        if (!EmailUtility.IsValidEmailAddressFormat(owner, executionOptions, trimmed, true, false, true))
        {
            return null;
        }

        return trimmed.ToLowerInvariant();
    }

    /// <summary>
    /// Expects a JSON object such as {"id":"..."} and passes the id through
    /// IwidUtility.NormalizeIwid. Any other JSON shape, a non-string id or text that is not JSON
    /// gives null.
    /// </summary>
    public static string? GetIwidFromCookie(HttpRequest request)
    {
        var value = request.Cookies[IWID_COOKIE_NAME];
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }

        try
        {
            using JsonDocument doc = JsonDocument.Parse(value);
            // Arrays, strings and objects without a string "id" fall through to the null return.
            if (doc.RootElement.ValueKind == JsonValueKind.Object &&
                doc.RootElement.TryGetProperty("id", out JsonElement idElement) &&
                idElement.ValueKind == JsonValueKind.String)
            {
                return IwidUtility.NormalizeIwid(idElement.GetString());
            }
        }
        catch (JsonException)
        {
            // Tolerate unreadable values, as is done for equally untrusted cookie values.
        }

        return null;
    }

    /// <summary>
    /// Set the signed in user's IWID, overwriting the IWID read from the browser cookie.
    /// When the cookie IWID and the user's IWID differ, the discrepancy is logged once per combination.
    /// </summary>
    public static void SetIwidOfSignedInUser(GlobalState owner, ExecutionOptions executionOptions, string userIwid)
    {
        // Kept before the overwrite so the cookie value can still be compared afterwards.
        var cookieIwid  = executionOptions.Iwid;

        executionOptions.Iwid = userIwid;

        // Read back through the property, so the comparison uses whatever the options hold after
        // the assignment.
        var signedInIwid = executionOptions.Iwid;

        // The comparison ignores case, and no cookie IWID means nothing is logged.
        if (cookieIwid != null && !string.Equals(cookieIwid, signedInIwid, StringComparison.OrdinalIgnoreCase))
        {
            // Cleared completely at 10,000 pairs, after which conflicts already logged can be
            // logged again.
            if (iwidSchismsIgnored.Count >= IwidSchismsMaxCount)
            {
                iwidSchismsIgnored.Clear();
            }

            // TryAdd succeeds only the first time a pair is seen. A null user IWID is stored as an
            // empty string because the tuple key needs a value.
            if (iwidSchismsIgnored.TryAdd((cookieIwid, signedInIwid ?? string.Empty), 0))
            {
                // One line per conflict.
                DraritixTrace.WriteLine(owner, executionOptions, $"The IWID cookie holds IWID '{cookieIwid}', while the signed-in user has {(signedInIwid == null ? "no IWID yet" : $"IWID '{signedInIwid}'")}; the messages carry the IWID of the user.", "itgenach140", LoggingLevel.Info);
            }
        }
    }

    /// <summary>
    /// Used as a concurrent set: only the keys matter, and the byte value is always 0.
    /// </summary>
    private static readonly ConcurrentDictionary<(string CookieIwid, string UserIwid), byte> iwidSchismsIgnored = new();


  /// <summary>
  /// Each JSON options variant is built once under its own lock and then shared by every caller.
  /// System.Text.Json locks an options instance once it has been used, so callers must not modify
  /// the shared instance.
  /// </summary>
  private static JsonSerializerOptions? defaultJsonSerializerOptions;
  private static readonly object defaultJsonSerializerOptionsLock = new();

  /// <summary>
  /// Web defaults (camelCase names, case-insensitive reads) plus SetDefaultJsonSerializerOptions,
  /// so nulls are left out when writing.
  /// </summary>
  public static JsonSerializerOptions GetDefaultJsonSerializerOptions(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (defaultJsonSerializerOptions == null)
    {
      lock (defaultJsonSerializerOptionsLock)
      {   
        if (defaultJsonSerializerOptions == null)
        {
          var o = new JsonSerializerOptions(JsonSerializerDefaults.Web);

          SetDefaultJsonSerializerOptions(owner, executionOptions, o);

          defaultJsonSerializerOptions = o;
        }
      }
    }

    return defaultJsonSerializerOptions;
  }

  private static JsonSerializerOptions? defaultJsonSerializerOptionsComplete;
  private static readonly object defaultJsonSerializerOptionsCompleteLock = new();

  /// <summary>
  /// Web defaults plus SetDefaultJsonSerializerOptionsComplete: nulls are written and public fields
  /// are serialized too.
  /// </summary>
  public static JsonSerializerOptions GetDefaultJsonSerializerOptionsComplete(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (defaultJsonSerializerOptionsComplete == null)
    {
      lock (defaultJsonSerializerOptionsCompleteLock)
      {   
        if (defaultJsonSerializerOptionsComplete == null)
        {
          var o = new JsonSerializerOptions(JsonSerializerDefaults.Web);

          SetDefaultJsonSerializerOptionsComplete(owner, executionOptions, o);

          defaultJsonSerializerOptionsComplete = o;
        }
      }
    }

    return defaultJsonSerializerOptionsComplete;
  }

  private static JsonSerializerOptions? defaultAwsCloudWatchOptions;
  private static readonly object defaultAwsCloudWatchOptionsLock = new();

  /// <summary>
  /// Starts from the same settings as GetDefaultJsonSerializerOptions, then overrides the ignore
  /// condition so null properties are written.
  /// </summary>
  public static JsonSerializerOptions GetAwsCloudWatchJsonSerializerOptions(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (defaultAwsCloudWatchOptions == null)
    {
      lock (defaultAwsCloudWatchOptionsLock)
      {   
        if (defaultAwsCloudWatchOptions == null)
        {
          var o = new JsonSerializerOptions(JsonSerializerDefaults.Web);

          SetDefaultJsonSerializerOptions(owner, executionOptions, o);

          o.DefaultIgnoreCondition = JsonIgnoreCondition.Never                  ;
          o.AllowDuplicateProperties = false;
          o.AllowTrailingCommas = false;

          defaultAwsCloudWatchOptions = o;
        }
      }
    }

    return defaultAwsCloudWatchOptions;
  }
  
  /// <summary>
  /// Does nothing for null. The converters are appended, so applying this twice to the same
  /// instance registers each converter twice. Populate makes deserialization fill objects and
  /// collections that the constructor already created instead of replacing them.
  /// </summary>
  public static void SetDefaultJsonSerializerOptions(GlobalState owner, ExecutionOptions executionOptions, JsonSerializerOptions? jsonSerializerOptions)
  {
    if (jsonSerializerOptions != null)
    {
      jsonSerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
      jsonSerializerOptions.AllowDuplicateProperties = false;
      jsonSerializerOptions.AllowTrailingCommas = false;
      jsonSerializerOptions.PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate;
      jsonSerializerOptions.Converters.Add(new STJIPAddressConverter());
      jsonSerializerOptions.Converters.Add(new STJDateTimeConverter());
      jsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
    }
  }

  /// <summary>
  /// Differs from SetDefaultJsonSerializerOptions in writing nulls, including public fields and not
  /// setting Populate; the same three converters are appended.
  /// </summary>
  public static void SetDefaultJsonSerializerOptionsComplete(GlobalState owner, ExecutionOptions executionOptions, JsonSerializerOptions? jsonSerializerOptions)
  {
    if (jsonSerializerOptions != null)
    {
      jsonSerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.Never;
      jsonSerializerOptions.AllowDuplicateProperties = false;
      jsonSerializerOptions.AllowTrailingCommas = false;
      jsonSerializerOptions.IncludeFields = true;
      
      jsonSerializerOptions.Converters.Add(new STJIPAddressConverter());
      jsonSerializerOptions.Converters.Add(new STJDateTimeConverter());
      jsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
    }
  }

  /// <summary>
  /// Checks two independent sources: the UI culture set by request localization, and the
  /// Accept-Language entries by quality. Each out value is set on its own, and true means at least
  /// one was found. A null supportedLanguageCodes accepts any extracted code.
  /// </summary>
  public static bool TryGetLanguageFromRequestHeaders(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, IEnumerable<string>? supportedLanguageCodes, bool intensiveLogging, out string? foundRequestCultureLanguageCode, out string? foundAcceptLanguageCode)
  {
    var hasFound = false;

    // The feature is missing when request localization is not in the pipeline, and then only
    // Accept-Language is used.
    var requestCulture = httpContext.Request.HttpContext.Features.Get<IRequestCultureFeature>()?.RequestCulture?.UICulture?.TwoLetterISOLanguageName;

    foundRequestCultureLanguageCode = null;

    if (!string.IsNullOrEmpty(requestCulture))
    {
        var inputLanguageCode = KnownLanguages.ExtractDisplayLanguageCode(owner, executionOptions, requestCulture, true);
        if (!string.IsNullOrEmpty(inputLanguageCode))
        {
            if (supportedLanguageCodes == null || supportedLanguageCodes.Contains(inputLanguageCode))
            {
                foundRequestCultureLanguageCode = inputLanguageCode;
                hasFound = true;

                DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"Extracted request culture language code '{foundRequestCultureLanguageCode}' from '{requestCulture}'.", "itgenach040", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach099");
            }
            else
            {
                DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"Extracted no request culture language code from '{requestCulture}'.", "itgenach041", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach100");
            }
        }
        else
        {
            DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"No request culture language code retrieved from '{requestCulture}'.", "itgenach042", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach101");
        }
    }
    else
    {
        DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"No request culture language code.", "itgenach043", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach102");
    }

    foundAcceptLanguageCode = null;

    // Entries without q count as 1, and the sort keeps header order for equal qualities. Example:
    // "de;q=0.5, nl-NL" tries nl-NL first and gives "nl" if supported.
    foreach (var valueLanguageCode in from languageValue in httpContext.Request.GetTypedHeaders().AcceptLanguage
                                                           orderby languageValue.Quality ?? 1 descending
                                                           select languageValue.Value.ToString()
                                                           )
    {
        // Accept-Language contains value as 'en-us', extract the language code
        var inputLanguageCode = KnownLanguages.ExtractDisplayLanguageCode(owner, executionOptions, valueLanguageCode, true);

        if (!string.IsNullOrEmpty(inputLanguageCode))
        {
            if (supportedLanguageCodes == null || supportedLanguageCodes.Contains(inputLanguageCode))
            {
                foundAcceptLanguageCode = inputLanguageCode;
                hasFound = true;

                DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"Extracted accept language code '{inputLanguageCode}' from '{valueLanguageCode}'.", "itgenach044", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach103");

                // The first supported entry wins; lower-quality entries are not examined.
                break;
            }

            // The extracted code is not in the supported list, so the next entry is tried.
            DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"No acceptable accept language code '{inputLanguageCode}' derived from '{valueLanguageCode}'.", "itgenach045", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach104");
            
            continue;
        }

        DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"No acceptable base '{valueLanguageCode}' as accept language.", "itgenach046", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach105");
    }

    return hasFound;
  }

    /// <summary>
    /// Same as the overload below with excludeIpV6Address false, so an IP-based guess stays
    /// allowed.
    /// </summary>
    public static string GetLanguageCode(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<string>? supportedLanguageCodes, string defaultLanguageCode, HttpContext? httpContext, string? emailAddress, string? openIdUserInfoLocale, bool intensiveLogging, bool concernsPublicContent)
    {
        return GetLanguageCode(owner, executionOptions, supportedLanguageCodes, defaultLanguageCode, httpContext, emailAddress, openIdUserInfoLocale, intensiveLogging, concernsPublicContent, false);

    }

    /// <summary>
    /// Whether the language may be guessed from the IPv6 address of the client.
    /// </summary>
    public static bool IsLanguageFromIpV6AddressEnabled { get; set; } = true;

  /// <summary>
  /// Caches results per request in HttpContext.Items, keyed by every input that can change the
  /// outcome. Without a context, or while logging intensively, it always recalculates, so the
  /// detailed log lines are written every time.
  /// </summary>
  public static string GetLanguageCode(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<string>? supportedLanguageCodes, string defaultLanguageCode, HttpContext? httpContext, string? emailAddress, string? openIdUserInfoLocale, bool intensiveLogging, bool concernsPublicContent, bool excludeIpV6Address)
    {
        if (httpContext is null || intensiveLogging)
        {
            // No caching without an HTTP context or while logging intensively.
            return CalculateLanguageCode(owner, executionOptions, supportedLanguageCodes, defaultLanguageCode, httpContext, emailAddress, openIdUserInfoLocale, intensiveLogging, concernsPublicContent, excludeIpV6Address);
        }

        // The supported list is compared by reference in the record equality. A call that builds a
        // new array each time, such as ["en", "nl"] in GetDefaultExecutionOptions, never finds an
        // earlier entry; pass one shared instance to benefit from the cache.
        var languageCodeInputs = new LanguageCodeInputs(
            Path: httpContext.Request.Path.Value,
            SupportedLanguageCodes: supportedLanguageCodes,
            DefaultLanguageCode: defaultLanguageCode,
            EmailAddress: emailAddress,
            OpenIdUserInfoLocale: openIdUserInfoLocale,
            ConcernsPublicContent: concernsPublicContent,
            ExcludeIpV6Address: excludeIpV6Address,
            IpV6Address: executionOptions.GuiExternalIpV6Address,
            RequestUiCultureName: httpContext.Features.Get<IRequestCultureFeature>()?.RequestCulture?.UICulture?.Name);

        // Anything other than a LanguageCodeCache under this key is treated as no cache.
        var cache = httpContext.Items.TryGetValue(RequestLanguageCodeCacheKey, out var languageCodeCacheObject)
                  ? languageCodeCacheObject as LanguageCodeCache
                  : null;

        if (cache != null && cache.TryGetValue(languageCodeInputs, out var existingValue))
        {
            return existingValue;
        }

        var value = CalculateLanguageCode(owner, executionOptions, supportedLanguageCodes, defaultLanguageCode, httpContext, emailAddress, openIdUserInfoLocale, intensiveLogging, concernsPublicContent, excludeIpV6Address);

        if (cache == null)
        {
            cache = new LanguageCodeCache();

            httpContext.Items[RequestLanguageCodeCacheKey] = cache;
        }

        // When the cache already holds 8 entries, the value is not stored, but it is still
        // returned.
        cache.TryAdd(languageCodeInputs, value);

        return value;
    }

    /// <summary>
    /// Ranks the candidates locale, culture, accept-language, ip, email and fallback, and returns
    /// the first that is non-empty and supported. If none qualifies, it throws itgenach049; a null
    /// supportedLanguageCodes rejects every candidate, so it always throws in that case.
    /// </summary>
    private static string CalculateLanguageCode(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<string>? supportedLanguageCodes, string defaultLanguageCode, HttpContext? httpContext, string? emailAddress, string? openIdUserInfoLocale, bool intensiveLogging, bool concernsPublicContent, bool excludeIpV6Address)
        {
            // Basic fact-finding.
            var path              = httpContext?.Request?.GetDisplayUrl();

            // The display URL includes the query, so "/app.js?v=1" does not count as a script URL.
            // The comparison is case-sensitive, so ".JS" does not match. This early return uses
            // KnownLanguages.DefaultLanguageCode, not defaultLanguageCode, and is not checked
            // against the supported list.
            if (path is null || DraritixTestEndpointExtensions.IsAnyTestEndPoint(owner, executionOptions, path) || path.EndsWith(".js", StringComparison.Ordinal))
            {
                // Reduce some of the overhead.

                DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, "Fallback to default language for code URLs.", "itgenach032", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach106", emailAddress: emailAddress);

                return KnownLanguages.DefaultLanguageCode;
            }

            var locale = default(string);

            // The locale is only extracted here; it is checked against the supported list when the
            // candidates are ranked.
            if (!string.IsNullOrEmpty(openIdUserInfoLocale))
            {
                locale = KnownLanguages.ExtractDisplayLanguageCode(owner, executionOptions, openIdUserInfoLocale, true);

                DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"Extracted language '{locale}' from OpenID user.", "itgenach033", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach107", emailAddress: emailAddress);
            }

            var culture           = default(string);
            var accept            = default(string);

            // Even when this returns true, either culture or accept may still be null.
            if (httpContext != null && TryGetLanguageFromRequestHeaders(owner, executionOptions, httpContext, supportedLanguageCodes, intensiveLogging, out var extractedCulture, out var extractedAccept))
            {
                culture = extractedCulture;
                DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"Extracted language '{culture}' from culture.", "itgenach034", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach108", emailAddress: emailAddress);

                accept = extractedAccept;
                DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"Extracted language '{accept}' from accept.", "itgenach061", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach109", emailAddress: emailAddress);
            }

            var email             = default(string);

            if (!string.IsNullOrEmpty(emailAddress))
            {
                // The email candidate comes from the top-level domain mapped to a country with
                // exactly one language; the first such country in CountryInfo.All wins.
                var top = EmailUtility.GetEmailTld(emailAddress);

                if (!string.IsNullOrEmpty(top))
                {
                    // Projected to nullable so FirstOrDefault gives null instead of a default
                    // CountryInfo value.
                    var country = CountryInfo.All.Where(k => k.TopLevelDomain == top && !string.IsNullOrEmpty(k.SingleLanguageCode)).Select(k => (CountryInfo?)k).FirstOrDefault();

                    if (country != null)
                    {
                        email = country.Value.SingleLanguageCode;

                        DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"Extracted language '{email}' from country of '{emailAddress}'.", "itgenach035", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach110", emailAddress: emailAddress);
                    }
                    else
                    {
                        // No debug note is written for "com", "be", "org" or top-level domains
                        // that are not two letters long.
                        if (top != "com" && top != "be" && top != "org" && top.Length == 2)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"The top-level domain '{top}' of the email address has no clear fixed country associated with a unique language.", "itgenach021", LoggingLevel.Debug, naturalKey: top, tags: LoggingTags.I18n, tag10: "itgenach111", emailAddress: emailAddress);
                        }
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine TLD of '{emailAddress}'.", "itgenach036", LoggingLevel.Warning, tags: LoggingTags.I18n, tag10: "itgenach112", emailAddress: emailAddress);
                }
            }

            // The address is used only when the IP guess is allowed globally and for this call,
            // and when none of locale, culture or accept is already a supported language.
            // Otherwise no address look-up happens at all.
            var ipV6Address       = !excludeIpV6Address && IsLanguageFromIpV6AddressEnabled && !IsSupportedLanguage(supportedLanguageCodes, locale) && !IsSupportedLanguage(supportedLanguageCodes, culture) && !IsSupportedLanguage(supportedLanguageCodes, accept)
                                  ? executionOptions.GuiExternalIpV6Address
                                  : null;
            // The port is read in all cases, but it is used only in log lines and in the
            // background look-up.
            var ipV6Port          = executionOptions.GuiExternalIpV6Port;
            // Fast lookup in compiled list of CIDRs containing languages.
            var ipLanguageCode    = ipV6Address != null ? IpAddressLists.GetCustomerLanguageCode(ipV6Address, DateTime.UtcNow) : null;

            var ip                = default(string);

            ValidateResponse? validateResponse = null;

            // A match in the address lists wins, and no offline or service look-up is made.
            if (ipLanguageCode != null)
            {
                ip = ipLanguageCode;
                DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"Extracted language '{ip}' advised by the address lists for customer address '{ipV6Address}'.", "itgenach142", LoggingLevel.Debug, tags: LoggingTags.I18n, emailAddress: emailAddress);
            }
            else if (ipV6Address != null && !CustomerServiceClientUtility.TryGetCachedValidateResponse(ipV6Address, concernsPublicContent, out validateResponse) && !CustomerServiceClientUtility.TryGetCachedValidateResponse(ipV6Address, !concernsPublicContent, out validateResponse))
            {
                // Look up offline; otherwise ask in the background, so a next request may find it cached.
                validateResponse = TryLookUpLocationOffline(owner, executionOptions, httpContext, ipV6Address);

                // With neither cached nor offline data, this request goes on without an IP
                // language. The background look-up is skipped when MaxBackgroundLocationLookUps
                // look-ups are already pending.
                if (validateResponse is null)
                {
                    StartLocationLookUp(owner, executionOptions, concernsPublicContent, ipV6Address, ipV6Port, defaultLanguageCode, callContextCode: "itgenach056");

                    DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"No location of '{ipV6Address}:{ipV6Port}' known yet; asked in the background for the next request.", "itgenach141", LoggingLevel.Debug, tags: LoggingTags.I18n, emailAddress: emailAddress);
                }
            }

            // validateResponse is non-null only after a cache hit or an offline match, and then
            // its guessed language replaces ip.
            if (validateResponse != null && ipV6Address != null)
            {
                ip = validateResponse.GuessedLanguageCode;

                var ipFullString = ipV6Address.ToString();
                var ipMessage    = $"Extracted language '{ip}' from HTTP request with IPv6-address '{ipV6Address}:{ipV6Port}'. Country is '{validateResponse.CountryIsoCode}', subdivision 1 '{validateResponse.Subdivision1IsoCode}'.";

                LoggingMaps.LogConditionally(owner, executionOptions, ipFullString, null, ipMessage, "itgenach022", LoggingLevel.Debug, path: path, tags: LoggingTags.I18n, tag10: "itgenach047");
                DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, ipMessage, "itgenach038", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach113", emailAddress: emailAddress);
            }

            // The caller's default is the last candidate, used only when it is in the supported
            // list.
            var fallback = defaultLanguageCode;

            DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, $"Extracted fallback language '{fallback}'.", "itgenach097", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach115", emailAddress: emailAddress);

            // Select from candidates.
            var determinedResult = new List<(string? Language, string Source)>(6)
                                   {
                                     (locale, "locale"),
                                     (culture, "culture"),
                                     (accept, "accept-language"),
                                     (ip, "ip"),
                                     (email, "email"),
                                     (fallback, "fallback"),
                                   }
                                   .Where(x => !string.IsNullOrEmpty(x.Item1) && supportedLanguageCodes != null && supportedLanguageCodes.Contains(x.Item1))
                                   .FirstOrDefault();

            // When no candidate qualifies, FirstOrDefault gives the default tuple, so Language is
            // null. Example: locale null, culture "fr" unsupported and accept "nl" supported gives
            // "nl" with source "accept-language".
            var languageCode = determinedResult.Language;
            var source       = determinedResult.Source;

            if (string.IsNullOrEmpty(languageCode))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenach049", "Can not determine language code.", naturalKey: emailAddress);
            }

            // Combines address, source, locale and result into the key passed as
            // LogConditionally's first argument.
            var infoCombi = $"{ipV6Address}-{source}-{openIdUserInfoLocale}-{languageCode}";
            var msgAsked  = $"Mapped request to language code '{languageCode}' using source '{source}' from '{ipV6Address}', Open ID user locale '{openIdUserInfoLocale}'.";

            LoggingMaps.LogConditionally(owner, executionOptions, infoCombi, null, msgAsked, "itgenach019", LoggingLevel.Debug, path: path,
                                        tags: LoggingTags.I18n,
                                        tag1: locale,
                                        tag2: culture,
                                        tag3: accept,
                                        tag4: ip,
                                        tag5: email,
                                        tag6: fallback,
                                        tag10: "itgenach098");

            DraritixTrace.WriteLineIf(owner, executionOptions, intensiveLogging, msgAsked, "itgenach039", LoggingLevel.Debug, tags: LoggingTags.I18n, tag10: "itgenach116", emailAddress: emailAddress);

            return languageCode;
        }

    /// <summary>
    /// Key of the per-request cache of resolved language codes in the items of the HTTP context.
    /// </summary>
    private static readonly object RequestLanguageCodeCacheKey = new();

    /// <summary>
    /// Record-struct equality compares every member. IPAddress compares by value, while the
    /// IEnumerable member compares by reference.
    /// </summary>
    private readonly record struct LanguageCodeInputs(string? Path,
                                                      IEnumerable<string>? SupportedLanguageCodes,
                                                      string? DefaultLanguageCode,
                                                      string? EmailAddress,
                                                      string? OpenIdUserInfoLocale,
                                                      bool ConcernsPublicContent,
                                                      bool ExcludeIpV6Address,
                                                      IPAddress? IpV6Address,
                                                      string? RequestUiCultureName);

    /// <summary>
    /// A small linear list of at most 8 results per request. Each method takes entriesLock, so the
    /// list stays consistent if the same request's cache is used from several threads.
    /// </summary>
    private sealed class LanguageCodeCache
    {
        private const int CacheMaxItems = 8;

        private readonly List<(LanguageCodeInputs Inputs, string Value)> entries = new(4);
        private readonly object entriesLock = new();

        public bool TryGetValue(LanguageCodeInputs inputs, [NotNullWhen(true)] out string? languageCode)
        {
            lock (entriesLock)
            {
                foreach (var (entryInputs, value) in entries)
                {
                    // == is the record struct's member-wise equality.
                    if (entryInputs == inputs)
                    {
                        languageCode = value;

                        return true;
                    }
                }
            }

            languageCode = null;

            return false;
        }

        public void TryAdd(LanguageCodeInputs inputs, string languageCode)
        {
            lock (entriesLock)
            {
                // There is no eviction: once the list is full, new inputs are simply not cached.
                if (entries.Count < CacheMaxItems)
                {
                    entries.Add((inputs, languageCode));
                }
            }
        }
    }

    /// <summary>
    /// The same test as the filter that ranks the candidates in CalculateLanguageCode, used there
    /// to decide whether an IP look-up is needed.
    /// </summary>
    private static bool IsSupportedLanguage(IEnumerable<string>? supportedLanguageCodes, string? languageCode)
        => !string.IsNullOrEmpty(languageCode) && supportedLanguageCodes is not null && supportedLanguageCodes.Contains(languageCode);

    /// <summary>
    /// Maximum number of background location look-ups pending at the same time.
    /// </summary>
    internal const int MaxBackgroundLocationLookUps = 4;

    /// <summary>
    /// Tracks how many background location look-ups are currently pending, as the limit which prevents unbounded piling up under cold load.
    /// </summary>
    private static int              backgroundLocationLookUpCount;

    /// <summary>
    /// A volatile read, so other threads see the latest count.
    /// </summary>
    internal static int BackgroundLocationLookUpCount => Volatile.Read(ref backgroundLocationLookUpCount);

    /// <summary>
    /// Looks up the country in the local geo IP database and returns a validate response when that country alone determines the language.
    /// </summary>
    internal static ValidateResponse? TryLookUpLocationOffline(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext, IPAddress ipV6Address)
    {
        // Returns null when the local database has no country or no ISO code for the address.
        if (!GeoIpCountryDatabase.TryLookup(owner, executionOptions, httpContext, ipV6Address, out var geoIpCountry)
            || string.IsNullOrEmpty(geoIpCountry?.IsoCode))
        {
            return null;
        }

        // The ISO code is upper-cased before comparing and storing, so "nl" and "NL" are treated
        // alike.
        var isoCode = geoIpCountry.IsoCode.ToUpperInvariant();

        // The database country is only used when no language discriminates by subdivision.
        return ValidateResponse.IsLanguageGuessedBySubdivision(isoCode)
            || !CountryInfo.All.Any(candidate => candidate.IsoCode == isoCode && !string.IsNullOrEmpty(candidate.SingleLanguageCode))
             ? null
             : new ValidateResponse { IpV6Address = ipV6Address.ToString(), CountryIsoCode = isoCode, IsIpAddressAccepted = true };
    }

    /// <summary>
    /// Tries the cache under the requested public-content flag, then under the opposite flag. On a
    /// miss it starts a background look-up and returns null at once, so only a later call can see
    /// the result.
    /// </summary>
    public static ValidateResponse? GetCachedLocationOrLookUpInBackground(GlobalState owner, ExecutionOptions executionOptions, bool concernsPublicContent, IPAddress? ipV6Address, ushort? ipV6Port, string? defaultLanguageCode, string? callContextCode)
    {
        if (ipV6Address == null)
        {
            return null;
        }

        if (CustomerServiceClientUtility.TryGetCachedValidateResponse(ipV6Address, concernsPublicContent, out var validateResponse)
            || CustomerServiceClientUtility.TryGetCachedValidateResponse(ipV6Address, !concernsPublicContent, out validateResponse))
        {
            return validateResponse;
        }

        StartLocationLookUp(owner, executionOptions, concernsPublicContent, ipV6Address, ipV6Port, defaultLanguageCode, callContextCode);

        return null;
    }

    /// <summary>
    /// Increments first and undoes the increment when the limit is passed. Example: a fifth
    /// concurrent call raises the count to 5, which is above 4, so it is decremented back to 4 and
    /// no look-up starts.
    /// </summary>
    private static void StartLocationLookUp(GlobalState owner, ExecutionOptions executionOptions, bool concernsPublicContent, IPAddress ipV6Address, ushort? ipV6Port, string? defaultLanguageCode, string? callContextCode)
    {
        if (Interlocked.Increment(ref backgroundLocationLookUpCount) > MaxBackgroundLocationLookUps)
        {
            Interlocked.Decrement(ref backgroundLocationLookUpCount);

            return;
        }

        try
        {
            // Resolved on the calling thread before the task starts.
            var draretro          = Basics.DraretroUtility.GetDraretro(owner, executionOptions);
            var iuid          = IuidUtility.GetIuid(owner, executionOptions, null, null, draretro);
            var dataContainerId = DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions);
            // The background call uses new default options, not the options of the request that
            // triggered it.
            var lookUpOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null);

            Task.Run(() =>
            {
                try
                {
                    // The result is discarded; this method only starts the call.
                    _ = CustomerServiceClientUtility.ValidateForLocation(owner, lookUpOptions, null, draretro, iuid, dataContainerId, concernsPublicContent, ipV6Address, ipV6Port, true, 1, 0, defaultLanguageCode, callContextCode);
#pragma warning disable CA1031 // A lost look-up only postpones the location; the customer must not fail on it.
                }
                catch (Exception e)
                {
                    // Only the exception message is traced, and the counter is still released in
                    // finally.
                    DraritixTrace.WriteLine(owner, lookUpOptions, $"Could not get validation results for '{ipV6Address}:{ipV6Port}' in the background; the language is guessed without the address: {e.Message}", "itgenach037", LoggingLevel.Warning, naturalKey: ipV6Address.ToString(), tags: LoggingTags.I18n, tag10: "itgenach114");
#pragma warning restore CA1031
                }
                finally
                {
                    // Every started task releases its slot here, whether it succeeded or failed.
                    Interlocked.Decrement(ref backgroundLocationLookUpCount);
                }
            });
        }
        catch
        {
            // Releases the slot when setup fails before the task exists, then rethrows to the
            // caller.
            Interlocked.Decrement(ref backgroundLocationLookUpCount);

            throw;
        }
    }

    /// <summary>
    /// Returns null for no message. When ignoreErrors is false, the filter does not match and an
    /// exception propagates to the caller.
    /// </summary>
    public static string? GetHttpRequestHeadersUserFriendlyString(GlobalState owner, ExecutionOptions executionOptions, HttpRequestMessage? request, bool ignoreErrors)
    {
      if (request == null)
      {
        return (null);
      }

      try
      {
        var headers = request.Headers;

        return StringifyFormat.JoinNull(",", headers.Select(e => $"{e.Key}={e.Value}"));
      }
      catch (Exception e) when (ignoreErrors)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Composing the user-friendly text of the request headers failed with: {e.ToStringWithData(owner, executionOptions)}. Continue without the headers.", "itgenach082", LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags);

        return (null);
      }
    }
    
    /// <summary>
    /// Returns the first value of the header, or null when the header is absent, because an empty
    /// StringValues gives null from FirstOrDefault.
    /// </summary>
    public static string? GetHttpRequestHeaderValue(GlobalState owner, ExecutionOptions executionOptions, HttpRequest? request, string key, bool ignoreErrors)
    {
      if (request == null)
      {
        return (null);
      }

      try
      {
        return (request.Headers[key].FirstOrDefault());
      }
      catch (Exception e) when (ignoreErrors)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Reading the value of the request header failed with: {e.ToStringWithData(owner, executionOptions)}. Continue without the header value.", "itgenach083", LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags);

        return (null);
      }
    }
    
    /// <summary>
    /// Same pattern as the request variant: null for no message, and errors propagate unless
    /// ignoreErrors is true.
    /// </summary>
    public static string? GetHttpResponseHeadersUserFriendlyString(GlobalState owner, ExecutionOptions executionOptions, HttpResponseMessage? response, bool ignoreErrors)
    {
      if (response == null)
      {
        return (null);
      }

      try
      {
        var headers = response.Headers;

        return StringifyFormat.JoinNull(",", headers.Select(e => $"{e.Key}={e.Value}"));
      }
      catch (Exception e) when (ignoreErrors)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Composing the user-friendly text of the response headers failed with: {e.ToStringWithData(owner, executionOptions)}. Continue without the headers.", "itgenach084", LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags);

        return (null);
      }
    }
    
    /// <summary>
    /// True only for the exact, case-sensitive value "XMLHttpRequest" in X-Requested-With.
    /// </summary>
    public static bool IsXhrRequest(this HttpRequest httpRequest, GlobalState owner, ExecutionOptions executionOptions)
    {
      if (httpRequest.Headers == null)
      {
        return false;
      }

      var requestedWithKey = GetHttpRequestHeaderValue(owner, executionOptions, httpRequest, HeaderNames.XRequestedWith, true);

      return "XMLHttpRequest" == requestedWithKey;
    }
    
    public static string GetFullDeduplicationKey(GlobalState owner, ExecutionOptions executionOptions, IProviderManager connectionManager, HttpContext httpContext, string baseDeduplicationKey)
    {
        if (IsPowerBiUserAgent(owner, executionOptions))
        {
            return "PowerBI#" + baseDeduplicationKey;
        }

        if (IsAzureDataFactoryUserAgent(owner, executionOptions))
        {
            return "ADF#" + baseDeduplicationKey;
        }

        if (IsAzureLogicAppsUserAgent(owner, executionOptions))
        {
            return "ALA#" + baseDeduplicationKey;
        }

        if (IsQlikSenseUserAgent(owner, executionOptions))
        {
            return "QLIK#" + baseDeduplicationKey;
        }

        if (IsTableauServerUserAgent(owner, executionOptions))
        {
            return "TABLEAU#" + baseDeduplicationKey;
        }

        var guiExternalIpV6Address = executionOptions.GuiExternalIpV6Address;
        var guiExternalIpV6Port    = executionOptions.GuiExternalIpV6Port;

        if (guiExternalIpV6Address is null)
        {
            return "INTERNET#" + baseDeduplicationKey;
        }

        return $"{guiExternalIpV6Address.GetDatabaseString()}#{baseDeduplicationKey}";
    }

    /// <summary>
    /// Checks in order: a token already in the options, the given context's RequestAborted, a
    /// context stored in the options data under this key, and finally CancellationToken.None.
    /// </summary>
    public static CancellationToken GetDefaultCancellationToken(GlobalState owner
                                                             , ExecutionOptions executionOptions
                                                             , HttpContext? httpContext = null
                                                             )
    {
        // CancellationToken.None equals default, so an options token that was never set falls
        // through.
        if (executionOptions.CancellationToken != default)
        {
            return executionOptions.CancellationToken;
        }

        if (httpContext != null)
        {
            return httpContext.RequestAborted;
        }

        if (executionOptions.TryGetData("itgeneon004-Draritix.Basics.AspNetCoreHttpContext", out var httpContextObj))
        {
            if (httpContextObj is HttpContext httpContext1)
            {
                return httpContext1.RequestAborted;
            }
        }

        return CancellationToken.None;
    }

    /// <summary>
    /// Logs the selected partitions of the database.
    /// </summary>
    public static void LogPartitionInformation(GlobalState owner, ExecutionOptions executionOptions, Draritix.Data.ConnectionManager mgr, string? databaseUrlSegment)
    {
        // A null partition result makes both the count and the labels null, which are then logged
        // as blanks.
        var partitions        = mgr.GetPartitions(owner, executionOptions, "itgenach060");
        var selectedPartitions = partitions?.SelectMany(e => e.SelectedPartitions)?.ToArray();
        var partitionCount     = selectedPartitions?.Count();
        var partitionLabels    = StringifyFormat.JoinNull(", ", selectedPartitions?.Select(e => e.Label));

        // The label list is cut to 1,024 characters with an ellipsis.
        DraritixTrace.WriteLine(owner, executionOptions, $"The database has been configured to start with {partitionCount:N0} selected partitions: {partitionLabels?.CutOutWithEllipsis(1024)}", "itgenach048", LoggingLevel.Debug, naturalKey: databaseUrlSegment, executionMilliSecondsAsLong: partitionCount);
    }

    /// <summary>
    /// Throws when the exception or context is missing. Only form content is read. Each form value
    /// is replaced by a marker when its key is judged sensitive, or otherwise personal, with
    /// sensitivity checked first.
    /// </summary>
    public static void AddFormDataToException(GlobalState owner, ExecutionOptions executionOptions, HttpContext ctx, Exception exception, string naturalKey)
    {
        if (exception == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenach050", "Missing exception.", naturalKey: naturalKey);
        }

        if (ctx == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenach051", "Missing HTTP context.", naturalKey: naturalKey);
        }

        if (ctx.Request != null && ctx.Request.HasFormContentType && ctx.Request.Form != null)
        {
            var sb = new StringBuilder(512);

            foreach (var formKey in ctx.Request.Form.Keys)
            {
                var key = $"draritix-cloud-request-form-{formKey}";

                string value;

                if (HttpHelper.IsFormKeyNameSecuritySensitive(owner, executionOptions, formKey))
                {
                    value = "***removed sensitive data***";
                }
                else if (HttpHelper.IsFormKeyNamePersonal(owner, executionOptions, formKey))
                {
                    value = "***removed personal data***";
                }
                else
                {
                    value = ctx.Request.Form[formKey].ToString();
                }

                exception.Data.AddSafeUntyped(owner, executionOptions, key, value);

                sb.AppendLine($"HTTP request form data {key} = {value}");
            }

            // The log line is written whenever the form has at least one key.
            if (sb.Length > 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, sb.ToString(), "itgenach052", LoggingLevel.Debug, naturalKey: naturalKey);
            }
        }
    }

    /// <summary>
    /// Any status of 400 or above is logged as a warning, everything else at debug level.
    /// </summary>
    private static LoggingLevel GetHttpLoggingLevel(HttpContext context)
        => context.Response.StatusCode >= 400 ? LoggingLevel.Warning : LoggingLevel.Debug;

    /// <summary>
    /// Retrieves the status code answered to the request.
    /// </summary>
    /// <remarks>
    /// Returns the written status code once the response started, nothing when the request was aborted, and otherwise the status code belonging to the exception when one was raised.
    /// </remarks>
    public static int? GetAnsweredStatusCode(GlobalState owner, ExecutionOptions executionOptions, HttpContext ctx, Exception? exceptionRaised)
    {
        // A status code that has already been sent cannot change anymore, so it is returned as is.
        if (ctx.Response.HasStarted)
        {
            return ctx.Response.StatusCode;
        }

        // An aborted request had no answer, so null is returned.
        if (ctx.RequestAborted.IsCancellationRequested)
        {
            return null;
        }

        // The status code belonging to the exception.
        if (exceptionRaised != null)
        {
            // The exception's mapped status code is used when one exists; otherwise null.
            var httpStatusCode = ErrorUtility.GetStatusCodeForException(owner, executionOptions, exceptionRaised);

            return httpStatusCode != null ? (int)httpStatusCode : null;
        }

        // With no exception, the current status is returned, which is 200 unless something has set
        // it.
        return ctx.Response.StatusCode;
    }

    /// <summary>
    /// Adds the HTTP request headers to the exception and logs them.
    /// </summary>
    public static void AddRequestHeadersToException(GlobalState owner, ExecutionOptions executionOptions, HttpContext ctx, Exception exception, string naturalKey)
    {
        // GetHeadersAsString also stores each header in the exception's Data. The log level
        // depends on the response status, so headers of a 500 response are logged as a warning.
        var exceptionData = GetHeadersAsString(owner, executionOptions, ctx, exception);

        if (!string.IsNullOrEmpty(exceptionData))
        {
            DraritixTrace.WriteLine(owner, executionOptions, exceptionData, "itgenach053", GetHttpLoggingLevel(ctx), naturalKey: naturalKey);
        }
    }

    /// <summary>
    /// Adds the HTTP response headers to the exception and logs them.
    /// </summary>
    public static void AddResponseHeadersToException(GlobalState owner, ExecutionOptions executionOptions, HttpContext ctx, Exception exception, string naturalKey)
    {
      if (ctx?.Request?.Headers != null)
      {
        var sb = new StringBuilder(512);

        // Response headers use a single key prefix whether masked or not, and the log line shows
        // that key rather than the bare header name.
        foreach (var headerKey in ctx.Response.Headers.Keys)
        {
          var databaseKey = $"draritix-cloud-response-header-{headerKey}";
          var headerValue = HttpHelper.IsHttpHeaderNameSecuritySensitive(owner, executionOptions, headerKey) ? "***" : $"{ctx.Response.Headers[headerKey]}";

          exception.Data.AddSafeUntyped(owner, executionOptions, databaseKey, headerValue);

          sb.AppendLine($"HTTP response header {databaseKey} = {headerValue}");
        }

        if (sb.Length > 0)
        {
          DraritixTrace.WriteLine(owner, executionOptions, sb.ToString(), "itgenach054", GetHttpLoggingLevel(ctx), naturalKey: naturalKey);
        }
      }
    }
    
    /// <summary>
    /// Uses the connection's remote port, and treats 0 as unknown, in which case it tries the
    /// forwarded port.
    /// </summary>
    public static ushort? GetRemoteIpV6Port(GlobalState owner, ExecutionOptions executionOptions, IProviderManager? mgr, HttpContext? httpContext)
    {
      if (httpContext == null || httpContext.Connection == null)
      {
        return (default(ushort?));
      }

      var remoteIpV6Port = (ushort?)httpContext.Connection.RemotePort;

      if (remoteIpV6Port == 0)
      {
        return (GetRemotePortFiguringForward(owner, executionOptions, httpContext));
      }

      return (remoteIpV6Port);
    }

    /// <summary>
    /// Splits X-Forwarded-Port on spaces and commas, so "51234, 80" yields 51234 as the first
    /// entry.
    /// </summary>
    private static readonly char[] forwardForSeparator = [' ', ','];

    /// <summary>
    /// Prevents fake forwarded ports.
    /// </summary>
    private static ushort? GetRemotePortFiguringForward(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
    {
        // Trusts a forwarded port only when X-Original-For shows the forwarded headers middleware
        // consumed X-Forwarded-For, no X-Forwarded-For remains, and the first X-Forwarded-Port
        // entry parses, is at least 1024 and differs from the local port. The header name comes
        // from the configured ForwardedHeadersOptions, if any.
        var originalForAlteredName = httpContext.RequestServices?.GetService<IOptions<ForwardedHeadersOptions>>()?.Value?.OriginalForHeaderName
                                     ?? ForwardedHeadersDefaults.XOriginalForHeaderName;

        if (GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, originalForAlteredName, true) is not { Length: > 0 })
        {
            return null;
        }

        // Any X-Forwarded-For entries still present mean the port is ignored.
        if (GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, "X-Forwarded-For", true) is { Length: > 0 })
        {
            return null;
        }

        if (GetHttpRequestHeaderValue(owner, executionOptions, httpContext.Request, "X-Forwarded-Port", true) is not { } xForwardedPortValue || string.IsNullOrEmpty(xForwardedPortValue))
        {
            return null;
        }

        var xForwardedPort  = xForwardedPortValue.Split(forwardForSeparator, StringSplitOptions.RemoveEmptyEntries);

        // An empty list or a non-numeric first entry such as "abc" is logged as a warning and
        // gives null.
        if (xForwardedPort.Length == 0 || !ushort.TryParse(xForwardedPort[0], out var xForwardedPortResolved))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not parse IP port '{xForwardedPortValue}' in header '{"X-Forwarded-Port"}'.", "itgenach086", LoggingLevel.Warning);

            return null;
        }

        // Example: "443" is rejected because it is below 1024, and so is a port equal to the
        // server's own LocalPort.
        if (xForwardedPortResolved < 1024 || xForwardedPortResolved == httpContext.Connection.LocalPort)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignore IP port {xForwardedPortResolved:N0} from header '{"X-Forwarded-Port"}' since it names a listener rather than an origin.", "itgenach087", LoggingLevel.Debug, executionMilliSecondsAsLong: xForwardedPortResolved);

            return null;
        }

        return xForwardedPortResolved;
    }

    /// <summary>
    /// Starts the forced release of the locks of an authenticated request after the given number of seconds.
    /// </summary>
    public static async Task ReleaseResources(GlobalState owner, ExecutionOptions executionOptions, string originCode, HttpContext httpContext, string requestId, int? startForcedReleaseAfterSec)
    {
        // Only authenticated requests schedule a forced release.
        if (httpContext.User?.Identity?.IsAuthenticated != true)
        {
            return;
        }

        // Defaults to 15 seconds and clamps negatives to 0. Example: null gives 15 and -5 gives 0.
        var releaseInSecondsAfterStart = Math.Max(startForcedReleaseAfterSec ?? 15, 0);

        DraritixTrace.WriteLine(owner, executionOptions, $"Forced release of resources via '{originCode}' for request ID '{requestId}' starts in {releaseInSecondsAfterStart:N0} seconds.", "itgenach057", LoggingLevel.Debug);

        await EolLockIssueHelper.ReleaseLocks(owner, executionOptions, requestId, releaseInSecondsAfterStart);
    }

    /// <summary>
    /// Resolves the original path base, path and query string of the request, also after error handling re-executed it.
    /// </summary>
    public static string GetOriginalPathOnError(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
    {
        // Example: "/app" + "/orders/7" + "?x=1" gives "/app/orders/7?x=1".
        var (originalPathBase, originalPath, originalQueryString) = GetOriginalComponentsOnError(httpContext);

        return originalPathBase + originalPath + originalQueryString;
    }

    /// <summary>
    /// Resolves the full original URL, also after error handling re-executed the request.
    /// </summary>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <returns>The full original URL.</returns>
    public static string GetOriginalUrlOnError(HttpContext httpContext)
    {
        var (originalPathBase, originalPath, originalQueryString) = GetOriginalComponentsOnError(httpContext);

        var request = httpContext.Request;
      
        // Without a host, no absolute URL can be built, so the relative form is returned.
        if (!request.Host.HasValue) 
        {
            // Without a host, return the relative URL.
            return originalPathBase + originalPath + originalQueryString;
        }

        // PathString and QueryString reject non-empty values that lack their leading '/' or '?',
        // so the helpers add them first. BuildAbsolute then encodes each component.
        return UriHelper.BuildAbsolute(request.Scheme, request.Host, EnsureLeadingSlash(originalPathBase), EnsureLeadingSlash(originalPath), EnsureQuestionMark(originalQueryString));
    }

    /// <summary>
    /// Retrieves the path base, path and query string which the client originally requested.
    /// </summary>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <returns>The original path base, path and query string.</returns>
    private static (string PathBase, string Path, string QueryString) GetOriginalComponentsOnError(HttpContext httpContext)
    {
        // The re-execute feature wins when present. Otherwise the path comes from the exception
        // handler feature, then Items["originalPath"], then the current path, while path base and
        // query come from the current request.
        var request = httpContext.Request;

        // The status code re-execution feature rewrites the request path, but records the original one.
        if (httpContext.Features.Get<IStatusCodeReExecuteFeature>() is { } reExecuteFeature)
        {
            return (reExecuteFeature.OriginalPathBase ?? string.Empty,
                    reExecuteFeature.OriginalPath     ?? string.Empty,
                    reExecuteFeature.OriginalQueryString ?? string.Empty
                   );
        }

        // The exception handling middleware records the original path in the features and in the request items.
        var originalPath = httpContext.Features.Get<IExceptionHandlerPathFeature>()?.Path
                           ?? httpContext.Items["originalPath"] as string;

        // An empty or missing recorded path falls back to the path the request has now.
        if (string.IsNullOrEmpty(originalPath))
        {
            originalPath = request.Path.Value ?? string.Empty;
        }

        return (
            request.PathBase.Value       ?? string.Empty,
            originalPath,
            request.QueryString.Value    ?? string.Empty
            );
    }

    /// <summary>
    /// Prefixes a path with a leading slash, when the path is non-Empty; a PathString asserts that prefix.
    /// </summary>
    private static PathString EnsureLeadingSlash(string? path)
        => string.IsNullOrEmpty(path) ? PathString.Empty : path[0] != '/' ? new("/" + path) : new(path);

    /// <summary>
    /// Prefixes a query string with a question mark, when the query is non-Empty; a QueryString asserts that prefix.
    /// </summary>
    private static QueryString EnsureQuestionMark(string? queryString)
        => string.IsNullOrEmpty(queryString) ? QueryString.Empty : queryString[0] != '?' ? new("?" + queryString) : new(queryString);

  /// <summary>
  /// Logs the error page trigger at Error level with the route values as tag. Without an exception
  /// in the feature, the code stays itgenach077 and both message structures stay null.
  /// </summary>
  public static (string? messageCode, string? messageStructureStd, string? messageStructureShort) GetExceptionFeatureProperties(GlobalState owner, ExecutionOptions executionOptions, IExceptionHandlerPathFeature exceptionFeature)
  {
    var endpoint        = exceptionFeature.Endpoint;
    var routeValues     = exceptionFeature.RouteValues;
    var exception       = exceptionFeature.Error;
    var path            = exceptionFeature.Path;
    var routeValuesText = StringifyFormat.JoinNull(", ", routeValues?.Select(e => $"{e.Key}={e.Value}"));

    DraritixTrace.WriteLine(owner, executionOptions, $"Error page triggered on endpoint '{endpoint?.DisplayName}' from '{path}' for exception: {exception}", "itgenach076", LoggingLevel.Error
                            , tag1: routeValuesText);

    var messageCode                 = "itgenach077";
    string? messageStructureStd            = null;
    string? messageStructureShort          = null;

    if (exception != null)
    {
      // itgenach078 is passed as the fallback code to GetMessageCode.
      messageCode             = exception.GetMessageCode(owner, executionOptions, "itgenach078");
      messageStructureStd     = exception.GetAllMessages(owner, executionOptions, false, null, false, true, false, false);
      messageStructureShort   = exception.GetAllMessages(owner, executionOptions, false, null, false, false, true, false);
    }

    return (messageCode, messageStructureStd, messageStructureShort);
  }

    /// <summary>
    /// A missing environment counts as production and nothing is logged; otherwise the
    /// environment's answer is logged and returned.
    /// </summary>
    public static bool IsProduction(GlobalState owner, ExecutionOptions executionOptions, IHostEnvironment? env, string msgCode)
    {
        if (env == null)
        {
            return true;
        }

        var ret = env.IsProduction();

        DraritixTrace.WriteLine(owner, executionOptions, $"Calculate production phase: {ret}", msgCode, LoggingLevel.Debug);

        return ret;
    }
    
    /// <summary>
    /// Returns the first claim whose type is the same string as ClaimTypes.Name, or null when there
    /// is no principal or no such claim.
    /// </summary>
    public static Claim? GetContextNameClaim(GlobalState owner, ExecutionOptions executionOptions, ResultContext<JwtBearerOptions> ctx)
    {
      if (ctx.Principal == null)
      {
        return null;
      }

      var claims = ctx.Principal.Claims;

      var nameClaim = claims.FirstOrDefault(e => e.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name");

      return nameClaim;
    }
    
    /// <summary>
    /// Uses the ClaimTypes.Name type, which ClaimsIdentity uses by default for Identity.Name, so
    /// GetUserName and GetPoolIdentityId can read this claim back.
    /// </summary>
    public static Claim GetNameClaim(GlobalState owner, ExecutionOptions executionOptions, string userName)
    {
      var returnValue = new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", userName);

      return (returnValue);
    }
}
