using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.ExecutionOptionsResolver;

/// <summary>
/// Resolves the execution options for a request.
/// </summary>
public interface IDraritixExecutionOptionsResolver
{
    /// <summary>
    /// Gets the execution options.
    /// </summary>
    /// <returns>The execution options.</returns>
    ExecutionOptions GetExecutionOptions(GlobalState owner, HttpContext httpContext);
}
