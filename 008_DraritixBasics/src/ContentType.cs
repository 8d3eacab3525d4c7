/*
 * Holds media-type header strings for HTTP bodies, most built by appending one shared UTF-8
 * charset suffix, plus a helper that adds that suffix to bare text types. The constants are
 * compile-time interpolated strings, so changing the suffix changes every value that embeds it.
 */
namespace Draritix.Basics;

using System;
using Newtonsoft.Json;

public static class ContentType
{
    /// <summary>
    /// Begins with a semicolon and space so it can follow a bare media type directly.
    /// </summary>
    public const string CHARSET_UTF8 = "; charset=utf-8";
    public const string ApplicationJsonUtf8 = $"application/json{CHARSET_UTF8}";
    public const string ApplicationHalJsonUtf8 = $"application/hal+json{CHARSET_UTF8}";
    public const string ApplicationXNdJsonUtf8 = $"application/x-ndjson{CHARSET_UTF8}";
    public const string TextPlainUtf8 = $"text/plain{CHARSET_UTF8}";
    public const string TextCsvUtf8 = $"text/csv{CHARSET_UTF8}";
    public const string TextTabSeparatedValuesUtf8 = $"text/tab-separated-values{CHARSET_UTF8}";
    public const string TextHtmlUtf8 = $"text/html{CHARSET_UTF8}";
    public const string TextXmlUtf8 = $"text/xml{CHARSET_UTF8}";
    public const string ApplicationXmlUtf8 = $"application/xml{CHARSET_UTF8}";
    public const string TextCssUtf8 = $"text/css{CHARSET_UTF8}";
    public const string TextJavascriptUtf8 = $"text/javascript{CHARSET_UTF8}";
    public const string ApplicationXWWWFormUrlencodedUtf8 = $"application/x-www-form-urlencoded{CHARSET_UTF8}";
    public const string ApplicationVndOpenxmlformatsOfficedocumentSpreadsheetmlSheet = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
    /// <summary>
    /// The multipart header below embeds this boundary, so body writers must separate parts with
    /// this same text.
    /// </summary>
    public const string MultipartFormDataBoundaryText = "---------------------------DRARITIX";
    public const string MultipartFormData = $"multipart/form-data; boundary={MultipartFormDataBoundaryText}";

    public const string ApplicationSoapXmlUtf8 = $"application/soap+xml{CHARSET_UTF8}";

    public static string AddCharsetUtf8WhenText(GlobalState owner, ExecutionOptions executionOptions, string contentType)
    {
        // Only text/ types with no charset parameter are changed; application/json or text/plain;
        // charset=latin1 pass through unchanged.
        if (contentType.StartsWith("text/", StringComparison.OrdinalIgnoreCase) &&
            contentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase) < 0
           )
        {
            // Example: "text/plain; " trims to "text/plain;", then to "text/plain", giving
            // "text/plain; charset=utf-8" with no doubled semicolon.
            return $"{contentType.TrimEnd().TrimEnd(';')}{CHARSET_UTF8}";
        }

        return contentType;
    }
}
