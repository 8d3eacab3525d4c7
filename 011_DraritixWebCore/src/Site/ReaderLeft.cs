using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Draritix.Web.Core.Site;

/// <summary>
/// Geeft geen antwoord meer wanneer de lezer de verbinding heeft verbroken
/// of de applicatie stopt.
/// </summary>
public static class ReaderLeft
{
    /// <summary>
    /// Resultaat dat fouten door een vertrokken lezer negeert tijdens het uitvoeren.
    /// </summary>
    public sealed class UnlessReaderLeftResult : IResult, INestedHttpResult
    {
        /// <summary>
        /// Het ingepakte resultaat.
        /// </summary>
        public IResult Result { get; }

        /// <summary>
        /// Pakt een resultaat in.
        /// </summary>
        /// <param name="result">
        /// Het in te pakken resultaat.
        /// </param>
        public UnlessReaderLeftResult(IResult result)
        {
            ArgumentNullException.ThrowIfNull(result);
            Result = result;
        }

        /// <summary>
        /// Voert het ingepakte resultaat uit en negeert fouten als de lezer weg is.
        /// </summary>
        /// <param name="httpContext">
        /// De context van de aanvraag.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Als <paramref name="httpContext"/> leeg is.
        /// </exception>
        public async Task ExecuteAsync(HttpContext httpContext)
        {
            ArgumentNullException.ThrowIfNull(httpContext);

            // Only failures judged by IsGone are swallowed; every other exception still propagates
            // to the normal error handling.
            try
            {
                await Result.ExecuteAsync(httpContext).ConfigureAwait(false);
            }
            catch (Exception exception) when (IsGone(httpContext, exception))
            {
                // De lezer is weg of de applicatie stopt: er valt niets meer te schrijven.
            }
        }
    }

    /// <summary>
    /// Voegt het filter toe dat niets antwoordt wanneer de lezer vertrokken is.
    /// </summary>
    public static TBuilder AnswerNothingWhenReaderLeft<TBuilder>(this TBuilder builder)
        where TBuilder : IEndpointConventionBuilder =>
        builder.AddEndpointFilter(FilterAsync);

    /// <summary>
    /// Endpointfilter dat een leeg resultaat geeft wanneer de aanvraag is afgebroken,
    /// en een resultaat inpakt in <see cref="UnlessReaderLeftResult"/>.
    /// </summary>
    /// <param name="context">
    /// De context van de aanroep.
    /// </param>
    /// <param name="next">
    /// Het volgende filter of het endpoint.
    /// </param>
    /// <returns>
    /// Het (ingepakte) resultaat, of een leeg resultaat als de lezer weg is.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// Als <paramref name="context"/> of <paramref name="next"/> leeg is.
    /// </exception>
    public static async ValueTask<object?> FilterAsync(
        EndpointFilterInvocationContext context,
        EndpointFilterDelegate next)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(next);

        // A request that is already aborted never reaches the endpoint, so no work is done for a
        // reader who has left.
        if (context.HttpContext.RequestAborted.IsCancellationRequested)
        {
            return Results.Empty;
        }

        object? result;

        try
        {
            // Cancellation is only swallowed when the request itself was aborted; a cancellation
            // from any other token still propagates.
            result = await next(context).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        when (context.HttpContext.RequestAborted.IsCancellationRequested)
        {
            return Results.Empty;
        }

        // Only IResult values are wrapped, because only they write the response themselves; other
        // values are serialized later and pass through unchanged.
        return result is IResult httpResult
            ? new UnlessReaderLeftResult(httpResult)
            : result;
    }

    /// <summary>
    /// Bepaalt of de uitzondering komt doordat de lezer weg is of de applicatie stopt.
    /// </summary>
    public static bool IsGone(HttpContext context, Exception ex)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(ex);

        // Only cancellation, I/O and disposal errors can come from a closed connection or stopping
        // host; anything else is a real fault.
        if (ex is not (OperationCanceledException or IOException or ObjectDisposedException))
        {
            return false;
        }

        if (context.RequestAborted.IsCancellationRequested)
        {
            return true;
        }

        // RequestServices can be null outside the normal pipeline; the lifetime check is then
        // skipped and the result is false.
        var lifetime = context.RequestServices?.GetService<IHostApplicationLifetime>();

        return lifetime?.ApplicationStopping.IsCancellationRequested == true;
    }
}
