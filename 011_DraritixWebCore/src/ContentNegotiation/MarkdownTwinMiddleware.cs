using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;

namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// Produces machine-readable representations of HTML pages for consumers that ask for them through
/// <c>Accept</c>, and plants the good-citizen hints - <c>Vary: Accept</c>, <c>Link: rel="alternate"</c>
/// and <c>llms.txt</c> advertising - on every page answer.
/// </summary>
/// <remarks>
/// <para>
/// Only GET and HEAD requests on page addresses are handled. The representation is chosen from the
/// <c>Accept</c> header and whether the Markdown address of the page was requested. An HTML page answer
/// for which no offered representation is acceptable gets <c>406</c> with a problem detail.
/// </para>
/// <para>
/// When a page representation is chosen the original response body is replaced; the original length header is removed.
/// The <c>ETag</c>, when present, is refined per representation so caches keep the versions apart.
/// </para>
/// </remarks>
public class MarkdownTwinMiddleware
{
    /// <summary>
    /// Set on <see cref="HttpContext.Items"/> while the answer is from an HTML page with its Markdown twin,
    /// under which that twin is also announced to the client, so that other components can find it.
    /// </summary>
    private const string KeyMarkdownTwinUrl = "draritix-markdown-twin-url";

    private readonly RequestDelegate _next;
    private readonly MarkdownTwinOptions _options;

    /// <summary>
    /// The absolute address of the Markdown twin of the page answered on the current request, or
    /// <c>null</c> when there is none or the answer is not <c>200</c>.
    /// Used to announce the twin with a <c>Link</c> header.
    /// </summary>
    public static string GetMarkdownUrl(HttpContext context)
    {
        // Only a 200 answer carries a twin; redirects, errors and 304 answers return null even
        // when the key was set.
        if (context.Response.StatusCode != StatusCodes.Status200OK)
            return null;

        // The item may be absent when the request was not a page address or the representation was
        // not HTML.
        return context.Items.TryGetValue(KeyMarkdownTwinUrl, out var url)
            ? url as string
            : null;
    }

    /// <summary>
    /// The absolute address of the curated Markdown index at <paramref name="llmsTxtPath"/> (see
    /// <see cref="MarkdownTwinOptions.LlmsTxtPath"/>; default <c>/llms.txt</c>), below the scheme, host and
    /// path base of the current request. Used to announce the index with the <c>describedby</c> relation.
    /// </summary>
    public static string GetLlmsTxtUrl(HttpContext context, string llmsTxtPath = "/llms.txt")
    {
        return context.Request.Scheme + "://" + context.Request.Host.Value + context.Request.PathBase.Value + llmsTxtPath;
    }

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="next">The next component in the middleware pipeline.</param>
    /// <param name="options">The options of the transformation.</param>
    public MarkdownTwinMiddleware(
        RequestDelegate next,
        MarkdownTwinOptions options)
    {
        _next = next;
        _options = options;
    }

    /// <summary>
    /// Invokes the next component in the pipeline and, for an answer on a page address, produces
    /// the requested representation. The response is buffered when another representation was chosen
    /// or page content is observed; the original HTML is replaced when a page representation was chosen.
    /// </summary>
    public async Task Invoke(HttpContext context)
    {
        var request = context.Request;
        if (!HttpMethods.IsGet(request.Method) && !HttpMethods.IsHead(request.Method))
        {
            await _next(context);
            return;
        }

        // A null path value is treated as the root so the address checks always get a string.
        var path = request.Path.Value ?? "/";
        // A null result means the request was not for a Markdown address; otherwise the page path
        // behind it is used for every later check.
        var htmlPath = MarkdownAddress.ToPagePath(path);
        var isMarkdownAddress = htmlPath != null;

        if (htmlPath == null)
        {
            htmlPath = path;
        }

        // Non-page addresses pass through untouched, including a Markdown address whose page is
        // not a page.
        if (!_options.IsPage(htmlPath))
        {
            await _next(context);
            return;
        }

        // A null representation means nothing offered is acceptable; the refusal only happens
        // after the answer proves to be HTML.
        var representation = PageRepresentation.Choose(request.Headers.Accept.ToString(), isMarkdownAddress);

        var pageUrl = request.Scheme + "://" + request.Host.Value + request.PathBase.Value + htmlPath;
        var markdownUrl = request.Scheme + "://" + request.Host.Value + request.PathBase.Value + MarkdownAddress.ToMarkdownPath(htmlPath);

        if (representation == PageRepresentationType.Html)
        {
            // The markdown address of the page, announced to the client once the answer proves to be HTML.
            context.Items[KeyMarkdownTwinUrl] = markdownUrl;

            // Headers are added at response start because only then are the status and content
            // type known; the same HTML path may also be buffered below.
            context.Response.OnStarting(() =>
            {
                AppendVary(context.Response);

                // Redirects and non-HTML answers keep only Vary, so no twin is advertised for
                // content that has none.
                if (context.Response.StatusCode == StatusCodes.Status200OK
                    && IsHtml(context.Response.ContentType))
                {
                    context.Response.Headers.Append(
                        HeaderNames.Link,
                        $"<{markdownUrl}>; rel=\"alternate\"; type=\"text/markdown\"");

                    AppendRepresentationLinks(context.Response, pageUrl);

                    // The curated index is offered through the standard relation for llms.txt.
                    AppendLlmsTxtDescribedBy(context);
                }

                return Task.CompletedTask;
            });

            // Without a content observer an HTML answer is streamed straight through and never
            // buffered.
            if (_options.OnPageContent == null)
            {
                await _next(context);
                return;
            }
        }

        await AnswerRepresentation(context, representation, isMarkdownAddress, htmlPath, pageUrl, markdownUrl);
    }

