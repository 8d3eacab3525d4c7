using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

using Draritix.Basics;
using Draritix.Web.Core.Site;


namespace Draritix.Web.Core;

/// <summary>
/// Builds the controlled error page block: the error icon with its message code, title,
/// message and hint, the localized "start page" and "support" links, the declared metadata fields as a table,
/// the button to copy the JSON body and, when the answer provides them, getting-started tips.
/// </summary>
/// <remarks>
/// Every rule of the style sheet in <see cref="Css"/> is scoped below the ".errorpage" class, so the block can be embedded in
/// a larger page without disturbing it.
/// </remarks>
public static class CloudErrorPage
{
    public const string DEFAULT_CLOUD_BASE_URL = "https://cloud.draritix.com";

    /// <summary>
    /// The standalone style sheet of the controlled error page. It contains the rules for the block built by
    /// <see cref="Panel"/>, including a dark colour scheme and a narrow screen layout.
    /// </summary>
    public const string Css = ".errorpage{--ep-text:#212529;" +
        "--ep-bg:#fbfbfb;" +
        "--ep-box:#f3f3f3;" +
        "--ep-muted:#5b6168;" +
        "--ep-tips:#eff7ff;" +
        "--ep-tips-line:#48aef2;" +
        "--ep-link:#0e6aad;" +
        "--ep-button:#1769aa;" +
        "--ep-button-hover:#0f5a93;" +
        "max-width:750px;margin:24px auto 0;color:var(--ep-text);background:var(--ep-bg);" +
        "padding:10px 14px 14px;box-sizing:border-box}" +
        ".errorpage a{color:var(--ep-link)}" +
        ".errorhead{display:flex;gap:14px;align-items:flex-start;margin-bottom:12px}" +
        ".errorside{flex:none;display:flex;flex-direction:column;align-items:center;min-width:64px}" +
        ".errorimage{display:block;width:64px;height:64px}" +
        ".errorcode{font-size:.7rem;color:var(--ep-muted);white-space:nowrap}" +
        ".errortext{min-width:0;padding-top:6px}" +
        ".errortext h1{font-size:1rem;font-weight:600;line-height:1.4;color:var(--ep-muted);margin:0 0 4px}" +
        ".errortext .message{margin:0}" +
        ".errortext .hint{color:var(--ep-muted);margin:5px 0 0}" +
        ".errorways p{margin:5px 0 0}" +
        ".errordetails{background:var(--ep-box);padding:5px 8px;margin:15px 0 0;color:var(--ep-muted);font-size:.93rem}" +
        ".errorfields{border-collapse:collapse;width:100%}" +
        ".errorfields th{text-align:left;font-weight:normal;white-space:nowrap;vertical-align:top;padding:2px 14px 2px 0}" +
        ".errorfields td{padding:2px 0;word-break:break-all}" +
        ".errorpage .errorfields th,.errorpage .errorfields td{background:transparent;border:0}" +
        ".errorpage .errorfields th{color:var(--ep-muted)}" +
        ".errorpage .errorfields td{color:var(--ep-text)}" +
        ".errorquote{margin:10px 0 0;color:var(--ep-muted);font-size:.9rem}" +
        ".errorbuttons{margin:15px 0 0}" +
        ".errorcopy{background:var(--ep-button);border:0;border-radius:3px;color:#fff;cursor:pointer;font:inherit;padding:8px 14px}" +
        ".errorcopy:hover{background:var(--ep-button-hover)}" +
        ".errorvh{position:absolute;width:1px;height:1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap}" +
        ".errortips{background:var(--ep-tips);border:1px solid var(--ep-tips-line);padding:10px;margin:15px 0 0}" +
        "@media(prefers-color-scheme:dark){" +
        ".errorpage{" +
        "--ep-text:#e6e6e6;" +
        "--ep-bg:#2a2a2a;" +
        "--ep-box:#242424;" +
        "--ep-muted:#bdbdbd;" +
        "--ep-tips:#2a2a2a;" +
        "--ep-link:#47aff3;" +
        "--ep-button-hover:#2274bb}" +
        "}" +
        "@media(max-width:640px){.errorpage{margin-top:8px}}";

    /// <param name="owner">The GlobalState of the called Cloud Web; used to translate the field names and the field translations.</param>
    /// <param name="executionOptions">The execution options, used to translate the configured strings.</param>
    /// <param name="answer">The controlled error page details.</param>
    /// <param name="options">Where the resources come from; when omitted the defaults are used.</param>
    /// <returns>The block.</returns>
    public static string Panel(GlobalState owner, ExecutionOptions executionOptions, ErrorAnswer answer,
        CloudErrorPageOptions options = null)
    {
        if (options == null)
        {
            options = new CloudErrorPageOptions();
        }

        // A configured Title takes precedence over the status-based localized title.
        string title = options.Title ?? ErrorAnswerWriter.GetTitle(owner, executionOptions, answer.Status);
        string cloudBase = string.IsNullOrEmpty(options.CloudBaseUrl) ? DEFAULT_CLOUD_BASE_URL : options.CloudBaseUrl;

        // The capacity is only a starting size; the builder grows when many fields or tips are
        // added.
        var b = new StringBuilder(4096);

        b.Append("<div class=\"errorpage\" id=\"error-page\">");

        // Error icon and message code side by side; title, message and
        // hint next to them.
        b.Append("<div class=\"errorhead\"><div class=\"errorside\"><img class=\"errorimage\" src=\"").Append(Encode(Encode(answer.Status, options.ImageBaseUrl))).Append("\" alt=\"\" width=\"64\" height=\"64\">");
        // translate="no" keeps browser page translation from altering the message code, which must
        // stay exactly as issued so it can be quoted.
        b.Append("<span class=\"errorcode\" id=\"error-code\" translate=\"no\">").Append(Encode(answer.MessageCode)).Append("</span></div>");

        b.Append("<div class=\"errortext\"><h1 id=\"error-title\">").Append(Encode(title)).Append("</h1>");
        b.Append("<p class=\"message\" id=\"error-message\">").Append(Encode(answer.Message)).Append("</p>");

        if (!string.IsNullOrEmpty(answer.Hint))
        {
            b.Append("<p class=\"hint\" id=\"error-hint\">").Append(Encode(answer.Hint)).Append("</p>");
        }

        b.Append("</div></div>");

        // Ways to go on: the localized start page and support links.
        string supportPhrase = ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_cloud_go_to_support_page_dot_par1",
            "Please contact our <a href=\"{0}\">support</a> when you think this page should work.");

