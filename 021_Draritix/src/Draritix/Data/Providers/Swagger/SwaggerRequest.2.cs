/*
 * Holds the parts of one outgoing HTTP request as mutable state: URL, accept type, method, query
 * string, form data, headers, a structured body tree and a raw body string. Clone builds a new
 * request from these parts. When given a next-page URL, it takes that URL's path and lets its
 * query values override the copied query string. DetermineChecksum writes the request's fields
 * into tagged text in a fixed section order and hashes that text through
 * Encryption.DetermineChecksum.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger
{
    public class SwaggerRequest
    {
        private string url;
        private string accept;
        private string method;
        private string bodyRawString;
        private string publicQueryParameters;
        private string bodyContentType;

        /// <summary>
        /// The collections start out empty rather than null, so callers can add entries at once and
        /// Clone and DetermineChecksum can enumerate them without null checks.
        /// </summary>
        private Dictionary<string, string> queryString = new Dictionary<string, string>();
        private Dictionary<string, object> formData = new Dictionary<string, object>();
        private Dictionary<string, string> headers = new Dictionary<string, string>();
        private Tree<string, object> body = new Tree<string, object>();

        public SwaggerRequest()
        { }

        public string Url
        {
            get => url;
            set => url = value;
        }

        public string Accept
        {
            get => accept;
            set => accept = value;
        }

        public string Method
        {
            get => method;
            set => method = value;
        }

        public string BodyRawString
        {
            get => bodyRawString;
            set => bodyRawString = value;
        }

        public string PublicQueryParameters
        {
            get => publicQueryParameters;
            set => publicQueryParameters = value;
        }

        public string BodyContentType
        {
            get => bodyContentType;
            set => bodyContentType = value;
        }

        public Dictionary<string, string> QueryString
        {
            get => queryString;
            set => queryString = value;
        }

        /// <summary>
        /// The setter is private, so outside code can change the dictionary's contents but cannot
        /// swap the dictionary itself; only Clone's object initializer replaces it.
        /// </summary>
        public Dictionary<string, object> FormData
        {
            get => formData;
            private set => formData = value;
        }

        public Dictionary<string, string> Headers
        {
            get => headers;
            private set => headers = value;
        }

        public Tree<string, object> Body
        {
            get => body;
            private set => body = value;
        }

        public SwaggerRequest Clone(GlobalState owner, ExecutionOptions executionOptions, string forcedNextPageUrl)
        {
            string newUrl;
            Dictionary<string, string> clonedQueryString;

            if (!string.IsNullOrEmpty(forcedNextPageUrl))
            {
                // Constructing the Uri throws UriFormatException if the string is not a valid
                // relative or absolute URI, so a malformed next-page URL fails the whole clone.
                var forecastedUrl = new Uri(forcedNextPageUrl, UriKind.RelativeOrAbsolute);
                string forecastedQuery;

                if (forecastedUrl.IsAbsoluteUri)
                {
                    // GetLeftPart(UriPartial.Path) keeps the scheme, host and path and drops the
                    // query and fragment; the query is read separately below so it can be merged
                    // into the copied query string.
                    newUrl = forecastedUrl.GetLeftPart(UriPartial.Path);
                    forecastedQuery = forecastedUrl.Query;
                }
                else
                {
                    newUrl = this.Url;
                    // For a relative link such as "items?page=3", the path part is ignored and the
                    // current Url is kept; only "?page=3" is taken, or nothing if there is no '?'.
                    var queryStart = forcedNextPageUrl.IndexOf('?');
                    forecastedQuery = queryStart >= 0 ? forcedNextPageUrl.Substring(queryStart) : string.Empty;
                }

                clonedQueryString = ExtensionMethods.Clone<string, string>(QueryString, owner, executionOptions);

                foreach (var aQueryPair in HttpHelper.ParseQueryStringToDictionary(owner, executionOptions, forecastedQuery))
                {
                    // Assigning through the indexer adds new keys and overwrites existing ones
                    // without throwing on duplicates, so the next-page values win over the copied
                    // ones.
                    clonedQueryString[aQueryPair.Key] = aQueryPair.Value;
                }
            }
            else
            {
                newUrl = this.Url;
                clonedQueryString = ExtensionMethods.Clone<string, string>(QueryString, owner, executionOptions);
            }

            return new SwaggerRequest
            {
                Url                   = newUrl,
                QueryString           = clonedQueryString,
                Headers               = ExtensionMethods.Clone<string, string>(Headers, owner, executionOptions),
                Accept                = Accept,
                Method                = Method,
                FormData              = ExtensionMethods.Clone<string, object>(FormData, owner, executionOptions),
                Body                  = Body.Clone(owner, executionOptions),
                BodyRawString         = BodyRawString,
                BodyContentType       = BodyContentType
            };
        }

        /// <summary>
        /// The checksum depends on each dictionary's enumeration order as well as on its contents,
        /// because entries are appended in the order they are enumerated.
        /// </summary>
        internal string DetermineChecksum(GlobalState globalState, ExecutionOptions executionOptions)
        {
            var contents = new StringBuilder(256);

            contents.Append("URL=");
            contents.Append(Url);
            contents.AppendLine();

            contents.Append("ACC=");
            contents.Append(Accept);
            contents.AppendLine();

            contents.Append("BCT=");
            contents.Append(BodyContentType);
            contents.AppendLine();

            foreach (var aqKeyValue in QueryString)
            {
                contents.Append("QS:");
                contents.Append(aqKeyValue.Key);
                contents.Append("=");
                contents.Append(aqKeyValue.Value);
                contents.Append("&");
            }

            // Each section ends with a line break even when it has no entries, so an empty section
            // still leaves an empty line and the sections stay separate from each other.
            contents.AppendLine();

            foreach (var aqKeyValue in FormData)
            {
                contents.Append("FD:");
                contents.Append(aqKeyValue.Key);
                contents.Append("=");
                // Append(object) writes the value's ToString() text; a null value appends nothing,
                // so null and an empty string give the same text.
                contents.Append(aqKeyValue.Value);
                contents.Append("&");
            }

            contents.AppendLine();

            foreach (var aqKeyValue in Headers)
            {
                contents.Append("HDR:");
                contents.Append(aqKeyValue.Key);
                contents.Append("=");
                contents.Append(aqKeyValue.Value);
                contents.Append("&");
            }

            contents.AppendLine();

            foreach (var aqKeyValue in Body)
            {
                contents.Append("BODY:");
                contents.Append(aqKeyValue.Key);
                contents.Append("=");
                // The cast selects the Append(object) overload, so each body value is written as
                // its ToString() text.
                contents.Append((object)aqKeyValue.Value);
                contents.Append("&");
            }

            // Only a checksum of the raw body enters the text, not the body itself. A null or
            // empty raw body adds nothing at all, and its entry shares a line with the body tree
            // entries.
            if (!string.IsNullOrEmpty(BodyRawString))
            {
                contents.Append("BODY:RAW");
                contents.Append("=");
                contents.Append(Encryption.DetermineChecksum(globalState, executionOptions, BodyRawString));
            }

            contents.AppendLine();

            var checksumSource = contents.ToString();

            // The finished text, one line per section, is hashed again to give a single value for
            // the whole request.
            var result = Encryption.DetermineChecksum(globalState, executionOptions, checksumSource);

            return result;
        }
    }
}
