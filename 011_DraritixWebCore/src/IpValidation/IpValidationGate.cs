using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Web.Core.Refusals;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

using Newtonsoft.Json;

using ValidateResponse = Draritix.Basics.ValidateResponse;

namespace Draritix.Web.Core.IpValidation;

/// <summary>
/// Rejects connections from IP addresses the configuration does not accept.
/// </summary>
/// <remarks>
/// Skipped: the service load limiter's exempt paths, re-executed error pages,
/// static assets and whatever the caller marks exempt. A refusal that concerns
/// the validation itself rather than the address still serves the content,
/// with a trace warning.
/// </remarks>
/// <see cref="IpValidationFlow"/>
/// <see cref="ServiceLoadLimiter"/>
public static class IpValidationGate
{
    /// <summary>
    /// Count of requests served after a technical refusal; it also throttles the warning trace.
    /// </summary>
    private static long _publicContentAfterTechnicalRefusal;

    /// <summary>
    /// Adds the gate to the pipeline: validates the IP address of every
    /// request that is not skipped and writes a refusal when it is not
    /// accepted.
    /// </summary>
    public static IApplicationBuilder UseIpValidationGate(
        this IApplicationBuilder app,
        string callContextCode,
        Func<HttpContext, bool>? isExempt = null,
        IHostEnvironment? env = null)
    {
        return app.Use(async (context, next) =>
        {
            // Skipped and exempt requests go on without any IP validation.
            if (IsSkipped(context) ||
                (isExempt != null && isExempt(context)))
            {
                await next(context).ConfigureAwait(false);

                return;
            }

            var owner = GlobalState.ForMethod(nameof(IpValidationGate));

            var executionOptions = ServiceLoadLimiter.GetCheapExecutionOptions(owner, context);

            var refused = await context.ValidateIpAddress(
                owner,
                executionOptions,
                env,
                false,
                true,
                callContextCode,
                null).ConfigureAwait(false);

            // AcceptsInDevelopment always returns false, so in effect only an accepted address
            // reaches next here.
            if (refused.IsIpAddressAccepted ||
                AcceptsInDevelopment(owner, executionOptions, env, refused, callContextCode))
            {
                await next(context).ConfigureAwait(false);

                return;
            }

            // A technical refusal concerns the check, not the address, so the content is still
            // served.
            if (IsTechnicalRefusal(refused.RejectionReasonCode))
            {
                var warnings = Interlocked.Increment(ref _publicContentAfterTechnicalRefusal);

                // Warns on the first occurrence and then on every thousandth, e.g. at 1, 1000 and
                // 2000, so a failing check does not flood the trace.
                if (warnings == 1 || warnings % 1000 == 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Public content served to '{executionOptions.GuiExternalIpV6Address}' despite refusal '{refused.RejectionReasonCode}', which concerns the validation, not the address ({warnings:N0} since start).",
                        "itgenwed121",
                        LoggingLevel.Warning,
                        null,
                        refused.RejectionReasonCode,
                        null,
                        warnings,
                        null, null, null, null, null, null,
                        callContextCode);
                }

                await next(context).ConfigureAwait(false);

                return;
            }

            await WriteRefusalAsync(context, owner, executionOptions, refused).ConfigureAwait(false);
        });
    }

    /// <summary>
    /// Whether the refusal describes the validation rather than the
    /// connection: the technical refusals of IpValidationCacheLifetimes, plus
    /// two spam list codes.
    /// </summary>
    private static bool IsTechnicalRefusal(string reasonCode)
    {
        return IpValidationCacheLifetimes.IsTechnicalRefusal(reasonCode) ||
            reasonCode == "itgenscr245" || reasonCode == "itgenscr246";
    }

    /// <summary>
    /// Static content needs no IP validation.
    /// </summary>
    private static readonly HashSet<string> StaticAssetExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        ".css", ".js", ".mjs", ".map",
        ".png", ".jpg", ".jpeg", ".gif", ".svg", ".ico", ".webp", ".avif",
        ".woff", ".woff2", ".ttf", ".eot", ".otf"
    };

    /// <summary>
    /// Whether the path ends in a static asset extension.
    /// </summary>
    public static bool IsStaticAsset(PathString path)
    {
        // The extension comparison ignores case, so a path ending in ".PNG" is skipped as well.
        // Paths without an extension are never treated as static.
        return path.HasValue && StaticAssetExtensions.Contains(Path.GetExtension(path.Value));
    }

    /// <summary>
    /// Whether this request is the re-execution of an error page rather than
    /// the original request, which is the only thing that may be refused.
    /// </summary>
    public static bool IsReExecutedErrorPage(HttpContext context)
    {
        // Presence of either re-execution feature marks the re-execution.
        return context.Features.Get<IStatusCodeReExecuteFeature>() != null ||
               context.Features.Get<IExceptionHandlerPathFeature>() != null;
    }

    /// <summary>
    /// Whether the request needs no IP validation: an exempt path, a
    /// re-executed error page or a static asset.
    /// </summary>
    public static bool IsSkipped(HttpContext context)
    {
        // The service load limiter's exemptions are honoured here, so paths it exempts are not
        // checked a second time by this gate.
        return ServiceLoadLimiter.IsExempt(context.Request.Path) ||
               IsReExecutedErrorPage(context) ||
               IsStaticAsset(context.Request.Path);
    }

    /// <summary>
    /// Whether a refusal is nevertheless served in Development. Never.
    /// </summary>
    public static bool AcceptsInDevelopment(
        GlobalState owner, ExecutionOptions executionOptions, IHostEnvironment? env, ValidateResponse refused, string? callContextCode)
    {
        return false;
    }

    /// <summary>
    /// Whether a refusal is waived in Development. Never.
    /// </summary>
    public static bool IsRefusalWaivedInDevelopment(
        GlobalState owner, ExecutionOptions executionOptions, IHostEnvironment? env)
    {
        return false;
    }

    /// <summary>
    /// Records the refusal on the context and then writes a problem response with the status,
    /// message code, retry delay, message and hint of the IP refusal.
    /// </summary>
    public static async Task WriteRefusalAsync(HttpContext context, GlobalState owner, ExecutionOptions executionOptions, ValidateResponse refused)
    {
        var refusal = await refused.GetIpRefusalAsync(owner, executionOptions, context).ConfigureAwait(false);

        // The refusal is recorded on the context before the response is written.
        RequestRefusal.Set(context, "ip_range", "ip_validation", refusal.MessageCode);

        await ServiceLoadLimiter.WriteIpRefusalAsync(
            context,
            owner,
            executionOptions,
            refusal.StatusCode,
            refusal.MessageCode,
            refusal.RetryAfterSec,
            refusal.Message,
            refusal.Hint).ConfigureAwait(false);
    }
}
