using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Refusals;

/// <summary>
/// Records on the request why it is refused, as its <see cref="IRequestRefusalFeature"/>, so that
/// the logging and monitoring of the request can tell refusals apart.
/// </summary>
public static class RequestRefusal
{
    /// <summary>
    /// Sets the refusal of the request; a later refusal replaces an earlier one.
    /// </summary>
    /// <param name="context">The refused request.</param>
    /// <param name="reason">Explanation of the refusal for logging, such as "filter" or "probe".</param>
    /// <param name="patternCode">Code of the configured pattern or rule responsible.</param>
    /// <param name="messageCode">The message code of the answer.</param>
    public static void Set(HttpContext context, string reason, string patternCode, string? messageCode)
    {
        context.Features.Set<IRequestRefusalFeature>(new Refusal(reason, patternCode, messageCode));
    }

    private sealed record Refusal(string Reason, string PatternCode, string? MessageCode) : IRequestRefusalFeature;
}
