/*
 * Decides for each HTTP request whether it runs now, waits in a queue or is refused, and writes
 * the refusal answer itself. Create builds the limiters once and returns one middleware delegate
 * for all requests. That delegate checks exemptions first, then disallowed addresses and reserved
 * places. With lanes configured it goes on to break-glass, the address block list, the country
 * block, the validation gate and a customer or unknown lane, which mostly wraps the process-wide
 * limiter. Create also sets static fields that the statistics methods read. Every refusal goes
 * through RefuseAsync, which falls back to a plain-text 429 when the richer answer fails.
 */
using Draritix.Basics;
using Draritix.Web.Core.Refusals;
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Primitives;
using System.Collections.Concurrent;
using System.Net;
using System.Threading.RateLimiting;
using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core.ContentNegotiation;

namespace Draritix.Web.Core;

public static partial class ServiceLoadLimiter
{
    /// <summary>
    /// Lowest number of seconds a refused client is told to wait in its <c>Retry-After</c>-header.
    /// </summary>
    public const int MIN_RETRY_AFTER_SEC = 1;

    /// <summary>
    /// Highest number of seconds a refused client is told to wait in its <c>Retry-After</c>-header.
    /// </summary>
    public const int MAX_RETRY_AFTER_SEC = 10;

    /// <summary>
    /// Replaced as a whole by each call of Create and read by LaneStatistics. It holds the same
    /// dictionary instance that Create later fills, so lanes added after the assignment are also
    /// listed.
    /// </summary>
    static IReadOnlyDictionary<string, LaneLimiter> _lanes = new Dictionary<string, LaneLimiter>();

    /// <summary>
    /// Refusals per lane name, raised by the handlers from ForRefusalOf. It uses the same ordinal
    /// comparison as the lane dictionary, so a lane's statistics find its count.
    /// </summary>
    static readonly ConcurrentDictionary<string, long> _refusedPerLane = new(StringComparer.Ordinal);

    /// <summary>
    /// Counts how often the load limiter refused a request.
    /// </summary>
    static long _refusedCount;

    /// <summary>
    /// Counts the refusals because of the country of the connection.
    /// </summary>
    static long _refusedByCountryCount;

    /// <summary>
    /// Counts the refusals of addresses that are not accepted by default and have no source to validate them.
    /// </summary>
    static long _refusedWithoutSourceCount;

    /// <summary>
    /// The process limiter built by the latest Create. GlobalStatistics reports zeros while it is
    /// null.
    /// </summary>
    static LaneLimiter? _global;

    /// <summary>
    /// Null when the limits have no reserved places, or before Create has run.
    /// </summary>
    static LaneLimiter? _reserved;

    /// <summary>
    /// The options to validate the address with, created lazily.
    /// </summary>
    static readonly Lazy<ExecutionOptions?> _disallowedCheckExecutionOptions = new(() =>
        ExecutionOptions.GetDefaultExecutionOptions(GlobalState.ForMethod(nameof(ServiceLoadLimiter)))
    );

    /// <summary>
    /// Adds the load limiter to the pipeline.
    /// </summary>
    public static IApplicationBuilder UseServiceLoadLimits(
        this IApplicationBuilder app,
        ServiceLoadLimits limits,
        Func<HttpContext, Task>? refuse = null,
        Func<HttpContext, bool>? isExempt = null,
        Func<HttpContext, bool>? isValidatedByGate = null)
    {
        // The host environment is only looked up when a gate predicate is given, because only the
        // without-source check uses it. The as-cast gives null when no environment is registered.
        var env = isValidatedByGate == null ? (IHostEnvironment?)null : app.ApplicationServices.GetService(typeof(IHostEnvironment)) as IHostEnvironment;

        // The limiters are built here once, while the pipeline is assembled. The returned delegate
        // and its captured limiters serve every request.
        return app.Use(Create(limits, refuse, isExempt, isValidatedByGate, env));
    }

