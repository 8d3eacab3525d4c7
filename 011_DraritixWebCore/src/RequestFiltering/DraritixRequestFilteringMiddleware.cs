using System.Net;
using System.Runtime.CompilerServices;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.Refusals;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

// ReSharper disable RedundantNameQualifier

namespace Draritix.Web.Core.RequestFiltering;

/// <summary>
/// Middleware that filters incoming HTTP requests on request path, IP address, or user agent, using configured regular expression patterns instead
/// of processing them and returning the regular response.
/// <para>
/// This can be configured using an <code>RequestFilter</code> definition in the configuration file and used as follows:
/// </para>
/// <para>
/// Example in <code>appsettings.json</code>:
/// </para>
/// <para>
/// <code>
/// "RequestFilter": {
///     "Patterns":
///     [
///         {
///             "RegexPattern": "^1x1\\.trans\\.gif$",
///             "MatchOnPath": true,
///             "PatternCode": "NablaPatrolBot",
///             "MessageCode": "BXyJ~w1~Yzz",
///             "MessageText": "No access on this host; content is not provided via the gateway."
///         },
///         {
///             "RegexPattern": "^203.0.113.22$",
///             "MatchOnIpAddress": true,
///             "PatternCode": "PormoshaBot",
///             "MessageCode": "BXyJ~w1~Yz",
///             "MessageText": "No access on this host; content is not provided via the gateway."
///         }
///     ]
/// }
/// </code>
/// </para>
/// <para>
/// Then in the main <code>Program.cs</code> as follows:
/// </para>
/// <para>
/// <code>
/// (var, loggerOptions) = AspNetCoreHelper.GetDefaults(APPLICATION_ID_PLACEHOLDER, "Listener", args, mustUseLogCredentials: false);
/// .
/// .
/// .
/// app.UseDraritixRequestFiltering(options =>
/// {
///     options.SetFromConfig(var, loggerOptions, builder.Configuration.GetSection("RequestFilter").Get&lt;RequestFilterConfig&gt;());
/// });
/// </code>
/// </para>
/// </summary>
public class DraritixRequestFilteringMiddleware
{
    /// <summary>
    /// Delegate for next middleware middleware.
    /// </summary>
    private readonly RequestDelegate _next;

    /// <summary>
    /// The filter options, including the filter patterns.
    /// </summary>
    private readonly DraritixRequestFilteringMiddlewareOptions _options;

    /// <summary>
    /// Creates the request filtering middleware.
    /// </summary>
    /// <param name="next">The next request in the sequence.</param>
    /// <param name="options">The filter options.</param>
    public DraritixRequestFilteringMiddleware(RequestDelegate next, DraritixRequestFilteringMiddlewareOptions options)
    {
        _next = next;
        _options = options;
    }

