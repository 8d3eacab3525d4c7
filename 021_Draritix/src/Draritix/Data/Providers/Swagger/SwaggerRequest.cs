/*
 * Describes one HTTP call to a Swagger endpoint: URL, method, accept type, query string, form
 * data, headers, structured or raw body, and response encoding. Clone copies a request and can
 * redirect the copy to a next-page URL, merging that URL's query parameters into the copied query
 * string. DetermineChecksum turns the request into a single checksum by writing its parts into a
 * labelled text and hashing that text.
 */
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger
{
    public class SwaggerRequest
    {
        #region Attributes

        private string url;
        private string accept;
        private string method;
        private string bodyRawString;
        private Encoding? responseEncoding;

        private string CachePublicQueryParameters;
        private string bodyContentType;

        /// <summary>
        /// The collections start out empty rather than null. Callers can therefore add entries
        /// right away, and the checksum code sees empty collections instead of missing ones.
        /// </summary>
        private Dictionary<string, string> queryString = new Dictionary<string, string>();
        private Dictionary<string, object?> formData = new Dictionary<string, object?>();
        private Dictionary<string, string> headers = new Dictionary<string, string>();
        private Tree<string, object?> body = new Tree<string, object?>();

        #endregion Attributes

        #region Public Members

        public SwaggerRequest()
        {
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Accept
        {
            get { return accept; }
            set { accept = value; }
        }

        public string Method
        {
            get { return method; }
            set { method = value; }
        }

        public string? BodyRawString
        {
            get
            {
                return bodyRawString;
            }
            set
            {
                bodyRawString = value;
            }
        }

        public Encoding? ResponseEncoding
        {
            get
            {
                return responseEncoding;
            }
            set
            {
                responseEncoding = value;
            }
        }

        public string? PublicQueryParameters
        {
            get { return CachePublicQueryParameters; }
            set { CachePublicQueryParameters = value; }
        }

        public string? BodyContentType
        {
            get { return bodyContentType; }
            set { bodyContentType = value; }
        }

        public Dictionary<string, string> QueryString
        {
            get { return queryString; }
            set { queryString = value; }
        }

        /// <summary>
        /// FormData, Headers and Body can only be replaced inside this class, which Clone does.
        /// Outside callers can only change their contents.
        /// </summary>
        public Dictionary<string, object?> FormData
        {
            get { return formData; }
            private set { formData = value; }
        }

        public Dictionary<string, string> Headers
        {
            get { return headers; }
            private set { headers = value; }
        }

        public Tree<string, object?> Body
        {
            get { return body; }
            private set { body = value; }
        }

        /// <summary>
        /// Without a next-page URL, the copy keeps the same URL and query string. With an absolute
        /// next-page URL, the copy's URL becomes that URL's scheme, host and path, and its query
        /// parameters are taken from it. With a relative one, the original Url is kept and only the
        /// text from '?' onward is used. Next-page parameters overwrite existing keys: for example,
        /// a query string of page=1&amp;size=50 and a relative "?page=2" give page=2&amp;size=50. A
        /// relative URL with no '?' leaves the query string unchanged.
        /// </summary>
        public SwaggerRequest Clone(GlobalState owner, ExecutionOptions executionOptions, string? forcedNextPageUrl)
        {
            string forcedUrl;
            Dictionary<string, string> forcedQueryString;

            if (!String.IsNullOrEmpty(forcedNextPageUrl))
            {
                var forcedNextPageUri = new Uri(forcedNextPageUrl, UriKind.RelativeOrAbsolute);
                string forcedNextPageQuery;

                if (forcedNextPageUri.IsAbsoluteUri)
                {
                    forcedUrl = forcedNextPageUri.GetLeftPart(UriPartial.Path);
                    forcedNextPageQuery = forcedNextPageUri.Query;
                }
                else
                {
                    forcedUrl = Url;
                    var queryStart = forcedNextPageUrl.IndexOf('?');
                    forcedNextPageQuery = queryStart >= 0 ? forcedNextPageUrl.Substring(queryStart) : string.Empty;
                }

                // The merge is done on a copy so that the source request's query string is not
                // changed.
                forcedQueryString = QueryString.Clone();

                var forcedQueryParameters = HttpHelper.DataAsUrlQueryStringToDictionary(owner, executionOptions, forcedNextPageQuery);

                foreach (var kvp in forcedQueryParameters)
                {
                    // The indexer adds a key that is missing and overwrites one that is already
                    // present, so a duplicate key keeps the next-page value.
                    forcedQueryString[kvp.Key] = (string) kvp.Value;
                }
            }
            else
            {
                forcedUrl = Url;
                forcedQueryString = QueryString.Clone();
            }

            var result =
                new SwaggerRequest
                {
                    Url = forcedUrl,
                    QueryString = forcedQueryString,
                    Headers = Headers.Clone(),
                    Accept = Accept,
                    Method = Method,
                    FormData = FormData.Clone(),
                    Body = Body.Clone(),
                    BodyRawString = BodyRawString,
                    BodyContentType = BodyContentType,
                    ResponseEncoding = ResponseEncoding
                };

            return result;
        }

        #endregion Public Members

        /// <summary>
        /// The parts are written in a fixed order: URL, accept type, body content type, then query
        /// string, form data, headers, body, raw body and response encoding. Each part has its own
        /// prefix, so the same key and value in different collections produce different text.
        /// Entries within each collection are written in the dictionary's enumeration order.
        /// </summary>
        internal string DetermineChecksum(GlobalState owner
            , ExecutionOptions executionOptions
            )
        {
            var sb = new StringBuilder(256);

            sb.Append("URL=");
            sb.Append(Url);
            sb.AppendLine();
            sb.Append("ACC=");
            sb.Append(Accept);
            sb.AppendLine();
            sb.Append("BCT=");
            sb.Append(BodyContentType);

            // Each collection section is written only when it has entries. Empty and null
            // collections therefore contribute the same text, nothing.
            if (QueryString != null && QueryString.Any())
            {
                sb.AppendLine();
                foreach (KeyValuePair<string, string> queryPair in QueryString)
                {
                    sb.Append("QS:");
                    sb.Append(queryPair.Key);
                    sb.Append("=");
                    sb.Append(queryPair.Value);
                    sb.Append("&");
                }
            }

            if (FormData != null && FormData.Any())
            {
                sb.AppendLine();
                foreach (KeyValuePair<string, object?> queryPair in FormData)
                {
                    sb.Append("FD:");
                    sb.Append(queryPair.Key);
                    sb.Append("=");
                    sb.Append(queryPair.Value);
                    sb.Append("&");
                }
            }

            if (Headers != null && Headers.Any())
            {
                sb.AppendLine();
                foreach (KeyValuePair<string, string> queryPair in Headers)
                {
                    sb.Append("HDR:");
                    sb.Append(queryPair.Key);
                    sb.Append("=");
                    sb.Append(queryPair.Value);
                    sb.Append("&");
                }
            }

            if (Body != null && Body.Any())
            {
                sb.AppendLine();
                foreach (KeyValuePair<string, Tree<string, object?>> queryPair in Body)
                {
                    sb.Append("BODY:");
                    sb.Append(queryPair.Key);
                    sb.Append("=");
                    sb.Append(queryPair.Value);
                    sb.Append("&");
                }
            }

            // The raw body is reduced to its own checksum before it is added. A large body then
            // adds only a short fixed-form value to the text.
            if (!String.IsNullOrEmpty(BodyRawString))
            {
                sb.AppendLine();
                sb.Append("BODY:RAW");
                sb.Append("=");
                sb.Append(Encryption.DetermineChecksum(owner, executionOptions, BodyRawString));
            }

            // Only the encoding name is written. Two encodings that share a name would give the
            // same checksum.
            if (ResponseEncoding != null)
            {
                sb.AppendLine();
                sb.Append("RESP:ENCODING");
                sb.Append("=");
                sb.Append(ResponseEncoding.EncodingName);
            }

            var content = sb.ToString();

            // The complete labelled text is hashed once more, so the result does not grow with the
            // size of the request.
            return Encryption.DetermineChecksum(owner, executionOptions, content);
        }
    }
}
