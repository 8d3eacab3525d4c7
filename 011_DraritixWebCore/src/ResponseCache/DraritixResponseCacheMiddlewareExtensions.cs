using Draritix.Basics;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

using System.Diagnostics.CodeAnalysis;


namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Extensions on <see cref="IApplicationBuilder" /> for adding <see cref="DraritixResponseCacheMiddleware" />
/// to the application pipeline.
/// </summary>
public static class DraritixResponseCacheMiddlewareExtensions
{
  /// <summary>
  /// Adds the <see cref="DraritixResponseCacheMiddleware" /> middleware to the specified
  /// <see cref="IApplicationBuilder" />, which instructs Draritix to cache responses.
  /// </summary>
  /// <param name="app">The <see cref="IApplicationBuilder" />.</param>
  /// <returns>A reference to the <paramref name="app" /> after the operation has completed.</returns>
  public static IApplicationBuilder UseDraritixResponseCache(
    this IApplicationBuilder app)
  {
    // Trace owner for this call; it tags both the trace line and any exception raised below.
    var ownerForTrace = GlobalState.ForMethod();

    // These first options are built without a request context and are replaced once the accessor
    // has been resolved.
    var executionOptions =
      AspNetCoreHelper.GetDefaultExecutionOptions(
        ownerForTrace);

    // GetRequiredService throws if IHttpContextAccessor is not registered, so the host must
    // register it before building this pipeline.
    var httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

    // At pipeline build time there is normally no active request, so HttpContext is usually null
    // here.
    executionOptions =
      AspNetCoreHelper.GetDefaultExecutionOptions(
        ownerForTrace
        , httpContextAccessor.HttpContext
      );

    DraritixTrace.WriteLine(
      ownerForTrace
      , executionOptions
      , "Active response cache V2 algorithm."
      , "itgenire095"
    );

    if (app == null)
    {
      throw new DraritixSystemException(
        ownerForTrace
        , executionOptions
        , "itgenire087"
        , "Missing application builder."
      );
    }

    // Default options leave OnBegin, OnCompleted, the cache directory and the analysis user list
    // all null.
    return app.UseMiddleware<DraritixResponseCacheMiddleware>(
      new DraritixResponseCacheMiddlewareOptions()
    );
  }

  /// <summary>
  /// Adds the <see cref="DraritixResponseCacheMiddleware" /> middleware to the specified
  /// <see cref="IApplicationBuilder" />, which instructs Draritix to cache responses.
  /// </summary>
  /// <param name="app">The <see cref="IApplicationBuilder" />.</param>
  /// <param name="configure">A delegate to configure the <see cref="DraritixResponseCacheMiddleware" />.</param>
  /// <returns>A reference to the <paramref name="app" /> after the operation has completed.</returns>
  public static IApplicationBuilder UseDraritixResponseCache(
    this IApplicationBuilder app,
    Action<DraritixResponseCacheMiddlewareOptions> configure
  )
  {
    // Trace owner for this call; it tags both the trace line and any exception raised below.
    var ownerForTrace = GlobalState.ForMethod();

    var executionOptions =
      AspNetCoreHelper.GetDefaultExecutionOptions(
        ownerForTrace);

    var httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

    executionOptions =
      AspNetCoreHelper.GetDefaultExecutionOptions(
        ownerForTrace
        , httpContextAccessor.HttpContext
      );

    DraritixTrace.WriteLine(
      ownerForTrace
      , executionOptions
      , "Active response cache V2 algorithm."
      , "itgenire132"
    );

    if (app == null)
    {
      throw new DraritixSystemException(
        ownerForTrace
        , executionOptions
        , "itgenire088"
        , "Missing application builder."
      );
    }

    if (configure == null)
    {
      throw new DraritixSystemException(
        ownerForTrace
        , executionOptions
        , "itgenire089"
        , "Missing configure."
      );
    }

    // A single options instance is built once, when the pipeline is assembled, and the middleware
    // then uses it for every request.
    var options = new DraritixResponseCacheMiddlewareOptions();
    // The delegate runs exactly once, before the middleware is added, so changes made to the
    // options later are never seen by it.
    configure(options);

    return app.UseMiddleware<DraritixResponseCacheMiddleware>(options);
  }

  /// <summary>
  /// Registers the response cache service as a scoped <see cref="IDraritixResponseCache" />.
  /// </summary>
  /// <param name="services">The service collection.</param>
  /// <returns>A reference to the <paramref name="services" /> after the operation has completed.</returns>
  public static IServiceCollection AddDraritixResponseCache(
    this IServiceCollection services)
  {
    // A scoped lifetime gives each request its own instance, so additional properties and the
    // result never carry over from one request to the next.
    services.AddScoped<IDraritixResponseCache, DraritixResponseCacheService>();

    return services;
  }
}
