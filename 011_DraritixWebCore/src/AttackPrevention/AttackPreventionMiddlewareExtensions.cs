/*
 * Registers AttackPreventionMiddleware in the ASP.NET Core pipeline, either with default options
 * or with options a caller adjusts through a callback. Each overload first builds a GlobalState
 * and default ExecutionOptions, so its null checks can throw DraritixSystemException with a
 * distinct code.
 */
using System;
using Microsoft.AspNetCore.Builder;
using Draritix.Basics;

namespace Draritix.Web.Core.AttackPrevention;

/// <summary>
/// Extension methods on <see cref="IApplicationBuilder"/>.
/// </summary>
public static class AttackPreventionMiddlewareExtensions
{
    public static IApplicationBuilder UseDraritixAttackPrevention(this IApplicationBuilder app)
    {
        GlobalState gs = GlobalState.ForMethod(nameof(UseDraritixAttackPrevention));
        ExecutionOptions eo = AspNetCoreHelper.GetDefaultExecutionOptions(gs);

        if (app is null)
        {
            throw new DraritixSystemException(gs, eo, "itgenack001", $"Missing application builder.");
        }

        // The new options instance is passed to the middleware as is, so the defaults apply: block
        // after 10 hits, for 15 minutes.
        return app.UseMiddleware<AttackPreventionMiddleware>(new AttackPreventionMiddlewareOptions());
    }

    /// <summary>
    /// Variant with custom <see cref="AttackPreventionMiddlewareOptions"/>.
    /// </summary>
    public static IApplicationBuilder UseDraritixAttackPrevention(
        this IApplicationBuilder app,
        Action<AttackPreventionMiddlewareOptions> configure)
    {
        GlobalState gs = GlobalState.ForMethod(nameof(UseDraritixAttackPrevention));
        ExecutionOptions eo = AspNetCoreHelper.GetDefaultExecutionOptions(gs);

        if (app is null)
        {
            throw new DraritixSystemException(gs, eo, "itgenack002", $"Missing application builder.");
        }

        if (configure is null)
        {
            throw new DraritixSystemException(gs, eo, "itgenack003", $"Missing configure.");
        }

        AttackPreventionMiddlewareOptions options = new AttackPreventionMiddlewareOptions();
        // The callback runs once, before registration, so paths it adds are in place when
        // UseMiddleware receives the options.
        configure(options);

        return app.UseMiddleware<AttackPreventionMiddleware>(options);
    }
}