    /// <summary>
    /// Buffers the answer and, for an HTML page answer, replaces it by the requested representation,
    /// refusing with 406 when no offered representation is acceptable.
    /// </summary>
    private async Task AnswerRepresentation(
        HttpContext context,
        PageRepresentationType? representation,
        bool isMarkdownAddress,
        string page,
        string pageUrl,
        string markdownUrl)
    {
        var (owner, executionOptions) = AspNetCoreHelper.GetRequestContext(context);

        var response = context.Response;
        var bodyFeature = context.Features.Get<IHttpResponseBodyFeature>()
                          ?? throw new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgenmdt001",
                              "Missing response body feature.");

        var buffer = new MemoryStream();

        string translatedSitePath;

        try
        {
            // The body is captured into memory so it can be replaced; the original feature is kept
            // so it can be restored.
            context.Features.Set<IHttpResponseBodyFeature>(
                new StreamResponseBodyFeature(buffer, bodyFeature));

            translatedSitePath = context.Request.Path.Value ?? "/";

            // The page itself is requested for its markdown address.
            if (isMarkdownAddress)
            {
                // The downstream pipeline sees the page path, not the Markdown address, so it
                // renders the normal HTML page.
                context.Request.Path = new PathString(page);
            }

            try
            {
                await _next(context);
            }
            finally
            {
                // Restoring in finally keeps the original feature and path even when the next
                // component throws, so error handling writes to the real body.
                context.Features.Set(bodyFeature);
                context.Request.Path = translatedSitePath;
            }

            var executionOptionsBuffered = AspNetCoreHelper.GetExecutionOptions(owner, context);

            var htmlAnswered = response.StatusCode == StatusCodes.Status200OK
                               && IsHtml(response.ContentType);

            // A 406 is given only for an HTML 200 answer; other answers, such as redirects or
            // errors, are passed on even when Accept matched nothing.
            if (htmlAnswered && representation == null)
            {
                await RefuseUnoffered(owner, executionOptionsBuffered, context, pageUrl, markdownUrl);
                return;
            }

            AppendVary(response);

            if (representation == PageRepresentationType.Html)
            {
                // The length is set only when the downstream left none and something was written,
                // so an empty body or an explicit length is kept.
                if (response.ContentLength == null && buffer.Length > 0)
                {
                    response.ContentLength = buffer.Length;
                }

                if (buffer.Length > 0)
                {
                    buffer.Position = 0;

                    await buffer.CopyToAsync(response.Body, context.RequestAborted);
                }

                // The content hash is taken after the HTML has been copied out, so the observer
                // never delays the answer.
                if (htmlAnswered)
                {
                    TakeContentHash(
                        owner,
                        executionOptionsBuffered,
                        Encoding.UTF8.GetString(buffer.GetBuffer(), 0, (int)buffer.Length),
                        page,
                        pageUrl);
                }

                return;
            }

            if (!htmlAnswered)
            {
                // Redirects on a Markdown address are rewritten so the client follows to another
                // Markdown address instead of HTML.
                if (isMarkdownAddress)
                {
                    ApplyRedirectToMarkdown(context);
                }

                if (buffer.Length > 0)
                {
                    buffer.Position = 0;

                    await buffer.CopyToAsync(response.Body, context.RequestAborted);
                }

                return;
            }

            // GetBuffer may be longer than the content, so only the written length is decoded.
            var html = Encoding.UTF8.GetString(buffer.GetBuffer(), 0, (int)buffer.Length);

            string markdown;
            string language;
            string canonicalUrl;

            try
            {
                markdown = HtmlPageMarkdown.Convert(html, new Uri(pageUrl), _options.IsPage, out language, out canonicalUrl);
            }
            catch (Exception exception)
            {
                // The page is attached to the exception data before rethrowing so that failures
                // can be traced to the page.
                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptionsBuffered,
                    "draritix-markdown-twin-page",
                    page);
                throw;
            }