    /// <summary>
    /// The middleware as a delegate, separately callable from the pipeline-extension.
    /// </summary>
    public static Func<HttpContext, RequestDelegate, Task> Create(ServiceLoadLimits limits, Func<HttpContext, Task>? refuse = null, Func<HttpContext, bool>? isExempt = null, Func<HttpContext, bool>? isValidatedByGate = null, IHostEnvironment? env = null)
    {
        // The refusal-handler of one lane, so that the refusal is counted and registered per lane.
        Func<HttpContext, Task> ForRefusalOf(string lane)
        {
            // Each closure captures its lane name, so a refusal is counted and tagged under the
            // lane that refused it.
            return httpContext =>
            {
                _refusedPerLane.AddOrUpdate(lane, 1L, (_, counted) => counted + 1);
                // Tags the request as refused with category "load" and the lane, with the same
                // code that the refusal answers carry.
                RequestRefusal.Set(httpContext, "load", lane, "itgenwea006");

                // A caller-supplied refuse handler replaces the default answer, but both run
                // inside RefuseAsync and get its plain-text fallback.
                return RefuseAsync(httpContext, refuse ?? WriteRefusalAsync);
            };
        }

        // Refusals by the process-wide limiter are counted under "process", including refusals
        // from inside the nested lane calls further down.
        var writeRefusal = ForRefusalOf("process");

        // The local copy is captured by the delegates and the static copy feeds the statistics. A
        // later Create changes the statics, but delegates built earlier keep their own limiters.
        var global = _global = LaneLimiter.Create(limits.MaxRequestsPerSecond, limits.MaxConcurrentRequests, limits.MaxQueuedRequests);
        // Reserved places only limit concurrency. A rate of 0 creates no token bucket and a queue
        // of 0 refuses at once when every place is taken. At least one place exists even when the
        // setting is 0 or negative.
        var reserved = _reserved = limits.ReservedPlaces is null ? null : LaneLimiter.Create(0, Math.Max(1, limits.ReservedPlaces.MaxConcurrentRequests), 0);

        var reservedRefusal = ForRefusalOf("reserved");

        var lanes = new Dictionary<string, LaneLimiter>(StringComparer.Ordinal)
        {
            ["process"] = global
        };

        if (reserved is not null)
        {
            lanes["reserved"] = reserved;
        }

        // Publishes the lanes for LaneStatistics. The dictionary is the same instance, so lanes
        // added below still appear there.
        _lanes = lanes;

        // Without lanes, only the reserved places and the process limiter apply, and the address
        // is taken straight from the connection.
        if (!limits.HasLanes)
        {
            // Nothing is limited, so only the disallowed-address check runs. The &&
            // short-circuits, so exempt requests skip that check too.
            if (global.IsUnlimited)
            {
                return async (context, next) =>
                {
                    // IsDisallowedIpAddressAsync has already written the refusal when it returns
                    // true, so the request just ends.
                    if (!IsExempt(context, limits) && !(isExempt?.Invoke(context) ?? false) && await IsDisallowedIpAddressAsync(context).ConfigureAwait(false))
                    {
                        return;
                    }

                    await next(context).ConfigureAwait(false);
                };
            }

            return async (context, next) =>
            {
                if (IsExempt(context, limits) || (isExempt?.Invoke(context) ?? false))
                {
                    await next(context).ConfigureAwait(false);

                    return;
                }

                if (await IsDisallowedIpAddressAsync(context).ConfigureAwait(false))
                {
                    return;
                }

                // Matching requests use the reserved lane instead of the process limiter, so a
                // full process limiter cannot refuse them. The ! is sound because reserved is only
                // built when ReservedPlaces is set.
                if (reserved is not null && limits.ReservedPlaces!.Matches(context))
                {
                    await reserved.RunAsync(context, () => next(context), reservedRefusal).ConfigureAwait(false);

                    return;
                }

                await global.RunAsync(context, () => next(context), writeRefusal).ConfigureAwait(false);
            };
        }

        AdmissionLanes.Register(limits);

        // Each lane below exists only when its settings are present. A missing lane is skipped in
        // the request flow.
        var breakGlass = limits.BreakGlass is null ? null : LaneLimiter.Create(limits.BreakGlass.MaxRequestsPerSecond, limits.BreakGlass.MaxConcurrentRequests, limits.BreakGlass.MaxQueuedRequests);
        var customers = limits.Customers is null ? null : LaneLimiter.Create(limits.Customers.MaxRequestsPerSecond, limits.Customers.MaxConcurrentRequests, limits.Customers.MaxQueuedRequests);
        var unknown = limits.Unknown is null ? null : LaneLimiter.Create(limits.Unknown.MaxRequestsPerSecond, limits.Unknown.MaxConcurrentRequests, limits.Unknown.MaxQueuedRequests);

        var blockedLane = limits.Blocked is null ? null : LaneLimiter.Create(limits.Blocked.MaxRequestsPerSecond, limits.Blocked.MaxConcurrentRequests, limits.Blocked.MaxQueuedRequests);
        var breakGlassRefusal = ForRefusalOf("break_glass");
        var blockedRefusal = ForRefusalOf("blocked");

        // Only lanes that exist are added, so statistics list just the configured ones.
        foreach (var (name, laneLimiter) in new (string Name, LaneLimiter? Limiter)[] { ("break_glass", breakGlass), ("customers", customers), ("blocked", blockedLane), ("unknown", unknown) })
        {
            if (laneLimiter is not null)
            {
                lanes[name] = laneLimiter;
            }
        }

        var customersRefusal = ForRefusalOf("customers");
        var unknownRefusal = ForRefusalOf("unknown");

        // The order matters: exemptions, disallowed address, reserved places, break-glass, block
        // list, country, gate, and then the customer or unknown lane around the process limiter.
        return async (context, next) =>
        {
            if (IsExempt(context, limits) || (isExempt?.Invoke(context) ?? false))
            {
                await next(context).ConfigureAwait(false);

                return;
            }

            // The address comes from the execution options built by AspNetCoreHelper, not directly
            // from the connection, and it can be null.
            var owner = GlobalState.ForMethod(nameof(ServiceLoadLimiter));
            var executionOptions = GetCheapExecutionOptions(owner, context);
            var remoteIp = executionOptions.GuiExternalIpV6Address;
            var ipValidationConfig = GetIpValidationConfig(context);
            // The cached acceptance is read before any checks of this request. Only an acceptance
            // cached earlier lets the request skip the country check below.
            var wasAcceptedCached = remoteIp is not null && IpValidationUtility.HasCachedAcceptance(remoteIp);

            // Without an address the disallowed check is skipped. When it returns true the refusal
            // is already written.
            if (remoteIp is not null && await IsDisallowedIpAddressAsync(context, owner, executionOptions, remoteIp, ipValidationConfig).ConfigureAwait(false))
            {
                return;
            }

            if (reserved is not null && limits.ReservedPlaces!.Matches(context))
            {
                await reserved.RunAsync(context, () => next(context), reservedRefusal).ConfigureAwait(false);

                return;
            }

            // Without an address, no per-address lane can be picked, so only the process limiter
            // applies.
            if (remoteIp is null)
            {
                await global.RunAsync(context, () => next(context), writeRefusal).ConfigureAwait(false);

                return;
            }

            // A break-glass address runs only through its own lane. It skips the process limiter,
            // the block list, the country block and the gate.
            if (breakGlass is not null && AdmissionLanes.IsBreakGlass(owner, executionOptions, limits.BreakGlass, remoteIp))
            {
                await breakGlass.RunAsync(context, () => next(context), breakGlassRefusal).ConfigureAwait(false);

                return;
            }

            // One timestamp is used for the block lookup, the Retry-After and the customer check,
            // so they agree.
            var now = DateTime.UtcNow;
            var blocked = IpAddressLists.GetBlock(remoteIp, now);

            // With a blocked lane, a blocked address is slowed instead of refused. It holds a
            // blocked-lane place while it also passes the process limiter.
            if (blocked is not null && blockedLane is not null)
            {
                await blockedLane.RunAsync(context, () => global.RunAsync(context, () => next(context), writeRefusal), blockedRefusal).ConfigureAwait(false);

                return;
            }

            // Without a blocked lane, a blocked address is refused outright with 503.
            if (blocked is not null)
            {
                IpAddressLists.RegisterRefusedAttempt(owner, executionOptions, remoteIp, blocked, "HTTP");

                RequestRefusal.Set(context, "blocked", "address_list", "itgenack007");
                // Retry-After is the rest of the block, rounded up: a block ending 2.3 s from now
                // gives 3. WriteIpRefusalAsync raises 0 or negative values to 1.
                await WriteIpRefusalAsync(context, owner, executionOptions, 503, "itgenack007", (int)Math.Ceiling((blocked.UntilUtc - now).TotalSeconds)).ConfigureAwait(false);

                return;
            }

            // Called for every request that reaches this point, with the address-list settings and
            // the GeoIP database from the validation settings when present.
            IpAddressListClient.EnsureStarted(owner, executionOptions, limits.AddressLists, ipValidationConfig?.GeoIpDatabase);

            // A non-null code means the country is refused. The predicate lets the country check
            // ask whether an address is a published crawler.
            var countryCode = wasAcceptedCached
                ? null
                : AdmissionLanes.GetCountryBlockCode(owner, executionOptions, limits.CountryBlock, ipValidationConfig, remoteIp, ip => AdmissionLanes.IsPublishedCrawler(owner, executionOptions, ipValidationConfig, ip));

            if (countryCode is not null)
            {
                RegisterCountryRefusal(owner, executionOptions, countryCode);

                RequestRefusal.Set(context, "country", "country", countryCode);
                // Status 451 is what WriteIpRefusalAsync takes for a country refusal, so it picks
                // the country texts. No Retry-After is sent.
                await WriteIpRefusalAsync(context, owner, executionOptions, 451, countryCode, null).ConfigureAwait(false);

                return;
            }

            // The without-source check only runs when a gate predicate was given to Create. A true
            // result means the refusal is already written.
            if (isValidatedByGate is not null
                && await IsRefusedWithoutSourceAsync(context, owner, executionOptions, remoteIp, ipValidationConfig, isValidatedByGate, env).ConfigureAwait(false))
            {
                return;
            }

            // The customers lane is used only when it exists and the address is a customer at this
            // moment. Otherwise the unknown lane is used, which may be null.
            var laneLimiter = customers is not null && IpAddressLists.IsCustomer(remoteIp, now) ? customers : unknown;

            if (laneLimiter is null)
            {
                await global.RunAsync(context, () => next(context), writeRefusal).ConfigureAwait(false);

                return;
            }

            // The lane limiter wraps the process limiter. The handler is chosen by reference, so a
            // lane refusal counts under "customers" or "unknown", while a refusal from the inner
            // limiter counts under "process".
            await laneLimiter.RunAsync(context, () => global.RunAsync(context, () => next(context), writeRefusal), ReferenceEquals(laneLimiter, customers) ? customersRefusal : unknownRefusal).ConfigureAwait(false);
        };
    }

