/*
 * Holds a read-only snapshot of one entry of the HTTP response cache. It carries the key and
 * creation time, the URL and method of the request, hit counts and hit times, the response
 * headers, several body lengths, and the thread, task and request identifiers recorded with the
 * entry. The constructor copies each argument into a get-only property without any checks, so
 * nulls and negative numbers pass through unchanged.
 */
using System;

namespace Draritix.Producer;

/// <summary>
/// A row of the HTTP response cache.
/// </summary>
public sealed class HttpCacheContentRow
{
    public HttpCacheContentRow(
        string cacheKey
    ,   DateTime createdUtc
    ,   string requestUrl
    ,   string httpMethod
    ,   int cacheHits
    ,   int cacheHitsPerHour
    ,   DateTime? firstHitUtc
    ,   DateTime? lastHitUtc
    ,   string responseHeaders
    ,   long requestBodyLength
    ,   long responseBodyLength
    ,   long responseBodyBytesLength
    ,   long requestBodyGzippedLength
    ,   long responseBodyGzippedLength
    ,   int? managedThreadId
    ,   int? taskId
    ,   string requestId
    ,   string inboundCorrelationIds
    )
    {
        CacheKey = cacheKey;
        CreatedUtc = createdUtc;
        RequestUrl = requestUrl;
        HttpMethod = httpMethod;
        CacheHits = cacheHits;
        CacheHitsPerHour = cacheHitsPerHour;
        // Both hit times are nullable, so an entry may carry no hit times at all.
        FirstHitUtc = firstHitUtc;
        LastHitUtc = lastHitUtc;
        ResponseHeaders = responseHeaders;
        // The body sizes are separate values from the caller; nothing here derives one from
        // another or checks that they agree.
        RequestBodyLength = requestBodyLength;
        ResponseBodyLength = responseBodyLength;
        ResponseBodyBytesLength = responseBodyBytesLength;
        RequestBodyGzippedLength = requestBodyGzippedLength;
        ResponseBodyGzippedLength = responseBodyGzippedLength;
        // The thread and task identifiers are nullable, so either may be absent.
        ManagedThreadId = managedThreadId;
        TaskId = taskId;
        RequestId = requestId;
        InboundCorrelationIds = inboundCorrelationIds;
    }

    public string CacheKey { get; }
    public DateTime CreatedUtc { get; }
    public string RequestUrl { get; }
    public string HttpMethod { get; }
    public int CacheHits { get; }
    public int CacheHitsPerHour { get; }
    public DateTime? FirstHitUtc { get; }
    public DateTime? LastHitUtc { get; }
    public string ResponseHeaders { get; }
    public long RequestBodyLength { get; }
    public long ResponseBodyLength { get; }
    public long ResponseBodyBytesLength { get; }
    public long RequestBodyGzippedLength { get; }
    public long ResponseBodyGzippedLength { get; }
    public int? ManagedThreadId { get; }
    public int? TaskId { get; }
    public string RequestId { get; }
    public string InboundCorrelationIds { get; }
}