            var (body, mediaType, extension) = representation switch
            {
                PageRepresentationType.Text => (markdown, "text/plain; charset=utf-8", "txt"),
                PageRepresentationType.Json => (PageDocument.ToJson(markdown), "application/json; charset=utf-8", "json"),
                PageRepresentationType.Xml => (PageDocument.ToXml(markdown), PageRepresentation.GetXmlContentType(context.Request.Headers.Accept.ToString()), "xml"),
                _ => (markdown, "text/markdown; charset=utf-8", "md")
            };

            var bytes = Encoding.UTF8.GetBytes(body);

            // The HTML answer's Link and length headers no longer describe the new body and are
            // dropped before the new ones are set.
            response.Headers.Remove(HeaderNames.Link);
            response.Headers.Remove(HeaderNames.ContentLength);

            // The entity differs per representation, so caches must keep them apart.
            var etag = response.Headers.ETag;

            if (!StringValues.IsNullOrEmpty(etag))
            {
                // The suffix goes inside the closing quote; "abc" becomes "abc-md" for Markdown,
                // and a weak tag keeps its W/ prefix.
                response.Headers.ETag = etag.ToString().TrimEnd('"') + "-" + extension + "\"";
            }

            response.ContentType = mediaType;
            response.ContentLength = bytes.Length;

            if (language != null)
            {
                response.Headers.ContentLanguage = language;
            }

            response.Headers.Append(
                HeaderNames.Link,
                $"<{canonicalUrl}>; rel=\"canonical\"");

            AppendLlmsTxtDescribedBy(context);

            DraritixTrace.WriteLine(
                owner,
                executionOptionsBuffered,
                $"Answered page '{page}' as {representation} of {bytes.Length:N0} bytes from {buffer.Length:N0} bytes of HTML.",
                "itgenmdt002",
                LoggingLevel.Debug,
                tag: page,
                bytesProcessed: bytes.Length);

            await response.Body.WriteAsync(bytes, context.RequestAborted);