        b.Append("<div class=\"errorways\"><p><a id=\"error-start\" href=\"")
            .Append(Encode(options.StartUrl)).Append("\">")
            .Append(Encode(ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_wpt_core_error_start_page", "Start page")))
            .Append("</a></p>");
        // The translated phrase is inserted unencoded because it carries its own anchor markup;
        // only the URL argument is HTML-encoded. When FormatSafe returns null, the unformatted
        // phrase is written as is.
        b.Append("<p id=\"error-support\">").Append(Draritix.Basics.StringifyFormat.FormatSafe(supportPhrase, Encode(cloudBase.TrimEnd('/') + "/contact")) ?? supportPhrase).Append("</p></div>");

        // Diagnostic information: the declared metadata fields.
        b.Append("<div class=\"errordetails\" id=\"error-details\">");
        b.Append("<table class=\"errorfields\"><tbody>");

        foreach (KeyValuePair<string, string> field in ErrorAnswerWriter.GetDisplayFields(owner, executionOptions, answer))
        {
            // Field values are also marked translate="no" so that identifiers such as the trace ID
            // are not rewritten. The names in th are left translatable.
            b.Append("<tr><th scope=\"row\">").Append(Encode(field.Key)).Append("</th><td translate=\"no\">").Append(Encode(field.Value)).Append("</td></tr>");
        }

        b.Append("</tbody></table>");
        b.Append("</div>");

        b.Append("<p class=\"errorquote\" id=\"error-quote\">").Append(Encode(ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_wpt_core_error_quote_trace",
            "Quote the trace ID to Draritix when you report this error."))).Append("</p>");

        // The copy button is hidden when requested, until a script reveals it.
        b.Append("<div class=\"errorbuttons\">");

        // With HideCopyUntilScript the wrapper gets the hidden attribute, so the button stays
        // invisible until a script removes it; without a script it never appears.
        b.Append(options.HideCopyUntilScript ? "<span id=\"error-copy\" hidden>" : "<span id=\"error-copy\">");
        b.Append(ErrorAnswerWriter.BuildCopyJsonButton(owner, executionOptions, answer,
            options.CopyButtonClass ?? "errorcopy", options.HiddenClass ?? "errorvh"));
        b.Append("</span>");

        if (!string.IsNullOrEmpty(options.ExtraButtonsHtml))
        {
            // ExtraButtonsHtml is written verbatim as markup after a single space, so callers must
            // pass HTML that is already encoded.
            b.Append(' ').Append(options.ExtraButtonsHtml);
        }

        b.Append("</div>");

        // The getting-started tips of the answer; without tips, a pointer to the forum.
        b.Append("<div class=\"errortips\" id=\"error-tips\">");

        // A null or empty tip list falls back to the forum pointer, so the tips box is never left
        // empty.
        if (answer.Tips != null && answer.Tips.Count > 0)
        {
            b.Append("<ul>");

            foreach (OnlineHelpTip tip in answer.Tips)
            {
                b.Append("<li>");

                // A tip without a ReadMoreUrl is shown as plain text, not as a link with an empty
                // href.
                if (!string.IsNullOrEmpty(tip.ReadMoreUrl))
                {
                    b.Append("<a href=\"").Append(Encode(tip.ReadMoreUrl)).Append("\">").Append(Encode(tip.Title)).Append("</a>");
                }
                else
                {
                    b.Append(Encode(tip.Title));
                }

                b.Append("</li>");
            }

            b.Append("</ul>");
        }
        else
        {
            // The forum phrase is appended without encoding because it is markup containing a
            // link, so its translation must be valid HTML.
            b.Append(ErrorAnswer.GetTranslationOfKeyOrDefault(owner, executionOptions, "fenladex_cloud_visit_forum_tips",
                "Visit <a href=\"https://forums.draritix.eu\" target=\"_blank\">forums.draritix.eu</a> for tips."));
        }

        b.Append("</div></div>");

        return b.ToString();
    }

    /// <param name="imageBaseUrl">Where the error icons come from; when empty the icon is embedded as a data URL
    /// from the built-in assets.</param>
    private static string Encode(int status, string imageBaseUrl)
    {
        string icon = CloudTheme.ErrorImage(status);

        // With a base URL the icon name is appended directly, so the base must end with whatever
        // separator the icon path needs. A base of "/img/" with icon "e.svg" gives "/img/e.svg".
        if (!string.IsNullOrEmpty(imageBaseUrl))
        {
            return imageBaseUrl + icon;
        }

        byte[] bytes = CloudTheme.Asset(icon);

        // If the asset cannot be found, the src is left empty instead of throwing, and the page
        // still renders with an empty alt.
        return bytes == null ? string.Empty : "data:image/svg+xml;base64," + Convert.ToBase64String(bytes);
    }

    private static string Encode(string text)
    {
        // Null becomes an empty string, so absent fields render as empty elements.
        return WebUtility.HtmlEncode(text ?? string.Empty);
    }
}
