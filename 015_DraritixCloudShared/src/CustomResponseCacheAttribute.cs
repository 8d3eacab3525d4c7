/*
 * Sets HTTP response caching for MVC actions by choosing a named cache profile and turning it into
 * a Cache-Control header before the action runs. The profile comes from two settable names: one
 * for any request, and one that is used instead when the user is authenticated and that name is
 * non-empty. After the action, the same choice is recomputed from the current user, and for public
 * and shared profiles the Set-Cookie header is cleared. An unrecognised or missing profile name
 * throws, so a misconfigured attribute fails the request rather than leaving caching unset.
 */
using System;

using Draritix.Basics;
using Draritix.Web.Core;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Net.Http.Headers;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Caching attribute for {Cloud application}.
/// </summary>
public class CustomResponseCacheAttribute : ActionFilterAttribute
{
    /// <summary>
    /// Profile name used for anonymous requests, and also for authenticated ones when the
    /// authenticated name is null or empty.
    /// </summary>
    private string? _cacheProfileName;
    /// <summary>
    /// Takes effect only for authenticated users and only when non-empty; otherwise it is ignored
    /// in both filter methods.
    /// </summary>
    private string? _cacheProfileNameWhenAuthenticated;

    /// <summary>
    /// Constructor.
    /// </summary>
    public CustomResponseCacheAttribute()
    {
    }

    /// <summary>
    /// The cache profile name e.g. Shared1Day.
    /// </summary>
    public string? CacheProfileName
    {
        get => _cacheProfileName;
        set => _cacheProfileName = value;
    }

    /// <summary>
    /// The cache profile name e.g. Shared1Day when authenticated.
    /// </summary>
    public string? CacheProfileNameWhenAuthenticated
    {
        get => _cacheProfileNameWhenAuthenticated;
        set => _cacheProfileNameWhenAuthenticated = value;
    }

