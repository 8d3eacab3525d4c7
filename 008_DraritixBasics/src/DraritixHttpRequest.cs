using System;
using System.IO;
using System.Net.Http;

namespace Draritix.Basics
{
    /// <summary>
    /// HTTP request on top of a shared <see cref="System.Net.Http.HttpClient"/>, offering the
    /// members of <see cref="IDraritixHttpRequest"/>.
    /// </summary>
    /// <remarks>
    /// The request body is buffered in memory and sent on <see cref="GetResponseAsync"/>.
    /// Only the headers of the answer are read before it is handed out; the body is read
    /// through the answer.
    /// </remarks>
    internal sealed class DraritixHttpRequest : IDraritixHttpRequest
    {
        private readonly System.Net.Http.HttpClient _client;

        private readonly Uri _requestUri;

        // Buffered request body when callers use GetRequestStream. Sending does not
        // dispose the underlying stream.
        private MemoryStream? _requestMemoryStream;

        private string? _method;

        private readonly System.Net.WebHeaderCollection _headers
            = new System.Net.WebHeaderCollection();

        private long _contentLength = 0;

        private System.Net.CookieContainer? _cookieContainer;

        private int _timeout = -1;

        private int _readWriteTimeout = -1;

        public int ReadWriteTimeout
        {
            get { return _readWriteTimeout; }
            set { _readWriteTimeout = value; }
        }

        private int _maximumAutomaticRedirections = 5;

        private System.Net.Security.RemoteCertificateValidationCallback? _serverCertificateValidationCallback;

        private System.Threading.CancellationToken _cancellationToken = default;

        /// <summary>
        /// Token that cancels the running call in addition to the cancellation token
        /// of the execution options.
        /// </summary>
        public System.Threading.CancellationToken CancellationToken
        {
            get { return _cancellationToken; }
            set { _cancellationToken = value; }
        }

        internal DraritixHttpRequest(System.Net.Http.HttpClient client, Uri requestUri, string method)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _requestUri = requestUri ?? throw new ArgumentNullException(nameof(requestUri));
            Method = method ?? throw new ArgumentNullException(nameof(method));
        }

        public Uri RequestUri
        {
            get { return _requestUri; }
        }

        public string Method
        {
            get { return _method!; }
            set { _method = value; }
        }

        public string ContentType
        {
            get { return Headers[System.Net.HttpRequestHeader.ContentType]!; }
            set { Headers[System.Net.HttpRequestHeader.ContentType] = value; }
        }

        public long ContentLength
        {
            get { return _contentLength; }
            set { _contentLength = value; }
        }

        public string UserAgent
        {
            get { return Headers[System.Net.HttpRequestHeader.UserAgent]!; }
            set { Headers[System.Net.HttpRequestHeader.UserAgent] = value; }
        }

        public string Referer
        {
            get { return Headers[System.Net.HttpRequestHeader.Referer]!; }
            set { Headers[System.Net.HttpRequestHeader.Referer] = value; }
        }

        public System.Net.WebHeaderCollection Headers
        {
            get { return _headers; }
        }

        public System.Net.CookieContainer? CookieContainer
        {
            get { return _cookieContainer; }
            set { _cookieContainer = value; }
        }

        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public int MaximumAutomaticRedirections
        {
            get { return _maximumAutomaticRedirections; }
            set { _maximumAutomaticRedirections = value; }
        }

        public System.Net.Security.RemoteCertificateValidationCallback? ServerCertificateValidationCallback
        {
            get { return _serverCertificateValidationCallback; }
            set { _serverCertificateValidationCallback = value; }
        }

        public Stream GetRequestStream(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The buffer is created once and reused, so repeated calls append to the same body; it
            // is copied out whole when the request is sent.
            _requestMemoryStream ??= new MemoryStream();
            return _requestMemoryStream;
        }

