using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Draritix.Web.Core.BotScoring;
using Draritix.Web.Core.Refusals;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Counts the requests of the process per minute and kind, and the refusals per hour, for the
/// node monitor to write away; and keeps the requests being handled now.
/// </summary>
public sealed class RequestCounters
{
    private readonly Func<string, string, string> kindOf;
    private readonly ConcurrentDictionary<(DateTime Minute, string Kind), MinuteBucket> minutes = new();
    private readonly ConcurrentDictionary<(DateTime Hour, string Reason, string Pattern, string Code), long> refusals = new();
    private readonly ConcurrentDictionary<string, InFlightRequest> inFlight = new(StringComparer.Ordinal);

    /// <param name="kindOf">The kind of a request by its path and query, such as "page" or "api".</param>
    public RequestCounters(Func<string, string, string> kindOf)
    {
        this.kindOf = kindOf;
    }

    /// <summary>The number of requests being handled now.</summary>
    public int InFlightCount => inFlight.Count;

    /// <summary>
    /// Adds the counting of each request to the pipeline.
    /// </summary>
    public void Use(IApplicationBuilder app)
    {
        app.Use(async (context, next) =>
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            string key = context.TraceIdentifier + "|" + Guid.NewGuid().ToString("N");

            inFlight[key] = new InFlightRequest(DateTime.UtcNow, context.Request.Path.Value ?? string.Empty, context.TraceIdentifier);

            try
            {
                await next(context).ConfigureAwait(false);
            }
            finally
            {
                inFlight.TryRemove(key, out _);
                Count(context, stopwatch.ElapsedMilliseconds);
            }
        });
    }

    private void Count(HttpContext context, long ms)
    {
        DateTime nowUtc = DateTime.UtcNow;
        DateTime minute = new DateTime(nowUtc.Ticks - nowUtc.Ticks % TimeSpan.TicksPerMinute, DateTimeKind.Utc);
        string kind = kindOf(context.Request.Path.Value ?? string.Empty, context.Request.QueryString.Value ?? string.Empty);
        IRequestRefusalFeature? refusal = context.Features.Get<IRequestRefusalFeature>();
        string reader = UserAgentParser.Parse(context.Request.Headers.UserAgent.ToString()).IsBrowser ? ReaderKinds.PERSON : ReaderKinds.ROBOT;

        minutes.GetOrAdd((minute, kind), _ => new MinuteBucket())
               .Add(context.Response.StatusCode, reader, refusal != null, context.RequestAborted.IsCancellationRequested, ms);

        if (refusal != null)
        {
            DateTime hour = new DateTime(nowUtc.Ticks - nowUtc.Ticks % TimeSpan.TicksPerHour, DateTimeKind.Utc);

            refusals.AddOrUpdate((hour, refusal.Reason, refusal.PatternCode, refusal.MessageCode ?? string.Empty), 1, (_, counted) => counted + 1);
        }
    }

    /// <summary>
    /// Takes the counts of the minutes that have ended, or of all minutes when the process stops.
    /// </summary>
    public IReadOnlyList<(DateTime Minute, string Kind, MinuteBucket Bucket)> TakeEnded(DateTime nowUtc, bool stopping)
    {
        DateTime currentMinute = new DateTime(nowUtc.Ticks - nowUtc.Ticks % TimeSpan.TicksPerMinute, DateTimeKind.Utc);
        List<(DateTime, string, MinuteBucket)> result = new();

        foreach (var key in minutes.Keys.Where(_key => stopping || _key.Minute < currentMinute).OrderBy(_key => _key.Minute))
        {
            if (minutes.TryRemove(key, out MinuteBucket? bucket))
            {
                result.Add((key.Minute, key.Kind, bucket));
            }
        }

        return result;
    }

    /// <summary>
    /// Takes the refusals counted per hour, reason, pattern and message code.
    /// </summary>
    public IReadOnlyList<(DateTime Hour, string Reason, string Pattern, string Code, long Count)> TakeRefusals()
    {
        List<(DateTime, string, string, string, long)> result = new();

        foreach (var key in refusals.Keys)
        {
            if (refusals.TryRemove(key, out long count))
            {
                result.Add((key.Hour, key.Reason, key.Pattern, key.Code, count));
            }
        }

        return result;
    }

    /// <summary>
    /// The requests being handled the longest, at most <paramref name="count"/>.
    /// </summary>
    public IReadOnlyList<InFlightRequest> Longest(int count)
        => inFlight.Values.OrderBy(_request => _request.StartedUtc).Take(Math.Max(0, count)).ToList();
}