    /// <inheritdoc />
    public override void OnActionExecuting(ActionExecutingContext context)
    {
        // Example: authenticated user, CacheProfileNameWhenAuthenticated "Private1Hour",
        // CacheProfileName "Public1Day" gives "Private1Hour"; an anonymous user gives
        // "Public1Day". If both names are null, null reaches the switch and falls to the default
        // branch.
        var effectiveCacheProfileName = context.HttpContext.User.Identity?.IsAuthenticated == true && !string.IsNullOrEmpty(CacheProfileNameWhenAuthenticated)
            ? CacheProfileNameWhenAuthenticated
            : CacheProfileName;

        // String cases match exactly and case-sensitively, so "shared1day" is rejected; the public
        // and shared names here must stay in step with the list in OnActionExecuted.
        switch (effectiveCacheProfileName)
        {
            case "Shared1Day":
                // Shared profiles set neither public nor private; max-age and s-maxage are 86400
                // seconds (one day), and clients may accept content up to 604800 seconds (seven
                // days) stale.
                context.HttpContext.Response.GetTypedHeaders().CacheControl = new CacheControlHeaderValue()
                {
                    Public = false,
                    Private = false,
                    MaxAge = TimeSpan.FromSeconds(86400),
                    SharedMaxAge = TimeSpan.FromSeconds(86400),
                    MaxStale = true,
                    MaxStaleLimit = TimeSpan.FromSeconds(604800)
                };

                break;

            case "Shared7Day":
                // Same shape as Shared1Day, with a 604800-second lifetime and a 1209600-second
                // stale limit (twice the lifetime).
                context.HttpContext.Response.GetTypedHeaders().CacheControl = new CacheControlHeaderValue()
                {
                    Public = false,
                    Private = false,
                    MaxAge = TimeSpan.FromSeconds(604800),
                    SharedMaxAge = TimeSpan.FromSeconds(604800),
                    MaxStale = true,
                    MaxStaleLimit = TimeSpan.FromSeconds(1209600)
                };

                break;

            case "Shared30Day":
                // Thirty days is 2592000 seconds; the stale limit of 3888000 seconds is one and a
                // half times that.
                context.HttpContext.Response.GetTypedHeaders().CacheControl = new CacheControlHeaderValue()
                {
                    Public = false,
                    Private = false,
                    MaxAge = TimeSpan.FromSeconds(2592000),
                    SharedMaxAge = TimeSpan.FromSeconds(2592000),
                    MaxStale = true,
                    MaxStaleLimit = TimeSpan.FromSeconds(3888000)
                };

                break;

            case "Public1Day":
                // Public profiles mirror the shared ones with the same lifetimes, differing only
                // in emitting the public directive.
                context.HttpContext.Response.GetTypedHeaders().CacheControl = new CacheControlHeaderValue()
                {
                    Public = true,
                    Private = false,
                    MaxAge = TimeSpan.FromSeconds(86400),
                    SharedMaxAge = TimeSpan.FromSeconds(86400),
                    MaxStale = true,
                    MaxStaleLimit = TimeSpan.FromSeconds(604800)
                };

                break;

            case "Public7Day":
                context.HttpContext.Response.GetTypedHeaders().CacheControl = new CacheControlHeaderValue()
                {
                    Public = true,
                    Private = false,
                    MaxAge = TimeSpan.FromSeconds(604800),
                    SharedMaxAge = TimeSpan.FromSeconds(604800),
                    MaxStale = true,
                    MaxStaleLimit = TimeSpan.FromSeconds(1209600)
                };

                break;

            case "Public30Day":
                context.HttpContext.Response.GetTypedHeaders().CacheControl = new CacheControlHeaderValue()
                {
                    Public = true,
                    Private = false,
                    MaxAge = TimeSpan.FromSeconds(2592000),
                    SharedMaxAge = TimeSpan.FromSeconds(2592000),
                    MaxStale = true,
                    MaxStaleLimit = TimeSpan.FromSeconds(3888000)
                };

                break;

            case "Private1Day":
                // Private profiles leave out s-maxage, and their stale limit is twice max-age:
                // 86400 gives 172800.
                context.HttpContext.Response.GetTypedHeaders().CacheControl = new CacheControlHeaderValue()
                {
                    Public = false,
                    Private = true,
                    MaxAge = TimeSpan.FromSeconds(86400),
                    MaxStale = true,
                    MaxStaleLimit = TimeSpan.FromSeconds(172800)
                };

                break;

            case "Private1Hour":
                // One hour is 3600 seconds, so the stale limit is 7200.
                context.HttpContext.Response.GetTypedHeaders().CacheControl = new CacheControlHeaderValue()
                {
                    Public = false,
                    Private = true,
                    MaxAge = TimeSpan.FromSeconds(3600),
                    MaxStale = true,
                    MaxStaleLimit = TimeSpan.FromSeconds(7200)
                };

                break;

            case "NoCache":
                // Combines no-cache, no-store and private so that no cache keeps the response.
                context.HttpContext.Response.GetTypedHeaders().CacheControl = new CacheControlHeaderValue()
                {
                    NoCache = true,
                    NoStore = true,
                    Private = true
                }
                    ;

                break;

            default:
                // Reached for null, empty or misspelled names; throwing here means the base call
                // below and the action itself are skipped.
                var owner = GlobalState.ForMethod(nameof(OnActionExecuting));
                var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, context.HttpContext, nameof(OnActionExecuting));

                throw new DraritixSystemException(
                    owner, executionOptions,
                    errorMessage: $"Unsupported cache profile '{effectiveCacheProfileName}'.",
                    validationCode: "itgencre001");
        }

        // Runs only after a header has been set, so every action that executes has an explicit
        // Cache-Control value.
        base.OnActionExecuting(context);
    }

    /// <inheritdoc />
    public override void OnActionExecuted(ActionExecutedContext context)
    {
        // This checks the same profile that OnActionExecuting applied, so cookies are
        // stripped only when that profile is cacheable.
        var profile = context.HttpContext.User.Identity?.IsAuthenticated == true && !string.IsNullOrEmpty(CacheProfileNameWhenAuthenticated)
            ? CacheProfileNameWhenAuthenticated
            : CacheProfileName;

        // Stop Rackspace Proxy Network switching to non-cacheable and on to cacheable.
        if (profile == "Public1Day" ||
            profile == "Public7Day" ||
            profile == "Public30Day" ||
            profile == "Shared1Day" ||
            profile == "Shared7Day" ||
            profile == "Shared30Day")
        {
            // Assigning the default StringValues empties Set-Cookie, so a cookie issued for one
            // user is not stored with a response that caches may serve to others.
            context.HttpContext.Response.Headers[HeaderNames.SetCookie] = default;
        }

        // Runs for every profile, including private and no-cache ones, whose cookies are left
        // untouched.
        base.OnActionExecuted(context);
    }
}