        // The redirect policy and the certificate validation belong to the handler of the
        // client on this transport; a request asking for other values is rejected.
        private void ThrowIfCannotBeHonored(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Any value other than 5 is refused, including a lower one, because the handler of the
            // shared client fixes the count for every request it carries.
            if (MaximumAutomaticRedirections != 5)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhwc008",
                    $"The request to '{RequestUri}' allows {MaximumAutomaticRedirections:N0} redirects, but the client carrying it is built for {5:N0}. The redirect policy belongs to the handler on this transport and cannot be set per request.");
            }

            if (ServerCertificateValidationCallback != null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhwc009",
                    $"The request to '{RequestUri}' sets its own certificate validation, which belongs to the handler on this transport and cannot be set per request.");
            }
        }

        public IDraritixHttpResponse GetResponse(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetResponseAsync(owner, executionOptions).GetAwaiter().GetResult();
        }

        public async System.Threading.Tasks.Task<IDraritixHttpResponse> GetResponseAsync(GlobalState owner, ExecutionOptions executionOptions)
        {
            ThrowIfCannotBeHonored(owner, executionOptions);

            // When the request carries its own cancellation token, the call runs on a copy of
            // the execution options with a token linked to both that token and the options' token.
            ExecutionOptions executionOptionsOfCall = executionOptions;
            System.Threading.CancellationTokenSource? linked = null;
            // A default token cannot be cancelled, and a token equal to the one of the options
            // needs no copy; only a distinct cancellable token causes a clone, so the options
            // passed in are never changed.
            if (_cancellationToken.CanBeCanceled
                && _cancellationToken != executionOptions.CancellationToken)
            {
                executionOptionsOfCall = executionOptions.Clone(owner, executionOptions, nameof(GetResponseAsync));
                linked = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(executionOptions.CancellationToken, _cancellationToken);
                executionOptionsOfCall.CancellationToken = linked.Token;
            }

            // Timeout bounds the wait for the answer.
            HttpRequestCancellationScope? bound = HttpRequestCancellationScope.Begin(owner, executionOptionsOfCall, null, Timeout);
            var token = bound?.Token ?? executionOptionsOfCall.CancellationToken;

            // The message is built from the options passed in, not the copy, so tracing during
            // construction is tied to the caller's options.
            HttpRequestMessage request = CreateRequestMessage(owner, executionOptions);
            try
            {
                // Only the headers are read here; the body is read later through the answer.
                HttpResponseMessage answer =
                    await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead,
                        token).ConfigureAwait(false);
                // The headers have arrived, so the deadline on the wait for the answer is cleared.
                bound?.ClearDeadline();

                // The cookies of the answer are offered to the container before the
                // check on success.
                ApplyResponseCookies(owner, executionOptions, answer);

                // A non-success status is raised as an error carrying the body of the answer.
                if (!answer.IsSuccessStatusCode)
                {
                    // The body is read before the answer and the scope are disposed, since
                    // disposing first would leave nothing to read for the payload.
                    HttpWebResponsePayload payload = HttpHelper.TryGetPayloadFromHttpResponseMessage(
                        owner, executionOptions, answer, ReadWriteTimeout == -1 ? -1 : ReadWriteTimeout);
                    System.Net.HttpStatusCode status = answer.StatusCode;
                    answer.Dispose();
                    bound?.Dispose();
                    linked?.Dispose();

                    throw new DraritixHttpException(
                        HttpHelper.GetCounterpartyAnsweredText(owner, executionOptions, status),
                        null,
                        payload,
                        System.Net.WebExceptionStatus.ProtocolError);
                }

                // The answer takes over the scope and the message; from here on disposing the
                // response ends both. A read timeout of -1 falls back to the shared inactivity
                // default for each body read.
                return new DraritixHttpResponse(answer, bound,
                    ReadWriteTimeout == -1 ? HttpHelper.BodyReadInactivityTimeoutMs : ReadWriteTimeout,
                    token);
            }
            catch (DraritixHttpException)
            {
                // A negative answer already fitted with its body.
                throw;
            }
            catch (Exception ex)
            {
                // The scope is disposed here because no answer took it over; the answer message,
                // if any, has already been disposed or was never received.
                bound?.Dispose();

                // The token of the call is passed, so a cancellation by the request's own token is
                // classified the same as one by the options.
                System.Net.WebExceptionStatus status = DraritixHttpException.ClassifyTransportStatus(owner, executionOptions, ex, executionOptionsOfCall.CancellationToken);
                linked?.Dispose();

                throw new DraritixHttpException(
                    $"The call to '{RequestUri}' failed with {status}: {ex.Message}",
                    ex,
                    null,
                    status);
            }
            finally
            {
                // Disposing the request message also disposes its content; the answer stays usable
                // because the body stream belongs to the answer.
                request.Dispose();
            }
        }

        private HttpRequestMessage CreateRequestMessage(GlobalState owner, ExecutionOptions executionOptions)
        {
            var request = new HttpRequestMessage(new System.Net.Http.HttpMethod(Method), RequestUri);

            if (_requestMemoryStream != null)
            {
                request.Content = new ByteArrayContent(_requestMemoryStream.ToArray());
            }

            // An empty body is created when only a content type is set, because the content type
            // can only be carried on content.
            if (!string.IsNullOrEmpty(ContentType))
            {
                if (request.Content == null)
                {
                    request.Content = new ByteArrayContent(Array.Empty<byte>());
                }

                // Parse throws on a malformed media type, which surfaces through the general
                // handler as a failed call.
                request.Content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(ContentType);
            }

            foreach (var headerKey in Headers.AllKeys)
            {
                var headerValue = Headers[headerKey!];

                // The content type has already been set on the content above.
                if (string.Equals(headerKey, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // A header the request refuses is a content header.
                if (!request.Headers.TryAddWithoutValidation(headerKey!, headerValue))
                {
                    request.Content?.Headers?.TryAddWithoutValidation(headerKey!, headerValue);
                }
            }

            if (CookieContainer != null)
            {
                // An empty header means no cookie matches the address, and then no Cookie header
                // is sent.
                var cookieHeader = CookieContainer.GetCookieHeader(RequestUri);

                if (!string.IsNullOrEmpty(cookieHeader))
                {
                    request.Headers.TryAddWithoutValidation("Cookie", cookieHeader);
                }
            }

            return request;
        }

        private void ApplyResponseCookies(GlobalState owner, ExecutionOptions executionOptions, HttpResponseMessage answer)
        {
            if (CookieContainer == null)
            {
                return;
            }

            if (!answer.Headers.TryGetValues("Set-Cookie", out var headerValues))
            {
                return;
            }

            foreach (var headerValue in headerValues)
            {
                try
                {
                    // Each Set-Cookie value is stored on its own, so one malformed value does not
                    // discard the others.
                    CookieContainer.SetCookies(RequestUri, headerValue);
                }
                catch (System.Net.CookieException caughtCookieException)
                {
                    // A malformed cookie from the counterparty does not fail the call.
                    DraritixTrace.WriteLine(owner, executionOptions, $"A cookie answered by '{RequestUri}' could not be stored: {caughtCookieException}. Continue without it.", "itgenhwc007", LoggingLevel.Error, diagnostic: caughtCookieException, tags: LoggingTags.ExceptionHandlingTags);
                }
            }
        }
    }
}
