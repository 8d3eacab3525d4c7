using System.Net.Http;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.DraritixStatuspage
{
    /// <summary>
    /// How INSERT / UPDATE / DELETE are sent to the API for a table.
    /// </summary>
    internal sealed class StatuspageWriteRoute
    {
        /// <summary>
        /// Only the method and path are required; the If-Match header and merging with the current
        /// row stay off unless requested.
        /// </summary>
        internal StatuspageWriteRoute
        (
            string method,
            string path,
            bool ifMatch = false,
            bool mergeCurrent = false)
        {
            Method = method;
            Path = path;
            IfMatch = ifMatch;
            MergeCurrent = mergeCurrent;
        }

        /// <summary>
        /// HTTP method, for example PATCH.
        /// </summary>
        internal string Method { get; }

        /// <summary>
        /// Path template.
        /// </summary>
        internal string Path { get; }

        /// <summary>
        /// Whether an 'If-Match' header is sent.
        /// </summary>
        internal bool IfMatch { get; }

        /// <summary>
        /// Whether the current row is merged with the written members.
        /// </summary>
        internal bool MergeCurrent { get; }
    }
}
