/*
 * Adds automation and accessibility attributes to HTML elements rendered by Razor views.
 * ProcessAsync first removes blank values of a fixed set of attributes. It then gives img, iframe
 * and th elements their descriptive attribute and returns. Every other matched element goes
 * through ApplyInteractiveAutomation, which may add a button role and a tabindex, fills a missing
 * aria-label from other attributes, and builds an id of the form page-kind-name. Ids are kept
 * unique per HTTP request through a set stored in HttpContext.Items, shared by every instance of
 * the helper in that request. That set also records ids written in the markup, so the order in
 * which elements are processed decides which one gets a numeric suffix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace Draritix.Cloud.Shared.TagHelpers
{
    /// <summary>
    /// Tag helper that gives interactive controls a unique <c>id</c> for automation and, when they lack an
    /// accessible name, an <c>aria-label</c>. Images get an <c>alt</c>, frames a <c>title</c> and table
    /// headers a <c>scope</c>.
    /// </summary>
    [HtmlTargetElement("a")]
    [HtmlTargetElement("button")]
    [HtmlTargetElement("input", TagStructure = TagStructure.WithoutEndTag)]
    [HtmlTargetElement("select")]
    [HtmlTargetElement("textarea")]
    [HtmlTargetElement("form")]
    [HtmlTargetElement("table")]
    [HtmlTargetElement("th")]
    [HtmlTargetElement("img", TagStructure = TagStructure.WithoutEndTag)]
    [HtmlTargetElement("iframe")]
    [HtmlTargetElement("*", Attributes = "onclick")]
    [HtmlTargetElement("*", Attributes = "role")]
    public class AutomationTagHelper : TagHelper
    {
        /// <summary>
        /// Runs after the other tag helpers, so the child content read by
        /// <see cref="TagHelperOutput.GetChildContentAsync()"/> below holds their output.
        /// </summary>
        public override int Order => 1000;

        /// <summary>
        /// Matches one tag from '&lt;' to the next '&gt;'. StripTags replaces each match with a
        /// space, and a '&gt;' inside an attribute value ends the match early.
        /// </summary>
        private static readonly Regex TagPattern = new Regex("<[^>]*>", RegexOptions.Compiled);
        private static readonly Regex WhitespacePattern = new Regex(@"\s+", RegexOptions.Compiled);
        /// <summary>
        /// Captures the leading function name of an onclick handler, allowing an optional
        /// 'javascript:' and 'return'. For "return saveInvoice(3)", group 1 is "saveInvoice", and a
        /// dotted name such as "app.save(" is kept whole.
        /// </summary>
        private static readonly Regex OnclickFunctionPattern = new Regex(@"^\s*(?:javascript:)?\s*(?:return\s+)?([A-Za-z_$][\w$.]*)\s*\(", RegexOptions.Compiled);
        /// <summary>
        /// Matches a path segment made only of digits, a hyphenated GUID or 32 hex digits.
        /// HrefIdentity skips such segments, so links that differ only by a record number give the
        /// same identity.
        /// </summary>
        private static readonly Regex NumericOrGuidSegmentPattern = new Regex(@"^(?:\d+|[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}|[0-9a-fA-F]{32})$", RegexOptions.Compiled);
        /// <summary>
        /// ProcessAsync removes these attributes when their value is blank, so later tests such as
        /// ContainsName("id") or the title fallback treat them as absent.
        /// </summary>
        private static readonly string[] ClearedWhenEmptyAttributes = new[] { "id", "target", "onclick", "onchange", "data-insp-tag", "aria-label", "title" };
        /// <summary>
        /// Tags on this list never get the button role and tabindex added for an onclick. A role on
        /// them also does not by itself make them a control in ApplyInteractiveAutomation.
        /// </summary>
        private static readonly HashSet<string> NativelyInteractiveTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "a", "button", "input", "select", "textarea", "summary", "option", "label", "form", "body", "html" };
        /// <summary>
        /// Key in HttpContext.Items under which the per-request set of used ids is stored.
        /// </summary>
        private const string UsedIdsKey = "Draritix.Cloud.Shared.TagHelpers.AutomationTagHelper.UsedIds";

        /// <summary>
        /// Set by Razor for the current view. PageSlug reads the executing file path from it, and
        /// UsedIds reads its HttpContext.
        /// </summary>
        [ViewContext]
        [HtmlAttributeNotBound]
        public ViewContext ViewContext { get; set; } = new ViewContext();

        public override async Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            // Lower-casing the tag lets every tag comparison below use plain lower-case literals.
            var tag = output.TagName.ToLowerInvariant();

            // An attribute with an empty or white space value is dropped, so the derivation of the id and
            // aria-label below does not read it.
            foreach (var attributeName in ClearedWhenEmptyAttributes)
            {
                // A minimized attribute, written without a value like 'disabled', reads as empty
                // but is kept, because only its presence carries meaning.
                if (output.Attributes.TryGetAttribute(attributeName, out var attribute) && attribute != null &&
                    string.IsNullOrWhiteSpace(Attr(output, attributeName)) && attribute.ValueStyle != HtmlAttributeValueStyle.Minimized)
                {
                    output.Attributes.RemoveAll(attributeName);
                }
            }

            // img, iframe and th elements only get their descriptive attribute and never receive
            // an id.
            if (tag == "img")
            {
                EnsureAltAttribute(output);
                return;
            }

            if (tag == "iframe")
            {
                EnsureIframeDescription(output);
                return;
            }

            if (tag == "th")
            {
                // An existing scope is left as it is, even when empty, since scope is not among
                // the cleared attributes. Otherwise the header is marked as a column header.
                if (!output.Attributes.ContainsName("scope"))
                {
                    output.Attributes.SetAttribute("scope", "col");
                }

                return;
            }

            // A hidden input is no automation object and gets no id.
            if (tag == "input" && string.Equals(Attr(output, "type"), "hidden", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            string visibleText = string.Empty;
            string markup = string.Empty;
            // Only elements with an end tag have child content. For input and other void tags,
            // both text and markup stay empty, so their name and id come from attributes alone.
            if (output.TagMode == TagMode.StartTagAndEndTag)
            {
                var child = await output.GetChildContentAsync();
                markup = child.GetContent();
                // The visible text is decoded, has its tags removed and its whitespace collapsed.
                // For example, '<b>Save</b>&nbsp;now' gives 'Save now'.
                visibleText = StripTags(markup);
            }
            ApplyInteractiveAutomation(tag, output, visibleText, markup);
        }

        /// <summary>
        /// An image without alt gets its title as alt. With no usable title it gets an empty alt,
        /// which HTML treats as marking the image decorative.
        /// </summary>
        private void EnsureAltAttribute(TagHelperOutput output)
        {
            if (output.Attributes.ContainsName("alt"))
            {
                return;
            }

            var title = Attr(output, "title");
            output.Attributes.SetAttribute("alt", string.IsNullOrWhiteSpace(title) ? string.Empty : title);
        }

        /// <summary>
        /// The name attribute is used first, then id. The ?? falls through to id only when name is
        /// absent, so a present but empty name stops the chain and no title is set.
        /// </summary>
        private static void EnsureIframeDescription(TagHelperOutput output)
        {
            if (output.Attributes.ContainsName("title") || output.Attributes.ContainsName("aria-label"))
            {
                return;
            }

            var source = Attr(output, "name") ?? Attr(output, "id");
            if (!string.IsNullOrWhiteSpace(source))
            {
                output.Attributes.SetAttribute("title", source);
            }
        }

        /// <summary>
        /// Works in four steps whose order matters. Roles are set first so that the control test
        /// and InferKind see them, the control test then filters, a missing name is filled from
        /// attributes, and finally an id is generated or an explicit one is recorded. The label
        /// parameter is the visible text and markup is the raw child HTML.
        /// </summary>
        private void ApplyInteractiveAutomation(string tag, TagHelperOutput output, string label, string markup)
        {
            var role = Attr(output, "role");
            var type = Attr(output, "type")?.ToLowerInvariant();
            var href = Attr(output, "href");
            var onclick = Attr(output, "onclick");
            var hasOnclick = !string.IsNullOrWhiteSpace(onclick);
            var nativeInheritsClickRole = NativelyInteractiveTags.Contains(tag);

            // An anchor with a javascript or absent href is a button in disguise; buttons express it explicitly.
            var isAnchorButton = tag == "a" && string.IsNullOrEmpty(role) && hasOnclick &&
                (string.IsNullOrWhiteSpace(href) || href == "#" || href.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase));
            // Example: for <a href="#" onclick="open()"> the role is empty, an onclick is present
            // and href is '#', so the link gets role button, and InferKind later reports 'button'.
            if (isAnchorButton)
            {
                output.Attributes.SetAttribute("role", "button");
                role = "button";
            }

            // An onclick on an element that is not natively interactive and has no role gets a button role
            // and a keyboard focus stop, unless the element wraps other interactive controls.
            var addsVisibleFocus = !nativeInheritsClickRole && tag != "table" && tag != "th";
            // MayBeGenericWrapper only looks for '<a ', '<button' or '<input' in the child markup.
            // A div that wraps a button therefore stays without a role, while a div holding plain
            // text with an onclick becomes a focusable button.
            var needsButtonRole = addsVisibleFocus && hasOnclick && string.IsNullOrEmpty(role) && !MayBeGenericWrapper(markup);
            if (needsButtonRole)
            {
                output.Attributes.SetAttribute("role", "button");
                role = "button";
                // An existing tabindex is kept, whatever its value, including -1.
                if (!output.Attributes.ContainsName("tabindex"))
                {
                    output.Attributes.SetAttribute("tabindex", "0");
                }
            }

            // Only controls are handled: links, native form controls, tables and elements with an interactive role.
            var isControl = (tag == "a" && !string.IsNullOrWhiteSpace(href))
                || tag == "button" || tag == "input" || tag == "select" || tag == "textarea" || tag == "form" || tag == "table"
                || (tag == "a" && role == "button")
                || (!nativeInheritsClickRole && !string.IsNullOrEmpty(role) && IsNativeInteractiveElementThatOwnsAriaLabel(role));
            // Example: a span with role 'tab' is a control, while a span with role 'region', or a
            // label with any role, is not. Such elements get neither an aria-label nor an id.
            if (!isControl)
            {
                return;
            }

            // The first non-blank of title, data-transaction-name and insp-label becomes the
            // aria-label. When all three are blank, nothing is added.
            if (!HasName(output, tag, label, markup))
            {
                var ariaLabel = Attr(output, "title");
                if (string.IsNullOrWhiteSpace(ariaLabel))
                {
                    ariaLabel = Attr(output, "data-transaction-name");
                }

                if (string.IsNullOrWhiteSpace(ariaLabel))
                {
                    ariaLabel = Attr(output, "insp-label");
                }

                if (!string.IsNullOrWhiteSpace(ariaLabel) && tag != "form" && tag != "table")
                {
                    output.Attributes.SetAttribute("aria-label", ariaLabel);
                }
            }

            // An existing id is kept unchanged and only recorded, so generated ids do not collide with it.
            if (!output.Attributes.ContainsName("id"))
            {
                // Example: in /Views/Invoices/Index.cshtml, a button named 'save' gets
                // 'index-button-save', and a second such button in the same request gets
                // 'index-button-save-2'.
                string kind = InferKind(tag, type, role);
                string name = DeriveIdentity(tag, output, label, href, onclick);
                output.Attributes.SetAttribute("id", UniqueId(MakeId(kind, name)));
            }
            else
            {
                TrackExplicitId(Attr(output, "id"));
            }
        }

        /// <summary>
        /// These are plain substring tests on the raw markup. '&lt;a ' needs the space, so
        /// '&lt;abbr&gt;' does not count while '&lt;a href' does.
        /// </summary>
        private static bool MayBeGenericWrapper(string markup)
        {
            return !string.IsNullOrEmpty(markup) && (markup.Contains("<a ", StringComparison.OrdinalIgnoreCase) || markup.Contains("<button", StringComparison.OrdinalIgnoreCase) || markup.Contains("<input", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Roles on this list make an element outside NativelyInteractiveTags count as a control.
        /// The comparison ignores case because the role is lower-cased first.
        /// </summary>
        private static bool IsNativeInteractiveElementThatOwnsAriaLabel(string role)
        {
            switch (role.ToLowerInvariant())
            {
                case "button":
                case "switch":
                case "option":
                case "slider":
                case "link":
                case "tab":
                case "menuitem":
                case "checkbox":
                case "combobox":
                case "treeitem":
                case "menuitemcheckbox":
                case "menuitemradio":
                case "radio":
                case "textbox":
                case "searchbox":
                case "spinbutton":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Inputs, selects, textareas, forms and tables always count as named. Any other element is
        /// named by its visible text, or by a child img whose alt is non-empty and written in
        /// double quotes; alt='x' does not match.
        /// </summary>
        private static bool HasName(TagHelperOutput output, string tag, string label, string markup)
        {
            if (!string.IsNullOrWhiteSpace(Attr(output, "aria-label")) || !string.IsNullOrWhiteSpace(Attr(output, "aria-labelledby")))
            {
                return true;
            }

            switch (tag)
            {
                case "input":
                case "select":
                case "textarea":
                case "form":
                case "table":
                    return true;
                default:
                    return !string.IsNullOrWhiteSpace(label) || Regex.IsMatch(markup, "<img\\b[^>]*\\balt\\s*=\\s*\"[^\"]+\"", RegexOptions.IgnoreCase);
            }
        }

        /// <summary>
        /// Example: &lt;input type="checkbox"&gt; gives 'checkbox', an input without a type gives
        /// 'text', a div with role 'tab' gives 'tab', and a span without a role gives 'span'. The
        /// role is used as written, while type arrives lower-cased.
        /// </summary>
        private static string InferKind(string tag, string type, string role)
        {
            switch (tag)
            {
                case "a":
                    return role == "button" ? "button" : "link";
                case "input":
                    return !string.IsNullOrEmpty(type) ? type : "text";
                case "table":
                case "button":
                case "select":
                case "textarea":
                case "form":
                    return tag;
                default:
                    return !string.IsNullOrEmpty(role) ? role : tag;
            }
        }

        /// <summary>
        /// Takes the first non-blank source in this order: data-transaction-name, insp-label, name
        /// (plus value for radio buttons), the href path for links, the onclick function, the form
        /// or table action, the visible text, then aria-label, title, value or placeholder, and
        /// finally class. The result is slugified.
        /// </summary>
        private static string DeriveIdentity(string tag, TagHelperOutput output, string label, string href, string onclick)
        {
            string identity = Attr(output, "data-transaction-name");
            if (string.IsNullOrWhiteSpace(identity))
            {
                identity = Attr(output, "insp-label");
            }

            if (string.IsNullOrWhiteSpace(identity))
            {
                if (tag == "input" || tag == "select" || tag == "textarea" || tag == "button")
                {
                    identity = Attr(output, "name");
                    var value = Attr(output, "value");
                    // Radio buttons that share a name are told apart by value. Name 'plan' with
                    // value 'pro' gives 'plan pro', which Slugify turns into 'plan-pro'.
                    if (!string.IsNullOrWhiteSpace(identity) && !string.IsNullOrWhiteSpace(value) && string.Equals(Attr(output, "type"), "radio", StringComparison.OrdinalIgnoreCase))
                    {
                        identity += " " + value;
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(identity) && tag == "a")
            {
                identity = HrefIdentity(href);
            }

            if (string.IsNullOrWhiteSpace(identity))
            {
                // Example: onclick "return confirmDelete(5)" gives 'confirmDelete', which becomes
                // 'confirmdelete' after slugifying.
                identity = OnclickIdentity(onclick);
            }

            if (string.IsNullOrWhiteSpace(identity) && (tag == "form" || tag == "table"))
            {
                var action = Attr(output, "action");
                // A form without an action keeps a null identity here and falls through to the
                // visible text and the later sources.
                identity = action != null ? HrefIdentity(action) : null;
            }

            if (string.IsNullOrWhiteSpace(identity))
            {
                identity = label;
            }

            if (string.IsNullOrWhiteSpace(identity))
            {
                // The ?? chain stops at the first attribute that is present, even when its value
                // is blank. For a button with value=" ", the identity stays blank and class is
                // tried next.
                identity = Attr(output, "aria-label") ?? Attr(output, "title") ?? Attr(output, "value") ?? Attr(output, "placeholder");
            }

            if (string.IsNullOrWhiteSpace(identity))
            {
                identity = Attr(output, "class");
            }

            return Slugify(identity);
        }

        /// <summary>
        /// Derives an identity from the path segments of a URL, leaving out query, fragment, scheme and numeric
        /// or GUID segments. Mail and phone links give 'mailto' and 'tel'.
        /// </summary>
        private static string HrefIdentity(string href)
        {
            if (string.IsNullOrWhiteSpace(href) || href.StartsWith('#') || href.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase) || href.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) || href.StartsWith("tel:", StringComparison.OrdinalIgnoreCase))
            {
                // Blank, fragment-only and javascript hrefs return null, so DeriveIdentity moves
                // on to its next source.
                return href != null && href.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? "mailto"
                    : href != null && href.StartsWith("tel:", StringComparison.OrdinalIgnoreCase) ? "tel" : null;
            }

            var path = href;
            var queryOrFragment = path.IndexOfAny(new[] { '?', '#' });
            if (queryOrFragment >= 0)
            {
                path = path.Substring(0, queryOrFragment);
            }

            if (path.Contains("://", StringComparison.Ordinal))
            {
                var pos = path.IndexOf("://", StringComparison.Ordinal) + 3;
                path = path.Substring(pos);
            }

            var builder = new StringBuilder();
            foreach (var segment in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                if (NumericOrGuidSegmentPattern.IsMatch(segment))
                {
                    continue;
                }

                if (builder.Length > 0)
                {
                    builder.Append(' ');
                }

                builder.Append(segment);
            }

            // A path made only of skipped segments, such as '/42/', gives null rather than an
            // empty string.
            return builder.Length == 0 ? null : builder.ToString();
        }

        private static string OnclickIdentity(string onclick)
        {
            if (string.IsNullOrWhiteSpace(onclick))
            {
                return null;
            }

            var match = OnclickFunctionPattern.Match(onclick);
            return match.Success ? match.Groups[1].Value : null;
        }

        /// <summary>
        /// Produces lower-case ASCII letters and digits joined by single hyphens. FormD
        /// decomposition plus dropping non-spacing marks removes diacritics, and every other run of
        /// characters, including letters without an ASCII base, becomes one hyphen. Example:
        /// 'Zurück zur Übersicht' gives 'zuruck-zur-ubersicht'. Blank input gives an empty string.
        /// </summary>
        private static string Slugify(string source)
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                return string.Empty;
            }

            var decomposed = source.Normalize(System.Text.NormalizationForm.FormD);
            var slug = new StringBuilder();
            var hyphenPending = false;
            foreach (var ch in decomposed)
            {
                if (char.GetUnicodeCategory(ch) == System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    continue;
                }

                var lower = char.ToLowerInvariant(ch);
                if (lower is >= 'a' and <= 'z' || lower is >= '0' and <= '9')
                {
                    // A hyphen is only written before a letter or digit and never at the start, so
                    // runs of separators collapse into one hyphen and leading separators vanish.
                    if (hyphenPending && slug.Length > 0)
                    {
                        slug.Append('-');
                    }

                    hyphenPending = false;
                    slug.Append(lower);
                }
                else
                {
                    hyphenPending = true;
                }

                // The cap counts every character appended so far, hyphens included, so a slug
                // never exceeds 48 characters.
                if (slug.Length >= 48)
                {
                    break;
                }
            }

            return slug.ToString().Trim('-');
        }

        /// <summary>
        /// Joins the page slug, kind and name with hyphens. The kind is not slugified, so a role
        /// keeps the case it was written in. An empty name leaves just 'page-kind'.
        /// </summary>
        private string MakeId(string kind, string name)
        {
            var page = PageSlug();
            var builder = new StringBuilder();
            builder.Append(page);
            builder.Append('-');
            builder.Append(kind);
            if (!string.IsNullOrEmpty(name))
            {
                builder.Append('-');
                builder.Append(name);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Example: '/Views/Shared/Components/Nav/Default.cshtml' gives 'nav', because 'Default' is
        /// replaced by its folder name. '/Views/Shared/_Layout.cshtml' gives 'layout' once the
        /// leading underscore is trimmed, and no path at all gives 'page'. The file used is the one
        /// executing, which may be a partial or layout rather than the requested view.
        /// </summary>
        private string PageSlug()
        {
            var path = ViewContext?.ExecutingFilePath ?? ViewContext?.View?.Path ?? string.Empty;
            if (string.IsNullOrEmpty(path))
            {
                return "page";
            }

            var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            var page = System.IO.Path.GetFileNameWithoutExtension(segments[^1]);
            if (segments.Length >= 2 && string.Equals(page, "Default", StringComparison.OrdinalIgnoreCase))
            {
                page = segments[^2];
            }

            var slug = Slugify(page.TrimStart('_'));
            return string.IsNullOrEmpty(slug) ? "page" : slug;
        }

        /// <summary>
        /// Creates the set on first use and stores it in HttpContext.Items. Every instance of this
        /// helper in the same request then shares it, and each new request starts empty. Comparison
        /// is ordinal, so 'Save' and 'save' count as different ids.
        /// </summary>
        private HashSet<string> UsedIds()
        {
            var items = ViewContext.HttpContext.Items;
            if (items.TryGetValue(UsedIdsKey, out var stored) && stored is HashSet<string> set)
            {
                return set;
            }

            set = new HashSet<string>(StringComparer.Ordinal);
            items[UsedIdsKey] = set;
            return set;
        }

        private void TrackExplicitId(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                UsedIds().Add(id);
            }
        }

        /// <summary>
        /// Returns the candidate id, with a numeric suffix when the id is already used in the request.
        /// </summary>
        private string UniqueId(string candidate)
        {
            var used = UsedIds();
            var id = candidate;
            var suffix = 2;
            // HashSet.Add returns false for an existing entry, so the loop tests and reserves in
            // one step. With 'x' and 'x-2' already taken, it tries 'x-2' and then returns 'x-3'.
            while (!used.Add(id))
            {
                id = candidate + "-" + suffix.ToString(CultureInfo.InvariantCulture);
                suffix++;
            }

            return id;
        }

        private static string StripTags(string markup)
        {
            if (string.IsNullOrEmpty(markup))
            {
                return string.Empty;
            }

            // Tags become spaces before decoding, so words in adjacent elements stay apart.
            // Because decoding comes after stripping, encoded text such as '&lt;b&gt;' survives as
            // the literal '<b>'.
            var withoutTags = TagPattern.Replace(markup, " ");
            return WhitespacePattern.Replace(WebUtility.HtmlDecode(withoutTags), " ").Trim();
        }

        private static string Attr(TagHelperOutput output, string name)
        {
            // Returns null for an absent attribute but an empty string for one whose value is
            // null, so callers can tell the two apart.
            if (!output.Attributes.TryGetAttribute(name, out var attribute) || attribute == null)
            {
                return null;
            }

            switch (attribute.Value)
            {
                case string value:
                    return value;
                // HTML content is written with the default encoder and then decoded, which yields
                // its plain text rather than its encoded form.
                case IHtmlContent htmlContent:
                    using (var writer = new StringWriter(CultureInfo.InvariantCulture))
                    {
                        htmlContent.WriteTo(writer, HtmlEncoder.Default);
                        return WebUtility.HtmlDecode(writer.ToString());
                    }
                case null:
                    return string.Empty;
                default:
                    return Convert.ToString(attribute.Value, CultureInfo.InvariantCulture);
            }
        }
   }
}
