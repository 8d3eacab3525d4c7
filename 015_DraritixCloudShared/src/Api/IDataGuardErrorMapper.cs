using System.Net;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Api
{
    /// <summary>
    /// Determines how a Data Guard failure maps to exceptions.
    /// </summary>
    public interface IDataGuardErrorMapper
    {
        /// <summary>
        /// Maps a failed response to an exception.
        /// </summary>
        Task<Exception> MapResponseAsync(GlobalState owner, ExecutionOptions executionOptions, HttpResponseMessage response);

        /// <summary>
        /// Maps recoverable status codes.
        /// </summary>
        DataGuardMappedError MapRecoverableStatus(GlobalState owner, ExecutionOptions executionOptions, HttpStatusCode statusCode, string content, string reasonPhrase, string requestUrl);

        /// <summary>
        /// Maps connection failures.
        /// </summary>
        Exception MapConnectionFailure(GlobalState owner, ExecutionOptions executionOptions, HttpRequestException exception);
    }
}
