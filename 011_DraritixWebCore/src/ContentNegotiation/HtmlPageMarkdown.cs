using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;

namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// Converts a complete rendered HTML page into Markdown.
/// </summary>
/// <remarks>
/// <para>
/// The converter targets pages rendered by Razor Pages and Components. Element placement and content are uniformly
/// recognizable for these pages, which makes a deterministic parse-document conversion possible: any element of the
/// HTML vocabulary that is not explicitly handled still contributes its visible text.
/// </para>
/// <para>
/// An element that carries the <c>data-markdown="skip"</c> marker is omitted together with its whole subtree. Elements
/// that can never carry prose - scripts, styles, forms, inputs, and similar - are omitted unconditionally.
/// </para>
/// </remarks>
public static class HtmlPageMarkdown
{
    /// <summary>
    /// Name of the attribute that marks an HTML element as excluded from Markdown output.
    /// </summary>
    public const string SkipAttribute = "data-markdown";

    /// <summary>
    /// Value of the <see cref="SkipAttribute"/> marker that excludes an element unconditionally.
    /// </summary>
    public const string SkipValue = "skip";

    /// <summary>
    /// Value of the <see cref="SkipAttribute"/> marker that excludes an element only when the stable content of a page
    /// is derived for its content hash.
    /// </summary>
    /// <remarks>
    /// Used for time-varying content such as "News" callouts, "Upcoming events" or "Next event" banners, which would
    /// otherwise change the content hash of a page whose own content did not change.
    /// </remarks>
    public const string VolatileValue = "volatile";

    /// <summary>
    /// Line that closes the front matter of the Markdown output.
    /// </summary>
    private const string FrontMatterEnd = "\n---\n";

    /// <summary>
    /// One parser instance is shared by every call; each call parses into its own document and
    /// disposes it.
    /// </summary>
    private static readonly HtmlParser HtmlDocumentParser = new();

    private static readonly Regex CollapseWhiteSpaceRegex =
        new(@"\s+", RegexOptions.Compiled);

    private static readonly Regex CodeRunRegex =
        new(@"`+", RegexOptions.Compiled);

    private static readonly Regex TrailingForcedBreakRegex =
        new(@" {2,}", RegexOptions.Compiled);

    private static readonly Regex UpdatedDateRegex =
        new(@"^updated: ""([^""]+)""$", RegexOptions.Multiline | RegexOptions.Compiled);

