/*
 * Sets up Elastic APM for a web host and decides, per request, whether to trace it. ConfigureWeb
 * applies the basic configuration first and then ensures the identity listener.
 * ShouldAddTransactionForUrl returns true only when routing produced a controller value.
 */
using Draritix.Basics;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core;

/// <summary>
/// Methods that simplify using Elastic APM.
/// </summary>
public static class ElasticApmUtility
{
    public static void ConfigureWeb(GlobalState owner, ExecutionOptions executionOptions, ElasticApmConfig elasticApmConfig, IServiceCollection services)
    {
        ElasticApmBasicUtility.Configure(owner, executionOptions, elasticApmConfig);

        TraceActivity.EnsureIdentityListener(owner, executionOptions);
    }

    public static bool ShouldAddTransactionForUrl(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
    {
        var controllerName = DataBasicUtility.ConvertToString(owner, executionOptions, httpContext.Request.RouteValues["controller"]);
        DataBasicUtility.ConvertToString(owner, executionOptions, httpContext.Request.RouteValues["action"]);

        // Without a controller route value the transaction filter starts no transaction, unless
        // the request carried a traceparent header.
        if (controllerName == null)
        {
            return false;
        }

        return true;
    }
}