            // The HTML, not the converted body, is hashed, so every representation of a page gives
            // the same hash.
            TakeContentHash(owner, executionOptionsBuffered, html, page, pageUrl);
        }
        finally
        {
            buffer.Dispose();
        }
    }

    /// <summary>
    /// Hands the content hash of the page's HTML to <see cref="MarkdownTwinOptions.OnPageContent"/>,
    /// in the background so that the answer is not delayed. Failures are only traced.
    /// </summary>
    private void TakeContentHash(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string html,
        string page,
        string pageUrl)
    {
        var onPageContent = _options.OnPageContent;

        if (onPageContent == null)
        {
            return;
        }

        var isPage = _options.IsPage;

        // Fire and forget: the task is not awaited, so the observer runs after the answer and
        // exceptions are only traced.
        _ = Task.Run(() =>
        {
            try
            {
                var hash = HtmlPageMarkdown.ContentHash(html, new Uri(pageUrl), isPage, out var detail, out var lastModified);

                onPageContent(new PageContentObservation(page, detail, hash, lastModified));
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Content hash of page '" + page + "' not taken: " + exception.Message,
                    "itgenmdt004",
                    LoggingLevel.Warning,
                    tag: page);
            }
        });
    }

    /// <summary>
    /// Refuses the request with <c>406 Not Acceptable</c>, listing the offered media types in the problem
    /// detail and announcing the page's representations with <c>Link</c> headers.
    /// </summary>
    private async Task RefuseUnoffered(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext context,
        string pageUrl,
        string markdownUrl)
    {
        // Clear drops any headers and body from the HTML answer before the problem answer is
        // written.
        context.Response.Clear();

        var problem = ErrorAnswer.FromStatus(owner, executionOptions, context, StatusCodes.Status406NotAcceptable, "itgenmdt003", null, null);

        problem.Details.Add(new("offered", string.Join(", ", PageRepresentation.OfferedMediaTypes)));

        context.Response.Headers.Append(
            HeaderNames.Link,
            $"<{pageUrl}>; rel=\"alternate\"; type=\"text/html\"");
        context.Response.Headers.Append(
            HeaderNames.Link,
            $"<{markdownUrl}>; rel=\"alternate\"; type=\"text/markdown\"");

        AppendRepresentationLinks(context.Response, pageUrl);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Page refused with 406 for Accept '{context.Request.Headers.Accept}'.",
            "itgenmdt003",
            LoggingLevel.Debug,
            tag: context.Request.Path.Value);

        await ErrorAnswerWriter.WriteAsync(owner, executionOptions, context, problem);
    }

    /// <summary>
    /// Rewrites a redirect to a page on the same host into a redirect to that page's markdown address,
    /// so that a markdown request stays on markdown addresses.
    /// </summary>
    private void ApplyRedirectToMarkdown(HttpContext context)
    {
        var response = context.Response;

        // Only 3xx answers carry a Location to rewrite.
        if (response.StatusCode < 300 || response.StatusCode > 399)
        {
            return;
        }

        string location = response.Headers.Location;

        if (string.IsNullOrEmpty(location)
            || !Uri.TryCreate(new Uri(context.Request.Scheme + "://" + context.Request.Host.Value), location, out var target))
        {
            return;
        }

        // Off-host targets, non-pages and targets already at a Markdown address are left
        // unchanged, which also prevents a double suffix.
        if (!string.Equals(target.Host, context.Request.Host.Host, StringComparison.OrdinalIgnoreCase)
            || !_options.IsPage(target.AbsolutePath)
            || MarkdownAddress.IsMarkdownAddress(target.AbsolutePath))
        {
            return;
        }

        var markdownPath = MarkdownAddress.ToMarkdownPath(target.AbsolutePath);

        // An absolute Location stays absolute; a relative one becomes a path-only Markdown address
        // with the query kept.
        response.Headers.Location = Uri.IsWellFormedUriString(location, UriKind.Absolute)
            ? new UriBuilder(target) { Path = markdownPath }.Uri.AbsoluteUri
            : markdownPath + target.Query;
    }

    /// <summary>
    /// Announces the curated index - <c>llms.txt</c> by default, per <see cref="MarkdownTwinOptions.LlmsTxtPath"/> -
    /// as the standard <c>describedby</c> relation. Nothing is announced when no path is set.
    /// </summary>
    private void AppendLlmsTxtDescribedBy(HttpContext context)
    {
        if (string.IsNullOrEmpty(_options.LlmsTxtPath))
        {
            return;
        }

        context.Response.Headers.Append(
            HeaderNames.Link,
            $"<{GetLlmsTxtUrl(context, _options.LlmsTxtPath)}>; rel=\"describedby\"");
    }

    /// <summary>
    /// Announces every offered machine representation of the page's address as an own
    /// <c>Link rel="alternate"</c> target, alongside the Markdown twin.
    /// </summary>
    private static void AppendRepresentationLinks(HttpResponse response, string pageUrl)
    {
        foreach (var mediaType in new[] { "text/plain", "application/json", "application/xml" })
        {
            response.Headers.Append(
                HeaderNames.Link,
                $"<{pageUrl}>; rel=\"alternate\"; type=\"{mediaType}\"");
        }
    }

    /// <summary>
    /// Whether the content type denotes HTML.
    /// </summary>
    private static bool IsHtml(string contentType)
    {
        return contentType != null
            && contentType.StartsWith("text/html", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Appends this middleware's content-negotiation variants to the <c>Vary</c> header.
    /// </summary>
    /// <param name="response">The response whose <c>Vary</c> header is appended to.</param>
    private static void AppendVary(HttpResponse response)
    {
        // Vary already holding Accept or "*" is left as is, so repeated calls (at start and after
        // buffering) never duplicate it.
        var hasVary = response.Headers.Vary.Any(value =>
            value != null && value
                .Split(',', StringSplitOptions.TrimEntries)
                .Any(header => string.Equals(header, HeaderNames.Accept, StringComparison.OrdinalIgnoreCase) || header == "*"));

        if (!hasVary)
        {
            response.Headers.Append(HeaderNames.Vary, HeaderNames.Accept);
        }
    }
}
