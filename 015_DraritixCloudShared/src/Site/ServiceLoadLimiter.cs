/*
 * Middleware that sheds load by putting two limiters in front of the rest of the pipeline. A
 * token-bucket rate limiter rejects bursts at once, and a concurrency limiter caps in-flight
 * requests and queues the overflow. Both limiters are built once from the limits object at
 * registration and are shared by every request passing through, so later edits to that object have
 * no effect. Rejected requests get a 503 response.
 */
using System;
using System.Net;
using System.Threading.RateLimiting;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Draritix.Cloud.Shared.Site;

/// <summary>
/// Values out of range are clamped at registration: the permit and rate limits to at least 1, the
/// queue to at least 0.
/// </summary>
public sealed class ServiceLoadLimits
{
    public int MaxConcurrentRequests { get; set; } = 64;

    public int MaxQueuedRequests { get; set; } = 256;

    public int MaxRequestsPerSecond { get; set; } = 1000;
}

public static class ServiceLoadLimiter
{
    public static IApplicationBuilder UseServiceLoadLimits(this IApplicationBuilder app, ServiceLoadLimits limits)
    {
        // With the default 1000, the bucket holds up to 1000 tokens and refills 100 every 100 ms,
        // so it allows bursts of 1000 and about 1000 requests per second.
        TokenBucketRateLimiter rate =
            new TokenBucketRateLimiter(
                new TokenBucketRateLimiterOptions
                    {
                        TokenLimit = Math.Max(1, limits.MaxRequestsPerSecond),
                        TokensPerPeriod = Math.Max(1, limits.MaxRequestsPerSecond / 10),
                        ReplenishmentPeriod = TimeSpan.FromMilliseconds(100),
                        QueueLimit = 0,
                        AutoReplenishment = true
                    });

        ConcurrencyLimiter concurrency =
            new ConcurrencyLimiter(
                new ConcurrencyLimiterOptions
                    {
                        PermitLimit = Math.Max(1, limits.MaxConcurrentRequests),
                        QueueLimit = Math.Max(0, limits.MaxQueuedRequests),
                        QueueProcessingOrder = QueueProcessingOrder.OldestFirst
                    });

        return app.Use(async (context, next) =>
                       {
                           // Heartbeat and test probes should not be subject to load shedding
                           // so they remain available during request storms.
                           if (IsExempt(context.Request.Path))
                           {
                               await next().ConfigureAwait(false);

                               return;
                           }

                           // With QueueLimit 0 this never waits, so an empty bucket fails the
                           // request right away, before it can take a concurrency slot.
                           using (RateLimitLease rateLease = rate.AttemptAcquire())
                           {
                               if (!rateLease.IsAcquired)
                               {
                                   await Busy(context).ConfigureAwait(false);

                                   return;
                               }
                           }
                           
                           RateLimitLease concurrencyLease;

                           // If the client disconnects while queued, the request ends without a
                           // response; the filter lets any other cancellation propagate.
                           try
                           {
                               concurrencyLease = await concurrency
                                                       .AcquireAsync(permitCount: 1, context.RequestAborted)
                                                       .ConfigureAwait(false);
                           }
                           catch (OperationCanceledException) when (context.RequestAborted.IsCancellationRequested)
                           {
                               return;
                           }

                           using RateLimitLease heldLease = concurrencyLease;

                           // The using above keeps the permit until the downstream pipeline
                           // returns. A lease that is not acquired means the wait queue was
                           // already full.
                           if (!concurrencyLease.IsAcquired)
                           {
                               await Busy(context).ConfigureAwait(false);

                               return;
                           }

                           // Skips downstream work for a client that left while the permit was
                           // being granted; the using still releases the permit.
                           if (context.RequestAborted.IsCancellationRequested)
                           {
                               return;
                           }

                           await next().ConfigureAwait(false);
                       });
    }

    /// <summary>
    /// Only exact paths match, ignoring case, so "/heartbeat/x" is still limited.
    /// </summary>
    public static bool IsExempt(PathString path)
    {
        return path.Equals("/heartbeat", StringComparison.OrdinalIgnoreCase)
               || path.Equals("/test", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Retry-After asks clients to wait one second, and no-store keeps the 503 response out of
    /// caches.
    /// </summary>
    private static Task Busy(HttpContext context)
    {
        context.Response.StatusCode = (int)HttpStatusCode.ServiceUnavailable;
        context.Response.Headers.RetryAfter = "1";
        context.Response.Headers.CacheControl = "no-store";
        context.Response.ContentType = "text/plain; charset=utf-8";

        return context.Response.WriteAsync("Busy, try again in a second.", context.RequestAborted);
    }
}
