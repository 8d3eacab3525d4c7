using System;

using Draritix.Web.Core.SpamHaus;

using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core.IpValidation;

/// <summary>
/// Options backing for the two validation configurations.
/// </summary>
public class IpValidationOptions
{
    /// <summary>
    /// SpamHaus configuration.
    /// </summary>
    public SpamHausConfig? SpamHaus { get; set; }

    /// <summary>
    /// IP address validation configuration.
    /// </summary>
    public IpValidationConfig? IpValidation { get; set; }
}

/// <summary>
/// Registration of the options.
/// </summary>
public static class IpValidationOptionsExtensions
{
    /// <summary>
    /// Builds <see cref="IpValidationOptions"/>, lets <paramref name="configure"/>
    /// set them and registers them as a singleton.
    /// </summary>
    public static IServiceCollection AddIpValidationOptions(
        this IServiceCollection services,
        Action<IpValidationOptions>? configure)
    {
        // The options are built and configured once, at registration time; the result is a single
        // shared instance.
        var options = new IpValidationOptions();

        configure?.Invoke(options);

        // Every resolution returns this same instance, so changes made to it later are seen by all
        // consumers.
        services.AddSingleton(_ => options);

        return services;
    }
}