    /// <summary>
    /// The current statistics of the running limiters: name, concurrent, queued, maximum concurrent, maximum queue and refusals per lane.
    /// </summary>
    public static IReadOnlyList<(string Name, long Concurrent, long Queued, long MaxConcurrent, long MaxQueued, long Refused)> LaneStatistics()
    {
        // Lanes never refused get 0 from GetValueOrDefault.
        var lanes = new List<(string, long, long, long, long, long)>();

        foreach (var lane in _lanes)
        {
            var (currentConcurrent, queued, maxConcurrent, maxQueue) = lane.Value.GetStatistics();

            lanes.Add((lane.Key, currentConcurrent, queued, maxConcurrent, maxQueue, _refusedPerLane.GetValueOrDefault(lane.Key)));
        }

        return lanes;
    }

    /// <summary>
    /// The current load of the reserved places and their maximum.
    /// </summary>
    public static (long ConcurrentNow, long MaxConcurrent) ReservedStatistics()
    {
        // Zeros when there is no reserved lane.
        var (currentConcurrent, _, maxConcurrent, _) = _reserved?.GetStatistics() ?? (0L, 0L, 0L, 0L);

        return (currentConcurrent, maxConcurrent);
    }

    /// <summary>
    /// The refusals of the load limiter and, separately, the refusals because of the country.
    /// </summary>
    public static (long Total, long ByCountry) RefusalTotals()
    {
        // Interlocked.Read makes the 64-bit reads atomic, also on 32-bit processes.
        return (Interlocked.Read(ref _refusedCount), Interlocked.Read(ref _refusedByCountryCount));
    }

