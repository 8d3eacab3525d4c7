using Draritix.Basics;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Human-readable summary of an unexpected exception for a user.
/// </summary>
public class ErrorViewModel
{
    /// <summary>
    /// Creation time.
    /// </summary>
    private readonly DateTime _occurred = DateTime.UtcNow;

    /// <summary>
    /// W3C trace ID of the current activity, captured at construction so it stays
    /// pinned to the request that raised the error. Null when no activity is running.
    /// </summary>
    private readonly string? _traceParent = TraceActivity.GetTraceParent();

    /// <summary>
    /// Identifier of the request.
    /// </summary>
    public string? RequestId { get; set; }

    /// <summary>
    /// Invariant message code to which this exception relates.
    /// </summary>
    public string? OriginMessageCode { get; set; }

    /// <summary>
    /// Header instructing the user about the error.
    /// </summary>
    public string? Header { get; set; }

    /// <summary>
    /// Hint about to solve the error.
    /// </summary>
    public string? Hint { get; set; }

    /// <summary>
    /// Show the identifier of the request.
    /// </summary>
    public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);

    /// <summary>
    /// Text for the button to allow the user leave the page.
    /// </summary>
    public string? GoToStartPageText { get; set; }

    /// <summary>
    /// Text to describe the support button.
    /// </summary>
    public string? GoToSupportPageText { get; set; }

    /// <summary>
    /// Moment the error occurred in UTC.
    /// </summary>
    public DateTime OccurredUtc => _occurred;

    /// <summary>
    /// Identifier of the unexpected exception thrown, null when the error is no unexpected exception.
    /// </summary>
    public Guid? ExceptionUid { get; set; }

    /// <summary>
    /// W3C trace ID of the activity at the moment the error was raised. Null when no
    /// activity is running.
    /// </summary>
    public string? TraceParent => _traceParent;

    /// <summary>
    /// Serializes this error as a JSON object, for clients that asked for a JSON error back.
    /// </summary>
    /// <param name="product">Product that reported the error.</param>
    /// <param name="httpStatus">HTTP status the error response is sent with.</param>
    /// <param name="url">Full URL of the request, null when not known, for instance for a macro statement.</param>
    /// <returns>JSON object.</returns>
    public string ToReportJson(string product, int httpStatus, string? url = null)
    {
        // The entry assembly can be null when the code runs from unmanaged code or some test
        // hosts, so every step after it is null-conditional and the version then serializes as
        // null.
        var assembly = Assembly.GetEntryAssembly();

        // Include the informational version, so the error says which build it came from instead of only
        // the release version.
        var version = assembly?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;

        // Keys are written as lower camel case by hand, because the dictionary keys are emitted as
        // they stand and no naming policy applies to them. Null values stay in the object as JSON
        // null, so a reader always finds the same set of keys.
        var payload = new Dictionary<string, object?>
        {
            ["product"] = product,
            ["version"] = version,
            ["occurredUtc"] = OccurredUtc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture),
            ["httpStatus"] = httpStatus,
            ["messageCode"] = OriginMessageCode,
            ["requestId"] = RequestId,
            ["exceptionUid"] = ExceptionUid?.ToString(),
            ["traceParent"] = TraceParent,
            ["path"] = OriginalPath,
            ["url"] = url,
            ["ipAddress"] = OriginIpAddress?.ToString()
        };

        // The relaxed encoder leaves characters such as '<', '>', '&' and non-ASCII letters
        // unescaped, so paths and URLs read as typed; the result must therefore not be embedded in
        // HTML without further encoding.
        return BasicJsonUtility.FormatJson(JsonSerializer.Serialize(payload, new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        }));
    }

    /// <summary>
    /// Language culture requested by the browser.
    /// </summary>
    public string? LanguageCode { get; set; }

    /// <summary>
    /// Path of the original request.
    /// </summary>
    public string? OriginalPath { get; set; }

    /// <summary>
    /// IP address of the request.
    /// </summary>
    public IPAddress? OriginIpAddress { get; set; }

    /// <summary>
    /// Shows the image associated with the error.
    /// </summary>
    public string? ImageName { get; set; } = "unknown-error";

    /// <summary>
    /// Search for online help matching the error; when false only the tips declared up front are shown.
    /// </summary>
    public bool SearchForHints { get; set; }

    /// <summary>
    /// Links to online help for the error.
    /// </summary>
    public List<OnlineHelpTip>? Tips { get; set; }

    /// <summary>
    /// Writes this error to the trace.
    /// </summary>
    public void LogToTrace(GlobalState owner, ExecutionOptions executionOptions)
    {
        #pragma warning disable CS0618
        // The capacity of 256 only presizes the buffer; longer headers and hints make it grow.
        var builder = new StringBuilder(256);

        // Null parts append nothing, so a missing message code, path or header leaves an empty
        // spot in the fixed text rather than failing.
        builder.Append("Prepare Cloud error originated from ");
        builder.Append(OriginMessageCode);
        builder.Append(" on '");
        builder.Append(OriginalPath);
        builder.Append("': ");
        builder.Append(Header);

        // The hint is only added when it has text, so an empty hint leaves no trailing separator
        // after the header.
        if (!string.IsNullOrEmpty(Hint))
        {
            builder.AppendSeparated(Hint, ", ");
        }

        var messageText = builder.ToString();

        // The message code and request identifier travel as separate arguments besides the text,
        // so the trace entry can be matched to the request even though the text also holds the
        // code.
        DraritixTrace.WriteLine(owner, executionOptions, messageText, OriginMessageCode, correlationId: RequestId, parameter1: "itgenevl001");
        #pragma warning restore CS0618
    }
}
