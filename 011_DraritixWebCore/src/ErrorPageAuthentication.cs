using System;
using System.Security.Claims;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features.Authentication;
using Microsoft.Extensions.DependencyInjection;

using Draritix.Basics;


namespace Draritix.Web.Core;

/// <summary>
/// Arranges for an exception handled by the <see cref="Microsoft.AspNetCore.Diagnostics.ExceptionHandlerMiddleware"/>
/// to be shown, rather than be directed to the authentication challenge.
///
/// Requests outside the error page use the plain authentication middleware; requests which reached
/// the error page get an authentication which never challenges and never throws.
/// </summary>
public static class ErrorPageAuthentication
{
  /// <summary>
  /// Records in the builder properties that the authentication middleware was placed in this
  /// pipeline.
  /// </summary>
  private const string AlreadyAppliedKey = "__AuthenticationMiddlewareSet";

  /// <summary>
  /// Adds the authentication middleware to the pipeline and splits the pipeline in a part sparing
  /// the error page and a part stopped by it.
  ///
  /// Requests outside the error page go through the plain authentication middleware, as before.
  /// Requests which reached the <see cref="Microsoft.AspNetCore.Diagnostics.ExceptionHandlerMiddleware"/>
  /// get a simplified authentication, so that an exception concerning the authentication
  /// no longer hides the error behind the authentication challenge.
  /// </summary>
  public static IApplicationBuilder UseAuthenticationSparingTheErrorPage(
    this IApplicationBuilder app
    )
  {
    app.Properties[AlreadyAppliedKey] = true;

    // The two predicates are exact opposites, so every request goes through exactly one of the two
    // branches; the exception handler feature is present only while the exception handler
    // re-executes the pipeline for the error page.
    app.UseWhen(
      predicate: context => context.Features.Get<IExceptionHandlerFeature>() == null
    , configuration: builder => builder.UseAuthentication()
      );

    app.UseWhen(
      predicate: context => context.Features.Get<IExceptionHandlerFeature>() != null
    , configuration: builder => builder.Use(AuthenticateOnErrorPageAsync)
      );

    return
      app;
  }

  /// <summary>
  /// Applies authentication to a request which reached the error page.
  ///
  /// Unlike the plain authentication middleware, authentication is never challenged: only the
  /// default authentication scheme is used to authenticate the request, and a failure leaves the
  /// request signed out.
  /// </summary>
  private static async Task AuthenticateOnErrorPageAsync(
    HttpContext context
  , RequestDelegate next
  )
  {
    // This lookup sits outside the try, so a failure here still propagates; a null scheme means no
    // default is configured, and the request then keeps its current user.
    var scheme =
      await context.RequestServices.GetRequiredService<IAuthenticationSchemeProvider>().GetDefaultAuthenticateSchemeAsync().ConfigureAwait(false);

    // No authentication may throw on the error page: the error page shows the error of the
    // original request, which may well be the authentication error itself. The error is noted
    // in the log file, though, so it can be traced from the correlation identifiers on the
    // error page.
    try
    {
      if (scheme is not null)
      {
        var result = await context.AuthenticateAsync(scheme.Name).ConfigureAwait(false);

        // The principal is taken whenever the handler returns one, even if the result did not
        // succeed.
        if (result.Principal is not null)
        {
          context.User =
            result.Principal;
        }

        if (result.Succeeded)
        {
          // Both features are set so that later readers of the authentication result and of the
          // user see the same outcome, as after the plain authentication middleware.
          var feature =
            new WritableAuthenticationResultFeature(result);

          context.Features.Set<IHttpAuthenticationFeature>(feature);
          context.Features.Set<IAuthenticateResultFeature>(feature);
        }
      }
    }
    catch (Exception ex)
    {
      GlobalState owner = GlobalState.ForMethod(nameof(ErrorPageAuthentication));
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "AuthenticateOnErrorPageAsync");

      DraritixTrace.WriteLine(owner, executionOptions
        , $"The error page of '{context.Features.Get<IExceptionHandlerPathFeature>()?.Path}' is shown signed out"
          + $", since the authentication of the request failed: {ex.GetType().Name}: {ex.Message}"
        , "itgenwea011"
        , LoggingLevel.Warning
        );

      // An identity without an authentication type is not authenticated, so the page renders as
      // signed out.
      context.User = new ClaimsPrincipal(new ClaimsIdentity());
    }

    // The rest of the pipeline always runs, also after a failed authentication, so the error page
    // is still served.
    await next.Invoke(context).ConfigureAwait(false);
  }

  /// <summary>
  /// Authentication result feature with a settable authentication result.
  ///
  /// The claims principal of the request is set through <see cref="IHttpAuthenticationFeature"/> too.
  /// </summary>
  private sealed class WritableAuthenticationResultFeature : IAuthenticateResultFeature, IHttpAuthenticationFeature
  {
    private AuthenticateResult _authenticateResult;

    public WritableAuthenticationResultFeature(AuthenticateResult authenticateResult)
    {
      AuthenticateResult = authenticateResult;
    }

    /// <inheritdoc/>
    public AuthenticateResult AuthenticateResult
    {
      get => _authenticateResult;
      set => _authenticateResult = value;
    }

    /// <inheritdoc/>
    public ClaimsPrincipal User
    {
      get => AuthenticateResult?.Principal;
      // Clearing the user clears the result; a new user becomes a successful result under the
      // previous scheme name, or under the empty name when there was none.
      set => AuthenticateResult =
        value == null ? null : AuthenticateResult.Success(new AuthenticationTicket(value, AuthenticateResult?.Ticket?.AuthenticationScheme ?? string.Empty));
    }
  }
}