    /// <summary>
    /// Current statistics of the process-limiter: concurrent, queued, maximum concurrent and maximum queue.
    /// </summary>
    public static (long Concurrent, long Queued, long MaxConcurrent, long MaxQueued) GlobalStatistics()
    {
        return _global?.GetStatistics() ?? (0L, 0L, 0L, 0L);
    }

    /// <summary>
    /// Number of requests refused because the address is not accepted by default and has no source to validate it.
    /// </summary>
    public static long RefusedWithoutSourceCount => Interlocked.Read(ref _refusedWithoutSourceCount);

    /// <summary>
    /// One refusal on the country happened; logs the first and every thousandth after it.
    /// </summary>
    static void RegisterCountryRefusal(GlobalState owner, ExecutionOptions executionOptions, string countryCode)
    {
        // The increment returns the new total, so only one thread sees any given number. Totals 1,
        // 1000, 2000 and so on are logged, and 2 to 999 are not.
        var number = Interlocked.Increment(ref _refusedByCountryCount);

        if (number != 1 && number % 1000 != 0)
        {
            return;
        }

        DraritixTrace.WriteLine(owner, executionOptions,
            $"Refused a request from '{executionOptions.GuiExternalIpV6Address}' on its country with '{countryCode}' ({number:N0} refused on the country since start), without asking another server.",
            "itgenivn233",
            LoggingLevel.Debug,
            null,
            countryCode,
            null,
            number,
            LoggingTags.MaxMindTags);
    }

