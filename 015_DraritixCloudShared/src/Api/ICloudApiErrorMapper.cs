/*
 * Declares three ways to turn a failed HTTP call into an exception. A whole response is mapped
 * asynchronously. A status code with its content, reason and URL becomes an exception plus a
 * recoverable flag. A connection failure is mapped as well.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Api;

public interface ICloudApiErrorMapper
{
    Task<Exception> MapResponseAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpResponseMessage response);

    /// <summary>
    /// Receives content already read as a string, while MapResponseAsync receives the response
    /// message itself.
    /// </summary>
    CloudApiMappedError MapRecoverableStatus(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpStatusCode statusCode,
        string content,
        string reasonPhrase,
        string requestUrl);

    Exception MapConnectionFailure(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpRequestException exception);
}
