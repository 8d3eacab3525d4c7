/*
 * Serves the site root, robots.txt, security.txt, database.pem and an error page under
 * error/{statusCode?}. Each action builds a global state and execution options, resolves the
 * current data context inside a try, and then renders a view or returns plain text. Every catch
 * block turns the exception into a status code. It then returns either a structured
 * ErrorAnswerResult for callers that do not prefer HTML, or the shared Error view with that status
 * set. The security.txt body is built on the first request and cached in static fields that all
 * requests share.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Models;
using Draritix.Web.Core;
using Draritix.Web.Core.AccessControl;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace Draritix.UniversalSQL.Server.Controllers;

/// <summary>
/// Controller for the home page and its utility pages.
/// </summary>
[Route("")]
public class HomeController : ApiControllerBase
{
    /// <summary>
    /// The web host environment.
    /// </summary>
    public IWebHostEnvironment HostingEnvironment { get; }

    /// <summary>
    /// Constructs a home controller.
    /// </summary>
    /// <param name="hostingEnvironment">The web host environment.</param>
    public HomeController(IWebHostEnvironment hostingEnvironment)
    {
        // Kept for callers that need the hosting environment; the actions below do not read it.
        HostingEnvironment = hostingEnvironment;
    }

    /// <summary>
    /// Renders the home page.
    /// </summary>
    [HttpGet("")]
    public async Task<IActionResult> Index()
    {
        // Created before the try so the catch block can use them, which means an exception thrown
        // here or on the next line escapes the action and is not turned into an error page.
        var globalState = GlobalState.FromAspNetCore(nameof(Index));
        var gui = Utility.GetExecutionOptions(globalState, HttpContext, (nameof(Index)));
        // Trace identifier and display URL are captured before the try so the error model can
        // report them even when the work inside fails.
        string traceIdentifier = @HttpContext.TraceIdentifier;
        string? url = HttpContext.Request.GetDisplayUrl();
        // Stays null until the data context lookup succeeds, so an error raised earlier shows no
        // IPv6 address on the error page.
        IPAddress? ipV6Address = null;

        try
        {
            // The access check for "index" runs before any other work; if it throws, the catch
            // block renders an error instead of the home page.
            await AccessControlUtility.CheckAccessControl(globalState, gui, StaticContext.Config.WebApplicationSetting, HttpContext, "index", null, null).ConfigureAwait(false);

            // Resolves the current data context and its connection manager; an exception from
            // either lands in the catch block below.
            var dataContext = Integration.DataContext.GetCurrent(globalState, gui);
            var connectionManager = dataContext.GetConnectionManager(globalState, gui);

            ipV6Address = gui.GuiExternalIpV6Address;

            // Asks crawlers neither to index this response nor to follow its links.
            HttpContext.Response.Headers["X-Robots-Tag"] = "none";

            // Request and trace identifiers, caller address, port, client identifier, URL and
            // application version are shown on the page.
            var model = new IndexViewModel
            {
                RequestId = traceIdentifier,
                TraceId = TraceActivity.GetTraceId(),
                IpV6Address = ipV6Address,
                IpV6Port = gui.GuiExternalIpV6Port,
                UserAgent = gui.CallerClientIdentifier,
                Url = url,
                Version = Basics.Application.GetApplicationVersion(globalState, gui),
                ChamberOfCommerceUrl = DefaultCloudTranslations.fenladex_cloud_corp_inv_coc_url(globalState, gui),
            };

            return View(model);
        }
        catch (Exception exception)
        {
            // A request the caller has already aborted gets 499. Otherwise the exception is mapped
            // to a status code, and an exception with no mapping (null) falls back to 500.
            int statusCode = HttpContext.RequestAborted.IsCancellationRequested
                ? 499
                : (int)(ErrorUtility.GetStatusCodeForException(globalState, gui, exception) ??
                        HttpStatusCode.InternalServerError);
            // Callers that do not prefer HTML get a structured error answer instead of the HTML
            // error page.
            if (!ErrorAnswerWriter.PrefersHtml(HttpContext))
            {
                return new ErrorAnswerResult(globalState, gui,
                    ErrorAnswer.FromException(globalState, gui, HttpContext, exception, statusCode));
            }

            // ExceptionUid is filled only for a ValidationException and is null for every other
            // exception type; each action passes its own message code to GetMessageCode.
            var model = new ErrorViewModel
            {
                RequestId = traceIdentifier,
                ExceptionUid = (exception as ValidationException)?.Uid,
                IpV6Address = ipV6Address,
                IpV6Port = gui.GuiExternalIpV6Port,
                UserAgent = gui.CallerClientIdentifier,
                OriginMessageCode = exception.GetMessageCode(globalState, gui, "itgenuhl002"),
                HttpStatusCode = statusCode,
                Url = url,
                Version = Basics.Application.GetApplicationVersion(globalState, gui),
                ChamberOfCommerceUrl = DefaultCloudTranslations.fenladex_cloud_corp_inv_coc_url(globalState, gui),
                LoggingLevel = exception.GetLoggingLevel(globalState, gui)
            };

            // The view name is given explicitly because View(model) alone would look for a view
            // named after the action.
            ViewResult result = View(@"Error", model);
            // Without this the error page would be sent with the default 200 status.
            result.StatusCode = statusCode;

            return result;
        }
    }

    /// <summary>
    /// Page for crawlers to explain their welcome or the opposite.
    /// </summary>
    [HttpGet("robots.txt")]
    public async Task<IActionResult> RobotsTxt()
    {
        var globalState = GlobalState.FromAspNetCore(nameof(RobotsTxt));
        var gui = Utility.GetExecutionOptions(globalState, HttpContext, (nameof(RobotsTxt)));
        string traceIdentifier = @HttpContext.TraceIdentifier;
        string? url = HttpContext.Request.GetDisplayUrl();
        IPAddress? ipV6Address = null;

        try
        {
            // Set before the body is built, so the header is present on the success path even
            // though robots.txt itself is meant for crawlers.
            HttpContext.Response.Headers["X-Robots-Tag"] = "none";

            var dataContext = Integration.DataContext.GetCurrent(globalState, gui);
            var connectionManager = dataContext.GetConnectionManager(globalState, gui);

            // Taken from the execution options once the data context lookup has succeeded; the
            // catch block reuses it.
            ipV6Address = gui.GuiExternalIpV6Address;

            // Bepaal de URL van de omgeving op basis van de opgegeven request.
            string baseUrl = Request.GetApplicationBaseUrl(globalState, gui);

            // Every user agent is disallowed from the whole site, so the body is the same on every
            // request.
            StringBuilder sb = new StringBuilder(200);
            sb.AppendLine(@"User-agent: *");
            sb.AppendLine(@"Disallow: /");

            String result = sb.ToString();

            // Logs at debug level with the body length and the base URL derived from the request.
            DraritixTrace.WriteLine(
                globalState, gui,
                "Return /robots.txt.",
                "itgenuhl004",
                LoggingLevel.Debug,
                null,
                null,
                null,
                result.Length,
                null,
                null,
                null,
                baseUrl);

            // Returned as UTF-8 plain text, the format crawlers expect for robots.txt.
            return Content(result ?? string.Empty, "text/plain;charset=utf-8");
        }
        catch (Exception exception)
        {
            // Same status mapping as the other actions: 499 for an aborted request, otherwise the
            // mapped code or 500.
            int statusCode = HttpContext.RequestAborted.IsCancellationRequested
                ? 499
                : (int)(ErrorUtility.GetStatusCodeForException(globalState, gui, exception) ??
                        HttpStatusCode.InternalServerError);
            if (!ErrorAnswerWriter.PrefersHtml(HttpContext))
            {
                return new ErrorAnswerResult(globalState, gui,
                    ErrorAnswer.FromException(globalState, gui, HttpContext, exception, statusCode));
            }

            var model = new ErrorViewModel
            {
                RequestId = traceIdentifier,
                ExceptionUid = (exception as ValidationException)?.Uid,
                IpV6Address = ipV6Address,
                IpV6Port = gui.GuiExternalIpV6Port,
                UserAgent = gui.CallerClientIdentifier,
                OriginMessageCode = exception.GetMessageCode(globalState, gui, "itgenuhl005"),
                HttpStatusCode = statusCode,
                Url = url,
                Version = Basics.Application.GetApplicationVersion(globalState, gui),
                ChamberOfCommerceUrl = DefaultCloudTranslations.fenladex_cloud_corp_inv_coc_url(globalState, gui),
                LoggingLevel = exception.GetLoggingLevel(globalState, gui)
            };

            ViewResult result = View(@"Error", model);
            result.StatusCode = statusCode;

            return result;
        }
    }

    /// <summary>
    /// Error page.
    /// </summary>
    [HttpGet("error/{statusCode?}")]
    [HttpPost("error/{statusCode?}")]
    [HttpDelete("error/{statusCode?}")]
    [HttpPatch("error/{statusCode?}")]
    [HttpPut("error/{statusCode?}")]
    public async Task<IActionResult> Error(
        int statusCode
    )
    {
        // statusCode comes from the optional route segment; a request to error without a segment
        // binds it to 0.
        var httpContext = HttpContext;

        var globalState =
            GlobalState.FromAspNetCore(nameof(Error));
        // Execution options here come from AspNetCoreHelper instead of Utility, unlike in the
        // other actions.
        var gui = AspNetCoreHelper.GetExecutionOptions(globalState, httpContext);

        string traceIdentifier = @HttpContext.TraceIdentifier;
        string? url = HttpContext.Request.GetDisplayUrl();
        IPAddress? ipV6Address = null;

        try
        {
            var dataContext = Integration.DataContext.GetCurrent(globalState, gui);
            var connectionManager = dataContext.GetConnectionManager(globalState, gui);

            ipV6Address = gui.GuiExternalIpV6Address;

            // Default message code for this page, used when no earlier handler left one in
            // HttpContext.Items.
            string originMessageCode = "itgenuhl007";

            // Only status codes of 400 or higher get a structured answer for non-HTML callers. For
            // example, error/404 with a JSON preference returns an ErrorAnswer, while a bare error
            // route (0) or error/302 always renders the view.
            if ((statusCode >= 400) && !ErrorAnswerWriter.PrefersHtml(httpContext))
            {
                // A message code stored under "errorMessageCode" in HttpContext.Items by earlier
                // request handling takes precedence over the default code.
                return new ErrorAnswerResult(globalState, gui,
                    ErrorAnswer.FromStatus(
                        globalState, gui, httpContext, statusCode, (httpContext.Items[@"errorMessageCode"] as string) ?? originMessageCode, null, null, null));
            }

            // The view model uses the default message code even when one was stored in
            // HttpContext.Items. Its logging level is fixed at Error, and no status code is set on
            // this view result.
            var model = new ErrorViewModel
            {
                RequestId = traceIdentifier,
                IpV6Address = ipV6Address,
                IpV6Port = gui.GuiExternalIpV6Port,
                UserAgent = gui.CallerClientIdentifier,
                OriginMessageCode = originMessageCode,
                HttpStatusCode = statusCode,
                Url = url,
                Version = Basics.Application.GetApplicationVersion(globalState, gui),
                ChamberOfCommerceUrl = DefaultCloudTranslations.fenladex_cloud_corp_inv_coc_url(globalState, gui),
                LoggingLevel = LoggingLevel.Error
            };

            return View(model);
        }
        catch (Exception exception)
        {
            // Named statusCode2 because statusCode is already the route parameter of this action.
            int statusCode2 = HttpContext.RequestAborted.IsCancellationRequested
                ? 499
                : (int)(ErrorUtility.GetStatusCodeForException(globalState, gui, exception) ??
                        HttpStatusCode.InternalServerError);
            // From here on the handling matches the other actions, but with its own message code.
            if (!ErrorAnswerWriter.PrefersHtml(HttpContext))
            {
                return new ErrorAnswerResult(globalState, gui,
                    ErrorAnswer.FromException(globalState, gui, HttpContext, exception, statusCode2));
            }

            var model = new ErrorViewModel
            {
                RequestId = traceIdentifier,
                ExceptionUid = (exception as ValidationException)?.Uid,
                IpV6Address = ipV6Address,
                IpV6Port = gui.GuiExternalIpV6Port,
                UserAgent = gui.CallerClientIdentifier,
                OriginMessageCode = exception.GetMessageCode(globalState, gui, "itgenuhl008"),
                HttpStatusCode = statusCode2,
                Url = url,
                Version = Basics.Application.GetApplicationVersion(globalState, gui),
                ChamberOfCommerceUrl = DefaultCloudTranslations.fenladex_cloud_corp_inv_coc_url(globalState, gui),
                LoggingLevel = exception.GetLoggingLevel(globalState, gui)
            };

            ViewResult result = View(@"Error", model);
            result.StatusCode = statusCode2;

            return result;
        }
    }

    /// <summary>
    /// Security contact information in the security.txt format.
    /// </summary>
    [HttpGet("security.txt")]
    public async Task<IActionResult> SecurityTxtV1()
    {
        var globalState = GlobalState.FromAspNetCore(nameof(SecurityTxtV1));
        var gui = Utility.GetExecutionOptions(globalState, HttpContext, (nameof(SecurityTxtV1)));
        string traceIdentifier = @HttpContext.TraceIdentifier;
        string? url = @Request.GetDisplayUrl();
        IPAddress? ipV6Address = null;

        try
        {
            var dataContext = Integration.DataContext.GetCurrent(globalState, gui);
            var connectionManager = dataContext.GetConnectionManager(globalState, gui);

            ipV6Address = gui.GuiExternalIpV6Address;

            // Double-checked locking. The outer check skips the lock once the text exists, and the
            // inner check stops a second thread that waited on the lock from building it again.
            if (!securityTxtInitialized)
                lock (securityTxtLocker)
                    if (!securityTxtInitialized)
                    {
                        // Built once per process, so later changes to the configured email address
                        // or phone number are not seen until the process restarts.
                        StringBuilder sb = new StringBuilder(256);

                        sb.AppendLine(@"# Draritix policy.");

                        string? emailAddress = StaticContext.Config.SecurityEmailAddress;

                        // A contact line is added only for a configured value. With neither an
                        // email address nor a phone number configured, the text has no Contact
                        // line at all.
                        if (!String.IsNullOrEmpty(emailAddress))
                        {
                            sb.Append(@"Contact: mailto:");
                            sb.Append(emailAddress);
                            sb.AppendLine();
                        }

                        string? phoneNumber = StaticContext.Config.SecurityPhoneNumber;

                        if (!String.IsNullOrEmpty(phoneNumber))
                        {
                            sb.Append(@"Contact: tel:");
                            sb.Append(phoneNumber);
                            sb.AppendLine();
                        }

                        // Expiry is the first day of the current month one year ahead at 00:00
                        // UTC. A first request in month M of year Y yields the 1st of month M in
                        // year Y+1, which is between 11 and 12 months away.
                        DateTime nu = DateTime.UtcNow;
                        // Because the day is always 1, the computed date is valid in every month
                        // and year.
                        DateTime verloopt = new DateTime(nu.Year + 1, nu.Month, 1, 0, 0, 0, DateTimeKind.Utc);

                        sb.Append(@"Expires: ");
                        // Written in RFC 3339 UTC form, as the security.txt Expires field
                        // requires.
                        sb.Append(DataUtility.ToRfc3339UtcDateTimeString(globalState, gui, verloopt));
                        sb.AppendLine();
                        sb.AppendLine(@"Preferred-Languages: en,nl,de");
                        sb.AppendLine(@"Policy: https://policy.example/security-policy");

                        // The text is stored before the flag is raised, so a thread that sees the
                        // flag set also finds the cached text.
                        securityTxt = sb.ToString();

                        securityTxtInitialized = true;
                    }

            // The header is set after the cached text is ready; the catch block does not set it.
            HttpContext.Response.Headers["X-Robots-Tag"] = "none";

            // A null cache would give an empty body rather than an error.
            return Content(securityTxt ?? string.Empty, "text/plain;charset=utf-8");
        }
        catch (Exception exception)
        {
            int statusCode = HttpContext.RequestAborted.IsCancellationRequested
                ? 499
                : (int)(ErrorUtility.GetStatusCodeForException(globalState, gui, exception) ??
                        HttpStatusCode.InternalServerError);
            if (!ErrorAnswerWriter.PrefersHtml(HttpContext))
            {
                return new ErrorAnswerResult(globalState, gui,
                    ErrorAnswer.FromException(globalState, gui, HttpContext, exception, statusCode));
            }

            var model = new ErrorViewModel
            {
                RequestId = traceIdentifier,
                ExceptionUid = (exception as ValidationException)?.Uid,
                IpV6Address = ipV6Address,
                IpV6Port = gui.GuiExternalIpV6Port,
                UserAgent = gui.CallerClientIdentifier,
                OriginMessageCode = exception.GetMessageCode(globalState, gui, "itgenuhl010"),
                HttpStatusCode = statusCode,
                Url = url,
                Version = Basics.Application.GetApplicationVersion(globalState, gui),
                ChamberOfCommerceUrl = DefaultCloudTranslations.fenladex_cloud_corp_inv_coc_url(globalState, gui),
                LoggingLevel = exception.GetLoggingLevel(globalState, gui)
            };

            ViewResult result = View(@"Error", model);
            result.StatusCode = statusCode;

            return result;
        }
    }

    /// <summary>
    /// These static fields are shared by all controller instances and all requests;
    /// securityTxtLocker guards the one-time build in SecurityTxtV1.
    /// </summary>
    private static string? securityTxt;
    private static bool securityTxtInitialized;
    private static object securityTxtLocker = new object();

    /// <summary>
    /// Database certificate.
    /// </summary>
    [HttpGet("database.pem")]
    public async Task<IActionResult> DatabasePem()
    {
        var globalState = GlobalState.FromAspNetCore(nameof(DatabasePem));
        var gui = Utility.GetExecutionOptions(globalState, HttpContext, (nameof(DatabasePem)));
        // The configuration is read once and passed to the certificate lookup below.
        var config = StaticContext.Config;

        string traceIdentifier = @HttpContext.TraceIdentifier;
        string? url = HttpContext.Request.GetDisplayUrl();
        IPAddress? ipV6Address = null;

        try
        {
            var dataContext = Integration.DataContext.GetCurrent(globalState, gui);
            var connectionManager = dataContext.GetConnectionManager(globalState, gui);

            ipV6Address = gui.GuiExternalIpV6Address;

            HttpContext.Response.Headers["X-Robots-Tag"] = "none";

            // Only the second element of the tuple returned by GetUssCertificate is sent as the
            // body.
            var ussCertificate = Utility.GetUssCertificate(globalState, gui, config).Item2;

            // Served with the PEM certificate chain media type; a null certificate yields an empty
            // body with the default success status.
            return Content(ussCertificate ?? string.Empty, "application/pem-certificate-chain");
        }
        catch (Exception exception)
        {
            // Same mapping as in the other actions: 499 for an aborted request, otherwise the
            // mapped code or 500.
            int statusCode = HttpContext.RequestAborted.IsCancellationRequested
                ? 499
                : (int)(ErrorUtility.GetStatusCodeForException(globalState, gui, exception) ??
                        HttpStatusCode.InternalServerError);
            if (!ErrorAnswerWriter.PrefersHtml(HttpContext))
            {
                return new ErrorAnswerResult(globalState, gui,
                    ErrorAnswer.FromException(globalState, gui, HttpContext, exception, statusCode));
            }

            var model = new ErrorViewModel
            {
                RequestId = traceIdentifier,
                ExceptionUid = (exception as ValidationException)?.Uid,
                IpV6Address = ipV6Address,
                IpV6Port = gui.GuiExternalIpV6Port,
                UserAgent = gui.CallerClientIdentifier,
                OriginMessageCode = exception.GetMessageCode(globalState, gui, "itgenuhl011"),
                HttpStatusCode = statusCode,
                Url = url,
                Version = Basics.Application.GetApplicationVersion(globalState, gui),
                ChamberOfCommerceUrl = DefaultCloudTranslations.fenladex_cloud_corp_inv_coc_url(globalState, gui),
                LoggingLevel = exception.GetLoggingLevel(globalState, gui)
            };

            ViewResult result = View(@"Error", model);
            result.StatusCode = statusCode;

            return result;
        }
    }
}
