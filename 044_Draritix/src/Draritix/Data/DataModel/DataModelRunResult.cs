using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel
{
    /// <summary>
    /// Result of a datamodel run.
    /// </summary>
    public sealed class DataModelRunResult
    {
        /// <summary>
        /// The summary is stored as given, so later changes to the JSON object show through this
        /// result.
        /// </summary>
        public DataModelRunResult(JsonObject summary, string? error, string? errorCode)
        {
            Summary = summary;
            Error = error;
            ErrorCode = errorCode;
        }

        /// <summary>
        /// JSON summary.
        /// </summary>
        public JsonObject Summary { get; }

        /// <summary>
        /// Error, when available.
        /// </summary>
        public string? Error { get; }

        /// <summary>
        /// Error code, when available.
        /// </summary>
        public string? ErrorCode { get; }
    }
}
