using System.Text;
using System.Text.RegularExpressions;

using Draritix.Basics;

using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core;

/// <summary>
/// Action filter that adorns Elastic APM activities with "controller names", "action names", "URL's", and "route values"
/// because the controller, action, and route selection are made after the initial
/// HTTP request handler is invoked.
/// </summary>
public class ElasticApmTransactionFilter : IActionFilter
{
    /// <summary>
    /// Called automatically after the controller has selected which action within it to invoke, but
    /// before the action method on the controller has executed.
    /// </summary>
    /// <param name="context">Current context information.</param>
    public void OnActionExecuting(ActionExecutingContext context)
    {
        // Any failure here is only logged, so a tracing problem never fails the user's request.
        var owner = GlobalState.ForAuto();
        var httpContext = context.HttpContext;
        var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, httpContext);

        try
        {
            // A trace parent from an upstream caller forces a transaction even for a request that
            // would not otherwise be traced.
            var traceParentHeader = (string)httpContext.Request.Headers["traceparent"]!;

            var endpoint = httpContext.Features.Get<IEndpointFeature>()?.Endpoint as RouteEndpoint;

            var route = endpoint?.RoutePattern.RawText;

            if (!string.IsNullOrEmpty(route))
            {
                // Remove parameter types, constraints and default values from a route template,
                // for example "{areaName:exists}/{controller=Home}/{action=Index}/{id?}" becomes "{areaName}/{controller}/{action}/{id}".

                route = new Regex(":[^}]+}").Replace(route!, "}");
            }

            string routeValues;

            if (!string.IsNullOrEmpty(route))
            {

                var allRouteValuesBuilder = new StringBuilder(128);

                foreach (var routeValueProducer in httpContext.Request.RouteValues)
                {
                    // Controller and action are already in the route template, so only the
                    // remaining values are joined, for example "5" or "nl.5".
                    if (routeValueProducer.Key == "action" || routeValueProducer.Key == "controller")
                    {
                        continue;
                    }

                    allRouteValuesBuilder.AppendSeparated(routeValueProducer.Value, ".");
                }

                routeValues = allRouteValuesBuilder.ToString();
            }
            else
            {
                // Without a route pattern, the display URL names the transaction and the query
                // values stand in for route values.
                route = httpContext.Request.GetDisplayUrlFromRoot(owner, executionOptions, false);

                // Determine query string values when no route.

                var queryValuesBuilder = new StringBuilder(128);

                foreach (var queryValueProducer in httpContext.Request.Query)
                {
                    queryValuesBuilder.AppendSeparated(queryValueProducer.Value, ".");
                }

                routeValues = queryValuesBuilder.ToString();
            }

            // For example "/Home/Index/" becomes "Home/Index"; a root path trims to empty and is
            // set to "/".
            route = route.Trim('/');

            if (route.Length == 0)
            {
                route = "/";
            }

            TraceActivityScope? transaction;

            if (!String.IsNullOrEmpty(traceParentHeader)
                || ElasticApmUtility.ShouldAddTransactionForUrl(owner, executionOptions, httpContext)
                )
            {
                transaction =
                    executionOptions.StartActivityTransactionLocked(
                        owner,
                        route,
                        routeValues,
                        "request",
                        null,
                        httpContext);

                transaction.SetLabel("requestid", httpContext.TraceIdentifier);
                transaction.SetLabel("poolidentityid", AspNetCoreHelper.GetPoolIdentityId(owner, executionOptions, httpContext.User));
                transaction.SetLabel("http.request.method", httpContext.Request.Method);
                transaction.SetLabel(
                    "http.route",
                    route
                );
            }
            else
            {
                // Don't trace in other cases, e.g., static content.
                transaction = null;
            }

            // The scoped service carries the transaction to OnActionExecuted for this same
            // request; it is cleared to null when not tracing so no earlier value remains.
            var elasticApmTransactionFilterService = httpContext.RequestServices.GetRequiredService<ElasticApmTransactionFilterService>();
            elasticApmTransactionFilterService.Transaction = transaction;
        }
        catch (ObjectDisposedException)
        {
            DraritixTrace.TraceWarning(owner, executionOptions, "Ignoring object disposed exception.", "itgeneam009", null, null, null, null, LoggingTags.ElasticApmTags);
        }
        catch (Exception exception)
        {
            DraritixTrace.TraceWarning(owner, executionOptions, "Ignoring exception: " + exception.ToStringWithData(owner, executionOptions), "itgeneam010", null, null, null, null, LoggingTags.ElasticApmTags);
        }
    }

    /// <summary>
    /// Called asynchronously after the action method, before the action result. Not called if the
    /// request handling is faster than the resulting asynchronous time is returned.
    /// </summary>
    /// <param name="context">Current context information.</param>
    public void OnActionExecuted(ActionExecutedContext context)
    {
        var owner = GlobalState.ForAuto();
        var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);
        var httpContext = context.HttpContext;
        executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, httpContext);

        try
        {
            var elasticApmTransactionFilterService = httpContext.RequestServices.GetRequiredService<ElasticApmTransactionFilterService>();

            if (elasticApmTransactionFilterService.Transaction != null)
            {
                // Passes the exception and whether it was handled, so the transaction outcome
                // reflects how the action ended.
                executionOptions.EndActivityTransactionLocked(owner, elasticApmTransactionFilterService.Transaction, context.Exception, context.ExceptionHandled);

                // Cleared so a second call for the same request cannot end the transaction twice.
                elasticApmTransactionFilterService.Transaction = null;
            }
        }
        catch (ObjectDisposedException)
        {
            DraritixTrace.TraceWarning(owner, executionOptions, "Ignoring object disposed exception.", "itgeneam011", null, null, null, null, LoggingTags.ElasticApmTags);
        }
        catch (Exception exception)
        {
            DraritixTrace.TraceWarning(owner, executionOptions, "Ignoring exception: " + exception.ToStringWithData(owner, executionOptions), "itgeneam012", null, null, null, null, LoggingTags.ElasticApmTags);
        }
    }
}