    /// <summary>
    /// Refuses an address that is not accepted by default when there is no source to validate it.
    /// </summary>
    static async Task<bool> IsRefusedWithoutSourceAsync(HttpContext context, GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddress, IpValidationConfig? ipValidationConfig, Func<HttpContext, bool> isValidatedByGate, IHostEnvironment? env)
    {
        // Any of these lets the request pass. The cheap settings checks come first and the flow
        // decision last, so the flow is only asked when everything else points to refusal.
        if (ipValidationConfig is null
            || ipValidationConfig.DefaultIsAccepted
            || ipValidationConfig.UseCustomerService
            || IpValidationGate.IsSkipped(context)
            || !isValidatedByGate(context)
            || !IpValidationFlow.IsRefusedWithoutSource(owner, executionOptions, ipValidationConfig, ipAddress, context.Request.Path))
        {
            return false;
        }

        // Builds the answer the gate would write for an address that is not accepted, so the
        // development check and the refusal share one shape.
        var validateResponse = new ValidateResponse
        {
            IpV6Address = IpAddressLists.Normalize(ipAddress).GetDatabaseString(false),
            IsIpAddressAccepted = false,
            RejectionReasonCode = "itgenivn210",
            RejectionReasonText = "The IP address is not accepted by default."
        };

        ((BaseCustomerServiceResponse)validateResponse).RequestId = context.TraceIdentifier;

        // In development the gate may accept the request anyway. It then goes on and is not
        // counted as refused.
        if (env is not null && IpValidationGate.AcceptsInDevelopment(owner, executionOptions, env, validateResponse, "itgenwea006"))
        {
            return false;
        }

        Interlocked.Increment(ref _refusedWithoutSourceCount);

        await IpValidationGate.WriteRefusalAsync(context, owner, executionOptions, validateResponse).ConfigureAwait(false);

        return true;
    }

    /// <summary>The IP validation settings registered in the request services, if any.</summary>
    static IpValidationConfig? GetIpValidationConfig(HttpContext context)
    {
        // Null when RequestServices is null or no IpValidationOptions are registered.
        return context.RequestServices?.GetService(typeof(IpValidationOptions)) is IpValidationOptions settings
            ? settings.IpValidation
            : null;
    }

    /// <summary>
    /// Is the remote address of the connection disallowed? When so, the refusal is written.
    /// </summary>
    static Task<bool> IsDisallowedIpAddressAsync(HttpContext context)
    {
        // Used by the pipeline without lanes. It reads the connection address directly, not
        // through the helper.
        var remoteIp = context.Connection.RemoteIpAddress;

        if (remoteIp is null)
        {
            return Task.FromResult(false);
        }

        var owner = GlobalState.ForMethod(nameof(ServiceLoadLimiter));

        var ipValidationConfig = GetIpValidationConfig(context);

        // A first check with the lazily created shared options avoids building per-request options
        // for the common, allowed case. Only a hit builds them and checks again in the overload,
        // which also writes the refusal.
        if (!IpValidationUtility.IsDisallowedIpAddress(owner, _disallowedCheckExecutionOptions.Value!, ipValidationConfig, IpAddressLists.Normalize(remoteIp)))
        {
            return Task.FromResult(false);
        }

        return IsDisallowedIpAddressAsync(context, owner, GetCheapExecutionOptions(owner, context), remoteIp, ipValidationConfig);
    }

    static async Task<bool> IsDisallowedIpAddressAsync(HttpContext context, GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddress, IpValidationConfig? ipValidationConfig)
    {
        var normalizedIpAddress = IpAddressLists.Normalize(ipAddress);

        // The check is repeated with the request's own options, so the overload can also be called
        // on its own from the lane pipeline.
        if (!IpValidationUtility.IsDisallowedIpAddress(owner, executionOptions, ipValidationConfig, normalizedIpAddress))
        {
            return false;
        }

        // The status, code, Retry-After, message and hint of the refusal all come from
        // IpValidationFlow.
        var refusal = await IpValidationFlow.Refuse(normalizedIpAddress.ToString(), normalizedIpAddress.GetDatabaseString(false)).GetIpRefusalAsync(owner, executionOptions, context).ConfigureAwait(false);

        RequestRefusal.Set(context, "ip_range", "disallowed_address", refusal.MessageCode);
        await WriteIpRefusalAsync(context, owner, executionOptions, refusal.StatusCode, refusal.MessageCode, refusal.RetryAfterSec, refusal.Message, refusal.Hint).ConfigureAwait(false);

        return true;
    }

