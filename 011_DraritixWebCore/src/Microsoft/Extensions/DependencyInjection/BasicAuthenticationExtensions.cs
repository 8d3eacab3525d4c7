using System;
using Draritix.Web.Core.Authentication.Basic;
using Microsoft.AspNetCore.Authentication;
namespace Microsoft.Extensions.DependencyInjection;

/// <summary> Basic authentication extensions on authentication builder. </summary>
public static class BasicAuthenticationExtensions
{
    /// <summary> Adds basic authentication. </summary>
    /// <param name="builder">Authentication builder.</param>
    /// <returns> Authentication builder. </returns>
    public static AuthenticationBuilder AddBasicAuthentication(this AuthenticationBuilder builder)
    {
        // Every overload without a scheme name registers under "Basic", so challenges and
        // authorization policies must name that exact string. Registering a second scheme with the
        // same name makes the host throw.
        return builder.AddBasicAuthentication("Basic");
    }

    /// <summary> Adds basic authentication. </summary>
    /// <param name="builder"> Authentication builder. </param>
    /// <param name="authenticationScheme">Authentication scheme to bind options to.</param>
    /// <returns> Authentication builder. </returns>
    public static AuthenticationBuilder AddBasicAuthentication(this AuthenticationBuilder builder, string authenticationScheme)
    {
        // A null delegate means no configuration runs for this scheme; the options keep their
        // defaults.
        return builder.AddBasicAuthentication(authenticationScheme, null);
    }

    /// <summary> Adds basic authentication. </summary>
    /// <param name="builder">Authentication builder.</param>
    /// <param name="configureOptions">A delegate to configure the basic authentication options.</param>
    /// <returns> Authentication builder. </returns>
    public static AuthenticationBuilder AddBasicAuthentication(this AuthenticationBuilder builder, Action<BasicAuthenticationOptions>? configureOptions)
    {
        // Uses the same "Basic" name as the parameterless overload; change both together or they
        // register different schemes.
        return builder.AddBasicAuthentication("Basic", configureOptions);
    }

    /// <summary> Adds basic authentication. </summary>
    /// <param name="builder">Authentication builder. </param>
    /// <param name="authenticationScheme">Authentication scheme to bind options to.</param>
    /// <param name="configureOptions">A delegate to configure the basic authentication options.</param>
    /// <returns> Authentication builder. </returns>
    public static AuthenticationBuilder AddBasicAuthentication(this AuthenticationBuilder builder, string authenticationScheme, Action<BasicAuthenticationOptions>? configureOptions)
    {
        // Every overload ends here. The options are bound to the scheme name, so each scheme
        // registered this way keeps its own BasicAuthenticationOptions.
        return builder
            .AddScheme<BasicAuthenticationOptions, BasicAuthenticationHandler>(authenticationScheme, configureOptions);
    }
}
