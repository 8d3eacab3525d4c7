using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

using Draritix.Basics;


namespace Draritix.Web.Core;

/// <summary>
/// Builds the request details which are shown and offered for copying on an error page.
///
/// The details travel as JSON, so that they can be pasted into an incident notification.
/// </summary>
public static class RequestDetailsJson
{
  /// <summary>
  /// Relaxed escaping leaves characters such as '&lt;', '&gt;' and '&amp;' unescaped in the JSON,
  /// so any HTML use of the result has to encode it, as BuildCopyJsonButton does.
  /// </summary>
  private static readonly JsonSerializerOptions SerializerOptions = new JsonSerializerOptions
  {
    // URLs keep their readable characters, rather than being escaped into their unicode forms.
    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
  };

  /// <summary>
  /// Builds the request details as a JSON document.
  ///
  /// Null or empty values are omitted.
  /// </summary>
  /// <param name="url">The URL of the request.</param>
  /// <param name="requestId">The request identifier of the request.</param>
  /// <param name="traceId">The trace identifier of the request.</param>
  /// <param name="ipAddress">The IP address of the client of the request.</param>
  /// <param name="node">The host name of the system which processed the request.</param>
  /// <param name="userAgent">The user agent of the client of the request.</param>
  /// <param name="version">The version of the service.</param>
  public static string Build(
    string url
  , string requestId
  , string traceId
  , IPAddress ipAddress
  , string node
  , string userAgent
  , string version
  )
  {
    var jsonObject = new JsonObject();

    // The order of these calls is the order of the properties in the document.
    AddProperty(jsonObject, "url", url);
    AddProperty(jsonObject, "requestId", requestId);
    AddProperty(jsonObject, "traceId", traceId);
    // A null address gives a null string, so the property is left out like any other missing
    // value.
    AddProperty(jsonObject, "ipAddress", ipAddress?.ToString());
    AddProperty(jsonObject, "node", node);
    AddProperty(jsonObject, "userAgent", userAgent);
    AddProperty(jsonObject, "version", version);

    return
      BasicJsonUtility.FormatJson(
          jsonObject.ToJsonString(SerializerOptions)
        );
  }

  /// <summary>
  /// Builds the HTML of the button which copies request details.
  ///
  /// The button carries the details as HTML-encoded data, from where a client-side script copies
  /// them into the system clipboard. A status element informs on whether the copying succeeded.
  /// </summary>
  public static string BuildCopyJsonButton(
    string json
  , string buttonClass
  , string statusClass
  )
  {
    // HTML encoding lengthens the JSON, so twice its length is reserved up front; this is only a
    // starting size, and the builder still grows past it.
    var stringBuilder =
      new StringBuilder(capacity: json.Length * 2);

    // The JSON goes inside a double-quoted attribute, so the HTML encoding of it keeps a '"' or
    // '<' in a URL or user agent from closing the attribute or opening a tag.
    stringBuilder.Append("<button type=\"button\" class=\"")
      .Append(WebUtility.HtmlEncode(buttonClass))
      .Append("\" id=\"error-copy-json\" insp-label=\"Copy JSON\"")
      .Append(" data-report=\"")
      .Append(WebUtility.HtmlEncode(json))
      .Append('"')
      .Append(" data-copied=\"Copied\"")
      .Append(" data-copied-text=\"The request details are copied as JSON.\"")
      .Append(" data-failed-text=\"Copying failed; select the request details and copy them yourself.\"")
      .Append(">Copy JSON</button>")
      .Append("<span class=\"")
      .Append(WebUtility.HtmlEncode(statusClass))
      .Append("\" id=\"error-copy-status\" role=\"status\" aria-live=\"polite\"></span>");

    return stringBuilder.ToString();
  }

  /// <summary>
  /// Adds a property to a JSON object; an empty value is left out of the document.
  /// </summary>
  private static void AddProperty(JsonObject jsonObject, string name, string value)
  {
    // Null and empty are both left out, while a value of only whitespace is kept.
    if (string.IsNullOrEmpty(value))
    {
      return;
    }

    // A second call with the same name overwrites the earlier value.
    jsonObject[name] = value;
  }
}
