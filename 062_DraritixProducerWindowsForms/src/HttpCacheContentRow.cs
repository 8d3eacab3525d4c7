/*
 * Holds one read-only row about a cached HTTP exchange: a key, request details, hit counters,
 * header text, plain and gzipped body lengths, and the thread, task and correlation values
 * recorded with it. Every property is get-only and set only by the constructor, so a row cannot
 * change once built and updated counts need a new instance.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
  public sealed class HttpCacheContentRow
  {
    /// <summary>
    /// Copies every argument unchanged with no checks, so null strings, negative lengths or a
    /// CacheHitsPerHour that does not fit CacheHits are stored as given. The nullable hit times,
    /// thread id and task id may each be absent independently of the others.
    /// </summary>
    public HttpCacheContentRow(string cacheKey,
                               DateTime createdUtc,
                               string requestUrl,
                               string httpMethod,
                               int cacheHits, 
                               int cacheHitsPerHour,
                               DateTime? firstHitUtc, 
                               DateTime? lastHitUtc,
                               string responseHeaders,
                               long requestBodyLength, 
                               long responseBodyLength,
                               long responseBodyBytesLength,
                               long requestBodyGzippedLength, 
                               long responseBodyGzippedLength,
                               int? managedThreadId,
                               int? taskId,
                               string requestId,
                               string inboundCorrelationIds)
    {
      CacheKey                  = cacheKey;
      CreatedUtc                = createdUtc;
      RequestUrl                = requestUrl;
      HttpMethod                = httpMethod;
      CacheHits                 = cacheHits;
      CacheHitsPerHour          = cacheHitsPerHour;
      FirstHitUtc               = firstHitUtc;
      LastHitUtc                = lastHitUtc;
      ResponseHeaders           = responseHeaders;
      RequestBodyLength         = requestBodyLength;
      ResponseBodyLength        = responseBodyLength;
      ResponseBodyBytesLength   = responseBodyBytesLength;
      RequestBodyGzippedLength  = requestBodyGzippedLength;
      ResponseBodyGzippedLength = responseBodyGzippedLength;
      ManagedThreadId           = managedThreadId;
      TaskId                    = taskId;
      RequestId                 = requestId;
      InboundCorrelationIds     = inboundCorrelationIds;
    }

    public string CacheKey { get; }
    public DateTime CreatedUtc { get; }
    public string RequestUrl { get; }
    public string HttpMethod { get; }
    public int CacheHits { get; }
    public int CacheHitsPerHour { get; }
    /// <summary>
    /// FirstHitUtc and LastHitUtc are nullable while CreatedUtc is not, so readers must handle null
    /// before comparing or formatting them.
    /// </summary>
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
}
