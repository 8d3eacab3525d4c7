/*
 * Declares how an outgoing HttpRequestMessage is authorized in the context of an incoming
 * HttpContext, with an anonymous option, and how an authorization exception is described.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.AspNetCore.Http;

namespace Draritix.Cloud.Shared.Api;

public interface ICloudApiAuthorizer
{
    Task AuthorizeAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        HttpRequestMessage httpRequest,
        bool allowAnonymous);

    void DescribeFailure(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception exception);
}
