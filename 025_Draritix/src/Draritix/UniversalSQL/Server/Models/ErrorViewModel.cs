/*
 * Carries the details shown for a failed request and turns them into an error answer or an HTML
 * panel. OccurredUtc and TraceParent are fixed when the object is created, and the caller sets the
 * other values before calling ToErrorAnswer or ToPanelHtml. ToPanelHtml builds its panel from
 * ToErrorAnswer, so both show the same fields.
 */
using System.Net;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Http;

namespace Draritix.UniversalSQL.Server.Models;

public class ErrorViewModel
{
    public String RequestId { get; set; }

    public IPAddress? IpV6Address { get; set; }

    public UInt16? IpV6Port { get; set; }

    public String UserAgent { get; set; }
    public string Url { get; set; }
    public string OriginMessageCode { get; set; }
    public int HttpStatusCode { get; set; }
    public string Version { get; set; }
    public string ChamberOfCommerceUrl { get; set; }
    /// <summary>
    /// This is captured once at construction, so it records when the model was built, not when it
    /// was rendered.
    /// </summary>
    public DateTime OccurredUtc { get; } = DateTime.UtcNow;
    public Guid? ExceptionUid { get; set; }
    /// <summary>
    /// This is read-only and is taken at construction from the current trace activity.
    /// </summary>
    public string TraceParent { get; } = TraceActivity.GetTraceParent();
    public string Message { get; set; }
    public string Hint { get; set; }
    public LoggingLevel LoggingLevel { get; set; }

    public ErrorAnswer ToErrorAnswer(
        GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, string nodeName, List<OnlineHelpTip> tips = null)
    {
        // Only the status code, message code, message, hint, exception id and request id go from
        // this model into the answer.
        return ErrorAnswer.ForPage(owner, executionOptions, httpContext, HttpStatusCode, OriginMessageCode, Message, Hint, ExceptionUid, RequestId, nodeName, tips);
    }

    public string ToPanelHtml(
        GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, string nodeName, List<OnlineHelpTip> tips = null)
    {
        // The panel's start link always points to the site root, whichever page failed.
        return
            CloudErrorPage.Panel(
                owner,
                executionOptions,
                ToErrorAnswer(owner, executionOptions, httpContext, nodeName, tips),
                new CloudErrorPageOptions { StartUrl = "/" });
    }
}
