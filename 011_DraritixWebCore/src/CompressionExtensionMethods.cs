using System.Linq;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.AspNetCore.ResponseCompression;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core;

/// <summary>
/// Methods for compression.
/// </summary>
public static class CompressionExtensionMethods
{
    /// <summary>
    /// Adds default compression using Brotli and Gzip, also over HTTPS.
    /// </summary>
    /// <param name="services">The collection of services.</param>
    /// <returns>The service collection.</returns>
    public static IServiceCollection AddDefaultCompression(this IServiceCollection services)
    {
        // AddResponseCompression only registers the services; the app must still call
        // UseResponseCompression for responses to be compressed.
        return services.AddResponseCompression(options =>
                {
                    // Compression over HTTPS is off by default because compressing secrets
                    // alongside attacker-influenced content can leak them; turning it on accepts
                    // that for all these types.
                    options.EnableForHttps = true;

                    // Providers are tried in the order added, so Brotli is preferred over Gzip
                    // when the client accepts both.
                    options.Providers.Add<BrotliCompressionProvider>();
                    options.Providers.Add<GzipCompressionProvider>();

                    // Extends rather than replaces the default type list; SVG is text and woff2 is
                    // listed so it is matched as well.
                    options.MimeTypes =
                        ResponseCompressionDefaults.MimeTypes.Concat(
                            new[]
                            {
                                "image/svg+xml",
                                "font/woff2"
                            });
                }
            );
    }
}
