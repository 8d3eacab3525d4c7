/*
 * Wraps an HTTP handler and, for each request, records the elapsed time and whether it failed
 * through DependencyMeter.Record, under the dependency name given at construction.
 */
using System.Diagnostics;
using Draritix.Basics;
namespace Draritix.Web.Core.Monitoring;

/// <summary>Counts what a named dependency costs: the call rate, the failures and the latency,
/// measured on the client.</summary>
public sealed class DependencyMeteringHandler : DelegatingHandler
{
    private readonly string _dependency;

    public DependencyMeteringHandler(string dependency, HttpMessageHandler inner) : base(inner)
    {
        _dependency = dependency;
    }

    /// <inheritdoc />
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        long started = Stopwatch.GetTimestamp();

        // Starts true so a send that throws or is cancelled is recorded as a failure; of the
        // responses, only status 500 and above count as failed, so 4xx does not.
        bool failed = true;
        try
        {
            HttpResponseMessage response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            failed = (int)response.StatusCode >= 500;
            return response;
        }
        finally
        {
            DependencyMeter.Record(_dependency, Stopwatch.GetElapsedTime(started).TotalMilliseconds, failed);
        }
    }
}
