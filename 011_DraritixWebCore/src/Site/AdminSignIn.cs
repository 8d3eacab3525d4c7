using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;

using Draritix.Web.Core.Monitoring;

using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core.Site;

// Sign-in of the operators of the admin site through an OpenID Connect user pool, with a cookie of its own under the admin path.
public static class AdminSignIn
{
    /// <summary>
    /// Endpoints refer to the policy by this name, and RequireAdminSignIn uses the same one.
    /// </summary>
    public const string POLICY = "DraritixAdminOperator";

    // Under the path of the cockpit, so that a valid operator cookie does not reach one of the other sites.
    public const string PATH = "/admin";

    /// <summary>
    /// Together with CookieScheme this gives the framework's default cookie name, for example
    /// ".AspNetCore.AdminOps" for the scheme "AdminOps".
    /// </summary>
    public const string COOKIE_PREFIX = ".AspNetCore.";

    // Handled inside the admin branch itself: the signed-out screen is an admin one.
    public const string SIGNED_OUT_CALLBACK_PATH = "/admin/signout-oidc";
    /// <summary>
    /// This address must stay under PATH, where the cookie and the admin branch are still in
    /// effect.
    /// </summary>
    public const string SIGNED_OUT_PATH = "/admin/signed-out";

    // The framework's own marker that the authentication middleware is in place, so that it is not added to the admin requests a second time.
    const string AUTHENTICATION_MIDDLEWARE_SET_KEY = "__AuthenticationMiddlewareSet";

    public static readonly SiteText
        LoggedOut = new("fenladex_ao_logged_out");

    public static readonly SiteText
        LogIn = new("fenladex_cloud_log_in");

    // The schemes, user pool and cookie lifetime of one admin site's sign-in.
    public sealed class Settings
    {
        public string CookieScheme { get; set; } = string.Empty;

        public string OidcScheme { get; set; } = "OpenIdConnect";

        public string Authority { get; set; } = string.Empty;

        // Null when the user pool holds no secret for the site and the site works with none.
        public string? ClientSecret { get; set; }

        public string ClientId { get; set; } = string.Empty;

        /// <summary>
        /// This is the lifetime of the cookie only; the expiry of the user pool's tokens does not
        /// shorten it.
        /// </summary>
        public TimeSpan Lifetime { get; set; } = TimeSpan.FromHours(8);

        public string CookieName => COOKIE_PREFIX + CookieScheme;

        // What a failed sign-in at the user pool does; null keeps the handler's default.
        public Func<RemoteFailureContext, Task>? OnRemoteFailure { get; set; }

        // What a request does when the challenge to the user pool fails, as long as the response has not started.
        public Func<HttpContext, Exception, Task>? OnUserPoolUnreachable { get; set; }
    }

    // True for the operators of the cockpit as far as the controller codes it - the user's addressing is one half of the trust boundary,
    // the allowlist of admin user ids decided outside the web site keeps being the other half.
    public static bool IsOperator(ClaimsPrincipal? user, IEnumerable<string>? allowedAdminUserIds)
    {
        // An empty allowlist rejects everyone, and a null one does as well.
        if (user?.Identity?.IsAuthenticated != true
         || allowedAdminUserIds is null)
            return false;

        // The claim "sub" is read under its raw name because MapInboundClaims is turned off;
        // NameIdentifier covers principals from other handlers.
        var userId = user.FindFirst("sub")?.Value
                     ?? user.FindFirst(ClaimTypes.NameIdentifier)?.Value;

        // The ids are compared ordinally, so a difference in case means a different user.
        return userId is not null
               && allowedAdminUserIds.Contains(userId, StringComparer.Ordinal);
    }

    // The name the page greets the signed-in operator by: the mail address before the identity number.
    public static string OperatorName(ClaimsPrincipal? user) => user?.FindFirst("email")?.Value
                                                                ?? user?.FindFirst("sub")?.Value
                                                                ?? string.Empty;

