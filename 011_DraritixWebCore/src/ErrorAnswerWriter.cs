/*
 * Turns an ErrorAnswer into an HTTP error response whose format is chosen per request.
 * ChooseMediaType decides the format: a Markdown address forces Markdown, and otherwise the Accept
 * header is matched against an ordered list of offered types, with JSON as the fallback for API
 * requests and HTML for all other requests. WriteAsync sets the status and headers and then hands
 * off to BuildJson, BuildXml or BuildMarkdown, or to the HTML path, where a product renderer taken
 * from dependency injection comes before the neutral page from BuildHtml. The JSON, XML, Markdown
 * and HTML bodies all draw their diagnostic values from CollectDiagnosticFields, so its keys and
 * order shape every format. WriteAsync must be called before the response has started; if it has
 * started, the connection is aborted instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml;

using Draritix.Basics;
using Draritix.Web.Core.ContentNegotiation;
using Draritix.Web.Core.Models;
using Draritix.Web.Core.Tracing;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Net.Http.Headers;

namespace Draritix.Web.Core;

/// <summary>
/// Writes an <see cref="ErrorAnswer"/> as JSON, XML, Markdown, plain text or HTML, depending on content negotiation.
/// </summary>
public static class ErrorAnswerWriter
{
    /// <summary>
    /// The media type of Markdown.
    /// </summary>
    private const string MarkdownMediaType = "text/markdown";

    /// <summary>
    /// The XML namespace of the OData XML error representation.
    /// </summary>
    private const string OdataXmlNamespace = "http://docs.oasis-open.org/odata/ns/metadata";

    /// <summary>
    /// The offered media types in order of preference.
    /// Application/xhtml+xml is answered as text/html.
    /// </summary>
    private static readonly string[] KeepContractOrder =
    [
        "text/html",
        "application/json",
        "text/markdown",
        "application/xml",
        "application/xhtml+xml",
        "text/plain",
        "text/xml",
    ];

    /// <summary>
    /// The offered media types for API requests, without <c>text/plain</c>.
    /// </summary>
    private static readonly string[] KeepContractOrderWithoutPlainText =
        Array.FindAll(KeepContractOrder, x => x != "text/plain");

    /// <summary>
    /// Translation codes and English fallback labels of the well-known diagnostic fields.
    /// </summary>
    private static readonly Dictionary<string, (string LabelTranslationCode, string EnglishName)> DisplayFieldLabels =
        new(StringComparer.Ordinal)
        {
            ["HttpStatus"] = ("fenladex_http_status_code", "HTTP Status Code"),
            ["MessageCode"] = ("fenladex_message_code", "Message Code"),
            ["ExceptionUid"] = ("fenladex_exception_id", "Exception ID"),
            ["RequestId"] = ("fenladex_request_id", "Request ID"),
            ["TraceParent"] = ("fenladex_trace_id", "Trace ID"),
            ["SessionId"] = ("fenladex_session_id", "Session ID"),
            ["UtcTime"] = ("fenladex_occurred_utc", "Occurred (UTC)"),
            ["Method"] = ("fenladex_http_method", "HTTP Method"),
            ["Url"] = ("fenladex_url", "URL"),
            ["RetryAfterSec"] = ("fenladex_web_err_retry_after_sec", "Retry After (Seconds)"),
            ["IsRecoverable"] = ("fenladex_web_err_is_recoverable", "Retry May Succeed"),
            ["NaturalKey"] = ("fenladex_object", "Object"),
            ["HelpUrl"] = ("fenladex_web_err_help_url", "Explanation"),
            ["GuiModuleName"] = ("fenladex_product", "Product Name"),
            ["GuiModuleVersion"] = ("fenladex_version", "Version"),
            ["IpV6Address"] = ("fenladex_ip_address", "IP Address"),
            ["PoolIdentityId"] = ("fenladex_pool_identity_id", "Pool Identity ID"),
            ["NodeName"] = ("fenladex_node_name", "Node Name"),
            ["BillingReference"] = ("fenladex_billing_reference", "Billing Reference"),
            ["BillingId"] = ("fenladex_billing_id", "Billing ID"),
            ["Preset"] = ("fenladex_preset", "Preset"),
        };

    /// <summary>
    /// The script that shows the Copy JSON button and copies the report to the clipboard.
    /// </summary>
    public const string CopyJsonScript =
        "<script>(function(){'use strict';var b=document.getElementById('error-copy-json'),s=document.getElementById('error-copy-status');if(!b||!s){return;}var w=document.getElementById('error-copy');if(w){w.hidden=false;}var l=b.textContent,t=null;function done(c){s.textContent=b.getAttribute(c?'data-copied-text':'data-failed-text');b.textContent=c?b.getAttribute('data-copied'):l;window.clearTimeout(t);t=window.setTimeout(function(){b.textContent=l;},2500);}function area(x){var a=document.createElement('textarea'),c=false;a.value=x;a.setAttribute('readonly','');a.style.position='fixed';a.style.opacity='0';document.body.appendChild(a);a.select();try{c=document.execCommand('copy');}catch(e){c=false;}document.body.removeChild(a);done(c);}b.addEventListener('click',function(){var x=b.getAttribute('data-report')||'';if(navigator.clipboard&&window.isSecureContext){navigator.clipboard.writeText(x).then(function(){done(true);},function(){area(x);});}else{area(x);}});})();</script>\n";

    /// <summary>
    /// Selects the response media type.
    /// </summary>
    public static string ChooseMediaType(
        HttpContext httpContext)
    {
        // Passes no answer, so the path and the API decision come from the request and its options
        // alone.
        return ChooseMediaType(httpContext, null);
    }

    /// <summary>
    /// Selects the response media type, optionally for a specific answer.
    /// </summary>
    /// <remarks>
    /// A Markdown address is always answered as Markdown, whatever the Accept header.
    /// </remarks>
    public static string ChooseMediaType(
        HttpContext httpContext,
        ErrorAnswer? answer)
    {
        // Consulted only when the answer does not itself say whether the request is an API
        // request.
        var options  = ErrorAnswerOptions.For(httpContext);

        // The answer's path wins, then the path that ErrorAnswer.GetOriginalPath reports for the
        // context, then the current request path; the result may still be null when it reaches
        // IsMarkdownAddress.
        string? path = answer?.Path
                       ?? ErrorAnswer.GetOriginalPath(httpContext)
                       ?? httpContext.Request.Path.Value;

        // This check runs before any negotiation, so a Markdown address overrides whatever the
        // Accept header asks for.
        if (MarkdownAddress.IsMarkdownAddress(path))
        {
            return MarkdownMediaType;
        }

        // An IsApiRequest value set on the answer takes precedence over the options' own
        // detection.
        var isApi = answer?.IsApiRequest ?? options.IsApi(httpContext);
        // API requests get the list without text/plain, so negotiation for them cannot pick
        // text/plain from this list; Markdown and both XML types stay available.
        var offered = isApi ? KeepContractOrderWithoutPlainText : KeepContractOrder;

        var fallback = isApi ? "application/json" : "text/html";

        // The fallback is passed to Choose and also applied to a null result, so the method always
        // ends with a media type: application/json for API requests and text/html for the rest.
        var chosen = AcceptHeaderUtility.Choose(
                         httpContext.Request.Headers.Accept.ToString(),
                         offered,
                         fallback)
                     ?? fallback;

        // application/xhtml+xml is offered so that such clients are matched, but it is answered as
        // text/html, so callers and the switch in WriteAsync never see it. The comparison ignores
        // case, while the other types are returned as Choose gave them.
        return string.Equals(chosen, "application/xhtml+xml", StringComparison.OrdinalIgnoreCase)
            ? "text/html"
            : chosen;
    }

    /// <summary>
    /// Determines, whether the client prefers the HTML page.
    /// </summary>
    public static bool PrefersHtml(
        HttpContext httpContext)
    {
        // Uses the overload without an answer, so a path or IsApiRequest set on an answer plays no
        // part here; the comparison is an exact string match.
        return ChooseMediaType(httpContext) == "text/html";
    }

    /// <summary>
    /// Writes the error answer to the response.
    /// </summary>
    public static async Task WriteAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        ErrorAnswer answer)
    {
        // Once headers are sent, the status and content type can no longer be set, so instead of
        // appending a body the warning is traced and the connection aborted.
        if (httpContext.Response.HasStarted)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Error answer {answer.MessageCode} with status {answer.Status} not written, since the response has started; connection aborted.",
                "itgenwea003",
                LoggingLevel.Warning,
                null,
                answer.Path,
                data: answer.MessageCode);

            httpContext.Abort();
            return;
        }

        // Passing the answer lets its path and IsApiRequest steer the choice, the same values
        // BuildJson and the other builders rely on.
        var mediaType = ChooseMediaType(httpContext, answer);

        var response = httpContext.Response;

        // Status and headers are all set here, before any body is written, because they cannot
        // change once writing starts.
        response.StatusCode = answer.Status;

        TraceResponse.Apply(httpContext);

        // Vary: Accept is needed because the body format depends on the Accept header; Append
        // keeps any Vary values already present.
        response.Headers.Append(HeaderNames.Vary, HeaderNames.Accept);
        // no-store keeps this error body out of caches, so a later request is negotiated and
        // answered afresh.
        response.Headers[HeaderNames.CacheControl] = "no-store";
        // LangOf turns a null or empty GUI language into "en"; the HTML page's lang attribute uses
        // the same rule.
        response.Headers[HeaderNames.ContentLanguage] = LangOf(executionOptions.GuiLanguage);

        // Retry-After is sent only when a value is set, as invariant whole seconds, for example 30
        // becomes "30".
        if (answer.RetryAfterSec.HasValue)
        {
            response.Headers[HeaderNames.RetryAfter] =
                answer.RetryAfterSec.Value.ToString(CultureInfo.InvariantCulture);
        }

        // IsQuiet suppresses only this informational trace; the answer is written either way.
        if (!answer.IsQuiet)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Write error answer {answer.MessageCode} with status {answer.Status} as '{mediaType}' for Accept '{httpContext.Request.Headers.Accept}'.",
                "itgenwea004",
                LoggingLevel.Info,
                null,
                answer.Path,
                data: answer.MessageCode,
                additionalData: mediaType);
        }

        // Matches the exact lower-case strings that ChooseMediaType returns; any other value,
        // text/html included, falls to the default branch and is written as HTML.
        switch (mediaType)
        {
            case "application/json":
                response.ContentType = "application/json; charset=utf-8";
                await response.WriteAsync(BuildJson(owner, executionOptions, httpContext, answer));
                break;

            case "application/xml":
            case "text/xml":
                // Keeps the negotiated type, application/xml or text/xml, in the header; the body
                // is the same for both.
                response.ContentType = mediaType + "; charset=utf-8";
                await response.WriteAsync(BuildXml(httpContext, answer));
                break;

            // Markdown and plain text share one body, and only the Content-Type header tells them
            // apart.
            case MarkdownMediaType:
            case "text/plain":
                response.ContentType = mediaType + "; charset=utf-8";
                await response.WriteAsync(BuildMarkdown(owner, executionOptions, answer));
                break;

            default:
                // The HTML content type is set before WriteHtmlAsync runs, so a product renderer
                // starts with it already in place.
                response.ContentType = "text/html; charset=utf-8";
                await WriteHtmlAsync(owner, executionOptions, httpContext, answer);
                break;
        }
    }

    /// <summary>
    /// Writes the HTML answer, via the HTML renderer of the product, if present, otherwise the neutral error page.
    /// </summary>
    private static async Task WriteHtmlAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        ErrorAnswer answer)
    {
        // RequestServices may be null; then no renderer is looked up and the neutral page is
        // written.
        var renderer = httpContext.RequestServices?.GetService<IErrorAnswerHtmlRenderer>();

        if (renderer != null)
        {
            try
            {
                // Returning right after success keeps the neutral page from being appended to the
                // renderer's output.
                await renderer.WriteAsync(httpContext, answer);
                return;
            }
            catch (Exception e) when (!httpContext.Response.HasStarted)
            {
                // The exception filter catches only failures that happen before the response has
                // started; once the renderer has written anything, the exception propagates, since
                // a second page would be mixed into the first.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The HTML renderer of the product failed for error answer {answer.MessageCode}; the neutral page is written instead: " + e.GetMessageWithData(owner, executionOptions),
                    "itgenwea005",
                    LoggingLevel.Warning,
                    null,
                    answer.Path);
            }
        }

        // Uses the same GUI language as the Content-Language header set in WriteAsync.
        await httpContext.Response.WriteAsync(
            BuildHtml(owner, executionOptions, answer, executionOptions.GuiLanguage));
    }

    #region JSON

    /// <summary>
    /// Builds the JSON error body.
    /// </summary>
    /// <remarks>
    /// A supplied JSON body is returned as is; otherwise the ApiErrorResponse profile or the OData error representation is used.
    /// </remarks>
    public static string BuildJson(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        ErrorAnswer answer)
    {
        // A supplied JSON body is returned verbatim and skips both the profile choice and the
        // added diagnostic details.
        if (!string.IsNullOrEmpty(answer.JsonBody))
        {
            return answer.JsonBody;
        }

        // The answer's own profile wins over the profile configured for the request.
        var profile = answer.JsonProfile ?? ErrorAnswerOptions.For(httpContext).JsonProfile;

        // The ApiErrorResponse profile is serialized from a dictionary, so its keys come out
        // exactly as written in ToApiErrorResponse.
        if (profile == ErrorAnswerJsonProfile.ApiErrorResponse)
        {
            return JsonSerializer.Serialize(
                ToApiErrorResponse(answer),
                AspNetCoreHelper.GetDefaultJsonSerializerOptionsComplete(owner, executionOptions));
        }
        
        // Every profile other than ApiErrorResponse ends up in the OData shape. A supplied
        // ODataBody is used as is, while a built one gets an inner error only when an inner code
        // or inner message exists.
        var odataError = answer.ODataBody
                         ?? new ODataErrorResponse
                         {
                             Error = new ODataError
                             {
                                 Code        = answer.MessageCode,
                                 Message     = BuildOdataMessage(answer),
                                 Details     = [],
                                 InnerError  = answer.InnerMessageCode != null || answer.InnerMessage != null
                                     ? new ODataError
                                     {
                                         Code    = answer.InnerMessageCode,
                                         Message = answer.InnerMessage,
                                     }
                                     : null
                             },
                         };

        // Fills the details in place, so a supplied ODataBody belonging to the answer is changed.
        // A second call on the same answer adds nothing, because every code added by the first
        // call is then already present.
        FillOdataDetails(odataError, answer);

        return JsonSerializer.Serialize(odataError, AspNetCoreHelper.GetDefaultJsonSerializerOptionsComplete(owner, executionOptions));
    }

    /// <summary>
    /// Builds the JSON of the Copy JSON operator report, in the ApiErrorResponse profile.
    /// </summary>
    public static string BuildReportJson(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ErrorAnswer answer)
    {
        // Copies a fixed list of fields into a fresh answer; Details, Tips, JsonBody and ODataBody
        // are not copied, so the report holds only these fields in the ApiErrorResponse shape,
        // whatever profile the request uses.
        var report = new ErrorAnswer
        {
            Status      = answer.Status,
            MessageCode = answer.MessageCode,
            Message     = answer.Message,
            Hint        = answer.Hint,
            Uid         = answer.Uid,
            RequestId   = answer.RequestId,
            TraceParent = answer.TraceParent,
            SessionId   = answer.SessionId,
            OccurredUtc = answer.OccurredUtc,
            Method      = answer.Method,
            Path        = answer.Path,
            Url         = answer.Url,
            HelpUrl     = answer.HelpUrl,
            IsRecoverable = answer.IsRecoverable,
            RetryAfterSec = answer.RetryAfterSec,
            Product       = answer.Product,
            ProductVersion = answer.ProductVersion,
            NaturalKey     = answer.NaturalKey,
            IpAddress      = answer.IpAddress,
            JsonProfile    = ErrorAnswerJsonProfile.ApiErrorResponse,
        };

        return JsonSerializer.Serialize(
            ToApiErrorResponse(report),
            AspNetCoreHelper.GetDefaultJsonSerializerOptionsComplete(owner, executionOptions));
    }

    /// <summary>
    /// Builds the Copy JSON button with the report in a data attribute, followed by its status element.
    /// </summary>
    public static string BuildCopyJsonButton(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ErrorAnswer answer,
        string buttonClass,
        string statusClass)
    {
        // Every attribute value is HTML-encoded, including the JSON report, so quotes in the JSON
        // become entities that the browser decodes back before CopyJsonScript reads data-report.
        // The ids error-copy-json and error-copy-status are the ones that script looks up, so
        // renaming them disables the button.
        var sb = new StringBuilder(1024);

        sb.Append("<button type=\"button\" class=\"")
            .Append(WebUtility.HtmlEncode(buttonClass))
            .Append("\" id=\"error-copy-json\"")
            .Append(" data-report=\"")
            .Append(WebUtility.HtmlEncode(BuildReportJson(owner, executionOptions, answer)))
            .Append('"')
            .Append(" data-copied=\"")
            .Append(WebUtility.HtmlEncode(GetTranslationOrDefault(owner, executionOptions, "fenladex_wpt_core_error_json_copied", "Copied")))
            .Append('"')
            .Append(" data-copied-text=\"")
            .Append(WebUtility.HtmlEncode(GetTranslationOrDefault(owner, executionOptions, "fenladex_wpt_core_error_json_copied_status", "The details of the error are copied as JSON.")))
            .Append('"')
            .Append(" data-failed-text=\"")
            .Append(WebUtility.HtmlEncode(GetTranslationOrDefault(owner, executionOptions, "fenladex_wpt_core_error_json_copy_failed", "Copying failed; select the details and copy them yourself.")))
            .Append('"')
            .Append('>')
            .Append(WebUtility.HtmlEncode(GetTranslationOrDefault(owner, executionOptions, "fenladex_wpt_core_error_copy_json", "Copy JSON")))
            .Append("</button>")
            .Append("<span class=\"")
            .Append(WebUtility.HtmlEncode(statusClass))
            .Append("\" id=\"error-copy-status\" role=\"status\" aria-live=\"polite\"></span>");

        return sb.ToString();
    }

    /// <summary>
    /// Fills in the details of the OData representation for the well-known fields.
    /// </summary>
    private static void FillOdataDetails(
        ODataErrorResponse odataError,
        ErrorAnswer answer)
    {
        // A supplied ODataBody may have no error or no details; both are created here so the loops
        // below can rely on them.
        odataError.Error ??= new ODataError
        {
            Code    = answer.MessageCode,
            Message = BuildOdataMessage(answer),
        };

        odataError.Error.Details ??= [];

        // Collects the codes already present, from a supplied body or from an earlier call, so
        // that those fields are not added again.
        var existingDetails = new HashSet<string>(StringComparer.Ordinal);

        foreach (var detail in odataError.Error!.Details!)
        {
            if (detail.Code != null)
            {
                existingDetails.Add(detail.Code);
            }
        }

        // Null values are skipped but empty strings are kept. Only codes present before this loop
        // are skipped, because the set is not updated while entries are added.
        foreach (var diagnosticField in CollectDiagnosticFields(answer))
        {
            if (diagnosticField.Value == null)
            {
                continue;
            }

            if (existingDetails.Contains(diagnosticField.Key))
            {
                continue;
            }

            odataError.Error.Details!.Add(new ODataDetail
            {
                Code    = diagnosticField.Key,
                Message = diagnosticField.Value,
            });
        }
    }

    /// <summary>
    /// Builds the message of the OData representation from message, hint, message code, exception UID and trace ID.
    /// </summary>
    private static string BuildOdataMessage(
        ErrorAnswer answer)
    {
        // Example: Message "Not found", Hint "Check the id" and code E1 give "Not found. Check the
        // id (E1, <uid>)". No period is added when the message already ends with '.' or '?', or
        // when it is empty, and a null code or UID leaves its slot empty.
        var sb = new StringBuilder(256);

        sb.Append(answer.Message);

        if (!string.IsNullOrEmpty(answer.Hint))
        {
            if (sb.Length > 0 && sb[sb.Length - 1] != '.' && sb[sb.Length - 1] != '?')
            {
                sb.Append('.');
            }

            sb.Append(' ').Append(answer.Hint);
        }

        sb.Append(" (")
            .Append(answer.MessageCode)
            .Append(", ")
            .Append(answer.Uid);

        // The trace part is added only when GetTraceId extracts an ID from the trace parent, for
        // example ", trace <id>" before the closing parenthesis.
        var traceId = TraceActivity.GetTraceId(answer.TraceParent);

        if (traceId != null)
        {
            sb.Append(", trace ").Append(traceId);
        }

        sb.Append(')');

        return sb.ToString();
    }

    /// <summary>
    /// Builds the ApiErrorResponse profile with its Pascal-cased keys, followed by the additional details.
    /// </summary>
    private static Dictionary<string, object> ToApiErrorResponse(
        ErrorAnswer answer)
    {
        // All fixed keys are always present, even when their values are null. The hint is stored
        // under KindRequest, Url falls back to Path, and MetadataType carries the full name of
        // ApiErrorResponse.
        var apiErrorResponse = new Dictionary<string, object>
        {
            { "MetadataType", typeof(ApiErrorResponse).FullName! },
            { "HttpStatus", answer.Status },
            { "MessageCode", answer.MessageCode },
            { "Message", answer.Message },
            { "KindRequest", answer.Hint },
            { "Uid", answer.Uid },
            { "IsRecoverable", answer.IsRecoverable },
            { "RetryAfterSec", answer.RetryAfterSec },
            { "NaturalKey", answer.NaturalKey },
            { "RequestId", answer.RequestId },
            { "TraceParent", answer.TraceParent },
            { "SessionId", answer.SessionId },
            { "TimeOccurredUtc", answer.OccurredUtc },
            { "Url", answer.Url ?? answer.Path },
            { "GuiModuleName", answer.Product },
            { "GuiModuleVersion", answer.ProductVersion },
            { "IpV6Address", answer.IpAddress },
            { "HelpUrl", answer.HelpUrl },
            { "OnlineHelpTips", answer.Tips },
        };
        
        // TryAdd means an additional detail never overwrites a fixed key, and among duplicate
        // detail keys the first one is kept.
        foreach (var diagnosticField in answer.Details)
        {
            apiErrorResponse.TryAdd(diagnosticField.Key, diagnosticField.Value);
        }
        
        return apiErrorResponse;
    }

    /// <summary>
    /// Collects the diagnostic fields in a fixed order, followed by the additional details.
    /// </summary>
    private static List<KeyValuePair<string, string?>> CollectDiagnosticFields(
        ErrorAnswer answer)
    {
        // This order becomes the order of the OData details, the XML elements, the HTML display
        // rows and the Markdown table. HttpStatus and UtcTime always have a value; the time gets a
        // literal Z without any conversion, so OccurredUtc must already hold UTC. IsRecoverable
        // becomes "true", "false" or null.
        return
        [
            new("HttpStatus", answer.Status.ToString(CultureInfo.InvariantCulture)),
            new("MessageCode", answer.MessageCode),
            new("ExceptionUid", answer.Uid?.ToString()),
            new("RequestId", answer.RequestId),
            new("TraceParent", answer.TraceParent),
            new("SessionId", answer.SessionId),
            new("UtcTime", answer.OccurredUtc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture)),
            new("Method", answer.Method),
            new("Url", answer.Url ?? answer.Path),
            new("RetryAfterSec", answer.RetryAfterSec?.ToString(CultureInfo.InvariantCulture)),
            new("IsRecoverable", answer.IsRecoverable == null ? null : (answer.IsRecoverable == true ? "true" : "false")),
            new("NaturalKey", answer.NaturalKey),
            new("HelpUrl", answer.HelpUrl),
            new("GuiModuleName", answer.Product),
            new("GuiModuleVersion", answer.ProductVersion),
            new("IpV6Address", answer.IpAddress),
            ..answer.Details,
        ];
    }

    #endregion

    #region Display fields for the HTML pages

    /// <summary>
    /// Gets the non-empty diagnostic fields with translated labels and display values.
    /// </summary>
    public static List<KeyValuePair<string, string>> GetDisplayFields(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ErrorAnswer answer)
    {
        // Skips both null and empty values, unlike the JSON and XML paths, which keep empty
        // strings.
        var result = new List<KeyValuePair<string, string>>();

        foreach (var diagnosticField in CollectDiagnosticFields(answer))
        {
            if (string.IsNullOrEmpty(diagnosticField.Value))
            {
                continue;
            }

            // Three keys get display values: IsRecoverable becomes a translated Yes or No,
            // TraceParent is shown as its trace ID when one can be extracted, and UtcTime is
            // re-formatted from OccurredUtc without the T and milliseconds.
            var value = diagnosticField.Key switch
            {
                "IsRecoverable" => diagnosticField.Value == "true"
                    ? ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_yes", "Yes")
                    : ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_no", "No"),

                "TraceParent" => TraceActivity.GetTraceId(diagnosticField.Value) ?? diagnosticField.Value,

                "UtcTime" => answer.OccurredUtc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),

                _ => diagnosticField.Value,
            };

            // Keys listed in DisplayFieldLabels get a translated label with an English default;
            // any other key, such as one from the additional details, gets the untranslated
            // SplitPascalCase form.
            var label = DisplayFieldLabels.TryGetValue(diagnosticField.Key, out var labelStore)
                ? ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, labelStore.LabelTranslationCode, labelStore.EnglishName)
                : SplitPascalCase(diagnosticField.Key);

            result.Add(new KeyValuePair<string, string>(label, value));
        }

        return result;
    }

    /// <summary>
    /// Converts the Pascal-case label key into an English fallback with separate words, with the well-known identifier endings.
    /// </summary>
    private static string SplitPascalCase(
        string pascal)
    {
        // A space goes before an upper-case letter when the previous letter is lower case or the
        // next one is, which keeps acronyms whole: "HTTPStatus" becomes "HTTP Status" and
        // "Ipv6Address" becomes "Ipv6 Address". Digits never trigger a space.
        var sb = new StringBuilder(pascal.Length + 8);

        for (int i = 0; i < pascal.Length; i++)
        {
            var ch = pascal[i];

            if (i > 0 && char.IsUpper(ch))
            {
                if (char.IsLower(pascal[i - 1]) || (i + 1 < pascal.Length && char.IsLower(pascal[i + 1])))
                {
                    sb.Append(' ');
                }
            }

            sb.Append(ch);
        }

        var spaced = sb.ToString();

        // Example: "ParentUid" is spaced to "Parent Uid" (10 characters); cutting 3 leaves "Parent
        // " and gives "Parent UID".
        if (spaced.EndsWith(" Uid", StringComparison.Ordinal))
        {
            return spaced.Substring(0, spaced.Length - 3) + "UID";
        }

        // Example: "OrderId" becomes "Order Id", and cutting 2 gives "Order ID"; a key that is
        // just "Id" has no leading space and stays "Id".
        if (spaced.EndsWith(" Id", StringComparison.Ordinal))
        {
            return spaced.Substring(0, spaced.Length - 2) + "ID";
        }

        return spaced;
    }

    /// <summary>
    /// Builds the page title from the HTTP status code and its translated reason phrase.
    /// </summary>
    public static string GetTitle(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int status)
    {
        // Example: 404 looks up fenladex_http_status_404_name with the default "Not Found" and
        // gives "404 Not Found". For a status without a known reason phrase the default is empty,
        // and TrimEnd removes the trailing space, leaving "599".
        var statusText = status.ToString(CultureInfo.InvariantCulture);

        var reasonPhrase = ReasonPhrases.GetReasonPhrase(status);

        return (statusText + " " + ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions,
            $"fenladex_http_status_{statusText}_name",
            reasonPhrase)).TrimEnd();
    }

    /// <summary>
    /// Returns the language code unchanged, or "en" when it is null or empty; used for the
    /// Content-Language header and for the html lang attribute.
    /// </summary>
    private static string LangOf(
        string? languageCode)
    {
        if (string.IsNullOrEmpty(languageCode))
        {
            return "en";
        }

        return languageCode;
    }

    #endregion
    
    #region Plain text

    /// <summary>
    /// Builds the diagnostic Markdown, which is also served as plain text.
    /// </summary>
    public static string BuildMarkdown(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ErrorAnswer answer)
    {
        // Lines end with CRLF. The output is the title as a heading, then the message and the hint
        // as paragraphs when present, a two-column field table and an optional help list.
        var sb = new StringBuilder(1024);

        sb.Append("# ").Append(GetTitle(owner, executionOptions, answer.Status)).Append("\r\n\r\n");

        if (!string.IsNullOrEmpty(answer.Message))
        {
            sb.Append(answer.Message).Append("\r\n\r\n");
        }

        if (!string.IsNullOrEmpty(answer.Hint))
        {
            sb.Append(answer.Hint).Append("\r\n\r\n");
        }

        // The translated column headers are escaped like the cells, so a pipe in a translation
        // cannot split the table.
        sb.Append("| ").Append(EscapeTableCell(GetTranslationOrDefault(owner, executionOptions, "fenladex_field", "Field"))).Append(" | ").Append(EscapeTableCell(GetTranslationOrDefault(owner, executionOptions, "fenladex_value", "Value"))).Append(" |\r\n");
        // Delimiter row, which makes Markdown read the preceding row as the table header.
        sb.Append("| --- | --- |\r\n");

        // Uses the display fields, so the table shows the same labels and values as the HTML rows,
        // and empty values are left out.
        foreach (var diagnosticField in GetDisplayFields(owner, executionOptions, answer))
        {
            sb.Append("| ").Append(EscapeTableCell(diagnosticField.Key)).Append(" | ").Append(EscapeTableCell(diagnosticField.Value)).Append(" |\r\n");
        }

        // Each tip becomes a list item, and it is a Markdown link only when it has a read-more
        // URL.
        if (answer.Tips != null && answer.Tips.Count > 0)
        {
            sb.Append("\r\n## ").Append(GetTranslationOrDefault(owner, executionOptions, "fenladex_help", "Help")).Append("\r\n\r\n");

            foreach (var tip in answer.Tips)
            {
                sb.Append("- ")
                    .Append(string.IsNullOrEmpty(tip.ReadMoreUrl)
                        ? tip.Title
                        : $"[{tip.Title}]({tip.ReadMoreUrl})")
                    .Append("\r\n");
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Gets the translation of a translation code, or the default text.
    /// </summary>
    private static string GetTranslationOrDefault(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string translationCode,
        string defaultText)
    {
        // Forwards to ErrorAnswer's translation lookup, which returns the default text when no
        // translation is available.
        return ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, translationCode, defaultText);
    }

    /// <summary>
    /// Escapes the table delimitation and the line ends for the pipes of a Markdown table.
    /// </summary>
    private static string EscapeTableCell(
        string value)
    {
        // Example: "a|b\r\nc" becomes "a\|b  c", since the carriage return and the line feed each
        // turn into one space and a line break would end the table row.
        return value.Replace("|", "\\|").Replace("\r", " ").Replace("\n", " ");
    }

    #endregion

    #region XML (OData)

    /// <summary>
    /// Builds the XML error representation, in OData form or as plain elements.
    /// </summary>
    public static string BuildXml(
        HttpContext httpContext,
        ErrorAnswer answer)
    {
        // Uses the same profile choice as BuildJson, but only the OData profile yields the
        // namespaced form; JsonBody and ODataBody are not consulted here.
        var profile = answer.JsonProfile ?? ErrorAnswerOptions.For(httpContext).JsonProfile;
        var odata   = profile == ErrorAnswerJsonProfile.OData;

        // UTF-8 without a BOM, so the decoded string does not start with a BOM character, and the
        // XML declaration matches the charset=utf-8 content type.
        var settings = new XmlWriterSettings
        {
            Encoding        = EncodingUtility.Utf8NoBom,
            Indent          = true,
            NewLineChars    = "\r\n",
        };

        // The writer's using block must close first so that all output is flushed into the stream
        // before ToArray reads it.
        using var ms = new MemoryStream();

        using (var writer = XmlWriter.Create(ms, settings))
        {
            writer.WriteStartDocument();

            if (odata)
            {
                // Message code and OData message go in the metadata namespace; a null code becomes
                // an empty element.
                writer.WriteStartElement("error", OdataXmlNamespace);
                writer.WriteElementString("code", OdataXmlNamespace, answer.MessageCode ?? string.Empty);
                writer.WriteElementString("message", OdataXmlNamespace, BuildOdataMessage(answer) ?? string.Empty);

                // Null values are skipped as in FillOdataDetails, but details are written straight
                // from the answer with no check for duplicate codes.
                writer.WriteStartElement("details", OdataXmlNamespace);

                foreach (var diagnosticField in CollectDiagnosticFields(answer))
                {
                    if (diagnosticField.Value == null)
                    {
                        continue;
                    }

                    writer.WriteStartElement("detail", OdataXmlNamespace);
                    writer.WriteElementString("code", OdataXmlNamespace, diagnosticField.Key);
                    writer.WriteElementString("message", OdataXmlNamespace, diagnosticField.Value);
                    writer.WriteEndElement();
                }

                // Closes only the details element; the root error element is closed after the
                // tips, for both forms.
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("error");

                // Message is always written, as an empty element when null, while the hint appears
                // under KindRequest only when it is non-empty.
                writer.WriteElementString("Message", answer.Message ?? string.Empty);

                if (!string.IsNullOrEmpty(answer.Hint))
                {
                    writer.WriteElementString("KindRequest", answer.Hint);
                }

                foreach (var diagnosticField in CollectDiagnosticFields(answer))
                {
                    if (diagnosticField.Value == null)
                    {
                        continue;
                    }

                    // EncodeLocalName turns keys that are not valid XML names into valid ones, for
                    // example "Order Id" becomes "Order_x0020_Id".
                    writer.WriteElementString(XmlConvert.EncodeLocalName(diagnosticField.Key), diagnosticField.Value);
                }
            }

            // Tips are written for both forms, inside the still open root element.
            if (answer.Tips != null && answer.Tips.Count > 0)
            {
                writer.WriteStartElement("tips");

                foreach (var tip in answer.Tips)
                {
                    writer.WriteStartElement("tip");
                    writer.WriteElementString("title", tip.Title ?? string.Empty);
                    writer.WriteElementString("url", tip.ReadMoreUrl ?? string.Empty);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            // Closes the root error element opened in either branch.
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        // Decodes with the same encoding the writer used; HttpResponse.WriteAsync then writes the
        // string as UTF-8.
        return EncodingUtility.Utf8NoBom.GetString(ms.ToArray());
    }

    #endregion

    #region HTML

    /// <summary>
    /// Builds the neutral HTML error page with the error panel and the copy script.
    /// </summary>
    public static string BuildHtml(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ErrorAnswer answer,
        string? languageCode)
    {
        // The same title text as the Markdown heading, used here in the title element.
        var title = GetTitle(owner, executionOptions, answer.Status);

        var sb = new StringBuilder(2048);

        // The lang attribute gets "en" when no language code is given, and the value is
        // HTML-encoded.
        sb.Append("<!DOCTYPE html>\r\n<html lang=\"")
            .Append(WebUtility.HtmlEncode(LangOf(languageCode)))
            .Append("\">\r\n<head>\r\n");

        sb.Append("<meta charset=\"utf-8\">\r\n<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">\r\n<meta name=\"color-scheme\" content=\"light dark\">\r\n<meta name=\"robots\" content=\"noindex\">\r\n");

        sb.Append("<title>").Append(WebUtility.HtmlEncode(title)).Append("</title>\r\n");

        // All styling is inline, and dark colours are switched on through the prefers-color-scheme
        // media query.
        sb.Append("<style>body{font-family:system-ui,sans-serif;margin:0;padding:0 1rem;line-height:1.5;color:#1f2328;background:#fff}@media(prefers-color-scheme:dark){body{color:#fff;background:#191919}}")
            .Append(".errorpage{--ep-text:#212529;--ep-bg:#fbfbfb;--ep-box:#f3f3f3;--ep-muted:#5b6168;--ep-tips:#eff7ff;--ep-tips-line:#48aef2;--ep-link:#0e6aad;--ep-button:#1769aa;--ep-button-hover:#0f5a93;max-width:750px;margin:24px auto 0;color:var(--ep-text);background:var(--ep-bg);padding:10px 14px 14px;box-sizing:border-box}.errorpage a{color:var(--ep-link)}.errorhead{display:flex;gap:14px;align-items:flex-start;margin-bottom:12px}.errorside{flex:none;display:flex;flex-direction:column;align-items:center;min-width:64px}.errorimage{display:block;width:64px;height:64px}.errorcode{font-size:.7rem;color:var(--ep-muted);white-space:nowrap}.errortext{min-width:0;padding-top:6px}.errortext h1{font-size:1rem;font-weight:600;line-height:1.4;color:var(--ep-muted);margin:0 0 4px}.errortext .message{margin:0}.errortext .hint{color:var(--ep-muted);margin:5px 0 0}.errorways p{margin:5px 0 0}.errordetails{background:var(--ep-box);padding:5px 8px;margin:15px 0 0;color:var(--ep-muted);font-size:.93rem}.errorfields{border-collapse:collapse;width:100%}.errorfields th{text-align:left;font-weight:normal;white-space:nowrap;vertical-align:top;padding:2px 14px 2px 0}.errorfields td{padding:2px 0;word-break:break-all}.errorpage .errorfields th,.errorpage .errorfields td{background:transparent;border:0}.errorpage .errorfields th{color:var(--ep-muted)}.errorpage .errorfields td{color:var(--ep-text)}.errorquote{margin:10px 0 0;color:var(--ep-muted);font-size:.9rem}.errorbuttons{margin:15px 0 0}.errorcopy{background:var(--ep-button);border:0;border-radius:3px;color:#fff;cursor:pointer;font:inherit;padding:8px 14px}.errorcopy:hover{background:var(--ep-button-hover)}.errorvh{position:absolute;width:1px;height:1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap}.errortips{background:var(--ep-tips);border:1px solid var(--ep-tips-line);padding:10px;margin:15px 0 0}@media(prefers-color-scheme:dark){.errorpage{--ep-text:#e6e6e6;--ep-bg:#2a2a2a;--ep-box:#242424;--ep-muted:#bdbdbd;--ep-tips:#2a2a2a;--ep-link:#47aff3;--ep-button-hover:#2274bb}}@media(max-width:640px){.errorpage{margin-top:8px}}")
            .Append("</style>\r\n");

        sb.Append("</head>\r\n<body>\r\n<main>\r\n");

        // CopyJsonScript sets hidden to false on the element with id error-copy, so hiding the
        // copy area here makes it appear only when the script runs.
        sb.Append(CloudErrorPage.Panel(owner, executionOptions, answer, new CloudErrorPageOptions
        {
            HideCopyUntilScript = true,
        })).Append("\r\n");

        // The script comes after main because it looks up its elements right away, without waiting
        // for any load event; placed earlier, it would find nothing and return.
        sb.Append("</main>\r\n")
            .Append(CopyJsonScript)
            .Append("</body>\r\n</html>\r\n");

        return sb.ToString();
    }

    #endregion
}