    /// <summary>
    /// Elements that contribute neither content nor navigation and are dropped together with their whole subtree.
    /// </summary>
    private static readonly HashSet<string> NonContentElements =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "script", "style", "noscript", "template", "svg", "form", "button", "input", "select", "textarea",
            "dialog", "iframe", "canvas", "video", "audio", "object", "embed", "link", "meta"
        };

    /// <summary>
    /// Elements that start and end on their own line of the Markdown output.
    /// </summary>
    /// <remarks>
    /// A run of inline content is a paragraph no matter which element tags it - a <c>div</c> or a <c>span</c> with
    /// inline wrappers. Leaving paragraph detection to these tags alone emits such a run as raw text, without a blank
    /// line after it, and it is then absorbed by the next Markdown block.
    /// </remarks>
    private static readonly HashSet<string> BlockElements =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "p", "div", "section", "article", "header", "footer", "aside", "main", "nav", "h1", "h2", "h3", "h4",
            "h5", "h6", "ul", "ol", "li", "pre", "blockquote", "table", "hr", "dl", "dt", "dd", "figure",
            "figcaption", "details", "summary", "address", "fieldset", "hgroup"
        };


    /// <summary>
    /// Converts a complete HTML page into Markdown.
    /// </summary>
    /// <param name="html">Rendered HTML of the page.</param>
    /// <param name="pageUrl">Absolute URL the page was served under; used to qualify relative links.</param>
    /// <param name="hasTwin">
    /// Resolves whether an internal page address has a published Markdown counterpart. Links to addresses that do not
    /// are left in their original form instead of pointing at a Markdown address that does not exist.
    /// </param>
    /// <param name="language">Receives the page language, or <c>null</c> when the page declares none.</param>
    /// <param name="canonical">
    /// Receives the address of the page - the declared canonical link when present, otherwise <paramref name="pageUrl"/>
    /// without its query. An agent fetching the Markdown of an ambiguous address (a redirect, a trailing slash, a
    /// <c>www</c> host) can always resolve the page a visitor is actually told about rather than the address it asked
    /// first.
    /// </param>
    /// <returns>The Markdown rendering of the page.</returns>
    public static string Convert(
        string html,
        Uri pageUrl,
        Func<string, bool> hasTwin,
        out string? language,
        out string canonical)
    {
        return Convert(html, pageUrl, hasTwin, skipVolatile: false, out language, out canonical);
    }

    /// <summary>
    /// Gets a stable content hash for a page, to drive an HTTP ETag.
    /// </summary>
    /// <param name="language">Receives the page language, or <c>null</c> when the page declares none.</param>
    /// <param name="updatedUtc">
    /// Receives the page modification timestamp as declared by the page, or <c>null</c> when it declares none.
    /// </param>
    /// <remarks>
    /// The hash covers the Markdown body of the page only, without its front matter, and leaves out elements marked
    /// <see cref="VolatileValue"/>.
    /// </remarks>
    public static string ContentHash(string html, Uri pageUrl, Func<string, bool> hasTwin, out string? language, out DateTime? updatedUtc)
    {
        // The hash is taken over the same conversion as the served Markdown, but with volatile
        // elements dropped and link lists sorted, so a changing banner or an unordered language
        // map leaves it unchanged.
        var markdown = Convert(html, pageUrl, hasTwin, skipVolatile: true, out language, out var canonical);

        // Only the body after the front matter contributes to the hash.
        var frontMatterEnd = markdown.IndexOf("\n---\n", 4, StringComparison.Ordinal);
        // Without a closing marker the whole output is hashed; the front matter always closes, so
        // this only guards the slice.
        var body = frontMatterEnd < 0 ? markdown : markdown[(frontMatterEnd + "\n---\n".Length)..];

        // The updated date is read back from the emitted front matter, so it carries the same
        // whitespace collapsing and escaping as the header, not the raw meta value.
        Match match = UpdatedDateRegex.Match(markdown);
        // A date without an offset is taken as UTC and any offset is converted to UTC, so
        // "2024-05-01T10:00:00+02:00" yields 08:00 UTC; an unparsable value yields null instead of
        // failing.
        updatedUtc = match.Success &&
            DateTime.TryParse(match.Groups[1].Value, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime updated)
            ? updated
            : null;

        // SHA-256 of the UTF-8 body as lowercase hex: always 64 characters, the same across builds
        // for the same body.
        return System.Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(body))).ToLowerInvariant();
    }

    /// <summary>
    /// Converts a complete HTML page into Markdown, and optionally leaves out anything marked
    /// <see cref="VolatileValue"/> as well.
    /// </summary>
    /// <param name="skipVolatile">
    /// Skip elements marked <see cref="VolatileValue"/> together with their whole subtree, and sort link lists. Used to
    /// derive the stable body of a page for its content hash.
    /// </param>
    private static string Convert(
        string html,
        Uri pageUrl,
        Func<string, bool> hasTwin,
        bool skipVolatile,
        out string? language,
        out string canonical)
    {
        ArgumentNullException.ThrowIfNull(html);
        ArgumentNullException.ThrowIfNull(pageUrl);
        ArgumentNullException.ThrowIfNull(hasTwin);

        // The document is disposed when the conversion returns; nothing taken from it may outlive
        // this method.
        using var document = HtmlDocumentParser.ParseDocument(html);
        var links = new LinkResolver(pageUrl, hasTwin, skipVolatile);

        var declaredLanguage = document.DocumentElement.GetAttribute("lang");
        // A blank lang attribute counts as no language, so the header omits the key instead of
        // writing an empty value.
        language = string.IsNullOrWhiteSpace(declaredLanguage) ? null : declaredLanguage;

        var canonicalHref = document.QuerySelector("link[rel='canonical']")?.GetAttribute("href");
        canonical = links.ResolveAsset(canonicalHref) ?? pageUrl.GetLeftPart(UriPartial.Path);

        var builder = new StringBuilder();

        // Front matter first, so a progressive consumer that only reads the head of the document learns what the page
        // is before the body - the order a model that stops reading early actually benefits from.
        builder.Append("---\n");
        // Empty or whitespace values are dropped by AppendYamlScalar, so every header key is
        // optional except noindex.
        AppendYamlScalar(builder, "title", document.Title);
        AppendYamlScalar(builder, "description", MetaContent(document, "meta[name='description']"));
        AppendYamlScalar(builder, "language", language);
        AppendYamlScalar(builder, "canonical", canonical);
        AppendYamlScalar(
            builder, "updated",
            MetaContent(document, "meta[property='article:modified_time']") ??
            MetaContent(document, "meta[property='og:updated_time']"));

        // Every declared facet, multi-valued ones as sequences.
        foreach (var (metaName, yamlKey, multiValued) in PageFacets.MetaElements)
        {
            // Meta names are matched case-insensitively by hand because the CSS attribute selector
            // compares case-sensitively; repeated equal values appear once.
            var values = document.QuerySelectorAll("meta[name]")
                .Where(element => string.Equals(element.GetAttribute("name"), metaName, StringComparison.OrdinalIgnoreCase))
                .Select(element => CollapseWhiteSpace(element.GetAttribute("content") ?? string.Empty))
                .Where(value => value.Length > 0)
                .Distinct(StringComparer.Ordinal)
                .ToList();

            if (values.Count == 0)
            {
                continue;
            }

            // Multi-valued facets are written as a YAML flow sequence, e.g. tags: ["a", "b"];
            // single-valued ones keep only the first declared value.
            if (multiValued)
            {
                builder.Append(yamlKey).Append(": [")
                    .Append(string.Join(", ", values.Select(YamlString))).Append("]\n");
            }
            else
            {
                AppendYamlScalar(builder, yamlKey, values[0]);
            }
        }

        // Only the first robots meta counts; later ones are ignored.
        var robots = document.QuerySelectorAll("meta[name]")
            .FirstOrDefault(element => string.Equals(element.GetAttribute("name"), "robots", StringComparison.OrdinalIgnoreCase))
            ?.GetAttribute("content");

        // This is a substring test, so any content containing "none" or "noindex" marks the page,
        // e.g. "noindex, follow".
        var noindex = robots is not null &&
            (robots.Contains("noindex", StringComparison.OrdinalIgnoreCase) ||
             robots.Contains("none", StringComparison.OrdinalIgnoreCase));

        // noindex is always written, unlike the other keys, so a reader can rely on it being
        // present.
        builder.Append("noindex: ").Append(noindex ? "true" : "false").Append('\n');
        builder.Append("---\n\n");

        // The body is taken from the first main element, so headers, footers and navigation
        // outside it are left out; pages without main fall back to the whole body.
        var root = document.QuerySelector("main") ?? (IElement?)document.Body;
        if (root is not null)
        {
            var blocks = RenderNodeBlocks(root, links);
            if (blocks.Count > 0)
            {
                // Blocks are separated by one blank line, and the output ends with a single
                // newline only when there is a body.
                builder.Append(string.Join("\n\n", blocks));
                builder.Append('\n');
            }
        }

        return builder.ToString();
    }

    private static string? MetaContent(IDocument document, string selector)
    {
        var content = document.QuerySelector(selector)?.GetAttribute("content");
        return string.IsNullOrWhiteSpace(content) ? null : content;
    }

    private static void AppendYamlScalar(StringBuilder builder, string key, string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return;
        }

        builder.Append(key).Append(": ").Append(YamlString(value)).Append('\n');
    }

    /// <summary>
    /// Quotes a value as a double-quoted YAML scalar, escaping backslashes and quotes.
    /// </summary>
    private static string YamlString(string value)
    {
        return "\"" + CollapseWhiteSpace(value)
            .Replace("\\", "\\\\", StringComparison.Ordinal)
            .Replace("\"", "\\\"", StringComparison.Ordinal) + "\"";
    }

    /// <summary>
    /// Renders the child subtree of a container element as Markdown blocks.
    /// </summary>
    private static List<string> RenderNodeBlocks(INode container, LinkResolver links)
    {
        var blocks = new List<string>();
        // Result is shared with the caller's list, so blocks added through the context are the
        // ones returned.
        var context = new BlockContext(links) { Result = blocks };

        // A container of sibling links is rendered as a Markdown list instead of being run together as a paragraph.
        if (container is IElement containerElement && IsMenuList(containerElement, context.Links))
        {
            // Only link children yield text here; skipped children and empty div spacers render as
            // empty strings and are filtered out.
            var items = containerElement.Children
                .Where(child => !IsSkipped(child, context.Links))
                .Select(child => RenderLink(child, context.Links))
                .Where(item => item.Length > 0);

            // A language selector is fed by a map of targets that has no order of its own, and arrives as many tiny
            // list items; sorting by the rendered label keeps switcher lists the same on every build.
            if (context.Links.SkipVolatile)
            {
                // Sorting applies only to the hash pass, so served Markdown keeps document order
                // while the hash ignores it.
                items = items.OrderBy(item => item, StringComparer.Ordinal);
            }

            var menu = string.Join("\n", items.Select(item => "- " + item));
            if (menu.Length > 0)
            {
                context.Result.Add(menu);
            }

            return context.Result;
        }

        // Inline runs between block children gather here and are flushed as a paragraph before
        // every block, keeping the document order of text and blocks.
        context.Inline = new StringBuilder();

        foreach (var childNode in container.ChildNodes)
        {
            // Non-content elements count as blocks so they also end the current paragraph;
            // IsSkipped then drops them.
            if (childNode is IElement element && IsBlockElement(element))
            {
                context.Flush();

                if (!IsSkipped(element, context.Links))
                {
                    context.Result.AddRange(RenderBlock(element, context.Links));
                }

                continue;
            }

            context.Inline.Append(RenderInlineNode(childNode, context.Links));
        }

        context.Flush();

        return context.Result;
    }

    /// <summary>
    /// Returns <c>true</c> for an element whose children are at least two links, besides skipped elements and empty
    /// <c>div</c> elements, with no text between them, so that it is a navigation list and not a paragraph.
    /// </summary>
    private static bool IsMenuList(IElement element, LinkResolver links)
    {
        // A link is never its own menu, and a single child is a paragraph rather than a list.
        if (element.LocalName == "a" || element.Children.Length < 2)
        {
            return false;
        }

        var onlyLinks = element.Children.All(child =>
            child.LocalName == "a" ||
            IsSkipped(child, links) ||
            (child.ChildNodes.Length == 0 && child.LocalName == "div"));

        var noText = element.ChildNodes.OfType<IText>().All(text =>
            string.IsNullOrWhiteSpace(text.Data));

        // At least two real links are required, so a container of one link plus spacers stays
        // inline text.
        return onlyLinks && noText && element.Children.Count(child => child.LocalName == "a") >= 2;
    }

    private static bool IsBlockElement(IElement element)
    {
        return BlockElements.Contains(element.LocalName) || NonContentElements.Contains(element.LocalName);
    }

    private static bool IsSkipped(IElement element, LinkResolver links)
    {
        var skip = element.GetAttribute(SkipAttribute);

        // Any of these markers drops the whole subtree; volatile elements drop only in the hash
        // pass.
        return NonContentElements.Contains(element.LocalName)
               || element.HasAttribute("hidden")
               || string.Equals(element.GetAttribute("aria-hidden"), "true", StringComparison.OrdinalIgnoreCase)
               || string.Equals(skip, SkipValue, StringComparison.OrdinalIgnoreCase)
               || (links.SkipVolatile && string.Equals(skip, VolatileValue, StringComparison.OrdinalIgnoreCase));
    }

    private static IEnumerable<string> RenderBlock(IElement element, LinkResolver links)
    {
        switch (element.LocalName)
        {
            case "h1":
            case "h2":
            case "h3":
            case "h4":
            case "h5":
            case "h6":
                var heading = CollapseLineWhiteSpace(RenderInline(element, links));
                // The heading level comes from the tag digit, so h3 gives "### "; an empty heading
                // emits nothing rather than a bare marker.
                return heading.Length == 0
                    ? []
                    : [new string('#', element.LocalName[1] - '0') + " " + heading];

            case "ul":
            case "ol":
                var list = RenderList(element, links);
                return list.Length == 0 ? [] : [list];

            case "pre":
                // Code blocks use raw text content, so markup inside pre is neither escaped nor
                // rendered as links.
                return [RenderCodeBlock(element)];

            case "blockquote":
                var quoted = RenderNodeBlocks(element, links);
                if (quoted.Count == 0)
                {
                    return [];
                }

                // Every line of the nested blocks gets the quote prefix, and blank lines become a
                // bare ">" so the quote stays one block.
                var quote = string.Join("\n\n", quoted).Split('\n')
                    .Select(line => line.Length == 0 ? ">" : "> " + line);

                return [string.Join("\n", quote)];

            case "table":
                var table = RenderTable(element, links);
                return table.Length == 0 ? [] : [table];

            case "hr":
                return ["---"];

            case "dt":
            case "summary":
                var term = CollapseLineWhiteSpace(RenderInline(element, links));
                // Definition terms and summary lines have no Markdown form and are rendered as
                // bold lines.
                return term.Length == 0 ? [] : ["**" + term + "**"];

            default:
                return RenderNodeBlocks(element, links);
        }
    }

    private static string RenderList(IElement list, LinkResolver links)
    {
        var ordered = list.LocalName == "ol";
        // A missing or non-numeric start attribute numbers from 1; negative starts are kept as
        // given.
        var number = int.TryParse(list.GetAttribute("start"), NumberStyles.Integer, CultureInfo.InvariantCulture,
            out var start)
            ? start
            : 1;

        var items = new List<string>();

        foreach (var item in list.Children.Where(child => child.LocalName == "li" && !IsSkipped(child, links)))
        {
            var blocks = RenderNodeBlocks(item, links);
            if (blocks.Count == 0)
            {
                // Items that render empty are skipped and do not consume a number, so numbering
                // stays contiguous.
                continue;
            }

            var marker = ordered ? number.ToString(CultureInfo.InvariantCulture) + ". " : "- ";
            // Continuation lines are indented by the marker width, e.g. three spaces after "1. ",
            // so nested blocks stay inside the item; ten or more items widen it to four.
            var indent = new string(' ', marker.Length);
            number++;

            // Blank lines between blocks stay unindented, so no trailing spaces form a forced
            // break.
            var lines = string.Join("\n\n", blocks).Split('\n');
            var builder = new StringBuilder(marker).Append(lines[0]);

            foreach (var line in lines.Skip(1))
            {
                builder.Append('\n');
                if (line.Length > 0)
                {
                    builder.Append(indent).Append(line);
                }
            }

            items.Add(builder.ToString());
        }

        return string.Join("\n", items);
    }

    private static string RenderCodeBlock(IElement block)
    {
        // Only surrounding newlines are trimmed, so leading indentation of the first code line is
        // preserved.
        var content = block.TextContent.ReplaceLineEndings("\n").Trim('\n');

        var code = block.QuerySelector("code");
        var language = code?.ClassList
            .FirstOrDefault(name => name.StartsWith("language-", StringComparison.Ordinal))
            ?.Substring("language-".Length);

        // Code blocks may themselves contain fenced snippets, so the fence is one backtick longer than the longest
        // backtick run inside the block.
        var fence = new string('`', Math.Max(3, CodeRunRegex.Matches(content).Select(match => match.Length).DefaultIfEmpty(0).Max() + 1));

        return fence + (language ?? string.Empty) + "\n" + content + "\n" + fence;
    }

    private static string RenderTable(IElement table, LinkResolver links)
    {
        var rows = new List<List<string>>();
        var headerHasCells = false;

        // Rows of nested tables are excluded by checking the nearest table, so an inner table does
        // not add rows to the outer one.
        foreach (var row in table.QuerySelectorAll("tr").Where(row => row.Closest("table") == table))
        {
            var cells = new List<string>();

            foreach (var cell in row.Children.Where(child => child.LocalName is "td" or "th"))
            {
                // Cell blocks are joined by spaces because a Markdown table cell cannot hold line
                // breaks.
                var content = CollapseLineWhiteSpace(string.Join(" ", RenderNodeBlocks(cell, links).Select(CollapseWhiteSpace)));

                // Pipes terminate a cell in GitHub flavored Markdown, so cell content escapes them.
                cells.Add(content.Replace("|", "\\|", StringComparison.Ordinal));
            }

            if (cells.Count > 0)
            {
                if (rows.Count == 0)
                {
                    // Only the first non-empty row decides the header: it is one when it sits in
                    // thead or holds only th cells.
                    headerHasCells = row.ParentElement?.LocalName == "thead" || row.Children.All(child => child.LocalName == "th");
                }

                rows.Add(cells);
            }
        }

        if (rows.Count == 0)
        {
            return string.Empty;
        }

        // Rows shorter than the widest row are padded with empty cells.
        var columnCount = rows.Max(row => row.Count);
        // Without a header row, an empty header row is emitted, since a GitHub table requires one.
        var header = headerHasCells ? rows[0] : Enumerable.Repeat(string.Empty, columnCount).ToList();
        var body = headerHasCells ? rows.Skip(1) : rows;

        var builder = new StringBuilder();
        AppendTableRow(builder, header, columnCount);
        builder.Append('|').Append(string.Concat(Enumerable.Repeat(" --- |", columnCount))).Append('\n');

        foreach (var row in body)
        {
            AppendTableRow(builder, row, columnCount);
        }

        // The trailing newline is removed so the table joins like every other block.
        return builder.ToString().TrimEnd('\n');
    }

    private static void AppendTableRow(StringBuilder builder, List<string> row, int columnCount)
    {
        builder.Append('|');
        for (var i = 0; i < columnCount; i++)
        {
            builder.Append(' ').Append(i < row.Count ? row[i] : string.Empty).Append(" |");
        }

        builder.Append('\n');
    }

    private static string RenderInline(INode scope, LinkResolver links)
    {
        var builder = new StringBuilder();

        foreach (var child in scope.ChildNodes)
        {
            builder.Append(RenderInlineNode(child, links));
        }

        return builder.ToString();
    }

    private static string RenderInlineNode(INode node, LinkResolver links)
    {
        if (node is IText text)
        {
            // Source line breaks are presentation, not prose; a run of spaces and newlines collapses to a single
            // space, matching how the browser renders it.
            return RenderInlineText(CollapseWhiteSpaceRegex.Replace(text.Data, " "));
        }

        if (node is not IElement element || IsSkipped(element, links))
        {
            return string.Empty;
        }

        switch (element.LocalName)
        {
            case "br":
                // Two trailing spaces before the newline are a Markdown forced break;
                // CollapseLineWhiteSpace splits on exactly this sequence.
                return "  \n";

            case "strong":
            case "b":
                return EmphasisMarker(RenderInline(element, links), "**");

            case "em":
            case "i":
                return EmphasisMarker(RenderInline(element, links), "*");

            case "code":
            case "samp":
            case "kbd":
                // Inline code takes raw text content, so child markup is flattened and not
                // escaped.
                return InlineCode(element.TextContent);

            case "a":
                return RenderLink(element, links);

            case "img":
                return RenderImage(element, links);

            default:
                var content = RenderInline(element, links);
                // Unknown inline containers still contribute their text; block containers separate their neighbours.
                return BlockElements.Contains(element.LocalName) ? " " + content + " " : content;
        }
    }

    private static string RenderLink(IElement element, LinkResolver links)
    {
        if (element.LocalName != "a")
        {
            return string.Empty;
        }

        var label = CollapseLineWhiteSpace(RenderInline(element, links));

        // Anchors that carry only a visual mark - the "#" self-link next to every heading - have no text of their own
        // and fall back to their accessible name.
        if (label.Length == 0)
        {
            // The accessible name is escaped here because, unlike rendered children, it has not
            // passed through RenderInlineText.
            label = RenderInlineText(CollapseWhiteSpace(element.GetAttribute("aria-label") ??
                                                        element.GetAttribute("title") ??
                                                        string.Empty));
        }

        var target = links.Resolve(element.GetAttribute("href"));

        // A link with no usable target keeps only its label, and an empty label drops the link, so
        // no "[](x)" is emitted.
        if (target is null || label.Length == 0)
        {
            return label;
        }

        return "[" + label + "](" + target + ")";
    }

    private static string RenderImage(IElement element, LinkResolver links)
    {
        var alt = CollapseWhiteSpace(element.GetAttribute("alt") ?? string.Empty);
        var target = links.ResolveAsset(element.GetAttribute("src"));

        // Images without alt text or with inline data addresses are dropped, as they carry nothing
        // readable.
        if (alt.Length == 0 || target is null || target.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
        {
            return string.Empty;
        }

        return "![" + RenderInlineText(alt) + "](" + target + ")";
    }

    /// <summary>
    /// Moves leading and trailing spaces outside of the emphasis markers, so that emphasis applied to an element that
    /// also carries text is still recognized as emphasis.
    /// </summary>
    private static string EmphasisMarker(string inline, string marker)
    {
        var core = inline.Trim();
        if (core.Length == 0)
        {
            // Whitespace-only emphasis is returned unchanged, so no empty "****" is emitted.
            return inline;
        }

        var leading = char.IsWhiteSpace(inline[0]) ? " " : string.Empty;
        var trailing = char.IsWhiteSpace(inline[^1]) ? " " : string.Empty;

        return leading + marker + core + marker + trailing;
    }

    private static string InlineCode(string code)
    {
        var text = CollapseWhiteSpace(code);
        if (text.Length == 0)
        {
            return string.Empty;
        }

        // The fence is one backtick longer than the longest run inside, so "a``b" is wrapped in
        // three backticks.
        var fence = new string('`', CodeRunRegex.Matches(text).Select(match => match.Length).DefaultIfEmpty(0).Max() + 1);
        // A space pads code that starts or ends with a backtick so it does not merge with the
        // fence.
        var padding = text.StartsWith('`') || text.EndsWith('`') ? " " : string.Empty;

        return fence + padding + text + padding + fence;
    }

    /// <summary>
    /// Escapes characters that would otherwise change the meaning of ordinary text. An underscore between two letters
    /// or digits is left as is.
    /// </summary>
    private static string RenderInlineText(string inline)
    {
        var builder = new StringBuilder(inline.Length);

        for (var i = 0; i < inline.Length; i++)
        {
            var character = inline[i];

            var escape = character switch
            {
                '*' or '`' or '[' or ']' or '<' or '\\' => true,
                '_' => i == 0 ||
                       i == inline.Length - 1 ||
                       !char.IsLetterOrDigit(inline[i - 1]) ||
                       !char.IsLetterOrDigit(inline[i + 1]),
                _ => false
            };

            if (escape)
            {
                builder.Append('\\');
            }

            builder.Append(character);
        }

        return builder.ToString();
    }

    private static string CollapseWhiteSpace(string value)
    {
        return CollapseWhiteSpaceRegex.Replace(value, " ").Trim();
    }

    /// <summary>
    /// Collapses whitespace per source line while keeping forced line breaks intact.
    /// </summary>
    private static string CollapseLineWhiteSpace(string value)
    {
        // Runs of two or more spaces left inside a line are reduced to one, so only the split
        // sequence remains a forced break; empty lines are dropped.
        return string.Join("  \n", value.Split("  \n")
            .Select(line => TrailingForcedBreakRegex.Replace(line, " ").Trim())
            .Where(line => line.Length > 0));
    }

    /// <summary>
    /// Collects the blocks of a container while its inline content is gathered into paragraphs.
    /// </summary>
    private sealed class BlockContext(LinkResolver links)
    {
        public LinkResolver Links => links;

        public StringBuilder Inline { get; set; } = new();

        public List<string> Result { get; init; } = [];

        /// <summary>
        /// Adds the gathered inline content as a paragraph, when it holds any text.
        /// </summary>
        public void Flush()
        {
            var paragraph = CollapseLineWhiteSpace(Inline.ToString());
            if (paragraph.Length > 0)
            {
                Result.Add(paragraph);
            }

            // Clearing after every flush lets the same builder gather the next paragraph.
            Inline.Clear();
        }
    }

    /// <summary>
    /// Resolves link targets of a page that is served under a Markdown address.
    /// </summary>
    private sealed class LinkResolver(Uri pageUrl, Func<string, bool> hasTwin, bool skipVolatile)
    {
        public bool SkipVolatile => skipVolatile;

        /// <summary>
        /// Qualifies a reference against the page, without pointing it at a Markdown address.
        /// </summary>
        public string? ResolveAsset(string? href)
        {
            // Relative and absolute references both resolve against the page; a blank or
            // unparsable one yields null.
            if (string.IsNullOrWhiteSpace(href) || !Uri.TryCreate(pageUrl, href.Trim(), out var uri))
            {
                return null;
            }

            return uri.AbsoluteUri;
        }

        /// <summary>
        /// Qualifies a reference against the page and points links to page twins at their Markdown address.
        /// </summary>
        public string? Resolve(string? href)
        {
            // Fragment-only links point within the page and are dropped, leaving only their label.
            if (string.IsNullOrWhiteSpace(href) || href.TrimStart().StartsWith('#'))
            {
                return null;
            }

            if (!Uri.TryCreate(pageUrl, href.Trim(), out var uri))
            {
                return null;
            }

            // Only http, https, mailto and tel survive, so other schemes render as plain label
            // text.
            if (uri.Scheme != Uri.UriSchemeHttp &&
                uri.Scheme != Uri.UriSchemeHttps &&
                uri.Scheme != Uri.UriSchemeMailto &&
                uri.Scheme != "tel")
            {
                return null;
            }

            // Only same host and port addresses with a Markdown twin are rewritten; any other
            // address is kept as absolute.
            if (!string.Equals(uri.Host, pageUrl.Host, StringComparison.OrdinalIgnoreCase) ||
                uri.Port != pageUrl.Port ||
                !hasTwin(uri.AbsolutePath))
            {
                return uri.AbsoluteUri;
            }

            // Only the path changes, so the query and fragment of the original link carry over to
            // the Markdown address.
            var builder = new UriBuilder(uri) { Path = MarkdownAddress.ToMarkdownPath(uri.AbsolutePath) };
            return builder.Uri.AbsoluteUri;
        }
    }
}