    // Registers the cookie and OpenID Connect schemes of the admin sign-in and the policy that requires the cookie.
    public static IServiceCollection AddAdminSignIn(this IServiceCollection services, Settings settings)
    {
        ArgumentNullException.ThrowIfNull(settings);

        // An empty scheme would give a cookie named only by the prefix, and the policy could then
        // not name its scheme.
        if (string.IsNullOrEmpty(settings.CookieScheme))
            throw new ArgumentException("The cookie scheme of the admin sign-in is empty.", nameof(settings));

        services
            .AddAuthentication()

            // Path, properties and lifetime of the cookie leg as one value - PATH is the only root of the cockpit.
            .AddCookie(settings.CookieScheme, _o =>
            {
                _o.Cookie.Path = PATH;
                _o.Cookie.HttpOnly = true;
                _o.Cookie.SecurePolicy = CookieSecurePolicy.Always;
                // Lax lets the cookie travel on the top-level GET that comes back from the user
                // pool; Strict would lose it there.
                _o.Cookie.SameSite = SameSiteMode.Lax;
                _o.ExpireTimeSpan = settings.Lifetime;

                // An unauthenticated request is challenged at the user pool itself, keeping the address it asked for.
                _o.Events.OnRedirectToLogin = _c => ChallengeUserPoolAsync(_c.HttpContext, _c.Properties, settings);
            })
            .AddOpenIdConnect(settings.OidcScheme, _o =>
            {
                _o.SignInScheme = settings.CookieScheme;
                _o.SignOutScheme = settings.CookieScheme;
                _o.Authority = settings.Authority;

                // Only a user pool on the local machine may be reached without https.
                _o.RequireHttpsMetadata = !(Uri.TryCreate(settings.Authority, UriKind.Absolute, out var authority) && authority.IsLoopback);
                _o.ClientId = settings.ClientId;
                _o.ClientSecret = settings.ClientSecret;
                // The metering handler counts the back-channel calls, such as metadata, token and
                // keys, as a dependency.
                _o.BackchannelHttpHandler = new DependencyMeteringHandler("cognito", new HttpClientHandler());

                _o.ResponseType = "code";
                _o.UsePkce = true;
                // The callback lies under PATH so that the correlation and nonce cookies, and the
                // sign-in that follows, take place in the admin branch.
                _o.CallbackPath = "/admin/signin-oidc";
                UserPoolSignOut.ReturnAfterSignOut(_o, SIGNED_OUT_CALLBACK_PATH, SIGNED_OUT_PATH);

                // The tokens stay out of the cookie, which would otherwise grow over several chunks.
                _o.SaveTokens = false;

                // Clearing first removes the handler's default scopes, so only these three are
                // requested.
                _o.Scope.Clear();
                _o.Scope.Add("openid");
                _o.Scope.Add("email");
                _o.Scope.Add("profile");

                _o.MapInboundClaims = false;
                // The name comes from "sub", the same claim IsOperator reads.
                _o.TokenValidationParameters.NameClaimType = "sub";

                if (settings.OnRemoteFailure is not null)
                    _o.Events.OnRemoteFailure = settings.OnRemoteFailure;
            });

        // The policy names only the cookie scheme, so a principal from another scheme never
        // satisfies it.
        services.AddAuthorization(_o => _o.AddPolicy(POLICY, _p => _p
                                                                   .AddAuthenticationSchemes(settings.CookieScheme)
                                                                   .RequireAuthenticatedUser()));

        return services;
    }

    static async Task ChallengeUserPoolAsync(HttpContext context, AuthenticationProperties properties, Settings settings)
    {
        try
        {
            await context.ChallengeAsync(settings.OidcScheme, properties).ConfigureAwait(false);
        }
        catch (Exception _x) when (settings.OnUserPoolUnreachable is not null
                                   && !context.Response.HasStarted
                                   && !context.RequestAborted.IsCancellationRequested)
        {
            await settings.OnUserPoolUnreachable(context, _x).ConfigureAwait(false);
        }
    }

    // The admin branch runs its own authentication: the outer authentication middleware is marked as present so that it is not added a second time.
    public static IApplicationBuilder AuthenticateInTheAdminBranchOnly(this IApplicationBuilder app)
    {
        // This has to run before UseAuthorization and before anything that checks the key,
        // otherwise the outer pipeline adds the middleware anyway.
        app.Properties[AUTHENTICATION_MIDDLEWARE_SET_KEY] = true;

        return app;
    }

    // Endpoints that only signed-in operators of the admin site may reach.
    public static TBuilder RequireAdminSignIn<TBuilder>(this TBuilder builder)
        where TBuilder : IEndpointConventionBuilder
        => builder.RequireAuthorization(POLICY);

    public static async Task SignOutAsync(HttpContext context, string cookieScheme)
    {
        // Only the local cookie is cleared here; the user pool's session is ended separately.
        await context.SignOutAsync(cookieScheme).ConfigureAwait(false);

        // Cached copies of the administration pages do not get to outlive the sign-out in the browser's own cache.
        context.Response.Headers.CacheControl = "no-store";
    }

    // The sign-out of the admin site: the cookie goes, and the user pool is signed out as well when it offers a logout address;
    // the page a user lands on comes from the caller.
    public static void MapAdminSignOut(this IEndpointRouteBuilder endpoints, string cookieScheme, Func<HttpContext, IResult> signedOutPage, string? oidcScheme = null)
    {
        ArgumentNullException.ThrowIfNull(signedOutPage);

        // The signed-out page is shown in the language of the user who signed out.
        _ = endpoints.MapGet("/admin/signout", async (HttpContext _c) =>
             {
                 await SignOutAsync(_c, cookieScheme).ConfigureAwait(false);

                 // The logout address is looked up after the cookie is already gone, so it must
                 // not depend on the signed-in user.
                 var logoutUrl = await UserPoolSignOut.LogoutUrlAsync(_c, oidcScheme ?? "OpenIdConnect").ConfigureAwait(false);

                 return logoutUrl is null
                     ? signedOutPage(_c)
                     : Results.Redirect(logoutUrl);
             })
             .InLanguageOfSignedInUser();

        _ = endpoints.MapGet(SIGNED_OUT_PATH, (HttpContext _c) => signedOutPage(_c)).InLanguageOfSignedInUser();
    }
}