    /// <summary>
    /// Invokes the request filter logic with optional patterns configured in options.<br />
    /// Patterns are evaluated in order. The first pattern that matches a property of the request (path, IP address, or user agent) and
    /// the time-bounded probability check determines whether the request is filtered.<br />
    /// Matching filter patterns immediately return an error to the client in JSON.<br />
    /// </summary>
    /// <param name="context"></param>
    public async Task Invoke(HttpContext context)
    {
        (GlobalState owner, ExecutionOptions executionOptions) = AspNetCoreHelper.GetRequestContext(context);

        // The delegate is checked per request rather than in the constructor, so a missing
        // delegate only surfaces on the first request, as a system exception carrying the request
        // context.
        if (_next == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenrfg003",
                "Missing next request delegate.");

        // With no patterns every request passes straight to the next middleware; an empty array
        // takes the first branch but ends the same way.
        if (_options is { Patterns: not null })
        {
            // Order matters: the first pattern whose match, probability draw and active period all
            // approve decides, and later patterns are neither tried nor counted for this request.
            foreach (RequestFilterPattern pattern in _options.Patterns)
            {
                if (MatchesPattern(owner, executionOptions, context, pattern))
                {
                    // Hits and Misses are plain increments on a pattern shared by all requests, so
                    // concurrent requests can lose counts; the figures are for reporting only.
                    pattern.Hits++;

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Filter request on {pattern.PatternCode}: {pattern.Hits:N0} hits, {pattern.Misses} misses since {pattern.CreationDateUtc}.",
                        "itgenrfg013",
                        LoggingLevel.Debug,
                        chapter: pattern.PatternCode,
                        elapsedMilliseconds: null,
                        amount: pattern.Hits,
                        tags: LoggingTags.HttpRequestFiltering);

                    // The answer is written here and the pipeline ends, so no later middleware or
                    // endpoint sees a filtered request.
                    await AnswerBlockedRequestAsync(owner, executionOptions, context, pattern);
                    return;
                }

                // A miss is counted whenever this pattern did not filter, including a regex match
                // that lost the random draw or fell outside the active period, not only when the
                // regex failed.
                pattern.Misses++;
            }

            // Reached only when every pattern declined; each one has then counted one miss for
            // this request.
            await _next(context);
        }
        else
            await _next(context);
    }

    /// <summary>
    /// Returns <code>true</code> when the pattern matches one of the selected request properties (path, IP address, or user agent) and the active
    /// time range and random draw approve the filter action.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="context"></param>
    /// <param name="pattern"></param>
    /// <returns></returns>
    private bool MatchesPattern(GlobalState owner, ExecutionOptions executionOptions, HttpContext context, RequestFilterPattern pattern)
    {
        if (pattern == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenrfg011",
                "Missing filter pattern.");

        if (context == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenrfg012",
                "Missing HTTP context.");

        // Mode is a flag set, so one pattern can test several request properties with the same
        // regex.
        bool matchOnPath = (pattern.Mode & RequestFilterPatternMode.UrlPath) == RequestFilterPatternMode.UrlPath;
        bool matchOnIpAddress = (pattern.Mode & RequestFilterPatternMode.IpAddress) == RequestFilterPatternMode.IpAddress;
        bool matchOnUserAgent = (pattern.Mode & RequestFilterPatternMode.UserAgent) == RequestFilterPatternMode.UserAgent;
        string? matched = null;

        // Properties are tried in the fixed order path, IP address, user agent; the first that
        // matches is the one reported, and the rest are skipped.
        if (matchOnPath && pattern.Pattern.IsMatch(context.Request.Path))
        {
            matched = $"request path '{context.Request.Path}'";

            DraritixTrace.WriteLine(owner, executionOptions,
                $"Matched request on path '{context.Request.Path}' using pattern '{pattern.PatternCode}'.",
                "itgenrfg005",
                LoggingLevel.Debug,
                chapter: pattern.PatternCode,
                elapsedMilliseconds: null,
                amount: null,
                tags: LoggingTags.HttpRequestFiltering);
        }

        if (matched == null)
        {
            string? remoteIp = executionOptions.GuiExternalIpV6Address is { } remoteAddress
                ? (remoteAddress.IsIPv4MappedToIPv6 ? remoteAddress.MapToIPv4() : remoteAddress).ToString()
                : null;

            // A missing or empty address or user agent never matches, even when the regex would
            // accept an empty string.
            if (matchOnIpAddress && !string.IsNullOrEmpty(remoteIp) && pattern.Pattern.IsMatch(remoteIp))
            {
                matched = $"remote IP address '{remoteIp}:{executionOptions.GuiExternalIpV6Port}'";

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Matched request on IP address '{remoteIp}:{executionOptions.GuiExternalIpV6Port}' using pattern '{pattern.PatternCode}'.",
                    "itgenrfg006",
                    LoggingLevel.Debug,
                    chapter: pattern.PatternCode,
                    elapsedMilliseconds: null,
                    amount: null,
                    tags: LoggingTags.HttpRequestFiltering);
            }
        }

        if (matched == null)
        {
            string? userAgent = executionOptions.CallerClientIdentifier;

            if (matchOnUserAgent && !string.IsNullOrEmpty(userAgent) && pattern.Pattern.IsMatch(userAgent))
            {
                matched = $"user agent '{userAgent}'";

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Matched request on user agent '{userAgent}' using pattern '{pattern.PatternCode}'.",
                    "itgenrfg007",
                    LoggingLevel.Debug,
                    chapter: pattern.PatternCode,
                    elapsedMilliseconds: null,
                    amount: null,
                    tags: LoggingTags.HttpRequestFiltering);
            }
        }

        // Without a regex match, neither the random draw nor the period check runs, so
        // Random.Shared is not consumed for unmatched requests.
        if (matched == null)
            return false;

        bool meetsProbability;
        string probabilityDetails;

        // Values of 1 or more and 0 or less skip the draw so that always and never are exact;
        // SetFromConfig already clamps into that range.
        if (pattern.Probability >= 1)
        {
            meetsProbability = true;
            probabilityDetails = "probability 100%";
        }
        else if (pattern.Probability <= 0)
        {
            meetsProbability = false;
            probabilityDetails = "probability 0%";
        }
        else
        {
            // NextDouble lies in [0, 1), so with probability 0.25 a draw of 0.2 filters and 0.3
            // lets the request through, about one in four matches filtered.
            decimal random = (decimal) Random.Shared.NextDouble();

            meetsProbability = random <= pattern.Probability;
            probabilityDetails = $"probability {random * 100:N1}% <= {pattern.Probability * 100:N1}%";
        }

        if (meetsProbability)
        {
            // The period is checked only after a successful draw, so an inactive pattern still
            // uses a draw and is then logged as inactive.
            DateTime now = DateTime.UtcNow;

            // Both bounds are exclusive: a request at exactly DateStartUtc or DateEndUtc is
            // outside the period.
            bool isActive = (pattern.DateStartUtc == null || now > pattern.DateStartUtc) && 
                            (pattern.DateEndUtc   == null || now < pattern.DateEndUtc);

            if (isActive)
            {
                // The message code reports which bounds were set: 008 none, 014 only start, 015
                // only end, 016 both.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Match on '{pattern.PatternCode}' since rule in active period and random meets probability threshold: {probabilityDetails}.",
                    pattern.DateStartUtc == null && pattern.DateEndUtc == null ? "itgenrfg008" :
                        pattern.DateStartUtc != null && pattern.DateEndUtc == null ? "itgenrfg014" :
                        pattern.DateStartUtc == null && pattern.DateEndUtc != null ? "itgenrfg015" :
                                                                                     "itgenrfg016",
                    LoggingLevel.Debug,
                    chapter: pattern.PatternCode,
                    elapsedMilliseconds: null,
                    amount: null,
                    tags: LoggingTags.HttpRequestFiltering);

                return true;
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"No match on '{pattern.PatternCode}' since rule inactive although random meets probability threshold: {probabilityDetails}.",
                    "itgenrfg010",
                    LoggingLevel.Debug,
                    chapter: pattern.PatternCode,
                    elapsedMilliseconds: null,
                    amount: null,
                    tags: LoggingTags.HttpRequestFiltering);
            }
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                $"No match on '{pattern.PatternCode}' since random does not meet probability threshold: {probabilityDetails}.",
                "itgenrfg009",
                LoggingLevel.Debug,
                chapter: pattern.PatternCode,
                elapsedMilliseconds: null,
                amount: null,
                tags: LoggingTags.HttpRequestFiltering);
        }

        return false;
    }

    /// <summary>
    /// Returns a JSON answer for the filtered request, echoing the trace identifier and the
    /// message of the matched pattern.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="context"></param>
    /// <param name="pattern"></param>
    private async Task AnswerBlockedRequestAsync(GlobalState owner, ExecutionOptions executionOptions, HttpContext context, RequestFilterPattern pattern)
    {
        // The same fallback code goes into the refusal record and the answer, so both can be
        // correlated.
        string messageCode = pattern.MessageCode ?? "itgenrfg004";

        RequestRefusal.Set(context, "filter", pattern.PatternCode, messageCode);

        string messageText = pattern.MessageText ?? "Request filtered.";

        BlockedRequestResponse answer = new BlockedRequestResponse(owner, executionOptions,
            messageCode: messageCode,
            messageText: messageText,
            nowUtc: DateTime.UtcNow,
            requestId: context.TraceIdentifier);

        // Without a configured status the response's current status is kept, which is usually
        // still 200 at this point, so a refusal could go out as success.
        int statusCode = pattern.HttpStatusCode.HasValue ? (int) pattern.HttpStatusCode.Value : context.Response.StatusCode;

        System.Text.Json.JsonSerializerOptions json = AspNetCoreHelper.GetDefaultJsonSerializerOptions(owner, executionOptions);

        ErrorAnswer errorAnswer = ErrorAnswer.FromStatus(owner, executionOptions, context, statusCode, messageCode, messageText, null);

        // The body is serialized with System.Text.Json under the shared defaults and replaces
        // whatever body the error answer built from the status.
        errorAnswer.JsonBody = System.Text.Json.JsonSerializer.Serialize(answer, json);

        await ErrorAnswerWriter.WriteAsync(owner, executionOptions, context, errorAnswer);
    }      
}
