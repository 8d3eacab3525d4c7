/*
 * Authenticates requests from the Basic 'Authorization' header. HandleAuthenticateAsync passes the
 * comma-split header values to BasicAuthenticationUtility for decoding, then hands the user name
 * and password in a ValidatePrincipalContext to the events, which must set a principal for
 * success. A decoding error, an event that throws, or an event that leaves Principal null all end
 * in ReturnAuthenticationFail. That method traces, may add Retry-After, reports to centralized
 * monitoring when registered, and returns Fail. HandleChallengeAsync answers 401 with a realm
 * challenge unless the request carries the configured AJAX header.
 */
using Draritix.Basics;
using Draritix.Web.Core.Authentication.Basic.Events;
using Draritix.Web.Core.CentralizedMonitoring;
using Draritix.Web.Core.Translations;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;
using System.Diagnostics;
using System.Globalization;
using System.Security.Claims;
using System.Text.Encodings.Web;

namespace Draritix.Web.Core.Authentication.Basic;

/// <summary>
/// HTTP Basic Authentication handler based on RFC 7617: http://tools.ietf.org/html/rfc7617.
/// </summary>
public class BasicAuthenticationHandler : AuthenticationHandler<BasicAuthenticationOptions>
{
    /// <summary>
    /// Initializes a new instance of <see cref="BasicAuthenticationHandler" />.
    /// </summary>
    /// <inheritdoc />
    public BasicAuthenticationHandler(IOptionsMonitor<BasicAuthenticationOptions> options, ILoggerFactory logger, UrlEncoder encoder)
        : base(options, logger, encoder)
    { }

    /// <summary>
    /// The handler calls methods on the events which give the application control at certain points where processing is occurring.
    /// If it is not provided a default instance is supplied which does nothing when the methods are called.
    /// </summary>
    protected new BasicAuthenticationEvents Events
    {
        // The cast assumes the base Events is a BasicAuthenticationEvents, which both the options
        // constructor and CreateEventsAsync supply.
        get => (BasicAuthenticationEvents)base.Events!;
        set => base.Events = value;
    }

    /// <summary>
    /// Creates a new instance of the events instance.
    /// </summary>
    /// <returns>A new instance of the events instance.</returns>
    protected override Task<object> CreateEventsAsync()
    {
        // Fallback when the options provide no events object. Its default delegate does nothing,
        // so Principal stays null and every request with credentials fails.
        return Task.FromResult<object>(new BasicAuthenticationEvents());
    }

    private static AuthenticateResult ReturnAuthenticationFail(
            GlobalState owner
        ,   ExecutionOptions executionOptions
        ,   HttpContext httpContext
        ,   string code
        ,   string message
        ,   Guid? uid
        ,   int? retryAfterSec = null)
    {
        // Every failure message carries an identifier, e.g. message "X", code "itgenbar008" gives
        // "X (itgenbar008, <new guid>)".
        uid ??= Guid.NewGuid();
        var failMessage = $"{message} ({code}, {uid})";

        DraritixTrace.WriteLine(owner, executionOptions, $"Return authentication failure: {failMessage}", null, LoggingLevel.Debug);

        // Headers can no longer be set once the response has started, so Retry-After is skipped
        // then.
        if (retryAfterSec is not null
            && !httpContext.Response.HasStarted)
        {
            // Retry-After is sent as whole seconds in invariant culture, e.g. 30 becomes "30". The
            // trace below gets 30000 as milliseconds.
            httpContext.Response.Headers[HeaderNames.RetryAfter] = ((int)retryAfterSec).ToString(CultureInfo.InvariantCulture);

            DraritixTrace.WriteLine(owner, executionOptions, $"Answering the authentication failure with '{HeaderNames.RetryAfter}: {retryAfterSec:N0}'.", null, LoggingLevel.Debug, null, null, retryAfterSec * 1000d, retryAfterSec);
        }

        // GetService returns null when monitoring is not registered, so the report is then
        // skipped.
        var centralizedMonitoring = httpContext.RequestServices.GetService<IDraritixCentralizedMonitoring>();

        centralizedMonitoring?.SetMonitoredRequestException(owner, executionOptions, httpContext, new ValidationException(owner, executionOptions, code, message));

        return AuthenticateResult.Fail(failMessage);
    }

