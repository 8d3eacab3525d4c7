using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Draritix.Web.Core.Site;

/// <summary>
/// Ending the session at a Cognito user pool too when a user signs out, not only the one on this host.
/// </summary>
public static class UserPoolSignOut
{
    /// <summary>
    /// Whether the authority is a Cognito user pool reached over HTTPS.
    /// </summary>
    public static bool IsUserPool(
        string? authority
    )
        => Uri.TryCreate(
               authority,
               UriKind.Absolute,
               out var authorityUri)
           && authorityUri.Scheme == Uri.UriSchemeHttps
           && authorityUri.Host.StartsWith("cognito-idp.", StringComparison.OrdinalIgnoreCase)
           && authorityUri.Host.EndsWith(".amazonaws.com", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The end-session endpoint the user is sent to, given the client id and the address to return to afterwards, or nothing when the authority is
    /// not a user pool, without a client id, or without an end-session endpoint over HTTPS.
    /// </summary>
    public static string? LogoutUrl(
        string? authority,
        string? endSessionEndpoint,
        string? clientId,
        string  returnUrl
    )
    {
        // Each condition yields null, so the caller signs out only locally rather than sending the
        // user to an address that is not a pool endpoint over HTTPS.
        if (!IsUserPool(authority)
            || string.IsNullOrEmpty(clientId)
            || !Uri.TryCreate(
                endSessionEndpoint,
                UriKind.Absolute,
                out var endSessionUri)
            || endSessionUri.Scheme != Uri.UriSchemeHttps)
        {
            return null;
        }

        // The parameters are URL-encoded, so a return address containing '&' or '?' stays a single
        // value.
        return QueryHelpers.AddQueryString(
            endSessionUri.OriginalString,
            new Dictionary<string, string?>
            {
                ["client_id"] = clientId,
                ["logout_uri"] = returnUrl
            }
        );
    }

    /// <summary>
    /// The address of the user pool's end-session endpoint for the given scheme, taken from its discovery document.
    ///
    /// <para>Nothing when the session at the pool cannot be ended that way; the failure is then traced.</para>
    /// </summary>
    public static async Task<string?> LogoutUrlAsync(
        HttpContext context,
        string      oidcScheme
    )
    {
        var options = context.RequestServices.GetRequiredService<IOptionsMonitor<OpenIdConnectOptions>>().Get(oidcScheme);

        // Non-pool authorities return null without tracing, as local sign-out is the expected case
        // for them.
        if (!IsUserPool(options.Authority) || options.ConfigurationManager is null)
        {
            return null;
        }

        var request = context.Request;

        // The return address is built from the incoming request, so it must match a sign-out
        // address registered for the client at the pool.
        var returnUri = Microsoft.AspNetCore.Http.Extensions.UriHelper.BuildAbsolute(
            request.Scheme,
            request.Host,
            request.PathBase,
            options.SignedOutCallbackPath
        );

        string reason;

        try
        {
            var configuration = await options.ConfigurationManager
                                             .GetConfigurationAsync(context.RequestAborted)
                                             .ConfigureAwait(false);

            if (LogoutUrl(
                    options.Authority,
                    configuration.EndSessionEndpoint,
                    options.ClientId,
                    returnUri
                ) is { } endSessionUrl)
            {
                return endSessionUrl;
            }

            reason = "its discovery document names no end-session endpoint over HTTPS";
        }
        catch (Exception exception) when (!context.RequestAborted.IsCancellationRequested)
        {
            GlobalState failureOwner = GlobalState.ForMethod(nameof(LogoutUrlAsync));

            reason = exception.GetMessageWithData(
                failureOwner, AspNetCoreHelper.GetExecutionOptions(failureOwner, context)
            );
        }

        // Both the missing endpoint and a failure to read the discovery document are traced here
        // before null is returned.
        GlobalState owner = GlobalState.ForMethod(nameof(LogoutUrlAsync));

        DraritixTrace.WriteLine(
            owner,
            AspNetCoreHelper.GetExecutionOptions(owner, context),
            $"The session of the user pool '{options.Authority}' is not ended at sign-out, only the one on this host: {reason}.",
            "itgenwea009"
        );

        return null;
    }

    /// <summary>
    /// Returns the user to the local signed-out page after the session at the pool has ended, and disables remote sign-out.
    /// </summary>
    public static void ReturnAfterSignOut(
        OpenIdConnectOptions options,
        PathString           callbackPath,
        PathString           signedOutPath
    )
    {
        options.SignedOutCallbackPath = callbackPath;
        // An empty path turns off sign-out requests started by the identity provider.
        options.RemoteSignOutPath = PathString.Empty;

        options.Events.OnSignedOutCallbackRedirect = context =>
        {
            // The path base is prepended so the redirect stays within an application hosted under
            // a sub-path.
            context.Response.Redirect(context.Request.PathBase + signedOutPath);
            // Marks the response as handled, so the handler's default redirect does not replace
            // this one.
            context.HandleResponse();

            return Task.CompletedTask;
        };
    }
}
