using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;

#nullable enable

namespace Draritix.Cloud.Shared.Waypoint
{
  /// <summary>
  /// Services to start Draritix Waypoint.
  /// </summary>
  public static class WaypointServiceExtensions
  {
    /// <summary>
    /// Configure and validate Draritix Waypoint.
    /// </summary>
    /// <param name="services">         Service collection. </param>
    /// <param name="owner">            Owner.</param>
    /// <param name="executionOptions"> Execution Options. </param>
    /// <param name="configuration">    Application configuration. </param>
    /// <returns>The settings, also validated when switched off.</returns>
    /// <exception cref="DraritixSystemException">When the configuration is switched on but incomplete.</exception>
    public static WaypointConfig AddDraritixWaypoint(
      this IServiceCollection services,
      GlobalState owner,
      ExecutionOptions executionOptions,
      IConfiguration configuration)
    {
      // Bound twice: Configure serves IOptionsMonitor at request time, while the local copy
      // validates at startup.
      var section = configuration.GetSection(WaypointConfig.SectionName);

      services.Configure<WaypointConfig>(section);

      var config = new WaypointConfig();
      section.Bind(config);

      // Throws during start-up, so a broken configuration stops the site before any visitor sees
      // it.
      config.Validate(owner, executionOptions);

      // The secret is left out of the trace; the application key is public.
      DraritixTrace.WriteLine(owner, executionOptions, $"Draritix Waypoint is {(config.Enabled ? "switched on" : "switched off")}, host '{config.HostDefaulted}', application key '{config.ApplicationKey}'.", "itgenwpi008", LoggingLevel.Info);

      return config;
    }

    /// <summary>
    /// Extend the Content Security Policy with the origin of Draritix Waypoint, so that a site with a strict
    /// policy does not refuse the loader, its styles, images and requests to the intelligence service.
    /// </summary>
    /// <param name="app">  Application being built. </param>
    /// <returns>The application.</returns>
    public static IApplicationBuilder UseDraritixWaypointContentSecurityPolicy(
      this IApplicationBuilder app)
    {
      return app.Use(
        async (context, next) =>
        {
          // OnStarting runs after later middleware set their headers, so policies added downstream
          // are extended too.
          context.Response.OnStarting(
            () =>
            {
              // Read per response, so a configuration reload takes effect without a restart;
              // unusable settings leave headers untouched.
              var config = context.RequestServices.GetService<IOptionsMonitor<WaypointConfig>>()?.CurrentValue;

              // Only existing policies are extended; no header is added when the response has
              // none.
              if (config is { IsUsable: true } && context.Response.Headers.TryGetValue(HeaderNames.ContentSecurityPolicy, out StringValues policies))
              {
                var source = config.ContentSecurityPolicySource!;

                // Each header value is extended separately, since several policies all must allow
                // the origin.
                context.Response.Headers[HeaderNames.ContentSecurityPolicy] =
                  new StringValues(
                    System.Linq.Enumerable.ToArray(
                      System.Linq.Enumerable.Select(policies, policy => WaypointContentSecurityPolicy.Extend(policy, source))));
              }

              return Task.CompletedTask;
            });

          await next();
        });
    }
  }
}