    /// <summary>
    /// Searches the 'Authorization' header for a 'Basic' token and validates the user name and password found in it
    /// using the configured events.
    /// </summary>
    protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var owner = GlobalState.ForMethod();
        var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, Context);

        // Without a User-Agent header, this fixed label is traced instead.
        var userAgent = Request.Headers.TryGetValue(HeaderNames.UserAgent, out var ua)
            ? ua.FirstOrDefault()
            : "None, maybe Microsoft SSIS";

        DraritixTrace.WriteLine(owner, executionOptions, $"Request by user agent: {userAgent}.");

        var authHeaderValues = Request.Headers.GetCommaSeparatedValues(HeaderNames.Authorization);
        string userName;
        string password;

        try
        {
            (userName, password) = await BasicAuthenticationUtility.GetUserNamePasswordFromBasicAuthenticationHeader(owner, executionOptions, Context, authHeaderValues);
        }
        catch (ValidationException exception)
        {
            // Malformed Basic headers become Fail results. The uid is null here, so a fresh GUID
            // is used.
            return ReturnAuthenticationFail(owner, executionOptions, Context, exception.MessageCode, exception.Message, null);
        }

        // An absent or non-Basic header gives (null, null), and so does a token decoding to ":" or
        // "user:". NoResult lets other schemes still authenticate the request.
        if (string.IsNullOrEmpty(userName)
            || string.IsNullOrEmpty(password))
        {
            return AuthenticateResult.NoResult();
        }

        // The offered user name is recorded before validation, so it is kept even when validation
        // fails.
        AspNetCoreHelper.SetEmailAddressOffered(owner, executionOptions, Context, userName);

        var context = new ValidatePrincipalContext(Context, Scheme, Options, userName, password);

        if (Events is not null)
        {
            try
            {
                await Events.ValidatePrincipalAsync(context);
            }
            catch (Exception e)
            {
                string message;
                Guid uid;
                string info;

                // A ValidationException keeps its code and Uid, so the client's message can be
                // matched with the server log. Note that 'message' holds the code and is passed as
                // the code argument.
                if (e is ValidationException validationException)
                {
                    message = validationException.MessageCode;
                    uid = validationException.Uid;

                    info = $"{await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, Context, "fenladex_web_authentication_failed")}{await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, Context, "fenladex_colon_as_separator")}{validationException.ToString(userName, true)}";
                }
                else
                {
                    // Other exceptions get a fixed code, a new GUID and generic translated text,
                    // so exception details never reach the client.
                    message = "itgenbar051";
                    uid = Guid.NewGuid();
                    info = await TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, Context, "fenladex_web_authentication_failed_dot");
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Rewrote authentication error '{e.GetMessageWithData(owner, executionOptions)}' to {info}.", null, LoggingLevel.Debug, null, userName);
                // Logging happens in the ReturnAuthenticationFail.

                RetryAfterUtility.TryGetRetryAfterSeconds(owner, executionOptions, e, out var actualRetryAfter);

                // A Retry-After set by the event wins. Otherwise the exception's value is used
                // only if positive, e.g. context null and exception 0 gives null, so no header is
                // sent.
                return ReturnAuthenticationFail(owner, executionOptions, Context, message, info, uid, context.AuthenticationFailRetryAfterSec ?? (actualRetryAfter <= 0 ? null : actualRetryAfter));
            }
        }

        // The event ran without error but set no principal. The failure uses the event-set code,
        // text and id; the default text is "Authentication failed." and a null id gets a new GUID.
        if (context.Principal is null)
        {
            var reason = context.AuthenticationFailMessageLabel;

            DraritixTrace.WriteLine(owner, executionOptions, $"Basic authentication failed for user '{userName}': {reason}", null, LoggingLevel.Info);

            return ReturnAuthenticationFail(owner, executionOptions, Context, context.AuthenticationFailMessageCode, context.AuthenticationFailMessageText, context.AuthenticationFailMessageId, context.AuthenticationFailRetryAfterSec);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Basic authentication succeeded for user '{userName}'.");

        // Success.
        return AuthenticateResult.Success(new AuthenticationTicket(context.Principal, context.Properties, Scheme.Name));
    }

    /// <inheritdoc />
    protected override Task HandleChallengeAsync(AuthenticationProperties context)
    {
        var owner = GlobalState.ForMethod();
        var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, Context);

        DraritixTrace.WriteLine(owner, executionOptions, "Return 401 access denied.");

        Response.StatusCode = 401;

        // Suppression applies only when enabled and the AJAX header matches. The status stays 401,
        // but no WWW-Authenticate header is sent.
        if (Options.AjaxRequestOptions?.SuppressWwwAuthenticateHeader is true)
        {
            if (Request.Headers.TryGetValue(Options.AjaxRequestOptions?.HeaderName ?? "X-Requested-With", out var clientHeader))
            {
                // StringValues equality with a string is ordinal and needs exactly one header
                // value, so "xmlhttprequest" does not match.
                if (clientHeader == (Options.AjaxRequestOptions?.HeaderValue ?? "XMLHttpRequest"))
                {
                    return Task.CompletedTask;
                }
            }
        }

        // The realm is quoted, so the default gives the scheme name followed by realm="Basic
        // Realm".
        var challenge = new NameValueHeaderValue("realm", "\"" + Options.Realm + "\"");

        Response.Headers.Append(HeaderNames.WWWAuthenticate, $"{BasicAuthenticationDefaults.AuthenticationScheme} {challenge}");

        return Task.CompletedTask;
    }
}
