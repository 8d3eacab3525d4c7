using Draritix.Basics;

namespace Draritix.Cloud.Shared.Api
{
    /// <summary>
    /// Authorizes Draritix Data Guard requests.
    /// </summary>
    public interface IDataGuardAuthorizer
    {
        /// <summary>
        /// Authorizes a request.
        /// </summary>
        Task AuthorizeAsync(GlobalState owner, ExecutionOptions executionOptions, Microsoft.AspNetCore.Http.HttpContext httpContext, HttpRequestMessage httpRequest, bool allowAnonymous);

        /// <summary>
        /// Describes a failed response.
        /// </summary>
        void DescribeFailure(GlobalState owner, ExecutionOptions executionOptions, Exception exception);
    }
}
