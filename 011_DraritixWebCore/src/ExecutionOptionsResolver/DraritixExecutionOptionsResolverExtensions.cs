/*
 * Registers the resolver with dependency injection, letting the caller fill a fresh options object
 * before one shared resolver instance is built from it.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Draritix.Web.Core.ExecutionOptionsResolver;

public static class DraritixExecutionOptionsResolverExtensions
{
    /// <summary>
    /// Adds execution resolving using http options.
    /// </summary>
    /// <param name="services" />
    public static IServiceCollection AddDraritixExecutionOptions (
        this IServiceCollection                                 services,
        Action<DraritixExecutionOptionsResolverOptions> configure
    )
    {
        var options = new DraritixExecutionOptionsResolverOptions ();

        // A null configure is allowed and leaves the delegate unset, so the resolver falls back to
        // its defaults.
        configure?.Invoke (options);

        // Singleton: every consumer gets the same resolver, holding this same options object.
        services.AddSingleton<IDraritixExecutionOptionsResolver> (provider => new DraritixExecutionOptionsResolver(options));

        return services;
    }
}
