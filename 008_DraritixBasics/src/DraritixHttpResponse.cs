/*
 * Wraps an HTTP answer whose headers have already arrived and exposes its status, headers, cookies
 * and body. The constructor copies all headers once into a case-insensitive dictionary, so later
 * lookups never touch the message again. Cookies are parsed only when first asked for and then
 * cached. The body is handed out as a stream that bounds every read by a per-read timeout and a
 * cancellation token. The answer owns the message and the receive-deadline scope it was given, and
 * releases both only in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Draritix.Basics
{
    /// <summary>
    /// The answer that <see cref="DraritixHttpRequest.GetResponseAsync"/> gives back.
    /// </summary>
    /// <remarks>
    /// The headers have already been read when the answer is handed out. The body is
    /// offered through <see cref="GetResponseStream(GlobalState, ExecutionOptions)"/>
    /// as a stream whose reads are bounded by a timeout and a cancellation token.
    /// </remarks>
    internal sealed class DraritixHttpResponse : IDraritixHttpResponse, System.IDisposable, IDraritixHttpAnswerFacts
    {
        private readonly HttpResponseMessage _httpResponseMessage;

        // The receive deadline of the call.
        private readonly IDisposable? _bound;

        /// <summary>
        /// Timeout in milliseconds for each read of the body.
        /// </summary>
        private readonly int _bodyReadTimeoutMs;

        /// <summary>
        /// Cancellation the reads of the body are watched with.
        /// </summary>
        private readonly System.Threading.CancellationToken _bodyReadCancellationToken;

        /// <summary>
        /// Each entry joins all values of one header with commas, so two Cache-Control values
        /// "no-cache" and "no-store" become "no-cache,no-store".
        /// </summary>
        private readonly Dictionary<string, string> _headersOfAnswer;

        /// <summary>
        /// Stays null until the first GetCookies call; after that it holds the parsed result,
        /// possibly empty, for all later calls.
        /// </summary>
        private CookieCollection? _cookiesFromAnswer;

        /// <summary>
        /// The scope passed as bound becomes owned by this answer and lives until Dispose, so the
        /// deadline set up by the caller is released together with the message.
        /// </summary>
        internal DraritixHttpResponse(HttpResponseMessage httpResponseMessage, IDisposable? bound = null, int bodyReadTimeoutMs = -1, System.Threading.CancellationToken bodyReadCancellationToken = default)
        {
            _httpResponseMessage = httpResponseMessage ?? throw new ArgumentNullException("response");
            _bound = bound;
            _bodyReadTimeoutMs = bodyReadTimeoutMs;
            _bodyReadCancellationToken = bodyReadCancellationToken;

            _headersOfAnswer = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (var header in httpResponseMessage.Headers)
            {
                _headersOfAnswer[header.Key] = string.Join(",", header.Value);
            }

            if (httpResponseMessage.Content != null)
            {
                foreach (var header in httpResponseMessage.Content.Headers)
                {
                    // Message headers are copied first and win; a content header with the same
                    // name, compared without case, is skipped rather than merged.
                    if (!_headersOfAnswer.ContainsKey(header.Key))
                    {
                        _headersOfAnswer[header.Key] = string.Join(",", header.Value);
                    }
                }
            }
        }

        public HttpStatusCode StatusCode
        {
            get { return _httpResponseMessage.StatusCode; }
        }

        public string StatusDescription
        {
            get { return _httpResponseMessage.ReasonPhrase; }
        }

        public Uri ResponseUri
        {
            get { return _httpResponseMessage.RequestMessage?.RequestUri; }
        }

        public string? ContentType
        {
            get { return _httpResponseMessage.Content?.Headers?.ContentType?.ToString(); }
        }

        public long ContentLength
        {
            // Gives -1 both when there is no content and when the answer declares no length.
            get { return _httpResponseMessage.Content?.Headers?.ContentLength ?? -1L; }
        }

        public IReadOnlyDictionary<string, string> Headers
        {
            get
            {
                return _headersOfAnswer;
            }
        }

        public CookieCollection GetCookies(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_cookiesFromAnswer == null)
            {
                var cookies = new CookieCollection();

                // The Set-Cookie values are parsed into a fresh container of their own, so nothing
                // here changes any container the caller keeps.
                var headerValues = _httpResponseMessage.Headers.TryGetValues("Set-Cookie", out var set)
                    ? set
                    : null;

                // Without Set-Cookie headers or without a URI, the cached result is an empty
                // collection and the headers are never read again.
                if (headerValues != null && ResponseUri != null)
                {
                    var cookieContainer = new CookieContainer();

                    foreach (var headerValue in headerValues)
                    {
                        try
                        {
                            cookieContainer.SetCookies(ResponseUri, headerValue);
                        }
                        catch (System.Net.CookieException caughtCookieException)
                        {
                            // A malformed cookie from the counterparty does not fail the call.
                            DraritixTrace.WriteLine(owner, executionOptions, $"A cookie answered on the response '{ResponseUri}' could not be set: {caughtCookieException}. Continue without it.", "itgenhwc010", LoggingLevel.Error, diagnostic: caughtCookieException, tags: LoggingTags.ExceptionHandlingTags);
                        }
                    }

                    // Reading back from the container returns only the cookies whose domain and
                    // path match ResponseUri.
                    cookies = cookieContainer.GetCookies(ResponseUri);
                }

                _cookiesFromAnswer = cookies;
            }

            return _cookiesFromAnswer;
        }

        public string? GetResponseHeader(string? name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // A missing or empty name yields null instead of an exception.
            if (!_headersOfAnswer.TryGetValue(name!, out var value))
            {
                return null;
            }

            return value;
        }

        public Stream GetResponseStream(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Blocks the calling thread until the asynchronous call finishes.
            return GetResponseStreamAsync(owner, executionOptions).GetAwaiter().GetResult();
        }

        public async System.Threading.Tasks.Task<Stream> GetResponseStreamAsync(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_httpResponseMessage.Content == null)
            {
                // A body-less answer yields an empty stream, so callers never receive null.
                return Stream.Null;
            }

            // The reads of the body are bounded by the read timeout and the cancellation token.
            var innerStream = await _httpResponseMessage.Content.ReadAsStreamAsync().ConfigureAwait(false);
            // Each call wraps a newly obtained content stream; the timeout and token are fixed
            // when the answer is built, not when the body is read.
            return new ReadBoundedStream(innerStream, _bodyReadTimeoutMs, _bodyReadCancellationToken);
        }

        /// <summary>
        /// Disposes the answer and the receive deadline of the call.
        /// </summary>
        public void Dispose()
        {
            // This is the only place the deadline scope is released on the success path, so an
            // answer that is never disposed keeps that scope alive.
            _httpResponseMessage.Dispose();
            _bound?.Dispose();
        }
    }
}
