using Draritix.Basics;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Draritix.Web.Core;

/// <summary>
/// Middleware for request throttling in Draritix services.
/// </summary>
public static class DraritixRequestThrottlingMiddlewareExtensions
{
    /// <summary>
    /// Add Draritix request throttling support for application requests.
    /// </summary>
    /// <param name="app">App builder</param>
    /// <returns>Configured app builder with throttling support.</returns>
	public static IApplicationBuilder UseDraritixRequestThrottling(this IApplicationBuilder app)
	{
		var owner = GlobalState.ForMethod();
		var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner);
		// app is dereferenced here before its null check, so a null app fails with a
		// NullReferenceException instead.
		IHttpContextAccessor httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();
		// Replaces the options above with ones that include the current HttpContext, which may be
		// null at startup.
		executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, httpContextAccessor.HttpContext);

		if (app is null)
		{
			throw new DraritixSystemException(
				owner,
				executionOptions,
				"itgentmm001",
				"Missing application builder.");
		}

		// Default options hold an empty throttle list, so requests pass through without any
		// throttling.
		app!.UseMiddleware<DraritixRequestThrottlingMiddleware>(new DraritixRequestThrottlingMiddlewareOptions());

		return app;
	}

    /// <summary>
    /// Add Draritix request throttling support for application requests.
    /// </summary>
    /// <param name="app">App builder</param>
    /// <param name="configure">Configuration delegate for request throttling options.</param>
    /// <returns>Configured app builder with throttling support.</returns>
	public static IApplicationBuilder UseDraritixRequestThrottling(
		this IApplicationBuilder app,
		Action<DraritixRequestThrottlingMiddlewareOptions> configure)
    {
		var owner = GlobalState.ForMethod();
		var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner);
		IHttpContextAccessor httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();
		executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, httpContextAccessor.HttpContext);

		if (app is null)
		{
			throw new DraritixSystemException(
				owner, 
				executionOptions,
				"itgentmm002",
				"Missing application builder.");
		}

		if (configure is null)
		{
			throw new DraritixSystemException(
				owner,
				executionOptions,
				"itgentmm003",
				"Missing configure.");
		}

		var options = new DraritixRequestThrottlingMiddlewareOptions();
		// The options are filled before registration; later changes to the same object still reach
		// the middleware, which keeps the reference.
		configure(options);

		app!.UseMiddleware<DraritixRequestThrottlingMiddleware>(options);

		return app;
	}
}
