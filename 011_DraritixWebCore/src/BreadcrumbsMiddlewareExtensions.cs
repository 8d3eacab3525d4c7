using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core;

/// <summary>
/// Despite the name, these methods only register services and add no middleware to the pipeline.
/// </summary>
public static class BreadcrumbsMiddlewareExtensions
{
    /// <summary>
    /// Adds the breadcrumb service.
    /// </summary>
    /// <param name="services">The collection of services.</param>
    /// <returns>The service collection.</returns>
    public static IServiceCollection AddBreadcrumbs(this IServiceCollection services)
    {
        BreadcrumbsOptions options = new BreadcrumbsOptions();

        // The options object is created once, outside the factory, so the singleton always
        // receives that same instance.
        services.AddSingleton<IBreadcrumbs>((a) => new BreadcrumbManager(options));

        return services;
    }

    /// <summary>
    /// Adds the breadcrumb service.
    /// </summary>
    /// <param name="services">The collection of services.</param>
    /// <param name="configure">Configuration options for <see cref="BreadcrumbsOptions"/>.</param>
    /// <returns>The service collection.</returns>
    public static IServiceCollection AddBreadcrumbs(this IServiceCollection services, Action<BreadcrumbsOptions> configure)
    {
        // A fresh options object per call; calling AddBreadcrumbs twice registers two singletons,
        // and the last registration wins for resolution.
        BreadcrumbsOptions options = new BreadcrumbsOptions();

        // If configure is not null, then invoke with options.
        if (configure != null)
        {
            // Configure runs immediately at registration time, not lazily when the service is
            // first resolved; a null delegate leaves the defaults.
            configure(options);
        }

        services.AddSingleton<IBreadcrumbs>((a) => new BreadcrumbManager(options));

        return services;
    }
}