    /// <summary>
    /// Writes the response of an address-based refusal (country-block, disallowed IP-address or address list).
    /// </summary>
    internal static Task WriteIpRefusalAsync(HttpContext httpContext, GlobalState owner, ExecutionOptions executionOptions, int statusCode, string code, int? retryAfterSec, string? message = null, string? hint = null)
    {
        // Wrapped in RefuseAsync, so a failing error writer still ends in the plain-text refusal.
        return RefuseAsync(httpContext, context =>
        {
            // 451 marks a country refusal. Every other status gets the address-block texts.
            var isCountryRefusal = statusCode == 451;

            // A given message is used with its own hint, even a null one. Without a message, both
            // texts default by country or block.
            var errorAnswer = ErrorAnswer.FromStatus(
                owner,
                executionOptions,
                context,
                statusCode,
                code,
                message ?? (isCountryRefusal
                    ? ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_ivn233_msg", "This service is not available in the country of your connection.")
                    : ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_ack007_msg", "Your address is blocked for a while after a series of suspicious requests.")),
                message is not null
                    ? hint
                    : isCountryRefusal
                        ? ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_ivn233_hint", "Please contact Draritix when you believe this is wrong.")
                        : ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_ack007_hint", "Please try again later."),
                new List<OnlineHelpTip>());

            if (retryAfterSec.HasValue)
            {
                // Raised to at least one second: a block that has already ended, giving -4, is
                // sent as 1.
                errorAnswer.RetryAfterSec = Math.Max(1, retryAfterSec.Value);
            }

            return ErrorAnswerWriter.WriteAsync(owner, executionOptions, context, errorAnswer);
        });
    }

    /// <summary>
    /// Paths that are never limited: the heartbeat and the test pages.
    /// </summary>
    public static bool IsExempt(PathString path)
    {
        // StartsWithSegments matches "/heartbeat" and "/heartbeat/x", but not "/heartbeats".
        return path.StartsWithSegments("/heartbeat", StringComparison.OrdinalIgnoreCase)
            || path.StartsWithSegments("/test", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Is the request exempt from the limits: exempt paths, web sockets, event streams, configured prefixes and optionally static files.
    /// </summary>
    public static bool IsExempt(HttpContext httpContext, ServiceLoadLimits limits)
    {
        var path = httpContext.Request.Path;

        // Web sockets and event streams stay open, so they would hold a concurrency place for as
        // long as they last.
        if (IsExempt(path) || httpContext.WebSockets.IsWebSocketRequest || IsEventStream(httpContext.Request))
        {
            return true;
        }

        foreach (var prefix in limits.ExemptPathPrefixes)
        {
            // Empty entries are ignored. Matching is by whole segments and ignores case.
            if (!string.IsNullOrEmpty(prefix) && path.StartsWithSegments(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        // Judged by the last segment only: "/download/report.pdf" is exempt, and "/api/v1.2/items"
        // is not.
        return limits.ExemptStaticFiles && path.HasValue && Path.HasExtension(path.Value);
    }

    static bool IsEventStream(HttpRequest request)
    {
        // Only GET requests whose Accept values, joined into one string, contain text/event-stream
        // count as event streams.
        if (HttpMethods.IsGet(request.Method))
        {
            return request.Headers.Accept.ToString().Contains("text/event-stream", StringComparison.OrdinalIgnoreCase);
        }

        return false;
    }

    /// <summary>
    /// Picks a random delay per refused client, so the retries do not all land at the same moment.
    /// </summary>
    public static int NextRetryAfterSec()
    {
        // The upper bound of Next is exclusive, so the +1 makes 10 reachable and gives 1 to 10
        // inclusive.
        return Random.Shared.Next(MIN_RETRY_AFTER_SEC, MAX_RETRY_AFTER_SEC + 1);
    }

    /// <summary>
    /// Translated by key, with the English text as the fallback.
    /// </summary>
    internal static string PreloadedBusyMessage(GlobalState owner, ExecutionOptions executionOptions) => ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_wea006_msg", "The service receives more requests at this moment than it can answer.");

    internal static string PreloadedRetryHint(GlobalState owner, ExecutionOptions executionOptions) => ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_wea006_hint", "Your request was not processed; please try again in a few seconds.");

    /// <summary>
    /// The refusal answer of the load limiter as a <see cref="ErrorAnswer"/>.
    /// </summary>
    public static ErrorAnswer CreateRefusal(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
    {
        // The answer is 429 with the load code, the same code the plain-text fallback writes.
        var structured = ErrorAnswer.FromStatus(
            owner,
            executionOptions,
            httpContext,
            429,
            "itgenwea006",
            PreloadedBusyMessage(owner, executionOptions),
            PreloadedRetryHint(owner, executionOptions),
            new List<OnlineHelpTip>());

        structured.RetryAfterSec = NextRetryAfterSec();
        structured.IsApiRequest = true;
        structured.IsQuiet = true;

        // Each call counts towards the total, including calls from outside this middleware.
        RegisterRefusal(owner, executionOptions, httpContext);

        return structured;
    }

    /// <summary>
    /// Writes the refusal answer of the load limiter.
    /// </summary>
    public static Task WriteRefusalAsync(HttpContext httpContext)
    {
        var owner = GlobalState.ForMethod(nameof(WriteRefusalAsync));

        var executionOptions = GetCheapExecutionOptions(owner, httpContext);

        // Per-request options are built here, because this default handler gets only the context.
        return ErrorAnswerWriter.WriteAsync(owner, executionOptions, httpContext, CreateRefusal(owner, executionOptions, httpContext));
    }

    /// <summary>The execution options of a request, with the remote address taken from the connection.</summary>
    internal static ExecutionOptions GetCheapExecutionOptions(GlobalState owner, HttpContext httpContext)
    {
        // Fresh defaults on each call, so the request values below never leak into other requests.
        var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

        executionOptions.RequestId = httpContext.TraceIdentifier;
        executionOptions.GuiExternalIpV6Address = AspNetCoreHelper.GetRemoteIpV6Address(owner, executionOptions, null, httpContext, nameof(ServiceLoadLimiter), nameof(GetCheapExecutionOptions));
        executionOptions.GuiAction = httpContext.Request.Path.Value;

        // The first path segment becomes the language when it has 2 to 5 characters and is a valid
        // display language, as "de" for "/de/docs". Otherwise, as for "/documents", it is "en".
        var firstSegment = MarkdownAddress.GetFirstSegment(httpContext.Request.Path.Value);
        executionOptions.GuiLanguage = firstSegment.Length is >= 2 and <= 5 && KnownLanguages.IsValidDisplayLanguage(owner, executionOptions, firstSegment)
            ? firstSegment
            : "en";

        return executionOptions;
    }

    /// <summary>
    /// One refusal happened; logs the first and every thousandth after it.
    /// </summary>
    static void RegisterRefusal(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
    {
        // Same sampling as the country counter: totals 1, 1000, 2000 and so on are logged.
        var number = Interlocked.Increment(ref _refusedCount);

        if (number != 1 && number % 1000 != 0)
        {
            return;
        }

        DraritixTrace.WriteLine(owner, executionOptions,
            $"Refused request on '{httpContext.Request.Path.Value}' ({number:N0} refused since start): the service takes on no more work at this moment.",
            "itgenwea007",
            LoggingLevel.Debug,
            null,
            httpContext.Request.Path.Value,
            null,
            number);
    }

    /// <summary>
    /// Answers a refused request with <paramref name="write"/>; when that fails before the answer
    /// has started, as when a refusal is needed because the process is overloaded, the plain-text
    /// refusal is written instead.
    /// </summary>
    static async Task RefuseAsync(HttpContext httpContext, Func<HttpContext, Task> write)
    {
        // Any write function goes through here, so a refusal always gets an answer while the
        // response can still change.
        try
        {
            await write(httpContext).ConfigureAwait(false);
        }
        catch (Exception) when (!httpContext.Response.HasStarted && !httpContext.RequestAborted.IsCancellationRequested)
        {
            // Clear drops any status, headers and buffered body from the failed attempt before the
            // plain answer is written.
            httpContext.Response.Clear();

            await WritePlainRefusalAsync(httpContext).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// A plain-text refusal answer with a <c>Retry-After</c>-header.
    /// </summary>
    static Task WritePlainRefusalAsync(HttpContext httpContext)
    {
        // One value serves both the header and the text, so they name the same delay.
        var retryAfter = NextRetryAfterSec().ToString(CultureInfo.InvariantCulture);

        httpContext.Response.StatusCode = 429;
        httpContext.Response.Headers.RetryAfter = retryAfter;
        httpContext.Response.Headers.CacheControl = "no-store";
        httpContext.Response.ContentType = "text/plain; charset=utf-8";

        return httpContext.Response.WriteAsync("itgenwea006: the service receives more requests at this moment than it can answer; please try again in " + retryAfter + " seconds.", httpContext.RequestAborted);
    }

    /// <summary>
    /// A rate limit per second combined with a concurrency limit with queue.
    /// </summary>
    sealed class LaneLimiter
    {
        /// <summary>
        /// Null when no per-second limit is set.
        /// </summary>
        readonly TokenBucketRateLimiter? _rate;

        /// <summary>
        /// Null when the concurrency is 0 or negative; then there is no queue either.
        /// </summary>
        readonly ConcurrencyLimiter? _concurrency;

        /// <summary>
        /// Kept because the limiter statistics report free permits, not used ones.
        /// </summary>
        readonly int _maxConcurrent;

        readonly int _maxQueued;

        LaneLimiter(TokenBucketRateLimiter? rate, ConcurrencyLimiter? concurrency, int maxConcurrent, int maxQueued)
        {
            _rate = rate;
            _concurrency = concurrency;
            _maxConcurrent = maxConcurrent;
            _maxQueued = maxQueued;
        }

        /// <summary>Concurrent, queued, maximum concurrent and maximum queue.</summary>
        public (long Concurrent, long Queued, long MaxConcurrent, long MaxQueued) GetStatistics()
        {
            // In use is the maximum minus the free permits: 50 places with 12 free gives 38. The
            // value is never below 0.
            var statistics = _concurrency?.GetStatistics();

            (long concurrent, long queued, int maxConcurrent, int maxQueued) = statistics is null
                ? (0L, 0L, 0, 0)
                : (Math.Max(0L, _maxConcurrent - statistics.CurrentAvailablePermits), statistics.CurrentQueuedCount, _maxConcurrent, _maxQueued);

            return (concurrent, queued, maxConcurrent, maxQueued);
        }

        /// <summary>
        /// True only when neither a rate nor a concurrency limit was built.
        /// </summary>
        public bool IsUnlimited => _rate is null && _concurrency is null;

        /// <summary>
        /// Creates the limiter; a rate divisible by ten is replenished per tenth of a second.
        /// </summary>
        public static LaneLimiter Create(int permitsPerSecond, int maxConcurrent, int maxQueued)
        {
            // 250 per second becomes 25 tokens every 100 ms, and 25 per second becomes 25 tokens
            // once a second. The bucket holds one second's worth, so bursts stay within the
            // per-second total.
            var perTenth = permitsPerSecond % 10 == 0;

            // A queue of 0 makes the rate check never wait: a missing token means an immediate
            // refusal.
            var rate = permitsPerSecond > 0
                ? new TokenBucketRateLimiter(new TokenBucketRateLimiterOptions
                {
                    TokenLimit = permitsPerSecond,
                    TokensPerPeriod = perTenth ? permitsPerSecond / 10 : permitsPerSecond,
                    ReplenishmentPeriod = perTenth ? TimeSpan.FromMilliseconds(100) : TimeSpan.FromSeconds(1),
                    QueueLimit = 0,
                    AutoReplenishment = true
                })
                : null;

            // The oldest waiting request gets the next free place.
            var concurrency = maxConcurrent <= 0
                ? null
                : new ConcurrencyLimiter(new ConcurrencyLimiterOptions
                {
                    PermitLimit = maxConcurrent,
                    QueueLimit = Math.Max(0, maxQueued),
                    QueueProcessingOrder = QueueProcessingOrder.OldestFirst
                });

            return new LaneLimiter(rate, concurrency, Math.Max(0, maxConcurrent), Math.Max(0, maxQueued));
        }

        /// <summary>
        /// Runs <paramref name="next"/> when both the rate and a concurrent place are available; otherwise writes the refusal.
        /// </summary>
        public async Task RunAsync(HttpContext context, Func<Task> next, Func<HttpContext, Task> writeRefusal)
        {
            // The rate is checked first and its lease is disposed at once, so the token stays
            // spent even when the concurrency step refuses afterwards.
            if (_rate is not null)
            {
                using (var rateLease = _rate.AttemptAcquire(1))
                {
                    if (!rateLease.IsAcquired)
                    {
                        await writeRefusal(context).ConfigureAwait(false);

                        return;
                    }
                }
            }

            if (_concurrency is null)
            {
                await next().ConfigureAwait(false);

                return;
            }

            RateLimitLease lease;

            // A client that leaves while waiting in the queue gets no answer. Other cancellations
            // and exceptions propagate.
            try
            {
                lease = await _concurrency.AcquireAsync(1, context.RequestAborted).ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (context.RequestAborted.IsCancellationRequested)
            {
                return;
            }

            using (lease)
            {
                // Not acquired, for example, when every place and the whole queue are taken.
                if (!lease.IsAcquired)
                {
                    await writeRefusal(context).ConfigureAwait(false);

                    return;
                }

                // The client may have left while this request was queued, so the downstream work
                // is skipped.
                if (context.RequestAborted.IsCancellationRequested)
                {
                    return;
                }

                // The lease is held until next completes, so the place stays taken for the whole
                // downstream run, including nested lanes.
                await next().ConfigureAwait(false);
            }
        }
    }
}
